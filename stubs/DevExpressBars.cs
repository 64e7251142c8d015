// Stand-in for DevExpress XtraBars (a commercial library that no registry here serves):
// only the members that StatusBarInf calls, built on a WinForms StatusStrip.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle { Standard, CaptionGlyph }

    public enum BarStaticItemSize { None, Content, Spring }

    public class BarManager
    {
        private Control form;
        private Bar statusBar;
        private int lastItemId;

        public List<BarItem> Items { get; } = new List<BarItem>();

        public Control Form
        {
            get { return form; }
            set { form = value; Attach(); }
        }

        public Bar StatusBar
        {
            get { return statusBar; }
            set { statusBar = value; Attach(); }
        }

        public int GetNewItemId()
        {
            return lastItemId++;
        }

        private void Attach()
        {
            if (form != null && statusBar != null)
                form.Controls.Add(statusBar.Strip);
        }
    }

    public class Bar
    {
        private bool visible = true;

        /// <summary>
        /// The manager argument is ignored in this stub, which shows the bar only once BarManager
        /// has both Form and StatusBar; in DevExpress this constructor adds the bar to the
        /// manager's bars.
        /// </summary>
        public Bar(BarManager manager, string name)
        {
            Strip = new StatusStrip { Name = name, Dock = DockStyle.Bottom };
            ItemLinks = new BarItemLinks(Strip.Items);
        }

        internal StatusStrip Strip { get; }

        public BarItemLinks ItemLinks { get; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Strip.Visible = value; }
        }
    }

    public class BarItemLinks
    {
        private readonly ToolStripItemCollection items;

        internal BarItemLinks(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public BarItemLink Add(BarItem item)
        {
            items.Add(item.View);
            return new BarItemLink(items, item);
        }
    }

    public class BarItemLink
    {
        private readonly ToolStripItemCollection items;
        private readonly BarItem item;

        internal BarItemLink(ToolStripItemCollection items, BarItem item)
        {
            this.items = items;
            this.item = item;
        }

        public bool BeginGroup
        {
            // In this stub, setting true inserts a separator item before a link that is not first,
            // and setting false removes nothing; DevExpress instead draws or hides a group
            // separator for the link.
            set
            {
                int index = items.IndexOf(item.View);
                if (value && index > 0)
                    items.Insert(index, new ToolStripSeparator());
            }
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; }
    }

    public class LinkPersistInfoCollection
    {
        private readonly ToolStripItemCollection items;

        internal LinkPersistInfoCollection(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public void Add(LinkPersistInfo info)
        {
            if (info.BeginGroup)
                items.Add(new ToolStripSeparator());
            items.Add(info.Item.View);
        }
    }

    public class BarItem
    {
        internal BarItem(ToolStripItem view)
        {
            View = view;
        }

        internal ToolStripItem View { get; }

        public string Caption
        {
            get { return View.Text; }
            set { View.Text = value; }
        }

        public int Id { get; set; }

        public string Name
        {
            get { return View.Name; }
            set { View.Name = value; }
        }

        public Image Glyph
        {
            get { return View.Image; }
            set { View.Image = value; }
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() : base(new ToolStripMenuItem()) { }
    }

    public class BarSubItem : BarItem
    {
        public BarSubItem() : base(new ToolStripDropDownButton { DisplayStyle = ToolStripItemDisplayStyle.Text })
        {
            LinksPersistInfo = new LinkPersistInfoCollection(((ToolStripDropDownButton)View).DropDownItems);
        }

        public LinkPersistInfoCollection LinksPersistInfo { get; }

        public BarItemPaintStyle PaintStyle
        {
            set { View.DisplayStyle = value == BarItemPaintStyle.CaptionGlyph ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text; }
        }
    }

    public class BarStaticItem : BarItem
    {
        public BarStaticItem() : base(new ToolStripStatusLabel()) { }

        private ToolStripStatusLabel Label => (ToolStripStatusLabel)View;

        public BorderStyles Border
        {
            set { Label.BorderSides = value == BorderStyles.NoBorder ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All; }
        }

        public BarStaticItemSize AutoSize
        {
            set { Label.Spring = value == BarStaticItemSize.Spring; Label.AutoSize = value != BarStaticItemSize.None; }
        }
    }

    public class PopupMenu : ContextMenuStrip
    {
        /// <summary>
        /// The manager argument is ignored in this stub, unlike DevExpress, whose constructor
        /// attaches the menu to that manager.
        /// </summary>
        public PopupMenu(BarManager manager) { }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }
}

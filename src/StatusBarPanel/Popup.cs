using System;
using System.Drawing;
using System.Windows.Forms;

namespace Aras.Client.UI.WinForms
{
    [Flags]
    public enum PopupAnimations
    {
        None = 0,
        BottomToTop = 8,
        Slide = 0x40000
    }

    /// <summary>A drop-down that shows its content control with no padding.</summary>
    public class Popup : ToolStripDropDown
    {
        /// <summary>
        /// True from the first Opened until Closed. It keeps repeated shows while open from raising
        /// Opened again.
        /// </summary>
        bool opened;

        public Popup(Control content)
        {
            Content = content;
            Padding = Padding.Empty;
            // With AutoSize off, the popup's size is the one copied from the content, not one
            // measured from its items.
            AutoSize = false;
            var host = new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
            Items.Add(host);
            // Whenever the content resizes, the host and the popup take its size.
            content.SizeChanged += (sender, e) => host.Size = Size = content.Size;
        }

        /// <summary>Raises Opened once each time the popup opens, not again when it is shown while open.</summary>
        protected override void OnOpened(EventArgs e)
        {
            if (!opened)
            {
                opened = true;
                base.OnOpened(e);
            }
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            // Cleared so that the next open raises Opened again.
            opened = false;
            base.OnClosed(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // With no padding or margin, the content is kept at the popup's top-left after every
            // layout.
            Content.Location = Point.Empty;
        }

        public Control Content { get; }

        /// <summary>Gets/sets how the popup is animated when it shows.</summary>
        public PopupAnimations ShowingAnimation { get; set; }
    }
}

// Stand-in for Borland VCL for .NET (Borland.Delphi, Borland.Vcl), which no registry serves:
// only the members that TTDStatusBar (src/TDStatusBar) calls, built on WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl.Units;

namespace Borland.Delphi
{
    /// <summary>The base of class references: a class whose components a designer creates.</summary>
    public class TClass
    {
        protected global::System.RuntimeTypeHandle FInstanceTypeHandle;
        protected TClass FClassParent;
    }
}

namespace Borland.Delphi.System
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TUnitNameAttribute : Attribute
    {
        public TUnitNameAttribute(string UnitName) { }
    }

    /// <summary>Marks the method that handles the window message ID.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MessageMethodAttribute : Attribute
    {
        public MessageMethodAttribute(int ID) { this.ID = ID; }

        public int ID { get; }
    }

    public static class TObjectHelper
    {
        public static void Free(this object Self)
        {
            (Self as IDisposable)?.Dispose();
        }
    }
}

namespace Borland.Vcl.Units
{
    public static class Messages
    {
        public const int WM_SIZE = 0x0005;
        public const int WM_PAINT = 0x000F;
        public const int CN_DRAWITEM = 0xBC2B;
    }

    public static class Forms
    {
        public static TCustomForm GetParentForm(Control Control, bool TopForm)
        {
            return (TopForm ? Control.TopLevelControl : Control.FindForm()) as TCustomForm;
        }
    }

    /// <summary>The component palette: the classes registered on each page.</summary>
    public static class Classes
    {
        static readonly Dictionary<string, List<TClass>> pages = new Dictionary<string, List<TClass>>();

        public static void RegisterComponents(string Page, TClass[] ComponentClasses)
        {
            if (!pages.ContainsKey(Page))
                pages[Page] = new List<TClass>();
            pages[Page].AddRange(ComponentClasses);
        }

        public static TClass[] GetComponentClasses(string Page)
        {
            return pages.ContainsKey(Page) ? pages[Page].ToArray() : new TClass[0];
        }
    }
}

namespace Borland.Vcl
{
    public enum TAlign { alNone, alTop, alBottom, alLeft, alRight, alClient }
    public enum TBevelCut { bvNone, bvLowered, bvRaised }
    public enum TWindowState { wsNormal, wsMinimized, wsMaximized }
    public enum TStatusPanelStyle { psText, psOwnerDraw }
    public enum TButtonLayout { blGlyphLeft, blGlyphRight, blGlyphTop, blGlyphBottom }
    public enum TColor { clActiveCaption = -16777214 }
    [Flags]
    public enum TFontStyles { fsBold = 1, fsItalic = 2, fsUnderline = 4, fsStrikeOut = 8 }

    public delegate void TNotifyEvent(object Sender);
    public delegate void TDrawPanelEvent(TStatusBar StatusBar, TStatusPanel Panel, TRect Rect);

    public struct TRect
    {
        public int Left, Top, Right, Bottom;
    }

    /// <summary>
    /// This carries no fields in this stub, unlike the VCL TWMSize record, which carries the new
    /// width and height of the control.
    /// </summary>
    public struct TWMSize { }
    public struct TWMPaint { }
    public class TWMDrawItem { }

    public class TCanvas
    {
        readonly Control control;

        internal TCanvas(Control control) { this.control = control; }

        public int TextWidth(string Text)
        {
            return TextRenderer.MeasureText(Text, control.Font).Width;
        }
    }

    public class TFont
    {
        readonly Control control;

        internal TFont(Control control) { this.control = control; }

        /// <summary>
        /// Write-only in this stub, while the VCL TFont.Size can also be read; each set replaces
        /// the control's Font with a new one in the same family and style.
        /// </summary>
        public int Size { set { control.Font = new Font(control.Font.FontFamily, value, control.Font.Style); } }

        public TFontStyles Style { set { control.Font = new Font(control.Font, (FontStyle)value); } }

        public TColor Color { set { control.ForeColor = value == TColor.clActiveCaption ? SystemColors.ActiveCaption : ColorTranslator.FromWin32((int)value); } }
    }

    public class TCustomForm : Form
    {
        /// <summary>Mono's Form reads Normal while a window manager keeps it maximised: a form that covers the working area reads as maximised.</summary>
        public new TWindowState WindowState
        {
            // Read-only here, unlike the VCL TCustomForm.WindowState, which can also be set to
            // minimise, maximise or restore the form.
            get
            {
                Rectangle area = Screen.FromControl(this).WorkingArea;
                return base.WindowState == FormWindowState.Normal && Width >= area.Width && Height >= area.Height ? TWindowState.wsMaximized : (TWindowState)base.WindowState;
            }
        }
    }

    public class TForm : TCustomForm { }

    public class TPanel : Panel
    {
        TBevelCut bevelInner = TBevelCut.bvNone, bevelOuter = TBevelCut.bvRaised;
        protected bool Disposed_;

        /// <summary>
        /// The owner is ignored in this stub, so freeing the owner does not free the panel as a VCL
        /// owner would; the same holds for the other constructors that take AOwner.
        /// </summary>
        public TPanel(Component AOwner)
        {
            Canvas = new TCanvas(this);
            ResizeRedraw = true;
            BorderStyle = BorderStyle.Fixed3D;
        }

        public TCanvas Canvas { get; }

        public TAlign Align { set { Dock = (DockStyle)value; } }

        public TBevelCut BevelInner { set { bevelInner = value; UpdateBorder(); } }

        public TBevelCut BevelOuter { set { bevelOuter = value; UpdateBorder(); } }

        void UpdateBorder()
        {
            BorderStyle = bevelInner == TBevelCut.bvNone && bevelOuter == TBevelCut.bvNone ? BorderStyle.None : BorderStyle.Fixed3D;
        }

        public virtual void Destroy()
        {
            Disposed_ = true;
        }

        public new virtual void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Both message handlers are empty in this stub, so a subclass that passes the message on
        /// gets nothing. In VCL, the inherited WM_SIZE and WM_PAINT handlers realign and paint the
        /// control.
        /// </summary>
        [MessageMethod(Messages.WM_SIZE)]
        public void WMSize(ref TWMSize Message) { }

        [MessageMethod(Messages.WM_PAINT)]
        public void WMPaint(ref TWMPaint Message) { }

        public virtual void DefaultHandler(ref object Message) { }

        /// <summary>Hands the message to the method of the most derived class that carries its MessageMethod.</summary>
        internal void Dispatch(int id, object message)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    foreach (MessageMethodAttribute attribute in method.GetCustomAttributes(typeof(MessageMethodAttribute), false))
                        if (attribute.ID == id)
                        {
                            method.Invoke(this, new[] { message });
                            return;
                        }
            DefaultHandler(ref message);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (IsHandleCreated)
                Dispatch(Messages.WM_SIZE, new TWMSize());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Dispatch(Messages.WM_PAINT, new TWMPaint());
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !Disposed_)
                Destroy();
            base.Dispose(disposing);
        }

        public class TPanelClass : TClass
        {
            public static readonly TPanelClass Instance = new TPanelClass();

            public TPanelClass()
            {
                FInstanceTypeHandle = typeof(TPanel).TypeHandle;
            }

            public virtual object Create(Component AOwner)
            {
                return new TPanel(AOwner);
            }
        }
    }

    public class TStatusPanels
    {
        readonly List<TStatusPanel> panels = new List<TStatusPanel>();
        internal TStatusBar Bar;

        public int Count { get { return panels.Count; } }

        public TStatusPanel this[int Index] { get { return panels[Index]; } }

        public TStatusPanel Add()
        {
            var panel = new TStatusPanel(this);
            panels.Add(panel);
            Bar?.Invalidate();
            return panel;
        }
    }

    public class TStatusPanel
    {
        readonly TStatusPanels owner;
        string text = "";
        int width = 50;

        internal TStatusPanel(TStatusPanels owner) { this.owner = owner; }

        public string Text { get { return text; } set { text = value; owner.Bar?.Invalidate(); } }

        public int Width { get { return width; } set { width = value; owner.Bar?.Invalidate(); } }

        public TStatusPanelStyle Style { get; set; }
    }

    /// <summary>Paints its panels side by side; owner-draw panels through OnDrawPanel.</summary>
    public class TStatusBar : Control
    {
        TStatusPanels panels;
        bool simplePanel, sizeGrip = true;
        public TDrawPanelEvent OnDrawPanel;

        public TStatusBar(Component AOwner)
        {
            Panels = new TStatusPanels();
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public TAlign Align { set { Dock = (DockStyle)value; } }

        public TStatusPanels Panels { get { return panels; } set { panels = value; value.Bar = this; Invalidate(); } }

        public bool SimplePanel { get { return simplePanel; } set { simplePanel = value; Invalidate(); } }

        public bool SizeGrip { get { return sizeGrip; } set { sizeGrip = value; Invalidate(); } }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            int left = 0;
            // With SimplePanel set, no panel is drawn and the bar stays blank, whereas a VCL
            // status bar in that state shows its SimpleText.
            for (int i = 0; i < (SimplePanel ? 0 : panels.Count); i++)
            {
                TStatusPanel panel = panels[i];
                var bounds = new Rectangle(left, 0, panel.Width, Height);
                ControlPaint.DrawBorder3D(e.Graphics, bounds, Border3DStyle.SunkenOuter);
                bounds.Inflate(-1, -1);
                if (panel.Style == TStatusPanelStyle.psOwnerDraw && OnDrawPanel != null)
                {
                    OnDrawPanel(this, panel, new TRect { Left = bounds.Left, Top = bounds.Top, Right = bounds.Right, Bottom = bounds.Bottom });
                    (Parent as TPanel)?.Dispatch(Messages.CN_DRAWITEM, new TWMDrawItem());
                }
                else
                    TextRenderer.DrawText(e.Graphics, panel.Text, Font, bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                left += panel.Width;
            }
            if (SizeGrip)
                ControlPaint.DrawSizeGrip(e.Graphics, BackColor, Width - Height, 0, Height, Height);
        }
    }

    public class TProgressBar : ProgressBar
    {
        public TProgressBar(Component AOwner) { }

        public int Min { get { return Minimum; } set { Minimum = value; } }

        public int Max { get { return Maximum; } set { Maximum = value; } }

        /// <summary>Kept between Min and Max.</summary>
        public int Position { get { return Value; } set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); } }
    }

    public class TImage : PictureBox
    {
        public TImage(Component AOwner) { }

        public new bool AutoSize { set { SizeMode = value ? PictureBoxSizeMode.AutoSize : PictureBoxSizeMode.Normal; } }

        public bool Transparent { set { BackColor = value ? Color.Transparent : SystemColors.Control; } }
    }

    public class TLabel : Label
    {
        public TLabel(Component AOwner) { }

        public string Caption { set { Text = value; } }
    }

    public class TBitBtn : Button
    {
        public new TNotifyEvent OnClick;

        public TBitBtn(Component AOwner)
        {
            Font = new TFont(this);
            Click += (sender, e) => OnClick?.Invoke(this);
        }

        public string Caption { set { Text = value; } }

        public bool ParentFont { set { base.Font = value ? null : base.Font; } }

        public new TFont Font { get; }

        public TButtonLayout Layout
        {
            set { TextImageRelation = new[] { TextImageRelation.ImageBeforeText, TextImageRelation.TextBeforeImage, TextImageRelation.ImageAboveText, TextImageRelation.TextAboveImage }[(int)value]; }
        }
    }
}

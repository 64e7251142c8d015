/*
 * Places a VCL status bar inside a borderless panel docked to the bottom, and lays child controls
 * over its owner-drawn panels: a mode image, label and dropdown image on panel 0, a progress bar
 * on panel 1, and a connection image and label on panel 3. The inner status bar raises its
 * draw-panel event, and StatusBarDrawPanel moves each overlay into the rectangle of its panel. An
 * optional single button can sit at the left or right edge of one chosen panel, and
 * RefreshPosition recomputes its Left on resize, draw-item, first paint and Update. Public
 * properties forward to the inner status bar and progress bar, but SizeGrip keeps its own flag so
 * the grip can be hidden while the parent form is maximized and restored afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Units;


namespace TDStBar {
    [TUnitName("TDStBar")]
    public partial class TTDStatusBar : Borland.Vcl.TPanel {
        #region Class TTDStatusBar reference
        /// <summary>
        /// Class reference used by VCL registration and streaming; it reports TTDStatusBar as the
        /// instance type and TPanel's class reference as its parent, and builds new instances
        /// through Create.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TTDStatusBarClass : Borland.Vcl.TPanel.TPanelClass {
            /// <summary>
            /// Shared class reference, assigned by the static constructor; TDStBar.Register passes
            /// it to the palette.
            /// </summary>
            public static TTDStatusBarClass Instance;

            // Constructor.
            public TTDStatusBarClass() : base() {
                // Here we set the instance type handle.
                FInstanceTypeHandle = typeof(TTDStatusBar).TypeHandle;
                FClassParent = Borland.Vcl.TPanel.TPanelClass.Instance;
            }
            
            public override object Create(System.ComponentModel.Component AOwner) {
                return new TTDStatusBar(AOwner);
            }
            
            /* static constructor */
            static TTDStatusBarClass() {
            	Instance = new TTDStatusBarClass();
            	// Forces TTDStatusBar's own static initialisation to run as soon as the class
            	// reference exists.
            	System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TTDStatusBar).TypeHandle);
            }
        }
        #endregion

        /// <summary>
        /// Inner status bar that fills this panel and owns the panel collection; every overlay
        /// control is parented to it.
        /// </summary>
        internal TStatusBar FStatusBar;
        internal TProgressBar FProgressBar;
        internal TImage FConnectionImage;
        internal TImage FModeImage;
        internal TImage FModeDropdownImage;
        internal TLabel FConnectionLabel;
        internal TLabel FModeLabel;
        /// <summary>
        /// Stays false until the first paint, so that RefreshPosition is forced once when the
        /// control first appears.
        /// </summary>
        internal bool FDrawn;
        /// <summary>
        /// Requested size-grip state; it can differ from FStatusBar.SizeGrip while the parent form
        /// is maximized, so the request survives the temporary hiding.
        /// </summary>
        internal bool FSizeGrip;
        /// <summary>
        /// The single optional button; null when none exists, which butt_create requires and
        /// RefreshPosition checks.
        /// </summary>
        internal Borland.Vcl.TBitBtn butt;
        /// <summary>
        /// Index of the panel the button sits on; -1 until butt_create runs, so RefreshPosition's
        /// range check does nothing.
        /// </summary>
        internal int Fbt_panel_no;
        /// <summary>
        /// 0 places the button at the left edge of its panel; any other value places it at the
        /// right edge.
        /// </summary>
        internal int Fbt_position;
        
        internal /*private*/ void SetPanels(TStatusPanels Value) {
            this.FStatusBar.Panels = Value;
        }
        internal /*private*/ TStatusPanels GetPanels() {
            return this.FStatusBar.Panels;
        }
        internal /*private*/ void SetSimplePanel(bool Value) {
            this.FStatusBar.SimplePanel = Value;
        }
        internal /*private*/ bool GetSimplePanel() {
            return this.FStatusBar.SimplePanel;
        }
        /// <summary>
        /// Writes both the inner bar and the stored flag; SetDisplayGrip relies on the flag being
        /// reset here.
        /// </summary>
        internal /*private*/ void SetSizeGrip(bool Value) {
            this.FStatusBar.SizeGrip = Value;
            this.FSizeGrip = Value;
        }
        internal /*private*/ bool GetSizeGrip() {
            return this.FSizeGrip;
        }
        /// <summary>
        /// Runs on every paint. If the parent form is maximized and a grip is requested, the grip
        /// is turned off through the property, which clears FSizeGrip, and the flag is then set
        /// back to true, so the inner bar shows no grip while SizeGrip still reads true. Otherwise
        /// assigning SizeGrip to itself copies the stored flag back to the inner bar, which
        /// restores the grip once the form is no longer maximized. Without a parent form nothing
        /// changes.
        /// </summary>
        internal /*private*/ void SetDisplayGrip() {
            if (Borland.Vcl.Units.Forms.GetParentForm(this, true) != null) {
                if (Borland.Vcl.Units.Forms.GetParentForm(this, true).WindowState == TWindowState.wsMaximized && this.SizeGrip == true) {
                    this.SizeGrip = false;
                    this.FSizeGrip = true;
                }
                else {
                    this.SizeGrip = this.SizeGrip;
                }
            }
        }
        internal /*private*/ void SetMin(int Value) {
            this.FProgressBar.Min = Value;
        }
        internal /*private*/ int GetMin() {
            return this.FProgressBar.Min;
        }
        internal /*private*/ void SetMax(int Value) {
            this.FProgressBar.Max = Value;
        }
        internal /*private*/ int GetMax() {
            return this.FProgressBar.Max;
        }
        internal /*private*/ void SetPosition(int Value) {
            this.FProgressBar.Position = Value;
        }
        internal /*private*/ int GetPosition() {
            return this.FProgressBar.Position;
        }
        /// <summary>
        /// pos is the right edge of the chosen panel, the sum of the widths of panels 0 to
        /// Fbt_panel_no. With widths 100 and 150 and panel 1, pos is 250; left alignment gives
        /// 250-150+3 = 103, and right alignment with a 60-wide button gives 190. On panel 0 with
        /// left alignment the offset drops by 2, giving 1. Without a button, or with an index
        /// outside the panels, nothing moves.
        /// </summary>
        internal /*private*/ void RefreshPosition() {
            int x, n;
            int pos;
            if ((this.Fbt_panel_no >= 0 && this.Fbt_panel_no <= this.Panels.Count - 1) && this.butt != null) {
                pos = 0;
                for (x = 0, n = this.Fbt_panel_no; x <= n; x ++) pos = pos + this.Panels[x].Width;
                if (this.Fbt_position == 0) {
                    this.butt.Left = pos - this.Panels[this.Fbt_panel_no].Width + 3;
                    if (this.Fbt_panel_no == 0) {
                        this.butt.Left = this.butt.Left - 2;
                    }
                }
                else {
                    this.butt.Left = pos - this.butt.Width;
                }
            }
        }
        [MessageMethod(Messages.CN_DRAWITEM)]
        virtual public void CNDrawItem(ref TWMDrawItem Message) {
            // DefaultHandler takes the message by reference as object, so the record is boxed,
            // passed and read back before the button is repositioned.
            object _temp_Message = Message;
            this.DefaultHandler(ref _temp_Message);
            Message = _temp_Message as TWMDrawItem;
            this.RefreshPosition();
        }
        [MessageMethod(Messages.WM_SIZE)]
        virtual public void WMSize(ref TWMSize Message) {
            // Base sizing runs first so the panel widths are current before the button is placed.
            base.WMSize(ref Message);
            this.RefreshPosition();
        }
        [MessageMethod(Messages.WM_PAINT)]
        virtual public void WMPaint(ref TWMPaint Message) {
            if (this.FDrawn == false) {
                this.RefreshPosition();
                this.FDrawn = true;
            }
            // The grip check runs before the base paint so the inner bar's grip state is settled
            // for this paint.
            this.SetDisplayGrip();
            base.WMPaint(ref Message);
        }
        /// <summary>
        /// Handles the inner status bar's draw-panel event: each call gets one panel and its
        /// rectangle, and the matching overlays are moved into it. Panel 0 gets the mode image at
        /// top-left, the mode label after it with a 2-pixel gap, showing the panel text, and then
        /// the dropdown image. Panel 1 is filled by the progress bar, and panel 3 gets the
        /// connection image and label. Panel 2 has no overlay. The handler reads Panels[0], [1] and
        /// [3], so the bar is expected to hold at least four panels.
        /// </summary>
        internal /*private*/ void StatusBarDrawPanel(TStatusBar StatusBar, TStatusPanel Panel, TRect Rect) {
            if (System.Object.Equals(Panel,FStatusBar.Panels[0])) {
                this.FModeImage.Top = Rect.Top;
                this.FModeImage.Left = Rect.Left;
                // Integer centring: a rectangle from 2 to 18 with a 13-pixel label gives 2 +
                // (16-13)/2 = 3.
                this.FModeLabel.Top = Rect.Top + (Rect.Bottom - Rect.Top - this.FModeLabel.Height) / 2;
                this.FModeLabel.Left = Rect.Left + this.FModeImage.Width + 2;
                this.FModeLabel.Caption = Panel.Text;
                this.FModeDropdownImage.Top = Rect.Top;
                this.FModeDropdownImage.Left = this.FModeLabel.Left + this.FModeLabel.Width + 2;
            }
            if (System.Object.Equals(Panel,FStatusBar.Panels[1])) {
                this.FProgressBar.Top = Rect.Top;
                this.FProgressBar.Height = Rect.Bottom - Rect.Top;
                this.FProgressBar.Left = Rect.Left;
                this.FProgressBar.Width = Rect.Right - Rect.Left;
            }
            if (System.Object.Equals(Panel,FStatusBar.Panels[3])) {
                this.FConnectionImage.Top = Rect.Top;
                this.FConnectionImage.Left = Rect.Left;
                this.FConnectionLabel.Top = Rect.Top + (Rect.Bottom - Rect.Top - this.FConnectionLabel.Height) / 2;
                this.FConnectionLabel.Left = Rect.Left + this.FConnectionImage.Width + 2;
                this.FConnectionLabel.Caption = Panel.Text;
            }
        }
        
        #region function butt_create
        /// <summary>
        /// Creates the single button on panel panel_no and returns true, or returns false with no
        /// change if the index is out of range or a button already exists. The button stays hidden
        /// while its size, font and caption are set and its position is computed, and is then
        /// shown. Its width is the caption's text width on this panel's canvas plus 20 pixels, and
        /// its height is 4 pixels less than the bar's.
        /// </summary>
        public bool butt_create(int panel_no, int bposition, string capt) {
            bool Result = false;
            Borland.Vcl.TBitBtn bbt;
            if (panel_no >= 0 && panel_no <= this.Panels.Count - 1 && this.butt == null) {
                this.Fbt_panel_no = panel_no;
                this.Fbt_position = bposition;
                this.butt = new Borland.Vcl.TBitBtn(this);
                bbt = this.butt;
                bbt.Visible = false;
                bbt.Parent = this;
                bbt.Height = this.Height - 4;
                bbt.Top = 3;
                bbt.Caption = capt;
                bbt.ParentFont = false;
                bbt.Font.Size = 8;
                bbt.Font.Style = new TFontStyles();
                bbt.Font.Color = TColor.clActiveCaption;
                bbt.Layout = Borland.Vcl.TButtonLayout.blGlyphBottom;
                bbt.Width = this.Canvas.TextWidth(capt) + 20;
                this.RefreshPosition();
                bbt.Visible = true;
                Result = true;
            }
            return Result;
        }
        #endregion
        
        #region procedure butt_destroy
        /// <summary>
        /// Frees the button and clears the reference, which lets butt_create build a new one; with
        /// no button it does nothing.
        /// </summary>
        public void butt_destroy() {
            if (this.butt != null) {
                this.butt.Free();
                this.butt = null;
            }
        }
        #endregion
        
        #region procedure set_butt_properties
        public void set_butt_properties(string bcaption) {
            if (this.butt != null) {
                this.butt.Caption = bcaption;
            }
        }
        #endregion
        
        #region property bt_on_click
        /// <summary>
        /// Write-only; the handler goes only to a button that exists at that moment, so it must be
        /// set after butt_create and set again after any new button is created.
        /// </summary>
        [Browsable(false)]
        public Borland.Vcl.TNotifyEvent bt_on_click {
            set {
                if (this.butt != null) {
                    this.butt.OnClick = value;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Builds a 19-pixel, bevel-less panel docked to the bottom, with the inner status bar
        /// filling it. Images and labels are parented to the inner status bar so they draw over its
        /// panels, and AutoSize makes the images and labels size themselves to their content.
        /// </summary>
        public TTDStatusBar(System.ComponentModel.Component AOwner) : base(AOwner) {
            this.Align = TAlign.alBottom;
            this.Height = 19;
            this.BevelInner = TBevelCut.bvNone;
            this.BevelOuter = TBevelCut.bvNone;
            this.FStatusBar = new Borland.Vcl.TStatusBar(this);
            this.FStatusBar.Align = TAlign.alClient;
            this.FStatusBar.Parent = this;
            this.FStatusBar.OnDrawPanel = new TDrawPanelEvent(this.StatusBarDrawPanel);
            this.FProgressBar = new Borland.Vcl.TProgressBar(this);
            this.FProgressBar.Parent = this.FStatusBar;
            this.FConnectionImage = new Borland.Vcl.TImage(this);
            this.FConnectionImage.Parent = this.FStatusBar;
            this.FConnectionImage.AutoSize = true;
            this.FConnectionImage.Transparent = true;
            this.FModeImage = new Borland.Vcl.TImage(this);
            this.FModeImage.Parent = this.FStatusBar;
            this.FModeImage.AutoSize = true;
            this.FModeImage.Transparent = true;
            this.FModeDropdownImage = new Borland.Vcl.TImage(this);
            this.FModeDropdownImage.Parent = this.FStatusBar;
            this.FModeDropdownImage.AutoSize = true;
            this.FModeDropdownImage.Transparent = true;
            this.FConnectionLabel = new Borland.Vcl.TLabel(this);
            this.FConnectionLabel.Parent = this.FStatusBar;
            this.FConnectionLabel.AutoSize = true;
            this.FModeLabel = new Borland.Vcl.TLabel(this);
            this.FModeLabel.Parent = this.FStatusBar;
            this.FModeLabel.AutoSize = true;
            this.FDrawn = false;
            this.Fbt_panel_no = -1;
            this.Fbt_position = 0;
        }
        
        /// <summary>
        /// Disposed_ keeps teardown from running twice. The overlays and button are freed before
        /// the inner status bar that parents them, and the panel itself goes last.
        /// </summary>
        override public void Destroy() {
            if (!this.Disposed_) {
                this.FProgressBar.Free();
                this.FConnectionImage.Free();
                this.FModeImage.Free();
                this.FModeDropdownImage.Free();
                this.FConnectionLabel.Free();
                this.FModeLabel.Free();
                if (this.butt != null) {
                    this.butt.Free();
                    this.butt = null;
                }
                this.FStatusBar.Free();
                base.Destroy();
                this.Disposed_ = true;
            }
        }
        
        /// <summary>
        /// Refreshes the panel and every child control, then repositions the button against the
        /// current panel widths.
        /// </summary>
        override public void Update() {
            base.Update();
            this.FStatusBar.Update();
            this.FProgressBar.Update();
            this.FConnectionImage.Update();
            this.FModeImage.Update();
            this.FModeDropdownImage.Update();
            this.FConnectionLabel.Update();
            this.FModeLabel.Update();
            this.RefreshPosition();
        }
        
        #region procedure SetProgress
        /// <summary>
        /// Max is set before Position so the new position is applied against the new upper bound
        /// and not the previous one.
        /// </summary>
        public void SetProgress(int Bposition, int Bmax) {
            this.Max = Bmax;
            this.Position = Bposition;
        }
        #endregion
        
        #region procedure SetText
        /// <summary>
        /// text1 goes to panel 0, text2 to panel 2 and text3 to panel 3; panel 1 holds the progress
        /// bar and is not written. A null or empty text leaves its panel unchanged unless ClearText
        /// is true, in which case it is written as given.
        /// </summary>
        public void SetText(string text1, string text2, string text3, bool ClearText) {
            if (ClearText == true || !System.String.IsNullOrEmpty(text1)) {
                this.Panels[0].Text = text1;
            }
            if (ClearText == true || !System.String.IsNullOrEmpty(text2)) {
                this.Panels[2].Text = text2;
            }
            if (ClearText == true || !System.String.IsNullOrEmpty(text3)) {
                this.Panels[3].Text = text3;
            }
        }
        #endregion
        
        #region procedure Increase
        /// <summary>
        /// Advances the progress bar by one step through the Position property.
        /// </summary>
        public void Increase() {
            this.Position = this.Position + 1;
        }
        #endregion
        
        #region property ProgressBar
        /// <summary>
        /// The overlay controls are exposed for direct use, such as loading pictures, but hidden
        /// from the designer.
        /// </summary>
        [Browsable(false)]
        public Borland.Vcl.TProgressBar ProgressBar {
            get {
                return this.FProgressBar;
            }
        }
        #endregion
        
        #region property ConnectionImage
        [Browsable(false)]
        public Borland.Vcl.TImage ConnectionImage {
            get {
                return this.FConnectionImage;
            }
        }
        #endregion
        
        #region property ModeImage
        [Browsable(false)]
        public Borland.Vcl.TImage ModeImage {
            get {
                return this.FModeImage;
            }
        }
        #endregion
        
        #region property ModeDropdownImage
        [Browsable(false)]
        public Borland.Vcl.TImage ModeDropdownImage {
            get {
                return this.FModeDropdownImage;
            }
        }
        #endregion
        
        #region property Min
        [Browsable(true)]
        public int Min {
            get {
                return this.GetMin();
            }
            set {
                this.SetMin(value);
            }
        }
        #endregion
        
        #region property Max
        [Browsable(true)]
        public int Max {
            get {
                return this.GetMax();
            }
            set {
                this.SetMax(value);
            }
        }
        #endregion
        
        #region property Position
        [Browsable(true)]
        public int Position {
            get {
                return this.GetPosition();
            }
            set {
                this.SetPosition(value);
            }
        }
        #endregion
        
        #region property Panels
        /// <summary>
        /// Forwards to the inner status bar; RefreshPosition and the draw handler index this same
        /// collection.
        /// </summary>
        [Browsable(true)]
        public Borland.Vcl.TStatusPanels Panels {
            get {
                return this.GetPanels();
            }
            set {
                this.SetPanels(value);
            }
        }
        #endregion
        
        #region property SimplePanel
        [Browsable(true)]
        public bool SimplePanel {
            get {
                return this.GetSimplePanel();
            }
            set {
                this.SetSimplePanel(value);
            }
        }
        #endregion
        
        #region property SizeGrip
        /// <summary>
        /// Reads the stored request, not the inner bar's state, so it can stay true while the grip
        /// is hidden for a maximized form.
        /// </summary>
        [Browsable(true)]
        public bool SizeGrip {
            get {
                return this.GetSizeGrip();
            }
            set {
                this.SetSizeGrip(value);
            }
        }
        #endregion
    }

} // TDStBar

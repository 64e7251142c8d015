/*
 * Implements a status bar cell as a Panel that paints itself through a chain of drawable elements,
 * rebuilt whenever Type is set: an image and text compositor, optionally wrapped by a popup
 * message decorator, then by background and border decorators. In message mode, the notification
 * collection's count is formatted into the cell text. In popup mode, ShowPopup opens the
 * collection in a drop-down above the cell. The drop-down closes on a timer, on a click, on a
 * visibility change or shortly after losing focus, and its messages are cleared when it closes. A
 * shared lock keeps timer restarts apart from the closes that come from the timer and from a
 * background thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Runtime.InteropServices;
using Aras.Client.UI.WinForms;
using Aras.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Aras.Client.Controls
{
    /// <summary>
    /// StatusBarCell is a status bar panel.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("901EEB35-0635-48C3-AE9E-58786FD58765"), ComVisible(true)]
    public class StatusBarCell : Panel, IStatusBarCellComIncoming
    {
        /// <summary>
        /// Used as the initial control height and copied to the element chain in the constructor.
        /// </summary>
        const int _DEFAULT_HEIGHT = 20;
        // Message template sample: "Messages: 5"
        const string _MESSAGE_TEMPLATE = "Messages: {0}";

        /// <summary>
        /// The popup decorator; it stays null unless Type includes MESSAGE or POPUP_MESSAGE.
        /// </summary>
        PopupMessageDecorator message;
        StatusBarText text = new StatusBarText();
        StatusBarImage image = new StatusBarImage();
        /// <summary>
        /// Outermost element of the drawing chain; OnPaint draws only this one, and it draws the
        /// elements it wraps.
        /// </summary>
        StatusBarElement component;
        System.Threading.Thread _closePopupThread;
        /// <summary>
        /// Created only for POPUP_MESSAGE; guards timer restarts and popup closes.
        /// </summary>
        object _locker;
        /// <summary>
        /// Auto-close timer for the popup; it exists only when Type includes POPUP_MESSAGE, so
        /// ShowPopup with a positive timeout needs that flag.
        /// </summary>
        System.Timers.Timer timer;

        private string id;
        /// <summary>
        /// A unique ID for this control
        /// </summary>
        internal string Id
        {
            get { return id; }
            set { id = value; }
        }

        public event EventHandler<EventArgs> NotificationMessageClicked;

        [SuppressMessage("Microsoft.Design", "CA1024")]
        public INotificationMessageCollectionComIncoming GetNotificationControl()
        {
            try
            {
                // Yields null when no message decorator was built.
                return NotificationMessagesPanel;
            }
            catch (Exception ex)
            {
                // The error is reported, then rethrown so the COM caller still sees the failure.
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public void ShowPopup(int timeout)
        {
            try
            {
                switch (timeout)
                {
                    // A timeout of -1 returns at once without showing anything.
                    case -1:
                        return;
                    default:
                        // A positive timeout is in seconds and restarts the timer only if it is
                        // idle or its interval changes; for example, 5 gives a 5000 ms interval.
                        // Zero or other negative values show the popup and leave the timer as it
                        // is.
                        if (timeout > 0 && (!timer.Enabled || timeout * 1000 != timer.Interval))
                        {
                            lock (_locker)
                            {
                                timer.Stop();
                                timer.Interval = timeout * 1000;
                                timer.Start();
                            }
                        }
                        break;
                }
                message.PopupControl.AutoClose = false;
                message.PopupControl.ShowingAnimation = PopupAnimations.BottomToTop | PopupAnimations.Slide;
                // The handler is removed before Show and added again afterwards. This keeps the
                // popup's own appearance from closing it at once, and it means repeated calls
                // never subscribe the handler twice.
                message.PopupControl.VisibleChanged -= new EventHandler(PopupMessagePanel_OnClicked);
                message.PopupControl.Show(this, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
                message.PopupControl.VisibleChanged += new EventHandler(PopupMessagePanel_OnClicked);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the StatusBarCell class.
        /// </summary>
        public StatusBarCell()
        {
            this.Bounds = Rectangle.Empty;
            // Setting Type below runs InitializeComponent, which builds the element chain;
            // component.Height further down relies on that chain existing.
            this.Height = _DEFAULT_HEIGHT;

            Type = StatusBarType.TEXT | StatusBarType.IMAGE;
            Alignment = StringAlignment.Far;
            MessageTemplate = _MESSAGE_TEMPLATE;
            this.component.Height = this.Height;

            // Painting is done fully by OnPaint into an off-screen buffer, so the drawn elements
            // do not flicker.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Image is added before text, so the text draws after the image. The compositor is set to
        /// null once it is handed to component, so the finally block disposes it only if an
        /// exception hits before that handoff. Decorators then wrap it in order: message,
        /// background, border outermost. If both message flags are set, message ends up holding the
        /// second decorator.
        /// </summary>
        void InitializeComponent()
        {
            StatusBarElementCompositor compositor = new StatusBarElementCompositor();
            try
            {
                if ((Type & StatusBarType.IMAGE) == StatusBarType.IMAGE)
                {
                    compositor.Add(image);
                }
                if ((Type & StatusBarType.TEXT) == StatusBarType.TEXT)
                {
                    compositor.Add(text);
                }
                component = compositor;
                component.Parent = this;
                compositor = null;
            }
            finally
            {
                if (compositor != null)
                {
                    compositor.Dispose();
                }
            }

            if ((Type & StatusBarType.MESSAGE) == StatusBarType.MESSAGE)
            {
                component = message = StatusBarElementFactory.Decorate<PopupMessageDecorator>(component);
                message.BindOnClickHandler();
                message.NotificationMessagesPanel.OnCollectionChanged += new EventHandler<EventArgs>(NotificationMessagesPanel_OnCollectionChanged);
                message.NotificationMessagesPanel.ControlClicked += new EventHandler<EventArgs>(NotificationMessagesPanel_OnClicked);
            }

            if ((Type & StatusBarType.POPUP_MESSAGE) == StatusBarType.POPUP_MESSAGE)
            {
                component = message = StatusBarElementFactory.Decorate<PopupMessageDecorator>(component);
                message.NotificationMessagesPanel.ControlClicked += new EventHandler<EventArgs>(PopupMessagePanel_OnClicked);
                message.NotificationMessagesPanel.OnCollectionChanged += new EventHandler<EventArgs>(PopupMessagePanel_OnCollectionChanged);
                message.NotificationMessagesPanel.LostFocus += new EventHandler(PopupMessagePanel_LostFocus);
                message.PopupControl.Closed += new ToolStripDropDownClosedEventHandler(PopupControl_Closed);
                message.PopupControl.Opened += new EventHandler(PopupControl_Opened);
                timer = new System.Timers.Timer();
                timer.SynchronizingObject = this;
                timer.Elapsed += new ElapsedEventHandler(this.OnElapsed);
                _locker = new Object();
            }

            component = StatusBarElementFactory.Decorate<BackgroundDecorator>(component);
            component = StatusBarElementFactory.Decorate<BorderDecorator>(component);
        }

        private void PopupControl_Opened(object sender, EventArgs e)
        {
            var popup = (Popup)sender;
            Point realLocation = popup.PointToScreen(popup.Content.Location);
            Point currentLocation = this.PointToScreen(this.Location);
            // The expected spot has the popup's left edge at the cell's X and its bottom at the
            // cell's Y. If the content opened anywhere else, it is shown again anchored above the
            // cell.
            if (currentLocation.X != realLocation.X || currentLocation.Y - popup.Height != realLocation.Y)
            {
                popup.Show(this, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
            }
        }

        private void PopupControl_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Closing the popup discards every message it held.
            NotificationMessagesPanel.Clear();
        }

        /// <summary>
        /// SynchronizingObject is this cell, so Elapsed is delivered on the UI thread and can close
        /// the popup directly.
        /// </summary>
        private void OnElapsed(object sender, EventArgs e)
        {
            lock (_locker)
            {
                message.PopupControl.Close();
            }
        }

        private void PopupMessagePanel_LostFocus(Object sender, EventArgs e)
        {
            // The close runs on a separate thread so that its delay does not block the UI thread.
            _closePopupThread = new System.Threading.Thread(closePopupMessagePanel);
            _closePopupThread.Start();
        }

        private void closePopupMessagePanel()
        {
            // Waits one system double-click interval before closing. BeginInvoke moves the Close
            // call onto the control's thread. The null check skips the close when Dispose has
            // already cleared message.
            Thread.Sleep(SystemInformation.DoubleClickTime);
            lock (_locker)
            {
                if (message != null)
                    BeginInvoke(new MethodInvoker(message.PopupControl.Close));
            }
        }

        private void PopupMessagePanel_OnClicked(Object sender, EventArgs e)
        {
            message.PopupControl.Close();
        }

        private void PopupMessagePanel_OnCollectionChanged(object sender, EventArgs e)
        {
            // New messages restart a running timer, so the popup stays for a full interval after
            // the latest change; an idle timer is left stopped.
            if (timer.Enabled)
            {
                timer.Stop();
                timer.Start();
            }
        }

        private void NotificationMessagesPanel_OnClicked(Object sender, EventArgs e)
        {
            if (NotificationMessageClicked != null)
            {
                NotificationMessageClicked(sender, e);
            }
        }

        /// <summary>Gets/sets the notification message's text template. For instance, if template is 'Messages: {0}', and messages have been added, then shows 'Messages: 5'.</summary>
        internal string MessageTemplate
        {
            get;
            set;
        }

        private void NotificationMessagesPanel_OnCollectionChanged(object sender, EventArgs e)
        {
            int count = message.NotificationMessagesPanel.Count;
            // Formats the count into the template; for example, 3 messages with the default
            // template give "Messages: 3".
            Text = string.Format(CultureInfo.InvariantCulture, MessageTemplate, count);
            // Invalidate queues a repaint so the new text appears.
            this.Invalidate();
        }

        internal bool HasPercentsWidth;
        internal int PercentsWidth;

        StatusBarType type;
        /// <summary>Gets/sets control's type. Type matches control's behavior.</summary>
        internal StatusBarType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                // Every assignment rebuilds the whole element chain from the new flags.
                InitializeComponent();
            }
        }

        /// <summary>Gets/sets the text color.</summary>
        internal Color TextColor
        {
            get
            {
                return text.TextColor;
            }
            set
            {
                text.TextColor = value;
            }
        }

        /// <summary>Gets/sets the image.</summary>
        internal Image Image
        {
            get
            {
                return image.Image;
            }
            set
            {
                image.Image = value;
            }
        }

        /// <summary>Gets/sets the text. Text shows after image, if any.</summary>
        public string Text
        {
            get
            {
                // The text is kept in the text element that the chain draws, not in the Panel's
                // own Text.
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
        }

        /// <summary>Gets/sets the font applied to the text.</summary>
        public Font Font
        {
            get
            {
                return text.Font;
            }
            set
            {
                text.Font = value;
            }
        }

        /// <summary>Gets/sets the text alignment.</summary>
        internal StringAlignment Alignment
        {
            get
            {
                return text.Alignment;
            }
            set
            {
                text.Alignment = value;
            }
        }

        /// <summary>Gets collection of notification messages added to the control.</summary>
        internal NotificationMessageCollection NotificationMessagesPanel
        {
            get
            {
                return message != null ? message.NotificationMessagesPanel : null;
            }
        }

        /// <summary>Forces all the control's visible elements to draw again.</summary>
        public void ForcePaint()
        {
            // Draws at once on a fresh Graphics instead of waiting for a queued paint as
            // Invalidate does.
            using (Graphics g = this.CreateGraphics())
            using (var e = new PaintEventArgs(g, this.Bounds))
                this.OnPaint(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Bounds is relative to the parent, so the chain draws from the client origin at the
            // control's size.
            Rectangle bounds = new Rectangle(new Point(0, 0), this.Size);
            component.Draw(e.Graphics, bounds);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (message != null)
                {
                    // Unhooks the MESSAGE-mode handlers before disposing the decorator; each
                    // element is then set to null so a later Dispose call skips it.
                    message.NotificationMessagesPanel.OnCollectionChanged -= NotificationMessagesPanel_OnCollectionChanged;
                    message.NotificationMessagesPanel.ControlClicked -= NotificationMessagesPanel_OnClicked;
                    message.Dispose();
                    message = null;
                }
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }
                if (text != null)
                {
                    text.Dispose();
                    text = null;
                }
                if (component != null)
                {
                    component.Dispose();
                    component = null;
                }
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}

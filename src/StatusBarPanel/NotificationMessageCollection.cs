/*
 * Defines a COM-visible list of notification messages and a decorator that shows that list in a
 * popup above a status bar cell. Add and Clear change the items, then resize the list box to fit
 * before raising OnCollectionChanged. A click on a row raises ControlClicked with that message
 * string as sender. PopupMessageDecorator owns the list and the Popup wrapping it, and disposes
 * both along with itself.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Aras.Client.UI.WinForms;

namespace Aras.Client.Controls
{
    [ComVisible(true)]
    [Guid("5B7E4F8A-2C1D-4E6B-9A3F-7D8C0E1B2A49")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INotificationMessageCollectionComIncoming
    {
        void Add(string message);

        void Clear();
    }

    /// <summary>Lists the notification messages, one line each.</summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class NotificationMessageCollection : ListBox, INotificationMessageCollectionComIncoming
    {
        public event EventHandler<EventArgs> OnCollectionChanged;

        /// <summary>Raised when a message is clicked; the sender is the message.</summary>
        public event EventHandler<EventArgs> ControlClicked;

        public NotificationMessageCollection()
        {
            BackColor = SystemColors.Info;
            IntegralHeight = false;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public void Add(string message)
        {
            Items.Add(message);
            Changed();
        }

        public void Clear()
        {
            Items.Clear();
            Changed();
        }

        void Changed()
        {
            // Width is the widest measured message plus 8 and height is all rows plus 4. Example:
            // messages 70 and 100 pixels wide give width 108, and with ItemHeight 13, two rows
            // give height 30. An empty list gives width 0 through DefaultIfEmpty, where Max would
            // otherwise throw.
            Size = new Size(Items.Cast<string>().Select(m => TextRenderer.MeasureText(m, Font).Width + 8).DefaultIfEmpty(0).Max(), ItemHeight * Count + 4);
            OnCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            // IndexFromPoint gives -1 for a click below the last row, so no event fires there.
            if (index >= 0)
                ControlClicked?.Invoke(Items[index], e);
        }
    }

    /// <summary>Shows the cell's notification messages in a popup.</summary>
    public class PopupMessageDecorator : StatusBarDecorator
    {
        public PopupMessageDecorator()
        {
            NotificationMessagesPanel = new NotificationMessageCollection();
            PopupControl = new Popup(NotificationMessagesPanel);
        }

        public NotificationMessageCollection NotificationMessagesPanel { get; }

        public Popup PopupControl { get; }

        /// <summary>A click on the cell shows the popup above the cell.</summary>
        public void BindOnClickHandler()
        {
            // Needs Element and its Parent set first, since Parent reads through Element; each
            // call adds one more handler.
            Parent.Click += (sender, e) => PopupControl.Show(Parent, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
        }

        protected override void Dispose(bool disposing)
        {
            PopupControl.Dispose();
            NotificationMessagesPanel.Dispose();
            base.Dispose(disposing);
        }
    }
}

/*
 * Checks StatusBarCell as a live WinForms control: how it paints its image, text, background and
 * border, how message cells count their messages and pop them up above the cell, and when a popup
 * closes and clears its list. Most tests put the cell on a real shown form and run the message
 * loop for set times with Pump, so timers and deferred events fire on the test thread. Protected
 * handlers are invoked by reflection to stand in for mouse and focus input.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Aras.Client.Controls;
using Xunit;

namespace Tests
{
    public class StatusBarCellTests
    {
        /// <summary>
        /// Calls a protected Control handler such as OnClick, OnMouseClick or OnLostFocus by
        /// reflection, which raises the matching event without real input; the handler must take
        /// exactly one argument.
        /// </summary>
        static void Click(Control control, string method = "OnClick", EventArgs e = null)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Clicks 2 px inside the top-left corner of the item's rectangle, which lands on that item
        /// rather than on its edge.
        /// </summary>
        static void ClickMessage(StatusBarCell cell, int index)
        {
            var messages = cell.NotificationMessagesPanel;
            var at = messages.GetItemRectangle(index).Location;
            Click(messages, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0));
        }

        /// <summary>
        /// While popped up, the message panel is hosted in another window that becomes its parent;
        /// the popup counts as shown only if that parent exists and is visible.
        /// </summary>
        static bool PopupShows(StatusBarCell cell)
        {
            var popup = cell.NotificationMessagesPanel.Parent;
            return popup != null && popup.Visible;
        }

        /// <summary>
        /// The popup's bottom edge in screen coordinates must equal the cell's top edge, so it sits
        /// directly above the cell with no gap.
        /// </summary>
        static void AssertPopupShowsAbove(StatusBarCell cell)
        {
            Assert.True(PopupShows(cell));
            Assert.Equal(cell.PointToScreen(Point.Empty).Y, cell.NotificationMessagesPanel.Parent.Bounds.Bottom);
        }

        static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
                Application.DoEvents();
        }

        /// <summary>
        /// The cell is placed at (10, 100), 200 by 20, inside a 300 by 200 form. Pumping for 100 ms
        /// lets handles, layout and the first paint complete before the test acts.
        /// </summary>
        static Form Show(StatusBarCell cell)
        {
            // This makes any access to a control from a thread other than its creator throw, so a
            // timer callback that strays onto another thread fails the test.
            Control.CheckForIllegalCrossThreadCalls = true;
            var form = new Form { Width = 300, Height = 200 };
            cell.SetBounds(10, 100, 200, 20);
            form.Controls.Add(cell);
            form.Show();
            Pump(100);
            return form;
        }

        /// <summary>
        /// Counts the columns in [from, to) that hold at least one strongly blue pixel (B above
        /// 150, R below 100) in rows 2 to 17, which is inside the 1 px border of a 20 px high cell.
        /// The break counts each column once.
        /// </summary>
        static int BlueColumns(Bitmap bitmap, int from, int to)
        {
            int count = 0;
            for (int x = from; x < to; x++)
                for (int y = 2; y < 18; y++)
                    if (bitmap.GetPixel(x, y).B > 150 && bitmap.GetPixel(x, y).R < 100) { count++; break; }
            return count;
        }

        [Fact]
        public void CellDrawsImageThenAlignedTextOnItsBackgroundInABorder()
        {
            using (var cell = new StatusBarCell { Size = new Size(200, 20), BackColor = Color.White })
            using (var image = new Bitmap(10, 10))
            using (var bitmap = new Bitmap(200, 20))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(Color.Red);
                cell.Image = image;
                cell.Text = "status";
                cell.TextColor = Color.Blue;
                cell.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 20));
                // The 10 by 10 red image is drawn at the left edge, so (5, 10) is red. The middle
                // at (100, 10) shows the white background, and the corner (0, 0) is covered by the
                // border.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(5, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 10).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                // Without setting Alignment, no text lies between the image and the middle, and
                // more than ten blue columns lie near the right end, so the text is drawn at the
                // far side.
                Assert.Equal(0, BlueColumns(bitmap, 12, 100));
                Assert.True(BlueColumns(bitmap, 150, 199) > 10);

                cell.Alignment = StringAlignment.Near;
                cell.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 20));
                // Near alignment moves the text to just after the 10 px image and clears the right
                // end.
                Assert.True(BlueColumns(bitmap, 12, 60) > 10);
                Assert.Equal(0, BlueColumns(bitmap, 150, 199));
            }
        }

        [Fact]
        public void MessageCellCountsItsMessagesAndShowsThemAboveOnClick()
        {
            var cell = new StatusBarCell { Type = StatusBarType.TEXT | StatusBarType.MESSAGE };
            using (var form = Show(cell))
            {
                object clicked = null;
                cell.NotificationMessageClicked += (sender, e) => clicked = sender;
                cell.GetNotificationControl().Add("first");
                cell.GetNotificationControl().Add("second");
                // The cell's own text becomes a count of its messages.
                Assert.Equal("Messages: 2", cell.Text);

                Click(cell);
                Pump(100);
                AssertPopupShowsAbove(cell);
                ClickMessage(cell, 1);
                // The handler's sender is the clicked message string itself, not the cell or the
                // list.
                Assert.Equal("second", clicked);
            }
        }

        [Fact]
        public void PopupMessageCellShowsUntilItsTimeoutWhichANewMessageRestarts()
        {
            var cell = new StatusBarCell { Type = StatusBarType.TEXT | StatusBarType.POPUP_MESSAGE };
            using (var form = Show(cell))
            {
                var messages = cell.GetNotificationControl();
                messages.Add("saved");
                // A negative timeout shows nothing.
                cell.ShowPopup(-1);
                Pump(100);
                Assert.False(PopupShows(cell));

                cell.ShowPopup(1);
                // Timeline for a timeout of 1: the popup is up after 700 ms. The message added
                // then restarts the timeout, so the popup is still up 1300 ms after it opened, and
                // it is gone 1000 ms after that, with its list emptied.
                Pump(700);
                AssertPopupShowsAbove(cell);
                messages.Add("sent");
                Pump(600);
                Assert.True(PopupShows(cell));
                Pump(1000);
                Assert.False(PopupShows(cell));
                Assert.Equal(0, cell.NotificationMessagesPanel.Count);

                messages.Add("again");
                // After it closes on its own, a new message and ShowPopup open it again.
                cell.ShowPopup(1);
                Pump(300);
                Assert.True(PopupShows(cell));
            }
        }

        [Fact]
        public void ClickOnAPopupMessageOrLostFocusClosesIt()
        {
            var cell = new StatusBarCell { Type = StatusBarType.TEXT | StatusBarType.POPUP_MESSAGE };
            using (var form = Show(cell))
            {
                cell.GetNotificationControl().Add("saved");
                // With a timeout of 0 the popup stays up until it is closed by a click or by
                // losing focus.
                cell.ShowPopup(0);
                Pump(100);
                Assert.True(PopupShows(cell));
                ClickMessage(cell, 0);
                Pump(100);
                Assert.False(PopupShows(cell));
                // Clicking a message both closes the popup and clears the list.
                Assert.Equal(0, cell.NotificationMessagesPanel.Count);

                cell.GetNotificationControl().Add("sent");
                cell.ShowPopup(0);
                Pump(100);
                Assert.True(PopupShows(cell));
                Click(cell.NotificationMessagesPanel, "OnLostFocus");
                // The wait runs past the system double-click time, so the close on lost focus may
                // be delayed by up to that long.
                Pump(SystemInformation.DoubleClickTime + 300);
                Assert.False(PopupShows(cell));
            }
        }

        [Theory]
        [InlineData(StatusBarType.TEXT | StatusBarType.IMAGE, false)]
        [InlineData(StatusBarType.TEXT | StatusBarType.MESSAGE, true)]
        [InlineData(StatusBarType.POPUP_MESSAGE, true)]
        public void EachTypeOfCellHasItsMessageListAndDisposesIt(StatusBarType type, bool hasMessages)
        {
            var cell = new StatusBarCell { Type = type };
            var messages = (Control)cell.GetNotificationControl();
            Assert.Equal(hasMessages, messages != null);
            cell.Dispose();
            Assert.True(cell.IsDisposed);
            Assert.True(messages == null || messages.IsDisposed);
        }
    }
}

/*
 * Builds a demo window that shows three kinds of status bar at once, and runs it as the
 * application's entry point. A docked panel holds two StatusBarCell controls; the right one gets
 * two notification messages, and they pop up when the form is first shown. A TTDStatusBar gets
 * four panels, mode texts, a 3-of-10 progress and a Next button that advances it. A StatusBarInf
 * is given this form, user details and a state string, and a one-second timer pushes the current
 * time into it. The form hands out its BarManager through GetBarManager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aras.Client.Controls;
using Borland.Vcl;
using ClassDefine;
using DevExpress.XtraBars;
using StatusBar;
using TDStBar;

namespace Example
{
    public class MainForm : TForm, IMainForm
    {
        private readonly BarManager barManager = new BarManager();
        private readonly StatusBarInf statusBarInf = new StatusBarInf();
        private readonly Timer clock = new Timer { Interval = 1000 };
        private readonly StatusBarCell textCell = new StatusBarCell { Text = "Connected to the server", Dock = DockStyle.Fill };
        private readonly StatusBarCell popupCell = new StatusBarCell { Type = StatusBarType.TEXT | StatusBarType.POPUP_MESSAGE, Text = "Notifications", Dock = DockStyle.Right, Width = 160 };

        private readonly TTDStatusBar tdStatusBar;

        public MainForm()
        {
            Text = "Status bars";
            Width = 640;
            Height = 320;
            barManager.Form = this;

            textCell.Image = new Bitmap(SystemIcons.Information.ToBitmap(), 16, 16);
            var cells = new Panel { Dock = DockStyle.Bottom, Height = 20 };
            cells.Controls.Add(textCell);
            cells.Controls.Add(popupCell);
            Controls.Add(cells);
            popupCell.GetNotificationControl().Add("Item saved");
            popupCell.GetNotificationControl().Add("2 new messages");
            // Deferred to Shown so that the popup opens only once the form is on screen.
            Shown += (s, e) => popupCell.ShowPopup(10);

            tdStatusBar = new TTDStatusBar(this);
            foreach (int width in new[] { 140, 120, 220, 120 })
            {
                TStatusPanel panel = tdStatusBar.Panels.Add();
                panel.Width = width;
                // Only the 220-wide panel shows plain text; the other three (140, 120 and 120) are
                // owner-drawn.
                panel.Style = width == 220 ? TStatusPanelStyle.psText : TStatusPanelStyle.psOwnerDraw;
            }
            tdStatusBar.ModeImage.Image = new Bitmap(SystemIcons.Application.ToBitmap(), 16, 16);
            tdStatusBar.ModeDropdownImage.Image = new Bitmap(SystemIcons.Question.ToBitmap(), 16, 16);
            tdStatusBar.ConnectionImage.Image = new Bitmap(SystemIcons.Shield.ToBitmap(), 16, 16);
            tdStatusBar.SetText("Design", "Step 3 of 10", "Connected", false);
            tdStatusBar.SetProgress(3, 10);
            tdStatusBar.SizeGrip = true;
            tdStatusBar.Parent = this;
            tdStatusBar.butt_create(2, 1, "Next");
            tdStatusBar.bt_on_click = sender =>
            {
                tdStatusBar.Increase();
                // Position is read after Increase, so the label names the step just reached; the
                // empty strings are passed for the other texts.
                tdStatusBar.SetText("", "Step " + tdStatusBar.Position + " of 10", "", false);
            };

            statusBarInf.SetPropertyValue("IForm", this);
            statusBarInf.UserName = "admin";
            statusBarInf.UserNameZH = "Administrator";
            statusBarInf.Version = "1.0";
            statusBarInf.Initialize("");
            statusBarInf.SetPropertyValue("DynamicStatteStr", "Ready");
            // Nothing sets the time text before the first tick, which comes one 1000 ms interval
            // after Start.
            clock.Tick += (s, e) => statusBarInf.SetPropertyValue("TimeStatteStr", DateTime.Now.ToString("HH:mm:ss"));
            clock.Start();
        }

        /// <summary>
        /// Implements IMainForm by returning the same manager whose Form was set to this window in
        /// the constructor.
        /// </summary>
        public object GetBarManager()
        {
            return barManager;
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs the message
        /// loop.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}

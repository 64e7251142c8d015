using System;
using System.Drawing;
using Aras.Client.Controls;
using System.Windows.Forms;
using ClassDefine;
using DevExpress.XtraBars;
using StatusBar;

namespace Example
{
    public class MainForm : Form, IMainForm
    {
        private readonly BarManager barManager = new BarManager();
        private readonly StatusBarInf statusBarInf = new StatusBarInf();
        private readonly Timer clock = new Timer { Interval = 1000 };
        private readonly StatusBarCell textCell = new StatusBarCell { Text = "Connected to the server", Dock = DockStyle.Fill };
        private readonly StatusBarCell popupCell = new StatusBarCell { Type = StatusBarType.TEXT | StatusBarType.POPUP_MESSAGE, Text = "Notifications", Dock = DockStyle.Right, Width = 160 };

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
            Shown += (s, e) => popupCell.ShowPopup(10);

            statusBarInf.SetPropertyValue("IForm", this);
            statusBarInf.UserName = "admin";
            statusBarInf.UserNameZH = "Administrator";
            statusBarInf.Version = "1.0";
            statusBarInf.Initialize("");
            statusBarInf.SetPropertyValue("DynamicStatteStr", "Ready");
            clock.Tick += (s, e) => statusBarInf.SetPropertyValue("TimeStatteStr", DateTime.Now.ToString("HH:mm:ss"));
            clock.Start();
        }

        public object GetBarManager()
        {
            return barManager;
        }

        [STAThread]
        private static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}

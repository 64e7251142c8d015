using System;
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

        public MainForm()
        {
            Text = "Status bars";
            Width = 640;
            Height = 320;
            barManager.Form = this;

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

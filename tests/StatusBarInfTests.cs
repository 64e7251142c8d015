/*
 * Checks StatusBarInf through the host interface: it is given a main form or a container, it is
 * initialized, and then its properties, texts and visibility are changed as a host would. The
 * tests run one at a time because they build real forms and status strips. Texts flattens a
 * strip's items so each layout can be compared as one array.
 */
using System.Linq;
using System.Windows.Forms;
using ClassDefine;
using DevExpress.XtraBars;
using StatusBar;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class StatusBarInfTests
    {
        /// <summary>
        /// Stands in for the host's main form. Its BarManager is bound to the form, and
        /// GetBarManager returns it so the component can find the manager.
        /// </summary>
        class MainForm : Form, IMainForm
        {
            public readonly BarManager Manager = new BarManager();

            public MainForm()
            {
                Manager.Form = this;
            }

            public object GetBarManager()
            {
                return Manager;
            }
        }

        /// <summary>
        /// Passes the form through SetPropertyValue under the name "IForm" before Initialize;
        /// Initialize reports success with a fixed message.
        /// </summary>
        static StatusBarInf Load(MainForm form)
        {
            var bar = new StatusBarInf { UserName = "ann", UserNameZH = "Ann Lee", Version = "1.2" };
            bar.SetPropertyValue("IForm", form);
            Assert.Equal("Status bar created", bar.Initialize(""));
            return bar;
        }

        static string[] Texts(ToolStripItemCollection items)
        {
            // Separators have no useful text, so they show as "|" to keep the item order visible.
            return items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "|" : i.Text).ToArray();
        }

        [Fact]
        public void InitializeShowsUserDropDownStatusAndTimeOnTheMainForm()
        {
            using (var form = new MainForm())
            {
                var bar = Load(form);
                var strip = form.Controls.OfType<StatusStrip>().Single();
                Assert.Equal(DockStyle.Bottom, strip.Dock);
                Assert.Equal(new[] { "Ann Lee", "|", "", "|", "" }, Texts(strip.Items));
                var user = (ToolStripDropDownButton)strip.Items[0];
                // The address line uses the same c_LocalIP value that Global computes once per
                // process.
                Assert.Equal(new[] { "User: ann", "Name: Ann Lee", "Address: " + Global.SystemConst.c_LocalIP, "Version: 1.2" }, Texts(user.DropDownItems));
                // Spring lets the status label take whatever width the user and time items leave
                // over.
                Assert.True(((ToolStripStatusLabel)strip.Items[2]).Spring);

                // Each known property returns "True" and writes its value straight into the
                // matching label.
                Assert.Equal("True", bar.SetPropertyValue("DynamicStatteStr", "Loading"));
                Assert.Equal("True", bar.SetPropertyValue("TimeStatteStr", "12:00"));
                Assert.Equal(new[] { "Ann Lee", "|", "Loading", "|", "12:00" }, Texts(strip.Items));
            }
        }

        [Fact]
        public void InitializeWithAContainerShowsTheBarThere()
        {
            using (var panel = new Panel())
            {
                // With no "IForm" set, Initialize puts the strip into the given container, and the
                // bar manager is bound to that container.
                var bar = new StatusBarInf { UserName = "bob" };
                bar.SetContainer(panel);
                bar.Initialize("");
                var strip = panel.Controls.OfType<StatusStrip>().Single();
                Assert.Equal("bob", strip.Items[0].Text);
                Assert.Same(panel, bar.GetBarManager().Form);
            }
        }

        [Fact]
        public void SetPropertyValueAcceptsKnownNamesOnly()
        {
            var bar = new StatusBarInf();
            Assert.Equal("True", bar.SetPropertyValue("UserName", "carl"));
            Assert.Equal("carl", bar.UserName);
            // An unknown name and a null value each return an error text and leave the stored
            // value as it was.
            Assert.Equal("No such property", bar.SetPropertyValue("Colour", "red"));
            Assert.Equal("The value is null", bar.SetPropertyValue("UserName", null));
            Assert.Equal("carl", bar.UserName);
        }

        [Fact]
        public void SetVisibleHidesAndShowsTheBarOfItsManager()
        {
            using (var form = new MainForm())
            {
                var bar = Load(form);
                Assert.Same(form.Manager, bar.GetBarManager());
                // The form is shown first because a control's Visible reads false while its form
                // is hidden, so the checks on the strip would fail otherwise.
                form.Show();
                var strip = form.Controls.OfType<StatusStrip>().Single();
                bar.SetVisible(false);
                Assert.False(bar.GetVisible());
                Assert.False(strip.Visible);
                bar.SetVisible(true);
                Assert.True(bar.GetVisible());
                Assert.True(strip.Visible);
            }
        }
    }
}

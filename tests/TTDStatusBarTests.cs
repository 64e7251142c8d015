/*
 * Exercises a status bar control hosted on a real form, with the message loop pumped in short
 * bursts so that layout and window-state changes settle before the checks. A shared helper builds
 * the bar with four fixed-width panels and fills three of them through SetText. Each test then
 * checks one behaviour: where the parts are placed inside their panels, how SetText treats empty
 * and null texts, how progress is clamped to its range, the button's lifetime and tracking, the
 * size grip while maximised, design-time registration, and freeing.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Units;
using TDStBar;
using Xunit;

namespace Tests
{
    public class TTDStatusBarTests
    {
        /// <summary>
        /// Spins Application.DoEvents until the time runs out, so queued resize and paint messages
        /// are handled before a test reads positions or state.
        /// </summary>
        static void Pump(int milliseconds = 100)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
                Application.DoEvents();
        }

        static TTDStatusBar NewBar(TForm form)
        {
            // Builds four 100-pixel panels, so they start at 0, 100, 200 and 300 and the layout
            // numbers the tests expect follow from this. Only panel 2 is a text panel; the others
            // are owner-drawn and hold the bar's own parts.
            var bar = new TTDStatusBar(form);
            for (int i = 0; i < 4; i++)
            {
                TStatusPanel panel = bar.Panels.Add();
                panel.Width = 100;
                panel.Style = i == 2 ? TStatusPanelStyle.psText : TStatusPanelStyle.psOwnerDraw;
            }
            bar.SetText("Mode", "Ready", "Online", false);
            bar.Parent = form;
            form.Size = new Size(500, 200);
            form.Show();
            Pump(200);
            return bar;
        }

        [Fact]
        public void BarDocksAtTheBottomAndLaysOutItsPartsInTheirPanels()
        {
            using (var form = new TForm())
            {
                var bar = NewBar(form);
                bar.ModeImage.Image = new Bitmap(16, 16);
                bar.Panels[0].Text = "Edit";
                Pump();
                Assert.Equal(form.ClientSize.Height, bar.Bottom);
                Assert.Equal(form.ClientSize.Width, bar.Width);
                // The mode image sits one pixel inside panel 0, so the label starts after it at 1
                // + 16 + 2 = 19, with a 2-pixel gap after the 16-pixel image.
                Assert.Equal(new Point(1, 1), bar.ModeImage.Location);
                Assert.Equal("Edit", bar.FModeLabel.Text);
                Assert.Equal(1 + 16 + 2, bar.FModeLabel.Left);
                Assert.Equal(bar.FModeLabel.Right + 2, bar.ModeDropdownImage.Left);
                // The progress bar fills panel 1 minus a one-pixel border: left 100 + 1, width 100
                // - 2, height the inner bar's height less 2.
                Assert.Equal(new Rectangle(101, 1, 98, bar.FStatusBar.Height - 2), bar.ProgressBar.Bounds);
                Assert.Equal(301, bar.ConnectionImage.Left);
                Assert.Equal("Online", bar.FConnectionLabel.Text);
                Assert.Equal(bar.ConnectionImage.Right + 2, bar.FConnectionLabel.Left);
            }
        }

        [Fact]
        public void SetTextLeavesPanelsOfEmptyTextsUnlessClearText()
        {
            var bar = new TTDStatusBar(null);
            for (int i = 0; i < 4; i++)
                bar.Panels.Add();
            bar.SetText("Mode", "Ready", "Online", false);
            // SetText writes panels 0, 2 and 3. With clearText false, the empty first text and the
            // null third text leave "Mode" and "Online" as they were, and panel 1, which SetText
            // never writes, stays empty.
            bar.SetText("", "Busy", null, false);
            Assert.Equal(new[] { "Mode", "", "Busy", "Online" }, Enumerable.Range(0, 4).Select(i => bar.Panels[i].Text));
            bar.SetText("", "Done", null, true);
            Assert.Equal(new[] { "", "", "Done", null }, Enumerable.Range(0, 4).Select(i => bar.Panels[i].Text));
        }

        [Fact]
        public void ProgressMovesAndStaysInItsRange()
        {
            var bar = new TTDStatusBar(null);
            // Starts at position 4 with a maximum of 10, so Increase moves it to 5. Setting 20 is
            // then capped at 10, and once Min is 2, setting 0 is raised to 2.
            bar.SetProgress(4, 10);
            bar.Increase();
            Assert.Equal(5, bar.Position);
            Assert.Equal(5, bar.ProgressBar.Value);
            Assert.Equal(10, bar.Max);
            bar.Position = 20;
            Assert.Equal(10, bar.Position);
            bar.Min = 2;
            bar.Position = 0;
            Assert.Equal(2, bar.ProgressBar.Value);
        }

        [Fact]
        public void ButtonIsCreatedOncePerExistingPanelAndFollowsIt()
        {
            using (var form = new TForm())
            {
                var bar = NewBar(form);
                // Index 4 lies past the last of the four panels and -1 is negative, so both calls
                // fail. After one button exists, a second create fails even for a valid panel.
                Assert.False(bar.butt_create(4, 0, "Go"));
                Assert.False(bar.butt_create(-1, 0, "Go"));
                Assert.True(bar.butt_create(2, 1, "Go"));
                Assert.False(bar.butt_create(1, 0, "Again"));
                var button = bar.butt;
                // The button's right edge meets the end of panel 2, at 300. Widening panel 1 by 50
                // moves that edge to 350, and the button is put back there even after it is moved
                // by hand.
                Assert.Equal(300 - button.Width, button.Left);
                Assert.Same(bar, button.Parent);
                Assert.Equal(0, bar.Controls.GetChildIndex(button));

                int clicks = 0;
                bar.bt_on_click = sender => clicks++;
                button.PerformClick();
                Assert.Equal(1, clicks);
                bar.set_butt_properties("Stop");
                Assert.Equal("Stop", button.Text);

                bar.Panels[1].Width = 150;
                bar.Width -= 10;
                Assert.Equal(350 - button.Width, button.Left);
                button.Left = 0;
                bar.Update();
                Assert.Equal(350 - button.Width, button.Left);

                bar.butt_destroy();
                Assert.True(button.IsDisposed);
                // Once destroyed, a new button can be made; in panel 0 it sits one pixel from the
                // left.
                Assert.True(bar.butt_create(0, 0, "Left"));
                Assert.Equal(1, bar.butt.Left);
            }
        }

        [Fact]
        public void SizeGripHidesWhileTheFormIsMaximised()
        {
            using (var form = new TForm())
            {
                var bar = NewBar(form);
                bar.SizeGrip = true;
                // Sizing the form to the whole working area makes it report the maximised state.
                // The inner bar then hides its grip while the public SizeGrip property keeps its
                // value, and the grip returns at normal size.
                form.Bounds = Screen.FromControl(form).WorkingArea;
                Pump();
                Assert.Equal(TWindowState.wsMaximized, form.WindowState);
                Assert.False(bar.FStatusBar.SizeGrip);
                Assert.True(bar.SizeGrip);
                form.Size = new Size(500, 200);
                Pump();
                Assert.Equal(TWindowState.wsNormal, form.WindowState);
                Assert.True(bar.FStatusBar.SizeGrip);
            }
        }

        [Fact]
        public void RegisterPutsTheClassOnTheTestDirectorPage()
        {
            TDStBar.Units.TDStBar.Register();
            var registered = Classes.GetComponentClasses("TestDirector").OfType<TTDStatusBar.TTDStatusBarClass>().First();
            Assert.IsType<TTDStatusBar>(registered.Create(null));
        }

        [Fact]
        public void FreeFreesTheParts()
        {
            var bar = new TTDStatusBar(null);
            bar.Panels.Add();
            bar.butt_create(0, 0, "Go");
            var button = bar.butt;
            bar.Free();
            Assert.True(bar.IsDisposed);
            Assert.True(button.IsDisposed && bar.ProgressBar.IsDisposed && bar.ModeImage.IsDisposed && bar.FStatusBar.IsDisposed);
        }
    }
}

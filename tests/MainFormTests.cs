/*
 * Tests a Windows Forms window by reading and setting its private fields and calling its private
 * handlers through reflection, using three helpers that look members up by name. Most tests build
 * the form with Shown, then drive ticks, paints and mouse events by hand and check the results in
 * fields, in the capture flag or in a bitmap. One test instead runs the program's entry point and
 * inspects the form from an Idle handler, closing it so Main returns.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Lab03.Tests
{
    // One class, so xunit runs these one at a time: Mono's Windows Forms is not safe across threads.
    public class MainFormTests
    {
        /// <summary>
        /// A misspelled member name makes GetField or GetMethod return null, so the helpers then
        /// throw NullReferenceException.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        static object Get(MainForm form, string field) => typeof(MainForm).GetField(field, Hidden).GetValue(form);
        static void Set(MainForm form, string field, object value) => typeof(MainForm).GetField(field, Hidden).SetValue(form, value);
        static void Call(MainForm form, string method, params object[] args) => typeof(MainForm).GetMethod(method, Hidden).Invoke(form, args);

        // Shown so that Load runs; the timer is then stopped so that the test gives the ticks itself.
        static MainForm Shown()
        {
            var form = new MainForm();
            form.Show();
            ((System.Timers.Timer)Get(form, "mTimer")).Stop();
            return form;
        }

        [Fact]
        public void MainOpensFormAtCentreWithTimerRunningAndEndsWhenClosed()
        {
            MainForm form = null;
            object point = null;
            bool running = false;
            EventHandler idle = null;
            // Runs once the message loop inside Main goes idle, so the form exists and Load has
            // run; it unsubscribes first so it runs only once.
            idle = (s, e) =>
            {
                Application.Idle -= idle;
                form = (MainForm)Application.OpenForms[0];
                point = Get(form, "mMousePt");
                var timer = (System.Timers.Timer)Get(form, "mTimer");
                running = timer.Enabled;
                timer.Stop();
                // Closing the main form ends the message loop, so the Invoke below returns and the
                // asserts can run.
                form.Close();
            };
            Application.Idle += idle;
            // Blocks until the Idle handler closes the form.
            typeof(MainForm).Assembly.GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

            Assert.Equal("Lab03", form.Text);
            // Integer halves of the client area, e.g. a 440 by 404 client area gives (220, 202).
            Assert.Equal(new Point(form.ClientSize.Width / 2, form.ClientSize.Height / 2), point);
            Assert.True(running);
        }

        [Fact]
        public void TickTurnsWedgeTenDegreesWrapsAfter350AndRepaints()
        {
            using (var form = Shown())
            {
                // Lets the paint from showing finish before paints are counted.
                Application.DoEvents();
                int paints = 0;
                form.Paint += (s, e) => paints++;
                Call(form, "mTimer_Elapsed", null, null);
                Application.DoEvents();
                Assert.Equal(10, Get(form, "mAngle"));
                Assert.True(paints > 0);

                // 350 + 10 must wrap to 0, not reach 360.
                Set(form, "mAngle", 350);
                Call(form, "mTimer_Elapsed", null, null);
                Assert.Equal(0, Get(form, "mAngle"));

                // A real tick reaches the form on its own thread, not on a pool thread.
                var timer = (System.Timers.Timer)Get(form, "mTimer");
                int tickThread = 0;
                timer.Elapsed += (s, e) => tickThread = Environment.CurrentManagedThreadId;
                timer.Start();
                // Waits up to 200 rounds of 10 ms, about two seconds; DoEvents lets a tick sent to
                // this thread run here.
                for (int i = 0; i < 200 && tickThread == 0; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    Application.DoEvents();
                }
                timer.Stop();
                Assert.Equal(Environment.CurrentManagedThreadId, tickThread);
            }
        }

        [Fact]
        public void PaintDrawsPieFromCurrentAngleAndLinesToCorners()
        {
            using (var form = Shown())
            using (var bitmap = new Bitmap(439, 403))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                Set(form, "mMousePt", new Point(219, 201));
                Set(form, "mAngle", 90);
                Call(form, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 439, 403)));

                // Needs an exact colour match, so each sample sits well inside or well outside the
                // wedge, away from blended edges.
                Func<int, int, bool> red = (x, y) => bitmap.GetPixel(x, y) == Color.FromArgb(255, 0, 0);
                Assert.True(red(129, 201));  // 90 px left of the point
                // 35 px right and 35 px up, about 49 px from the centre, inside the radius.
                Assert.True(red(254, 166));  // up and right
                Assert.False(red(254, 236)); // down and right: the open quarter, 0 to 90 degrees
                // 110 px left, just past the 100 px radius.
                Assert.False(red(109, 201)); // beyond the 100 px radius
                // The point (73, 67) is 146 px left and 134 px up, on the line from (219, 201) to
                // (0, 0); a loose bound on red allows for a blended line pixel.
                Assert.True(bitmap.GetPixel(73, 67).R < 160); // on the line to the top-left corner
            }
        }

        [Fact]
        public void PressMovesAndCapturesDragFollowsReleaseEndsIt()
        {
            using (var form = Shown())
            {
                Call(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 60, 0));
                Assert.Equal(new Point(50, 60), Get(form, "mMousePt"));
                Assert.True(form.Capture);

                Call(form, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 80, 90, 0));
                Assert.Equal(new Point(80, 90), Get(form, "mMousePt"));

                Call(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 80, 90, 0));
                Assert.False(form.Capture);
                // After release, a move with no button pressed must leave the point at (80, 90).
                Call(form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                Assert.Equal(new Point(80, 90), Get(form, "mMousePt"));
            }
        }
    }
}

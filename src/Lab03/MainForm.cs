/*
 * Draws lines from a movable point to the window's corners and to points one and two thirds along
 * each edge, plus a 270-degree pie centred on that point that spins. A timer started on load
 * advances the pie's start angle and repaints on each tick. Pressing the mouse moves the point,
 * and dragging keeps moving it. Paint reads the point and angle that the timer and mouse handlers
 * write.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Lab03
{
    public class MainForm : Form
    {
        Point mMousePt;
        System.Timers.Timer mTimer;
        int mAngle;
        int mAngleStep;
        System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();

            mTimer = new System.Timers.Timer();
            components = new System.ComponentModel.Container();
            components.Add(mTimer);
            mTimer.AutoReset = true;
            // Raises Elapsed on the form's UI thread, so the handler can touch the form and its
            // fields without locking.
            mTimer.SynchronizingObject = this;
            mTimer.Elapsed += mTimer_Elapsed;
            // 20 ms ticks at 10 degrees each give one full turn every 36 ticks, about 0.72
            // seconds.
            mTimer.Interval = 20.0;
            mAngle = 0;
            mAngleStep = 10;
        }

        void onLoad(object sender, EventArgs e)
        {
            mMousePt.X = this.ClientRectangle.Width / 2;
            mMousePt.Y = this.ClientRectangle.Height / 2;

            mTimer.Start();
        }

        void mTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.Invalidate();

            mAngle += mAngleStep;
            // Wraps back to 0, so with a step of 10 the angle stays between 0 and 350.
            if (mAngle >= 360)
            {
                mAngle = 0;
            }
        }

        void onPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Line ends come from the client area, also when only a part of it is repainted.
            Rectangle area = this.ClientRectangle;

            // Lines from mouse location to edge
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left, area.Top));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Right, area.Top));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left, area.Bottom));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Right, area.Bottom));

            // and 1/3 sections
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left + area.Width / 3, area.Top));
            // Integer division: at the default 439-pixel width, these points land at x 146 and
            // 292.
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left + 2 * area.Width / 3, area.Top));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left + area.Width / 3, area.Bottom));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left + 2 * area.Width / 3, area.Bottom));

            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left, area.Top + area.Height / 3));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Left, area.Top + 2 * area.Height / 3));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Right, area.Top + area.Height / 3));
            g.DrawLine(Pens.Black, mMousePt, new Point(area.Right, area.Top + 2 * area.Height / 3));

            // Pie chart
            area = new Rectangle(mMousePt.X - 100, mMousePt.Y - 100, 200, 200);
            // Sweeping 270 degrees from mAngle leaves a 90-degree gap that turns with each tick;
            // the box is 200 pixels square and centred on the point.
            g.FillPie(Brushes.Red, area, mAngle, 270.0f);
            g.DrawPie(Pens.DarkBlue, area, mAngle, 270.0f);
        }

        void onMouseMove(object sender, MouseEventArgs e)
        {
            // Only a press sets Capture, so the point follows the mouse only while it is being
            // dragged.
            if (this.Capture)
            {
                mMousePt = e.Location;

                this.Invalidate();
            }
        }

        void onMouseDown(object sender, MouseEventArgs e)
        {
            mMousePt = e.Location;

            this.Invalidate();

            this.Capture = true;
        }

        void onMouseUp(object sender, MouseEventArgs e)
        {
            this.Capture = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container holds the timer, so disposing the form also disposes the timer.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(439, 403);
            this.DoubleBuffered = true;
            this.Name = "MainForm";
            this.Text = "Lab03";
            this.Load += onLoad;
            this.Paint += onPaint;
            this.MouseDown += onMouseDown;
            this.MouseMove += onMouseMove;
            this.MouseUp += onMouseUp;

            this.ResumeLayout(false);
        }
    }
}

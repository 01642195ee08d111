/*
 * Shows a borderless tooltip that fades in once the pointer has rested for half a second inside a
 * target rectangle and fades out after it leaves. The owner reports the rectangle, text and font
 * through MouseMove, which starts a 10 ms timer. Each tick re-checks the pointer, steps the
 * opacity and creates or disposes the TipBoxForm, and the timer stops itself once the tip has
 * fully faded. A click on the tip blocks it for that rectangle until the pointer leaves or
 * MouseMove() lifts the block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivoTra.Forms {
    public class TipBox {
        private DateTime delayTime;
        private DateTime keepTime;
        private bool inside;
        private bool visible;
        private string text;
        private Timer timer;
        private int opacity;
        private TipBoxForm tipForm;

        class TipBoxForm : Form {
            public bool ForceClose;

            public TipBoxForm() {
                this.FormBorderStyle = FormBorderStyle.None;
                this.StartPosition = FormStartPosition.Manual;
                this.ShowInTaskbar = false;
                this.BackColor = SystemColors.Info;
                this.MinimumSize = new Size(0, 0);
            }

            protected override bool ShowWithoutActivation {
                get { return true; }
            }

            public void SetInfo(TipBox tipBox) {
                Graphics g = this.CreateGraphics();
                this.Text = tipBox.text;
                this.Font = tipBox.font;
                this.Location = tipBox.rt.Location;
                // Wraps the text to the target width, never narrower than 100 pixels, and keeps
                // the window at least as large as the target. For example, a 60 × 20 target with
                // text measuring 90 × 14 gives a 95 × 20 window.
                SizeF sizeF = g.MeasureString(this.Text, this.Font, Math.Max(tipBox.rt.Width, 100));
                this.Width = Math.Max((int)sizeF.Width + 5, tipBox.rt.Width);
                this.Height = Math.Max((int)sizeF.Height + 5, tipBox.rt.Height);
                Rectangle bnd = this.Bounds;
                Rectangle screenRT = SystemInformation.VirtualScreen;
                // Pushes the window back inside the virtual screen that spans all monitors, using
                // the bounds taken before this adjustment.
                if (bnd.Left < screenRT.Left)
                    this.Left = screenRT.Left;
                else if (bnd.Right > screenRT.Right)
                    this.Left = screenRT.Right - bnd.Width;
                if (bnd.Top < screenRT.Top)
                    this.Top = screenRT.Top;
                else if (bnd.Bottom > screenRT.Bottom)
                    this.Top = screenRT.Bottom - bnd.Height;
                this.ForceClose = false;
                g.Dispose();
            }

            protected override void OnMouseDown(MouseEventArgs e) {
                base.OnMouseDown(e);
                this.ForceClose = true;
            }

            protected override void OnPaint(PaintEventArgs e) {
                base.OnPaint(e);
                e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, this.Width - 1, this.Height - 1);
                e.Graphics.DrawString(this.Text, this.Font, SystemBrushes.WindowText, new Rectangle(1, 2, this.Width - 2, this.Height - 4));
            }
        }

        private Rectangle rt;
        private Rectangle rtInvalid;

        public void MouseMove(Rectangle rect, string newText, Font newFont) {
            rect.Inflate(1, 1);
            bool isChange = rt != rect;
            rt = rect;
            this.text = newText;
            this.font = newFont;
            // For a new rectangle, an absent tip restarts the half-second delay. A shown tip is
            // moved to the new target, and keepTime records when, so a close request within the
            // next 500 ms is dropped.
            if (isChange) {
                if (tipForm == null)
                    delayTime = DateTime.Now;
                else {
                    keepTime = DateTime.Now;
                    tipForm.SetInfo(this);
                }
            }
            checkTimer();
        }

        /// <summary>
        /// Lifts the block set by a click, so the tip can show again over the same rectangle.
        /// </summary>
        public void MouseMove() {
            rtInvalid = Rectangle.Empty;
        }

        private void checkTimer() {
            Point point = Control.MousePosition;
            this.inside = rt.Contains(point);
            if (inside == false)
                rtInvalid = Rectangle.Empty;

            // While no tip is shown, any pointer movement restarts the delay, so the pointer must
            // rest. While a tip is shown, movement asks for closing once the form no longer covers
            // the target's top-left corner, as after SetInfo shifted it onto the screen.
            if (this.mousePoint != point) {
                this.mousePoint = point;
                if (this.tipForm == null)
                    this.delayTime = DateTime.Now;
                else if (tipForm.Bounds.Contains(rt.Location) == false) {
                    tipForm.ForceClose = true;
                }
            }

            if (this.inside && timer == null) {
                timer = new Timer();
                timer.Interval = 10;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Start();
            }
            // The tip is wanted only while the pointer is inside, after 500 ms of rest, and when
            // the target is not the blocked one.
            visible = this.inside && DateTime.Now > delayTime.AddMilliseconds(500) && (rt != rtInvalid);
        }

        void timer_Tick(object sender, EventArgs e) {
            checkTimer();
            // A close request becomes a block on the current rectangle only if the target last
            // changed more than 500 ms ago.
            if (tipForm != null && tipForm.ForceClose) {
                if (DateTime.Now > keepTime.AddMilliseconds(500))
                    rtInvalid = rt;
                else
                    tipForm.ForceClose = false;
            }
            if (visible) {
                // Rises by 25 per tick, so the tip reaches full opacity on the fourth tick.
                if (opacity < 100) {
                    opacity += 25;
                }
                if (tipForm == null) {
                    Form activeForm = Form.ActiveForm;
                    tipForm = new TipBoxForm();
                    tipForm.SetInfo(this);
                    tipForm.Opacity = opacity / 100d;
                    tipForm.Show();
                    if (activeForm != null)
                        activeForm.Select();
                }
                else if (tipForm.Opacity != 1) {
                    tipForm.Opacity = opacity / 100d;
                }
            }
            else if (!inside || rtInvalid == rt) {
                // Falls by 10 per tick, so a full tip fades in ten ticks. The timer and form are
                // disposed only at zero, which ends the ticks.
                if (opacity > 0) {
                    opacity -= 10;
                    if (opacity < 0)
                        opacity = 0;
                    tipForm.Opacity = opacity / 100d;
                    return;
                }
                else {
                    timer.Dispose();
                    timer = null;
                    if (tipForm != null) {
                        tipForm.Dispose();
                        tipForm = null;
                    }
                }
            }
        }
        Point mousePoint;

        private Font font;
    }
}

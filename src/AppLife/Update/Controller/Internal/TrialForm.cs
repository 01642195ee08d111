/*
 * Shows a trial notice whose label counts down from thirty seconds before the form closes, with a
 * link that opens the purchase page. The stopwatch starts only when the form is first shown, and
 * the timer enabled at that point reads it on each tick to refresh the label or close.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace AppLife.Update.Controller.Internal {
    internal partial class TrialForm : System.Windows.Forms.Form {
        //Auto-closes after 30 seconds
        private const long TimeoutLength = 30000L;

        //Time since the form was shown
        private Stopwatch Counter;

        public TrialForm() {
            InitializeComponent();
            // Enter and Esc both press btnCancel, which has DialogResult.Cancel, so either key
            // closes the form with Cancel.
            this.AcceptButton = this.btnCancel;
            this.CancelButton = this.btnCancel;
            this.lblAutoClose.Text = string.Format(CultureInfo.CurrentCulture, Resources.TrialForm_AutoClose, TimeoutLength / 1000);
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            this.Counter = new Stopwatch();
            this.Counter.Start();
            // The timer is enabled only after Counter exists, and the null check in tmrClock_Tick
            // guards any earlier tick.
            this.tmrClock.Enabled = true;
        }

        // Open the purchase page when the link is clicked
        private void lblDetail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            // If the page cannot be opened, the exception is swallowed and the click has no
            // effect.
            try {
                Process.Start("http://www.vendor.example/buy.aspx");
            } catch (System.ComponentModel.Win32Exception) {
            } catch (System.IO.FileNotFoundException) { }
        }

        /// <summary>
        /// Updates the countdown and closes the form when the time is up
        /// </summary>
        private void tmrClock_Tick(object sender, EventArgs e) {
            if (this.Counter == null) {
                return;
            }

            // Integer division rounds down. After 1,200 ms it shows 28, and after 29,400 ms it
            // gives 0 and closes, so the form closes a little before thirty full seconds.
            long remaining = (TimeoutLength - this.Counter.ElapsedMilliseconds) / 1000;
            if (remaining <= 0) {
                Close();
                return;
            }

            this.lblAutoClose.Text = string.Format(CultureInfo.CurrentCulture, Resources.TrialForm_AutoClose, remaining);
        }

        protected override void Dispose(bool disposing) {
            // components holds tmrClock, so disposing the form also disposes the timer.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}

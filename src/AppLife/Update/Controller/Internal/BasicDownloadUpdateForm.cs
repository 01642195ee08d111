/*
 * Runs one update download from dialog to result. Showing the form starts the controller's
 * download. Progress events drive the bar and size label. The completion event either sets
 * DialogResult or switches the dialog to an error state. A close while the controller is busy
 * becomes a cancel request, and mTriedToClose makes that download end as Cancel.
 */
namespace AppLife.Update.Controller.Internal
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using Ralbevio.AppLife.Update.Controller;

    internal class BasicDownloadUpdateForm : Form
    {
        private Button btnCancel;
        private IContainer components;
        private ExpandableDetailsControl detailsControl;
        private Label lblBorder;
        private Label lblDetail;
        private Label lblErrorDetailsBorder;
        private Label lblErrorDetailsBorder2;
        private Label lblMainInstruction;
        /// <summary>
        /// Must be non-null; its events are attached in the constructor and detached in Dispose.
        /// </summary>
        private UpdateController mController;
        private ErrorDisplayLevel mErrorDisplayLevel;
        /// <summary>
        /// True while the bar is in unknown-size mode, so the style switch runs once per mode
        /// change, not on every event.
        /// </summary>
        private bool mSetMarquee;
        /// <summary>
        /// Set on cancel, so an error-free completion ends as Cancel even when the controller does
        /// not report it cancelled.
        /// </summary>
        private bool mTriedToClose;
        private Panel pnlErrorDetails;
        private Panel pnlProgress;
        private ProgressBar progressBar;
        private Timer progressBarTimer;
        private TextBox txtErrorDetails;

        public BasicDownloadUpdateForm(UpdateController controller, ErrorDisplayLevel errorDisplayLevel)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            this.InitializeComponent();
            base.CancelButton = this.btnCancel;
            this.lblDetail.Text = string.Empty;
            this.mController = controller;
            this.mErrorDisplayLevel = errorDisplayLevel;
            // Handlers are attached before the form is shown, so nothing from the download started
            // in OnShown is missed.
            this.mController.DownloadUpdateProgressChangedInternal += new DownloadUpdateProgressChangedEventHandler(this.mController_DownloadUpdateProgressChangedInternal);
            this.mController.DownloadUpdateCompletedInternal += new AsyncCompletedEventHandler(this.mController_DownloadUpdateCompletedInternal);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching stops the controller from calling into a disposed form.
                this.mController.DownloadUpdateProgressChangedInternal -= new DownloadUpdateProgressChangedEventHandler(this.mController_DownloadUpdateProgressChangedInternal);
                this.mController.DownloadUpdateCompletedInternal -= new AsyncCompletedEventHandler(this.mController_DownloadUpdateCompletedInternal);
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void detailsControl_ExpandedChanged(object sender, EventArgs e)
        {
            this.ResizeForErrorDetails();
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(BasicDownloadUpdateForm));
            this.btnCancel = new Button();
            this.progressBar = new ProgressBar();
            this.lblMainInstruction = new Label();
            this.pnlProgress = new Panel();
            this.lblDetail = new Label();
            this.lblBorder = new Label();
            this.pnlErrorDetails = new Panel();
            this.lblErrorDetailsBorder2 = new Label();
            this.txtErrorDetails = new TextBox();
            this.lblErrorDetailsBorder = new Label();
            this.detailsControl = new ExpandableDetailsControl();
            this.progressBarTimer = new Timer(this.components);
            this.pnlProgress.SuspendLayout();
            this.pnlErrorDetails.SuspendLayout();
            base.SuspendLayout();
            this.btnCancel.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Step = 4;
            manager.ApplyResources(this.lblMainInstruction, "lblMainInstruction");
            this.lblMainInstruction.ForeColor = SystemColors.HotTrack;
            this.lblMainInstruction.Name = "lblMainInstruction";
            this.pnlProgress.BackColor = SystemColors.Window;
            this.pnlProgress.Controls.Add(this.lblDetail);
            this.pnlProgress.Controls.Add(this.lblMainInstruction);
            this.pnlProgress.Controls.Add(this.progressBar);
            manager.ApplyResources(this.pnlProgress, "pnlProgress");
            this.pnlProgress.Name = "pnlProgress";
            manager.ApplyResources(this.lblDetail, "lblDetail");
            this.lblDetail.Name = "lblDetail";
            this.lblBorder.BackColor = SystemColors.ControlLight;
            manager.ApplyResources(this.lblBorder, "lblBorder");
            this.lblBorder.Name = "lblBorder";
            this.pnlErrorDetails.Controls.Add(this.lblErrorDetailsBorder2);
            this.pnlErrorDetails.Controls.Add(this.txtErrorDetails);
            this.pnlErrorDetails.Controls.Add(this.lblErrorDetailsBorder);
            manager.ApplyResources(this.pnlErrorDetails, "pnlErrorDetails");
            this.pnlErrorDetails.Name = "pnlErrorDetails";
            this.lblErrorDetailsBorder2.BackColor = SystemColors.ControlLightLight;
            manager.ApplyResources(this.lblErrorDetailsBorder2, "lblErrorDetailsBorder2");
            this.lblErrorDetailsBorder2.Name = "lblErrorDetailsBorder2";
            this.txtErrorDetails.BorderStyle = BorderStyle.None;
            manager.ApplyResources(this.txtErrorDetails, "txtErrorDetails");
            this.txtErrorDetails.Name = "txtErrorDetails";
            this.txtErrorDetails.ReadOnly = true;
            this.lblErrorDetailsBorder.BackColor = SystemColors.ControlLight;
            manager.ApplyResources(this.lblErrorDetailsBorder, "lblErrorDetailsBorder");
            this.lblErrorDetailsBorder.Name = "lblErrorDetailsBorder";
            manager.ApplyResources(this.detailsControl, "detailsControl");
            this.detailsControl.Name = "detailsControl";
            this.detailsControl.ExpandedChanged += new EventHandler(this.detailsControl_ExpandedChanged);
            this.progressBarTimer.Interval = 50;
            this.progressBarTimer.Tick += new EventHandler(this.progressBarTimer_Tick);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.Controls.Add(this.detailsControl);
            base.Controls.Add(this.lblBorder);
            base.Controls.Add(this.pnlProgress);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.pnlErrorDetails);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BasicDownloadUpdateForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            this.pnlErrorDetails.ResumeLayout(false);
            this.pnlErrorDetails.PerformLayout();
            base.ResumeLayout(false);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // A close during the download is refused and becomes a cancel; the completion event
            // then sets DialogResult. When the controller is idle the close goes ahead.
            if (this.mController.IsBusy)
            {
                this.CancelDownload();
                e.Cancel = true;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.mController.DownloadUpdateAsync();
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // After base scaling, the text box is put back at fixed bounds inside pnlErrorDetails
            // whatever the scale factor.
            this.txtErrorDetails.Left = 9;
            this.txtErrorDetails.Width = 318;
            this.txtErrorDetails.Top = 6;
            this.txtErrorDetails.Height = 50;
        }

        private void CancelDownload()
        {
            // Disabling the button prevents repeated cancel requests while one is pending.
            this.btnCancel.Enabled = false;
            this.mTriedToClose = true;
            this.mController.CancelAsync();
        }

        private void mController_DownloadUpdateCompletedInternal(object sender, AsyncCompletedEventArgs e)
        {
            // An error takes precedence over cancellation: the form stays open and shows it.
            if (e.Error != null)
            {
                this.ShowError(e.Error);
            }
            else if (e.Cancelled || this.mTriedToClose)
            {
                base.DialogResult = DialogResult.Cancel;
            }
            else
            {
                base.DialogResult = DialogResult.OK;
            }
        }

        private void mController_DownloadUpdateProgressChangedInternal(object sender, DownloadUpdateProgressChangedEventArgs e)
        {
            // A negative total means the size is unknown, so only the downloaded amount is shown.
            if (e.TotalBytes < 0L)
            {
                if (!this.mSetMarquee)
                {
                    // The native marquee is used only with visual styles on; otherwise the timer
                    // loops a continuous bar.
                    if (VisualStyleInformation.IsEnabledByUser)
                    {
                        this.progressBarTimer.Enabled = false;
                        this.progressBar.Style = ProgressBarStyle.Marquee;
                    }
                    else
                    {
                        this.progressBarTimer.Enabled = true;
                        this.progressBar.Style = ProgressBarStyle.Continuous;
                    }
                    this.mSetMarquee = true;
                }
                // Integer division by 1024 drops the remainder, so 1536 bytes are passed as 1.
                this.lblDetail.Text = string.Format(CultureInfo.CurrentCulture, Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadStatusText_NoTotal, new object[] { e.DownloadedBytes / 0x400L });
            }
            else
            {
                if (this.mSetMarquee)
                {
                    this.progressBar.Style = ProgressBarStyle.Blocks;
                    this.progressBarTimer.Enabled = false;
                    this.mSetMarquee = false;
                }
                // Clamped because a Value outside the bar's 0 to 100 range would throw.
                this.progressBar.Value = Math.Min(Math.Max(e.ProgressPercentage, 0), 100);
                this.lblDetail.Text = string.Format(CultureInfo.CurrentCulture, Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadStatusText, new object[] { e.DownloadedBytes / 0x400L, e.TotalBytes / 0x400L });
            }
        }

        private void progressBarTimer_Tick(object sender, EventArgs e)
        {
            // Steps by 4 every 50 ms and wraps at Maximum, so a 0 to 100 sweep takes 25 ticks,
            // about 1.25 seconds.
            if (this.progressBar.Value < this.progressBar.Maximum)
            {
                this.progressBar.PerformStep();
            }
            else
            {
                this.progressBar.Value = this.progressBar.Minimum;
            }
        }

        private void ResizeForErrorDetails()
        {
            // The height changes by exactly the panel height each way, so only alternating expand
            // and collapse keeps the size consistent.
            if (this.detailsControl.Expanded)
            {
                base.Height += this.pnlErrorDetails.Height;
                this.pnlErrorDetails.Visible = true;
            }
            else
            {
                this.pnlErrorDetails.Visible = false;
                base.Height -= this.pnlErrorDetails.Height;
            }
        }

        private void ShowError(Exception exception)
        {
            // Only at the ShowExceptionMessage level is the expander shown and the formatted
            // exception filled in.
            if (this.mErrorDisplayLevel == ErrorDisplayLevel.ShowExceptionMessage)
            {
                this.detailsControl.Visible = true;
                this.txtErrorDetails.Text = ExceptionFormatter.Format(exception);
            }
            this.lblMainInstruction.Text = Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadUpdateForm_ErrorMain;
            this.lblDetail.Text = Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadUpdateForm_ErrorDetail;
            this.progressBar.Visible = false;
            // The timer is stopped in case it is driving the unknown-size bar when the error
            // arrives.
            this.progressBarTimer.Enabled = false;
            this.btnCancel.Text = Ralbevio.AppLife.Update.Controller.Properties.Resources.Form_Close;
            this.btnCancel.Enabled = true;
        }
    }
}

/*
 * Runs one background update check for an UpdateController and turns its outcome into one of three
 * dialog states: update found, no update, or error. The constructor subscribes to the controller's
 * completion event, OnShown starts the check, and OnCheckForUpdateCompleted dispatches to
 * OnUpdateFound, OnNoUpdate or OnError, which hide the progress bar and fill in the labels.
 * Closing while the check is still running is held back until the controller reports completion.
 * When summary text is available, the form grows to show pnlUpdateInfo and becomes resizable.
 */
namespace AppLife.Update.Controller.Internal
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using Ralbevio.AppLife.Update.Controller;
	using Ralbevio.AppLife.Update.Controller.Properties;

	partial class BasicUpdateInfoForm : Form
	{
		/// <summary>
		/// The controller is checked for null before anything else is set up, because every later
		/// step depends on it.
		/// </summary>
		private UpdateController mController;
		private ErrorDisplayLevel mErrorDisplayLevel;
		/// <summary>
		/// Set only by Cancel. Once it is set, a completed check ends the dialog with Cancel even
		/// if the check succeeded, although an error is still shown.
		/// </summary>
		private bool mTriedToClose;
		/// <summary>
		/// Its only use is as the argument to BeginCheckForUpdate.
		/// </summary>
		private bool useLargerFonts;

		public BasicUpdateInfoForm(UpdateController controller,
			ErrorDisplayLevel errorDisplayLevel, bool useLargerFonts)
			: base()
		{
			if(controller == null) { throw new ArgumentNullException("controller"); }

			InitializeComponent();

			this.useLargerFonts = useLargerFonts;

			this.lblCurrentVersion.Text = this.lblUpdateVersion.Text = this.lblPublishDate.Text = String.Empty;
			this.AcceptButton = this.btnGetUpdate;
			this.CancelButton = this.btnCancel;

			mController = controller;
			mErrorDisplayLevel = errorDisplayLevel;

			mController.CheckForUpdateCompletedInternal +=
				new CheckForUpdateCompletedEventHandler(OnCheckForUpdateCompleted);

			this.lblCurrentVersion.Text = mController.Version.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate for the same target and method compares equal, so this removes
				// the handler added in the constructor.
				mController.CheckForUpdateCompletedInternal -=
					new CheckForUpdateCompletedEventHandler(OnCheckForUpdateCompleted);

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// The check starts only once the form is visible, so the progress display is on screen
			// while it runs.
			mController.BeginCheckForUpdate(this.useLargerFonts);

			this.SetButtons_Theme();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			// A running check blocks the close. Cancel asks the controller to stop, and the close
			// happens later when the completed handler sets DialogResult.
			if (mController.IsBusy)
			{
				this.Cancel();
				e.Cancel = true;
			}
		}

		private void Cancel()
		{
			this.btnCancel.Enabled = false;

			mTriedToClose = true;

			mController.CancelAsync();
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);

			this.SetButtons_Theme();
		}

		/// <summary>
		/// Order matters here: the error test comes first, then cancellation or a close request,
		/// then the check result.
		/// </summary>
		private void OnCheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				this.OnError(e.Error);
			}
			else if (e.Cancelled || mTriedToClose)
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else if (e.Result)
			{
				this.OnUpdateFound();
			}
			else
			{
				this.OnNoUpdate();
			}
		}

		private void OnNoUpdate()
		{
			this.lblMainInstruction.Text = Resources.CheckForUpdatesForm_NoUpdateMain;
			this.lblDetail.Text = Resources.CheckForUpdatesForm_NoUpdateDetail;

			this.progressBar.Visible = false;
			this.progressBarTimer.Enabled = false;
			this.lblDetail.Visible = true;

			this.btnCancel.Text = Resources.Form_Close;

			String whatsNew = mController.GetDialogSummaryText();
			if (!String.IsNullOrEmpty(whatsNew))
			{
				// Whitespace-only text counts as no summary, so the form keeps its compact size.
				if (whatsNew.Trim().Length > 0)
				{
					this.txtSummary.Text = whatsNew;

					// Worked example: pnlUpdateInfo.Top 200, Height 100 and lblBorder.Bottom 180
					// give dif 120. The form grows by 120 and moves up by 60, staying centred.
					// Integer division rounds an odd dif down.
					int dif = (
						this.pnlUpdateInfo.Height +
						this.pnlUpdateInfo.Top) -
						this.lblBorder.Bottom;

					this.SetBounds(0, this.Top - (dif / 2), 0, this.Height + dif,
						  BoundsSpecified.Y | BoundsSpecified.Height);

					this.btnCancel.Top = this.btnGetUpdate.Top;
					this.pnlUpdateInfo.Visible = true;

					// The anchors are set after SetBounds, so the resize above does not stretch
					// these controls. From here on they follow user resizing.
					this.lblCurrentVersion.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
					this.pnlBasicUpdateInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
					this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
					this.pnlUpdateInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |
												AnchorStyles.Right);

					// Locking the minimum at the expanded size stops the user from shrinking the
					// form over the summary.
					MinimumSize = Size;
					FormBorderStyle = FormBorderStyle.Sizable;
				}
			}
		}

		private void OnError(Exception error)
		{
			this.lblMainInstruction.Text = Resources.CheckForUpdatesForm_ErrorMain;
			this.lblDetail.Text = Resources.CheckForUpdatesForm_ErrorDetail;

			this.progressBar.Visible = false;
			this.progressBarTimer.Enabled = false;
			this.lblDetail.Visible = true;

			this.btnCancel.Text = Resources.Form_Close;

			// At any other level, only the generic error text appears and the details control
			// stays hidden.
			if (mErrorDisplayLevel == ErrorDisplayLevel.ShowExceptionMessage)
			{
				detailsControl.Visible = true;
				txtErrorDetails.Text = ExceptionFormatter.Format(error);
			}
		}

		private void OnUpdateFound()
		{
			this.lblMainInstruction.Text = Resources.CheckForUpdatesForm_UpdateFoundMain;
			this.lblUpdateVersion.Text = mController.CurrentUpdate.Version.ToString();
			// The UTC posting time is shown as a local long-date string ("D") in the current
			// culture.
			this.lblPublishDate.Text = mController.CurrentUpdate.PostedDateUtc.ToLocalTime()
				.ToString("D", CultureInfo.CurrentCulture);

			this.progressBar.Visible = false;
			this.progressBarTimer.Enabled = false;
			this.pnlBasicUpdateInfo.Visible = true;

			this.btnCancel.Text = Resources.Form_Close;

			String whatsNew = mController.GetDialogSummaryText();
			if (String.IsNullOrEmpty(whatsNew) || whatsNew.Trim().Length <= 0)
			{
				// With no summary, btnGetUpdate moves up to btnCancel's row and the form keeps its
				// fixed size.
				this.btnGetUpdate.Top = this.btnCancel.Top;
			}
			else
			{
				this.txtSummary.Text = whatsNew;

				int dif = (
					this.pnlUpdateInfo.Height +
					this.pnlUpdateInfo.Top) -
					this.lblBorder.Bottom;

				this.SetBounds(0, this.Top - (dif / 2), 0, this.Height + dif,
					  BoundsSpecified.Y | BoundsSpecified.Height);

				this.btnCancel.Top = this.btnGetUpdate.Top;
				this.pnlUpdateInfo.Visible = true;

				this.lblCurrentVersion.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
				this.pnlBasicUpdateInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

				this.btnGetUpdate.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
				this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);

				this.pnlUpdateInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |
											AnchorStyles.Right);

				MinimumSize = Size;
				FormBorderStyle = FormBorderStyle.Sizable;
			}

			this.btnGetUpdate.Visible = true;
			this.btnGetUpdate.Focus();
		}

		private void SetButtons_Theme()
		{
			// This runs only while the check is pending. Once a result is shown, the progress bar
			// is hidden and the timer stays off.
			if (this.progressBar.Visible)
			{
				if (System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
				{
					this.progressBarTimer.Enabled = false;
					progressBar.Style = ProgressBarStyle.Marquee;
				}
				else
				{
					// Without visual styles, the timer drives a continuous bar to imitate a
					// marquee.
					this.progressBarTimer.Enabled = true;
					progressBar.Style = ProgressBarStyle.Continuous;
				}
			}
		}

		private void progressBarTimer_Tick(object sender, EventArgs e)
		{
			// The bar wraps back to Minimum at Maximum, so the animation loops until the timer is
			// disabled.
			if (progressBar.Value < progressBar.Maximum)
			{
				progressBar.PerformStep();
			}
			else
			{
				progressBar.Value = progressBar.Minimum;
			}
		}

		private void AnchorWidgets(object sender, EventArgs e)
		{
			// lblUpdateVersion or lblPublishDate
			Label l = (Label) sender;
			// Keeps the label's right edge on the panel's inner right edge as its width changes.
			l.Left = (this.pnlBasicUpdateInfo.ClientSize.Width - l.Width);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// These fixed values are applied after base scaling, so the error text box keeps these
			// bounds whatever the scaling factor.
			this.txtErrorDetails.Left = 9;
			this.txtErrorDetails.Width = 318;

			this.txtErrorDetails.Top = 6;
			this.txtErrorDetails.Height = 50;
		}

		private void lblCurrentVersion_Resize(Object sender, EventArgs e)
		{
			// Right is taken in the shared parent's coordinates, which lines this label's right
			// edge up with pnlBasicUpdateInfo.
			this.lblCurrentVersion.Left = (this.pnlBasicUpdateInfo.Right - this.lblCurrentVersion.Width);
		}

		private void detailsControl_ExpandedChanged(object sender, EventArgs e)
		{
			UpdateErrorDetailsVisibility();
		}

		private void UpdateErrorDetailsVisibility()
		{
			// The form height changes by exactly the panel height, so expanding and then
			// collapsing restores the original size.
			if (detailsControl.Expanded)
			{
				this.Height += this.pnlErrorDetails.Height;

				// We can't see it until we change the Height.
				this.pnlErrorDetails.Visible = true;
			}
			else
			{
				// Hide it first then change the Height; it's prettier.
				this.pnlErrorDetails.Visible = false;
				this.Height -= this.pnlErrorDetails.Height;
			}
		}
	}
}

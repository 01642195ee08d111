namespace AppLife.Update.Controller.Internal
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	partial class BasicUpdateInfoForm
	{
		private System.ComponentModel.IContainer components;

		private Label lblUpdateVersionLabel;
		private Button btnCancel;
		private Panel pnlProgress;
		private Label lblMainInstruction;
		private ProgressBar progressBar;
		private Button btnGetUpdate;
		private Label lblCurrentVersion;
		private Label lblUpdateVersion;
		private Timer progressBarTimer;
		private Label lblPublishDateLabel;
		private Label lblPublishDate;
		private Panel pnlUpdateInfo;
		private TextBox txtSummary;
		private Panel pnlBasicUpdateInfo;
		private Label lblDetail;
		private Panel pnlErrorDetails;
		private Label lblBorder;
		private TextBox txtErrorDetails;
		private Label lblErrorDetailsBorder;
		private Label lblCurrentVersionLabel;
		private ExpandableDetailsControl detailsControl;
		private Label lblErrorDetailsBorder2;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicUpdateInfoForm));
			this.lblUpdateVersionLabel = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlProgress = new System.Windows.Forms.Panel();
			this.lblCurrentVersionLabel = new System.Windows.Forms.Label();
			this.lblDetail = new System.Windows.Forms.Label();
			this.lblCurrentVersion = new System.Windows.Forms.Label();
			this.lblMainInstruction = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.pnlBasicUpdateInfo = new System.Windows.Forms.Panel();
			this.lblUpdateVersion = new System.Windows.Forms.Label();
			this.lblPublishDate = new System.Windows.Forms.Label();
			this.lblPublishDateLabel = new System.Windows.Forms.Label();
			this.btnGetUpdate = new System.Windows.Forms.Button();
			this.progressBarTimer = new System.Windows.Forms.Timer(this.components);
			this.pnlUpdateInfo = new System.Windows.Forms.Panel();
			this.txtSummary = new System.Windows.Forms.TextBox();
			this.pnlErrorDetails = new System.Windows.Forms.Panel();
			this.lblErrorDetailsBorder2 = new System.Windows.Forms.Label();
			this.txtErrorDetails = new System.Windows.Forms.TextBox();
			this.lblErrorDetailsBorder = new System.Windows.Forms.Label();
			this.lblBorder = new System.Windows.Forms.Label();
			this.detailsControl = new ExpandableDetailsControl();
			this.pnlProgress.SuspendLayout();
			this.pnlBasicUpdateInfo.SuspendLayout();
			this.pnlUpdateInfo.SuspendLayout();
			this.pnlErrorDetails.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblUpdateVersionLabel
			// 
			resources.ApplyResources(this.lblUpdateVersionLabel, "lblUpdateVersionLabel");
			this.lblUpdateVersionLabel.Name = "lblUpdateVersionLabel";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// pnlProgress
			// 
			this.pnlProgress.BackColor = System.Drawing.SystemColors.Window;
			this.pnlProgress.Controls.Add(this.lblCurrentVersionLabel);
			this.pnlProgress.Controls.Add(this.lblDetail);
			this.pnlProgress.Controls.Add(this.lblCurrentVersion);
			this.pnlProgress.Controls.Add(this.lblMainInstruction);
			this.pnlProgress.Controls.Add(this.progressBar);
			this.pnlProgress.Controls.Add(this.pnlBasicUpdateInfo);
			resources.ApplyResources(this.pnlProgress, "pnlProgress");
			this.pnlProgress.Name = "pnlProgress";
			// 
			// lblCurrentVersionLabel
			// 
			resources.ApplyResources(this.lblCurrentVersionLabel, "lblCurrentVersionLabel");
			this.lblCurrentVersionLabel.Name = "lblCurrentVersionLabel";
			// 
			// lblDetail
			// 
			resources.ApplyResources(this.lblDetail, "lblDetail");
			this.lblDetail.Name = "lblDetail";
			// 
			// lblCurrentVersion
			// 
			resources.ApplyResources(this.lblCurrentVersion, "lblCurrentVersion");
			this.lblCurrentVersion.Name = "lblCurrentVersion";
			this.lblCurrentVersion.Resize += new System.EventHandler(this.lblCurrentVersion_Resize);
			// 
			// lblMainInstruction
			// 
			resources.ApplyResources(this.lblMainInstruction, "lblMainInstruction");
			this.lblMainInstruction.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.lblMainInstruction.Name = "lblMainInstruction";
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			this.progressBar.Step = 4;
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// pnlBasicUpdateInfo
			// 
			this.pnlBasicUpdateInfo.Controls.Add(this.lblUpdateVersionLabel);
			this.pnlBasicUpdateInfo.Controls.Add(this.lblUpdateVersion);
			this.pnlBasicUpdateInfo.Controls.Add(this.lblPublishDate);
			this.pnlBasicUpdateInfo.Controls.Add(this.lblPublishDateLabel);
			resources.ApplyResources(this.pnlBasicUpdateInfo, "pnlBasicUpdateInfo");
			this.pnlBasicUpdateInfo.Name = "pnlBasicUpdateInfo";
			// 
			// lblUpdateVersion
			// 
			resources.ApplyResources(this.lblUpdateVersion, "lblUpdateVersion");
			this.lblUpdateVersion.Name = "lblUpdateVersion";
			this.lblUpdateVersion.Resize += new System.EventHandler(this.AnchorWidgets);
			// 
			// lblPublishDate
			// 
			resources.ApplyResources(this.lblPublishDate, "lblPublishDate");
			this.lblPublishDate.Name = "lblPublishDate";
			this.lblPublishDate.Resize += new System.EventHandler(this.AnchorWidgets);
			// 
			// lblPublishDateLabel
			// 
			resources.ApplyResources(this.lblPublishDateLabel, "lblPublishDateLabel");
			this.lblPublishDateLabel.Name = "lblPublishDateLabel";
			// 
			// btnGetUpdate
			// 
			this.btnGetUpdate.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnGetUpdate, "btnGetUpdate");
			this.btnGetUpdate.Name = "btnGetUpdate";
			this.btnGetUpdate.UseVisualStyleBackColor = true;
			// 
			// progressBarTimer
			// 
			this.progressBarTimer.Interval = 50;
			this.progressBarTimer.Tick += new System.EventHandler(this.progressBarTimer_Tick);
			// 
			// pnlUpdateInfo
			// 
			this.pnlUpdateInfo.Controls.Add(this.txtSummary);
			resources.ApplyResources(this.pnlUpdateInfo, "pnlUpdateInfo");
			this.pnlUpdateInfo.Name = "pnlUpdateInfo";
			// 
			// txtSummary
			// 
			this.txtSummary.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.txtSummary, "txtSummary");
			this.txtSummary.Name = "txtSummary";
			this.txtSummary.ReadOnly = true;
			// 
			// pnlErrorDetails
			// 
			this.pnlErrorDetails.Controls.Add(this.lblErrorDetailsBorder2);
			this.pnlErrorDetails.Controls.Add(this.txtErrorDetails);
			this.pnlErrorDetails.Controls.Add(this.lblErrorDetailsBorder);
			resources.ApplyResources(this.pnlErrorDetails, "pnlErrorDetails");
			this.pnlErrorDetails.Name = "pnlErrorDetails";
			// 
			// lblErrorDetailsBorder2
			// 
			this.lblErrorDetailsBorder2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.lblErrorDetailsBorder2, "lblErrorDetailsBorder2");
			this.lblErrorDetailsBorder2.Name = "lblErrorDetailsBorder2";
			// 
			// txtErrorDetails
			// 
			this.txtErrorDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.txtErrorDetails, "txtErrorDetails");
			this.txtErrorDetails.Name = "txtErrorDetails";
			this.txtErrorDetails.ReadOnly = true;
			// 
			// lblErrorDetailsBorder
			// 
			this.lblErrorDetailsBorder.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(this.lblErrorDetailsBorder, "lblErrorDetailsBorder");
			this.lblErrorDetailsBorder.Name = "lblErrorDetailsBorder";
			// 
			// lblBorder
			// 
			this.lblBorder.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(this.lblBorder, "lblBorder");
			this.lblBorder.Name = "lblBorder";
			// 
			// detailsControl
			// 
			resources.ApplyResources(this.detailsControl, "detailsControl");
			this.detailsControl.Name = "detailsControl";
			this.detailsControl.ExpandedChanged += new System.EventHandler(this.detailsControl_ExpandedChanged);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.detailsControl);
			this.Controls.Add(this.lblBorder);
			this.Controls.Add(this.pnlProgress);
			this.Controls.Add(this.btnGetUpdate);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pnlUpdateInfo);
			this.Controls.Add(this.pnlErrorDetails);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BasicUpdateInfoForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.pnlProgress.ResumeLayout(false);
			this.pnlProgress.PerformLayout();
			this.pnlBasicUpdateInfo.ResumeLayout(false);
			this.pnlBasicUpdateInfo.PerformLayout();
			this.pnlUpdateInfo.ResumeLayout(false);
			this.pnlUpdateInfo.PerformLayout();
			this.pnlErrorDetails.ResumeLayout(false);
			this.pnlErrorDetails.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}

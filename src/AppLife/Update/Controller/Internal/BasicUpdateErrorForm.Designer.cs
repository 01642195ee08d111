namespace AppLife.Update.Controller.Internal
{
  internal partial class BasicUpdateErrorForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicUpdateErrorForm));
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblMainInstruction = new System.Windows.Forms.Label();
      this.pnlTop = new System.Windows.Forms.Panel();
      this.pnlTopContent = new System.Windows.Forms.Panel();
      this.lblBottomSpacer = new System.Windows.Forms.Label();
      this.lblDetail = new System.Windows.Forms.Label();
      this.lblMiddleSpacer = new System.Windows.Forms.Label();
      this.lblTopSpacer = new System.Windows.Forms.Label();
      this.lblLeftSpacer = new System.Windows.Forms.Label();
      this.lblBorder = new System.Windows.Forms.Label();
      this.pnlErrorDetails = new System.Windows.Forms.Panel();
      this.lblErrorDetailsBorder2 = new System.Windows.Forms.Label();
      this.txtErrorDetails = new System.Windows.Forms.TextBox();
      this.lblErrorDetailsBorder = new System.Windows.Forms.Label();
      this.detailsControl = new ExpandableDetailsControl();
      this.pnlControls = new System.Windows.Forms.Panel();
      this.pnlTop.SuspendLayout();
      this.pnlTopContent.SuspendLayout();
      this.pnlErrorDetails.SuspendLayout();
      this.pnlControls.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // lblMainInstruction
      // 
      resources.ApplyResources(this.lblMainInstruction, "lblMainInstruction");
      this.lblMainInstruction.ForeColor = System.Drawing.SystemColors.HotTrack;
      this.lblMainInstruction.Name = "lblMainInstruction";
      // 
      // pnlTop
      // 
      resources.ApplyResources(this.pnlTop, "pnlTop");
      this.pnlTop.BackColor = System.Drawing.SystemColors.Window;
      this.pnlTop.Controls.Add(this.pnlTopContent);
      this.pnlTop.Controls.Add(this.lblLeftSpacer);
      this.pnlTop.Name = "pnlTop";
      // 
      // pnlTopContent
      // 
      resources.ApplyResources(this.pnlTopContent, "pnlTopContent");
      this.pnlTopContent.Controls.Add(this.lblBottomSpacer);
      this.pnlTopContent.Controls.Add(this.lblDetail);
      this.pnlTopContent.Controls.Add(this.lblMiddleSpacer);
      this.pnlTopContent.Controls.Add(this.lblMainInstruction);
      this.pnlTopContent.Controls.Add(this.lblTopSpacer);
      this.pnlTopContent.Name = "pnlTopContent";
      // 
      // lblBottomSpacer
      // 
      resources.ApplyResources(this.lblBottomSpacer, "lblBottomSpacer");
      this.lblBottomSpacer.Name = "lblBottomSpacer";
      // 
      // lblDetail
      // 
      resources.ApplyResources(this.lblDetail, "lblDetail");
      this.lblDetail.MaximumSize = new System.Drawing.Size(317, 0);
      this.lblDetail.Name = "lblDetail";
      // 
      // lblMiddleSpacer
      // 
      resources.ApplyResources(this.lblMiddleSpacer, "lblMiddleSpacer");
      this.lblMiddleSpacer.Name = "lblMiddleSpacer";
      // 
      // lblTopSpacer
      // 
      resources.ApplyResources(this.lblTopSpacer, "lblTopSpacer");
      this.lblTopSpacer.Name = "lblTopSpacer";
      // 
      // lblLeftSpacer
      // 
      resources.ApplyResources(this.lblLeftSpacer, "lblLeftSpacer");
      this.lblLeftSpacer.Name = "lblLeftSpacer";
      // 
      // lblBorder
      // 
      this.lblBorder.BackColor = System.Drawing.SystemColors.ControlLight;
      resources.ApplyResources(this.lblBorder, "lblBorder");
      this.lblBorder.Name = "lblBorder";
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
      // detailsControl
      // 
      resources.ApplyResources(this.detailsControl, "detailsControl");
      this.detailsControl.Name = "detailsControl";
      this.detailsControl.ExpandedChanged += new System.EventHandler(this.OnExpandedChanged);
      // 
      // pnlControls
      // 
      this.pnlControls.Controls.Add(this.btnCancel);
      this.pnlControls.Controls.Add(this.detailsControl);
      resources.ApplyResources(this.pnlControls, "pnlControls");
      this.pnlControls.Name = "pnlControls";
      // 
      // BasicUpdateErrorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.pnlControls);
      this.Controls.Add(this.lblBorder);
      this.Controls.Add(this.pnlTop);
      this.Controls.Add(this.pnlErrorDetails);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BasicUpdateErrorForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.pnlTop.ResumeLayout(false);
      this.pnlTop.PerformLayout();
      this.pnlTopContent.ResumeLayout(false);
      this.pnlTopContent.PerformLayout();
      this.pnlErrorDetails.ResumeLayout(false);
      this.pnlErrorDetails.PerformLayout();
      this.pnlControls.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblMainInstruction;
    private System.Windows.Forms.Panel pnlTop;
    private System.Windows.Forms.Label lblDetail;
    private System.Windows.Forms.Label lblBorder;
    private System.Windows.Forms.Panel pnlErrorDetails;
    private System.Windows.Forms.TextBox txtErrorDetails;
    private System.Windows.Forms.Label lblErrorDetailsBorder;
    private ExpandableDetailsControl detailsControl;
    private System.Windows.Forms.Label lblErrorDetailsBorder2;
    private System.Windows.Forms.Label lblMiddleSpacer;
    private System.Windows.Forms.Label lblTopSpacer;
    private System.Windows.Forms.Panel pnlTopContent;
    private System.Windows.Forms.Label lblBottomSpacer;
    private System.Windows.Forms.Label lblLeftSpacer;
    private System.Windows.Forms.Panel pnlControls;
  }
}

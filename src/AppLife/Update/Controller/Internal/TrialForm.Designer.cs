using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace AppLife.Update.Controller.Internal {
    internal partial class TrialForm : Form {
        private IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblBottomSpacer;
        private System.Windows.Forms.LinkLabel lblDetail;
        private System.Windows.Forms.Label lblMiddleSpacer;
        private System.Windows.Forms.Label lblMainInstruction;
        private System.Windows.Forms.Label lblBorder;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlTopContent;
        private System.Windows.Forms.Label lblTopSpacer;
        private System.Windows.Forms.Label lblLeftSpacer;
        private System.Windows.Forms.Panel pnlControls;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblAutoClose;
        private System.Windows.Forms.Timer tmrClock;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrialForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblBottomSpacer = new System.Windows.Forms.Label();
            this.lblDetail = new System.Windows.Forms.LinkLabel();
            this.lblMiddleSpacer = new System.Windows.Forms.Label();
            this.lblMainInstruction = new System.Windows.Forms.Label();
            this.lblBorder = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlTopContent = new System.Windows.Forms.Panel();
            this.lblTopSpacer = new System.Windows.Forms.Label();
            this.lblLeftSpacer = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.lblAutoClose = new System.Windows.Forms.Label();
            this.tmrClock = new System.Windows.Forms.Timer(this.components);
            this.pnlTop.SuspendLayout();
            this.pnlTopContent.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblBottomSpacer
            // 
            resources.ApplyResources(this.lblBottomSpacer, "lblBottomSpacer");
            this.lblBottomSpacer.Name = "lblBottomSpacer";
            // 
            // lblDetail
            // 
            resources.ApplyResources(this.lblDetail, "lblDetail");
            this.lblDetail.MaximumSize = new System.Drawing.Size(260, 0);
            this.lblDetail.Name = "lblDetail";
            this.lblDetail.TabStop = true;
            this.lblDetail.UseCompatibleTextRendering = true;
            this.lblDetail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDetail_LinkClicked);
            // 
            // lblMiddleSpacer
            // 
            resources.ApplyResources(this.lblMiddleSpacer, "lblMiddleSpacer");
            this.lblMiddleSpacer.Name = "lblMiddleSpacer";
            // 
            // lblMainInstruction
            // 
            resources.ApplyResources(this.lblMainInstruction, "lblMainInstruction");
            this.lblMainInstruction.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblMainInstruction.MaximumSize = new System.Drawing.Size(260, 0);
            this.lblMainInstruction.Name = "lblMainInstruction";
            // 
            // lblBorder
            // 
            this.lblBorder.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.lblBorder, "lblBorder");
            this.lblBorder.Name = "lblBorder";
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.BackColor = System.Drawing.SystemColors.Window;
            this.pnlTop.Controls.Add(this.pnlTopContent);
            this.pnlTop.Controls.Add(this.lblLeftSpacer);
            this.pnlTop.Controls.Add(this.panel1);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Ralbevio.AppLife.Update.Controller.Properties.Resources.TinyUpdateLogo;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pnlControls
            // 
            this.pnlControls.Controls.Add(this.lblAutoClose);
            this.pnlControls.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.Name = "pnlControls";
            // 
            // lblAutoClose
            // 
            resources.ApplyResources(this.lblAutoClose, "lblAutoClose");
            this.lblAutoClose.Name = "lblAutoClose";
            // 
            // tmrClock
            // 
            this.tmrClock.Interval = 500;
            this.tmrClock.Tick += new System.EventHandler(this.tmrClock_Tick);
            // 
            // TrialForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlControls);
            this.Controls.Add(this.lblBorder);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrialForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlTopContent.ResumeLayout(false);
            this.pnlTopContent.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

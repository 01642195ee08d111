/*
 * Dialog shown in lock down mode that takes a tamper key and asks the registrar to lift the lock.
 * The form closes on success or Cancel, and stays open after a rejected key so the user can try
 * again.
 */
namespace leagueScheduler.forms.mdi.registration
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using static leagueScheduler.classes.Global;

    public class LockDown : Form
    {
        #region Class Members

        private IContainer components;
        private Label label1;
        private TextBox txtTamperKey;
        private Label label2;
        private Button btnAccept;
        private Button btnCancel;

        #endregion

        public LockDown()
        {
            InitializeComponent();
        }

        private void LockDown_Load(object sender, EventArgs e)
        {

        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are trimmed before the key is checked, so pasted keys still
            // match.
            if (AppController.getRegistrar().performLockdownRemoval(txtTamperKey.Text.Trim()))
            {
                MessageBox.Show("The tamper key has been accepted.", "Accepted", MessageBoxButtons.OK);
                this.Close();
            }
            else
            {
                // The form stays open, and the entered text is kept for correction.
                MessageBox.Show("Invalid tamper key. Please try again.", "Invalid Key", MessageBoxButtons.OK);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling the registrar, so the lock stays in place.
            this.Close();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        #region Component Designer Generated Code (private void InitializeComponent())

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Builds the layout: the explanation text on top, the key box with its caption, and OK and
        /// Cancel anchored at the bottom right. The dialog is centred, has no icon and no taskbar
        /// entry, and cannot be minimized or maximized.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtTamperKey = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(267, 63);
            this.label1.TabIndex = 0;
            this.label1.Text = "Due to excessive tampering with the date and time settings on this computer, Leag" +
                "ue Schedular 2009 is now in lock down mode. Please contact support to disable lo" +
                "ck down mode.";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // txtTamperKey
            // 
            this.txtTamperKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTamperKey.Location = new System.Drawing.Point(88, 75);
            this.txtTamperKey.Name = "txtTamperKey";
            this.txtTamperKey.Size = new System.Drawing.Size(184, 20);
            this.txtTamperKey.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Tamper Key: ";
            // 
            // btnAccept
            // 
            this.btnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccept.Location = new System.Drawing.Point(119, 101);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(75, 23);
            this.btnAccept.TabIndex = 3;
            this.btnAccept.Text = "OK";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(200, 101);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LockDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 134);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtTamperKey);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LockDown";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LockDown";
            this.Load += new System.EventHandler(this.LockDown_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

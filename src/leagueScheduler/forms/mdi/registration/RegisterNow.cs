/*
 * Registration dialog: shows the trial days left and the key stored on this machine, takes a
 * registration key and hands it to the registrar's performRegistration, which checks the key and
 * activates it with the registration server. Callers read the registrar again after it closes.
 * Registrar.checkEnabled builds one on every call, shown or not, so the constructor only lays out
 * the controls; the registrar is read when the dialog loads.
 */
namespace leagueScheduler.forms.mdi.registration
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using static leagueScheduler.classes.Global;

    /// <summary>
    /// Loading fills the read-only key box and the status line from the registrar. Register passes
    /// the trimmed key to performRegistration, then either thanks the user and closes, or warns,
    /// refreshes those same two fields and stays open for another try. Cancel only closes. Every
    /// read goes back through AppController.getRegistrar(), so the form keeps no registration state
    /// of its own, and the refresh after a failed attempt shows whatever the registrar now holds.
    /// </summary>
    public class RegisterNow : Form
    {
        #region Class Members

        private IContainer components;
        private Label label1;
        private Label label2;
        private TextBox txtRegKey;
        private Label label3;
        private TextBox txtMachineKey;
        private Label lblTrialDays;
        private Button btnRegister;
        private Button btnCancel;

        #endregion

        public RegisterNow()
        {
            InitializeComponent();
        }

        private void RegisterNow_Load(object sender, EventArgs e)
        {
            showRegistrationState();
        }

        /// <summary>
        /// The key box shows what is stored now, and the trial line the days left, or the edition
        /// once the copy is registered or leased.
        /// </summary>
        private void showRegistrationState()
        {
            // The stored key fills this box, not the one typed above, and it is read again here
            // after a failed attempt.
            txtMachineKey.Text = AppController.getRegistrar().getKey();
            // Either a full registration or a lease counts as registered for this line; the trial
            // count shows only when both are false.
            if (AppController.getRegistrar().isFullyRegistered() || AppController.getRegistrar().isLeased())
            {
                lblTrialDays.Text = "Registered edition: " + AppController.getRegistrar().getEdition();
            }
            else
            {
                // Math.Max clamps an expired trial, so a count of -3 shows as "Trial days
                // remaining: 0".
                lblTrialDays.Text = "Trial days remaining: " + Math.Max(0, AppController.getRegistrar().getTrialDaysRemaining());
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only key returns with no message and no call to the
            // registrar; the same trimmed text is what gets sent.
            if (txtRegKey.Text.Trim() == "")
                return;

            // performRegistration reports connection and server answers itself; a false result
            // with no message means the key itself was not accepted.
            if (AppController.getRegistrar().performRegistration(txtRegKey.Text.Trim()))
            {
                MessageBox.Show(this, "Thank you for registering League Scheduler 2009.", "Registration Complete",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
            }
            else
            {
                MessageBox.Show(this, "The registration key was not accepted.", "Registration Failed",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Refreshes the key box and status line in place and leaves the typed key in its
                // box, so it can be corrected and submitted again.
                showRegistrationState();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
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
        /// The explanation on top, the registration key box, the stored key (read only) and the
        /// trial line, with Register and Cancel at the bottom right.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRegKey = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMachineKey = new System.Windows.Forms.TextBox();
            this.lblTrialDays = new System.Windows.Forms.Label();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 45);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter the registration key you received with your purchase. An internet connection" +
                " is needed to activate it.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Registration Key:";
            // 
            // txtRegKey
            // 
            this.txtRegKey.Location = new System.Drawing.Point(110, 59);
            this.txtRegKey.Name = "txtRegKey";
            this.txtRegKey.Size = new System.Drawing.Size(232, 20);
            this.txtRegKey.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Current Key:";
            // 
            // txtMachineKey
            // 
            this.txtMachineKey.Location = new System.Drawing.Point(110, 88);
            this.txtMachineKey.Name = "txtMachineKey";
            this.txtMachineKey.ReadOnly = true;
            this.txtMachineKey.Size = new System.Drawing.Size(232, 20);
            this.txtMachineKey.TabIndex = 4;
            // 
            // lblTrialDays
            // 
            this.lblTrialDays.AutoSize = true;
            this.lblTrialDays.Location = new System.Drawing.Point(12, 118);
            this.lblTrialDays.Name = "lblTrialDays";
            this.lblTrialDays.Size = new System.Drawing.Size(110, 13);
            this.lblTrialDays.TabIndex = 5;
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRegister.Location = new System.Drawing.Point(186, 143);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(75, 23);
            this.btnRegister.TabIndex = 6;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(267, 143);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // RegisterNow
            // 
            this.AcceptButton = this.btnRegister;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 176);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.lblTrialDays);
            this.Controls.Add(this.txtMachineKey);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtRegKey);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterNow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Register Now";
            this.Load += new System.EventHandler(this.RegisterNow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

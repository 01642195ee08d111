namespace leagueScheduler.forms.mdi
{
    partial class Upgrade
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
            this.txtSupport = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSupport = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtSupport
            // 
            this.txtSupport.Location = new System.Drawing.Point(98, 53);
            this.txtSupport.Name = "txtSupport";
            this.txtSupport.Size = new System.Drawing.Size(122, 20);
            this.txtSupport.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Upgrade Key";
            // 
            // btnSupport
            // 
            this.btnSupport.Location = new System.Drawing.Point(233, 51);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(112, 23);
            this.btnSupport.TabIndex = 2;
            this.btnSupport.Text = "Submit";
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Key: ";
            // 
            // lblKey
            // 
            this.lblKey.Location = new System.Drawing.Point(98, 12);
            this.lblKey.Name = "lblKey";
            this.lblKey.ReadOnly = true;
            this.lblKey.Size = new System.Drawing.Size(122, 20);
            this.lblKey.TabIndex = 5;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(233, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(112, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Purchase Upgrade";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Upgrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 85);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSupport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSupport);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Upgrade";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upgrade";
            this.Load += new System.EventHandler(this.FormSupport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtSupport;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox lblKey;
        private System.Windows.Forms.Button button1;
    }
}

namespace leagueScheduler.forms.mdi.exports.xml
{
    partial class Export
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
            this.grpFormat = new System.Windows.Forms.GroupBox();
            this.rbLusa14 = new System.Windows.Forms.RadioButton();
            this.rbLusa20 = new System.Windows.Forms.RadioButton();
            this.rbLusa21 = new System.Windows.Forms.RadioButton();
            this.rbCsv = new System.Windows.Forms.RadioButton();
            this.rbICal = new System.Windows.Forms.RadioButton();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFormat
            // 
            this.grpFormat.Controls.Add(this.rbLusa14);
            this.grpFormat.Controls.Add(this.rbLusa20);
            this.grpFormat.Controls.Add(this.rbLusa21);
            this.grpFormat.Controls.Add(this.rbCsv);
            this.grpFormat.Controls.Add(this.rbICal);
            this.grpFormat.Location = new System.Drawing.Point(12, 12);
            this.grpFormat.Name = "grpFormat";
            this.grpFormat.Size = new System.Drawing.Size(400, 145);
            this.grpFormat.TabIndex = 0;
            this.grpFormat.TabStop = false;
            this.grpFormat.Text = "Format";
            // 
            // rbLusa14
            // 
            this.rbLusa14.AutoSize = true;
            this.rbLusa14.Location = new System.Drawing.Point(15, 20);
            this.rbLusa14.Name = "rbLusa14";
            this.rbLusa14.Size = new System.Drawing.Size(200, 17);
            this.rbLusa14.TabIndex = 0;
            this.rbLusa14.Text = "LUSA 1.4 (tab separated text)";
            this.rbLusa14.UseVisualStyleBackColor = true;
            this.rbLusa14.CheckedChanged += new System.EventHandler(this.format_CheckedChanged);
            // 
            // rbLusa20
            // 
            this.rbLusa20.AutoSize = true;
            this.rbLusa20.Location = new System.Drawing.Point(15, 43);
            this.rbLusa20.Name = "rbLusa20";
            this.rbLusa20.Size = new System.Drawing.Size(200, 17);
            this.rbLusa20.TabIndex = 1;
            this.rbLusa20.Text = "LUSA 2.0 (XML)";
            this.rbLusa20.UseVisualStyleBackColor = true;
            this.rbLusa20.CheckedChanged += new System.EventHandler(this.format_CheckedChanged);
            // 
            // rbLusa21
            // 
            this.rbLusa21.AutoSize = true;
            this.rbLusa21.Checked = true;
            this.rbLusa21.Location = new System.Drawing.Point(15, 66);
            this.rbLusa21.Name = "rbLusa21";
            this.rbLusa21.Size = new System.Drawing.Size(200, 17);
            this.rbLusa21.TabIndex = 2;
            this.rbLusa21.TabStop = true;
            this.rbLusa21.Text = "LUSA 2.1 (XML)";
            this.rbLusa21.UseVisualStyleBackColor = true;
            this.rbLusa21.CheckedChanged += new System.EventHandler(this.format_CheckedChanged);
            // 
            // rbCsv
            // 
            this.rbCsv.AutoSize = true;
            this.rbCsv.Location = new System.Drawing.Point(15, 89);
            this.rbCsv.Name = "rbCsv";
            this.rbCsv.Size = new System.Drawing.Size(200, 17);
            this.rbCsv.TabIndex = 3;
            this.rbCsv.Text = "CSV (comma separated text)";
            this.rbCsv.UseVisualStyleBackColor = true;
            this.rbCsv.CheckedChanged += new System.EventHandler(this.format_CheckedChanged);
            // 
            // rbICal
            // 
            this.rbICal.AutoSize = true;
            this.rbICal.Location = new System.Drawing.Point(15, 112);
            this.rbICal.Name = "rbICal";
            this.rbICal.Size = new System.Drawing.Size(200, 17);
            this.rbICal.TabIndex = 4;
            this.rbICal.Text = "iCal (calendar of the scheduled games)";
            this.rbICal.UseVisualStyleBackColor = true;
            this.rbICal.CheckedChanged += new System.EventHandler(this.format_CheckedChanged);
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(12, 172);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(26, 13);
            this.lblFile.TabIndex = 1;
            this.lblFile.Text = "File:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(50, 169);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(281, 20);
            this.txtFile.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(337, 167);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(256, 206);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(337, 206);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // Export
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 241);
            this.Controls.Add(this.grpFormat);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Export";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Raw Data";
            this.Load += new System.EventHandler(this.Export_Load);
            this.grpFormat.ResumeLayout(false);
            this.grpFormat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpFormat;
        private System.Windows.Forms.RadioButton rbLusa14;
        private System.Windows.Forms.RadioButton rbLusa20;
        private System.Windows.Forms.RadioButton rbLusa21;
        private System.Windows.Forms.RadioButton rbCsv;
        private System.Windows.Forms.RadioButton rbICal;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnCancel;
    }
}

/*
 * Lets the user pick how a new league starts: blank, from an xml file, or from an online
 * registration provider. Each radio button's CheckedChanged handler stores its choice in _Style,
 * and the Start and Cancel buttons store OK or Cancel in _Result before closing, so Style and
 * Result are read after the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace leagueScheduler.forms.mdi
{
    public class StartNewOptions : Form
    {
        public enum NewLeagueStyle
        {
            REG_PROVIDER,
            FILE,
            WIZARD
        }

        private System.ComponentModel.IContainer components;
        private Button CreateButton;
        private Button CancelButton;
        private RadioButton FromProvider_RB;
        private RadioButton FromFile_RB;
        private RadioButton New_RB;
        private Label label1;
        /// <summary>
        /// Holds the first enum value, REG_PROVIDER, until a radio button's state changes.
        /// </summary>
        private NewLeagueStyle _Style;
        /// <summary>
        /// Stays DialogResult.None if the form is closed other than by its two buttons.
        /// </summary>
        private DialogResult _Result;

        public StartNewOptions(DialogResult pResult)
        {
            _Result = pResult;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.CreateButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.FromProvider_RB = new System.Windows.Forms.RadioButton();
            this.FromFile_RB = new System.Windows.Forms.RadioButton();
            this.New_RB = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CreateButton
            // 
            this.CreateButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CreateButton.Location = new System.Drawing.Point(319, 156);
            this.CreateButton.Name = "CreateButton";
            this.CreateButton.Size = new System.Drawing.Size(75, 23);
            this.CreateButton.TabIndex = 5;
            this.CreateButton.Text = "Start";
            this.CreateButton.UseVisualStyleBackColor = true;
            this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelButton.Location = new System.Drawing.Point(37, 156);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 4;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // FromProvider_RB
            // 
            this.FromProvider_RB.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.FromProvider_RB.AutoSize = true;
            this.FromProvider_RB.Location = new System.Drawing.Point(37, 112);
            this.FromProvider_RB.Name = "FromProvider_RB";
            this.FromProvider_RB.Size = new System.Drawing.Size(333, 17);
            this.FromProvider_RB.TabIndex = 6;
            this.FromProvider_RB.TabStop = true;
            this.FromProvider_RB.Text = "Create new league using data from an online registration provider.";
            this.FromProvider_RB.UseVisualStyleBackColor = true;
            this.FromProvider_RB.CheckedChanged += new System.EventHandler(this.FromProvider_RB_CheckedChanged);
            // 
            // FromFile_RB
            // 
            this.FromFile_RB.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.FromFile_RB.AutoSize = true;
            this.FromFile_RB.Location = new System.Drawing.Point(37, 89);
            this.FromFile_RB.Name = "FromFile_RB";
            this.FromFile_RB.Size = new System.Drawing.Size(226, 17);
            this.FromFile_RB.TabIndex = 7;
            this.FromFile_RB.TabStop = true;
            this.FromFile_RB.Text = "Create new league using data from xml file.";
            this.FromFile_RB.UseVisualStyleBackColor = true;
            this.FromFile_RB.CheckedChanged += new System.EventHandler(this.FromFile_RB_CheckedChanged);
            // 
            // New_RB
            // 
            this.New_RB.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.New_RB.AutoSize = true;
            this.New_RB.Location = new System.Drawing.Point(37, 66);
            this.New_RB.Name = "New_RB";
            this.New_RB.Size = new System.Drawing.Size(114, 17);
            this.New_RB.TabIndex = 8;
            this.New_RB.TabStop = true;
            this.New_RB.Text = "Create new league";
            this.New_RB.UseVisualStyleBackColor = true;
            this.New_RB.CheckedChanged += new System.EventHandler(this.New_RB_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(79, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(272, 40);
            this.label1.TabIndex = 31;
            this.label1.Text = "Create a New League";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // StartNewOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 206);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.New_RB);
            this.Controls.Add(this.FromFile_RB);
            this.Controls.Add(this.FromProvider_RB);
            this.Controls.Add(this.CreateButton);
            this.Controls.Add(this.CancelButton);
            this.Name = "StartNewOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create New League";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public StartNewOptions.NewLeagueStyle Style
        {
            get
            {
                return _Style;
            }
        }

        public DialogResult Result
        {
            get
            {
                return _Result;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            _Result = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Runs when this button is checked or unchecked, and sets the style either way.
        /// </summary>
        private void FromProvider_RB_CheckedChanged(object sender, EventArgs e)
        {
            _Style = NewLeagueStyle.REG_PROVIDER;
        }

        private void FromFile_RB_CheckedChanged(object sender, EventArgs e)
        {
            _Style = NewLeagueStyle.FILE;
        }

        private void New_RB_CheckedChanged(object sender, EventArgs e)
        {
            _Style = NewLeagueStyle.WIZARD;
        }

        private void CreateButton_Click(object sender, EventArgs e)
        {
            _Result = DialogResult.OK;
            this.Close();
        }

    }
}

/*
 * The splash screen: an MDI child shown whenever no league is loaded (Controller.startApplication
 * builds a new one each time the application returns to NO_SCHEDULE, and closeMDIForms closes it).
 * Its two buttons start what the File menu starts: a new league through the classic wizard, or
 * an existing league file.
 */
namespace leagueScheduler.forms.mdi
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using leagueScheduler.classes;

    public class Intro : Form
    {
        #region Class Members

        private IContainer components;
        private Label lblTitle;
        private Label lblWelcome;
        private Label lblVersion;
        private Button btnNewLeague;
        private Button btnOpenLeague;

        #endregion

        public Intro()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MDI children ignore CenterScreen, so the splash centres itself in the main window's
        /// client area once it is attached.
        /// </summary>
        private void Intro_Load(object sender, EventArgs e)
        {
            lblVersion.Text = "Version " + Global.VERSION;
            if (this.MdiParent != null)
            {
                Size area = this.MdiParent.ClientSize;
                this.Location = new Point(Math.Max(0, (area.Width - this.Width) / 2), Math.Max(0, (area.Height - this.Height) / 3));
            }
        }

        private void btnNewLeague_Click(object sender, EventArgs e)
        {
            Global.AppController.startNewLeague();
        }

        private void btnOpenLeague_Click(object sender, EventArgs e)
        {
            Global.AppController.openLeague();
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
        /// The title and a short welcome over the two buttons; no border, so it reads as a splash
        /// inside the main window.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblWelcome = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnNewLeague = new System.Windows.Forms.Button();
            this.btnOpenLeague = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(376, 40);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "League Scheduler 2009";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblWelcome
            // 
            this.lblWelcome.Location = new System.Drawing.Point(24, 62);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(352, 34);
            this.lblWelcome.TabIndex = 1;
            this.lblWelcome.Text = "Build your league's teams, matchups and field time slots, then let the scheduler " +
                "place the games.";
            this.lblWelcome.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(24, 98);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(352, 17);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnNewLeague
            // 
            this.btnNewLeague.Location = new System.Drawing.Point(60, 130);
            this.btnNewLeague.Name = "btnNewLeague";
            this.btnNewLeague.Size = new System.Drawing.Size(130, 30);
            this.btnNewLeague.TabIndex = 3;
            this.btnNewLeague.Text = "Create a New League";
            this.btnNewLeague.UseVisualStyleBackColor = true;
            this.btnNewLeague.Click += new System.EventHandler(this.btnNewLeague_Click);
            // 
            // btnOpenLeague
            // 
            this.btnOpenLeague.Location = new System.Drawing.Point(210, 130);
            this.btnOpenLeague.Name = "btnOpenLeague";
            this.btnOpenLeague.Size = new System.Drawing.Size(130, 30);
            this.btnOpenLeague.TabIndex = 4;
            this.btnOpenLeague.Text = "Open a League";
            this.btnOpenLeague.UseVisualStyleBackColor = true;
            this.btnOpenLeague.Click += new System.EventHandler(this.btnOpenLeague_Click);
            // 
            // Intro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 180);
            this.Controls.Add(this.btnOpenLeague);
            this.Controls.Add(this.btnNewLeague);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Intro";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Welcome";
            this.Load += new System.EventHandler(this.Intro_Load);
            this.ResumeLayout(false);
        }
    }
}

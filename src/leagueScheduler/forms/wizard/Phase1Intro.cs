/*
 * First of the four setup phases, shown on File > New before the league name. It tells the user
 * what the screens of this phase do. Next accepts and Back cancels the FormResult given through
 * setFormResult; File > Exit also sets the application's exiting flag before cancelling.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
    /// <summary>
    /// Shows a phase title, an info text and Next and Back buttons, and reports the user's choice
    /// through the FormResult handed to setFormResult. Next, Back and Exit all call formResult
    /// directly, so setFormResult has to run before the form is shown.
    /// </summary>
    public class Phase1Intro : Form
    {
        /// <summary>
        /// Owns the main menu, which InitializeComponent creates with this container, so disposing
        /// the container releases the menu as well.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        private Label label1;
        private Label infoLabel;
        private Button btnNext;
        private Button btnBack;
        private MainMenu mainMenu1;
        private MenuItem fileMenu;
        private MenuItem saveMenuItem;
        private MenuItem saveAsMenuItem;
        private MenuItem separatorMenu;
        private MenuItem exitMenu;
        private MenuItem helpMenu;
        private MenuItem helpMenuItem;
        private MenuItem helpSeparatorMenu;
        private MenuItem aboutMenu;

        // Form constructor
        public Phase1Intro()
        {
            InitializeComponent();
        }

        /// <summary>
        /// For the other phase intros, which show the same screen with their own title, text and
        /// caption.
        /// </summary>
        protected Phase1Intro(string pTitle, string pInfo, string pCaption)
        {
            // InitializeComponent creates the labels and sets the Phase 1 texts, so it has to run
            // before these assignments, which then replace those texts.
            InitializeComponent();
            label1.Text = pTitle;
            infoLabel.Text = pInfo;
            Text = pCaption;
        }

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
            // Each call replaces the stored reference, so only the last FormResult set receives
            // the outcome.
            formResult = pResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.infoLabel = new Label();
            this.btnNext = new Button();
            this.btnBack = new Button();
            this.mainMenu1 = new MainMenu(this.components);
            this.fileMenu = new MenuItem();
            this.saveMenuItem = new MenuItem();
            this.saveAsMenuItem = new MenuItem();
            this.separatorMenu = new MenuItem();
            this.exitMenu = new MenuItem();
            this.helpMenu = new MenuItem();
            this.helpMenuItem = new MenuItem();
            this.helpSeparatorMenu = new MenuItem();
            this.aboutMenu = new MenuItem();
            this.SuspendLayout();

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(365, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "Phase 1: League/Field Setup";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // infoLabel
            this.infoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.infoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.infoLabel.Location = new System.Drawing.Point(24, 56);
            this.infoLabel.Name = "InfoLabel";
            this.infoLabel.Size = new System.Drawing.Size(341, 160);
            this.infoLabel.TabIndex = 31;
            this.infoLabel.Text = "In this phase you will:\n\n    -  name your league or season\n    -  name the fields (locations) where your games are played\n\nPress Next to begin.";

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(269, 228);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(16, 228);
            this.btnBack.Name = "BackButton";
            this.btnBack.Size = new System.Drawing.Size(96, 24);
            this.btnBack.TabIndex = 28;
            this.btnBack.Text = "<< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

            // mainMenu1
            this.mainMenu1.MenuItems.AddRange(new MenuItem[] { this.fileMenu, this.helpMenu });

            // fileMenu
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new MenuItem[] { this.saveMenuItem, this.saveAsMenuItem, this.separatorMenu, this.exitMenu });
            this.fileMenu.Text = "File";

            // saveMenuItem
            this.saveMenuItem.Index = 0;
            this.saveMenuItem.Text = "Save";
            this.saveMenuItem.Click += new System.EventHandler(this.menuItemSaveClicked);

            // saveAsMenuItem
            this.saveAsMenuItem.Index = 1;
            this.saveAsMenuItem.Text = "Save As...";
            this.saveAsMenuItem.Click += new System.EventHandler(this.menuItemSaveAsClicked);

            // separatorMenu
            this.separatorMenu.Index = 2;
            this.separatorMenu.Text = "-";

            // exitMenu
            this.exitMenu.Index = 3;
            this.exitMenu.Text = "Exit";
            this.exitMenu.Click += new System.EventHandler(this.menuItemExitClicked);

            // helpMenu
            this.helpMenu.Index = 1;
            this.helpMenu.MenuItems.AddRange(new MenuItem[] { this.helpMenuItem, this.helpSeparatorMenu, this.aboutMenu });
            this.helpMenu.Text = "Help";

            // helpMenuItem
            this.helpMenuItem.Index = 0;
            this.helpMenuItem.Text = "Help";
            this.helpMenuItem.Click += new System.EventHandler(this.helpMenuItem_Click);

            // helpSeparatorMenu
            this.helpSeparatorMenu.Index = 1;
            this.helpSeparatorMenu.Text = "-";

            // aboutMenu
            this.aboutMenu.Index = 2;
            this.aboutMenu.Text = "About";
            this.aboutMenu.Click += new System.EventHandler(this.aboutMenuItem_Click);

            // Phase1Intro
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(381, 284);
            this.ControlBox = false;
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Menu = this.mainMenu1;
            this.Name = "Phase1Intro";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "League/Field Setup";
            this.ResumeLayout(false);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The result is recorded before Close, so it is already set once the form has closed.
            formResult.doAccept();
            Close();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            formResult.doCancel();
            Close();
        }

        private void menuItemSaveClicked(object sender, EventArgs e)
        {
            // Save and Save As differ only in the flag passed to saveLeague.
            Global.AppController.saveLeague(false);
        }

        private void menuItemSaveAsClicked(object sender, EventArgs e)
        {
            Global.AppController.saveLeague(true);
        }

        /// <summary>
        /// Differs from Back only in setting the controller's exiting flag before cancelling.
        /// </summary>
        private void menuItemExitClicked(object sender, EventArgs e)
        {
            // The exiting flag is set before doCancel, so it is already in place when the cancel
            // is delivered.
            Global.AppController.setIsExiting(true);
            formResult.doCancel();
            Close();
        }

        /// <summary>
        /// Opens the help page in the default browser. Any failure to launch it is reported in a
        /// message box instead of propagating.
        /// </summary>
        private void helpMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo sinfo = new ProcessStartInfo("http://helpdesk.example/help/ls/");
            try
            {
                Process.Start(sinfo);
            }
            catch (System.Exception)
            {
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox1 ab1 = new AboutBox1();
            // ShowDialog with this form as owner keeps the about box modal and blocks the menu
            // handler until the box is closed.
            ab1.ShowDialog(this);
        }
    }
}

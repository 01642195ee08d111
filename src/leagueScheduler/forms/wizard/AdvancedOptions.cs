/*
 * A wizard step that opens three dialogs for advanced scheduling options and reports its outcome
 * through a FormResult that the caller supplies. setFormResult must run before the form is used,
 * because Next, Back and Exit all call into that result. Next accepts, while Back and Exit cancel,
 * and Exit also sets the application's exiting flag. Save and Save As call
 * Global.AppController.saveLeague with false and true.
 */
namespace leagueScheduler.forms.wizard
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;

    using System.Windows.Forms;

    using leagueScheduler.classes;
    using leagueScheduler.classes.utility;

    public class AdvancedOptions : Form
    {
        private MainMenu mainMenu;
        private MenuItem fileMenuItem;
        private MenuItem saveMenuItem;
        private MenuItem saveAsMenuItem;
        private MenuItem fileSeparatorMenuItem;
        private MenuItem exitMenuItem;
        private Button nextButton;
        private Button backButton;
        private System.ComponentModel.IContainer components;
        private Button vetExceptionBtn;
        private Button gameAssignmentBtn;
        private Button manualAssignBtn;
        private Label teamExceptionDescLbl;
        private Label teamBindDescLbl;
        private Label manualAssignDescLbl;
        private MenuItem helpMenu;
        private MenuItem helpMenuItem;
        private MenuItem helpSeparatorMenuItem;
        private MenuItem aboutMenuItem;
        /// <summary>
        /// Set only by setFormResult and never created here, so it stays null until the caller
        /// provides it.
        /// </summary>
        private FormResult formResult;

        public AdvancedOptions()
        {
            this.InitializeComponent();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A menu item whose Text is "-" draws as a separator, and "&amp;&amp;" in a button's text
        /// shows one literal ampersand.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu = new MainMenu(this.components);
            this.fileMenuItem = new MenuItem();
            this.saveMenuItem = new MenuItem();
            this.saveAsMenuItem = new MenuItem();
            this.fileSeparatorMenuItem = new MenuItem();
            this.exitMenuItem = new MenuItem();
            this.helpMenu = new MenuItem();
            this.helpMenuItem = new MenuItem();
            this.helpSeparatorMenuItem = new MenuItem();
            this.aboutMenuItem = new MenuItem();
            this.nextButton = new Button();
            this.backButton = new Button();
            this.vetExceptionBtn = new Button();
            this.gameAssignmentBtn = new Button();
            this.manualAssignBtn = new Button();
            this.teamExceptionDescLbl = new Label();
            this.teamBindDescLbl = new Label();
            this.manualAssignDescLbl = new Label();
            base.SuspendLayout();
            this.mainMenu.MenuItems.AddRange(new MenuItem[] { this.fileMenuItem, this.helpMenu });
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new MenuItem[] { this.saveMenuItem, this.saveAsMenuItem, this.fileSeparatorMenuItem, this.exitMenuItem });
            this.fileMenuItem.Text = "File";
            this.saveMenuItem.Index = 0;
            this.saveMenuItem.Text = "Save";
            this.saveMenuItem.Click += new EventHandler(this.saveMenuItem_Click);
            this.saveAsMenuItem.Index = 1;
            this.saveAsMenuItem.Text = "Save As...";
            this.saveAsMenuItem.Click += new EventHandler(this.saveAsMenuItem_Click);
            this.fileSeparatorMenuItem.Index = 2;
            this.fileSeparatorMenuItem.Text = "-";
            this.exitMenuItem.Index = 3;
            this.exitMenuItem.Text = "Exit";
            this.exitMenuItem.Click += new EventHandler(this.exitMenuItem_Click);
            this.helpMenu.Index = 1;
            this.helpMenu.MenuItems.AddRange(new MenuItem[] { this.helpMenuItem, this.helpSeparatorMenuItem, this.aboutMenuItem });
            this.helpMenu.Text = "Help";
            this.helpMenuItem.Index = 0;
            this.helpMenuItem.Text = "Help";
            this.helpMenuItem.Click += new EventHandler(this.helpMenuItem_Click);
            this.helpSeparatorMenuItem.Index = 1;
            this.helpSeparatorMenuItem.Text = "-";
            this.aboutMenuItem.Index = 2;
            this.aboutMenuItem.Text = "About";
            this.aboutMenuItem.Click += new EventHandler(this.aboutMenuItem_Click);
            this.nextButton.Anchor = AnchorStyles.Bottom;
            this.nextButton.Location = new System.Drawing.Point(0x108, 0x117);
            this.nextButton.Name = "NextButton";
            this.nextButton.Size = new Size(0x60, 0x18);
            this.nextButton.TabIndex = 9;
            this.nextButton.Text = "Next >>";
            this.nextButton.Click += new EventHandler(this.nextButton_Click);
            this.backButton.Anchor = AnchorStyles.Bottom;
            this.backButton.Location = new System.Drawing.Point(0x30, 0x117);
            this.backButton.Name = "BackButton";
            this.backButton.Size = new Size(0x60, 0x18);
            this.backButton.TabIndex = 8;
            this.backButton.Text = "<< Back";
            this.backButton.Click += new EventHandler(this.backButton_Click);
            this.vetExceptionBtn.Anchor = AnchorStyles.Top;
            this.vetExceptionBtn.Location = new System.Drawing.Point(0x18, 0x28);
            this.vetExceptionBtn.Name = "ExceptionsButton";
            this.vetExceptionBtn.Size = new Size(160, 0x18);
            this.vetExceptionBtn.TabIndex = 10;
            this.vetExceptionBtn.Text = "Date, Time, && Field Blocks";
            this.vetExceptionBtn.Click += new EventHandler(this.exceptionsButton_Click);
            this.gameAssignmentBtn.Anchor = AnchorStyles.Top;
            this.gameAssignmentBtn.Location = new System.Drawing.Point(0x18, 0x66);
            this.gameAssignmentBtn.Name = "TeamBindingButton";
            this.gameAssignmentBtn.Size = new Size(160, 0x18);
            this.gameAssignmentBtn.TabIndex = 11;
            this.gameAssignmentBtn.Text = "Team Binding";
            this.gameAssignmentBtn.Click += new EventHandler(this.teamBindingButton_Click);
            this.manualAssignBtn.Anchor = AnchorStyles.Top;
            this.manualAssignBtn.Location = new System.Drawing.Point(0x18, 0xa1);
            this.manualAssignBtn.Name = "PreAssignmentButton";
            this.manualAssignBtn.Size = new Size(160, 0x18);
            this.manualAssignBtn.TabIndex = 12;
            this.manualAssignBtn.Text = "Game Time Pre-Assignment";
            this.manualAssignBtn.Click += new EventHandler(this.preAssignmentButton_Click);
            this.teamExceptionDescLbl.Anchor = AnchorStyles.Top;
            this.teamExceptionDescLbl.Location = new System.Drawing.Point(0xc0, 0x18);
            this.teamExceptionDescLbl.Name = "label1";
            this.teamExceptionDescLbl.Size = new Size(0xd0, 0x38);
            this.teamExceptionDescLbl.TabIndex = 13;
            this.teamExceptionDescLbl.Text = "Use this option to restrict teams  into playing certain times of the day or help them avoid personal conflicts like religious holidays, etc...";
            this.teamBindDescLbl.Anchor = AnchorStyles.Top;
            this.teamBindDescLbl.Location = new System.Drawing.Point(0xc0, 0x5e);
            this.teamBindDescLbl.Name = "label2";
            this.teamBindDescLbl.Size = new Size(0xd0, 40);
            this.teamBindDescLbl.TabIndex = 14;
            this.teamBindDescLbl.Text = "Team Binding is designed to resolve situations where two or more teams have the same coach.";
            this.manualAssignDescLbl.Anchor = AnchorStyles.Top;
            this.manualAssignDescLbl.Location = new System.Drawing.Point(0xc0, 0x9d);
            this.manualAssignDescLbl.Name = "label3";
            this.manualAssignDescLbl.Size = new Size(0xd0, 0x21);
            this.manualAssignDescLbl.TabIndex = 15;
            this.manualAssignDescLbl.Text = "Use this option to force key games into specific time slots.";
            base.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(408, 0x13b);
            base.ControlBox = false;
            base.Controls.Add(this.manualAssignDescLbl);
            base.Controls.Add(this.teamBindDescLbl);
            base.Controls.Add(this.teamExceptionDescLbl);
            base.Controls.Add(this.manualAssignBtn);
            base.Controls.Add(this.gameAssignmentBtn);
            base.Controls.Add(this.vetExceptionBtn);
            base.Controls.Add(this.nextButton);
            base.Controls.Add(this.backButton);
            base.Menu = this.mainMenu;
            base.Name = "AdvancedOptions";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Advanced Options";
            base.ResumeLayout(false);
        }
        
        /// <summary>
        /// Call this before the user can press Next, Back or Exit, since each of those handlers
        /// uses formResult.
        /// </summary>
        public void setFormResult(FormResult pResult)
        {
            this.formResult = pResult;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // The accept is recorded before Close, so the result is already set when the form
            // closes.
            this.formResult.doAccept();
            base.Close();
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            Global.AppController.saveLeague(false);
        }

        private void teamBindingButton_Click(object sender, EventArgs e)
        {
            TeamBindingsForm form = new TeamBindingsForm();
            // A new FormResult is made each time the dialog opens, so an earlier accept can't
            // carry over; the league is marked dirty only when this dialog is accepted.
            FormResult formResult = new FormResult();
            form.setResult(formResult);
            form.ShowDialog();
            form.Dispose();
            if (formResult.isAccepted())
            {
                Global.ivLeague.setDirty(true);
            }
        }

        private void helpMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("http://scheduler-help.example/help/ls/");
            try
            {
                // Any failure to start the process ends in a message box instead of an exception.
                Process.Start(startInfo);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            leagueScheduler.forms.mdi.AboutBox1 box = new leagueScheduler.forms.mdi.AboutBox1();
            box.ShowDialog(this);
        }

        private void saveAsMenuItem_Click(object sender, EventArgs e)
        {
            Global.AppController.saveLeague(true);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            this.formResult.doCancel();
            base.Close();
        }

        private void exceptionsButton_Click(object sender, EventArgs e)
        {
            leagueScheduler.forms.wizard.ExceptionTimes times = new leagueScheduler.forms.wizard.ExceptionTimes();
            // No result is read from this dialog, so nothing here marks the league dirty.
            times.ShowDialog();
            times.Dispose();
        }

        private void preAssignmentButton_Click(object sender, EventArgs e)
        {
            ManualGameAssignment assignment = new ManualGameAssignment();
            // initForm runs before ShowDialog so that the dialog is set up before it is shown.
            assignment.initForm();
            assignment.ShowDialog();
            assignment.Dispose();
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // Exit differs from Back only in setting this flag before it cancels and closes.
            Global.AppController.setIsExiting(true);
            this.formResult.doCancel();
            base.Close();
        }
    }
}

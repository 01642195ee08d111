/*
 * Wizard screen "Division Names": creates, renames and removes the league's divisions. Add takes
 * a new division from League.createDivision, which names it from its ID ("Division 3"). Teams are
 * not added here; DivisionTeams does that, under the team limit. Removing a division first frees
 * the time slots of its games and takes it out of its timeshare. Next accepts once the league has
 * at least one division. Back and File > Exit cancel through the FormResult given by
 * setFormResult.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
    /// <summary>
    /// Keeps no division data of its own: every handler reads or changes Global.ivLeague and then
    /// redraws divView or the name box from it, so the screen follows the league after each action.
    /// </summary>
    public class DivisionNames : Form
    {
        /// <summary>
        /// Owns mainMenu1, which is created with it, and is disposed along with it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        private Label label1;
        /// <summary>
        /// Each row is a DivisionTeamCntListItem wrapping one Division, and MultiSelect is off, so
        /// at most one row is selected.
        /// </summary>
        private ListView divView;
        private ColumnHeader hdr_divID;
        private ColumnHeader hdr_div;
        private ColumnHeader hdr_teamCnt;
        private Button addDivButton;
        private Button removeDivButton;
        private GroupBox grpBoxDivision;
        private TextBox nameTextBox;
        private Button renameButton;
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
        public DivisionNames()
        {
            InitializeComponent();
        }

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
            // Next, Back and Exit call formResult without a null check, so this must run before
            // any of them is clicked.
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

        /// <summary>
        /// Designer layout. The first column has width 0 so division IDs stay out of view.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.divView = new ListView();
            this.hdr_divID = new ColumnHeader();
            this.hdr_div = new ColumnHeader();
            this.hdr_teamCnt = new ColumnHeader();
            this.addDivButton = new Button();
            this.removeDivButton = new Button();
            this.grpBoxDivision = new GroupBox();
            this.nameTextBox = new TextBox();
            this.renameButton = new Button();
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
            this.grpBoxDivision.SuspendLayout();
            this.SuspendLayout();

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(16, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(306, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "Name Your Divisions...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // divView
            this.divView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.divView.Columns.AddRange(new ColumnHeader[] { this.hdr_divID, this.hdr_div, this.hdr_teamCnt });
            this.divView.FullRowSelect = true;
            this.divView.GridLines = true;
            this.divView.HideSelection = false;
            this.divView.Location = new System.Drawing.Point(14, 40);
            this.divView.MultiSelect = false;
            this.divView.Name = "DivisionList";
            this.divView.Size = new System.Drawing.Size(315, 200);
            this.divView.TabIndex = 0;
            this.divView.UseCompatibleStateImageBehavior = false;
            this.divView.View = View.Details;
            this.divView.SelectedIndexChanged += new System.EventHandler(this.divView_SelectedIndexChanged);

            // hdr_divID
            this.hdr_divID.Text = "DivisionID";
            this.hdr_divID.Width = 0;
            // hdr_div
            this.hdr_div.Text = "Division";
            this.hdr_div.Width = 200;
            // hdr_teamCnt
            this.hdr_teamCnt.Text = "Team Count";
            this.hdr_teamCnt.Width = 110;

            // addDivButton
            this.addDivButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addDivButton.Location = new System.Drawing.Point(14, 248);
            this.addDivButton.Name = "AddDivisionButton";
            this.addDivButton.Size = new System.Drawing.Size(96, 24);
            this.addDivButton.TabIndex = 1;
            this.addDivButton.Text = "Add Division";
            this.addDivButton.Click += new System.EventHandler(this.addDivButton_Click);

            // removeDivButton
            this.removeDivButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.removeDivButton.Location = new System.Drawing.Point(116, 248);
            this.removeDivButton.Name = "RemoveDivisionButton";
            this.removeDivButton.Size = new System.Drawing.Size(96, 24);
            this.removeDivButton.TabIndex = 2;
            this.removeDivButton.Text = "Remove";
            this.removeDivButton.Click += new System.EventHandler(this.removeDivButton_Click);

            // grpBoxDivision
            this.grpBoxDivision.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBoxDivision.Controls.Add(this.nameTextBox);
            this.grpBoxDivision.Controls.Add(this.renameButton);
            this.grpBoxDivision.Location = new System.Drawing.Point(6, 280);
            this.grpBoxDivision.Name = "DivisionNameGroupBox";
            this.grpBoxDivision.Size = new System.Drawing.Size(331, 56);
            this.grpBoxDivision.TabIndex = 3;
            this.grpBoxDivision.TabStop = false;
            this.grpBoxDivision.Text = "Division Name";

            // nameTextBox
            this.nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.nameTextBox.Location = new System.Drawing.Point(8, 22);
            this.nameTextBox.Name = "NameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(222, 20);
            this.nameTextBox.TabIndex = 0;

            // renameButton
            this.renameButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.renameButton.Location = new System.Drawing.Point(238, 20);
            this.renameButton.Name = "RenameButton";
            this.renameButton.Size = new System.Drawing.Size(86, 24);
            this.renameButton.TabIndex = 1;
            this.renameButton.Text = "Rename";
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(225, 350);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(23, 350);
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

            // DivisionNames
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(345, 406);
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxDivision);
            this.Controls.Add(this.removeDivButton);
            this.Controls.Add(this.addDivButton);
            this.Controls.Add(this.divView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "DivisionNames";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Division Names";
            this.Load += new System.EventHandler(this.DivisionNames_Load);
            this.grpBoxDivision.ResumeLayout(false);
            this.grpBoxDivision.PerformLayout();
            this.ResumeLayout(false);
        }

        // Load
        private void DivisionNames_Load(object sender, EventArgs e)
        {
            // With nothing to keep, the first division is selected, or none if the league has no
            // divisions yet.
            populateDivisionList(null);
        }

        /// <summary>
        /// Rebuilds divView from the league's divisions in order and selects pSelect, or the first
        /// row when pSelect is null or gone.
        /// </summary>
        private void populateDivisionList(Division pSelect)
        {
            DivisionTeamCntListItem lvI;
            DivisionTeamCntListItem toSelect = null;
            // Clearing the rows also clears the selection, so a row is chosen again below.
            divView.Items.Clear();
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                lvI = new DivisionTeamCntListItem(d);
                // The first row is taken only until a row equal to pSelect shows up. With
                // divisions A, B and C and pSelect B, toSelect is A after the first pass and B
                // after the second; C matches neither test and leaves B in place.
                if (toSelect == null || (pSelect != null && d.Equals(pSelect)))
                {
                    toSelect = lvI;
                }
                divView.Items.Add(lvI);
            }
            if (toSelect != null)
            {
                toSelect.Selected = true;
            }
            // Called directly so an empty league, where no row gets selected, still disables
            // Remove and the name group and clears the text box.
            updateSelectedDivision();
        }

        private DivisionTeamCntListItem selectedItem()
        {
            // Returns null when the list is empty or the selection was cleared; callers treat that
            // as no division.
            if (divView.SelectedItems.Count == 0)
            {
                return null;
            }
            return (DivisionTeamCntListItem)divView.SelectedItems[0];
        }

        /// <summary>
        /// Shows the selected division's name for renaming; Remove and Rename need a selection.
        /// </summary>
        private void updateSelectedDivision()
        {
            DivisionTeamCntListItem item = selectedItem();
            removeDivButton.Enabled = (item != null);
            grpBoxDivision.Enabled = (item != null);
            // An empty name box stands for no selection and is never sent to a rename.
            nameTextBox.Text = (item != null) ? item.getDivision().Name : "";
        }

        private void divView_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateSelectedDivision();
        }

        private void addDivButton_Click(object sender, EventArgs e)
        {
            // The new division is passed in so its row is selected; the name is then focused and
            // selected so typing replaces the default name.
            Division d = Global.ivLeague.createDivision();
            populateDivisionList(d);
            nameTextBox.Focus();
            nameTextBox.SelectAll();
        }

        /// <summary>
        /// A division with teams needs a Yes first. Its games leave their time slots before it
        /// goes, and its timeshare lets go of it, so nothing scheduled still points at it.
        /// </summary>
        private void removeDivButton_Click(object sender, EventArgs e)
        {
            DivisionTeamCntListItem item = selectedItem();
            if (item == null)
            {
                return;
            }
            Division d = item.getDivision();
            // A division with no teams is removed without asking.
            if (d.getTeamCollection().Count > 0)
            {
                string msg = "Are you sure you want to remove " + d.Name + " and its " + d.getTeamCollection().Count + " teams?";
                if (MessageBox.Show(this, msg, "Confirm Removal", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }
            d.removeAllGames();
            // A division that is in no timeshare has nothing to detach.
            if (d.getTimeshare() != null)
            {
                // Both sides of the link are cleared: the timeshare drops the division, and the
                // division drops its timeshare.
                d.getTimeshare().getDivisions().Remove(d);
                d.setTimeshare(null);
            }
            Global.ivLeague.removeDivision(d);
            // The removed division is gone, so selection falls to the first remaining row, if any.
            populateDivisionList(null);
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            DivisionTeamCntListItem item = selectedItem();
            // Trimming makes a name made only of spaces count as empty.
            string name = nameTextBox.Text.Trim();
            if (item == null)
            {
                return;
            }
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Please enter a name for the division.", "Rename Division");
                return;
            }
            // The division object is changed in place; the league is then marked dirty so the new
            // name counts as an unsaved change.
            item.getDivision().Name = name;
            Global.ivLeague.setDirty(true);
            // Only this row's text is refreshed instead of the whole list, so the selection and
            // scroll position stay as they are.
            item.update();
            divView.Refresh();
        }

        /// <summary>
        /// The following screens work division by division, so the form closes only when the
        /// league has at least one.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (Global.ivLeague.getDivisions().Count == 0)
            {
                MessageBox.Show("You must add at least one division.", "Incomplete settings");
                return;
            }
            // The result is recorded before Close, so it is already set when the form finishes
            // closing.
            formResult.doAccept();
            Close();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Back skips the division check, so it leaves even when the league has none.
            formResult.doCancel();
            Close();
        }

        private void menuItemSaveClicked(object sender, EventArgs e)
        {
            // Passes false; Save As below passes true.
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
            // Set first, so the flag is already true when doCancel runs.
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
                // The exception detail is dropped; the user sees only this message.
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally with this form as owner, so the call returns only after the box is
            // closed.
            AboutBox1 ab1 = new AboutBox1();
            ab1.ShowDialog(this);
        }
    }
}

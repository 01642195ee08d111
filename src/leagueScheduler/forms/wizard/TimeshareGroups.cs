/*
 * Wizard screen "Timeshares": groups the divisions that share a game length. The tree shows each
 * timeshare (TimeshareNode) with its divisions, and a "No Timeshare" node gathers the divisions in
 * none. Selecting a timeshare, or one of its divisions, loads it into the settings box: its name,
 * its game length and a checked list of all divisions. A division belongs to one timeshare at a
 * time, so ticking it moves it from its old one. Moving a division, or removing a timeshare, first
 * frees the time slots of the games it affects; removing a timeshare also removes its location
 * openings (League.removeTimeshare). The game length can't change while openings use the
 * timeshare, since their slots were cut to the old length. Next accepts once there is a timeshare
 * and every division is in one. Back and File > Exit cancel through the FormResult given by
 * setFormResult.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.classes.utility.treeNodes;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
    public class TimeshareGroups : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        /// <summary>
        /// Timeshare shown in the settings box; null while the "No Timeshare" node is selected.
        /// </summary>
        private Timeshare timeshare;
        /// <summary>
        /// True while the code itself fills the settings box, so the change handlers skip writing.
        /// </summary>
        private bool internalUpdate;
        /// <summary>
        /// True while populateTree rebuilds the tree, whose node changes raise AfterSelect.
        /// </summary>
        private bool buildingTree;
        private Label label1;
        private TreeView timeshareTree;
        private Button newTimeshareButton;
        private Button removeTimeshareButton;
        private GroupBox grpBoxTimeshare;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Button renameButton;
        private Label lengthLabel;
        private NumericUpDown hoursUpDn;
        private Label hoursLabel;
        private NumericUpDown minutesUpDn;
        private Label minutesLabel;
        private Label divisionsLabel;
        private CheckedListBox divisionList;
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
        public TimeshareGroups()
        {
            InitializeComponent();
        }

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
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
        /// Designer layout. The game length is edited as hours and minutes, minutes in steps of 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.timeshareTree = new TreeView();
            this.newTimeshareButton = new Button();
            this.removeTimeshareButton = new Button();
            this.grpBoxTimeshare = new GroupBox();
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.renameButton = new Button();
            this.lengthLabel = new Label();
            this.hoursUpDn = new NumericUpDown();
            this.hoursLabel = new Label();
            this.minutesUpDn = new NumericUpDown();
            this.minutesLabel = new Label();
            this.divisionsLabel = new Label();
            this.divisionList = new CheckedListBox();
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
            this.grpBoxTimeshare.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.hoursUpDn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.minutesUpDn).BeginInit();
            this.SuspendLayout();

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(8, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(329, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "Group Divisions By Game Length...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // timeshareTree
            this.timeshareTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.timeshareTree.HideSelection = false;
            this.timeshareTree.Location = new System.Drawing.Point(14, 40);
            this.timeshareTree.Name = "TimeshareTree";
            this.timeshareTree.Size = new System.Drawing.Size(315, 150);
            this.timeshareTree.TabIndex = 0;
            this.timeshareTree.AfterSelect += new TreeViewEventHandler(this.timeshareTree_AfterSelect);

            // newTimeshareButton
            this.newTimeshareButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.newTimeshareButton.Location = new System.Drawing.Point(14, 196);
            this.newTimeshareButton.Name = "NewTimeshareButton";
            this.newTimeshareButton.Size = new System.Drawing.Size(96, 24);
            this.newTimeshareButton.TabIndex = 1;
            this.newTimeshareButton.Text = "New Timeshare";
            this.newTimeshareButton.Click += new System.EventHandler(this.newTimeshareButton_Click);

            // removeTimeshareButton
            this.removeTimeshareButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.removeTimeshareButton.Location = new System.Drawing.Point(116, 196);
            this.removeTimeshareButton.Name = "RemoveTimeshareButton";
            this.removeTimeshareButton.Size = new System.Drawing.Size(96, 24);
            this.removeTimeshareButton.TabIndex = 2;
            this.removeTimeshareButton.Text = "Remove";
            this.removeTimeshareButton.Click += new System.EventHandler(this.removeTimeshareButton_Click);

            // grpBoxTimeshare
            this.grpBoxTimeshare.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBoxTimeshare.Controls.Add(this.nameLabel);
            this.grpBoxTimeshare.Controls.Add(this.nameTextBox);
            this.grpBoxTimeshare.Controls.Add(this.renameButton);
            this.grpBoxTimeshare.Controls.Add(this.lengthLabel);
            this.grpBoxTimeshare.Controls.Add(this.hoursUpDn);
            this.grpBoxTimeshare.Controls.Add(this.hoursLabel);
            this.grpBoxTimeshare.Controls.Add(this.minutesUpDn);
            this.grpBoxTimeshare.Controls.Add(this.minutesLabel);
            this.grpBoxTimeshare.Controls.Add(this.divisionsLabel);
            this.grpBoxTimeshare.Controls.Add(this.divisionList);
            this.grpBoxTimeshare.Location = new System.Drawing.Point(6, 228);
            this.grpBoxTimeshare.Name = "TimeshareGroupBox";
            this.grpBoxTimeshare.Size = new System.Drawing.Size(331, 244);
            this.grpBoxTimeshare.TabIndex = 3;
            this.grpBoxTimeshare.TabStop = false;
            this.grpBoxTimeshare.Text = "Timeshare";

            // nameLabel
            this.nameLabel.Location = new System.Drawing.Point(8, 24);
            this.nameLabel.Name = "NameLabel";
            this.nameLabel.Size = new System.Drawing.Size(70, 16);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";

            // nameTextBox
            this.nameTextBox.Location = new System.Drawing.Point(80, 21);
            this.nameTextBox.Name = "NameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(150, 20);
            this.nameTextBox.TabIndex = 1;

            // renameButton
            this.renameButton.Location = new System.Drawing.Point(238, 19);
            this.renameButton.Name = "RenameButton";
            this.renameButton.Size = new System.Drawing.Size(86, 24);
            this.renameButton.TabIndex = 2;
            this.renameButton.Text = "Rename";
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);

            // lengthLabel
            this.lengthLabel.Location = new System.Drawing.Point(8, 54);
            this.lengthLabel.Name = "LengthLabel";
            this.lengthLabel.Size = new System.Drawing.Size(70, 16);
            this.lengthLabel.TabIndex = 3;
            this.lengthLabel.Text = "Game Length:";

            // hoursUpDn
            this.hoursUpDn.Location = new System.Drawing.Point(80, 51);
            this.hoursUpDn.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.hoursUpDn.Name = "HoursUpDown";
            this.hoursUpDn.Size = new System.Drawing.Size(40, 20);
            this.hoursUpDn.TabIndex = 4;
            this.hoursUpDn.ValueChanged += new System.EventHandler(this.lengthUpDn_ValueChanged);

            // hoursLabel
            this.hoursLabel.Location = new System.Drawing.Point(122, 54);
            this.hoursLabel.Name = "HoursLabel";
            this.hoursLabel.Size = new System.Drawing.Size(40, 16);
            this.hoursLabel.TabIndex = 5;
            this.hoursLabel.Text = "hours";

            // minutesUpDn
            this.minutesUpDn.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.minutesUpDn.Location = new System.Drawing.Point(164, 51);
            this.minutesUpDn.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.minutesUpDn.Name = "MinutesUpDown";
            this.minutesUpDn.Size = new System.Drawing.Size(40, 20);
            this.minutesUpDn.TabIndex = 6;
            this.minutesUpDn.ValueChanged += new System.EventHandler(this.lengthUpDn_ValueChanged);

            // minutesLabel
            this.minutesLabel.Location = new System.Drawing.Point(206, 54);
            this.minutesLabel.Name = "MinutesLabel";
            this.minutesLabel.Size = new System.Drawing.Size(50, 16);
            this.minutesLabel.TabIndex = 7;
            this.minutesLabel.Text = "minutes";

            // divisionsLabel
            this.divisionsLabel.Location = new System.Drawing.Point(8, 82);
            this.divisionsLabel.Name = "DivisionsLabel";
            this.divisionsLabel.Size = new System.Drawing.Size(316, 16);
            this.divisionsLabel.TabIndex = 8;
            this.divisionsLabel.Text = "Divisions playing in this timeshare:";

            // divisionList
            this.divisionList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.divisionList.CheckOnClick = true;
            this.divisionList.IntegralHeight = false;
            this.divisionList.Location = new System.Drawing.Point(8, 100);
            this.divisionList.Name = "DivisionList";
            this.divisionList.Size = new System.Drawing.Size(316, 136);
            this.divisionList.TabIndex = 9;
            this.divisionList.ItemCheck += new ItemCheckEventHandler(this.divisionList_ItemCheck);

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(225, 484);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(23, 484);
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

            // TimeshareGroups
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(345, 540);
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxTimeshare);
            this.Controls.Add(this.removeTimeshareButton);
            this.Controls.Add(this.newTimeshareButton);
            this.Controls.Add(this.timeshareTree);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "TimeshareGroups";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Timeshares";
            this.Load += new System.EventHandler(this.TimeshareGroups_Load);
            this.grpBoxTimeshare.ResumeLayout(false);
            this.grpBoxTimeshare.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.hoursUpDn).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.minutesUpDn).EndInit();
            this.ResumeLayout(false);
        }

        // Load
        private void TimeshareGroups_Load(object sender, EventArgs e)
        {
            // Load selects the league's first timeshare, if there is one, before building the
            // tree; with none, populateTree ends in showTimeshare(null), which leaves the settings
            // box disabled.
            if (Global.ivLeague.getTimeshares().Count > 0)
            {
                timeshare = (Timeshare)Global.ivLeague.getTimeshares()[0];
            }
            populateTree();
        }

        /// <summary>
        /// Rebuilds the tree: each timeshare with its divisions, then the divisions in none. The
        /// node of the current timeshare is selected again, which reloads the settings box.
        /// </summary>
        private void populateTree()
        {
            // Kept aside so the selection at the end of the rebuild goes back to the timeshare
            // that was shown before it.
            Timeshare current = timeshare;
            TimeshareNode node;
            TimeshareNode toSelect = null;
            // Set before the nodes are cleared, since clearing and adding nodes can raise
            // AfterSelect; without the flag, showTimeshare would run against a half-built tree and
            // could change the timeshare field mid-rebuild.
            buildingTree = true;
            timeshareTree.BeginUpdate();
            timeshareTree.Nodes.Clear();
            foreach (Timeshare ts in Global.ivLeague.getTimeshares())
            {
                node = new TimeshareNode(ts);
                foreach (Division d in ts.getDivisions())
                {
                    // Each division node carries both the division and the timeshare it sits
                    // under.
                    node.Nodes.Add(new TimeshareNode(d, ts));
                }
                timeshareTree.Nodes.Add(node);
                // Equals finds the current timeshare's new node; if that timeshare was removed,
                // nothing matches and toSelect stays null.
                if (current != null && ts.Equals(current))
                {
                    toSelect = node;
                }
            }
            // The cast picks the Timeshare constructor for the null argument; this node gathers
            // the divisions with no timeshare.
            node = new TimeshareNode((Timeshare)null);
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                if (d.getTimeshare() == null)
                {
                    node.Nodes.Add(new TimeshareNode(d, null));
                }
            }
            // Added only when it has children, so the node disappears once every division has a
            // timeshare.
            if (node.Nodes.Count > 0)
            {
                timeshareTree.Nodes.Add(node);
            }
            timeshareTree.ExpandAll();
            timeshareTree.EndUpdate();
            // Cleared before SelectedNode is set, so that selecting the node goes through the
            // normal AfterSelect path.
            buildingTree = false;

            timeshareTree.SelectedNode = toSelect;
            // The explicit call also covers toSelect being null. Setting SelectedNode to null
            // selects no node, so the handler never loads the box, and this call empties it and
            // sets the timeshare field to null.
            showTimeshare(toSelect == null ? null : current);
        }

        private void timeshareTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The cast holds because populateTree adds only TimeshareNode objects.
            TimeshareNode node = (TimeshareNode)e.Node;
            if (!buildingTree && node != null)
            {
                // Nodes built with a null timeshare, the "No Timeshare" node and the divisions
                // under it, load null and so disable the settings box.
                showTimeshare(node.hasTimeshare() ? node.getTimeshare() : null);
            }
        }

        /// <summary>
        /// Loads pTimeshare into the settings box, or empties and disables it for null.
        /// </summary>
        private void showTimeshare(Timeshare pTimeshare)
        {
            // Set first because assigning the up/downs' Value raises ValueChanged and
            // SetItemChecked raises ItemCheck. Without the flag, filling the box would write the
            // length back and ask about unscheduling games.
            internalUpdate = true;
            timeshare = pTimeshare;
            // The list is emptied on both branches, so it stays empty while no timeshare is shown.
            divisionList.Items.Clear();
            if (timeshare == null)
            {
                grpBoxTimeshare.Text = "Timeshare";
                nameTextBox.Text = "";
                // The hours and minutes keep their last values here; disabling the group box is
                // what stops them being edited.
                grpBoxTimeshare.Enabled = false;
                removeTimeshareButton.Enabled = false;
            }
            else
            {
                grpBoxTimeshare.Text = "Settings for " + timeshare.Name;
                nameTextBox.Text = timeshare.Name;
                // TimeSpan.Hours and Minutes split the length; a length of 90 minutes shows as 1
                // hour and 30 minutes.
                hoursUpDn.Value = timeshare.getLength().Hours;
                minutesUpDn.Value = timeshare.getLength().Minutes;
                foreach (Division d in Global.ivLeague.getDivisions())
                {
                    int index = divisionList.Items.Add(new DivisionListItem(d));
                    // Every league division is listed, but only those whose timeshare equals this
                    // one are ticked; divisions in other timeshares appear unticked.
                    divisionList.SetItemChecked(index, d.getTimeshare() != null && d.getTimeshare().Equals(timeshare));
                }
                grpBoxTimeshare.Enabled = true;
                removeTimeshareButton.Enabled = true;
            }
            internalUpdate = false;
        }

        /// <summary>
        /// A new timeshare takes the next free ID, a name built from it and a one-hour game length.
        /// </summary>
        private void newTimeshareButton_Click(object sender, EventArgs e)
        {
            Timeshare ts = new Timeshare();
            // The ID comes from the league's generator and the name is built from it, so ID 3
            // gives "Timeshare 3".
            ts.setID(Global.ivLeague.getIDGenerator().nextTimeshareID());
            ts.Name = "Timeshare " + ts.getID();
            ts.setLength(new TimeSpan(1, 0, 0));
            Global.ivLeague.getTimeshares().Add(ts);
            Global.ivLeague.setDirty(true);
            // Made current before the rebuild so the new timeshare's node ends up selected and
            // loaded.
            timeshare = ts;
            populateTree();
        }

        private void removeTimeshareButton_Click(object sender, EventArgs e)
        {
            if (timeshare == null)
            {
                return;
            }
            string msg = "Are you sure you want to remove " + timeshare.Name + "?";
            msg += "\nIts location openings are removed with it, and the scheduled games";
            msg += "\nof its divisions become unscheduled.";
            if (MessageBox.Show(this, msg, "Confirm Removal", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            // Games are freed before League.removeTimeshare runs, while this timeshare's division
            // list still names them.
            foreach (Division d in timeshare.getDivisions())
            {
                removeTimeSlotScheduling(d);
            }
            Global.ivLeague.removeTimeshare(timeshare);
            Global.ivLeague.setDirty(true);
            timeshare = null;
            // After a removal the box falls back to the first remaining timeshare, or is emptied
            // if none remain.
            if (Global.ivLeague.getTimeshares().Count > 0)
            {
                timeshare = (Timeshare)Global.ivLeague.getTimeshares()[0];
            }
            populateTree();
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            // Trimmed so a name of only spaces counts as empty: "  Early  " becomes "Early" and "
            // " is refused.
            string name = nameTextBox.Text.Trim();
            if (timeshare == null)
            {
                return;
            }
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Please enter a name for the timeshare.", "Rename Timeshare");
                return;
            }
            timeshare.Name = name;
            Global.ivLeague.setDirty(true);
            // Rebuilt so that both the tree node and the group box title show the new name.
            populateTree();
        }

        /// <summary>
        /// A zero length is refused, and so is any change while openings use the timeshare: their
        /// slots were cut to the old length when they were created.
        /// </summary>
        private void lengthUpDn_ValueChanged(object sender, EventArgs e)
        {
            if (internalUpdate || timeshare == null)
            {
                return;
            }
            // Each up/down raises its own change, so changing hours and then minutes stores the
            // length twice: 1 and 45 gives 1:45:00.
            TimeSpan length = new TimeSpan((int)hoursUpDn.Value, (int)minutesUpDn.Value, 0);
            // An unchanged length does nothing, so no rebuild happens.
            if (length.Equals(timeshare.getLength()))
            {
                return;
            }
            // Checked before the zero test, so while openings exist every change, zero included,
            // gets the openings message.
            if (hasOpenings(timeshare))
            {
                MessageBox.Show(this, "The game length of " + timeshare.Name + " can't change while locations have openings for it." +
                    "\nRemove those openings under Location Availability first.", "Timeshare In Use");
                // Reloading puts the stored length back into the up/downs under internalUpdate,
                // which undoes the edit without raising this handler's checks again.
                showTimeshare(timeshare);
                return;
            }
            // Zero ticks means both hours and minutes are 0.
            if (length.Ticks == 0)
            {
                MessageBox.Show(this, "A game must last at least a few minutes.", "Game Length");
                showTimeshare(timeshare);
                return;
            }
            timeshare.setLength(length);
            Global.ivLeague.setDirty(true);
            // Relabels the timeshare's node, which shows the length.
            populateTree();
        }

        private bool hasOpenings(Timeshare pTimeshare)
        {
            // Returns at the first field with an opening for the timeshare; with no fields the
            // answer is false.
            foreach (Field f in Global.ivLeague.getFieldCollection())
            {
                if (f.getFieldOpenings().getByTimeshare(pTimeshare).Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ticking moves the division here from any other timeshare; clearing leaves it in none.
        /// Either way its scheduled games sit in slots of the old timeshare, so they are
        /// unscheduled after a Yes, and a No puts the tick back. ItemCheck fires before the tick
        /// changes, so e.NewValue gives the new state.
        /// </summary>
        private void divisionList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (internalUpdate || timeshare == null)
            {
                return;
            }
            // e.Index is the row being toggled; its item wraps the division that showTimeshare
            // listed.
            Division d = ((DivisionListItem)divisionList.Items[e.Index]).getDivision();
            if (isDivisionScheduled(d))
            {
                string msg = "This action will cause all of " + d.Name + "'s scheduled games to be unscheduled.";
                msg += "\n\nAre you sure you want to proceed?";
                if (MessageBox.Show(this, msg, "Informative Alert", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    // Setting NewValue back to CurrentValue cancels the tick, and nothing in the
                    // league has changed at this point.
                    e.NewValue = e.CurrentValue;
                    return;
                }
                removeTimeSlotScheduling(d);
            }
            // Runs for both ticking and unticking. The division leaves its old timeshare's list
            // and its link is cleared, even when the old timeshare is the one shown, so an untick
            // leaves it in none.
            if (d.getTimeshare() != null)
            {
                d.getTimeshare().getDivisions().Remove(d);
                d.setTimeshare(null);
            }
            if (e.NewValue == CheckState.Checked)
            {
                // The division has no timeshare at this point, so it is attached only to this one.
                timeshare.addDivision(d);
            }
            Global.ivLeague.setDirty(true);
            // The tree is rebuilt after the tick has landed, since it reselects the timeshare and
            // so refills this list.
            BeginInvoke(new MethodInvoker(populateTree));
        }

        private bool isDivisionScheduled(Division pDivision)
        {
            // Stops at the first scheduled game; a division with no games counts as unscheduled.
            foreach (Game game in pDivision.getGames())
            {
                if (game.isScheduled())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// As on the teams screen: each scheduled game of the division leaves its time slot, goes
        /// back to UNPLAYED and becomes moveable again.
        /// </summary>
        private void removeTimeSlotScheduling(Division pDivision)
        {
            foreach (Game game in pDivision.getGames())
            {
                if (game.isScheduled())
                {
                    // Only games already scheduled are touched; each one's slot is released before
                    // its state is reset and it is made moveable.
                    game.releaseTimeSlot();
                    game.setGameState(GAME_STATE.UNPLAYED);
                    game.Moveable = true;
                }
            }
        }

        /// <summary>
        /// Games are placed only in the time slots of their division's timeshare, so the form
        /// closes only when there is a timeshare and every division belongs to one.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Every division without a timeshare is collected first so that one message can name
            // them all.
            ArrayList noTimeshare = new ArrayList();
            string msg;

            // The empty-league case is checked first, before any division is looked at.
            if (Global.ivLeague.getTimeshares().Count == 0)
            {
                MessageBox.Show("You must create at least one timeshare.", "Incomplete settings");
                return;
            }
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                if (d.getTimeshare() == null)
                {
                    noTimeshare.Add(d);
                }
            }
            if (noTimeshare.Count > 0)
            {
                msg = "You must add the following divisions to a timeshare:";
                msg += "\n\n";
                foreach (Division d in noTimeshare)
                {
                    // Each name takes its own line, so two divisions named U10 and U12 append "
                    // -U10\n -U12\n".
                    msg = msg + " -" + d.Name + "\n";
                }
                MessageBox.Show(msg, "Incomplete settings");
                return;
            }
            // The result is signalled before Close. formResult must have been set through
            // setFormResult by then, as it must for Back and Exit too.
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
            // Save and Save As differ only in the flag passed to the same controller call: false
            // here, true below.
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
            // The exiting flag is set before doCancel, so whatever handles the cancel already sees
            // it.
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
            // The about box is modal and owned by this form.
            AboutBox1 ab1 = new AboutBox1();
            ab1.ShowDialog(this);
        }
    }
}

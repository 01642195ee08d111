/*
 * Wizard screen "Location Availability": the openings of each field, the windows in which games
 * can be placed. The tree holds one TimeSummeryNode per field and, under it, one per timeshare that
 * may use the field; the list shows the openings of the selected node, in date order. Add opens
 * FieldOpeningDetail owned by this form, which asks selectedField for the field to start on;
 * Modify hands it the selected opening first. Delete and Modify free the time slots of games
 * placed in the opening before it changes. Calendar shows every opening in FieldCalendar. Next
 * accepts once each timeshare that has divisions has an opening. Back and File > Exit cancel
 * through the FormResult given by setFormResult.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.treeNodes;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
    /// <summary>
    /// Keeps no league data of its own: the tree and the list are built from Global.ivLeague each
    /// time, so edits made in the dialogs appear only after the list is refilled.
    /// </summary>
    public class TimeAssignment : Form
    {
        /// <summary>
        /// Owns mainMenu1, which is created with this container, so Dispose releases the menu with
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        private Label label1;
        private TreeView locationTree;
        private GroupBox grpBoxOpenings;
        private ListView openingList;
        private ColumnHeader hdr_openingID;
        private ColumnHeader hdr_timeshare;
        private ColumnHeader hdr_date;
        private ColumnHeader hdr_begin;
        private ColumnHeader hdr_end;
        private ColumnHeader hdr_slots;
        private Button addButton;
        private Button modifyButton;
        private Button deleteButton;
        private Button calendarButton;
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
        public TimeAssignment()
        {
            // Only builds controls and wires events; the tree is filled later, in the Load
            // handler.
            InitializeComponent();
        }

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
            // Must run before Next, Back or File > Exit is used, since those handlers call the
            // result without a null check.
            formResult = pResult;
        }

        /// <summary>
        /// The field of the selected tree node, or null when nothing is selected.
        /// FieldOpeningDetail starts a new opening on it.
        /// </summary>
        public Field selectedField()
        {
            // The cast holds because populateTree adds nothing but TimeSummeryNode objects, and a
            // null SelectedNode casts to null.
            TimeSummeryNode node = (TimeSummeryNode)locationTree.SelectedNode;
            if (node == null)
            {
                return null;
            }
            return node.getField();
        }

        /// <summary>
        /// Disposing the container also disposes the main menu created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The first column of the opening list has width 0 so opening IDs stay
        /// out of view.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.locationTree = new TreeView();
            this.grpBoxOpenings = new GroupBox();
            this.openingList = new ListView();
            this.hdr_openingID = new ColumnHeader();
            this.hdr_timeshare = new ColumnHeader();
            this.hdr_date = new ColumnHeader();
            this.hdr_begin = new ColumnHeader();
            this.hdr_end = new ColumnHeader();
            this.hdr_slots = new ColumnHeader();
            this.addButton = new Button();
            this.modifyButton = new Button();
            this.deleteButton = new Button();
            this.calendarButton = new Button();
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
            this.grpBoxOpenings.SuspendLayout();
            this.SuspendLayout();

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(16, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(528, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "When Are Your Locations Available?";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // locationTree
            this.locationTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.locationTree.HideSelection = false;
            this.locationTree.Location = new System.Drawing.Point(14, 48);
            this.locationTree.Name = "LocationTree";
            this.locationTree.Size = new System.Drawing.Size(196, 372);
            this.locationTree.TabIndex = 0;
            this.locationTree.AfterSelect += new TreeViewEventHandler(this.locationTree_AfterSelect);

            // grpBoxOpenings
            this.grpBoxOpenings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBoxOpenings.Controls.Add(this.openingList);
            this.grpBoxOpenings.Controls.Add(this.addButton);
            this.grpBoxOpenings.Controls.Add(this.modifyButton);
            this.grpBoxOpenings.Controls.Add(this.deleteButton);
            this.grpBoxOpenings.Controls.Add(this.calendarButton);
            this.grpBoxOpenings.Location = new System.Drawing.Point(218, 40);
            this.grpBoxOpenings.Name = "OpeningsGroupBox";
            this.grpBoxOpenings.Size = new System.Drawing.Size(334, 380);
            this.grpBoxOpenings.TabIndex = 1;
            this.grpBoxOpenings.TabStop = false;
            this.grpBoxOpenings.Text = "Openings";

            // openingList
            this.openingList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.openingList.Columns.AddRange(new ColumnHeader[] { this.hdr_openingID, this.hdr_timeshare, this.hdr_date, this.hdr_begin, this.hdr_end, this.hdr_slots });
            this.openingList.FullRowSelect = true;
            this.openingList.GridLines = true;
            this.openingList.HideSelection = false;
            this.openingList.Location = new System.Drawing.Point(8, 20);
            this.openingList.Name = "OpeningList";
            this.openingList.Size = new System.Drawing.Size(318, 318);
            this.openingList.TabIndex = 0;
            this.openingList.UseCompatibleStateImageBehavior = false;
            this.openingList.View = View.Details;
            this.openingList.SelectedIndexChanged += new System.EventHandler(this.openingList_SelectedIndexChanged);
            this.openingList.DoubleClick += new System.EventHandler(this.modifyButton_Click);

            // hdr_openingID
            this.hdr_openingID.Text = "OpeningID";
            this.hdr_openingID.Width = 0;
            // hdr_timeshare
            this.hdr_timeshare.Text = "Timeshare";
            this.hdr_timeshare.Width = 70;
            // hdr_date
            this.hdr_date.Text = "Date";
            this.hdr_date.Width = 100;
            // hdr_begin
            this.hdr_begin.Text = "Begin";
            this.hdr_begin.Width = 56;
            // hdr_end
            this.hdr_end.Text = "End";
            this.hdr_end.Width = 56;
            // hdr_slots
            this.hdr_slots.Text = "Slots";
            this.hdr_slots.Width = 34;

            // addButton
            this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.Location = new System.Drawing.Point(8, 346);
            this.addButton.Name = "AddButton";
            this.addButton.Size = new System.Drawing.Size(72, 24);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);

            // modifyButton
            this.modifyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.modifyButton.Location = new System.Drawing.Point(86, 346);
            this.modifyButton.Name = "ModifyButton";
            this.modifyButton.Size = new System.Drawing.Size(72, 24);
            this.modifyButton.TabIndex = 2;
            this.modifyButton.Text = "Modify";
            this.modifyButton.Click += new System.EventHandler(this.modifyButton_Click);

            // deleteButton
            this.deleteButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.deleteButton.Location = new System.Drawing.Point(164, 346);
            this.deleteButton.Name = "DeleteButton";
            this.deleteButton.Size = new System.Drawing.Size(72, 24);
            this.deleteButton.TabIndex = 3;
            this.deleteButton.Text = "Delete";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);

            // calendarButton
            this.calendarButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.calendarButton.Location = new System.Drawing.Point(246, 346);
            this.calendarButton.Name = "CalendarButton";
            this.calendarButton.Size = new System.Drawing.Size(80, 24);
            this.calendarButton.TabIndex = 4;
            this.calendarButton.Text = "Calendar";
            this.calendarButton.Click += new System.EventHandler(this.calendarButton_Click);

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(448, 432);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(23, 432);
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

            // TimeAssignment
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(560, 488);
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxOpenings);
            this.Controls.Add(this.locationTree);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "TimeAssignment";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Location Availability";
            this.Load += new System.EventHandler(this.TimeAssignment_Load);
            this.grpBoxOpenings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // Load
        private void TimeAssignment_Load(object sender, EventArgs e)
        {
            // Runs once, when the form first loads; later changes refresh the nodes and the list
            // but do not rebuild the tree.
            populateTree();
        }

        /// <summary>
        /// Rebuilds the tree: a node per field and, under it, a node per timeshare whose divisions
        /// may use that field. The node that was selected, matched by field and timeshare, is
        /// selected again (the first field otherwise), which refills the opening list.
        /// </summary>
        private void populateTree()
        {
            // Taken before Nodes.Clear, because clearing drops the selection; the old node still
            // holds its field and timeshare for matching against the new nodes.
            TimeSummeryNode old = (TimeSummeryNode)locationTree.SelectedNode;
            TimeSummeryNode toSelect = null;
            TimeSummeryNode fieldNode;
            TimeSummeryNode tsNode;

            // Suspends repainting while every node is removed and re-added, so the tree does not
            // redraw once per node.
            locationTree.BeginUpdate();
            locationTree.Nodes.Clear();
            foreach (Field f in Global.ivLeague.getFieldCollection())
            {
                fieldNode = new TimeSummeryNode(f, null);
                locationTree.Nodes.Add(fieldNode);
                // The first field node is taken as a fallback, and a later field node replaces it
                // only if the old selection was that field itself; e.g. fields A and B with B
                // selected: A is picked first, then B replaces it.
                if (toSelect == null || (old != null && old.getTimeshare() == null && f.Equals(old.getField())))
                {
                    toSelect = fieldNode;
                }
                foreach (Timeshare ts in Global.ivLeague.getTimeshares())
                {
                    // A field that no timeshare may use still gets its node, only without
                    // children.
                    if (ts.getAllowedFields().Contains(f))
                    {
                        tsNode = new TimeSummeryNode(f, ts);
                        fieldNode.Nodes.Add(tsNode);
                        // Matched with Equals because the nodes are new objects after the rebuild;
                        // e.g. with timeshare T1 of field B selected, A is picked first and B's T1
                        // node replaces it.
                        if (old != null && old.getTimeshare() != null && f.Equals(old.getField()) && ts.Equals(old.getTimeshare()))
                        {
                            toSelect = tsNode;
                        }
                    }
                }
            }
            locationTree.ExpandAll();
            locationTree.EndUpdate();

            locationTree.SelectedNode = toSelect;
            // Called directly so the list is refilled even if no AfterSelect follows; with no
            // fields, toSelect stays null and the group box is disabled.
            populateOpeningList();
        }

        private void locationTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            populateOpeningList();
        }

        /// <summary>
        /// Lists the selected node's openings; each row keeps its opening in Tag.
        /// </summary>
        private void populateOpeningList()
        {
            TimeSummeryNode node = (TimeSummeryNode)locationTree.SelectedNode;
            ListViewItem item;

            // Cleared before the null check, so rows from a previous node never stay on screen.
            openingList.Items.Clear();
            if (node == null)
            {
                grpBoxOpenings.Text = "Openings";
                grpBoxOpenings.Enabled = false;
                return;
            }
            grpBoxOpenings.Enabled = true;
            grpBoxOpenings.Text = "Openings for " + node.getRootName();
            if (node.getTimeshare() != null)
            {
                // Tree nodes carry their timeshare's name in brackets, so "Openings for X" becomes
                // "Openings for X (T1)" for a timeshare node and stays "Openings for X" for a
                // field node.
                grpBoxOpenings.Text += " (" + node.getTimeshare().Name + ")";
            }
            // Sorting the field's collection puts the node's openings in date order too.
            node.getField().getFieldOpenings().sortByDate();
            foreach (FieldOpening fo in node.getFieldOpenings())
            {
                // This text goes in the zero-width first column, so the ID stays out of view.
                item = new ListViewItem(fo.getID().ToString());
                item.SubItems.Add(fo.getTimeshare().Name);
                item.SubItems.Add(fo.DateBegin.ToString("ddd, MM/dd/yyyy"));
                item.SubItems.Add(fo.DateBegin.ToShortTimeString());
                item.SubItems.Add(fo.DateEnd.ToShortTimeString());
                item.SubItems.Add(fo.getTimeSlots().Count.ToString());
                // Modify and Delete read the opening back from Tag, so they need no lookup by ID.
                item.Tag = fo;
                openingList.Items.Add(item);
            }
            // After Clear no row is selected, so this disables both Modify and Delete until the
            // user picks a row.
            updateButtons();
        }

        /// <summary>
        /// Modify needs exactly one selected opening, Delete at least one.
        /// </summary>
        private void updateButtons()
        {
            modifyButton.Enabled = (openingList.SelectedItems.Count == 1);
            deleteButton.Enabled = (openingList.SelectedItems.Count > 0);
        }

        private void openingList_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateButtons();
        }

        /// <summary>
        /// Relabels the timeshare nodes, which count their openings, and refills the list.
        /// </summary>
        private void refreshOpenings()
        {
            // The tree has two levels only, so field nodes and their direct children are all there
            // is to visit; field nodes keep their labels.
            foreach (TimeSummeryNode fieldNode in locationTree.Nodes)
            {
                foreach (TimeSummeryNode tsNode in fieldNode.Nodes)
                {
                    tsNode.update();
                }
            }
            populateOpeningList();
        }

        /// <summary>
        /// The detail dialog needs a timeshare to cut the opening into slots.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            // Checked before the dialog opens, so with no timeshares the dialog is not shown.
            if (Global.ivLeague.getTimeshares().Count == 0)
            {
                MessageBox.Show(this, "You must create a timeshare before locations can be opened.", "No Timeshare");
                return;
            }
            FieldOpeningDetail dialog = new FieldOpeningDetail();
            dialog.ShowDialog(this);
            // Refreshed whatever way the dialog closed, since no result is read from it.
            refreshOpenings();
        }

        /// <summary>
        /// The dialog replaces the opening with new ones cut into new slots, so games placed in it
        /// are unscheduled first, after a Yes.
        /// </summary>
        private void modifyButton_Click(object sender, EventArgs e)
        {
            // Double-clicking the list also lands here, so double-clicking with no row selected,
            // or several, must do nothing.
            if (openingList.SelectedItems.Count != 1)
            {
                return;
            }
            FieldOpening fo = (FieldOpening)openingList.SelectedItems[0].Tag;
            if (hasScheduledGames(fo))
            {
                string msg = "Games are scheduled in this opening. They will be unscheduled.";
                msg += "\n\nAre you sure you want to proceed?";
                // Answering No returns before anything is changed.
                if (MessageBox.Show(this, msg, "Informative Alert", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                releaseGames(fo);
            }
            FieldOpeningDetail dialog = new FieldOpeningDetail();
            dialog.setFieldOpening(fo);
            dialog.ShowDialog(this);
            refreshOpenings();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            // Kept for the message, so the user sees how many openings will go; e.g. three
            // selected rows give "delete 3 opening(s)".
            int count = openingList.SelectedItems.Count;
            if (count == 0)
            {
                return;
            }
            string msg = "Are you sure you want to delete " + count + " opening(s)?";
            msg += "\nGames scheduled in them will be unscheduled.";
            if (MessageBox.Show(this, msg, "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            // The loop removes openings from their field, not rows from the list, so the selection
            // being walked is not altered until refreshOpenings refills the list.
            foreach (ListViewItem item in openingList.SelectedItems)
            {
                FieldOpening fo = (FieldOpening)item.Tag;
                // Games leave their slots before the opening goes, so none keeps a slot of a
                // removed opening.
                releaseGames(fo);
                fo.Field.removeOpening(fo);
            }
            // Set once for the whole batch, after every selected opening has been removed.
            Global.ivLeague.setDirty(true);
            refreshOpenings();
        }

        private void calendarButton_Click(object sender, EventArgs e)
        {
            FieldCalendar calendar = new FieldCalendar();
            calendar.ShowDialog(this);
            // The calendar can change openings, so the nodes and the list are refreshed after it
            // closes.
            refreshOpenings();
        }

        private bool hasScheduledGames(FieldOpening pOpening)
        {
            // Stops at the first assigned slot; an opening with no slots gives false.
            foreach (TimeSlot slot in pOpening.getTimeSlots())
            {
                if (slot.isAssigned())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// As when a slot is deleted from the schedule, a game only leaves its slot; its state
        /// stays.
        /// </summary>
        private void releaseGames(FieldOpening pOpening)
        {
            foreach (TimeSlot slot in pOpening.getTimeSlots())
            {
                if (slot.isAssigned())
                {
                    // Only assigned slots are visited, so getGame is asked only where a game sits
                    // in the slot.
                    slot.getGame().releaseTimeSlot();
                }
            }
        }

        /// <summary>
        /// A timeshare whose divisions have games to place needs somewhere to place them, so the
        /// form closes only when each timeshare with divisions has an opening.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            ArrayList noOpenings = new ArrayList();
            string msg;

            foreach (Timeshare ts in Global.ivLeague.getTimeshares())
            {
                // A timeshare without divisions has no games to place and passes even with no
                // openings; e.g. T1 with two divisions and no openings is listed, T2 with no
                // divisions is not.
                if (ts.getDivisions().Count > 0 && ts.getFieldOpenings().Count == 0)
                {
                    noOpenings.Add(ts);
                }
            }
            if (noOpenings.Count > 0)
            {
                msg = "You must open location time for the following timeshares:";
                msg += "\n\n";
                foreach (Timeshare ts in noOpenings)
                {
                    // Each name goes on its own line, after a dash.
                    msg = msg + " -" + ts.Name + "\n";
                }
                MessageBox.Show(msg, "Incomplete settings");
                return;
            }
            // The result is set before Close, so the caller can read it as soon as the form has
            // closed.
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
            // false saves in place; Save As passes true.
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
            // Set before the cancel, so code reading the cancelled result can tell leaving the
            // program from going back a screen.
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
                // Any exception from Process.Start ends up here; nothing is rethrown.
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally, owned by this form, so the wizard screen waits until the box is
            // closed.
            AboutBox1 ab1 = new AboutBox1();
            ab1.ShowDialog(this);
        }
    }
}

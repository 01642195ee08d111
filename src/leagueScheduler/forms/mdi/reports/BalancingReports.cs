/*
 * Builds three count tables for the division chosen in the combo box, showing how many of each
 * team's games fall on each field, at each time of day and on each weekday, each with a final row
 * for unscheduled games. Each loader finds the division by name, seeds the shared Hashtable with
 * CellKey entries, walks every team's game list to count, then fills its grid with one column per
 * team and one row per slot. The three bool flags cache each grid until the division changes, so
 * switching back to an already built tab does no work.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.forms.mdi.reports
{
    public class BalancingReports:Form
	{
        #region delegates and constants
        //***CONSTANTS***
        readonly int unscheduled = -1;
        #endregion

        #region fields and eventlisteners
        //***EVENT LISTENERS***
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxDivisions;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabField;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridView timeDataGridView;
        private System.Windows.Forms.TabPage tabTime;
        private System.Windows.Forms.TabPage tabWeek;
        private System.Windows.Forms.DataGridView weekDataGridView;
        //***
        //***ARRAYLISTS***
        ArrayList tempTeams;
        //***
        //***HASHTABLES***
        //Hold the placement counts for each field/time/day
        Hashtable ht = new Hashtable();
        /// <summary>
        /// Two-int composite key for the shared Hashtable, so one table holds a count per (team,
        /// slot) pair; the meaning of each slot depends on which report filled the table.
        /// </summary>
        struct CellKey
        {
            public readonly int TeamId;
            public readonly int Slot;
            public CellKey(int dimention1, int dimention2)
            {
                TeamId = dimention1;
                Slot = dimention2;
            }
            /// <summary>
            /// True only when both fields match, so (3, 5) and (5, 3) are different keys.
            /// </summary>
            public bool Equals(CellKey k)
            {
                if (k.TeamId == TeamId && k.Slot == Slot)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            /// <summary>
            /// XOR of both parts, e.g. (3, 5) gives 6, and so does (5, 3); such keys share a bucket
            /// and are told apart by equality.
            /// </summary>
            public override int GetHashCode()
            {
                return TeamId ^ Slot;
            }
        }
        //***
        //***GAMECOLLECTIONS and TEAMCOLLECTIONS***
        GameCollection games;
        ArrayList teams;
        ArrayList fields;
        //***
        //***BOOL FLAGS***
        bool fieldReportLoaded;
        bool timeReportLoaded;
        bool weekReportLoaded;
        //***
        //***OTHER FIELDS***
        #endregion

        #region constructors
        public BalancingReports()
        {
            // All flags start false so the first tab shown builds its grid.
            InitializeComponent();
            fieldReportLoaded = false;
            timeReportLoaded = false;
            weekReportLoaded = false;

            // The loaders look the chosen division up by name, so the box lists the names.
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                comboBoxDivisions.Items.Add(d.Name);
            }
        }
        #endregion

        #region LOAD DATA
        
        void loadWeekData()
        {
            // A grid already built for the current division is left as it is; the division handler
            // clears the flag to force a rebuild.
            if (weekReportLoaded == true)
            {
                return;
            }
            // Rows are cleared before columns, and both are rebuilt below, because the team
            // columns depend on the division.
            weekDataGridView.Rows.Clear();
            weekDataGridView.Columns.Clear();

            //mouse pointer to hourglass
            Global.AppController.mousePointerToHourGlass();

            int working, temp = 0;

            teams = new ArrayList();
            ht = new Hashtable();
            ArrayList days = new ArrayList();

            if (ht != null)
                ht.Clear();

            Division thisDivision = new Division();
            //Lets find the right Division
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                // The first division whose name equals the selected combo item is used.
                if (d.Name == (string)comboBoxDivisions.SelectedItem)
                {
                    thisDivision = d;
                    break;
                }
            }

            //let's add all the teams to the tempTeams
            foreach (Team t in thisDivision.getTeamCollection())
            {
                teams.Add(t);
            }


            //now let's check every game
            foreach (Game g in thisDivision.getGames())
            {
                if (g.isScheduled() == true)
                {
                    //first, let's put the gameTime on a timekey
                    DateTime gameDateTime = g.getTimeSlot().getTime();
                    // For an enum, GetHashCode yields its integer value, so Sunday gives 0 and
                    // Saturday gives 6; this int is the slot part of the key.
                    working = gameDateTime.DayOfWeek.GetHashCode();

                    // Collects each weekday once, in the order first seen among the division's
                    // games, which sets the row order: a Saturday game followed by a Tuesday one
                    // gives rows Saturday, Tuesday, Unscheduled.
                    if (days.Contains(g.getTimeSlot().getTime().DayOfWeek) == false)
                    {
                        days.Add(g.getTimeSlot().getTime().DayOfWeek);
                    }

                    //add the team totals
                    try
                    {
                        // Hashtable.Add throws on a key that is already present, so each try with
                        // an empty catch acts as add-if-absent, seeding a zero only for team/day
                        // pairs that occur.
                        ht.Add(new CellKey(g.getHomeTeam().getID(),working), 0);
                    }
                    catch (Exception) { }
                    try
                    {
                        ht.Add(new CellKey(g.getAwayTeam().getID(),working), 0);
                    }
                    catch (Exception) { }

                }
                else //not scheduled
                {
                    try
                    {
                        ht.Add(new CellKey(g.getAwayTeam().getID(), unscheduled), 0);
                    }
                    catch (Exception) { }
                    try
                    {
                        ht.Add(new CellKey(g.getHomeTeam().getID(), unscheduled), 0);
                    }
                    catch (Exception) { }
                }
            }//end foreach loop looking at all games

            // Counting pass: each game in a team's own list adds one to that team's cell, so the
            // key it builds must match one seeded above or the lookup returns null and the parse
            // fails.
            foreach (Team t in teams)
            {
                foreach (Game g in t.getGames())
                {
                    CellKey key;
                    if (g.isScheduled() == true)
                    {
                        key = new CellKey(t.getID(), g.getTimeSlot().getTime().DayOfWeek.GetHashCode());
                    }
                    else
                    {
                        key = new CellKey(t.getID(), unscheduled);
                    }
                    // The table stores boxed objects; ToString and int.Parse read the current
                    // count back before storing the incremented value.
                    temp = int.Parse(ht[key].ToString());
                    ht[key] = ++temp;
                }
            }

            // Column 0 holds the row label and team i sits in column i + 1, which is why index
            // starts at 1 in every loop that follows.
            weekDataGridView.ColumnCount = teams.Count + 1;
            int index = 1;
            foreach (Team team in teams)
            {
                weekDataGridView.Columns[index].Name = team.Name;
                index++;
            }

            foreach (DayOfWeek d in days)
            {
                CellKey mykey;
                index = 1;
                DataGridViewRow row = new DataGridViewRow();
                row.Resizable = DataGridViewTriState.True;
                row.CreateCells(weekDataGridView);
                row.Cells[0].Value = d.ToString();

                foreach (Team t in teams)
                {
                    // A team with no game on this day was never seeded, so the lookup returns null
                    // and the cell is left blank rather than showing 0.
                    mykey = new CellKey(t.getID(), d.GetHashCode());
                    row.Cells[index].Value = ht[mykey];
                    index++;
                }
                weekDataGridView.Rows.Add(row);
            }

            index = 1;
            // The unscheduled row is always added last, even when no team has an unscheduled game,
            // in which case its cells are blank.
            DataGridViewRow row2 = new DataGridViewRow();
            row2.Resizable = DataGridViewTriState.True;
            row2.CreateCells(weekDataGridView);
            row2.Cells[0].Value = "Unscheduled";
            foreach (Team t in teams)
            {
                CellKey mykey = new CellKey(t.getID(), unscheduled);
                row2.Cells[index].Value = ht[mykey];
                index++;
            }
            weekDataGridView.Rows.Add(row2);
            //now reset the Mouse Pointer
            Global.AppController.mousePointerToNormal();
            weekReportLoaded = true;
        }
        
        void loadTimeData()
        {
            if (timeReportLoaded == true)
            {
                return;
            }
            timeDataGridView.Rows.Clear();
            timeDataGridView.Columns.Clear();

            //mouse pointer to hourglass
            Global.AppController.mousePointerToHourGlass();

            // Despite its name, this list holds TimeSpan values, one for each distinct time of
            // day.
            ArrayList days = new ArrayList();
            teams = new ArrayList();
            int t = 0;

            // The shared table is reused from any earlier report, so it is emptied before new keys
            // go in.
            if (ht != null)
                ht.Clear();

            Division thisDivision = new Division();
            //Lets find the right Division
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                if (d.Name == (string)comboBoxDivisions.SelectedItem)
                {
                    thisDivision = d;
                    break;
                }
            }


            //let's add all the teams to the tempteams so we know how many there are
            foreach (Team t2 in thisDivision.getTeamCollection())
            {
                teams.Add(t2);
            }


            //now let's check every gametime
            foreach (Game g in thisDivision.getGames())
            {
                if (g.isScheduled() == true)
                {
                    //first, let's put the gameTime on a timekey
                    int timeKey = g.getTimeSlot().getTime().TimeOfDay.ToString().GetHashCode();

                    // Times are listed in order of first appearance, not sorted, and
                    // ArrayList.Contains compares TimeSpan values, so each time appears once.
                    if (days.Contains(g.getTimeSlot().getTime().TimeOfDay) == false)
                    {
                        days.Add(g.getTimeSlot().getTime().TimeOfDay);
                    }

                    //create a CellKey for teams and add to hashtable
                    try
                    {
                        ht.Add(new CellKey(g.getHomeTeam().getID(), timeKey), 0);
                    }
                    catch (Exception) { }
                    try
                    {
                        ht.Add(new CellKey(g.getAwayTeam().getID(), timeKey), 0);
                    }
                    catch (Exception) { }
                }
                else //the game is UNSCHEDULED
                {
                    try
                    {
                        ht.Add(new CellKey(g.getAwayTeam().getID(), unscheduled), 0);
                    }
                    catch (Exception) { }
                    try
                    {
                        ht.Add(new CellKey(g.getHomeTeam().getID(), unscheduled), 0);
                    }
                    catch (Exception) { }
                }
            }//end foreach loop looking at all games

            foreach (Team team in teams)
            {
                foreach (Game g in team.getGames())
                {
                    CellKey key;
                    if (g.isScheduled() == true)
                    {
                        // Must build the slot exactly as the seeding step does, from
                        // TimeOfDay.ToString(), or the key will not match.
                        key = new CellKey(team.getID(), g.getTimeSlot().getTime().TimeOfDay.ToString().GetHashCode());
                    }
                    else
                    {
                        key = new CellKey(team.getID(), unscheduled);
                    }

                    t = int.Parse(ht[key].ToString());
                    ht[key] = ++t;
                }
            }

            timeDataGridView.ColumnCount = teams.Count + 1;
            int index = 1;
            foreach (Team team in teams)
            {
                timeDataGridView.Columns[index].Name = team.Name;
                index++;
            }

            foreach (TimeSpan d in days)
            {
                CellKey mykey;
                index = 1;
                DataGridViewRow row = new DataGridViewRow();
                row.Resizable = DataGridViewTriState.True;
                row.CreateCells(timeDataGridView);
                // The TimeSpan string is parsed as a DateTime to print it as a short clock time;
                // "18:30:00" shows as 6:30 PM or 18:30 depending on the current culture.
                row.Cells[0].Value = DateTime.Parse(d.ToString()).ToShortTimeString();

                foreach (Team team in teams)
                {
                    // As in the week report, a team with no game at this time has no entry, so its
                    // cell is blank.
                    mykey = new CellKey(team.getID(), d.ToString().GetHashCode());
                    row.Cells[index].Value = ht[mykey];
                    index++;
                }
                timeDataGridView.Rows.Add(row);
            }

            index = 1;
            DataGridViewRow row2 = new DataGridViewRow();
            row2.Resizable = DataGridViewTriState.True;
            row2.CreateCells(timeDataGridView);
            row2.Cells[0].Value = "Unscheduled";
            foreach (Team team in teams)
            {
                CellKey mykey = new CellKey(team.getID(), unscheduled);
                row2.Cells[index].Value = ht[mykey];
                index++;
            }
            timeDataGridView.Rows.Add(row2);

            //now reset the Mouse Pointer
            Global.AppController.mousePointerToNormal();
            timeReportLoaded = true;
        }
        
        void loadFieldData()
        {
            if (fieldReportLoaded == true)
            {
                return;
            }
            dataGridView.Rows.Clear();
            dataGridView.Columns.Clear();
            //mouse pointer to hourglass
            Global.AppController.mousePointerToHourGlass();

            teams = new ArrayList();
            fields = new ArrayList();

            GameCollection gamesTemp;
            CellKey gameKey;
            int temp;

            // The shared table is emptied here rather than created, so it keeps whatever a
            // previous report left until this point.
            if (ht != null)
                ht.Clear();

            Division thisDivision = new Division();
            //Lets find the right Division
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                if (d.Name == (string)comboBoxDivisions.SelectedItem)
                {
                    thisDivision = d;
                    break;
                }
            }

            //let's add all the teams to the tempTeams
            foreach (Team t in thisDivision.getTeamCollection())
            {
                teams.Add(t);
            }

            // Only the division's allowed fields get rows and seeded keys; a division with none
            // may use every field (see hasAllowedField).
            fields = thisDivision.getAllowedFields().Count > 0 ? thisDivision.getAllowedFields()
                : new ArrayList(Global.ivLeague.getFieldCollection());

            //Adding all the field/team keys to the hashtable
            foreach (Field f in fields)
            {
                foreach (Team t in teams)
                {
                    // In this report the first part of the key holds the field ID and the second
                    // the team ID, with the unscheduled marker in the first part; every lookup
                    // below uses the same order. Every field/team pair is seeded with 0, so this
                    // grid shows zeros where the others show blanks.
                    ht.Add(new CellKey(f.ID, t.getID()), 0);
                    try
                    {
                        // The unscheduled key for a team is met once per field, so later attempts
                        // throw on the duplicate and are swallowed.
                        ht.Add(new CellKey(unscheduled, t.getID()), 0);
                    }
                    catch (Exception) { }
                }
            }

            //now let's check every team Game Collections
            foreach (Team team in teams)
            {
                gamesTemp = team.getGames();
                foreach (Game game in gamesTemp)
                {
                    // Unscheduled games have no time slot, so this test has to come before
                    // getTimeSlot is called.
                    if (game.isScheduled() == false)//unschedueld game
                    {
                        gameKey = new CellKey(unscheduled, team.getID());
                    }
                    else
                    {
                        // The field is taken from the game's time slot, and its ID must be one of
                        // the allowed fields seeded above.
                        gameKey = new CellKey(game.getTimeSlot().getField().ID, team.getID());
                    }
                    // Same unbox, parse and increment step as in the other two reports.
                    temp = int.Parse(ht[gameKey].ToString());
                    ht[gameKey] = ++temp;
                }

            }

            dataGridView.ColumnCount = teams.Count + 1;
            int index = 1;
            foreach (Team team in teams)
            {
                dataGridView.Columns[index].Name = team.Name;
                index++;
            }
            // Rows follow the order of the allowed-field list, followed by the unscheduled row.
            foreach (Field field in fields)
            {
                CellKey mykey;
                index = 1;
                DataGridViewRow row = new DataGridViewRow();
                row.Resizable = DataGridViewTriState.True;
                row.CreateCells(dataGridView);
                row.Cells[0].Value = field.Name;

                foreach (Team team in teams)
                {
                    mykey = new CellKey(field.ID, team.getID());
                    row.Cells[index].Value = ht[mykey];
                    index++;
                }
                dataGridView.Rows.Add(row);
            }

            //lets do the unscheduled
            index = 1;
            DataGridViewRow row2 = new DataGridViewRow();
            row2.Resizable = DataGridViewTriState.True;
            row2.CreateCells(dataGridView);
            row2.Cells[0].Value = "Unscheduled";
            foreach (Team team in teams)
            {
                // The unscheduled marker sits in the first position here, to match the seeding
                // above.
                CellKey mykey = new CellKey(unscheduled, team.getID());
                row2.Cells[index].Value = ht[mykey];
                index++;
            }
            dataGridView.Rows.Add(row2);

            //now reset the Mouse Pointer
            Global.AppController.mousePointerToNormal();
            fieldReportLoaded = true;
        }
        #endregion

        #region EVENT HANDLERS
        void comboBoxDivisions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new division makes every cached grid stale, so all three flags are cleared, but
            // only the visible tab is rebuilt now; the others rebuild when selected.
            fieldReportLoaded = false;
            weekReportLoaded = false;
            timeReportLoaded = false;
            // These cases match the tab Name values set in InitializeComponent, so renaming a tab
            // there stops its report from loading.
            switch (tabControl1.SelectedTab.Name)
            {
                case ("tabField"):
                    loadFieldData();
                    break;
                case ("tabTime"):
                    loadTimeData();
                    break;
                case ("tabWeek"):
                    loadWeekData();
                    break;
                default:
                    break;
            }
        }

        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Flags are not reset here, so returning to a tab already built for this division
            // shows the cached grid.
            switch (tabControl1.SelectedTab.Name)
            {
                case ("tabField"):
                    loadFieldData();
                    break;
                case ("tabTime"):
                    loadTimeData();
                    break;
                case ("tabWeek"):
                    loadWeekData();
                    break;
                default:
                    break;
            }
        }

        void groupBox1_Enter(object sender, EventArgs e)
        {
        }
        #endregion

        #region MY METHODS
        /// <summary>
        /// Releases the designer component container when disposing, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.comboBoxDivisions = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabField = new System.Windows.Forms.TabPage();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.tabTime = new System.Windows.Forms.TabPage();
            this.timeDataGridView = new System.Windows.Forms.DataGridView();
            this.tabWeek = new System.Windows.Forms.TabPage();
            this.weekDataGridView = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.tabTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeDataGridView)).BeginInit();
            this.tabWeek.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.weekDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxDivisions
            // 
            this.comboBoxDivisions.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.comboBoxDivisions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDivisions.FormattingEnabled = true;
            this.comboBoxDivisions.Location = new System.Drawing.Point(121, 12);
            this.comboBoxDivisions.Name = "cmboxDivisions";
            this.comboBoxDivisions.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDivisions.TabIndex = 0;
            this.comboBoxDivisions.SelectedIndexChanged += new System.EventHandler(this.comboBoxDivisions_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.tabControl1);
            this.groupBox1.Location = new System.Drawing.Point(10, 39);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(611, 310);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reports";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabField);
            this.tabControl1.Controls.Add(this.tabTime);
            this.tabControl1.Controls.Add(this.tabWeek);
            this.tabControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 16);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(605, 291);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabField
            // 
            this.tabField.Controls.Add(this.dataGridView);
            this.tabField.Location = new System.Drawing.Point(4, 22);
            this.tabField.Name = "tabField";
            this.tabField.Padding = new System.Windows.Forms.Padding(3);
            this.tabField.Size = new System.Drawing.Size(597, 265);
            this.tabField.TabIndex = 0;
            this.tabField.Text = "By Field";
            this.tabField.UseVisualStyleBackColor = true;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "fieldDataGridView";
            this.dataGridView.Size = new System.Drawing.Size(591, 259);
            this.dataGridView.TabIndex = 1;
            // 
            // tabTime
            // 
            this.tabTime.Controls.Add(this.timeDataGridView);
            this.tabTime.Location = new System.Drawing.Point(4, 22);
            this.tabTime.Name = "tabTime";
            this.tabTime.Padding = new System.Windows.Forms.Padding(3);
            this.tabTime.Size = new System.Drawing.Size(597, 265);
            this.tabTime.TabIndex = 1;
            this.tabTime.Text = "By Time Of Day";
            this.tabTime.UseVisualStyleBackColor = true;
            // 
            // timeDataGridView
            // 
            this.timeDataGridView.AllowUserToAddRows = false;
            this.timeDataGridView.AllowUserToDeleteRows = false;
            this.timeDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.timeDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.timeDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.timeDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeDataGridView.Location = new System.Drawing.Point(3, 3);
            this.timeDataGridView.Name = "timeDataGridView";
            this.timeDataGridView.Size = new System.Drawing.Size(591, 259);
            this.timeDataGridView.TabIndex = 2;
            // 
            // tabWeek
            // 
            this.tabWeek.Controls.Add(this.weekDataGridView);
            this.tabWeek.Location = new System.Drawing.Point(4, 22);
            this.tabWeek.Name = "tabWeek";
            this.tabWeek.Padding = new System.Windows.Forms.Padding(3);
            this.tabWeek.Size = new System.Drawing.Size(597, 265);
            this.tabWeek.TabIndex = 2;
            this.tabWeek.Text = "By Day Of Week";
            this.tabWeek.UseVisualStyleBackColor = true;
            // 
            // weekDataGridView
            // 
            this.weekDataGridView.AllowUserToAddRows = false;
            this.weekDataGridView.AllowUserToDeleteRows = false;
            this.weekDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.weekDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.weekDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.weekDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.weekDataGridView.Location = new System.Drawing.Point(3, 3);
            this.weekDataGridView.Name = "weekDataGridView";
            this.weekDataGridView.Size = new System.Drawing.Size(591, 259);
            this.weekDataGridView.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Division";
            // 
            // BalancingReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 361);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.comboBoxDivisions);
            this.Name = "BalancingReports";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Balancing Reports";
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabField.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.tabTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timeDataGridView)).EndInit();
            this.tabWeek.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.weekDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
	}
}

/*
 * Gathers the league's games into a typed games table and shows it as a Crystal Reports team
 * report, with filters for division, team, unscheduled games, unplayed games and page breaks.
 * Loading the form fills the division list, and choosing a division fills the team list. Every
 * change of a list or checkbox puts the form in REBUILD. A build click refills the table with
 * loadDataSet only while in REBUILD; loadReport then binds the table and parameters to a new
 * report and switches to REFRESH. Print and export do nothing until a report is shown and the
 * registration check passes.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;

using leagueScheduler.forms.mdi.reports.gameReports;
using leagueScheduler.forms.mdi.reports.teamReports;

namespace leagueScheduler.forms.mdi.reports
{
    public class TeamReportViewer : Form, IReportViewer
    {
        /// <summary>
        /// REBUILD means the games table must be rebuilt before the next report. REFRESH means the
        /// current table can be bound again as it is.
        /// </summary>
        enum ReportMode {REBUILD, REFRESH};

        /// <summary>
        /// Holds a GameListItem for every game of every division. loadDataSet replaces it on each
        /// call and filters from it.
        /// </summary>
        ArrayList                   _op_items;

        /// <summary>
        /// The report's data source. It is replaced on every load, so loadReport always binds the
        /// table from the latest build.
        /// </summary>
        GameDataSet.GamesDataTable  _GameDataTable;

        /// <summary>
        /// Starts as REBUILD because that is the enum's first value, so the first build click
        /// always loads the data before making the report.
        /// </summary>
        ReportMode                  _RefreshState;


        public TeamReportViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer's component container, when there is one, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            if (disposing && CrystalReportViewer != null && CrystalReportViewer.ReportSource is ReportDocument)
            {
                ReportDocument shownReport = (ReportDocument)CrystalReportViewer.ReportSource;
                CrystalReportViewer.ReportSource = null;
                shownReport.Close();
                shownReport.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button StatusButton;
        private System.Windows.Forms.ComboBox DivisionList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer CrystalReportViewer;
        private System.Windows.Forms.Label ReportStatusLabel;
        private System.Windows.Forms.CheckBox UnscheduledFilter;
        private System.Windows.Forms.CheckBox HaveScoreFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox TeamList;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.CheckBox chBoxPageBreak;

        /// <summary>
        /// The viewer's own print and export buttons are turned off, so printing and exporting go
        /// only through btnPrint and btnExport, which check registration. The page-break box starts
        /// checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.TeamList = new System.Windows.Forms.ComboBox();
            this.HaveScoreFilter = new System.Windows.Forms.CheckBox();
            this.UnscheduledFilter = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.DivisionList = new System.Windows.Forms.ComboBox();
            this.StatusButton = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.CrystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.ReportStatusLabel = new System.Windows.Forms.Label();
            this.chBoxPageBreak = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.TeamList);
            this.splitContainer1.Panel1.Controls.Add(this.HaveScoreFilter);
            this.splitContainer1.Panel1.Controls.Add(this.UnscheduledFilter);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.DivisionList);
            this.splitContainer1.Panel1.Controls.Add(this.StatusButton);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(715, 570);
            this.splitContainer1.SplitterDistance = 55;
            this.splitContainer1.TabIndex = 0;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(339, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Team";
            this.TeamList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TeamList.FormattingEnabled = true;
            this.TeamList.Location = new System.Drawing.Point(339, 25);
            this.TeamList.Name = "TeamList";
            this.TeamList.Size = new System.Drawing.Size(167, 21);
            this.TeamList.TabIndex = 8;
            this.TeamList.SelectedIndexChanged += new System.EventHandler(this.TeamList_SelectedIndexChanged);
            this.HaveScoreFilter.AutoSize = true;
            this.HaveScoreFilter.Location = new System.Drawing.Point(512, 29);
            this.HaveScoreFilter.Name = "HaveScoreFilter";
            this.HaveScoreFilter.Size = new System.Drawing.Size(157, 17);
            this.HaveScoreFilter.TabIndex = 7;
            this.HaveScoreFilter.Text = "Only report unplayed games";
            this.HaveScoreFilter.UseVisualStyleBackColor = true;
            this.HaveScoreFilter.CheckedChanged += new System.EventHandler(this.NoScoreFilter_CheckedChanged);
            this.UnscheduledFilter.AutoSize = true;
            this.UnscheduledFilter.Location = new System.Drawing.Point(512, 7);
            this.UnscheduledFilter.Name = "UnscheduledFilter";
            this.UnscheduledFilter.Size = new System.Drawing.Size(159, 17);
            this.UnscheduledFilter.TabIndex = 6;
            this.UnscheduledFilter.Text = "Include unscheduled games";
            this.UnscheduledFilter.UseVisualStyleBackColor = true;
            this.UnscheduledFilter.CheckedChanged += new System.EventHandler(this.UnscheduledFilter_CheckedChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(166, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Division";
            this.DivisionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DivisionList.FormattingEnabled = true;
            this.DivisionList.Location = new System.Drawing.Point(166, 25);
            this.DivisionList.Name = "DivisionList";
            this.DivisionList.Size = new System.Drawing.Size(167, 21);
            this.DivisionList.TabIndex = 1;
            this.DivisionList.SelectedIndexChanged += new System.EventHandler(this.DivisionList_SelectedIndexChanged);
            this.StatusButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StatusButton.Location = new System.Drawing.Point(12, 10);
            this.StatusButton.Name = "BuildButton";
            this.StatusButton.Size = new System.Drawing.Size(135, 36);
            this.StatusButton.TabIndex = 0;
            this.StatusButton.Text = "Build Team Report";
            this.StatusButton.UseVisualStyleBackColor = true;
            this.StatusButton.Click += new System.EventHandler(this.BuildButton_Click);
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.chBoxPageBreak);
            this.splitContainer2.Panel1.Controls.Add(this.btnExport);
            this.splitContainer2.Panel1.Controls.Add(this.btnPrint);
            this.splitContainer2.Panel1.Controls.Add(this.CrystalReportViewer);
            this.splitContainer2.Panel2.Controls.Add(this.ReportStatusLabel);
            this.splitContainer2.Panel2MinSize = 18;
            this.splitContainer2.Size = new System.Drawing.Size(715, 511);
            this.splitContainer2.SplitterDistance = 488;
            this.splitContainer2.TabIndex = 1;
            this.btnExport.Location = new System.Drawing.Point(365, 3);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(64, 23);
            this.btnExport.TabIndex = 7;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.btnPrint.Location = new System.Drawing.Point(295, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(64, 23);
            this.btnPrint.TabIndex = 6;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.CrystalReportViewer.ActiveViewIndex = -1;
            this.CrystalReportViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CrystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CrystalReportViewer.Location = new System.Drawing.Point(0, 0);
            this.CrystalReportViewer.Name = "CrystalReportViewer";
            this.CrystalReportViewer.SelectionFormula = "";
            this.CrystalReportViewer.ShowExportButton = false;
            this.CrystalReportViewer.ShowPrintButton = false;
            this.CrystalReportViewer.Size = new System.Drawing.Size(715, 488);
            this.CrystalReportViewer.TabIndex = 1;
            this.CrystalReportViewer.ViewTimeSelectionFormula = "";
            this.ReportStatusLabel.AutoSize = true;
            this.ReportStatusLabel.Location = new System.Drawing.Point(12, 2);
            this.ReportStatusLabel.Name = "ReportStatusLabel";
            this.ReportStatusLabel.Size = new System.Drawing.Size(35, 13);
            this.ReportStatusLabel.TabIndex = 8;
            this.ReportStatusLabel.Text = "label1";
            this.chBoxPageBreak.AutoSize = true;
            this.chBoxPageBreak.Checked = true;
            this.chBoxPageBreak.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBoxPageBreak.Location = new System.Drawing.Point(435, 7);
            this.chBoxPageBreak.Name = "chBoxPageBreak";
            this.chBoxPageBreak.Size = new System.Drawing.Size(158, 17);
            this.chBoxPageBreak.TabIndex = 8;
            this.chBoxPageBreak.Text = "Page break after each team";
            this.chBoxPageBreak.UseVisualStyleBackColor = true;
            this.chBoxPageBreak.CheckedChanged += new System.EventHandler(this.chBoxPageBreak_CheckedChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 570);
            this.Controls.Add(this.splitContainer1);
            this.Name = "TeamReportViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Team Reports";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.TeamReportViewer_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Activation/Loading Handlers
        /// <summary>
        /// Index 0 holds a division item with no division and stands for all divisions. Setting
        /// SelectedIndex to 0 raises DivisionList_SelectedIndexChanged, which fills the team list
        /// and sets REBUILD.
        /// </summary>
        private void TeamReportViewer_Load(object sender, EventArgs e)
        {
            DivisionList.Items.Clear();

            DivisionListItem nDivItem = null;
            DivisionList.Items.Add(new DivisionListItem(null));

            foreach (Division oDiv in leagueScheduler.classes.Global.ivLeague.getDivisions())
            {
                nDivItem = new DivisionListItem(oDiv);
                DivisionList.Items.Add(nDivItem);
            }
            DivisionList.SelectedIndex = 0;
        }

        /// <summary>
        /// For a real division, index 0 is a team item with no team, which stands for the whole
        /// division. Selecting it raises TeamList_SelectedIndexChanged. For the all-divisions
        /// entry, the team list is left empty and disabled, and loadDataSet then ignores it.
        /// </summary>
        public void setupSubList()
        {
            Division oDiv = ((DivisionListItem)DivisionList.SelectedItem).getDivision();

            TeamList.Items.Clear();
            if (null != oDiv)
            {
                TeamList.Enabled = true;
                TeamListItem  nItem = null;

                TeamList.Items.Add( new TeamListItem(oDiv, null));

                foreach (Team oTeam in oDiv.getTeamCollection())
                {
                    nItem = new TeamListItem(oDiv, oTeam);
                    TeamList.Items.Add(nItem);
                }

                TeamList.SelectedIndex = 0;
            }
            else
            {
                TeamList.Enabled = false;
            }
        }

        /// <summary>
        /// Switches the button's caption and font to match the mode: bold "Rebuild" when the data
        /// must be rebuilt, regular "Build Team Report" once the table is current.
        /// </summary>
        private void setStatus(ReportMode Status)
        {
            _RefreshState = Status;

            if (_RefreshState == ReportMode.REBUILD)
            {
                StatusButton.Text = "Rebuild";
                StatusButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            }
            if (_RefreshState == ReportMode.REFRESH)
            {
                StatusButton.Text = "Build Team Report";
                StatusButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            }
        }

        /// <summary>
        /// Rebuilds _GameDataTable from the current filter settings, so it must run before
        /// loadReport whenever a setting has changed.
        /// </summary>
        public void loadDataSet()
        {
            ReportStatusLabel.Text = "Please be patient while I preload report data...";

            _op_items = new ArrayList();
            _GameDataTable = new GameDataSet.GamesDataTable();

            foreach (Division oDiv in leagueScheduler.classes.Global.ivLeague.getDivisions())
            {
                foreach (Game oGame in oDiv.getGames())
                {
                    GameListItem nItem = new GameListItem(oGame, GameListItem.ListStyle.Report);
                    _op_items.Add(nItem);
                }
            }

            foreach (GameListItem item in _op_items)
            {
                Game  _game = item.getGame();

                // Unscheduled games pass only when the box is checked.
                if (UnscheduledFilter.Checked || _game.isScheduled())
                {
                    // With "only unplayed" checked, only games whose state is UNPLAYED pass, so
                    // canceled, rained-out and scored games are left out.
                    if (!HaveScoreFilter.Checked || _game.getGameState() == GAME_STATE.UNPLAYED )
                    {
                        // The division and team are matched by comparing the selected item's text
                        // with the game's division and team names. Index 0 in either list, or a
                        // disabled team list, means no restriction at that level.
                        if( DivisionList.SelectedIndex == 0 || (DivisionList.SelectedItem.ToString() == _game.getDivision().Name && (!TeamList.Enabled || TeamList.SelectedIndex == 0 || TeamList.SelectedItem.ToString() == _game.getHomeTeam().Name || TeamList.SelectedItem.ToString() == _game.getAwayTeam().Name)))
                        {
                            // Each game can give two rows: pass 0 is the home side and pass 1 the
                            // away side. With no team chosen, both passes run, giving two rows
                            // flagged "0" and "1". With Hawks chosen in a Hawks-at-home game
                            // against Owls, only pass 0 matches, giving one row flagged "0".
                            for (int i = 0; i < 2; i++)
                            {
                                if( !TeamList.Enabled || TeamList.SelectedIndex == 0 || ((i == 0 && TeamList.SelectedItem.ToString() == _game.getHomeTeam().Name) ||
                                (i == 1 && TeamList.SelectedItem.ToString() == _game.getAwayTeam().Name)))
                                {
                                    DataRow dr = _GameDataTable.NewRow();

                                    dr[_GameDataTable.GameIDColumn]       = _game.getID();

                                    // A scheduled game takes its date (MM/dd/yyyy), short time and
                                    // field from its time slot. An unscheduled one has no slot to
                                    // read, so all three show "--".
                                    if (item.getGame().isScheduled())
                                    {
                                        dr[_GameDataTable.GameDateColumn]     = _game.getTimeSlot().getTime().ToString("MM/dd/yyyy");
                                        dr[_GameDataTable.GameTimeColumn]     = _game.getTimeSlot().getTime().ToShortTimeString();
                                        dr[_GameDataTable.FieldNameColumn] = _game.getTimeSlot().getField().Name;
                                    }
                                    else
                                    {
                                        dr[_GameDataTable.GameDateColumn] = "--";
                                        dr[_GameDataTable.GameTimeColumn] = "--";
                                        dr[_GameDataTable.FieldNameColumn] = "--";
                                    }

                                    

                                    dr[_GameDataTable.DivisionNameColumn] = _game.getDivision().Name;
                                    dr[_GameDataTable.HomeTeamColumn] = _game.getHomeTeam().Name;
                                    dr[_GameDataTable.AwayTeamColumn] = _game.getAwayTeam().Name;

                                    // An unplayed game gets blank score lines to fill in by hand.
                                    // Canceled and rained-out games show their state. Any other
                                    // state shows home then away score, such as 5-3.
                                    if (_game.getGameState() == GAME_STATE.UNPLAYED)
                                    {
                                        dr[_GameDataTable.ScoreColumn] = "___-___";
                                    }
                                    else if (_game.getGameState() == GAME_STATE.CANCELED)
                                    {
                                        dr[_GameDataTable.ScoreColumn] = "CANCELED";
                                    }
                                    else if (_game.getGameState() == GAME_STATE.RAINOUT)
                                    {
                                        dr[_GameDataTable.ScoreColumn] = "RAINOUT";
                                    }
                                    else
                                    {
                                        dr[_GameDataTable.ScoreColumn] = _game.getHomeScore() + "-" + _game.getAwayScore();
                                    }

                                    dr[_GameDataTable.StatusIconColumn]   = "";
                                    // Records which pass made the row, so the two rows of one game
                                    // can be told apart.
                                    dr[_GameDataTable.DuplicateFlagColumn] = i.ToString();

                                    _GameDataTable.Rows.Add(dr);
                                }
                            }
                        }
                    }
                }

            }

            ReportStatusLabel.Text = "Ready";
        }

        /// <summary>
        /// Builds a table of all games in time order, with no division, team or unplayed filter and
        /// no DuplicateFlag.
        /// </summary>
        public void loadDataSet_copyfromGameReport()
        {
            ReportStatusLabel.Text = "Please be patient while I preload report data...";

            ArrayList items = new ArrayList();
            _GameDataTable = new GameDataSet.GamesDataTable();

            // Date and time columns are allowed to be null in this table.
            _GameDataTable.GameDateColumn.AllowDBNull = true;
            _GameDataTable.GameTimeColumn.AllowDBNull = true;
            
            /*
             * First, we need to order the Games by Date / Time.
             */
            foreach (Division oDiv in leagueScheduler.classes.Global.ivLeague.getDivisions())
            {
                foreach (Game oGame in oDiv.getGames())
                {
                    items.Add(oGame);
                }
            }

            {
                // Use a simple exchange sort by Date/Time.
                for (int i = 0; i < items.Count - 1; i++)
                {
                    for (int ii = i + 1; ii < items.Count; ii++)
                    {
                        // An unscheduled game at position i is swapped backwards with whatever
                        // follows. Once position i holds a scheduled game, only earlier scheduled
                        // games replace it. So scheduled games end up in ascending time, followed
                        // by unscheduled ones. Example: [U, 9:00, 8:00] becomes [9:00, U, 8:00],
                        // then [8:00, U, 9:00], then [8:00, 9:00, U].
                        if (!((Game)(items[i])).isScheduled())
                        {
                            Game tmpGame = ((Game)(items[ii]));
                            items[ii] = items[i];
                            items[i] = tmpGame;
                            continue;
                        }

                        if (((Game)items[i]).isScheduled() && ((Game)items[ii]).isScheduled())
                        {
                            DateTime time_i = ((Game)items[i]).getTimeSlot().getTime();
                            if (time_i.CompareTo(((Game)items[ii]).getTimeSlot().getTime()) > 0)
                            {
                                Game tmpGame = ((Game)(items[ii]));
                                items[ii] = items[i];
                                items[i] = tmpGame;
                                continue;
                            }
                        }
                    }
                }
            }


            /*
             * And make an entry in the result table for each game.
             */
            foreach (Game _game in items)
            {
                // This reduces to: the game is scheduled, or unscheduled games are included.
                if ((!UnscheduledFilter.Checked && _game.isScheduled()) || UnscheduledFilter.Checked)
                {
                    
                    DataRow dr = _GameDataTable.NewRow();

                    dr[_GameDataTable.GameIDColumn]  = _game.getID();

                    if (_game.isScheduled())
                    {
                        dr[_GameDataTable.GameDateColumn] = _game.getTimeSlot().getTime().ToString("MM/dd/yyyy");
                        dr[_GameDataTable.GameTimeColumn] = _game.getTimeSlot().getTime().ToShortTimeString();
                        dr[_GameDataTable.FieldNameColumn] = _game.getTimeSlot().getField().Name;
                    }
                    else
                    {
                        dr[_GameDataTable.GameDateColumn] = "--";
                        dr[_GameDataTable.GameTimeColumn] = "--";
                        dr[_GameDataTable.FieldNameColumn] = "--";
                    }

                    

                    dr[_GameDataTable.DivisionNameColumn] = _game.getDivision().Name;
                    dr[_GameDataTable.HomeTeamColumn]     = _game.getHomeTeam().Name;
                    dr[_GameDataTable.AwayTeamColumn]     = _game.getAwayTeam().Name;

                    if (_game.getGameState() == GAME_STATE.UNPLAYED)
                    {
                        dr[_GameDataTable.ScoreColumn] = "___-___";
                    }
                    else if (_game.getGameState() == GAME_STATE.CANCELED)
                    {
                        dr[_GameDataTable.ScoreColumn] = "CANCELED";
                    }
                    else if (_game.getGameState() == GAME_STATE.RAINOUT)
                    {
                        dr[_GameDataTable.ScoreColumn] = "RAINOUT";
                    }
                    else
                    {
                        dr[_GameDataTable.ScoreColumn] = _game.getHomeScore() + "-" + _game.getAwayScore();
                    }

                    dr[_GameDataTable.StatusIconColumn]   = "";
                    _GameDataTable.Rows.Add(dr);
                }

            }

            ReportStatusLabel.Text = "Ready";
        } // loadDataSet() _copyfromGameReport()

        #endregion

        /// <summary>
        /// Uses whatever _GameDataTable holds, so the table must already be loaded.
        /// BuildButton_Click makes sure of that. The league name fills the page header, and the
        /// checkbox decides the page breaks. The wait cursor is set on the main window for the
        /// duration.
        /// </summary>
        public void loadReport()
        {
            ReportStatusLabel.Text = "Generating report...";
            leagueScheduler.classes.Global.AppController.getMom().Cursor = Cursors.WaitCursor;

            ReportDocument oldReport = CrystalReportViewer.ReportSource as ReportDocument;
            ReportDocument report = new TeamReport_CR();
            report.SetDataSource(_GameDataTable);
            report.SetParameterValue("PageHeaderParam", leagueScheduler.classes.Global.ivLeague.getName());
            report.SetParameterValue("PageBreakParam", chBoxPageBreak.Checked);

            CrystalReportViewer.ReportSource = report;
            if (oldReport != null)
            {
                oldReport.Close();
                oldReport.Dispose();
            }

            // Marks the table as current, so the next click only makes a new report unless a
            // setting changes first.
            setStatus(ReportMode.REFRESH);

            ReportStatusLabel.Text = "Ready";
            leagueScheduler.classes.Global.AppController.getMom().Cursor = Cursors.Default;
        }

        #region User Action Handler

        /// <summary>
        /// The data is reloaded only when a setting has changed since the last build; otherwise the
        /// existing table is bound to a fresh report.
        /// </summary>
        private void BuildButton_Click(object sender, System.EventArgs e)
        {
            if (_RefreshState == ReportMode.REBUILD)
            {
                loadDataSet();
            }

            loadReport();
        }

        private void UnscheduledFilter_CheckedChanged(object sender, System.EventArgs e)
        {
            setStatus(ReportMode.REBUILD);
        }

        private void NoScoreFilter_CheckedChanged(object sender, System.EventArgs e)
        {
            setStatus(ReportMode.REBUILD);
        }

        /// <summary>
        /// The team list must be refilled first, because a new division has different teams.
        /// </summary>
        private void DivisionList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            setupSubList();
            setStatus(ReportMode.REBUILD);
        }

        private void TeamList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            setStatus(ReportMode.REBUILD);
        }

        /// <summary>
        /// ReportSource is null until the first build.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (CrystalReportViewer.ReportSource == null)
                return;

            //We can print only if we are registered
            if (!leagueScheduler.classes.Global.AppController.getRegistrar().checkEnabled(true))
                return;

            CrystalReportViewer.PrintReport();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if( CrystalReportViewer.ReportSource == null )
                return;

            //We can export only if we are registered
            if (!leagueScheduler.classes.Global.AppController.getRegistrar().checkEnabled(true))
                return;

            CrystalReportViewer.ExportReport();
        }

        /// <summary>
        /// PrintReportDialog's way to print and export: the Build button's path, then the Print or Export button's.
        /// </summary>
        public void printReport()
        {
            BuildButton_Click(this, EventArgs.Empty);
            btnPrint_Click(this, EventArgs.Empty);
        }

        public void exportReport()
        {
            BuildButton_Click(this, EventArgs.Empty);
            btnExport_Click(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// The page break is only a report parameter, but a change still marks the form for
        /// rebuild, so the next click also reloads the table.
        /// </summary>
        private void chBoxPageBreak_CheckedChanged(object sender, EventArgs e)
        {
            setStatus(ReportMode.REBUILD);
        }
    }

}

/*
 * Builds a game schedule report from every division's games and shows it in a Crystal Reports
 * viewer, with two sort levels, an unscheduled-games filter and a page-break option. loadDataSet
 * copies the league's games into dataSet_Games as display-ready rows, and loadReport binds that
 * table and the sort, header and page-break parameters to a new GameReport_CR. report_state
 * records whether the table must be reloaded before the next report. Filter, page-break and
 * viewer-load events set it to REBUILD. The build button and second-list changes reload only when
 * it is REBUILD, and loadReport sets it back to REFRESH.
 */
using System; 
using System.Collections; 
using System.ComponentModel; 
using System.Data; 
using System.Drawing; 
using System.Windows.Forms; 
using leagueScheduler.classes; 
using leagueScheduler.classes.league.division; 
using leagueScheduler.classes.league.matchups; 
using leagueScheduler.forms.mdi.reports.gameReports; 

namespace leagueScheduler.forms.mdi.reports
{
    /// <summary> 
    /// Summary description for GameReportViewer. 
    /// </summary> 
    public class GameReportViewer : Form, IReportViewer
    { 
        /// <summary>
        /// REBUILD means dataSet_Games must be refilled from the league before the next report;
        /// REFRESH means the current table can be reused and only the report parameters change.
        /// </summary>
        private enum ReportMode { 
            REBUILD,
            REFRESH,
        }
        /// <summary>
        /// Null until the first loadDataSet; loadReport binds whatever this holds, so a load must
        /// come first.
        /// </summary>
        private leagueScheduler.forms.mdi.reports.gameReports.GameDataSet.GamesDataTable dataSet_Games;
        /// <summary>
        /// Starts as REBUILD, so the first report request always fills the table.
        /// </summary>
        private ReportMode report_state = ReportMode.REBUILD;

        public GameReportViewer() {
            InitializeComponent();
        }

        /// <summary>
        /// Setting SelectedIndex raises ReportList1_SelectedIndexChanged, which fills the second
        /// list through setupSubList.
        /// </summary>
        private void GameReportViewer_Load(object sender, EventArgs e) {
            this.ReportList1.Items.Add("Date"); 
            this.ReportList1.Items.Add("Location"); 
            this.ReportList1.Items.Add("Division"); 

            this.ReportList1.SelectedIndex = 0;
            setReportState(ReportMode.REFRESH);
        }

        /// <summary>
        /// Offers only the sort keys not chosen in the first list, so Division leaves just Date.
        /// Setting ReportList2.SelectedIndex raises its change handler, so a new first-level choice
        /// regenerates the report.
        /// </summary>
        public void setupSubList() {
            this.ReportList2.Items.Clear();
            this.ReportList2.Enabled = true;

            if (((string)this.ReportList1.SelectedItem) == "Date") { 
                this.ReportList2.Items.Add("Location");
                this.ReportList2.Items.Add("Division");
                this.ReportList2.SelectedIndex = 0;
            }
            else if (((string)this.ReportList1.SelectedItem) == "Location") { 
                this.ReportList2.Items.Add("Date");
                this.ReportList2.Items.Add("Division");
                this.ReportList2.SelectedIndex = 0;
            }
            else if (((string)this.ReportList1.SelectedItem) == "Division") { 
                this.ReportList2.Items.Add("Date");
                this.ReportList2.SelectedIndex = 0;
            } else {
                // Any other first-level value leaves the second list empty and disabled.
                this.ReportList2.Enabled = false;
            }
        }

        /// <summary>
        /// 0->rebuild needed
        /// 1->just refresh
        /// </summary>
        /// <param name="newReportState"></param>
        private void setReportState(ReportMode newReportState) {
            this.report_state = newReportState;
            if(this.report_state == ReportMode.REBUILD) {
                this.BuildButton.Text = "Rebuild";
                this.BuildButton.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
            }
            if (this.report_state == ReportMode.REFRESH) {
                this.BuildButton.Text = "Build Game Report";
                this.BuildButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Rebuilds the whole table on each call, so earlier rows and filter choices never carry
        /// over.
        /// </summary>
        public void loadDataSet() {
            this.ReportStatusLabel.Text = "Please be patient while I preload report data...";

            ArrayList games = new ArrayList(); 
            this.dataSet_Games = new GameDataSet.GamesDataTable();

            this.dataSet_Games.GameDateColumn.AllowDBNull = true;
            this.dataSet_Games.GameTimeColumn.AllowDBNull = true;

            // Collects games from every division into one list before ordering them.
            foreach (Division d in Global.ivLeague.getDivisions()) { 
                foreach (Game g in d.getGames()) games.Add(g);
            }

            //THIS BLOCK OF CODE IS A WORK AROUND...   
            //it sorts the array list of games scheduled and unscheduled games.
            Game tempGame;
            // Selection-style pass that puts scheduled games first in ascending time, with
            // unscheduled games after them. When slot itr1 holds an unscheduled game it is swapped
            // away unconditionally, so the slot ends up with the earliest remaining scheduled
            // game. Example: [U, 9:00, 8:00] becomes [9:00, U, 8:00], then [8:00, U, 9:00], then
            // [8:00, 9:00, U]. Equal times are not swapped.
            for (int itr1 = 0; itr1 < games.Count - 1; itr1++) { 
                for (int itr2 = itr1 + 1; itr2 < games.Count; itr2++) {
                    if (!((Game)games[itr1]).isScheduled()) {
                        //make it put itr1 into itr2 and vice versa

                        //itr1 points to itr2
                        tempGame = (Game)games[itr2];
                        
                        //itr2 points to itr1 (thus switching them)
                        games[itr2] = games[itr1];

                        //itr1 now points to temp game (original itr2)
                        games[itr1] = tempGame;
                    } else {
                        if (((Game)games[itr1]).isScheduled() && ((Game)games[itr2]).isScheduled()) {
                            DateTime gameTime1 = ((Game)games[itr1]).getTimeSlot().getTime();
                            if (gameTime1.CompareTo(((Game)games[itr2]).getTimeSlot().getTime()) > 0) {
                                tempGame = (Game)games[itr2];
                                games[itr2] = games[itr1];
                                games[itr1] = tempGame;
                            }
                        }
                    }
                }
            }
            //END OF WORKAROUND
            foreach (Game g in games) { 
                // Equivalent to Checked or scheduled: unscheduled games are kept only when the box
                // is ticked.
                if ((!this.UnscheduledFilter.Checked && (g.isScheduled()))||(this.UnscheduledFilter.Checked)) { 
                    DataRow newRow = this.dataSet_Games.NewRow();
                    newRow[this.dataSet_Games.GameIDColumn] = g.getID();

                    if (g.isScheduled()) {
                        // The date uses a fixed MM/dd/yyyy pattern, while the time uses the
                        // current culture's short time format.
                        newRow[this.dataSet_Games.GameDateColumn] = g.getTimeSlot().getTime().ToString("MM/dd/yyyy");
                        newRow[this.dataSet_Games.GameTimeColumn] = g.getTimeSlot().getTime().ToShortTimeString();
                        newRow[this.dataSet_Games.FieldNameColumn] = g.getTimeSlot().getField().Name;
                    } else {
                        // Unscheduled games have no time slot, so every slot-derived column gets
                        // "--" instead of calling getTimeSlot.
                        newRow[this.dataSet_Games.GameDateColumn] = "--"; 
                        newRow[this.dataSet_Games.GameTimeColumn] = "--";
                        newRow[this.dataSet_Games.FieldNameColumn] = "--";
                    } 

                    newRow[this.dataSet_Games.DivisionNameColumn] = g.getDivision().Name;
                                        
                    newRow[this.dataSet_Games.HomeTeamColumn]  = g.getHomeTeam().Name;
                    newRow[this.dataSet_Games.AwayTeamColumn]  = g.getAwayTeam().Name;

                    // Unplayed games get a blank score line, canceled and rained-out games get a
                    // word, and any other state shows home then away, so scores 3 and 1 give
                    // "3-1".
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        newRow[this.dataSet_Games.ScoreColumn]  = "___-___"; 
                    } else if (g.getGameState() == GAME_STATE.CANCELED) {
                        newRow[this.dataSet_Games.ScoreColumn]  = "CANCELED";
                    } else if (g.getGameState() == GAME_STATE.RAINOUT) {
                        newRow[this.dataSet_Games.ScoreColumn]  = "RAINOUT";
                    } else {
                        newRow[this.dataSet_Games.ScoreColumn]  = g.getHomeScore() + "-" + g.getAwayScore(); 
                    }

                    newRow[this.dataSet_Games.StatusIconColumn]  = "";
                    // Rows are added in the sorted list order, which is the table's row order.
                    this.dataSet_Games.Rows.Add(newRow);
                } 
            }

            // Status text is set directly, so it changes only when the event handler returns and
            // the form repaints.
            this.ReportStatusLabel.Text = "Ready"; 
        }
        /// <summary>
        /// Creates a fresh report document on each call. It passes the two list selections as sort
        /// parameters, the league name as header and the page-break flag, then marks the state
        /// REFRESH so later sort changes reuse the table.
        /// </summary>
        public void loadReport() {
            //Start Generating the report!
            this.ReportStatusLabel.Text = "Generating report...";
            // The wait cursor is set on the form returned by getMom.
            Global.AppController.getMom().Cursor = Cursors.WaitCursor;

            CrystalDecisions.CrystalReports.Engine.ReportDocument report_cr = new GameReport_CR();

            report_cr.SetDataSource(this.dataSet_Games);
            report_cr.SetParameterValue("SortGroup1Param", (string)this.ReportList1.SelectedItem);
            report_cr.SetParameterValue("SortGroup2Param", (string)this.ReportList2.SelectedItem);
            report_cr.SetParameterValue("PageHeaderParam", Global.ivLeague.getName());
            report_cr.SetParameterValue("pageBreak", this.pageBreakChecker.Checked);

            CrystalDecisions.CrystalReports.Engine.ReportDocument old_cr = this.CrystalReportViewer.ReportSource as CrystalDecisions.CrystalReports.Engine.ReportDocument;
            this.CrystalReportViewer.ReportSource = report_cr;
            if (old_cr != null) {
                old_cr.Close();
                old_cr.Dispose();
            }
            setReportState(ReportMode.REFRESH);
            this.ReportStatusLabel.Text = "Ready";
            Global.AppController.getMom().Cursor = Cursors.Default;
        }
        /// <summary>
        /// Reloads data only when a data-affecting option changed; otherwise it just re-renders
        /// with the current selections.
        /// </summary>
        private void BuildButton_Click(System.Object sender, System.EventArgs e) {
            if (this.report_state == ReportMode.REBUILD) {
                this.loadDataSet();
            }
            this.loadReport();
        }
        /// <summary>
        /// The unscheduled filter is applied inside loadDataSet, so toggling it requires a reload.
        /// </summary>
        private void filterChecker_CheckedChanged(System.Object sender, System.EventArgs e) {
            this.setReportState(ReportMode.REBUILD);
        }
        private void pageBreakChecker_CheckedChanged(Object sender, EventArgs e) {
            this.setReportState(ReportMode.REBUILD);
        }

        /// <summary>
        /// Changing the first sort key repopulates the second list, which in turn regenerates the
        /// report.
        /// </summary>
        private void ReportList1_SelectedIndexChanged(System.Object sender, System.EventArgs e) {
            this.setupSubList();
        }

        /// <summary>
        /// Any second-level change regenerates the report at once, reloading first if a rebuild is
        /// pending.
        /// </summary>
        private void ReportList2_SelectedIndexChanged(System.Object sender, System.EventArgs e) {
            if (this.report_state == ReportMode.REBUILD) {
                this.loadDataSet(); 
            }
            this.loadReport();
        }

        /// <summary>
        /// Does nothing until a report has been bound. Printing also requires the registrar's
        /// checkEnabled(true) to return true.
        /// </summary>
        private void btnPrint_Click(System.Object sender, System.EventArgs e) {
            if (this.CrystalReportViewer.ReportSource == null) { 
                return;
            } else {
                if (Global.AppController.getRegistrar().checkEnabled(true)) {
                    this.CrystalReportViewer.PrintReport();
                }
            }
        }

        /// <summary>
        /// Uses the same bound-report and registrar checks as printing.
        /// </summary>
        private void btnExport_Click(System.Object sender, System.EventArgs e) {
            if (this.CrystalReportViewer.ReportSource == null) { 
                return;
            } else {
                if (Global.AppController.getRegistrar().checkEnabled(true)) {
                    this.CrystalReportViewer.ExportReport();
                }
            }
        }

        /// <summary>
        /// PrintReportDialog's way to print and export: the Build button's path, then the Print or Export button's.
        /// </summary>
        public void printReport() {
            this.BuildButton_Click(this, EventArgs.Empty);
            this.btnPrint_Click(this, EventArgs.Empty);
        }

        public void exportReport() {
            this.BuildButton_Click(this, EventArgs.Empty);
            this.btnExport_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marks the table for reload when the viewer control loads.
        /// </summary>
        private void CrystalReportViewer_Load(object sender, EventArgs e) {
            this.setReportState(ReportMode.REBUILD);
        }

        /// <summary>
        /// This handler is the one attached to pageBreakChecker's CheckedChanged event.
        /// </summary>
        private void pageBreakChecker_CheckedChanged_1(object sender, EventArgs e) {
            this.setReportState(ReportMode.REBUILD);
        }

        #region Global Stuff
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button BuildButton;
        private System.Windows.Forms.ComboBox ReportList1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// The viewer's built-in print and export buttons are hidden, so output goes only through
        /// btnPrint and btnExport.
        /// </summary>
        private CrystalDecisions.Windows.Forms.CrystalReportViewer CrystalReportViewer;
        private System.Windows.Forms.Label ReportStatusLabel;
        private System.Windows.Forms.CheckBox UnscheduledFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ReportList2;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.CheckBox pageBreakChecker;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes designer components only on an explicit dispose, not from the finalizer
            // path.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing && this.CrystalReportViewer != null && this.CrystalReportViewer.ReportSource is CrystalDecisions.CrystalReports.Engine.ReportDocument) {
                CrystalDecisions.CrystalReports.Engine.ReportDocument shown_cr = (CrystalDecisions.CrystalReports.Engine.ReportDocument)this.CrystalReportViewer.ReportSource;
                this.CrystalReportViewer.ReportSource = null;
                shown_cr.Close();
                shown_cr.Dispose();
            }

            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code" 

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
          this.splitContainer1 = new System.Windows.Forms.SplitContainer();
          this.ReportList1 = new System.Windows.Forms.ComboBox();
          this.label1 = new System.Windows.Forms.Label();
          this.BuildButton = new System.Windows.Forms.Button();
          this.splitContainer2 = new System.Windows.Forms.SplitContainer();
          this.btnPrint = new System.Windows.Forms.Button();
          this.btnExport = new System.Windows.Forms.Button();
          this.CrystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
          this.ReportStatusLabel = new System.Windows.Forms.Label();
          this.ReportList2 = new System.Windows.Forms.ComboBox();
          this.UnscheduledFilter = new System.Windows.Forms.CheckBox();
          this.label2 = new System.Windows.Forms.Label();
          this.pageBreakChecker = new System.Windows.Forms.CheckBox();
          this.splitContainer1.Panel1.SuspendLayout();
          this.splitContainer1.Panel2.SuspendLayout();
          this.splitContainer1.SuspendLayout();
          this.splitContainer2.Panel1.SuspendLayout();
          this.splitContainer2.Panel2.SuspendLayout();
          this.splitContainer2.SuspendLayout();
          this.SuspendLayout();
          // 
          // splitContainer1
          // 
          this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
          this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
          this.splitContainer1.IsSplitterFixed = true;
          this.splitContainer1.Location = new System.Drawing.Point(0, 0);
          this.splitContainer1.Name = "splitContainer1";
          this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
          // 
          // splitContainer1.Panel1
          // 
          this.splitContainer1.Panel1.Controls.Add(this.pageBreakChecker);
          this.splitContainer1.Panel1.Controls.Add(this.label2);
          this.splitContainer1.Panel1.Controls.Add(this.ReportList2);
          this.splitContainer1.Panel1.Controls.Add(this.UnscheduledFilter);
          this.splitContainer1.Panel1.Controls.Add(this.label1);
          this.splitContainer1.Panel1.Controls.Add(this.ReportList1);
          this.splitContainer1.Panel1.Controls.Add(this.BuildButton);
          // 
          // splitContainer1.Panel2
          // 
          this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
          this.splitContainer1.Size = new System.Drawing.Size(715, 570);
          this.splitContainer1.SplitterDistance = 55;
          this.splitContainer1.TabIndex = 0;
          // 
          // ReportList1
          // 
          this.ReportList1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.ReportList1.FormattingEnabled = true;
          this.ReportList1.Location = new System.Drawing.Point(143, 25);
          this.ReportList1.Name = "ReportList1";
          this.ReportList1.Size = new System.Drawing.Size(167, 21);
          this.ReportList1.TabIndex = 1;
          this.ReportList1.SelectedIndexChanged += new System.EventHandler(this.ReportList1_SelectedIndexChanged);
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Location = new System.Drawing.Point(143, 7);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(102, 13);
          this.label1.TabIndex = 5;
          this.label1.Text = "First, sort report by...";
          // 
          // BuildButton
          // 
          this.BuildButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.BuildButton.Location = new System.Drawing.Point(12, 10);
          this.BuildButton.Name = "BuildButton";
          this.BuildButton.Size = new System.Drawing.Size(125, 36);
          this.BuildButton.TabIndex = 0;
          this.BuildButton.Text = "Build Game Report";
          this.BuildButton.UseVisualStyleBackColor = true;
          this.BuildButton.Click += new System.EventHandler(this.BuildButton_Click);
          // 
          // splitContainer2
          // 
          this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
          this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
          this.splitContainer2.IsSplitterFixed = true;
          this.splitContainer2.Location = new System.Drawing.Point(0, 0);
          this.splitContainer2.Name = "splitContainer2";
          this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
          // 
          // splitContainer2.Panel1
          // 
          this.splitContainer2.Panel1.Controls.Add(this.btnExport);
          this.splitContainer2.Panel1.Controls.Add(this.btnPrint);
          this.splitContainer2.Panel1.Controls.Add(this.CrystalReportViewer);
          // 
          // splitContainer2.Panel2
          // 
          this.splitContainer2.Panel2.Controls.Add(this.ReportStatusLabel);
          this.splitContainer2.Panel2MinSize = 18;
          this.splitContainer2.Size = new System.Drawing.Size(715, 511);
          this.splitContainer2.SplitterDistance = 488;
          this.splitContainer2.TabIndex = 1;
          // 
          // btnPrint
          // 
          this.btnPrint.Location = new System.Drawing.Point(297, 3);
          this.btnPrint.Name = "btnPrint";
          this.btnPrint.Size = new System.Drawing.Size(64, 23);
          this.btnPrint.TabIndex = 2;
          this.btnPrint.Text = "Print";
          this.btnPrint.UseVisualStyleBackColor = true;
          this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
          // 
          // btnExport
          // 
          this.btnExport.Location = new System.Drawing.Point(367, 3);
          this.btnExport.Name = "btnExport";
          this.btnExport.Size = new System.Drawing.Size(64, 23);
          this.btnExport.TabIndex = 3;
          this.btnExport.Text = "Export";
          this.btnExport.UseVisualStyleBackColor = true;
          this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
          // 
          // CrystalReportViewer
          // 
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
          this.CrystalReportViewer.Load += new System.EventHandler(this.CrystalReportViewer_Load);
          // 
          // ReportStatusLabel
          // 
          this.ReportStatusLabel.AutoSize = true;
          this.ReportStatusLabel.Location = new System.Drawing.Point(12, 2);
          this.ReportStatusLabel.Name = "ReportStatusLabel";
          this.ReportStatusLabel.Size = new System.Drawing.Size(35, 13);
          this.ReportStatusLabel.TabIndex = 8;
          this.ReportStatusLabel.Text = "label1";
          // 
          // ReportList2
          // 
          this.ReportList2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.ReportList2.FormattingEnabled = true;
          this.ReportList2.Location = new System.Drawing.Point(316, 25);
          this.ReportList2.Name = "ReportList2";
          this.ReportList2.Size = new System.Drawing.Size(167, 21);
          this.ReportList2.TabIndex = 8;
          this.ReportList2.SelectedIndexChanged += new System.EventHandler(this.ReportList2_SelectedIndexChanged);
          // 
          // UnscheduledFilter
          // 
          this.UnscheduledFilter.AutoSize = true;
          this.UnscheduledFilter.Location = new System.Drawing.Point(499, 29);
          this.UnscheduledFilter.Name = "UnscheduledFilter";
          this.UnscheduledFilter.Size = new System.Drawing.Size(159, 17);
          this.UnscheduledFilter.TabIndex = 6;
          this.UnscheduledFilter.Text = "Include unscheduled games";
          this.UnscheduledFilter.UseVisualStyleBackColor = true;
          this.UnscheduledFilter.CheckedChanged += new System.EventHandler(this.filterChecker_CheckedChanged);
          // 
          // label2
          // 
          this.label2.AutoSize = true;
          this.label2.Location = new System.Drawing.Point(316, 7);
          this.label2.Name = "label2";
          this.label2.Size = new System.Drawing.Size(75, 13);
          this.label2.TabIndex = 9;
          this.label2.Text = "Then sort by...";
          // 
          // pageBreakChecker
          // 
          this.pageBreakChecker.AutoSize = true;
          this.pageBreakChecker.Location = new System.Drawing.Point(499, 10);
          this.pageBreakChecker.Name = "chkBoxPageBreak";
          this.pageBreakChecker.Size = new System.Drawing.Size(164, 17);
          this.pageBreakChecker.TabIndex = 10;
          this.pageBreakChecker.Text = "Page break every subsection";
          this.pageBreakChecker.UseVisualStyleBackColor = true;
          this.pageBreakChecker.CheckedChanged += new System.EventHandler(this.pageBreakChecker_CheckedChanged_1);
          // 
          // GameReportViewer
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(715, 570);
          this.Controls.Add(this.splitContainer1);
          this.Name = "GameReportViewer";
          this.ShowIcon = false;
          this.ShowInTaskbar = false;
          this.Text = "Game Reports";
          this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
          this.Load += new System.EventHandler(this.GameReportViewer_Load);
          this.splitContainer1.Panel1.ResumeLayout(false);
          this.splitContainer1.Panel1.PerformLayout();
          this.splitContainer1.Panel2.ResumeLayout(false);
          this.splitContainer1.ResumeLayout(false);
          this.splitContainer2.Panel1.ResumeLayout(false);
          this.splitContainer2.Panel2.ResumeLayout(false);
          this.splitContainer2.Panel2.PerformLayout();
          this.splitContainer2.ResumeLayout(false);
          this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}

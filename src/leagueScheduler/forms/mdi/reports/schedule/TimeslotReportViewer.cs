/*
 * Shows the league's time slots as a report: a row per slot with its date and time, whether it is free or assigned
 * and the assigned game's division and teams, grouped by field, each field's slots in time order. The report is
 * built when the form loads, again on each Build click or free-only change, and bound again when the page-break box
 * changes. Print and export do nothing until a report is shown and the registration check passes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

using leagueScheduler.classes;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.forms.mdi.reports.timeslotReports;

namespace leagueScheduler.forms.mdi.reports.schedule
{
    /// <summary>
    /// Builds a DataTable of time slots from Global.ivLeague in loadDataSet and binds it to a new
    /// TimeslotReport_CR in loadReport. loadReport uses _TimeslotTable as it stands, so loadDataSet
    /// must run first. Load, the Build button and the free-only box run both steps; the page-break
    /// box runs only loadReport and reuses the last table. Each new ReportDocument becomes the
    /// viewer's source before the previous one is closed and disposed, and Dispose does the same
    /// for the last one shown. printReport and exportReport go through the same handlers as the
    /// buttons.
    /// </summary>
    public class TimeslotReportViewer : Form, IReportViewer
    {
        /// <summary>
        /// The report's data source, a row per time slot; replaced on every load.
        /// </summary>
        private DataTable _TimeslotTable;

        public TimeslotReportViewer()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The form owns whatever report the viewer shows, so the source is cleared first and
            // the viewer is not left pointing at a closed document.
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
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button BuildButton;
        private System.Windows.Forms.CheckBox FreeOnlyFilter;
        private System.Windows.Forms.CheckBox chBoxPageBreak;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer CrystalReportViewer;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label ReportStatusLabel;

        /// <summary>
        /// As in the other viewers, the viewer's own print and export buttons are turned off, so output goes only
        /// through btnPrint and btnExport, which check registration.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.BuildButton = new System.Windows.Forms.Button();
            this.FreeOnlyFilter = new System.Windows.Forms.CheckBox();
            this.chBoxPageBreak = new System.Windows.Forms.CheckBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.CrystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.ReportStatusLabel = new System.Windows.Forms.Label();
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
            this.splitContainer1.Panel1.Controls.Add(this.chBoxPageBreak);
            this.splitContainer1.Panel1.Controls.Add(this.FreeOnlyFilter);
            this.splitContainer1.Panel1.Controls.Add(this.BuildButton);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(715, 570);
            this.splitContainer1.SplitterDistance = 55;
            this.splitContainer1.TabIndex = 0;
            // 
            // BuildButton
            // 
            this.BuildButton.Location = new System.Drawing.Point(12, 10);
            this.BuildButton.Name = "BuildButton";
            this.BuildButton.Size = new System.Drawing.Size(135, 36);
            this.BuildButton.TabIndex = 0;
            this.BuildButton.Text = "Build Timeslot Report";
            this.BuildButton.UseVisualStyleBackColor = true;
            this.BuildButton.Click += new System.EventHandler(this.BuildButton_Click);
            // 
            // FreeOnlyFilter
            // 
            this.FreeOnlyFilter.AutoSize = true;
            this.FreeOnlyFilter.Location = new System.Drawing.Point(166, 7);
            this.FreeOnlyFilter.Name = "FreeOnlyFilter";
            this.FreeOnlyFilter.Size = new System.Drawing.Size(140, 17);
            this.FreeOnlyFilter.TabIndex = 1;
            this.FreeOnlyFilter.Text = "Only report free time slots";
            this.FreeOnlyFilter.UseVisualStyleBackColor = true;
            this.FreeOnlyFilter.CheckedChanged += new System.EventHandler(this.BuildButton_Click);
            // 
            // chBoxPageBreak
            // 
            this.chBoxPageBreak.AutoSize = true;
            this.chBoxPageBreak.Location = new System.Drawing.Point(166, 29);
            this.chBoxPageBreak.Name = "chBoxPageBreak";
            this.chBoxPageBreak.Size = new System.Drawing.Size(158, 17);
            this.chBoxPageBreak.TabIndex = 2;
            this.chBoxPageBreak.Text = "Page break after each field";
            this.chBoxPageBreak.UseVisualStyleBackColor = true;
            this.chBoxPageBreak.CheckedChanged += new System.EventHandler(this.chBoxPageBreak_CheckedChanged);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.btnExport);
            this.splitContainer2.Panel1.Controls.Add(this.btnPrint);
            this.splitContainer2.Panel1.Controls.Add(this.CrystalReportViewer);
            this.splitContainer2.Panel2.Controls.Add(this.ReportStatusLabel);
            this.splitContainer2.Panel2MinSize = 18;
            this.splitContainer2.Size = new System.Drawing.Size(715, 511);
            this.splitContainer2.SplitterDistance = 488;
            this.splitContainer2.TabIndex = 1;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(365, 3);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(64, 23);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(295, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(64, 23);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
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
            // 
            // ReportStatusLabel
            // 
            this.ReportStatusLabel.AutoSize = true;
            this.ReportStatusLabel.Location = new System.Drawing.Point(12, 2);
            this.ReportStatusLabel.Name = "ReportStatusLabel";
            this.ReportStatusLabel.Size = new System.Drawing.Size(35, 13);
            this.ReportStatusLabel.TabIndex = 8;
            this.ReportStatusLabel.Text = "Ready";
            // 
            // TimeslotReportViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 570);
            this.Controls.Add(this.splitContainer1);
            this.Name = "TimeslotReportViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Timeslot Reports";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.TimeslotReportViewer_Load);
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

        private void TimeslotReportViewer_Load(object sender, EventArgs e)
        {
            // The table is built before the report so that loadReport binds current rows.
            loadDataSet();
            loadReport();
        }

        /// <summary>
        /// Rebuilds the table from the league: every time slot of every field (only the free ones when the box is
        /// checked), each field's slots in time order.
        /// </summary>
        public void loadDataSet()
        {
            ReportStatusLabel.Text = "Please be patient while I preload report data...";

            // A new table is made on each call instead of clearing the old one. The column names
            // are the ones TimeslotReport_CR reads: FieldName forms the groups, headed by its
            // caption as "Location: name", and the other columns are the details.
            _TimeslotTable = new DataTable("Timeslots");
            addColumn("FieldName", typeof(string), "Location");
            addColumn("SlotDate", typeof(string), "Date");
            addColumn("SlotTime", typeof(string), "Time");
            addColumn("Status", typeof(string), "Status");
            addColumn("DivisionName", typeof(string), "Division");
            addColumn("HomeTeam", typeof(string), "Home");
            addColumn("AwayTeam", typeof(string), "Away");

            foreach (Field oField in Global.ivLeague.getFieldCollection())
            {
                // Slots from all of the field's openings are gathered before sorting, so slots
                // from different openings interleave by time.
                List<TimeSlot> slots = new List<TimeSlot>();

                foreach (FieldOpening oOpening in oField.getFieldOpenings())
                {
                    foreach (TimeSlot oSlot in oOpening.getTimeSlots())
                    {
                        // With the box unchecked every slot is kept; with it checked, only slots
                        // with no game are kept.
                        if (!FreeOnlyFilter.Checked || !oSlot.isAssigned())
                            slots.Add(oSlot);
                    }
                }
                // The sort compares the full DateTime. List.Sort is not stable, so two slots at
                // the same time may come out in either order.
                slots.Sort(delegate(TimeSlot a, TimeSlot b) { return a.getTime().CompareTo(b.getTime()); });

                foreach (TimeSlot oSlot in slots)
                {
                    DateTime time = oSlot.getTime();

                    // An assigned slot takes its division and team names from its game. A free
                    // slot gets empty strings, so every row still supplies all seven values in
                    // column order. The date is written as the day name plus MM/dd/yyyy, and the
                    // time in the culture's short time pattern.
                    if (oSlot.isAssigned())
                        _TimeslotTable.Rows.Add(oField.Name, time.ToString("ddd, MM/dd/yyyy"), time.ToShortTimeString(), "Assigned",
                            oSlot.getGame().getDivision().Name, oSlot.getGame().getHomeTeam().Name, oSlot.getGame().getAwayTeam().Name);
                    else
                        _TimeslotTable.Rows.Add(oField.Name, time.ToString("ddd, MM/dd/yyyy"), time.ToShortTimeString(), "Free", "", "", "");
                }
            }

            ReportStatusLabel.Text = "Ready";
        }

        /// <summary>
        /// Adds to the current _TimeslotTable, so it only works after the table is created. A
        /// repeated name would make DataColumnCollection.Add throw.
        /// </summary>
        private void addColumn(string pName, Type pType, string pCaption)
        {
            DataColumn column = _TimeslotTable.Columns.Add(pName, pType);
            column.Caption = pCaption;
        }

        public void loadReport()
        {
            ReportStatusLabel.Text = "Generating report...";
            Global.AppController.getMom().Cursor = Cursors.WaitCursor;

            // The old report is taken before the swap and disposed only after the viewer holds the
            // new one.
            ReportDocument oldReport = CrystalReportViewer.ReportSource as ReportDocument;
            ReportDocument report = new TimeslotReport_CR();
            report.SetDataSource(_TimeslotTable);
            // These parameter names must match the ones TimeslotReport_CR reads. PageBreakParam is
            // passed as a bool, which the report tests with true.Equals.
            report.SetParameterValue("PageHeaderParam", Global.ivLeague.getName());
            report.SetParameterValue("PageBreakParam", chBoxPageBreak.Checked);

            CrystalReportViewer.ReportSource = report;
            if (oldReport != null)
            {
                oldReport.Close();
                oldReport.Dispose();
            }

            ReportStatusLabel.Text = "Ready";
            Global.AppController.getMom().Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reads the league again, so slots and games changed since the last build show.
        /// </summary>
        private void BuildButton_Click(object sender, EventArgs e)
        {
            loadDataSet();
            loadReport();
        }

        private void chBoxPageBreak_CheckedChanged(object sender, EventArgs e)
        {
            // A page-break change only alters a parameter, so the existing table is bound again.
            // Before the first load there is no table, and nothing is built.
            if (_TimeslotTable != null)
                loadReport();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Nothing is printed until a report has been bound.
            if (CrystalReportViewer.ReportSource == null)
                return;

            //We can print only if we are registered
            if (!Global.AppController.getRegistrar().checkEnabled(true))
                return;

            CrystalReportViewer.PrintReport();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Nothing is exported until a report has been bound.
            if (CrystalReportViewer.ReportSource == null)
                return;

            //We can export only if we are registered
            if (!Global.AppController.getRegistrar().checkEnabled(true))
                return;

            CrystalReportViewer.ExportReport();
        }

        /// <summary>
        /// PrintReportDialog's way to print and export: the Build button's path, then the Print or Export button's.
        /// </summary>
        public void printReport()
        {
            // Rebuilds from the current league data and checkbox states before printing, so the
            // output reflects edits made since the last build.
            BuildButton_Click(this, EventArgs.Empty);
            btnPrint_Click(this, EventArgs.Empty);
        }

        public void exportReport()
        {
            BuildButton_Click(this, EventArgs.Empty);
            btnExport_Click(this, EventArgs.Empty);
        }
    }
}

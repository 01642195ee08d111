/*
 * File > Print (titled "Print Reports") and File > Export > Reports ("Export Reports"): pick one of the Report
 * Builder's reports and print or export it. The report opens in its viewer as from the Report Builder menu
 * (ReportLoader.openViewer), is built with the viewer's settings and goes out through the viewer's own Print or
 * Export path, which asks for a full registration first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace leagueScheduler.forms.mdi.reports
{
    /// <summary>
    /// Building the dialog sets its title and preselects the first report. Print and Export turn
    /// the selected position into a ReportLoader code, open that viewer, close this dialog and hand
    /// off to the viewer, so the output runs from a viewer that stays open in the main window.
    /// </summary>
    public class PrintReportDialog : Form
    {
        /// <summary>
        /// ReportLoader's codes of the reports in the list, in the list's order (the Report Builder menu's).
        /// </summary>
        private static readonly int[] REPORT_CODES = { 1, 3, 4, 2 };

        /// <summary>
        /// Without a title the dialog is the File &gt; Print one.
        /// </summary>
        public PrintReportDialog() : this("Print Reports")
        {
        }

        public PrintReportDialog(string pTitle)
        {
            InitializeComponent();
            this.Text = pTitle;
            // Preselecting Games sets SelectedIndex to 0, so a button pressed at once still
            // indexes REPORT_CODES.
            this.ReportList.SelectedIndex = 0;
        }

        private IReportViewer openReport()
        {
            // Position maps to code: Rankings, fourth in the list at index 3, maps to code 2.
            return ReportLoader.openViewer(REPORT_CODES[ReportList.SelectedIndex]);
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            IReportViewer viewer = openReport();
            this.Close();
            viewer.printReport();
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            IReportViewer viewer = openReport();
            this.Close();
            viewer.exportReport();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Designer generated code
        private Label label1;
        private ListBox ReportList;
        private Button PrintButton;
        private Button ExportButton;
        private Button CloseButton;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.ReportList = new ListBox();
            this.PrintButton = new Button();
            this.ExportButton = new Button();
            this.CloseButton = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(82, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Choose a report:";
            // 
            // ReportList
            // 
            this.ReportList.FormattingEnabled = true;
            this.ReportList.Items.AddRange(new object[] {
                "Games",
                "Teams",
                "Timeslots",
                "Rankings"});
            this.ReportList.Location = new Point(12, 28);
            this.ReportList.Name = "ReportList";
            this.ReportList.Size = new Size(180, 69);
            this.ReportList.TabIndex = 1;
            // 
            // PrintButton
            // 
            this.PrintButton.Location = new Point(205, 28);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new Size(75, 23);
            this.PrintButton.TabIndex = 2;
            this.PrintButton.Text = "Print...";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new EventHandler(this.PrintButton_Click);
            // 
            // ExportButton
            // 
            this.ExportButton.Location = new Point(205, 57);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new Size(75, 23);
            this.ExportButton.TabIndex = 3;
            this.ExportButton.Text = "Export...";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new EventHandler(this.ExportButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Location = new Point(205, 104);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(75, 23);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // 
            // PrintReportDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(292, 139);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ReportList);
            this.Controls.Add(this.PrintButton);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintReportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Print Reports";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

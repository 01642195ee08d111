/*
 * Stands in for Crystal Reports' viewer control CrystalDecisions.Windows.Forms.CrystalReportViewer, which can't be
 * had here. It shows the ReportDocument set as its ReportSource as text: the report's page header, then its groups
 * and rows as the report lays them out, one section per page break. PrintReport asks for a printer and prints those
 * sections through System.Drawing.Printing, the page header on top of every page; ExportReport asks for a file and
 * writes the report's rows to it in the order shown (.csv: every column of the data table, headed by the column
 * captions) or the report's text (.txt). The viewer's own Print and Export buttons, on its tool bar, follow
 * ShowPrintButton and ShowExportButton; the tool bar stays when both are hidden, as a form may place its own buttons
 * over it. Selection formulas are not supported: only the empty formula (all rows) is taken.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private ReportDocument ivReport;
        private List<List<string>> ivSections = new List<List<string>>();
        private List<DataRow> ivRows = new List<DataRow>();
        private int ivActiveViewIndex = -1;
        private string ivSelectionFormula = "";
        private string ivViewTimeSelectionFormula = "";
        private bool ivShowPrintButton = true;
        private bool ivShowExportButton = true;

        // Printing state: the section and the line within it where the next page starts.
        private int ivPrintSection;
        private int ivPrintLine;

        private ToolStrip ToolBar;
        private ToolStripButton PrintButton;
        private ToolStripButton ExportButton;
        private TextBox ReportText;

        public CrystalReportViewer()
        {
            InitializeComponent();
        }

        #region Properties
        public object ReportSource
        {
            get
            {
                return ivReport;
            }
            set
            {
                if (value != null && !(value is ReportDocument))
                    throw new ArgumentException("The report source must be a ReportDocument.");

                ivReport = (ReportDocument)value;
                showReport();
            }
        }

        /// <summary>
        /// The stand-in shows the report in one view; the index is kept as set.
        /// </summary>
        public int ActiveViewIndex
        {
            get { return ivActiveViewIndex; }
            set { ivActiveViewIndex = value; }
        }

        public bool ShowPrintButton
        {
            get { return ivShowPrintButton; }
            set { ivShowPrintButton = value; showButtons(); }
        }

        public bool ShowExportButton
        {
            get { return ivShowExportButton; }
            set { ivShowExportButton = value; showButtons(); }
        }

        private void showButtons()
        {
            PrintButton.Visible = ivShowPrintButton;
            ExportButton.Visible = ivShowExportButton;
        }

        public string SelectionFormula
        {
            get { return ivSelectionFormula; }
            set { ivSelectionFormula = checkFormula(value); }
        }

        public string ViewTimeSelectionFormula
        {
            get { return ivViewTimeSelectionFormula; }
            set { ivViewTimeSelectionFormula = checkFormula(value); }
        }

        private static string checkFormula(string pFormula)
        {
            if (!string.IsNullOrEmpty(pFormula))
                throw new NotSupportedException("The report viewer stand-in takes no selection formula.");
            return "";
        }
        #endregion

        /// <summary>
        /// Lays the report out again and shows it; a null source shows nothing.
        /// </summary>
        private void showReport()
        {
            ivSections = new List<List<string>>();
            ivRows = new List<DataRow>();
            if (ivReport == null)
            {
                ReportText.Text = "";
                return;
            }

            ivReport.render(ivSections, ivRows);

            StringBuilder text = new StringBuilder();
            for (int i = 0; i < ivSections.Count; i++)
            {
                if (i > 0)
                    text.AppendLine(new string('-', 60) + " page break");
                text.AppendLine(ivReport.getPageHeader());
                text.AppendLine();
                foreach (string line in ivSections[i])
                    text.AppendLine(line);
            }
            ReportText.Text = text.ToString();
        }

        #region Printing
        public void PrintReport()
        {
            if (ivReport == null)
                return;

            PrintDocument document = new PrintDocument();
            document.DocumentName = ivReport.getPageHeader();
            document.BeginPrint += new PrintEventHandler(this.document_BeginPrint);
            document.PrintPage += new PrintPageEventHandler(this.document_PrintPage);

            PrintDialog dialog = new PrintDialog();
            dialog.Document = document;
            dialog.UseEXDialog = true;
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                document.Print();
            }
            catch (Exception e)
            {
                MessageBox.Show("The report could not be printed: " + e.Message, "Print Report");
            }
        }

        private void document_BeginPrint(object sender, PrintEventArgs e)
        {
            ivPrintSection = 0;
            ivPrintLine = 0;
        }

        /// <summary>
        /// Prints the page header, then the lines of the current section that fit; a section that ends ends the page.
        /// </summary>
        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font headerFont = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold))
            using (Font lineFont = new Font(FontFamily.GenericMonospace, 9F))
            {
                float y = e.MarginBounds.Top;
                e.Graphics.DrawString(ivReport.getPageHeader(), headerFont, Brushes.Black, e.MarginBounds.Left, y);
                y += headerFont.GetHeight(e.Graphics) * 2;

                float lineHeight = lineFont.GetHeight(e.Graphics);
                // At least one line goes on each page, so a page too small for more still moves on.
                List<string> section = ivSections[ivPrintSection];
                int printed = 0;
                while (ivPrintLine < section.Count && (y + lineHeight <= e.MarginBounds.Bottom || printed == 0))
                {
                    e.Graphics.DrawString(section[ivPrintLine], lineFont, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight;
                    ivPrintLine++;
                    printed++;
                }

                if (ivPrintLine >= section.Count)
                {
                    ivPrintSection++;
                    ivPrintLine = 0;
                }
                e.HasMorePages = ivPrintSection < ivSections.Count;
            }
        }
        #endregion

        #region Exporting
        public void ExportReport()
        {
            if (ivReport == null)
                return;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Export Report";
            dialog.Filter = "Comma separated values (*.csv)|*.csv|Text (*.txt)|*.txt";
            dialog.AddExtension = true;
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                if (Path.GetExtension(dialog.FileName).Equals(".txt", StringComparison.OrdinalIgnoreCase))
                    File.WriteAllText(dialog.FileName, ReportText.Text);
                else
                    writeRows(dialog.FileName);
            }
            catch (Exception e)
            {
                MessageBox.Show("The report could not be exported: " + e.Message, "Export Report");
            }
        }

        private void writeRows(string pFileName)
        {
            DataTable data = ivReport.getDataSource();
            using (StreamWriter writer = new StreamWriter(pFileName, false, Encoding.UTF8))
            {
                List<string> fields = new List<string>();
                foreach (DataColumn column in data.Columns)
                    fields.Add(csvField(column.Caption));
                writer.WriteLine(string.Join(",", fields.ToArray()));

                foreach (DataRow row in ivRows)
                {
                    fields.Clear();
                    foreach (DataColumn column in data.Columns)
                        fields.Add(csvField(row[column].ToString()));
                    writer.WriteLine(string.Join(",", fields.ToArray()));
                }
            }
        }

        private static string csvField(string pValue)
        {
            if (pValue.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return pValue;
            return "\"" + pValue.Replace("\"", "\"\"") + "\"";
        }
        #endregion

        private void PrintButton_Click(object sender, EventArgs e)
        {
            PrintReport();
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            ExportReport();
        }

        private void InitializeComponent()
        {
            this.ToolBar = new ToolStrip();
            this.PrintButton = new ToolStripButton();
            this.ExportButton = new ToolStripButton();
            this.ReportText = new TextBox();
            this.ToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolBar
            // 
            this.ToolBar.Items.AddRange(new ToolStripItem[] {
                this.PrintButton,
                this.ExportButton});
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.GripStyle = ToolStripGripStyle.Hidden;
            // 
            // PrintButton
            // 
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Text = "Print";
            this.PrintButton.Click += new EventHandler(this.PrintButton_Click);
            // 
            // ExportButton
            // 
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Text = "Export";
            this.ExportButton.Click += new EventHandler(this.ExportButton_Click);
            // 
            // ReportText
            // 
            this.ReportText.BackColor = SystemColors.Window;
            this.ReportText.Dock = DockStyle.Fill;
            this.ReportText.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.ReportText.Multiline = true;
            this.ReportText.Name = "ReportText";
            this.ReportText.ReadOnly = true;
            this.ReportText.ScrollBars = ScrollBars.Both;
            this.ReportText.WordWrap = false;
            // 
            // CrystalReportViewer
            // 
            this.Controls.Add(this.ReportText);
            this.Controls.Add(this.ToolBar);
            this.Name = "CrystalReportViewer";
            this.Size = new Size(400, 300);
            this.ToolBar.ResumeLayout(false);
            this.ToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

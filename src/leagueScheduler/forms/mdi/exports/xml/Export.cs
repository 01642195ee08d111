/*
 * File > Export > Raw Data: the user picks one of the raw formats (LUSA 1.4 text, LUSA 2.0 XML,
 * LUSA 2.1 XML, CSV, iCal) and a file, and Export writes the current league to it through the
 * matching LeagueFactory.exportAs* method, which shows its own message when writing fails.
 * Changing the format changes the extension of the file name already entered; Browse opens a save
 * dialog filtered on the chosen format.
 */
using System;
using System.IO;
using System.Windows.Forms;

using leagueScheduler.classes;
using leagueScheduler.classes.league;

namespace leagueScheduler.forms.mdi.exports.xml
{
    public partial class Export : Form
    {
        public Export()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The save dialog filter of the checked format; its first extension is the one given to
        /// the file name.
        /// </summary>
        private String getFilter()
        {
            if (rbLusa14.Checked)
                return "LUSA 1.4 Text Files (*.txt)|*.txt";
            if (rbLusa20.Checked || rbLusa21.Checked)
                return "LUSA XML Files (*.xml)|*.xml";
            if (rbCsv.Checked)
                return "CSV Files (*.csv)|*.csv";
            return "iCal Files (*.ics)|*.ics";
        }

        private String getExtension()
        {
            String lFilter = getFilter();
            return lFilter.Substring(lFilter.LastIndexOf("*") + 1);
        }

        private void Export_Load(object sender, EventArgs e)
        {
            // A league that has been saved offers its own name beside it.
            if (Global.ivLeague.hasSavedFilePath())
            {
                txtFile.Text = Path.ChangeExtension(Global.ivLeague.getSavedFilePath(), getExtension());
            }
        }

        private void format_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked && txtFile.Text.Trim() != "")
            {
                txtFile.Text = Path.ChangeExtension(txtFile.Text.Trim(), getExtension());
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog lDialog = new SaveFileDialog();
            lDialog.Filter = getFilter() + "|All Files (*.*)|*.*";
            lDialog.DefaultExt = getExtension();
            lDialog.AddExtension = true;
            if (txtFile.Text.Trim() != "")
            {
                lDialog.FileName = Path.GetFileName(txtFile.Text.Trim());
                String lFolder = Path.GetDirectoryName(txtFile.Text.Trim());
                if (lFolder != "" && Directory.Exists(lFolder))
                {
                    lDialog.InitialDirectory = lFolder;
                }
            }
            if (lDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtFile.Text = lDialog.FileName;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            String lFile = txtFile.Text.Trim();
            if (lFile == "")
            {
                MessageBox.Show(this, "Please choose the file to export to.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Global.AppController.mousePointerToHourGlass();
            try
            {
                if (rbLusa14.Checked)
                    LeagueFactory.exportAsLUSA14(lFile);
                else if (rbLusa20.Checked)
                    LeagueFactory.exportAsLUSA20(lFile);
                else if (rbLusa21.Checked)
                    LeagueFactory.exportAsLUSA21(lFile);
                else if (rbCsv.Checked)
                    LeagueFactory.exportAsCSV(lFile);
                else
                    LeagueFactory.exportAsICal(lFile);
            }
            finally
            {
                Global.AppController.mousePointerToNormal();
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

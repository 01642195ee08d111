/*
 * Opens a report of the Report Builder menu: a small window that says the report is loading while it creates the
 * report's viewer from its code (1 Games, 2 Rankings, 3 Teams, 4 Timeslots), places it in the main window and shows
 * it. The viewers start minimized, so whatever their Load handlers build is built out of sight; once shown, the
 * viewer is restored and the loader closes. PrintReportDialog opens its reports the same way, through openViewer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.forms.mdi.reports.ranking;
using leagueScheduler.forms.mdi.reports.schedule;

namespace leagueScheduler.forms.mdi.reports
{
    public class ReportLoader : Form
    {
        private int ivCode;

        public ReportLoader(int pCode)
        {
            InitializeComponent();
            ivCode = pCode;
        }

        /// <summary>
        /// Shows the viewer of a report code as a child of the main window, so it closes with the league's other
        /// windows, and restores it once its Load handler has run.
        /// </summary>
        public static IReportViewer openViewer(int pCode)
        {
            Form viewer;

            switch (pCode)
            {
                case 1:
                    viewer = new GameReportViewer();
                    break;
                case 2:
                    viewer = new RankingReportViewer();
                    break;
                case 3:
                    viewer = new TeamReportViewer();
                    break;
                case 4:
                    viewer = new TimeslotReportViewer();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("pCode", pCode, "Report codes are 1 to 4.");
            }

            // Mono restores a form that was shown minimized to the size of its minimized bar, so the designed size
            // is put back after the restore.
            Size size = viewer.Size;
            Global.AppController.makeMDIChild(viewer);
            viewer.Show();
            viewer.WindowState = FormWindowState.Normal;
            viewer.Size = size;

            return (IReportViewer)viewer;
        }

        private void ReportLoader_Shown(object sender, EventArgs e)
        {
            // The message is painted before the viewer's Load handler takes the thread.
            this.Refresh();
            openViewer(ivCode);
            this.Close();
        }

        #region Designer generated code
        private Label LoadingLabel;

        private void InitializeComponent()
        {
            this.LoadingLabel = new Label();
            this.SuspendLayout();
            // 
            // LoadingLabel
            // 
            this.LoadingLabel.Dock = DockStyle.Fill;
            this.LoadingLabel.Name = "LoadingLabel";
            this.LoadingLabel.TabIndex = 0;
            this.LoadingLabel.Text = "Loading the report, please wait...";
            this.LoadingLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ReportLoader
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(260, 60);
            this.ControlBox = false;
            this.Controls.Add(this.LoadingLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ReportLoader";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Report Builder";
            this.Shown += new EventHandler(this.ReportLoader_Shown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

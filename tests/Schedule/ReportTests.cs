/*
 * My Schedule > Report Builder: the Games, Teams, Timeslots and Rankings viewers as ReportLoader
 * opens them, and Balancing; Division Rankings (RankingPointsOptions) changes the points and the
 * tiebreak the Rankings report orders by, and marks the league changed on OK only.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.mdi.reports;
using leagueScheduler.forms.mdi.reports.ranking;
using tests.Program;
using Xunit;

namespace tests.Schedule
{
    public class ReportTests
    {
        public ReportTests()
        {
            TestLeague.setUp();
        }

        /// <summary>
        /// The viewer of a Report Builder code as ReportLoader opens it; the main window is not
        /// shown here, so the viewer's Load is raised as showing it raises it.
        /// </summary>
        private static IReportViewer open(int pCode)
        {
            IReportViewer viewer = ReportLoader.openViewer(pCode);
            ScheduleView.call(viewer, "OnLoad", System.EventArgs.Empty);
            return viewer;
        }

        private static ReportDocument report(IReportViewer pViewer)
        {
            return (ReportDocument)((CrystalReportViewer)ScheduleView.get(pViewer, "CrystalReportViewer")).ReportSource;
        }

        [Fact]
        public void each_report_holds_the_leagues_games_teams_and_slots()
        {
            using (new ScheduleView())
            {
                Assert.Equal(12, report(open(1)).getDataSource().Rows.Count);
                IReportViewer teams = open(3);
                ScheduleView.click(teams, "BuildButton_Click");
                Assert.Equal(24, report(teams).getDataSource().Rows.Count);
                Assert.Equal(32, report(open(4)).getDataSource().Rows.Count);
                Assert.Equal(8, report(open(2)).getDataSource().Rows.Count);

                // Balancing, by field, for the first division: no field is allowed, so both count.
                using (BalancingReports balancing = new BalancingReports())
                {
                    ((ComboBox)ScheduleView.get(balancing, "comboBoxDivisions")).SelectedIndex = 0;
                    DataGridView grid = (DataGridView)ScheduleView.get(balancing, "dataGridView");
                    Assert.Equal(new[] { "Field1", "Field2", "Unscheduled" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                    for (int team = 1; team <= 4; team++)
                    {
                        Assert.Equal(3, grid.Rows.Cast<DataGridViewRow>().Sum(r => (int)r.Cells[team].Value));
                    }
                }
            }
        }

        [Fact]
        public void division_rankings_points_and_tiebreak_order_the_rankings_report()
        {
            using (new ScheduleView())
            {
                // Two wins of one division by teams that do not meet: 5-0 and 1-0.
                Division division = (Division)Global.ivLeague.getDivisions()[0];
                Game big = division.getGames().Cast<Game>().First();
                Game small = division.getGames().Cast<Game>().First(g => g.getHomeTeam() != big.getHomeTeam() && g.getHomeTeam() != big.getAwayTeam()
                    && g.getAwayTeam() != big.getHomeTeam() && g.getAwayTeam() != big.getAwayTeam());
                big.setHomeScore(5);
                big.setGameState(GAME_STATE.HOME_WIN);
                small.setHomeScore(1);
                small.setGameState(GAME_STATE.HOME_WIN);

                // As My Schedule > Division Rankings: the dialog edits a copy, kept when accepted;
                // Cancel leaves the league unchanged and OK marks it changed.
                Global.ivLeague.setDirty(false);
                Global.ivLeague.getFieldCollection().setDirty(false);
                using (RankingPointsOptions cancelled = new RankingPointsOptions())
                {
                    cancelled.initForm((RankingPoints)Global.ivLeague.getRankingPoints().Clone());
                    cancelled.setFormResult(new FormResult());
                    ScheduleView.click(cancelled, "CancButton_Click");
                }
                Assert.False(Global.ivLeague.isDirty());
                FormResult result = new FormResult();
                using (RankingPointsOptions options = new RankingPointsOptions())
                {
                    options.initForm((RankingPoints)Global.ivLeague.getRankingPoints().Clone());
                    options.setFormResult(result);
                    ((NumericUpDown)ScheduleView.get(options, "WinPoints")).Value = 3;
                    ((ComboBox)ScheduleView.get(options, "TiebreakList")).SelectedItem = "Most Points For";
                    ScheduleView.click(options, "OKButton_Click");
                    Assert.True(result.isAccepted());
                    Assert.True(Global.ivLeague.isDirty());
                    Global.ivLeague.setRankingPoints(options.getRankingPoints());
                }

                ReportDocument rankings = report(open(2));
                DataRow bigRow = rankings.getDataSource().Rows.Cast<DataRow>().Single(r => (string)r["DivisionName"] == division.Name && (string)r["TeamName"] == big.getHomeTeam().Name);
                DataRow smallRow = rankings.getDataSource().Rows.Cast<DataRow>().Single(r => (string)r["DivisionName"] == division.Name && (string)r["TeamName"] == small.getHomeTeam().Name);
                Assert.Equal(3, bigRow["RankingPoints"]);
                Assert.Equal(3, smallRow["RankingPoints"]);
                Assert.True(rankings.compareRows(bigRow, smallRow) < 0);
                Assert.True(rankings.compareRows(smallRow, bigRow) > 0);
            }
        }
    }
}

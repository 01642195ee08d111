/*
 * The team schedule report over the report engine's ReportDocument, filled by TeamReportViewer with its games table,
 * which holds a row per team side of a game (DuplicateFlag "0" the home team's, "1" the away team's). Each team's
 * games form one group, in date and time order with unscheduled games last, under the league name passed as
 * "PageHeaderParam"; "PageBreakParam" true puts each team on its own page.
 */
using System;
using System.Data;
using System.Globalization;
using CrystalDecisions.CrystalReports.Engine;
using leagueScheduler.forms.mdi.reports.gameReports;

namespace leagueScheduler.forms.mdi.reports.teamReports
{
    public class TeamReport_CR : ReportDocument
    {
        public override string getPageHeader()
        {
            return getParameterValue("PageHeaderParam") + " - Team Schedules";
        }

        public override string[] getGroups(DataRow pRow)
        {
            GameDataSet.GamesDataTable games = (GameDataSet.GamesDataTable)getDataSource();
            DataColumn team = pRow[games.DuplicateFlagColumn].ToString() == "1" ? games.AwayTeamColumn : games.HomeTeamColumn;

            return new string[] { "Team: " + pRow[team] + " (" + pRow[games.DivisionNameColumn] + ")" };
        }

        public override DataColumn[] getDetailColumns()
        {
            GameDataSet.GamesDataTable games = (GameDataSet.GamesDataTable)getDataSource();
            return new DataColumn[] { games.GameDateColumn, games.GameTimeColumn, games.FieldNameColumn,
                games.HomeTeamColumn, games.AwayTeamColumn, games.ScoreColumn };
        }

        public override int compareRows(DataRow pRow1, DataRow pRow2)
        {
            return getGameTime(pRow1).CompareTo(getGameTime(pRow2));
        }

        public override bool getPageBreak()
        {
            return true.Equals(getParameterValue("PageBreakParam"));
        }

        /// <summary>
        /// The viewer writes the date as MM/dd/yyyy and the time in the culture's short time pattern; an
        /// unscheduled game ("--") sorts last.
        /// </summary>
        private DateTime getGameTime(DataRow pRow)
        {
            GameDataSet.GamesDataTable games = (GameDataSet.GamesDataTable)getDataSource();
            DateTime date, time;

            if (!DateTime.TryParseExact(pRow[games.GameDateColumn].ToString(), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return DateTime.MaxValue;
            if (DateTime.TryParse(pRow[games.GameTimeColumn].ToString(), out time))
                date = date.Add(time.TimeOfDay);
            return date;
        }
    }
}

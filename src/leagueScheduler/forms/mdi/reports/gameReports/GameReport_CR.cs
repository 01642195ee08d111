/*
 * The game schedule report over the report engine's ReportDocument, filled by GameReportViewer with its games table.
 * The rows are grouped by the two sort keys the viewer passes, "SortGroup1Param" then "SortGroup2Param" (Date,
 * Location or Division; an unset key adds no group), under the league name passed as "PageHeaderParam". The grouped
 * columns leave the detail lines, and "pageBreak" true puts each first-level group on its own page.
 */
using System.Collections.Generic;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace leagueScheduler.forms.mdi.reports.gameReports
{
    public class GameReport_CR : ReportDocument
    {
        public override string getPageHeader()
        {
            return getParameterValue("PageHeaderParam") + " - Game Schedule";
        }

        public override string[] getGroups(DataRow pRow)
        {
            List<string> groups = new List<string>();
            foreach (DataColumn column in getGroupColumns())
                groups.Add(column.Caption + ": " + pRow[column]);
            return groups.ToArray();
        }

        public override DataColumn[] getDetailColumns()
        {
            GameDataSet.GamesDataTable games = (GameDataSet.GamesDataTable)getDataSource();
            List<DataColumn> columns = new List<DataColumn>(new DataColumn[] {
                games.GameDateColumn, games.GameTimeColumn, games.FieldNameColumn, games.DivisionNameColumn,
                games.HomeTeamColumn, games.AwayTeamColumn, games.ScoreColumn });

            foreach (DataColumn column in getGroupColumns())
                columns.Remove(column);
            return columns.ToArray();
        }

        public override bool getPageBreak()
        {
            return true.Equals(getParameterValue("pageBreak"));
        }

        private List<DataColumn> getGroupColumns()
        {
            GameDataSet.GamesDataTable games = (GameDataSet.GamesDataTable)getDataSource();
            List<DataColumn> columns = new List<DataColumn>();

            foreach (string parameter in new string[] { "SortGroup1Param", "SortGroup2Param" })
            {
                switch ((string)getParameterValue(parameter))
                {
                    case "Date":
                        columns.Add(games.GameDateColumn);
                        break;
                    case "Location":
                        columns.Add(games.FieldNameColumn);
                        break;
                    case "Division":
                        columns.Add(games.DivisionNameColumn);
                        break;
                }
            }
            return columns;
        }
    }
}

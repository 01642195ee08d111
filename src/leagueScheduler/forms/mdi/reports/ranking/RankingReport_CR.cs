/*
 * The division rankings report over the report engine's ReportDocument, filled by RankingReportViewer with a row per
 * team (DivisionName, TeamName, RankingPoints, Wins, Losses, Ties, PointsFor, PointsAgainst). Each division's teams
 * form one group, highest ranking points first; teams level on points are ordered by the tiebreak passed as
 * "TiebreakParam", the index of one of RankingPoints.getTiebreakStrings (most wins, fewest losses, most points for,
 * fewest points against, best point differential). The league name passed as "PageHeaderParam" heads the pages;
 * "PageBreakParam" true puts each division on its own page.
 */
using System.Collections.Generic;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace leagueScheduler.forms.mdi.reports.ranking
{
    public class RankingReport_CR : ReportDocument
    {
        public override string getPageHeader()
        {
            return getParameterValue("PageHeaderParam") + " - Division Rankings";
        }

        public override string[] getGroups(DataRow pRow)
        {
            DataColumn division = getDataSource().Columns["DivisionName"];
            return new string[] { division.Caption + ": " + pRow[division] };
        }

        public override DataColumn[] getDetailColumns()
        {
            List<DataColumn> columns = new List<DataColumn>();
            foreach (DataColumn column in getDataSource().Columns)
            {
                if (column.ColumnName != "DivisionName")
                    columns.Add(column);
            }
            return columns.ToArray();
        }

        public override int compareRows(DataRow pRow1, DataRow pRow2)
        {
            int result = compareDown(pRow1, pRow2, "RankingPoints");
            if (result != 0)
                return result;

            switch ((int)getParameterValue("TiebreakParam"))
            {
                case 0:
                    return compareDown(pRow1, pRow2, "Wins");
                case 1:
                    return -compareDown(pRow1, pRow2, "Losses");
                case 2:
                    return compareDown(pRow1, pRow2, "PointsFor");
                case 3:
                    return -compareDown(pRow1, pRow2, "PointsAgainst");
                case 4:
                    return differential(pRow2).CompareTo(differential(pRow1));
                default:
                    return 0;
            }
        }

        private static int differential(DataRow pRow)
        {
            return (int)pRow["PointsFor"] - (int)pRow["PointsAgainst"];
        }

        /// <summary>
        /// Orders the row with the higher value of the column first.
        /// </summary>
        private static int compareDown(DataRow pRow1, DataRow pRow2, string pColumn)
        {
            return ((int)pRow2[pColumn]).CompareTo((int)pRow1[pColumn]);
        }

        public override bool getPageBreak()
        {
            return true.Equals(getParameterValue("PageBreakParam"));
        }
    }
}

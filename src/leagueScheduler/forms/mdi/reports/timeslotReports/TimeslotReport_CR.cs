/*
 * The time slot report over the report engine's ReportDocument, filled by TimeslotReportViewer with a table of the
 * league's time slots (FieldName, SlotDate, SlotTime, Status "Free" or "Assigned", and the assigned game's
 * DivisionName, HomeTeam and AwayTeam). Each field's slots form one group, in the table's (time) order, under the
 * league name passed as "PageHeaderParam"; "PageBreakParam" true puts each field on its own page.
 */
using System.Collections.Generic;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace leagueScheduler.forms.mdi.reports.timeslotReports
{
    public class TimeslotReport_CR : ReportDocument
    {
        public override string getPageHeader()
        {
            return getParameterValue("PageHeaderParam") + " - Time Slots";
        }

        public override string[] getGroups(DataRow pRow)
        {
            DataColumn field = getDataSource().Columns["FieldName"];
            return new string[] { field.Caption + ": " + pRow[field] };
        }

        public override DataColumn[] getDetailColumns()
        {
            List<DataColumn> columns = new List<DataColumn>();
            foreach (DataColumn column in getDataSource().Columns)
            {
                if (column.ColumnName != "FieldName")
                    columns.Add(column);
            }
            return columns.ToArray();
        }

        public override bool getPageBreak()
        {
            return true.Equals(getParameterValue("PageBreakParam"));
        }
    }
}

/*
 * Stands in for Crystal Reports' report engine class CrystalDecisions.CrystalReports.Engine.ReportDocument, which
 * can't be had here. A plain report renderer: a report holds one data table (SetDataSource) and named parameter
 * values (SetParameterValue). The report class derived from it says, from those, what the report shows: its page
 * header, the groups each row falls in (outer first), the detail columns, the order of the rows inside a group and
 * whether each outer group starts a new page. render lays the rows out as text for CrystalReportViewer, which shows,
 * prints and exports them. Groups come in the order their first row has in the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        private DataTable ivData;
        private Dictionary<string, object> ivParameters = new Dictionary<string, object>();

        public void SetDataSource(DataTable pData)
        {
            ivData = pData;
        }

        public void SetParameterValue(string pName, object pValue)
        {
            ivParameters[pName] = pValue;
        }

        /// <summary>
        /// Lets go of the data table and parameter values; the report shows nothing after this.
        /// </summary>
        public void Close()
        {
            ivData = null;
            ivParameters.Clear();
        }

        public DataTable getDataSource()
        {
            return ivData;
        }

        /// <summary>
        /// A parameter that was never set reads as null.
        /// </summary>
        protected object getParameterValue(string pName)
        {
            object value;
            ivParameters.TryGetValue(pName, out value);
            return value;
        }

        #region The layout, given by the report class
        public virtual string getPageHeader()
        {
            return "";
        }

        /// <summary>
        /// The group headings a row falls under, outer group first; none puts every row in one list.
        /// </summary>
        public virtual string[] getGroups(DataRow pRow)
        {
            return new string[0];
        }

        public virtual DataColumn[] getDetailColumns()
        {
            DataColumn[] columns = new DataColumn[ivData.Columns.Count];
            ivData.Columns.CopyTo(columns, 0);
            return columns;
        }

        /// <summary>
        /// Orders two rows of one group; 0 keeps the table's order.
        /// </summary>
        public virtual int compareRows(DataRow pRow1, DataRow pRow2)
        {
            return 0;
        }

        public virtual bool getPageBreak()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Lays the report out: each section is one run of lines that starts on a new page (one section unless the
        /// report breaks pages after each outer group); the rows come back in the order the report shows them.
        /// </summary>
        internal void render(List<List<string>> pSections, List<DataRow> pRows)
        {
            Group root = new Group();
            if (ivData != null)
            {
                foreach (DataRow row in ivData.Rows)
                    root.add(getGroups(row), 0, row);
            }

            DataColumn[] columns = ivData == null ? new DataColumn[0] : getDetailColumns();
            int[] widths = new int[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                widths[i] = columns[i].Caption.Length;
                if (ivData != null)
                {
                    foreach (DataRow row in ivData.Rows)
                        widths[i] = Math.Max(widths[i], row[columns[i]].ToString().Length);
                }
            }

            if (getPageBreak() && root.Children.Count > 0)
            {
                foreach (Group outer in root.Children)
                {
                    List<string> section = new List<string>();
                    outer.write(section, 0, columns, widths, this, pRows);
                    pSections.Add(section);
                }
            }
            else
            {
                List<string> section = new List<string>();
                root.write(section, -1, columns, widths, this, pRows);
                pSections.Add(section);
            }
        }

        /// <summary>
        /// One group of the report: its heading, its inner groups in order of appearance and its own rows.
        /// </summary>
        private class Group
        {
            public string Name;
            public List<Group> Children = new List<Group>();
            public List<DataRow> Rows = new List<DataRow>();

            public void add(string[] pPath, int pLevel, DataRow pRow)
            {
                if (pLevel == pPath.Length)
                {
                    Rows.Add(pRow);
                    return;
                }
                Group child = Children.Find(delegate(Group g) { return g.Name == pPath[pLevel]; });
                if (child == null)
                {
                    child = new Group();
                    child.Name = pPath[pLevel];
                    Children.Add(child);
                }
                child.add(pPath, pLevel + 1, pRow);
            }

            public void write(List<string> pLines, int pLevel, DataColumn[] pColumns, int[] pWidths, ReportDocument pReport, List<DataRow> pRows)
            {
                string indent = new string(' ', Math.Max(0, pLevel) * 2);
                if (pLevel >= 0)
                    pLines.Add(indent + Name);

                if (Rows.Count > 0)
                {
                    // A stable sort, so rows the report class counts as equal keep the table's order.
                    List<KeyValuePair<int, DataRow>> ordered = new List<KeyValuePair<int, DataRow>>();
                    for (int i = 0; i < Rows.Count; i++)
                        ordered.Add(new KeyValuePair<int, DataRow>(i, Rows[i]));
                    ordered.Sort(delegate(KeyValuePair<int, DataRow> a, KeyValuePair<int, DataRow> b)
                    {
                        int result = pReport.compareRows(a.Value, b.Value);
                        return result != 0 ? result : a.Key.CompareTo(b.Key);
                    });

                    string detailIndent = indent + (pLevel >= 0 ? "  " : "");
                    StringBuilder heading = new StringBuilder(detailIndent);
                    for (int i = 0; i < pColumns.Length; i++)
                        heading.Append(pColumns[i].Caption.PadRight(pWidths[i] + 2));
                    pLines.Add(heading.ToString().TrimEnd());

                    foreach (KeyValuePair<int, DataRow> entry in ordered)
                    {
                        StringBuilder line = new StringBuilder(detailIndent);
                        for (int i = 0; i < pColumns.Length; i++)
                            line.Append(entry.Value[pColumns[i]].ToString().PadRight(pWidths[i] + 2));
                        pLines.Add(line.ToString().TrimEnd());
                        pRows.Add(entry.Value);
                    }
                }

                foreach (Group child in Children)
                    child.write(pLines, pLevel + 1, pColumns, pWidths, pReport, pRows);

                if (pLevel >= 0)
                    pLines.Add("");
            }
        }
    }
}

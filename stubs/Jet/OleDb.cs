/*
 * Stand-in for System.Data.OleDb over the Jet 4.0 provider (Microsoft.Jet.OLEDB.4.0), which the
 * league files (.leag) are written and read through. Neither Jet nor a working OleDb exists under
 * Mono, so these classes take the same calls and hand the work to SQLite through Mono.Data.Sqlite.
 * Only what the program calls is here: OleDbConnection (open, close), OleDbCommand (CommandText,
 * ExecuteNonQuery, ExecuteReader), its parameters (AddWithValue, Add with OleDbType.Date, Clear;
 * bound by position to the ? marks, names ignored, as Jet does) and OleDbDataReader (Read, Close,
 * the value of a column by name). Values come back as Jet gives them: Int32 for integer columns,
 * Boolean for Yes/No, DateTime for dates, String for text, DBNull for a missing value. Jet's
 * "DELETE * FROM" is taken as "DELETE FROM", and text written into a date column by an INSERT is
 * read as a date in the current culture, as Jet converts it. The file is opened with an in-memory
 * journal, so nothing is left beside it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// The only OleDb type the program names: Date, for parameters that carry a DateTime.
    /// </summary>
    public enum OleDbType
    {
        Date = 7
    }

    /// <summary>
    /// The database file named by the Data Source of a Jet connection string, opened as SQLite.
    /// Shared by the connection and the ADOX catalog.
    /// </summary>
    internal static class JetFile
    {
        public static String dataSourceOf(String pConnectionString)
        {
            DbConnectionStringBuilder lBuilder = new DbConnectionStringBuilder();
            lBuilder.ConnectionString = pConnectionString;
            object lSource;
            if (!lBuilder.TryGetValue("Data Source", out lSource) || String.IsNullOrEmpty((String)lSource))
            {
                throw new ArgumentException("The connection string names no Data Source.");
            }
            return (String)lSource;
        }

        /// <summary>
        /// Opens pPath; the journal is kept in memory so no -journal file appears beside the
        /// league while it is written, and a copy of the closed file is always whole.
        /// </summary>
        public static SqliteConnection open(String pPath, Boolean pFailIfMissing)
        {
            SqliteConnectionStringBuilder lBuilder = new SqliteConnectionStringBuilder();
            lBuilder.DataSource = pPath;
            lBuilder.FailIfMissing = pFailIfMissing;
            SqliteConnection lConnection = new SqliteConnection(lBuilder.ConnectionString);
            lConnection.Open();
            using (SqliteCommand lCommand = lConnection.CreateCommand())
            {
                lCommand.CommandText = "PRAGMA journal_mode=MEMORY";
                lCommand.ExecuteNonQuery();
            }
            return lConnection;
        }
    }

    public sealed class OleDbConnection : IDisposable
    {
        private String ivConnectionString;
        private SqliteConnection ivSqlite;
        // Per table, the names of its date columns, read once from the file.
        private Dictionary<String, List<String>> ivDateColumns = new Dictionary<String, List<String>>(StringComparer.OrdinalIgnoreCase);

        public OleDbConnection(String pConnectionString)
        {
            ivConnectionString = pConnectionString;
        }

        /// <summary>
        /// Like Jet, refuses a file that does not exist instead of making an empty one.
        /// </summary>
        public void Open()
        {
            if (ivSqlite != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            String lPath = JetFile.dataSourceOf(ivConnectionString);
            if (!File.Exists(lPath))
            {
                throw new FileNotFoundException("Could not find file '" + lPath + "'.", lPath);
            }
            ivSqlite = JetFile.open(lPath, true);
        }

        public void Close()
        {
            if (ivSqlite != null)
            {
                ivSqlite.Close();
                ivSqlite.Dispose();
                ivSqlite = null;
            }
            ivDateColumns.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        internal SqliteConnection getSqlite(String pCaller)
        {
            if (ivSqlite == null)
            {
                throw new InvalidOperationException(pCaller + " requires an open and available Connection.");
            }
            return ivSqlite;
        }

        internal List<String> getDateColumns(String pTable)
        {
            List<String> lColumns;
            if (!ivDateColumns.TryGetValue(pTable, out lColumns))
            {
                lColumns = new List<String>();
                using (SqliteCommand lCommand = ivSqlite.CreateCommand())
                {
                    lCommand.CommandText = "PRAGMA table_info(\"" + pTable.Replace("\"", "\"\"") + "\")";
                    using (SqliteDataReader lReader = lCommand.ExecuteReader())
                    {
                        while (lReader.Read())
                        {
                            if (String.Equals(lReader["type"].ToString(), "DATETIME", StringComparison.OrdinalIgnoreCase))
                            {
                                lColumns.Add(lReader["name"].ToString());
                            }
                        }
                    }
                }
                ivDateColumns[pTable] = lColumns;
            }
            return lColumns;
        }
    }

    public sealed class OleDbParameter
    {
        private object ivValue;

        internal OleDbParameter(object pValue)
        {
            ivValue = pValue;
        }

        public object Value
        {
            get { return ivValue; }
            set { ivValue = value; }
        }
    }

    /// <summary>
    /// Jet binds parameters by their order, so the names are not kept.
    /// </summary>
    public sealed class OleDbParameterCollection
    {
        internal List<OleDbParameter> ivList = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(String pName, object pValue)
        {
            OleDbParameter lParameter = new OleDbParameter(pValue);
            ivList.Add(lParameter);
            return lParameter;
        }

        /// <summary>
        /// The type is not kept: the Value set afterwards carries it (a DateTime for Date).
        /// </summary>
        public OleDbParameter Add(String pName, OleDbType pType)
        {
            return AddWithValue(pName, null);
        }

        public void Clear()
        {
            ivList.Clear();
        }
    }

    /// <summary>
    /// Holds no SQLite command between calls: each Execute makes its own, and a reader frees its
    /// command when closed, so a command stays usable after Dispose, as the program reuses them.
    /// </summary>
    public sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex DELETE_ALL = new Regex(@"^\s*DELETE\s+\*\s+FROM\s", RegexOptions.IgnoreCase);
        private static readonly Regex INSERT = new Regex(@"^\s*INSERT\s+INTO\s+(\w+)\s*\(([^)]*)\)\s*VALUES\s*\((.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private OleDbConnection ivConnection;
        private String ivCommandText = "";
        private OleDbParameterCollection ivParameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbConnection Connection
        {
            get { return ivConnection; }
            set { ivConnection = value; }
        }

        public String CommandText
        {
            get { return ivCommandText; }
            set { ivCommandText = value ?? ""; }
        }

        public OleDbParameterCollection Parameters
        {
            get { return ivParameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand lCommand = buildCommand("ExecuteNonQuery"))
            {
                return lCommand.ExecuteNonQuery();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            SqliteCommand lCommand = buildCommand("ExecuteReader");
            try
            {
                return new OleDbDataReader(lCommand.ExecuteReader(), lCommand);
            }
            catch
            {
                lCommand.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
        }

        private SqliteCommand buildCommand(String pCaller)
        {
            if (ivConnection == null)
            {
                throw new InvalidOperationException(pCaller + ": Connection property has not been initialized.");
            }
            SqliteConnection lSqlite = ivConnection.getSqlite(pCaller);

            String lSql = DELETE_ALL.Replace(ivCommandText, "DELETE FROM ", 1);
            List<object> lValues = new List<object>();
            foreach (OleDbParameter lParameter in ivParameters.ivList)
            {
                lValues.Add(lParameter.Value);
            }
            lSql = convertDateText(lSql, lValues);

            SqliteCommand lCommand = lSqlite.CreateCommand();
            lCommand.CommandText = lSql;
            foreach (object lValue in lValues)
            {
                SqliteParameter lParameter = new SqliteParameter();
                lParameter.Value = lValue ?? DBNull.Value;
                lCommand.Parameters.Add(lParameter);
            }
            return lCommand;
        }

        /// <summary>
        /// Jet turns text written into a date column into a date, reading it in the current
        /// culture. For an INSERT whose column list names date columns, a text value given there,
        /// as a literal or through a ? parameter, is parsed here and bound as a DateTime in its
        /// place (pValues is changed to match). Text that is no date fails as Jet's type mismatch.
        /// </summary>
        private String convertDateText(String pSql, List<object> pValues)
        {
            Match lMatch = INSERT.Match(pSql);
            if (!lMatch.Success)
            {
                return pSql;
            }
            List<String> lDateColumns = ivConnection.getDateColumns(lMatch.Groups[1].Value);
            if (lDateColumns.Count == 0)
            {
                return pSql;
            }
            String[] lColumns = lMatch.Groups[2].Value.Split(',');
            List<String> lTokens = splitValues(lMatch.Groups[3].Value);
            if (lColumns.Length != lTokens.Count)
            {
                return pSql;
            }

            Boolean lChanged = false;
            List<object> lValues = new List<object>();
            int lNext = 0;
            for (int i = 0; i < lTokens.Count; i++)
            {
                String lToken = lTokens[i].Trim();
                Boolean lIsDate = lDateColumns.Exists(c => String.Equals(c, lColumns[i].Trim(), StringComparison.OrdinalIgnoreCase));
                if (lToken == "?")
                {
                    if (lNext >= pValues.Count)
                    {
                        return pSql;
                    }
                    object lValue = pValues[lNext++];
                    if (lIsDate && lValue is String)
                    {
                        lValue = toDate((String)lValue);
                    }
                    lValues.Add(lValue);
                }
                else if (lIsDate && lToken.Length >= 2 && lToken[0] == '\'' && lToken[lToken.Length - 1] == '\'')
                {
                    lValues.Add(toDate(lToken.Substring(1, lToken.Length - 2).Replace("''", "'")));
                    lTokens[i] = "?";
                    lChanged = true;
                }
            }
            pValues.Clear();
            pValues.AddRange(lValues);
            if (!lChanged)
            {
                return pSql;
            }
            return pSql.Substring(0, lMatch.Groups[3].Index) + String.Join(",", lTokens.ToArray()) +
                   pSql.Substring(lMatch.Groups[3].Index + lMatch.Groups[3].Length);
        }

        private static DateTime toDate(String pText)
        {
            DateTime lDate;
            if (!DateTime.TryParse(pText, CultureInfo.CurrentCulture, DateTimeStyles.None, out lDate))
            {
                throw new InvalidCastException("Data type mismatch in criteria expression: '" + pText + "' is not a date.");
            }
            return lDate;
        }

        /// <summary>
        /// Splits the text of a VALUES list at the commas that are outside quoted strings.
        /// </summary>
        private static List<String> splitValues(String pValues)
        {
            List<String> lTokens = new List<String>();
            StringBuilder lToken = new StringBuilder();
            Boolean lQuoted = false;
            foreach (char c in pValues)
            {
                if (c == '\'')
                {
                    lQuoted = !lQuoted;
                }
                if (c == ',' && !lQuoted)
                {
                    lTokens.Add(lToken.ToString());
                    lToken.Length = 0;
                }
                else
                {
                    lToken.Append(c);
                }
            }
            lTokens.Add(lToken.ToString());
            return lTokens;
        }
    }

    public sealed class OleDbDataReader
    {
        private SqliteDataReader ivReader;
        private SqliteCommand ivCommand;

        internal OleDbDataReader(SqliteDataReader pReader, SqliteCommand pCommand)
        {
            ivReader = pReader;
            ivCommand = pCommand;
        }

        public Boolean Read()
        {
            return ivReader.Read();
        }

        /// <summary>
        /// The columns are declared as INT, BIT, DATETIME and NVARCHAR/NTEXT, so SQLite hands back
        /// Int32, Boolean, DateTime and String, or DBNull for a missing value.
        /// </summary>
        public object this[String pName]
        {
            get { return ivReader[pName]; }
        }

        public void Close()
        {
            if (ivReader != null)
            {
                ivReader.Close();
                ivReader = null;
                ivCommand.Dispose();
            }
        }
    }
}

/*
 * Stand-in for ADOX, the ADO Extensions for DDL COM library (Microsoft ADO Ext. for DDL and
 * Security), which createTemplateDB uses to make an empty Jet database and define its tables.
 * There is no ADOX or Jet here, so the catalog makes an SQLite file through Mono.Data.Sqlite,
 * which the OleDb stand-in then reads and writes. Only what the program calls: Catalog.Create,
 * Catalog.Tables.Append, Table.Name, Table.Columns.Append(name, type, size) and the DataTypeEnum
 * members used, and Catalog.ActiveConnection, whose Close closes the catalog. Column types
 * are declared so SQLite hands back the types Jet gives: adInteger as INT (Int32), adBoolean
 * as BIT NOT NULL DEFAULT 0 (Boolean, never null like a Jet Yes/No column), adDate as
 * DATETIME (DateTime), adVarWChar and adLongVarWChar as text (String).
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace ADOX
{
    public enum DataTypeEnum
    {
        adInteger = 3,
        adDate = 7,
        adBoolean = 11,
        adVarWChar = 202,
        adLongVarWChar = 203
    }

    public class Catalog
    {
        private Tables ivTables = new Tables();

        public Tables Tables
        {
            get { return ivTables; }
        }

        /// <summary>
        /// The catalog's connection to the file Create made; once it is closed, Append refuses.
        /// </summary>
        public object ActiveConnection
        {
            get { return new Connection(ivTables); }
        }

        /// <summary>
        /// Makes the database file named by the connection string's Data Source; as Jet does, an
        /// existing file is refused rather than overwritten.
        /// </summary>
        public void Create(String ConnectString)
        {
            String lPath = JetFile.dataSourceOf(ConnectString);
            if (File.Exists(lPath))
            {
                throw new COMException("Database already exists.");
            }
            JetFile.open(lPath, false).Close();
            ivTables.ivDataSource = lPath;
        }
    }

    public class Connection
    {
        private Tables ivTables;

        internal Connection(Tables pTables)
        {
            ivTables = pTables;
        }

        public void Close()
        {
            ivTables.ivDataSource = null;
        }
    }

    public class Tables
    {
        internal String ivDataSource;

        /// <summary>
        /// Creates the table in the catalog's database with the columns appended to it so far.
        /// </summary>
        public void Append(Table Item)
        {
            if (ivDataSource == null)
            {
                throw new InvalidOperationException("Operation is not allowed when the object is closed.");
            }
            SqliteConnection lConnection = JetFile.open(ivDataSource, true);
            try
            {
                using (SqliteCommand lCommand = lConnection.CreateCommand())
                {
                    lCommand.CommandText = "CREATE TABLE " + quote(Item.Name) + " (" +
                                           String.Join(", ", Item.Columns.ivDefinitions.ToArray()) + ")";
                    lCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                lConnection.Close();
            }
        }

        internal static String quote(String pName)
        {
            return "\"" + pName.Replace("\"", "\"\"") + "\"";
        }
    }

    public class Table
    {
        private String ivName;
        private Columns ivColumns = new Columns();

        public String Name
        {
            get { return ivName; }
            set { ivName = value; }
        }

        public Columns Columns
        {
            get { return ivColumns; }
        }
    }

    public class Columns
    {
        internal List<String> ivDefinitions = new List<String>();

        public void Append(String Item, DataTypeEnum Type, int DefinedSize)
        {
            String lType;
            switch (Type)
            {
                case DataTypeEnum.adInteger: lType = "INT"; break;
                case DataTypeEnum.adBoolean: lType = "BIT NOT NULL DEFAULT 0"; break;
                case DataTypeEnum.adDate: lType = "DATETIME"; break;
                case DataTypeEnum.adVarWChar: lType = "NVARCHAR(" + DefinedSize + ")"; break;
                case DataTypeEnum.adLongVarWChar: lType = "NTEXT"; break;
                default: throw new ArgumentException("Type not supported: " + Type);
            }
            ivDefinitions.Add(Tables.quote(Item) + " " + lType);
        }
    }
}

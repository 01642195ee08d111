/*
 * Saves the whole current league to a Jet database file, reloads it, and writes it out as
 * tab-separated text, CSV and two XML layouts, all through static methods that read or replace the
 * shared state in Global. load reads the single APPLICATION row into Global, hands the open
 * connection to League.load for the rest of the data, then checks the registrar's team limit
 * before taking a backup and reopening the wizard. save backs up the file, rebuilds it with
 * createTemplateDB when it is missing or older than Global.VERSION, wipes every table with
 * emptyAllTables, writes APPLICATION and lets League.persist write the rest. Each export has a
 * file-name overload that opens a writer and a writer overload that does the work; errors go to
 * message boxes instead of being thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.OleDb;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.participants;
using System.Xml;
using leagueScheduler.forms;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.mdi;
using System.Collections;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using ADOX;

namespace leagueScheduler.classes.league {
    /// <summary>
    /// Holds no instance state; every method works on Global.ivLeague and the other Global fields,
    /// so calling load replaces what every export and save afterwards will read.
    /// </summary>
    public class LeagueFactory {
        /// <summary>
        /// Returns true if file was successfully loaded, in null, invalid file.
        /// </summary>
        public static Boolean load(String pFile) {
            Boolean lRetVal;
            OleDbConnection lOleConnection = null;
            League lPreviousLeague = Global.ivLeague;
            APPLICATION_MODE lPreviousMode = Global.ivApplicationMode;
            try {
                Global.AppController.mousePointerToHourGlass();
                if (SystemUtils.doesFileExist(pFile, true)) {
                    lRetVal = true;
                    // Uses the Jet provider with empty credentials and Mode=Share Deny None, so
                    // the file is opened without denying other readers or writers; save opens the
                    // same way.
                    lOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=;User ID=; "+
                    "Data Source=" + pFile + ";Mode=Share Deny None");

                    lOleConnection.Open();
                    OleDbCommand lOleCommand = new OleDbCommand();
                    lOleCommand.Connection = lOleConnection;
                    lOleCommand.CommandText = "SELECT * FROM APPLICATION";

                    OleDbDataReader lReader = lOleCommand.ExecuteReader();
                    // The APPLICATION table holds one row, written by save; the result of Read is
                    // not checked, so an empty table makes the field reads below throw, and the
                    // outer catch turns that into a message and a false result.
                    lReader.Read();

                    // The trimmed stored version is kept so a later save can compare it with
                    // Global.VERSION and rebuild an older file; CreateDate is kept for the
                    // CREATEDATE element of the XML exports.
                    Global.ivStoredVersion = lReader["Version"].ToString().Trim();
                    Global.ivStoredDate = (DateTime)lReader["CreateDate"];
                    // CurrentMode holds the integer value of APPLICATION_MODE, since save writes
                    // (int)lAppMode; the unboxing cast only round-trips while the enum members
                    // keep their numbers, and a null column makes it throw into the catch below.
                    Global.ivApplicationMode = (APPLICATION_MODE)(lReader["CurrentMode"]);

                    // If it is in DIRECTWIZARD mode, 
                    // trick it back into CLASSIC WIZARD mode 
                    // both modes use the same screens. However,
                    // It needs to behave differently when the
                    // Prev and Next buttons are clicked.
                    if (Global.ivApplicationMode == APPLICATION_MODE.DIRECTACCESS_WIZARD) {
                        Global.ivApplicationMode = APPLICATION_MODE.CLASSIC_WIZARD;
                    }

                    // WizScreen is read now because the reader is closed before the league loads;
                    // it is used at the end to reopen the wizard on the screen that was showing at
                    // save time.
                    Int32 lWizardScreen = (Int32)(lReader["WizScreen"]);
                    // The current league is replaced here, before its remaining data has been
                    // read; if League.load throws, the previous league and mode are put back and
                    // load returns false.
                    Global.ivLeague = new League();
                    Global.ivLeague.setName(lReader["LeagueName"].ToString().Trim());
                    Global.ivLeague.getFieldCollection().setFieldType(lReader["FieldType"].ToString().Trim());
                    // The reader is closed before the same connection is passed to League.load,
                    // which reads the remaining tables through it.
                    lReader.Close();
                    Global.ivLeague.load(lOleConnection);
                    // The database is not used after League.load, so the connection is closed
                    // before the team-limit check and the backup copy.
                    lOleConnection.Close();

                    // Sums the teams of all divisions; e.g. divisions of 8, 10 and 6 teams give
                    // 24, which passes a limit of 24 and fails a limit of 20, since only a count
                    // strictly above the limit is refused.
                    Int32 lTeamCnt = 0;
                    foreach (Division div in Global.ivLeague.getDivisions()) {
                        lTeamCnt += div.getTeamCollection().Count;
                    }

                    if (lTeamCnt > Global.AppController.getRegistrar().getTeamLimit()) {
                        Global.ivLeague = lPreviousLeague;
                        // Both answers end the same way: the mode becomes NO_SCHEDULE and load
                        // returns false. Yes only adds the Upgrade dialog, shown modally over the
                        // window returned by getMom. The finally block below still restores the
                        // mouse pointer on these early returns.
                        if (DialogResult.Yes == MessageBox.Show("The requested action can’t be performed because: \n " +
                                                                 "\r-" + Global.AppController.getRegistrar().getTeamLimit() +
                                                                 " Team Limit \n" +
                                                                "\n" +
                                                                "Would you like to upgrade now?",
                                                                "Upgrade Required",
                                                                MessageBoxButtons.YesNo,
                                                                MessageBoxIcon.None,
                                                                MessageBoxDefaultButton.Button1)) {
                            Upgrade upgradeDialog = new Upgrade();
                            upgradeDialog.ShowDialog(Global.AppController.getMom());
                            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                            return (false);
                        } else {
                            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                            return (false);
                        }
                    }

                    // A second backup with the .bak2 extension is taken only after a load that
                    // passed the team limit, so it copies a file that last loaded; save writes its
                    // own backup to .bak, so the two never overwrite each other. Copy failures are
                    // swallowed and the load still succeeds.
                    try {
                        if (SystemUtils.doesFileExist(pFile, false)) {
                            String lBackupFile = Path.ChangeExtension(pFile, ".bak2");
                            File.Copy(pFile, lBackupFile, true);
                        }
                    } catch (Exception) {
                        // IGNORE
                    }

                    // Reopens the wizard on the saved screen only in CLASSIC_WIZARD mode, which
                    // after the remap above also covers files saved in DIRECTACCESS_WIZARD mode;
                    // any other mode starts no wizard here.
                    if (Global.ivApplicationMode == APPLICATION_MODE.CLASSIC_WIZARD) {
                        Global.AppController.initClassicWizard((int)lWizardScreen);
                    } else if (Global.ivApplicationMode == APPLICATION_MODE.DIRECTACCESS_WIZARD)
                    {
                        Global.AppController.jumpToWizard(lWizardScreen);
                    }

                } else {
                    // A missing file shows its own message, returns false and skips every Global
                    // change made above, so the previous league stays current.
                    MessageBox.Show("Unable to locate file.");
                    lRetVal = false;
                }
            } catch (Exception x) {
                Global.ivLeague = lPreviousLeague;
                Global.ivApplicationMode = lPreviousMode;
                // Any exception while opening, reading or loading shows the file path with the
                // exception message and returns false; exceptions are never passed on to the
                // caller.
                lRetVal = false;
                String lExceptionString = "";
                lExceptionString = "Problem loading " + pFile + System.Environment.NewLine +
                                    x.Message + System.Environment.NewLine;
                MessageBox.Show(lExceptionString);
            } finally {
                // Runs on every exit, including the early returns after the team-limit dialog, so
                // the hourglass pointer set at the top is always put back.
                if (lOleConnection != null) {
                    lOleConnection.Dispose();
                }
                Global.AppController.mousePointerToNormal();
            }
            return (lRetVal);
        }

        /// <summary>
        /// Writes the whole current league to pFile and returns true, or shows a message and
        /// returns false when a step inside the main try throws. The order matters: back up, delete
        /// an outdated file, create the schema if absent, empty every table, write the APPLICATION
        /// row, then let League.persist write the league on the same connection. Each save replaces
        /// the stored rows completely instead of merging with them.
        /// </summary>
        public static Boolean save(String pFile) {
            OleDbConnection lOleConnection = null;
            OleDbCommand lOleCommand = new OleDbCommand();
            String lSql;
            DateTime lDateTime;
            Int32 lWizardScreen = 0;
            // Starts true and is set false only in the catch blocks, so any path that finishes the
            // try reports success.
            Boolean lRetVal = true;

            String lBackupFile = "";
            Global.AppController.mousePointerToHourGlass();
            try {
                // Copies the existing file to the same name with .bak before anything changes,
                // overwriting an older .bak; the catch blocks below copy it back when writing
                // fails. A failed copy is ignored and the save carries on.
                if (SystemUtils.doesFileExist(pFile, false)) {
                    lBackupFile = Path.ChangeExtension(pFile, ".bak");
                    File.Copy(pFile, lBackupFile, true);
                }
            } catch (Exception) {
                // IGNORE
            }

            // If storedversion < Version, delete db
            if ((Global.ivStoredVersion.CompareTo(Global.VERSION) < 0) && (SystemUtils.doesFileExist(pFile, false))) {
                // String.CompareTo compares the version strings as text with culture rules, not as
                // numbers; e.g. a file stored as 2.0 under version 2.1 compares below and is
                // deleted, so the next step recreates it with the current tables. The .bak copy is
                // then the only copy of the old data. This runs outside the try, so a failing
                // delete propagates out of save.
                File.Delete(pFile);
            }

            // If not exist
            if (!(SystemUtils.doesFileExist(pFile,false))) {
                // createTemplateDB makes an empty database holding every table; like the delete
                // above it runs outside the try, so a failure here reaches the caller instead of a
                // message box.
                createTemplateDB(pFile);
            }

            try {
                // Have to open a connection that doesn't open
                // a lock on the db.
                lOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=;User ID=; "+
                    "Data Source=" + pFile + ";Mode=Share Deny None");
                // Opens the file whether it was just created or already existed; in both cases
                // every table is emptied next, so an old file and a fresh template leave the same
                // starting point.
                lOleConnection.Open();

                // Blow out everything in the tables.
                emptyAllTables(lOleConnection);

                // emptyAllTables builds and disposes its own command, so this one is only wired to
                // the connection now, for the APPLICATION insert.
                lOleCommand.Connection = lOleConnection;

                // Write over all the tables.
                // APPLICATION table
                lDateTime = DateTime.Now;

                // lAppMode is a local copy, so the mode written to the file can differ from
                // Global.ivApplicationMode without changing the running mode. In either wizard
                // mode the current screen number is saved so load can return to it; in other modes
                // WizScreen stays 0.
                APPLICATION_MODE lAppMode = Global.ivApplicationMode;
                if ((lAppMode == APPLICATION_MODE.CLASSIC_WIZARD) || (lAppMode == APPLICATION_MODE.DIRECTACCESS_WIZARD)) {
                    lWizardScreen = Global.AppController.getClassicWizard().getCurrentScreenNum();
                    // A direct-access wizard that still has a next screen is saved as
                    // GAME_INTERFACE, so a reload opens without the wizard; one on its last screen
                    // keeps DIRECTACCESS_WIZARD, which load then maps to CLASSIC_WIZARD.
                    if ((lAppMode == APPLICATION_MODE.DIRECTACCESS_WIZARD) && Global.AppController.getClassicWizard().hasNext()) {
                        lAppMode = APPLICATION_MODE.GAME_INTERFACE;
                    }
                }

                // OleDb binds the ? markers by position and ignores the @ names, so the parameters
                // added below must stay in the column order listed here.
                lSql = "INSERT INTO APPLICATION (Version,CreateDate,CurrentMode,WizScreen,LeagueName,FieldType) "
                                + "values (?, ?, ?, ?, ?, ?)";

                lOleCommand.CommandText = lSql;
                lOleCommand.Parameters.AddWithValue("@Version", Global.VERSION);
                // CreateDate is given OleDbType.Date explicitly so the DateTime goes to Jet as a
                // date value; it records the time of this save, not of first creation, and
                // overwrites the value load read.
                lOleCommand.Parameters.Add("@CreateDate", OleDbType.Date).Value = lDateTime;
                lOleCommand.Parameters.AddWithValue("@CurrentMode", (int)lAppMode);
                lOleCommand.Parameters.AddWithValue("@WizScreen", lWizardScreen);
                // A null league name or field type is written as an empty string; load trims both
                // values again on the way back in.
                lOleCommand.Parameters.AddWithValue("@LeagueName", Global.ivLeague.getName() ?? String.Empty);
                lOleCommand.Parameters.AddWithValue("@FieldType", Global.ivLeague.getFieldCollection().getFieldType() ?? String.Empty);
                lOleCommand.ExecuteNonQuery();

                // Recording the current version once the APPLICATION row is written means a second
                // save in the same session does not delete and rebuild the file again.
                Global.ivStoredVersion = Global.VERSION;
                Global.ivStoredDate = lDateTime;

                // Only the command is disposed; the connection stays open for League.persist,
                // which writes the league's own rows after the APPLICATION row.
                lOleCommand.Dispose();

                // Write the actual league record.
                Global.ivLeague.persist(lOleConnection);

                // The connection is closed and disposed only after persist has returned without an
                // exception.
                lOleConnection.Close();
                lOleConnection.Dispose();

                if (Global.AppController.getRegistrar().checkEnabled(false)) {
                    writeLUSAFile(pFile);
                }
            } catch (SqlException lSqlException) {
                lRetVal = false;
                String lExceptionString = "";
                lExceptionString = "Problem saving " + pFile + System.Environment.NewLine +
                                    lSqlException.Message + System.Environment.NewLine;
                if (lOleConnection != null) {
                    lOleConnection.Close();
                }
                if (SystemUtils.doesFileExist(lBackupFile, false)) {
                    File.Copy(lBackupFile, pFile, true);
                    lExceptionString += "Backup file has been restored.";
                }
                MessageBox.Show(lExceptionString);
            } catch (Exception x) {
                // Any failure inside the try, such as a table missing from an older file that
                // emptyAllTables tries to clear, sets false and copies the .bak file back over
                // pFile when one exists, undoing the partial write; the message says whether that
                // restore happened.
                lRetVal = false;
                String lExceptionString = "";
                lExceptionString = "Problem saving " + pFile + System.Environment.NewLine +
                                    x.Message + System.Environment.NewLine;
                if (lOleConnection != null) {
                    lOleConnection.Close();
                }
                if (SystemUtils.doesFileExist(lBackupFile,false)) {
                    File.Copy(lBackupFile, pFile, true);
                    lExceptionString += "Backup file has been restored.";
                }
                MessageBox.Show(lExceptionString);
            } finally {
                // Restores the pointer on every path through the try, whether the save succeeded
                // or a catch restored the backup.
                Global.AppController.mousePointerToNormal();
            }

            return (lRetVal);
        }

        /// <summary>
        /// Creates a new Jet database at pFile through an ADOX catalog and defines every table the
        /// league uses, with columns only and no keys, indexes or relations, so ID uniqueness and
        /// links between tables rest on the code that writes them. Always returns true; a failure
        /// throws instead. The table set must match emptyAllTables, and a change to it needs a
        /// higher Global.VERSION, because save rebuilds a file only when its stored version
        /// compares lower.
        /// </summary>
        public static Boolean createTemplateDB(String pFile) {

            ADOX.Catalog cat = new ADOX.Catalog();

            // Catalog.Create makes the database file itself; save calls this method only after
            // checking that pFile does not exist.
            cat.Create("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+pFile);

            ADOX.Table lTable = null;

            #region APPLICATION Table
            // APPLICATION Table
            lTable = new ADOX.Table();

            // Holds the single row written by save and read by load; the INSERT in save names its
            // columns, so their order here is not what binds the values.
            lTable.Name = "APPLICATION";
            lTable.Columns.Append("Version", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("CreateDate", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("CurrentMode", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("WizScreen", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("LeagueName", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("FieldType", DataTypeEnum.adVarWChar, 128);
            cat.Tables.Append(lTable);
            #endregion APPLICATION Table

            #region FIELDS Table
            // FIELDS Table
            lTable = new ADOX.Table();
            // FIELDS pairs an integer ID with a name of up to 128 characters, the length given to
            // every adVarWChar column in this schema.
            lTable.Name = "FIELDS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Name", DataTypeEnum.adVarWChar, 128);
            cat.Tables.Append(lTable);
            #endregion FIELDS Table

            #region FIELD_OPENINGS Table
            // FIELD_OPENINGS Table
            lTable = new ADOX.Table();
            // adDate columns hold a date and a time of day together, so DateBegin and DateEnd can
            // carry both parts of an opening.
            lTable.Name = "FIELD_OPENINGS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DateBegin", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("DateEnd", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("FieldID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TimeshareID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion FIELD_OPENINGS

            #region TIMESLOTS Table
            // TIMESLOTS Table
            lTable = new ADOX.Table();
            // TIMESLOTS carries FieldOpeningID, FieldID and GameID as plain integers beside its
            // StartTime; nothing in the schema ties them to the ID columns of other tables.
            lTable.Name = "TIMESLOTS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FieldOpeningID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FieldID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("StartTime", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("GameID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion TIMESLOTS

            #region TIMESHARE
            // TIMESHARE Table
            lTable = new ADOX.Table();
            // GameLength is a text column rather than a number or date.
            lTable.Name = "TIMESHARE";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Name", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("GameLength", DataTypeEnum.adVarWChar, 128);
            cat.Tables.Append(lTable);
            #endregion TIMESHARE

            #region DIVISIONS
            // DIVISIONS Table
            lTable = new ADOX.Table();
            // Dirty and UsesConferences are Jet Yes/No columns created from adBoolean.
            lTable.Name = "DIVISIONS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivName", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Dirty", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("UsesConferences", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("TimeShareID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion DIVISIONS

            #region TEAMS
            // TEAMS Table
            lTable = new ADOX.Table();
            // TEAMS stores DivisionID, NameID and ConferenceID as plain integers next to the team
            // name.
            lTable.Name = "TEAMS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Name", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("NameID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("ConferenceID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion TEAMS

            #region TEAM_HOME_MAP
            // TEAM_HOME_MAP Table
            lTable = new ADOX.Table();
            // TEAM_HOME_MAP and TEAM_TRAVEL_MAP have no ID column of their own; each row is one
            // TeamID and FieldID pair.
            lTable.Name = "TEAM_HOME_MAP";
            lTable.Columns.Append("TeamID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FieldID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion TEAM_HOME_MAP

            #region TEAM_TRAVEL_MAP
            // TEAM_TRAVEL_MAP Table
            lTable = new ADOX.Table();
            lTable.Name = "TEAM_TRAVEL_MAP";
            lTable.Columns.Append("TeamID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FieldID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion TEAM_TRAVEL_MAP

            #region DIV_FIELD_MAP
            // DIV_FIELD_MAP Table
            lTable = new ADOX.Table();
            // DIV_FIELD_MAP likewise holds only DivisionID and FieldID pairs.
            lTable.Name = "DIV_FIELD_MAP";
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FieldID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion DIV_FIELD_MAP

            #region PLACEMENT_CONSTRAINTS
            // PLACEMENT_CONSTRAINTS Table
            lTable = new ADOX.Table();
            // PLACEMENT_CONSTRAINTS keeps one row of integer limits and Yes/No flags per
            // DivisionID; the schema itself does not stop two rows sharing a DivisionID.
            lTable.Name = "PLACEMENT_CONSTRAINTS";
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("IdealCnt", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DaysBetweenGames", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("NumberOfInfractions", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("AwayStreak", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("IntraWeekday_Ideal", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("IntraWeekend_Ideal", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("IntraWeekday_Max", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("IntraWeekend_Max", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("AvoidBackToBack", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("ForceBackToBack", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("BalanceIntraWeek", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("CanExceed", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion PLACEMENT_CONSTRAINTS

            #region GAME_SETTINGS
            // GAME_SETTINGS Table
            lTable = new ADOX.Table();
            // GAME_SETTINGS and DH_SETTINGS below are keyed by DivisionID alone and each has its
            // own Dirty flag.
            lTable.Name = "GAME_SETTINGS";
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("GamesPerTeam", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DoDoubleHeaders", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("InvertHomeAway", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("Dirty", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion GAME_SETTINGS

            #region DH_SETTINGS
            // DH_SETTINGS Table
            lTable = new ADOX.Table();
            lTable.Name = "DH_SETTINGS";
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DHPerTeam", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DHSize", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DHMinRestSpans", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DHMaxRestSpans", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DHReason", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DHSameField", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("DHSameOpponent", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("Dirty", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion DH_SETTINGS

            #region CONFERENCE_COLLECTION
            // CONFERENCE_COLLECTION Table
            lTable = new ADOX.Table();
            // CONFERENCE_COLLECTION holds only a DivisionID and a Dirty flag.
            lTable.Name = "CONFERENCE_COLLECTION";
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Dirty", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion CONFERENCE_COLLECTION

            #region CONFERENCES
            // CONFERENCES Table
            lTable = new ADOX.Table();
            // CONFERENCES gives each conference an ID, its DivisionID and name, two integer counts
            // and an IsInterleague flag.
            lTable.Name = "CONFERENCES";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Name", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("NumInside", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("NumOutside", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("IsInterleague", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("Dirty", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion CONFERENCES

            #region CONFERENCE_TEAM_MAP
            // CONFERENCE_TEAM_MAP Table
            lTable = new ADOX.Table();
            // The CONFERENCE_*_MAP tables that follow all pair a ConfID with another ID, a TeamID,
            // a GameID or, for NOPLAY, a second conference ID, one pair per row.
            lTable.Name = "CONFERENCE_TEAM_MAP";
            lTable.Columns.Append("ConfID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TeamID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion CONFERENCE_TEAM_MAP

            #region CONFERENCE_ALLGAME_MAP
            // CONFERENCE_ALLGAME_MAP Table
            lTable = new ADOX.Table();
            lTable.Name = "CONFERENCE_ALLGAME_MAP";
            lTable.Columns.Append("ConfID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("GameID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion CONFERENCE_ALLGAME_MAP

            #region CONFERENCE_CROSSGAME_MAP
            // CONFERENCE_CROSSGAME_MAP Table
            lTable = new ADOX.Table();
            lTable.Name = "CONFERENCE_CROSSGAME_MAP";
            lTable.Columns.Append("ConfID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("GameID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion CONFERENCE_CROSSGAME_MAP

            #region CONFERENCE_INNERGAME_MAP
            // CONFERENCE_INNERGAME_MAP Table
            lTable = new ADOX.Table();
            lTable.Name = "CONFERENCE_INNERGAME_MAP";
            lTable.Columns.Append("ConfID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("GameID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion CONFERENCE_INNERGAME_MAP

            #region CONFERENCE_NOPLAY_MAP
            // CONFERENCE_NOPLAY_MAP Table
            lTable = new ADOX.Table();
            lTable.Name = "CONFERENCE_NOPLAY_MAP";
            lTable.Columns.Append("ConfID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("NoConfID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion CONFERENCE_NOPLAY_MAP

            #region GAMES
            // GAMES Table
            lTable = new ADOX.Table();
            // State holds the game state as an integer; the XML exports turn the loaded state into
            // a status string such as HOME_WIN.
            lTable.Name = "GAMES";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("ForeignKey", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("HomeTeam", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("AwayTeam", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("HomeScore", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("AwayScore", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("State", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TimeSlotID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("MatchupSetID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Moveable", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion GAMES
            
            #region GAME_BINDINGS
            // GAME_BINDINGS Table
            lTable = new ADOX.Table();
            // GAME_BINDINGS and GAME_BINDING_MAP split a binding's own fields from its game
            // members, one GameID and BindingID pair per row.
            lTable.Name = "GAME_BINDINGS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Reason", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Enforceable", DataTypeEnum.adBoolean, 1);
            cat.Tables.Append(lTable);
            #endregion GAME_BINDINGS

            #region GAME_BINDING_MAP
            // GAME_BINDING_MAP Table
            lTable = new ADOX.Table();
            lTable.Name = "GAME_BINDING_MAP";
            lTable.Columns.Append("GameID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("BindingID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion GAME_BINDING_MAP

            #region TEAM_GROUPS
            // TEAM_GROUPS Table
            lTable = new ADOX.Table();
            // TEAM_GROUPS, TEAM_BINDINGS and TEAM_BINDING_SETTINGS follow; the settings table has
            // no ID or DivisionID, and its two time limits are stored as text.
            lTable.Name = "TEAM_GROUPS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("GroupName", DataTypeEnum.adVarWChar, 128);
            cat.Tables.Append(lTable);
            #endregion TEAM_GROUPS

            #region TEAM_BINDINGS
            // TEAM_BINDINGS Table
            lTable = new ADOX.Table();
            lTable.Name = "TEAM_BINDINGS";
            lTable.Columns.Append("GroupID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TeamID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion TEAM_BINDINGS

            #region TEAM_BINDING_SETTINGS
            // TEAM_BINDING_SETTINGS Table
            lTable = new ADOX.Table();
            lTable.Name = "TEAM_BINDING_SETTINGS";
            lTable.Columns.Append("AllowDiffField", DataTypeEnum.adBoolean, 4);
            lTable.Columns.Append("MinTimeDiffField", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("MaxTimeSameField", DataTypeEnum.adVarWChar, 128);
            cat.Tables.Append(lTable);
            #endregion TEAM_BINDING_SETTINGS

            #region MATCHUPSET_COLLECTION
            // MATCHUPSET_COLLECTION Table
            lTable = new ADOX.Table();
            // MATCHUPSET_COLLECTION, MATCHUPSETS and MATCHUPSET_GAME_MAP each carry an ID column;
            // the game map links an ID to a GameID per row.
            lTable.Name = "MATCHUPSET_COLLECTION";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("SetID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion MATCHUPSET_COLLECTION

            #region MATCHUPSETS
            // MATCHUPSETS Table
            lTable = new ADOX.Table();
            lTable.Name = "MATCHUPSETS";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("ExTeamID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("ExGameID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion MATCHUPSETS
            
            #region MATCHUPSET_GAME_MAP
            // MATCHUPSET_GAME_MAP
            lTable = new ADOX.Table();
            lTable.Name = "MATCHUPSET_GAME_MAP";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("GameID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion MATCHUPSET_GAME_MAP

            #region EXCEPTION_TIMES
            // EXCEPTION_TIMES
            lTable = new ADOX.Table();
            // Each exception row carries FieldID, DivisionID and TeamID side by side, with
            // RepeatDaily, RepeatWeekly and DayOfWeek beside its start and end times.
            lTable.Name = "EXCEPTION_TIMES";
            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("RepeatDaily", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("RepeatWeekly", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("DayOfWeek", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("StartTime", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("EndTime", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("FieldID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("DivisionID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TeamID", DataTypeEnum.adInteger, 4);
            cat.Tables.Append(lTable);
            #endregion EXCEPTION_TIMES

            #region DIVISION_RANKINGPOINTS
            // RANKINGPOINTS
            lTable = new ADOX.Table();
            // The table is named RANKING_POINTS although the region says DIVISION_RANKINGPOINTS,
            // and it has no ID or DivisionID column; emptyAllTables clears it by this name.
            lTable.Name = "RANKING_POINTS";
            lTable.Columns.Append("WinPoints", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("LossPoints", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TiePoints", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("TiebreakIndex", DataTypeEnum.adInteger, 4);
            
            cat.Tables.Append(lTable);
            #endregion DIVISION_RANKINGPOINTS

            #region PARTICIPANTS
            // PARTICIPANTS
            lTable = new ADOX.Table();
            // Background and CoachDescription use adLongVarWChar, Jet's long text type, so they
            // are not held to the 128 characters of the other text columns.
            lTable.Name = "PARTICIPANTS";

            lTable.Columns.Append("ID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FirstName", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("MiddleName", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("LastName", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Player", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("Coach", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("Referee", DataTypeEnum.adBoolean, 1);
            lTable.Columns.Append("Birthday", DataTypeEnum.adDate, 8);
            lTable.Columns.Append("JerseyNumber", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("pPosition", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("HeightFt", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("HeightIn", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("Weight", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Background", DataTypeEnum.adLongVarWChar, 2048);
            lTable.Columns.Append("Custom1", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Custom2", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Custom3", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Custom4", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Custom5", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("CoachDescription", DataTypeEnum.adLongVarWChar, 2048);

            lTable.Columns.Append("RefereeActive", DataTypeEnum.adBoolean, 1);

            lTable.Columns.Append("Email", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("HomePhone", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("WorkPhone", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("MobilePhone", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("PhonePref", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("FaxPhone", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address1Street1", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address1Street2", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address1City", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address1State", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address1Country", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address1PostalCode", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address2Street1", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address2Street2", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address2City", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address2State", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address2Country", DataTypeEnum.adVarWChar, 128);
            lTable.Columns.Append("Address2PostalCode", DataTypeEnum.adVarWChar, 128);
     
            cat.Tables.Append(lTable);
            #endregion PARTICIPANTS

            #region TEAM_ROSTER
            // TEAM_ROSTER
            lTable = new ADOX.Table();
            // The table is named ROSTER, not TEAM_ROSTER as the region says; emptyAllTables
            // deletes from ROSTER, and each row pairs a TeamID with a ParticipantID.
            lTable.Name = "ROSTER";
            lTable.Columns.Append("TeamID", DataTypeEnum.adInteger, 4);
            lTable.Columns.Append("ParticipantID", DataTypeEnum.adInteger, 4);
            
            cat.Tables.Append(lTable);
            #endregion

            // Reached only when every Append succeeded; any ADOX failure throws before this point.
            cat.ActiveConnection.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, cat.ActiveConnection, null);
            return (true);
        }

        /// <summary>
        /// Deletes every row of every table on the open connection using Jet's DELETE * FROM form,
        /// reusing one command with a new CommandText each time. It must list exactly the tables
        /// createTemplateDB makes: a table left out keeps its rows from before the save, and a name
        /// missing from the file makes ExecuteNonQuery throw, which save turns into a restore from
        /// the backup. No transaction wraps the deletes, so a throw midway leaves earlier tables
        /// already empty.
        /// </summary>
        public static void emptyAllTables(OleDbConnection pOleConnection) {
            OleDbCommand lOleCommand = new OleDbCommand();
            lOleCommand.Connection = pOleConnection;

            String lCommand;

            // The order of the deletes does not matter, since the schema defines no relations
            // between the tables.
            lCommand = "DELETE * FROM APPLICATION";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM FIELDS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM FIELD_OPENINGS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TIMESLOTS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TIMESHARE";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM DIVISIONS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TEAMS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TEAM_HOME_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TEAM_TRAVEL_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM DIV_FIELD_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM PLACEMENT_CONSTRAINTS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM GAME_SETTINGS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM DH_SETTINGS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCE_COLLECTION";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCES";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCE_TEAM_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCE_ALLGAME_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCE_CROSSGAME_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCE_INNERGAME_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM CONFERENCE_NOPLAY_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM GAMES";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM GAME_BINDINGS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM GAME_BINDING_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TEAM_GROUPS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TEAM_BINDINGS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM TEAM_BINDING_SETTINGS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM MATCHUPSET_COLLECTION";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM MATCHUPSETS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM MATCHUPSET_GAME_MAP";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM EXCEPTION_TIMES";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM RANKING_POINTS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM PARTICIPANTS";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            lCommand = "DELETE * FROM ROSTER";
            lOleCommand.CommandText = lCommand;
            lOleCommand.ExecuteNonQuery();

            // Only the command is disposed; the connection belongs to the caller and stays open.
            lOleCommand.Dispose();
        }

        /// <summary>
        /// Writes the league in the current LUSA layout (2.1) beside the league file pPath, under the
        /// same name with the .lusa extension, replacing an older one. Returns whether the file is
        /// there afterwards; a write that fails midway has already shown its message.
        /// </summary>
        public static Boolean writeLUSAFile(String pPath) {
            String lLusaFile = Path.ChangeExtension(pPath, ".lusa");
            exportAsLUSA21(lLusaFile);
            return (File.Exists(lLusaFile));
        }

        /// <summary>
        /// Opens pFilename with StreamWriter, which creates or overwrites the file and writes
        /// UTF-8, and passes the writer to the TextWriter overload. That overload catches its own
        /// errors, so this catch sees only failures to open the file; the finally closes the writer
        /// either way, flushing whatever was written.
        /// </summary>
        public static void exportAsLUSA14(String pFilename) {
            TextWriter tw = null;
            try {
                tw = new StreamWriter(pFilename);
                exportAsLUSA14(tw);
            } catch (Exception ex) {
                MessageBox.Show("An error occurred while saving the Lusa file, please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            } finally {
                if (tw != null) {
                    tw.Close();
                }
            }
        }

        /// <summary>
        /// Writes a tab-separated schedule: a format line and the league name, one row per game
        /// that has a time slot in time order, then a *DIV_RECORDS* section of standings per
        /// division or per conference. All errors, including a null writer, end in a message box
        /// rather than an exception, so the caller cannot tell from the call whether the export
        /// worked. The writer is left open.
        /// </summary>
        public static void exportAsLUSA14(TextWriter pTextWriter) {
            try {
                if (pTextWriter == null) {
                    // A null writer is turned into an exception only so the catch below reports it
                    // like any other failure.
                    throw new Exception("Text destination is empty");
                }

                pTextWriter.WriteLine("Format LUSA1.4");
                pTextWriter.WriteLine(Global.ivLeague.getName());

                //build an arraylist of all games, sorted by date
                ArrayList allGames = new ArrayList();
                foreach (Division d in Global.ivLeague.getDivisions()) {
                    foreach (Game g in d.getGames()) {
                        // Games without a time slot are left out entirely; games that have a slot
                        // but are not scheduled still get a row, with a placeholder time.
                        if (g.getTimeSlot() != null) {
                            DateTime gameTime = g.getTimeSlot().getTime();
                            Int32 i;
                            // Insertion sort: the new game goes before the first game with a later
                            // time, so equal times keep the order they were met in, division by
                            // division. E.g. with times 9:00, 10:00, 10:00, 11:00, a new 10:00
                            // game stops the loop at index 3 and lands after both existing 10:00
                            // games; an empty list gives index 0.
                            for (i = 0; i < allGames.Count; i++) {
                                Game otherGame = (Game)allGames[i];
                                if (otherGame.getTimeSlot().getTime() > gameTime) {
                                    break;
                                }
                            }
                            allGames.Insert(i, g);
                        }
                    }
                }

                //Write out the games in that order
                DateTime previousDateTime = new DateTime(1902,2,2);
                // previousDateTime starts on a fixed day far from any real schedule, so the first
                // row normally prints its date; after that a date is printed only when the
                // calendar day changes, and other rows start with a lone tab so the columns stay
                // aligned.
                foreach (Game g in allGames) {
                    DateTime lDate = g.getTimeSlot().getTime();
                    // Day, month and year are compared rather than whole DateTime values, so games
                    // at different times on one day share a single date cell. The "ddd MM/dd/yy"
                    // format takes the day name and the date separator from the current culture.
                    if (previousDateTime.Day != lDate.Day ||
                        previousDateTime.Month != lDate.Month ||
                        previousDateTime.Year != lDate.Year) {
                        //This game is on a new date, print date
                        pTextWriter.Write(lDate.ToString("ddd MM/dd/yy") + "\t");
                    } else {
                        pTextWriter.Write("\t");
                    }
                    // Remembered from the same slot value as lDate, so the next row compares
                    // against this game's day.
                    previousDateTime = g.getTimeSlot().getTime();
                    // hh gives the 12-hour hour with a leading zero and tt the AM/PM designator,
                    // e.g. a game at 1:05 in the afternoon prints 01:05 PM; unscheduled games
                    // print a dashed placeholder in the same column.
                    if (g.isScheduled()) {
                        //This game is scheduled
                        pTextWriter.Write(lDate.ToString("hh:mm tt") + "\t");
                    } else {
                        //No valid time to print, so print placeholder
                        pTextWriter.Write("--:-- --\t");
                    }
                    // Field, division, home and away names follow, each ending in a tab; a slot
                    // with no field or a game with a null team throws, and the export stops at the
                    // catch below with the earlier rows already written.
                    pTextWriter.Write(g.getTimeSlot().getField().Name + "\t");
                    pTextWriter.Write(g.getDivision().Name + "\t");
                    pTextWriter.Write(g.getHomeTeam().Name + "\t");
                    pTextWriter.Write(g.getAwayTeam().Name + "\t");
                    //Write separation
                    pTextWriter.Write("\t");
                    // A separate tab was written just before, so the score sits two tabs after the
                    // away team. Unplayed games print two blank underline fields; others print
                    // home then away, e.g. 4 - 2.
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        pTextWriter.Write("____  ____\t");
                    } else {
                        pTextWriter.Write(g.getHomeScore() + " - " + g.getAwayScore() + "\t");
                    }
                    //Write Home Team flag
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        // The flag is chosen from the scores, not the game state: 1 when home
                        // scored more, 2 when away scored more, and 0 for an unplayed game or
                        // equal scores, so a canceled game recorded as 0 - 0 also gets 0.
                        pTextWriter.Write("0\t");
                    } else if (g.getHomeScore() > g.getAwayScore()) {
                        pTextWriter.Write("1\t");
                    } else if (g.getAwayScore() > g.getHomeScore()) {
                        pTextWriter.Write("2\t");
                    } else {
                        pTextWriter.Write("0\t");
                    }
                    //Write Home Pts, Away Pts
                    RankingPoints lPoints = Global.ivLeague.getRankingPoints();
                    // Ranking points also follow the scores, unlike the XML exports, which choose
                    // them from the game state. With WinPoints 3, LossPoints 0 and TiePoints 1, a
                    // 4 - 2 result writes 3 then 0, a 2 - 4 result 0 then 3, a 3 - 3 result 1 and
                    // 1, and an unplayed game 0 and 0. The last column ends without a trailing
                    // tab.
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        pTextWriter.Write("0\t0");
                    } else if (g.getHomeScore() > g.getAwayScore()) {
                        pTextWriter.Write(lPoints.WinPoints + "\t" + lPoints.LossPoints);
                    } else if (g.getAwayScore() > g.getHomeScore()) {
                        pTextWriter.Write(lPoints.LossPoints + "\t" + lPoints.WinPoints);
                    } else {
                        pTextWriter.Write(lPoints.TiePoints + "\t" + lPoints.TiePoints);
                    }
                    // Ends the row with the writer's own NewLine value, as every line of this
                    // export does.
                    pTextWriter.Write(pTextWriter.NewLine);
                }

                //Write the division records portion
                pTextWriter.Write("*DIV_RECORDS*" + pTextWriter.NewLine);
                foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                    if (lDivision.usesConferences()) {
                        pTextWriter.Write("*BEGIN_SPLIT_DIV*" + pTextWriter.NewLine);
                        pTextWriter.Write(lDivision.Name + pTextWriter.NewLine);
                        foreach (Conference lConference in lDivision.getConferences()) {
                            pTextWriter.Write("*BEGIN_CONF*" + pTextWriter.NewLine);
                            pTextWriter.Write(lConference.Name + pTextWriter.NewLine);
                            foreach (Team lTeam in lConference.getTeams()) {
                                // A TeamRank is built fresh from each team; the row reads name,
                                // ranking points, wins, losses, ties, win percentage, points for
                                // and points against.
                                TeamRank s = new TeamRank(lTeam);
                                pTextWriter.Write(lTeam.Name + "\t");
                                pTextWriter.Write(s.RankingPoints + "\t");
                                pTextWriter.Write(s.Wins + "\t");
                                pTextWriter.Write(s.Losses + "\t");
                                pTextWriter.Write(s.Ties + "\t");
                                double pct;
                                // Ties count as half a win: 3 wins, 1 loss and 2 ties give (3 + 2
                                // / 2) / 6 = 0.667, times 100 is 66.67. The 2d makes the tie
                                // division floating point, so one tie adds 0.5 rather than 0. A
                                // team with no wins, losses or ties gets 0 instead of a division
                                // by zero.
                                if (s.Wins + s.Losses + s.Ties == 0) {
                                    pct = 0;
                                } else {
                                    pct = s.Wins + s.Ties / 2d;
                                    pct /= (s.Wins + s.Losses + s.Ties);
                                    pct *= 100;
                                }
                                // The ".0" format rounds to one decimal, so 66.67 prints as 66.7,
                                // uses the current culture's decimal separator, and prints no
                                // digit before the point for values under 1, so 0 prints as .0.
                                pTextWriter.Write(String.Format("{0:.0}", pct) + "\t");
                                pTextWriter.Write(s.PointsFor + "\t");
                                // Points against is the last column and is followed by the line
                                // break rather than a tab.
                                pTextWriter.Write(s.PointsAgainst);
                                pTextWriter.Write(pTextWriter.NewLine);
                            }
                            pTextWriter.Write("*END_CONF*" + pTextWriter.NewLine);
                        }
                        pTextWriter.Write("*END_SPLIT_DIV*" + pTextWriter.NewLine);
                    } else {
                        pTextWriter.Write("*BEGIN_DIV*" + pTextWriter.NewLine);
                        pTextWriter.Write(lDivision.Name + pTextWriter.NewLine);
                        // Same row layout as the conference branch, taken from the division's
                        // whole team collection.
                        foreach (Team lTeam in lDivision.getTeamCollection()) {
                            TeamRank s = new TeamRank(lTeam);
                            pTextWriter.Write(lTeam.Name + "\t");
                            pTextWriter.Write(s.RankingPoints + "\t");
                            pTextWriter.Write(s.Wins + "\t");
                            pTextWriter.Write(s.Losses + "\t");
                            pTextWriter.Write(s.Ties + "\t");
                            double pct;
                            if (s.Wins + s.Losses + s.Ties == 0) {
                                pct = 0;
                            } else {
                                // Same half-win formula and zero-game guard as the conference
                                // branch.
                                pct = s.Wins + s.Ties / 2d;
                                pct /= (s.Wins + s.Losses + s.Ties);
                                pct *= 100;
                            }
                            pTextWriter.Write(String.Format("{0:.0}", pct) + "\t");
                            pTextWriter.Write(s.PointsFor + "\t");
                            pTextWriter.Write(s.PointsAgainst);
                            pTextWriter.Write(pTextWriter.NewLine);
                        }
                        pTextWriter.Write("*END_DIV*" + pTextWriter.NewLine);
                    }
                }
            } catch (Exception ex) {
                // Any exception while writing ends the export here; the rows already written stay
                // in the writer.
                MessageBox.Show("Error exporting Lusa 1.4 file. Please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Returns the whole seconds between pDateTime and a base at the start of 1970 moved back
        /// four hours when pDateTime is in daylight saving time by the local time zone rules, and
        /// five hours otherwise. E.g. a non-daylight time at the very start of 1970 is five hours
        /// after its base and gives 18000. DateTime subtraction uses ticks only, so the Kind of
        /// either value plays no part; the Int32 cast drops any fractional second.
        /// </summary>
        public static Int32 convertTimeToUnixTimestamp(DateTime pDateTime) {
            DateTime lUnixStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            lUnixStartTime += TimeSpan.FromTicks(TimeSpan.TicksPerHour * (pDateTime.IsDaylightSavingTime() ? -4: -5));

            TimeSpan lDeltaTime = pDateTime - lUnixStartTime;
            Int32 returnValue = (Int32)lDeltaTime.TotalSeconds;
            return (returnValue);
        }

        /// <summary>
        /// Creates pFilename as UTF-16 XML, since Encoding.Unicode is little-endian UTF-16, and
        /// delegates to the writer overload. That overload closes the writer after a full write;
        /// this finally closes it on every path, so a write that fails midway leaves a partly
        /// written file.
        /// </summary>
        public static void exportAsLUSA21(String pFilename) {
            XmlTextWriter xmlWriter = null;

            try {
                xmlWriter = new XmlTextWriter(pFilename, System.Text.Encoding.Unicode);
                exportAsLUSA21(xmlWriter);
            } catch (Exception ex) {
                MessageBox.Show("An error occurred while saving the Lusa file, please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            } finally {
                if (xmlWriter != null) {
                    xmlWriter.Close();
                }
            }
        }

        /// <summary>
        /// Writes an indented document under a LUSA root with version 2.1, holding LEAGUE,
        /// PARTICIPANTS, GAMES and DIVISIONS in that order. Dates are en-US date/time text here,
        /// while the 2.0 writer puts integer seconds from convertTimeToUnixTimestamp in the same
        /// elements; everything else is laid out alike, so a structural change belongs in both
        /// writers. Errors show a message box and are not thrown.
        /// </summary>
        public static void exportAsLUSA21(XmlTextWriter pXmlTextWriter) {
            // Read once outside the try, so the same ranking point values serve every game result
            // below.
            RankingPoints lPoints = Global.ivLeague.getRankingPoints();

            try {
                if (pXmlTextWriter == null) {
                    throw new Exception("XML destination is empty");
                }

                //Write the out lusa file.
                pXmlTextWriter.Formatting = Formatting.Indented;
                // Passing true makes the XML declaration carry standalone="yes".
                pXmlTextWriter.WriteStartDocument(true);

                //  <LUSA> start
                pXmlTextWriter.WriteComment("LUSA 2.1 Format - SolleTra, Inc.");
                pXmlTextWriter.WriteStartElement("LUSA");
                pXmlTextWriter.WriteAttributeString("version", "2.1");
                {
                    pXmlTextWriter.WriteStartElement("LEAGUE");
                    {
                        pXmlTextWriter.WriteElementString("NAME", Global.ivLeague.getName());
                        // Global.ivStoredDate is the time of the last save or the value read by
                        // load; the en-US "G" pattern writes month/day/year with the time and AM
                        // or PM, the same whatever the user's culture.
                        pXmlTextWriter.WriteElementString("CREATEDATE", Global.ivStoredDate.ToString("G", new CultureInfo("en-us")));
                        pXmlTextWriter.WriteElementString("FIELDTYPE", Global.ivLeague.getFieldCollection().getFieldType());
                    }
                    pXmlTextWriter.WriteEndElement();

                    //  <PARTICIPANTS> start
                    pXmlTextWriter.WriteStartElement("PARTICIPANTS");
                    {
                        //for each participant in the league
                        foreach (Participant lParticipant in Global.ivLeague.getParticipantController().getParticipants()) {
                            pXmlTextWriter.WriteStartElement("PARTICIPANT");
                            // Each participant's ID goes in an attribute; the ROSTER lists under
                            // each team further down refer back to these IDs.
                            pXmlTextWriter.WriteAttributeString("ID", lParticipant.ID.ToString());
                            {
                                pXmlTextWriter.WriteElementString("FIRSTNAME", lParticipant.FirstName);
                                pXmlTextWriter.WriteElementString("MIDDLENAME", lParticipant.MiddleName);
                                pXmlTextWriter.WriteElementString("LASTNAME", lParticipant.LastName);
                                pXmlTextWriter.WriteElementString("IS_PLAYER", lParticipant.Player.ToString());
                                pXmlTextWriter.WriteElementString("IS_COACH", lParticipant.Coach.ToString());
                                pXmlTextWriter.WriteElementString("IS_REFEREE", lParticipant.Referee.ToString());
                                pXmlTextWriter.WriteStartElement("PLAYER_INFO");
                                {
                                    // Birthday is written as DateTime ticks, the count of
                                    // 100-nanosecond intervals since the start of year 1, not as
                                    // date text, so a reader has to convert it back itself.
                                    pXmlTextWriter.WriteElementString("BIRTHDAY", lParticipant.Birthday.Ticks.ToString());
                                    // JerseyNumber, the heights, Weight and PhonePref go through
                                    // ToString, so each appears as its plain text value; the text
                                    // fields are written as they are.
                                    pXmlTextWriter.WriteElementString("JERSEY_NUMBER", lParticipant.JerseyNumber.ToString());
                                    pXmlTextWriter.WriteElementString("POSITION", lParticipant.Position);
                                    pXmlTextWriter.WriteElementString("HEIGHT_FT", lParticipant.HeightFt.ToString());
                                    pXmlTextWriter.WriteElementString("HEIGHT_IN", lParticipant.HeightIn.ToString());
                                    pXmlTextWriter.WriteElementString("WEIGHT", lParticipant.Weight.ToString());
                                    pXmlTextWriter.WriteElementString("BACKGROUND", lParticipant.Background);
                                }
                                pXmlTextWriter.WriteEndElement(); //end PLAYER_INFO
                                // Coach and referee details sit in their own blocks, each written
                                // for every participant whatever its IS_COACH or IS_REFEREE value.
                                pXmlTextWriter.WriteStartElement("COACH_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("DESCRIPTION", lParticipant.CoachDescription);
                                }
                                pXmlTextWriter.WriteEndElement(); //end COACH_INFO
                                pXmlTextWriter.WriteStartElement("REFEREE_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("IS_ACTIVE", lParticipant.RefereeActive.ToString());
                                }
                                pXmlTextWriter.WriteEndElement(); //end REFEREE_INFO
                                pXmlTextWriter.WriteStartElement("CONTACT_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("EMAIL", lParticipant.Email);
                                    pXmlTextWriter.WriteElementString("HOME_PHONE", lParticipant.HomePhone);
                                    pXmlTextWriter.WriteElementString("WORK_PHONE", lParticipant.WorkPhone);
                                    pXmlTextWriter.WriteElementString("MOBILE_PHONE", lParticipant.MobilePhone);
                                    pXmlTextWriter.WriteElementString("PHONE_PREF", lParticipant.PhonePref.ToString());
                                    pXmlTextWriter.WriteElementString("FAX", lParticipant.FaxPhone);
                                    // Both addresses use the same child element names, so a reader
                                    // tells them apart only by ADDRESS_1 and ADDRESS_2.
                                    pXmlTextWriter.WriteStartElement("ADDRESS_1");
                                    {
                                        pXmlTextWriter.WriteElementString("STREET_1", lParticipant.Address1Street1);
                                        pXmlTextWriter.WriteElementString("STREET_2", lParticipant.Address1Street2);
                                        pXmlTextWriter.WriteElementString("CITY", lParticipant.Address1City);
                                        pXmlTextWriter.WriteElementString("STATE", lParticipant.Address1State);
                                        pXmlTextWriter.WriteElementString("COUNTRY", lParticipant.Address1Country);
                                        pXmlTextWriter.WriteElementString("POST_CODE", lParticipant.Address1PostalCode);
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end ADDRESS_1
                                    pXmlTextWriter.WriteStartElement("ADDRESS_2");
                                    {
                                        pXmlTextWriter.WriteElementString("STREET_1", lParticipant.Address2Street1);
                                        pXmlTextWriter.WriteElementString("STREET_2", lParticipant.Address2Street2);
                                        pXmlTextWriter.WriteElementString("CITY", lParticipant.Address2City);
                                        pXmlTextWriter.WriteElementString("STATE", lParticipant.Address2State);
                                        pXmlTextWriter.WriteElementString("COUNTRY", lParticipant.Address2Country);
                                        pXmlTextWriter.WriteElementString("POST_CODE", lParticipant.Address2PostalCode);
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end ADDRESS_2
                                }
                                pXmlTextWriter.WriteEndElement(); //end CONTACT_INFO
                            }
                            pXmlTextWriter.WriteEndElement(); //end PARTICIPANT
                        }
                    }
                    pXmlTextWriter.WriteEndElement(); //end PARTICIPANTS

                    //  <GAMES> start
                    pXmlTextWriter.WriteStartElement("GAMES");
                    {
                        foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                            foreach (Game lGame in lDivision.getGames()) {
                                // Only scheduled games are exported here, unlike the text and CSV
                                // exports, which list every game that has a time slot, scheduled
                                // or not.
                                if (lGame.isScheduled()) {
                                    // <GAME> start
                                    pXmlTextWriter.WriteStartElement("GAME");
                                    pXmlTextWriter.WriteAttributeString("ID", lGame.getID().ToString());
                                    {
                                        // FOREIGNKEY comes from the game's getForeignKey value and
                                        // is written as plain integer text next to the ID
                                        // attribute.
                                        pXmlTextWriter.WriteElementString("FOREIGNKEY", lGame.getForeignKey().ToString());

                                        // DATETIME uses the same fixed en-US "G" pattern as
                                        // CREATEDATE, so it does not follow the user's culture.
                                        pXmlTextWriter.WriteElementString("DATETIME", lGame.getTimeSlot().getTime().ToString("G", new CultureInfo("en-us")));
                                        // Duration is the slot's timeshare length in seconds, e.g.
                                        // a length of 1 hour 30 minutes writes 5400; TotalSeconds
                                        // is a double, so a fractional length prints a decimal
                                        // part in the current culture.
                                        pXmlTextWriter.WriteElementString("DURATION", lGame.getTimeSlot().getTimeshare().getLength().TotalSeconds.ToString());

                                        // FIELD, DIVISION, HOMETEAM and AWAYTEAM each hold an ID
                                        // attribute and the name as element text.
                                        pXmlTextWriter.WriteStartElement("FIELD");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getTimeSlot().getField().ID.ToString());
                                        pXmlTextWriter.WriteString(lGame.getTimeSlot().getField().Name);
                                        pXmlTextWriter.WriteEndElement(); // </FIELD>

                                        pXmlTextWriter.WriteStartElement("DIVISION");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getDivision().getID().ToString());
                                        pXmlTextWriter.WriteString(lGame.getDivision().Name);
                                        pXmlTextWriter.WriteEndElement(); // </DIVISION>

                                        pXmlTextWriter.WriteStartElement("HOMETEAM");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getHomeTeam().getID().ToString());
                                        pXmlTextWriter.WriteString(lGame.getHomeTeam().Name);
                                        pXmlTextWriter.WriteEndElement(); // </HOMETEAM>

                                        pXmlTextWriter.WriteStartElement("AWAYTEAM");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getAwayTeam().getID().ToString());
                                        pXmlTextWriter.WriteString(lGame.getAwayTeam().Name);
                                        pXmlTextWriter.WriteEndElement(); // </AWAYTEAM>

                                        String lHomePoints;
                                        String lAwayPoints;
                                        String lGameStatus;
                                        // A RESULT element is written only when the state is
                                        // anything other than UNPLAYED. Points come from the
                                        // state, not the scores: HOME_WIN gives home WinPoints and
                                        // away LossPoints, AWAY_WIN the reverse, and every other
                                        // played state, TBT, CANCELED, RAINOUT and EXHIBITION
                                        // included, gives both sides TiePoints.
                                        if (lGame.getGameState() != GAME_STATE.UNPLAYED) {
                                            if (lGame.getGameState() == GAME_STATE.HOME_WIN) {
                                                lHomePoints = lPoints.WinPoints.ToString();
                                                lAwayPoints = lPoints.LossPoints.ToString();
                                            } else if (lGame.getGameState() == GAME_STATE.AWAY_WIN) {
                                                lHomePoints = lPoints.LossPoints.ToString();
                                                lAwayPoints = lPoints.WinPoints.ToString();
                                            } else {
                                                lHomePoints = lPoints.TiePoints.ToString();
                                                lAwayPoints = lPoints.TiePoints.ToString();
                                            }

                                            // STATUS starts as TIE and the switch replaces it for
                                            // the states it names; any state not listed stays TIE,
                                            // e.g. a RAINOUT gets status RAINOUT and TiePoints for
                                            // both sides.
                                            lGameStatus = "TIE";
                                            switch (lGame.getGameState()) {
                                                case GAME_STATE.HOME_WIN: lGameStatus = "HOME_WIN"; break;
                                                case GAME_STATE.AWAY_WIN: lGameStatus = "AWAY_WIN"; break;
                                                case GAME_STATE.TBT: lGameStatus = "TBT"; break;
                                                case GAME_STATE.CANCELED: lGameStatus = "CANCELED"; break;
                                                case GAME_STATE.RAINOUT: lGameStatus = "RAINOUT"; break;
                                                case GAME_STATE.EXHIBITION: lGameStatus = "EXHIBITION"; break;
                                            }

                                            // Scores and ranking points alternate home then away
                                            // inside RESULT, with the status as an attribute.
                                            pXmlTextWriter.WriteStartElement("RESULT");
                                            pXmlTextWriter.WriteAttributeString("STATUS", lGameStatus);
                                            pXmlTextWriter.WriteElementString("HOMESCORE", lGame.getHomeScore().ToString());
                                            pXmlTextWriter.WriteElementString("HOMERANKINGPOINTS", lHomePoints);
                                            pXmlTextWriter.WriteElementString("AWAYSCORE", lGame.getAwayScore().ToString());
                                            pXmlTextWriter.WriteElementString("AWAYRANKINGPOINTS", lAwayPoints);
                                            pXmlTextWriter.WriteEndElement(); // </RESULT>
                                        }
                                    }
                                    pXmlTextWriter.WriteEndElement(); // <GAME>
                                }
                            }
                        }
                    }
                    pXmlTextWriter.WriteEndElement();  //end GAMES

                    //  <DIVISIONS> start
                    pXmlTextWriter.WriteStartElement("DIVISIONS");
                    {
                        // Divisions without conferences become DIVISION elements with their teams
                        // directly inside; divisions with conferences become SPLITDIVISION
                        // elements holding CONFERENCE blocks.
                        foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                            if (!lDivision.usesConferences()) {

                                //  <DIVISION>
                                pXmlTextWriter.WriteStartElement("DIVISION");
                                pXmlTextWriter.WriteAttributeString("ID", lDivision.getID().ToString());
                                {
                                    pXmlTextWriter.WriteElementString("NAME", lDivision.Name);
                                    //  <TEAMS>
                                    pXmlTextWriter.WriteStartElement("TEAMS");
                                    {
                                        foreach (Team lTeam in lDivision.getTeamCollection()) {
                                            // A TeamRank is built per team; only ranking points,
                                            // wins, losses and ties go out here, with no
                                            // percentage or points for and against as in the text
                                            // exports.
                                            TeamRank lTeamRank = new TeamRank(lTeam);

                                            //  <TEAM>
                                            pXmlTextWriter.WriteStartElement("TEAM");
                                            pXmlTextWriter.WriteAttributeString("ID", lTeam.getID().ToString());
                                            {
                                                pXmlTextWriter.WriteElementString("NAME", lTeam.Name);
                                                pXmlTextWriter.WriteElementString("RANKINGPOINTS", lTeamRank.RankingPoints.ToString());
                                                pXmlTextWriter.WriteElementString("WINS", lTeamRank.Wins.ToString());
                                                pXmlTextWriter.WriteElementString("LOSSES", lTeamRank.Losses.ToString());
                                                pXmlTextWriter.WriteElementString("TIES", lTeamRank.Ties.ToString());

                                                // ROSTER lists only participant IDs; full
                                                // participant details are in the PARTICIPANTS block
                                                // above.
                                                pXmlTextWriter.WriteStartElement("ROSTER");
                                                foreach (Participant lParticipant in lTeam.getRoster().getParticipants()) {
                                                    pXmlTextWriter.WriteElementString("PARTICIPANT_ID", lParticipant.ID.ToString());
                                                }
                                                pXmlTextWriter.WriteEndElement(); //end ROSTER
                                            }
                                            pXmlTextWriter.WriteEndElement(); //end TEAM
                                        }
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end TEAMS
                                }
                                pXmlTextWriter.WriteEndElement(); //end DIVISION
                            } else {
                                //  <SPLITDIVISION>
                                pXmlTextWriter.WriteStartElement("SPLITDIVISION");
                                // The split division carries its own ID and name, and its teams
                                // appear only inside their conferences, taken from getTeams of
                                // each conference.
                                pXmlTextWriter.WriteAttributeString("ID", lDivision.getID().ToString());
                                {
                                    pXmlTextWriter.WriteElementString("NAME", lDivision.Name);

                                    //  <CONFERENCES>
                                    pXmlTextWriter.WriteStartElement("CONFERENCES");
                                    {
                                        foreach (Conference lConference in lDivision.getConferences()) {

                                            //  <CONFERENCE>
                                            pXmlTextWriter.WriteStartElement("CONFERENCE");
                                            pXmlTextWriter.WriteAttributeString("ID", lConference.getID().ToString());
                                            {
                                                pXmlTextWriter.WriteElementString("NAME", lConference.Name);

                                                //  <TEAMS>
                                                pXmlTextWriter.WriteStartElement("TEAMS");
                                                {
                                                    foreach (Team lTeam in lConference.getTeams()) {
                                                        TeamRank lTeamRank = new TeamRank(lTeam);
                                                        //  <TEAM>
                                                        pXmlTextWriter.WriteStartElement("TEAM");
                                                        pXmlTextWriter.WriteAttributeString("ID", lTeam.getID().ToString());
                                                        {
                                                            pXmlTextWriter.WriteElementString("NAME", lTeam.Name);
                                                            pXmlTextWriter.WriteElementString("RANKINGPOINTS", lTeamRank.RankingPoints.ToString());
                                                            pXmlTextWriter.WriteElementString("WINS", lTeamRank.Wins.ToString());
                                                            pXmlTextWriter.WriteElementString("LOSSES", lTeamRank.Losses.ToString());
                                                            pXmlTextWriter.WriteElementString("TIES", lTeamRank.Ties.ToString());

                                                            pXmlTextWriter.WriteStartElement("ROSTER");
                                                            foreach (Participant lParticipant in lTeam.getRoster().getParticipants()) {
                                                                pXmlTextWriter.WriteElementString("PARTICIPANT_ID", lParticipant.ID.ToString());
                                                            }
                                                            pXmlTextWriter.WriteEndElement(); //end ROSTER
                                                        }
                                                        pXmlTextWriter.WriteEndElement(); //end TEAM
                                                    }
                                                }
                                                pXmlTextWriter.WriteEndElement(); //end TEAMS
                                            }
                                            pXmlTextWriter.WriteEndElement(); //end CONFERENCE
                                        }
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end CONFERENCES
                                }
                                pXmlTextWriter.WriteEndElement(); //end SPLITDIVISION
                            }
                        }
                    }
                    pXmlTextWriter.WriteEndElement(); //end DIVISIONS
                }
                pXmlTextWriter.WriteEndElement(); //end LUSA
                // The writer is flushed and closed here, so a writer passed in cannot be used
                // after a successful call.
                pXmlTextWriter.Flush();
                pXmlTextWriter.Close();
            } catch (Exception ex) {
                // Any exception before the root is closed ends the export here with an incomplete
                // document.
                MessageBox.Show("Error exporting Lusa 2.1 file. Please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same as the 2.1 file overload: a UTF-16 XML file, delegation to the writer overload and
        /// a close in finally on every path.
        /// </summary>
        public static void exportAsLUSA20(String pFilename) {
            XmlTextWriter xmlWriter = null;

            try {
                xmlWriter = new XmlTextWriter(pFilename, System.Text.Encoding.Unicode);
                exportAsLUSA20(xmlWriter);
            } catch (Exception ex) {
                MessageBox.Show("An error occurred while saving the Lusa file, please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            } finally {
                if (xmlWriter != null) {
                    xmlWriter.Close();
                }
            }
        }

        /// <summary>
        /// Same document layout as exportAsLUSA21 with version 2.0 on the root; only CREATEDATE and
        /// each game's DATETIME differ, holding integer seconds from convertTimeToUnixTimestamp
        /// instead of en-US date text.
        /// </summary>
        public static void exportAsLUSA20(XmlTextWriter pXmlTextWriter) {
            RankingPoints lPoints = Global.ivLeague.getRankingPoints();

            try {
                if (pXmlTextWriter == null) {
                    throw new Exception("XML destination is empty");
                }

                //Write the out lusa file.
                pXmlTextWriter.Formatting = Formatting.Indented;
                pXmlTextWriter.WriteStartDocument(true);

                //  <LUSA> start
                pXmlTextWriter.WriteComment("LUSA 2.0 Format - SolleTra, Inc.");
                pXmlTextWriter.WriteStartElement("LUSA");
                pXmlTextWriter.WriteAttributeString("version", "2.0");
                {
                    pXmlTextWriter.WriteStartElement("LEAGUE");
                    {
                        pXmlTextWriter.WriteElementString("NAME",Global.ivLeague.getName());
                        // The stored date goes through convertTimeToUnixTimestamp, so its value
                        // depends on whether that date fell in daylight saving time by the local
                        // rules.
                        pXmlTextWriter.WriteElementString("CREATEDATE",convertTimeToUnixTimestamp(Global.ivStoredDate).ToString());
                        pXmlTextWriter.WriteElementString("FIELDTYPE", Global.ivLeague.getFieldCollection().getFieldType());
                    }
                    pXmlTextWriter.WriteEndElement();

                    //  <PARTICIPANTS> start
                    pXmlTextWriter.WriteStartElement("PARTICIPANTS");
                    {
                        //for each participant in the league
                        foreach (Participant lParticipant in Global.ivLeague.getParticipantController().getParticipants()) {
                            pXmlTextWriter.WriteStartElement("PARTICIPANT");
                            pXmlTextWriter.WriteAttributeString("ID", lParticipant.ID.ToString());
                            {
                                pXmlTextWriter.WriteElementString("FIRSTNAME", lParticipant.FirstName);
                                pXmlTextWriter.WriteElementString("MIDDLENAME", lParticipant.MiddleName);
                                pXmlTextWriter.WriteElementString("LASTNAME", lParticipant.LastName);
                                pXmlTextWriter.WriteElementString("IS_PLAYER", lParticipant.Player.ToString());
                                pXmlTextWriter.WriteElementString("IS_COACH", lParticipant.Coach.ToString());
                                pXmlTextWriter.WriteElementString("IS_REFEREE", lParticipant.Referee.ToString());
                                pXmlTextWriter.WriteStartElement("PLAYER_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("BIRTHDAY", lParticipant.Birthday.Ticks.ToString());
                                    pXmlTextWriter.WriteElementString("JERSEY_NUMBER", lParticipant.JerseyNumber.ToString());
                                    pXmlTextWriter.WriteElementString("POSITION", lParticipant.Position);
                                    pXmlTextWriter.WriteElementString("HEIGHT_FT", lParticipant.HeightFt.ToString());
                                    pXmlTextWriter.WriteElementString("HEIGHT_IN", lParticipant.HeightIn.ToString());
                                    pXmlTextWriter.WriteElementString("WEIGHT", lParticipant.Weight.ToString());
                                    pXmlTextWriter.WriteElementString("BACKGROUND", lParticipant.Background);
                                }
                                pXmlTextWriter.WriteEndElement(); //end PLAYER_INFO
                                pXmlTextWriter.WriteStartElement("COACH_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("DESCRIPTION", lParticipant.CoachDescription);
                                }
                                pXmlTextWriter.WriteEndElement(); //end COACH_INFO
                                pXmlTextWriter.WriteStartElement("REFEREE_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("IS_ACTIVE", lParticipant.RefereeActive.ToString());
                                }
                                pXmlTextWriter.WriteEndElement(); //end REFEREE_INFO
                                pXmlTextWriter.WriteStartElement("CONTACT_INFO");
                                {
                                    pXmlTextWriter.WriteElementString("EMAIL", lParticipant.Email);
                                    pXmlTextWriter.WriteElementString("HOME_PHONE", lParticipant.HomePhone);
                                    pXmlTextWriter.WriteElementString("WORK_PHONE", lParticipant.WorkPhone);
                                    pXmlTextWriter.WriteElementString("MOBILE_PHONE", lParticipant.MobilePhone);
                                    pXmlTextWriter.WriteElementString("PHONE_PREF", lParticipant.PhonePref.ToString());
                                    pXmlTextWriter.WriteElementString("FAX", lParticipant.FaxPhone);
                                    pXmlTextWriter.WriteStartElement("ADDRESS_1");
                                    {
                                        pXmlTextWriter.WriteElementString("STREET_1", lParticipant.Address1Street1);
                                        pXmlTextWriter.WriteElementString("STREET_2", lParticipant.Address1Street2);
                                        pXmlTextWriter.WriteElementString("CITY", lParticipant.Address1City);
                                        pXmlTextWriter.WriteElementString("STATE", lParticipant.Address1State);
                                        pXmlTextWriter.WriteElementString("COUNTRY", lParticipant.Address1Country);
                                        pXmlTextWriter.WriteElementString("POST_CODE", lParticipant.Address1PostalCode);
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end ADDRESS_1
                                    pXmlTextWriter.WriteStartElement("ADDRESS_2");
                                    {
                                        pXmlTextWriter.WriteElementString("STREET_1", lParticipant.Address2Street1);
                                        pXmlTextWriter.WriteElementString("STREET_2", lParticipant.Address2Street2);
                                        pXmlTextWriter.WriteElementString("CITY", lParticipant.Address2City);
                                        pXmlTextWriter.WriteElementString("STATE", lParticipant.Address2State);
                                        pXmlTextWriter.WriteElementString("COUNTRY", lParticipant.Address2Country);
                                        pXmlTextWriter.WriteElementString("POST_CODE", lParticipant.Address2PostalCode);
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end ADDRESS_2
                                }
                                pXmlTextWriter.WriteEndElement(); //end CONTACT_INFO
                            }
                        pXmlTextWriter.WriteEndElement(); //end PARTICIPANT
                        }
                    }
                    pXmlTextWriter.WriteEndElement(); //end PARTICIPANTS

                    //  <GAMES> start
                    pXmlTextWriter.WriteStartElement("GAMES");
                    {
                        foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                            foreach (Game lGame in lDivision.getGames()) {
                                if (lGame.isScheduled()) {
                                    // <GAME> start
                                    pXmlTextWriter.WriteStartElement("GAME");
                                    pXmlTextWriter.WriteAttributeString("ID", lGame.getID().ToString());
                                    {
                                        pXmlTextWriter.WriteElementString("FOREIGNKEY", lGame.getForeignKey().ToString());
                                        // Game start times use the same conversion, e.g. a
                                        // non-daylight start at the very beginning of 1970 writes
                                        // 18000.
                                        pXmlTextWriter.WriteElementString("DATETIME", convertTimeToUnixTimestamp(lGame.getTimeSlot().getTime()).ToString());
                                        pXmlTextWriter.WriteElementString("DURATION", lGame.getTimeSlot().getTimeshare().getLength().TotalSeconds.ToString());

                                        pXmlTextWriter.WriteStartElement("FIELD");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getTimeSlot().getField().ID.ToString());
                                        pXmlTextWriter.WriteString(lGame.getTimeSlot().getField().Name);
                                        pXmlTextWriter.WriteEndElement(); // </FIELD>

                                        pXmlTextWriter.WriteStartElement("DIVISION");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getDivision().getID().ToString());
                                        pXmlTextWriter.WriteString(lGame.getDivision().Name);
                                        pXmlTextWriter.WriteEndElement(); // </DIVISION>

                                        pXmlTextWriter.WriteStartElement("HOMETEAM");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getHomeTeam().getID().ToString());
                                        pXmlTextWriter.WriteString(lGame.getHomeTeam().Name);
                                        pXmlTextWriter.WriteEndElement(); // </HOMETEAM>

                                        pXmlTextWriter.WriteStartElement("AWAYTEAM");
                                        pXmlTextWriter.WriteAttributeString("ID", lGame.getAwayTeam().getID().ToString());
                                        pXmlTextWriter.WriteString(lGame.getAwayTeam().Name);
                                        pXmlTextWriter.WriteEndElement(); // </AWAYTEAM>
                                        String lHomePoints;
                                        String lAwayPoints;
                                        String lGameStatus;
                                        // Result rules match the 2.1 writer: no RESULT for
                                        // UNPLAYED, points by game state, and TiePoints for
                                        // every state other than the two wins.
                                        if (lGame.getGameState() != GAME_STATE.UNPLAYED) {
                                            if (lGame.getGameState() == GAME_STATE.HOME_WIN) {
                                                lHomePoints = lPoints.WinPoints.ToString();
                                                lAwayPoints = lPoints.LossPoints.ToString();
                                            } else if (lGame.getGameState() == GAME_STATE.AWAY_WIN) {
                                                lHomePoints = lPoints.LossPoints.ToString();
                                                lAwayPoints = lPoints.WinPoints.ToString();
                                            } else {
                                                lHomePoints = lPoints.TiePoints.ToString();
                                                lAwayPoints = lPoints.TiePoints.ToString();
                                            }

                                            lGameStatus = "TIE";
                                            switch (lGame.getGameState()) {
                                                case GAME_STATE.HOME_WIN: lGameStatus = "HOME_WIN"; break;
                                                case GAME_STATE.AWAY_WIN: lGameStatus = "AWAY_WIN"; break;
                                                case GAME_STATE.TBT: lGameStatus = "TBT"; break;
                                                case GAME_STATE.CANCELED: lGameStatus = "CANCELED"; break;
                                                case GAME_STATE.RAINOUT: lGameStatus = "RAINOUT"; break;
                                                case GAME_STATE.EXHIBITION: lGameStatus = "EXHIBITION"; break;
                                            }

                                            pXmlTextWriter.WriteStartElement("RESULT");
                                            pXmlTextWriter.WriteAttributeString("STATUS", lGameStatus);
                                            pXmlTextWriter.WriteElementString("HOMESCORE", lGame.getHomeScore().ToString());
                                            pXmlTextWriter.WriteElementString("HOMERANKINGPOINTS", lHomePoints);
                                            pXmlTextWriter.WriteElementString("AWAYSCORE", lGame.getAwayScore().ToString());
                                            pXmlTextWriter.WriteElementString("AWAYRANKINGPOINTS", lAwayPoints);
                                            pXmlTextWriter.WriteEndElement(); // </RESULT>
                                        }
                                    }
                                    pXmlTextWriter.WriteEndElement(); // <GAME>
                                }
                            }
                        }
                    }
                    pXmlTextWriter.WriteEndElement();  //end GAMES

                    //  <DIVISIONS> start
                    pXmlTextWriter.WriteStartElement("DIVISIONS");
                    {
                        // Division and conference output matches the 2.1 writer element for
                        // element.
                        foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                            if (!lDivision.usesConferences()) {

                                //  <DIVISION>
                                pXmlTextWriter.WriteStartElement("DIVISION");
                                pXmlTextWriter.WriteAttributeString("ID", lDivision.getID().ToString());
                                {
                                    pXmlTextWriter.WriteElementString("NAME", lDivision.Name);
                                    //  <TEAMS>
                                    pXmlTextWriter.WriteStartElement("TEAMS");
                                    {
                                        foreach (Team lTeam in lDivision.getTeamCollection()) {
                                            TeamRank lTeamRank = new TeamRank(lTeam);

                                            //  <TEAM>
                                            pXmlTextWriter.WriteStartElement("TEAM");
                                            pXmlTextWriter.WriteAttributeString("ID", lTeam.getID().ToString());
                                            {
                                                pXmlTextWriter.WriteElementString("NAME", lTeam.Name);
                                                pXmlTextWriter.WriteElementString("RANKINGPOINTS", lTeamRank.RankingPoints.ToString());
                                                pXmlTextWriter.WriteElementString("WINS", lTeamRank.Wins.ToString());
                                                pXmlTextWriter.WriteElementString("LOSSES", lTeamRank.Losses.ToString());
                                                pXmlTextWriter.WriteElementString("TIES", lTeamRank.Ties.ToString());

                                                pXmlTextWriter.WriteStartElement("ROSTER");
                                                foreach (Participant lParticipant in lTeam.getRoster().getParticipants()) {
                                                    pXmlTextWriter.WriteElementString("PARTICIPANT_ID", lParticipant.ID.ToString());
                                                }
                                                pXmlTextWriter.WriteEndElement(); //end ROSTER
                                            }
                                            pXmlTextWriter.WriteEndElement(); //end TEAM
                                        }
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end TEAMS
                                }
                                pXmlTextWriter.WriteEndElement(); //end DIVISION
                            } else {
                                //  <SPLITDIVISION>
                                pXmlTextWriter.WriteStartElement("SPLITDIVISION");
                                pXmlTextWriter.WriteAttributeString("ID", lDivision.getID().ToString());
                                {
                                    pXmlTextWriter.WriteElementString("NAME", lDivision.Name);

                                    //  <CONFERENCES>
                                    pXmlTextWriter.WriteStartElement("CONFERENCES");
                                    {
                                        foreach (Conference lConference in lDivision.getConferences()) {

                                            //  <CONFERENCE>
                                            pXmlTextWriter.WriteStartElement("CONFERENCE");
                                            pXmlTextWriter.WriteAttributeString("ID", lConference.getID().ToString());
                                            {
                                                pXmlTextWriter.WriteElementString("NAME", lConference.Name);

                                                //  <TEAMS>
                                                pXmlTextWriter.WriteStartElement("TEAMS");
                                                {
                                                    foreach (Team lTeam in lConference.getTeams()) {
                                                        TeamRank lTeamRank = new TeamRank(lTeam);
                                                        //  <TEAM>
                                                        pXmlTextWriter.WriteStartElement("TEAM");
                                                        pXmlTextWriter.WriteAttributeString("ID", lTeam.getID().ToString());
                                                        {
                                                            pXmlTextWriter.WriteElementString("NAME", lTeam.Name);
                                                            pXmlTextWriter.WriteElementString("RANKINGPOINTS", lTeamRank.RankingPoints.ToString());
                                                            pXmlTextWriter.WriteElementString("WINS", lTeamRank.Wins.ToString());
                                                            pXmlTextWriter.WriteElementString("LOSSES", lTeamRank.Losses.ToString());
                                                            pXmlTextWriter.WriteElementString("TIES", lTeamRank.Ties.ToString());

                                                            pXmlTextWriter.WriteStartElement("ROSTER");
                                                            foreach (Participant lParticipant in lTeam.getRoster().getParticipants()) {
                                                                pXmlTextWriter.WriteElementString("PARTICIPANT_ID", lParticipant.ID.ToString());
                                                            }
                                                            pXmlTextWriter.WriteEndElement(); //end ROSTER
                                                        }
                                                        pXmlTextWriter.WriteEndElement(); //end TEAM
                                                    }
                                                }                                         
                                                pXmlTextWriter.WriteEndElement(); //end TEAMS
                                            }
                                            pXmlTextWriter.WriteEndElement(); //end CONFERENCE
                                        }
                                    }
                                    pXmlTextWriter.WriteEndElement(); //end CONFERENCES
                                }
                                pXmlTextWriter.WriteEndElement(); //end SPLITDIVISION
                            }
                        }
                    }
                    pXmlTextWriter.WriteEndElement(); //end DIVISIONS
                }
                pXmlTextWriter.WriteEndElement(); //end LUSA
                pXmlTextWriter.Flush();
                // Closes the writer after the root is ended, as the 2.1 writer does.
                pXmlTextWriter.Close();
            } catch (Exception ex) {
                MessageBox.Show("Error exporting Lusa 2.0 file. Please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
		
		/// <summary>
		/// Opens pFilename with StreamWriter, creating or overwriting it in UTF-8, and delegates;
		/// the writer overload handles its own errors, so this catch sees only failures to open the
		/// file, and the finally always closes the writer.
		/// </summary>
		public static void exportAsCSV(String pFilename) {
            TextWriter tw = null;
            try {
                tw = new StreamWriter(pFilename);
                exportAsCSV(tw);
            } catch (Exception ex) {
                MessageBox.Show("An error occurred while saving the CSV file, please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            } finally {
                if (tw != null) {
                    tw.Close();
                }
            }
        }

        /// <summary>
        /// Writes the same content as exportAsLUSA14 with commas instead of tabs, a format line
        /// reading Format CSV, and the date split into two fields. Errors, including a null writer,
        /// show a message box and are not thrown; the writer is left open.
        /// </summary>
        public static void exportAsCSV(TextWriter pTextWriter) {
            try {
                if (pTextWriter == null) {
                    throw new Exception("Text destination is empty");
                }

                pTextWriter.WriteLine("Format CSV");
                pTextWriter.WriteLine(Global.ivLeague.getName());

                //build an arraylist of all games, sorted by date
                ArrayList allGames = new ArrayList();
                foreach (Division d in Global.ivLeague.getDivisions()) {
                    foreach (Game g in d.getGames()) {
                        // As in the LUSA 1.4 export, games without a time slot are skipped and the
                        // rest are ordered by an insertion sort that keeps equal times in the
                        // order met.
                        if (g.getTimeSlot() != null) {
                            DateTime gameTime = g.getTimeSlot().getTime();
                            Int32 i;
                            for (i = 0; i < allGames.Count; i++) {
                                Game otherGame = (Game)allGames[i];
                                if (otherGame.getTimeSlot().getTime() > gameTime) {
                                    break;
                                }
                            }
                            allGames.Insert(i, g);
                        }
                    }
                }

                //Write out the games in that order
                DateTime previousDateTime = new DateTime(1902,2,2);
                // A row on a new day takes two fields, the full day name from "dddd" and the date
                // as MM/dd/yy; rows on the same day write two empty fields instead, so every row
                // keeps the same column count.
                foreach (Game g in allGames) {
                    DateTime lDate = g.getTimeSlot().getTime();
                    if (previousDateTime.Day != lDate.Day ||
                        previousDateTime.Month != lDate.Month ||
                        previousDateTime.Year != lDate.Year) {
                        //This game is on a new date, print date
                        pTextWriter.Write(lDate.ToString("dddd,"));
                        pTextWriter.Write(lDate.ToString("MM/dd/yy") + ",");
                    } else {
                        pTextWriter.Write(",,");
                    }
                    previousDateTime = g.getTimeSlot().getTime();
                    // Unscheduled games that have a slot get the dashed placeholder in place of
                    // the hh:mm tt time.
                    if (g.isScheduled()) {
                        //This game is scheduled
                        pTextWriter.Write(lDate.ToString("hh:mm tt") + ",");
                    } else {
                        //No valid time to print, so print placeholder
                        pTextWriter.Write("--:-- --,");
                    }
                    // Names are written as they are with a comma after each, followed by one empty
                    // field before the score.
                    pTextWriter.Write(g.getTimeSlot().getField().Name + ",");
                    pTextWriter.Write(g.getDivision().Name + ",");
                    pTextWriter.Write(g.getHomeTeam().Name + ",");
                    pTextWriter.Write(g.getAwayTeam().Name + ",");
                    //Write separation
                    pTextWriter.Write(",");
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        pTextWriter.Write("____  ____,");
                    } else {
                        pTextWriter.Write(g.getHomeScore() + " - " + g.getAwayScore() + ",");
                    }
                    //Write Home Team flag
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        // The home flag follows the scores as in the text export: 1 home ahead, 2
                        // away ahead, 0 for unplayed or level.
                        pTextWriter.Write("0,");
                    } else if (g.getHomeScore() > g.getAwayScore()) {
                        pTextWriter.Write("1,");
                    } else if (g.getAwayScore() > g.getHomeScore()) {
                        pTextWriter.Write("2,");
                    } else {
                        pTextWriter.Write("0,");
                    }
                    //Write Home Pts, Away Pts
                    RankingPoints lPoints = Global.ivLeague.getRankingPoints();
                    // With WinPoints 3, LossPoints 0 and TiePoints 1, a 4 - 2 result writes 3,0
                    // and a 3 - 3 result 1,1; the last field ends without a comma.
                    if (g.getGameState() == GAME_STATE.UNPLAYED) {
                        pTextWriter.Write("0,0");
                    } else if (g.getHomeScore() > g.getAwayScore()) {
                        pTextWriter.Write(lPoints.WinPoints + "," + lPoints.LossPoints);
                    } else if (g.getAwayScore() > g.getHomeScore()) {
                        pTextWriter.Write(lPoints.LossPoints + "," + lPoints.WinPoints);
                    } else {
                        pTextWriter.Write(lPoints.TiePoints + "," + lPoints.TiePoints);
                    }
                    pTextWriter.Write(pTextWriter.NewLine);
                }

                //Write the division records portion
                pTextWriter.Write("*DIV_RECORDS*" + pTextWriter.NewLine);
                // The standings section uses the same markers as the LUSA 1.4 export, with
                // comma-separated team rows.
                foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                    if (lDivision.usesConferences()) {
                        pTextWriter.Write("*BEGIN_SPLIT_DIV*" + pTextWriter.NewLine);
                        pTextWriter.Write(lDivision.Name + pTextWriter.NewLine);
                        foreach (Conference lConference in lDivision.getConferences()) {
                            pTextWriter.Write("*BEGIN_CONF*" + pTextWriter.NewLine);
                            pTextWriter.Write(lConference.Name + pTextWriter.NewLine);
                            foreach (Team lTeam in lConference.getTeams()) {
                                TeamRank s = new TeamRank(lTeam);
                                pTextWriter.Write(lTeam.Name + ",");
                                pTextWriter.Write(s.RankingPoints + ",");
                                pTextWriter.Write(s.Wins + ",");
                                pTextWriter.Write(s.Losses + ",");
                                pTextWriter.Write(s.Ties + ",");
                                double pct;
                                // Same half-win percentage as the text export: 3 wins, 1 loss and
                                // 2 ties give 66.7, and a team with no results gets 0.
                                if (s.Wins + s.Losses + s.Ties == 0) {
                                    pct = 0;
                                } else {
                                    pct = s.Wins + s.Ties / 2d;
                                    pct /= (s.Wins + s.Losses + s.Ties);
                                    pct *= 100;
                                }
                                pTextWriter.Write(String.Format(CultureInfo.InvariantCulture, "{0:.0}", pct) + ",");
                                pTextWriter.Write(s.PointsFor + ",");
                                pTextWriter.Write(s.PointsAgainst);
                                pTextWriter.Write(pTextWriter.NewLine);
                            }
                            pTextWriter.Write("*END_CONF*" + pTextWriter.NewLine);
                        }
                        pTextWriter.Write("*END_SPLIT_DIV*" + pTextWriter.NewLine);
                    } else {
                        pTextWriter.Write("*BEGIN_DIV*" + pTextWriter.NewLine);
                        pTextWriter.Write(lDivision.Name + pTextWriter.NewLine);
                        foreach (Team lTeam in lDivision.getTeamCollection()) {
                            TeamRank s = new TeamRank(lTeam);
                            pTextWriter.Write(lTeam.Name + ",");
                            pTextWriter.Write(s.RankingPoints + ",");
                            pTextWriter.Write(s.Wins + ",");
                            pTextWriter.Write(s.Losses + ",");
                            pTextWriter.Write(s.Ties + ",");
                            double pct;
                            if (s.Wins + s.Losses + s.Ties == 0) {
                                pct = 0;
                            } else {
                                pct = s.Wins + s.Ties / 2d;
                                pct /= (s.Wins + s.Losses + s.Ties);
                                pct *= 100;
                            }
                            pTextWriter.Write(String.Format(CultureInfo.InvariantCulture, "{0:.0}", pct) + ",");
                            pTextWriter.Write(s.PointsFor + ",");
                            pTextWriter.Write(s.PointsAgainst);
                            pTextWriter.Write(pTextWriter.NewLine);
                        }
                        pTextWriter.Write("*END_DIV*" + pTextWriter.NewLine);
                    }
                }
            } catch (Exception ex) {
                // Any exception while writing ends the export with the rows already written left
                // in the writer.
                MessageBox.Show("Error exporting CSV file. Please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens pFilename with StreamWriter, creating or overwriting it in UTF-8, and delegates;
        /// as for the other text exports, the writer overload handles its own errors and the finally
        /// always closes the writer.
        /// </summary>
        public static void exportAsICal(String pFilename) {
            TextWriter tw = null;
            try {
                tw = new StreamWriter(pFilename);
                exportAsICal(tw);
            } catch (Exception ex) {
                MessageBox.Show("An error occurred while saving the iCal file, please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            } finally {
                if (tw != null) {
                    tw.Close();
                }
            }
        }

        /// <summary>
        /// Writes an iCalendar (RFC 5545) calendar named after the league with one VEVENT per
        /// scheduled game: it starts at the game's time slot (local time) and lasts the slot's
        /// timeshare length, its summary names the away and home teams, its location the field, and
        /// its description the division and, once played, the result. Lines end in CRLF as the
        /// format asks. Errors show a message box and are not thrown; the writer is left open.
        /// </summary>
        public static void exportAsICal(TextWriter pTextWriter) {
            try {
                if (pTextWriter == null) {
                    throw new Exception("Text destination is empty");
                }
                pTextWriter.NewLine = "\r\n";

                pTextWriter.WriteLine("BEGIN:VCALENDAR");
                pTextWriter.WriteLine("VERSION:2.0");
                pTextWriter.WriteLine("PRODID:-//" + Global.APP_TITLE + "//EN");
                pTextWriter.WriteLine("CALSCALE:GREGORIAN");
                pTextWriter.WriteLine("X-WR-CALNAME:" + icalText(Global.ivLeague.getName()));
                String lStamp = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
                foreach (Division lDivision in Global.ivLeague.getDivisions()) {
                    foreach (Game lGame in lDivision.getGames()) {
                        if (lGame.isScheduled()) {
                            DateTime lStart = lGame.getTimeSlot().getTime();
                            DateTime lEnd = lStart + lGame.getTimeSlot().getTimeshare().getLength();
                            pTextWriter.WriteLine("BEGIN:VEVENT");
                            // The game ID with its division's ID names the game within the league.
                            pTextWriter.WriteLine("UID:game-" + lGame.getID() + "-division-" + lDivision.getID() + "@" + icalText(Global.ivLeague.getName()));
                            pTextWriter.WriteLine("DTSTAMP:" + lStamp);
                            pTextWriter.WriteLine("DTSTART:" + lStart.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture));
                            pTextWriter.WriteLine("DTEND:" + lEnd.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture));
                            pTextWriter.WriteLine("SUMMARY:" + icalText(lGame.getAwayTeam().Name + " at " + lGame.getHomeTeam().Name));
                            pTextWriter.WriteLine("LOCATION:" + icalText(lGame.getTimeSlot().getField().Name));
                            String lDescription = lDivision.Name;
                            if (lGame.getGameState() != GAME_STATE.UNPLAYED) {
                                lDescription += "\n" + lGame.getGameState() + ": " + lGame.getHomeTeam().Name + " " + lGame.getHomeScore() +
                                                " - " + lGame.getAwayTeam().Name + " " + lGame.getAwayScore();
                            }
                            pTextWriter.WriteLine("DESCRIPTION:" + icalText(lDescription));
                            pTextWriter.WriteLine("END:VEVENT");
                        }
                    }
                }
                pTextWriter.WriteLine("END:VCALENDAR");
            } catch (Exception ex) {
                MessageBox.Show("Error exporting iCal file. Please contact customer support with the following message:\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Escapes a text value as iCalendar asks: backslash, semicolon and comma get a backslash,
        /// and a line break becomes \n. A null value gives an empty text.
        /// </summary>
        private static String icalText(String pText) {
            if (pText == null) {
                return ("");
            }
            return (pText.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n"));
        }
    }
}

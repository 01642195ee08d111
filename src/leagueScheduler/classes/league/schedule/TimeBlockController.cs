/*
 * Keeps the in-memory set of time blocks and mirrors each one into the block list of its team or
 * division and of its field, plus a global list for blocks with none of the three. add and remove
 * keep those lists in step. load and import build blocks from an Access table or an XML reader and
 * route every one through add. persist writes each block back as one inserted row, storing missing
 * associations as -1. getBlocks filters the master list by optional division, team and field, and
 * verify scans it for duplicates with TimeBlock.Equals. Divisions, teams and fields are resolved
 * through Global.ivLeague, which must hold them before load or import runs.
 */
namespace leagueScheduler.classes.league.schedule
{
    #region Using

    using System;
    using System.Collections;
    using System.Data.OleDb;
    using System.Windows.Forms;
    using System.Xml;

    using leagueScheduler.classes.league.division;
    using leagueScheduler.classes.field;

    #endregion

    /// <summary>
    /// Contains a collection of TimeBlocks.  Performs validation on inserts and provides searching capabilities.
    /// Persists to Access and data is kept in memory.
    /// </summary>
    public class TimeBlockController
    {
        #region Instance Data

        /// <summary>
        /// Master list of every block passed to add; persist, getBlocks and verify walk this list.
        /// </summary>
        private ArrayList ivAllBlocks;

        /// <summary>
        /// add fills this only for blocks with no team, no division and no field.
        /// </summary>
        private ArrayList ivGlobalBlocks; // Blocks only have a field assoc.

        #endregion

        public TimeBlockController()
        {
            this.ivAllBlocks = new ArrayList();
            this.ivGlobalBlocks = new ArrayList();
        }

        /// <summary>
        /// Add this time block to this controller.
        /// </summary>
        /// <param name="pBlock">The new TimeBlock to add.</param>
        public void add(TimeBlock pBlock)
        {
            // A zero ID is treated as unassigned and replaced by one from the league's generator,
            // which is handed the current list. Blocks read from the database or XML keep their
            // stored ID unless it is zero.
            if (pBlock.getID() == 0)
            {
                pBlock.setID(Global.ivLeague.getIDGenerator().nextTimeBlockID(this.ivAllBlocks));
            }

            this.ivAllBlocks.Add(pBlock);

            // Because of the else, a team block goes only into its team's list and not also into
            // its division's list. A field block is filed under its field in addition to its team
            // or division.
            if (pBlock.hasTeam())
                pBlock.getTeam().getTeamTimeBlocks().Add(pBlock);
            else if (pBlock.hasDivision())
                pBlock.getDivision().getDivisionTimeBlocks().Add(pBlock);

            if (pBlock.hasField())
                pBlock.getField().getFieldTimeBlocks().Add(pBlock);

            if (!pBlock.hasTeam() && !pBlock.hasDivision() && !pBlock.hasField())
            {
                this.ivGlobalBlocks.Add(pBlock);
            }
        }

        /// <summary>
        /// Removes this time block from the controller.
        /// </summary>
        /// <param name="pBlock">Time block to remove.</param>
        public void remove(TimeBlock pBlock)
        {
            // ArrayList.Remove matches with Equals(object), which TimeBlock does not override, so
            // the same instance that was added must be passed. The block's team, division and
            // field must still be those it had when added, or other lists are searched.
            this.ivAllBlocks.Remove(pBlock);

            if (pBlock.hasTeam())
                pBlock.getTeam().getTeamTimeBlocks().Remove(pBlock);
            else if (pBlock.hasDivision())
                pBlock.getDivision().getDivisionTimeBlocks().Remove(pBlock);

            if (pBlock.hasField())
                pBlock.getField().getFieldTimeBlocks().Remove(pBlock);

            if (!pBlock.hasTeam() && !pBlock.hasDivision() && !pBlock.hasField())
            {
                this.ivGlobalBlocks.Remove(pBlock);
            }
        }

        /// <summary>
        /// Returns all of the TimeBlocks
        /// </summary>
        /// <returns>An ArrayList of all TimeBlocks</returns>
        public ArrayList getAll()
        {
            // Returns the live master list, so adding to it directly bypasses the team, division,
            // field and global lists.
            return this.ivAllBlocks;
        }

        /// <summary>
        /// Removes all TimeBlocks.
        /// </summary>
        public void removeAll()
        {
            foreach (TimeBlock lvBlock in new ArrayList(this.ivAllBlocks))
            {
                this.remove(lvBlock);
            }

            this.ivAllBlocks.Clear();
            this.ivGlobalBlocks.Clear();
        }

        /// <summary>
        /// Gets all the global (no team/division assoc) TimeBlocks.
        /// </summary>
        /// <returns>An ArrayList of Global TimeBlocks.</returns>
        public ArrayList getGlobalBlocks()
        {
            return this.ivGlobalBlocks;
        }

        /// <summary>
        /// Gets a TimeBlocks based upon some crtieria.
        /// </summary>
        /// <param name="pDiv">The TimeBlocks must have this Division or null if don't care.</param>
        /// <param name="pTeam">The TimeBlocks must have taht team or null if you don't care.</param>
        /// <param name="pField">The TimeBlocks must apply to this field or null if you don't care.</param>
        /// <returns></returns>
        public ArrayList getBlocks(Division pDiv, Team pTeam, Field pField)
        {
            ArrayList lvRV = new ArrayList();
            bool lvMatch = true;

            foreach (TimeBlock lvTime in this.ivAllBlocks)
            {
                lvMatch = true;

                // A filter excludes a block only when both the argument and the block's own
                // association are set and differ, so a block with no division passes any division
                // filter. Example: getBlocks(D1, null, null) returns D1's blocks plus every block
                // with no division, such as a field-only block.
                if (pDiv != null && lvTime.hasDivision() && !lvTime.getDivision().Equals(pDiv))
                {
                    lvMatch = false;
                }

                if (lvMatch && pTeam != null && lvTime.hasTeam() && !lvTime.getTeam().Equals(pTeam))
                {
                    lvMatch = false;
                }

                // The same rule applies to fields: a block with no field is kept whatever field is
                // asked for.
                if (lvMatch && pField != null && lvTime.hasField() && !lvTime.getField().Equals(pField))
                {
                    lvMatch = false;
                }

                if (lvMatch)
                    lvRV.Add(lvTime);
            }

            return lvRV;
        }

        /// <summary>
        /// Ensure the user has not inserted a duplicate TimeBlock.
        /// </summary>
        /// <param name="pBlock"></param>
        /// <returns></returns>
        public bool verify(TimeBlock pBlock)
        {
            // The first block that Equals the new one stops the scan with a warning box and false.
            // Call this before add, since a block already added matches itself.
            foreach (TimeBlock lvTB in this.ivAllBlocks)
            {
                if (lvTB.Equals(pBlock))
                {
                    MessageBox.Show("This Time Block already exists.", "Warning", MessageBoxButtons.OK);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Persist the blocks to access.
        /// </summary>
        /// <param name="pOleConnection">Connection to use.</param>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand lvOleComm = null;

            // Each call inserts one row per block into EXCEPTION_TIMES; no rows are deleted here.
            foreach (TimeBlock lvBlock in this.ivAllBlocks)
            {
                Field lvFld = lvBlock.getField();
                Division lvDiv = lvBlock.getDivision();
                Team lvTeam = lvBlock.getTeam();

                // -1 marks a missing field, division or team, and load reads any value above -1 as
                // a reference.
                int lvFldID = -1;
                int lvDivID = -1;
                int lvTeamID = -1;

                if (lvFld != null)
                    lvFldID = lvFld.ID;

                if (lvDiv != null)
                    lvDivID = lvDiv.getID();

                if (lvTeam != null)
                    lvTeamID = lvTeam.getID();

                lvOleComm = new OleDbCommand();
                lvOleComm.Connection = pOleConnection;
                lvOleComm.CommandText =
                    "INSERT INTO EXCEPTION_TIMES (ID,RepeatDaily,RepeatWeekly,DayOfWeek,StartTime,EndTime,FieldID,DivisionID,TeamID)";

                // OleDb binds ? placeholders by position, not by name, so the parameters below
                // must be added in the same order as the column list.
                lvOleComm.CommandText += " VALUES (?,?,?,?,?,?,?,?,?)";

                lvOleComm.Parameters.AddWithValue("@ID", lvBlock.getID());
                // Repeat is stored as two flags: Daily sets the first, Weekly sets the second, and
                // Once leaves both false.
                lvOleComm.Parameters.AddWithValue("@RepeatDaily", lvBlock.isRepeat(TimeBlock.RepeatDate.Daily));
                lvOleComm.Parameters.AddWithValue("@RepeatWeekly", lvBlock.isRepeat(TimeBlock.RepeatDate.Weekly));
                // Stored as the DayOfWeek integer, with Sunday as 0, and cast back the same way in
                // load.
                lvOleComm.Parameters.AddWithValue("@DayOfWeek", (int)lvBlock.getBlockedWeekDay());
                // Typed explicitly as Date so the whole DateTime, date and time, goes into the
                // Access date column.
                lvOleComm.Parameters.Add("@StartTime", OleDbType.Date).Value = lvBlock.getStartBlock();
                lvOleComm.Parameters.Add("@EndTime", OleDbType.Date).Value = lvBlock.getEndBlock();
                lvOleComm.Parameters.AddWithValue("@FieldID", lvFldID);
                lvOleComm.Parameters.AddWithValue("@DivisionID", lvDivID);
                lvOleComm.Parameters.AddWithValue("@TeamID", lvTeamID);

                lvOleComm.ExecuteNonQuery();
                lvOleComm.Dispose();
            }
        }

        /// <summary>
        /// Load TimeBlock data from Access.
        /// </summary>
        /// <param name="pOleConnection">The connection to use.</param>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand lvOleComm = new OleDbCommand();
            lvOleComm.Connection = pOleConnection;
            lvOleComm.CommandText = "SELECT * FROM EXCEPTION_TIMES";
            OleDbDataReader lvReader = lvOleComm.ExecuteReader();

            while (lvReader.Read())
            {
                TimeBlock lvBlock = new TimeBlock();

                // The casts assume non-null columns of matching types; a DBNull value throws
                // InvalidCastException.
                lvBlock.setID((int)lvReader["ID"]);

                // Daily is checked first, so a row with both flags set loads as Daily, and a row
                // with both false loads as Once.
                if ((bool)lvReader["RepeatDaily"] == true)
                    lvBlock.Repeat = TimeBlock.RepeatDate.Daily;
                else if ((bool)lvReader["RepeatWeekly"] == true)
                    lvBlock.Repeat = TimeBlock.RepeatDate.Weekly;
                else
                    lvBlock.Repeat = TimeBlock.RepeatDate.Once;

                lvBlock.setBlockedWeekDay((DayOfWeek)(int)lvReader["DayOfWeek"]);

                lvBlock.setStartBlock((DateTime)lvReader["StartTime"]);
                lvBlock.setEndBlock((DateTime)lvReader["EndTime"]);

                // lvFieldID is reused below to hold the division and team IDs.
                int lvFieldID = (int)lvReader["FieldID"];

                if (lvFieldID > -1)
                {
                    lvBlock.setField(Global.ivLeague.getFieldCollection().getByID(lvFieldID));
                }

                Division lvDiv = null;
                lvFieldID = (int)lvReader["DivisionID"];

                if (lvFieldID > -1)
                {
                    lvDiv = Global.ivLeague.getDivision(lvFieldID);
                    lvBlock.setDivision(lvDiv);
                }

                // The team is looked up only inside the loaded division's team collection, so a
                // row with a team ID but no resolved division loads without its team.
                if (lvDiv != null)
                {
                    lvFieldID = (int)lvReader["TeamID"];

                    if (lvFieldID > -1)
                    {
                        TeamCollection lvTeamCollection = lvBlock.getDivision().getTeamCollection();
                        lvBlock.setTeam(lvTeamCollection.getTeamByID(lvFieldID));
                    }
                }

                // add files the block under its team or division, its field or the global list,
                // and keeps the stored ID unless it is zero.
                this.add(lvBlock);
            }

            lvReader.Close();
            lvOleComm.Dispose();
        }

        /// <summary>
        /// Imports the TimeBlocks found at the reader's current position.
        /// </summary>
        /// <param name="pReader">The reader positioned on the first TIMEBLOCK element.</param>
        public void import(XmlTextReader pReader)
        {
            #region XML File Sample

            /*
                <TIMEBLOCKS>
                    <TIMEBLOCK>
                        <ID>1</ID>
                        <DIVISIONID>142</DIVISIONID>
                        <TEAMID>2</TEAMID>
                        <REPEATOPTION>Weekly</REPEATOPTION>
                        <DAYOFWEEK>Sunday</DAYOFWEEK>
                        <STARTTIME>235240324</STARTTIME>
                        <ENDTIME>235240324</ENDTIME>
                    </TIMEBLOCK>
                </TIMEBLOCKS>
            */
    
            #endregion

            // Continue processing the file while we haven't reach the end of the file
            while (pReader.Name == "TIMEBLOCK")
            {
                // The loop runs while the reader sits on a TIMEBLOCK element, and each pass builds
                // one block.
                TimeBlock lvBlock = new TimeBlock();

                // Each child test below runs once and in this order, and each ReadElementContentAs
                // call moves the reader past the element it read. Children are therefore picked up
                // only in the order of the sample above, and a missing child is skipped.
                pReader.Read(); // Move to first element.

                // we'll get some sort of general exceptions if these aren't there.
                if(pReader.Name == "ID")
                    lvBlock.setID(pReader.ReadElementContentAsInt());
                // An unknown division ID leaves the block without a division, which also causes a
                // following TEAMID to be ignored.
                if (pReader.Name == "DIVISIONID")
                {
                    int lvDivID = pReader.ReadElementContentAsInt();
                    Division lvDiv = Global.ivLeague.getDivision(lvDivID);

                    // Let's add the division if it exists, otherwise we'll assume it's a
                    // field block.
                    if (lvDiv != null)
                        lvBlock.setDivision(lvDiv);
                }
                if (pReader.Name == "TEAMID")
                {
                    int lvTeamID = pReader.ReadElementContentAsInt();

                    // Teams are found only through the block's division, so a TEAMID without a
                    // matched DIVISIONID is dropped.
                    if (lvBlock.hasDivision())
                    {
                        Team lvTeam = lvBlock.getDivision().getTeamCollection().getTeamByID(lvTeamID);

                        if (lvTeam != null)
                            lvBlock.setTeam(lvTeam);
                    }
                }
                if (pReader.Name == "REPEATOPTION")
                {
                    string lvRepOp = pReader.ReadElementContentAsString();

                    // Matching ignores case. Any other text aborts the import with an
                    // XmlException, while blocks from earlier passes stay in the controller.
                    if (String.Compare(lvRepOp, "Daily", true) == 0)
                        lvBlock.Repeat = TimeBlock.RepeatDate.Daily;
                    else if (String.Compare(lvRepOp, "Weekly", true) == 0)
                        lvBlock.Repeat = TimeBlock.RepeatDate.Weekly;
                    else if (String.Compare(lvRepOp, "Once", true) == 0)
                        lvBlock.Repeat = TimeBlock.RepeatDate.Once;
                    else
                        throw new XmlException("Invalid repeat option for timeblock");
                }
                if (pReader.Name == "DAYOFWEEK")
                {
                    string lvRepOp = pReader.ReadElementContentAsString();

                    // Matching ignores case, and any value not listed, whether Sunday or an
                    // unrecognised word, becomes Sunday.
                    if (String.Compare(lvRepOp, "Monday", true) == 0)
                        lvBlock.setBlockedWeekDay(DayOfWeek.Monday);
                    else if (String.Compare(lvRepOp, "Tuesday", true) == 0)
                        lvBlock.setBlockedWeekDay(DayOfWeek.Tuesday);
                    else if (String.Compare(lvRepOp, "Wednesday", true) == 0)
                        lvBlock.setBlockedWeekDay(DayOfWeek.Wednesday);
                    else if (String.Compare(lvRepOp, "Thursday", true) == 0)
                        lvBlock.setBlockedWeekDay(DayOfWeek.Thursday);
                    else if (String.Compare(lvRepOp, "Friday", true) == 0)
                        lvBlock.setBlockedWeekDay(DayOfWeek.Friday);
                    else if (String.Compare(lvRepOp, "Saturday", true) == 0)
                        lvBlock.setBlockedWeekDay(DayOfWeek.Saturday);
                    else
                        lvBlock.setBlockedWeekDay(DayOfWeek.Sunday);
                }
                if (pReader.Name == "STARTTIME")
                {
                    // The value is a tick count, as written by TimeBlock.toString, not a formatted
                    // date.
                    DateTime lvTime = new DateTime(pReader.ReadElementContentAsLong());
                    lvBlock.setStartBlock(lvTime);
                }
                if (pReader.Name == "ENDTIME")
                {
                    DateTime lvTime = new DateTime(pReader.ReadElementContentAsLong());
                    lvBlock.setEndBlock(lvTime);
                }

                // Read the "End Element" XML node.
                pReader.Read();
                // Once the end element has been read past, the block is filed through add. The
                // loop continues only if the reader now sits on another TIMEBLOCK.
                this.add(lvBlock);
            }
        }
    }
}

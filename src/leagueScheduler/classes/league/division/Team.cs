/*
 * Represents one team in a division: its name, conference, games, time blocks, roster, and home
 * and travel fields. Roster and field links are read from the database or the XML import by ID and
 * resolved through the global league's participant controller and field collection. Those
 * collections therefore have to be loaded before these methods run. Roster rows are written one
 * insert per participant.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;
using System.Collections;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.league.participants;
using leagueScheduler.classes.@field;

namespace leagueScheduler.classes.league.division
{
    public class Team
    {
        private Int32 ivTeamID;
        private String ivTeamName;
        /// <summary>
        /// Stored and returned only; nothing in this class reads it.
        /// </summary>
        private int ivDefaultNameID;
        private Conference ivConference;
        private Division ivDivision;
        private GameCollection ivGames;
        private ArrayList ivHomeFields; //collection of field objects.
        private ArrayList ivTravelFields; //collection of field objects.
        private ArrayList ivTimeBlocks;
        private Roster ivRoster;

        /// <summary>
        /// The team's own game list belongs to its division, like the division's master list.
        /// </summary>
        public Team(Division pDivision)
        {
            this.ivDivision = pDivision;
            this.ivGames = new GameCollection(pDivision);
            this.ivHomeFields = new ArrayList();
            this.ivTravelFields = new ArrayList();
            this.ivTimeBlocks = new ArrayList();
            this.ivRoster = new Roster();
        }

        public Roster getRoster()
        {
            return this.ivRoster;
        }

        public Division getDivision()
        {
            return this.ivDivision;
        }

        public void setDefaultNameID(int pID)
        {
            this.ivDefaultNameID = pID;
        }

        public int getDefaultNameID()
        {
            return this.ivDefaultNameID;
        }

        public void setID(Int32 pID)
        {
            this.ivTeamID = pID;
        }
        public Int32 getID()
        {
            return this.ivTeamID;
        }

        public ArrayList getTeamTimeBlocks()
        {
            return this.ivTimeBlocks;
        }

        public GameCollection getGames()
        {
            return this.ivGames;
        }

        public String Name
        {
            get { return this.ivTeamName; }
            set { this.ivTeamName = value; }
        }

        public void setConference(Conference pConf)
        {
            this.ivConference = pConf;
        }

        public Conference getConference()
        {
            return this.ivConference;
        }

        public Boolean hasConference()
        {
            return !(ivConference == null);
        }
        /// <summary>
        /// Joins the home field IDs with commas and no trailing comma: fields 3 and 7 give "3,7",
        /// and no fields give an empty string.
        /// </summary>
        public String HomeFieldIDsString
        {
            get
            {
                String rString = "";
                int i = 1;
                foreach (Field f in getHomeFields())
                {
                    rString += f.ID;
                    if (i < getHomeFields().Count)
                    {
                        rString += ",";
                    }
                    i++;
                }
                return rString;
            }
        }

        public Boolean hasHomeFields()
        {
            return ivHomeFields.Count > 0;
        }

        /// <summary>
        /// A team with no home fields treats every field as a home field, so this returns true for
        /// any field, null included.
        /// </summary>
        public Boolean hasHomeField(Field pField)
        {
            if (!hasHomeFields()) //if we don't have any preferred home fields then every field we set is a 'preferred' field for the team
            {
                return true;
            }

            return ivHomeFields.Contains(pField);
        }


        /// <summary>
        /// collection of Field objects
        /// </summary>
        public ArrayList getHomeFields()
        {
            return this.ivHomeFields;
        }

        public Boolean hasTravelFields()
        {
            return this.ivTravelFields.Count > 0;
        }

        public ArrayList getTravelFields()
        {
            return this.ivTravelFields;
        }

        public void deleteParticipant(Participant pPeep)
        {
            this.ivRoster.removeParticipant(pPeep);
        }
        /// <summary>
        /// Teams match by ID alone; pTeam must not be null.
        /// </summary>
        public Boolean equals(Team pTeam)
        {
            return pTeam.getID() == this.getID();
        }

        /// <summary>
        /// Each ROSTER row's participant ID is resolved through the global league's participants,
        /// which League.load reads before divisions. A failure is shown to the user and not
        /// rethrown, so loading continues with a partial roster.
        /// </summary>
        public void loadRoster(OleDbConnection pOleConnection)
        {
            OleDbCommand lCmd = new OleDbCommand();
            lCmd.Connection = pOleConnection;
            OleDbDataReader lReader = null;
            try
            {
                lCmd.CommandText = "SELECT * FROM ROSTER WHERE TeamID=?";
                lCmd.Parameters.AddWithValue("@TeamID", this.getID());
                lReader = lCmd.ExecuteReader();

                while (lReader.Read())
                {                    
                    this.ivRoster.add(Global.ivLeague.getParticipantController().getByID((int)lReader["ParticipantID"]));                                                      
                }
                lReader.Close();
            }
            catch (Exception e)
            {
                if (lReader != null) lReader.Close();
                MessageBox.Show("Problem loading " + this.Name + "'s Roster. Please contact customer support" + Environment.NewLine +
                                "and report the following error:" + Environment.NewLine + e.Message, "Error");
            }
            lCmd.Dispose();
        }

        /// <summary>
        /// Inserts one ROSTER row per roster participant, reusing a single command for every row.
        /// </summary>
        public void persistRoster(OleDbConnection pOleConnection)
        {
            OleDbCommand lCmd = new OleDbCommand();
            lCmd.Connection = pOleConnection;

            foreach(Participant lP in this.ivRoster.getParticipants())
            {                
                lCmd.CommandText = "INSERT INTO ROSTER (TeamID,ParticipantID)";                                
                lCmd.CommandText += " VALUES (?,?)";
                // Parameters are cleared on each pass because OLE DB binds the ? placeholders by
                // position; leftover values would shift the bindings.
                lCmd.Parameters.Clear();
                lCmd.Parameters.AddWithValue("@TeamID", this.ivTeamID);
                lCmd.Parameters.AddWithValue("@ParticipantID", lP.ID);
                
                lCmd.ExecuteNonQuery();
            }
            lCmd.Dispose();            
        }

        //reads the TEAM_HOME_MAP table for home and travel fields, must be read AFTER the field collection objects are
        //loaded from the DB
        public void loadFields(OleDbConnection pOleConnection)
        {
            OleDbCommand lCmd = new OleDbCommand();
            lCmd.Connection = pOleConnection;
            OleDbDataReader lReader = null;
            // Home and travel fields are read in separate try blocks, so a failure in one list
            // still lets the other load.
            try
            {                
                // Clearing first means a second load replaces the lists and does not duplicate
                // them.
                this.ivHomeFields.Clear();
                lCmd.CommandText = "SELECT * FROM TEAM_HOME_MAP WHERE TeamID=?";
                lCmd.Parameters.Clear();
                lCmd.Parameters.AddWithValue("@TeamID", this.getID());
                lReader = lCmd.ExecuteReader();

                while (lReader.Read())
                {
                    this.ivHomeFields.Add(Global.ivLeague.getFieldCollection().getByID((int)lReader["FieldID"]));
                }
                lReader.Close();
            }
            catch (Exception e)
            {
                if (lReader != null) lReader.Close();
                MessageBox.Show("Problem loading " + this.Name + "'s Home Fields. Please contact customer support" + Environment.NewLine +
                                "and report the following error:" + Environment.NewLine + e.Message, "Error");
            }

            try
            {
                this.ivTravelFields.Clear();
                lCmd.CommandText = "SELECT * FROM TEAM_TRAVEL_MAP WHERE TeamID=?";
                lCmd.Parameters.Clear();
                lCmd.Parameters.AddWithValue("@TeamID", this.getID());
                lReader = lCmd.ExecuteReader();

                while (lReader.Read())
                {
                    this.ivTravelFields.Add(Global.ivLeague.getFieldCollection().getByID((int)lReader["FieldID"]));
                }
                lReader.Close();
            }
            catch (Exception e)
            {
                if (lReader != null) lReader.Close();
                MessageBox.Show("Problem loading " + this.Name + "'s Travel Fields. Please contact customer support" + Environment.NewLine +
                                "and report the following error:" + Environment.NewLine + e.Message, "Error");
            }
            lCmd.Dispose();
        }

        /// <summary>
        /// Expects the reader on the roster element; the first Read moves onto its first
        /// PARTICIPANT_ID child. IDs with no known participant are skipped.
        /// </summary>
        public void importRoster(XmlReader pReader)
        {
            pReader.Read();
            while (pReader.Name == "PARTICIPANT_ID")
            {
                int lID = pReader.ReadElementContentAsInt();
                Participant lP = Global.ivLeague.getParticipantController().getByID(lID);
                if (lP != null)//do not need to explicitly read the last </PARTICIPANT_IDS> tag because the ReadElementContentAsInt does a response
                {
                    ivRoster.add(lP);
                }
            }
        }
        /// <summary>
        /// Starts on the home fields element and reads each FIELD_ID child as an ID resolved
        /// through the field collection. The final Read moves past the closing tag.
        /// </summary>
        public void importHomeFields(XmlTextReader pReader)
        {
            pReader.Read();
            while (pReader.Name == "FIELD_ID")
            {
                this.ivHomeFields.Add(Global.ivLeague.getFieldCollection().getByID(pReader.ReadElementContentAsInt()));                
            }
            pReader.Read();
        }

        /// <summary>
        /// Same walk as importHomeFields, filling the travel field list instead.
        /// </summary>
        public void importTravelFields(XmlTextReader pReader)
        {
            pReader.Read();
            while (pReader.Name == "FIELD_ID")
            {
                this.ivTravelFields.Add(Global.ivLeague.getFieldCollection().getByID(pReader.ReadElementContentAsInt()));
            }
            pReader.Read();
        }
    }
}

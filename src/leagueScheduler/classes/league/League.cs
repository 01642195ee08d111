/*
 * Holds one league's divisions, timeshares, fields, team bindings, time blocks, ranking points and
 * participants, and moves them to and from an OLE DB database or an XML import file. Load and save
 * both walk the parts in a fixed order so that each row's references already exist. Participants
 * and fields are loaded before divisions because teams look them up through the global league
 * while loading. Two dirty flags track edits: one for unsaved changes and one for changes since
 * the last sync. Save and load problems in some parts are shown in a message box and the walk goes
 * on, while others reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.league.teambinding;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.participants;

namespace leagueScheduler.classes.league
{
    public class League
    {
        private String ivLeagueName;
        /// <summary>
        /// Empty until a save or open sets it; an all-whitespace value also counts as no path in
        /// hasSavedFilePath.
        /// </summary>
        private String ivSavedFilePath = "";
        private Boolean ivDirty = false;
        /// <summary>
        /// Set whenever ivDirty is set, but cleared only through setSyncDirty, so a save that
        /// clears ivDirty still leaves this flag up.
        /// </summary>
        private Boolean ivSyncDirty = false;
        private FieldCollection ivFieldCollection;
        private ArrayList ivDivision;//collection of Division objects.        
        private ArrayList ivTimeshare;//collection of Timeshare objects
        private TeamBindings ivTeamBindings;        
        private IDGenerator ivIDGenerator;
        private TimeBlockController ivTimeBlockController;
        private RankingPoints ivRankingPoints;
        private ParticipantController ivParticipantController;        

        /// <summary>
        /// Starts with an empty name, because setName trims the stored one, and with every part
        /// empty but present.
        /// </summary>
        public League()
        {
            this.ivLeagueName = "";
            this.ivDivision = new ArrayList();
            this.ivTimeshare = new ArrayList();
            this.ivFieldCollection = new FieldCollection();
            this.ivTeamBindings = new TeamBindings();
            this.ivIDGenerator = new IDGenerator(this);
            this.ivTimeBlockController = new TimeBlockController();
            this.ivRankingPoints = new RankingPoints();
            this.ivParticipantController = new ParticipantController();
        }

        public TeamBindings getTeamBindings()
        {
            return ivTeamBindings;
        }

        public IDGenerator getIDGenerator()
        {
            return this.ivIDGenerator;
        }

        public void setSavedFilePath(string pPath)
        {
            this.ivSavedFilePath = pPath;
        }

        public string getSavedFilePath()
        {
            return ivSavedFilePath;
        }

        public Boolean hasSavedFilePath()
        {
            return !(ivSavedFilePath.Trim().CompareTo("")==0);
        }

        /// <summary>
        /// Marking the league dirty also marks it sync-dirty; clearing it leaves the sync flag as
        /// it was.
        /// </summary>
        public void setDirty(Boolean pDirty)
        {
            this.ivDirty = pDirty;
            if (pDirty == true)
            {
                ivSyncDirty = true;
            }
        }

        public void setSyncDirty(Boolean pDirty)
        {
            this.ivSyncDirty = pDirty;
        }

        /// <summary>
        /// Edits made only inside the field collection count too, so the league reads as dirty even
        /// when ivDirty is false.
        /// </summary>
        public Boolean isDirty()
        {
            return this.ivDirty || this.getFieldCollection().isDirty();
        }

        public ArrayList getTimeshares()
        {
            return this.ivTimeshare;
        }

        /// <summary>
        /// Linear search of the timeshare list; the first match wins, and null means no timeshare
        /// has that ID.
        /// </summary>
        public Timeshare getTimeshareByID(int pID)
        {
            foreach (Timeshare ts in this.ivTimeshare)
            {
                if (ts.getID() == pID)
                {
                    return ts;
                }
            }
            return null;
        }

        /// <summary>
        /// Field times that point at the timeshare are removed first, then its division links are
        /// cleared, so nothing still refers to it once it leaves the list.
        /// </summary>
        public void removeTimeshare(Timeshare pTimeshare)
        {
            this.ivFieldCollection.removeAllFieldTimeByTimeshare(pTimeshare);
            pTimeshare.clearDivisions();
            this.ivTimeshare.Remove(pTimeshare);
        }

        public ArrayList getDivisions()
        {
            return this.ivDivision;
        }

        public Division getDivision(int pID)
        {
            foreach (Division div in this.ivDivision)
            {
                if (div.getID() == pID)
                {
                    return div;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks each division's team collection in list order and returns the first match, or null
        /// if no division has that team.
        /// </summary>
        public Team getTeamByID(int pID)
        {
            Team rTeam = null;
            foreach (Division div in this.ivDivision)
            {
                rTeam = div.getTeamCollection().getTeamByID(pID);
                if (rTeam != null)
                {
                    return rTeam;
                }
            }
            return null;
        }

        /// <summary>
        /// The new division takes the next ID from the generator and a default name built from it,
        /// so ID 4 gives "Division 4".
        /// </summary>
        public Division createDivision()
        {
            Division rDiv = new Division();
            rDiv.setID(this.getIDGenerator().nextDivisionID());
            rDiv.Name = "Division " + rDiv.getID();
            this.ivDivision.Add(rDiv);
            this.setDirty(true);
            return rDiv;
        }

        public void addDivision(Division pDivision)
        {
            this.ivDivision.Add(pDivision);
            this.setDirty(true);

        }

        public void removeDivision(Division pDivision)
        {
            this.ivDivision.Remove(pDivision);
            this.setDirty(true);

        }

        /// <summary>
        /// Besides leaving the collection, the field is taken out of every division's allowed
        /// fields, so no division keeps a reference to it.
        /// </summary>
        public void removeField(Field pField)
        {
            this.ivFieldCollection.remove(pField);
            foreach (Division div in getDivisions())
            {
                div.removeAllowedField(pField);
            }
        }

        public TimeBlockController getTimeBlockController()
        {
            return this.ivTimeBlockController;
        }

        /// <summary>
        /// Searches each division's games in list order; null when no division holds the ID.
        /// </summary>
        public Game getGameByID(int pID)
        {
            Game rGame = null;
            foreach (Division d in this.getDivisions())
            {
                rGame = d.getGames().getGameByID(pID);
                if (rGame != null)
                {
                    return rGame;
                }
            }
            return null;
        }

        /// <summary>
        /// True when at least one division reports itself dirty; the loop visits every division
        /// even after a match.
        /// </summary>
        public Boolean hasBadDivisions()
        {
            Boolean rBad = false;
            foreach (Division d in this.getDivisions())
            {
                if (d.isDirty())
                {
                    rBad = true;
                }
            }
            return rBad;
        }

        public void setFieldCollection(FieldCollection pFields)
        {
            this.ivFieldCollection = pFields;
            this.setDirty(true);
        }

        public FieldCollection getFieldCollection()
        {
            return this.ivFieldCollection;
        }

        public ParticipantController getParticipantController()
        {
            return this.ivParticipantController;
        }
        /// <summary>
        /// The stored name is trimmed before the comparison but the new one is not, so with a
        /// stored " Spring " setting "Spring" changes nothing and does not mark the league dirty. A
        /// name must already be set, since Trim is called on it.
        /// </summary>
        public void setName(string pName)
        {
            if (!ivLeagueName.Trim().Equals(pName))
            {
                this.ivLeagueName = pName;
                this.setDirty(true);
            }
        }

        public string getName()
        {
            return this.ivLeagueName;
        }

        public RankingPoints getRankingPoints()
        {
            return ivRankingPoints;
        }

        public void setRankingPoints(RankingPoints pRP)
        {
            this.ivRankingPoints = pRP;
        }

        /// <summary>
        /// Writes every part in reference order: timeshares, team bindings, fields, divisions, then
        /// time blocks, ranking points and participants. A failing timeshare, division or binding
        /// save is shown to the user and the rest still runs. Failures in the other parts are not
        /// caught here and reach the caller.
        /// </summary>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand lCmd = new OleDbCommand();
            lCmd.Connection = pOleConnection;
            //timeshares need to be persisted before the teams so that the DB can handle                
            //fields with referential integrity
            foreach (Timeshare ts in this.ivTimeshare)
            {
                try
                {
                    ts.persist(pOleConnection);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Problem saving " + ts.Name + ". Please contact customer support with the following error report:" + Environment.NewLine + e.Message, "Error");
                }
            }

            //I need to save the bindings before the divisions            
            //also before the participant controller
            try
            {
                this.ivTeamBindings.persist(pOleConnection);
            }
            catch (Exception e)
            {
                MessageBox.Show("Problem saving Team Bindings. Please contact customer support with the following error report:" + Environment.NewLine + e.Message, "Error");
            }


            //fieldCollection needs to be saved before the divisions so the fields
            //already exist - maintaining referential integrity            
            this.ivFieldCollection.persist(pOleConnection);

            //persist the teams from the divisions 
            //Team need to be persisted before timeblocks            
            foreach (Division div in this.ivDivision)
            {
                try
                {
                    div.persist(pOleConnection);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Problem saving " + div.Name + ". Please contact customer support" + Environment.NewLine +
                                    "and report the following error:" + Environment.NewLine + e.Message, "Error");
                }
            }                
            // These three run only after the divisions, so the teams they may refer to are already
            // written.
            this.ivTimeBlockController.persist(pOleConnection);
            this.ivRankingPoints.persist(pOleConnection);
            this.ivParticipantController.persist(pOleConnection);
            lCmd.Dispose();
        }

        /// <summary>
        /// Rebuilds the league from the database in dependency order. Participants come first, then
        /// timeshares and fields, then divisions and their contents, then time blocks, bindings and
        /// ranking points. Both dirty flags are cleared at the end.
        /// </summary>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand lCmd = new OleDbCommand();
            lCmd.Connection = pOleConnection;

            //load the participants first since teams need to reference them
            this.ivParticipantController.load(pOleConnection);
            this.ivTimeshare.Clear();
            //load the TimeShares
            lCmd.CommandText = "SELECT * FROM TIMESHARE";
            OleDbDataReader lReader = lCmd.ExecuteReader();
            Division lDiv;
            Timeshare lTs;
            while (lReader.Read())
            {
                lTs = new Timeshare();
                lTs.setID((int)lReader["ID"]);
                lTs.Name = lReader["Name"].ToString().Trim();
                // GameLength is read as text and parsed as base-10 ticks, so "18000000000" becomes
                // a 30-minute TimeSpan.
                String lLength = lReader["GameLength"].ToString().Trim();
                lTs.setLength(new TimeSpan(Convert.ToInt64(lLength, 10))); //had to add this because the DB won't take an integer and .net won't take long ints                
                this.ivTimeshare.Add(lTs);
            }
            lReader.Close();

            //load the FieldCollection
            this.ivFieldCollection.Clear();
            this.ivFieldCollection.load(pOleConnection);

            lTs = null;
            this.ivDivision.Clear();
            //Load Divisions
            lCmd.CommandText = "SELECT * FROM DIVISIONS";
            lReader = lCmd.ExecuteReader();
            while (lReader.Read())
            {
                lDiv = new Division();
                lDiv.setID((int)lReader["ID"]);
                lDiv.Name = lReader["DivName"].ToString();
                lDiv.setDirty((Boolean)lReader["Dirty"]);
                lDiv.setUsesConferences((Boolean)lReader["UsesConferences"]);
                // Each division is linked to the timeshare loaded above whose ID matches its
                // TimeShareID; a division whose ID matches none is still added but belongs to no
                // timeshare.
                lTs = this.getTimeshareByID((int)lReader["TimeShareID"]);

                if (lTs != null)
                {
                    lTs.addDivision(lDiv);
                }
                // addDivision marks the league dirty, and that is why load clears both flags after
                // every part is read.
                this.addDivision(lDiv);
            }
            lReader.Close();

            //load the rest of the information from the divisions
            foreach (Division lD in this.ivDivision)
            {
                // Runs only after every division exists and the fields are loaded, so the deeper
                // data can resolve fields through the global league.
                lD.loadDeep(pOleConnection);
            }

            //load the time blocks            
            this.ivTimeBlockController.removeAll();
            this.ivTimeBlockController.load(pOleConnection);

            //get bindings
            try
            {
                this.ivTeamBindings.load(pOleConnection);
            }
            catch (Exception e)
            {
                MessageBox.Show("Problem loading Team Bindings. Please contact customer support with the following error report:" + Environment.NewLine + e.Message, "Error");
            }

            //load RP
            this.ivRankingPoints.load(pOleConnection);

            lCmd.Dispose();
            // Loading itself set the dirty flags, so they are reset here to show the league
            // matches the file just read.
            setDirty(false);
            this.setSyncDirty(false);
        }
        /*
         * This is intended to be a lightweight reader that
         * only gets imports the following information:         
         *  participants
         *  divisions
         *  timeblocks
         *  fields
         *  timeshares
         * */
        public void import(string pFilePath)
        {            
            // One reader walks the file forward, with each section's importer left on the node
            // that follows it. The order PARTICIPANTS, DIVISIONS, TIMEBLOCKS therefore has to
            // match the file.
            XmlTextReader lReader = new XmlTextReader(pFilePath);
            try
            {
            // With no resolver, external resources named in the document are not fetched.
            lReader.XmlResolver = null;
            //remove whitespace.                        
            lReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

            lReader.ReadToFollowing("PARTICIPANTS");
            //get rid of those pesky nodes that don't hold anything.
            lReader.ReadToDescendant("PARTICIPANT");
            this.ivParticipantController.Clear();
            this.ivParticipantController.import(lReader);

            this.ivFieldCollection.Clear();
            // Fields are imported from the same path through a separate read, so this reader's
            // position is not affected.
            this.ivFieldCollection.import(pFilePath);

            lReader.ReadToFollowing("DIVISIONS"); //top level            
            lReader.ReadToDescendant("DIVISION"); //starts the proper reading.
            // The loop continues while the reader sits on a DIVISION start tag; after the last
            // division's end tag the reader moves off and the loop stops.
            while (lReader.Name == "DIVISION")
            {                
                Division lDiv = new Division();        
                // Moves from the DIVISION tag onto its first child.
                lReader.Read();
               
                // Each child is optional but is only recognised in this order (ID, NAME, TEAMS,
                // CONFERENCES), because each check looks at whatever node the previous step left
                // the reader on.
                if (lReader.Name == "ID")
                {
                    lDiv.setID(lReader.ReadElementContentAsInt());                    
                }
                if(lReader.Name == "NAME")
                {
                    lDiv.Name = lReader.ReadElementContentAsString();                    
                }
                if (lReader.Name == "TEAMS")
                {
                    lDiv.importTeams(lReader);                    
                }
                if(lReader.Name == "CONFERENCES")
                {
                    lDiv.importConferences(lReader);
                }

                //this gets rid of the end division node
                lReader.ReadEndElement();                
                // Imported divisions are appended to the current list through addDivision, which
                // also marks the league dirty.
                this.addDivision(lDiv);
            }           

            //read to the next top level node. This will conveniently read
            //to the timeblocks, as they are currently the last thing in the file.
            lReader.ReadToFollowing("TIMEBLOCKS");
            //this will read into the first timeblock
            lReader.ReadToDescendant("TIMEBLOCK");
            this.ivTimeBlockController.import(lReader);
            }
            finally
            {
                lReader.Close();
            }
        }

        
        internal bool isSyncDirty()
        {
            return this.ivSyncDirty;
        }
    }
}

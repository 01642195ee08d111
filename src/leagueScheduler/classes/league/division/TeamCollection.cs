/*
 * Holds one division's teams in list order, and copies them to and from an OleDb database and an
 * XML reader. resizeTo sends the count change to addNewTeams or to deleteExtraTeams, and both mark
 * the owning division dirty. New teams take the next league-wide ID and the lowest default number
 * not yet in use. persist writes team rows, then field maps, then rosters, and load reads them
 * back in a matching order. import reads consecutive TEAM elements, starting from the reader's
 * current position.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.OleDb;
using System.Web;
using System.Windows.Forms;
using System.Xml;

using leagueScheduler.classes.field;
using leagueScheduler.classes.league;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.league.division
{
    public class TeamCollection : CollectionBase
    {
        /// <summary>
        /// The owning division. New and loaded teams are bound to it, its dirty flag is set on
        /// resize, and its ID keys the TEAMS rows.
        /// </summary>
        private Division moDivision;

        public TeamCollection(Division pDivision)
        {
            this.moDivision = pDivision;
        }

        #region Properties
        public int NumTeams
        { 
            get
            {
                return this.List.Count;
            }
        }
        #endregion

        #region Methods
        
        public Division getDivision()
        {
            return moDivision;
        }

        /// <summary>
        /// Returns true only when the count changed. With 5 teams, a target of 8 adds 3, a target
        /// of 2 removes the last 3, and a target of 5 does nothing.
        /// </summary>
        public Boolean resizeTo(int pNumTeams)
        {
            Boolean oResized = false;

            if (pNumTeams > this.List.Count)
            {
                oResized = true;
                this.addNewTeams(pNumTeams - this.List.Count);
            }
            else if (pNumTeams < this.List.Count)
            {
                this.deleteExtraTeams((this.List.Count - pNumTeams));
                oResized = true;
            }

            return oResized;
        }

        /// <summary>
        /// Exchange sort, ascending by getID, in O(n²) time. After pass i, slot i holds the
        /// smallest remaining ID. For IDs 3,1,2: pass 0 swaps to 1,3,2, and pass 1 swaps to 1,2,3.
        /// </summary>
        public void sortByID()
        {
            Team oTemp = null;

            for (int i = 0; i < this.List.Count - 1; i++)
            {
                for (int j = i + 1; j < this.List.Count; j++)
                {
                    if (this.index(i).getID() > this.index(j).getID())
                    {
                        oTemp = this.index(j);
                        this.List[j] = this.index(i);
                        this.List[i] = oTemp;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps mirrored pairs working inward. With 4 teams the bound (3)/2 is 1, so it swaps 0↔3
        /// and 1↔2. With 5 teams the bound is 2, and slot 2 is swapped with itself.
        /// </summary>
        public void reverseOrder()
        {
            Team oTemp = null;
            int j = 0;

            for (int i = 0; this.List.Count > 0 && i <= (this.List.Count - 1) / 2; i++)
            {
                j = this.List.Count - 1 - i;

                oTemp = this.index(j);
                this.List[j] = this.index(i);
                this.List[i] = oTemp;
            }
        }
        
        /// <summary>
        /// Removes from the end backward, so the indices still to be removed stay valid. With 6
        /// teams and pCount 2, it removes index 5, then 4. A pCount below 1 changes nothing and
        /// leaves the dirty flag untouched.
        /// </summary>
        private void deleteExtraTeams(int pCount)
        {
            int iStart = 0;
            int iStop = 0;

            if (pCount >= 1)
            {
                iStart = this.List.Count - 1;
                iStop = (this.List.Count - pCount);
                moDivision.setDirty(true);
                
                for (int i = iStart; i >= iStop; i--)
                {
                    this.List.RemoveAt(i);
                }
            }
        }
        
        /// <summary>
        /// iStart and iStop only count pCount passes. They are fixed before any add, so each team
        /// appended inside the loop does not move the bounds.
        /// </summary>
        public void addNewTeams(int pCount)
        {
            Team oTemp = null;
            int iStart = this.List.Count + 1;
            int iStop = this.List.Count + pCount;
            
            if (pCount >= 1)
            {
                moDivision.setDirty(true);

                while (iStart <= iStop)
                {	
                    oTemp = new Team(moDivision);
                    oTemp.setID(this.generateTeamID());
                    // Each team is added before the next one is made, so the search skips numbers
                    // already taken. With defaults 1, 2 and 4 in use, two new teams get 3, then 5.
                    oTemp.setDefaultNameID(this.getDefaultNameID()); 
                    oTemp.Name = "Team " + oTemp.getDefaultNameID();
                    this.addExistingTeam(oTemp);
                    iStart++;
                }
            }
        }

        public int getIndex(Team pTeam)
        {
            return this.List.IndexOf(pTeam);
        }

        public Team index(int pIndex)
        {
            return (Team)this.List[pIndex];
        }

        /// <summary>
        /// Probes 1, 2, 3 and so on until a number matches no team. At most Count numbers can be
        /// taken, so the loop always ends by Count+1.
        /// </summary>
        private int getDefaultNameID()
        {
            Boolean oFound = false;
            int oDefaultID = 1;

            while (!oFound)
            {
                oFound = (this.getTeamByDefaultNameID(oDefaultID) == null);

                if (!oFound)
                {
                    oDefaultID++;
                }
            }
            return oDefaultID;
        }

        private int generateTeamID()
        {
            return Global.ivLeague.getIDGenerator().nextTeamID();
        }

        /// <summary>
        /// Linear scan that stops at the first team with this default number. Returns null when
        /// none match.
        /// </summary>
        public Team getTeamByDefaultNameID(int pID)
        {
            Boolean oFound = false;
            int oIndex = 0;
            Team oTeam = null;

            while (!oFound && oIndex < this.List.Count)
            {
                oTeam = (Team)this.index(oIndex);

                if (oTeam.getDefaultNameID() == pID)
                {
                    oFound = true;
                }
                oIndex++;
            }

            // Without this reset, a failed search would return the last team examined instead of
            // null.
            if (!oFound)
            {
                oTeam = null;
            }

            return oTeam;
        }

        /// <summary>
        /// Same scan as getTeamByDefaultNameID, matching getID instead. Returns the first match or
        /// null.
        /// </summary>
        public Team getTeamByID(int pID)
        {
            Boolean oFound = false;
            int oIndex = 0;
            Team oTeam = null;

            while (!oFound && oIndex < this.List.Count)
            {
                oTeam = (Team)this.index(oIndex);

                if (oTeam.getID() == pID)
                {
                    oFound = true;
                }
                oIndex++;
            }

            if (!oFound)
            {
                oTeam = null;
            }

            return oTeam;
        }


        /// <summary>
        /// Stops at the first team with home fields. An empty collection returns false.
        /// </summary>
        public Boolean doAnyTeamsHaveHomeFields()
        {
            foreach(Team oTeam in this)
            {
                if (oTeam.hasHomeFields())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Appends without checking for duplicates or a different division.
        /// </summary>
        public void addExistingTeam(Team pTeam)
        {
            this.List.Add(pTeam);
        }

        /// <summary>
        /// Reuses one command for every insert. Only the team name goes in as a parameter, bound to
        /// the ? placeholder by position. The numeric values are joined into the SQL text. Rosters
        /// are written only after every team's row and field maps.
        /// </summary>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand oCommand = new OleDbCommand();
            
            oCommand.Connection = pOleConnection;
            int oConferenceID = 0;

            foreach (Team oTeam in this.List)
            {
                if (oTeam.hasConference())
                {
                    oConferenceID = oTeam.getConference().getID();
                }
                else
                {
                    // A team with no conference is stored with ConferenceID 0.
                    oConferenceID = 0;
                }

                oCommand.CommandText = "INSERT INTO TEAMS (ID,DivisionID,Name,NameID,ConferenceID)";
                oCommand.CommandText += " VALUES (" + oTeam.getID() +  "," 
                                                    + this.getDivision().getID()+ ",?," 
                                                    + oTeam.getDefaultNameID() + ","
                                                    + oConferenceID + ")"; 
                // Clears any parameter left on the reused command, so only the name binds to the
                // single placeholder.
                oCommand.Parameters.Clear();
                oCommand.Parameters.AddWithValue("@Name", oTeam.Name ?? string.Empty);
                oCommand.ExecuteNonQuery();
                // The field-map inserts below have no placeholder, so no parameter may remain on
                // the command.
                oCommand.Parameters.Clear();
                
                //HOME
                foreach(Field oField in oTeam.getHomeFields())
                {
                    oCommand.CommandText = "INSERT INTO TEAM_HOME_MAP (TeamID,FieldID)";
                    oCommand.CommandText += " VALUES (" + oTeam.getID() + "," + oField.ID + ")";
                    oCommand.ExecuteNonQuery();
                }

                //TRAVEL
                foreach (Field oField in oTeam.getTravelFields())
                {
                    oCommand.CommandText = "INSERT INTO TEAM_TRAVEL_MAP (TeamID,FieldID)";
                    oCommand.CommandText += " VALUES (" + oTeam.getID() + "," + oField.ID + ")";
                    oCommand.ExecuteNonQuery();
                }


            }
            
            oCommand.Dispose();

            foreach (Team oTeam in this.List)
            {
                oTeam.persistRoster(pOleConnection);
            }
            
        }

        /// <summary>
        /// Appends to the current list without clearing it, so loading twice duplicates teams.
        /// </summary>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand oCommand = new OleDbCommand();
            oCommand.Connection = pOleConnection;
            oCommand.CommandText = "SELECT * FROM TEAMS WHERE DivisionID = " + this.getDivision().getID();

            OleDbDataReader oReader = oCommand.ExecuteReader();

            while (oReader.Read())
            {
                Team oTeam = new Team(this.getDivision());
                oTeam.setID((int)oReader["ID"]);
                // Trims padding from the stored name.
                oTeam.Name = oReader["Name"].ToString().Trim();
                oTeam.setDefaultNameID((int)oReader["NameID"]);
                this.addExistingTeam(oTeam);
            }
            // Closes the reader before the per-team roster and field queries, so none of them runs
            // while it is still open on the same connection.
            oReader.Close();
            oCommand.Dispose();

            foreach (Team oTeam in this.List)
            {
                oTeam.loadRoster(pOleConnection);
            }

            foreach (Team oTeam in this.List)
            {
                oTeam.loadFields(pOleConnection);
            }
        }

        /// <summary>
        /// Expects the reader on a TEAM start tag. Children are read in the fixed order ID, NAME,
        /// ROSTER, and any missing one is skipped. The default name number is not set here.
        /// </summary>
        public void import(XmlTextReader pReader)
        {
            while (pReader.Name == "TEAM")
            {
                Team oTeam = new Team(this.getDivision());
                
                // Moves from the TEAM tag onto its first child.
                pReader.Read(); //<TEAM>
                if (pReader.Name == "ID")
                {
                    // ReadElementContentAsInt also moves past the element, so the NAME check sees
                    // the next sibling.
                    oTeam.setID(pReader.ReadElementContentAsInt());
                }
                if (pReader.Name == "NAME")
                {
                    oTeam.Name = pReader.ReadElementContentAsString();
                }
                if (pReader.Name == "ROSTER")
                {
                    if (!pReader.IsEmptyElement)
                    {
                        // importRoster is handed the reader still on ROSTER, and the Read that
                        // follows steps over the closing tag.
                        oTeam.importRoster(pReader);
                        pReader.Read(); //</ROSTER>
                    }
                    else
                    {
                        pReader.Read(); //<ROSTER/>
                    }
                }
                
                // Steps past </TEAM>. The loop keeps going only while the next node is another
                // TEAM.
                pReader.Read(); //</TEAM>

                this.addExistingTeam(oTeam);
            }
        }
        #endregion
    }
}

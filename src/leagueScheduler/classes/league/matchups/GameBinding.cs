/*
 * Groups games of one division into a doubleheader binding. The binding and each of its games keep
 * links to each other: bind and unbind update both sides, and destroy clears them. Queries over
 * the bound games pick out games per team, drop games that pair with nothing, find the home fields
 * every bound home team may use, and list the teams that may still join under the division's
 * doubleheader settings. persist writes the binding and its game map. loadDeep rebuilds the game
 * list by ID, so the division's games must already be loaded.
 */
namespace leagueScheduler.classes.league.matchups
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using leagueScheduler.classes.league.division;
    using System.Data.OleDb;
    using leagueScheduler.classes.@field;

    /// <summary>
    /// This class represents multiple games being double headers
    /// </summary>
    public class GameBinding
    {
        /// <summary>
        /// Key of the GAME_BINDINGS row and the BindingID in GAME_BINDING_MAP; Equals compares
        /// bindings by this value alone.
        /// </summary>
        private int myID;
        private Division myDivision;
        private ArrayList myBoundGames; // list of games bound together as doubleheaders
        private DH_REASON myReason;
        private bool myEnforceability;

        public GameBinding(Division pDivision, DH_REASON pReason)
        {
            myDivision = pDivision;
            myReason = pReason;
            myBoundGames = new ArrayList();
        }

        public Division getDivision() { return myDivision; }
        public void setID(int pID) { myID = pID; }
        public int getID() { return myID; }
        public DH_REASON getReason() { return myReason; }
        public bool isEnforceable() { return myEnforceability; }
        public void setEnforceable(bool pIsEnforceable) { myEnforceability = pIsEnforceable; }

        // Binds the given game together as a double header with the other games in this binding
        public void bind(Game pGame)
        {
            // The game is also given a link back to this binding, so both views stay in step;
            // unbind undoes the same two steps.
            myBoundGames.Add(pGame);
            pGame.addBinding(this);
        }

        public void unbind(Game pGame)
        {
            pGame.removeBinding(this);
            myBoundGames.Remove(pGame);
        }

        /// <summary>
        /// Returns a new list of this binding's games that involve pTeam, as home or away; the
        /// count tells how many bound games the team already has.
        /// </summary>
        public ArrayList getBoundGames(Team pTeam)
        {
            ArrayList gl = new ArrayList();
            foreach (Game g in getBoundGames())
            {
                if (g.hasTeam(pTeam)) { gl.Add(g); }
            }

            return gl;
        }

        public ArrayList getBoundGames() { return myBoundGames; }
        
        /// <summary>
        /// Prunes all games from the binding that don't have multiple game bindings
        /// </summary>
        public void pruneGames(bool pDeleteGames)
        {
            // Games to drop are collected first and unbound afterwards, because removing from
            // myBoundGames while enumerating it would throw.
            ArrayList rm = new ArrayList();
            // grab games that have only +1 binding...
            foreach (Game g in getBoundGames())
            {
                // A game is dropped only when neither of its teams plays another game in this
                // binding; with A-B, A-C and D-E bound, only D-E goes, since team A appears twice.
                if ((getBoundGames(g.getHomeTeam()).Count <= 1) && (getBoundGames(g.getAwayTeam()).Count <= 1))
                {
                    rm.Add(g);
                }
            }
            foreach (Game g in rm)
            {
                unbind(g);
                // With pDeleteGames the pruned game also leaves the division, not just this
                // binding.
                if (pDeleteGames) { getDivision().removeGame(g); }
            }
        }

        public bool hasGame(Game pGame)
        {
            return myBoundGames.Contains(pGame);
        }

        // returns an arrayList containing the intersection of allowed fields for the bound teams
        public ArrayList getBoundHomeFieldIntersection()
        {
            // Division fields are keyed by ID, so a duplicate ID in the allowed list makes
            // Hashtable.Add throw.
            Hashtable fh = new Hashtable();
            ArrayList rmf = new ArrayList();
            // No allowed fields means every field (see Division.hasAllowedField).
            foreach (Field f in (myDivision.getAllowedFields().Count > 0 ? myDivision.getAllowedFields()
                                 : new ArrayList(Global.ivLeague.getFieldCollection())))
            {
                fh.Add(f.ID, f);
            }
            // now, eliminate all allowed fields from all bound teams that are not the same as the
            // fields taken from the division.
            foreach (Game g in getBoundGames())
            {
                // A home team with no home fields does not narrow the result; only teams that list
                // fields remove candidates.
                if (g.getHomeTeam().hasHomeFields())
                {
                    rmf.Clear();
                    foreach (Field f in fh.Values)
                    {
                        // Fields missing from this team's list are gathered in rmf and removed
                        // after the loop, since the Hashtable cannot change while its Values are
                        // enumerated.
                        if (g.getHomeTeam().getHomeFields().IndexOf(f) < 0) { rmf.Add(f); }
                    }
                    foreach (Field f in rmf)
                    {
                        fh.Remove(f.ID);
                    }
                }
            }
            // May be empty when the bound home teams share no allowed field; order follows the
            // Hashtable, not the division's list.
            return new ArrayList(fh.Values);
        }

        // Comparison functions
        public bool Equals(GameBinding pBinding)
        {
            // This overload takes a GameBinding, so collections that call Equals(object) still
            // compare bindings by reference.
            return (myID == pBinding.getID());
        }

        /// <summary>
        /// This function returns all teams that are allowd to bind to this game binding.
        /// This takes into account the division's double header settings
        /// </summary>
        public ArrayList getEligableTeams()
        {
            ArrayList tl = new ArrayList();
            // With a doubleheader size of 2, a team with one bound game is eligible and a team
            // with two is not.
            DoubleHeaderSettings dhs = getDivision().getGameSettings().getDoubleHeaderSettings();
            int size = 0;
            foreach (Team t in getDivision().getTeamCollection())
            {
                size = getBoundGames(t).Count;
                if (size == 0) // for teams with no bound games... check to see if this game sequence works for 
                {
                    // A team with no games here joins only if the settings say it still needs more
                    // bindings.
                    if (dhs.needsMoreBindings(t)) { tl.Add(t); }

                }
                else if (size < dhs.getSize()) { tl.Add(t); }
            }
            return tl;
        }

        /// <summary>
        /// destroys this game binding. removes games referenced to it.
        /// </summary>
        public virtual void destroy()
        {
            // Only each game's back link is removed here; the games themselves stay in the
            // division.
            foreach (Game g in myBoundGames)
            {
                g.removeBinding(this);
            }
            myBoundGames.Clear();
        }


        // Database Access
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand ocm = new OleDbCommand();
            ocm.Connection = pOleConnection;

            ocm.CommandText = "INSERT INTO GAME_BINDINGS (ID,DivisionID,Reason,Enforceable)";
            // The bool is appended as text through ToString, and the reason enum as its integer
            // value.
            ocm.CommandText += " VALUES (" + myID + "," + getDivision().getID() + "," + ((int)myReason) + "," +  myEnforceability + ")";
            ocm.ExecuteNonQuery();

            // One map row per bound game; each game must already have its ID, since the row stores
            // only GameID and BindingID.
            foreach (Game g in myBoundGames)
            {
                ocm.CommandText = "INSERT INTO GAME_BINDING_MAP (GameID,BindingID)";
                ocm.CommandText += " VALUES (" + g.getID() + "," + getID() +")";
                ocm.ExecuteNonQuery();
            }
            ocm.Dispose();
        }
        public void loadDeep(OleDbConnection pOleConnection)
        {
            OleDbCommand ocm = new OleDbCommand();
            ocm.Connection = pOleConnection;
            ocm.CommandText = "SELECT * FROM GAME_BINDING_MAP WHERE BindingID = " + getID();
            OleDbDataReader odr = ocm.ExecuteReader();

            // The list is cleared before reading, and each bind call below also gives the loaded
            // game its link back to this binding.
            myBoundGames.Clear();

            while (odr.Read())
            {
                // Game IDs are resolved through the division's game collection, so that collection
                // must be loaded first.
                this.bind(myDivision.getGames().getGameByID((int)odr["GameID"]));
            }

            odr.Close();
            ocm.Dispose();
        }
    }
}

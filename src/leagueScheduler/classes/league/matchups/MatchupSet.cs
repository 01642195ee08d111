/*
 * Holds the games produced from one matchup definition, plus the team left over when the team
 * count is odd and the game that team ended up in. Adding or removing a game also sets or clears
 * the game's link back to its set. isBindable decides whether two sets may form doubleheaders,
 * using the division's size limit and same-opponent rule. bindGames then links each game here with
 * every game in the other set that shares a team. persist and load store the set and its game map,
 * and look up teams and games through the division, which must be loaded first.
 */
namespace leagueScheduler.classes.league.matchups
{
    using System;
    using System.Collections.Generic;
    using leagueScheduler.classes.league.division;
    using System.Collections;
    using System.Data.OleDb;

    /// <summary>
    /// This class represents a set of matchups created from a matchup definition. 
    /// </summary>
    public class MatchupSet:GameCollection
    {
        // This team is the team id that is the extra team in any matchup that has an odd amount of teams in it.
        private Team myExtraTeam; 
        // this is the game that contained the extra team.
        private Game myExtraGame;

        public MatchupSet(Division pDivision) : base(pDivision)
        {
        }

        // extra team accessors
        public bool hasExtraTeam() { return (myExtraTeam != null); }
        public void setExtraTeam(Team pTeam) { myExtraTeam = pTeam; }
        public Team getExtraTeam() { return myExtraTeam; }

        // extra game accessors
        public bool hasExtraGame() { return (myExtraGame != null); }
        public void setExtraGame(Game pGame) { myExtraGame = pGame; }
        public Game getExtraGame() { return myExtraGame; }

        /// <summary>
        /// Null games are ignored, so callers may pass a failed lookup without a check.
        /// </summary>
        override public void add(Game pGame)
        {
            if (pGame != null)
            {
                base.add(pGame);
                pGame.setMatchupSet(this);
            }
        }
        /// <summary>
        /// The game's set link is cleared even if the game was not in this set. Leaving a set is
        /// not leaving the division, so the game keeps its double header bindings.
        /// </summary>
        override public void remove(Game pGame)
        {
            List.Remove(pGame);
            pGame.setMatchupSet(null);
        }

        /// <summary>
        /// This function checks to see if the given set can be bound to to this set
        /// </summary>
        public bool isBindable(MatchupSet pSet)
        {
            // Any game in either set that already has as many bindings as the doubleheader size
            // rules the pair out.
            bool bindable = true;
            DoubleHeaderSettings dh = getDivision().getGameSettings().getDoubleHeaderSettings();

            // check our own set...
            foreach (Game g in this)
            {
                if (g.getBindings().Count >= dh.getSize())
                {
                    bindable = false;
                    break;
                }
            }

            // check sub set...
            if (bindable)
            {
                foreach (Game g in pSet)
                {
                    if (g.getBindings().Count >= dh.getSize())
                    {
                        bindable = false;
                        break;
                    }
                }
            }

            // These checks run only when the settings forbid facing the same opponent twice.
            if (!dh.getSameOpponent())
            {
                // need to check special cases...
                if (hasExtraTeam() && pSet.hasExtraTeam() &&
                    getExtraTeam().equals(pSet.getExtraTeam()))
                {
                    // Both sets leaving out the same extra team would give that team two open
                    // slots together.
                    bindable = false;
                }

                if (bindable)
                {
                    if (!allTeamsPlayDifferentOpponents(pSet))
                    {
                        bindable = false;
                    }
                }
            }

            return bindable;
        }

        /// <summary>
        /// Returns false if any pairing here is repeated in pSet, in either home/away order.
        /// </summary>
        public bool allTeamsPlayDifferentOpponents(MatchupSet pSet)
        {
            bool isOk = true;

            foreach (Game myGame in this)
            {
                // Example: this set has A vs B and pSet has B vs A; among B-games in pSet the
                // opponent of A... rather, among A's games in pSet the opponent is B, which equals
                // this game's away team, so the result is false.
                foreach (Game pGame in pSet.getGames(myGame.getHomeTeam()))
                {
                    if (myGame.getAwayTeam().equals( pGame.getOpponent(myGame.getHomeTeam())))
                    {
                        isOk = false;
                        break;
                    }
                }
                if (!isOk) { break; }
                // The same check run from the away team's side.
                foreach (Game pGame in pSet.getGames(myGame.getAwayTeam()))
                {
                    if (myGame.getHomeTeam().equals( pGame.getOpponent(myGame.getAwayTeam())))
                    {
                        isOk = false;
                        break;
                    }
                }
                if (!isOk) { break; }
            }
            return isOk;
        }

        /// <summary>
        /// For each game here, every pSet game involving either of its teams is a candidate. A game
        /// with both teams is listed twice; the duplicate check in the overload skips the second
        /// copy.
        /// </summary>
        public void bindGames(MatchupSet pSet)
        {
            ArrayList gl = new ArrayList(); // list of bindable games
            foreach (Game ug in this)
            {
                gl.Clear();
                // Example: this set has A-B and pSet has A-C and B-D, so gl holds A-C and B-D and
                // two bindings are made.
                gl.AddRange(pSet.getGames(ug.getHomeTeam()));
                gl.AddRange(pSet.getGames(ug.getAwayTeam()));
                bindGames(ug, gl);
            }
        }

        /// <summary>
        /// Every binding made here holds exactly two games, pGame and one candidate.
        /// </summary>
        public void bindGames(Game pGame, ArrayList pBindWithGames)
        {
            bool isApplicable = true; // indicates if this game can bind with this matchup.
            GameBinding gb = null;
            foreach (Game g in pBindWithGames)
            {
                isApplicable = true;
                // The candidate equal to pGame itself is skipped.
                if (!pGame.Equals(g))
                {
                    // now binds all bindable games
                    if (g.isBound())
                    {
                        // If the candidate already shares a binding with pGame, no second binding
                        // is made; isApplicable is reset for each candidate.
                        foreach (GameBinding ugb in g.getBindings())
                        {
                            if (ugb.hasGame(pGame))
                            {
                                isApplicable = false;
                            }
                        }
                    }
                    if (isApplicable)
                    {
                        // New bindings are always of reason NORMAL and are added to the division's
                        // binding list, not to this set.
                        gb = new GameBinding(getDivision(),DH_REASON.NORMAL);
                        gb.bind(g);
                        gb.bind(pGame);
                        getDivision().getGameBindings().add(gb);
                    }
                }
            }
        }

        /// <summary>
        /// The extra team and extra game are assigned by reference, so both sets point at the same
        /// objects.
        /// </summary>
        public void copy(MatchupSet wSet)
        {
            base.copy(wSet);
            setExtraTeam(wSet.getExtraTeam());
            setExtraGame(wSet.getExtraGame());
        }


        // Database Access
        /// <summary>
        /// Saves this object into the specified database mapping
        /// </summary>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand ocm = new OleDbCommand();
            ocm.Connection = pOleConnection;

            // 0 is stored for a missing extra team or game.
            int exTeamID = 0;
            int exGameID = 0;
            if (myExtraTeam != null) { exTeamID = myExtraTeam.getID(); }
            if (myExtraGame != null) { exGameID = myExtraGame.getID(); }

            ocm.CommandText = "INSERT INTO MATCHUPSETS (ID,ExTeamID,ExGameID)";
            ocm.CommandText += " VALUES (" + getID() + "," + exTeamID + "," + exGameID + ")";
            ocm.ExecuteNonQuery();

            // now save all games in the set
            foreach (Game g in List)
            {
                // One map row per game, keyed by this set's ID.
                ocm.CommandText = "INSERT INTO MATCHUPSET_GAME_MAP (ID,GameID)";
                ocm.CommandText += " VALUES (" + getID() + "," + g.getID() + ")";
                ocm.ExecuteNonQuery();
            }
            ocm.Dispose();
        }

        /// <summary>
        /// Loads the properties for this game set
        /// </summary>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand ocm = new OleDbCommand();
            ocm.Connection = pOleConnection;
            ocm.CommandText = "SELECT * FROM MATCHUPSETS WHERE ID = " + getID();
            OleDbDataReader odr = ocm.ExecuteReader();
            // The extra game is looked up among the division's games, not this set, so it can
            // resolve before the set is filled.
            if (odr.Read())
            {
                // grab extra informaiton...
                setExtraTeam(getDivision().getTeamCollection().getTeamByID((int)odr["ExTeamID"]));
                setExtraGame(getDivision().getGames().getGameByID((int)odr["ExGameID"]));
            }
            odr.Close();

            // now move on to populating the set with games...
            ocm.CommandText = "SELECT * FROM MATCHUPSET_GAME_MAP WHERE ID = " + getID();
            odr = ocm.ExecuteReader();
            // Each game goes through add, which also sets the game's link back to this set.
            while (odr.Read())
            {
                this.add(getDivision().getGames().getGameByID((int)odr["GameID"]));
            }
            odr.Close();
            ocm.Dispose();
        }
    }
}

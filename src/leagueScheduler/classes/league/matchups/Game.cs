/*
 * Models one match between a home team and an away team in a division, with scores, a result
 * state, its placement in a time slot and any bindings to other games. setTimeSlot and
 * releaseTimeSlot keep the game's slot and the slot's back reference pointing at each other.
 * Whether the game may be moved depends on both a stored flag and whether a result has been
 * recorded. persist writes the game as one row, using 0 for a missing slot link or matchup set
 * link.
 */
using System.Collections.Generic;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.field;
using System.Collections;
using leagueScheduler.classes.league.schedule;
using System.Data.OleDb;
using leagueScheduler.classes;
using System.Windows.Forms;
using leagueScheduler.classes.utility.listViewItems;



namespace leagueScheduler.classes.league.matchups
{
    public class Game
    {
        private int				
            ivID;
        private Team			
            ivHomeTeam;
        private Team            
            ivAwayTeam;
        private int             
            ivHomeScore;
        private int				
            ivAwayScore;
        /// <summary>
        /// Mirrors the game reference held by TimeSlot; change it only through setTimeSlot or
        /// releaseTimeSlot so both sides stay paired.
        /// </summary>
        private TimeSlot		
            ivTimeSlot;
        private GAME_STATE      
            ivState;
        private Division		
            ivDivision;
        /// <summary>
        /// Holds GameBinding objects; isBound reports whether any exist.
        /// </summary>
        private ArrayList        
            ivBindings;
        private MatchupSet 	    
            ivMatchupSet;
        /// <summary>
        /// Stores the flag only; the Moveable getter also checks the game state.
        /// </summary>
        private bool            
            ivMoveable;
        private int		        
            ivForeignKey;
        /// <summary>
        /// A new game is unplayed, unbound and movable, so placement may put it anywhere.
        /// </summary>
        public Game(Division pDivision)
        {
            ivDivision =
                pDivision;
            ivBindings =
                new ArrayList();
            ivState =
                GAME_STATE.UNPLAYED;
            ivMoveable =
                true;
        }
        public void setForeignKey(int pForeignKey)
        {
            ivForeignKey =
                pForeignKey;
        }
        public int getForeignKey()
        {
            return
                ivForeignKey;
        }
        public void setID(int pID)
        {
            ivID =
                pID;
        }
        public int getID()
        {
            return
                ivID;
        }
        public Division getDivision()
        {
            return
                ivDivision;
        }
        /// <summary>
        /// Returns null when the team is neither home nor away. Matching uses the team's own equals
        /// method.
        /// </summary>
        public Team getOpponent(Team pTeam)
        {
            Team
                ivOpponent =
                    null;
            if (getHomeTeam().equals(pTeam))
            {
                ivOpponent =
                    getAwayTeam();
            }
            else if (getAwayTeam().equals(pTeam))
            {
                ivOpponent =
                    getHomeTeam();
            }
            return
                ivOpponent;
        }
        public void setMatchupSet(MatchupSet pSet)
        {
            ivMatchupSet =
                pSet;
        }
        public MatchupSet getMatchupSet()
        {
            return
                ivMatchupSet;
        }
        public void setHomeTeam(Team pTeam)
        {
            ivHomeTeam =
                pTeam;
        }
        public Team getHomeTeam()
        {
            return
                ivHomeTeam;
        }
        public void setAwayTeam(Team pTeam)
        {
            ivAwayTeam =
                pTeam;
        }
        public Team getAwayTeam()
        {
            return
                ivAwayTeam;
        }

        /// <summary>
        /// The old slot's back reference is cleared only if that slot still names this game by ID,
        /// so a slot already handed to another game keeps its new owner. Unlike releaseTimeSlot,
        /// this leaves the moveable flag untouched.
        /// </summary>
        public void setTimeSlot(TimeSlot pTimeSlot)
        {
            if (ivTimeSlot != null && ivTimeSlot.getGame() != null && ivTimeSlot.getGame().getID() == getID())
            {
                ivTimeSlot.setSelfGameRef(null);
            }
            ivTimeSlot =
                pTimeSlot;
            if (ivTimeSlot != null)
            {
                ivTimeSlot.setSelfGameRef(this);
            }
        }
        /// <summary>
        /// Besides unlinking both sides, this sets the stored moveable flag back to true, so a
        /// released game becomes draggable again unless its state records a result.
        /// </summary>
        public void releaseTimeSlot()
        {
            if (ivTimeSlot != null)
            {
                ivTimeSlot.setSelfGameRef(null);
            }
            ivTimeSlot =
                null;
            this.Moveable =
                true;
        }
        public TimeSlot getTimeSlot()
        {
            return
                ivTimeSlot;
        }
        public bool isScheduled()
        {
            return
                (getTimeSlot() != null);
        }
        public void setGameState(GAME_STATE pState)
        {
            ivState =
                pState;
        }
        public GAME_STATE getGameState()
        {
            return
                ivState;
        }
        public void setHomeScore(int pScore)
        {
            ivHomeScore =
                pScore;
        }
        public int getHomeScore()
        {
            return
                ivHomeScore;
        }
        public void setAwayScore(int pScore)
        {
            ivAwayScore =
                pScore;
        }
        public int getAwayScore()
        {
            return
                ivAwayScore;
        }
        /// <summary>
        /// Games count as the same when their IDs match; teams, slot and scores are not compared.
        /// This overloads rather than overrides object.Equals.
        /// </summary>
        public bool Equals(Game pGame)
        {
            return
                (pGame.getID() == getID());
        }
        /// <summary>
        /// Looks up team binding groups in the league held by Global, so a league must be loaded.
        /// Either team being in any group is enough to return true.
        /// </summary>
        public bool hasBoundTeams()
        {
            if (Global.ivLeague.getTeamBindings().getGroupsContaining(ivHomeTeam).Count > 0 ||
                    Global.ivLeague.getTeamBindings().getGroupsContaining(ivAwayTeam).Count > 0)
            {
                return
                    true;
            }
            return
                false;
        }
        public bool isBound()
        {
            return
                (ivBindings.Count > 0);
        }
        public void addBinding(GameBinding pBinding)
        {
            ivBindings.Add(pBinding);
        }
        public void removeBinding(GameBinding wBinding)
        {
            ivBindings.Remove(wBinding);
        }
        public ArrayList getBindings()
        {
            return
                ivBindings;
        }
        public bool hasTeam(Team pTeam)
        {
            if (getHomeTeam().equals(pTeam) || getAwayTeam().equals(pTeam))
            {
                return
                    true;
            }
            return
                false;
        }
        /// <summary>
        /// Example: flag true and state UNPLAYED gives true, while flag true and state HOME_WIN
        /// gives false. The setter stores the flag without regard to state.
        /// </summary>
        public bool Moveable
        {
            get
            {
                if ((ivMoveable == true) &&
                    (ivState != GAME_STATE.AWAY_WIN &&
                    ivState != GAME_STATE.HOME_WIN &&
                    ivState != GAME_STATE.TIE))
                {
                    return
                        true;
                }
                return
                    false;
            }
            set
            {
                ivMoveable =
                    value;
            }
        }
        /// <summary>
        /// Returns an image key as text. A cleared flag wins over state; otherwise UNPLAYED,
        /// RAINOUT and CANCELED map to "1", "2" and "3", and any other state, such as a result,
        /// falls back to "0".
        /// </summary>
        public string getStatusIcon()
        {
            if (ivMoveable == false)
            {
                return
                    "0";
            }
            if (ivState == GAME_STATE.UNPLAYED)
            {
                return
                    "1";
            }

            if (ivState == GAME_STATE.RAINOUT)
            {
                return
                    "2";
            }

            if (ivState == GAME_STATE.CANCELED)
            {
                return
                    "3";
            }

            return
                "0";
        }
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand
                ivInsertCommand =
                    new OleDbCommand();
            ivInsertCommand.Connection =
                pOleConnection;
            int
                nID =
                    0,
                nMatchup =
                    0;
            // 0 stands for no time slot here and, below, for no matchup set.
            if (isScheduled())
            {
                nID =
                    ivTimeSlot.getID();
            }
            if (ivMatchupSet != null)
            {
                nMatchup =
                    ivMatchupSet.getID();
            }
            // Parameters are bound by position, so the AddWithValue calls must follow this column
            // order exactly.
            ivInsertCommand.CommandText =
                "INSERT INTO GAMES (ID,ForeignKey,DivisionID,HomeTeam,AwayTeam,HomeScore,AwayScore,State,TimeSlotID,MatchupSetID,Moveable)";
            ivInsertCommand.CommandText +=
                " VALUES (?,?,?,?,?,?,?,?,?,?,?)";
            ivInsertCommand.Parameters.AddWithValue("@ID", ivID);
            ivInsertCommand.Parameters.AddWithValue("@ForeignKey", ivForeignKey);
            ivInsertCommand.Parameters.AddWithValue("@DivisionID", getDivision().getID());
            ivInsertCommand.Parameters.AddWithValue("@HomeTeam", ivHomeTeam.getID());
            ivInsertCommand.Parameters.AddWithValue("@AwayTeam", ivAwayTeam.getID());
            ivInsertCommand.Parameters.AddWithValue("@HomeScore", ivHomeScore);
            ivInsertCommand.Parameters.AddWithValue("@AwayScore", ivAwayScore);
            // The state is stored as its enum integer.
            ivInsertCommand.Parameters.AddWithValue("@State", (int)ivState);
            ivInsertCommand.Parameters.AddWithValue("@TimeSlotID", nID);
            ivInsertCommand.Parameters.AddWithValue("@MatchupSetID", nMatchup);
            // The raw flag is saved, not the Moveable property, so a finished game whose flag is
            // set is written as true.
            ivInsertCommand.Parameters.AddWithValue("@Moveable", ivMoveable);
            try
            {
                ivInsertCommand.ExecuteNonQuery();
            }
            finally
            {
                ivInsertCommand.Dispose();
            }
        }
    }
}

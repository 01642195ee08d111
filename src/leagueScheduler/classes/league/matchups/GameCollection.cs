/*
 * Holds a division's games in a CollectionBase list and offers linear searches over it: by team on
 * either side, by home or away side only, by pair of teams in either order, and by ID. add skips
 * entries already present, remove first unbinds the game from its bindings, and load rebuilds
 * games from the division's stored rows and hands each one to the division.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.placement;
using System.Data.OleDb;

namespace leagueScheduler.classes.league.matchups
{
    public class GameCollection : CollectionBase
    {
        private int ivID;
        private Division ivDivision;

        public GameCollection( Division pDivision )
        {
            ivDivision = pDivision;
        }

        public Division getDivision()
        {
            return ivDivision;
        }
        public void setID( int pID )
        {
            ivID = pID;
        }
        public int getID()
        {
            return ivID;
        }
        /// <summary>
        /// Matches the team as home or away, so every game of that team in this collection is
        /// returned, in list order.
        /// </summary>
        public ArrayList getGames(Team pTeam)
        {
            ArrayList lvGames = new ArrayList();
            foreach ( Game lvGame in this.List )
                if ( lvGame.getAwayTeam().equals( pTeam ) || lvGame.getHomeTeam().equals( pTeam ) )
                    lvGames.Add( lvGame );
            return lvGames;
        }
        public ArrayList getHomeGames( Team pTeam )
        {
            ArrayList lvGames = new ArrayList();
            foreach ( Game lvGame in this.List )
                if ( lvGame.getHomeTeam().equals( pTeam ))
                    lvGames.Add( lvGame );
            return lvGames;
        }
        public ArrayList getAwayGames( Team pTeam )
        {
            ArrayList lvGames = new ArrayList();
            foreach ( Game lvGame in this.List )
                if ( lvGame.getAwayTeam().equals( pTeam ) )
                    lvGames.Add( lvGame );
            return lvGames;
        }
        /// <summary>
        /// Returns every meeting of the two teams whichever side each played, so both games of a
        /// home-and-away pair come back.
        /// </summary>
        public ArrayList getGames( Team pTeam1, Team pTeam2 )
        {
            ArrayList lvGames = new ArrayList();
            foreach ( Game lvGame in this.List )
                if ( (lvGame.getAwayTeam().equals( pTeam1 ) && lvGame.getHomeTeam().equals( pTeam2 ))
                    || (lvGame.getAwayTeam().equals(pTeam2) && lvGame.getHomeTeam().equals(pTeam1)) )
                    lvGames.Add( lvGame );
            return lvGames;
        }
        /// <summary>
        /// Linear scan returning the first game with the ID, or null when none has it.
        /// </summary>
        public Game getGameByID(int pGameID)
        {
            foreach ( Game lvGame in this.List )
                if ( lvGame.getID() == pGameID )
                    return lvGame;
            return null;
        }
        public Game item( int pIndex )
        {
            return (Game)List[pIndex];
        }
        public void randomize()
        {
            SchedulerUtilities.randomize( this.List );
        }
        public bool hasGame(Game pGame)
        {
            return List.Contains( pGame );
        }
        /// <summary>
        /// Skips duplicates through List.Contains, which compares with the Game type's Equals.
        /// </summary>
        public virtual void add( Game pGame )
        {
            if ( !List.Contains( pGame ) )
                List.Add( pGame );
        }
        /// <summary>
        /// Unbinds the game from every binding it reports before removing it from this list. The
        /// bindings are walked in a copy, because unbind removes each from the game's own list.
        /// </summary>
        public virtual void remove( Game pGame )
        {
            foreach ( GameBinding lvBinding in new ArrayList( pGame.getBindings() ) )
                lvBinding.unbind( pGame );
            List.Remove( pGame );
        }
        /// <summary>
        /// Replaces the contents with pGames in their order, adding straight to the list, so
        /// neither the duplicate check of add nor any unbinding runs.
        /// </summary>
        public virtual void copy( GameCollection pGames )
        {
            List.Clear();
            foreach ( Game lvGame in pGames )
                List.Add( lvGame );
        }
        #region persistance
        public void persist(OleDbConnection pOleConnection)
        {
            foreach ( Game lvGame in List )
                lvGame.persist( pOleConnection );
        }
        /// <summary>
        /// Builds a Game from every game row of the division. Team IDs resolve through the
        /// division's team collection and time slots through the league's field collection, so both
        /// must be loaded first. Each game goes to the division's addGame, not into this collection
        /// directly.
        /// </summary>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand lvOleCommand = new OleDbCommand();
            lvOleCommand.Connection = pOleConnection;
            lvOleCommand.CommandText = "SELECT * FROM GAMES WHERE DivisionID = " + ivDivision.getID();
            OleDbDataReader lvOleReader = lvOleCommand.ExecuteReader();
            Game lvGame = null;
            while ( lvOleReader.Read() )
            {
                lvGame = new Game(ivDivision);
                lvGame.setID( (int)lvOleReader["ID"] );
                lvGame.setForeignKey( (int)lvOleReader["ForeignKey"] );
                lvGame.setHomeTeam( ivDivision.getTeamCollection().getTeamByID( (int)lvOleReader["HomeTeam"] ) );
                lvGame.setAwayTeam( ivDivision.getTeamCollection().getTeamByID( (int)lvOleReader["AwayTeam"] ) );
                lvGame.setHomeScore( (int)lvOleReader["HomeScore"] );
                lvGame.setAwayScore( (int)lvOleReader["AwayScore"] );
                lvGame.setGameState( (GAME_STATE)lvOleReader["State"] );
                lvGame.setTimeSlot( Global.ivLeague.getFieldCollection().getTimeSlotByID( (int)lvOleReader["TimeSlotID"] ) );
                lvGame.Moveable = (bool)lvOleReader["Moveable"];
                ivDivision.addGame( lvGame );
            }
            lvOleReader.Close();
            lvOleCommand.Dispose();
        }
        #endregion
    }
}

/*
 * An exception that carries a placement conflict's severity, a warning title and the games
 * involved in that conflict.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.exceptions
{
    class ConstraintException : Exception
    {
        /// <summary>
        /// Levels rise with seriousness from Okay at 0 to Fatal at 3, so severities can be compared
        /// by their numbers.
        /// </summary>
        public enum Severity
        {
            Okay = 0,
            AdvancedOption = 1,
            Critical = 2,
            Fatal = 3,
        }

        //Global:
        private Severity ivSeverity;
        private string ivWarningTitle;
        /// <summary>
        /// Games involved in the conflict, in the order they were added.
        /// </summary>
        private ArrayList ivConflictGames;

        /// <summary>
        /// Starts with no conflict games and severity Okay; each subclass sets its own severity.
        /// </summary>
        public ConstraintException(string pMessage) : base(pMessage)
        {
            ivConflictGames = new ArrayList();
        }

        public ConstraintException(string pMessage, Game pGame) : this(pMessage)
        {
            addConflictGame(pGame);
        }

        public ConstraintException(string pMessage, ArrayList pGames) : this(pMessage)
        {
            addConflictGames(pGames);
        }

        public void addConflictGame(Game pGame)
        {
            ivConflictGames.Add(pGame);
        }

        public void addConflictGames(ArrayList pGames)
        {
            // Appends every game from pGames, keeping games already in the list, so a game can
            // appear twice.
            ivConflictGames.AddRange(pGames);
        }

        public ArrayList getConflictGames()
        {
            return ivConflictGames;
        }

        public bool hasConflictGames()
        {
            // True once at least one game has been added.
            return ivConflictGames.Count > 0;
        }

        public void setSeverity(Severity pSeverity)
        {
            this.ivSeverity = pSeverity;
        }

        public Severity getLevel()
        {
            return this.ivSeverity;
        }

        public void setWarningTitle(string pTitle)
        {
            this.ivWarningTitle = pTitle;
        }

        public string getWarningTitle()
        {
            return this.ivWarningTitle;
        }

    } // End - Class ConstraintException
}

/*
 * Records the outcome of one placement attempt: the validation case reached, whether it succeeded,
 * and any ConstraintException raised. Message and Status are derived from these, and reset
 * restores all three to their defaults for the next attempt.
 */
using System;

using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.exceptions;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.placement
{
    internal class PlacementProgress
    {
        //Global:
        private PlacementValidator.Validation ivCase;
        private ConstraintException ivException;
        private bool ivSuccess;

        public void reset()
        {
            ivSuccess = false;
            // Enum.GetValues orders values by their underlying number, so this picks the lowest
            // Validation value.
            ivCase = (PlacementValidator.Validation)Enum.GetValues(typeof(PlacementValidator.Validation)).GetValue(0);
            ivException = null;
        }

        public PlacementValidator.Validation Case
        {
            get { return this.ivCase; }
            set { this.ivCase = value; }
        }

        public ConstraintException Exception
        {
            get { return this.ivException; }
            set { this.ivException = value; }
        }

        public bool Success
        {
            get { return this.ivSuccess; }
            set { this.ivSuccess = value; }
        }

        public string Message
        {
            get {
                // Returns an empty string when no exception is stored.
                if ( ivException != null ) {
                    return this.ivException.Message;
                }
                return "";
            }
        }

        public ConstraintException.Severity Status
        {
            get
            {
                // A successful attempt reports Okay even if an exception is still stored.
                // Otherwise the exception's own severity is reported.
                if (ivException == null || ivSuccess)
                {
                    return ConstraintException.Severity.Okay;
                }
                return ivException.getLevel();
            }
        }
    }
}

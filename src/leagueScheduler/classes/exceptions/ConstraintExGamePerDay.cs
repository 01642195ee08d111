/*
 * A constraint exception whose __init sets Critical severity and a games-per-day warning title.
 */
using System.Collections;

namespace leagueScheduler.classes.exceptions
{
    class ConstraintExGamePerDay : ConstraintException
    {
        public ConstraintExGamePerDay(string pMessage, ArrayList pGames) : base(pMessage, pGames)
        {
            __init();
        }

        private void __init()
        {
            setSeverity(Severity.Critical);
            setWarningTitle("Games Per Day Violation");
        }
    }
}

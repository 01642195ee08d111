/*
 * Keeps a FieldOpeningCollection for one week, but both methods return false without reading it,
 * so no opening is ever reported as in the week or added.
 */
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league;
using leagueScheduler.classes.field;

namespace leagueScheduler.classes.league.schedule
{
    public class FieldOpeningWeek
    {
        private FieldOpeningCollection ivFieldOpenings;

        public bool isInWeek(FieldOpening pFO)
        {
            return false;
        }

        public bool addOpening(FieldOpening pFO)
        {
            return false;
        }
    }
}

/*
 * Holds a division's game weeks and rebuilds them from its matchup sets by first-fit packing. Each
 * set goes into the first existing week whose addMatchupSet accepts it, and a new week is created
 * only when none does. Weeks added through add receive a league-wide ID if they do not have one
 * yet.
 */
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
namespace leagueScheduler.classes.league.schedule
{
    public class GameWeekCollection : CollectionBase 
    {
        private Division ivDivision;
        private int ivID;

        public GameWeekCollection(Division pDivision)
        {
            ivDivision = pDivision;
        }

        public GameWeek getWeek(int pIndex)
        {
            return (GameWeek)List[pIndex];
        }

        public Division getDivision()
        {
            return ivDivision;
        }

        public void setID(int pID)
        {
            ivID = pID;
        }

        public int getID()
        {
            return ivID;
        }

        /// <summary>
        /// Each week is cleared, then the list itself, so the rebuild starts from no weeks. Sets
        /// are then packed in the order the division returns them, and that order decides how many
        /// weeks result.
        /// </summary>
        public void buildGameWeeks()
        {
            foreach (GameWeek wk in this.List)
            {
                wk.Clear();
            }

            this.List.Clear();

            foreach (MatchupSet group in ivDivision.getMatchupSets())
            {
                buildGameWeek(group);
            }
        }

        private void buildGameWeek(MatchupSet pMS)
        {
            GameWeek week = null;
            int i = 0;
            bool insertHere = false;

            while (i < List.Count 
                && !insertHere) 
            {
                week = (GameWeek)List[i];
                insertHere = week.addMatchupSet(pMS);
                ++i;
            }
            
            if (!insertHere 
                && !insertHere) 
            {
                week = new GameWeek(ivDivision);
                this.add(week);
                week.addMatchupSet(pMS);
            }
        } 

        /// <summary>
        /// An ID of 0 marks an unnumbered week, which draws the next game week ID from the league
        /// generator; any nonzero ID is kept as it is.
        /// </summary>
        public virtual void add(GameWeek pWeek) 
        {
            if (pWeek.getID() == 0)
            {
                pWeek.setID(Global.ivLeague.getIDGenerator().nextGameWeekID());
            }

            this.List.Add(pWeek);
        }

        public virtual void remove(GameWeek pWeek) 
        {
            this.List.Remove(pWeek);
        }
    }
}

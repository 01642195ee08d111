/*
 * Groups every calendar time slot into GameTimeOfDay buckets by timeshare and time of day, then
 * computes per-division figures on those buckets. The figures are total game demand, per-field
 * demand, and the floor and ceiling on how many games each team may play in each time of day.
 * buildGTODS runs these steps in a fixed order, because the per-team limits come from the slot
 * counts gathered while grouping. findGTOD only looks a slot's bucket up with validateSlot;
 * buildGTODS alone adds each slot, once.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.placement
{
    public class GameTimeOfDayController
    {
        private ArrayList ivAllGTOD;
        private CalendarIndex ivCalendarIndex;

        /// <summary>
        /// Groups the index's slots at once, so the figures reflect the slots and games as they
        /// stand when the controller is made.
        /// </summary>
        public GameTimeOfDayController(CalendarIndex pCalendarIndex)
        {
            ivCalendarIndex = pCalendarIndex;
            ivAllGTOD = new ArrayList();
            buildGTODS();
        }

        /// <summary>
        /// A new bucket is created only when no existing one accepts the slot. It takes the slot's
        /// timeshare and the time-of-day part of the slot's time.
        /// </summary>
        private void buildGTODS()
        {
            GameTimeOfDay   gtod = null;

            foreach (TimeSlotWeek w in ivCalendarIndex.getTimeSlotWeeks())
            {
                foreach (TimeSlot aTimePeriod in w.getTimeSlots())
                {
                    gtod = findGTOD(aTimePeriod);
                    if (gtod == null) 
                    {
                        gtod = new GameTimeOfDay(aTimePeriod.getTimeshare()
                            , aTimePeriod.getTime().TimeOfDay);

                        ivAllGTOD.Add(gtod);
                    }

                    gtod.addSlot(aTimePeriod);
                }
            }
 
            // These run only after every slot has been grouped, since they read the per-bucket
            // slot counts.
            calcGTProperties();
            calcGamesPerTeamPerTOD();
            createGTOLS();

            return;
        }

        /// <summary>
        /// For each division, a time of day's share of the division's slots sets its share of the
        /// division's games, and that share is then split across the teams. Example: 20 slots in
        /// the timeshare, 5 of them available in this time of day, 30 games and 6 teams. The ratio
        /// is 0.25, the demand is Floor(7.5) = 7 and Ceiling(7.5) = 8, so the floor is Floor(7 / 6)
        /// = 1 and the ceiling is Ceiling(8 / 6) = 2. A division whose timeshare has no slots gets
        /// no limits.
        /// </summary>
        private void calcGamesPerTeamPerTOD()
        {
            int iTODCnt = 0;
            double dTODRatio = 0.0;
            int iDemand = 0;
            int iFloor = 0;
            int iCeiling = 0;

            foreach (Division div in Global.ivLeague.getDivisions())
            {
                iTODCnt = 0;
                foreach (GameTimeOfDay gtod in getGTODs(div.getTimeshare()))
                {
                    iTODCnt += gtod.getSlotCnt();
                }

                if (iTODCnt > 0)
                {
                    foreach (GameTimeOfDay gtod2 in getGTODs(div.getTimeshare()))
                    {
                        dTODRatio = (double)gtod2.getAvailableSlotCnt() / (double)iTODCnt;
                        iDemand = (int)Math.Floor((double)dTODRatio * div.getGames().Count);
                        iCeiling = (int)Math.Ceiling((double)dTODRatio * div.getGames().Count);
                        iFloor = (int)Math.Floor((double)iDemand / (double)div.getTeamCollection().Count);
                        iCeiling = (int)Math.Ceiling((double)iCeiling / (double)div.getTeamCollection().Count) ;

                        gtod2.setGamesPerTeamFloor(div, iFloor);
                        gtod2.setGamesPerTeamCeiling(div, iCeiling);
                    }
                }
            }
        }

        private void createGTOLS()
        {
        }

        /// <summary>
        /// Each time of day in a division's timeshare gets the division's full game count as
        /// demand. Each of its per-field entries gets one unit for every game that could use that
        /// field. The usable fields are the home team's home fields when it has any, otherwise the
        /// division's allowed fields. Fields with no entry in that time of day are skipped.
        /// </summary>
        private void calcGTProperties()
        {
            GameTimeOnLocation gtol = null;
            ArrayList arrUsableFields;

            foreach (Division aDiv in Global.ivLeague.getDivisions())
            {
                foreach (GameTimeOfDay gtod in getGTODs(aDiv.getTimeshare()))
                {
                    gtod.addTotalGameDemand(aDiv.getGames().Count);


                    foreach (Game g in aDiv.getGames())
                    {
                        
                        if (g.getHomeTeam().hasHomeFields())
                        {
                            arrUsableFields = g.getHomeTeam().getHomeFields();
                        }
                        else
                        {
                            arrUsableFields = aDiv.getAllowedFields();
                        }

                        foreach (Field aField in arrUsableFields)
                        {
                            gtol = (GameTimeOnLocation)gtod.findGTOL(aField);
                            if (gtol != null)
                            {
                                gtol.addTotalGameDemand(1);
                            }
                        }          
                    }
                }
            }
        }

        public GameTimeOfDay findGTOD(TimeSlot pSlot)
        {
            foreach (GameTimeOfDay gtod in ivAllGTOD)
            {
                if (gtod.validateSlot(pSlot))
                {
                    return gtod;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches by timeshare ID rather than by reference, so separate Timeshare objects with the
        /// same ID select the same buckets.
        /// </summary>
        public ArrayList getGTODs(Timeshare pShare)
        {
            ArrayList ret = new ArrayList();
            foreach (GameTimeOfDay gtod in ivAllGTOD)
            { 
                if (gtod.getTimeshare().getID() == pShare.getID())
                {
                    ret.Add(gtod);
                }
            }

            return ret;
        }
    }
}

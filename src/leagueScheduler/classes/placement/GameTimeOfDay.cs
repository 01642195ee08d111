/*
 * Collects the time slots of one timeshare that start at the same time of day, across every date.
 * It also files each slot under a per-field GameTimeOnLocation, creating that group the first time
 * the field appears. Callers add slots through addSlot, which checks the timeshare and the time
 * before storing anything, so the flat slot list and the per-field groups always hold the same
 * slots. Per-division games-per-team floor and ceiling values and a running game demand total are
 * kept alongside. The demand total divided by the slot count gives this time of day's demand
 * ratio.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;

namespace leagueScheduler.classes.placement
{
    /// <summary>
    /// Represents one start time of day at the associated timeshare.
    /// </summary>
    public class GameTimeOfDay
    {
        private Timeshare timeshare;
        private TimeSpan timeOfDay;
        /// <summary>
        /// Every slot accepted by addSlot; each one also sits in exactly one GameTimeOnLocation in
        /// locations.
        /// </summary>
        private ArrayList slots;
        /// <summary>
        /// One GameTimeOnLocation per field seen so far, added by addSlot when the first slot at
        /// that field arrives.
        /// </summary>
        private ArrayList locations;
        /// <summary>
        /// Grows only through addTotalGameDemand; nothing here lowers it.
        /// </summary>
        private int totalGameDemand;
        private Hashtable gamesPerTeamFloor;
        private Hashtable gamesPerTeamCeiling;

        public GameTimeOfDay(Timeshare pTimeshare, TimeSpan pTimeOfDay)
        {
            timeshare = pTimeshare;
            timeOfDay = pTimeOfDay;
            slots = new ArrayList();
            locations = new ArrayList();
            gamesPerTeamFloor = new Hashtable();
            gamesPerTeamCeiling = new Hashtable();
        }


        /// <summary>
        /// Gets the timeshare this instance belongs to.
        /// </summary>
        /// <returns> A Timeshare representing this instance belongs to.</returns>
        public Timeshare getTimeshare()
        {
            return timeshare;
        }


        /// <summary>
        /// Sets the Games Per Team Floor for a given division at this timeslot.
        /// </summary>
        /// <param name="pDiv"> the division</param>
        /// <param name="pCount"> the games per team count</param>
        public void setGamesPerTeamFloor(Division pDiv, int pCount)
        {
            // Hashtable.Add throws on a key already present, so a division's floor can be set only
            // once per instance.
            gamesPerTeamFloor.Add(pDiv, pCount);
        }


        /// <summary>
        /// Gets the GamesPerTeamFloor for given division.
        /// </summary>
        /// <param name="pDiv"> the division</param>
        /// <returns> A int representing games per team count.</returns>
        public int getGamesPerTeamFloor(Division pDiv)
        {
            var count = 0;

            // A division with no floor set reads as 0.
            if (gamesPerTeamFloor.Contains(pDiv))
            {
                count = (int)gamesPerTeamFloor[pDiv];
            }

            return count;
        }


        /// <summary>
        /// Sets the Games Per Team Ceiling for a given division at this timeslot.
        /// </summary>
        /// <param name="pDiv"> the division</param>
        /// <param name="pCount"> the games per team count</param>
        public void setGamesPerTeamCeiling(Division pDiv, int pCount)
        {
            gamesPerTeamCeiling.Add(pDiv, pCount);
        }


        /// <summary>
        /// Gets the GamesPerTeamCeiling for given division.
        /// </summary>
        /// <param name="pDiv"> the division</param>
        /// <returns> A int representing games per team count.</returns>
        public int getGamesPerTeamCeiling(Division pDiv)
        {
            var count = 0;

            // An unset ceiling also reads as 0, the same value as an explicit zero.
            if (gamesPerTeamCeiling.Contains(pDiv))
            {
                count = (int)gamesPerTeamCeiling[pDiv];
            }

            return count;
        }


        /// <summary>
        /// Gets the instances time of day.
        /// </summary>
        /// <returns> A TimeSpan for this instances time of day.</returns>
        public TimeSpan getTimeOfDay()
        {
            return timeOfDay;
        }


        /// <summary>
        /// For performance mention ArrayList is not cloned.
        /// Gets all TimeSlots that are tied to this instance.
        /// </summary>
        /// <returns> A ArrayList of TimeSlot objects.</returns>
        public ArrayList getSlots()
        {
            return slots;
        }


        /// <summary>
        /// Gets the count of TimeSlots in this instance.
        /// </summary>
        /// <returns> The amount of TimeSlots for this instance.</returns>
        public int getSlotCnt()
        {
            return slots.Count;
        }


        /// <summary>
        /// Gets all TimeSlots that a given team is already assigned to.
        /// </summary>
        /// <param name="pTeam"> a Team that has been requested.</param>
        /// <returns> A ArrayList of TimeSlots that represent slots that the team is assigned to.</returns>
        public ArrayList getSlotsAssignedTo(Team pTeam)
        {
            var assigned = new ArrayList();


            // A team from another timeshare cannot hold any slot here, so it gets an empty list
            // without its games being scanned.
            if ((pTeam.getDivision().getTimeshare().getID() == this.getTimeshare().getID()))
            {
                foreach (leagueScheduler.classes.league.matchups.Game game in pTeam.getGames())
                {
                    // Only games already placed count, and only when their slot is one of this
                    // instance's slots.
                    if (game.isScheduled() && slots.Contains(game.getTimeSlot()))
                    {
                        assigned.Add(game.getTimeSlot());
                    }
                }
            }

            return assigned;
        }


        /// <summary>
        /// Gets all TimeSlots that still have no assignment.
        /// </summary>
        /// <returns> A ArrayList of TimeSlots that are unused.</returns>
        public ArrayList getAvailableSlots()
        {
            // A new list is built on each call, so getAvailableSlotCnt rescans every slot each
            // time.
            var available = new ArrayList();

            foreach (TimeSlot slot in slots)
            {
                if (!slot.isAssigned())
                {
                    available.Add(slot);
                }
            }

            return available;
        }


        /// <summary>
        /// Gets a count of how many TimeSlots are unused.
        /// </summary>
        public int getAvailableSlotCnt()
        {
            return this.getAvailableSlots().Count;
        }


        public bool validateSlot(TimeSlot pSlot)
        {
            if (pSlot.getTimeshare().getID() == timeshare.getID())
            {
                // TimeOfDay drops the date, so a slot at 18:30 on any day matches an instance for
                // 18:30.
                if (pSlot.getTime().TimeOfDay == timeOfDay)
                {
                    return true;
                }
            }

            return false;
        }


        public bool addSlot(TimeSlot pSlot)
        {
            GameTimeOnLocation location = null;


            // A slot from another timeshare or with another start time is refused and nothing
            // changes.
            if (validateSlot(pSlot))
            {
                slots.Add(pSlot);
                location = findGTOL(pSlot);

                // Only the first slot at a field creates its group, so locations gains one entry
                // per distinct field.
                if (location == null)
                {
                    location = new GameTimeOnLocation(this, pSlot.getField());
                    locations.Add(location);
                }

                location.addSlot(pSlot);

                return true;
            }

            return false;
        }


        /// <summary>
        /// Matches on the field, and through the group's own check on this timeshare and time;
        /// returns null when no group exists yet.
        /// </summary>
        public GameTimeOnLocation findGTOL(TimeSlot pSlot)
        {
            foreach (GameTimeOnLocation location in locations)
            {
                if (location.validateSlot(pSlot))
                {
                    return location;
                }
            }

            return null;
        }


        public GameTimeOnLocation findGTOL(Field pLocation)
        {
            foreach (GameTimeOnLocation location in locations)
            {
                // Matching is by field ID, not by reference.
                if (location.getLocation().ID == pLocation.ID)
                {
                    return location;
                }
            }

            return null;
        }


        public int getTotalGameDemand()
        {
            return this.totalGameDemand;
        }


        public void addTotalGameDemand(int pAmount)
        {
            this.totalGameDemand += pAmount;
        }


        public double getDemandRatio()
        {
            // With no slots the ratio is 0.0 rather than a division by zero.
            if (this.getSlotCnt() == 0)
            {
                return 0.0;
            }

            // Counts all slots, taken or free: a demand of 6 over 4 slots gives 1.5.
            return (double)this.totalGameDemand / (double)this.getSlotCnt();
        }
    }
}

/*
 * Holds the slots of one field at one GameTimeOfDay's start time, giving the per-field view that
 * the parent builds in its addSlot. A slot is accepted only when the field ID matches and the
 * parent's timeshare and time checks also pass. A separate demand total and ratio are kept for
 * this field alone.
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
    /// Represents a individual tie of time and location.
    /// </summary>
    public partial class GameTimeOnLocation
    {
        private GameTimeOfDay timeOfDay;
        private Field location;
        private ArrayList slots;
        private int totalGameDemand;

        public GameTimeOnLocation(GameTimeOfDay pTimeOfDay, Field pLocation)
        {
            this.timeOfDay = pTimeOfDay;
            this.location = pLocation;
            this.slots = new ArrayList();
        }


        public Field getLocation()
        {
            return this.location;
        }


        public GameTimeOfDay getTimeOfDay()
        {
            return this.timeOfDay;
        }


        public ArrayList getSlots()
        {
            return slots;
        }


        public int getSlotCnt()
        {
            return slots.Count;
        }


        public ArrayList getSlotsAssignedTo(Team pTeam)
        {
            var assigned = new ArrayList();


            // Teams outside the parent's timeshare get an empty list without a scan of their
            // games.
            if ((pTeam.getDivision().getTimeshare().getID() == this.timeOfDay.getTimeshare().getID()))
            {
                foreach (leagueScheduler.classes.league.matchups.Game game in pTeam.getGames())
                {
                    if (game.isScheduled() && slots.Contains(game.getTimeSlot()))
                    {
                        assigned.Add(game.getTimeSlot());
                    }
                }
            }

            return assigned;
        }


        public ArrayList getAvailableSlots()
        {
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


        public int getAvailableSlotCnt()
        {
            return this.getAvailableSlots().Count;
        }


        public bool validateSlot(TimeSlot pSlot)
        {
            // The field match is by ID; the parent's check adds the timeshare and the time of day,
            // ignoring the date.
            if ((pSlot.getField().ID == this.location.ID && timeOfDay.validateSlot(pSlot)))
            {
                return true;
            }

            return false;
        }


        public bool addSlot(TimeSlot pSlot)
        {
            // The parent calls this after adding the slot to its own list; a direct call adds the
            // slot here only.
            if (this.validateSlot(pSlot))
            {
                slots.Add(pSlot);
                return true;
            }

            return false;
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
            // No slots gives 0.0 instead of a division by zero; otherwise a demand of 3 over 2
            // slots gives 1.5.
            if (this.getSlotCnt() == 0)
            {
                return 0.0;
            }

            return (double)this.totalGameDemand / (double)this.getSlotCnt();
        }
    }
}

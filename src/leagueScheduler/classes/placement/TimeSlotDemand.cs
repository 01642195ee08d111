/*
 * Counts, per slot ID, how many candidate moves point at a slot; two TimeSlot objects with the
 * same ID share one count.
 */
using System;
using System.Collections.Generic;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.placement
{
    /// <summary>
    /// Tracks a demand for a time slot.
    /// </summary>
    partial class TimeSlotDemand
    {
        private Dictionary<int, int> demandBySlot;

        public TimeSlotDemand()
        {
            demandBySlot = new Dictionary<int, int>();
        }


        public void increase(TimeSlot pSlot)
        {
            try
            {
                // The first increase for an ID stores 1. When the ID is already present,
                // Dictionary.Add throws ArgumentException and the catch adds one to the stored
                // count.
                demandBySlot.Add(pSlot.getID(), 1);
            }
            catch (ArgumentException)
            {
                demandBySlot[pSlot.getID()] = this.getDemand(pSlot) + 1;
            }
        }


        public void decrease(TimeSlot pSlot)
        {
            try
            {
                // Lowers the count by one; for an ID never counted, getDemand yields 0, so -1 is
                // stored.
                demandBySlot[pSlot.getID()] = this.getDemand(pSlot) - 1;
            }
            catch (KeyNotFoundException)
            {
                
            }
        }


        public int getDemand(TimeSlot pSlot)
        {
            int demand = 0;

            // Missing IDs report 0.
            if (!this.demandBySlot.TryGetValue(pSlot.getID(), out demand))
            {
                demand = 0;
            }

            return demand;
        }
    }
}

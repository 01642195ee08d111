/*
 * Holds one day's time slots in insertion order, tagged with a day number, weekday and owning
 * week, and answers which of them belong to a given timeshare and which of those are still
 * unassigned.
 */
using System;
using System.Collections;

namespace leagueScheduler.classes.league.schedule
{
    public class TimeSlotDay
    {
        #region Attributes...

        private int ivDayNumber;
        private DayOfWeek ivDayOfWeek;
        private ArrayList ivTimeSlots;
        private TimeSlotWeek ivTimeSlotWeek;

        #endregion

        #region Constructors...

        /// <summary>
        /// The new day files itself under its week, which is how the week's day list is filled.
        /// </summary>
        public TimeSlotDay(TimeSlotWeek pWeek, int pDayNumber, DayOfWeek pDayOfWeek)
        {
            this.ivTimeSlotWeek = pWeek;
            this.ivDayNumber = pDayNumber;
            this.ivDayOfWeek = pDayOfWeek;
            this.ivTimeSlots = new ArrayList();
            pWeek.addTimeSlotDay(this);
        }

        #endregion


        #region Methods...

        public DayOfWeek getDayOfWeek()
        {
            return this.ivDayOfWeek;
        }

        public int getDayNumber()
        {
            return this.ivDayNumber;
        }

        public void addTimeSlot(TimeSlot pSlot)
        {
            this.ivTimeSlots.Add(pSlot);
        }

        /// <summary>
        /// Returns the day's own list, so changes made through it alter this day.
        /// </summary>
        public ArrayList getTimeSlots()
        {
            return this.ivTimeSlots;
        }

        /// <summary>
        /// Timeshares match by ID, not by reference; returns true at the first unassigned matching
        /// slot and false for a day with no slots.
        /// </summary>
        public bool hasAvailableSlots(Timeshare pShare)
        {
            foreach (TimeSlot wSlot in this.getTimeSlots())
            {
                if (wSlot.getTimeshare().getID() == pShare.getID() && !wSlot.isAssigned())
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Same filter as hasAvailableSlots but collects every match in slot order into a new list,
        /// empty when nothing is free.
        /// </summary>
        public ArrayList getAvailableSlots(Timeshare pShare)
        {
            ArrayList result = new ArrayList();

            foreach (TimeSlot slot in this.getTimeSlots())
            {
                if (slot.getTimeshare().getID() == pShare.getID() && !slot.isAssigned())
                {
                    result.Add(slot);
                }
            }
            return (result);
        }

        /// <summary>
        /// Keeps assigned slots too, filtering only on the timeshare ID.
        /// </summary>
        public ArrayList getTimeSlots(Timeshare pShare)
        {
            ArrayList result = new ArrayList();

            foreach (TimeSlot slot in this.getTimeSlots())
            {
                if (slot.getTimeshare().getID() == pShare.getID())
                {
                    result.Add(slot);
                }
            }
            return (result);
        }

        public TimeSlotWeek getTimeSlotWeek()
        {
            return this.ivTimeSlotWeek;
        }


        #endregion

    }
}

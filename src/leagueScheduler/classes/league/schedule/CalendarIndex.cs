/*
 * Groups every time slot of every field opening in the league into week buckets and day buckets.
 * The week and day numbers come from a configurable calendar, week rule and first day of week.
 * build clears both lists, sorts each field's openings by date and feeds every slot through
 * insertTimeslot, then orders the weeks by year and week number. insertTimeslot finds or creates
 * the matching week and day by number and year, so each day keeps a link to its own week. The
 * three calendar fields must be set before build runs, because every number is derived from them.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.placement;

namespace leagueScheduler.classes.league.schedule
{
	/// <summary>
	/// A calendar used to index games to be placed on a league calendar.
    /// Timeslots are indexed by week and day_of_year.
	/// </summary>
	public class CalendarIndex
	{
		/// <summary>
		/// These public settings drive getWeekNumber, getDayNumber and getYear, so changing them
		/// after build leaves the existing buckets keyed by the old rule.
		/// </summary>
		public DayOfWeek ivFirstDayOfWeek;
		public CalendarWeekRule ivCalendarWeekRule;
		public System.Globalization.Calendar ivCalendar;
		private GameTimeOfDayController ivTODController;

		/// <summary>
		/// Week buckets, in chronological order only once build has finished sorting them.
		/// </summary>
		private ArrayList ivWeeks;
		/// <summary>
		/// Day buckets keyed by day of year and the year of their week, kept in the order they
		/// were first seen.
		/// </summary>
		private ArrayList ivDays;

		/// <summary>
		/// Numbers weeks and days the way the current culture does, then indexes the league's slots
		/// at once. The time-of-day controller is left to getTODController, so an index can be built
		/// for a league whose divisions do not all have a timeshare yet.
		/// </summary>
		public CalendarIndex()
		{
			ivCalendar = CultureInfo.CurrentCulture.Calendar;
			ivCalendarWeekRule = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
			ivFirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			ivWeeks = new ArrayList();
			ivDays = new ArrayList();
			build();
		}

		/// <summary>
		/// Build this index from all Timeslots in the League.
		/// </summary>
		public void build()
		{
			// Fresh lists on every call, so a rebuild drops buckets from earlier builds and any
			// slots removed since.
			ivWeeks = new ArrayList();
			ivDays = new ArrayList();

			Field lField;
			FieldOpening lOpening;
			foreach (Object obj in Global.ivLeague.getFieldCollection())
			{
				lField = (Field)obj;
				//This is necessary because FieldOpenings may not be in a sorted order if there was a manual edit.
                lField.getFieldOpenings().sortByDate();
				
				foreach (Object obj2 in  lField.getFieldOpenings())
				{
					lOpening = (FieldOpening) obj2;
					foreach (TimeSlot lTimeSlot in lOpening.getTimeSlots())
					{
						insertTimeslot(lTimeSlot);
					}
				}
			}

            /*Perform a bubble sort on the timeslot weeks so they are in a chronological order.*/
            TimeSlotWeek elem2,elem1;
            // Exchange sort: position i is compared with every later position and swapped when the
            // later week comes first, so after pass i it holds the earliest remaining week. Year
            // is compared before week number, so week 40 of year Y stays ahead of week 2 of year
            // Y+1.
            for (int i = 0; i < (ivWeeks.Count - 1); i++)
            {
                for (int j = i + 1; j < ivWeeks.Count; j++)
                {
                    elem1 = (TimeSlotWeek)ivWeeks[i];
                    elem2 = (TimeSlotWeek)ivWeeks[j];
                    if ((elem1.getWeekYear() > elem2.getWeekYear()) || (elem1.getWeekNum() > elem2.getWeekNum() && elem1.getWeekYear() == elem2.getWeekYear()))
                    {
                        //Swap the item that appears first with the one that should appear second.
                        ivWeeks[i] = elem2;
                        ivWeeks[j] = elem1;
                    }
                }
            }

		}

		/// <summary>
		/// Get a time of day controller.  This TOD controller is based on all timeslots in the league.
		/// </summary>
		/// <returns></returns>
		public GameTimeOfDayController getTODController()
		{
			// Built on first use, from the slots indexed at that time.
			if (ivTODController == null)
			{
				ivTODController = new GameTimeOfDayController(this);
			}
			return ivTODController;
		}

		/// <summary>
		/// Add a Timeslot to this calendar.
		/// </summary>
		/// <param name="pSlot">Timeslot to be added to the calendar for placement.</param>
		public void insertTimeslot(TimeSlot pSlot)
		{
			int lWeekOfYear = getWeekNumber(pSlot);
			TimeSlotWeek lWeek = findWeekFor(pSlot);
			
			if (lWeek == null)
			{
				// A new week takes its year from the calendar year of the slot that created it.
				lWeek = new TimeSlotWeek(lWeekOfYear, getYear(pSlot));
				ivWeeks.Add(lWeek);
			}
			lWeek.addTimeSlot(pSlot);

			//Do the same thing for the day.
			TimeSlotDay lDay = findDayFor(pSlot);

			if (lDay == null)
			{
				// A new day is linked to the week bucket found or created just above.
				lDay = new TimeSlotDay(lWeek, getDayNumber(pSlot), pSlot.getTime().DayOfWeek);
				ivDays.Add(lDay);
			}
			lDay.addTimeSlot(pSlot);
		}

        /// <summary>
        /// Get the year for the given timeslot.
        /// </summary>
        /// <param name="pSlot"></param>
        /// <returns></returns>
        public int getYear(TimeSlot pSlot)
        {
            return ivCalendar.GetYear(pSlot.getTime());
        }

		/// <summary>
		/// Determine if the specified timeslot occurs on a weekday.
		/// </summary>
		/// <param name="pSlot"></param>
		/// <returns></returns>
		public Boolean isOnWeekday(TimeSlot pSlot)
		{
			return !isOnWeekend(pSlot);
		}

		/// <summary>
		/// Determine if the specified day occurs on a weekday.
		/// </summary>
		/// <param name="pDay"></param>
		/// <returns></returns>
		public Boolean isOnWeekday(DayOfWeek pDay)
		{
			return !isOnWeekend(pDay);
		}

		/// <summary>
		/// Determine if the specified timeslot occurs on a weekend.
		/// </summary>
		/// <param name="pSlot"></param>
		/// <returns></returns>
		public Boolean isOnWeekend(TimeSlot pSlot)
		{
			return (isOnWeekend(pSlot.getTime().DayOfWeek));
		}

		/// <summary>
		/// Determine if the specified day occurs on a weekend.
		/// </summary>
		/// <param name="pDay"></param>
		/// <returns></returns>
		public Boolean isOnWeekend(DayOfWeek pDay)
		{
			// Only Saturday and Sunday count as weekend, whatever ivFirstDayOfWeek is set to.
			if (pDay == DayOfWeek.Saturday || pDay == DayOfWeek.Sunday)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Get the day number for a timeslot.
		/// </summary>
		/// <param name="pSlot"></param>
		/// <returns></returns>
		public int getDayNumber(TimeSlot pSlot)
		{
			return ivCalendar.GetDayOfYear(pSlot.getTime());
		}

		/// <summary>
		/// Get the week number for a timeslot.
		/// </summary>
		/// <param name="pSlot"></param>
		/// <returns></returns>
		public int getWeekNumber(TimeSlot pSlot)
		{
			return ivCalendar.GetWeekOfYear(pSlot.getTime(), ivCalendarWeekRule, ivFirstDayOfWeek);
		}

		/// <summary>
		/// Linear search that returns the first day bucket with this day of year, or null when
		/// there is none.
		/// </summary>
		public TimeSlotDay getDay(int pDayNumber)
		{
			foreach (TimeSlotDay lDay in ivDays)
			{
				if (lDay.getDayNumber() == pDayNumber)
				{
					return lDay;
				}
			}
			return null;
		}

		/// <summary>
		/// Concatenates each week's unassigned slots for the share in week order, so after build
		/// the result runs chronologically by week.
		/// </summary>
		public ArrayList getAvailableTimeSlots(Timeshare pShare)
		{
			ArrayList lSlots = new ArrayList();
			foreach (TimeSlotWeek lWeek in getTimeSlotWeeks())
			{
				lSlots.AddRange(lWeek.getAvailableTimeSlots(pShare));
			}
			return lSlots;
		}

		/// <summary>
		/// Returns the first week whose number matches, or null; the year is not compared.
		/// </summary>
		public TimeSlotWeek getWeek(int pWeekNumber)
		{
			foreach (TimeSlotWeek lWeek in ivWeeks)
			{
				if (lWeek.getWeekNum() == pWeekNumber)
				{
					return lWeek;
				}
			}
			return null;
		}

		/// <summary>
		/// Find the week of the year that this timeslot belongs in.
		/// </summary>
		/// <param name="pSlot"></param>
		/// <returns></returns>
		public TimeSlotWeek findWeekFor(TimeSlot pSlot)
		{
			foreach (TimeSlotWeek lWeek in ivWeeks)
			{
				if (lWeek.getWeekNum() == getWeekNumber(pSlot) && lWeek.getWeekYear() == getYear(pSlot))
				{
					return lWeek;
				}
			}
			return null;
		}

		public TimeSlotDay findDayFor(TimeSlot pSlot)
		{
			foreach (TimeSlotDay lDay in ivDays)
			{
				if (lDay.getDayNumber() == getDayNumber(pSlot) && lDay.getTimeSlotWeek().getWeekYear() == getYear(pSlot))
				{
					return lDay;
				}
			}
			return null;
		}

		public ArrayList getTimeSlotWeeks()
		{
			// Returns the live list, so a caller that changes it changes the index.
			return ivWeeks;
		}
	}
}

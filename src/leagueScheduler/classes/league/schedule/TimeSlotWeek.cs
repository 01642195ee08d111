/*
 * Holds the slots of one week, identified by week number and year, and filters them by timeshare.
 * Shares are matched by ID rather than by object identity, and a slot counts as available only if
 * it is also unassigned. getTimeSlots and getTimeSlotDays hand out the live lists.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league;

namespace leagueScheduler.classes.league.schedule
{
	/// <summary>
	/// Collection of TimeSlots occuring within a week.
	/// </summary>
	public class TimeSlotWeek
	{
		private int ivWeekNum;
		private int ivWeekYear;
		private ArrayList ivTimeSlots;

		private ArrayList ivDays;

		public TimeSlotWeek(int pWeekNum, int pWeekYear)
		{
			ivWeekNum = pWeekNum;
			ivWeekYear = pWeekYear;
			ivTimeSlots = new ArrayList();
			ivDays = new ArrayList();
		}

		public int getWeekNum()
		{
			return ivWeekNum;
		}

		public int getWeekYear()
		{
			return ivWeekYear;
		}

		public void addTimeSlot(TimeSlot pSlot)
		{
			// Contains uses Equals, so adding the same slot twice keeps a single entry.
			if (!ivTimeSlots.Contains(pSlot))
			{
				ivTimeSlots.Add(pSlot);
			}
		}

		/// <summary>
		/// Get all the timeslots contained within this timeslotweek.
		/// </summary>
		/// <returns></returns>
		public ArrayList getTimeSlots()
		{
			return ivTimeSlots;
		}

		/// <summary>
		/// Get all the timeslots in this week that belong to the given share.
		/// </summary>
		/// <param name="pShare"></param>
		/// <returns></returns>
		public ArrayList getTimeSlots(Timeshare pShare)
		{
			ArrayList lSlots = new ArrayList();
			foreach (TimeSlot lSlot in getTimeSlots())
			{
				// Matched by ID, so a different Timeshare object that carries the same ID still
				// matches.
				if (lSlot.getTimeshare().getID() == pShare.getID())
				{
					lSlots.Add(lSlot);
				}
			}
			return lSlots;
		}

		/// <summary>
		/// Get the unassigned slots belonging to the given share.
		/// </summary>
		/// <param name="pShare"></param>
		/// <returns></returns>
		public ArrayList getAvailableTimeSlots(Timeshare pShare)
		{
			ArrayList lSlots = new ArrayList();
			foreach (TimeSlot lSlot in getTimeSlots())
			{
				if (lSlot.getTimeshare().getID() == pShare.getID() && !lSlot.isAssigned())
				{
					lSlots.Add(lSlot);
				}
			}
			return lSlots;
		}

		/// <summary>
		/// Get available timeslots for ALL shares.
		/// </summary>
		/// <returns></returns>
		public ArrayList getAvailableTimeSlots()
		{
			ArrayList lSlots = new ArrayList();
			// The result is grouped by share in the league's timeshare order, not sorted by time.
			foreach (Timeshare lShare in Global.ivLeague.getTimeshares())
			{
				lSlots.AddRange(getAvailableTimeSlots(lShare));
			}
			return lSlots;
		}

		public ArrayList getTimeSlotDays()
		{
			return ivDays;
		}

		public void addTimeSlotDay(TimeSlotDay pDay)
		{
			// Unlike addTimeSlot, this does not check for duplicates.
			ivDays.Add(pDay);
		}
	}
}

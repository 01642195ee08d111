/*
 * Progress of one placement run, shared by the engine, the placement logic and the placement form.
 * phase_major counts the engine's phases (0 before run) and phase_minor the steps taken; every
 * increment hands the form a chance to refresh through updateInterface. The game counts are taken
 * from the league on each call, so they can be read before the run and always match the schedule.
 */
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.placement
{
	public class GamePlacementStats
	{
		public int phase_major = 0;
		public int phase_minor = 0;

		/// <summary>
		/// Told after every step, so its labels, progress bar and lists follow the run.
		/// </summary>
		private forms.wizard.GamePlacement mvForm;
		/// <summary>
		/// Null until phase 1 has built the calendar.
		/// </summary>
		private CalendarIndex mvCalendar;

		public GamePlacementStats(forms.wizard.GamePlacement pForm)
		{
			mvForm = pForm;
		}

		public void incrementPhaseMajor()
		{
			phase_major++;
			mvForm.updateInterface();
		}

		public void incrementPhaseMinor()
		{
			phase_minor++;
			mvForm.updateInterface();
		}

		public void setCalendar(CalendarIndex pCalendar)
		{
			mvCalendar = pCalendar;
		}

		public CalendarIndex getCalendar()
		{
			return mvCalendar;
		}

		/// <summary>
		/// The calendar's TimeSlotWeeks in date order, or null before phase 1.
		/// </summary>
		public ArrayList getWeeks()
		{
			if (mvCalendar == null)
			{
				return null;
			}
			return mvCalendar.getTimeSlotWeeks();
		}

		/// <summary>
		/// Every game of every division in the league.
		/// </summary>
		public int getNumGames()
		{
			int count = 0;
			foreach (Division d in Global.ivLeague.getDivisions())
			{
				count += d.getGames().Count;
			}
			return count;
		}

		/// <summary>
		/// The league's games that hold a time slot, placed by this run or before it.
		/// </summary>
		public int getNumPlacedGames()
		{
			int count = 0;
			foreach (Division d in Global.ivLeague.getDivisions())
			{
				foreach (Game g in d.getGames())
				{
					if (g.isScheduled())
					{
						count++;
					}
				}
			}
			return count;
		}
	}
}

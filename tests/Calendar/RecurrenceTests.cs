/*
 * Tests of recurring appointments through a ComboCalendar: the occurrences a weekly and a monthly
 * pattern put in the visible month, an exception of recurrence taking the place of its occurrence,
 * the weekly and yearly pattern controls loading a pattern, and the recurrence dialog applying its
 * pattern.
 */
using System;
using System.Linq;
using PrivoTra.Calendars;
using Xunit;

namespace tests.Calendar
{
	/// <summary>
	/// Most tests build a ComboCalendar in the monthly view through MonthWith, set a pattern on the
	/// master, and compare the starts that AppointmentOccurrences yields for one month, read
	/// through startsIn, with dates worked out by hand. The pattern-control tests instead load two
	/// patterns one after another into a control shown on a form and check that the second pattern
	/// comes through unchanged. The last test drives RecurrenceForm through its OK button.
	/// </summary>
	public class RecurrenceTests
	{
		/// <summary>
		/// A calendar in the monthly view whose first visible week holds firstDay, with a recurring
		/// master added to it.
		/// </summary>
		internal static ComboCalendar MonthWith(Appointment master, DateTime firstDay)
		{
			ComboCalendar calendar = new ComboCalendar();
			calendar.Appointments.Add(master);
			master.IsRecurring = true;
			calendar.CurrentView = CalendarView.Monthly;
			calendar.FirstDateTime = firstDay;
			return calendar;
		}

		private static DateTime[] startsIn(ComboCalendar calendar, int month)
		{
			// Only starts in the given month are compared, in time order, whatever the visible
			// weeks hold from neighbouring months.
			return calendar.AppointmentOccurrences.Select(a => a.Start).Where(d => d.Month == month).OrderBy(d => d).ToArray();
		}

		[Fact]
		public void WeeklyPatternOccursOnTheTickedDaysOfEveryOtherWeek()
		{
			Appointment master = new Appointment(new DateTime(2026, 3, 2, 10, 0, 0), new DateTime(2026, 3, 2, 11, 0, 0), false, "Training", 0);
			ComboCalendar calendar = MonthWith(master, new DateTime(2026, 3, 2));
			master.Recurrence.RecurrenceType = RecurrenceType.Weekly;
			master.Recurrence.Interval = 2;
			// The pattern starts on Monday 2 March 2026. Every other week from there ticks Monday
			// and Thursday: the 2nd and 5th, the 16th and 19th, then the 30th.
			master.Recurrence.DaysOfWeekMask = DaysOfWeek.Monday | DaysOfWeek.Thursday;

			Assert.Equal(new[] { 2, 5, 16, 19, 30 }, startsIn(calendar, 3).Select(d => d.Day).ToArray());
			Assert.All(calendar.AppointmentOccurrences, a => Assert.Equal(new TimeSpan(10, 0, 0), a.Start.TimeOfDay));
		}

		[Fact]
		public void MonthlyPatternTakesTheThirdTuesdayAndClampsDay31ToTheMonthsEnd()
		{
			Appointment master = new Appointment(new DateTime(2026, 1, 20, 18, 0, 0), new DateTime(2026, 1, 20, 19, 0, 0), false, "Meeting", 0);
			ComboCalendar calendar = MonthWith(master, new DateTime(2026, 2, 1));
			// February 2026 begins on a Sunday, so its Tuesdays fall on the 3rd, 10th and 17th,
			// and the third one is the 17th, at the master's 18:00.
			master.Recurrence.RecurrenceType = RecurrenceType.Monthly;
			master.Recurrence.NthOfMonth = NthOfMonth.ThirdWeek;
			master.Recurrence.DaysOfWeekMask = DaysOfWeek.Tuesday;
			Assert.Equal(new[] { new DateTime(2026, 2, 17, 18, 0, 0) }, startsIn(calendar, 2));

			// Day 31 in April, a 30-day month, lands on the 30th.
			master.Recurrence.NthOfMonth = NthOfMonth.NthDay;
			master.Recurrence.DayOfMonth = 31;
			calendar.FirstDateTime = new DateTime(2026, 4, 1);
			Assert.Equal(new[] { new DateTime(2026, 4, 30, 18, 0, 0) }, startsIn(calendar, 4));
		}

		[Fact]
		public void CountedRangeEndsOnTheLastOccurrence()
		{
			Appointment master = new Appointment(new DateTime(2026, 3, 2, 10, 0, 0), new DateTime(2026, 3, 2, 11, 0, 0), false, "Training", 0);
			ComboCalendar calendar = MonthWith(master, new DateTime(2026, 3, 2));
			master.Recurrence.RecurrenceType = RecurrenceType.Weekly;
			// Three weekly occurrences from Monday the 2nd are the 2nd, 9th and 16th, so the
			// pattern's end date is the 16th. Regenerate is set before PatternEndDate is read.
			master.Recurrence.Range = RecurrenceRange.NumberOfOccurrences;
			master.Recurrence.Occurrences = 3;
			master.Recurrence.Regenerate = true;

			Assert.Equal(new DateTime(2026, 3, 16), master.Recurrence.PatternEndDate);
			Assert.Equal(new[] { 2, 9, 16 }, startsIn(calendar, 3).Select(d => d.Day).ToArray());
		}

		[Fact]
		public void ExceptionReplacesItsOccurrenceAndADeletedOneRemovesIt()
		{
			Appointment master = new Appointment(new DateTime(2026, 3, 2, 10, 0, 0), new DateTime(2026, 3, 2, 11, 0, 0), false, "Training", 0);
			ComboCalendar calendar = MonthWith(master, new DateTime(2026, 3, 2));
			master.Recurrence.RecurrenceType = RecurrenceType.Weekly;

			// The weekly Mondays are the 2nd, 9th, 16th, 23rd and 30th. The 9th's exception moves
			// that occurrence to Tuesday the 10th at 15:00, and the 16th's, marked deleted, leaves
			// no occurrence.
			ExceptionOfRecurrence moved = master.Recurrence.CreateException(new DateTime(2026, 3, 9));
			moved.Appointment.Start = new DateTime(2026, 3, 10, 15, 0, 0);
			moved.Appointment.End = new DateTime(2026, 3, 10, 16, 0, 0);
			master.Recurrence.Exceptions.Add(moved);
			ExceptionOfRecurrence deleted = master.Recurrence.CreateException(new DateTime(2026, 3, 16));
			master.Recurrence.Exceptions.Add(deleted);
			deleted.Deleted = true;

			Assert.Equal(new[] { new DateTime(2026, 3, 2, 10, 0, 0), new DateTime(2026, 3, 10, 15, 0, 0), new DateTime(2026, 3, 23, 10, 0, 0), new DateTime(2026, 3, 30, 10, 0, 0) },
				startsIn(calendar, 3));
			// The occurrence shown on the 10th is the exception, not a plain occurrence.
			Assert.Equal(RecurrenceState.Exception, calendar.AppointmentOccurrences.Single(a => a.Start.Day == 10).RecurrenceState);
		}

		[Fact]
		public void WeeklyPatternLoadedWhileADayBoxIsActiveKeepsItsDays()
		{
			Appointment shown = new Appointment(new DateTime(2026, 3, 2, 10, 0, 0), new DateTime(2026, 3, 2, 11, 0, 0), false, "A", 0);
			Appointment loaded = new Appointment(new DateTime(2026, 3, 2, 10, 0, 0), new DateTime(2026, 3, 2, 11, 0, 0), false, "B", 0);
			shown.IsRecurring = loaded.IsRecurring = true;
			shown.Recurrence.RecurrenceType = loaded.Recurrence.RecurrenceType = RecurrenceType.Weekly;
			shown.Recurrence.DaysOfWeekMask = DaysOfWeek.Monday | DaysOfWeek.Wednesday;
			loaded.Recurrence.DaysOfWeekMask = DaysOfWeek.Monday | DaysOfWeek.Tuesday;
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
			{
				WeeklyPatternControl weekly = new WeeklyPatternControl();
				form.Controls.Add(weekly);
				form.Show();
				weekly.RecurrencePattern = shown.Recurrence;
				// Makes one of the shown pattern's ticked day boxes the control's active control
				// before the next pattern is loaded.
				weekly.ActiveControl = weekly.Controls.OfType<System.Windows.Forms.CheckBox>().First(c => c.Checked);

				weekly.RecurrencePattern = loaded.Recurrence;
			}

			// The loaded pattern keeps Monday and Tuesday after the control has shown it.
			Assert.Equal(DaysOfWeek.Monday | DaysOfWeek.Tuesday, loaded.Recurrence.DaysOfWeekMask);
		}

		/// <summary>
		/// The yearly control loads the 31st of January after a pattern on the 29th of February,
		/// whose month had lowered the day inputs' limit.
		/// </summary>
		[Fact]
		public void YearlyPatternLoadsTheLastDayOfALongMonthAfterFebruary()
		{
			// 2028 is a leap year, so the 29th of February exists.
			Appointment february = new Appointment(new DateTime(2028, 2, 29, 10, 0, 0), new DateTime(2028, 2, 29, 11, 0, 0), false, "A", 0);
			Appointment january = new Appointment(new DateTime(2028, 1, 31, 10, 0, 0), new DateTime(2028, 1, 31, 11, 0, 0), false, "B", 0);
			february.IsRecurring = january.IsRecurring = true;
			february.Recurrence.RecurrenceType = january.Recurrence.RecurrenceType = RecurrenceType.Yearly;
			february.Recurrence.NthOfMonth = january.Recurrence.NthOfMonth = NthOfMonth.NthDay;
			february.Recurrence.MonthOfYear = 2;
			february.Recurrence.DayOfMonth = 29;
			january.Recurrence.MonthOfYear = 1;
			january.Recurrence.DayOfMonth = 31;
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
			{
				YearlyPatternControl yearly = new YearlyPatternControl();
				form.Controls.Add(yearly);
				form.Show();
				yearly.RecurrencePattern = february.Recurrence;

				// Loading January after February must let the day input reach 31 again, so the
				// pattern keeps DayOfMonth 31.
				yearly.RecurrencePattern = january.Recurrence;
			}

			Assert.Equal(31, january.Recurrence.DayOfMonth);
		}

		private class TestRecurrenceForm : RecurrenceForm
		{
			/// <summary>
			/// The subclass reaches ButtonOK, so the test can press OK without a user.
			/// </summary>
			public void ClickOK() { ButtonOK.PerformClick(); }
		}

		[Fact]
		public void RecurrenceDialogMakesAPlainAppointmentRecurOnOK()
		{
			// 17:00 to 18:30 is 90 minutes, the duration the pattern must take; PatternStartTime
			// takes the 17:00 start.
			Appointment ap = new Appointment(new DateTime(2026, 3, 4, 17, 0, 0), new DateTime(2026, 3, 4, 18, 30, 0), false, "Practice", 0);
			ComboCalendar calendar = new ComboCalendar();
			calendar.Appointments.Add(ap);
			using (TestRecurrenceForm form = new TestRecurrenceForm())
			{
				form.Appointment = ap;
				form.Show();
				// Pressing OK on the shown form sets its DialogResult and applies the pattern to
				// the appointment, which becomes recurring.
				form.ClickOK();
				Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
			}

			Assert.True(ap.IsRecurring);
			Assert.Equal(new TimeSpan(17, 0, 0), ap.Recurrence.PatternStartTime);
			Assert.Equal(TimeSpan.FromMinutes(90), ap.Recurrence.Duration);
		}
	}
}

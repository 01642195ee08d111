/*
 * Tests of the calendar views and of editing appointments in them: switching views, a move that
 * fits against one that overlaps, adding, deleting plain appointments and single occurrences, the
 * hours resolutions a day view takes, the resource scheduler's rows and its keys and clicks around
 * them, the month view's paging, and printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrivoTra.Calendars;
using Xunit;

namespace tests.Calendar
{
	/// <summary>
	/// Tests build their calendar with dayWith, which adds the given appointments to a
	/// ComboCalendar and shows the fixed day, and with at, which makes an appointment for hours of
	/// that day. Each test switches views or edits through CurrentCalendar, then checks
	/// Appointments, AppointmentOccurrences or the value the call returned. The scheduler tests use
	/// a TestScheduler from twoFields so they can send keys and clicks, and the free-day test uses
	/// a bare ResourceScheduler.
	/// </summary>
	public class CalendarEditTests
	{
		/// <summary>
		/// Wednesday 4 March 2026. Its work week starts on Monday the 2nd, and the 7th is a
		/// Saturday.
		/// </summary>
		private static readonly DateTime day = new DateTime(2026, 3, 4);

		/// <summary>
		/// Adds the appointments, then shows day, on a fixed 600 by 500 area.
		/// </summary>
		private static ComboCalendar dayWith(params Appointment[] aps)
		{
			ComboCalendar calendar = new ComboCalendar();
			calendar.Size = new Size(600, 500);
			foreach (Appointment ap in aps)
				calendar.Appointments.Add(ap);
			calendar.FirstDateTime = day;
			return calendar;
		}

		/// <summary>
		/// Hours may be fractional: at(11.5, 12.5, ...) runs from 11:30 to 12:30 on day.
		/// </summary>
		private static Appointment at(double fromHour, double toHour, string text)
		{
			return new Appointment(day.AddHours(fromHour), day.AddHours(toHour), false, text, 0);
		}

		[Fact]
		public void ViewsSwitchToTheirOwnCalendarAndKeepTheDate()
		{
			ComboCalendar calendar = dayWith();
			calendar.CurrentView = CalendarView.Weekly;
			Assert.IsType<WeeklyCalendar>(calendar.CurrentCalendar);
			calendar.CurrentView = CalendarView.Scheduler;
			Assert.IsType<ResourceScheduler>(calendar.CurrentCalendar);
			// WorkWeek reuses the daily calendar with five days and moves the first date back from
			// Wednesday the 4th to Monday the 2nd.
			calendar.CurrentView = CalendarView.WorkWeek;
			Assert.Same(calendar.DailyCalendar, calendar.CurrentCalendar);
			Assert.Equal(5, calendar.VisibleDays);
			Assert.Equal(new DateTime(2026, 3, 2), calendar.FirstDateTime.Date);
		}

		[Fact]
		public void MoveThatFitsIsValidAndOneThatOverlapsIsRefused()
		{
			Appointment moving = at(9, 10, "A"), other = at(11, 12, "B");
			ComboCalendar calendar = dayWith(moving, other);
			calendar.BehaviorsOptions &= ~BehaviorOptions.AllowOverlaps;

			// Moved to 10:00-11:00, A ends as B starts at 11:00 and fits. Moved to 11:30-12:30, it
			// covers half of B's hour and is refused until overlaps are allowed again.
			moving.Move(day.AddHours(10), day.AddHours(11), false);
			Assert.True(calendar.CurrentCalendar.CheckValidDrop(moving));
			moving.Move(day.AddHours(11.5), day.AddHours(12.5), false);
			Assert.False(calendar.CurrentCalendar.CheckValidDrop(moving));

			calendar.BehaviorsOptions |= BehaviorOptions.AllowOverlaps;
			Assert.True(calendar.CurrentCalendar.CheckValidDrop(moving));
		}

		[Fact]
		public void AddNewAddsAnAppointmentOverTheSelection()
		{
			ComboCalendar calendar = dayWith();
			calendar.SelectedDateBegin = day.AddHours(10);
			calendar.SelectedDateEnd = day.AddHours(11);

			// With null, AddNew opens an editor over the selected 10:00-11:00 range. The text
			// typed into EditControl becomes the new appointment's text once CloseEditor(false)
			// returns true.
			Assert.True(calendar.CurrentCalendar.AddNew(null));
			calendar.CurrentCalendar.EditControl.Text = "Game";
			Assert.True(calendar.CurrentCalendar.CloseEditor(false));
			Appointment added = calendar.Appointments.Single();
			Assert.Equal(day.AddHours(10), added.Start);
			Assert.Equal(day.AddHours(11), added.End);
			Assert.Equal("Game", added.Text);
		}

		[Fact]
		public void DeleteAsksDeletingFirstAndReportsWhatWent()
		{
			Appointment kept = at(9, 10, "A"), gone = at(11, 12, "B");
			ComboCalendar calendar = dayWith(kept, gone);
			RecurrenceQueryEventArgs deleted = null;
			// Deleting cancels the whole deletion whenever kept is among the appointments to go.
			// Deleted records the arguments of the deletion that did happen.
			calendar.Deleting += (s, e) => e.Cancel = e.Appointments.Contains(kept);
			calendar.Deleted += (s, e) => deleted = e;

			kept.Selected = true;
			Assert.False(calendar.CurrentCalendar.Delete());
			Assert.Equal(2, calendar.Appointments.Count);

			kept.Selected = false;
			gone.Selected = true;
			Assert.True(calendar.CurrentCalendar.Delete());
			Assert.Equal(new[] { kept }, calendar.Appointments.ToArray());
			Assert.Equal(new[] { gone }, deleted.Appointments);
		}

		[Fact]
		public void DeletingOneOccurrenceLeavesTheRestOfTheSeries()
		{
			Appointment master = at(9, 10, "Training");
			ComboCalendar calendar = dayWith(master);
			master.IsRecurring = true;
			calendar.CurrentView = CalendarView.Weekly;
			// Every recurrence query is answered with the occurrence action, so only the selected
			// occurrence goes and the series stays.
			calendar.RecurrenceQuery += (s, e) => e.GetActions()[0] = RecurrenceActionFor.Occurrence;

			// Picks Thursday the 5th, the day after day; Single also checks that it holds exactly
			// one occurrence.
			Appointment second = calendar.AppointmentOccurrences.Single(a => a.Start.Date == day.AddDays(1));
			second.Selected = true;
			Assert.True(calendar.CurrentCalendar.Delete());

			List<DateTime> days = calendar.AppointmentOccurrences.Select(a => a.Start.Date).ToList();
			Assert.DoesNotContain(day.AddDays(1), days);
			Assert.Contains(day, days);
			Assert.Contains(day.AddDays(2), days);
			// The master itself remains the only appointment, while its 4th and 6th still occur.
			Assert.Same(master, calendar.Appointments.Single());
		}

		[Fact]
		public void DayViewTakesResolutionsFinerThanADay()
		{
			ComboCalendar calendar = dayWith();
			// Quart makes 15-minute cells. One is accepted, while Week is refused with
			// ArgumentUnexpectedValueException.
			calendar.DailyCalendar.HoursResolution = HoursResolutions.Quart;
			Assert.Equal(TimeSpan.FromMinutes(15), calendar.DailyCalendar.CellTimeSpan);
			calendar.DailyCalendar.HoursResolution = HoursResolutions.One;
			Assert.Throws<PrivoTra.Core.ArgumentUnexpectedValueException>(() => calendar.DailyCalendar.HoursResolution = HoursResolutions.Week);
		}

		[Fact]
		public void DayStartingAtSixScrollsIntoTheHoursAfterMidnight()
		{
			ComboCalendar calendar = dayWith();
			calendar.DailyCalendar.HoursResolution = HoursResolutions.Quart;
			// With the day starting at 6:00, 1:00 belongs to the hours after midnight. The check
			// only requires the first hour shown to end up between 0:00 and 1:00.
			calendar.DailyCalendar.FirstHourOfDay = TimeSpan.FromHours(6);
			calendar.DailyCalendar.FirstHour = TimeSpan.FromHours(1);
			Assert.InRange(calendar.DailyCalendar.FirstHour, TimeSpan.Zero, TimeSpan.FromHours(1));
		}

		/// <summary>
		/// Exposes the protected OnKeyDown and OnMouseDown, so a test can send a key or a single
		/// left click at a point.
		/// </summary>
		private class TestScheduler : ResourceScheduler
		{
			public void Key(System.Windows.Forms.Keys key) { OnKeyDown(new System.Windows.Forms.KeyEventArgs(key)); }
			public void Click(Point pt) { OnMouseDown(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, pt.X, pt.Y, 0)); }
		}

		/// <summary>
		/// A scheduler of two fields in hour cells, starting on day.
		/// </summary>
		private static TestScheduler twoFields()
		{
			TestScheduler scheduler = new TestScheduler();
			scheduler.Size = new Size(600, 300);
			scheduler.Resources.Add(new Resource("Field 1"));
			scheduler.Resources.Add(new Resource("Field 2"));
			scheduler.HoursResolution = HoursResolutions.One;
			scheduler.FirstDateTime = day;
			return scheduler;
		}

		[Fact]
		public void SchedulerPutsAnAppointmentInItsResourcesRow()
		{
			ResourceScheduler scheduler = twoFields();
			// The last argument, 1, puts the game from 2:00 to 4:00 on the second resource, Field
			// 2.
			Appointment ap = new Appointment(day.AddHours(2), day.AddHours(4), false, "Game", 1);
			scheduler.Appointments.Add(ap);

			Rectangle rect = scheduler.GetAppointmentRectangle(ap);
			Rectangle row = scheduler.GetResourceRectangle(1);
			Assert.False(rect.IsEmpty);
			// The rectangle's vertical middle must lie in row 1, and a hit at its centre must find
			// the same appointment.
			Assert.InRange(rect.Top + rect.Height / 2, row.Top, row.Bottom);
			Assert.Same(ap, scheduler.HitAppointmentTest(new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2)));
		}

		/// <summary>
		/// Two rows in room for more: PageDown keeps the first row on top, a click in the empty
		/// area below the rows keeps the selected row, and a click on the last row's label selects
		/// it.
		/// </summary>
		[Fact]
		public void SchedulerKeysAndClicksStayOnItsResources()
		{
			TestScheduler scheduler = twoFields();
			Rectangle row = scheduler.GetResourceRectangle(0);

			// Both rows fit, so PageDown leaves row 0 on top and moves the selection to the last
			// row.
			scheduler.Key(System.Windows.Forms.Keys.PageDown);
			Assert.Equal(0, scheduler.FirstResource);
			Assert.Equal(1, scheduler.SelectedResource);

			scheduler.SelectedResource = 0;
			// Three row heights below the first row's bottom is past both rows, in the empty area.
			scheduler.Click(new Point(row.Left + row.Width / 2, row.Bottom + 3 * row.Height));
			Assert.Equal(0, scheduler.SelectedResource);

			// Half the row's left offset falls in the label column, halfway down the second row.
			scheduler.Click(new Point(row.Left / 2, row.Bottom + row.Height / 2));
			Assert.Equal(1, scheduler.SelectedResource);
		}

		[Fact]
		public void FreeDaysAreKnownAtHourResolutionsOnly()
		{
			ResourceScheduler scheduler = new ResourceScheduler();
			scheduler.HoursResolution = HoursResolutions.Twelve;
			// At the Twelve resolution, Saturday the 7th is free and Wednesday day is not. At
			// OneDay, the same Saturday is not reported free.
			Assert.True(new GetDayInfoEventArgs(scheduler, new DateTime(2026, 3, 7)).FreeDay);
			Assert.False(new GetDayInfoEventArgs(scheduler, day).FreeDay);
			scheduler.HoursResolution = HoursResolutions.OneDay;
			Assert.False(new GetDayInfoEventArgs(scheduler, new DateTime(2026, 3, 7)).FreeDay);
		}

		[Fact]
		public void MonthViewPagesByItsVisibleWeeks()
		{
			ComboCalendar calendar = dayWith();
			calendar.CurrentView = CalendarView.Monthly;
			calendar.MonthlyCalendar.VisibleWeeks = 2;
			// Two visible weeks make the vertical scroll bar page by 14 days.
			Assert.Equal(14, calendar.MonthlyCalendar.Controls.OfType<System.Windows.Forms.VScrollBar>().Single().LargeChange);
		}

		[Fact]
		public void PrintPaintsTheViewIntoTheGivenBounds()
		{
			Appointment ap = at(9, 12, "Game");
			ap.BackColor = Color.Red;
			ComboCalendar calendar = dayWith(ap);
			// The red appointment covers 9:00 to 12:00 of the printed day, and the page starts
			// white.
			using (Bitmap page = new Bitmap(400, 600))
			{
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.White);
					calendar.CurrentCalendar.Print(g, new Rectangle(0, 0, 400, 600));
				}
				Assert.False(calendar.CurrentCalendar.IsPrinting);
				bool red = false;
				// Samples every second pixel in each direction and stops at the first exact red,
				// so the test passes once Print has drawn the red BackColor somewhere in the
				// bounds.
				for (int x = 0; x < page.Width && !red; x += 2)
					for (int y = 0; y < page.Height && !red; y += 2)
						red = page.GetPixel(x, y).ToArgb() == Color.Red.ToArgb();
				Assert.True(red);
			}
		}
	}
}

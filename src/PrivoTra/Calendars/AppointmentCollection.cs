/*
 * Holds a calendar's top-level appointments and answers time and selection queries over the
 * appointments that currently exist. Inserting or removing an item attaches or detaches it and
 * then asks the owning RootCalendar, when one is set, to resync. Every search and selection helper
 * walks AllCreated. AllCreated expands each non-parent entry into its live exception appointments
 * and cached occurrences, so an occurrence that has not yet been generated into a pattern's cache
 * is never found or selected.
 */
#region Imported Types

using PrivoTra.Core;
using System;
using System.Collections.Generic;

#endregion

namespace PrivoTra.Calendars
{
	/// <summary>
	/// Contains a collection of <see cref="Appointment"/> objects.
	/// </summary>
	public class AppointmentCollection : ObjectCollection<Appointment>
	{
		#region Members

		/// <summary>
		/// Owning calendar; while it is null, resync does nothing.
		/// </summary>
		internal RootCalendar calendar;

		#region OnInserted

		protected override void OnInserted (int index, Appointment item)
		{
			// The item is attached first, so the resync that follows already runs with it linked
			// to this collection.
			item.attach (this);
			resync ();
		}

		#endregion

		#region OnDeleting

		protected override void OnDeleting (int index, Appointment item)
		{
			// Detach runs while the item is still in the list; the resync waits for OnDeleted,
			// which runs once the item is gone.
			item.detach ();
		}

		#endregion

		#region OnDeleted

		protected override void OnDeleted (Appointment item)
		{
			resync ();
		}

		#endregion

		#region Resync

		internal void resync ()
		{
			if (calendar != null)
				calendar.Resync (true);
		}

		#endregion

		#endregion  // Members

		#region Public Methods

		#region FindFirst

		/// <summary>
		/// Returns first found <see cref="Appointment"/> object containing the specified time pont
		/// in <see cref="Appointment.Start"/> - <see cref="Appointment.End"/> time interval.
		/// </summary>
		public Appointment FindFirst (DateTime dateTime)
		{
			foreach (Appointment ap in AllCreated)
			{
				// The interval is half-open: an appointment from 9:00 to 10:00 matches 9:00 and
				// 9:59 but not 10:00, so back-to-back appointments never both match their shared
				// boundary.
				if (ap.dateStart <= dateTime && dateTime < ap.dateStop)
					return ap;
			}

			// Also the result for an empty collection.
			return null;
		}

		#endregion

		#endregion

		#region Properties

		#region SelectedCount

		/// <summary>
		/// Returns a number of selected <see cref="Appointment"/> objects.
		/// </summary>
		public int SelectedCount
		{
			get
			{
				int cnt = 0;

				foreach (Appointment ap in AllCreated)
				{
					if (ap.Selected)
						cnt++;
				}

				return cnt;
			}
		}

		#endregion

		#region FirstSelected

		/// <summary>
		/// Returns first selected <see cref="Appointment"/> object.
		/// </summary>
		public Appointment FirstSelected
		{
			get
			{
				foreach (Appointment ap in AllCreated)
				{
					if (ap.Selected)
						return ap;
				}

				return null;
			}
		}

		#endregion

		#region LastSelected

		/// <summary>
		/// Returns last selected <see cref="Appointment"/> object.
		/// </summary>
		public Appointment LastSelected
		{
			get
			{
				Appointment ret = null;

				// Scans the whole sequence and keeps the latest hit, so the result is the selected
				// appointment that comes last in AllCreated order.
				foreach (Appointment ap in AllCreated)
				{
					if (ap.Selected)
						ret = ap;
				}

				return ret;
			}
		}

		#endregion

		#endregion  // Properties

		#region Selecting And Unselecting Appointments

		#region SelectAll

		/// <summary>
		/// Makes all <see cref="Appointment"/> objects selected.
		/// </summary>
		public void SelectAll ()
		{
			// Only appointments that AllCreated yields are changed; occurrences not yet in a cache
			// are untouched.
			foreach (Appointment ap in AllCreated)
				ap.Selected = true;
		}

		#endregion

		#region UnselectAll

		/// <summary>
		/// Makes all <see cref="Appointment"/> objects unselected.
		/// </summary>
		public void UnselectAll ()
		{
			foreach (Appointment ap in AllCreated)
				ap.Selected = false;
		}

		#endregion

		#endregion

		#region Iterations

		#region AllCreated

		internal IEnumerable<Appointment> AllCreated
		{
			get
			{
				foreach (Appointment ap in this)
				{
					// A non-recurring entry is yielded as it stands, and has no recurrence to
					// expand.
					if (ap.RecurrenceState == RecurrenceState.NoRecurring)
					{
						yield return ap;
						continue;
					}

					// Any other entry is not yielded itself; its non-deleted exception
					// appointments come first, then its cached occurrences. Checking AreExceptions
					// first keeps the Exceptions getter from creating an empty collection.
					if (ap.Recurrence.AreExceptions)
					{
						foreach (ExceptionOfRecurrence ex in ap.Recurrence.Exceptions)
						{
							if (!ex.Deleted)
								yield return ex.Appointment;
						}
					}

					foreach (Appointment o in ap.Recurrence.occurrencesCache.Values)
						yield return o;
				}
			}
		}

		#endregion

		#region Find

		/// <summary>
		/// Finds all <see cref="Appointment"/> objects containing the specified time pont
		/// in <see cref="Appointment.Start"/> - <see cref="Appointment.End"/> time interval.
		/// </summary>
		public IEnumerable<Appointment> Find (DateTime dateTime)
		{
			foreach (Appointment ap in AllCreated)
			{
				// Uses the same half-open test as FindFirst but yields every match, in AllCreated
				// order.
				if (ap.dateStart <= dateTime && dateTime < ap.dateStop)
					yield return ap;
			}
		}

		#endregion

		#region Selected

		/// <summary>
		/// Finds all selected <see cref="Appointment"/> objects.
		/// </summary>
		public IEnumerable<Appointment> Selected
		{
			get
			{
				foreach (Appointment ap in AllCreated)
				{
					if (ap.Selected)
						yield return ap;
				}
			}
		}

		#endregion

		#endregion
	}
}

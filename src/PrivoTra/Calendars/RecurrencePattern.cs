/*
 * Holds one appointment's repeat rule and turns it into occurrence dates, appointments and time
 * periods. Every property setter validates its value and then calls changing, which asks the
 * master appointment to resync. The designer persists only values that differ from the ones the
 * constructor derives from the master's start. The dates come from the RecurrenceImpl selected by
 * RecurrenceType. generate recomputes the end date and count from those dates. CreateOccurrance
 * builds and caches appointments, and GeneratePeriods yields periods; in both, an exception for a
 * date replaces the generated occurrence.
 */
#region Imported Types

using PrivoTra.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

#endregion

namespace PrivoTra.Calendars
{
	/// <summary>
	/// Describes frequency and periods <see cref="Appointment"/> objects re-occurs in a calendar.
	/// </summary>
	[ComVisible (false)]
	[TypeConverter (typeof (ExpandableObjectConverter))]
	public class RecurrencePattern
	{
		#region Members

		/// <summary>
		/// Owning appointment; CopyTo skips it, so a copied pattern keeps its own owner.
		/// </summary>
		private readonly Appointment master;

		/// <summary>
		/// Supplies the date sequence for the current RecurrenceType and is replaced whenever that
		/// type changes.
		/// </summary>
		private RecurrenceImpl impl = RecurrenceImpl.Get (RecurrenceType.Daily);
		private DaysOfWeek daysOfWeekMask = DaysOfWeek.AllDays;

		/// <summary>
		/// The constructor defaults these to the master's start day and month; the ShouldSerialize
		/// methods compare against those values.
		/// </summary>
		private int dayOfMonth;
		private int monthOfYear;

		private NthOfMonth nthOfMonth;

		private RecurrenceRange range;
		private int interval = 1;

		/// <summary>
		/// generate also writes this field and patternEndDate directly, bypassing their setters, so
		/// no resync fires.
		/// </summary>
		private int occurrences = 1;
		private DateTime patternEndDate;

		private DateTime patternStartDate;

		/// <summary>
		/// Created on first use of Exceptions; AreExceptions reads the field directly, so checking
		/// it never allocates the collection.
		/// </summary>
		internal ExceptionOfRecurrenceCollection exceptions;
		/// <summary>
		/// Occurrence appointments keyed by generated date; PatternStartTime is added to the key to
		/// get each occurrence's start.
		/// </summary>
		internal readonly Dictionary<DateTime, Appointment> occurrencesCache = new Dictionary<DateTime, Appointment> ();
		private TimeSpan patternStartTime;
		private TimeSpan patternEndTime;
		/// <summary>
		/// True only after generate(true) finishes; it stays false while generate runs.
		/// </summary>
		private bool regenerate;

		#endregion  // Members

		#region .Ctor

		internal RecurrencePattern (Appointment master)
		{
			this.master = master;

			// Every default is read from master.Start, so master must be non-null here.
			patternStartDate = master.Start.Date;
			patternStartTime = master.Start.TimeOfDay;
			patternEndTime = defaultEndTime;

			dayOfMonth = master.Start.Day;
			monthOfYear = master.Start.Month;
		}

		#endregion

		#region Properties

		#region DefaultEndTime

		private TimeSpan defaultEndTime
		{
			get
			{
				// Without a master, the end defaults to one full day after midnight.
				if (Master == null)
					return TimeSpan.FromDays (1);

				// The end is an offset from the start day: the end time of day plus the whole
				// calendar days between the start and stop dates. For example, 22:00 Monday to
				// 01:00 Tuesday gives 1 day + 1:00 = 25:00, so Duration is 3:00.
				double days = (Master.dateStop.Date - Master.dateStart.Date).TotalDays;
				return Master.End.TimeOfDay + TimeSpan.FromDays (days);
			}
		}

		#endregion

		#region Master

		/// <summary>
		/// The parent <see cref="Appointment"/> object, is owner of this recurrence.
		/// </summary>
		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public Appointment Master
		{
			get { return master; }
		}

		#endregion

		#region RecurrenceType

		[DefaultValue (RecurrenceType.Daily)]
		[Description ("Determines how subsequent occurences of an appointment are generated.")]
		public RecurrenceType RecurrenceType
		{
			get { return impl.Type; }
			set
			{
				impl = RecurrenceImpl.Get (value);

				// The mask is reset only while the master belongs to a collection. Weekly resets
				// it to the weekday of PatternStartDate alone, so a Wednesday start gives a
				// Wednesday-only mask. Other types keep the current mask.
				if (Master != null && Master.coll != null)
				{
					switch (value)
					{
						case RecurrenceType.Daily:
							DaysOfWeekMask = DaysOfWeek.AllDays;
							break;
						case RecurrenceType.Weekly:
							DaysOfWeekMask = PatternStartDate.DayOfWeek.ToDaysOfWeek ();
							break;
					}
				}

				// Each mask assignment above has already requested a resync; this call covers the
				// type change itself.
				changing ();
			}
		}

		#endregion

		#region DayOfMonth

		[Description ("Sets a day of a month an occurence is to be generated.")]
		public int DayOfMonth
		{
			get { return dayOfMonth; }
			set
			{
				// Only the 1-31 range is checked, not whether a given month has that day.
				if (1 > value || value > 31)
					throw new ArgumentUnexpectedValueException ("value");

				dayOfMonth = value;
				changing ();
			}
		}

		/// <summary>
		/// The WinForms designer calls ShouldSerializeX to decide whether to persist X. A value
		/// equal to the master-derived default is skipped, and without a master the value is always
		/// written.
		/// </summary>
		public bool ShouldSerializeDayOfMonth ()
		{
			if (Master != null)
				return (DayOfMonth != Master.Start.Day);

			return true;
		}

		#endregion

		#region MonthOfYear

		[Description ("Sets a number of a month in a year an occurence is to be generated.")]
		public int MonthOfYear
		{
			get { return monthOfYear; }
			set
			{
				if (1 > value || value > 12)
					throw new ArgumentUnexpectedValueException ("value");

				monthOfYear = value;
				changing ();
			}
		}

		public bool ShouldSerializeMonthOfYear ()
		{
			if (Master != null)
				return (MonthOfYear != Master.Start.Month);

			return true;
		}

		#endregion

		#region NthOfMonth

		[DefaultValue (NthOfMonth.NthDay)]
		[Description ("Determines a way monthly and yearly recurrency works.")]
		public NthOfMonth NthOfMonth
		{
			get { return nthOfMonth; }
			set
			{
				nthOfMonth = value;

				// The value is recomputed only while Regenerate is on. LastNthDay stores the
				// number of days from the start date to the first of the next month, so a start on
				// 28 January gives 1 February minus 28 January = 4.
				if (Regenerate)
				{
					switch (NthOfMonth)
					{
						case NthOfMonth.NthDay:
							DayOfMonth = PatternStartDate.Day;
							break;
						case NthOfMonth.LastNthDay:
							var dt = new DateTime (PatternStartDate.Year, PatternStartDate.Month, 1).AddMonths (1);
							DayOfMonth = (int) (dt - PatternStartDate).TotalDays;
							break;
					}
				}

				changing ();
			}
		}

		#endregion

		#region DaysOfWeek

		[Description ("Sets days of week an appointment occurs.")]
		public DaysOfWeek DaysOfWeekMask
		{
			get { return daysOfWeekMask; }
			set
			{
				// An empty mask is rejected, so a value set here always has at least one weekday.
				if (value == 0)
					throw new ArgumentUnexpectedValueException ("value");

				daysOfWeekMask = value;
				changing ();
			}
		}

		public bool ShouldSerializeDaysOfWeekMask ()
		{
			// The defaults match the resets in the RecurrenceType setter: all days for Daily and
			// the start date's weekday for Weekly. Other types never persist the mask.
			switch (RecurrenceType)
			{
				case RecurrenceType.Daily:
					return DaysOfWeekMask != DaysOfWeek.AllDays;
				case RecurrenceType.Weekly:
					return DaysOfWeekMask != PatternStartDate.DayOfWeek.ToDaysOfWeek ();
				default:
					return false;
			}
		}

		#endregion

		#region Interval

		[Description ("An appointment will occur every Nth period (N is a value of this property).")]
		[DefaultValue (1)]
		public int Interval
		{
			get { return interval; }
			set
			{
				if (value <= 0)
					throw new ArgumentUnexpectedValueException ("value");

				interval = value;
				changing ();
			}
		}

		#endregion

		#region Range

		[Description ("Sets a way to limit a number of occurences of appointments.")]
		[DefaultValue (RecurrenceRange.None)]
		public RecurrenceRange Range
		{
			get { return range; }
			set
			{
				range = value;
				changing ();
			}
		}

		#endregion

		#region Occurrences

		[Description ("Sets a number of appointment object occurences.")]
		public int Occurrences
		{
			get { return occurrences; }
			set
			{
				if (value <= 0)
					throw new ArgumentUnexpectedValueException ("value");

				occurrences = value;
				changing ();
			}
		}

		public bool ShouldSerializeOccurrences ()
		{
			// The count and the end date are persisted only when a range limit is in effect.
			return (Range != RecurrenceRange.None);
		}

		#endregion

		#region PatternEndDate

		[Description ("Sets a date appointment objects will be generated to.")]
		public DateTime PatternEndDate
		{
			get { return patternEndDate; }
			set
			{
				patternEndDate = value;
				changing ();
			}
		}

		public bool ShouldSerializePatternEndDate ()
		{
			return (Range != RecurrenceRange.None);
		}

		#endregion

		#region PatternStartDate

		[Description ("Sets a date generating appointments starts at.")]
		public DateTime PatternStartDate
		{
			get { return patternStartDate; }
			set
			{
				patternStartDate = value;
				changing ();
			}
		}

		public bool ShouldSerializePatternStartDate ()
		{
			if (Master != null)
				return PatternStartDate != Master.Start.Date;

			return true;
		}

		#endregion

		#region AreExceptions

		/// <summary>
		/// Determines whether a recurrency contains exception appointments.
		/// </summary>
		[Browsable (false)]
		public bool AreExceptions
		{
			get { return exceptions != null && exceptions.Count > 0; }
		}

		#endregion

		#region Exceptions

		/// <summary>
		/// Contains collection of exception appointments, modified occurrences of the recurrency 
		/// generated by this object.
		/// </summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		[Description ("A collection containing all exceptional appointments in a calendar.")]
		public ExceptionOfRecurrenceCollection Exceptions
		{
			get
			{
				if (exceptions == null)
					exceptions = new ExceptionOfRecurrenceCollection (this);

				return exceptions;
			}
		}

		#endregion

		#region PatternStartTime

		[Description ("Determines an hour appointments start.")]
		public TimeSpan PatternStartTime
		{
			get { return patternStartTime; }
			set
			{
				// The start time must lie in [0, 24h). The end time has no such bound, so it can
				// run past midnight, as defaultEndTime produces.
				if (value >= TimeSpan.FromDays (1) || value < TimeSpan.Zero)
					throw new ArgumentUnexpectedValueException ("value");

				patternStartTime = value;
				changing ();
			}
		}

		public bool ShouldSerializePatternStartTime ()
		{
			if (Master != null)
				return PatternStartTime != Master.Start.TimeOfDay;

			return true;
		}

		#endregion

		#region PatternEndTime

		[Description ("Determines an hour appointments end.")]
		public TimeSpan PatternEndTime
		{
			get { return patternEndTime; }
			set
			{
				patternEndTime = value;
				changing ();
			}
		}

		public bool ShouldSerializePatternEndTime ()
		{
			return PatternEndTime != defaultEndTime;
		}

		#endregion

		#region Duration

		/// <summary>
		/// Duration of a single appointment.
		/// </summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Description ("Determines duration of an appointment object occurences.")]
		public TimeSpan Duration
		{
			// Duration is not stored. Setting it moves only PatternEndTime, so a 9:00 start with
			// 1:30 gives a 10:30 end.
			get { return PatternEndTime - PatternStartTime; }
			set { PatternEndTime = PatternStartTime + value; }
		}

		#endregion

		#region Regenerate

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Description ("This property denotes automatic generation of appointment occurences " +
			"after periods and parameters are changed.")]
		public bool Regenerate
		{
			get { return regenerate; }
			set
			{
				// Turning the flag on runs generate, which sets the flag in its finally block.
				// Turning it off only clears the flag and leaves the computed end date and count
				// unchanged.
				if (value)
					generate (true);
				else
					regenerate = false;
			}
		}

		#endregion

		#endregion

		#region Public Methods

		#region CreateException

		/// <summary>
		/// Create new exception occurrence.
		/// </summary>
		/// <param name="originalDate">Original date of the occurrence.</param>
		/// <returns>New exception object.</returns>
		public ExceptionOfRecurrence CreateException (DateTime originalDate)
		{
			// The original date must have no time of day, because the pattern's start and end
			// times are added to it.
			if (originalDate.TimeOfDay != TimeSpan.Zero)
				throw new ArgumentUnexpectedValueException ("originalDate");

			var ap = Master.Clone ();
			ap.Start = originalDate + PatternStartTime;
			ap.End = originalDate + PatternEndTime;

			var dt = originalDate + PatternEndTime;
			// The end falls on the original date plus PatternEndTime, or one day earlier for
			// all-day appointments.
			if (ap.AllDayEvent)
				dt = dt.AddDays (-1);
			ap.End = dt;
			// The clone is linked to this pattern as an Exception and is not put into
			// occurrencesCache.
			ap.init (this, RecurrenceState.Exception);

			return new ExceptionOfRecurrence (originalDate, ap);
		}

		#endregion

		#region ClearOccurrencesCache

		internal void clearOccurrencesCache ()
		{
			// Clearing the cache would lose selection, so the selected dates and their earliest
			// and latest keys are recorded first.
			var sel = new SetOf<DateTime> ();
			var start = DateTime.MaxValue;
			var end = DateTime.MinValue;

			foreach (KeyValuePair<DateTime, Appointment> pair in occurrencesCache)
			{
				if (pair.Value.Selected)
				{
					sel.Add (pair.Key);
					if (start > pair.Key)
						start = pair.Key;
					if (end < pair.Key)
						end = pair.Key;
				}
			}

			occurrencesCache.Clear ();

			if (sel.Count > 0)
			{
				// Dates are regenerated only across the span of the selected ones, and only the
				// selected dates are recreated and reselected. If nothing was selected, the cache
				// is simply left empty. A date whose exception is deleted has no appointment left
				// to select.
				foreach (DateTime dt in impl.Generator (start, end, true, this))
				{
					if (sel.Contains (dt))
					{
						Appointment ap = CreateOccurrance (dt);
						if (ap != null)
							ap.Selected = true;
					}
				}
			}
		}

		#endregion

		#region CreateOccurrance

		internal Appointment CreateOccurrance (DateTime date)
		{
			// An exception for the date is returned instead of a generated occurrence and is never
			// cached here.
			if (AreExceptions)
			{
				ExceptionOfRecurrence ex = Exceptions.GetValue (date, false);
				if (ex != null)
					return ex.Appointment;
			}

			Appointment ap;
			if (!occurrencesCache.TryGetValue (date, out ap))
			{
				ap = Master.Clone ();
				// For example, date 10 March with start 9:00 and end 10:30 gives Duration 1:30, so
				// the occurrence runs 9:00-10:30. An all-day appointment ends one day earlier than
				// that sum.
				ap.Start = date + PatternStartTime;

				DateTime endDate = ap.Start + Duration;
				if (ap.AllDayEvent)
					endDate = endDate.AddDays (-1);

				ap.End = endDate;

				ap.init (this, RecurrenceState.Occurrence);
				// Caching makes later calls and AllCreated return this same instance, which keeps
				// its selection state.
				occurrencesCache[date] = ap;
			}

			return ap;
		}

		#endregion

		#region CopyTo

		/// <summary>
		/// Copies appointment recurrence to specified destination.
		/// </summary>
		/// <param name="rp">Destination.</param>
		public virtual void CopyTo (RecurrencePattern rp)
		{
			if (rp == null)
				throw new ArgumentNullException ("rp");

			// Copies every instance field declared in RecurrencePattern, private ones included, so
			// newly added fields are copied automatically; fields declared in derived classes are
			// not copied.
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (FieldInfo fi in typeof (RecurrencePattern).GetFields (flags))
			{
				// The owner, exceptions and cache are left alone, so the destination keeps its
				// own.
				if (fi.Name != "master" && fi.Name != "exceptions" && fi.Name != "occurrencesCache")
					fi.SetValue (rp, fi.GetValue (this));
			}

			// The field writes bypass the setters, so one resync is requested on the destination
			// afterwards.
			rp.changing ();
		}

		#endregion

		#endregion  // Public Methods

		#region Internal/Custom

		#region changing

		internal void changing ()
		{
			// Every setter passes through here; without a master, a change is only stored.
			if (Master != null)
				Master.Resync (true);
		}

		#endregion

		#region generate()

		internal void generate (bool value)
		{
			try
			{
				regenerate = false;

				// The walk stops at PatternEndDate only for a ToDate range; otherwise it is
				// unbounded.
				var end = (Range == RecurrenceRange.ToDate && PatternEndDate != DateTime.MaxValue) ?
					PatternEndDate : DateTime.MaxValue;

				// i caps how many dates are taken: Occurrences for a count range, 9999 for a date
				// range, and 1 otherwise. An unlimited pattern therefore records only its first
				// date and does not loop forever.
				int i = 1;
				if (Range == RecurrenceRange.NumberOfOccurrences)
					i = Occurrences;
				else if (end != DateTime.MaxValue)
					i = 9999;

				// For a count range with Occurrences 3, the loop stops after the third date and
				// leaves occurrences at 3 and patternEndDate on that date. If no date is produced,
				// the results stay DateTime.MinValue and 0.
				patternEndDate = DateTime.MinValue;
				occurrences = 0;

				foreach (DateTime dt in impl.Generator (PatternStartDate, end, false, this))
				{
					occurrences++;
					patternEndDate = dt;

					if (--i <= 0)
						break;
				}
			}
			finally
			{
				// Runs even if the generator throws, so the flag always ends at the requested
				// value.
				regenerate = value;
			}
		}

		#endregion

		#region GenerateOccurrences

		internal void GenerateOccurrences (DateTime start, DateTime end, List<Appointment> list)
		{
			// Appends to the caller's list without clearing it. An exception appointment takes the
			// place of its date, and every new occurrence is cached.
			foreach (DateTime date in impl.Generator (start, end, true, this))
			{
				Appointment ap = CreateOccurrance (date);
				if (ap != null)
					list.Add (ap);
			}
		}

		#endregion

		#region GeneratePeriods

		/// <summary>
		/// Yields one Period per generated date and leaves out the period of excludedAp.
		/// </summary>
		internal IEnumerable<Period> GeneratePeriods (Appointment excludedAp, DateTime start, DateTime end)
		{
			foreach (DateTime date in impl.Generator (start, end, true, this))
			{
				// if there are exception, retrieve it instead of occurrence
				if (AreExceptions)
				{
					ExceptionOfRecurrence eor = Exceptions.GetValue (date, false);
					if (eor != null)
					{
						// A deleted exception drops its date entirely.
						if (!eor.Deleted && eor.Appointment != excludedAp)
							yield return eor.Appointment.period;

						continue;
					}
				}

				// check cache
				Appointment occur;
				if (occurrencesCache.TryGetValue (date, out occur))
				{
					// A cached occurrence is used as it stands, so its own period is returned
					// rather than one computed from the pattern.
					if (occur != excludedAp)
						yield return occur.period;

					continue;
				}

				// use temporary object that is not in the cache
				yield return new Period (date +
						PatternStartTime,
						date + PatternEndTime,
						Master == null ? 0 : Master.ResourceIndex);
			}
		}

		#endregion

		#endregion  // Internal/Custom
	}
}

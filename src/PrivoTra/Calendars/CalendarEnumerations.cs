/*
 * Declares the value sets the calendar views use for painting, layout, behaviour and change
 * reporting. Enums whose fields are left uninitialised and carry a [DefaultValue] name their
 * default first, so it is number 0. The [Flags] enums are combined with bitwise OR: CalendarView
 * gives each view its own bit, DaysOfWeek uses 1 << (int)DayOfWeek as CalendarTools.ToDaysOfWeek
 * does, and HoursResolutions runs from the coarsest step (TwoWeeks, 0x1) to the finest (Second,
 * 0x20000), so a lower value always means a longer cell.
 */
using System;

namespace PrivoTra.Calendars
{
	/// <summary>
	/// Shape of the beginning or the end of an appointment rectangle.
	/// </summary>
	public enum AppTerminator
	{
		Standard = 0,
		Arrow,
		TopArrow,
		BottomArrow,
		Round,
		PinUp,
		PinDown,
		PinUpDown,
		Up,
		Down,
		UpDown,
		TriangleUp,
		TriangleDown,
		TriangleUpDown
	}

	/// <summary>
	/// Importance of an appointment; Low and High get their own icons.
	/// </summary>
	public enum AppointmentImportance
	{
		Low,
		Normal,
		High
	}

	/// <summary>
	/// Why an AppointmentChanged or SelectionChanged event was raised.
	/// </summary>
	public enum AppointmentChangeReason
	{
		ClassRegards,
		SelectionCalendarChange,
		SelectionChanged,
		Added,
		UndoAdding,
		Deleted,
		DragDrop,
		Grow,
		EditEnd,
		Split,
		NewSplit,
		Merge,
		RemoveMerge,
		CreateException,
		RecurringChanged,
		BusyChanged,
		CategoryChanged,
		ImportanceChanged
	}

	/// <summary>
	/// Which part of an appointment DrawAppointment paints.
	/// </summary>
	public enum DrawAppointmentPart
	{
		All,
		Frames,
		Text
	}

	/// <summary>
	/// Side of a text rectangle that images are placed on, in a single row.
	/// </summary>
	public enum ImageHAlign
	{
		Left = 0,
		Right
	}

	/// <summary>
	/// Side of an appointment rectangle that images are placed on.
	/// </summary>
	public enum ImageTextAlign
	{
		Left,
		Right,
		Top,
		Bottom
	}

	/// <summary>
	/// Whether week numbers are shown and which day a week starts on.
	/// </summary>
	public enum FirstDayOfWeek
	{
		Hidden = 0,
		Default,
		FirstSunday,
		FirstMonday
	}

	/// <summary>
	/// Layout of a monthly calendar's week rows.
	/// </summary>
	public enum MonthlyViewModes
	{
		FirstMonday,
		FirstSunday,
		SaturdayWithSunday
	}

	/// <summary>
	/// Days that hold no work hours.
	/// </summary>
	public enum FreeDays
	{
		Sunday,
		Weekend
	}

	/// <summary>
	/// Line connecting two linked appointments in a resource scheduler.
	/// </summary>
	public enum ConnectorStyle
	{
		DashLine = 0,
		Arrow
	}

	/// <summary>
	/// How a resource scheduler paints an appointment.
	/// </summary>
	public enum AppointmentBoxStyle
	{
		BoxWithText = 0,
		SmallBoxWithText
	}

	/// <summary>
	/// Time format: the culture's own, 12-hour or 24-hour.
	/// </summary>
	public enum AmPmMode
	{
		System = 0,
		AmPm,
		Hours24
	}

	/// <summary>
	/// How the neighbours in a linked chain follow when one appointment is resized.
	/// </summary>
	public enum GrowMode
	{
		ChangeLinkTime = 0,
		Standard,
		MoveLater,
		ProjectWithSpace,
		ProjectWithSpaceIncreasable
	}

	/// <summary>
	/// The views of a ComboCalendar, one bit each.
	/// </summary>
	[Flags]
	public enum CalendarView
	{
		Daily = 0x01,
		WorkWeek = 0x02,
		Weekly = 0x04,
		Monthly = 0x08,
		Scheduler = 0x10
	}

	/// <summary>
	/// Days of the week as bits, 1 &lt;&lt; (int)DayOfWeek.
	/// </summary>
	[Flags]
	public enum DaysOfWeek
	{
		None = 0,
		Sunday = 0x01,
		Monday = 0x02,
		Tuesday = 0x04,
		Wednesday = 0x08,
		Thursday = 0x10,
		Friday = 0x20,
		Saturday = 0x40,
		WorkWeek = Monday | Tuesday | Wednesday | Thursday | Friday,
		Weekend = Saturday | Sunday,
		AllDays = WorkWeek | Weekend
	}

	/// <summary>
	/// What a user may do with the appointments of a calendar.
	/// </summary>
	[Flags]
	public enum BehaviorOptions
	{
		AllowAddNew = 0x01,
		AllowDelete = 0x02,
		AllowTextEdit = 0x04,
		AllowAppointmentDrag = 0x08,
		AllowStartChange = 0x10,
		AllowEndChange = 0x20,
		AllowOverlaps = 0x40,
		DenyResourceChange = 0x80,
		/// <summary>Everything is allowed, and resources may change.</summary>
		Default = AllowAddNew | AllowDelete | AllowTextEdit | AllowAppointmentDrag | AllowStartChange | AllowEndChange | AllowOverlaps
	}

	/// <summary>
	/// Standard icons painted on appointments.
	/// </summary>
	[Flags]
	public enum DefaultAppointmentIcons
	{
		Occurrence = 0x01,
		Exception = 0x02,
		HighImportant = 0x04,
		LowImportant = 0x08,
		Private = 0x10,
		All = Occurrence | Exception | HighImportant | LowImportant | Private
	}

	/// <summary>
	/// Length of one calendar cell, coarsest first; CalendarTools.CalcMinsResolution gives each
	/// span, and line i of the StrHoursResolutions resource captions bit 1 &lt;&lt; i.
	/// </summary>
	[Flags]
	public enum HoursResolutions
	{
		None = 0,
		TwoWeeks = 0x00001,
		Week = 0x00002,
		OneDay = 0x00004,
		Twelve = 0x00008,
		Six = 0x00010,
		Four = 0x00020,
		Three = 0x00040,
		Two = 0x00080,
		One = 0x00100,
		Half = 0x00200,
		TwentyMinutes = 0x00400,
		Quart = 0x00800,
		TenMinutes = 0x01000,
		SixMinutes = 0x02000,
		FiveMinutes = 0x04000,
		Minute = 0x08000,
		QuarterMinute = 0x10000,
		Second = 0x20000
	}
}

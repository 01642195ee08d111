/*
 * Declares the value sets the calendar components use for recurring appointments, tooltips,
 * printing, database proposals and toolbar buttons. Most of these enums are numbered implicitly by
 * declaration order from zero. That means the first member is what an unset field holds, and
 * inserting a member in the middle renumbers every member after it. RecurrenceState instead pins
 * each number explicitly. VisibleButtons is a Flags enum whose members are single bits, meant to
 * be combined with bitwise OR. Its All value is 0x3FFF, which sets every bit from Today (0x01)
 * through LowImportance (0x2000); for example, Today | Delete | AddNew gives 0x01 + 0x04 + 0x08 = 0x0D.
 */
using System;

namespace PrivoTra.Calendars
{
	#region Enumerations
	/// <summary>
	/// Information about a type of repetition.
	/// </summary>
	public enum RecurrenceType
	{
		/// <summary>Periodic repeating events every specific interval.</summary>
		Daily,

		/// <summary>Repeating events every specific (several) days of week.</summary>
		Weekly,

		/// <summary>Repeating events every specific (several) days of month.</summary>
		Monthly,

		/// <summary>Repeating events every specific (several) days of year.</summary>
		Yearly,

		/// <summary>All repetitions are described in one text which is assigned to an object.</summary>
		UserDefined
	}

	/// <summary>
	/// Determines confirmation of deleting or opening an object with Recurrence settings.
	/// </summary>
	public enum RecurrenceQuery
	{ 

		/// <summary>
		/// Numbered 0, so an unset RecurrenceQuery field reads as the deleting case.
		/// </summary>
		Deleting,

		/// <summary>
		/// Numbered 1; because the enum has only two members, any other value can only come from an
		/// explicit integer cast.
		/// </summary>
		Opening
	}

	/// <summary>
	/// Each member of this enum is given an explicit number, so values stored or cast as integers
	/// keep their meaning even if the members are reordered; for example, a stored 3 always reads
	/// back as Occurrence. The range 0 to 3 covers every named state, and any other integer cast to
	/// this type matches no member.
	/// </summary>
	public enum RecurrenceState
	{
		/// <summary>
		/// Zero, so default(RecurrenceState) and any field that was never set read as NoRecurring.
		/// </summary>
		NoRecurring = 0,

		Master = 1,

		Exception = 2,

		/// <summary>
		/// Highest defined value; a new state appended after it can take 4 without changing any
		/// existing number.
		/// </summary>
		Occurrence = 3

	}

	/// <summary>
	/// Possible date ranges of a repetition.
	/// </summary>
	public enum RecurrenceRange
	{
		/// <summary>No end date.</summary>
		None,

		/// <summary>Ends after a specific number of repeats.</summary>
		NumberOfOccurrences,

		/// <summary>Ends at a concrete date.</summary>
		ToDate,

	}
	
	/// <summary>
	/// Indicates what will be modified by an user in recurring events:
	/// series or occurrences.
	/// </summary>
	public enum RecurrenceActionFor
	{
		/// <summary>Impossible value.</summary>
		Undefined,
		/// <summary>The whole series will be modified.</summary>
		Series,
		/// <summary>The selected occurrence of a series will be modified.</summary>
		Occurrence
	}

	/// <summary>
	/// Values representing meaningful indexes.
	/// </summary>
	public enum NthOfMonth
	{
		/// <summary>A designated day of a month.</summary>
		NthDay,
		/// <summary>A designated day of a last month.</summary>
		LastNthDay,
		/// <summary>The first week of a month, from Monday to Sunday.</summary>
		FirstWeek,
		/// <summary>The second week of a month, from Monday to Sunday.</summary>
		SecondWeek,
		/// <summary>The third week of a month, from Monday to Sunday.</summary>
		ThirdWeek,
		/// <summary>The fourth week of a month, from Monday to Sunday.</summary>
		FourthWeek,
		/// <summary>The last week of a month, from Monday to Sunday.</summary>
		LastWeek
	}

	/// <summary>
	/// Indicates whether any information should be showed in a small bubble ("tooltip") associated with an appointment.
	/// </summary>
	public enum ToolTipMode
	{
		/// <summary>Tooltips are hidden.</summary>
		Hidden,

		/// <summary>Tooltips might be displayed.</summary>
		Text,

		/// <summary>Tooltips will display starting and ending dates and a subject of an appointment.</summary>
		FromToText
	}

	/// <summary>
	/// Preset mode for printing options (includes printer settings).
	/// </summary>
	public enum PrintingMode
	{
		/// <summary>Printing mode with preserving background colors of appointment borders and labels.</summary>
		Standard,

		/// <summary>Printing mode only with preserving foreground colors of appointment labels (bakground color is "White" for all objects).</summary>
		NoBackgrounds
	}

	/// <summary>
	/// Members take the implicit numbers 0 to 3 in declaration order, so None is the default.
	/// Moving a member, or inserting one, changes the number of every member after it, which
	/// matters wherever these values are kept as integers.
	/// </summary>
	public enum ProposalDbAction
	{
		/// <summary>
		/// Number 0, the value an unset ProposalDbAction field holds.
		/// </summary>
		None,

		AddNew,

		Update,

		/// <summary>
		/// Last member, number 3; appending new members after it leaves the existing numbers
		/// unchanged.
		/// </summary>
		Delete
	}

	/// <summary>
	/// Semantic of buttons on a ComboCalendar component toolbar.
	/// </summary>
	[Flags]
	public enum VisibleButtons
	{
		/// <summary>No button.</summary>
		[System.ComponentModel.Description("No button.")]
		None             = 0x00,
		/// <summary>Go to This Day</summary>
		[System.ComponentModel.Description("Go to This Day")]
		Today            = 0x01,
		/// <summary>Calendar type (daily, workweek, weekly, monthly) selection buttons.</summary>
		[System.ComponentModel.Description("Calendar type (daily, workweek, weekly, monthly) selection buttons.")]
		ChooseView       = 0x02,
		/// <summary>Deleting selected appointments.</summary>
		[System.ComponentModel.Description("Deleting selected appointments.")]
		Delete           = 0x04,
		/// <summary>Adding a new appointment to a new calendar.</summary>
		[System.ComponentModel.Description("Adding a new appointment to a new calendar.")]
		AddNew           = 0x08,
		/// <summary>A possibility to break an appointment into two parts located in different resources.</summary>
		[System.ComponentModel.Description("A possibility to break an appointment into two parts located in different resources.")]
		Split            = 0x10,
		/// <summary>Saving selected appointments to a standard organizer program (assigned to ICS extension).</summary>
		[System.ComponentModel.Description("Saving selected appointments to a standard organizer program (assigned to ICS extension).")]
		Organizer        = 0x20,
		/// <summary>Allows to change a recurrence pattern assigned to an object.
		/// If they are not CustomRecurrences, only a button allowing to open a RecurrenceForm is available.</summary>
		[System.ComponentModel.Description("Allows to change a recurrence pattern assigned to an object. If they are not CustomRecurrences, only a button allowing to open a RecurrenceForm is available.")]
		Recurrence       = 0x40,
		/// <summary>Allows to change a recurrence pattern assigned to an object.
		/// Displayed values and handling an appropriate button on a toolbar is done using a ComboCalendar.CustomRecurrence event and
		/// allows to define a list of standard settings.
		/// It is required to simultaneously set Recurrence.</summary>
		[System.ComponentModel.Description("Allows to change a recurrence pattern assigned to an object. Displayed values and handling an appropriate button on a toolbar is done using a ComboCalendar.CustomRecurrence event and allows to define a list of standard settings. It is required to simultaneously set Recurrence.")]
		CustomRecurrences = 0x80,
		/// <summary>When a ChooseView setting is enabled, it allows to choose a type of a calendar from a menu displayed after pressing a button on a toolbar.</summary>
		[System.ComponentModel.Description("When a ChooseView setting is enabled, it allows to choose a type of a calendar from a menu displayed after pressing a button on a toolbar.")]
		DropDownView = 0x100,
		/// <summary>	Allows for turning on and off a private state by changing a Appointment.Private property.</summary>
		[System.ComponentModel.Description("Allows for turning on and off a private state by changing a Appointment.Private property.")]
		Private          = 0x200,
		/// <summary>	Allows for turning on and off a high importance state by changing a Appointment.Importance property.</summary>
		[System.ComponentModel.Description("Allows for turning on and off a high importance state by changing a Appointment.Importance property.")]
		HighImportance   = 0x400,
		/// <summary>	Allows for turning on and off a low importance state by changing a Appointment.Importance property.</summary>
		[System.ComponentModel.Description("Allows for turning on and off a low importance state by changing a Appointment.Importance property.")]
		LowImportance    = 0x2000,
		/// <summary>	Allows to change a value of an appointment object by changing a Appointment.BusyColor property.
		/// Available colors and their names available after pressing an appropriate button can be set using a ComboCalendar.BusyStates collection.</summary>
		[System.ComponentModel.Description("Allows to change a value of an appointment object by changing a Appointment.BusyColor property. Available colors and their names available after pressing an appropriate button can be set using a ComboCalendar.BusyStates collection.")]
		Busy             = 0x800,
		/// <summary>	Allows to change a category of an appointment object by changing a Appointment.BackColor property.
		/// Available colors and their names available after pressing an appropriate button can be set using a ComboCalendar.Categories collection.</summary>
		[System.ComponentModel.Description("Allows to change a category of an appointment object by changing a Appointment.BackColor property. Available colors and their names available after pressing an appropriate button can be set using a ComboCalendar.Categories collection.")]
		Category         = 0x1000,
		/// <summary>	All buttons.</summary>
		[System.ComponentModel.Description("All buttons.")]
		All              = 0x3FFF

	} // VisibleButtons

	#endregion

} // PrivoTra.Calendars

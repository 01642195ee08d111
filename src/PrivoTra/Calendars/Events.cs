using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace PrivoTra.Calendars
{
	#region Delegate Members

	/// <summary>
	/// Represents the method that will handle a RquestAppointments event for ComboCalendar.
	/// </summary> 
	[ComVisible( true )]
	public delegate void RequestAppointmentsEventHandler(object sender, RequestAppointmentsEventArgs e);

	/// <summary>
	/// Represents the method that will handle a PaintLabel event for ComboCalendar.
	/// </summary> 
	[ComVisible( true )]
	public delegate void PaintLabelEventHandler(object sender, PaintLabelEventArgs e);

	/// <summary>
	/// Represents the method that will handle a PaintAppointment event for ComboCalendar.
	/// </summary> 
	[ComVisible( true )]
	public delegate void PaintAppointmentEventHandler(object sender, PaintAppointmentEventArgs e);

	/// <summary>
	/// Represents the method that will handle a QueryAppointmentDrag event for ComboCalendar.
	/// </summary> 
	[ComVisible( true )]
	public delegate void QueryAppointmentDragEventHandler(object sender, QueryAppointmentDragEventArgs e);

	/// <summary>
	/// Represents the method that will handle a SplitAppointment event for ComboCalendar.
	/// </summary> 
	[ComVisible( true )]
	public delegate void SplitAppointmentEventHandler(object sender, SplitAppointmentEventArgs e);

	/// <summary>
	/// Represents the method that will handle an appointment change or selection event.
	/// </summary> 
	[ComVisible( true )]
	public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);

	/// <summary>
	/// Represents the method that will handle an Editing or Edited event.
	/// </summary> 
	[ComVisible( true )]
	public delegate void EditAppointmentEventHandler(object sender, EditAppointmentEventArgs e);

	/// <summary>
	/// Represents the method that will handle a MergeAppointments event.
	/// </summary> 
	[ComVisible( true )]
	public delegate void MergeAppointmentsEventHandler(object sender, MergeAppointmentsEventArgs e);

	/// <summary>
	/// Represents the method that will handle a GetDayInfo event.
	/// </summary> 
	[ComVisible( true )]
	public delegate void GetDayInfoEventHandler(object sender, GetDayInfoEventArgs e);

	/// <summary>
	/// Represents the method that will handle a CalendarCreated event for ComboCalendar.
	/// </summary> 
	[ComVisible( true )]
	public delegate void CalendarCreatedEventHandler(object sender, CalendarCreatedEventArgs e);
	#endregion

} // PrivoTra.Calendars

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
	#endregion

} // PrivoTra.Calendars

/*
 * Event data that carries a newly created calendar control together with its view; both values are
 * fixed in the constructor and only read afterwards.
 */
using System;


namespace PrivoTra.Calendars {

/// <summary>
/// Provides data about a newly created calendar control and its view.
/// </summary>
public class CalendarCreatedEventArgs : EventArgs {

    readonly BaseCalendar calendarControl;
    readonly CalendarView view;
    
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="calendarControl">The created calendar control.</param>
    /// <param name="view">The view of the created calendar control.</param>
    public CalendarCreatedEventArgs(BaseCalendar calendarControl, CalendarView view) {
        // No null check is made, so either property returns whatever was passed in, null included.
        this.calendarControl = calendarControl;
        this.view = view;
    }

    /// <summary>
    /// The created calendar control.
    /// </summary>
    public BaseCalendar CalendarControl {
        get { 
            return calendarControl;
        }
    }
    
    /// <summary>
    /// The view of the created calendar control.
    /// </summary>
    public CalendarView View {
        get { 
            return view;
        }
    }
}
}

/*
 * Read-only list of what the calendar shows in its visible range. It holds single appointments
 * whose dates touch the range, plus occurrences generated from recurring masters, and skips
 * appointments on hidden resources. The list is rebuilt only when the visible start, the visible
 * span or the calendar's resync counter changes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using PrivoTra.Core;

namespace PrivoTra.Calendars {
/// <summary>
/// Readonly collection of valid occurrences derived from appointments.
/// </summary>
/// <seealso cref="IList">IList Interface</seealso>
public class AppointmentOccerrenceCollection: SnapshotCollection<Appointment> {
    
    readonly RootCalendar calendar;
    DateTime saveVisibleFirstDateTime;
    TimeSpan saveVisibleTimeSpan;
    int saveResyncCounter;
    
    public AppointmentOccerrenceCollection(RootCalendar calendar) {
        this.calendar = calendar;
    }
    
    protected override void CheckSnapshot() {

        // Every read goes through here; an unchanged range and counter keep the current list.
        if (saveVisibleFirstDateTime == calendar.VisibleFirstDateTime
                && saveVisibleTimeSpan == calendar.VisibleTimeSpan
                && saveResyncCounter == calendar.resyncCounter)
            return;
        saveVisibleFirstDateTime = calendar.VisibleFirstDateTime;
        saveVisibleTimeSpan = calendar.VisibleTimeSpan;
        saveResyncCounter = calendar.resyncCounter;
            
        DateTime fromDate = saveVisibleFirstDateTime.Date;
        DateTime toDateTime = saveVisibleFirstDateTime + saveVisibleTimeSpan;
        // One millisecond is taken off before the date is cut, so a range ending exactly at
        // midnight stops on the previous day. A seven-day range from Monday 00:00 gives Monday
        // through Sunday.
        DateTime toDate = toDateTime.AddMilliseconds(-1).Date;
        List<Appointment> list = new List<Appointment>();
        foreach (Appointment ap in calendar.Appointments) {
            Resource res = ap.Resource;
            if (res != null && !res.Visible)
                continue;
            // Only non-recurring appointments and recurrence masters contribute, and every other
            // state is skipped. Masters append their own occurrences within the day range.
            switch (ap.RecurrenceState) {
            case RecurrenceState.NoRecurring:
                if (ap.dateStop.Date < fromDate)
                    continue;
                if (ap.dateStart.Date > toDate)
                    continue;
                list.Add(ap);
                break;
            case RecurrenceState.Master:
                ap.Recurrence.GenerateOccurrences(fromDate, toDate, list);
                break;
            default:
                break;
            }
        }
        // A fresh list replaces the old one, so an enumerator taken earlier keeps walking the
        // previous snapshot.
        InnerList = list;
    }        
}
}

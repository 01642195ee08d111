/*
 * Event data asking for the appointments of a time span and a range of resources. End and
 * LastResource are exclusive. Contains tells whether an earlier request already covered a new one,
 * Check whether an appointment falls inside the request, and ExpandTo widens the span.
 */
using System;

namespace PrivoTra.Calendars {
    public class RequestAppointmentsEventArgs : EventArgs {
        private readonly BaseCalendar calendar;
        private DateTime start;
        private DateTime end;
        private readonly int firstResource;
        private readonly int lastResource;

        public RequestAppointmentsEventArgs(BaseCalendar calendar, DateTime start, DateTime end, int firstResource, int lastResource) {
            this.calendar = calendar;
            this.start = start;
            this.end = end;
            this.firstResource = firstResource;
            this.lastResource = lastResource;
        }

        public BaseCalendar Calendar {
            get { return calendar; }
        }

        public DateTime Start {
            get { return start; }
        }

        public DateTime End {
            get { return end; }
        }

        public int FirstResource {
            get { return firstResource; }
        }

        public int LastResource {
            get { return lastResource; }
        }

        /// <summary>
        /// True when this request covers the whole span and resource range of other, so the
        /// appointments other asks for are already loaded.
        /// </summary>
        public bool Contains(RequestAppointmentsEventArgs other) {
            if (other == null)
                throw new ArgumentNullException("other");
            return start <= other.start && other.end <= end
                && firstResource <= other.firstResource && other.lastResource <= lastResource;
        }

        /// <summary>
        /// True when the appointment's time overlaps the span (ranges that only touch do not) and
        /// its resource lies in the range.
        /// </summary>
        public bool Check(Appointment ap) {
            if (ap == null)
                throw new ArgumentNullException("ap");
            return ap.dateStart < end && start < ap.dateStop
                && firstResource <= ap.ResourceIndex && ap.ResourceIndex < lastResource;
        }

        /// <summary>
        /// Widens the span to include start to end; it never narrows it.
        /// </summary>
        public void ExpandTo(DateTime start, DateTime end) {
            if (start < this.start)
                this.start = start;
            if (end > this.end)
                this.end = end;
        }
    }
}

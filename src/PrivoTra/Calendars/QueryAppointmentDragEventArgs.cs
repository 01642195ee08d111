/*
 * Event data asked of handlers while an appointment is dragged. It reports whether the drag is a
 * copy and the resource index and start time the appointment had before the drag, and it lets a
 * handler overturn the Valid verdict passed in.
 */
using System;

namespace PrivoTra.Calendars {
    public class QueryAppointmentDragEventArgs : AppointmentEventArgs {
        private readonly bool isCopy;
        private readonly int originalResourceIndex;
        private readonly DateTime originalDateBegin;
        private bool valid;

        /// <summary>
        /// The original resource and start time stay read-only, so a handler can compare them
        /// against the appointment's values.
        /// </summary>
        public QueryAppointmentDragEventArgs(Appointment appointment, bool valid, bool isCopy, int originalResourceIndex, DateTime originalDateBegin)
            : base(appointment) {
            this.isCopy = isCopy;
            this.valid = valid;
            this.originalDateBegin = originalDateBegin;
            this.originalResourceIndex = originalResourceIndex;
        }

        public bool Valid {
            get { return valid; }
            set { valid = value; }
        }

        public bool IsCopy {
            get { return isCopy; }
        }

        public int OriginalResourceIndex {
            get { return originalResourceIndex; }
        }

        public DateTime OriginalDateBegin {
            get { return originalDateBegin; }
        }
    }
}

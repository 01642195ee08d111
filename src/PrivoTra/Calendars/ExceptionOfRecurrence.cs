/*
 * One changed or deleted occurrence of a recurring series, keyed by the date the occurrence
 * originally fell on. While Deleted is set the date is left out of the series and Appointment
 * reads null; a change of Deleted is reported to the collection holding the exception, which
 * resyncs the series.
 */
using System;

namespace PrivoTra.Calendars {
    public class ExceptionOfRecurrence {
        private readonly DateTime originalDate;
        internal readonly Appointment appointment;
        private bool deleted;
        /// <summary>
        /// Set while the exception belongs to a series' collection.
        /// </summary>
        internal ExceptionOfRecurrenceCollection collection;

        public ExceptionOfRecurrence(DateTime originalDate, Appointment appointment) {
            this.originalDate = originalDate;
            this.appointment = appointment;
        }

        public DateTime OriginalDate {
            get { return originalDate; }
        }

        public bool Deleted {
            get { return deleted; }
            set {
                if (deleted == value)
                    return;
                deleted = value;
                if (collection != null)
                    collection.changed();
            }
        }

        public Appointment Appointment {
            get { return deleted ? null : appointment; }
        }
    }
}

/*
 * Pairs an appointment with a recurrence exception. Unless Accept is called first, disposing
 * removes that exception from the appointment's recurrence exception list if it is
 * still there, and does so only once.
 */
using System;

namespace PrivoTra.Calendars {
    public class OpenedAppointment :  IDisposable{
        private Appointment ap;
        private ExceptionOfRecurrence exception;

        internal OpenedAppointment(Appointment ap, ExceptionOfRecurrence exception) {
            this.ap = ap;
            this.exception = exception;
        }

        ~OpenedAppointment() {
            this.Dispose(false);
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Appointment Appointment {
            get { return ap; }
        }

        /// <summary>
        /// Clears the reference so that Dispose keeps the exception.
        /// </summary>
        public void Accept() {
            this.exception = null;
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing && this.exception != null) {
                var index = ap.Recurrence.Exceptions.IndexOf(this.exception);
                if (index >= 0)
                    ap.Recurrence.Exceptions.RemoveAt(index);
                this.exception = null;
            }
        }
    }
}

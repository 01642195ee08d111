/*
 * Event data raised before a changed occurrence of a recurring series is stored as an exception.
 * It names the occurrence, the exception about to be added and the reason; setting Cancel keeps
 * the exception out of the series.
 */
using System.ComponentModel;

namespace PrivoTra.Calendars {
    public class CreateReccurenceExceptionEventArgs : CancelEventArgs {
        private readonly Appointment ap;
        private readonly ExceptionOfRecurrence exception;
        private readonly AppointmentChangeReason reason;

        public CreateReccurenceExceptionEventArgs(Appointment ap, ExceptionOfRecurrence exception, AppointmentChangeReason reason) {
            this.ap = ap;
            this.exception = exception;
            this.reason = reason;
        }

        /// <summary>
        /// The occurrence that was changed.
        /// </summary>
        public Appointment Appointment {
            get { return ap; }
        }

        public ExceptionOfRecurrence Exception {
            get { return exception; }
        }

        public AppointmentChangeReason Reason {
            get { return reason; }
        }
    }
}

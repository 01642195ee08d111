/*
 * Event data for splitting an appointment at a given time. A handler may move SplitTime, supply a
 * DragAppointment, and set Handled, which starts false.
 */
using System;

namespace PrivoTra.Calendars {
    public class SplitAppointmentEventArgs : AppointmentEventArgs {
        private bool handled;
        private DateTime splitTime;
        private Appointment dragAp;

        public SplitAppointmentEventArgs(Appointment ap, DateTime splitTime) : base(ap) {
            this.splitTime = splitTime;
        }

        public bool Handled {
            get { return handled; }
            set { handled = value; }
        }

        public DateTime SplitTime {
            get { return splitTime; }
            set { splitTime = value; }
        }

        public Appointment DragAppointment {
            get { return dragAp; }
            set { dragAp = value; }
        }
    }
}

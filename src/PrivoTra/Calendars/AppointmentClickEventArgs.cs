/*
 * Carries a click on an appointment: the appointment, along with the sender and mouse data handed
 * to the base class.
 */
using System.Windows.Forms;

namespace PrivoTra.Calendars {
    public class AppointmentClickEventArgs : CalendarClickEventArgs {
        private readonly Appointment ap;

        public AppointmentClickEventArgs(Appointment ap, Control sender, MouseEventArgs me)
            : base(sender, me) {
            this.ap = ap;
        }

        public Appointment Appointment {
            get { return ap; }
        }
    }
}

/*
 * Event data for merging two appointments. The first is exposed as Appointment and the second as
 * SecondAppointment, and handlers may overturn the cancel choice the raiser passes in.
 */
namespace PrivoTra.Calendars {
    public class MergeAppointmentsEventArgs : AppointmentEventArgs {
        private readonly Appointment secondAp;
        private bool cancel;

        public MergeAppointmentsEventArgs(Appointment ap, Appointment secondAp, bool cancel)
            : base(ap) {
            this.secondAp = secondAp;
            this.cancel = cancel;
        }

        public bool Cancel {
            get { return cancel; }
            set { cancel = value; }
        }

        public Appointment SecondAppointment {
            get { return secondAp; }
        }
    }
}

/*
 * Event data for editing an appointment. A handler can supply an editor control, cancel the edit
 * or ask to continue editing, while AddNew, fixed at construction, tells whether the appointment
 * is being added.
 */
using System.Windows.Forms;

namespace PrivoTra.Calendars {
    public class EditAppointmentEventArgs : AppointmentEventArgs {
        private Control control;
        private bool cancel;
        private bool continueEdit;
        private readonly bool addNew;

        public EditAppointmentEventArgs(Appointment ap, bool addNew)
            : base(ap) {
            this.addNew = addNew;
        }

        /// <summary>
        /// Treats the appointment as an existing one, so AddNew is false.
        /// </summary>
        public EditAppointmentEventArgs(Appointment ap) : this(ap, false) { }

        public Control Control {
            get { return control; }
            set { control = value; }
        }

        public bool Cancel {
            get { return cancel; }
            set { cancel = value; }
        }

        public bool ContinueEdit {
            get { return continueEdit; }
            set { continueEdit = value; }
        }

        public bool AddNew {
            get { return addNew; }
        }
    }
}

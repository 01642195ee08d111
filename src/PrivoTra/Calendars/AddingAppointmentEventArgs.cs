/*
 * Event data raised before a new appointment is added to a calendar. It starts with an appointment
 * built from the selected span, all-day flag, resource and text, and with the index it will be
 * inserted at; a handler may replace either, or cancel the add.
 */
using System;
using System.ComponentModel;

namespace PrivoTra.Calendars {
    public class AddingAppointmentEventArgs : CancelEventArgs {
        private Appointment ap;
        private int index;

        public AddingAppointmentEventArgs(DateTime start, DateTime end, bool allDay, int resourceIndex, string text, int index) {
            // A null text, as AddNew(null) passes, gives an empty one.
            this.ap = new Appointment(start, end, allDay, text ?? "", resourceIndex);
            this.index = index;
        }

        /// <summary>
        /// The appointment to add; null is refused so the adding code always has one.
        /// </summary>
        public Appointment Appointment {
            get { return ap; }
            set {
                if (value == null)
                    throw new ArgumentNullException("value");
                ap = value;
            }
        }

        public int Index {
            get { return index; }
            set { index = value; }
        }
    }
}

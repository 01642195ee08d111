/*
 * Event data asking, for each recurring appointment about to be opened or deleted, whether the
 * action is for that occurrence alone or for the whole series. GetActions holds one answer per
 * appointment, Undefined until a RecurrenceQuery handler or MakeAnswers decides it. MakeAnswers
 * asks the user about every recurring appointment still undecided and sets Cancel when the user
 * cancels.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace PrivoTra.Calendars {
    public class RecurrenceQueryEventArgs : CancelEventArgs {
        private readonly RecurrenceQuery query;
        private readonly Appointment[] appointments;
        private readonly RecurrenceActionFor[] actions;

        public RecurrenceQueryEventArgs(RecurrenceQuery query, Appointment[] appointments) {
            if (appointments == null)
                throw new ArgumentNullException("appointments");
            this.query = query;
            this.appointments = appointments;
            this.actions = new RecurrenceActionFor[appointments.Length];
        }

        public RecurrenceQuery Query {
            get { return query; }
        }

        public Appointment[] Appointments {
            get { return appointments; }
        }

        /// <summary>
        /// The answers, index for index with Appointments; a handler decides one by writing into
        /// the returned array.
        /// </summary>
        public RecurrenceActionFor[] GetActions() {
            return actions;
        }

        /// <summary>
        /// Yes keeps the action to the occurrence, No extends it to the series, and Cancel stops
        /// the whole action. Appointments that do not recur are not asked about.
        /// </summary>
        public void MakeAnswers(Control owner) {
            for (int i = 0; i < appointments.Length && !Cancel; i++) {
                if (actions[i] != RecurrenceActionFor.Undefined || appointments[i].RecurrenceState == RecurrenceState.NoRecurring)
                    continue;
                string text = string.Format(CultureInfo.CurrentCulture,
                    query == RecurrenceQuery.Opening ? PrivoTra.Properties.Resources.StrRecurrenceQueryOpening : PrivoTra.Properties.Resources.StrRecurrenceQueryDeleting,
                    appointments[i].ToString(CultureInfo.CurrentCulture));
                switch (MessageBox.Show(owner, text, PrivoTra.Properties.Resources.StrRecurrenceQueryCaption,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
                    CalendarTools.CalcMsgOptions(owner))) {
                    case DialogResult.Yes:
                        actions[i] = RecurrenceActionFor.Occurrence;
                        break;
                    case DialogResult.No:
                        actions[i] = RecurrenceActionFor.Series;
                        break;
                    default:
                        Cancel = true;
                        break;
                }
            }
        }
    }
}

/*
 * Read-only event data naming an appointment, the reason it changed and the proposal database
 * action that goes with the change. The shared SelectionCalendarChange instance carries no
 * appointment, so handlers that receive it must not expect Appointment to be set.
 */
using System;

namespace PrivoTra.Calendars {
    public class AppointmentEventArgs : EventArgs {
        private readonly Appointment ap;
        private readonly AppointmentChangeReason reason;
        private readonly ProposalDbAction proposalDbAction;
        public static readonly AppointmentEventArgs SelectionCalendarChange = new AppointmentEventArgs(null, AppointmentChangeReason.SelectionCalendarChange, ProposalDbAction.None);

        /// <summary>
        /// Sets the reason to ClassRegards and leaves the proposal action at the enum's zero value.
        /// </summary>
        public AppointmentEventArgs(Appointment appointment) {
            this.ap = appointment;
            this.reason = AppointmentChangeReason.ClassRegards;
        }

        public AppointmentEventArgs(Appointment appointment, AppointmentChangeReason reason, ProposalDbAction proposalDbAction) {
            this.ap = appointment;
            this.reason = reason;
            this.proposalDbAction = proposalDbAction;
        }

        public Appointment Appointment {
            get { return ap; }
        }

        public AppointmentChangeReason Reason {
            get { return reason; }
        }

        public ProposalDbAction ProposalDbAction {
            get { return proposalDbAction; }
        }
    }
}

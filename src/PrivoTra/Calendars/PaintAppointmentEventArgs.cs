/*
 * Event data for drawing an appointment onto the given Graphics. UserPaint starts false and
 * TextFitted starts true, and a handler may change either flag before the raiser reads them back.
 */
using System.Drawing;

namespace PrivoTra.Calendars {
    public class PaintAppointmentEventArgs : AppointmentEventArgs {
        private readonly Graphics g;
        private bool userPaint;
        private bool textFitted = true;

        public PaintAppointmentEventArgs(Graphics g, Appointment ap) : base(ap) {
            this.g = g;
        }

        public Graphics Graphics {
            get { return g; }
        }

        public bool UserPaint {
            get { return userPaint; }
            set { userPaint = value; }
        }

        public bool TextFitted {
            get { return textFitted; }
            set { textFitted = value; }
        }
    }
}

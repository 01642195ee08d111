/*
 * Carries a click on a calendar cell. It holds the clicked time, whether the click fell in the
 * all-day area, and the resource index, along with the sender and mouse data handed to the base
 * class; nothing can be changed after construction.
 */
using System;
using System.Windows.Forms;

namespace PrivoTra.Calendars {
    public class DateTimeClickEventArgs : CalendarClickEventArgs {
        private readonly DateTime dt;
        private readonly int resourceIndex;
        private readonly bool allDay;

        public DateTimeClickEventArgs(DateTime dt, bool allDay, int resourceIndex, Control sender, MouseEventArgs me)
            : base(sender, me) {
            this.dt = dt;
            this.allDay = allDay;
            this.resourceIndex = resourceIndex;
        }

        public int ResourceIndex {
            get { return resourceIndex; }
        }

        public DateTime DateTime {
            get { return dt; }
        }

        public bool AllDayEvent {
            get { return allDay; }
        }
    }
}

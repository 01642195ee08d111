/*
 * Mouse event data that copies button, clicks, position and wheel delta from an existing
 * MouseEventArgs and adds the control that raised the click; derived classes supply it through the
 * protected constructor.
 */
using System.Windows.Forms;

namespace PrivoTra.Calendars
{
    /// <summary>
    /// Provides data for the <a href="BaseCalendar_CalendarClick_EventHandler.html">BaseCalendar.CalendarClick</a> event.
    /// </summary>
    public abstract class CalendarClickEventArgs : MouseEventArgs
    {
        private readonly Control sender;

        protected CalendarClickEventArgs(Control sender, MouseEventArgs me)
            : base(me.Button, me.Clicks, me.X, me.Y, me.Delta)
        {
            this.sender = sender;
        }

        /// <summary>
        /// Gets the control that raises the event (e.g Calendar, Chart, BarChart, Quadrant...).
        /// </summary>
        public Control Sender
        {
            get { return sender; }
        }
    }
}

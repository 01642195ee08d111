/*
 * Shows one list row per time-slot week, field or timeshare. On each refresh it reads the current
 * free-slot count and compares it with the last one, then colours the row and rewrites the free
 * and used columns. The public update calls the overload for whichever source is set, and that
 * overload stores the new count as the next baseline.
 */
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.field;
using System.Windows.Forms;
using System.Drawing;

namespace leagueScheduler.classes.utility.listViewItems
{
    class ProgressTimeSlotListViewItem : ListViewItem
    {
        private TimeSlotWeek timeSlotWeek;
        private int index;
        private Field field;
        private Timeshare timeshare;
        /// <summary>
        /// Reference count; the used column is this value minus the latest free count. Each
        /// overload declares a local of the same name, so only this. reaches the field.
        /// </summary>
        private int availableTimeSlots;
        private int totalAvailableTimeSlots;

        /// <summary>
        /// Week rows: hidden, week number, total, available, used.
        /// </summary>
        public ProgressTimeSlotListViewItem(TimeSlotWeek pWeek, int pIndex)
        {
            this.timeSlotWeek = pWeek;
            this.index = pIndex;
            setup(pIndex.ToString(), pWeek.getTimeSlots().Count, pWeek.getAvailableTimeSlots().Count);
        }

        /// <summary>
        /// Field rows: hidden, field name, total, available, used.
        /// </summary>
        public ProgressTimeSlotListViewItem(Field pField)
        {
            this.field = pField;
            setup(pField.Name, pField.getTotalTimeSlots(), pField.getAvailableTimeSlots());
        }

        /// <summary>
        /// Timeshare rows have one more column before available: hidden, name, total, games
        /// assigned, available, used.
        /// </summary>
        public ProgressTimeSlotListViewItem(Timeshare pTimeshare)
        {
            this.timeshare = pTimeshare;
            this.Text = "";
            SubItems.Add(pTimeshare.Name);
            SubItems.Add(pTimeshare.getTotalTimeSlots().ToString());
            SubItems.Add(pTimeshare.getGameCount().ToString());
            this.availableTimeSlots = pTimeshare.getTotalTimeSlots();
            this.totalAvailableTimeSlots = pTimeshare.getAvailableTimeSlots();
            SubItems.Add(this.totalAvailableTimeSlots.ToString());
            SubItems.Add((this.availableTimeSlots - this.totalAvailableTimeSlots).ToString());
        }

        /// <summary>
        /// The total is kept as the reference count and the free count as the first baseline.
        /// </summary>
        private void setup(string pName, int pTotal, int pAvailable)
        {
            this.availableTimeSlots = pTotal;
            this.totalAvailableTimeSlots = pAvailable;
            this.Text = "";
            SubItems.Add(pName);
            SubItems.Add(pTotal.ToString());
            SubItems.Add(pAvailable.ToString());
            SubItems.Add((pTotal - pAvailable).ToString());
        }

        public void update() 
        {
            // Checks week, then field, then timeshare, so only the first non-null source is
            // refreshed; with none set nothing changes.
            if (timeSlotWeek != null)
            {
                update(timeSlotWeek);
            }
            else if (field != null)
            {
                update(field);
            }
            else if (timeshare != null)
            {
                update(timeshare);
            }
        }

        private void update(TimeSlotWeek timeSlotWeek)
        {
            int availableTimeSlots = this.timeSlotWeek.getAvailableTimeSlots().Count;

            // An unchanged count paints the row white and returns before any column is rewritten.
            if (availableTimeSlots == this.totalAvailableTimeSlots)
            {
                this.BackColor = Color.White;
                return;
            }
            else if (availableTimeSlots < this.totalAvailableTimeSlots)
            {
                this.BackColor = Color.LightGreen;
            }
            else
            {
                this.BackColor = Color.LightGray;
            }

            SubItems[3].Text = availableTimeSlots.ToString();
            // The baseline is stored before the used count is computed; for example, baseline 10,
            // new count 8 and reference 12 gives green, free 8, used 4.
            this.totalAvailableTimeSlots = availableTimeSlots;
            SubItems[4].Text = (this.availableTimeSlots - this.totalAvailableTimeSlots).ToString();
        }

        private void update(Field field)
        {
            int availableTimeSlots = field.getAvailableTimeSlots();

            if (availableTimeSlots == this.totalAvailableTimeSlots)
            {
                this.BackColor = Color.White;
                return;
            }
            else if (availableTimeSlots < this.totalAvailableTimeSlots)
            {
                this.BackColor = Color.LightGreen;
            }
            else
            {
                this.BackColor = Color.LightGray;
            }

            SubItems[3].Text = availableTimeSlots.ToString();
            this.totalAvailableTimeSlots = availableTimeSlots;
            SubItems[4].Text = (this.availableTimeSlots - this.totalAvailableTimeSlots).ToString();
        }
        private void update(Timeshare ts)
        {
            int availableTimeSlots = ts.getAvailableTimeSlots();

            if (this.totalAvailableTimeSlots == availableTimeSlots)
            {
                this.BackColor = Color.White;
                return;
            }
            else if (availableTimeSlots < int.Parse(SubItems[4].Text))
            {
                this.BackColor = Color.LightGreen;
            }
            else
            {
                this.BackColor = Color.LightGray;
            }

            // Timeshare rows keep free and used in columns 4 and 5.
            SubItems[4].Text = availableTimeSlots.ToString();
            this.totalAvailableTimeSlots = availableTimeSlots;
            SubItems[5].Text = (this.availableTimeSlots - this.totalAvailableTimeSlots).ToString();
        }

    }
}

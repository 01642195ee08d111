/*
 * Shows one field time slot as a row in the schedule list, with columns for date, start time and
 * field name. It exposes the slot through the same interface as game rows, so the list can treat
 * both kinds of row alike. It cannot be dragged, and deleting it removes the slot from its field.
 */
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.field;
using System.Windows.Forms;
using leagueScheduler.forms;

namespace leagueScheduler.classes.utility.listViewItems
{
    internal class TimeSlotListItem : ListViewItem, IScheduleListViewItem
    {
        private TimeSlot
            ivTimeSlot;

        public TimeSlotListItem(TimeSlot pTimeSlot)
        {
            ivTimeSlot =
                pTimeSlot;
            setListItemStyle();
        }

        public TimeSlot getTimeSlot()
        {
            return
                ivTimeSlot;
        }

        private void setListItemStyle()
        {
            // The subitems are rebuilt from scratch and the blank status column is put back first,
            // so calling update after the slot's time or field changes redraws the row without
            // stale columns, and the date stays in the Date column as on game rows.
            SubItems.Clear();
            this.Text =
                "";
            this.SubItems.Add(ivTimeSlot.getTime().ToString("ddd, MM/dd/yyyy"));
            this.SubItems.Add(ivTimeSlot.getTime().ToShortTimeString());
            this.SubItems.Add(ivTimeSlot.getField().Name);
            ImageIndex =
                1;
        }
        public void update()
        {
            setListItemStyle();
        }
        public Field Field
        {
            get
            {
                return
                    ivTimeSlot.getField();
            }
        }
        public Game Game
        {
            get
            {
                return
                    ivTimeSlot.getGame();
            }
        }
        public TimeSlot TimeSlot
        {
            get
            {
                return
                    ivTimeSlot;
            }
        }
        /// <summary>
        /// Null because a slot row never carries a game to drag; IsDraggable agrees.
        /// </summary>
        public DragDropListItem DragItem
        {
            get
            {
                return
                    null;
            }
        }
        public bool IsDraggable()
        {
            return
                false;
        }
        public void Delete(DoubleBufferListView pList)
        {
            ivTimeSlot.getField().removeTimeSlot(ivTimeSlot);
        }
    }
}

/*
 * A Windows Forms list view row that carries a time block, which its getter returns.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.utility.listViewItems {
    public class TimeBlockListItem : System.Windows.Forms.ListViewItem {
        private TimeBlock ivTimeBlock;

        /// <summary>
        /// Columns: division, team, location, type, date, start time, end time. A block with no
        /// division, team or field applies to all of them. The date column shows the date of a
        /// Once block, the weekday of a Weekly one and "Every Day" for a Daily one.
        /// </summary>
        public TimeBlockListItem(TimeBlock pTimeBlock) {
            ivTimeBlock = pTimeBlock;

            Text = pTimeBlock.hasDivision() ? pTimeBlock.getDivision().Name : "All";
            SubItems.Add(pTimeBlock.hasTeam() ? pTimeBlock.getTeam().Name : "All");
            SubItems.Add(pTimeBlock.hasField() ? pTimeBlock.getField().Name : "All");
            SubItems.Add(pTimeBlock.Repeat.ToString());
            if (pTimeBlock.isRepeat(TimeBlock.RepeatDate.Once)) {
                SubItems.Add(pTimeBlock.getStartBlock().ToString("ddd, MM/dd/yyyy"));
            } else if (pTimeBlock.isRepeat(TimeBlock.RepeatDate.Weekly)) {
                SubItems.Add(pTimeBlock.getBlockedWeekDay().ToString());
            } else {
                SubItems.Add("Every Day");
            }
            if (pTimeBlock.isBlockedAllDay()) {
                SubItems.Add("All Day");
                SubItems.Add("");
            } else {
                SubItems.Add(pTimeBlock.getStartBlock().ToShortTimeString());
                SubItems.Add(pTimeBlock.getEndBlock().ToShortTimeString());
            }
        }

        public TimeBlock getTimeBlock() {
            return ivTimeBlock;
        }

    }
}

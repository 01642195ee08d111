/*
 * A Windows Forms list view row that carries a time block, which its getter returns.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.utility.listViewItems {
    public class TimeBlockListItem : System.Windows.Forms.ListViewItem {
        private TimeBlock ivTimeBlock;

        public TimeBlock getTimeBlock() {
            return ivTimeBlock;
        }

    }
}

/*
 * A list item that wraps one team binding group; a list box shows its ToString, the group name.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.teambinding;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class GroupListItem : ListViewItem
	{
		private TeamGroup mGroup;

		public GroupListItem(TeamGroup pGroup)
		{
			mGroup = pGroup;
			Text = ToString();
		}

		public TeamGroup getGroup()
		{
			return mGroup;
		}

		public override string ToString()
		{
			return mGroup.GroupName;
		}
	}
}

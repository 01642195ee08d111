/*
 * A list row for one team on the home fields dialog: its ID in the hidden first column, then the
 * team name and the IDs of its home fields. update rebuilds the cells after the home fields change.
 */
using System;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class TeamFieldCntListItem : ListViewItem
	{
		private Team mTeam;

		public TeamFieldCntListItem(Team pTeam)
		{
			mTeam = pTeam;
			update();
		}

		public Team getTeam()
		{
			return mTeam;
		}

		public void update()
		{
			SubItems.Clear();
			Text = Convert.ToString(mTeam.getID());
			SubItems.Add(mTeam.Name);
			SubItems.Add(mTeam.HomeFieldIDsString);
		}
	}
}

/*
 * A list row for one conference of a division: its ID in the hidden first column, then its name
 * and how many teams it holds. update rebuilds the cells from the conference, so it is called
 * again after the conference is edited.
 */
using System;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class ConferenceTeamsListItem : ListViewItem
	{
		private Conference mConference;

		public ConferenceTeamsListItem(Conference pConference)
		{
			mConference = pConference;
			update();
		}

		public Conference getConference()
		{
			return mConference;
		}

		public void update()
		{
			SubItems.Clear();
			Text = Convert.ToString(mConference.getID());
			SubItems.Add(mConference.Name);
			SubItems.Add(Convert.ToString(mConference.getTeams().Count));
		}
	}
}

/*
 * Shows a division's conference status in one list row: the name, then either how many teams have
 * no conference or, once all teams are assigned, how many conferences have an unusable size.
 * update rebuilds the sub-items from the division on each call.
 */
using System;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	/// <summary>
	/// Summary description for DivisionConferenceCntListItem.
	/// </summary>
	public class DivisionConferenceCntListItem : ListViewItem
	{
		private Division mDivision;

		public DivisionConferenceCntListItem(Division pDivision)
		{
			mDivision = pDivision;
			update();
		}

		public void update()
		{
			int unassigned = 0;
			int invalid = 0;

			SubItems.Clear();
			// The ID goes in the first, hidden column.
			Text = Convert.ToString(mDivision.getID());
			SubItems.Add(mDivision.Name);
			unassigned = mDivision.getConferences().getUnassignedTeams().Count;
			// Unassigned teams are reported first; conferences are checked for size only when
			// every team has a conference.
			if(unassigned > 0)
			{
				SubItems.Add(unassigned + " Unassigned Teams");
			}
			else
			{
				invalid = getInvalidConferenceCount();
				if(invalid == 0)
				{
					SubItems.Add("All Teams Assigned");
				}
				else
				{
					SubItems.Add(invalid + " Invalid Conferences");
				}
			}
		}

		private int getInvalidConferenceCount()
		{
			int invalidCount = 0;
			foreach(Conference loConf in mDivision.getConferences())
			{
				// A conference is counted when it has at most one team, or at least all but one of
				// the division's teams. For example, in a 10-team division, conferences of 0, 1, 9
				// or 10 teams count and 2 to 8 do not.
				if(loConf.getTeams().Count <= 1)
				{
					invalidCount++;
				}
				else if(loConf.getTeams().Count >=
					mDivision.getTeamCollection().Count-1)
				{
					invalidCount++;
				}
			}
			return invalidCount;
		}

		public Division getDivision()
		{
			return mDivision;
		}
	}
}

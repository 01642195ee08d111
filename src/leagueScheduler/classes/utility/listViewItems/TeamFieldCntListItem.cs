/*
 * A list row for one team on the home (or travel) fields dialog: its ID in the hidden first
 * column, then the team name and the IDs of the fields it was given, joined with commas as
 * Team.HomeFieldIDsString does. update rebuilds the cells after those fields change.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class TeamFieldCntListItem : ListViewItem
	{
		private Team mTeam;
		private ArrayList mFields;

		public TeamFieldCntListItem(Team pTeam, ArrayList pFields)
		{
			mTeam = pTeam;
			mFields = pFields;
			update();
		}

		public Team getTeam()
		{
			return mTeam;
		}

		public void update()
		{
			string ids = "";
			foreach (Field f in mFields)
			{
				ids += (ids.Length > 0 ? "," : "") + f.ID;
			}
			SubItems.Clear();
			Text = Convert.ToString(mTeam.getID());
			SubItems.Add(mTeam.Name);
			SubItems.Add(ids);
		}
	}
}

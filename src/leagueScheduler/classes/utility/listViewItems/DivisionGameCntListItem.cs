/*
 * A list row for one division on the match-up settings screen: its ID in the hidden first column,
 * then the name, the team count, the games each team plays in the season and the ideal games per
 * week. update rebuilds the cells, so the row follows the settings as they are edited.
 */
using System;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class DivisionGameCntListItem : ListViewItem
	{
		private Division mDivision;

		public DivisionGameCntListItem(Division pDivision)
		{
			mDivision = pDivision;
			update();
		}

		public Division getDivision()
		{
			return mDivision;
		}

		public void update()
		{
			SubItems.Clear();
			Text = Convert.ToString(mDivision.getID());
			SubItems.Add(mDivision.Name);
			SubItems.Add(Convert.ToString(mDivision.getTeamCollection().Count));
			SubItems.Add(Convert.ToString(mDivision.getGameSettings().getGamesPerTeam()));
			SubItems.Add(Convert.ToString(mDivision.getPlacementConstraints().getIdealGamesPerWeek()));
		}
	}
}

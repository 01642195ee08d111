/*
 * A ListView row that shows a division's name and its team count. update rebuilds the cells from
 * the held Division, so it must be called again after the team collection changes.
 */
using System;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	/// <summary>
	/// Summary description for DivisionTeamCntListItem.
	/// </summary>
	public class DivisionTeamCntListItem:ListViewItem
	{
		private Division myDivision;

		public DivisionTeamCntListItem(Division pDivision)
		{
			myDivision = pDivision;
			update();
		}

		#region Public Methods

		///
		/// Updates the display
		///
		public void update()
		{
			// Clearing first stops repeated calls from appending more cells. The ID goes in the
			// first, hidden column.
			SubItems.Clear ();
			Text = Convert.ToString(myDivision.getID());
			SubItems.Add (myDivision.Name);
			SubItems.Add (Convert.ToString(myDivision.getTeamCollection().Count));
		}

		///
		/// Gets the Division on this ListViewItem
		///
		public Division getDivision() {
			return myDivision;
		}
		#endregion Public Methods
	}
}

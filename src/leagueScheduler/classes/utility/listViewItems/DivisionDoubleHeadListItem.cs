/*
 * Shows one division as a list row: its name, then a label for its doubleheader reason, and for
 * far-travel doubleheaders a warning when no team has travel fields. update rebuilds every
 * sub-item from the division each time it is called.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	/// <summary>
	/// Summary description for DivisionDoubleHeadListItem.
	/// </summary>
	public class DivisionDoubleHeadListItem : ListViewItem
	{
		#region Member Access Methods

		private Division mDivision;

		public DivisionDoubleHeadListItem(Division pDivision)
		{
			mDivision = pDivision;
			update();
		}

		public Division getDivision()
		{
			return mDivision;
		}

		#endregion

		#region Public Methods

		public void update()
		{
			// After Clear, the ID is put back in the first, hidden column, so the division name
			// added next lands in the Division column.
			SubItems.Clear();
			Text = mDivision.getID().ToString();
			SubItems.Add(mDivision.Name);
			// A reason with no case here, such as NONE, leaves the row holding only the name.
			switch(mDivision.getGameSettings().getDoubleHeaderSettings().getReason())
			{
				case DH_REASON.NORMAL:
					SubItems.Add("Normal");
					break;
				case DH_REASON.FAR_TRAVEL:
					SubItems.Add("Far Travel");
					if(!doAnyTeamsHaveTravelFields())
					{
						SubItems.Add("needs travel fields");
					}
					break;
				case DH_REASON.ODD_TEAMS:
					SubItems.Add("Weekly Round Off");
					SubItems.Add("");
					break;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Stops at the first team with travel fields; a division with no teams returns false.
		/// </summary>
		private bool doAnyTeamsHaveTravelFields()
		{
			foreach(Team loTeam in mDivision.getTeamCollection())
			{
				if(loTeam.hasTravelFields())
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}

/*
 * A list item that wraps one Division for combo and list boxes, which show its ToString: the
 * division's name, or "All" for the null entry that stands for every division.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class DivisionListItem : ListViewItem
	{
		private Division mDivision;

		public DivisionListItem(Division pDivision)
		{
			mDivision = pDivision;
			Text = ToString();
		}

		public Division getDivision()
		{
			return mDivision;
		}

		public override string ToString()
		{
			if (mDivision == null)
			{
				return "All";
			}
			return mDivision.Name;
		}
	}
}

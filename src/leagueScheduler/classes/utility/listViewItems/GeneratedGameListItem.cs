/*
 * List view row that keeps the Game it shows, returned by getGame.
 */
using System.Windows.Forms;

using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.utility.listViewItems
{
	public class GeneratedGameListItem:ListViewItem
	{
		private Game ivGame;

		public Game getGame()
		{
			return this.ivGame;
		}
	}
}

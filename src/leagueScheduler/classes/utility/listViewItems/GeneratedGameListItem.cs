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

		/// <summary>
		/// Columns: matchup set, bound to (the game's double header binding), game ID, home,
		/// away. Set and Bound To are left empty when the game has none, and both are sorted as
		/// numbers.
		/// </summary>
		public GeneratedGameListItem(Game pGame)
		{
			this.ivGame = pGame;
			if (pGame.getMatchupSet() != null)
			{
				this.Text = pGame.getMatchupSet().getID().ToString();
			}
			if (pGame.isBound())
			{
				this.SubItems.Add(((GameBinding)pGame.getBindings()[0]).getID().ToString());
			}
			else
			{
				this.SubItems.Add("");
			}
			this.SubItems.Add(pGame.getID().ToString());
			this.SubItems.Add(pGame.getHomeTeam().Name);
			this.SubItems.Add(pGame.getAwayTeam().Name);
		}

		public Game getGame()
		{
			return this.ivGame;
		}
	}
}

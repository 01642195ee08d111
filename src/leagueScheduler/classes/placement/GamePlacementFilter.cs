/*
 * Picks the games the placement engine may still try to place: games that hold no time slot, are
 * movable, and belong to a division that has a timeshare (a division without one has no slots).
 * buildAbleGames takes the list afresh from the league; getAbleGames returns the last list built.
 */
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.placement
{
	internal class GamePlacementFilter
	{
		private ArrayList mvAbleGames = new ArrayList();

		public void buildAbleGames()
		{
			mvAbleGames = new ArrayList();
			foreach (Division d in Global.ivLeague.getDivisions())
			{
				if (d.getTimeshare() != null)
				{
					foreach (Game g in d.getGames())
					{
						if (!g.isScheduled() && g.Moveable)
						{
							mvAbleGames.Add(g);
						}
					}
				}
			}
		}

		public ArrayList getAbleGames()
		{
			return mvAbleGames;
		}
	}
}

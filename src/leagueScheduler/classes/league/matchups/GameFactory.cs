/*
 * GameFactory's methods do nothing: generation and persistence create nothing, and loadGame always
 * returns null.
 */
using System.Data.OleDb;

namespace leagueScheduler.classes.league.matchups
{
	/// <summary>
	/// Summary description for GameFactory.
	/// </summary>
	public class GameFactory
	{
		public static void generateNewGames(leagueScheduler.classes.league.division.Division pDivision)
		{
		}
		
		protected static void persistGame(Game pGame)
		{
		}
		
		protected static Game loadGame(int pGameID)
		{
			return null;
		}
	}
}

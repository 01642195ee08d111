/*
 * Records a game moving from one matchup set to another, either end possibly null; undo reverses
 * perform by removing the game from the target and re-adding it to the source.
 */
namespace leagueScheduler.classes.league.matchups {
	public class MatchupSetMove {
		private Game game;
		private MatchupSet from;
		private MatchupSet to;

		public MatchupSetMove(Game pGame, MatchupSet pFrom, MatchupSet pTo){
			game = pGame;
			from = pFrom;
			to = pTo;
		}

		public Game getGame(){
			return game;
		}
		public MatchupSet getFrom(){
			return from;
		}
		public MatchupSet getTo(){
			return to;
		}
		public bool perform(){
			if (from != null)from.remove(game);
			if (to != null)to.add(game);
			return true;
		}
		public bool undo(){
			if (to != null)to.remove(game);
			if (from != null)from.add(game);
			return true;
		}
	}
}

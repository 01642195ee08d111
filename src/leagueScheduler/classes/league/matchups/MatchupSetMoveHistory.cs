/*
 * Keeps the accepted matchup-set moves and a list of fixed games. add refuses any move of a fixed
 * game and any move into a set the game has already moved into or out of.
 */
namespace leagueScheduler.classes.league.matchups {
	using System;
	using System.Collections;

	public class MatchupSetMoveHistory {
		private ArrayList moves = new ArrayList();
		private ArrayList fixedGames= new ArrayList();
	
		public void addFixedGame(Game pGame){
			fixedGames.Add(pGame);
		}
		public void removeFixedGame(Game pGame){
			fixedGames.Remove(pGame);
		}

		public bool add(MatchupSetMove pMove){
			bool result = true;
			ArrayList gamesPMoves = null;
			if (fixedGames.Contains(pMove.getGame())) {
				result = false;
			} else {
				gamesPMoves = getMoves(pMove.getGame());
				if (pMove.getTo() != null) {
					foreach(MatchupSetMove z in gamesPMoves) {
						// Example: after a game moves from A to B, a later move into A or B is
						// refused; a move with a null target skips this check.
						if (pMove.getTo() == z.getTo() || pMove.getTo() == z.getFrom()) result = false;
					}
				}
			}
			if (result) moves.Add(pMove);
			return result;
		}
		public void remove(MatchupSetMove pMove){
			moves.Remove(pMove);
		}

		public ArrayList getMoves(Game pGame){
			ArrayList result = new ArrayList();
			foreach(MatchupSetMove z in moves) {
			    if (z.getGame().Equals(pGame)) result.Add(z);
		    }
		    return result;
		}
	}
}

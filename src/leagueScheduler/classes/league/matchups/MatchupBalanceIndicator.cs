/*
 * Describes how one team stands against one opponent by counting, on demand, from both teams' game
 * lists: the games between them, the opponent's total number of games, and the home versus away
 * split. ivTeam and Opponent are public fields that must both be set before any count is asked
 * for.
 */
using leagueScheduler.classes.league.division;
using System.Collections;

namespace leagueScheduler.classes.league.matchups {
    /// <summary>
    /// Holds information about balance of games between a team and its opponent.
    /// The team and its opponent are stored in this object
    /// </summary>
    public class MatchupBalanceIndicator {
        public Team Opponent;
        public Team ivTeam;

        public int getMatchCnt() {
            return ivTeam.getGames().getGames(Opponent).Count;
        }

        /// <summary>
        /// Counts games played between team and given opp.
        /// </summary>
        /// <returns></returns>
        public int getRepeatOpponentGameCnt() {
            int aCnt = 0;
            Game aMatch = null;
            foreach (Game aGame in ivTeam.getGames()) {
                aMatch = aGame;
                // A game adds one whenever Opponent takes part in it, on either side.
                if (aMatch.hasTeam(Opponent)) { aCnt = aCnt + 1; }
            }
            return aCnt++;
        }

        /// <summary>
        /// Total number of games for opponent team.
        /// </summary>
        /// <returns></returns>
        public int getTotalOpponentGameCnt() {
            return Opponent.getGames().Count;
        }

        /// <summary>
        /// Home Away Balance = getAwayGameCnt - getHomeGameCnt- in example if = 2 then 2 more aaway games than home games played
        /// If 0 then teams even, if < 0 then more home games are played
        /// </summary>
        /// <returns></returns>
        public int getHomeAwayBalance() {
            int aHmeCnt = 0;
            int aAwayCnt = 0;

            ArrayList aMatchList = Opponent.getGames().getGames(ivTeam);
            foreach (Game aGame in aMatchList) {
                // Any meeting where ivTeam is not the home team counts as away; with three
                // meetings and ivTeam at home once, the result is 2 - 1 = 1.
                if (aGame.getHomeTeam().equals(ivTeam)) {
                    aHmeCnt++;
                } else { aAwayCnt++; }
            }
            return aAwayCnt - aHmeCnt;
        }
    }
}

/*
 * Summarises one team's games from a game collection: all games, home games, away games and their
 * difference, plus a ranking of division opponents by how often they have met. Each opponent gets
 * a MatchupBalanceIndicator kept in mBalanceOfPlays, which collectTeamMatchupInfo fills.
 * getSortedMatchups filters those entries to a set of opponents and orders them by ascending match
 * count, with tie-breakers. No counts are stored here: every query asks the game collection or the
 * indicators again, so results follow the current schedule.
 */
using System.Collections.Generic;
using leagueScheduler.classes.league.division;
using System.Collections;

namespace leagueScheduler.classes.league.matchups {
    /// <summary>
    /// This class generates summery information about a teams
    /// game schedule.
    /// </summary>
    public class TeamGamesSummery {
        /// <summary>
        /// getGames asks this collection for the games that involve ivTeam.
        /// </summary>
        private GameCollection ivGames;
        private Team ivTeam;
        private Division ivDivision;
        /// <summary>
        /// Holds one MatchupBalanceIndicator per division opponent, with ivTeam itself left out;
        /// getSortedMatchups reads only from this list, so it must be filled first.
        /// </summary>
        private ArrayList mBalanceOfPlays;

        public TeamGamesSummery(Team pTeam, GameCollection pGames) {
            ivTeam = pTeam;
            ivGames = pGames;
            ivDivision = pTeam.getDivision();
            mBalanceOfPlays = new ArrayList();
            collectTeamMatchupInfo();
        }


        /// <summary>
        /// This method gathers information about team match quantities
        /// based on Divisional team list.
        /// </summary>
        private void collectTeamMatchupInfo() {
            new ArrayList();
            MatchupBalanceIndicator aInd = null;
            // Every team in the division except ivTeam gets one indicator, so a division of six
            // teams yields five entries.
            foreach (Team aOppTeam in ivDivision.getTeamCollection()) {
                if (!(ivTeam.equals(aOppTeam))) {
                    aInd = new MatchupBalanceIndicator { ivTeam = ivTeam, Opponent = aOppTeam };
                    mBalanceOfPlays.Add(aInd);
                }
            }
        }
        /// <summary>
        /// This method returns collection of MatchupBalanceIndicator objects for all division teams,
        /// list sorted by number of matches(Ascending),
        /// </summary>
        /// <returns></returns>
        public ArrayList getSortedMatchups() {
            // Passing the whole division keeps every entry, because each opponent in
            // mBalanceOfPlays comes from that same division.
            return getSortedMatchups(new ArrayList(ivDivision.getTeamCollection()));
        }
        /// <summary>
        /// Linear search with Team.equals that stops at the first hit; an empty list yields false.
        /// </summary>
        private bool isTeamInList(Team pTeam, ArrayList pForOpponents) {
            int i = 0;
            bool aIsFound = false;
            for (i = 0; ((i <= pForOpponents.Count - 1) && (!(aIsFound))); i++) {
                if (pTeam.equals((Team)pForOpponents[i])) { aIsFound = true; }
            }
            return aIsFound;
        }
        /// <summary>
        /// Sorts by opponent ID
        /// </summary>
        /// <param name="pSortThis"></param>
        private void sortByOpponent(ref ArrayList pSortThis) {
            // Exchange sort in place: each position i is compared with every later j and swapped
            // when i's opponent ID is larger, which leaves IDs ascending.
            MatchupBalanceIndicator aTempMatchUp;
            for (int i = 0; i < (pSortThis.Count - 1); i++) {
                for (int j = i + 1; j < pSortThis.Count; j++) {
                    if (((MatchupBalanceIndicator)pSortThis[i]).Opponent.getID() > ((MatchupBalanceIndicator)pSortThis[j]).Opponent.getID()) {
                        aTempMatchUp = (MatchupBalanceIndicator)pSortThis[j];
                        pSortThis[j] = pSortThis[i];
                        pSortThis[i] = aTempMatchUp;
                    }
                }
            }
        }

        /// <summary>
        /// Specify an opponent team collection to sort game ups in the collection.
        /// This method returns collection of MatchupBalanceIndicator objects whose opponent is in the given collection,
        /// list sorted by number of matches(Ascending),
        /// </summary>
        /// <param name="pForOpponents"></param>
        /// <returns></returns>
        public ArrayList getSortedMatchups(ArrayList pForOpponents) {

            MatchupBalanceIndicator aTempMatchUp;
            // New list holding the same indicator objects as mBalanceOfPlays, limited to opponents
            // found in pForOpponents. An opponent listed twice in pForOpponents still appears
            // once, because the filter walks mBalanceOfPlays rather than pForOpponents.
            ArrayList aNoDupesList = new ArrayList();
            foreach (MatchupBalanceIndicator aMatch in mBalanceOfPlays) {
                if (this.isTeamInList(aMatch.Opponent, pForOpponents)) { aNoDupesList.Add(aMatch); }
            }

            //Sort by match count
            for (int i = 0; i < (aNoDupesList.Count - 1); i++) {
                for (int j = i + 1; j < aNoDupesList.Count; j++) {
                    if (((MatchupBalanceIndicator)aNoDupesList[i]).getMatchCnt() > ((MatchupBalanceIndicator)aNoDupesList[j]).getMatchCnt()) {
                        aTempMatchUp = (MatchupBalanceIndicator)aNoDupesList[j];
                        aNoDupesList[j] = aNoDupesList[i];
                        aNoDupesList[i] = aTempMatchUp;
                    }
                }
            }
            //Sort by total opponent game count
            for (int i = 0; i < (aNoDupesList.Count - 1); i++) {
                for (int j = i + 1; j < aNoDupesList.Count; j++) {
                    if ((((MatchupBalanceIndicator)aNoDupesList[i]).getMatchCnt() == ((MatchupBalanceIndicator)aNoDupesList[j]).getMatchCnt())
                         && (((MatchupBalanceIndicator)aNoDupesList[i]).getTotalOpponentGameCnt() > ((MatchupBalanceIndicator)aNoDupesList[j]).getTotalOpponentGameCnt())) {
                        aTempMatchUp = (MatchupBalanceIndicator)aNoDupesList[j];
                        aNoDupesList[j] = aNoDupesList[i];
                        aNoDupesList[i] = aTempMatchUp;
                    }
                }
            }
            //Sort by repeat opponent game count
            for (int i = 0; i < (aNoDupesList.Count - 1); i++) {
                for (int j = i + 1; j < aNoDupesList.Count; j++) {
                    if ((((MatchupBalanceIndicator)aNoDupesList[i]).getMatchCnt() == ((MatchupBalanceIndicator)aNoDupesList[j]).getMatchCnt())
                         && (((MatchupBalanceIndicator)aNoDupesList[i]).getTotalOpponentGameCnt() == ((MatchupBalanceIndicator)aNoDupesList[j]).getTotalOpponentGameCnt())
                         && (((MatchupBalanceIndicator)aNoDupesList[i]).getRepeatOpponentGameCnt() > ((MatchupBalanceIndicator)aNoDupesList[j]).getRepeatOpponentGameCnt()))
                    {
                        aTempMatchUp = (MatchupBalanceIndicator)aNoDupesList[j];
                        aNoDupesList[j] = aNoDupesList[i];
                        aNoDupesList[i] = aTempMatchUp;
                    }
                }
            }

            //Sort by opponent ID
            for (int i = 0; i < (aNoDupesList.Count - 1); i++) {
                for (int j = i + 1; j < aNoDupesList.Count; j++) {
                    if ((((MatchupBalanceIndicator)aNoDupesList[i]).getMatchCnt() == ((MatchupBalanceIndicator)aNoDupesList[j]).getMatchCnt())
                         && (((MatchupBalanceIndicator)aNoDupesList[i]).getTotalOpponentGameCnt() == ((MatchupBalanceIndicator)aNoDupesList[j]).getTotalOpponentGameCnt())
                         && (((MatchupBalanceIndicator)aNoDupesList[i]).getRepeatOpponentGameCnt() == ((MatchupBalanceIndicator)aNoDupesList[j]).getRepeatOpponentGameCnt())
                         &&(((MatchupBalanceIndicator)aNoDupesList[i]).Opponent.getID() > ((MatchupBalanceIndicator)aNoDupesList[j]).Opponent.getID())    ){
                        aTempMatchUp = (MatchupBalanceIndicator)aNoDupesList[j];
                        aNoDupesList[j] = aNoDupesList[i];
                        aNoDupesList[i] = aTempMatchUp;
                    }
                }
            }

            // Empty when pForOpponents is empty or none of its teams has an entry.
            return aNoDupesList;
        }

        /// <summary>
        /// The summery applies to this collection of games (all for some team)
        /// List of all the games of this team.
        /// </summary>
        /// <returns></returns>
        public ArrayList getGames() {
            // Fetched again on every call; the home, away and balance methods below each fetch it
            // once more.
            return ivGames.getGames(this.ivTeam);
        }
        public ArrayList getHomeGames() {
            ArrayList aHomeGames = new ArrayList();
            foreach (Game aGame in this.getGames()) {
                // A game counts as home only when ivTeam is its home team, judged by Team.equals.
                if (aGame.getHomeTeam().equals(this.ivTeam)) { aHomeGames.Add(aGame); }
            }
            return aHomeGames;
        }
        public ArrayList getAwayGames() {
            ArrayList aAwayGames = new ArrayList();
            foreach (Game aGame in this.getGames()) {
                if (aGame.getAwayTeam().equals(this.ivTeam)) { aAwayGames.Add(aGame); }
            }
            return aAwayGames;
        }
        /// <summary>
        /// +=More away games, -=More Home Games, 0=Even
        /// </summary>
        /// <returns></returns>
        public int getHomeAwayBalance() {
            // Example: 5 away games and 3 home games give 2; 3 away games and 5 home games give
            // -2.
            return this.getAwayGames().Count - this.getHomeGames().Count;
        }
    }
}

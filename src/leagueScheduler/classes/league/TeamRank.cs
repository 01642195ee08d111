/*
 * One team's standing, counted from its games when the rank is made: wins, losses and ties from
 * the recorded results (HOME_WIN, AWAY_WIN, TIE), the points scored for and against in those
 * games, and the ranking points the league's RankingPoints give for that record. Unplayed,
 * cancelled, rained-out, to-be-determined and exhibition games do not count.
 */
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.league
{
    public class TeamRank
    {
        private int ivWins;
        private int ivLosses;
        private int ivTies;
        private int ivPointsFor;
        private int ivPointsAgainst;
        private int ivRankingPoints;

        public TeamRank(Team pTeam)
        {
            bool isHome;
            foreach (Game g in pTeam.getGames())
            {
                isHome = g.getHomeTeam().equals(pTeam);
                if (g.getGameState() == GAME_STATE.HOME_WIN)
                {
                    if (isHome) { ivWins++; } else { ivLosses++; }
                }
                else if (g.getGameState() == GAME_STATE.AWAY_WIN)
                {
                    if (isHome) { ivLosses++; } else { ivWins++; }
                }
                else if (g.getGameState() == GAME_STATE.TIE)
                {
                    ivTies++;
                }
                else
                {
                    continue;
                }

                ivPointsFor += isHome ? g.getHomeScore() : g.getAwayScore();
                ivPointsAgainst += isHome ? g.getAwayScore() : g.getHomeScore();
            }

            RankingPoints lPoints = Global.ivLeague.getRankingPoints();
            ivRankingPoints = ivWins * lPoints.WinPoints + ivLosses * lPoints.LossPoints
                + ivTies * lPoints.TiePoints;
        }

        public int RankingPoints
        {
            get { return ivRankingPoints; }
        }

        public int Wins
        {
            get { return ivWins; }
        }

        public int Losses
        {
            get { return ivLosses; }
        }

        public int Ties
        {
            get { return ivTies; }
        }

        public int PointsFor
        {
            get { return ivPointsFor; }
        }

        public int PointsAgainst
        {
            get { return ivPointsAgainst; }
        }
    }
}

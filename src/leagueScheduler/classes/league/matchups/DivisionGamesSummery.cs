/*
 * Recommends the next game for a team by choosing an opponent from per-team matchup summaries kept
 * in a hashtable keyed by team ID, then deciding who hosts. Each public recommend method first
 * asks one of the doHomeFor methods whether the team should host. It passes that flag by reference
 * to recommendOpponent or forceRecommendOpponent, which may flip it while searching, and then
 * builds a Game with home and away set from the final flag. The plain search skips opponents whose
 * game limits are reached and can return null, while the forced search ignores those limits.
 * Crossplay searches try conferences in order of fewest games, and the filtered search drops
 * opponents whose would-be host has no allowed field.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.utility;


namespace leagueScheduler.classes.league.matchups
{
    /// <summary>
    /// The DivisionGamesSummery stores and evaluates game balances between teams.
    /// </summary>
    public class DivisionGamesSummery
    {
        #region MEMBERS
        /// <summary>
        /// Every lookup below uses the result without a null check, so each team passed in, and
        /// each opponent in its matchups, needs an entry here.
        /// </summary>
        private Hashtable ivSumHs;              // each team will be stored in a TeamGamesSummery
        /// <summary>
        /// Supplies the team collection, game settings and conference usage that drive the rules,
        /// and is the division each new Game is created for.
        /// </summary>
        private leagueScheduler.classes.league.division.Division ivDivision;
        #endregion

        /// <summary>
        /// Builds one summery per team, all over the division's master game list, so every
        /// recommendation reads the games added so far.
        /// </summary>
        public DivisionGamesSummery(leagueScheduler.classes.league.division.Division pDivision)
        {
            ivDivision = pDivision;
            ivSumHs = new Hashtable();
            foreach (Team aTeam in pDivision.getTeamCollection())
            {
                ivSumHs[aTeam.getID()] = new TeamGamesSummery(aTeam, pDivision.getGames());
            }
        }


        #region PUBLIC METHODS
        /// <summary>
        /// Uses the non-forced search, so null comes back once every candidate has hit a game
        /// limit.
        /// </summary>
        public Game recommendCrossplayGame(Team pTeam)
        {
            return recommendCrossplayGame(pTeam, false);
        }
        /// <summary>
        /// Tries the allowed crossplay conferences one by one, fewest games for this team first,
        /// and stops at the first that yields an opponent.
        /// </summary>
        public Game recommendCrossplayGame(Team pTeam, bool pForceRecommend)
        {
            bool isHomeTeam = false;             // the team in the foreground, used by recommendOpponent to determine opp who has not been seen as often at home

            Team vRecommendedOpponent = null;       // set by recommendOpponent if everything checks out
            Game vRecommendedGame = null;           // homeTeam and awayTeam are set to recommendOpponent after determining isHomeTeam
            isHomeTeam = doHomeForNextCrossplayGame(pTeam);

            // find the conf with the fewest crossplay games and get an opponent from it
            ArrayList contsSortedByGames = sortConfsByGamesPlayed(pTeam);

            // The same isHomeTeam variable goes to each conference by reference, so a role flipped
            // during one conference's search carries into the next one and into the final
            // home/away choice.
            for (int i = 0; i < contsSortedByGames.Count && vRecommendedOpponent == null; ++i)
            {
                if (pForceRecommend)
                {
                    vRecommendedOpponent = forceRecommendOpponent(pTeam, (Conference)contsSortedByGames[i], ref isHomeTeam);
                }
                else
                {
                    vRecommendedOpponent = recommendOpponent(pTeam, (Conference)contsSortedByGames[i], ref isHomeTeam);
                }
            }

            // isHomeTeam is read after the search because the search may have flipped it; true
            // makes pTeam the host.
            if (isHomeTeam && vRecommendedOpponent != null)
            {
                vRecommendedGame = new Game(ivDivision);
                vRecommendedGame.setHomeTeam(pTeam);
                vRecommendedGame.setAwayTeam(vRecommendedOpponent);
            }
            else if (vRecommendedOpponent != null)
            {
                vRecommendedGame = new Game(ivDivision);
                vRecommendedGame.setHomeTeam(vRecommendedOpponent);
                vRecommendedGame.setAwayTeam(pTeam);
            }
            else
            {
                // Reached when no allowed conference offered an opponent, which includes an empty
                // allowed list.
                vRecommendedGame = null;
            }

            return vRecommendedGame;
        }
        public Game recommendInnerplayGame(Team pTeam)
        {
            return recommendInnerplayGame(pTeam, false);
        }
        /// <summary>
        /// Same flow as the crossplay version, but only the team's own conference is searched and
        /// the starting role comes from doHomeForNextInnerplayGame.
        /// </summary>
        public Game recommendInnerplayGame(Team pTeam, bool pForceRecommend)
        {
            bool isHomeTeam = false;             // the team in the foreground, used by recommendOpponent to determine opp who has not been seen as often at home

            Team vRecommendedOpponent = null;       // set by recommendOpponent if everything checks out
            Game vRecommendedGame = null;           // homeTeam and awayTeam are set to recommendOpponent after determining isHomeTeam
            isHomeTeam = doHomeForNextInnerplayGame(pTeam);

            // recommend an opponent and arrange home and away teams
            // based on who has been seen most often
            if (pForceRecommend)
            {
                // The forced search returns an opponent even when game limits are reached, so only
                // an empty matchup list gives null here.
                vRecommendedOpponent = forceRecommendOpponent(pTeam, pTeam.getConference(), ref isHomeTeam);
            }
            else
            {
                vRecommendedOpponent = recommendOpponent(pTeam, pTeam.getConference(), ref isHomeTeam);
            }

            if (isHomeTeam && vRecommendedOpponent != null)
            {
                vRecommendedGame = new Game(ivDivision);
                vRecommendedGame.setHomeTeam(pTeam);
                vRecommendedGame.setAwayTeam(vRecommendedOpponent);
            }
            else if (vRecommendedOpponent != null)
            {
                vRecommendedGame = new Game(ivDivision);
                vRecommendedGame.setHomeTeam(vRecommendedOpponent);
                vRecommendedGame.setAwayTeam(pTeam);
            }
            else
            {
                vRecommendedGame = null;
            }

            return vRecommendedGame;
        }
        public Game recommendGameWithFilters(Team pTeam, ArrayList pAllowedFields, ArrayList pAllowedTeams)
        {
            return recommendGameWithFilters(pTeam, pAllowedFields, pAllowedTeams, false);
        }
        /// <summary>
        /// Recommends a game among pAllowedTeams where the host must own one of pAllowedFields, and
        /// a team with no home fields counts as owning all. If pTeam cannot host, it is fixed as
        /// the away team and opponents that cannot host either are dropped first. Otherwise the
        /// usual home/away choice applies, and if every candidate fails the field test the search
        /// is rerun once over all of pTeam's matchups.
        /// </summary>
        public Game recommendGameWithFilters(Team pTeam, ArrayList pAllowedFields, ArrayList pAllowedTeams, bool pForcedRecommend)
        {
            bool isHomeTeam = false;             // the team in the foreground, used by recommendOpponent to determine opp who has not been seen as often at home
            // Lets the non-forced search flip the home/away role, and allows one rerun with the
            // unfiltered matchup list after the filtered list empties.
            bool forceRandomAwayTeam = true;

            Team vCurrOpp = null;
            Team vHomeTeam = null;                  // the team the game is played at
            Game vRecommendedGame = null;

            TeamGamesSummery currTGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            // Working list of candidates narrowed to the allowed teams; entries are removed from
            // it as they fail the field test, which is what lets the loop below end.
            ArrayList matchups = currTGS.getSortedMatchups(pAllowedTeams);

            // A team without an allowed field can only travel, so its role is fixed to away and
            // flipping is disabled.
            if (!hasTeamAllowedFields(pAllowedFields, pTeam))
            {
                isHomeTeam = false;
                forceRandomAwayTeam = false;
                foreach (Team opp in pAllowedTeams)
                {
                    if (!opp.equals(pTeam))
                    {
                        if (!hasTeamAllowedFields(pAllowedFields, opp))
                        {
                            // An opponent that cannot host either could never meet pTeam under
                            // these filters, so it is removed before searching.
                            removeFromMatchupList(matchups, opp);
                        }
                    }
                }
            }
            else
            {
                isHomeTeam = doHomeForNextGame(pTeam);
                forceRandomAwayTeam = true;
            }

            // Each pass either builds a game, removes one opponent, or clears the list; the single
            // reload happens only while forceRandomAwayTeam is true and then sets it false.
            while (vRecommendedGame == null && matchups.Count > 0)
            {
                if (pForcedRecommend)
                {
                    // The forced search is always allowed to flip the role here, whatever
                    // forceRandomAwayTeam holds.
                    vCurrOpp = forceRecommendOpponent(pTeam, matchups, ref isHomeTeam, true);
                }
                else
                {
                    vCurrOpp = recommendOpponent(pTeam, matchups, ref isHomeTeam, forceRandomAwayTeam);
                }

                if (vCurrOpp != null)
                {
                    if (isHomeTeam)
                    {
                        vHomeTeam = pTeam;
                    }
                    else
                    {
                        vHomeTeam = vCurrOpp;
                    }
                    // Only the host's fields matter, and the host follows the flag as the search
                    // left it.
                    if (!hasTeamAllowedFields(pAllowedFields, vHomeTeam))
                    {
                        // Removes the opponent whose pairing needs a host without allowed fields;
                        // the next pass searches the shorter list.
                        removeFromMatchupList(matchups, vCurrOpp);
                        if (matchups.Count == 0)
                        {
                            // give it one more round (ignore increase away team range) if all permutations are exhausted
                            if (forceRandomAwayTeam)
                            {
                                forceRandomAwayTeam = false;
                                // This reload uses the overload without a team list, so the last
                                // round is no longer limited to pAllowedTeams and removed
                                // opponents return; isHomeTeam keeps whatever value the search
                                // left in it.
                                matchups = currTGS.getSortedMatchups();
                            }
                        }
                    }
                    else
                    {
                        // arrange home and away teams based on who has been seen most often
                        if (isHomeTeam)
                        {
                            vRecommendedGame = new Game(ivDivision);
                            vRecommendedGame.setHomeTeam(pTeam);
                            vRecommendedGame.setAwayTeam(vCurrOpp);
                        }
                        else
                        {
                            vRecommendedGame = new Game(ivDivision);
                            vRecommendedGame.setHomeTeam(vCurrOpp);
                            vRecommendedGame.setAwayTeam(pTeam);
                        }
                    }
                }
                else
                {
                    // A null opponent means no candidate remains under the game limits, so
                    // clearing the list ends the loop with a null result.
                    matchups.Clear();
                }
            }

            return vRecommendedGame;
        }
        /// <summary>
        /// Rebuilds the list in place and keeps its order, so the caller's ArrayList sees the
        /// removal; every entry whose Opponent is pToDelete is removed.
        /// </summary>
        private static void removeFromMatchupList(ArrayList pMatchups, Team pToDelete)
        {
            ArrayList newMatchups = new ArrayList();
            for (int i = 0; i < pMatchups.Count; i++)
            {
                // The casts to object force a reference comparison rather than any == operator
                // Team may define.
                if (!((object)((MatchupBalanceIndicator)pMatchups[i]).Opponent == (object)pToDelete))
                {
                    newMatchups.Add(pMatchups[i]);
                }
            }

            pMatchups.Clear();
            for(int i = 0; i < newMatchups.Count; i++)
            {
                pMatchups.Add(newMatchups[i]);
            }
        }
        /// <summary>
        /// Returns true when pTeam has no home fields, or when at least one field in pAllowedFields
        /// appears in its home field list (IndexOf, so matched by Equals). An empty pAllowedFields
        /// fails every team that has home fields.
        /// </summary>
        private static bool hasTeamAllowedFields(ArrayList pAllowedFields, Team pTeam)
        {
            bool canFindAllowedField = false;
            if (pTeam.getHomeFields().Count == 0)
            {
                canFindAllowedField = true;    // permit the team to play at all fields if no homefield has been set
            }
            else
            {
                foreach (Field f in pAllowedFields)
                {
                    if (pTeam.getHomeFields().IndexOf(f) >= 0)
                    {
                        canFindAllowedField = true;
                    }
                }
            }
            return canFindAllowedField;
        }
        public Game recommendGame(Team pTeam)
        {
            return recommendGame(pTeam, false);
        }
        /// <summary>
        /// General version that searches all of pTeam's matchups in any conference, using
        /// doHomeForNextGame for the starting role.
        /// </summary>
        public Game recommendGame(Team pTeam, bool pForceRecommend)
        {
            bool isHomeTeam = false;             // the team in the foreground, used by recommendOpponent to determine opp who has not been seen as often at home

            Team vRecommendedOpponent = null;       // set by recommendOpponent if everything checks out
            Game vRecommendedGame = null;           // homeTeam and awayTeam are set to recommendOpponent after determining isHomeTeam

            isHomeTeam = doHomeForNextGame(pTeam);

            if (pForceRecommend)
            {
                vRecommendedOpponent = forceRecommendOpponent(pTeam, ref isHomeTeam);
            }
            else
            {
                vRecommendedOpponent = recommendOpponent(pTeam, ref isHomeTeam);
            }
            if (isHomeTeam && vRecommendedOpponent != null)
            {
                vRecommendedGame = new Game(ivDivision);
                vRecommendedGame.setHomeTeam(pTeam);
                vRecommendedGame.setAwayTeam(vRecommendedOpponent);
            }
            else if(vRecommendedOpponent != null)
            {
                vRecommendedGame = new Game(ivDivision);
                vRecommendedGame.setHomeTeam(vRecommendedOpponent);
                vRecommendedGame.setAwayTeam(pTeam);
            }
            else
            {
                vRecommendedGame = null;
            }
            return vRecommendedGame;
        }
        /// <summary>
        /// Returns whether pTeam should host next. A nonzero home/away balance decides directly,
        /// and a zero balance falls back to the team's position in the division so that
        /// neighbouring positions get opposite roles.
        /// </summary>
        public bool doHomeForNextGame(Team pTeam)
        {
            bool isHomeTeam = false;                       // the team in the foreground over the list
            int count = 0;
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            int vHomeAwayBalance = teamGS.getHomeAwayBalance();

            if (vHomeAwayBalance == 0)
            {
                // p0  p1
                // p8  p7

                // since we determine the home team by its position it is
                // sufficient to make only N-1 matchups, since N-1 matchups involve all teams, since one is off... As a
                // countermeasure we swich home and away team from matchup to matchup "invertHomeAway" == TRUE

                isHomeTeam = !MathUtils.isOdd(ivDivision.getTeamCollection().getIndex(pTeam));
                // Example: index 4 is even, so home; with invertHomeAway set it becomes away.
                if (ivDivision.getGameSettings().getInvertHomeAway()) isHomeTeam = !isHomeTeam;
                // No round flip before the team's first game.
                if (pTeam.getGames().Count > 0)
                {
                    // ... but when the game is repeated, the home and away team must change
                    // also
                    count = System.Convert.ToUInt16(pTeam.getGames().Count / (ivDivision.getTeamCollection().Count - 1));
                    // count is completed rounds, games divided by N-1 and truncated. Example with
                    // 10 teams: 9 games give 1, odd, so the role flips, and 18 give 2, so it does
                    // not. The divisor needs at least two teams in the division.
                    if (MathUtils.isOdd(count))
                    {
                        isHomeTeam = !isHomeTeam;
                    }
                }
            }
            else if (vHomeAwayBalance < 0)      // home average is smaller than away
            {
                // A negative balance sends the team away next and a positive one makes it host, as
                // in the two other doHomeFor methods.
                isHomeTeam = false;
            }
            else                            // home average is bigger than away (isHomeTeam == TRUE)
            {
                isHomeTeam = true;
            }

            return isHomeTeam;
        }
        /// <summary>
        /// Same rule as doHomeForNextGame, scoped to the conference: the position is the index in
        /// the conference team list, and rounds are counted from all innerplay games of the
        /// conference rather than from pTeam's own games.
        /// </summary>
        public bool doHomeForNextInnerplayGame(Team pTeam)
        {
            bool isHomeTeam = false;                       // the team in the foreground over the list
            int count = 0;
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            int vHomeAwayBalance = teamGS.getHomeAwayBalance();
            Conference conf = pTeam.getConference();
            
            if (vHomeAwayBalance == 0)
            {
                // p0  p1
                // p8  p7

                // since we determine the home team by its position it is
                // sufficient to make only N-1 matchups, since N-1 matchups involve all teams, since one is off... As a
                // countermeasure we swich home and away team from matchup to matchup "invertHomeAway" == TRUE

                isHomeTeam = !MathUtils.isOdd(conf.getTeams().IndexOf(pTeam));
                if (ivDivision.getGameSettings().getInvertHomeAway()) isHomeTeam = !isHomeTeam;
                if (pTeam.getGames().Count > 0)
                {
                    // ... but when the game is repeated, the home and away team must change
                    // also
                    count = System.Convert.ToUInt16(conf.getInnerplayGames().Count / (conf.getTeams().Count - 1));
                    // Example: 6 conference teams and 12 innerplay games give 12 / 5 = 2, even, so
                    // the position-based role stands; the conference needs at least two teams.
                    if (MathUtils.isOdd(count))
                    {
                        isHomeTeam = !isHomeTeam;
                    }
                }
            }
            else if (vHomeAwayBalance < 0)      // home average is smaller than away
            {
                isHomeTeam = false;
            }
            else                            // home average is bigger than away (isHomeTeam == TRUE)
            {
                isHomeTeam = true;
            }

            return isHomeTeam;
        }
        /// <summary>
        /// Crossplay variant: the position comes from the division team collection, and rounds are
        /// the conference's crossplay games divided by the total team count of all allowed
        /// crossplay conferences. Unlike the other two, the flip is applied even before the team's
        /// first game.
        /// </summary>
        public bool doHomeForNextCrossplayGame(Team pTeam)
        {
            bool isHomeTeam = false;                       // the team in the foreground over the list
            int count = 0;
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            int vHomeAwayBalance = teamGS.getHomeAwayBalance();
            Conference conf = pTeam.getConference();

            if (vHomeAwayBalance == 0)
            {
                // p0  p1
                // p8  p7

                // since we determine the home team by its position it is
                // sufficient to make only N-1 matchups, since N-1 matchups involve all teams, since one is off... As a
                // countermeasure we swich home and away team from matchup to matchup "invertHomeAway" == TRUE

                isHomeTeam = !MathUtils.isOdd(ivDivision.getTeamCollection().getIndex(pTeam));
                if (ivDivision.getGameSettings().getInvertHomeAway()) isHomeTeam = !isHomeTeam;

                // Example: allowed conferences of 4 and 5 teams give 9, so 12 crossplay games give
                // 1 (odd, flip) and 20 give 2 (no flip). At least one team must sit in an allowed
                // conference, or the division is by zero.
                int totalOppConfTeamCount = 0;
                foreach (Conference c in conf.getAllowedCrossplayList())
                {
                    totalOppConfTeamCount += c.getTeams().Count;
                }
                count = System.Convert.ToUInt16(conf.getCrossplayGames().Count / totalOppConfTeamCount);
                if (MathUtils.isOdd(count))
                {
                    isHomeTeam = !isHomeTeam;
                }
            }
            else if (vHomeAwayBalance < 0)      // home average is smaller than away
            {
                isHomeTeam = false;
            }
            else                            // home average is bigger than away (isHomeTeam == TRUE)
            {
                isHomeTeam = true;
            }

            return isHomeTeam;
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Orders pTeam's allowed crossplay conferences ascending by how many of pTeam's games sit
        /// in each conference's crossplay collection, with ties broken ascending by that
        /// collection's total size. The list from getAllowedCrossplayList is reordered directly,
        /// with no copy made here. Example: A holding 2 of pTeam's games, and B and C holding 1
        /// each with totals 8 and 5, end as C, B, A.
        /// </summary>
        private ArrayList sortConfsByGamesPlayed(Team pTeam)
        {
            ArrayList confs;
            Conference c1;
            Conference c2;

            confs = new ArrayList();
            c1 = pTeam.getConference();
            c2 = pTeam.getConference();

            // first get all the confs
            confs = pTeam.getConference().getAllowedCrossplayList();

            // sort by games played
            for (int i = 0; i < confs.Count - 1; ++i)
            {
                // Exchange sort: after each pass of i the smallest remaining count sits at i; j
                // starts at i, so an element is also compared with itself without effect.
                for (int j = i; j < confs.Count; ++j)
                {
                    c1 = (Conference)confs[i];
                    c2 = (Conference)confs[j];

                    if (c1.getCrossplayGames().getGames(pTeam).Count > c2.getCrossplayGames().getGames(pTeam).Count)
                    {
                        confs[j] = c1;
                        confs[i] = c2;
                    }
                }
            }

            // sort by total games (for ties)
            for (int i = 0; i < confs.Count - 1; ++i)
            {
                // This pass swaps only pairs with equal primary counts, so the first ordering
                // holds and only ties are reordered.
                for (int j = i; j < confs.Count; ++j)
                {
                    c1 = (Conference)confs[i];
                    c2 = (Conference)confs[j];

                    if (c1.getCrossplayGames().getGames(pTeam).Count == c2.getCrossplayGames().getGames(pTeam).Count
                     && c1.getCrossplayGames().Count   >  c2.getCrossplayGames().Count)
                    {
                        confs[j] = c1;
                        confs[i] = c2;
                    }
                }
            }

            return confs;
        }
        /// <summary>
        /// Searches all of pTeam's matchups, with one retry using the flipped role allowed.
        /// </summary>
        public Team recommendOpponent(Team pTeam, ref bool pIsHomeRecommended)
        {
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            ArrayList sortedMaUps = teamGS.getSortedMatchups();
            return recommendOpponent(pTeam, sortedMaUps, ref pIsHomeRecommended, true);
        }
        /// <summary>
        /// Restricts candidates to the teams of pTargetOpponentConf before searching.
        /// </summary>
        public Team recommendOpponent(Team pTeam, Conference pTargetOpponentConf, ref bool pIsHomeRecommended)
        {
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            ArrayList sortedMaUps = teamGS.getSortedMatchups(pTargetOpponentConf.getTeams());
            return recommendOpponent(pTeam, sortedMaUps, ref pIsHomeRecommended, true);
        }
        private Team recommendOpponent(Team pTeam, ArrayList pSortedMaUps, ref bool pIsHomeRecommended, bool forceRandomAwayTeam)
        {
            TeamGamesSummery currOppSum = null;

            MatchupBalanceIndicator currTeamIno = null;
            int i = 0;
            Team recGameTeam = null;                            // a possible opponent
            Team minMatchupsTeam = null;
            bool suitableOpponentFound = false;

            // Starts far above any real count so the first entry always qualifies; after that only
            // entries whose count is no greater than the lowest seen so far are considered.
            int minMatchupCnt = 99999;
            for (; !suitableOpponentFound && i < pSortedMaUps.Count; ++i)
            {
                currTeamIno = (MatchupBalanceIndicator)pSortedMaUps[i];
                // as it turned out handling zeros here works pretty much fine even for def. balancing
                if (currTeamIno.getMatchCnt() <= minMatchupCnt)
                {
                    minMatchupCnt = currTeamIno.getMatchCnt();
                    // Pairings blocked by a game limit are skipped; the first unblocked one is
                    // kept as the fallback minMatchupsTeam.
                    if (!mustPlayInnerplayGame(pTeam, currTeamIno.Opponent))
                    {
                        recGameTeam = currTeamIno.Opponent;
                        if (minMatchupsTeam == null)
                        {
                            minMatchupsTeam = recGameTeam;
                        }
                        // An entry fits when the pair's balance agrees with the wanted role (>= 0
                        // to host, <= 0 to travel) and the opponent's own balance leans the other
                        // way. Example: wanting home, pair balance 1 with opponent balance -1
                        // fits, and opponent balance 2 does not.
                        if (currTeamIno.getHomeAwayBalance() >= 0 && pIsHomeRecommended == true
                         || currTeamIno.getHomeAwayBalance() <= 0 && pIsHomeRecommended == false)
                        {
                            currOppSum = (TeamGamesSummery)ivSumHs[recGameTeam.getID()];
                            if (currOppSum.getHomeAwayBalance() >= 0 && pIsHomeRecommended == false
                             || currOppSum.getHomeAwayBalance() <= 0 && pIsHomeRecommended == true)
                            {
                                suitableOpponentFound = true;
                            }
                        }
                    }
                }
            }

            if (recGameTeam != null)
            {
                // With no fit, retries allowed and pTeam's own balance even, the wanted role is
                // flipped through the ref flag and the search runs once more with retries off; the
                // caller sees the flip.
                if (!suitableOpponentFound && forceRandomAwayTeam && !mustPlayInnerplayGame(pTeam, recGameTeam))
                {
                    currOppSum = (TeamGamesSummery)ivSumHs[pTeam.getID()];
                    if (currOppSum.getHomeAwayBalance() == 0)
                    {
                        pIsHomeRecommended = !pIsHomeRecommended;
                        recGameTeam = recommendOpponent(pTeam, pSortedMaUps, ref pIsHomeRecommended, false);
                        if (recGameTeam != null)
                        {
                            suitableOpponentFound = true;
                        }
                    }
                }
                else if (!suitableOpponentFound)
                {
                    // No entry matched the roles, so the first unblocked candidate is taken and
                    // the wanted role is kept.
                    recGameTeam = minMatchupsTeam;
                }
                else if(recGameTeam.getID() != minMatchupsTeam.getID())
                {
                    // When retries are allowed, a fitting team with more total games gives way to
                    // the first candidate, which trades role balance for game-count balance.
                    if (forceRandomAwayTeam && recGameTeam.getGames().Count > minMatchupsTeam.getGames().Count)
                    {
                        recGameTeam = minMatchupsTeam;
                    }
                }
                
                // Final guard: a blocked pairing is never returned, so null means no usable
                // opponent.
                if (recGameTeam != null && mustPlayInnerplayGame(pTeam, recGameTeam))
                {
                    recGameTeam = null;                         // the game limits are reached so we return null
                }
            }
            return recGameTeam;
        }
        /// <summary>
        /// Returns true when the pairing is blocked. That is when either team has reached
        /// gamesPerTeam, or, with conferences in use, when either team has reached its own
        /// conference's required inside games (same conference) or required outside games
        /// (different conferences). Example: gamesPerTeam 10 and an opponent with 10 games give
        /// true.
        /// </summary>
        private bool mustPlayInnerplayGame(Team pTeam, Team pOpp)
        {
            bool mustPlayMatch = false;
            // The total-games limit applies with or without conferences and is checked first.
            if (pOpp.getGames().Count >= ivDivision.getGameSettings().getGamesPerTeam() || pTeam.getGames().Count >= ivDivision.getGameSettings().getGamesPerTeam())
            {
                mustPlayMatch = true;
            }
            else if (ivDivision.usesConferences())
            {
                if (pTeam.getConference().equals(pOpp.getConference()))
                {
                    if (pOpp.getConference().getInnerplayGames().getGames(pOpp).Count >= pOpp.getConference().getRequiredGamesInside()
                     || pTeam.getConference().getInnerplayGames().getGames(pTeam).Count >= pTeam.getConference().getRequiredGamesInside())
                    {
                        mustPlayMatch = true;
                    }
                }
                else
                {
                    if (pOpp.getConference().getCrossplayGames().getGames(pOpp).Count >= pOpp.getConference().getRequiredGamesOutside()
                    || pTeam.getConference().getCrossplayGames().getGames(pTeam).Count >= pTeam.getConference().getRequiredGamesOutside())
                    {
                        mustPlayMatch = true;
                    }
                }
            }
            return mustPlayMatch;
        }
        public Team forceRecommendOpponent(Team pTeam, ref bool pIsHomeRecommended)
        {
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            ArrayList sortedMaUps = teamGS.getSortedMatchups();
            return forceRecommendOpponent(pTeam, sortedMaUps, ref pIsHomeRecommended, true);
        }
        public Team forceRecommendOpponent(Team pTeam, Conference pTargetOpponentConf, ref bool pIsHomeRecommended)
        {
            TeamGamesSummery teamGS = (TeamGamesSummery)ivSumHs[pTeam.getID()];
            ArrayList sortedMaUps = teamGS.getSortedMatchups(pTargetOpponentConf.getTeams());
            return forceRecommendOpponent(pTeam, sortedMaUps, ref pIsHomeRecommended, true);
        }
        /// <summary>
        /// Same search as recommendOpponent without any game-limit checks, so it returns an
        /// opponent whenever pSortedMaUps is not empty, even past the limits. With no role fit it
        /// retries once with the role flipped when pTeam's balance is even, and otherwise falls
        /// back to the first entry.
        /// </summary>
        private Team forceRecommendOpponent(Team pTeam, ArrayList pSortedMaUps, ref bool pIsHomeRecommended, bool forceRandomAwayTeam)
        {
            TeamGamesSummery currOppSum = null;

            MatchupBalanceIndicator currTeamIno = null;
            int i = 0;
            Team recGameTeam = null;                            // a possible opponent
            Team minMatchupsTeam = null;
            bool suitableOpponentFound = false;

            int minMatchupCnt = 99999;
            for (; !suitableOpponentFound && i < pSortedMaUps.Count; ++i)
            {
                currTeamIno = (MatchupBalanceIndicator)pSortedMaUps[i];
                // as it turned out handling zeros here works pretty much fine even for def. recommending
                if (currTeamIno.getMatchCnt() <= minMatchupCnt)
                {
                    minMatchupCnt = currTeamIno.getMatchCnt();
                    // Every entry at the lowest count so far becomes the candidate, without any
                    // limit check.
                    recGameTeam = currTeamIno.Opponent;
                    if (minMatchupsTeam == null)
                    {
                        minMatchupsTeam = recGameTeam;
                    }
                    if (currTeamIno.getHomeAwayBalance() >= 0 && pIsHomeRecommended == true
                     || currTeamIno.getHomeAwayBalance() <= 0 && pIsHomeRecommended == false)
                    {
                        currOppSum = (TeamGamesSummery)ivSumHs[recGameTeam.getID()];
                        if (currOppSum.getHomeAwayBalance() >= 0 && !pIsHomeRecommended
                         || currOppSum.getHomeAwayBalance() <= 0 && pIsHomeRecommended == true)
                        {
                            suitableOpponentFound = true;
                        }
                    }
                }
            }

            if (recGameTeam != null)
            {
                if (!suitableOpponentFound)
                {
                    currOppSum = (TeamGamesSummery)ivSumHs[pTeam.getID()];
                    if (currOppSum.getHomeAwayBalance() == 0 && forceRandomAwayTeam)
                    {
                        pIsHomeRecommended = !pIsHomeRecommended;
                        recGameTeam = forceRecommendOpponent(pTeam, pSortedMaUps, ref pIsHomeRecommended, false);
                        if (recGameTeam != null)
                        {
                            suitableOpponentFound = true;
                        }
                        else
                        {
                            // This fallback keeps the role flipped by the retry.
                            recGameTeam = minMatchupsTeam;
                        }
                    }
                    else 
                    {
                        recGameTeam = minMatchupsTeam;
                    }
                }
                else if (recGameTeam.getID() != minMatchupsTeam.getID() && recGameTeam.getGames().Count > minMatchupsTeam.getGames().Count)
                {
                    recGameTeam = minMatchupsTeam;
                }
            }

            return recGameTeam;
        }
        #endregion
    }
}

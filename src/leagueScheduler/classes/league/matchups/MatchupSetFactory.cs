/*
 * Groups a division's games into matchup sets in which no team plays twice. Existing games go into
 * the first set where both teams are free. Otherwise the recursive addGameToMatchupSet moves the
 * game into a set, bumps out the clashing games and re-places them, with a MatchupSetMoveHistory
 * recording moves and fixed games across the recursion. createPreppedOddGameMatchupSets instead
 * builds new games from rotations of the team list made by sortTeams, with one column of those
 * rotations per set, and adds every game it creates to the division.
 */
using System;
using leagueScheduler.classes.league.division;
using System.Collections;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.league.matchups
{
    public class MatchupSetFactory
    {
        /// <summary>
        /// Repeats passes over pGames, placing only games that no set holds yet, until the sets
        /// hold as many games as pGames; the full list is then appended to the division's matchup
        /// sets.
        /// </summary>
        public static void createMatchupSets(Division pDivision, GameCollection pGames)
        {
            GameSettings _settings = pDivision.getGameSettings();
            ArrayList _matchupSets = new ArrayList();
            int _currentCount = 0;
            int _previousCount = 0;

            // Starts with one empty set per game each team plays; more are appended when placement
            // stalls or shouldAddMatchupSet asks for one.
            for (int i = 0; i < _settings.getGamesPerTeam(); i++)
            {
                _matchupSets.Add(new MatchupSet(pDivision));
            }

            while (filledUpMatchupSets(_matchupSets, pGames))
            {
                // If the last pass met as many unplaced games as the pass before it, that pass
                // placed none, so an empty set is added before retrying. Example: passes meeting 4
                // and then 4 unplaced games add a set, while 4 then 2 does not. _previousCount
                // stays 0 until a pass has met an unplaced game.
                if (_previousCount > 0 && _currentCount == _previousCount)
                {
                    _matchupSets.Add(new MatchupSet(pDivision));
                }

                _previousCount = _currentCount;
                _currentCount = 0;

                foreach (Game _currentGame in pGames)
                {
                    if (!gameIsInMatchupSet(_matchupSets, _currentGame))
                    {
                        _currentCount++;

                        if (shouldAddMatchupSet(_matchupSets, pDivision, _currentGame))
                        {
                            _matchupSets.Add(new MatchupSet(pDivision));
                        }

                        // A game that cannot be placed stays out of every set and is tried again
                        // on the next pass.
                        addGameToMatchupSet(_matchupSets, _currentGame);
                    }
                }
            }

            pDivision.getMatchupSets().add(_matchupSets);
        }

        /// <summary>
        /// Returns true while the sets' total game count differs from pGames.Count, and false once
        /// they match; only counts are compared, not which games are held.
        /// </summary>
        private static bool filledUpMatchupSets(ArrayList pMatchupSets, GameCollection pGames)
        {
            int _count = 0;

            foreach (MatchupSet _set in pMatchupSets)
            {
                _count += _set.Count;
            }

            if (_count == pGames.Count)
            {
                return false;
            }

            return true;
        }

        private static bool gameIsInMatchupSet(ArrayList pMatchupSets, Game pGame)
        {
            bool _found = false;

            foreach (MatchupSet _set in pMatchupSets)
            {
                if (_set.hasGame(pGame))
                {
                    _found = true;
                    break;
                }
            }

            return _found;
        }

        /// <summary>
        /// Returns true when a new empty set should be made before placing pGame. That happens when
        /// pMatchupSets is empty, when every set already holds half the team count of games, or
        /// when no set is free of the home team or none is free of the away team. The home-free and
        /// away-free sets need not be the same set.
        /// </summary>
        private static bool shouldAddMatchupSet(ArrayList pMatchupSets, Division pDivision, Game pGame)
        {
            bool _shouldCreateNewMatchupSet = false;
            // Half the team count, rounded down, is the most games a set holds without a team
            // playing twice: 8 teams give 4, 7 give 3.
            int _numTeamsInDivision = pDivision.getTeamCollection().Count / 2;
            foreach (MatchupSet _matchupSet in pMatchupSets)
            {
                if (_matchupSet.Count < _numTeamsInDivision)
                {
                    _shouldCreateNewMatchupSet = true;
                    break;
                }
            }

            if (_shouldCreateNewMatchupSet)
            {
                bool _homeMatches = true;
                bool _awayMatches = true;
                int _homeCount = 0;
                int _awayCount = 0;

                foreach (MatchupSet _matchupSet in pMatchupSets)
                {
                    _homeMatches = true;
                    _awayMatches = true;

                    foreach (Game _game in _matchupSet)
                    {
                        if (pGame.getHomeTeam().equals(_game.getHomeTeam()) ||
                            pGame.getHomeTeam().equals(_game.getAwayTeam()))
                        {
                            _homeMatches = false;
                        }

                        if (pGame.getAwayTeam().equals(_game.getHomeTeam()) ||
                            pGame.getAwayTeam().equals(_game.getAwayTeam()))
                        {
                            _awayMatches = false;
                        }
                    }

                    if (_homeMatches)
                    {
                        _homeCount++;
                    }

                    if (_awayMatches)
                    {
                        _awayCount++;
                    }

                    if (_homeCount > 0 && _awayCount > 0)
                    {
                        _shouldCreateNewMatchupSet = true;
                        break;
                    }
                }

                // If either team already plays in every set, no set can take the game without a
                // clash, so a new set is asked for.
                if (_homeCount == 0 || _awayCount == 0)
                {
                    _shouldCreateNewMatchupSet = false;
                }
            }

            return !_shouldCreateNewMatchupSet;
        }

        /// <summary>
        /// Adds pGame to the division and places it among the division's sets, first adding a set
        /// if shouldAddMatchupSet asks; if placement still fails it adds another empty set and
        /// returns the result of a retry.
        /// </summary>
        public static bool manualAddGame(Division pDiv, Game pGame)
        {
            pDiv.addGame(pGame);
            // The ArrayList copies the list but holds the same MatchupSet objects, so placing a
            // game through it changes the division's sets; after a set is added to the division
            // the copy is rebuilt to include it.
            ArrayList _matchupSets = new ArrayList(pDiv.getMatchupSets());

            if (shouldAddMatchupSet(_matchupSets, pDiv, pGame))
            {
                pDiv.getMatchupSets().add(new MatchupSet(pDiv));
                _matchupSets = new ArrayList(pDiv.getMatchupSets());
            }

            if (!addGameToMatchupSet(_matchupSets, pGame))
            {
                pDiv.getMatchupSets().add(new MatchupSet(pDiv));
                _matchupSets = new ArrayList(pDiv.getMatchupSets());
                // The new empty set has both teams free, so the retry's first pass can place the
                // game there.
                return addGameToMatchupSet(_matchupSets, pGame);
            }

            return true;
        }

        public static bool addGameToMatchupSet(ArrayList pMatchupSets, Game pGame)
        {
            return addGameToMatchupSet(pMatchupSets, pGame, new MatchupSetMoveHistory());
        }

        /// <summary>
        /// Puts pGame into the first set where neither team plays. Otherwise it tries sets in order
        /// of fewest clashes: it moves pGame in, takes the clashing games out and recursively
        /// re-places them with the same pHistory. Returns whether pGame was placed with every game
        /// it bumped placed again; otherwise the sets are left as they were.
        /// </summary>
        private static bool addGameToMatchupSet(ArrayList pMatchupSets, Game pGame, MatchupSetMoveHistory pHistory)
        {
            bool _addedGame = false;
            MatchupSet _set = null;

            for (int i = 0; i < pMatchupSets.Count && !_addedGame; i++)
            {
                _set = (MatchupSet)(pMatchupSets[i]);
                if (_set.getGames(pGame.getHomeTeam()).Count == 0 &&
                    _set.getGames(pGame.getAwayTeam()).Count == 0)
                {
                    _set.add(pGame);
                    _addedGame = true;
                }
            }

            if (!_addedGame)
            {
                ArrayList _sortedMatchupSets = sortMatchupSetsByGameConflicts(pMatchupSets, pGame);
                ArrayList _matchupSetConflicts = null;
                MatchupSetMove _gameAdd = null;
                bool _addedConflicts = true;

                for (int j = 0; !_addedGame && j < _sortedMatchupSets.Count; j++)
                {
                    _set = (MatchupSet)(_sortedMatchupSets[j]);
                    _matchupSetConflicts = new ArrayList();

                    foreach (Game _conflictingGame in getConflictingGames(_set, pGame))
                    {
                        _matchupSetConflicts.Add(new MatchupSetMove(_conflictingGame, _set, null));
                    }

                    _gameAdd = new MatchupSetMove(pGame, null, _set);

                    // A set is tried only if the history accepts the move for pGame; pGame is
                    // marked fixed while its clashes are moved and unmarked afterwards, whether or
                    // not it was placed.
                    if (pHistory.add(_gameAdd))
                    {
                        pHistory.addFixedGame(pGame);
                        _addedConflicts = true;

                        for (int k = 0; _addedConflicts && k < _matchupSetConflicts.Count; k++)
                        {
                            // Stops at the first clash move the history rejects, which abandons
                            // this set; all of its clash moves are then taken back out of the
                            // history below.
                            _addedConflicts = _addedConflicts && pHistory.add((MatchupSetMove)_matchupSetConflicts[k]);
                        }

                        if (_addedConflicts)
                        {
                            // What each set holds now, so a failed try can put every set back.
                            ArrayList _setsBefore = new ArrayList();
                            foreach (MatchupSet _each in pMatchupSets)
                            {
                                _setsBefore.Add(new ArrayList(_each));
                            }

                            // pGame goes in and the clashing games come out before any
                            // re-placement, so the recursive calls see _set with pGame already in
                            // it.
                            _gameAdd.perform();

                            for (int k = 0; k < _matchupSetConflicts.Count; k++)
                            {
                                ((MatchupSetMove)_matchupSetConflicts[k]).perform();
                            }

                            _addedGame = true;
                            for (int k = 0; _addedGame && k < _matchupSetConflicts.Count; k++)
                            {
                                // Bumped games are re-placed across all sets, not only the sorted
                                // candidates, sharing the history; pGame counts as placed only
                                // when every one of them finds a set.
                                _addedGame = addGameToMatchupSet(pMatchupSets,
                                    ((MatchupSetMove)_matchupSetConflicts[k]).getGame(),
                                    pHistory);
                            }

                            if (!_addedGame)
                            {
                                // Every set gets back what it held: pGame leaves _set, the
                                // clashing games return to it, and bumped games that did find
                                // another set go back with whatever they moved in turn.
                                foreach (MatchupSet _each in pMatchupSets)
                                {
                                    foreach (Game _game in new ArrayList(_each))
                                    {
                                        _each.remove(_game);
                                    }
                                }
                                for (int k = 0; k < pMatchupSets.Count; k++)
                                {
                                    foreach (Game _game in (ArrayList)_setsBefore[k])
                                    {
                                        ((MatchupSet)pMatchupSets[k]).add(_game);
                                    }
                                }
                            }
                        }

                        if (!_addedGame)
                        {
                            // Only the clash moves leave the history; the move for pGame stays
                            // recorded.
                            for (int k = 0; k < _matchupSetConflicts.Count; k++)
                            {
                                pHistory.remove((MatchupSetMove)_matchupSetConflicts[k]);
                            }
                        }

                        pHistory.removeFixedGame(pGame);
                    }
                }
            }

            return _addedGame;
        }

        /// <summary>
        /// Orders sets by how many of their games clash with pGame: zero first, then one, then two,
        /// keeping the original order within each group. Sets with more clashes are dropped.
        /// Example: clash counts 2, 1, 0, 1 for s0 to s3 give s2, s1, s3, s0.
        /// </summary>
        private static ArrayList sortMatchupSetsByGameConflicts(ArrayList pMatchupSets, Game pGame)
        {
            ArrayList _sortedMatchupSets = new ArrayList();

            for (int i = 0; i <= 2; i++)
            {
                for (int j = 0; j < pMatchupSets.Count; j++)
                {
                    if (getConflictingGames((MatchupSet)(pMatchupSets[j]), pGame).Count == i)
                    {
                        _sortedMatchupSets.Add(pMatchupSets[j]);
                    }
                }
            }

            return _sortedMatchupSets;
        }

        private static ArrayList getConflictingGames(MatchupSet pSet, Game pGame)
        {
            ArrayList _list = new ArrayList();

            foreach (Game _game in pSet)
            {
                if (_game.getHomeTeam().equals(pGame.getHomeTeam()) ||
                     _game.getHomeTeam().equals(pGame.getAwayTeam()) ||
                     _game.getAwayTeam().equals(pGame.getHomeTeam()) ||
                     _game.getAwayTeam().equals(pGame.getAwayTeam()))
                {
                    _list.Add(_game);
                }
            }

            return _list;
        }

        public static void showSets(ArrayList pMatchSets)
        {
            string _test = "";

            foreach (MatchupSet _mSet in pMatchSets)
            {
                foreach (Game _game in _mSet)
                {
                    _test += _game.getHomeTeam().getID() + " vs " + _game.getAwayTeam().getID() + ", ";
                }

                _test += "\n";
            }

            System.Windows.Forms.MessageBox.Show(_test);
        }

        /// <summary>
        /// Returns true when some set has no game for either team of pGame, the same test
        /// addGameToMatchupSet uses in its first pass; an empty list gives false.
        /// </summary>
        private static bool matchupSetsAreEmpty(ArrayList pMatchupSets, Game pGame)
        {
            bool _isEmpty = false;
            MatchupSet _matchSet = null;

            for (int i = 0; i < pMatchupSets.Count && !_isEmpty; i++)
            {
                _matchSet = (MatchupSet)pMatchupSets[i];
                if (_matchSet.getGames(pGame.getHomeTeam()).Count == 0 &&
                    _matchSet.getGames(pGame.getAwayTeam()).Count == 0)
                {
                    _isEmpty = true;
                }
            }

            return _isEmpty;
        }

        /// <summary>
        /// Creates pNumMatchupSets sets of new games from rotations of pTeams and appends them to
        /// the division. It alternates the two builders, giving each a column index that counts up
        /// from 0 in the first half of a round and down from the last column in the second, until
        /// enough sets exist. Example: 5 teams and 3 sets give a no-extra set on column 0, an
        /// extra-game set on column 0 and a no-extra set on column 1.
        /// </summary>
        public static void createPreppedOddGameMatchupSets(Division pDivision, ArrayList pTeams, int pNumMatchupSets)
        {
            ArrayList _sortedTeams = sortTeams(pTeams);
            ArrayList _matchupSets = new ArrayList();
            MatchupSet _matchupSet = null;

            bool hasEnoughSets = false;
            int _low = 0;
            int _homeOrAway = 0;

            // Swapping neighbouring rotations exchanges home and away in every set built by
            // createOddGameMatchupSetNoExtraGame, which pairs rows 0 and 1, 2 and 3 and so on.
            if (pDivision.getGameSettings().getInvertHomeAway())
            {
                swapSelectedScheduleAwayAndHome(_sortedTeams);
            }

            do
            {
                for (int i = 0; i < pTeams.Count && !hasEnoughSets; i++)
                {
                    if (!MathUtils.isOdd(i))
                    {
                        _matchupSets.Add(createOddGameMatchupSetNoExtraGame(_sortedTeams, _low, pDivision));
                        _low++;
                    }
                    else
                    {
                        _matchupSet = createOddGameMatchupSetWithExtraGame(_sortedTeams, _homeOrAway, pDivision);
                        if (_matchupSet != null)
                        {
                            _matchupSets.Add(_matchupSet);
                        }
                        _homeOrAway++;
                    }

                    if (_matchupSets.Count == pNumMatchupSets)
                    {
                        hasEnoughSets = true;
                    }
                }

                _low = pTeams.Count - 1;
                _homeOrAway = pTeams.Count - 1;

                for (int i = 0; i < pTeams.Count && !hasEnoughSets; i++)
                {
                    if (!MathUtils.isOdd(i))
                    {
                        _matchupSets.Add(createOddGameMatchupSetNoExtraGame(_sortedTeams, _low, pDivision));
                        _low--;
                    }
                    else
                    {
                        _matchupSet = createOddGameMatchupSetWithExtraGame(_sortedTeams, _homeOrAway, pDivision);
                        if (_matchupSet != null)
                        {
                            _matchupSets.Add(_matchupSet);
                        }
                        _homeOrAway--;
                    }

                    if (_matchupSets.Count == pNumMatchupSets)
                    {
                        hasEnoughSets = true;
                    }
                }
            } while (!hasEnoughSets);


            pDivision.getMatchupSets().add(_matchupSets);
        }

        /// <summary>
        /// Pairs sets 0 and 1, 2 and 3 and so on, skipping a final odd set. When both sets of a
        /// pair have different extra teams, a game recommended for the first set's extra team on
        /// the allowed fields, excluding the second's, is added to the division and set as both
        /// sets' extra game. The sets are bound if pShouldBind.
        /// </summary>
        public static void addExtraGamesToOddGameMatchuupSets(Division pDiv, ArrayList pSets, bool pShouldBind)
        {
            MatchupSet _set = null;
            MatchupSet _set2 = null;
            DivisionGamesSummery _summery = new DivisionGamesSummery(pDiv);
            ArrayList _exceptTeams = null;
            Game _secondGame = null;

            for (int i = 0; i < pSets.Count - 1; i += 2)
            {
                _set = (MatchupSet)(pSets[i]);
                _set2 = (MatchupSet)(pSets[i + 1]);

                if (_set.hasExtraTeam() &&
                    _set2.hasExtraTeam() &&
                    !_set.getExtraTeam().equals(_set2.getExtraTeam()))
                {
                    _exceptTeams = new ArrayList();
                    _exceptTeams.Add(_set2.getExtraTeam());

                    // No allowed fields means every field (see Division.hasAllowedField).
                    _secondGame = _summery.recommendGameWithFilters(_set.getExtraTeam(),
                        pDiv.getAllowedFields().Count > 0 ? new ArrayList(pDiv.getAllowedFields())
                            : new ArrayList(Global.ivLeague.getFieldCollection()),
                        _exceptTeams);

                    pDiv.addGame(_secondGame);
                    _set.setExtraGame(_secondGame);
                    _set2.setExtraGame(_secondGame);

                    if (pShouldBind)
                    {
                        _set.bindGames(_set2);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs rows 1 and 2, 3 and 4 and so on at column pCount, with the first row of each pair
        /// at home. With an even row count the last row then hosts row 0; with an odd count row 0's
        /// team is the extra team. Example: 4 rows give 1 v 2 and 3 v 0.
        /// </summary>
        private static MatchupSet createOddGameMatchupSetWithExtraGame(ArrayList pSortedTeams, int pCount, Division pDiv)
        {
            MatchupSet _matchupSet = new MatchupSet(pDiv);
            Game _game = null;

            for (int i = 1; i < pSortedTeams.Count; i += 2)
            {
                if (i + 1 < pSortedTeams.Count)
                {
                    _game = new Game(pDiv);
                    _game.setHomeTeam((Team)(((ArrayList)pSortedTeams[i])[pCount]));
                    _game.setAwayTeam((Team)(((ArrayList)pSortedTeams[i + 1])[pCount]));

                    _matchupSet.add(_game);
                    pDiv.addGame(_game);
                }
            }

            if (!MathUtils.isOdd(pSortedTeams.Count))
            {
                _game = new Game(pDiv);
                _game.setHomeTeam((Team)(((ArrayList)pSortedTeams[pSortedTeams.Count - 1])[pCount]));
                _game.setAwayTeam((Team)(((ArrayList)pSortedTeams[0])[pCount]));
                _matchupSet.add(_game);
                pDiv.addGame(_game);
            }
            else
            {
                _matchupSet.setExtraTeam((Team)(((ArrayList)pSortedTeams[0])[pCount]));
            }

            return _matchupSet;
        }

        /// <summary>
        /// Pairs rows 0 and 1, 2 and 3 and so on at column pCount, with the first row at home; with
        /// an odd count the last row's team is the extra team. Example: 5 rows give 0 v 1 and 2 v
        /// 3, with row 4 extra.
        /// </summary>
        private static MatchupSet createOddGameMatchupSetNoExtraGame(ArrayList pSortedTeams, int pCount, Division pDiv)
        {
            MatchupSet _matchupSet = new MatchupSet(pDiv);
            Game _game = null;

            for (int i = 0; i < pSortedTeams.Count; i += 2)
            {
                if (i + 1 < pSortedTeams.Count)
                {
                    _game = new Game(pDiv);
                    _game.setHomeTeam((Team)(((ArrayList)pSortedTeams[i])[pCount]));
                    _game.setAwayTeam((Team)(((ArrayList)pSortedTeams[i + 1])[pCount]));

                    _matchupSet.add(_game);
                    pDiv.addGame(_game);
                }
                else
                {
                    _matchupSet.setExtraTeam((Team)(((ArrayList)pSortedTeams[i])[pCount]));
                }
            }

            return _matchupSet;
        }

        /// <summary>
        /// Returns one rotation of pTeams per team, with start offsets 0, 1, -1, 2, -2 and so on
        /// modulo the team count. All starts therefore differ, so one column across the rotations
        /// lists every team once, and a set built from one column never uses a team twice. Example:
        /// 5 teams give starts 0, 1, 4, 2, 3.
        /// </summary>
        private static ArrayList sortTeams(ArrayList pTeams)
        {
            int _start = 0;
            ArrayList _sorted = new ArrayList();

            for (int i = 1; i <= pTeams.Count; i++)
            {
                _sorted.Add(sortTeamsBasedOn(pTeams, _start));

                if (MathUtils.isOdd(i))
                {
                    _start += i;
                }
                else
                {
                    _start -= i;
                }

                if (_start < 0)
                {
                    _start += pTeams.Count;
                }
                else if (_start >= pTeams.Count)
                {
                    _start -= pTeams.Count;
                }
            }

            return _sorted;
        }

        private static void swapSelectedScheduleAwayAndHome(ArrayList pTeams)
        {
            int i = 0;
            object holder = null;

            for (; i < pTeams.Count - 1; i += 2)
            {
                holder = pTeams[i];
                pTeams[i] = pTeams[i + 1];
                pTeams[i + 1] = holder;
            }
        }

        /// <summary>
        /// Returns pTeams rotated to begin at pBasedOn, which must be within range. Example: A, B,
        /// C, D from 2 give C, D, A, B.
        /// </summary>
        private static ArrayList sortTeamsBasedOn(ArrayList pTeams, int pBasedOn)
        {
            ArrayList _retList = new ArrayList();
            int _currentCount = pBasedOn;

            for (int i = 0; i < pTeams.Count; i++)
            {
                _retList.Add(pTeams[_currentCount]);

                _currentCount++;
                _currentCount %= pTeams.Count;
            }

            return _retList;
        }
    }
}

/*
 * Ranks the possible slots for one unscheduled game. buildMoves creates a move to each open slot
 * of the game's timeshare and keeps those that pass the hard checks as candidates. The
 * conflict-free candidates are ranked into moves, and each adds demand for its target slot. On
 * each refresh, revalMoves rechecks the candidates against the current schedule and rebuilds
 * moves. The controller then compares priorities by mobility, top-move demand and balance counts
 * taken from these lists.
 */
using System.Collections;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.placement
{
    internal partial class GamePriority
    {
        private Game game;
        private Timeshare timeshare;
        private GamePriorityController controller;
        /// <summary>
        /// Moves not ruled out by a hard limit; their conflicts may clear later, so they are
        /// rechecked on every refresh.
        /// </summary>
        private ArrayList candidateMoves;
        /// <summary>
        /// Moves that currently have no conflicts; their count is the mobility, and placeNext takes
        /// index 0 as the top move.
        /// </summary>
        private ArrayList moves;

        /// <summary>
        /// The game's moves are drawn from its division's timeshare.
        /// </summary>
        public GamePriority(Game pGame)
        {
            game = pGame;
            timeshare = pGame.getDivision().getTimeshare();
            candidateMoves = new ArrayList();
            moves = new ArrayList();
        }


        public void setController(GamePriorityController pController)
        {
            controller = pController;
        }


        /// <summary>
        /// Gets the game tied to this instance.
        /// </summary>
        /// <returns> A Game object.</returns>
        public Game getGame()
        {
            return game;
        }


        public GamePriorityController getController()
        {
            return controller;
        }


        /// <summary>
        ///     NOTE: This DOES NOT clone on return. The ArrayList IS the actual cache.
        /// </summary>
        /// <returns> A ArrayList of Moves.</returns>
        public ArrayList getMoves()
        {
            return moves;
        }


        /// <summary>
        ///     Returns a mobility value for this instance.
        /// </summary>
        public int getMobility()
        {
            return this.moves.Count;
        }


        public void buildMoves()
        {
            // Both lists are replaced, so calling this again discards earlier moves; the
            // controller must already be set.
            candidateMoves = new ArrayList();
            moves = new ArrayList();
            TimeSlotMove move = null;
            var checkedCnt = 0;

            //Check each slot to see if it's a valid target.
            foreach (TimeSlot slot in controller.getAvailableSlots(timeshare))
            {
                move = new TimeSlotMove(game, slot);


                if (move.isCanidate())
                {
                    //Make sure the target timeslot is correct for constraint (if any).
                    if (isValidTarget(move))
                    {
                        candidateMoves.Add(move);

                        // Only conflict-free moves count toward mobility and add demand; other
                        // valid candidates wait for revalMoves.
                        if (move.hasNoConflicts())
                        {
                            insertMove(move);
                            controller.getTimeSlotDemand().increase(move.getTo());
                        }
                    }
                }

                checkedCnt++;
            }
        }


        public void revalMoves(GamePriority pHighestPriority)
        {
            moves.Clear();
            int index = 0;
            TimeSlotMove move = null;
            int limit = 0;

            // The loop stops once this priority holds more moves than the current best; with no
            // best yet, it scans every candidate.
            if (pHighestPriority != null) { limit = pHighestPriority.getMobility(); }
            else { limit = candidateMoves.Count; }


            while ((index < candidateMoves.Count && this.getMobility() <= limit))
            {
                move = (TimeSlotMove)candidateMoves[index];
                // Conflicts are recomputed because earlier placements may have changed them.
                move.resetConflictCache();

                if (move.hasNoConflicts())
                {
                    insertMove(move);
                    controller.getTimeSlotDemand().increase(move.getTo());
                    index++;
                }
                else if (!isValidTarget(move))
                {
                    // A move that now breaks a hard limit is dropped for good; index stays put
                    // because the next candidate shifts into its place.
                    candidateMoves.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }


        /// <summary>
        /// Checks if a target slot is valid for the associated game.
        /// </summary>
        /// <param name="pMove"> the move to check</param>
        /// <returns> A bool value.</returns>
        private bool isValidTarget(TimeSlotMove pMove)
        {
            ArrayList conflicts = pMove.getConflictCache();

            foreach (PlacementValidator.Validation validation in conflicts)
            {
                // The enum's default value and the unique-existence, games-per-day and
                // games-per-week results for either team rule a slot out; any other conflict
                // leaves it a candidate.
                if (validation == default(PlacementValidator.Validation)) { return false; }
                if (validation == PlacementValidator.Validation.UniqueExistence) { return false; }
                if (validation == PlacementValidator.Validation.GamesPerDay_AwayTeam) { return false; }
                if (validation == PlacementValidator.Validation.GamesPerDay_HomeTeam) { return false; }
                if (validation == PlacementValidator.Validation.GamesPerWeek_AwayTeam) { return false; }
                if (validation == PlacementValidator.Validation.GamesPerWeek_HomeTeam) { return false; }
            }

            return true;
        }


        public int getTopDemand()
        {
            if (this.moves.Count >= 1)
            {
                TimeSlotMove top = (TimeSlotMove)this.moves[0];

                return this.controller.getTimeSlotDemand().getDemand(top.getTo());
            }

            // With no moves, both top values are 99.
            return 99;
        }


        public int getTopBalanceIndicator()
        {
            if (this.moves.Count >= 1)
            {
                TimeSlotMove top = (TimeSlotMove)this.moves[0];

                // Measured on the top move's target time of day through the TOD controller.
                return SchedulerUtilities.getTODRoomAvail(controller.getTODController(), top);
            }

            return 99;
        }


        /// <summary>
        /// Counts moves whose target time of day the TOD controller reports as lightweight; in the
        /// controller's comparison, fewer but nonzero wins.
        /// </summary>
        public int getLightWeightMoveCnt()
        {
            int count = 0;

            foreach (TimeSlotMove move in moves)
            {
                if (SchedulerUtilities.isTargetTODLightWeight(this.controller.getTODController(), move))
                {
                    count++;
                }
            }

            return count;
        }


        public int getBalancedMoveCnt()
        {
            int count = 0;

            foreach (TimeSlotMove move in moves)
            {
                if (SchedulerUtilities.doesTargetTODHaveRoom(this.controller.getTODController(), move))
                {
                    count++;
                }
            }

            return count;
        }


        private void insertMove(TimeSlotMove pMove)
        {
            // Where the move lands in moves is decided by SchedulerUtilities, using the controller
            // and the TOD controller.
            SchedulerUtilities.insertPossibleMove(this.controller, this.controller.getTODController(), moves, pMove);
        }


        private void sortMoves()
        {
            if (moves.Count > 1)
            {
                SchedulerUtilities.quickSortPossibleMoves(this.controller, this.controller.getTODController(), moves, 0, moves.Count - 1);
            }
        }
    }
}

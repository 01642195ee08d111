/*
 * Holds one GamePriority for each unscheduled game and repeatedly picks the single game to place
 * next. addGame builds each priority's moves against the week's open slots and records demand for
 * every target slot in the shared TimeSlotDemand. After placeNext performs the chosen game's top
 * move, a refresh flag makes the next getNext call rebuild the demand table. That refresh revalues
 * every remaining priority's moves and chooses a new best through isHigherPriority. The priorities
 * use the TOD controller for balance checks on their target times of day.
 */
using System.Collections;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.placement
{
    internal class GamePriorityController
    {
        private TimeSlotWeek slotWeek;
        private ArrayList priorities;
        private TimeSlotDemand slotDemand;
        /// <summary>
        /// Starts true, so the first getNext ranks the games added so far; after that only a
        /// successful placement sets it again.
        /// </summary>
        private bool needsRefresh = true;
        private GameTimeOfDayController todController;
        /// <summary>
        /// Best priority from the last refresh, or null when no priority had any move.
        /// </summary>
        private GamePriority nextPriority;

        public GamePriorityController(TimeSlotWeek pSlotWeek, GameTimeOfDayController pTODController)
        {
            slotWeek = pSlotWeek;
            todController = pTODController;
            priorities = new ArrayList();
            slotDemand = new TimeSlotDemand();
        }


        public GameTimeOfDayController getTODController()
        {
            return todController;
        }


        public void addGames(GameWeek pGames)
        {
            foreach (Game game in pGames)
            {
                addGame(game);
            }
        }


        public void addGame(Game pGame)
        {
            // Games already in a slot never get a priority.
            if (!pGame.isScheduled())
            {
                addGamePriority(pGame);
            }
        }


        public void addGamePriority(Game pGame)
        {
            GamePriority priority = null;


            priority = new GamePriority(pGame);
            priorities.Add(priority);
            // The controller must be set before buildMoves, which reads the open slots and the
            // demand table through it.
            priority.setController(this);
            priority.buildMoves();
        }


        public ArrayList getAvailableSlots(Timeshare pShare)
        {
            return slotWeek.getAvailableTimeSlots(pShare);
        }


        public TimeSlotDemand getTimeSlotDemand()
        {
            return slotDemand;
        }


        public bool hasNext()
        {
            // Calls getNext, so it may trigger a full refresh.
            return !(getNext() == null);
        }


        public GamePriority getNext()
        {
            if (needsRefresh)
            {
                refreshPriorities();
            }

            return nextPriority;
        }


        public void placeNext()
        {
            GamePriority priority = this.getNext();

            // The first move in the list is the top-ranked one; a priority with no moves is left
            // as it is.
            if (priority.getMoves().Count > 0)
            {
                TimeSlotMove move = (TimeSlotMove)priority.getMoves()[0];
                if (move.perform())
                {
                    // Only a placed game leaves the list. The flag makes the next getNext
                    // reevaluate all other games, since this placement took a slot.
                    this.priorities.Remove(priority);
                    this.needsRefresh = true;
                    return;
                }

                // A failed move leaves the priority and the flag untouched.
                MessageBox.Show("Unexpected Issue: Bad move is ranked for placement.");
            }
        }


        private void refreshPriorities()
        {
            // A fresh demand table is filled again as each priority revalues its moves, so demand
            // reflects only the moves collected in this pass.
            this.slotDemand = new TimeSlotDemand();
            this.nextPriority = null;


            foreach (GamePriority priority in this.priorities)
            {
                // The current best is passed in so the priority can stop collecting moves once it
                // holds more than the best's count.
                priority.revalMoves(this.nextPriority);

                // Games left with no valid move are never chosen, but they stay in the list.
                if (priority.getMobility() > 0)
                {
                    if (this.nextPriority == null)
                    {
                        this.nextPriority = priority;
                    }
                    else if (this.isHigherPriority(this.nextPriority, priority))
                    {
                        // The candidate replaces the best only when isHigherPriority says so; on a
                        // full tie the earlier priority in the list is kept.
                        this.nextPriority = priority;
                    }
                }
            }

            this.needsRefresh = false;
        }


        /// <summary>
        /// Returns true when pCandidate should be placed before pCurrent. Rules apply in order:
        /// bound games first (the game itself or one of its teams bound), then fewer moves, then
        /// lower demand on the top target slot, then a higher balance indicator for it, then fewer
        /// lightweight-target moves, then fewer balanced-target moves.
        /// </summary>
        private bool isHigherPriority(GamePriority pCurrent, GamePriority pCandidate)
        {
            var result = false;
            var currentCnt = 0;
            var candidateCnt = 0;
            var currentBound = pCurrent.getGame().isBound() || pCurrent.getGame().hasBoundTeams();
            var candidateBound = pCandidate.getGame().isBound() || pCandidate.getGame().hasBoundTeams();

            // A bound candidate beats an unbound current at once; an unbound candidate never beats
            // a bound current.
            if (candidateBound && !currentBound)
            {
                result = true;
            }
            else if (currentBound == candidateBound)
            {
                // For example, with two unbound games holding 5 and 2 moves, the one with 2 wins
                // without any further comparison.
                if (pCurrent.getMobility() > pCandidate.getMobility())
                {
                    result = true;
                }
                else if (pCurrent.getMobility() == pCandidate.getMobility())
                {
                    if (pCurrent.getTopDemand() > pCandidate.getTopDemand())
                    {
                        result = true;
                    }
                    else if (pCurrent.getTopDemand() == pCandidate.getTopDemand())
                    {
                        if (pCurrent.getTopBalanceIndicator() < pCandidate.getTopBalanceIndicator())
                        {
                            result = true;
                        }
                        else if (pCurrent.getTopBalanceIndicator() == pCandidate.getTopBalanceIndicator())
                        {
                            currentCnt = pCurrent.getLightWeightMoveCnt();
                            candidateCnt = pCandidate.getLightWeightMoveCnt();

                            // A candidate with zero such moves never wins here: current 3 against
                            // candidate 1 makes the candidate win, but current 3 against candidate
                            // 0 does not.
                            if (candidateCnt < currentCnt && candidateCnt > 0)
                            {
                                result = true;
                            }
                            else if (currentCnt == candidateCnt)
                            {
                                // Reached only when both lightweight counts are equal; the same
                                // nonzero rule applies.
                                currentCnt = pCurrent.getBalancedMoveCnt();
                                candidateCnt = pCandidate.getBalancedMoveCnt();
                                if (candidateCnt < currentCnt && candidateCnt > 0)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }


            return result;
        }


        private void sortPriorities(int pLow, int pHigh)
        {
            GamePriority pivot;
            int pivotIndex;

            int low = pLow;
            int high = pHigh;
            pivot = (GamePriority)this.priorities[pLow];

            while (pLow < pHigh)
            {
                while (((!isHigherPriority(pivot, (GamePriority)this.priorities[pHigh]))) && (pLow < pHigh))
                {
                    pHigh--;
                }

                if (pLow != pHigh)
                {
                    this.priorities[pLow] = this.priorities[pHigh];
                    pLow++;
                }

                while (((!isHigherPriority((GamePriority)this.priorities[pLow], pivot))) && (pLow < pHigh))
                {
                    pLow++;
                }

                if (pLow != pHigh)
                {
                    this.priorities[pHigh] = this.priorities[pLow];
                    pHigh--;
                }
            }

            this.priorities[pLow] = pivot;
            pivotIndex = pLow;
            pLow = low;
            pHigh = high;

            if (pLow < pivotIndex)
            {
                this.sortPriorities(pLow, pivotIndex - 1);
            }

            if (pHigh > pivotIndex)
            {
                this.sortPriorities(pivotIndex + 1, pHigh);
            }
        }
    }
}

/*
 * Helpers used by the placement code to rank candidate game moves and to gather or shuffle
 * scheduling data. The ranking rests on isHigherPriority, which compares two TimeSlotMove objects
 * by conflict severity, then by spare per-team capacity in the target time of day, then by several
 * demand figures. insertPossibleMove and quickSortPossibleMoves both use it, so their lists end up
 * with the preferred moves first. The capacity checks read the per-division floor and ceiling that
 * GameTimeOfDayController stores on each GameTimeOfDay and compare them with how many slots each
 * team of the move's game already holds there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
namespace leagueScheduler.classes.placement
{
    class SchedulerUtilities
    {
        /// <summary>
        /// Returns a new list of the slots in pSlots that are not in pFilter, kept in their
        /// original order, and leaves both inputs unchanged. Membership is tested with Contains, so
        /// it follows TimeSlot equality. Every item of pSlots must be a TimeSlot, or the cast in
        /// the loop throws.
        /// </summary>
        public ArrayList filterSlots(ArrayList pSlots, ArrayList pFilter ) {
            ArrayList arrRetVal = new ArrayList();

            foreach (TimeSlot slot in pSlots)
            {
                if (!pFilter.Contains(slot))
                {
                    arrRetVal.Add(slot);
                }
            }
            return arrRetVal;
        }
		/// <summary>
		/// True only for the six per-week, per-day and intra-week balance cases. Unlike
		/// TimeSlotMove.isBadDay, it does not count the series play rule cases.
		/// </summary>
		public static bool doesProgressMeanBadDay(PlacementProgress pPP) {
            return (
				pPP.Case == PlacementValidator.Validation.GamesPerWeek_AwayTeam
				|| pPP.Case == PlacementValidator.Validation.GamesPerWeek_HomeTeam
				|| pPP.Case == PlacementValidator.Validation.GamesPerDay_HomeTeam
				|| pPP.Case == PlacementValidator.Validation.GamesPerDay_AwayTeam
				|| pPP.Case == PlacementValidator.Validation.IntraWeekBalance_AwayTeam
				|| pPP.Case == PlacementValidator.Validation.IntraWeekBalance_HomeTeam
				);
		}

        /// <summary>
        /// Concatenates every division's game weeks into one new list, division by division, in the
        /// order the league returns them.
        /// </summary>
        public static ArrayList getAllGameWeeks()
        {
            ArrayList arrRetVal = new ArrayList();
            foreach(Division div in Global.ivLeague.getDivisions())
            {
                arrRetVal.AddRange(div.getGameWeeks());
            }
            return arrRetVal;
        }

        /// <summary>
        /// Shuffles in place with Count / 2 swaps, each between two distinct random positions.
        /// Lists of two or fewer items are left untouched, which also keeps the redraw loop below
        /// from running forever on a one-item list.
        /// </summary>
        public static void randomize(IList pArray)
        {
            Random rndNumGen = new Random();
            int n1 = 0;
            int n2 = 0;
            object temp = null;

            if (pArray.Count > 2)
            {
                for (int i = 0; i < pArray.Count / 2; i++)
                {
                    n1 = rndNumGen.Next(0, pArray.Count);
                    n2 = n1;

                    while (n2 == n1)
                        n2 = rndNumGen.Next(0, pArray.Count);
                        
                    temp = pArray[n1];
                    pArray[n1] = pArray[n2];
                    pArray[n2] = temp;
                }
            }
        }

        /// <summary>
        /// True when neither the home team nor the away team holds more slots in the target time of
        /// day than that time of day's per-team floor for the game's division. Example: floor 2,
        /// home holds 2, away holds 1 gives true; if home held 3 it would give false. findGTOD must
        /// find a time of day for the target slot, because its result is dereferenced without a
        /// null check.
        /// </summary>
        public static bool isTargetTODLightWeight(GameTimeOfDayController pGTODs, TimeSlotMove pMove)
        {
            bool ret = false;
            GameTimeOfDay gtod = pGTODs.findGTOD(pMove.getTo());
            int iHomeTeam = gtod.getSlotsAssignedTo(pMove.getGame().getHomeTeam()).Count;
            int iAwayTeam = gtod.getSlotsAssignedTo(pMove.getGame().getAwayTeam()).Count;
            Division div = pMove.getGame().getDivision();

            if (gtod.getGamesPerTeamFloor(div) >= iHomeTeam
                && gtod.getGamesPerTeamFloor(div) >= iAwayTeam)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// True only when both teams are strictly below the per-team ceiling in the target time of
        /// day, so each can take one more game without passing it. Example: ceiling 3, home holds
        /// 2, away holds 3 gives false, because the away team is already at the limit.
        /// </summary>
        public static bool doesTargetTODHaveRoom(GameTimeOfDayController pGTODs, TimeSlotMove pMove)
        {
            bool ret = false;
            GameTimeOfDay gtod =  pGTODs.findGTOD(pMove.getTo());
            int iHomeTeam = gtod.getSlotsAssignedTo(pMove.getGame().getHomeTeam()).Count;
            int iAwayTeam = gtod.getSlotsAssignedTo(pMove.getGame().getAwayTeam()).Count;
            Division div = pMove.getGame().getDivision();

            if (gtod.getGamesPerTeamCeiling(div) > iHomeTeam
                && gtod.getGamesPerTeamCeiling(div) > iAwayTeam)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// True when either team already holds more slots than the ceiling. At exactly the ceiling,
        /// neither this check nor doesTargetTODHaveRoom is true.
        /// </summary>
        private static bool doesTargetTODHaveTooMuch(GameTimeOfDayController pGTODs, TimeSlotMove pMove)
        {
            bool ret = false;
            GameTimeOfDay gtod = pGTODs.findGTOD(pMove.getTo());
            int iHomeTeam = gtod.getSlotsAssignedTo(pMove.getGame().getHomeTeam()).Count;
            int iAwayTeam = gtod.getSlotsAssignedTo(pMove.getGame().getAwayTeam()).Count;
            Division div = pMove.getGame().getDivision();

            if (gtod.getGamesPerTeamCeiling(div) < iHomeTeam
                || gtod.getGamesPerTeamCeiling(div) < iAwayTeam)
            {
                ret = true;
            }

            return ret;
        }

        private static double getTODDemand(GameTimeOfDayController pGTODs, TimeSlotMove pMove)
        {
            double dRetVal = 0.0;

            return dRetVal;
        }

        /// <summary>
        /// Sums each team's remaining capacity below the ceiling, so the result goes negative when
        /// a team is over. Example: ceiling 3, home holds 1, away holds 4 gives (3 - 1) + (3 - 4) =
        /// 1. isHigherPriority prefers the move with the larger total.
        /// </summary>
        public static int getTODRoomAvail(GameTimeOfDayController pGTODs, TimeSlotMove pMove)
        {
            int iRetVal = 0;
            GameTimeOfDay gtod = pGTODs.findGTOD(pMove.getTo());
            int iHomeTeam = gtod.getSlotsAssignedTo(pMove.getGame().getHomeTeam()).Count;
            int iAwayTeam = gtod.getSlotsAssignedTo(pMove.getGame().getAwayTeam()).Count;
            Division div = pMove.getGame().getDivision();

            iRetVal = gtod.getGamesPerTeamCeiling(div) - iHomeTeam;
            iRetVal += gtod.getGamesPerTeamCeiling(div) - iAwayTeam;


            return iRetVal;
        }

        /// <summary>
        /// Decides whether pPossibleHigherPriority should be placed ahead of pExistingMove; false
        /// means keep the existing order, and a full tie also gives false. The tests run in strict
        /// order: fewer conflicts wins, and a non-candidate counts as 999. Next, a move whose
        /// target has room beats one whose target does not. Then come more total room, the lower
        /// getTODDemand value, the lower week score, the lower time-of-day demand ratio and, last,
        /// the lower demand ratio for the target field.
        /// </summary>
        private static bool isHigherPriority(GamePriorityController pGPC
            , GameTimeOfDayController pGTODs, TimeSlotMove pExistingMove, TimeSlotMove pPossibleHigherPriority)
        {
            bool ret = false;
            int iExistingValue = pExistingMove.getConflictSeverity();
            int iCompValue = pPossibleHigherPriority.getConflictSeverity();

            int iExistingRoom = 0;
            int iCompRoom = 0;

            int iExistingWeek = 0;
            int iCompWeek = 0;

            double dExistingGTODDemand = 0;
            double dCompGTODDemand = 0;

            double dExistingGTODLDemand = 0;
            double dCompGTODLDemand = 0;

            if (iExistingValue > iCompValue)
                ret = true;
            else if (iExistingValue < iCompValue)
                ret = false;

            else if (doesTargetTODHaveRoom(pGTODs, pExistingMove)
                 && !doesTargetTODHaveRoom(pGTODs, pPossibleHigherPriority))
            {
                ret = false;
            }
            else if (doesTargetTODHaveRoom(pGTODs, pPossibleHigherPriority) 
                && !doesTargetTODHaveRoom(pGTODs, pExistingMove))
            {
                ret = true;
            }
            else
            {
                // Reached when both targets have room or both lack it, so the finer room count
                // breaks the tie. When the challenger has less room, the result stays false.
                iExistingRoom = getTODRoomAvail(pGTODs, pExistingMove);
                iCompRoom = getTODRoomAvail(pGTODs, pPossibleHigherPriority);

                if (iCompRoom > iExistingRoom)
                {
                    ret = true;
                }
                else if (iCompRoom == iExistingRoom)
                {
                    if (getTODDemand(pGTODs, pExistingMove)
                        > getTODDemand(pGTODs, pPossibleHigherPriority))
                    {
                        ret = true;
                    }
                    else if (getTODDemand(pGTODs, pExistingMove)
                        == getTODDemand(pGTODs, pPossibleHigherPriority))
                    {
                        iExistingWeek = 0;
                        iCompWeek = 0;

                        // With a priority controller, the week score is each target slot's
                        // time-slot demand; a lower score wins. Without the controller, each move
                        // is tried for real. A move that performs is undone and scores -1, the
                        // best score. A failed move scores its number of conflicting games, or 99
                        // when the failure lists none. Each trial perform marks the league dirty,
                        // even when it is then undone.
                        if (pGPC != null)
                        {
                            iExistingWeek = pGPC.getTimeSlotDemand().getDemand(pExistingMove.getTo());
                            iCompWeek = pGPC.getTimeSlotDemand().getDemand(pPossibleHigherPriority.getTo());
                        }
                        else
                        {
                            // Hack Alert
                            // Don't do these at home.  If at all possible, pGPC should be sent in as reference.
                            if (pExistingMove.perform())
                            {
                                pExistingMove.undo();
                                iExistingWeek = -1;
                            }
                            else
                            {
                                if (pExistingMove.getPlacementProgress().Exception.hasConflictGames())
                                {
                                    iExistingWeek = pExistingMove.getPlacementProgress().Exception.getConflictGames().Count;
                                }
                                else
                                {
                                    iExistingWeek = 99;
                                }
                            }

                            // The challenging move is scored the same way as the existing move.
                            if (pPossibleHigherPriority.perform())
                            {
                                pPossibleHigherPriority.undo();
                                iCompWeek = -1;
                            }
                            else
                            {
                                if (pPossibleHigherPriority.getPlacementProgress().Exception.hasConflictGames())
                                {
                                    iCompWeek = pPossibleHigherPriority.getPlacementProgress().Exception.getConflictGames().Count;
                                }
                                else
                                {
                                    iCompWeek = 99;
                                }
                            }
                        }

                        // Equal week scores fall through to the time-of-day demand ratio and then
                        // to the field-level ratio; a lower ratio on the challenger's target wins.
                        if (iExistingWeek == iCompWeek)
                        {
                            dExistingGTODDemand = pGTODs.findGTOD(pExistingMove.getTo()).getDemandRatio();
                            dCompGTODDemand = pGTODs.findGTOD(pPossibleHigherPriority.getTo()).getDemandRatio();
                            if (dExistingGTODDemand == dCompGTODDemand)
                            {
                                dExistingGTODLDemand = pGTODs.findGTOD(pExistingMove.getTo()).findGTOL(pExistingMove.getTo().getField()).getDemandRatio();
                                dCompGTODLDemand = pGTODs.findGTOD(pPossibleHigherPriority.getTo()).findGTOL(pPossibleHigherPriority.getTo().getField()).getDemandRatio();

                                if (dExistingGTODLDemand > dCompGTODLDemand)
                                {
                                    ret = true;
                                }
                                else if (dExistingGTODLDemand == dCompGTODLDemand)
                                {
                                    // Constraints result in a dead heat, no effect
                                }
                            }
                            else if (dExistingGTODDemand > dCompGTODDemand)
                            {
                                ret = true;
                            }
                        }
                        else if (iExistingWeek > iCompWeek)
                        {
                            ret = true;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Inserts pMove into pArray, which should already be ordered best first, just before the
        /// first entry it outranks, and shifts the rest one place right. If it outranks none, or
        /// only ties, it goes at the end after its equals. Example: for [A, B, C] where pMove beats
        /// B but not A, i becomes 1, B shifts to index 2 and C is appended, giving [A, pMove, B,
        /// C].
        /// </summary>
        public static void insertPossibleMove(GamePriorityController pGPC, GameTimeOfDayController pGTODs
            , ArrayList pArray, TimeSlotMove pMove)
        {
            int i = 0;
            TimeSlotMove existingMove = null;
            TimeSlotMove insertMove = null;
            bool insertHere = false;

            while (i < pArray.Count
                && !insertHere)
            {
                existingMove = (TimeSlotMove)pArray[i];
                if (isHigherPriority(pGPC, pGTODs, existingMove, pMove))
                {
                    insertHere = true;
                }
                else
                {
                    i++;
                }
            }

            // existingMove now carries the item being shifted: each pass writes it into slot q and
            // picks up the item it displaced. The last displaced item is appended, and when no
            // insert point was found that item is pMove itself.
            existingMove = pMove;
            if (insertHere)
            {
                for (int q = i; q < pArray.Count; q++)
                {
                    insertMove = (TimeSlotMove)pArray[q];
                    pArray[q] = existingMove;
                    existingMove = insertMove;
                }
            }

            pArray.Add(existingMove);
        }

        /// <summary>
        /// Sorts pArray from pLeft to pRight inclusive so that the moves isHigherPriority prefers
        /// come first. pArray[pLeft] must exist, because it is read as the pivot. The partition
        /// moves a hole back and forth. From the right, it looks for an entry that outranks the
        /// pivot and drops it into the left hole. From the left, it looks for an entry the pivot
        /// outranks and drops it into the right hole. This repeats until the two ends meet.
        /// </summary>
        public static void quickSortPossibleMoves(GamePriorityController pGPC
            , GameTimeOfDayController pGTODs, ArrayList pArray, int pLeft, int pRight)
        {
            int i;
            int leftBound  = pLeft;
            int rightBound = pRight;

            TimeSlotMove middle =  (TimeSlotMove) pArray[pLeft];

            while (pLeft < pRight)
            {
                // Entries that tie with the pivot are skipped from both directions, so they stay
                // on their own side. The pLeft < pRight check stops each scan at the other end.
                while (!isHigherPriority(pGPC, pGTODs, middle, (TimeSlotMove)pArray[pRight]) && pLeft < pRight)
                {
                    pRight--;
                }

                if (pLeft != pRight)
                {
                    pArray[pLeft] = pArray[pRight];
                    pLeft++;
                }

                while (!isHigherPriority(pGPC, pGTODs, (TimeSlotMove)pArray[pLeft], middle) && pLeft < pRight)
                {
                    pLeft++;
                }

                if (pLeft != pRight)
                {
                    pArray[pRight] = pArray[pLeft];
                    pRight--;
                }
            }

            // The pivot lands in the final hole at i, which is its sorted position. The bounds are
            // restored because the partition loop consumed pLeft and pRight; then each side of i
            // is sorted separately.
            pArray[pLeft] = middle;
            i = pLeft;

            //restore
            pLeft = leftBound;
            pRight = rightBound;

            if (pLeft < i)
                quickSortPossibleMoves(pGPC, pGTODs, pArray, pLeft, i-1);

            if (pRight > i)
                quickSortPossibleMoves(pGPC, pGTODs, pArray, i+1, pRight);
                
        }

    }
}

/*
 * Records tentative time-slot moves and fixed games in nested levels so a placement attempt can be
 * rolled back to an earlier point. createMarker opens a new level; add, remove, addFixedGame and
 * removeFixedGame record into the current level and into the flat lists; undo(marker) unwinds
 * every level above the marker. The per-level lists are indexed by depth, so they must hold
 * exactly ivDepth + 1 entries, and levels must be closed newest-first.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.placement
{
    class TimeSlotMoveHistory
    {
        private ArrayList ivMoveHistory;
        private ArrayList ivFixedGames;
        private ArrayList ivMovePerDepth;
        private ArrayList ivFixedPerDepth;
        private int ivDepth;

        /// <summary>
        /// Starts at depth 0 with one empty level, so moves can be recorded before any marker.
        /// </summary>
        public TimeSlotMoveHistory()
        {
            ivMoveHistory = new ArrayList();
            ivFixedGames = new ArrayList();
            ivMovePerDepth = new ArrayList();
            ivFixedPerDepth = new ArrayList();
            ivMovePerDepth.Add(new ArrayList());
            ivFixedPerDepth.Add(new ArrayList());
            ivDepth = 0;
        }

        public void undo(int pDepthMarker)
        {
            ArrayList lMoves;
            ArrayList lFixers;
            // Example: at depth 3, undo(1) reverses level 3, then level 2, and stops once depth
            // equals 1.
            while (ivDepth > pDepthMarker)
            {
                lMoves = (ArrayList)ivMovePerDepth[ivDepth];
                lFixers = (ArrayList)ivFixedPerDepth[ivDepth];
                // Moves are undone in reverse order of recording, so a game moved twice in one
                // level ends up back in its first slot.
                for (int i = lMoves.Count; i > 0; i--)
                {
                    TimeSlotMove lMove = ((TimeSlotMove)lMoves[i-1]);
                    ivMoveHistory.Remove(lMove);
                    lMove.undo();
                }
                foreach (Game lFixer in lFixers)
                {
                    ivFixedGames.Remove(lFixer);
                }
                // RemoveAt(ivDepth) removes the last entry only while the list count equals
                // ivDepth + 1, which createMarker keeps true.
                ivMovePerDepth.RemoveAt(ivDepth);
                ivFixedPerDepth.RemoveAt(ivDepth);
                ivDepth--;
            }
        }

        public int createMarker()
        {
            // Example: at depth 2 this returns 3, and each per-level list grows to four entries.
            ivDepth++;
            ivMovePerDepth.Add(new ArrayList());
            ivFixedPerDepth.Add(new ArrayList());
            return ivDepth;
        }

        public void addFixedGame(Game pGame)
        {
            ivFixedGames.Add(pGame);
            ((ArrayList)ivFixedPerDepth[ivDepth]).Add(pGame);
        }

        public void removeFixedGame(Game pGame)
        {
            ivFixedGames.Remove(pGame);
            ((ArrayList)ivFixedPerDepth[ivDepth]).Remove(pGame);
        }

        public bool add(TimeSlotMove pMove)
        {
            bool lAdd = true;
            ArrayList lMoves = null;
            // if already fixed, can't move anymore
            if(ivFixedGames.Contains(pMove.getGame()))
                lAdd = false;
            if (lAdd)
            {
                lMoves = getMoves(pMove.getGame());
                // A move with no destination skips the slot check; otherwise the move is refused
                // when its destination (compared with ==) is the origin or destination of any move
                // already recorded for that game.
                if(pMove.getTo()!=null)
                {
                    foreach (TimeSlotMove lMove in lMoves)
                    {
                        if (
                            ((Boolean)(pMove.getTo() == lMove.getTo())) ||
                            ((Boolean)(pMove.getTo() == lMove.getFrom())) 
                           )
                            lAdd = false;
                    }
                }
            }
            if (lAdd)
            {
                ivMoveHistory.Add(pMove);
                ((ArrayList)ivMovePerDepth[ivDepth]).Add(pMove);
            }
            return lAdd;
        }

        public void remove(TimeSlotMove pMove)
        {
            // This removes the move only from the current level's list, so a move recorded at a
            // lower level stays in that level and would still be undone by it.
            ivMoveHistory.Remove(pMove);
            ((ArrayList)ivMovePerDepth[ivDepth]).Remove(pMove);
        }

        public ArrayList getMoves(Game pGame)
        {
            ArrayList lMoves = new ArrayList();
            // Scans the full history across all levels, matching games with Equals.
            foreach (TimeSlotMove lMove in ivMoveHistory)
            {
                if (lMove.getGame().Equals(pGame))
                    lMoves.Add(lMove);
            }
            return lMoves;
        }
    }
}

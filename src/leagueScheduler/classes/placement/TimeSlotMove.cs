/*
 * Represents moving one game from one time slot to another, and judges the move both before and
 * after it is made. Conflicts for the target slot come from PlacementValidator.getConflicts and
 * are cached until resetConflictCache is called. Callers must therefore reset the cache after the
 * schedule changes, or the ranking reads stale results. validate tests the placement with the
 * game's current slot released and always puts that slot back. perform commits the move, and undo
 * returns the game to the source slot.
 */
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.exceptions;

namespace leagueScheduler.classes.placement
{
    class TimeSlotMove
    {
        private Game ivGame;
        private TimeSlot ivFrom;
        private TimeSlot ivTo;
        private PlacementProgress ivPP;
        private ArrayList ivConflictCache;

        /// <summary>
        /// The source is the game's slot when the move is made, which undo returns it to; a null
        /// pTo moves the game out of its slot.
        /// </summary>
        public TimeSlotMove(Game pGame, TimeSlot pTo)
        {
            ivGame = pGame;
            ivFrom = pGame.getTimeSlot();
            ivTo = pTo;
            ivPP = new PlacementProgress();
        }

        public Game getGame()
        {
            return ivGame;
        }

        public TimeSlot getFrom()
        {
            return ivFrom;
        }

        public TimeSlot getTo()
        {
            return ivTo;
        }

        public void resetConflictCache()
        {
            ivConflictCache = null;
        }

        /// <summary>
        /// Computed on first use and then shared by the severity, candidate, no-conflict and
        /// bad-day checks until resetConflictCache clears it.
        /// </summary>
        public ArrayList getConflictCache()
        {
            if (ivConflictCache == null)
            {
                ivConflictCache = PlacementValidator.getConflicts(ivGame, ivTo);                    
            }

            return ivConflictCache;
        }

        /// <summary>
        /// Returns the number of conflicts, or 999 when any conflict rules the target out entirely,
        /// so such moves rank below every real candidate. Example: two soft conflicts give 2, while
        /// any TimeShare conflict gives 999.
        /// </summary>
        public int getConflictSeverity() 
        {
            ArrayList arrConflicts = getConflictCache();
            int iRetVal = arrConflicts.Count;
            if (!isCanidate())
            {
                iRetVal = 999;
            }

            return iRetVal;
        }

        /// <summary>
        /// Only the four hard cases (time blocks, home location, division location and timeshare)
        /// disqualify a target; every other conflict leaves the move a candidate.
        /// </summary>
        public bool isCanidate()
        {
            ArrayList arrConflicts = getConflictCache();

            foreach (PlacementValidator.Validation v in arrConflicts)
            {
                if (v == PlacementValidator.Validation.TimeBlocks)
                    return false;

                if (v == PlacementValidator.Validation.HomeLocation)
                    return false;

                if (v == PlacementValidator.Validation.DivisionLocation)
                    return false;

                if (v == PlacementValidator.Validation.TimeShare)
                    return false;
            }

            return true;
        }

        public bool hasNoConflicts()
        {
            ArrayList arrConflicts = getConflictCache();

            return (arrConflicts.Count == 0);
        }

        /// <summary>
        /// True when any conflict is a per-day, per-week, series play or intra-week balance case
        /// for either team.
        /// </summary>
        public bool isBadDay()
        {
            ArrayList arrConflicts = getConflictCache();

            foreach (PlacementValidator.Validation v in arrConflicts)
            {
                if (v == PlacementValidator.Validation.GamesPerDay_AwayTeam)
                    return true;

                if (v == PlacementValidator.Validation.GamesPerDay_HomeTeam)
                    return true;

                if (v == PlacementValidator.Validation.GamesPerWeek_AwayTeam)
                    return true;

                if (v == PlacementValidator.Validation.GamesPerWeek_HomeTeam)
                    return true;

                if (v == PlacementValidator.Validation.SeriesPlayRules_AwayTeam)
                    return true;

                if (v == PlacementValidator.Validation.SeriesPlayRules_HomeTeam)
                    return true;

                if (v == PlacementValidator.Validation.IntraWeekBalance_AwayTeam)
                    return true;

                if (v == PlacementValidator.Validation.IntraWeekBalance_HomeTeam)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// ivPP must already be set, because reset is called on it first. The game's current slot
        /// is released before the target is validated. That slot is restored in finally even when a
        /// ConstraintException ends validation early, so the game's placement is unchanged on
        /// return. Games that are not Moveable always fail.
        /// </summary>
        public bool validate()
        {
            TimeSlot tmpLoc = null;
            if (ivGame.Moveable)
            {

                try
                {
                    ivPP.reset();
                    tmpLoc = ivGame.getTimeSlot();
                    ivGame.releaseTimeSlot();
                    ivPP = PlacementValidator.validatePlacement(ivPP, ivGame, ivTo);
                }
                catch (ConstraintException)
                {
                }
                finally
                {
                    ivGame.setTimeSlot(tmpLoc);
                }

                return ivPP.Success;
            }

            return false;
        }

        public PlacementProgress getPlacementProgress()
        {
            return ivPP;
        }

        /// <summary>
        /// Returns the validation result. When validation passes, the game releases its source slot
        /// and takes the target. The league is marked dirty whether or not the move happened.
        /// </summary>
        public bool perform() 
        {
            bool bRetVal = validate();
            if (validate())
            {
                if (ivFrom != null)
                {
                    ivGame.releaseTimeSlot();
                }
                if (ivTo != null)
                {
                    ivGame.setTimeSlot(ivTo);
                }
            }

            Global.ivLeague.setDirty(true);
            return bRetVal;
        }

        /// <summary>
        /// Reverses perform by leaving the target and retaking the source slot. It does not
        /// revalidate and always returns true. With a null source, the game is left with no slot.
        /// </summary>
        public bool undo()
        {
            if (ivTo != null)
            {
                ivGame.releaseTimeSlot();
            }
            if (ivFrom != null)
            {
                ivGame.setTimeSlot(ivFrom);
            }
            return true;
        }
    }
}

/*
 * Fits unscheduled games into field time slots, from simple first-fit passes up to forced
 * placement that moves conflicting games aside and retries. forceGame builds candidate moves for a
 * game, performs them, and on conflict unschedules the conflicting games, retries, falls back to
 * the slot a conflict vacated, then re-seeds the division's other unscheduled games through
 * afterAttempt. forceShuffle displaces a team's scheduled games one at a time and calls forceGame
 * at depth 1 for both games. Every attempt is recorded in a shared TimeSlotMoveHistory, and a
 * marker is taken before each attempt so a failed one can be undone back to it.
 */
using System;
using System.Collections;

using leagueScheduler.classes.league;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.placement
{
	/// <summary>
	/// Summary description for PlacementLogic.
	/// </summary>
	///
	internal class PlacementLogic
	{
		/// <summary>
		/// forceGame runs only while the depth is below this value, so top-level calls (depth 0)
		/// and the nested calls from forceShuffle (depth 1) both run; it is a writable static, so
		/// changing it changes every caller.
		/// </summary>
		public static int MAX_DEPTH = 2;
		
		/// <summary>
		/// Games that are not Moveable keep their slots, so any fixed placements survive a reset.
		/// </summary>
		public static void unscheduleAll()
		{
			foreach(leagueScheduler.classes.league.division.Division nextDiv in Global.ivLeague.getDivisions())
			{
				foreach(Game nextGame in nextDiv.getGames())
				{
					if(nextGame.isScheduled() && nextGame.Moveable)
					{
						nextGame.releaseTimeSlot();
					}
				}
			}
		}

		/// <summary>
		/// Home team games are gathered first and away team games after, with duplicates skipped,
		/// so a game shared by both teams is tried once, in home order; nothing happens if pGame is
		/// already scheduled, because forceShuffle checks that.
		/// </summary>
		public static bool advancedForce(Game pGame, CalendarIndex pCal, GamePlacementStats pStats)
		{
			ArrayList conflictGames = new ArrayList();//use array list to preserve insert order
			
			
			foreach(Game nextGame in pGame.getHomeTeam().getGames())
			{
				if(nextGame.isScheduled() && nextGame.Moveable &&
					!conflictGames.Contains(nextGame))
				{
					conflictGames.Add(nextGame);
				}
			}

			foreach(Game nextGame in pGame.getAwayTeam().getGames())
			{
				if(nextGame.isScheduled() && nextGame.Moveable &&
					!conflictGames.Contains(nextGame))
				{
					conflictGames.Add(nextGame);
				}
			}	
			
			return forceShuffle(pGame, conflictGames,pCal, pStats);
		}

		/// <summary>
		/// Tries each conflict game in list order and stops at the first one whose removal lets
		/// both pGame and the displaced game be forced somewhere in the whole calendar.
		/// </summary>
		public static bool forceShuffle(Game pGame, ArrayList pConflictGames, CalendarIndex pCal, GamePlacementStats pStats)
		{
			TimeSlotMoveHistory history = new TimeSlotMoveHistory();
			Game nextGame = null;
			TimeSlotMove move = null;
			bool	placed = false;
			int	marker = 0;
			int ctr = 0;
			
			
			if(!pGame.isScheduled())
			{
				while(!placed && ctr < pConflictGames.Count)
				{
					nextGame = (Game)pConflictGames[ctr];
					if(nextGame.isScheduled() && nextGame.Moveable)
					{
						move = new TimeSlotMove(nextGame, null);
						marker = history.createMarker();
						if(move.validate() && history.add(move))
						{
							move.perform();
							// The displaced game is re-forced only if pGame was placed first; if
							// either call fails, the attempt is undone rather than leaving the
							// displaced game without a slot.
							if(forceGame(pGame, pCal,-1,history,1, pStats) &&
								forceGame(nextGame, pCal,-1,history,1, pStats))
							{
								placed = true;
							}
						
							if(!placed)
							{
								history.undo(marker-1);
							}
							// Counted once for every candidate the history accepted, whether or
							// not it worked.
							pStats.incrementPhaseMinor();
						}
					}
					ctr++;
				}
			}
			return placed;
		}

		/// <summary>
		/// Limits the search to the given week, with a fresh history and depth 0.
		/// </summary>
		public static bool forceGame(Game pGame, CalendarIndex pCal, TimeSlotWeek pWeek, GamePlacementStats pStats)
		{
			return PlacementLogic.forceGame(
						pGame, pCal, pWeek.getWeekNum(),
						new TimeSlotMoveHistory(),
						0, pStats);
		}

		/// <summary>
		/// A week number of -1 searches the whole calendar.
		/// </summary>
		public static bool forceGame(Game pGame, CalendarIndex pCal, GamePlacementStats pStats)
		{
			return PlacementLogic.forceGame(
				pGame, pCal ,-1,
				new TimeSlotMoveHistory(),
				0, pStats);
		}
		
		/// <summary>
		/// Skips games that are already scheduled or not Moveable, and stops once pDepth reaches
		/// MAX_DEPTH. Candidate moves come from the division's timeshare slots and are ordered by
		/// insertPossibleMove; each is tried in turn, and the search stops at the first one that
		/// succeeds.
		/// </summary>
		public static bool forceGame(Game pGame, CalendarIndex pCal, int pWeekNum, TimeSlotMoveHistory pHistory, int pDepth, GamePlacementStats pStats)
		{
			bool						placed = false;
			// The loop test is i <= maxConflictProcess, so at most 11 conflict entries are scanned
			// before the scan restarts.
			int							maxConflictProcess = 10;
			
			if(PlacementLogic.MAX_DEPTH > pDepth && !pGame.isScheduled() && pGame.Moveable)
			{
				TimeSlotMove					nextMove = null;
				TimeSlotMove					undoConflictMove = null;
				leagueScheduler.classes.league.schedule.Timeshare				ts = pGame.getDivision().getTimeshare();
				ArrayList					avail;
				ArrayList					possibleMoves = new ArrayList();
				ArrayList					garbage = null;
				Game						nextConf = null;
				TimeSlotMove				moveConf = null;
				int							undoMarker;
				int							gamesPlaced = 0;
				// In the conflict path, success is judged only by pStats reporting more placed
				// games than this snapshot; any game placed during the attempt counts, including
				// one seeded through afterAttempt.
				int							gamesPlacedCompair = pStats.getNumPlacedGames();
				PlacementValidator.Validation validateCase = PlacementValidator.Validation.TimeSlotAvail;
				bool						keepTrying = true;
				TimeSlot						conTS = null;
				bool						keepMarker = false;
					
				if(pWeekNum == -1)
				{
					avail = pCal.getAvailableTimeSlots(ts);
				}
				else
				{
					avail = pCal.getWeek(pWeekNum).getAvailableTimeSlots(ts);
				}
				
				foreach(TimeSlot nextSlot in avail)
				{
					nextMove = new TimeSlotMove(pGame, nextSlot);
					if(nextMove.isCanidate())
					{
						SchedulerUtilities.insertPossibleMove(null, pCal.getTODController(),
																possibleMoves,nextMove);
					}
				}
				
				for(int j = 0; !placed && j < possibleMoves.Count; j++)
				{
					nextMove = (TimeSlotMove)possibleMoves[j];
					undoMarker = pHistory.createMarker();
					if(pHistory.add(nextMove))
					{
						if(nextMove.perform())
						{
							pHistory.addFixedGame(nextMove.getGame());
							placed = true;
						}
						else if(nextMove.getPlacementProgress().Exception.hasConflictGames() && !isFullWeek(nextMove))
						{
							validateCase = nextMove.getPlacementProgress().Case;
							garbage = nextMove.getPlacementProgress().Exception.getConflictGames();
							
							int i = 0;
							keepTrying = true;
							gamesPlaced = 0;
							while(!placed && keepTrying && i < garbage.Count && i <= maxConflictProcess)
							{
								keepMarker = false;
								{
									nextConf = (Game)garbage[i];
									// The slot is read before the game is moved to null, so it can
									// be offered back to pGame as a fallback.
									conTS = nextConf.getTimeSlot();
									if(nextConf.isScheduled())
									{
										// With a specific week, only conflicts whose slot lies in
										// that week are displaced; with -1, any conflict can be.
										if(pWeekNum == -1 || (pWeekNum > -1 && pWeekNum == pCal.getWeekNumber(conTS)))
										{
											moveConf = new TimeSlotMove(nextConf, null);
											if(moveConf.validate() && pHistory.add(moveConf))
											{
												moveConf.perform();
												gamesPlaced--;

												if(nextMove.perform())
												{
													gamesPlaced++;
													pHistory.addFixedGame(pGame);
												}
												else
												{
													// A later Validation value than the one recorded
													// sets keepMarker, so the scan restarts with the
													// newer conflict list unless the fallback below
													// succeeds.
													if(nextMove.getPlacementProgress().Case > validateCase)
													{
														keepMarker = true;
													}
													pHistory.createMarker();
													// Fallback: place pGame in the slot that the
													// displaced conflict just left.
													undoConflictMove = new TimeSlotMove(pGame, conTS);
													if(undoConflictMove.validate() && pHistory.add(undoConflictMove))
													{
														keepMarker = false;
														undoConflictMove.perform();
														pHistory.addFixedGame(pGame);
														gamesPlaced++;
													}
												}
											}
											// Once pGame holds a slot, each unscheduled game in
											// its division gets a conflict-free placement attempt
											// on the same history.
											if(pGame.isScheduled())
											{
												foreach(Game nextSeedingGame in pGame.getDivision().getGames())
												{
													if(!nextSeedingGame.isScheduled())
													{
														if(afterAttempt(nextSeedingGame, pCal, pWeekNum, pHistory, pStats))
														{
															gamesPlaced++;
														}
													}
												}
											}
											
											if(gamesPlacedCompair < pStats.getNumPlacedGames())
											{
												placed = true;
											}
										}
									}
								}
								
								// A restart resets i to 0 with the new conflicts and clears the
								// move's conflict cache; restarts can repeat for as long as the
								// case keeps rising.
								if(keepMarker)
								{
									validateCase = nextMove.getPlacementProgress().Case;
									garbage = nextMove.getPlacementProgress().Exception.getConflictGames();
									nextMove.resetConflictCache();
									i = 0;
								}
								else
								{
									i++;
								}
							}
						}
					}

					// Before the rollback, later candidates on the same day are dropped if this
					// move reports a bad day, so that day is not tried again.
					if(!placed)
					{
						if(nextMove.isBadDay())
						{
							removeSameDayMoves(possibleMoves, j+1,nextMove,pCal);
						}
						
						pHistory.undo(undoMarker-1);
					}
					
					// Only top-level calls count progress per candidate; nested calls from
					// forceShuffle do not.
					if(pDepth == 0)
					{
						pStats.incrementPhaseMinor();
					}
				}
			}
			return placed;
		}

		/// <summary>
		/// Removes in place every move from pStartIndex onward whose target slot has the same day
		/// number as pMove's. The index advances only when nothing is removed, so the entry that
		/// shifts into position i is still checked.
		/// </summary>
		public static void removeSameDayMoves(ArrayList pMoves, int pStartIndex, TimeSlotMove pMove, CalendarIndex pCal)
		{
			TimeSlotMove nextMove = null;
			int cMove = pCal.getDayNumber(pMove.getTo());
			for(int i = pStartIndex; i < pMoves.Count; )
			{
				nextMove = (TimeSlotMove)pMoves[i];
				if(cMove == pCal.getDayNumber(nextMove.getTo()))
				{
					pMoves.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Does the same for raw slots; afterAttempt uses it to prune its avail list while it
		/// scans.
		/// </summary>
		public static void removeSameDaySlots(ArrayList pSlots, int pStartIndex, TimeSlot pSlot, CalendarIndex pCal)
		{
			TimeSlot nextSlot = null;
			int cSlot = pCal.getDayNumber(pSlot);
			for(int i = pStartIndex; i < pSlots.Count; )
			{
				nextSlot = (TimeSlot)pSlots[i];
				if(cSlot == pCal.getDayNumber(nextSlot))
				{
					pSlots.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
		
		/// <summary>
		/// Places a game only in a slot where the move has no conflicts, never displacing anything,
		/// and performs the first candidate that validates and is accepted by the history.
		/// forceGame uses it to re-seed games after a forced placement.
		/// </summary>
		public static bool afterAttempt(Game pGame, CalendarIndex pCal, int pWeekNum, TimeSlotMoveHistory pHistory, GamePlacementStats pStats)
		{
			bool						placed = false;
			
			if(!pGame.isScheduled() && pGame.Moveable)
			{
				TimeSlotMove				nextMove = null;
				leagueScheduler.classes.league.schedule.Timeshare			ts = pGame.getDivision().getTimeshare();
				ArrayList					avail;
				ArrayList					possibleMoves = new ArrayList();
					
				if(pWeekNum == -1)
				{
					avail = pCal.getAvailableTimeSlots(ts);
				}
				else
				{
					avail = pCal.getWeek(pWeekNum).getAvailableTimeSlots(ts);
				}
				
				for(int gg = 0; gg < avail.Count; gg++)
				{
					TimeSlot nextSlot = (TimeSlot)avail[gg];
					nextMove = new TimeSlotMove(pGame, nextSlot);
					if(nextMove.hasNoConflicts())
					{
						SchedulerUtilities.insertPossibleMove(null, pCal.getTODController(),
																possibleMoves,nextMove);
					}
					else if(nextMove.isBadDay())
					{
						// Pruning only past index gg keeps the loop's Count check in step with the
						// shrinking list.
						removeSameDaySlots(avail, gg+1, nextSlot, pCal);
					}
				}
				
				for(int j = 0; !placed && j < possibleMoves.Count; j++)
				{
					nextMove = (TimeSlotMove)possibleMoves[j];
					if(nextMove.validate() && pHistory.add(nextMove))
					{
						nextMove.perform();
						pHistory.addFixedGame(nextMove.getGame());
						placed = true;
					}
					else
					{
						if(nextMove.isBadDay())
						{
							removeSameDayMoves(possibleMoves, j+1,nextMove,pCal);
						}
					}
				}
			}
			return placed;
		}

		/// <summary>
		/// Uses no history, so nothing is undone; each division's free slots are fetched once, and
		/// the method returns true if any perform call succeeded.
		/// </summary>
		public static bool doSimplePlacement(CalendarIndex pCal)
		{
			ArrayList timeSlots;
			int gamesPlaced = 0;
			TimeSlotMove move = null;
			
			foreach(leagueScheduler.classes.league.division.Division nextDiv in Global.ivLeague.getDivisions())
			{
				timeSlots = pCal.getAvailableTimeSlots(nextDiv.getTimeshare());
				foreach(GameWeek nextWeek in nextDiv.getGameWeeks())
				{
					foreach(Game nextGame in nextWeek)
					{
						if(!nextGame.isScheduled() && nextGame.Moveable)
						{
							foreach(TimeSlot nextTS in timeSlots)
							{
								if(!nextTS.isAssigned())
								{
									move = new TimeSlotMove(nextGame, nextTS);
									if(move.perform())
									{
										gamesPlaced++;
										break;
									}
								}
							}
						}
					}
				}
			}

			return gamesPlaced > 0;
		}
		
		/// <summary>
		/// Away is checked only if the home check throws, so the result is true only when both
		/// teams' games-per-week checks throw.
		/// </summary>
		public static bool isFullWeek(TimeSlotMove wMove)
		{
			bool res = false;
			
			try
			{
				PlacementValidator.validateTeamGamesPerWeek(wMove.getGame().getHomeTeam(),wMove.getTo());
			}
			catch
			{
				try
				{
					PlacementValidator.validateTeamGamesPerWeek(wMove.getGame().getAwayTeam(),wMove.getTo());
				}
				catch
				{
					res = true;
				}
			}
			return res;
		}
		
		/// <summary>
		/// Walks the week day by day and offers each unscheduled game that day's slots, each game
		/// with its own throwaway history; a game placed on an earlier day is skipped later because
		/// it is already scheduled.
		/// </summary>
		public static int simpleWeekFit(TimeSlotWeek pTSW, GameWeek pGW)
		{
			int gamesPlaced = 0;
			
				leagueScheduler.classes.league.schedule.Timeshare ts = pGW.getDivision().getTimeshare();
				ArrayList timeSlots = null;
				
				foreach(TimeSlotDay nextDay in pTSW.getTimeSlotDays())
				{
					timeSlots = nextDay.getTimeSlots(ts);
					
					foreach(Game nextGame in pGW)
					{
						if(!nextGame.isScheduled() && simpleGameDayMove(timeSlots, nextGame, new TimeSlotMoveHistory()))
						{
							gamesPlaced++;
						}
					}
				}
			return gamesPlaced;
			
		}
		
		/// <summary>
		/// Takes the first free slot whose move validates and is accepted by the history. The scan
		/// stops early when the placement progress signals a bad day, abandoning the rest of that
		/// day; games that are not Moveable return false.
		/// </summary>
		public static bool simpleGameDayMove(ArrayList pSameDaySlots, Game pGame, TimeSlotMoveHistory pHistory)
		{
			bool placed = false;
			bool validateStop = false;
			
			int ctr = 0;
			TimeSlot ts = null;
			TimeSlotMove move = null;
			
			
			
			if(pGame.Moveable)
			{
				while(ctr < pSameDaySlots.Count && !placed && !validateStop)
				{
					ts = (TimeSlot)pSameDaySlots[ctr];
					if(!ts.isAssigned())
					{
						move = new TimeSlotMove(pGame, ts);
						if(move.validate() && pHistory.add(move))
						{
							move.perform();
							placed = true;
						}
						
						if(SchedulerUtilities.doesProgressMeanBadDay(move.getPlacementProgress()))
						{
							validateStop = true;
						}
					}
				
					ctr++;
				}
			}
			
			return placed;
		}
	}
}

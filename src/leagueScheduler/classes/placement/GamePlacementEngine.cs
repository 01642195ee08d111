/*
 * Runs schedule placement as a phase machine driven by phase_major in the shared
 * GamePlacementStats. run() advances that counter and calls doPlacement repeatedly; each call
 * executes the whole current phase and then advances phase_major by one. Phase 1 builds every
 * division's game weeks and the CalendarIndex that later phases place into. Phases 2 and 3 feed
 * games into a GamePriorityController per calendar week. Phases 4 to 6 force the games the filter
 * still reports as placeable through PlacementLogic with a growing search depth. The run ends when
 * every game is placed, when paused between phases, or when killed.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.placement
{
	/// <summary>
	/// The game placement engine uses the three controller classes and the placement
	/// algorithm to schedule games for every division within a league.
	/// 
	/// The end result is that this class updates the league's calendar which contains
	/// information about various aspects of the league's schedule.
	/// </summary>
	public class GamePlacementEngine
	{
		/// <summary>
		/// Its phase_major value selects the branch doPlacement runs, and its game counts decide
		/// completion in isComplete.
		/// </summary>
		private GamePlacementStats mvPlacementStats;
		/// <summary>
		/// buildAbleGames is always called before getAbleGames, so each list reflects placements
		/// made up to that point.
		/// </summary>
		private GamePlacementFilter mvPlacementFilter;

		// Placement state
		private bool mvRunning;
		/// <summary>
		/// The run loop checks this only between whole phases, so a pause takes effect after the
		/// current phase finishes.
		/// </summary>
		private bool mvPaused;
		private bool mvComplete;
		/// <summary>
		/// Checked after each unit of work inside every phase, so a kill stops mid-phase with the
		/// phase counter unchanged. Nothing here clears it, so any later run() returns at once.
		/// </summary>
		private bool mvKill;
		/// <summary>
		/// Created in phase 1 and used by phases 2 to 6, so those phases need phase 1 to have run
		/// first.
		/// </summary>
		private CalendarIndex mvCalendar;

		/// <summary>
		/// The stats report every step to pForm, which shows the engine's progress.
		/// </summary>
		public GamePlacementEngine(forms.wizard.GamePlacement pForm)
		{
			mvPlacementStats = new GamePlacementStats(pForm);
			mvPlacementFilter = new GamePlacementFilter();
		}

		public GamePlacementStats getPlacementStats()
		{
			return mvPlacementStats;
		}

		/// <summary>
		/// This method runs the entire game placement process.  The process is
		/// done in distinct phases.
		/// 
		/// Phase 1: Build game weeks for all divisions in the league.
		/// Phase 2: Schedule divisional priority, one game week per calendar week per division.
		/// Phase 3: Intra-divisonal scheduling for all divisions.
		/// Phase 4: Force game(s).
		/// Phase 5: Force league wide by restricting time slots.
		/// Phase 6: Forcefully force.
		/// </summary>
		public void run()
		{
			// Set here and cleared once the run loop ends, after completion, a pause or a kill.
			mvRunning = true;
			mvPaused = false;
			mvComplete = false;
			
			// Phase 1: Build the game weeks for each division.
			if( getPlacementStats().phase_major < 1 )
				getPlacementStats().incrementPhaseMajor();
			
			// isComplete is tested first, so a league whose game and placed counts are already
			// equal, even 0 and 0, runs no phase at all.
			while( !isComplete() && !isPaused() && !mvKill )
			{
				doPlacement();
			}

			mvRunning = false;
		}

		private void doPlacement()
		{
			// Setup to run and build the game lists..
			if( getPlacementStats().phase_major == 1 )
			{
				// Phase 1 counts one minor step per division before building that division's game
				// weeks.
				foreach( Division d in Global.ivLeague.getDivisions() )
				{
					getPlacementStats().incrementPhaseMinor();
					d.getGameWeeks().buildGameWeeks();
				}

				getPlacementStats().incrementPhaseMinor();
				if( mvKill )
					return;

				// A fresh calendar is created and handed to the stats; later phases all use this
				// same instance.
				mvCalendar = new CalendarIndex();
				getPlacementStats().setCalendar( mvCalendar );
				// The validator's own index is rebuilt too, so its week and day lookups know the
				// slots as they are now.
				PlacementValidator.resetCalendarIndex();
				
				getPlacementStats().incrementPhaseMajor();
			}
			
			// Phase 2: One game week per calendar week across all divisions.
			else if( getPlacementStats().phase_major == 2 )
			{
				// This allows us a good preview of everything that is happening.
				SchedulerUtilities.getAllGameWeeks();
				getPlacementStats().incrementPhaseMinor();
				if( mvKill )
					return;

				GamePriorityController gamePriorityController = null;
				GameWeek gameWeek = null;
				// Serves as both the calendar week index and the game-week index into each
				// division, so calendar week n receives every division's game week n.
				int weekNum = 0;

				// Each calendar week gets its own controller, built from that week's time slots
				// and the calendar's TOD controller; it collects the games and places them in its
				// own order.
				foreach( TimeSlotWeek tSlots in mvCalendar.getTimeSlotWeeks() )
				{
					// Sort the stuff
					gamePriorityController = new GamePriorityController( tSlots, 
						mvCalendar.getTODController() );
					
					// A division with 3 game weeks contributes games only to calendar weeks 0 to 2
					// and is skipped for all later weeks.
					foreach( Division d in Global.ivLeague.getDivisions() )
					{
						// Add this week's game week for this division.
						if( weekNum < d.getGameWeeks().Count )
						{
							gameWeek = d.getGameWeeks().getWeek(weekNum);
							gamePriorityController.addGames( gameWeek );
							
							getPlacementStats().incrementPhaseMinor();
							if( mvKill )
								return;
						}
					}

					// placeNext is called until hasNext reports nothing left for this week.
					while( gamePriorityController.hasNext() )
					{
						gamePriorityController.placeNext();
						
						getPlacementStats().incrementPhaseMinor();
						if( mvKill )
							return;
					}
					
					// Advances once per calendar week, even when no division had a game week left.
					weekNum++;
				}

				// Proceed to Phase 3.
				getPlacementStats().incrementPhaseMajor();
			}

			// Phase 3: Finish the placement in another way.
			else if( getPlacementStats().phase_major == 3 )
			{
				ArrayList ableGames = null;

				getPlacementStats().incrementPhaseMinor();
				if( mvKill )
					return;

				// First make one pass through every week day int this calendar
				// time slot week and place each game.
				mvPlacementFilter.buildAbleGames();
				GamePriorityController gamePriorityController = null;
				// The list is built once for the whole phase, so every calendar week receives the
				// same games, including those placed in earlier weeks.
				ableGames = mvPlacementFilter.getAbleGames();

				// An empty list skips the week loop, and the phase ends at once.
				if( ableGames.Count > 0 )
				{
					foreach( TimeSlotWeek tSlots in mvCalendar.getTimeSlotWeeks() )
					{
						gamePriorityController = new GamePriorityController( tSlots,
							mvCalendar.getTODController() );

						foreach( Game g in ableGames )
						{
							gamePriorityController.addGame( g );
							
							getPlacementStats().incrementPhaseMinor();
							if( mvKill )
								return;
						}

						while( gamePriorityController.hasNext() )
						{
							gamePriorityController.placeNext();
							
							getPlacementStats().incrementPhaseMinor();
							if( mvKill )
								return;
						}
					}
				}

				getPlacementStats().incrementPhaseMajor();
			}		

			// Phase 4: Finish the placement.
			else if( getPlacementStats().phase_major == 4 )
			{
				ArrayList ableGames = null;
				// MAX_DEPTH is a shared static; later phases overwrite it with their own depth.
				PlacementLogic.MAX_DEPTH = 1;

				foreach( TimeSlotWeek tSlots in mvCalendar.getTimeSlotWeeks() )
				{
					getPlacementStats().incrementPhaseMinor();

					// Rebuild ableGames list for every week.
					mvPlacementFilter.buildAbleGames();
					ableGames = mvPlacementFilter.getAbleGames();

					getPlacementStats().incrementPhaseMinor();
					if( mvKill )
						return;

					foreach( Game g in ableGames )
					{
						// This overload is given the current week's slots, so games are forced
						// week by week; its return value is not used.
						PlacementLogic.forceGame( g, mvCalendar, tSlots, getPlacementStats() );
						
						getPlacementStats().incrementPhaseMinor();
						if( mvKill )
							return;
					}
				}
				getPlacementStats().incrementPhaseMajor();
			}

			// Phase 5: Moderately taxing force placement algorithm.
			else if( getPlacementStats().phase_major == 5 )
			{
				ArrayList ableGames = null;
				// This loop runs exactly once, with depth 1.
				for( int depth = 1; depth <= 1; depth++ )
				{
					getPlacementStats().incrementPhaseMinor();
					if( mvKill )
						return;

					// Rebuild ableGames list for every depth.
					mvPlacementFilter.buildAbleGames();
					ableGames = mvPlacementFilter.getAbleGames();

					getPlacementStats().incrementPhaseMinor();
					if( mvKill )
						return;

					PlacementLogic.MAX_DEPTH = depth;

					foreach( Game g in ableGames )
					{
						// No week is passed here, so the whole calendar is searched in a single
						// pass.
						PlacementLogic.forceGame( g, mvCalendar, getPlacementStats() );

						getPlacementStats().incrementPhaseMinor();
						if( mvKill )
							return;
					}
				}
				getPlacementStats().incrementPhaseMajor();
			}

			// Phase 6: Complete force placement algorithm.
			else if( getPlacementStats().phase_major == 6 )
			{
				ArrayList ableGames = null;

				getPlacementStats().incrementPhaseMinor();
				if( mvKill )
					return;

				// Rebuild ableGames list
				mvPlacementFilter.buildAbleGames();
				ableGames = mvPlacementFilter.getAbleGames();

				getPlacementStats().incrementPhaseMinor();
				if( mvKill )
					return;

				// Depth 3 is the deepest search and is used only in this final phase.
				PlacementLogic.MAX_DEPTH = 3;

				foreach( Game g in ableGames )
				{
					// Try to force, if the game is not placed, force it using moving.
					if( !PlacementLogic.forceGame( g, mvCalendar, getPlacementStats() ) )
					{
						getPlacementStats().incrementPhaseMinor();
						if( mvKill )
							return;

						// Reached only when forceGame returned false for this game; the result of
						// advancedForce is not checked.
						PlacementLogic.advancedForce( g, mvCalendar, getPlacementStats() );
					}

					getPlacementStats().incrementPhaseMinor();
					if( mvKill )
						return;
				}

				getPlacementStats().incrementPhaseMajor();
			}

			// We are totally finished.
			else
			{
				// Reached once phase_major is past 6; setting the flag ends the run loop, and the
				// counter is still advanced once more.
				mvComplete = true;
				getPlacementStats().incrementPhaseMajor();
			}
		}

		/// <summary>
		/// Unpauses the game placement engine.
		/// </summary>
		public void unPause()
		{
			// Clearing the flag does not restart the loop; run() must be called again, and it
			// continues from the current phase.
			mvPaused = false;
		}

		/// <summary>
		/// Pauses the game placement engine.
		/// </summary>
		public void pause()
		{
			mvPaused = true;
		}

		/// <summary>
		/// Kills the game placement engine.
		/// </summary>
		public void kill()
		{
			mvKill = true;
		}

		/// <summary>
		/// Determines if the game placement engine is paused.
		/// </summary>
		/// <returns></returns>
		public bool isPaused()
		{
			return mvPaused;
		}

		/// <summary>
		/// Determines if the game placement engine is running.
		/// </summary>
		/// <returns></returns>
		public bool isRunning()
		{
			return mvRunning;
		}

		/// <summary>
		/// Determines if the game placement engine is complete.
		/// </summary>
		/// <returns></returns>
		public bool isComplete()
		{
			// Completion comes from the counts. With 40 games and 40 placed, the engine is
			// complete even mid-way through the phases, and the run loop stops before any later
			// phase.
			if( mvPlacementStats.getNumGames() 
				== mvPlacementStats.getNumPlacedGames() )
			{
				mvComplete = true;
			}

			return mvComplete;
		}
	}
}

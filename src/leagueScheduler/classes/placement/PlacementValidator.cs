/*
 * Decides whether a game may go into a time slot by running an ordered chain of constraint checks.
 * Each check throws a ConstraintException subtype that carries a user message ending in "Ignore?"
 * and, where useful, the clashing games. validatePlacement works through the checks from the Case
 * held in a PlacementProgress, stops at the first throw and records it, so a caller can resume
 * after a failure; getConflicts does exactly that to gather every failed Validation value. Both
 * getConflicts and validateMove lift the game out of its current slot while checking and put it
 * back afterwards. Week and day numbers come from one shared static CalendarIndex, which
 * resetCalendarIndex must rebuild whenever the schedule changes.
 */
using System;
using System.Collections;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.teambinding;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.exceptions;

namespace leagueScheduler.classes.placement
{
	//*************************************************************
	/// <summary>
	/// Determines if a placement violates any
	/// constraints.
	/// </summary>
	//*************************************************************
	class PlacementValidator
	{
		/// <summary>
		/// Shared by every check for week numbers, day numbers, weekday tests and day lookups. It
		/// is created once in the static constructor and is rebuilt only through
		/// resetCalendarIndex, so counts taken before a rebuild reflect whatever was last indexed.
		/// </summary>
		private static CalendarIndex ivCalendarIndex;

		////////////////////////////////////////////////////////////////

		/// <summary>
		/// Rebuilds the CalendarIndex object. This is necessary
		/// after any change to the schedule.
		/// </summary>
		public static void resetCalendarIndex()
		{
			// Every week, day and same-day slot lookup in this class goes through the index that
			// is rebuilt here.
			ivCalendarIndex.build();
		}

		//**********************************************************
		/// <summary>
		/// Determines which contraints would be violated if pGame
		/// were placed in pSlot.
		/// </summary>
		/// <param name="pGame">
		/// The game to test delete pSlot's current game.
		/// </param> 
		/// <param name="pSlot">
		/// The time slot to place the pGame in.
		/// </param>
		/// <returns>
		/// An ArrayList of constraint violations.
		/// </returns>
		//**********************************************************
		public static ArrayList getConflicts(Game pGame, TimeSlot pSlot)
		{
			// The progress object carries three things between calls to validatePlacement: the
			// next check to run (Case), the last exception and the success flag.
			PlacementProgress progress = new PlacementProgress();
			ArrayList ViolatedConstraints = new ArrayList();

			progress.reset();
			// The game's current slot and the target's occupant are both remembered here, because
			// both are restored at the end. Releasing pGame first keeps its own slot from showing
			// up as a team clash, as a game on that day or week, or as a series neighbour. Games are
			// lifted with setTimeSlot(null), which, unlike releaseTimeSlot, leaves a locked game
			// locked when setTimeSlot puts it back.
			TimeSlot oldSlot = pGame.getTimeSlot();
			Game gameToDelete = pSlot.getGame();
			pGame.setTimeSlot(null);
			progress.Success = false;
			// Each pass runs from progress.Case until a check throws. The loop ends only when a
			// pass gets beyond the last Validation value without a throw. For example, if
			// TimeShare and GamesPerDay_HomeTeam fail, the result is [TimeShare,
			// GamesPerDay_HomeTeam].
			while (!progress.Success)
			{
				progress = validatePlacement(progress, pGame, pSlot);

				// Add a constraint violation if success is false
				if (!progress.Success)
				{
					// The list stores the Validation value of the failed check, not the exception,
					// because progress.Exception is replaced on the next pass. After a
					// TimeSlotAvail failure the occupant is released, so later checks judge the
					// slot without that game. validatePlacement leaves Case on the failing check,
					// so the increment moves past it; without it the same check would fail on
					// every pass.
					ViolatedConstraints.Add(progress.Case);

					// If the first constraint had a problem,
					// ignore it and move on.
					if (progress.Case == Validation.TimeSlotAvail)
						gameToDelete.setTimeSlot(null);

					// Start where progress left off.
					progress.Case++;
				}
			}
			// The occupant goes back into pSlot and pGame goes back into its old slot, so the
			// schedule ends as it began. gameToDelete is null when pSlot held no game.
			if (gameToDelete != null)
				gameToDelete.setTimeSlot(pSlot);
			pGame.setTimeSlot(oldSlot);
			return ViolatedConstraints;
		}

		//**********************************************************
		/// <summary>
		/// Can pass validation testing for the specified move.
		/// Same as validatePlacement, but pGame maintains it's 
		/// current position for the duration of this function.
		/// </summary>
		/// <returns>
		/// PlacementProgress
		/// </returns>
		//**********************************************************
		public static PlacementProgress validateMove(
			PlacementProgress pProgress,
			Game pGame,
			TimeSlot pSlot)
		{
			// Unlike getConflicts, this leaves the target's occupant in place, so an occupied
			// pSlot fails at TimeSlotAvail. pGame is released only for the duration of the call
			// and then returned to oldSlot.
			TimeSlot oldSlot = pGame.getTimeSlot();
			pGame.setTimeSlot(null);
			PlacementProgress progress = validatePlacement(pProgress, pGame, pSlot);
			pGame.setTimeSlot(oldSlot);
			return progress;
		}

		//**********************************************************
		/// <summary>
		/// This method will use a series of "if" statements to figure
		/// out what combination of objects are being placed into a
		/// time slot. Based on the objects found, certain methods for
		/// checking scheduling constraints will be called.
		/// </summary>
		/// <param name="pGame">
		/// The game that is trying to be placed into the time lot.
		/// </param>
 		/// <param name="pSlot">
		/// The target time slot destination of pGame.
		/// </param>
		/// <returns>
		/// Returns false if any of the placement validation
		/// tests fail. Otherwise, returns true.
		/// </returns> 
		//**********************************************************
		public static PlacementProgress validatePlacement(
			PlacementProgress pProgress,
			Game pGame,
			TimeSlot pSlot)
		{
			// Resetting these makes the progress object reusable: a pass that throws nothing
			// reports success with no exception.
			pProgress.Exception = null;
			pProgress.Success = true;

			// A null slot skips every check and returns success.
			if (pSlot != null)
			{
				try
				{
					// Checks run in the numeric order of Validation, starting at whatever Case the
					// caller left, not in the order the cases are written below. DoubleHeaderRules
					// is the last check and also ends the loop.
					while (pProgress.Case <= PlacementValidator.Validation.DoubleHeaderRules)
					{
						switch (pProgress.Case)
						{
							// Only the occupancy test is done inline. The occupant is passed with
							// the exception so the caller can see which game holds the slot.
							case Validation.TimeSlotAvail:
								// See if there is a game in the target slot
								if (pSlot.isAssigned())
								{
									throw new ConstraintExUnavailable(
										"Target time slot is unavailable.",
										pSlot.getGame());
								}
								break;
							case Validation.TimeShare:
								validateTimeShare(pGame, pSlot);
								break;
							case Validation.UniqueExistence:
								validateUniqueExistence(pGame, pSlot);
								break;
							case Validation.DivisionLocation:
								validateDivisionLocation(pGame, pSlot);
								break;
							case Validation.HomeLocation:
								validateHomeLocation(pGame, pSlot);
								break;
							case Validation.GamesPerWeek_HomeTeam:
								// Each team-specific rule is a separate case so that getConflicts
								// can report home and away failures independently.
								validateTeamGamesPerWeek(pGame.getHomeTeam(), pSlot);
								break;
							case Validation.GamesPerWeek_AwayTeam:
								validateTeamGamesPerWeek(pGame.getAwayTeam(), pSlot);
								break;
							case Validation.GamesPerDay_HomeTeam:
								validateTeamGamesPerDay(pGame.getHomeTeam(), pSlot);
								break;
							case Validation.GamesPerDay_AwayTeam:
								validateTeamGamesPerDay(pGame.getAwayTeam(), pSlot);
								break;
							case Validation.IntraWeekBalance_HomeTeam:
								validateTeamGamesIntraWeek(pGame.getHomeTeam(), pSlot);
								break;
							case Validation.IntraWeekBalance_AwayTeam:
								validateTeamGamesIntraWeek(pGame.getAwayTeam(), pSlot);
								break;
							case Validation.TimeBlocks:
								validateTimeBlocks(pGame, pSlot);
								break;
							case Validation.TeamBindingRules:
								validateTeamBindingRules(pGame, pSlot);
								break;
							case Validation.SeriesPlayRules_HomeTeam:
								validateSeriesPlay(pGame.getHomeTeam(), pGame, pSlot);
								break;
							case Validation.SeriesPlayRules_AwayTeam:
								validateSeriesPlay(pGame.getAwayTeam(), pGame, pSlot);
								break;
							case Validation.DoubleHeaderRules:
								validateDoubleHeaderRules(pGame, pSlot);
								break;
						}
						// This line is skipped when a check throws, so on failure Case still names
						// the failing check. After a clean pass, Case sits one beyond
						// DoubleHeaderRules.
						pProgress.Case++;
					}
				}
				catch (ConstraintException ex)
				{
					// Only ConstraintException is caught here, and the first failing check ends
					// this pass.
					pProgress.Exception = ex;
					pProgress.Success = false;
				}
			}
			return pProgress;
		}
	
		//**********************************************************
		/// <summary>
		/// Makes sure neither team of the game is scheduled
		/// twice at the same time.
		/// </summary>
		/// <param name="pSlot">
		/// Time slot the game will be placed in.
		/// </param>
		//**********************************************************
		public static void validateUniqueExistence(Game pGame, TimeSlot pSlot)
		{
			// The home team is checked before the away team, so when both clash only the home
			// team's conflict is reported.
			validateUniqueTeamExistance(pGame.getHomeTeam(), pSlot);
			validateUniqueTeamExistance(pGame.getAwayTeam(), pSlot);
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the team is only scheduled to be at 1 event
		/// at a time.
		/// </summary>
		/// <param name="pTeam">
		/// Team to validate.
		/// </param>
		/// <param name="pSlot">
		/// Time slot the game will be placed in.
		/// </param>
		//**********************************************************
		public static void validateUniqueTeamExistance(Team pTeam, TimeSlot pSlot)
		{
			// The exception carries the first clashing game found, in getGames order. getConflicts
			// and validateMove release pGame before this runs, so its old slot is not counted as a
			// clash.
			foreach (Game g in pTeam.getGames())
			{
				// Check if the game is scheduled and it's timeslot
				// conflicts with pSlot.
				if (g.isScheduled()
					&& pSlot.doesIntersect(g.getTimeSlot()))
				{

					string sMsg = pTeam.Name + " can't be two places at the same time.";
					throw new ConstraintExUniqueExistence(sMsg, g);
				}
			}
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the division of the game is allowed on the 
		/// specified field.
		/// </summary>
		/// <param name="pSlot">
		/// Time slot the game will be placed in.
		/// </param>
		//**********************************************************
		public static void validateDivisionLocation(Game pGame, TimeSlot pSlot)
		{
			// Only the slot's field matters here; time and timeshare are checked in other cases.
			Division div = pGame.getDivision();
			Field field = pSlot.getField();

			// Check if this division ok to play on this field.
			if (!div.hasAllowedField(field))
			{
				string sMsg = div.Name + " is not allowed to play on " + field.Name
					  + ". \n\nIgnore?";
				throw new ConstraintExNotDivField(
					sMsg);
			}
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the home team of the game is allowed to play 
		/// at the specified field.
		/// </summary>
		/// <param name="pSlot">
		/// Time slot the game will be placed in.
		/// </param>
		//**********************************************************
		public static void validateHomeLocation(Game pGame, TimeSlot pSlot)
		{
			// Only the home team is restricted. The away team may play on any field that passes
			// the division check.
			Team team = pGame.getHomeTeam();
			Field field = pSlot.getField();
			
			// Check if home team is ok to play on this field
			// when they are home team.
			if (!team.hasHomeField(field))
			{
				string sMsg = team.Name + " does not have " + field.Name
					  + " as a home field. \n\nIgnore?";
				throw new ConstraintExNotHomeField(sMsg);
			}
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the time slot is allowed for the supplied 
		/// game.
		/// </summary>
		/// <param name="pSlot">
		/// Time slot the game will be placed in.
		/// </param>
		//**********************************************************
		public static void validateTimeShare(Game pGame, TimeSlot pSlot)
		{
			// The slot's timeshare lists the divisions that may use it, and membership is tested
			// with that list's Contains.
			Timeshare ts = pSlot.getTimeshare();
			Division div = pGame.getDivision();
			if (!ts.getDivisions().Contains(div))
			{
				string sMsg = div.Name
					+ " games are not allowed to play in " + ts.Name + " time slots.";
				throw new ConstraintExNotDivTimeshare(sMsg);
			}
		}

		////////////////////////////////////////////////////////////////////////
		// GAMES PER WEEK ////////
		////////////////////////////////////////////////////////////////////////

		//**********************************************************
		/// <summary>
		/// Makes sure the teams in the supplied game don't exceed
		/// or exceed the ideal number of games per week.
		/// </summary>
		/// <param name="pGame">
		/// The game to place
		/// </param>
		/// <param name="pWeek">
		/// The week a game is being placed in.
		/// </param>
		//**********************************************************
		public static void validateGamesPerWeek(Game pGame, int pWeek)
		{
			// check home team
			validateTeamGamesPerWeek(pGame.getHomeTeam(), pWeek);
			// check away team
			validateTeamGamesPerWeek(pGame.getAwayTeam(), pWeek);
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the teams in the supplied game don't exceed
		/// or exceed the ideal number of games per week.
		/// </summary>
		/// <param name="pGame">
		/// The game to place
		/// </param>
		/// <param name="pSlot">
		/// The slot can be used to derive the game's week.
		/// </param>
		//**********************************************************
		public static void validateGamesPerWeek(Game pGame, TimeSlot pSlot)
		{
			// Converts the slot to a week number through the shared index, then checks the home
			// team and then the away team.
			validateGamesPerWeek(pGame, ivCalendarIndex.getWeekNumber(pSlot));
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the supplied team won't exceeded or exceed the
		/// ideal number of games per week.
		/// </summary>
		/// <param name="pTeam">
		/// Team to validate.
		/// </param>
		/// <param name="pSlot">
		/// The time slot of the game being placed.
		/// </param>
		//**********************************************************
		public static void validateTeamGamesPerWeek(Team pTeam, 
			TimeSlot pSlot)
		{
			// Week number comes from the shared index, so it is only as current as the last
			// resetCalendarIndex.
			validateTeamGamesPerWeek(pTeam, ivCalendarIndex.getWeekNumber(pSlot));
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the supplied team won't exceed or exceed the
		/// option for games per week ideal.
		/// </summary>
		/// <param name="pTeam">
		/// Team to validate.
		/// </param>
		/// <param name="pWeek">
		/// The week number of the time slot that pGame is being
		/// applied.
		/// </param>
		//**********************************************************
		public static void validateTeamGamesPerWeek(Team pTeam,
			int pWeek)
		{
			// Create a counter for games on the same week
			ArrayList gamesInWeek = null; // Initialized within specific cases

			//////////////////////////////////////////////////////////////////////////////
			// Games Per Week Ideal //////////////////////////////////////////////////////
			if (pTeam.getDivision().getPlacementConstraints()
				.getIdealGamesPerWeek() > 0)
			{
				// Only scheduled games in that week are counted, so the game being placed is not
				// part of iTotal. Example with ideal 2: a total of 0 or 1 passes, a total of 2
				// takes the ideal branch, and a total of 3 or more always throws.
				gamesInWeek = getTeamGamesForWeek(pTeam, pWeek);
				int iTotal = gamesInWeek.Count;
				int iInfractions = 0;
				
				string sMsg;
				
				// Check if total is equal to ideal.
				if (iTotal == pTeam.getDivision().getPlacementConstraints()
					.getIdealGamesPerWeek())
				{
					// Check if division allows going over ideal.
					if (!pTeam.getDivision().getPlacementConstraints()
						.getCanExceedIdealGPW())
					{
						// Reached when the placement would push the team one game over ideal and
						// the division forbids going over.
						sMsg = pTeam.Name 
							+ " already has the ideal number of games this week.";
						sMsg += "\n\nIgnore?";
						throw new ConstraintExGamePerWeek(sMsg, gamesInWeek);
					}
					else
					{
						if (pTeam.getDivision().getPlacementConstraints()
							.getMaxInfractions() > 0)
						{
							// Going over ideal is allowed only while the number of weeks already
							// over ideal stays below MaxInfractions; when MaxInfractions is 0 or
							// less there is no limit here. Example: with a maximum of 2 and one
							// earlier week over ideal, 1 < 2, so the placement passes.
							iInfractions = 
								PlacementValidator.countGamePerWeekInfractions( pTeam );

							// Check for a max num of max week infractions violation
							if ( iInfractions 
								>= pTeam.getDivision().getPlacementConstraints()
										.getMaxInfractions() )
							{
								sMsg = pTeam.Name + 
									" already has the ideal number of games this week.";
								sMsg += "\nThey have exceeded ideal in " + iInfractions 
									+ " other week(s) this schedule.";
								sMsg += "\nPlacement will violate the maximum " +
									"number of infractions over the ideal";
								sMsg += "\n number of games per week.";
								sMsg += "\n\nIgnore?";
								throw new ConstraintExGamePerWeek( sMsg, gamesInWeek );
							}
						}
					}
				}
				else if (iTotal > pTeam.getDivision().getPlacementConstraints()
					.getIdealGamesPerWeek())
				{
					// A week already above ideal is rejected whatever CanExceedIdealGPW says, so
					// this check lets through at most one game over ideal. The figure shown is the
					// excess after placement: ideal 2 and total 3 gives 3 - 2 + 1 = 2.
					sMsg = pTeam.Name + " already has " + iTotal + " games this week.";
					sMsg += "\n\nPlacement will exceed the ideal games per week" 
						+ " by " 
						+ (iTotal - pTeam.getDivision().getPlacementConstraints()
							.getIdealGamesPerWeek() + 1) + " game(s)."
						+ "\n\nIgnore?";
					throw new ConstraintExGamePerWeek(sMsg, gamesInWeek);
				}
			}	
		}
		
		/// <summary>
		/// Count the number of infractions over the game per week ideal
		/// that the team currently has.
		/// </summary>
		/// <param name="pTeam"></param>
		/// <returns></returns>
		public static int countGamePerWeekInfractions( Team pTeam )
		{
			// Counts are indexed directly by week number, which Calendar.GetWeekOfYear gives from 1
			// to at most 54.
			int iInfractions = 0;
			
			// this array will hold the number of games this team
			// plays per week.
			int[] aWeeks = new int[55]; 
			
			// calculate number per week
			foreach( Game g in pTeam.getGames() )
			{
				if ( g.isScheduled() )
				{
					aWeeks[ivCalendarIndex.getWeekNumber(g.getTimeSlot())]++;
				}
			}
			
			// count num of infractions
			for ( int i = 0; i < aWeeks.Length; i++ )
			{
				// A week counts once however far it is over ideal: 4 games against an ideal of 2
				// is one infraction.
				if ( aWeeks[i] > pTeam.getDivision()
					.getPlacementConstraints().getIdealGamesPerWeek() )
				{
					iInfractions++;
				}
			}
			return iInfractions;
		}
		
		/// <summary>
		/// Find all the games for pTeam in the week specified
		/// by pWeekNum. This method should not be called when 
		/// the schedule is being copied.
		/// </summary>
		/// <param name="pTeam">The team to pull games from.</param>
		/// <param name="pWeekNum">The week number to look in.</param>
		/// <returns>An ArrayList containing all of pTeam's games
		/// for the specified week.</returns>
		public static ArrayList getTeamGamesForWeek(Team pTeam, int pWeekNum)
		{
			// Each scheduled game's week number is looked up in the shared index, and the game is
			// kept when it matches pWeekNum.
			ArrayList games = new ArrayList();
			foreach (Game g in pTeam.getGames())
			{
				if (g.isScheduled()
					&& pWeekNum == ivCalendarIndex.getWeekNumber(g.getTimeSlot()))
				{
					games.Add(g);
				}
			}
			
			return games;
		}

		/// <summary>
		/// Find all the games for pTeam in the day specified
		/// by pDayNum. This method should not be called when 
		/// the schedule is being copied.
		/// </summary>
		/// <param name="pTeam">The team to pull games from.</param>
		/// <param name="pDayNum">The day number to look in.</param>
		/// <returns>An ArrayList containing all of pTeam's games
		/// for the specified day.</returns>
		public static ArrayList getTeamGamesForDay(Team pTeam, int pDayNum)
		{
			// Uses the same filter as getTeamGamesForWeek, with day numbers instead of week
			// numbers.
			ArrayList games = new ArrayList();
			foreach (Game g in pTeam.getGames())
			{
				if (g.isScheduled()
					&& pDayNum == ivCalendarIndex.getDayNumber(g.getTimeSlot()))
				{
					games.Add(g);
				}
			}
			return games;
		}

		////////////////////////////////////////////////////////////////////////
		// END GAMES PER WEEK ////////
		////////////////////////////////////////////////////////////////////////

		////////////////////////////////////////////////////////////////////////
		// GAMES PER DAY ////////
		////////////////////////////////////////////////////////////////////////

		//**********************************************************
		/// <summary>
		/// Makes sure the teams in the supplied game don't exceed
		/// or exceed the games per day option.
		/// </summary>
		/// <param name="pGame">
		/// The game to place
		/// </param>
		/// <param name="pSlot">
		/// The slot can be used to derive the game's day.
		/// </param>
		//**********************************************************
		public static void validateGamesPerDay(Game pGame, TimeSlot pSlot)
		{
			// Converts the slot to a day number through the shared index, then checks the home
			// team and then the away team.
			validateGamesPerDay(pGame, ivCalendarIndex.getDayNumber(pSlot));
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the teams in the supplied game don't exceed
		/// or exceed the games per day option.
		/// </summary>
		/// <param name="pGame">
		/// The game to place
		/// </param>
		/// <param name="pDayNum">
		/// The day a game is being placed in.
		/// </param>
		//**********************************************************
		public static void validateGamesPerDay(Game pGame, int pDayNum)
		{
			// Check home team
			validateTeamGamesPerDay(pGame.getHomeTeam(), pDayNum);
			// Check away team
			validateTeamGamesPerDay(pGame.getAwayTeam(), pDayNum);
		}


		//**********************************************************
		/// <summary>
		/// Makes sure the supplied team won't exceed or exceed the
		/// option for games per day ideal or double button enabled.
		/// </summary>
		/// <param name="pTeam">
		/// Team to validate.
		/// </param>
		/// <param name="pSlot">
		/// The time slot of the game being placed.
		/// </param>
		//**********************************************************
		public static void validateTeamGamesPerDay(Team pTeam, TimeSlot pSlot)
		{
			validateTeamGamesPerDay(pTeam, ivCalendarIndex.getDayNumber(pSlot));
		}
		//**********************************************************
		/// <summary>
		/// Makes sure the supplied team won't exceed or exceed the
		/// option for games per day ideal or double button enabled.
		/// </summary>
		/// <param name="pTeam">
		/// Team to validate.
		/// </param>
		/// <param name="pDayNum">
		/// The day of the game being placed.
		/// </param>
		//**********************************************************
		public static void validateTeamGamesPerDay(Team pTeam, int pDayNum)
		{
			// Counts the team's scheduled games on that day before the new game is added.
			ArrayList games = getTeamGamesForDay(pTeam, pDayNum);
			int iNumGames = games.Count;
			// Check the double button
			if (!pTeam.getDivision().getGameSettings()
				.getDoDoubleHeaders())
			{
				// With double headers off, a single existing game on the day already reaches the
				// limit.
				if (iNumGames >= 1)
				{
					string sMsg = pTeam.Name + " already has " + iNumGames 
						+ " game(s) today."
						+ "\n\nIgnore?";
					throw new ConstraintExGamePerDay(sMsg, games);
				}
			}
			else if (iNumGames >= pTeam.getDivision().getGameSettings()
				.getDoubleHeaderSettings().getSize())
			{
				// With double headers on, the limit is the double-header size. Size 2 allows a
				// second game when one exists and rejects a third.
				string sMsg = pTeam.Name + " already has " + iNumGames 
					+ " game(s) today."
					+ "\n\nIgnore?";
				
				throw new ConstraintExGamePerDay(sMsg, games);
			}
		}

		////////////////////////////////////////////////////////////////////////
		// END GAMES PER DAY ////////
		////////////////////////////////////////////////////////////////////////

		////////////////////////////////////////////////////////////////////////
		// INTRAWEEK BALANCE ///////
		////////////////////////////////////////////////////////////////////////
		
		//**********************************************************
		/// <summary>
		/// Makes sure the teams in the supplied game don't exceed
		/// or exceed the ideal weekday / weekend balance per week.
		/// </summary>
		/// <param name="pGame">
		/// The game to place
		/// </param>
		/// <param name="pWeekNum">
		/// The week a game is being placed in.
		/// </param>
		/// <param name="pDayOfWeek">
		/// The day of the week that a game is being placed on.
		/// </param>
		//**********************************************************
		public static void validateGamesIntraWeek(Game pGame, int pWeekNum, DayOfWeek pDayOfWeek)
		{
			// The home team is checked first; its failure stops the away check.
			validateTeamGamesIntraWeek(pGame.getHomeTeam(), pWeekNum, pDayOfWeek);
			validateTeamGamesIntraWeek(pGame.getAwayTeam(), pWeekNum, pDayOfWeek);
		}


		//**********************************************************
		/// <summary>
		/// Makes sure the supplied team won't exceed or exceed the
		/// intra-week wight and weekend balance.
		/// </summary>
		/// <param name="pTeam">
		/// Team to validate.
		/// </param>
		/// <param name="pSlot">
		/// The time slot of the game being placed.
		/// </param>
		//**********************************************************
		public static void validateTeamGamesIntraWeek(
			Team pTeam, 
			TimeSlot pSlot)
		{
			// The week comes from the index, while the day of the week comes straight from the
			// slot's DateTime.
			validateTeamGamesIntraWeek(
				pTeam, 
				ivCalendarIndex.getWeekNumber(pSlot), pSlot.getTime().DayOfWeek);
		}

		//**********************************************************
		/// <summary>
		/// Makes sure the supplied team won't exceed or exceed the
		/// intra-week wight and weekend balance.
		/// </summary>
		/// <param name="pTeam">Team to validate.</param>
		/// <param name="pWeekNum">The week number of the time slot 
		/// that pGame is being applied.</param>
		/// <param name="pDayOfWeek">The day of the week 
		/// being applied.</param>
		//**********************************************************
		public static void validateTeamGamesIntraWeek(
			Team pTeam, 
			int pWeekNum,
			DayOfWeek pDayOfWeek)
		{
			// The whole check is skipped unless the division turns intra-week balance on.
			if (pTeam.getDivision().getPlacementConstraints()
				.getDoIntraweekBalance())
			{
				// Every scheduled game of the team in that week goes into one of two lists.
				// Anything the index does not call a weekday is counted as weekend here.
				ArrayList weekday = new ArrayList();
				ArrayList weekend = new ArrayList();
				
				// sort games 
				foreach(Game g in pTeam.getGames())
				{
					// check that game is scheduled and is in the specfied week
					if (g.isScheduled() && pWeekNum 
						== ivCalendarIndex.getWeekNumber(g.getTimeSlot()))
					{
						if ( ivCalendarIndex.isOnWeekday( g.getTimeSlot() ) )
						{
							weekday.Add(g);
						}
						else
						{
							weekend.Add(g);
						}
					}
				}

				// set max / ideals using
				int iIdealWD = pTeam.getDivision().getPlacementConstraints()
										.getNumIntraWeekday_Ideal();
				int iIdealWE = pTeam.getDivision().getPlacementConstraints()
										.getNumIntraWeekend_Ideal();
				string sMsg = "'Ideal' IntraWeek Balance: Mon-Fri [" + iIdealWD
									+ "] / Sat-Sun [" + iIdealWE + "]";
				// Once the team already has at least the ideal games per week and is allowed to
				// exceed it, the looser Max limits replace the Ideal ones. Example: ideal games
				// per week 3, with 2 weekday and 1 weekend games, gives a total of 3, so the Max
				// limits apply.
				if (weekday.Count + weekend.Count
					>= pTeam.getDivision().getPlacementConstraints()
										.getIdealGamesPerWeek()
					&& pTeam.getDivision().getPlacementConstraints()
										.getCanExceedIdealGPW())
				{
					iIdealWD = pTeam.getDivision().getPlacementConstraints()
										.getNumIntraWeekday_Max();
					iIdealWE = pTeam.getDivision().getPlacementConstraints()
										.getNumIntraWeekend_Max();
					sMsg = "'Max' IntraWeek Balance: Mon-Fri [" + iIdealWD
						+ "] / Sat-Sun [" + iIdealWE + "]";
				}
				sMsg += "\n\n'" + pTeam.Name + "' current balance: Mon-Fri [" 
					+ weekday.Count + "] / Sat-Sun [" + weekend.Count + "]";
				
				// check if on weekday
				if (ivCalendarIndex.isOnWeekday(pDayOfWeek))
				{
					// Only the half of the week the new game lands in is tested, and that half's
					// list goes into the exception. Example: with a Mon-Fri limit of 2 and 2
					// weekday games already, a weekday placement throws, while a weekend placement
					// is judged only against the Sat-Sun limit.
					if (weekday.Count >= iIdealWD)
					{
						sMsg += "\n\nPlacement will overweight Mon-Fri balancing for " 
							+ pTeam.Name + " this week.";
						sMsg += "\n\nIgnore?";
						throw new ConstraintExIntraWeek(sMsg, weekday);
					}
				}
				else if (weekend.Count >= iIdealWE)
				{
					sMsg += "\nPlacement will overweigh Sat-Sun balancing for "
						+ pTeam.Name + " this week.";
					sMsg += "\n\nIgnore?";

					throw new ConstraintExIntraWeek(sMsg, weekend);
				}
			}
		}
		
		/// <summary>
		/// Count the num of weekday games a team has
		/// in a particular week.
		/// </summary>
		/// <param name="pTeam"></param>
		/// <param name="pWeekNum"></param>
		/// <returns></returns>
		public static int countTeamGamesForWeekday(Team pTeam, int pWeekNum)
		{
			// Applies the same week filter as validateTeamGamesIntraWeek and returns only the
			// weekday count.
			int count = 0;
			
			foreach(Game g in pTeam.getGames())
			{
				// check that game is scheduled and is in the specfied week
				if (g.isScheduled() && pWeekNum 
					== ivCalendarIndex.getWeekNumber(g.getTimeSlot()))
				{
					if ( ivCalendarIndex.isOnWeekday( g.getTimeSlot() ) )
					{
						count++;
					}
				}
			}
			
			return count;
		}
		
		/// <summary>
		/// Count the num of weekend games a team has
		/// in a particular week.
		/// </summary>
		/// <param name="pTeam"></param>
		/// <param name="pWeekNum"></param>
		/// <returns></returns>
		public static int countTeamGamesForWeekend(Team pTeam, int pWeekNum)
		{
			// Unlike validateTeamGamesIntraWeek, which counts every non-weekday game as weekend,
			// this asks isOnWeekend directly.
			int count = 0;
			
			foreach(Game g in pTeam.getGames())
			{
				// check that game is scheduled and is in the specfied week
				if (g.isScheduled() && pWeekNum 
					== ivCalendarIndex.getWeekNumber(g.getTimeSlot()))
				{
					if ( ivCalendarIndex.isOnWeekend( g.getTimeSlot() ) )
					{
						count++;
					}
				}
			}
			
			return count;
		}

		////////////////////////////////////////////////////////////////////////
		// END INTRAWEEK BALANCE ////////
		////////////////////////////////////////////////////////////////////////

		////////////////////////////////////////////////////////////////////////
		// TIME BLOCKS //////////
		////////////////////////////////////////////////////////////////////////

		//***************************************************************
		/// <summary>
		/// Makes sure pGame does not intersect or trigger any TimeBlocks
		/// that have been assigned to team, field, division, and league.
		/// </summary>
		/// <param name="pGame"></param>
		//***************************************************************
		public static void validateTimeBlocks(Game pGame, TimeSlot pSlot)
		{
			// Blocks from five sources are merged into one list, with duplicates removed by
			// Contains; each block is then tested against the slot, and the first hit throws
			// without naming a game. Division blocks count only when tied to neither a field nor a
			// team. League-wide blocks always count.
			ArrayList blocks = new ArrayList();
			
			// Team home block check
			foreach( TimeBlock tb in pGame.getHomeTeam().getTeamTimeBlocks())
			{
				// Both teams' blocks are taken whole, with no field or division filter.
				blocks.Add(tb);
			}
			
			// Team away block check
			foreach( TimeBlock tb in pGame.getAwayTeam().getTeamTimeBlocks())
			{
				if (!blocks.Contains(tb))
					blocks.Add(tb);
			}
			
			// Field check
			foreach( TimeBlock tb in pSlot.getField().getFieldTimeBlocks())
			{
				// Only use the block if it has no division or is for the game's division
				if ( !tb.hasDivision() 
				    || tb.getDivision().getID() == pGame.getDivision().getID() )
				{
					// Make sure no duplicates are added
					if ( !tb.hasTeam() && !blocks.Contains(tb))
					{
						// Field blocks apply when they have no division or match the game's
						// division by ID. They are skipped when tied to a team, so the only team
						// blocks used are the two teams' own.
						blocks.Add(tb);
					}
				}
			}
			
			// Division check
			foreach( TimeBlock tb in pGame.getDivision().getDivisionTimeBlocks())
			{
				// Do not allow if the block has a "team" or is assigned to a field
				if ( !tb.hasField()
				    && !tb.hasTeam()
				    )
				{
					// Make sure no duplicates are added
				if (!blocks.Contains(tb))
					blocks.Add(tb);
				}
			}
			
			// League level check
			foreach (TimeBlock tb in Global.ivLeague.getTimeBlockController().getGlobalBlocks())
			{
				// Make sure no duplicates are added
				if (!blocks.Contains(tb))
						blocks.Add(tb);
			}

			// check for an intersection
			foreach( TimeBlock tb in blocks)
			{
				// doesIntersect decides overlap. The message does not say which block fired.
				if( tb.doesIntersect(pSlot) )
				{
					string sMsg = "This placement will violate one or more time blocks.";
					sMsg += "\n\nIgnore?";
					throw new ConstraintExTimeBlock(sMsg);
				}
			}
		}
		
		//***************************************************************
		/// <summary>
		/// Makes sure pTeam does not intersect or trigger any TimeBlocks
		/// that have been assigned to the team.
		/// </summary>
		/// <param name="pTeam"></param>
		/// <param name="pSlot"></param>
		//***************************************************************
		public static void validateTimeBlocksByTeam(Team pTeam, TimeSlot pSlot)
		{
			// Unlike validateTimeBlocks, this tests the team's blocks directly, with no merging
			// with other sources.
			ArrayList blocks = pTeam.getTeamTimeBlocks();
			// check for an intersection
			foreach( TimeBlock tb in blocks)
			{
				if( tb.doesIntersect(pSlot) )
				{
					string sMsg = "This placement will violate one or more time blocks.";
					sMsg += "\n\nIgnore?";
					throw new ConstraintExTimeBlock(sMsg);
				}
			}
		}
		
		//***************************************************************
		/// <summary>
		/// Makes sure pSlot does not intersect or trigger any TimeBlocks
		/// that have been assigned to the field.
		/// </summary>
		/// <param name="pSlot"></param>
		//***************************************************************
		public static void validateTimeBlocksByField(TimeSlot pSlot)
		{
			// Every block on the field is tested, including ones tied to another division or to a
			// team, which validateTimeBlocks would skip.
			ArrayList blocks = pSlot.getField().getFieldTimeBlocks();
			// check for an intersection
			foreach( TimeBlock tb in blocks)
			{
				if( tb.doesIntersect(pSlot) )
				{
					string sMsg = "This placement will violate one or more time blocks.";
					sMsg += "\n\nIgnore?";
					throw new ConstraintExTimeBlock(sMsg);
				}
			}
		}
		
		//***************************************************************
		/// <summary>
		/// Makes sure pSlot does not intersect or trigger any TimeBlocks
		/// that have been assigned to the division.
		/// </summary>
		/// <param name="pDiv"></param>
		/// <param name="pSlot"></param>
		//***************************************************************
		public static void validateTimeBlocksByDivision(Division pDiv, TimeSlot pSlot)
		{
			// Every division block is tested, including those tied to a field or a team, which
			// validateTimeBlocks would skip.
			ArrayList blocks = pDiv.getDivisionTimeBlocks();
			// check for an intersection
			foreach( TimeBlock tb in blocks)
			{
				if( tb.doesIntersect(pSlot) )
				{
					string sMsg = "This placement will violate one or more time blocks.";
					sMsg += "\n\nIgnore?";
					throw new ConstraintExTimeBlock(sMsg);
				}
			}
		}
		
		//***************************************************************
		/// <summary>
		/// Makes sure pSlot does not intersect or trigger any TimeBlocks
		/// that have been assigned to the league.
		/// </summary>
		/// <param name="pSlot"></param>
		//***************************************************************
		public static void validateTimeBlocksByGlobal(TimeSlot pSlot)
		{
			// Tests only the league-wide blocks held by the TimeBlockController.
			ArrayList blocks = Global.ivLeague.getTimeBlockController().getGlobalBlocks();
			// check for an intersection
			foreach( TimeBlock tb in blocks)
			{
				if( tb.doesIntersect(pSlot) )
				{
					string sMsg = "This placement will violate one or more time blocks.";
					sMsg += "\n\nIgnore?";
					throw new ConstraintExTimeBlock(sMsg);
				}
			}
		}

		////////////////////////////////////////////////////////////////////////
		// END TIME BLOCKS //////////
		////////////////////////////////////////////////////////////////////////

		////////////////////////////////////////////////////////////////////////
		// TEAM BINDING RULES ///////
		////////////////////////////////////////////////////////////////////////

		//**********************************************************
		/// <summary>
		/// Determines if the Team Binding Rules are satisfied based
		/// upon the supplied game and time slot. Throws a
		/// ConstraintExTeamBinding if placement fails.
		/// </summary>
		//**********************************************************
		public static void validateTeamBindingRules(Game pGame, TimeSlot pSlot)
		{
			// An array list of TeamGroup objects that either 
			// the home or away team belong to.
			ArrayList tgList;
			// Grab ALL team groups that pGame's teams belong to. Start
			// with each teams seperately and merge them.
			tgList = 
				Global.ivLeague.getTeamBindings().getGroupsContaining(pGame.getHomeTeam());
				
			// The away team's groups are appended to the home team's list, skipping any already
			// present.
			foreach(TeamGroup tg 
				    in Global.ivLeague.getTeamBindings().getGroupsContaining(pGame.getAwayTeam()))
			{
				// Don't add the same team group twice.
				if (!tgList.Contains(tg))
					tgList.Add(tg);
			}

			// proceed only if there are team groups to check
			if ( tgList.Count > 0 )
			{
				// Only slots on the same calendar day as the target are considered, so games on
				// other days never trip a binding rule. A slot is kept when its game has either
				// team in any of the collected groups.
				ArrayList divTimeSlots = new ArrayList();

				// grab all the time slots on the DAY that the target is placed in.
				TimeSlotDay day = ivCalendarIndex.findDayFor(pSlot);
								
				// grab all scheduled timeslots on this day.
				foreach(TimeSlot ts in day.getTimeSlots())
				{
					if (ts.isAssigned())
					{
						// check if the assigned game is a member of a tg that the current game's
						// division or team is a member
						if (isMemberOfTeamGroup(ts.getGame(), tgList))
						{
							divTimeSlots.Add(ts);
						}
					}
				}
			
				// comparing time slots
				foreach( TimeSlot ts in divTimeSlots )
				{
					// Determine if the time slots are on the same field as the 
					// specified target time slot.
					if ( ts.getField() == pSlot.getField() )
					{
						//get the amount of time between the games.
						long minLength = Math.Abs(ts.getTime().Ticks - pSlot.getTime().Ticks);
						//factor in game length...
						minLength -= pGame.getDivision().getTimeshare().getLength().Ticks;

						// check if the difference is greater than the max game time difference
						// if the same field allowed.
						if ( minLength 
							> Global.ivLeague.getTeamBindings().MaxTimeSameField.Ticks)
						{
							// There is a Team Binding rule being violated
							string sMsg = "This placement will violate one or more" +
								" Team Binding rules.";
							// On the same field, the gap is the distance between start times minus
							// the timeshare length of pGame's division, and it must not exceed
							// MaxTimeSameField. Example: starts at 9:00 and 12:00 with 1.5 h games
							// leave a 1.5 h gap, which fails when the maximum is 1 h.
							sMsg += "\n\nIgnore?";
							throw new ConstraintExTeamBinding(sMsg, ts.getGame());
						}
					}
					//make sure no game time overlaps are committed
					else if (Global.ivLeague.getTeamBindings().AllowDiffField)
					{						
						//get the amount of time between the games.
						long minLength = Math.Abs(ts.getTime().Ticks - pSlot.getTime().Ticks);
						//factor in game length...
						minLength -= pGame.getDivision().getTimeshare().getLength().Ticks;
						// check if the difference is less than the min game time difference
						// on different fields.
						if (minLength < Global.ivLeague.getTeamBindings().MinTimeDiffField.Ticks)
						{
							// There is a Team Binding rule being violated
							string sMsg = "This placement will violate one or more" +
								" Team Binding rules.";
							// On a different field, which is allowed only with AllowDiffField, the
							// gap must be at least MinTimeDiffField. Example: starts at 9:00 and
							// 10:00 with 1.5 h games give a gap of -0.5 h, which is below any
							// non-negative minimum.
							sMsg += "\n\nIgnore?";
							throw new ConstraintExTeamBinding(sMsg, ts.getGame());
						}
					}
					else
					{
						// Not allowed to play in different fields
						string sMsg = "This placement will violate one or more" +
							" Team Binding rules.";
						// When AllowDiffField is off, any linked game on a different field that
						// day fails, whatever the times.
						sMsg += "\n\nIgnore?";
						throw new ConstraintExTeamBinding(sMsg, ts.getGame());
					}
				}
			}
		}

		//**********************************************************
		/// <summary>
		/// Determines if pGame's home or away team
		/// is a member of a TeamGroup in pGroups.
		/// </summary>
		/// <returns>False if no such group membership exists.
		/// </returns>
		//**********************************************************
		private static bool isMemberOfTeamGroup(Game pGame, ArrayList pGroups)
		{
			// Returns true as soon as either team of pGame belongs to any listed group.
			foreach(TeamGroup tg in pGroups)
			{
				if (tg.containsTeam(pGame.getHomeTeam())
				    || tg.containsTeam(pGame.getAwayTeam()) )
					return true;
			}
			return false;
		}

		////////////////////////////////////////////////////////////////////////
		// END TEAM BINDING RULES ///////
		////////////////////////////////////////////////////////////////////////

		////////////////////////////////////////////////////////////////////////
		// SERIES PLAY RULES ///////
		////////////////////////////////////////////////////////////////////////

		//**********************************************************
		/// <summary>
		/// Checks that team pTeam doesn't violate any division
		/// series play rules when playing game pGame in pSlot.
		/// </summary>
		//**********************************************************
		public static void validateSeriesPlay(Team pTeam, Game pGame, TimeSlot pSlot)
		{
			// Determine if any series play rules are active for this game
			if (pTeam.getDivision().getPlacementConstraints().getAvoidBackToBack()
			    || pTeam.getDivision().getPlacementConstraints().getLongestAwayStreak() > 0
			    || pTeam.getDivision().getPlacementConstraints().getMinDaysBetweenGames() > 0)
			{
				// The three flags are set by separate rules and their messages are concatenated,
				// so one exception can report several series problems.
				String sMsg = "";
				bool hasBackToBackError = false;
				bool hasErrors = false;
				bool hasAwayStreakError = false;
				// This is an arraylist of games that will
				// be returned if the placement fails. The 
				// active rules will determine which games
				// are added to this arraylist.
				ArrayList constraintGames = new ArrayList();
				// Create a sorted game list in order of time.
				ArrayList gameList
					= sortGames(pTeam.getGames());
				
				// With no scheduled games the team has no neighbours, and every series rule
				// passes.
				if (gameList.Count > 0)
				{
					// i ends at the first game that starts strictly after the slot, so gameList[i]
					// is the next game and gameList[i-1] the previous one; a game at the same
					// start time counts as previous. Example: games on days 1, 5 and 9 with the
					// slot on day 6 give i = 2.
					int i = 0;
					Game g;
					// Locate where game should be inserted
					bool noObscuranda = false;
					int compareResult = 0;
					while (i < gameList.Count && !noObscuranda)
					{
						g = (Game)gameList[i];
						compareResult = g.getTimeSlot().getTime().CompareTo(pSlot.getTime());
						if (compareResult > 0)
							noObscuranda = true;
						else
							i++;
					}

					
					// Check if back to back series is allowed.
					if (pTeam.getDivision().getPlacementConstraints().getAvoidBackToBack())
					{
						// Only the immediate neighbours are compared, by opponent. This rule adds
						// no games to constraintGames.
						hasBackToBackError = false;

						// Make sure that i is not at the end of the list before checking
						// the next game
						if (i < gameList.Count)
						{
							g = (Game)gameList[i];
							if (pGame.getOpponent(pTeam).equals(g.getOpponent(pTeam)))
							{
								hasBackToBackError = true;
							}
						}
						
						// Make sure that i is not at the start of the list before
						// checking for a back to back with the previous game 
						if (!hasBackToBackError && i > 0)
						{
							g = (Game)gameList[i-1];
							if (pGame.getOpponent(pTeam).equals(g.getOpponent(pTeam)))
							{
								hasBackToBackError = true;
							}
						}
						
						if (hasBackToBackError)
						{
							sMsg = "This placement will cause " + pTeam.Name + " to have ";
							sMsg += "\nback to back games against the same opponent.\n\n";
						}
					}
					
					// Min days between games for this team.
					if (pTeam.getDivision().getPlacementConstraints().getMinDaysBetweenGames() > 0)
					{
						// Dates are compared by calendar day, so times of day are ignored, and a
						// gap equal to the minimum fails. Example: with a minimum of 2, the slot
						// on day 6 and the next game on day 8 give 2 <= 2, an error; day 9 would
						// pass.
						hasErrors = false;
						// Make sure that i is not at the end of the list before checking
						// the next game
						if (i < gameList.Count)
						{
							g = (Game)gameList[i];
							// Days between games
							if ((g.getTimeSlot().getTime().Date 
							     - pSlot.getTime().Date).Days
							    <= pTeam.getDivision().getPlacementConstraints().getMinDaysBetweenGames())
							{
								hasErrors = true;
								constraintGames.Add(g);
							}
						}
						
						// Make sure that i is not at the start of the list before
						// checking the previous game 
						if (!hasErrors && i > 0)
						{
							// The previous game is checked only when the next one passed, so at
							// most one game is added to constraintGames.
							g = (Game)gameList[i-1];
							// Days between games
							if ((pSlot.getTime().Date
							     - g.getTimeSlot().getTime().Date).Days
							    <= pTeam.getDivision().getPlacementConstraints().getMinDaysBetweenGames())
							{
								hasErrors = true;
								constraintGames.Add(g);
							}
						}
						
						if (hasErrors)
						{
							sMsg +=  "This placement will cause " + pTeam.Name + " to not have ";
							sMsg += "\nenough days between games.\n\n";
						}
					}
					
					
					// Long away-streak checking.
					if (pTeam.getDivision().getPlacementConstraints().getLongestAwayStreak() > 0
					    && pGame.getAwayTeam().equals(pTeam))
					{
						// Runs only when pTeam is the away side of pGame; the team's home
						// placements never trigger it.
						hasAwayStreakError = false;
						
						// Consecutive away games are counted backwards from i-1 and forwards from
						// i until a non-away game is met. The game being placed is not part of the
						// count, and the noObscuranda flag stops each loop.
						int streak = 0;
						
						// down the list
						int ii = i-1;
						noObscuranda = true;
						for (; ii >= 0 && noObscuranda != false; ii--)
						{
							g = (Game)gameList[ii];
							if( g.getAwayTeam().equals(pTeam) )
							{
								streak++;
							}
							else
							{
								noObscuranda = false;
							}
						}
						
						// up the list
						ii = i;
						noObscuranda = true;
						for (; ii < gameList.Count && noObscuranda != false; ii++)
						{
							g = (Game)gameList[ii];
							if( g.getAwayTeam().equals(pTeam) )
							{
								streak++;
							}
							else
							{
								noObscuranda = false;
							}
						}
						
						// The limit is compared with the streak before the new game is added,
						// while the message shows streak+1. Example: a limit of 3, with two away
						// games before and one after, gives 3 >= 3 and is reported as 4 away games
						// in a row.
						if (streak >= pTeam.getDivision().getPlacementConstraints().getLongestAwayStreak())
						{
							sMsg += "This placement will cause " + pTeam.Name + " to have " + (streak+1)
								+ " away games";
							sMsg += "\nin a row. \n\n";
							hasAwayStreakError = true;
						}
					}
					// Nothing is thrown unless at least one rule set its flag. The exception
					// carries only the games gathered by the min-days rule.
					if (hasBackToBackError || hasErrors || hasAwayStreakError)
					{
						sMsg += "Ignore?";
						throw new ConstraintExSeriesRule(sMsg, constraintGames);
					}
				}
			}
		}
		
		////////////////////////////////////////////////////////////////////////
		// END SERIES PLAY RULES ///////
		////////////////////////////////////////////////////////////////////////
		
		////////////////////////////////////////////////////////////////////////
		// DOUBLEHEADER RULES //////////
		////////////////////////////////////////////////////////////////////////
		
		//**********************************************************
		/// <summary>
		/// Makes sure pGame keeps the division's double header
		/// settings with the scheduled games it is bound to: the
		/// same day, the same field when required, and a rest
		/// between games of at least the minimum and, to the
		/// nearest bound game, at most the maximum number of game
		/// lengths. Throws a Critical ConstraintException carrying
		/// the bound games that break a rule.
		/// </summary>
		//**********************************************************
		public static void validateDoubleHeaderRules(Game pGame, TimeSlot pSlot)
		{
			// Bindings only hold while the division plays double headers.
			if (!pGame.isBound()
				|| !pGame.getDivision().getGameSettings().getDoDoubleHeaders())
				return;

			DoubleHeaderSettings dhs = pGame.getDivision().getGameSettings()
				.getDoubleHeaderSettings();
			long length = pSlot.getTimeshare().getLength().Ticks;
			ArrayList conflicts = new ArrayList();
			Game nearest = null;
			long nearestRest = long.MaxValue;
			string sMsg = "";

			foreach (GameBinding binding in pGame.getBindings())
			{
				foreach (Game g in binding.getBoundGames())
				{
					// Unplaced partners and pGame itself set no limit.
					if (g.Equals(pGame) || !g.isScheduled() || conflicts.Contains(g))
						continue;

					TimeSlot ts = g.getTimeSlot();
					// The rest is the time between the end of the earlier game and the start
					// of the later one; a negative rest means the games overlap.
					long rest = Math.Abs(ts.getTime().Ticks - pSlot.getTime().Ticks) - length;

					if (ts.getTime().Date != pSlot.getTime().Date)
					{
						sMsg = "This placement will split a double header over two days.";
						conflicts.Add(g);
					}
					else if (dhs.getSameField() && !ts.getField().Equals(pSlot.getField()))
					{
						sMsg = "This placement will split a double header over two fields.";
						conflicts.Add(g);
					}
					else if (rest < dhs.getMinRestSpans() * length)
					{
						sMsg = "This placement leaves less than the minimum rest between"
							+ " double header games.";
						conflicts.Add(g);
					}
					else if (rest < nearestRest)
					{
						nearest = g;
						nearestRest = rest;
					}
				}
			}

			// Only the nearest partner has to be within the maximum rest, so a third game
			// can follow the second.
			if (conflicts.Count == 0 && nearest != null
				&& nearestRest > dhs.getMaxRestSpans() * length)
			{
				sMsg = "This placement leaves more than the maximum rest between"
					+ " double header games.";
				conflicts.Add(nearest);
			}

			if (conflicts.Count > 0)
			{
				sMsg += "\n\nIgnore?";
				ConstraintException ex = new ConstraintException(sMsg, conflicts);
				ex.setSeverity(ConstraintException.Severity.Critical);
				ex.setWarningTitle("Double Header Violation");
				throw ex;
			}
		}
		
		////////////////////////////////////////////////////////////////////////
		// HELPER FUNCTIONS ////////////
		////////////////////////////////////////////////////////////////////////
		
		/// <summary>
		/// Takes an arraylist of games and returns one sorted
		/// in time order. 
		/// </summary>
		/// <param name="pGames"></param>
		/// <returns>
		/// An arraylist of games sorted by time.
		/// </returns>
		public static ArrayList sortGames(GameCollection pGames)
		{
			// Builds the sorted list by insertion: each scheduled game goes before the first entry
			// with a strictly later start, so games with equal start times keep their getGames
			// order. Unscheduled games are left out, and the cost grows with the square of the
			// number of games.
			ArrayList ret = new ArrayList();
			int i = 0;
			Boolean placed = false;
			int comparisonResult = 0;
			
			foreach (Game g in pGames)
			{
				if (g.isScheduled())
				{
					// Locate where game should be inserted
					i = 0;
					placed = false;
					while (i < ret.Count && !placed)
					{
						Game g2 = (Game)ret[i];
						comparisonResult = g.getTimeSlot().getTime().CompareTo(g2.getTimeSlot().getTime());
						if (comparisonResult < 0)
							placed = true;
						else
							i++;
					}
					if (placed && i < ret.Count)
						ret.Insert(i, g);
					else
						ret.Add(g);
				}
			}
			return ret;
		}
		
		////////////////////////////////////////////////////////////////////////
		// END HELPER FUNCTIONS ////////////
		////////////////////////////////////////////////////////////////////////
		
		////////////////////////////////////////////////////////////////////////
		// PRIVATE ITEMS /////
		////////////////////////////////////////////////////////////////////////
		static PlacementValidator()
		{
			// Runs once before the class is first used. The index is created here, and
			// resetCalendarIndex calls build on it.
			ivCalendarIndex = new CalendarIndex();
		}
		
		////////////////////////////////////////////////////////////////////////
		// END PRIVATE ITEMS /////
		////////////////////////////////////////////////////////////////////////
		#region Enumeration - Validation
		/// <summary>
		/// This enum defines the groups of validation
		/// methods. Those methods that require specific
		/// third party objects (teams, slots, days).
		/// </summary>
		public enum Validation
		{
			/// <summary>
			/// validatePlacement runs the checks in this numeric order and getConflicts resumes
			/// with Case++, so reordering these values reorders the checks. DoubleHeaderRules must
			/// stay last because it is the loop's upper bound.
			/// </summary>
			TimeSlotAvail,
			TimeShare,
			UniqueExistence,
			DivisionLocation,
			HomeLocation,
			TimeBlocks,
			TeamBindingRules,
			SeriesPlayRules_HomeTeam,
			SeriesPlayRules_AwayTeam,
			IntraWeekBalance_HomeTeam,
			IntraWeekBalance_AwayTeam,
			GamesPerDay_HomeTeam,
			GamesPerDay_AwayTeam,
			GamesPerWeek_HomeTeam,
			GamesPerWeek_AwayTeam,
			DoubleHeaderRules
		};
		#endregion
	}
}

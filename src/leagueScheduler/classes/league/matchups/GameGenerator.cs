/*
 * Builds a division's schedule by choosing regular or double header generation. It asks a
 * DivisionGamesSummery for each pairing, adds the games to the division and groups them into
 * matchup sets through MatchupSetFactory. Fill loops keep asking until a full pass adds nothing,
 * and free-slot checks let a team ask only while some possible opponent is below its target.
 * Same-opponent double headers become GameBinding groups, and the extra games in each group join
 * the matchup set of their first game.
 */
using System;
using System.Collections;

using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.league.matchups
{
	public class GameGenerator
	{
		/// <summary>
		/// Double header runs wipe every game first. Regular runs remove only movable games, so the
		/// rest survive and count toward each team's totals. Both paths end by clearing the dirty
		/// flags on the game settings and conferences.
		/// </summary>
		public static void generateGamesAndMatchupSets(Division pDivision)
		{
			DoubleHeaderSettings dhSettings = pDivision.getGameSettings().getDoubleHeaderSettings();

			if (pDivision.getGameSettings().getDoDoubleHeaders())
			{
				pDivision.removeAllGames();

				if (dhSettings.getReason() == DH_REASON.NORMAL)
				{
					GameGenerator.doBDoubleHeaderGenerationLogic(pDivision);
				}
				else if (dhSettings.getReason() == DH_REASON.FAR_TRAVEL)
				{
					GameGenerator.doDDoubleHeaderGenerationLogic(pDivision);
				}
				else if (dhSettings.getReason() == DH_REASON.ODD_TEAMS)
				{
					GameGenerator.doEDoubleHeaderGenerationLogic(pDivision);
				}
			}
			else
			{
				pDivision.removeAllMovableGames();

				GameGenerator.doRegularGenerationLogic(pDivision);
			}

			pDivision.getGameSettings().setDirty(false);
			pDivision.getConferences().setDirty(false);
		}

		/// <summary>
		/// Conference divisions fill innerplay and crossplay games; other divisions fill games
		/// across the whole division. The odd-team branch needs double headers switched on, which
		/// here happens only when a normal double header with different opponents falls back to
		/// this method.
		/// </summary>
		private static void doRegularGenerationLogic(Division game_gen_division)
		{
			if (game_gen_division.usesConferences())
			{
				GameGenerator.fillConferenceGames(game_gen_division);

				MatchupSetFactory.createMatchupSets(
					game_gen_division,
					game_gen_division.getGames());
			}
			else if (MathUtils.isOdd(game_gen_division.getTeamCollection().Count)
				&& game_gen_division.getGameSettings().getDoDoubleHeaders())
			{
				MatchupSetFactory.createPreppedOddGameMatchupSets(
					game_gen_division,
					new ArrayList(game_gen_division.getTeamCollection()),
					game_gen_division.getGameSettings().getGamesPerTeam());
			}
			else
			{
				GameGenerator.fillNormalGames(game_gen_division);

				MatchupSetFactory.createMatchupSets(
					game_gen_division,
					game_gen_division.getGames());
			}
		}

		private static void doBDoubleHeaderGenerationLogic(Division game_gen_division)
		{
			GameSettings gameSettings = game_gen_division.getGameSettings();

			game_gen_division.getTeamCollection().sortByID();

			if (gameSettings.getDoubleHeaderSettings().getSameOpponent())
			{
				doBBDoubleHeaderGenerationLogic(game_gen_division);
			}
			else
			{
				// Regular games must exist before the matchup sets are asked to bind them, so the
				// order of these two calls matters.
				GameGenerator.doRegularGenerationLogic(game_gen_division);

				game_gen_division.getMatchupSets().doDiffOpponentGamesBindings();
			}
		}

		private static void doBBDoubleHeaderGenerationLogic(Division game_gen_division)
		{
			DivisionGamesSummery gameSummery = new DivisionGamesSummery(game_gen_division);
			DoubleHeaderSettings dhSettings = game_gen_division.getGameSettings().getDoubleHeaderSettings();

			Game newGame = null;
			Game additional_game = null;
			GameBinding newBinding = null;
			bool isHome          = true;
			bool aTeamNeedsGames = false;

			GameCollection addedGames = new GameCollection(game_gen_division);

			game_gen_division.getTeamCollection().sortByID();

			// Teams are walked in ID order. Each team keeps getting bound groups while the
			// settings say it needs more, and stops for good at the first group that fails to
			// reach two games.
			foreach(Team aTeam in game_gen_division.getTeamCollection())
			{
				aTeamNeedsGames = false;

				while (dhSettings.needsMoreBindings(aTeam) && !(aTeamNeedsGames))
				{
					newBinding = new GameBinding(game_gen_division, DH_REASON.NORMAL);

					newGame = null;

					newGame = gameSummery.recommendGame(aTeam);

					if (newGame != null)
					{
						game_gen_division.addGame(newGame);

						addedGames.add(newGame);

						newBinding.bind(newGame);

						isHome = true;

						// sameFields is true when either team lacks home fields or the two teams
						// share a field; only then do the extra games alternate hosts.
						if (dhSettings.getSameField())
						{
							isHome = sameFields(newGame.getHomeTeam(), newGame.getAwayTeam());
						}

						for (int i = 0; i < dhSettings.getSize()-1; i++)
						{
							additional_game = new Game(game_gen_division);

							// Reassigning newGame makes the next copy swap back. With size 3 and A
							// hosting B, the games go A-B, B-A, A-B. In the other branch every
							// copy keeps the first game's host.
							if(isHome)
							{
								additional_game.setAwayTeam(newGame.getHomeTeam());
								additional_game.setHomeTeam(newGame.getAwayTeam());
								newGame = additional_game;
							}
							else
							{
								additional_game.setAwayTeam(newGame.getAwayTeam());
								additional_game.setHomeTeam(newGame.getHomeTeam());
							}

							game_gen_division.addGame(additional_game);

							newBinding.bind(additional_game);
						}
					}

					// A group has fewer than two games when no game was recommended or the size is
					// 1; such a binding is destroyed instead of kept.
					if (newBinding.getBoundGames().Count > 1)
					{
						game_gen_division.getGameBindings().add(newBinding);
					}
					else
					{
						newBinding.destroy();

						aTeamNeedsGames = true;
					}
				}
			}

			// Matchup sets are built from the first game of each group only. Each set then
			// receives the other games bound to its members.
			MatchupSetFactory.createMatchupSets(game_gen_division, addedGames);

			GameGenerator.joinBoundGames(game_gen_division);
		}

		/// <summary>
		/// Each matchup set receives the other games bound to its members, collected in a separate
		/// list so the set isn't changed while it is being iterated.
		/// </summary>
		private static void joinBoundGames(Division game_gen_division)
		{
			ArrayList set;

			foreach(MatchupSet aSet in game_gen_division.getMatchupSets())
			{
		    	set = new ArrayList();

	        	foreach(Game aGame in aSet)
				{
					foreach(GameBinding aBinding in aGame.getBindings())
					{	
						foreach(Game boundGame in aBinding.getBoundGames())
						{				
							if (!boundGame.Equals(aGame))
							{
				    			set.Add(boundGame);
							}
						}
					}
				}

		    	foreach (Game aGame in set)
				{
					aSet.add(aGame);
				}
			}
		}

		/// <summary>
		/// Far travel: each team with travel fields, in ID order, makes trips while the settings
		/// say it needs more double headers. A trip is a FAR_TRAVEL binding of up to size games of
		/// that team: the first is hosted on one of its travel fields, the others on a travel field
		/// every host of the trip may use, against teams still eligible for the binding. A trip
		/// that ends with a single game is pruned with its game, and the team makes no more trips.
		/// Regular games then fill every team up to games per team, and each trip joins the
		/// matchup set of its first game, as in doBBDoubleHeaderGenerationLogic.
		/// </summary>
		private static void doDDoubleHeaderGenerationLogic(Division game_gen_division)
		{
			DivisionGamesSummery gameSummery = new DivisionGamesSummery(game_gen_division);
			DoubleHeaderSettings dhSettings = game_gen_division.getGameSettings().getDoubleHeaderSettings();

			Game newGame = null;
			GameBinding newBinding = null;
			ArrayList tripFields = null;
			ArrayList sharedFields = null;
			bool aTeamNeedsGames = false;

			GameCollection addedGames = new GameCollection(game_gen_division);

			game_gen_division.getTeamCollection().sortByID();

			foreach(Team aTeam in game_gen_division.getTeamCollection())
			{
				aTeamNeedsGames = !aTeam.hasTravelFields();

				while (!aTeamNeedsGames && dhSettings.needsMoreBindings(aTeam))
				{
					newBinding = new GameBinding(game_gen_division, DH_REASON.FAR_TRAVEL);
					tripFields = new ArrayList(aTeam.getTravelFields());

					for (int i = 0; i < dhSettings.getSize() && tripFields.Count > 0; i++)
					{
						newGame = gameSummery.recommendGameWithFilters(aTeam, tripFields, newBinding.getEligableTeams());
						if (newGame == null)
						{
							break;
						}

						game_gen_division.addGame(newGame);
						newBinding.bind(newGame);

						// Later games stay on the travel fields every host so far may use.
						sharedFields = newBinding.getBoundHomeFieldIntersection();
						tripFields = new ArrayList();
						foreach (Field aField in aTeam.getTravelFields())
						{
							if (sharedFields.Contains(aField))
							{
								tripFields.Add(aField);
							}
						}
					}

					// A lone game pairs with nothing, so it leaves the division too.
					newBinding.pruneGames(true);

					if (newBinding.getBoundGames().Count > 1)
					{
						game_gen_division.getGameBindings().add(newBinding);
						addedGames.add((Game)newBinding.getBoundGames()[0]);
					}
					else
					{
						newBinding.destroy();

						aTeamNeedsGames = true;
					}
				}
			}

			if (game_gen_division.usesConferences())
			{
				GameGenerator.fillConferenceGames(game_gen_division);
			}
			else
			{
				GameGenerator.fillNormalGames(game_gen_division);
			}

			foreach (Game aGame in game_gen_division.getGames())
			{
				if (!aGame.isBound())
				{
					addedGames.add(aGame);
				}
			}

			MatchupSetFactory.createMatchupSets(game_gen_division, addedGames);

			GameGenerator.joinBoundGames(game_gen_division);
		}

		/// <summary>
		/// Odd teams: the rotations of createPreppedOddGameMatchupSets leave one team out of each
		/// set. The sets are then paired, the two teams a pair leaves out meet in an extra game,
		/// and the games of each pair are bound into double headers.
		/// </summary>
		private static void doEDoubleHeaderGenerationLogic(Division game_gen_division)
		{
			game_gen_division.getTeamCollection().sortByID();

			MatchupSetFactory.createPreppedOddGameMatchupSets(
				game_gen_division,
				new ArrayList(game_gen_division.getTeamCollection()),
				game_gen_division.getGameSettings().getGamesPerTeam());

			// removeAllGames emptied the division's sets, so they are exactly the new ones.
			MatchupSetFactory.addExtraGamesToOddGameMatchuupSets(
				game_gen_division,
				new ArrayList(game_gen_division.getMatchupSets()),
				true);
		}

		/// <summary>
		/// Repeats passes over all teams until a pass adds no game. Each team asks for enough games
		/// to reach the next multiple of teams minus one. With 5 teams and 6 games played that is 4
		/// - (6 % 4) = 2; at 8 games the result is 0, which is raised to a full round of 4.
		/// Requests stop at the games-per-team target or when no other team is below it.
		/// </summary>
		public static void fillNormalGames(Division pDivision)
		{
			DivisionGamesSummery gameSummery = new DivisionGamesSummery(pDivision);

			Game aGame = null;
			bool needFixedOpponentGame = false;
			int recommendations = 0;

			pDivision.getTeamCollection().sortByID();

			while (!(needFixedOpponentGame))
			{
				needFixedOpponentGame = true;

				foreach(Team needyTeam in pDivision.getTeamCollection())
				{
					recommendations = (pDivision.getTeamCollection().Count - 1) - (needyTeam.getGames().Count % (pDivision.getTeamCollection().Count - 1));

					if (recommendations == 0)
						recommendations = pDivision.getTeamCollection().Count - 1;

					for (int i = 0; i < recommendations && needyTeam.getGames().Count < pDivision.getGameSettings().getGamesPerTeam(); i++)
					{
						if (GameGenerator.teamHasFreeSlot(needyTeam))
						{
							aGame = gameSummery.recommendGame(needyTeam);

							if (aGame != null)
							{
								pDivision.addGame(aGame);

								needFixedOpponentGame = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Innerplay uses the same round-based passes as fillNormalGames, but counts only a team's
		/// innerplay games against its conference's inside target. Crossplay then loops over every
		/// division team: an outside target of 3 runs i = 0..2, giving three passes of at most one
		/// game per team.
		/// </summary>
		public static void fillConferenceGames(Division pDivision)
		{
			DivisionGamesSummery gameSummery = new DivisionGamesSummery(pDivision);

			Game aGame = null;
			int recommendations = 0;
			bool needFixedOpponentGame = false;

			pDivision.getTeamCollection().sortByID();

			foreach(Conference conference in pDivision.getConferences())
			{
				if (conference.getRequiredGamesInside() > 0)
				{
					needFixedOpponentGame = false;

					while (!(needFixedOpponentGame))
					{
						needFixedOpponentGame = true;

						foreach (Team needyTeam in conference.getTeams())
						{
							recommendations = (conference.getTeams().Count - 1) - (conference.getInnerplayGames().getGames(needyTeam).Count % (conference.getTeams().Count - 1));

							if (recommendations == 0)
								recommendations = conference.getTeams().Count - 1;

							for (int i = 0; i < recommendations && conference.getInnerplayGames().getGames(needyTeam).Count < conference.getRequiredGamesInside(); i++)
							{
								if (GameGenerator.conferenceTeamHasFreeSlot(needyTeam))
								{
									aGame = gameSummery.recommendInnerplayGame(needyTeam);

									if (aGame != null)
									{
										pDivision.addGame(aGame);

										needFixedOpponentGame = false;
									}
								}
							}
						}
					}
				}
			}

			foreach(Conference aConference in pDivision.getConferences())
			{
				if (aConference.getRequiredGamesOutside() > 0)
				{
					for (int i = 0; i <= (aConference.getRequiredGamesOutside() + 1) / 2; i++)
					{
						foreach (Team aTeam in pDivision.getTeamCollection())
						{
							if (aConference.getCrossplayGames().getGames(aTeam).Count < aConference.getRequiredGamesOutside() && GameGenerator.crossplayTeamHasFreeSlot(aTeam))
							{
								aGame = gameSummery.recommendCrossplayGame(aTeam);

								if (aGame != null)
								{
									pDivision.addGame(aGame);
								}
							}
						}
					}
				}
			}
		}

		private static bool sameFields(Team team_1, Team team_2)
		{
			bool result = false;

			if (team_1.getHomeFields().Count == 0 || team_2.getHomeFields().Count == 0)
			{
				result = true;
			}
			else
			{
				foreach (Field aField in team_1.getHomeFields())
				{
					if (team_2.getHomeFields().IndexOf(aField) >= 0)
					{
						result = true;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// True if any other division team is still below games per team, so a new game has a
		/// possible opponent.
		/// </summary>
		private static bool teamHasFreeSlot(Team pTeam)
		{
			foreach(Team team in pTeam.getDivision().getTeamCollection())
			{
				if ((!(pTeam.equals(team))) && (team.getGames().Count < pTeam.getDivision().getGameSettings().getGamesPerTeam()))
				{
					return true;
				}
			}

			return false;
		}

		private static bool conferenceTeamHasFreeSlot(Team pTeam)
		{
			Conference conference = pTeam.getConference();

			foreach(Team aTeam in conference.getTeams())
			{
				if ((!(pTeam.equals(aTeam))) && (conference.getInnerplayGames().getGames(aTeam).Count < conference.getRequiredGamesInside()))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Scans every team in the conferences that this team's conference may cross-play with, and
		/// compares each against its own conference's outside target.
		/// </summary>
		private static bool crossplayTeamHasFreeSlot(Team pTeam)
		{			
			foreach(Conference aConference in pTeam.getConference().getAllowedCrossplayList())
			{
				foreach(Team aTeam in aConference.getTeams())
				{
					if ((aConference.getCrossplayGames().getGames(aTeam).Count < aConference.getRequiredGamesOutside()))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}

/*
 * The rules the wizard's matchup and advanced-option screens rest on: GameGenerator gives every
 * team the games its division's settings ask for (double headers bound in pairs for each reason,
 * conference divisions split inside and outside), a bound game removed on the review screen leaves
 * its double header, a game added there (NewGameDetail) takes a matchup set without taking another
 * game's, the Location Availability screen takes every field for divisions that name none, and
 * the Team Bindings dialog writes its choices to the league on OK only, and the exceptions dialog
 * opens an edited block on the block's own division and team.
 */
using System.Reflection;
using System.Windows.Forms;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.forms.wizard;
using Xunit;

namespace tests.Program
{
    public class WizardTests
    {
        /// <summary>
        /// Each double header reason takes its own path through GameGenerator: rounds against the
        /// same opponents (NORMAL), the one trip a team may make to the field Team 2 hosts on
        /// (FAR_TRAVEL, Team 3) and paired sets of an odd division (ODD_TEAMS). Every team gets its
        /// four games, and every binding holds two games of one team, each in a matchup set.
        /// </summary>
        [Theory]
        [InlineData(DH_REASON.NORMAL, 4)]
        [InlineData(DH_REASON.FAR_TRAVEL, 4)]
        [InlineData(DH_REASON.ODD_TEAMS, 5)]
        public void each_double_header_reason_gives_every_team_its_games_in_bound_pairs(DH_REASON pReason, int pTeams)
        {
            League league = TestLeague.build(2, pTeams, 4, 6);
            Division division = (Division)league.getDivisions()[0];
            division.getGameSettings().setDoDoubleHeaders(true);
            division.getGameSettings().getDoubleHeaderSettings().setReason(pReason);
            Team traveller = division.getTeamCollection().index(2);
            if (pReason == DH_REASON.FAR_TRAVEL)
            {
                division.getAllowedFields().AddRange(league.getFieldCollection());
                division.getTeamCollection().index(1).getHomeFields().Add(league.getFieldCollection()[1]);
                traveller.getTravelFields().Add(league.getFieldCollection()[1]);
                division.getGameSettings().getDoubleHeaderSettings().setDoubleHeadersPerTeam(1);
            }
            GameGenerator.generateGamesAndMatchupSets(division);

            foreach (Team team in division.getTeamCollection())
            {
                Assert.Equal(4, team.getGames().Count);
            }
            Assert.NotEmpty(division.getGameBindings());
            if (pReason == DH_REASON.FAR_TRAVEL)
            {
                Assert.Single(division.getGameBindings());
            }
            foreach (GameBinding binding in division.getGameBindings())
            {
                Game[] pair = (Game[])binding.getBoundGames().ToArray(typeof(Game));
                Assert.Equal(2, pair.Length);
                Assert.True(pair[1].hasTeam(pair[0].getHomeTeam()) || pair[1].hasTeam(pair[0].getAwayTeam()));
                Assert.NotNull(pair[0].getMatchupSet());
                Assert.NotNull(pair[1].getMatchupSet());
                if (pReason == DH_REASON.FAR_TRAVEL)
                {
                    Assert.Equal(2, binding.getBoundGames(traveller).Count);
                }
            }
        }

        /// <summary>
        /// Removing a bound game, as the review screen's Remove does, takes it out of its binding
        /// and leaves the other game of the double header.
        /// </summary>
        [Fact]
        public void removing_a_bound_game_takes_it_out_of_its_double_header()
        {
            League league = TestLeague.build();
            Division division = (Division)league.getDivisions()[0];
            TestLeague.playDoubleHeaders(division);
            GameBinding binding = null;
            foreach (GameBinding each in division.getGameBindings())
            {
                binding = each;
            }
            Game game = (Game)binding.getBoundGames()[0];
            Game other = (Game)binding.getBoundGames()[1];

            division.removeGame(game);

            Assert.False(division.getGames().hasGame(game));
            Assert.False(game.getHomeTeam().getGames().hasGame(game));
            Assert.False(binding.hasGame(game));
            Assert.Empty(game.getBindings());
            Assert.True(binding.hasGame(other));
        }

        [Fact]
        public void generator_splits_a_conference_divisions_games_inside_and_outside()
        {
            League league = TestLeague.build(2, 4, 4, 6);
            Division conferences = (Division)league.getDivisions()[1];
            conferences.getTeamCollection().addNewTeams(2);
            conferences.getGameSettings().setGamesPerTeam(5);
            conferences.setUsesConferences(true);
            for (int i = 0; i < 3; i++)
            {
                Conference conference = conferences.getConferences().newConference();
                conference.add(conferences.getTeamCollection().index(2 * i));
                conference.add(conferences.getTeamCollection().index(2 * i + 1));
                conference.setRequiredGamesInside(1);
            }
            GameGenerator.generateGamesAndMatchupSets(conferences);

            foreach (Team team in conferences.getTeamCollection())
            {
                int inside = 0;
                foreach (Game game in team.getGames())
                {
                    if (game.getOpponent(team).getConference() == team.getConference())
                    {
                        inside++;
                    }
                }
                Assert.Equal(5, team.getGames().Count);
                Assert.Equal(1, inside);
            }
        }

        /// <summary>
        /// A division of four teams, three games each, double headers for far travel. Team 1 v
        /// Team 2 fits no set, and the games it would bump fit nowhere else. Then, after two games
        /// of Team 1 are removed, Team 4 v Team 2 bumps games of which only some find another set.
        /// </summary>
        [Fact]
        public void a_game_added_on_the_review_screen_leaves_every_game_in_a_matchup_set()
        {
            League league = TestLeague.build();
            Division division = (Division)league.getDivisions()[0];
            division.getAllowedFields().Add(league.getFieldCollection()[0]);
            division.getAllowedFields().Add(league.getFieldCollection()[1]);
            division.getGameSettings().setDoDoubleHeaders(true);
            division.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.FAR_TRAVEL);
            division.getTeamCollection().index(2).getTravelFields().Add(league.getFieldCollection()[1]);
            division.getTeamCollection().index(1).getTravelFields().Add(league.getFieldCollection()[0]);
            GameGenerator.generateGamesAndMatchupSets(division);

            // As NewGameDetail's Create adds it.
            Game game = new Game(division);
            game.setHomeTeam(division.getTeamCollection().index(0));
            game.setAwayTeam(division.getTeamCollection().index(1));
            Assert.True(MatchupSetFactory.manualAddGame(division, game));

            Assert.Equal(7, division.getGames().Count);
            foreach (Game each in division.getGames())
            {
                Assert.NotNull(each.getMatchupSet());
            }

            league = TestLeague.build();
            division = (Division)league.getDivisions()[0];
            Team team1 = division.getTeamCollection().index(0);
            foreach (Game each in new System.Collections.ArrayList(division.getGames()))
            {
                if (each.hasTeam(team1) && !each.hasTeam(division.getTeamCollection().index(2)))
                {
                    division.removeGame(each);
                }
            }
            game = new Game(division);
            game.setHomeTeam(division.getTeamCollection().index(3));
            game.setAwayTeam(division.getTeamCollection().index(1));
            Assert.True(MatchupSetFactory.manualAddGame(division, game));

            Assert.Equal(5, division.getGames().Count);
            foreach (Game each in division.getGames())
            {
                Assert.NotNull(each.getMatchupSet());
            }
        }

        /// <summary>
        /// Divisions that name no allowed fields may use every field: the Location Availability
        /// screen lists their timeshare under each field and lets the wizard go on.
        /// </summary>
        [Fact]
        public void location_availability_takes_every_field_for_divisions_that_name_none()
        {
            League league = TestLeague.build();
            using (TimeAssignment form = new TimeAssignment())
            {
                FormResult result = new FormResult();
                form.setFormResult(result);
                form.Show();
                TreeView tree = (TreeView)field(form, "locationTree");

                Assert.Equal(2, tree.Nodes.Count);
                foreach (TreeNode fieldNode in tree.Nodes)
                {
                    Assert.Single(fieldNode.Nodes);
                }
                form.GetType().GetMethod("btnNext_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, null });
                Assert.True(result.isAccepted());
            }
        }

        [Fact]
        public void team_bindings_dialog_writes_the_same_day_choice_to_the_league_on_ok_only()
        {
            League league = TestLeague.build();
            using (TeamBindingsForm form = new TeamBindingsForm())
            {
                FormResult result = new FormResult();
                form.setResult(result);
                ((CheckBox)field(form, "AllowSameDayCheckBox")).Checked = true;
                ((NumericUpDown)field(form, "MinHoursUpDown")).Value = 1;
                Assert.False(league.getTeamBindings().AllowDiffField);

                form.GetType().GetMethod("ButtonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, null });

                Assert.True(result.isAccepted());
                Assert.True(league.getTeamBindings().AllowDiffField);
                Assert.Equal(1, league.getTeamBindings().MinTimeDiffField.Hours);
            }
        }

        /// <summary>
        /// Division "U1" is listed after "U10", whose name begins with its own: editing a block of
        /// U1 opens on U1 and its team, which Apply saves.
        /// </summary>
        [Fact]
        public void exception_dialog_opens_a_block_on_its_own_division_when_an_earlier_name_begins_with_it()
        {
            League league = TestLeague.build();
            Division first = (Division)league.getDivisions()[0];
            Division second = (Division)league.getDivisions()[1];
            first.Name = "U10";
            second.Name = "U1";
            TimeBlock block = new TimeBlock();
            block.setStartBlock(TestLeague.FIRST_DAY.AddHours(12));
            block.setEndBlock(TestLeague.FIRST_DAY.AddHours(13));
            block.setDivision(second);
            block.setTeam(second.getTeamCollection().index(0));

            using (ExceptionDetail form = new ExceptionDetail())
            {
                form.setResult(new FormResult());
                form.setTimeBlock(block);
                form.initForm();
                Assert.Same(second, ((DivisionListItem)((ComboBox)field(form, "DivisionList")).SelectedItem).getDivision());
                Assert.Same(block.getTeam(), ((TeamListItem)((ComboBox)field(form, "TeamList")).SelectedItem).getTeam());
            }
        }

        private static object field(object pObject, string pName)
        {
            return pObject.GetType().GetField(pName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pObject);
        }
    }
}

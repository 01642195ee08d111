/*
 * The rules the wizard's matchup and advanced-option screens rest on: GameGenerator gives every
 * team the games its division's settings ask for (double headers bound in pairs, conference
 * divisions split inside and outside), a game added on the review screen (NewGameDetail) takes a
 * matchup set without taking another game's, and the Team Bindings dialog writes its choices to
 * the league on OK only.
 */
using System.Reflection;
using System.Windows.Forms;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.wizard;
using Xunit;

namespace tests.Program
{
    public class WizardTests
    {
        [Fact]
        public void generator_gives_each_team_its_games_with_double_headers_bound_and_conferences_split()
        {
            League league = TestLeague.build(2, 4, 4, 6);
            Division doubles = (Division)league.getDivisions()[0];
            doubles.getGameSettings().setDoDoubleHeaders(true);
            doubles.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.NORMAL);
            GameGenerator.generateGamesAndMatchupSets(doubles);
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

            int bound = 0;
            foreach (Team team in doubles.getTeamCollection())
            {
                Assert.Equal(4, team.getGames().Count);
            }
            foreach (Game game in doubles.getGames())
            {
                foreach (GameBinding binding in game.getBindings())
                {
                    Game[] pair = (Game[])binding.getBoundGames().ToArray(typeof(Game));
                    Assert.Equal(2, pair.Length);
                    Assert.True(pair[1].hasTeam(pair[0].getHomeTeam()) || pair[1].hasTeam(pair[0].getAwayTeam()));
                    bound++;
                }
            }
            Assert.True(bound > 0);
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
        /// Majors of the walk: four teams, three games each, double headers for far travel. Team 1
        /// v Team 2 fits no set, and the games it would bump fit nowhere else.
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

        private static object field(object pObject, string pName)
        {
            return pObject.GetType().GetField(pName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pObject);
        }
    }
}

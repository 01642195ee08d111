/*
 * The wizard's last screens: a league set up as the wizard sets it up, its matchups from
 * GameGenerator and their placement by GamePlacementEngine, checked with PlacementValidator; a
 * game assigned by hand (ManualAssignmentDetail) staying put; the validator's refusals; and the
 * GamePlacement screen's Start, Pause and Continue.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.placement;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.wizard;
using Xunit;

namespace tests.Program
{
    public class PlacementTests
    {
        private static TimeSlot slot(League pLeague, int pField, int pOpening, int pSlot)
        {
            Field field = pLeague.getFieldCollection()[pField];
            return (TimeSlot)field.getFieldOpenings().Item(pOpening).getTimeSlots()[pSlot];
        }

        [Fact]
        public void engine_places_every_generated_game_on_a_valid_slot()
        {
            TestLeague.build();
            ArrayList games = TestLeague.games();
            Assert.Equal(12, games.Count);

            GamePlacementStats stats = TestLeague.place();

            Assert.Equal(12, stats.getNumPlacedGames());
            foreach (Game game in games)
            {
                Assert.True(game.isScheduled());
                Assert.Empty(TestLeague.conflicts(game, game.getTimeSlot()));
            }
        }

        [Fact]
        public void a_game_assigned_by_hand_stays_locked_in_its_slot()
        {
            League league = TestLeague.build();
            Game game = (Game)TestLeague.games()[0];
            TimeSlot manual = slot(league, 1, 2, 3);
            // As ManualAssignmentDetail assigns it.
            game.setTimeSlot(manual);
            game.Moveable = false;

            TestLeague.place();
            TestLeague.conflicts(game, manual);

            Assert.Same(manual, game.getTimeSlot());
            Assert.False(game.Moveable);
        }

        [Fact]
        public void validator_refuses_a_field_outside_the_division_and_a_second_game_the_same_day()
        {
            League league = TestLeague.build();
            Division division = (Division)league.getDivisions()[0];
            division.getAllowedFields().Add(league.getFieldCollection()[0]);
            Team team = division.getTeamCollection().index(0);
            ArrayList games = division.getGames().getGames(team);
            ((Game)games[0]).setTimeSlot(slot(league, 0, 0, 0));

            string[] onOtherField = TestLeague.conflicts((Game)games[1], slot(league, 1, 0, 2));
            string[] sameField = TestLeague.conflicts((Game)games[1], slot(league, 0, 0, 2));
            string[] nextWeek = TestLeague.conflicts((Game)games[1], slot(league, 0, 1, 2));

            Assert.Contains("DivisionLocation", onOtherField);
            Assert.DoesNotContain("DivisionLocation", sameField);
            Assert.Contains(sameField, name => name.StartsWith("GamesPerDay_"));
            Assert.Empty(nextWeek);
        }

        /// <summary>
        /// Start, then Pause as soon as the engine runs: the engine thread is held with the games
        /// still to place and takes no step while held; Continue lets it finish.
        /// </summary>
        [Fact]
        public void placement_screen_pauses_and_resumes_the_engine()
        {
            TestLeague.build(2, 4, 3, 4);
            using (GamePlacement form = new GamePlacement())
            {
                form.setFormResult(new FormResult());
                form.Show();
                Button start = (Button)field(form, "StartButton");
                GamePlacementEngine engine = (GamePlacementEngine)field(form, "m_gamePlacementEngine");
                GamePlacementStats stats = engine.getPlacementStats();
                try
                {
                    start.PerformClick();
                    // The engine thread waits on its first refresh until this thread pumps, so
                    // the pause is asked for before any step can run.
                    Stopwatch watch = Stopwatch.StartNew();
                    while (!engine.isRunning() && watch.ElapsedMilliseconds < 10000)
                    {
                        Thread.Sleep(1);
                    }
                    start.PerformClick();
                    pump(() => start.Text == "Continue");
                    int held = stats.getNumPlacedGames();
                    int step = stats.phase_minor;
                    pump(() => false, 300);
                    Assert.Equal(held, stats.getNumPlacedGames());
                    Assert.Equal(step, stats.phase_minor);
                    Assert.True(held < stats.getNumGames());

                    start.PerformClick();
                    pump(() => engine.isComplete() && !start.Enabled);
                    Assert.Equal(stats.getNumGames(), stats.getNumPlacedGames());
                }
                finally
                {
                    // A failed run must not leave a thread held behind.
                    engine.kill();
                    engine.unPause();
                    ((ManualResetEvent)field(form, "m_resumeEvent")).Set();
                }
                form.Close();
            }
        }

        private static object field(object pObject, string pName)
        {
            return pObject.GetType().GetField(pName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pObject);
        }

        /// <summary>
        /// Runs the form's message loop until pDone holds (the engine thread's refreshes are
        /// invoked on this thread), for at most pMillis.
        /// </summary>
        private static void pump(Func<bool> pDone, int pMillis = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!pDone() && watch.ElapsedMilliseconds < pMillis)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
        }
    }
}

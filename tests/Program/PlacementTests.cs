/*
 * The wizard's last screens: a league set up as the wizard sets it up, its matchups from
 * GameGenerator and their placement by GamePlacementEngine, checked with PlacementValidator; the
 * engine's game weeks and times of day; a game assigned by hand (ManualAssignmentDetail) staying
 * put; the validator's refusals, its double header rules and its weeks at the end of a year; and
 * the GamePlacement screen's Start, Pause and Continue.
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

        /// <summary>
        /// The divisions name no allowed fields, which means every field; the first plays its games
        /// as double headers, two a week, so the placement also keeps each bound pair to its rules.
        /// </summary>
        [Fact]
        public void engine_places_every_generated_game_on_a_valid_slot()
        {
            League league = TestLeague.build(2, 4, 4, 6);
            Division doubles = (Division)league.getDivisions()[0];
            TestLeague.playDoubleHeaders(doubles);
            ArrayList games = TestLeague.games();
            Assert.Equal(16, games.Count);
            Assert.NotEmpty(doubles.getGameBindings());

            GamePlacementStats stats = TestLeague.place();

            Assert.Equal(16, stats.getNumPlacedGames());
            foreach (Game game in games)
            {
                Assert.True(game.isScheduled());
                Assert.Empty(TestLeague.conflicts(game, game.getTimeSlot()));
            }
            foreach (GameBinding binding in doubles.getGameBindings())
            {
                Game[] pair = (Game[])binding.getBoundGames().ToArray(typeof(Game));
                Assert.Equal(pair[0].getTimeSlot().getTime().Date, pair[1].getTimeSlot().getTime().Date);
            }
        }

        /// <summary>
        /// Double headers at the ideal of one game a week: their matchup set goes over the ideal,
        /// and the engine still gives it a game week of its own.
        /// </summary>
        [Fact]
        public void a_matchup_set_over_the_weekly_ideal_gets_a_game_week_of_its_own()
        {
            League league = TestLeague.build(2, 4, 4, 6);
            Division doubles = (Division)league.getDivisions()[0];
            doubles.getGameSettings().setDoDoubleHeaders(true);
            GameGenerator.generateGamesAndMatchupSets(doubles);

            TestLeague.place();

            int inWeeks = 0;
            foreach (GameWeek week in doubles.getGameWeeks())
            {
                inWeeks += week.Count;
            }
            Assert.Equal(doubles.getGames().Count, inWeeks);
        }

        /// <summary>
        /// The engine's times of day, from which it takes each team's share of early and late
        /// games: each of the four start times holds one slot per field and week.
        /// </summary>
        [Fact]
        public void each_time_of_day_holds_one_slot_per_field_and_week()
        {
            League league = TestLeague.build();

            GameTimeOfDayController controller = new GameTimeOfDayController(new CalendarIndex());

            ArrayList times = controller.getGTODs((Timeshare)league.getTimeshares()[0]);
            Assert.Equal(4, times.Count);
            foreach (GameTimeOfDay time in times)
            {
                Assert.Equal(8, time.getSlotCnt());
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
        /// A double header with no rest allowed between its games: the partner of a placed game
        /// may follow it straight on, but not later that day nor in another week.
        /// </summary>
        [Fact]
        public void validator_keeps_a_double_header_on_one_day_back_to_back()
        {
            League league = TestLeague.build(2, 4, 4, 6);
            Division doubles = (Division)league.getDivisions()[0];
            TestLeague.playDoubleHeaders(doubles);
            IEnumerator bindings = doubles.getGameBindings().GetEnumerator();
            bindings.MoveNext();
            ArrayList pair = ((GameBinding)bindings.Current).getBoundGames();
            ((Game)pair[0]).setTimeSlot(slot(league, 0, 0, 1));

            Assert.DoesNotContain("DoubleHeaderRules", TestLeague.conflicts((Game)pair[1], slot(league, 0, 0, 2)));
            Assert.Contains("DoubleHeaderRules", TestLeague.conflicts((Game)pair[1], slot(league, 0, 0, 3)));
            Assert.Contains("DoubleHeaderRules", TestLeague.conflicts((Game)pair[1], slot(league, 0, 1, 2)));
        }

        /// <summary>
        /// The last Sunday of 2028 falls in the year's 54th week (53rd under other week rules): a
        /// second game that week, with going over the ideal allowed once, is counted against it.
        /// </summary>
        [Fact]
        public void a_late_december_game_is_counted_in_its_week()
        {
            League league = TestLeague.build();
            Division division = (Division)league.getDivisions()[0];
            division.getPlacementConstraints().setCanExceedIdealGPW(true);
            division.getPlacementConstraints().setMaxInfractions(1);
            FieldOpening opening = TestLeague.addOpening(league.getFieldCollection()[0],
                (Timeshare)league.getTimeshares()[0], new DateTime(2028, 12, 31, 9, 0, 0), 4);
            ArrayList games = division.getGames().getGames(division.getTeamCollection().index(0));
            ((Game)games[0]).setTimeSlot((TimeSlot)opening.getTimeSlots()[0]);

            string[] found = TestLeague.conflicts((Game)games[1], (TimeSlot)opening.getTimeSlots()[2]);

            Assert.Contains(found, name => name.StartsWith("GamesPerDay_"));
            Assert.DoesNotContain(found, name => name.StartsWith("GamesPerWeek_"));
        }

        /// <summary>
        /// An opening 52 weeks after the first has the same week number in the next year: the
        /// placement's weeks keep it in a week of its own.
        /// </summary>
        [Fact]
        public void an_opening_a_year_later_gets_a_week_of_its_own()
        {
            League league = TestLeague.build();
            FieldOpening late = TestLeague.addOpening(league.getFieldCollection()[0],
                (Timeshare)league.getTimeshares()[0], TestLeague.FIRST_DAY.AddDays(364).AddHours(9), 4);

            CalendarIndex index = new CalendarIndex();

            Assert.Equal(5, index.getTimeSlotWeeks().Count);
            Assert.Equal(late.getTimeSlots(), index.findWeekFor((TimeSlot)late.getTimeSlots()[0]).getTimeSlots());
        }

        /// <summary>
        /// Start, then Pause as soon as the engine runs: the engine thread is held with the games
        /// still to place and takes no step while held; Continue lets it finish, double headers
        /// and all.
        /// </summary>
        [Fact]
        public void placement_screen_pauses_and_resumes_the_engine()
        {
            League league = TestLeague.build(2, 4, 4, 6);
            TestLeague.playDoubleHeaders((Division)league.getDivisions()[0]);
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

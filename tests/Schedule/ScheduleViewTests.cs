/*
 * The schedule view (ScheduleInterface and ClipBoard after the wizard): games dragged between
 * slots and the clipboard through the view's DragDrop handler, DragDropListItem and
 * PlacementValidator; lock, rained out and canceled from the list's menu; the clipboard's buttons;
 * slots deleted; game results through ScoreEntry, counted by TeamRank.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.forms.mdi.schedule;
using tests.Program;
using Xunit;

namespace tests.Schedule
{
    public class ScheduleViewTests
    {
        public ScheduleViewTests()
        {
            // xUnit makes a new instance of this class for each fact, so this setup runs before
            // every test; the tests that open a ScheduleView then build and place TestLeague's
            // league through it, and the last test builds and places it itself.
            TestLeague.setUp();
        }

        /// <summary>
        /// Drags pFrom onto pTo as the view does: DragOver rates the hovered row, DragDrop keeps
        /// the move unless it is refused, processDragItem then makes it. Gives the rating.
        /// </summary>
        private static string drop(ScheduleView pView, ListViewItem pFrom, ListViewItem pTo, string pSource)
        {
            // The row's DragItem is the object the view rates and moves; its Source property is
            // set from pSource by enum name, so the tests' "Schedule" and "Clipboard" must be
            // names of that property's enum type.
            object drag = ScheduleView.get(pFrom, "DragItem");
            PropertyInfo source = drag.GetType().GetProperty("Source");
            source.SetValue(drag, Enum.Parse(source.PropertyType, pSource), null);
            // The form's private target row is set before the handler runs, so the drop lands on
            // pTo as if the cursor had hovered over it.
            ScheduleView.set(pView.Schedule, "toListItem", pTo);
            // The rating is taken before the drop changes anything; its ToString is the name the
            // tests compare, such as "Okay" or "Fatal".
            string status = ScheduleView.call(drag, "getHoverStatus", pTo).ToString();
            // The dragged row goes in as Serializable data, with no keys held, at point 0,0, and
            // Move both allowed and chosen.
            ScheduleView.call(pView.Schedule, "ScheduleList_DragDrop", pView.List, new DragEventArgs(
                new DataObject(DataFormats.Serializable, pFrom), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            pView.Schedule.processDragItem();
            return status;
        }

        /// <summary>
        /// Every row of the list, whether it holds a game or is an empty slot, has a TimeSlot
        /// member, so this works on any row.
        /// </summary>
        private static TimeSlot slot(ListViewItem pRow)
        {
            return (TimeSlot)ScheduleView.get(pRow, "TimeSlot");
        }

        /// <summary>
        /// First throws if no empty row has exactly that time, so callers only ask for a time a
        /// free slot is known to have.
        /// </summary>
        private static ListViewItem freeRowAt(ScheduleView pView, DateTime pTime)
        {
            return pView.List.Items.Cast<ListViewItem>().First(r => ScheduleView.get(r, "Game") == null && slot(r).getTime() == pTime);
        }

        /// <summary>
        /// Each of the league's slots has one row, a game row while it holds a game and an empty
        /// slot row while it does not.
        /// </summary>
        private static void assertRowsMatchSlots(ScheduleView pView)
        {
            // Walks every field, then every opening of that field, then every slot of that
            // opening, so no slot of the league is missed.
            foreach (Field field in Global.ivLeague.getFieldCollection())
            {
                foreach (TimeSlot t in field.getFieldOpenings().Cast<FieldOpening>().SelectMany(o => o.getTimeSlots().Cast<TimeSlot>()))
                {
                    // Single fails both when a slot has no row and when it has two, which catches
                    // a move that leaves a stale or duplicate row behind.
                    ListViewItem row = pView.List.Items.Cast<ListViewItem>().Single(r => slot(r) == t);
                    Assert.Equal(t.isAssigned() ? "DragDropListItem" : "TimeSlotListItem", row.GetType().Name);
                }
            }
        }

        [Fact]
        public void a_dragged_game_moves_to_a_free_valid_slot_and_not_to_a_conflicting_one()
        {
            using (ScheduleView view = new ScheduleView())
            {
                // After placement the first game holds a slot, and that slot is the one it must
                // still hold after a refused drop.
                Game game = (Game)TestLeague.games()[0];
                TimeSlot from = game.getTimeSlot();
                // First throws unless the home team has a second game; that game's time is the
                // clash the first drop is aimed at.
                Game other = game.getHomeTeam().getGames().Cast<Game>().First(g => g != game);

                // The home team already plays at that time on the other field.
                Assert.Equal("Fatal", drop(view, view.rowOf(game), freeRowAt(view, other.getTimeSlot().getTime()), "Schedule"));
                Assert.Same(from, game.getTimeSlot());
                // The dirty flag is cleared here, so the check at the end shows that the accepted
                // move, and not setup, set it.
                Global.ivLeague.setDirty(false);

                // A free slot on a day neither team plays, so the sorted list can move rows.
                ListViewItem free = view.List.Items.Cast<ListViewItem>().First(r => ScheduleView.get(r, "Game") == null
                    && !game.getHomeTeam().getGames().Cast<Game>().Concat(game.getAwayTeam().getGames().Cast<Game>())
                        .Any(g => g.getTimeSlot().getTime().Date == slot(r).getTime().Date));
                Assert.Equal("Okay", drop(view, view.rowOf(game), free, "Schedule"));
                Assert.Same(slot(free), game.getTimeSlot());
                // The slot the game left keeps exactly one row, and that row now holds no game.
                Assert.Null(ScheduleView.get(view.List.Items.Cast<ListViewItem>().Single(r => slot(r) == from), "Game"));
                assertRowsMatchSlots(view);
                Assert.True(Global.ivLeague.isDirty());
            }
        }

        [Fact]
        public void lock_rained_out_and_canceled_change_the_selected_unlocked_games()
        {
            using (ScheduleView view = new ScheduleView())
            {
                // The second game is the one that gets locked later; the handlers act on the
                // selected rows only.
                Game game = (Game)TestLeague.games()[0], locked = (Game)TestLeague.games()[1];

                view.select(view.rowOf(game));
                ScheduleView.click(view.Schedule, "setRainedOutToolStripMenuItem_Click");
                Assert.Equal(GAME_STATE.RAINOUT, game.getGameState());
                Assert.Equal(2, view.rowOf(game).ImageIndex);
                // Removing the rain-out puts the game back to UNPLAYED, and canceling is then
                // tried from that state.
                ScheduleView.click(view.Schedule, "removeRainedOutToolStripMenuItem_Click");
                Assert.Equal(GAME_STATE.UNPLAYED, game.getGameState());
                ScheduleView.click(view.Schedule, "setCanceledToolStripMenuItem_Click");
                Assert.Equal(GAME_STATE.CANCELED, game.getGameState());
                Assert.Equal(3, view.rowOf(game).ImageIndex);

                // select clears the earlier selection, so from here the handlers see only the
                // locked game.
                view.select(view.rowOf(locked));
                ScheduleView.click(view.Schedule, "cMenuLockAll_Click");
                Assert.False(locked.Moveable);
                Assert.Equal(0, view.rowOf(locked).ImageIndex);
                // Rained out and move to clipboard are both tried on the locked game, and its
                // state and slot must stay as they were.
                ScheduleView.click(view.Schedule, "setRainedOutToolStripMenuItem_Click");
                ScheduleView.click(view.Schedule, "moveAllButton_Click");
                Assert.Equal(GAME_STATE.UNPLAYED, locked.getGameState());
                Assert.True(locked.isScheduled());
                ScheduleView.click(view.Schedule, "cMenuUnlockAll_Click");
                Assert.True(locked.Moveable);
            }
        }

        [Fact]
        public void games_go_to_the_clipboard_flip_and_come_back_and_deleted_slots_leave_the_list()
        {
            using (ScheduleView view = new ScheduleView())
            {
                Game game = (Game)TestLeague.games()[0];
                TimeSlot from = game.getTimeSlot();
                Team home = game.getHomeTeam();

                view.select(view.rowOf(game));
                // Moving the selection sends the game to the clipboard: it loses its slot and its
                // row, the old slot's row becomes empty, and the clipboard holds exactly one row.
                ScheduleView.click(view.Schedule, "moveAllButton_Click");
                Assert.False(game.isScheduled());
                Assert.Null(view.rowOf(game));
                Assert.Null(ScheduleView.get(view.List.Items.Cast<ListViewItem>().Single(r => slot(r) == from), "Game"));
                ListViewItem clipped = view.Clipboard.getClipboardList().Items.Cast<ListViewItem>().Single();

                // The flip handler works on the selected clipboard row, so that row is selected
                // first.
                clipped.Selected = true;
                ScheduleView.click(view.Clipboard, "FlipGameButton_Click");
                Assert.Same(home, game.getAwayTeam());

                // The item is read from the list again after the flip, so the drop uses the row
                // the list holds now.
                clipped = view.Clipboard.getClipboardList().Items[0];
                // The game goes back to the free row at its old time, this time with Clipboard as
                // the drag source.
                Assert.Equal("Okay", drop(view, clipped, freeRowAt(view, from.getTime()), "Clipboard"));
                Assert.True(game.isScheduled());
                Assert.Empty(view.Clipboard.getClipboardList().Items);
                assertRowsMatchSlots(view);

                // Any empty slot can be deleted; its field and slot are kept so the checks below
                // can still find them after the row is gone.
                ListViewItem free = view.List.Items.Cast<ListViewItem>().First(r => ScheduleView.get(r, "Game") == null);
                TimeSlot deleted = slot(free);
                Field field = deleted.getField();
                view.select(free);
                ScheduleView.click(view.Schedule, "delSlotButton_Click");
                Assert.False(field.hasTimeSlot(deleted));
                // The check matches rows by time and field, since a row for the deleted slot would
                // no longer be tied to the field.
                Assert.DoesNotContain(view.List.Items.Cast<ListViewItem>(), r => slot(r).getTime() == deleted.getTime() && slot(r).getField() == field);
            }
        }

        [Fact]
        public void a_result_entered_in_score_entry_counts_in_the_teams_ranks()
        {
            TestLeague.build();
            TestLeague.place();
            // With 3 points per win, a home win of 5 to 2 gives the winner 1 win, 0 losses, 3
            // points, 5 for and 2 against, and the loser the mirror with 0 points.
            Global.ivLeague.getRankingPoints().WinPoints = 3;
            Game game = (Game)TestLeague.games()[0];

            // Game Results builds the dialog before it checks that the row holds a game.
            new ScoreEntry(null).Dispose();
            using (ScoreEntry entry = new ScoreEntry(game))
            {
                // The dialog is shown first, so the form is loaded before the scores are set and
                // OK is clicked.
                entry.Show();
                ((NumericUpDown)ScheduleView.get(entry, "HomeScore")).Value = 5;
                ((NumericUpDown)ScheduleView.get(entry, "AwayScore")).Value = 2;
                ScheduleView.click(entry, "OKButton_Click");
            }

            Assert.Equal(GAME_STATE.HOME_WIN, game.getGameState());
            // Both ranks are built after the result is stored; each array below reads Wins,
            // Losses, RankingPoints, PointsFor, PointsAgainst.
            TeamRank winner = new TeamRank(game.getHomeTeam()), loser = new TeamRank(game.getAwayTeam());
            Assert.Equal(new[] { 1, 0, 3, 5, 2 }, new[] { winner.Wins, winner.Losses, winner.RankingPoints, winner.PointsFor, winner.PointsAgainst });
            Assert.Equal(new[] { 0, 1, 0, 2, 5 }, new[] { loser.Wins, loser.Losses, loser.RankingPoints, loser.PointsFor, loser.PointsAgainst });
        }
    }
}

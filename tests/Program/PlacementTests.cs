/*
 * The wizard's last screens: a league set up as the wizard sets it up, its matchups from
 * GameGenerator and their placement by GamePlacementEngine, checked with PlacementValidator.
 */
using System.Collections;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.placement;
using Xunit;

namespace tests.Program
{
    public class PlacementTests
    {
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
    }
}

/*
 * Web sync: each scheduled game of a placed league becomes a SyncGameItem, as
 * SyncGameFactory.syncGames makes them; the season is posted to the stand-in site
 * (stubs/sync-site, started here on a free loopback port) the way the SyncGames dialog posts it,
 * and its answers are read back by processSyncWebResponse. A result set on the site comes back
 * by the account's conflict action, each action settling a difference its own way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AccountManagerLibrary;
using leagueScheduler.classes;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.sync;
using tests.Program;
using Xunit;

namespace tests.Start
{
    public class SyncTests
    {
        /// <summary>
        /// Sets the state and both scores and returns the game, so it can be used inline while the
        /// list is filled.
        /// </summary>
        private static Game setResult(Game pGame, GAME_STATE pState, int pHome, int pAway)
        {
            pGame.setGameState(pState);
            pGame.setHomeScore(pHome);
            pGame.setAwayScore(pAway);
            return pGame;
        }

        [Fact]
        public void eachConflictActionSettlesADifferentResultItsOwnWay()
        {
            TestLeague.build();
            List<Game> games = new List<Game>();
            // Every game gets the same local result, a home win of 3 to 1, which the service
            // answers below are compared against.
            foreach (Game game in TestLeague.games())
            {
                games.Add(setResult(game, GAME_STATE.HOME_WIN, 3, 1));
            }
            // Both dirty flags are cleared, so the dirty checks later show only what
            // updateFromService changed.
            Global.ivLeague.setDirty(false);
            Global.ivLeague.getFieldCollection().setDirty(false);

            // The service reports the same result as the local one, so the item counts as synced
            // and has nothing to send.
            SyncGameItem same = new SyncGameItem(games[0], new ConflictAction(ConflictAction.ActionType.SchedulerWins));
            same.updateFromService(GAME_STATE.HOME_WIN, 3, 1, false);
            Assert.True(same.isSynced() && !same.isSendToService());

            // The first, silent sync only says what the next one will do.
            SyncGameItem service = new SyncGameItem(games[1], new ConflictAction(ConflictAction.ActionType.ServiceWins));
            // With the last argument true, the ServiceWins item leaves the game at HOME_WIN, keeps
            // the league clean and is not synced; the same call with false then copies AWAY_WIN 0
            // to 2 onto the game and dirties the league.
            service.updateFromService(GAME_STATE.AWAY_WIN, 0, 2, true);
            Assert.Equal(GAME_STATE.HOME_WIN, games[1].getGameState());
            Assert.False(service.isSynced() || Global.ivLeague.isDirty());
            service.updateFromService(GAME_STATE.AWAY_WIN, 0, 2, false);
            Assert.Equal(new object[] { GAME_STATE.AWAY_WIN, 0, 2 }, new object[] { games[1].getGameState(), games[1].getHomeScore(), games[1].getAwayScore() });
            Assert.True(service.isSynced() && Global.ivLeague.isDirty());

            // With SchedulerWins the local HOME_WIN stays, and the item is marked to send it to
            // the service instead.
            SyncGameItem scheduler = new SyncGameItem(games[2], new ConflictAction(ConflictAction.ActionType.SchedulerWins));
            scheduler.updateFromService(GAME_STATE.AWAY_WIN, 0, 2, false);
            Assert.Equal(GAME_STATE.HOME_WIN, games[2].getGameState());
            Assert.True(scheduler.isSendToService() && !scheduler.isSynced());

            // With IgnoreConflict the local result stays, and the item counts as synced with
            // nothing to send.
            SyncGameItem ignore = new SyncGameItem(games[3], new ConflictAction(ConflictAction.ActionType.IgnoreConflict));
            ignore.updateFromService(GAME_STATE.AWAY_WIN, 0, 2, false);
            Assert.Equal(GAME_STATE.HOME_WIN, games[3].getGameState());
            Assert.True(ignore.isSynced() && !ignore.isSendToService());
        }

        private static int freePort()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped at once so
            // the site can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The stand-in site with one user, coach:secret, answering on pPort once this returns.
        /// </summary>
        private static Process startSite(int pPort)
        {
            // python3 is run from the path with the site's script, one user and the chosen port;
            // the working folder is the script's folder under stubs.
            ProcessStartInfo start = new ProcessStartInfo("python3", "sync_site.py --user coach:secret --port " + pPort);
            start.WorkingDirectory = Path.Combine(StartTests.repositoryFolder(), "stubs", "sync-site");
            start.UseShellExecute = false;
            // Its request log is little; taken, not read.
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            Process site = Process.Start(start);
            // Polls up to 100 times, 100 ms apart, so about 10 seconds; the first TCP connect that
            // succeeds means the site is listening.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", pPort).Close();
                    return site;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // A site that never answered is killed before the timeout is thrown, so no process is
            // left running.
            site.Kill();
            throw new TimeoutException("the stand-in sync site did not start");
        }

        private static string post(Account pAccount, bool pUpdateSeason)
        {
            // Builds the sync request for the account and sends it, returning the site's answer as
            // text.
            return SyncGameFactory.sendSyncWebRequest(SyncGameFactory.createSyncWebRequest(pAccount, pUpdateSeason, null, false), false);
        }

        [Fact]
        public void publishingCreatesTheGamesOnTheSiteAndAResultSetThereComesBack()
        {
            TestLeague.build();
            TestLeague.place();
            // The account's user and password match the one user the site is started with, and the
            // site address is host and port only.
            Account account = new Account();
            account.setService(new Service(Service.ServiceType.ZalnoroWebsite));
            account.setConflictAction(new ConflictAction(ConflictAction.ActionType.ServiceWins));
            account.Username = "coach";
            account.Password = "secret";
            int port = freePort();
            account.SiteURL = "127.0.0.1:" + port;

            // One sync item per game, each using the account's ServiceWins action.
            BindingList<SyncGameItem> items = new BindingList<SyncGameItem>();
            foreach (Game game in TestLeague.games())
            {
                items.Add(new SyncGameItem(game, account.getConflictAction()));
            }

            // The site is started before the try, so the finally block only ever kills a process
            // that was started.
            Process site = startSite(port);
            try
            {
                // The site asks before it creates the games; the dialog then posts with updateSeason.
                Assert.Contains("UPDATESEASON", post(account, false));
                // askUpdateSeason is passed by reference to each processing call; it is still
                // false at the end, so the later answer did not ask for a season update again.
                bool askUpdateSeason = false;
                // A '+' would read as a space in a form-encoded body if it were not escaped, so
                // finding >Reds+Blues< in the stored answer shows the name went through unchanged.
                Global.ivLeague.getGameByID(items[0].getGameId()).getHomeTeam().Name = "Reds+Blues";
                string stored = post(account, true);
                Assert.Contains(">Reds+Blues<", stored);
                // After the season is stored, every item is synced and every game carries a
                // foreign key other than -1.
                SyncGameFactory.processSyncWebResponse(stored, items, false, ref askUpdateSeason);
                foreach (SyncGameItem item in items)
                {
                    Assert.True(item.isSynced());
                    Assert.NotEqual(-1, Global.ivLeague.getGameByID(item.getGameId()).getForeignKey());
                }

                Game game = Global.ivLeague.getGameByID(items[0].getGameId());
                using (WebClient client = new WebClient())
                {
                    // Sets an away win of 1 to 4 on the site directly, as if it had been entered
                    // there.
                    client.UploadString("http://127.0.0.1:" + port + "/setresult",
                        "username=coach&password=secret&game=" + game.getID() + "&status=AWAY_WIN&home=1&away=4");
                }
                // A plain post brings the site's result back, and under ServiceWins it replaces
                // the game's local result.
                SyncGameFactory.processSyncWebResponse(post(account, false), items, false, ref askUpdateSeason);
                Assert.Equal(GAME_STATE.AWAY_WIN, game.getGameState());
                Assert.Equal(1, game.getHomeScore());
                Assert.Equal(4, game.getAwayScore());
                Assert.False(askUpdateSeason);
            }
            finally
            {
                // The site is killed and waited for, so it has ended before the next test starts.
                site.Kill();
                site.WaitForExit();
            }
        }
    }
}

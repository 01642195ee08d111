/*
 * Start, Help, updates and Exit, through a Controller and its main window as Controller.Main joins
 * them: the registrar's first run and checks in the trial, the splash, the Help menu by
 * registration state, the main window's update controller against the stand-in update server's
 * folders, and the exit prompts. Each test starts from a registry without the registrar's values
 * (those found are kept aside) and puts back afterwards what it found, so the test user's registry
 * is left as it was before the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.application;
using leagueScheduler.classes.league;
using leagueScheduler.classes.registration;
using leagueScheduler.forms.mdi;
using Microsoft.Win32;
using Ralbevio.AppLife.Update.Controller;
using Xunit;

namespace tests.Start
{
    public class StartTests : IDisposable
    {
        private const string LEAGUE_KEY = @"SOFTWARE\SolleTra\League\";

        /// <summary>
        /// The keys the registrar writes under, children first, with the values each held before
        /// the test (null: the key was not there). The paths are spelt as the registrar spells
        /// them: Mono caches a key's values under the path as given, trailing "\" included.
        /// </summary>
        private readonly List<KeyValuePair<string, Dictionary<string, object>>> ivRegistryBefore = new List<KeyValuePair<string, Dictionary<string, object>>>();
        private readonly Controller ivSavedController = Global.AppController;
        private readonly Controller ivController = new Controller();
        private readonly MotherMDI ivMom = new MotherMDI();

        public StartTests()
        {
            foreach (string path in new[] { LEAGUE_KEY, @"SOFTWARE\SolleTra", @"SOFTWARE\Configsch\directories\", @"SOFTWARE\Configsch" })
            {
                // Each test starts as on a new machine: the values found (an earlier test's trial)
                // are kept aside and removed.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path, true))
                {
                    Dictionary<string, object> values = key == null ? null : new Dictionary<string, object>();
                    foreach (string name in key == null ? new string[0] : key.GetValueNames())
                    {
                        values[name] = key.GetValue(name);
                        key.DeleteValue(name);
                    }
                    ivRegistryBefore.Add(new KeyValuePair<string, Dictionary<string, object>>(path, values));
                }
            }
            ivController.setMom(ivMom);
            Global.AppController = ivController;
        }

        public void Dispose()
        {
            ivMom.Dispose();
            Global.AppController = ivSavedController;
            Global.ivLeague = null;
            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
            foreach (KeyValuePair<string, Dictionary<string, object>> before in ivRegistryBefore)
            {
                if (before.Value == null)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(before.Key, false);
                    continue;
                }
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(before.Key, true))
                {
                    foreach (string name in key.GetValueNames())
                    {
                        key.DeleteValue(name);
                    }
                    foreach (KeyValuePair<string, object> value in before.Value)
                    {
                        key.SetValue(value.Key, value.Value);
                    }
                }
            }
        }

        private static string installedOn()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LEAGUE_KEY))
            {
                return key == null ? null : (string)key.GetValue("InstalledOn");
            }
        }

        [Fact]
        public void firstRunStartsTheTrialAndShowsTheSplash()
        {
            Assert.Null(installedOn());

            ivController.startApplication();

            Registrar registrar = ivController.getRegistrar();
            Assert.False(registrar.isTampered());
            // No trial date yet: the first run writes one and the trial has all its days.
            Assert.Equal(30, registrar.getTrialDaysRemaining());
            Assert.NotNull(installedOn());
            Assert.Equal(Registrar.Edition.Light, registrar.getEdition());
            Assert.Equal(30, registrar.getTeamLimit());
            Assert.False(registrar.checkEnabled(false));
            Assert.False(registrar.performRegistration("FWJ4Z1X9A6B2C3D"));
            Assert.False(registrar.isFullyRegistered() || registrar.isLeased());

            Assert.Equal(APPLICATION_MODE.NO_SCHEDULE, Global.ivApplicationMode);
            Assert.IsType<Intro>(Assert.Single(ivMom.MdiChildren));
        }

        private static MenuItem menuItem(Menu pMenu, string pText)
        {
            foreach (MenuItem item in pMenu.MenuItems)
            {
                if (item.Text == pText)
                {
                    return item;
                }
            }
            throw new ArgumentException(pText);
        }

        [Fact]
        public void helpInTheTrialOffersRegistrationNotUpgradeAndAboutShowsTheEdition()
        {
            ivController.startApplication();
            MenuItem help = menuItem(ivMom.Menu, "Help");
            typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(help, new object[] { EventArgs.Empty });

            Assert.True(menuItem(help, "Register Now...").Visible && menuItem(help, "Register Now...").Enabled);
            Assert.False(menuItem(help, "Upgrade License...").Visible);

            using (AboutBox1 about = new AboutBox1())
            {
                about.Show();
                Assert.Contains(about.Controls.Find("lblEdition", true), label => label.Text == "Light Edition");
            }
        }

        /// <summary>
        /// The checkout the tests were built in (the folder holding stubs/).
        /// </summary>
        internal static string repositoryFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        private static string standInUpdateFolder(string pOffer)
        {
            return Path.Combine(repositoryFolder(), "stubs", "update-server", pOffer, "http:", "www.sportsoft.example", "downloads", "scheduler") + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void theMainWindowsUpdateControllerTakesTheStandInServersUpdate()
        {
            string download = Path.Combine(Path.GetTempPath(), "start-update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(download);
            try
            {
                UpdateController updates = ivMom.updateController1;
                updates.PreferredDownloadPath = download;
                updates.UpdateLocation = standInUpdateFolder("current");
                Assert.False(updates.CheckForUpdate());

                // The package is signed with the key whose public half MotherMDI.resx holds.
                updates.UpdateLocation = standInUpdateFolder("offer");
                Assert.True(updates.CheckForUpdate());
                Assert.Equal(new Version(1, 1, 0, 0), updates.CurrentUpdate.Version);
                updates.DownloadUpdate();
                Assert.True(updates.ValidateUpdate());
            }
            finally
            {
                Directory.Delete(download, true);
            }
        }

        [Fact]
        public void exitWithACleanLeagueAsksNothingAndClosesTheMainWindow()
        {
            // Sync-dirty but with no game scheduled, and not dirty: neither prompt applies.
            Global.ivLeague = new League();
            Global.ivLeague.setSyncDirty(true);
            ivController.startApplication();
            Global.ivApplicationMode = APPLICATION_MODE.GAME_INTERFACE;
            ivMom.Show();

            ivController.setIsExiting(true);
            ivMom.Close();

            Assert.Null(Global.ivLeague);
            Assert.Equal(APPLICATION_MODE.NO_SCHEDULE, Global.ivApplicationMode);
            Assert.True(ivMom.IsDisposed);
        }
    }
}

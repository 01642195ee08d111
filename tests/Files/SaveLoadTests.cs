/*
 * File > Save and File > Open: LeagueFactory.save writes the league to a .leag file and
 * LeagueFactory.load reads it back. The league saved holds a row in every table, so the file
 * written from the reloaded league must hold the same rows as the first one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using Mono.Data.Sqlite;
using tests.Program;
using Xunit;

namespace tests.Files
{
    public class SaveLoadTests : IDisposable
    {
        /// <summary>
        /// A directory per test instance, removed recursively with every .leag, .bak and .bak2 file
        /// in it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "leag-" + Guid.NewGuid().ToString("N"));

        public SaveLoadTests()
        {
            Directory.CreateDirectory(dir);
            // Only the application is prepared here; each test builds the league it needs.
            FileTestLeague.setUp();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void save_then_load_gives_back_every_table()
        {
            League saved = FileTestLeague.buildFull();
            // The mode and wizard screen are set before saving because the file records them; load
            // restores both, as the asserts after it check.
            Global.ivApplicationMode = APPLICATION_MODE.CLASSIC_WIZARD;
            Global.AppController.initClassicWizard(7);
            string first = Path.Combine(dir, "first.leag"), second = Path.Combine(dir, "second.leag");

            Assert.True(LeagueFactory.save(first));
            Dictionary<string, List<string>> rows = dump(first);
            // The full league must produce 33 tables, each holding at least one row, so a table
            // that saves nothing is caught.
            Assert.Equal(33, rows.Count);
            Assert.All(rows, t => Assert.NotEmpty(t.Value));

            // Clearing the league and mode means load has to set them again.
            Global.ivLeague = null;
            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
            Assert.True(LeagueFactory.load(first));
            Assert.NotSame(saved, Global.ivLeague);
            Assert.Equal(APPLICATION_MODE.CLASSIC_WIZARD, Global.ivApplicationMode);
            Assert.Equal(7, Global.AppController.getClassicWizard().getCurrentScreenNum());
            // Loading leaves a .bak2 copy beside the file it read.
            Assert.True(File.Exists(Path.ChangeExtension(first, ".bak2")));

            Assert.True(LeagueFactory.save(second));
            Dictionary<string, List<string>> again = dump(second);
            foreach (string table in rows.Keys)
            {
                // Rows come back sorted and without CreateDate, so only real differences fail; on
                // a failure the message lists both sets of rows for that table.
                Assert.True(rows[table].SequenceEqual(again[table]), table + ":\n" + string.Join("\n", rows[table]) + "\n--\n" + string.Join("\n", again[table]));
            }
        }

        [Fact]
        public void saving_over_a_league_file_keeps_the_old_one_as_bak_and_replaces_its_rows()
        {
            TestLeague.build();
            Global.ivApplicationMode = APPLICATION_MODE.GAME_INTERFACE;
            // Saving over an existing file keeps its previous contents as a .bak file beside it.
            string file = Path.Combine(dir, "league.leag"), bak = Path.ChangeExtension(file, ".bak");
            Assert.True(LeagueFactory.save(file));
            Dictionary<string, List<string>> rows = dump(file);

            // Saved again in the same session: the tables are emptied and written anew.
            Global.ivLeague.setName("Renamed");
            Assert.True(LeagueFactory.save(file));
            // A second save in the same session empties each table and rewrites it, so the GAMES
            // rows stay identical while APPLICATION's single row carries the new name and the .bak
            // still has the old one.
            Assert.Equal(rows["GAMES"], dump(file)["GAMES"]);
            Assert.Contains("LeagueName=Renamed", dump(file)["APPLICATION"].Single());
            Assert.Contains("LeagueName=Test League", dump(bak)["APPLICATION"].Single());

            // A file of an older version is rebuilt from a new template; the schema cannot be
            // made over a file that is there.
            using (SqliteConnection db = new SqliteConnection("Data Source=" + file))
            {
                db.Open();
                // Adds a table the template does not have, to tell the old file from a rebuilt
                // one.
                new SqliteCommand("CREATE TABLE OLD_TABLE (ID INT)", db).ExecuteNonQuery();
            }
            // createTemplateDB cannot build its schema over a file that already has contents, so
            // it must throw.
            Assert.ThrowsAny<Exception>(() => LeagueFactory.createTemplateDB(file));
            // A stored version of "0" makes save treat the file as older, so it rebuilds it from a
            // new template: OLD_TABLE is gone from the new file but kept in the .bak.
            Global.ivStoredVersion = "0";
            Assert.True(LeagueFactory.save(file));
            Assert.False(dump(file).ContainsKey("OLD_TABLE"));
            Assert.True(dump(bak).ContainsKey("OLD_TABLE"));
            // The .bak still loads, and it holds the state of the second save, with the name
            // "Renamed".
            Assert.True(LeagueFactory.load(bak));
            Assert.Equal("Renamed", Global.ivLeague.getName());
        }

        /// <summary>
        /// Every table's rows as text, sorted; the time of the save is left out.
        /// </summary>
        private static Dictionary<string, List<string>> dump(string pFile)
        {
            Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>();
            // FailIfMissing makes a wrong path throw instead of quietly creating an empty
            // database.
            using (SqliteConnection db = new SqliteConnection("Data Source=" + pFile + ";FailIfMissing=True"))
            {
                db.Open();
                List<string> names = new List<string>();
                // Table names come from sqlite_master and are all read before any table is
                // queried.
                using (SqliteCommand cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table'", db))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read()) names.Add(reader.GetString(0));
                }
                foreach (string name in names)
                {
                    List<string> rows = new List<string>();
                    // The name is quoted so that any table name works in the query.
                    using (SqliteCommand cmd = new SqliteCommand("SELECT * FROM \"" + name + "\"", db))
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row becomes "column=value" pairs joined by "|", so a row with
                            // ID 1 and Name A reads "ID=1|Name=A"; the CreateDate column is
                            // dropped from every table because it changes with each save.
                            rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount)
                                .Where(i => reader.GetName(i) != "CreateDate")
                                .Select(i => reader.GetName(i) + "=" + reader.GetValue(i))));
                        }
                    }
                    // An ordinal sort gives the same order under any culture.
                    rows.Sort(StringComparer.Ordinal);
                    tables[name] = rows;
                }
            }
            return tables;
        }
    }
}

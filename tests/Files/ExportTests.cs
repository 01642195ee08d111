/*
 * File > Export > Raw Data: each format LeagueFactory writes from a scheduled league reads back
 * with a record per game (LUSA 1.4 text and CSV: a line per game with a slot; LUSA 2.0 and 2.1
 * XML: a GAME per scheduled game; iCal: a VEVENT per scheduled game), and the LUSA file save
 * writes beside a league for a registered copy.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.matchups;
using tests.Program;
using Xunit;

namespace tests.Files
{
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name gives each test instance a directory of its own, so runs never
        /// share exported files, and Dispose can delete the whole tree recursively.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));

        public ExportTests()
        {
            Directory.CreateDirectory(dir);
            // setUp must run before buildFull: besides preparing TestLeague it starts the
            // application when no registrar exists, and the save at the end of the test needs
            // that.
            FileTestLeague.setUp();
            FileTestLeague.buildFull();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void each_format_reads_back_with_a_record_per_game()
        {
            Game[] games = TestLeague.games().Cast<Game>().ToArray();
            // Two counts are kept because the formats count different things: the text and CSV
            // exports are checked against games with a time slot (slotted), the XML and iCal
            // exports against games that report isScheduled.
            Game[] scheduled = games.Where(g => g.isScheduled()).ToArray();
            int slotted = games.Count(g => g.getTimeSlot() != null);
            Assert.NotEmpty(scheduled);
            // buildFull gives results to at most the first three scheduled games, the first two as
            // HOME_WIN and the third as TIE, so a HOME_WIN game must exist for the XML result
            // checks below.
            Assert.Contains(scheduled, g => g.getGameState() == GAME_STATE.HOME_WIN);

            string lusa14 = Path.Combine(dir, "a.txt"), csv = Path.Combine(dir, "a.csv");
            LeagueFactory.exportAsLUSA14(lusa14);
            LeagueFactory.exportAsCSV(csv);
            foreach (string[] text in new[] { File.ReadAllLines(lusa14), File.ReadAllLines(csv) })
            {
                Assert.Equal("Test League", text[1]);
                int records = Array.IndexOf(text, "*DIV_RECORDS*");
                Assert.Equal(slotted, records - 2);
                Assert.Contains(text, l => l.StartsWith("*BEGIN_SPLIT_DIV*"));
            }
            Assert.Equal("Format LUSA1.4", File.ReadLines(lusa14).First());
            Assert.Equal(12, File.ReadLines(csv).ElementAt(2).Split(',').Length);
            // Under a culture with a decimal comma the standings rows keep their fields.
            string csvDe = Path.Combine(dir, "de.csv");
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The culture is switched only around this one export and restored in finally, so a
            // failing export cannot leave later code running under de-DE.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { LeagueFactory.exportAsCSV(csvDe); } finally { CultureInfo.CurrentCulture = culture; }
            // The standings run from the marker to the end of the file; a decimal comma inside a
            // comma-separated row would add a field and make the two files differ.
            Func<string, string[]> standings = f => File.ReadLines(f).SkipWhile(l => l != "*DIV_RECORDS*").ToArray();
            Assert.Equal(standings(csv), standings(csvDe));

            string lusa20 = Path.Combine(dir, "a20.xml"), lusa21 = Path.Combine(dir, "a21.xml");
            LeagueFactory.exportAsLUSA20(lusa20);
            LeagueFactory.exportAsLUSA21(lusa21);
            foreach (string file in new[] { lusa20, lusa21 })
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                Assert.Equal(scheduled.Length, doc.SelectNodes("/LUSA/GAMES/GAME").Count);
                Game game = scheduled.First(g => g.getGameState() == GAME_STATE.HOME_WIN);
                // The game is looked up by its ID attribute rather than by position, so the order
                // of GAME elements does not matter.
                XmlNode node = doc.SelectSingleNode("/LUSA/GAMES/GAME[@ID='" + game.getID() + "']");
                Assert.Equal("HOME_WIN", node.SelectSingleNode("RESULT/@STATUS").Value);
                Assert.Equal(game.getHomeScore().ToString(), node.SelectSingleNode("RESULT/HOMESCORE").InnerText);
                Assert.Equal(game.getHomeTeam().Name, node.SelectSingleNode("HOMETEAM").InnerText);
                string when = node.SelectSingleNode("DATETIME").InnerText;
                // The versions differ only in DATETIME: 2.1 writes a date text, parsed here with
                // en-US rules, while 2.0 writes the number produced by convertTimeToUnixTimestamp.
                if (file == lusa21)
                    Assert.Equal(game.getTimeSlot().getTime(), DateTime.Parse(when, new CultureInfo("en-US")));
                else
                    Assert.Equal(LeagueFactory.convertTimeToUnixTimestamp(game.getTimeSlot().getTime()).ToString(), when);
            }

            string ical = Path.Combine(dir, "a.ics");
            LeagueFactory.exportAsICal(ical);
            // iCal lines end in CRLF; splitting on exactly that leaves no stray carriage return at
            // the end of a line, which would make the equality checks fail.
            string[] lines = File.ReadAllText(ical).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal("BEGIN:VCALENDAR", lines[0]);
            Assert.Equal(scheduled.Length, lines.Count(l => l == "BEGIN:VEVENT"));
            Assert.Equal(scheduled.Length, lines.Count(l => l == "END:VEVENT"));
            Game first = scheduled[0];
            // DTSTART is expected in local form with a literal T and no zone suffix.
            Assert.Contains("DTSTART:" + first.getTimeSlot().getTime().ToString("yyyyMMdd'T'HHmmss"), lines);

            string league = Path.Combine(dir, "league.leag");
            // writeLUSAFile is given the .leag path and writes the .lusa file beside it, which is
            // why the extension is changed before loading.
            Assert.True(LeagueFactory.writeLUSAFile(league));
            XmlDocument saved = new XmlDocument();
            saved.Load(Path.ChangeExtension(league, ".lusa"));
            Assert.Equal("2.1", saved.DocumentElement.GetAttribute("version"));
        }
    }
}

/*
 * File > New from an XML file: LeagueFactoryXML.import builds the league from a file that matches
 * the import schema and opens the wizard on its second screen; ImportValidator refuses a file that
 * does not match, with the validator's message (which import shows in place of importing).
 */
using System;
using System.IO;
using System.Linq;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.participants;
using leagueScheduler.classes.league.schedule;
using Xunit;

namespace tests.Files
{
    /// <summary>
    /// Each test writes its input to a fresh temporary XML file, which Dispose deletes; the
    /// constructor only prepares the application, so Global.AppController exists when import opens
    /// the wizard.
    /// </summary>
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// A minimal document whose parts refer to one another by ID: the roster names participant
        /// 7, the conference lists teams 11 and 12, and the time block names division 3 and team
        /// 13; the assertions check that each reference resolves.
        /// </summary>
        private const string LEAGUE =
            "<IXTADOR_IMPORT><SOURCE><VERSION>1.0</VERSION><TIMESTAMP>2030-03-01 10:00</TIMESTAMP></SOURCE>" +
            "<LEAGUE><NAME>Spring Cup</NAME></LEAGUE>" +
            "<PARTICIPANTS><PARTICIPANT><ID>7</ID><FIRST_NAME>Ann</FIRST_NAME><IS_COACH>true</IS_COACH></PARTICIPANT></PARTICIPANTS>" +
            "<FIELDS><FIELD><ID>1</ID><NAME>North</NAME></FIELD><FIELD><ID>2</ID><NAME>South</NAME></FIELD></FIELDS>" +
            "<DIVISIONS><DIVISION><ID>3</ID><NAME>U10</NAME><TEAMS>" +
            "<TEAM><ID>11</ID><NAME>Hawks</NAME><ROSTER><PARTICIPANT_ID>7</PARTICIPANT_ID></ROSTER></TEAM>" +
            "<TEAM><ID>12</ID><NAME>Owls</NAME></TEAM><TEAM><ID>13</ID><NAME>Kites</NAME></TEAM></TEAMS>" +
            "<CONFERENCES><CONFERENCE><ID>5</ID><NAME>Air</NAME><TEAMS><TEAM>11</TEAM><TEAM>12</TEAM></TEAMS></CONFERENCE></CONFERENCES>" +
            "</DIVISION></DIVISIONS>" +
            "<TIMEBLOCKS><TIMEBLOCK><ID>1</ID><DIVISIONID>3</DIVISIONID><TEAMID>13</TEAMID><REPEATOPTION>Weekly</REPEATOPTION>" +
            "<DAYOFWEEK>Sunday</DAYOFWEEK><STARTTIME>640000000000000000</STARTTIME><ENDTIME>640000036000000000</ENDTIME></TIMEBLOCK></TIMEBLOCKS>" +
            "</IXTADOR_IMPORT>";

        private readonly string file = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".xml");

        public ImportTests()
        {
            FileTestLeague.setUp();
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Both types are found by name in League's assembly and reached through reflection;
        /// Assembly.GetType returns null when no type has that name.
        /// </summary>
        private static Type program(string pName)
        {
            return typeof(League).Assembly.GetType("leagueScheduler.classes.league." + pName);
        }

        [Fact]
        public void import_builds_the_league_of_a_matching_file()
        {
            File.WriteAllText(file, LEAGUE);
            // The global league is cleared so that the league read afterwards can only have come
            // from import.
            Global.ivLeague = null;

            // import is static, hence the null target.
            program("LeagueFactoryXML").GetMethod("import").Invoke(null, new object[] { file });

            League league = Global.ivLeague;
            Assert.Equal("Spring Cup", league.getName());
            // A successful import leaves the application in the classic wizard on its second
            // screen.
            Assert.Equal(APPLICATION_MODE.CLASSIC_WIZARD, Global.ivApplicationMode);
            Assert.Equal(2, Global.AppController.getClassicWizard().getCurrentScreenNum());
            // getByID and getTeamByID look things up by the IDs in the file, not by position.
            Assert.Equal("South", league.getFieldCollection().getByID(2).Name);
            Division division = league.getDivision(3);
            Assert.Equal("U10", division.Name);
            Assert.Equal(3, division.getTeamCollection().Count);
            Team hawks = division.getTeamCollection().getTeamByID(11);
            Assert.Equal("Hawks", hawks.Name);
            Assert.Equal("Ann", ((Participant)hawks.getRoster().getParticipants()[0]).FirstName);
            Assert.True(division.usesConferences());
            // The conference keeps its teams in the order the file lists them.
            Assert.Equal(new[] { "Hawks", "Owls" }, division.getConferences().getConferenceByID(5).getTeams().ToArray().Select(t => ((Team)t).Name));
            TimeBlock block = (TimeBlock)league.getTimeBlockController().getAll()[0];
            // Assert.Same: the block's TEAMID must resolve to the very Team object held by the
            // division.
            Assert.Same(division.getTeamCollection().getTeamByID(13), block.getTeam());
            Assert.Equal(TimeBlock.RepeatDate.Weekly, block.Repeat);
        }

        [Fact]
        public void a_file_that_does_not_match_the_schema_is_refused_with_the_validators_message()
        {
            // Two problems are planted, a non-numeric ID and an unknown TITLE element, and the
            // message must name both, so validation has to report more than its first error.
            File.WriteAllText(file, LEAGUE.Replace("<ID>12</ID>", "<ID>twelve</ID>").Replace("<LEAGUE><NAME>", "<LEAGUE><TITLE>x</TITLE><NAME>"));
            // Passing true lets Activator use a non-public parameterless constructor.
            object validator = Activator.CreateInstance(program("ImportValidator"), true);
            Type type = validator.GetType();

            // The schema is loaded first and must succeed; validateXml then checks the file
            // against it.
            Assert.True((bool)type.GetMethod("validateSchema").Invoke(validator, null));
            Assert.False((bool)type.GetMethod("validateXml").Invoke(validator, new object[] { file }));
            string message = (string)type.GetProperty("Message").GetValue(validator, null);
            Assert.Contains("TITLE", message);
            Assert.Contains("twelve", message);

            // The same validator instance accepts the unchanged document, so an earlier failure
            // does not block later checks.
            File.WriteAllText(file, LEAGUE);
            Assert.True((bool)type.GetMethod("validateXml").Invoke(validator, new object[] { file }));
        }
    }
}

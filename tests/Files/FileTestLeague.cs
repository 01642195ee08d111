/*
 * The league the file tests write and read: TestLeague's league, placed, with something in every
 * part the .leag file keeps (conferences, double headers, home and travel fields, allowed fields,
 * team groups, exception times, participants on a roster, ranking points and game results). setUp
 * also starts the application as Controller.Main does, since saving asks the registrar.
 */
using System;
using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.participants;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.teambinding;
using tests.Program;

namespace tests.Files
{
    internal static class FileTestLeague
    {
        public static void setUp()
        {
            TestLeague.setUp();
            if (Global.AppController.getRegistrar() == null)
            {
                Global.AppController.startApplication();
            }
        }

        /// <summary>
        /// TestLeague's league of two divisions of four teams, placed, with the first division
        /// split into two conferences and the second playing double headers against one opponent.
        /// </summary>
        public static League buildFull()
        {
            League league = TestLeague.build();
            Division first = (Division)league.getDivisions()[0];
            Division second = (Division)league.getDivisions()[1];
            Field field1 = (Field)league.getFieldCollection()[0], field2 = (Field)league.getFieldCollection()[1];

            first.setUsesConferences(true);
            Conference east = first.getConferences().newConference(), west = first.getConferences().newConference();
            for (int i = 0; i < 4; i++)
            {
                (i < 2 ? east : west).add(first.getTeamCollection().index(i));
            }
            GameGenerator.generateGamesAndMatchupSets(first);
            east.addNoCrossplay(west);

            second.getGameSettings().setDoDoubleHeaders(true);
            DoubleHeaderSettings dh = second.getGameSettings().getDoubleHeaderSettings();
            dh.setReason(DH_REASON.NORMAL);
            dh.setSameOpponent(true);
            dh.setDoubleHeadersPerTeam(1);
            GameGenerator.generateGamesAndMatchupSets(second);

            first.getAllowedFields().Add(field1);
            first.getAllowedFields().Add(field2);
            Team team = first.getTeamCollection().index(0);
            team.getHomeFields().Add(field1);
            team.getTravelFields().Add(field2);

            TeamGroup group = new TeamGroup();
            group.ID = league.getIDGenerator().nextTeamGroupID(league.getTeamBindings());
            group.GroupName = "Carpool";
            group.addTeam(team);
            group.addTeam(second.getTeamCollection().index(1));
            league.getTeamBindings().addGroup(group);
            league.getTeamBindings().AllowDiffField = true;
            league.getTeamBindings().MinTimeDiffField = TimeSpan.FromMinutes(30);

            TimeBlock block = new TimeBlock();
            block.Repeat = TimeBlock.RepeatDate.Weekly;
            block.setBlockedWeekDay(DayOfWeek.Saturday);
            block.setStartBlock(TestLeague.FIRST_DAY.AddHours(12));
            block.setEndBlock(TestLeague.FIRST_DAY.AddHours(13));
            block.setDivision(second);
            block.setTeam(second.getTeamCollection().index(2));
            league.getTimeBlockController().add(block);

            Participant coach = league.getParticipantController().createEmpty();
            coach.FirstName = "Pat";
            coach.LastName = "O'Neil";
            coach.Coach = true;
            coach.Birthday = new DateTime(1980, 5, 17);
            league.getParticipantController().add(coach);
            team.getRoster().addCoach(coach);

            league.getRankingPoints().WinPoints = 3;
            league.getRankingPoints().TiePoints = 1;

            TestLeague.place();
            int n = 0;
            foreach (Game game in TestLeague.games())
            {
                if (game.isScheduled() && n < 3)
                {
                    game.setHomeScore(4 - n);
                    game.setAwayScore(2);
                    game.setGameState(n == 2 ? GAME_STATE.TIE : GAME_STATE.HOME_WIN);
                    n++;
                }
            }
            return league;
        }
    }
}

/*
 * Shared support for the program's tests. setUp gives the program what Controller.Main gives it
 * (a Controller in Global.AppController with its MotherMDI), once for the whole run. build makes a
 * small league in Global.ivLeague through the same model calls the wizard screens make: fields
 * (FieldSetup), two divisions of teams (DivisionNames, DivisionTeams), games per team and per week
 * (DivisionGameSettings), one timeshare holding both divisions (TimeshareGroups), Saturday
 * openings on every field over a few weeks (FieldOpeningDetail) and the matchups from
 * GameGenerator (DivisionGames). place runs the placement engine over it, with a GamePlacement
 * form loaded as the wizard's last screen loads it, but on the calling thread.
 */
using System;
using leagueScheduler.classes;
using leagueScheduler.classes.application;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.placement;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.mdi;
using leagueScheduler.forms.wizard;

namespace tests.Program
{
    internal static class TestLeague
    {
        /// <summary>
        /// The first Saturday the openings fall on (April, well away from a year's last week).
        /// </summary>
        public static readonly DateTime FIRST_DAY = new DateTime(2030, 4, 6);

        public static void setUp()
        {
            if (Global.AppController == null)
            {
                Global.AppController = new Controller();
                Global.AppController.setMom(new MotherMDI());
            }
        }

        /// <summary>
        /// A league of pFields fields and two divisions of pTeams teams, each team to play
        /// pGamesPerTeam games at one a week, every field open from 9:00 to 13:00 (four one-hour
        /// slots) on pWeeks Saturdays. The games are generated, not placed.
        /// </summary>
        public static League build(int pFields = 2, int pTeams = 4, int pGamesPerTeam = 3, int pWeeks = 4)
        {
            setUp();
            League league = new League();
            Global.ivLeague = league;
            league.setName("Test League");

            league.getFieldCollection().setFieldType("Field");
            league.getFieldCollection().addNewFields(pFields);

            Timeshare timeshare = new Timeshare();
            timeshare.setID(league.getIDGenerator().nextTimeshareID());
            timeshare.Name = "Timeshare " + timeshare.getID();
            timeshare.setLength(new TimeSpan(1, 0, 0));
            league.getTimeshares().Add(timeshare);

            for (int i = 0; i < 2; i++)
            {
                Division division = league.createDivision();
                division.getTeamCollection().addNewTeams(pTeams);
                division.getGameSettings().setGamesPerTeam(pGamesPerTeam);
                division.getPlacementConstraints().setIdealGamesPerWeek(1);
                timeshare.addDivision(division);
            }

            foreach (Field field in league.getFieldCollection())
            {
                for (int week = 0; week < pWeeks; week++)
                {
                    addOpening(field, timeshare, FIRST_DAY.AddDays(7 * week).AddHours(9), 4);
                }
            }

            foreach (Division division in league.getDivisions())
            {
                GameGenerator.generateGamesAndMatchupSets(division);
            }
            return league;
        }

        /// <summary>
        /// Makes pDivision play its games as double headers (NORMAL, two games), two games a week,
        /// and generates them again, as DivisionGameSettings and DivisionGames do.
        /// </summary>
        public static void playDoubleHeaders(Division pDivision)
        {
            pDivision.getGameSettings().setDoDoubleHeaders(true);
            pDivision.getPlacementConstraints().setIdealGamesPerWeek(2);
            GameGenerator.generateGamesAndMatchupSets(pDivision);
        }

        /// <summary>
        /// An opening of pSlots slots of the timeshare's length from pBegin, made as
        /// FieldOpeningDetail makes one.
        /// </summary>
        public static FieldOpening addOpening(Field pField, Timeshare pTimeshare, DateTime pBegin, int pSlots)
        {
            FieldOpening opening = new FieldOpening();
            opening.Field = pField;
            opening.setTimeshare(pTimeshare);
            opening.DateBegin = pBegin;
            opening.DateEnd = pBegin.AddTicks(pTimeshare.getLength().Ticks * pSlots);
            opening.Text = pTimeshare.Name;
            pField.addOpening(opening);
            return opening;
        }

        /// <summary>
        /// Runs the placement engine to its end over Global.ivLeague and returns its stats.
        /// </summary>
        public static GamePlacementStats place()
        {
            using (GamePlacement form = new GamePlacement())
            {
                form.setFormResult(new FormResult());
                // Showing the form runs its Load, as the wizard's ShowDialog does; its progress
                // refreshes then find the form ready.
                form.Show();
                GamePlacementEngine engine = new GamePlacementEngine(form);
                engine.run();
                form.Close();
                return engine.getPlacementStats();
            }
        }

        /// <summary>
        /// The names of the checks PlacementValidator.getConflicts (internal to the program) finds
        /// failing for pGame in pSlot, its calendar index rebuilt first.
        /// </summary>
        public static string[] conflicts(Game pGame, TimeSlot pSlot)
        {
            Type validator = typeof(GamePlacementEngine).Assembly
                .GetType("leagueScheduler.classes.placement.PlacementValidator");
            validator.GetMethod("resetCalendarIndex").Invoke(null, null);
            System.Collections.ArrayList found = (System.Collections.ArrayList)validator
                .GetMethod("getConflicts").Invoke(null, new object[] { pGame, pSlot });
            string[] names = new string[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                names[i] = found[i].ToString();
            }
            return names;
        }

        /// <summary>
        /// The games of the league, of every division.
        /// </summary>
        public static System.Collections.ArrayList games()
        {
            System.Collections.ArrayList all = new System.Collections.ArrayList();
            foreach (Division division in Global.ivLeague.getDivisions())
            {
                all.AddRange(division.getGames());
            }
            return all;
        }
    }
}

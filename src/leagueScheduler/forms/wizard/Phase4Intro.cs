/*
 * Last of the four setup phases, shown after the location availability. It tells the user
 * what the screens of this phase do, on the screen of Phase1Intro (Next, Back, and the menus).
 */
namespace leagueScheduler.forms.wizard
{
    public class Phase4Intro : Phase1Intro
    {
        // Form constructor
        public Phase4Intro()
            : base("Phase 4: Game Placement",
                "In this phase you will:\n\n    -  set advanced options: date, time and field blocks,\n       team binding and game pre-assignment\n    -  run the schedule generator, which places the games\n       into the time slots of your locations",
                "Game Placement")
        {
        }
    }
}

/*
 * Third of the four setup phases, shown after the match-ups are reviewed. It tells the user
 * what the screens of this phase do, on the screen of Phase1Intro (Next, Back, and the menus).
 */
namespace leagueScheduler.forms.wizard
{
    public class Phase3Intro : Phase1Intro
    {
        // Form constructor
        public Phase3Intro()
            : base("Phase 3: Time Allocation",
                "In this phase you will:\n\n    -  group the divisions that share a game length into\n       timeshares\n    -  tell the scheduler when each location is available",
                "Time Allocation")
        {
        }
    }
}

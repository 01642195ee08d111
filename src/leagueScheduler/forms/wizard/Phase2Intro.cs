/*
 * Second of the four setup phases, shown after the fields are named. It tells the user
 * what the screens of this phase do, on the screen of Phase1Intro (Next, Back, and the menus).
 */
namespace leagueScheduler.forms.wizard
{
    public class Phase2Intro : Phase1Intro
    {
        // Form constructor
        public Phase2Intro()
            : base("Phase 2: Division Setup",
                "In this phase you will:\n\n    -  name your divisions\n    -  choose the fields each division may use\n    -  add each division's teams and their home fields\n    -  set each division's match-up options: games per team,\n       double headers and conferences\n    -  generate and review the match-ups",
                "Division Setup")
        {
        }
    }
}

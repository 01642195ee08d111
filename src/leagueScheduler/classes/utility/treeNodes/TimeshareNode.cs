/*
 * Tree node that carries a division and a timeshare. Tree code asks which one it holds through the
 * null checks in isDivision and hasTimeshare.
 */
namespace leagueScheduler.classes.utility.treeNodes
{
    using System.Windows.Forms;
    using leagueScheduler.classes.league.division;
    using leagueScheduler.classes.league.schedule;
    using leagueScheduler.classes.league.matchups;
    using leagueScheduler.classes.utility;

    public class TimeshareNode : TreeNode
    {
        Timeshare myTimeshare;
        Division myDivision;

        public Division getDivision()
        {
            return myDivision;
        }

        public bool isDivision()
        {
            // A node counts as a division node whenever myDivision is set, even if a timeshare is
            // also present.
            return (myDivision != null);
        }

        // Accessors:
        public Timeshare getTimeshare() { return myTimeshare; }
        public bool hasTimeshare() { return (myTimeshare != null); }
    }
}

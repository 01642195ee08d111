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

        /// <summary>
        /// A timeshare's node, labelled with its name and game length. A null timeshare gives the
        /// node that gathers the divisions in no timeshare.
        /// </summary>
        public TimeshareNode(Timeshare pTimeshare)
        {
            myTimeshare = pTimeshare;
            if (pTimeshare == null)
            {
                this.Text = "No Timeshare";
            }
            else
            {
                this.Text = pTimeshare.Name + " (" + (int)pTimeshare.getLength().TotalMinutes + " min games)";
            }
        }

        /// <summary>
        /// A division's node under its timeshare's node; the timeshare is null for a division in
        /// none.
        /// </summary>
        public TimeshareNode(Division pDivision, Timeshare pTimeshare)
        {
            myDivision = pDivision;
            myTimeshare = pTimeshare;
            this.Text = pDivision.Name;
        }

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

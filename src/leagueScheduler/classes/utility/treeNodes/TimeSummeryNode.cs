/*
 * Tree node type that carries a private Timeshare value.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.utility.treeNodes
{
    public class TimeSummeryNode : TreeNode
    {
        Timeshare timeShare;
    }
}

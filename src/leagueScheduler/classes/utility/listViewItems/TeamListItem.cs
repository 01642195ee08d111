/*
 * List view row that can carry a division and a team; with no team it shows as the "All Teams"
 * entry.
 */
using System.Windows.Forms;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
    public class TeamListItem : ListViewItem
    {
        Division ivDivision;
        Team ivTeam;

        public Division getDivision()
        {
            return this.ivDivision;
        }
        public Team getTeam()
        {
            return this.ivTeam;
        }
        public override string ToString()
        {
            if(ivTeam == null)
            {
                return "All Teams";
            }            
            return ivTeam.Name;            
        }

    }
}

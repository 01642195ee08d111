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

        /// <summary>
        /// A null team stands for every team of the division.
        /// </summary>
        public TeamListItem(Division pDivision, Team pTeam)
        {
            this.ivDivision = pDivision;
            this.ivTeam = pTeam;
            this.Text = this.ToString();
        }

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

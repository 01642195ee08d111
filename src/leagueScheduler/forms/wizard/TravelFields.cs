/*
 * Lets the user pick, for each team of one division, which of the division's allowed fields are
 * its travel fields (the far fields a far-travel double header is played at). It is the home
 * fields dialog working on each team's travel fields, under its own titles.
 */
using System.Collections;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Edits the travel fields of each team of a division.
	/// </summary>
	public class TravelFields : HomeFields
	{
		public TravelFields() {
			Name = "TravelFields";
			Text = "Travel Fields";
			MainLabel.Text = "Travel Field Assignments...";
			TeamHomeFieldCntHeader.Text = "Travel Field ID(s)";
		}

		protected override ArrayList getTeamFields(Team pTeam) {
			return pTeam.getTravelFields();
		}
	}
}

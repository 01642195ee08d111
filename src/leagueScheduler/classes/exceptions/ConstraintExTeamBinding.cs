/*
 * Marks a team binding violation with the advanced-option severity and gives its warning the title
 * Team Binding Violation.
 */
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// This exception occurs when a team is not bound to the correct group and thus not
	/// marked as the correct type of timeslot.
	/// </summary>
	internal class ConstraintExTeamBinding : ConstraintException
	{
		public ConstraintExTeamBinding(string pMessage, Game pGame) : base(pMessage, pGame)
		{
			setSeverity();
		}

		public void setSeverity()
		{
			setSeverity(ConstraintException.Severity.AdvancedOption);
			setWarningTitle("Team Binding Violation");
		}
	}
}

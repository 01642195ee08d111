/*
 * Marks a team binding violation with the advanced-option severity and gives its warning the title
 * Team Binding Violation.
 */
namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// This exception occurs when a team is not bound to the correct group and thus not
	/// marked as the correct type of timeslot.
	/// </summary>
	internal class ConstraintExTeamBinding : ConstraintException
	{
		public void setSeverity()
		{
			setSeverity(ConstraintException.Severity.AdvancedOption);
			setWarningTitle("Team Binding Violation");
		}
	}
}

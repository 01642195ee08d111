/*
 * Marks a placement on a field that is not one of the home team's home fields as critical. No
 * games are involved.
 */
namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a game is placed away from its home team's home fields.
	/// </summary>
	internal class ConstraintExNotHomeField : ConstraintException
	{
		public ConstraintExNotHomeField(string pMessage) : base(pMessage)
		{
			setSeverity(ConstraintException.Severity.Critical);
			setWarningTitle("Home Field Violation");
		}
	}
}

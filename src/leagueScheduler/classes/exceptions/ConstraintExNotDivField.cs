/*
 * Marks a placement on a field the game's division is not allowed to use as critical. No games
 * are involved.
 */
namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a game is placed on a field its division may not use.
	/// </summary>
	internal class ConstraintExNotDivField : ConstraintException
	{
		public ConstraintExNotDivField(string pMessage) : base(pMessage)
		{
			setSeverity(ConstraintException.Severity.Critical);
			setWarningTitle("Division Field Violation");
		}
	}
}

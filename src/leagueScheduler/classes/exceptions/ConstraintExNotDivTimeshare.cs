/*
 * Marks a placement into a time slot of a timeshare the game's division does not belong to as
 * fatal. No games are involved.
 */
namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a division's game is placed in another timeshare's time slot.
	/// </summary>
	internal class ConstraintExNotDivTimeshare : ConstraintException
	{
		public ConstraintExNotDivTimeshare(string pMessage) : base(pMessage)
		{
			setSeverity(ConstraintException.Severity.Fatal);
			setWarningTitle("Timeshare Violation");
		}
	}
}

/*
 * Marks a placement that falls inside a time block with the advanced-option severity. No games
 * are involved.
 */
namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a placement falls inside a blocked period of time.
	/// </summary>
	internal class ConstraintExTimeBlock : ConstraintException
	{
		public ConstraintExTimeBlock(string pMessage) : base(pMessage)
		{
			setSeverity(ConstraintException.Severity.AdvancedOption);
			setWarningTitle("Time Block Violation");
		}
	}
}

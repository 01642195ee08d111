/*
 * When setSeverity is called without arguments, the duplicate-ID constraint violation is marked as
 * fatal.
 */
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when two items with the same ID are detected.
	/// It is used when a ResultObject is passed to the application's ExceptionHandler.
	/// </summary>
	internal class ConstraintExUniqueExistence : ConstraintException
	{
		public ConstraintExUniqueExistence(string pMessage, Game pGame) : base(pMessage, pGame)
		{
			setSeverity();
		}

		public void setSeverity()
		{
			setSeverity(ConstraintException.Severity.Fatal);
		}
	}
}

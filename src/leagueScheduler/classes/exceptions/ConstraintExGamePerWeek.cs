/*
 * Marks a placement that breaks a team's games-per-week limit as critical. The team's games in
 * that week are the conflict games.
 */
using System.Collections;

namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a team would play more games in a week than allowed.
	/// </summary>
	internal class ConstraintExGamePerWeek : ConstraintException
	{
		public ConstraintExGamePerWeek(string pMessage, ArrayList pGames) : base(pMessage, pGames)
		{
			setSeverity(ConstraintException.Severity.Critical);
			setWarningTitle("Games Per Week Violation");
		}
	}
}

/*
 * Marks a placement that breaks a team's weekday/weekend balance as critical. The team's games in
 * the overweighted half of the week are the conflict games.
 */
using System.Collections;

namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a week's weekday or weekend games would go over the balance.
	/// </summary>
	internal class ConstraintExIntraWeek : ConstraintException
	{
		public ConstraintExIntraWeek(string pMessage, ArrayList pGames) : base(pMessage, pGames)
		{
			setSeverity(ConstraintException.Severity.Critical);
			setWarningTitle("Intra-Week Balance Violation");
		}
	}
}

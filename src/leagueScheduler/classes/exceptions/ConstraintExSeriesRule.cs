/*
 * Marks a placement that breaks a series play rule (back to back, days between games, away
 * streak) as critical. The games too close to the placement are the conflict games.
 */
using System.Collections;

namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when a placement breaks one of the division's series play rules.
	/// </summary>
	internal class ConstraintExSeriesRule : ConstraintException
	{
		public ConstraintExSeriesRule(string pMessage, ArrayList pGames) : base(pMessage, pGames)
		{
			setSeverity(ConstraintException.Severity.Critical);
			setWarningTitle("Series Play Violation");
		}
	}
}

/*
 * Marks a placement into a time slot that already holds a game as fatal. The occupant is the
 * conflict game, so forced placement knows which game to move aside.
 */
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.exceptions
{
	/// <summary>
	/// An exception that occurs when the target time slot is already taken by another game.
	/// </summary>
	internal class ConstraintExUnavailable : ConstraintException
	{
		public ConstraintExUnavailable(string pMessage, Game pOccupant) : base(pMessage, pOccupant)
		{
			setSeverity(ConstraintException.Severity.Fatal);
			setWarningTitle("Time Slot Violation");
		}
	}
}

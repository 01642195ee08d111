/*
 * A tree node that wraps one TimeSlot for the manual assignment dialog. It reports a status text
 * naming any game already in the slot. Its validity check is true only when a slot is attached and
 * holds no game.
 */
using System;
using System.Windows.Forms;

using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.utility.treeNodes
{
	/// <summary>
	/// Tree node representing a time slot.
	/// </summary>
	public class TimeSlotNode : TreeNode
	{
		private TimeSlot mvTimeSlot;

		

		/// <summary>
		/// Gives an empty string when no slot is attached, the free message when the slot holds no
		/// game, and otherwise the game's ID and both team names.
		/// </summary>
		public String getStatus()
		{
			if( mvTimeSlot == null )
				return "";

			Game g = mvTimeSlot.getGame();

			if( g == null )
			{
				return "This time slot is available.";
			}

			return "This time slot is assigned to game #" + g.getID() + " '" +
				g.getHomeTeam().Name + " vs. " + g.getAwayTeam().Name+"'";
		}

		public bool isValid()
		{
			if( mvTimeSlot != null && mvTimeSlot.getGame() == null )
			{
				return true;
			}
			return false;
		}

		public TimeSlot getTimeSlot()
		{
			return mvTimeSlot;
		}
	}
}

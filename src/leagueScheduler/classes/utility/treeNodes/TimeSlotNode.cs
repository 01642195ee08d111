/*
 * A tree node that wraps one TimeSlot for the manual assignment dialog. It reports a status text
 * naming any game already in the slot. Its validity check is true only when a slot is attached and
 * holds no game.
 */
using System;
using System.Windows.Forms;

using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.field;

namespace leagueScheduler.classes.utility.treeNodes
{
	/// <summary>
	/// Tree node representing a time slot.
	/// </summary>
	public class TimeSlotNode : TreeNode
	{
		private TimeSlot mvTimeSlot;

		/// <summary>
		/// An opening's node, labelled with its date and times, holds one child node per time
		/// slot. It has no slot of its own, so it is never valid.
		/// </summary>
		public TimeSlotNode( FieldOpening pOpening )
		{
			this.Text = pOpening.DateBegin.ToString("ddd, MM/dd/yyyy") + " " +
				pOpening.DateBegin.ToShortTimeString() + " - " + pOpening.DateEnd.ToShortTimeString();

			foreach( TimeSlot ts in pOpening.getTimeSlots() )
			{
				this.Nodes.Add( new TimeSlotNode( ts ) );
			}
		}

		/// <summary>
		/// A slot's node, labelled with its start time and, when taken, the game in it.
		/// </summary>
		public TimeSlotNode( TimeSlot pTimeSlot )
		{
			mvTimeSlot = pTimeSlot;
			this.Text = pTimeSlot.getTime().ToShortTimeString();
			if( pTimeSlot.getGame() != null )
			{
				this.Text += " (game #" + pTimeSlot.getGame().getID() + ")";
			}
		}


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

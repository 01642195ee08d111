/*
 * The outcome of a modal dialog, shared between the caller and the dialog and read after the
 * dialog has closed. It starts not accepted, so a dialog closed without pressing a button (for
 * example with the window's X) reads as Back or Cancel. The last doAccept or doCancel call wins,
 * and reset returns it to the start state.
 */
using System;

namespace leagueScheduler.classes.utility
{
	/// <summary>
	/// Result of a wizard screen or dialog: accepted or not.
	/// </summary>
	public class FormResult
	{
		private bool ivAccepted;

		public FormResult()
		{
			reset();
		}

		public void doAccept()
		{
			ivAccepted = true;
		}

		public void doCancel()
		{
			ivAccepted = false;
		}

		public void reset()
		{
			ivAccepted = false;
		}

		public bool isAccepted()
		{
			return ivAccepted;
		}
	}
}

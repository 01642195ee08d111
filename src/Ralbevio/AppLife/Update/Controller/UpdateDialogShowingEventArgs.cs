/*
 * Carries the data for a dialog-showing event: the available updates, the current update, and a
 * summary text that handlers may replace.
 */
using System;

namespace Ralbevio.AppLife.Update.Controller
{
	/// <summary>
	/// This class is used to provide data for the <see cref="UpdateDialog.UpdateDialogShowing">UpdateDialog.UpdateDialogShowing</see> event.
	/// </summary>
	public class UpdateDialogShowingEventArgs : EventArgs
	{
		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private AvailableUpdateCollection m_updates;
		private UpdateInformation m_current;
		private string m_summary;
		private string m_summaryText;

		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		internal UpdateDialogShowingEventArgs(UpdateInformation[] updates, UpdateInformation current, string noUpdateDisplayText)
		{
			// A null array becomes an empty collection, so AvailableUpdates is never null.
			m_updates = new AvailableUpdateCollection(updates ?? new UpdateInformation[0]);
			m_current = current;
			m_summary = noUpdateDisplayText ?? string.Empty;
			// With no current update the summary starts as the no-update text; otherwise it starts
			// as that update's HistoricalSummary.
			if (m_current == null)
			{
				m_summaryText = m_summary;
				return;
			}
			else
			{
				m_summaryText = m_current.HistoricalSummary;
			}
		}

		//***********************************************************************
		//     P R O P E R T I E S    P U B L I C
		//***********************************************************************
		public AvailableUpdateCollection AvailableUpdates
		{
			get { return this.m_updates; }
		}

		public UpdateInformation CurrentUpdate
		{
			get { return m_current; }
		}

		public string NoUpdateDisplayText
		{
			get { return m_summary; }
		}

		public string DialogSummaryText
		{
			get
			{
				return m_summaryText;
			}
			set
			{
				// Null is stored as an empty string. Assigning here never changes
				// NoUpdateDisplayText, which keeps the constructor's value.
				if (value == null)
				{
					value = string.Empty;
				}

				m_summaryText = value;
			}
		}
	}
}

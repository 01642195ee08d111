/*
 * Carries the data for an update-found event: the available updates and the selected one, which a
 * handler may change to another listed update or to null.
 */
using System;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace Ralbevio.AppLife.Update.Controller
{
	/// <summary>
	/// This class is used to provide data for the <see cref="UpdateManager.UpdateFound">UpdateManager.UpdateFound</see> event.
	/// </summary>
	public class UpdateFoundEventArgs : EventArgs
	{
		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private AvailableUpdateCollection m_updates;
		private UpdateInformation m_update;

		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		internal UpdateFoundEventArgs(UpdateInformation[] updates, UpdateInformation update)
		{
			// A null array becomes an empty collection. The initial update is stored without
			// checking that it is in the list.
			m_updates = new AvailableUpdateCollection(updates ?? new UpdateInformation[0]);
			m_update = update;
		}

		//***********************************************************************
		//     P R O P E R T I E S    P U B L I C
		//***********************************************************************
		public AvailableUpdateCollection AvailableUpdates
		{
			get { return this.m_updates; }
		}

		public UpdateInformation SelectedUpdate
		{
			get { return m_update; }
			set
			{
				// Only null or a member of AvailableUpdates is accepted, so a handler cannot
				// select an update outside the list; anything else throws ArgumentException.
				if (value == null || m_updates.Contains(value))
				{
					m_update = value;
				}
				else
				{
					throw new ArgumentException(Resources.ArgumentException_InvalidSelectedUpdate, "value");
				}
			}
		}
	}
}

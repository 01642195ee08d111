/*
 * A read-only list of the updates a check found, handed to UpdateFound and UpdateDialogShowing
 * handlers. It keeps the order it is given, newest first as the controller sorts them.
 */
using System.Collections.ObjectModel;

namespace Ralbevio.AppLife.Update.Controller
{
	/// <summary>
	/// Represents the updates available for the application.
	/// </summary>
	public class AvailableUpdateCollection : ReadOnlyCollection<UpdateInformation>
	{
		internal AvailableUpdateCollection(UpdateInformation[] updates)
			: base(updates)
		{
		}
	}
}

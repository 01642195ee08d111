/*
 * Read-only list of WindowHandleEntry objects that grows only through AddHandle.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	using System;
	
	internal class WindowHandleCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal void AddHandle( IntPtr handle )
		{
			WindowHandleEntry entry = new WindowHandleEntry( handle );
			this.InnerList.Add( entry );
		}
	}
}

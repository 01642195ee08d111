/*
 * Keeps one SerializedWindowMessenger per channel name for an IPC window. Adding a channel tags
 * the window so that senders on that channel find it; removing it disposes the messenger, which
 * removes the tag. GetMessenger creates the channel on first use. All calls lock the table, since
 * the window's thread and the callers' threads both use it.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	internal class IpcChannelManager : IDisposable
	{
		private NativeWindow window;
		private Dictionary<string , SerializedWindowMessenger> channels = new Dictionary<string , SerializedWindowMessenger>();

		internal IpcChannelManager( NativeWindow window )
		{
			this.window = window;
		}
		internal SerializedWindowMessenger GetMessenger( string name )
		{
			lock ( this.channels )
			{
				SerializedWindowMessenger messenger;
				if ( !this.channels.TryGetValue( name , out messenger ) )
				{
					messenger = new SerializedWindowMessenger( this.window , name );
					this.channels.Add( name , messenger );
				}
				return messenger;
			}
		}
		internal void AddChannel( string name )
		{
			this.GetMessenger( name );
		}
		internal void RemoveChannel( string name )
		{
			lock ( this.channels )
			{
				SerializedWindowMessenger messenger;
				if ( this.channels.TryGetValue( name , out messenger ) )
				{
					this.channels.Remove( name );
					messenger.Dispose();
				}
			}
		}
		public void Dispose()
		{
			lock ( this.channels )
			{
				foreach ( SerializedWindowMessenger messenger in this.channels.Values )
				{
					messenger.Dispose();
				}
				this.channels.Clear();
			}
		}
	}
}

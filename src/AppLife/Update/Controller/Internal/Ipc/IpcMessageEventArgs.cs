/*
 * Carries one received IPC message: the channel it was sent on and the deserialized object.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	internal class IpcMessageEventArgs : System.EventArgs
	{
		private string channel;
		private object content;

		internal IpcMessageEventArgs( string channel , object content )
		{
			this.channel = channel;
			this.content = content;
		}
		internal string GetChannelName()
		{
			return this.channel;
		}
		internal object GetContent()
		{
			return this.content;
		}
	}
}

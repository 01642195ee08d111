/*
 * The answer an instance sends back to an IpcAppControlMessage: whether a ShutdownRequested
 * handler cancelled the shutdown.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	[System.Serializable]
	internal class IpcAppControlResponse
	{
		private bool cancelled;

		internal IpcAppControlResponse( bool cancelled )
		{
			this.cancelled = cancelled;
		}
		internal bool IsCancelled()
		{
			return this.cancelled;
		}
	}
}

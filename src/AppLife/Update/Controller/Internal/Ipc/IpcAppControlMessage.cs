/*
 * The request one instance sends the others when it is about to apply an update: Wait asks the
 * receivers to exit once nobody cancels.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	[System.Serializable]
	internal class IpcAppControlMessage
	{
		internal bool Wait;

		internal IpcAppControlMessage( bool wait )
		{
			this.Wait = wait;
		}
	}
}

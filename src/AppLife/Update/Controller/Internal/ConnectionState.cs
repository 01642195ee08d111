/*
 * Two connection states; Disconnected is 0, so an unset value reads as disconnected.
 */
namespace AppLife.Update.Controller.Internal {
	internal enum ConnectionState {
		Disconnected,
		Connected
	}
}

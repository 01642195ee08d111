/*
 * Enums for FTP transfer mode, session phase and status, each defaulting to its first member.
 */
using System.Text;

namespace AppLife.Update.Controller.Internal.Ftp {
	internal enum FtpTransferMode {
		Ascii,
		Binary
	}

	internal enum FtpSessionPhase {
		Login,
		Transfer,
		Logout
	}

	internal enum FtpStatus {
		Idle,
		Connecting,
		Connected,
		Failed,
	}
}

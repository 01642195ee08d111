/*
 * One entry of an FTP directory listing as FtpResponseParser reads it: Transfer marks a file that
 * can be downloaded, Login anything else (a directory or link), and Size is its length in bytes.
 */
namespace AppLife.Update.Controller.Internal.Ftp {
	internal class FtpUpdateFile {
		internal FtpSessionPhase Server;
		internal long Size;
	}
}

/*
 * Parses one line of an FTP LIST reply, which WebDownloader reads for the package size when an
 * FTP location goes through a proxy. Two listing styles are understood: the Unix "ls -l" style
 * (type letter and permissions, links, owner, group, size, date, name) and the DOS/IIS style
 * (date, time, <DIR> or size, name). Any other line is not parsed.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace AppLife.Update.Controller.Internal.Ftp {
	internal static class FtpResponseParser {
		private static readonly Regex UnixLine = new Regex(
			@"^(?<type>[-dlbcps])[-rwxsStT]{9}\S*\s+\d+\s+\S+\s+\S+\s+(?<size>\d+)\s+", RegexOptions.CultureInvariant);
		private static readonly Regex DosLine = new Regex(
			@"^\d{1,2}-\d{1,2}-\d{2,4}\s+\d{1,2}:\d{2}\s*([AaPp][Mm])?\s+(?<size><DIR>|\d+)\s+", RegexOptions.CultureInvariant);

		internal static bool TryParse(string line, out FtpUpdateFile file) {
			file = null;
			if (line == null)
				return false;

			Match match = UnixLine.Match(line);
			if (match.Success) {
				file = new FtpUpdateFile();
				file.Size = long.Parse(match.Groups["size"].Value, CultureInfo.InvariantCulture);
				file.Server = match.Groups["type"].Value == "-" ? FtpSessionPhase.Transfer : FtpSessionPhase.Login;
				return true;
			}

			match = DosLine.Match(line);
			if (match.Success) {
				file = new FtpUpdateFile();
				if (match.Groups["size"].Value != "<DIR>") {
					file.Size = long.Parse(match.Groups["size"].Value, CultureInfo.InvariantCulture);
					file.Server = FtpSessionPhase.Transfer;
				}
				return true;
			}
			return false;
		}
	}
}

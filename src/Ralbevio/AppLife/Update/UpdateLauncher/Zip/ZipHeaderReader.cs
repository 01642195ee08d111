/*
 * Reads the package header that precedes the first entry. The header is a four-byte signature,
 * then an Int32 giving the number of header bytes that follow it (at least 8), the Int32 format
 * version (1) and the Int32 number of entries; any further header bytes are skipped, so the
 * stream is left at the first entry header. Like the entry headers, all numbers are
 * little-endian, as BinaryReader reads them.
 */
using System;
using System.IO;

namespace Ralbevio.AppLife.Update.UpdateLauncher.Zip
{
	/// <summary>
	/// Reads and checks the header of a package.
	/// </summary>
	internal sealed class ZipHeaderReader
	{
		//***********************************************************************
		//     C O N S T A N T S
		//***********************************************************************
		/// <summary>
		/// The bytes every package starts with: "UPKG".
		/// </summary>
		internal static readonly byte[] Signature = new byte[] { 0x55, 0x50, 0x4B, 0x47 };

		/// <summary>
		/// The only format version this reader understands.
		/// </summary>
		internal const int FormatVersion = 1;

		/// <summary>
		/// Header bytes after the length field that this reader uses: version and entry count.
		/// </summary>
		private const int DeclarationDataLength = 8;

		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private int m_entryCount;

		//***********************************************************************
		//     M E T H O D S    P U B L I C
		//***********************************************************************
		/// <summary>
		/// The number of entries in the package.
		/// </summary>
		public int GetVersion()
		{
			return m_entryCount;
		}

		/// <summary>
		/// Reads the header at the current stream position and leaves the stream at the first entry.
		/// </summary>
		public void ReadHeader(Stream stream)
		{
			// The reader is not disposed, since disposing a BinaryReader closes the shared stream.
			var reader = new BinaryReader(stream);

			var signature = reader.ReadBytes(Signature.Length);
			if (signature.Length != Signature.Length)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_InvalidFileHeader);
			}
			for (var i = 0; i < Signature.Length; i++)
			{
				if (signature[i] != Signature[i])
				{
					throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_InvalidFileHeader);
				}
			}

			var length = reader.ReadInt32();
			if (length < DeclarationDataLength)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_InvalidHeaderFormat);
			}

			if (reader.ReadInt32() != FormatVersion)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_IncompatibleVersion);
			}

			m_entryCount = reader.ReadInt32();
			if (m_entryCount < 0)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_InvalidHeaderFormat);
			}

			if (length > DeclarationDataLength)
			{
				stream.Seek(length - DeclarationDataLength, SeekOrigin.Current);
			}
		}
	}
}

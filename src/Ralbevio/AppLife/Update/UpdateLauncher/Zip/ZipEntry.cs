/*
 * Reads one package entry from a stream shared with the reader and the other entries, and opens
 * its content. ReadHeader must run first, with the stream at the entry's header: it loads the
 * size, checksum and UTF-8 name, records where the compressed data starts, and seeks past the data
 * to the next header. Open later wraps that data range in a ZipSegmentStream, checks it against
 * the stored MD5 value, and returns a gzip-decompressing stream over it.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Ralbevio.AppLife.Update.UpdateLauncher.Zip
{
	/// <summary>
	/// An entry of the package. The entry data is stored gzip compressed and is verified against
	/// the MD5 checksum stored in the entry header before it is read.
	/// </summary>
	internal sealed class ZipEntry
	{
		//***********************************************************************
		//     C O N S T A N T S
		//***********************************************************************
		private const int ExtraFieldLength = 16;

		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private long m_headerOffset;
		private long m_compressedSize;
		private string m_fileName;
		private byte[] m_rawFileName;
		/// <summary>
		/// Holds the sixteen checksum bytes read from the header, which ValidateChecksum compares
		/// byte by byte.
		/// </summary>
		private byte[] m_md5;
		private Stream m_stream;
		private long m_startOffset;
		/// <summary>
		/// Set after the first successful check, so later Open calls skip the rehash.
		/// </summary>
		private bool m_checksumValid;

		//***********************************************************************
		//     S T A T I C    F I E L D S
		//***********************************************************************
		/// <summary>
		/// The name encoding.
		/// </summary>
		private static Encoding s_nameEncoding = Encoding.UTF8;

		/// <summary>
		/// The MD5 service provider.
		/// </summary>
		private static HashAlgorithm s_md5Provider = new MD5CryptoServiceProvider();

		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		internal ZipEntry(Stream stream)
		{
			m_stream = stream;
		}

		//***********************************************************************
		//     P R O P E R T I E S    P U B L I C
		//***********************************************************************
		/// <summary>
		/// Gets the Path relative to the root of the archive, indicating the
		/// name of this entry within the archive.
		/// </summary>
		public string FileName
		{
			get
			{
				return m_fileName;
			}
		}

		//***********************************************************************
		//     P R O P E R T I E S    P R I V A T E
		//***********************************************************************
		/// <summary>
		/// Minimum length of the entry header.
		/// </summary>
		private static int DeclarationDataLength
		{
			get
			{
				return 44;
			}
		}

		/// <summary>
		/// Total length of the file header.
		/// </summary>
		private int FileHeaderLength
		{
			get
			{
				// The 28 plus the 16 from ExtraFieldLength make the 44 fixed bytes read after the
				// length field (three Int64 values, 16 checksum bytes and the Int32 name length),
				// followed by the name. For a 10-byte name this is 54.
				return 28 + this.NameBytes.Length + ZipEntry.ExtraFieldLength;
			}
		}

		/// <summary>
		/// The filename encoded in the given encoding.
		/// </summary>
		private byte[] NameBytes
		{
			get
			{
				// After ReadHeader this holds the bytes actually read, so the header length uses
				// their count rather than a re-encoding of the name.
				if (m_rawFileName == null)
				{
					m_rawFileName = s_nameEncoding.GetBytes(m_fileName);
				}

				return m_rawFileName;
			}
		}

		/// <summary>
		/// Whether the entry is linked to a stream.
		/// </summary>
		internal bool HasStream
		{
			get
			{
				return m_stream != null;
			}
		}

		//***********************************************************************
		//     M E T H O D S    P U B L I C
		//***********************************************************************
		public Stream Open()
		{
			ZipSegmentStream result;

			if (!HasStream)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_EntryNotInitialized);
			}

			// The segment covers exactly the compressed bytes recorded by ReadHeader: it starts at
			// the data start and spans the compressed size.
			result = new ZipSegmentStream(m_stream, this.m_startOffset, this.m_compressedSize);
			if (!m_checksumValid)
			{
				ValidateChecksum(result);
			}

			// Hashing runs before any decompression, so corrupt data throws
			// InvalidOperationException instead of reaching the caller.
			return AsInflatedStream(result);
		}

		//***********************************************************************
		//     M E T H O D S    P R I V A T E
		//***********************************************************************
		/// <summary>
		/// Verifies the stored MD5 checksum with the given stream.
		/// </summary>
		private void ValidateChecksum(ZipSegmentStream target)
		{
			// Hashes the whole segment, leaving it at its end.
			var value = s_md5Provider.ComputeHash(target);

			// Rewinds the segment so the inflating stream reads from the first compressed byte.
			target.Seek(0, SeekOrigin.Begin);

			// Any length difference or differing byte throws InvalidOperationException naming the
			// entry.
			if (value.Length != m_md5.Length)
			{
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_EntryCorrupt, this.FileName));
			}

			for (var i = 0; i < value.Length; i++)
			{
				if (value[i] != m_md5[i])
				{
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_EntryCorrupt, this.FileName));
				}
			}

			m_checksumValid = true;
		}

		/// <summary>
		/// Reads the entry header at the current stream position and moves the stream past the entry data.
		/// </summary>
		internal void ReadHeader()
		{
			if (m_stream == null)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidOperation_EntryUnlinked);
			}

			// The reader is not disposed, since disposing a BinaryReader closes the shared stream.
			var reader = new BinaryReader(m_stream);

			// The declared length counts the header bytes after this field, so it must cover at
			// least the 44 fixed bytes.
			var length = reader.ReadInt32();
			if (length < DeclarationDataLength)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			m_compressedSize = reader.ReadInt64();
			if (m_compressedSize < 0)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			m_headerOffset = reader.ReadInt64();
			if (m_headerOffset < 0)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			try
			{
				// This Int64 is read and discarded.
				reader.ReadInt64();
			}
			catch (ArgumentOutOfRangeException ex)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat, ex);
			}

			// ReadBytes returns fewer bytes at the end of the stream, so a short result means a
			// truncated header.
			m_md5 = reader.ReadBytes(16);
			if (m_md5.Length < 16)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			var nameLength = reader.ReadInt32();
			if (nameLength < 0)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			m_rawFileName = reader.ReadBytes(nameLength);
			if (m_rawFileName.Length < nameLength)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			m_fileName = s_nameEncoding.GetString(m_rawFileName);

			// Skip whatever the header holds beyond the known fields.
			length -= FileHeaderLength;
			// Example: a declared length of 60 with a 10-byte name leaves 6 bytes to skip, while a
			// length below 44 plus the name size is rejected.
			if (length < 0)
			{
				throw new InvalidOperationException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_InvalidEntryFormat);
			}

			if (length > 0)
			{
				m_stream.Seek(length, SeekOrigin.Current);
			}

			// Records where the compressed data starts, then skips it so the stream sits at the
			// next entry header for the reader's loop.
			m_startOffset = m_stream.Position;
			m_stream.Seek(m_compressedSize, SeekOrigin.Current);
		}

		/// <summary>
		/// Returns a gzip inflated version of the stream. This method does not do any checksum validation
		/// or seeks any streams to their origin.
		/// </summary>
		/// <param name="source">The compressed stream.</param>
		/// <returns>The decompressed stream.</returns>
		private static Stream AsInflatedStream(Stream source)
		{
			// Passing true leaves the segment stream open when the gzip stream is disposed.
			return new GZipStream(source, CompressionMode.Decompress, true);
		}
	}
}

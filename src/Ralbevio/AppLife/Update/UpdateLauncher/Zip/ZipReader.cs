/*
 * Reads package entries in sequence from a seekable stream, which this reader owns and closes on
 * dispose. The package header is read once, lazily, by LoadDirectory or by the first enumeration
 * of Entries, and the position just after it is remembered. Every later enumeration seeks back
 * there, so each pass restarts at the first entry. Each ZipEntry reads its own header and leaves
 * the stream past its data, at the next header.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralbevio.AppLife.Update.UpdateLauncher.Zip
{
	/// <summary>
	/// Reads the entries of a package from a readable, seekable stream.
	/// Only provides support for iterating through entries using the IEnumerable interface.
	/// </summary>
	internal class ZipReader : IDisposable
	{
		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private ZipHeaderReader m_declaration;
		private Stream m_stream;
		private long m_offset;

		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		/// <summary>
		/// Opens an existing zip file for reading.
		/// </summary>
		/// <param name="input">The stream to read the .zip data from.</param>
		internal ZipReader(Stream input)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			// Seeking is required because enumerations rewind to the remembered offset and entries
			// jump past their data.
			if (!input.CanRead || !input.CanSeek)
			{
				throw new ArgumentException(Ralbevio.AppLife.Update.Controller.Properties.Resources.Zip_Argument_MustReadSeek, "input");
			}

			m_stream = input;
		}

		//***********************************************************************
		//     P R O P E R T I E S    P U B L I C
		//***********************************************************************
		public IEnumerable<ZipEntry> Entries
		{
			get
			{
				// Being an iterator, this body runs only when enumeration starts, not when the
				// property is read.
				if (m_declaration != null)
				{
					m_stream.Seek(m_offset, SeekOrigin.Begin);
				}
				else
				{
					InitializeDeclaration();
				}

				// Reads as many entries as GetVersion returns. All entries share this stream, so
				// they are read strictly in order.
				for (var i = 0; i < m_declaration.GetVersion(); i++)
				{
					var entry = new ZipEntry(m_stream);
					entry.ReadHeader();
					yield return entry;
				}
			}
		}

		//***********************************************************************
		//     M E T H O D S    P U B L I C
		//***********************************************************************
		public void LoadDirectory()
		{
			if (m_declaration == null)
			{
				InitializeDeclaration();
			}
		}

		//***********************************************************************
		//     M E T H O D S    P R I V A T E
		//***********************************************************************
		private void InitializeDeclaration()
		{
			m_declaration = new ZipHeaderReader();
			m_declaration.ReadHeader(m_stream);
			// This marks where the first entry header begins.
			m_offset = m_stream.Position;
		}

		void IDisposable.Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_stream.Close();
			}
		}
	}
}

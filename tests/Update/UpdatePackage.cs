/*
 * Test helper: writes packages in the update component's container format (the header ZipHeaderReader
 * reads, then per entry the header ZipEntry.ReadHeader reads and the gzip data), signs them as the update
 * server does (RSA PKCS#1 v1.5 over SHA-1) and writes a Director.Xml offering given versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace tests.Update
{
	internal static class UpdatePackage
	{
		internal static byte[] Build(params KeyValuePair<string, byte[]>[] entries)
		{
			var package = new MemoryStream();
			var writer = new BinaryWriter(package);
			writer.Write(Encoding.ASCII.GetBytes("UPKG"));
			writer.Write(8);
			writer.Write(1);
			writer.Write(entries.Length);
			foreach (var entry in entries)
			{
				var compressed = new MemoryStream();
				using (var gzip = new GZipStream(compressed, CompressionMode.Compress, true))
				{
					gzip.Write(entry.Value, 0, entry.Value.Length);
				}
				byte[] data = compressed.ToArray();
				byte[] name = Encoding.UTF8.GetBytes(entry.Key);
				writer.Write(44 + name.Length);
				writer.Write((long)data.Length);
				writer.Write(package.Position - 4);
				writer.Write((long)entry.Value.Length);
				writer.Write(MD5.Create().ComputeHash(data));
				writer.Write(name.Length);
				writer.Write(name);
				writer.Write(data);
			}
			writer.Flush();
			return package.ToArray();
		}

		internal static KeyValuePair<string, byte[]> Entry(string name, string text)
		{
			return new KeyValuePair<string, byte[]>(name, Encoding.UTF8.GetBytes(text));
		}

		internal static string Sign(byte[] package, RSACryptoServiceProvider key)
		{
			return Convert.ToBase64String(key.SignData(package, new SHA1CryptoServiceProvider()));
		}

		/// <summary>
		/// A Director.Xml for the all-zero application id; each version is (number, target, signature).
		/// </summary>
		internal static string Director(params string[][] versions)
		{
			var xml = new StringBuilder("<AppLifeUpdate xmlns=\"http://www.updates.example/AppLifeUpdate/DirectorSchema\">"
				+ "<Application AppId=\"00000000-0000-0000-0000-000000000000\"><Versions>");
			foreach (var v in versions)
			{
				xml.AppendFormat("<Version number=\"{0}\" postdate=\"2009-07-01T12:00:00Z\" signature=\"{2}\"><Summary>{0}</Summary>"
					+ "<Targets><Target number=\"{1}\" /></Targets></Version>", v[0], v[1], v[2]);
			}
			return xml.Append("</Versions></Application></AppLifeUpdate>").ToString();
		}
	}
}

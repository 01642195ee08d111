/*
 * The package container: what the launcher and the controller read back through ZipReader/ZipEntry, with
 * each entry's checksum checked before its data is inflated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralbevio.AppLife.Update.UpdateLauncher.Zip;
using Xunit;

namespace tests.Update
{
	public class PackageTests
	{
		private static byte[] TwoEntryPackage()
		{
			return UpdatePackage.Build(UpdatePackage.Entry("Update.xml", "<Update />"),
				UpdatePackage.Entry("data/notes.txt", new string('x', 70000) + "end"));
		}

		[Fact]
		public void EntriesRoundTripWithTheirNamesAndContent()
		{
			using (var zip = new ZipReader(new MemoryStream(TwoEntryPackage())))
			{
				var entries = new List<ZipEntry>(zip.Entries);
				Assert.Equal(new[] { "Update.xml", "data/notes.txt" }, entries.ConvertAll(e => e.FileName).ToArray());
				// Opened after the listing, in reverse order: each entry reads its own range.
				using (var reader = new StreamReader(entries[1].Open()))
					Assert.Equal(new string('x', 70000) + "end", reader.ReadToEnd());
				using (var reader = new StreamReader(entries[0].Open()))
					Assert.Equal("<Update />", reader.ReadToEnd());
			}
		}

		[Fact]
		public void CorruptEntryDataFailsTheChecksum()
		{
			byte[] package = TwoEntryPackage();
			package[package.Length - 20] ^= 0xFF;
			using (var zip = new ZipReader(new MemoryStream(package)))
			{
				var entries = new List<ZipEntry>(zip.Entries);
				Assert.NotNull(entries[0].Open());
				var error = Assert.Throws<InvalidOperationException>(() => entries[1].Open());
				Assert.Contains("data/notes.txt", error.Message);
			}
		}

		[Fact]
		public void AFileWithoutThePackageHeaderIsRefused()
		{
			using (var zip = new ZipReader(new MemoryStream(new byte[] { 0x50, 0x4B, 3, 4, 20, 0, 0, 0, 8, 0, 0, 0, 0, 0, 0, 0 })))
			{
				Assert.Throws<InvalidOperationException>(() => zip.LoadDirectory());
			}
		}
	}
}

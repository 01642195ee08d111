/*
 * The update controller against a Director.Xml and packages in a folder (a file update location): which
 * update a check offers, and the signature check that must refuse a package before anything is applied.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Ralbevio.AppLife.Update.Controller;
using Xunit;

namespace tests.Update
{
	/// <summary>
	/// Each test gets its own temporary folder, used as a file update location, and a fresh
	/// 1024-bit RSA key; xunit builds a new instance per test and calls Dispose afterwards, which
	/// deletes the folder and everything downloaded into it.
	/// </summary>
	public class UpdateControllerTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "update-tests-" + Guid.NewGuid().ToString("N"));
		private readonly RSACryptoServiceProvider key = new RSACryptoServiceProvider(1024);

		public UpdateControllerTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			key.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Returns a controller that checks and downloads in the test folder, reports
		/// installedVersion as installed, and holds only the public half of key, since
		/// ToXmlString(false) exports no private parameters.
		/// </summary>
		private UpdateController Controller(string installedVersion)
		{
			// The controller's IPC monitor starts an AsyncOperation on the creating thread's context and
			// never completes it; xunit's context waits for such operations, so it is created without it.
			var context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(null);
			var controller = new UpdateController();
			SynchronizationContext.SetSynchronizationContext(context);
			controller.UpdateLocation = folder + Path.DirectorySeparatorChar;
			controller.PreferredDownloadPath = folder;
			controller.Version = new Version(installedVersion);
			controller.PublicKeyToken = key.ToXmlString(false);
			return controller;
		}

		[Fact]
		public void CheckOffersTheNewestTargetedVersionAndNoneWhenCurrent()
		{
			File.WriteAllText(Path.Combine(folder, "Director.Xml"), UpdatePackage.Director(
				new[] { "1.1.0.0", "1.0.0.0", "c2ln" },
				new[] { "1.2.0.0", "1.0.0.0", "c2ln" },
				new[] { "1.3.0.0", "0.9.0.0", "c2ln" }));
			using (var controller = Controller("1.0.0.0"))
			{
				Assert.True(controller.CheckForUpdate());
				Assert.Equal(new Version(1, 2, 0, 0), controller.CurrentUpdate.Version);

				controller.Version = new Version(1, 2, 0, 0);
				Assert.False(controller.CheckForUpdate());
				Assert.Null(controller.CurrentUpdate);
			}
		}

		[Fact]
		public void ABlockingCheckWithALocationWithoutSchemeThrows()
		{
			using (var controller = Controller("1.0.0.0"))
			{
				// A location with no URI scheme, just a host and path, makes the blocking check
				// throw ArgumentException.
				controller.UpdateLocation = "www.sportsoft.example/downloads/scheduler/";
				Assert.Throws<ArgumentException>(() => controller.CheckForUpdate());
			}
		}

		[Fact]
		public void APackageSignedWithAnotherKeyIsRefused()
		{
			byte[] package = UpdatePackage.Build(UpdatePackage.Entry("update.txt", "1.1"));
			File.WriteAllBytes(Path.Combine(folder, "1.1.0.0.zip"), package);
			using (var otherKey = new RSACryptoServiceProvider(1024))
			{
				// The signature comes from otherKey, whose public key the controller does not
				// hold; checking and downloading still succeed, and the refusal comes only from
				// ApplyUpdate as a ValidationException.
				File.WriteAllText(Path.Combine(folder, "Director.Xml"),
					UpdatePackage.Director(new[] { "1.1.0.0", "1.0.0.0", UpdatePackage.Sign(package, otherKey) }));
			}
			using (var controller = Controller("1.0.0.0"))
			{
				Assert.True(controller.CheckForUpdate());
				controller.DownloadUpdate();
				Assert.True(File.Exists(controller.CurrentUpdate.DownloadedFilePath));
				Assert.Throws<ValidationException>(() => controller.ApplyUpdate(ApplyUpdateOptions.NoShutdown));
			}
		}

		[Fact]
		public void APackageSignedWithTheTrustedKeyValidatesAndItsTrialManifestIsRead()
		{
			// The package carries an Update.xml manifest naming a trial executable, and after it
			// validates against the trusted key the test expects the update type to read as
			// Completed.
			byte[] package = UpdatePackage.Build(UpdatePackage.Entry("Update.xml", "<Update><UpdateExecutable type=\"trial\" /></Update>"),
				UpdatePackage.Entry("update.txt", "1.1"));
			File.WriteAllBytes(Path.Combine(folder, "1.1.0.0.zip"), package);
			File.WriteAllText(Path.Combine(folder, "Director.Xml"),
				UpdatePackage.Director(new[] { "1.1.0.0", "1.0.0.0", UpdatePackage.Sign(package, key) }));
			using (var controller = Controller("1.0.0.0"))
			{
				Assert.True(controller.CheckForUpdate());
				controller.DownloadUpdate();
				Assert.True(controller.ValidateUpdate());
				Assert.Equal(UpdateStage.Completed, controller.CurrentUpdate.UpdateType);
			}
		}
	}
}

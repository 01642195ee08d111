using System;
using System.IO;
using System.Security.Cryptography;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace AppLife.Update.Controller.Internal
{
	internal static class SignatureVerifier
	{
		/// <summary>Computes whether or not a digital signature matches a signed file.</summary>
		/// <param name="localFilePath">The local path to the file.</param>
		/// <param name="expectedSignature">The signature the file is expected to have.</param>
		/// <param name="publicKeyToken">The key used for computing the digital signature.</param>
		/// <returns><c>true</c> if the digital signature represented by 
		/// <paramref name="expectedSignature"/> is expected to match the file, <c>false</c> otherwise.</returns>
		public static bool VerifySignature(string localFilePath, string expectedSignature, string publicKeyToken)
		{
			bool result;

			if (localFilePath == null)
				throw new ArgumentNullException("localFilePath");
			if (expectedSignature == null)
				throw new ArgumentNullException("expectedSignature");
			if (publicKeyToken == null)
				throw new ArgumentNullException("publicKeyToken");

			try
			{
				using (var rsa = new RSACryptoServiceProvider())
				{
					rsa.FromXmlString(publicKeyToken);

					byte[] rgbSignature = Convert.FromBase64String(expectedSignature);

					byte[] rgbHash;
					using (var fs = File.Open(localFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						using (var sha = new SHA1CryptoServiceProvider())
						{
							rgbHash = sha.ComputeHash(fs);
						}
					}

					result = rsa.VerifyHash(rgbHash, CryptoConfig.MapNameToOID("SHA1"), rgbSignature);
				}
			}
			catch (FileLoadException)
			{
				result = false;
			}
			return result;
		}
	}
}

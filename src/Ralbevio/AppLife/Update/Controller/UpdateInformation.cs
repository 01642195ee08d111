/*
 * Describes one update offered by the update server: its version, posting date, release notes,
 * custom data, package location, signature and size, all fixed at construction. The controller
 * records the downloaded package's path and the package type read from its manifest on the same
 * object, so the check, download and apply steps share it. Instances compare by reference.
 */
using System;

namespace Ralbevio.AppLife.Update.Controller
{
	/// <summary>
	/// Provides information about an available update.
	/// </summary>
	public class UpdateInformation
	{
		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private Version m_version;
		private DateTime m_postedDateUtc;
		private string m_simpleSummary;
		private string m_historicalSummary;
		private string m_customData;
		private string m_remoteUpdateFileLocation;
		private string m_signature;
		private long m_fileSize;

		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		internal UpdateInformation(Version version, DateTime postedDateUtc, string simpleSummary, string historicalSummary,
			string customData, string remoteUpdateFileLocation, string signature, long fileSize)
		{
			m_version = version;
			m_postedDateUtc = postedDateUtc;
			m_simpleSummary = simpleSummary;
			m_historicalSummary = historicalSummary;
			m_customData = customData;
			m_remoteUpdateFileLocation = remoteUpdateFileLocation;
			m_signature = signature;
			m_fileSize = fileSize;
		}

		//***********************************************************************
		//     P R O P E R T I E S    P U B L I C
		//***********************************************************************
		public Version Version
		{
			get { return m_version; }
		}

		/// <summary>
		/// The posting date in UTC; the dialogs convert it to local time.
		/// </summary>
		public DateTime PostedDateUtc
		{
			get { return m_postedDateUtc; }
		}

		/// <summary>
		/// The release notes of this version alone.
		/// </summary>
		public string SimpleSummary
		{
			get { return m_simpleSummary; }
		}

		/// <summary>
		/// The release notes of every version on the way from the installed one to this one, newest
		/// first. The update dialog shows it unless a handler replaces it.
		/// </summary>
		public string HistoricalSummary
		{
			get { return m_historicalSummary; }
		}

		public string CustomData
		{
			get { return m_customData; }
		}

		/// <summary>
		/// The base64 RSA signature of the package, checked against the controller's public key.
		/// </summary>
		public string Signature
		{
			get { return m_signature; }
		}

		/// <summary>
		/// The package size given by the server, or 0 when it gave none.
		/// </summary>
		public long FileSize
		{
			get { return m_fileSize; }
		}

		public string RemoteUpdateFileLocation
		{
			get { return m_remoteUpdateFileLocation; }
		}

		/// <summary>
		/// The local path of the downloaded package, or null while it is not downloaded.
		/// </summary>
		public string DownloadedFilePath { get; internal set; }

		public bool IsDownloaded
		{
			get { return this.DownloadedFilePath != null; }
		}

		//***********************************************************************
		//     P R O P E R T I E S    I N T E R N A L
		//***********************************************************************
		/// <summary>
		/// How the downloaded package's manifest classes it; None until one is read.
		/// </summary>
		internal UpdateStage UpdateType { get; set; }

		/// <summary>
		/// Set only for limited packages: whether the package runs the action list engine.
		/// </summary>
		internal bool? IsActionListUpdate { get; set; }
	}
}

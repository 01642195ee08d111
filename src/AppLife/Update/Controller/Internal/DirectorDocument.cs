/*
 * Downloads and parses the director manifest, then rejects it by recording an error if its
 * application id is not this controller's. Properties are computed lazily: the first read, or any
 * read after the controller's version changes, runs CheckLocalVersion. That call rebuilds the
 * update type, the "no update" text and the list of allowed updates. Each update must be newer
 * than the installed version and target it. Test updates are offered only when the limited app
 * setting is on; other updates may be held back by staged rollout. Each allowed update gets a
 * combined summary of every release note along the upgrade path from the installed version.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using Ralbevio.AppLife.Update.Controller;
using Ralbevio.AppLife.Update.Controller.Properties;
using System.Text;
using System.Configuration;

namespace AppLife.Update.Controller.Internal
{
	/// <summary>
	/// Represents the Director.xml document.
	/// </summary>
	[CodeMarker]
	internal class DirectorDocument
	{
		/// <summary>
		/// Parsed manifest. The same instance backs the lazily built NamespaceManager, so every
		/// XPath query uses this document's name table.
		/// </summary>
		XmlDocument doc = new XmlDocument();
		private readonly UpdateController controller;

		/// <summary>
		/// Instantiates a new instance of the DirectorDocument class.
		/// </summary>
		/// <param name="controller">The controller.</param>
		/// <param name="loader">The downloader that fetches the Director.xml file.</param>
		/// <exception cref="ArgumentNullException">Thrown if controller is null.</exception>
		public DirectorDocument(UpdateController controller, DownloadBase loader)
		{
			// validate parameters
			if (controller == null)
				throw new ArgumentNullException("controller");

			// store agruments
			this.controller = controller;

			// download and load the document
			Initialize(loader);
		}

		/// <summary>
		/// The constructor calls this once, so a document object reflects exactly one download
		/// attempt.
		/// </summary>
		private void Initialize(DownloadBase loader)
		{
			// Run the download.
			loader.DownloadFile();

			// Analyze downloader results.
			if (loader.GetError() != null)
			{
				// HandleError decides whether the failure counts as a missing file; the error
				// itself is still kept for the Error property.
				fileMissing = loader.HandleError();
				error = loader.GetError();
			}
			else if (loader.IsCancelled())
				fileMissing = true;
			else
				this.LoadXmlDocument_ThreadSafe(loader.GetDownloadedStream());

			// Clearing the cache makes the first read of AllowedUpdates, UpdateType or
			// NoUpdateDisplayText run a full evaluation through CheckLocalVersion.
			this.allowedUpdates = null;
		}

		#region FileMissing

		/// <summary>
		/// Set only in Initialize: from HandleError on a failed download, or true when the loader
		/// reports the download was cancelled.
		/// </summary>
		private bool fileMissing;

		/// <summary>
		/// Returns a value indicating whether the loader failed because the Director.xml file is missing.
		/// </summary>
		public bool FileMissing
		{
			get
			{
				return this.fileMissing;
			}
		}

		#endregion

		#region Error

		/// <summary>
		/// Holds the first download, parse or validation failure. The parsed document is kept even
		/// when validation sets this.
		/// </summary>
		private Exception error;

		/// <summary>
		/// Gets the last error encounterd by the object.  
		/// If no error occurred, this property is null.
		/// </summary>
		public Exception Error
		{
			get
			{
				return this.error;
			}
		}

		#endregion

		#region Document Members

		#region NoUpdateDisplayText

		private string noUpdateDisplayText;

		/// <summary>
		/// Chosen for the current UI culture at the time of the last evaluation, not at the time of
		/// each read.
		/// </summary>
		public string NoUpdateDisplayText
		{
			get
			{
				// Make sure we are up to date with the controller version.
				CheckLocalVersion();

				// return the value
				return this.noUpdateDisplayText;
			}
		}

		#endregion

		#region AllowedUpdates

		private UpdateInformation[] allowedUpdates;
		/// <summary>
		/// The controller version that the cached results were computed for. Version compares by
		/// value with ==, so a new but equal Version object does not trigger a rebuild.
		/// </summary>
		private Version lastRequestedControllerVersion;

		public UpdateInformation[] AllowedUpdates
		{
			get
			{
				// Make sure we are up to date with the controller version.
				CheckLocalVersion();

				// return the value
				return this.allowedUpdates;
			}
		}

		#endregion

		#region UpdateType

		private UpdateStage updateType;

		public UpdateStage UpdateType
		{
			get
			{
				// Make sure we are up to date with the controller version.
				CheckLocalVersion();

				// return the value
				return this.updateType;
			}
		}

		#endregion

		#endregion

		#region Xml loading

		/// <summary>
		/// Creates a new downloader configured from the specified controller.
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		[CodeMarker]
		internal static DownloadBase CreateUpdateDownloader(UpdateController controller)
		{
			// calculate the location
			var location = controller.UpdateLocation;
			// The case-insensitive check lets UpdateLocation point either at the folder or at the
			// manifest file itself.
			if (!location.EndsWith("Director.Xml", StringComparison.OrdinalIgnoreCase))
				location = Path.Combine(location, "Director.Xml");

			// create a downloader
			var loader = DownloadBase.Create( 
					controller,
					location,
					controller.UpdateLocationUserName,
					controller.UpdateLocationPassword,
					controller.UpdateLocationDomain,
					MessageKind.Response,
					controller.WebProxy );

			// return the complete loader
			return loader;
		}

		/// <summary>
		/// Loads the Xml document form the specified stream.
		/// </summary>
		/// <param name="stream"></param>
		private void LoadXmlDocument_ThreadSafe(Stream stream)
		{
			try
			{
				// With no resolver, Load does not fetch external resources that the document
				// refers to.
				this.doc.XmlResolver = null;
				this.doc.Load(stream);
			}
			catch (XmlException ex)
			{
				// Shield the client from Xml exceptions.
				error = new ValidationException(Resources.ValidationException_LoadDirectorXml, ex);
				return;
			}
			catch (IOException ex)
			{
				// Shield the client from IO exceptions.
				error = new DownloadException(Resources.DownloadException_DirectorIO, ex);
				return;
			}

			// Validate the contents of the file.
			ValidateXmlDocument();
		}

		#endregion

		/// <summary>
		/// If the product version changes, then the <see cref="AllowedUpdates"/> property needs to re-evaluate.  
		/// This function effectively sets up the object properly when the version changes.
		/// </summary>
		private void CheckLocalVersion()
		{
			// Only re-evaluate if the version has changes.
			if ( this.allowedUpdates!=null
				&& this.lastRequestedControllerVersion==controller.Version)
				return;

			// Remember the version we evaluate for.
			this.lastRequestedControllerVersion = controller.Version;

			// Also re-reads the update type and the no-update text, so all three cached values
			// always come from the same pass.
			LoadAllowedUpdates(controller.Version);
		}

		/// <summary>
		/// Reads the document and figures out which updates the user can download for the specified version.
		/// </summary>
		/// <param name="version"></param>
		private void LoadAllowedUpdates(Version version)
		{
			// This collection is the complete list of updates.
			var documentData = new Dictionary<Version, DirectorUpdate>();

			// This list collects the updates available to this user, in document order.
			var documentUpdates = new List<DirectorUpdate>();

			// Test updates are only offered when the limited setting is turned on.
			bool limited;
			// A missing setting means false. Any value that bool.Parse rejects, such as "yes",
			// throws a FormatException out of the property getter.
			if (ConfigurationManager.AppSettings["Ralbevio.AppLife.Update.Limited"] == null)
				limited = false;
			else
				limited = bool.Parse(ConfigurationManager.AppSettings["Ralbevio.AppLife.Update.Limited"]);

			// Runs on every re-evaluation, so a change of culture between version changes is
			// picked up only when the version changes.
			ReadUpdateType();
			ReadNoUpdateDisplayText();

			// Figure out which ones the user can download right now.
			foreach (XmlNode updateNode in this.doc.SelectNodes(
				"/d:AppLifeUpdate/d:Application/d:Versions/d:Version", 
				this.NamespaceManager))
			{
				var info = CreateUpdateInformation(updateNode);
				if (info == null)
					continue;

				// Every well-formed version goes into documentData, even ones that are not
				// offered, because upgrade paths may pass through them. A duplicate version number
				// makes Add throw ArgumentException.
				documentData.Add(info.Version, info);

				if (!(info.Version > version) || !IsTargeted(info, version))
					continue;

				// Test updates skip the rollout check entirely and appear only when the limited
				// setting is on. Non-test updates appear when rollout is off, or when
				// IsWithinRolloutWindow allows them at the current UTC time.
				if (info.IsTest && limited)
					documentUpdates.Add(info);
				else if (!info.IsTest
					&& (!controller.ControlledRolloutEnabled
						|| IsWithinRolloutWindow(info.PostedDateUtc, controller.ControlledRolloutHours, DateTime.UtcNow, controller.ControlledRolloutSeed)))
					documentUpdates.Add(info);
			}

			// documentUpdates keeps document order, so allowedUpdates lists updates in the order
			// they appear in the manifest, not sorted by version.
			FindTargetedUpdatesAvailableNow(documentData, documentUpdates);
		}

		/// <summary>
		/// Sorts out the type of update.
		/// </summary>
		private void ReadUpdateType()
		{
			// Any type value other than "limited" or "trial", compared without case, and a missing
			// attribute both give UpdateStage.Downloading.
			var typeAttr = doc.SelectSingleNode("/d:AppLifeUpdate", this.NamespaceManager).Attributes["type"];
			if(typeAttr!=null)
			{
				if (string.Compare(typeAttr.Value, "limited", StringComparison.OrdinalIgnoreCase) == 0)
					this.updateType = UpdateStage.Installing;
				else if (string.Compare(typeAttr.Value, "trial", StringComparison.OrdinalIgnoreCase) == 0)
					this.updateType = UpdateStage.Completed;
				else
					this.updateType = UpdateStage.Downloading;
			} else
				this.updateType = UpdateStage.Downloading;
		}

		/// <summary>
		/// Reads the text shown when no update is available, choosing the best translation.
		/// </summary>
		private void ReadNoUpdateDisplayText()
		{
			var appNode = this.doc.SelectSingleNode("/d:AppLifeUpdate/d:Application", NamespaceManager);

			var noUpdateDisplayTextAttr = appNode.Attributes["NoUpdateDisplayText"];
			string noUpdateDisplayText;
			if(noUpdateDisplayTextAttr!=null)
			{
				noUpdateDisplayText = noUpdateDisplayTextAttr.Value;
				if(noUpdateDisplayText==null)
					noUpdateDisplayText=string.Empty;
			} else
				noUpdateDisplayText=string.Empty;
			// Keys ignore case, so the culture names "de-AT" and "DE-at" are treated as the same
			// key.
			var noUpdateTranslations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var noUpdateTranslationsNode = appNode.SelectSingleNode("child::d:TranslatedNoUpdateDisplayTexts", NamespaceManager);
			if(noUpdateTranslationsNode!=null)
				foreach(XmlNode item in noUpdateTranslationsNode.SelectNodes("child::d:Item", NamespaceManager))
				{
					var cultureAttr = item.Attributes["culture"];
					// Items without a culture are skipped, and the first item for a culture wins;
					// later duplicates are ignored.
					if(cultureAttr==null || string.IsNullOrEmpty(cultureAttr.Value) || noUpdateTranslations.ContainsKey(cultureAttr.Value))
						continue;
					noUpdateTranslations.Add(cultureAttr.Value, item.InnerText);
				}
			this.noUpdateDisplayText = FindTranslation(noUpdateDisplayText, noUpdateTranslations);
		}

		/// <summary>
		/// Builds the allowed updates, combining the summaries of all updates on the way from the controller's version to each update.
		/// </summary>
		/// <param name="documentData"></param>
		/// <param name="documentUpdates"></param>
		private void FindTargetedUpdatesAvailableNow(
			Dictionary<Version,DirectorUpdate> documentData, 
			List<DirectorUpdate> documentUpdates)
		{
			// This is the list of versions defined in the document.
			var documentVersions = new List<Version>( documentData.Keys );

			// Make sure we include the controller's version in this list, 
			// since that version must at a minimum be included in the results.
			if( !documentVersions.Contains(this.controller.Version) )
				documentVersions.Add(this.controller.Version);

			// Sort the versions so we can work our way through the list sequentially.
			documentVersions.Sort();

			// This object is used below to efficiently determine which versions are 
			// relevant on our way from the original version to the final version.
			var sweeper = new UpgradePathBuilder(documentData, documentVersions);

			// Prepare output parameters
			this.allowedUpdates = new UpdateInformation[documentUpdates.Count];

			// Process the updates.
			for (int i = 0; i < allowedUpdates.Length; i++)
			{
				// Each allowed update is handled on its own, so an update that appears on another
				// one's path contributes its summary to both combined summaries.
				DirectorUpdate update = documentUpdates[i];

				// Gather updates.
				var updates = new List<VersionEntry>();
				// documentVersions is sorted and contains both versions, so both searches return
				// valid indexes. The collected path holds the intermediate versions only: it
				// excludes the installed version and the target.
				sweeper.CollectPath( 
					documentVersions.BinarySearch(this.controller.Version),
					documentVersions.BinarySearch(update.Version),
					updates );
				// After this, updates runs from the first step above the installed version up to
				// the target, in ascending order.
				updates.Add(new VersionEntry(update.Version));
				var b = new StringBuilder();
				// Walking backwards puts the newest notes first. Example: installed 1.0, with 1.1
				// targeting 1.0 and 1.2 targeting 1.1; for target 1.2, updates is [1.1, 1.2] and
				// the text is 1.2's summary, a blank line, then 1.1's summary.
				for (int j = updates.Count - 1; j >= 0; j--)
				{
					DirectorUpdate u = documentData[updates[j].Version];
					// Empty summaries are skipped, so no extra blank lines appear. SimpleSummary
					// is already translated by CreateUpdateInformation.
					if(!string.IsNullOrEmpty(u.SimpleSummary)){
						if (b.Length > 0)
						{
							b.AppendLine();
							b.AppendLine();
						}
						b.Append(u.SimpleSummary);
					}
				}

				// Combine updates.
				this.allowedUpdates[i] = update.WithCombinedSummary(b.ToString());
			}
		}

		/// <summary>
		/// Constructs an update object from the specified node.
		/// Returns null if the node lacks required information.
		/// </summary>
		/// <param name="updateNode"></param>
		/// <returns></returns>
		private DirectorUpdate CreateUpdateInformation( XmlNode updateNode )
		{
			#region Read Version Attribute

			// parse the version number
			var versionAttr = updateNode.Attributes["number"];
			// The number, postdate and signature attributes are required. A null return makes
			// LoadAllowedUpdates skip the node, so it is absent from upgrade paths too.
			if (versionAttr == null)
				return null;
			Version version;
			string versionString = versionAttr.Value;
			if (versionString == null)
				versionString = string.Empty;
			// versionString keeps the raw attribute text, and DownloadUpdatesLocation uses that
			// text, so "1.2" becomes "1.2.zip" rather than a normalized version.
			if (!TryParseVersion(versionString, out version))
				return null;

			#endregion
			#region Read PostDate Attribute

			var postDateAttr = updateNode.Attributes["postdate"];
			if (postDateAttr == null)
				return null;
			DateTime utcPostDate;
			try
			{
				// Tries the XML Schema dateTime form first and converts it to UTC. If that fails,
				// it falls back to a general invariant-culture parse that assumes UTC when no zone
				// is given.
				utcPostDate = XmlConvert.ToDateTime(postDateAttr.Value, XmlDateTimeSerializationMode.Utc);
			}
			catch (FormatException)
			{
				if (!DateTime.TryParse(postDateAttr.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out utcPostDate))
					return null;
			}

			#endregion
			#region Read Signature Attribute

			var signatureAttr = updateNode.Attributes["signature"];
			if (signatureAttr == null)
				return null;
			string signature = signatureAttr.Value;
			if (signature == null)
				signature = string.Empty;
	
			#endregion
			#region Read IsTest Attribute

			// Unlike the required attributes, text that cannot be parsed here does not reject the
			// update; it silently means "not a test".
			var isTestAttr = updateNode.Attributes["isTest"];
			bool isTest;
			if (isTestAttr == null)
				isTest = false;
			else
			{
				const bool isTestDefaultValue = false;
				string isTestValue = isTestAttr.Value;
				if (isTestValue == null)
					isTestValue = string.Empty;
				if (!bool.TryParse(isTestValue, out isTest))
					isTest = isTestDefaultValue;
			}

			#endregion
			#region Read FileSize Attribute

			// A missing or unreadable size becomes 0 instead of rejecting the update.
			var fileSizeAttr = updateNode.Attributes["fileSize"];
			long fileSize;
			if (fileSizeAttr == null)
				fileSize=0;
			else
			{
				const long FileSizeDefaultValue = 0L;
				string fileSizeValue = fileSizeAttr.Value;
				if (fileSizeValue == null)
					fileSizeValue = string.Empty;
				if (!Int64.TryParse(fileSizeValue, out fileSize))
					fileSize = FileSizeDefaultValue;
			}

			#endregion
			#region Read Summary Node

			var summaryNode = updateNode.SelectSingleNode("child::d:Summary", this.NamespaceManager);
			string summary;
			if (summaryNode == null)
				summary = string.Empty;
			else
			{
				string summaryValue = summaryNode.InnerText;
				if (summaryValue == null)
					summaryValue = string.Empty;
				summary = summaryValue;
			}

			#endregion
			#region Read Filtering
	
			// Read filter attributes.
			var targetNodeList = updateNode.SelectNodes("child::d:Targets/d:Target", NamespaceManager);
			// An update with no Target elements gets an empty rule list, and IsTargeted then never
			// offers it.
			var filters = new List<VersionRule>();
			foreach (XmlNode target in targetNodeList)
			{
				// Read of version.
				Version filterVersion;
				// One target without a parsable number rejects the whole update.
				if (!TryReadVersionAttribute(target, "number", out filterVersion))
					return null;

				// Read of includeAllGreater.
				bool filterIncludeAllGreater;
				var filterIncludeAllGreaterAttr = target.Attributes["includeAllGreater"];
				// A missing includeAllGreater attribute means false, but a present value that
				// bool.Parse rejects throws a FormatException out of the evaluation.
				if (filterIncludeAllGreaterAttr==null)
					filterIncludeAllGreater = false;
				else
					filterIncludeAllGreater = bool.Parse(filterIncludeAllGreaterAttr.Value);

				filters.Add(new VersionRule(filterVersion, filterIncludeAllGreater));
			}

			#endregion
			#region Translations

			// Uses the same rules as the no-update text: first item per culture wins, and items
			// without a culture are ignored.
			var translations = updateNode.SelectSingleNode("child::d:TranslatedSummaries", NamespaceManager);
			var summaries = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
			if(translations!=null)
				foreach(XmlNode translation in translations.SelectNodes("child::d:Item", NamespaceManager))
				{
					var cultureAttr = translation.Attributes["culture"];
					if(cultureAttr==null || string.IsNullOrEmpty(cultureAttr.Value) || summaries.ContainsKey(cultureAttr.Value))
						continue;
					summaries.Add(cultureAttr.Value, translation.InnerText);
				}
			// Translation happens per update before paths are built, so combined summaries are
			// made of already translated texts.
			summary = FindTranslation(summary, summaries);
			
			#endregion
			#region Custom Data

			// Stored as raw inner text, with nested markup flattened to text and passed through
			// without being read.
			var customDataNode = updateNode.SelectSingleNode("child::d:CustomData", NamespaceManager);
			string customData;
			if(customDataNode==null)
				customData=string.Empty;
			else
			{
				string customDataValue = customDataNode.InnerText;
				if (customDataValue == null)
					customDataValue = string.Empty;
				customData = customDataValue;
			}

			#endregion

			// Pass these along to the constructor.
			return new DirectorUpdate( 
				version, 
				utcPostDate, 
				summary, 
				customData, 
				DownloadUpdatesLocation(versionString), 
				signature, 
				isTest, 
				filters.ToArray(), 
				fileSize
			);
		}

		/// <summary>
		/// Select the best translation for the current culture.
		/// </summary>
		/// <param name="needsTranslation">
		/// The text to translate if a suitable translation is available.
		/// </param>
		/// <param name="translations">
		/// A dictionary of available translations where the key represents
		/// the culture and the value represents the translation.
		/// </param>
		private static string FindTranslation(string needsTranslation,
			Dictionary<string, string> translations)
		{
			// Walks from the UI culture toward the root. Example: "de-AT" is tried, then "de", and
			// the walk stops at the invariant culture, which is never looked up.
			var c = CultureInfo.CurrentUICulture;
			// The c != c.Parent test also stops the walk at a culture that is its own parent.
			while(c!=null && c!=CultureInfo.InvariantCulture && c!=c.Parent)
			{
				string t;
				// An empty translation is used only when the original text is empty too; otherwise
				// the walk moves on to a more general culture.
				if(translations.TryGetValue(c.Name, out t)
					&& (!string.IsNullOrEmpty(t) || string.IsNullOrEmpty(needsTranslation)))
					return t;
				c = c.Parent;
			}
			// With no usable translation on the chain, the untranslated text comes back unchanged.
			return needsTranslation;
		}

		/// <summary>
		/// Based upon a relative path, appends the relative path to the controller's <see cref="UpdateController.UpdateLocation"/> property.
		/// </summary>
		/// <param name="actualFileName"></param>
		/// <returns></returns>
		/// <remarks>
		/// 	<para>If <see cref="UpdateController.UpdateLocation"/> does not end with a trailing slash, one is added.  
		/// This method handles both file system-path representation and http URL representation correctly.</para>
		/// </remarks>
		private string DownloadUpdatesLocation(string actualFileName)
		{
			// Do the url/path-concatenation thing.
			var location = new StringBuilder(this.controller.UpdateLocation, controller.UpdateLocation.Length + actualFileName.Length + 5);

			// Append the filename part (add a / or a \)
			char slashType;
			// Locations starting with http:, https: or ftp: (ignoring case) get forward slashes;
			// anything else is treated as a file-system path and gets the system's separator.
			if (controller.UpdateLocation.StartsWith("http:", StringComparison.OrdinalIgnoreCase)
				|| controller.UpdateLocation.StartsWith("https:", StringComparison.OrdinalIgnoreCase)
				|| controller.UpdateLocation.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
				slashType = '/';
			else
				slashType = Path.DirectorySeparatorChar;
			if (controller.UpdateLocation.Length > 0
				&& controller.UpdateLocation[controller.UpdateLocation.Length - 1] != slashType)
				location.Append(slashType);
			location.Append(actualFileName);
			// This is why the buffer capacity above adds 5: one for the separator and four for
			// ".zip".
			location.Append(".zip");

			// return the result.
			return location.ToString();
		}

		/// <summary>
		/// Attempts to parse a version from the specified string.
		/// Sets "version" in instances where the parse succeeds, and returns false otherwise.
		/// </summary>
		/// <param name="stringValue"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		private static bool TryParseVersion(string stringValue, out Version version)
		{
			// Empty text fails without calling the constructor.
			if (!string.IsNullOrEmpty(stringValue))
			{
				try
				{
					// Needs two to four numeric parts. "1" throws ArgumentException, "1.x" throws
					// FormatException and "1.99999999999" throws OverflowException; all three end
					// as false.
					version = new Version(stringValue);
					return true;
				}
				catch (ArgumentException)
				{
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			version = null;
			return false;
		}

		/// <summary>
		/// Trys to read the Version attribute.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="attrName"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private static bool TryReadVersionAttribute(XmlNode node, string attrName, out Version value)
		{
			// A missing attribute is reported as false, the same as text that cannot be parsed.
			var attr = node.Attributes[attrName];
			if (attr != null)
				return TryParseVersion(attr.Value, out value);
			value = null;
			return false;
		}

		/// <summary>
		/// Determines whether the controlled rollout allows an update posted at <paramref name="postDate"/> 
		/// to be offered at <paramref name="currentTime"/>.
		/// </summary>
		/// <param name="postDate"></param>
		/// <param name="startHours"></param>
		/// <param name="currentTime"></param>
		/// <param name="endHours"></param>
		public static bool IsWithinRolloutWindow(DateTime postDate, int startHours, DateTime currentTime, int endHours)
		{
			// LoadAllowedUpdates passes the rollout hours as startHours and the rollout seed as
			// endHours. Only currentTime is converted with ToUniversalTime; postDate is used as
			// given.
			var targetDate = postDate.AddHours(startHours);
			// Example: posted at 10:00 with startHours 24; at 11:00 the next day the target time
			// 10:00 has passed, so the update is offered.
			if (targetDate.CompareTo(currentTime.ToUniversalTime())<0)
				return true;
			// Before the start time, the update is still offered if the current time is later than
			// postDate plus endHours.
			return currentTime.ToUniversalTime().CompareTo(postDate.AddHours(endHours))>0;
		}

		/// <summary>
		/// Determines whether the update is newer than the specified version and targets it.
		/// </summary>
		/// <param name="v"></param>
		/// <param name="version"></param>
		private static bool IsTargeted(DirectorUpdate v, Version version)
		{
			// Only updates newer than our version are of interest.
			if (!(v.Version > version))
				return false;
			// Any single matching rule is enough; the rules are checked in document order.
			foreach (VersionRule rule in v.VersionRules)
			{
				// A zero version targets every version.
				if (rule.Version.Major == 0 && rule.Version.Minor == 0
					&& rule.Version.Build == 0 && rule.Version.Revision == 0)
					return true;
				// An exact match. This is what lets an includeAllGreater rule also cover its own
				// version, because the check below is strictly less-than.
				if (rule.Version == version)
					return true;
				// Example: installed 1.5 with a rule 1.2 that has includeAllGreater set; 1.2 <
				// 1.5, so the update is offered.
				if (rule.IncludeAllGreater && rule.Version < version)
					return true;
			}
			return false;
		}

		#region Document validation

		/// <summary>
		/// Validates the contents of the <see cref="doc"/> variable.
		/// </summary>
		/// <remarks>
		/// 	<para>This XML is inspected for an Application ID that matches the controller's.  
		/// If it is missing or does not match, <see cref="Error"/> is set.</para>
		/// </remarks>
		private void ValidateXmlDocument()
		{
			#region Validate application ID

			// Takes the first Application element anywhere in the document. Every later query uses
			// the fixed path under the root.
			var applicationNode = this.doc.SelectSingleNode("descendant::d:Application", this.NamespaceManager);
			if (applicationNode != null)
			{
				var appIdAttr = applicationNode.Attributes["AppId"];
				if (appIdAttr == null)
					error = new ValidationException(Resources.DocumentValidation_CannotFindAppId);
				else
				{
					// check that application ID matches controller's
					Guid applicationId;
					try
					{
						// A value the Guid constructor cannot read returns at once; a well-formed
						// id that differs from the controller's sets an error below.
						applicationId = new Guid(appIdAttr.Value);
					}
					catch (FormatException ex)
					{
						error = new ValidationException(Resources.ValidationException_CannotReadAppId, ex);
						return;
					}
					catch (OverflowException ex)
					{
						error = new ValidationException(Resources.ValidationException_CannotReadAppId, ex);
						return;
					}
					if (applicationId != controller.ApplicationId)
						error = new ValidationException(Resources.AppIdNotMatch);
				}
			}
			else
				error = new ValidationException(Resources.DocumentValidation_CannotFindAppId);

			#endregion
		}

		/// <summary>
		/// Created on first use and then reused for every XPath query, always with the prefix "d".
		/// </summary>
		private XmlNamespaceManager namespaceManager;

		/// <summary>
		/// Gets the XmlNamespaceManager, creating it and setting up its namespaces on first use.
		/// </summary>
		/// <returns></returns>
		private XmlNamespaceManager NamespaceManager
		{
			get
			{
				if (this.namespaceManager == null)
				{
					this.namespaceManager = new XmlNamespaceManager(this.doc.NameTable);
					this.namespaceManager.AddNamespace("d", "http://www.updates.example/AppLifeUpdate/DirectorSchema");
				}
				return this.namespaceManager;
			}
		}

		#endregion

		#region Nested Types

		private class VersionRule
		{
			public Version Version;
			public bool IncludeAllGreater;

			public VersionRule(Version version, bool includeAllGreater)
			{
				this.Version = version;
				this.IncludeAllGreater = includeAllGreater;
			}
		}

		/// <summary>
		/// DirectorUpdate adds the test flag and targeting rules that are needed only while
		/// evaluating; they are dropped when WithCombinedSummary copies the data into a plain
		/// UpdateInformation.
		/// </summary>
		private class DirectorUpdate : UpdateInformation
		{
			public bool IsTest;
			public VersionRule[] VersionRules;

			public DirectorUpdate(Version version, DateTime postedDateUtc, string summary, string customData,
				string location, string signature, bool isTest, VersionRule[] versionRules, long fileSize)
				: base(version, postedDateUtc, summary, null, customData, location, signature, fileSize)
			{
				IsTest = isTest;
				this.VersionRules = versionRules;
			}

			/// <summary>
			/// Copies every field, passing the joined path notes in the slot that the
			/// DirectorUpdate constructor fills with null.
			/// </summary>
			public UpdateInformation WithCombinedSummary(string combinedSummary)
			{
				return new UpdateInformation(Version, PostedDateUtc, SimpleSummary, combinedSummary, CustomData, RemoteUpdateFileLocation, Signature, FileSize);
			}
		}

		private class VersionEntry
		{
			public Version Version;

			public VersionEntry(Version version)
			{
				this.Version = version;
			}
		}

		/// <summary>
		/// Finds an upgrade path by depth-first search backwards from the target update, following
		/// each update's rules to the versions that may install it, until it reaches the start
		/// version.
		/// </summary>
		private class UpgradePathBuilder
		{
			private Dictionary<Version, DirectorUpdate> updates;
			private List<Version> versions;
			/// <summary>
			/// A set of every known version, including the installed one, used to drop plain rules
			/// that name a version nobody has.
			/// </summary>
			private Dictionary<Version, object> allVersions;
			private Version startVersion;
			/// <summary>
			/// Reset for each path search, so versions already explored for one target can be
			/// explored again for the next.
			/// </summary>
			private Dictionary<Version, object> visited;
			private List<VersionEntry> path;

			public UpgradePathBuilder(Dictionary<Version, DirectorUpdate> updates, List<Version> versions)
			{
				this.updates = updates;
				this.versions = versions;
				this.allVersions = new Dictionary<Version, object>();
				foreach (Version v in this.versions)
					this.allVersions.Add(v, null);
			}

			/// <summary>
			/// Collects the versions passed on the way from the start version to the target version.
			/// </summary>
			public void CollectPath(int startIndex, int targetIndex, List<VersionEntry> path)
			{
				// CollectPath overwrites the shared search state, so it is not reentrant; calls
				// must run one after another, as the loop in FindTargetedUpdatesAvailableNow does.
				this.visited = new Dictionary<Version, object>();
				this.startVersion = this.versions[startIndex];
				this.path = path;
				this.visited.Add(this.versions[targetIndex], null);
				// Marking the target as visited first stops a rule cycle from leading the search
				// back into it.
				var reachable = new ReachableVersions(this.updates[this.versions[targetIndex]], this.versions, this.allVersions);
				this.FindPath(reachable);
			}

			private bool FindPath(ReachableVersions reachable)
			{
				// Tries the highest predecessor first. Because the list is sorted, reaching a
				// version at or below the start ends this level.
				for (int i = reachable.Versions.Count - 1; i >= 0; i--)
				{
					Version candidate = reachable.Versions[i];
					if (candidate == this.startVersion)
						return true;
					// Everything after this point in the descending list is below the start, so
					// none of it can lie on the path.
					if (!(candidate > this.startVersion))
						return false;
					if (this.visited.ContainsKey(candidate))
						continue;
					this.visited.Add(candidate, null);
					// Every candidate above the start comes from the document, because only the
					// installed version is added from outside, so this lookup finds an entry.
					if (this.FindPath(new ReachableVersions(this.updates[candidate], this.versions, this.allVersions)))
					{
						// Versions are added as the recursion unwinds, so the one nearest the
						// start is added first and the list ends up in ascending order.
						this.path.Add(new VersionEntry(candidate));
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// The versions from which one update may be installed, built from its rules and sorted
			/// ascending. The list may contain duplicates, which the visited set absorbs.
			/// </summary>
			private class ReachableVersions
			{
				public List<Version> Versions;

				public ReachableVersions(DirectorUpdate update, List<Version> versions, Dictionary<Version, object> allVersions)
				{
					this.Versions = new List<Version>(update.VersionRules.Length);
					foreach (VersionRule rule in update.VersionRules)
					{
						if (rule.Version.Major == 0 && rule.Version.Minor == 0
							&& rule.Version.Build == 0 && rule.Version.Revision == 0)
						{
							// Every older version can reach this update.
							for (int i = versions.Count - 1; i >= 0; i--)
							{
								// A zero rule admits every known version below the update,
								// including the installed one.
								if (versions[i] < update.Version)
									this.Versions.Add(versions[i]);
							}
						}
						else if (rule.IncludeAllGreater)
						{
							// Every version from the rule's version up to this update.
							for (int i = versions.Count - 1; i >= 0; i--)
							{
								Version candidate = versions[i];
								// Scanning down from the highest version, the loop stops at the
								// first version below the rule, so the versions kept are those
								// from the rule's version up to, but not including, the update.
								if (candidate < rule.Version)
									break;
								if (candidate < update.Version)
									this.Versions.Add(candidate);
							}
						}
						else if (rule.Version != update.Version && allVersions.ContainsKey(rule.Version))
							this.Versions.Add(rule.Version);
					}
					// Sorting is needed because the loops above add versions in descending order
					// and several rules may overlap.
					this.Versions.Sort();
				}
			}
		}

		#endregion
	}
}

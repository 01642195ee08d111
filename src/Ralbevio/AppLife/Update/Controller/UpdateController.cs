/*
 * Checks an update server for newer versions of the host application, downloads and
 * signature-checks the chosen package, asks other running copies to close, and then extracts an
 * embedded launcher and starts it, either directly or through an elevated service. The blocking
 * and asynchronous check and download paths share state: currentUpdate carries the selected update
 * from the check to the download and on to the apply step, and a non-null asyncOperation marks the
 * single running asynchronous operation, which locks the settings. Asynchronous work runs on
 * thread-pool delegates that wait on the formClosing event, which is set either when the work
 * finishes or by CancelAsync, and results are posted back through the captured AsyncOperation. A
 * nested IPC monitor runs its own message thread to exchange shutdown requests with other
 * instances that share the application id. The expected order is a check, then a download, then
 * ApplyUpdate, which validates the signature before anything is shut down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Net;
using System.Runtime.InteropServices;
using System.Xml;
using Ralbevio.AppLife.Update.Controller.Design;
using AppLife.Update.Controller.Internal;
using AppLife.Update.Controller.Internal.Ipc;
using Ralbevio.AppLife.Update.Controller.Properties;
using Ralbevio.AppLife.Update.UpdateLauncher.Zip;
using System.Globalization;
using System.Reflection;

namespace Ralbevio.AppLife.Update.Controller {
	/// <summary>
	/// Provides a mechanism for checking for application updates.
	/// </summary>
	[Designer(typeof(ControllerDesigner), typeof(IDesigner))]
	[ToolboxItem(typeof(UpdateControllerToolboxItem))]
	[ToolboxBitmap(typeof(UpdateController), "ControllerIcon.png")]
	public class UpdateController : Component {
		/// <summary>
		/// Keys into the component's event list. Despite their names, syncCheckingField holds
		/// DownloadUpdateProgressChanged handlers, syncDownloadingField holds
		/// CheckForUpdateCompleted handlers and syncUpdatingField holds DownloadUpdateCompleted
		/// handlers. The On* raisers and the event accessors below must agree on this mapping.
		/// </summary>
		private static readonly object syncCheckingField = new object();
		private static readonly object syncDownloadingField = new object();
		private static readonly object syncUpdatingField = new object();
		private static readonly object shutdownRequestedField = new object();
		private static readonly object updateFoundField = new object();
		private static readonly object updateDialogShowingField = new object();

		private Guid applicationId = Guid.Empty;
		private string updateLocation = "";
		private string updateLocationUserName = "";
		private string updateLocationPassword = "";
		private string updateLocationDomain = "";
		private Version version = new Version(1, 0, 0, 0);

		private string proxyUserName = "";
		private string proxyPassword = "";
		private string proxyDomain = "";
		private string publicKey = "";
		private bool useHostAssemblyVersion;
		private bool autoDetectProxy = true;
		private bool addCredentialsToAutoDetectProxy = true;
		private WebProxy webProxy = new WebProxy();

		private bool allowElevatedPrivileges;
		private bool controlledRolloutEnabled;
		/// <summary>
		/// The rollout window in hours. controlledRolloutSeed is drawn from 0 to this value minus
		/// one, so the default of 24 gives a seed from 0 to 23.
		/// </summary>
		private int controlledRolloutHours = 24;
		private int controlledRolloutSeed;
		private string preferredDownloadPath = String.Empty;
		private bool autoCopyCommandLine;

		/// <summary>
		/// Non-null only between BeginManualUpdateMode and EndManualUpdateMode. During that time it
		/// holds the public subscribers of the three asynchronous events apart, so only the
		/// dialogs' internal handlers are raised.
		/// </summary>
		private EventHandlerList events;
		/// <summary>
		/// Non-null exactly while an asynchronous check or download is running. IsBusy reads it,
		/// and DemandNotBusy uses it to lock the settings.
		/// </summary>
		private AsyncOperation asyncOperation;
		private SendOrPostCallback downloadUpdateProgressChangedDelegate;
		private SendOrPostCallback downloadUpdateCompletedDelegate;
		private SendOrPostCallback checkForUpdateCompletedDelegate;
		private AsyncCallback beginCheckForUpdatesCallback;
		private AsyncCallback beginDownloadUpdatesCallback;

		/// <summary>
		/// The downloader of the running asynchronous download. Progress events from any other
		/// sender are ignored, and the field is cleared when the download ends.
		/// </summary>
		private DownloadBase downloader;
		/// <summary>
		/// The event the asynchronous workers block on; completion callbacks and CancelAsync set
		/// it. It is volatile because other threads read it while the worker may null it after
		/// disposing it.
		/// </summary>
		private volatile ManualResetEvent formClosing;
		/// <summary>
		/// Set by CancelAsync and reset by PrepareForAsyncOperation at the start of each
		/// asynchronous operation.
		/// </summary>
		private bool updatesCancelled;

		private UpdateIpcMonitor ipcMonitor;

		/// <summary>
		/// The updates from the last successful check, sorted with the highest version first. They
		/// are passed to UpdateFound and UpdateDialogShowing handlers.
		/// </summary>
		private UpdateInformation[] availableUpdates;
		private UpdateInformation currentUpdate;
		private string notAvailableText;
		private IContainer components = null;

		private string hostAssemblyLocation = string.Empty;
		private string hostProcessName = string.Empty;

		/// <summary>
		/// Created lazily on first use by FindUpdates and shared by all instances.
		/// </summary>
		private static Comparison<UpdateInformation> comparer;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateController"/> class.
		/// </summary>
		public UpdateController() : this(null) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateController"/> class with the specified container.
		/// </summary>
		/// <param name="container">An <see cref="IContainer"/> that represents the container for the component.</param>
		public UpdateController(IContainer container) {
			this.InitializeComponent();

			if (container != null) {
				container.Add(this);
			}

			this.autoDetectProxy = true;

			// Draws a seed from 0 to controlledRolloutHours minus one; with the default of 24 that
			// is 0 through 23. ControlledRolloutSeed exposes it to other code in the assembly.
			Random seed = new Random();
			this.controlledRolloutSeed = seed.Next(this.controlledRolloutHours);

			// The IPC monitor starts its message thread only outside design mode. DesignMode is
			// still false at this point because the component is not yet sited, so
			// IsRunningInDesignMode also checks LicenseManager.UsageMode.
			this.ipcMonitor = new UpdateIpcMonitor(this, !this.IsRunningInDesignMode());
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// The IPC monitor is disposed first so its message thread stops before the event lists
			// go away. base.Dispose runs even if any of these calls throws.
			try {
				this.ipcMonitor.Dispose();

				if (this.events != null) {
					this.events.Dispose();
				}

				if ((this.components != null) && disposing) {
					this.components.Dispose();
				}
			}
			finally {
				base.Dispose(disposing);
			}
		}

		internal IWebProxy WebProxy {
			get {
				// With auto-detect on, the process-wide default proxy is returned. Adding
				// credentials writes the logged-on user's default network credentials onto that
				// shared object, so the change affects every WebRequest in the process.
				if (this.autoDetectProxy) {
					if (this.addCredentialsToAutoDetectProxy) {
						WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
					}
					return WebRequest.DefaultWebProxy;
				}
				// The explicit proxy is used only when an address is set. Without default
				// credentials, a NetworkCredential is rebuilt from the stored user, password and
				// domain on each read, so edits to those properties apply to the next request.
				if ((this.webProxy.Address != null) && !String.IsNullOrEmpty(this.webProxy.Address.ToString())) {
					if (this.webProxy.UseDefaultCredentials) {
						return this.webProxy;
					}
					else {
						NetworkCredential credential = new NetworkCredential(this.proxyUserName, this.proxyPassword, this.proxyDomain);
						this.webProxy.Credentials = credential;
						return this.webProxy;
					}
				}
				// With auto-detect off and no address set, null is handed to DownloadBase.Create
				// as the proxy.
				return null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to automatically detect proxy settings.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("Description_AutoDetectProxy")]
		[LocalizedCategory("Category_ProxySettings")]
		public bool AutoDetectProxy {
			get { return this.autoDetectProxy; }
			set {
				if (value != this.autoDetectProxy) {
					this.DemandNotBusy();
					this.autoDetectProxy = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to add user credentials to the autmatically detected proxy settings.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("Description_AddCredentialsToAutoDetectProxy")]
		[LocalizedCategory("Category_ProxySettings")]
		public bool AddCredentialsToAutoDetectProxy {
			get { return this.addCredentialsToAutoDetectProxy; }
			set {
				if (value != this.addCredentialsToAutoDetectProxy) {
					this.DemandNotBusy();
					this.addCredentialsToAutoDetectProxy = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the URI to a proxy server.
		/// </summary>
		[DefaultValue(null)]
		[LocalizedDescription("Description_ProxyAddress")]
		[LocalizedCategory("Category_ProxySettings")]
		public Uri ProxyAddress {
			get {
				// Under auto-detect the value is computed rather than stored: the system proxy is
				// asked which proxy it would use for UpdateLocation. GetProxy returns the
				// destination itself when the proxy is bypassed, so that case reports null, as do
				// a non-absolute or empty UpdateLocation.
				if (this.autoDetectProxy) {
					Uri uri;
					if (!Uri.TryCreate(this.UpdateLocation, UriKind.Absolute, out uri)) {
						return null;
					}
					Uri proxy = this.WebProxy.GetProxy(uri);
					if (proxy != uri) {
						return proxy;
					}
					else {
						return null;
					}
				}
				return this.webProxy.Address;
			}
			set {
				// The setter always writes the explicit proxy, even under auto-detect. The getter
				// ignores that value until AutoDetectProxy is turned off.
				if (value != this.webProxy.Address) {
					this.DemandNotBusy();
					this.webProxy.Address = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to bypass the proxy server for local addresses.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("Description_BypassProxyOnLocal")]
		[LocalizedCategory("Category_ProxySettings")]
		public bool BypassProxyOnLocal {
			get {
				if (this.autoDetectProxy) {
					// Under auto-detect, local bypass is tested by asking the default proxy about
					// a localhost URI.
					return this.WebProxy.IsBypassed(new Uri("http://localhost/"));
				}

				return this.webProxy.BypassProxyOnLocal;
			}
			set {
				if (value != this.webProxy.BypassProxyOnLocal) {
					this.DemandNotBusy();
					this.webProxy.BypassProxyOnLocal = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the UpdateController should use default credentials
		/// when making HTTP requests.
		/// </summary>
		[LocalizedCategory("Category_ProxySettings")]
		[DefaultValue(false)]
		[LocalizedDescription("Description_ProxyUseDefaultCredentials")]
		public bool ProxyUseDefaultCredentials {
			get {
				// Reports false under auto-detect, although the stored flag on the explicit proxy
				// is kept.
				if (this.autoDetectProxy) {
					return false;
				}
				return this.webProxy.UseDefaultCredentials;
			}

			set {
				if (value != this.webProxy.UseDefaultCredentials) {
					this.DemandNotBusy();
					this.webProxy.UseDefaultCredentials = value;
				}
			}
		}

		/// <summary>
		/// These follow the designer's ShouldSerialize and Reset naming pattern, which decides
		/// whether the property is written to generated code and what Reset restores. This one
		/// persists only an explicit proxy that uses default credentials.
		/// </summary>
		private bool ShouldSerializeProxyUseDefaultCredentials() {
			return !this.autoDetectProxy && this.webProxy.UseDefaultCredentials;
		}

		private void ResetProxyUseDefaultCredentials() {
			this.ProxyUseDefaultCredentials = false;
		}

		/// <summary>
		/// Gets or sets the proxy credential user name.
		/// </summary>
		[LocalizedDescription("Description_ProxyUserName")]
		[LocalizedCategory("Category_ProxySettings")]
		[DefaultValue("")]
		public string ProxyUserName {
			get {
				// The credential getters return empty strings under auto-detect but keep the
				// stored values, which come back once auto-detect is off. The setters turn null
				// into an empty string.
				if (this.autoDetectProxy) {
					return String.Empty;
				}
				return this.proxyUserName;
			}
			set {
				if (value != this.proxyUserName) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.proxyUserName = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the proxy user password.
		/// </summary>
		[LocalizedDescription("Description_ProxyPassword")]
		[LocalizedCategory("Category_ProxySettings")]
		[PasswordPropertyText(true)]
		[DefaultValue("")]
		public string ProxyPassword {
			get {
				if (this.autoDetectProxy) {
					return String.Empty;
				}
				return this.proxyPassword;
			}
			set {
				if (value != this.proxyPassword) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.proxyPassword = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the proxy user domain.
		/// </summary>
		[LocalizedDescription("Description_ProxyDomain")]
		[LocalizedCategory("Category_ProxySettings")]
		[DefaultValue("")]
		public string ProxyDomain {
			get {
				if (this.autoDetectProxy) {
					return String.Empty;
				}
				return this.proxyDomain;
			}
			set {
				if (value != this.proxyDomain) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.proxyDomain = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the public key used to verify the signature of the update package.
		/// </summary>
		[LocalizedDescription("Description_PublicKeyToken")]
		[LocalizedCategory("Category_ProjectSettings")]
		[DefaultValue("")]
		[Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
		public string PublicKeyToken {
			get { return this.publicKey; }
			set {
				// The key string is passed unchanged to SignatureVerifier when ValidateUpdate
				// checks a downloaded package.
				if (value != this.publicKey) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.publicKey = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to allow elevated privileges when processing updates.
		/// </summary>
		[LocalizedCategory("Category_UpdateSettings")]
		[LocalizedDescription("Description_AllowElevatedPrivileges")]
		[DefaultValue(false)]
		public bool AllowElevatedPrivileges {
			get { return this.allowElevatedPrivileges; }
			set { this.allowElevatedPrivileges = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether controlled rollout is enabled.
		/// </summary>
		[LocalizedDescription("Description_ControlledRolloutEnabled")]
		[LocalizedCategory("Category_UpdateSettings")]
		[DefaultValue(false)]
		public bool ControlledRolloutEnabled {
			get { return this.controlledRolloutEnabled; }
			set {
				if (this.controlledRolloutEnabled != value) {
					this.DemandNotBusy();
					this.controlledRolloutEnabled = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the time range (in hours) over which to roll out updates.
		/// </summary>
		[LocalizedDescription("Description_ControlledRolloutHours")]
		[LocalizedCategory("Category_UpdateSettings")]
		[DefaultValue(typeof(int), "24")]
		public int ControlledRolloutHours {
			get { return this.controlledRolloutHours; }
			set {
				if (this.controlledRolloutHours != value) {
					this.DemandNotBusy();
					// Values of zero or less are ignored without an error. A valid change also
					// redraws the seed within the new range, so changing from 24 to 6 gives a seed
					// from 0 to 5.
					if (value > 0) {
						this.controlledRolloutHours = value;

						Random seed = new Random();
						this.controlledRolloutSeed = seed.Next(this.controlledRolloutHours);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the preferred download path.
		/// </summary>
		[LocalizedCategory("Category_UpdateSettings")]
		[LocalizedDescription("Description_PreferredDownloadPath")]
		[DefaultValue(typeof(string), "")]
		public string PreferredDownloadPath {
			get { return this.preferredDownloadPath; }
			set {
				// Null is ignored rather than stored, so the path is never null. An empty value is
				// passed to the downloader's SetTempDirectory as it is.
				if ((value != this.preferredDownloadPath) && (value != null)) {
					this.preferredDownloadPath = value;
				}
			}
		}

		internal int ControlledRolloutSeed {
			get { return this.controlledRolloutSeed; }
		}

		/// <summary>
		/// Gets or sets the application id used to identify the application to check updates for.
		/// </summary>
		[LocalizedDescription("Description_ApplicationId")]
		[LocalizedCategory("Category_ProjectSettings")]
		[DefaultValue(typeof(Guid), "00000000-0000-0000-0000-000000000000")]
		public Guid ApplicationId {
			get { return this.applicationId; }
			set {
				// After the new id is stored, the IPC monitor is told to leave the channel named
				// after the old id and join the one for the new id. Empty ids are skipped there.
				if (this.applicationId != value) {
					this.DemandNotBusy();
					Guid oldId = this.applicationId;
					this.applicationId = value;
					this.ipcMonitor.PostIdentifiers(oldId, this.applicationId);
				}
			}
		}

		/// <summary>
		/// Gets or sets the location to check for updates and download the update from.
		/// </summary>
		[LocalizedDescription("Description_UpdateLocation")]
		[LocalizedCategory("Category_UpdateSettings")]
		[DefaultValue("")]
		public string UpdateLocation {
			get { return this.updateLocation; }
			set {
				if (value != this.updateLocation) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.updateLocation = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the user name used to access the update location.
		/// </summary>
		[LocalizedDescription("Description_UpdateLocationUserName")]
		[LocalizedCategory("Category_UpdateSettings")]
		[DefaultValue("")]
		public string UpdateLocationUserName {
			get { return this.updateLocationUserName; }
			set {
				if (value != this.updateLocationUserName) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.updateLocationUserName = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the user password used to access the update location.
		/// </summary>
		[LocalizedDescription("Description_UpdateLocationPassword")]
		[LocalizedCategory("Category_UpdateSettings")]
		[PasswordPropertyText(true)]
		[DefaultValue("")]
		public string UpdateLocationPassword {
			get { return this.updateLocationPassword; }
			set {
				if (value != this.updateLocationPassword) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.updateLocationPassword = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the user domain used to access the update location.
		/// </summary>
		[LocalizedDescription("Description_UpdateLocationDomain")]
		[LocalizedCategory("Category_UpdateSettings")]
		[DefaultValue("")]
		public string UpdateLocationDomain {
			get { return this.updateLocationDomain; }
			set {
				if (value != this.updateLocationDomain) {
					this.DemandNotBusy();
					if (value == null) {
						value = String.Empty;
					}
					this.updateLocationDomain = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the UpdateController automatically infers the version of the
		/// assembly being updated.
		/// </summary>
		/// <remarks>
		/// Setting this property to <b>true</b> causes the UpdateController to use the version from the
		/// assembly being updated rather than the value of Version. Setting it to <b>false</b>
		/// causes the UpdateController to use the value of Version rather than the version from
		/// the assembly being updated. Most applications should not need to modify this setting.</remarks>
		[LocalizedCategory("Category_UpdateSettings")]
		[DefaultValue(false)]
		[LocalizedDescription("Description_UseHostAssemblyVersion")]
		public bool UseHostAssemblyVersion {
			get { return this.useHostAssemblyVersion; }
			set {
				if (this.useHostAssemblyVersion != value) {
					this.DemandNotBusy();
					this.useHostAssemblyVersion = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the current version of the assembly being updated.
		/// </summary>
		[LocalizedCategory("Category_UpdateSettings")]
		[TypeConverter(typeof(VersionTypeConverter))]
		[Editor(typeof(VersionEditor), typeof(UITypeEditor))]
		[LocalizedDescription("Description_Version")]
		public Version Version {
			get {
				if (this.useHostAssemblyVersion) {
					Assembly hostAssembly = System.Reflection.Assembly.GetEntryAssembly();
					if ((hostAssembly != null) && !this.DesignMode) {
						return hostAssembly.GetName().Version;
					}
					else {
						return new Version(0, 0, 0, 0);
					}
				}
				return this.version;
			}
			set {
				// Null is rejected because the getter and ShouldSerializeVersion compare against
				// this field.
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				if (value != this.version) {
					this.DemandNotBusy();
					this.version = value;
				}
			}
		}

		private bool ShouldSerializeVersion() {
			return !this.useHostAssemblyVersion && (this.version != new Version(1, 0, 0, 0));
		}

		private void ResetVersion() {
			this.version = new Version(1, 0, 0, 0);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to automatically copy the command line from when the update was started.
		/// </summary>
		[LocalizedCategory("Category_UpdateSettings")]
		[LocalizedDescription("Description_AutoCopyCommandLine")]
		[DefaultValue(false)]
		public bool AutoCopyCommandLine {
			get {
				return this.autoCopyCommandLine;
			}
			set {
				if (value != this.autoCopyCommandLine) {
					this.autoCopyCommandLine = value;
				}
			}
		}

		/// <summary>
		/// Gets the update currently to be downloaded or applied.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public UpdateInformation CurrentUpdate {
			get { return this.currentUpdate; }
		}

		/// <summary>
		/// Gets the message to display when no updates are available for the application.
		/// </summary>
		[Browsable(false)]
		public string NoUpdateDisplayText {
			get { return this.notAvailableText; }
		}

		/// <summary>
		/// Gets a value indicating whether the UpdateController is busy with an asynchronous operation.
		/// </summary>
		[Browsable(false)]
		public bool IsBusy {
			// True from PrepareForAsyncOperation until the completion callback, running on the
			// captured context, calls ReleaseAsyncOperation.
			get { return this.asyncOperation != null; }
		}

		private EventHandlerList AsyncEvents {
			get {
				// While a dialog is open, public subscriptions go to the separate list. Adding or
				// removing a handler then does not disturb the dialog's own handlers in Events.
				if (this.events != null) {
					return this.events;
				}
				return this.Events;
			}
		}

		/// <summary>
		/// Performs a series of operations to check for, download, validate, and apply an update
		/// to an application followed by a restart of the application.
		/// </summary>
		public void UpdateInteractive() {
			this.UpdateInteractive(null, ErrorDisplayLevel.ShowExceptionMessage);
		}

		/// <summary>
		/// Performs a series of operations to check for, download, validate, and apply an update
		/// to an application followed by a restart of the application.
		/// </summary>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value that indicates the amount of information to display to the end user when an error occurs.</param>
		public void UpdateInteractive(ErrorDisplayLevel errorDisplayLevel) {
			this.UpdateInteractive(null, errorDisplayLevel);
		}

		/// <summary>
		/// Performs a series of operations to check for, download, validate, and apply an update
		/// to an application followed by a restart of the application.
		/// </summary>
		/// <param name="dialogOwner"><see cref="IWin32Window"/> that represents the owner of any dialog boxes.</param>
		public void UpdateInteractive(IWin32Window dialogOwner) {
			this.UpdateInteractive(dialogOwner, ErrorDisplayLevel.ShowExceptionMessage);
		}

		/// <summary>
		/// Performs a series of operations to check for, download, validate, and apply an update
		/// to an application followed by a restart of the application.
		/// </summary>
		/// <param name="options">A bitwise combination of the <see cref="ApplyUpdateOptions"/> values that specify how the update is to be applied.</param>
		public void UpdateInteractive(ApplyUpdateOptions options) {
			this.UpdateInteractive(null, ErrorDisplayLevel.ShowExceptionMessage, options);
		}

		/// <summary>
		/// Performs a series of operations to check for, download, validate, and apply an update
		/// to an application followed by a restart of the application.
		/// </summary>
		/// <param name="dialogOwner"><see cref="IWin32Window"/> that represents the owner of any dialog boxes.</param>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value that indicates the amount of information to display to the end user when an error occurs.</param>
		public void UpdateInteractive(IWin32Window dialogOwner, ErrorDisplayLevel errorDisplayLevel) {
			this.UpdateInteractive(dialogOwner, errorDisplayLevel, ApplyUpdateOptions.None);
		}

		/// <summary>
		/// Performs a series of operations to check for, download, validate, and apply an update
		/// to an application followed by a restart of the application.
		/// </summary>
		/// <param name="dialogOwner"><see cref="IWin32Window"/> that represents the owner of any dialog boxes.</param>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value that indicates the amount of information to display to the end user when an error occurs.</param>
		/// <param name="options">A bitwise combination of the <see cref="ApplyUpdateOptions"/> values that specify how the update is to be applied.</param>
		public void UpdateInteractive(IWin32Window dialogOwner, ErrorDisplayLevel errorDisplayLevel, ApplyUpdateOptions options) {
			// Only the two named display levels are accepted. Any other cast value throws before
			// anything is shown.
			switch (errorDisplayLevel) {
				case ErrorDisplayLevel.ShowExceptionMessage:
				case ErrorDisplayLevel.HideAllDetails:
					break;
				default:
					throw new InvalidEnumArgumentException("errorDisplayLevel", (int)(errorDisplayLevel), typeof(ErrorDisplayLevel));
			}

			if (this.asyncOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}

			// Options are checked and normalized before any dialog appears, so a bad combination
			// fails without a network call.
			ValidateApplyUpdateOptions(ref options);

			// Passing true tells the check dialog that a download dialog follows. Any result other
			// than OK from either dialog ends the sequence without an error.
			if (this.ShowCheckForUpdateDialog(dialogOwner, errorDisplayLevel, true) != DialogResult.OK) {
				return;
			}

			if (this.ShowDownloadUpdateDialog(dialogOwner, errorDisplayLevel) != DialogResult.OK) {
				return;
			}

			string message = null;
			Exception error = null;
			try {
				// A false result means a running instance or a ShutdownRequested handler refused
				// to close. The bare InvalidOperationException only carries the message into the
				// error dialog, and details are hidden because there is no real exception to show.
				if (!this.ApplyUpdate(options)) {
					message = Resources.UpdateInteractive_ShutdownCancelledMessage;
					error = new InvalidOperationException();
					errorDisplayLevel = ErrorDisplayLevel.HideAllDetails;
				}
			}
			catch (ValidationException ex) {
				error = ex;
				message = Resources.UpdateInteractive_ValidationFailedMessage;
			}
			catch (UpdateException ex) {
				error = ex;
				message = Resources.UpdateInteractive_UpdateFailedMessage;
			}
			catch (InstanceShutdownException ex) {
				error = ex;
				message = Resources.UpdateInteractive_ShutdownFailedMessage;
			}

			if (error != null) {
				using (BasicUpdateErrorForm errorDialog = new BasicUpdateErrorForm(message, error, errorDisplayLevel)) {
					errorDialog.ShowDialog(dialogOwner);
				}
			}
		}

		/// <summary>
		/// Displays the dialog box that allows the user to check for and view available application updates.
		/// </summary>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowCheckForUpdateDialog() {
			return this.ShowCheckForUpdateDialog(null, ErrorDisplayLevel.ShowExceptionMessage);
		}

		/// <summary>
		/// Displays the dialog box that allows the user to check for and view available application updates.
		/// </summary>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value indicating the amount of information to display to the end user when an error occurs.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowCheckForUpdateDialog(ErrorDisplayLevel errorDisplayLevel) {
			return this.ShowCheckForUpdateDialog(null, errorDisplayLevel);
		}

		/// <summary>
		/// Displays the dialog box that allows the user to check for and view available application updates.
		/// </summary>
		/// <param name="owner">Any object that implements <see cref="IWin32Window"/> that represents the top-level window that will own the modal dialog box.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowCheckForUpdateDialog(IWin32Window owner) {
			return this.ShowCheckForUpdateDialog(owner, ErrorDisplayLevel.ShowExceptionMessage);
		}

		/// <summary>
		/// Displays the dialog box that allows the user to check for and view available application updates.
		/// </summary>
		/// <param name="owner">Any object that implements <see cref="IWin32Window"/> that represents the top-level window that will own the modal dialog box.</param>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value indicating the amount of information to display to the end user when an error occurs.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowCheckForUpdateDialog(IWin32Window owner, ErrorDisplayLevel errorDisplayLevel) {
			return this.ShowCheckForUpdateDialog(owner, errorDisplayLevel, false);
		}

		/// <summary>
		/// Shared body of the public overloads. Any result other than OK is reported as Cancel, so
		/// callers see only two outcomes.
		/// </summary>
		private DialogResult ShowCheckForUpdateDialog(IWin32Window owner, ErrorDisplayLevel errorDisplayLevel, bool showDownloadUpdateDialog) {
			DialogResult result;

			switch (errorDisplayLevel) {
				case ErrorDisplayLevel.ShowExceptionMessage:
				case ErrorDisplayLevel.HideAllDetails:
					break;
				default:
					throw new InvalidEnumArgumentException("errorDisplayLevel", (int)(errorDisplayLevel), typeof(ErrorDisplayLevel));
			}

			if (this.asyncOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}

			try {
				// Manual update mode sets the public event subscribers aside while the dialog
				// drives the check through the internal events. The finally block restores them
				// even if the dialog throws.
				this.BeginManualUpdateMode();
				using (BasicUpdateInfoForm dialog = new BasicUpdateInfoForm(this, errorDisplayLevel, showDownloadUpdateDialog)) {
					// Without an owner, the dialog is centered on the screen rather than placed at
					// the default start position.
					if (owner == null) {
						dialog.StartPosition = FormStartPosition.CenterScreen;
					}

					if (dialog.ShowDialog(owner) == DialogResult.OK) {
						result = DialogResult.OK;
					}
					else {
						result = DialogResult.Cancel;
					}
				}
			}
			finally {
				this.EndManualUpdateMode();
			}

			return result;
		}

		/// <summary>
		/// Displays the dialog box that allows the user to download the update.
		/// </summary>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowDownloadUpdateDialog() {
			return this.ShowDownloadUpdateDialog(null, ErrorDisplayLevel.ShowExceptionMessage);
		}

		/// <summary>
		/// Displays the dialog box that allows the user to download the update.
		/// </summary>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value indicating the amount of information to display to the end user when an error occurs.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowDownloadUpdateDialog(ErrorDisplayLevel errorDisplayLevel) {
			return this.ShowDownloadUpdateDialog(null, errorDisplayLevel);
		}

		/// <summary>
		/// Displays the dialog box that allows the user to download the update.
		/// </summary>
		/// <param name="owner">Any object that implements <see cref="IWin32Window"/> that represents the top-level window that will own the modal dialog box.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowDownloadUpdateDialog(IWin32Window owner) {
			return this.ShowDownloadUpdateDialog(owner, ErrorDisplayLevel.ShowExceptionMessage);
		}

		/// <summary>
		/// Displays the dialog box that allows the user to download the update.
		/// </summary>
		/// <param name="owner">Any object that implements <see cref="IWin32Window"/> that represents the top-level window that will own the modal dialog box.</param>
		/// <param name="errorDisplayLevel">An <see cref="ErrorDisplayLevel"/> value indicating the amount of information to display to the end user when an error occurs.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowDownloadUpdateDialog(IWin32Window owner, ErrorDisplayLevel errorDisplayLevel) {
			DialogResult result;

			switch (errorDisplayLevel) {
				case ErrorDisplayLevel.ShowExceptionMessage:
				case ErrorDisplayLevel.HideAllDetails:
					break;
				default:
					throw new InvalidEnumArgumentException("errorDisplayLevel", (int)(errorDisplayLevel), typeof(ErrorDisplayLevel));
			}

			if (this.asyncOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}

			try {
				this.BeginManualUpdateMode();
				using (BasicDownloadUpdateForm dialog = new BasicDownloadUpdateForm(this, errorDisplayLevel)) {
					if (owner == null) {
						dialog.StartPosition = FormStartPosition.CenterScreen;
					}

					if (dialog.ShowDialog(owner) == DialogResult.OK) {
						result = DialogResult.OK;
					}
					else {
						result = DialogResult.Cancel;
					}
				}
			}
			finally {
				this.EndManualUpdateMode();
			}

			return result;
		}

		/// <summary>
		/// Checks whether updates are available for the application. This method blocks until the check is complete.
		/// </summary>
		/// <returns><b>true</b> if updates are available or <b>false</b> otherwise.</returns>
		public bool CheckForUpdate() {
			// Blocking path: the document is fetched on the calling thread and no AsyncOperation
			// is taken, so the instance does not report busy during the call.
			if (this.asyncOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}

			UpdateCheckWorker state = new UpdateCheckWorker(this);
			state.RunDocumentCheck();
			if (state.error != null) {
				throw state.error;
			}

			Exception error = null;
			// backgroundCheck is false here, so a document whose UpdateType is Installing is
			// rejected with a ValidationException, which is rethrown below.
			bool result = this.FindUpdates(state.document, false, ref error);
			if (error != null) {
				throw error;
			}

			return result;
		}

		/// <summary>
		/// Checks whether updates are available for the application. This method does not block.
		/// </summary>
		public void CheckForUpdateAsync() {
			this.BeginCheckForUpdate(false);
		}

		/// <summary>
		/// Shared start of the asynchronous check. The flag flows to FindUpdates, where only a
		/// background check lets an Installing document through. PrepareForAsyncOperation throws if
		/// another operation is running, before any thread work starts.
		/// </summary>
		internal void BeginCheckForUpdate(bool backgroundCheck) {
			this.PrepareForAsyncOperation();
			CheckWorker checkForUpdateDelegate = new CheckWorker(this.CheckForUpdateWorker);
			// The delegate runs CheckForUpdateWorker on a thread-pool thread. Passing the delegate
			// itself as state lets EndCheckForUpdatesCallback call EndInvoke on it.
			checkForUpdateDelegate.BeginInvoke(backgroundCheck, this.beginCheckForUpdatesCallback, checkForUpdateDelegate);
		}

		/// <summary>
		/// Downloads the update specified by the current update package information. This method blocks until the update has been downloaded.
		/// </summary>
		public void DownloadUpdate() {
			DownloadBase downloader;
			if (this.asyncOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}
			else if (this.currentUpdate == null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_NoUpdateInformationToDownload);
			}

			// The previous result is cleared first, so a failed download leaves no stale path or
			// package type on the update.
			this.currentUpdate.DownloadedFilePath = null;
			this.currentUpdate.UpdateType = UpdateStage.None;
			downloader = this.CreateUpdateDownloader();
			downloader.SetTempDirectory(this.PreferredDownloadPath);
			downloader.DownloadFile();

			// Download failures are reported through GetError rather than thrown, so they are
			// rethrown here.
			Exception error = downloader.GetError();
			if (error != null) {
				throw error;
			}

			this.currentUpdate.DownloadedFilePath = downloader.GetTempFilePath();

			// The package manifest sets UpdateType and IsActionListUpdate, which ApplyUpdate
			// checks later.
			ReadUpdateTypeFromPackage(downloader.GetTempFilePath(), currentUpdate);
		}

		/// <summary>
		/// Downloads the update specified by the current update package information. This method returns immediately.
		/// </summary>
		public void DownloadUpdateAsync() {
			// The operation is claimed before the null check, so a missing update must release it
			// again before throwing; otherwise IsBusy would stay true.
			this.PrepareForAsyncOperation();

			if (this.currentUpdate == null) {
				this.ReleaseAsyncOperation();
				throw new InvalidOperationException(Resources.InvalidOperationException_NoUpdateInformationToDownload);
			}

			ThreadStart worker = new ThreadStart(this.DownloadUpdateWorker);
			// DownloadUpdateWorker runs on a thread-pool thread, and EndDownloadUpdatesCallback
			// ends the invocation.
			worker.BeginInvoke(this.beginDownloadUpdatesCallback, worker);
		}

		/// <summary>
		/// Cancels a pending update check or update download asynchronous operation.
		/// </summary>
		public void CancelAsync() {
			// The flag is set before the event so the worker, once woken, sees the cancellation.
			// The field is copied to a local because the worker may null it, and a Set on an event
			// the worker already disposed throws ObjectDisposedException, which is ignored. With
			// no operation running, only the flag changes, and the next operation resets it.
			this.updatesCancelled = true;
			ManualResetEvent formClosing = this.formClosing;
			if (formClosing != null) {
				try {
					formClosing.Set();
				}
				catch (ObjectDisposedException) {
				}
			}
		}

		/// <summary>
		/// Checks the current application update against the update package's signature.
		/// </summary>
		/// <returns><b>true</b> if the update package signature matches the current application update, otherwise <b>false</b>.</returns>
		public bool ValidateUpdate() {
			Exception ignoredException;
			return this.ValidateUpdate(out ignoredException);
		}

		/// <summary>
		/// Checks the current application update against the update package's signature.
		/// </summary>
		/// <param name="error">An out <see cref="Exception"/> parameter that represents the error that occured, if any.</param>
		/// <returns><b>true</b> if the update package signature matches the current application update, otherwise <b>false</b>.</returns>
		private bool ValidateUpdate(out Exception error) {
			// Preconditions are thrown rather than returned: no operation may be running, an
			// update must be selected, and it must be downloaded.
			if (this.asyncOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}
			else if (this.currentUpdate == null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_NoUpdateInformationToValidate);
			}
			else if (!this.currentUpdate.IsDownloaded) {
				throw new InvalidOperationException(Resources.InvalidOperationException_NoUpdateDownloadedToValidate);
			}

			error = null;
			try {
				// A missing file gives false with a null error, which ApplyUpdate turns into a
				// ValidationException with no inner exception.
				if (!File.Exists(currentUpdate.DownloadedFilePath)) {
					return false;
				}
				// Failures of the listed types, whether from the verifier or from file access,
				// come back as false with the exception in error. Any other exception type reaches
				// the caller.
				return SignatureVerifier.VerifySignature(currentUpdate.DownloadedFilePath, currentUpdate.Signature, publicKey);
			}
			catch (CryptographicException ex) {
				error = ex;
				return false;
			}
			catch (IOException ex) {
				error = ex;
				return false;
			}
			catch (UnauthorizedAccessException ex) {
				error = ex;
				return false;
			}
			catch (System.Security.SecurityException ex) {
				error = ex;
				return false;
			}
			catch (FormatException ex) {
				error = ex;
				return false;
			}
		}

		/// <summary>
		/// Performs the updates specified by the downloaded update package.
		/// </summary>
		/// <returns><b>true</b> if the update was started, or <b>false</b> if the shutdown of the application was refused.</returns>
		public bool ApplyUpdate() {
			return this.ApplyUpdate(ApplyUpdateOptions.None);
		}

		/// <summary>
		/// Performs the updates specified by the downloaded update package.
		/// </summary>
		/// <param name="options">A bitwise combination of the <see cref="ApplyUpdateOptions"/> values that specify how the update is to be performed.</param>
		/// <returns><b>true</b> if the update was started, or <b>false</b> if the shutdown of the application was refused.</returns>
		public bool ApplyUpdate(ApplyUpdateOptions options) {
			// The order matters: options are validated first, then the signature, then the
			// package-type rules, and only then are other instances asked to close. Nothing is
			// shut down for a package that fails validation.
			ValidateApplyUpdateOptions(ref options);

			Exception error;
			if (!this.ValidateUpdate(out error)) {
				if (error == null) {
					throw new ValidationException(Resources.ValidationFailed);
				}
				else {
					throw new ValidationException(Resources.ValidationFailed, error);
				}
			}

			// An Installing package, which the manifest marks as limited, is refused when elevated
			// privileges are allowed. It is also refused unless IsActionListUpdate is exactly
			// true, so null counts as false.
			if (this.currentUpdate.UpdateType == UpdateStage.Installing) {
				if (this.AllowElevatedPrivileges) {
					throw new UpdateException(Resources.UpdateException_LimitedElevatedUpdate);
				}
				if (this.currentUpdate.IsActionListUpdate != true) {
					throw new UpdateException(Resources.UpdateException_LimitedNonActionListUpdate);
				}
			}

			// When the manifest type was read as trial, TrialForm is shown modally, but only when
			// the process is interactive. Mono always reports UserInteractive false, so outside
			// Windows the notice is shown.
			if ((this.currentUpdate.UpdateType == UpdateStage.Completed)
				&& (Environment.UserInteractive || Environment.OSVersion.Platform != PlatformID.Win32NT)) {
				using (TrialForm trialForm = new TrialForm()) {
					trialForm.ShowDialog();
				}
			}

			// fullShutdown is true unless NoShutdown is set. A false result means an instance or a
			// handler refused, and at that point nothing has been extracted or started.
			if (!this.ShutdownHostProcess((options & ApplyUpdateOptions.NoShutdown) != ApplyUpdateOptions.NoShutdown)) {
				return false;
			}

			// The launcher is extracted to a fixed folder under the user's temp path, which is
			// created if missing, and any earlier copy is replaced.
			string launcherPath = Path.Combine(Path.GetTempPath(), "AppLifeLauncher");
			if (!Directory.Exists(launcherPath)) {
				Directory.CreateDirectory(launcherPath);
			}
			launcherPath = Path.Combine(launcherPath, "Ralbevio.AppLife.Update.UpdateLauncher.exe");
			string packagePath = this.currentUpdate.DownloadedFilePath;

			try {
				// Extraction failures of these three types are wrapped in UpdateException, which
				// UpdateInteractive shows as an update failure.
				CopySignedExecutable(launcherPath, "Ralbevio.AppLife.Update.Controller.Ralbevio.AppLife.Update.UpdateLauncher.exe");
			}
			catch (System.Security.SecurityException ex) {
				throw new UpdateException(Resources.UpdateException_CannotExtractLauncher, ex);
			}
			catch (UnauthorizedAccessException ex) {
				throw new UpdateException(Resources.UpdateException_CannotExtractLauncher, ex);
			}
			catch (IOException ex) {
				throw new UpdateException(Resources.UpdateException_CannotExtractLauncher, ex);
			}

			string arguments;
			// With AutoCopyCommandLine on, the current process's arguments, without the program
			// path, are escaped so they survive being wrapped in a single quoted argument to the
			// launcher.
			if (this.autoCopyCommandLine) {
				arguments = EscapeArgument(GetCommandLineArguments(Environment.CommandLine));
			}
			else {
				arguments = string.Empty;
			}

			// The elevated service is used for non-administrators who allow elevation; otherwise
			// the launcher is started directly.
			if (this.UseElevatedUpdateService()) {
				this.ApplyElevatedUpdate(launcherPath, packagePath, options, arguments);
			}
			else {
				this.ApplySimpleUpdate(launcherPath, packagePath, options, arguments);
			}

			// The process ends itself only when it is the process being updated and NoShutdown is
			// not set. When OverrideHostProcessInfo names another process, this process keeps
			// running and true is returned.
			if ((Process.GetCurrentProcess().ProcessName == this.ProcessName) && ((options & ApplyUpdateOptions.NoShutdown) != ApplyUpdateOptions.NoShutdown)) {
				Environment.Exit(0);
			}

			return true;
		}

		/// <summary>
		/// Strips the program path from a raw command line and returns the rest. A quoted path ends
		/// at the first quote that is not preceded by a backslash; an unquoted path ends at the
		/// first space or tab. For "C:\a.exe" /x the closing quote is at index 9, so the text from
		/// index 10, trimmed, gives /x.
		/// </summary>
		private static string GetCommandLineArguments(string commandLine) {
			int argumentsStart;
			if (String.IsNullOrEmpty(commandLine)) {
				argumentsStart = -1;
			}
			else if (commandLine[0] == '"') {
				Regex closingQuote = new Regex("(?<!\\\\)\"", RegexOptions.CultureInvariant);
				Match match = closingQuote.Match(commandLine, 1);
				if (match.Success) {
					argumentsStart = match.Index + 1;
				}
				else {
					argumentsStart = -1;
				}
			}
			else {
				argumentsStart = commandLine.IndexOfAny(new char[] { ' ', '\t' });
			}

			// A start of 0 or less covers a missing separator and an empty line. A start at the
			// last character means only the separator remains. All of these return an empty
			// string, so app.exe alone gives nothing.
			if ((argumentsStart <= 0) || (argumentsStart >= commandLine.Length - 1)) {
				return string.Empty;
			}

			return commandLine.Substring(argumentsStart).TrimStart();
		}

		/// <summary>
		/// Escapes text so it can sit inside double quotes on a Windows command line. A lone quote
		/// becomes backslash-quote, and a run of n backslashes before a quote becomes 2n+1
		/// backslashes followed by the quote. A run at the very end is doubled so it cannot escape
		/// the closing quote added later. For example, a"b\ becomes a\"b\\.
		/// </summary>
		private static string EscapeArgument(string input) {
			return Regex.Replace(input, "([\"]|\\\\+\"|\\\\+$)", delegate(Match match) {
				if (match.Length == 1) {
					if (input[match.Index] == '"') {
						return "\\\"";
					}
					return "\\\\";
				}
				if (input[match.Index + match.Length - 1] == '"') {
					return new string('\\', (match.Length - 1) * 2 + 1) + "\"";
				}
				return new string('\\', match.Length * 2);
			}, RegexOptions.ExplicitCapture);
		}

		/// <summary>
		/// Throws an exception if the specified options are invalid.
		/// </summary>
		/// <param name="options">A bitwise combination of the <see cref="ApplyUpdateOptions"/> values that specify how the update is to be applied.</param>
		private static void ValidateApplyUpdateOptions(ref ApplyUpdateOptions options) {
			// Rejects negative values and anything above the combined value of all four defined
			// flags.
			if (((int)options < 0) || ((int)options > (int)(ApplyUpdateOptions.NoShutdown | ApplyUpdateOptions.NoRestart | ApplyUpdateOptions.NoUpdateWindow | ApplyUpdateOptions.AutoClose))) {
				throw new InvalidEnumArgumentException("options", (Int32)(options), typeof(ApplyUpdateOptions));
			}
			// AutoClose cannot be combined with NoUpdateWindow.
			if ((options & (ApplyUpdateOptions.NoUpdateWindow | ApplyUpdateOptions.AutoClose)) == (ApplyUpdateOptions.NoUpdateWindow | ApplyUpdateOptions.AutoClose)) {
				throw new ArgumentException(Resources.ArgumentException_CannotAutoCloseWithNoWindow, "options");
			}
			// NoShutdown implies NoRestart: NoShutdown alone leaves this method as NoShutdown plus
			// NoRestart, which is why options is passed by ref.
			if ((options & ApplyUpdateOptions.NoShutdown) == ApplyUpdateOptions.NoShutdown) {
				if ((options & ApplyUpdateOptions.NoRestart) != ApplyUpdateOptions.NoRestart) {
					options |= ApplyUpdateOptions.NoRestart;
				}
			}
		}

		/// <summary>
		/// Moves the public subscribers of the three asynchronous events into a private list and
		/// clears their slots in Events. While a dialog runs, only handlers added through the
		/// internal events are raised. Every call must be paired with EndManualUpdateMode.
		/// </summary>
		private void BeginManualUpdateMode() {
			this.events = new EventHandlerList();

			this.events[syncCheckingField] = this.Events[syncCheckingField];
			this.events[syncDownloadingField] = this.Events[syncDownloadingField];
			this.events[syncUpdatingField] = this.Events[syncUpdatingField];
			this.Events[syncCheckingField] = null;
			this.Events[syncDownloadingField] = null;
			this.Events[syncUpdatingField] = null;
		}

		/// <summary>
		/// Copies the saved subscribers back, replacing whatever the slots hold at that moment,
		/// then drops the private list so the public accessors use Events again.
		/// </summary>
		private void EndManualUpdateMode() {
			if (this.events != null) {
				this.Events[syncCheckingField] = this.events[syncCheckingField];
				this.Events[syncDownloadingField] = this.events[syncDownloadingField];
				this.Events[syncUpdatingField] = this.events[syncUpdatingField];
				this.events = null;
			}
		}

		private void PrepareForAsyncOperation() {
			AsyncOperation previousOperation;
			// Atomically installs a new operation only when none exists. If another thread got
			// there first, the operation just created is dropped and the call throws.
			// CreateOperation captures the calling thread's synchronization context, so completion
			// and progress events are raised on that thread, usually the UI thread.
			previousOperation = Interlocked.CompareExchange(ref this.asyncOperation, AsyncOperationManager.CreateOperation(null), null);
			if (previousOperation != null) {
				throw new InvalidOperationException(Resources.InvalidOperationException_AsyncOperationInProgress);
			}

			// The callbacks are built once and reused by every later operation.
			this.InitializeAsyncOperationDelegates();
			this.updatesCancelled = false;
		}

		private void InitializeAsyncOperationDelegates() {
			if (this.checkForUpdateCompletedDelegate == null) {
				this.checkForUpdateCompletedDelegate = new SendOrPostCallback(this.AsyncCheckForUpdateCompleted);
				this.beginCheckForUpdatesCallback = new AsyncCallback(this.EndCheckForUpdatesCallback);
				this.downloadUpdateProgressChangedDelegate = new SendOrPostCallback(this.ReportDownloadProgress);
				this.downloadUpdateCompletedDelegate = new SendOrPostCallback(this.AsyncDownloadUpdateCompleted);
				this.beginDownloadUpdatesCallback = new AsyncCallback(this.EndDownloadUpdatesCallback);
			}
		}

		private void ReleaseAsyncOperation() {
			this.asyncOperation = null;
		}

		private void DemandNotBusy() {
			if (this.IsBusy) {
				throw new InvalidOperationException(Resources.InvalidOperationException_LockedWhileOperationInProgress);
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. The document fetch runs on another pool thread while this
		/// one waits on formClosing, which the fetch's completion callback or CancelAsync sets.
		/// After a cancel, the shared downloader is told to stop and any result is ignored. The
		/// completion is always posted, and exceptions are caught and reported through the event
		/// arguments.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void CheckForUpdateWorker(bool backgroundCheck) {
			bool updateFound = false;
			Exception error = null;
			bool formCancelled = false;
			try {
				UpdateCheckWorker state = new UpdateCheckWorker(this);
				// Created before the fetch starts so the Cancel below targets the same downloader
				// that RunDocumentCheck uses.
				DownloadBase downloader = state.CreateUpdateDownloader();
				ThreadStart checkDelegate = new ThreadStart(state.RunDocumentCheck);

				using (this.formClosing = new ManualResetEvent(false)) {
					checkDelegate.BeginInvoke(new AsyncCallback(state.CompleteDownloaderCallback), checkDelegate);
					this.formClosing.WaitOne();
				}
				// Nulled after disposal. Late Set calls on the disposed event are caught by their
				// callers.
				this.formClosing = null;

				formCancelled = this.updatesCancelled;
				if (formCancelled) {
					downloader.Cancel();
				}

				if (!this.updatesCancelled) {
					if (state.error != null) {
						error = state.error;
					}
					else {
						updateFound = this.FindUpdates(state.document, backgroundCheck, ref error);
					}
				}
			}
			catch (Exception ex) {
				// Any failure clears the selection so a later download cannot use a stale update.
				this.currentUpdate = null;
				error = ex;
			}

			CheckForUpdateCompletedEventArgs args = new CheckForUpdateCompletedEventArgs(error, formCancelled,
				null, updateFound);
			// Posting completes the AsyncOperation on the captured context, where
			// AsyncCheckForUpdateCompleted releases it before raising the event.
			this.asyncOperation.PostOperationCompleted(this.checkForUpdateCompletedDelegate, args);
		}

		/// <summary>
		/// Turns a fetched document into the selected update and returns whether one was chosen. A
		/// missing document, or a document error flagged as FileMissing, means no update and no
		/// error; other document errors come back through ex. In the asynchronous path this runs on
		/// a worker thread, so UpdateFound handlers run off the UI thread.
		/// </summary>
		private bool FindUpdates(DirectorDocument document, bool backgroundCheck, ref Exception ex) {
			if (document == null) {
				this.currentUpdate = null;
				return false;
			}

			if (document.Error != null) {
				if (!document.FileMissing) {
					ex = document.Error;
				}
				this.currentUpdate = null;
				return false;
			}

			// Only a background check may pass a document whose UpdateType is Installing;
			// interactive and blocking checks reject it.
			if (!backgroundCheck && (document.UpdateType == UpdateStage.Installing)) {
				ex = new ValidationException(Resources.ValidationException_CannotManuallyProcessLimitedUpdate);
				this.currentUpdate = null;
				return false;
			}

			// The text is stored even when no update follows, for NoUpdateDisplayText and the
			// dialog summary.
			this.notAvailableText = document.NoUpdateDisplayText;
			List<UpdateInformation> information = new List<UpdateInformation>(document.AllowedUpdates);

			if (UpdateController.comparer == null) {
				UpdateController.comparer = new Comparison<UpdateInformation>(UpdateController.ReverseVersionComparison);
			}
			// Sorts in descending order, so versions 1.5, 2.1 and 2.0 become 2.1, 2.0 and 1.5, and
			// the first entry is the newest.
			information.Sort(UpdateController.comparer);

			this.availableUpdates = information.ToArray();

			UpdateInformation selectedUpdate = null;
			if (information.Count > 0) {
				// The newest update is offered as the default. A handler can pick another one, or
				// set SelectedUpdate to null, which makes the check report no update.
				UpdateFoundEventArgs foundEventArgs = new UpdateFoundEventArgs(availableUpdates, availableUpdates[0]);
				this.OnUpdateFound(foundEventArgs);
				selectedUpdate = foundEventArgs.SelectedUpdate;
			}

			this.currentUpdate = selectedUpdate;
			return (this.currentUpdate != null);
		}

		private void EndCheckForUpdatesCallback(IAsyncResult result) {
			CheckWorker checkForUpdateDelegate = (CheckWorker)result.AsyncState;
			// EndInvoke must be called for every BeginInvoke, and it rethrows on this pool thread
			// any exception that escaped the worker.
			checkForUpdateDelegate.EndInvoke(result);
		}

		private void AsyncCheckForUpdateCompleted(object operationState) {
			// Released before the event is raised so handlers can start the next operation, such
			// as a download, from inside the handler.
			this.ReleaseAsyncOperation();
			this.OnCheckForUpdateCompleted((CheckForUpdateCompletedEventArgs)(operationState));
		}

		/// <summary>
		/// Body of the asynchronous download, on a thread-pool thread. The actual transfer runs on
		/// another pool thread while this one waits on formClosing, which EndDownloadWorkerCallback
		/// or CancelAsync sets. The finally block unhooks progress and clears the downloader field
		/// whatever happens, and the completion is always posted.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void DownloadUpdateWorker() {
			Exception error = null;
			bool cancelled = false;
			try {
				this.currentUpdate.DownloadedFilePath = null;
				this.currentUpdate.UpdateType = UpdateStage.None;
				this.downloader = this.CreateUpdateDownloader();
				this.downloader.SetTempDirectory(this.PreferredDownloadPath);
				try {
					// Subscribed before the transfer starts so no early progress is missed.
					this.downloader.AddProgressHandler(new EventHandler<ProgressEventArgs>(this.HandleDownloadProgressChanged));

					DownloadWorker handlerDelegate = new DownloadWorker(this.DownloadUpdate);
					using (this.formClosing = new ManualResetEvent(false)) {
						handlerDelegate.BeginInvoke(this.downloader, new AsyncCallback(this.EndDownloadWorkerCallback), handlerDelegate);
						this.formClosing.WaitOne();
					}
					this.formClosing = null;

					// A cancel reaches the downloader only when the wait ended through CancelAsync
					// and the downloader was not cancelled already.
					if (this.updatesCancelled && !this.downloader.IsCancelled()) {
						this.downloader.Cancel();
					}

					if (this.downloader.IsCancelled()) {
						cancelled = true;
					}
					else if (this.downloader.GetError() != null) {
						error = this.downloader.GetError();
					}
					else {
						// On success, the temp path and the manifest's package type are recorded
						// for ValidateUpdate and ApplyUpdate.
						this.currentUpdate.DownloadedFilePath = this.downloader.GetTempFilePath();
						ReadUpdateTypeFromPackage(this.downloader.GetTempFilePath(), currentUpdate);
					}
				}
				finally {
					// The field is cleared before unhooking, so late progress events from this
					// downloader are dropped by the sender check. Removal uses a new delegate
					// instance, which still matches because delegates compare by target and
					// method.
					DownloadBase downloader = this.downloader;
					this.downloader = null;
					downloader.RemoveProgressHandler(new EventHandler<ProgressEventArgs>(this.HandleDownloadProgressChanged));
				}
			}
			catch (Exception ex) {
				this.currentUpdate = null;
				error = ex;
			}
			AsyncCompletedEventArgs args = new AsyncCompletedEventArgs(error, cancelled,
				null);
			this.asyncOperation.PostOperationCompleted(this.downloadUpdateCompletedDelegate, args);
		}

		/// <summary>
		/// Builds a downloader for the selected update's remote file, using the update-location
		/// credentials and the current proxy. currentUpdate must be set.
		/// </summary>
		private DownloadBase CreateUpdateDownloader() {
			return DownloadBase.Create(this, currentUpdate.RemoteUpdateFileLocation, updateLocationUserName,
				updateLocationPassword, updateLocationDomain, MessageKind.Notification, this.WebProxy);
		}

		private void DownloadUpdate(DownloadBase downloader) {
			downloader.DownloadFile();
		}

		private void HandleDownloadProgressChanged(object sender, ProgressEventArgs e) {
			if (sender != this.downloader) {
				return;
			}

			int percentage;
			// Percent complete, clamped to the range 0 to 100; an unknown or zero total reports 0.
			// For 512 of 2048 bytes, 512 times 100 divided by 2048 gives 25.
			if (e.GetTotalBytes() <= 0) {
				percentage = 0;
			}
			else {
				percentage = (int)Math.Min(Math.Max((e.GetBytesReceived() * 100) / e.GetTotalBytes(), 0), 100);
			}
			DownloadUpdateProgressChangedEventArgs args = new DownloadUpdateProgressChangedEventArgs(percentage, e.GetBytesReceived(), e.GetTotalBytes(), null);
			// Post rather than Send: the worker does not wait for the handler, and progress
			// arrives on the captured context.
			this.asyncOperation.Post(this.downloadUpdateProgressChangedDelegate, args);
		}

		/// <summary>
		/// Runs on the pool thread that finished the transfer. It ends the call and wakes
		/// DownloadUpdateWorker. The local copy and the ObjectDisposedException catch cover the
		/// case where the worker has already nulled or disposed the event.
		/// </summary>
		private void EndDownloadWorkerCallback(IAsyncResult result) {
			DownloadWorker worker = (DownloadWorker)result.AsyncState;
			worker.EndInvoke(result);

			ManualResetEvent formClosing = this.formClosing;
			if (formClosing != null) {
				try {
					formClosing.Set();
				}
				catch (ObjectDisposedException) {
				}
			}
		}

		private void EndDownloadUpdatesCallback(IAsyncResult result) {
			ThreadStart worker = (ThreadStart)result.AsyncState;
			worker.EndInvoke(result);
		}

		private void ReportDownloadProgress(object arg) {
			this.OnDownloadUpdateProgressChanged((DownloadUpdateProgressChangedEventArgs)(arg));
		}

		/// <summary>
		/// Uses the same release-then-raise order as the check completion.
		/// </summary>
		private void AsyncDownloadUpdateCompleted(object operationState) {
			this.ReleaseAsyncOperation();
			this.OnDownloadUpdateCompleted((AsyncCompletedEventArgs)(operationState));
		}

		/// <summary>
		/// Starts the launcher directly; workingFolder holds the launcher executable path built by
		/// ApplyUpdate. The launcher receives the Simple verb followed by the process name, the
		/// assembly location, the package path, the options as a number and the escaped argument
		/// string, each in quotes. UseShellExecute is false so the executable starts without the
		/// shell.
		/// </summary>
		private void ApplySimpleUpdate(string workingFolder, string packagePath, ApplyUpdateOptions options, string arguments) {
			ProcessStartInfo startInfo = new ProcessStartInfo(workingFolder);
			startInfo.Arguments = string.Format(CultureInfo.CurrentCulture,
				"Simple \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"", ProcessName, ProcessAssemblyLocation, packagePath, (Int32)(options), arguments
			);
			startInfo.UseShellExecute = false;

			try {
				Process.Start(startInfo);
			}
			catch (Win32Exception ex) {
				// A start failure becomes UpdateException, which UpdateInteractive shows as an
				// update failure. Other instances may already have exited by this point.
				throw new UpdateException(Resources.UpdateException_CannotStartLauncher, ex);
			}
		}

		/// <summary>
		/// Explicitly sets the assembly location of the host application.
		/// </summary>
		/// <param name="processName">The name of the process representing the host assembly. This is the process name with no path, extension, or process identifier.</param>
		/// <param name="assemblyLocation">The full path to the assembly of the host application.</param>
		public void OverrideHostProcessInfo(string processName, string assemblyLocation) {
			// Both values are required. Empty strings are accepted, but they make the properties
			// below fall back to the running process.
			if (processName == null) {
				throw new ArgumentNullException("processName");
			}
			else if (assemblyLocation == null) {
				throw new ArgumentNullException("assemblyLocation");
			}

			this.hostAssemblyLocation = assemblyLocation;
			this.hostProcessName = processName;
		}

		[Browsable(false)]
		public string HostAssemblyLocation {
			get {
				if (String.IsNullOrEmpty(this.hostAssemblyLocation)) {
					return this.ProcessAssemblyLocation;
				}
				return this.hostAssemblyLocation;
			}
		}

		[Browsable(false)]
		public string HostProcessName {
			get {
				if (String.IsNullOrEmpty(this.hostProcessName)) {
					return this.ProcessName;
				}
				return this.hostProcessName;
			}
		}

		private string ProcessName {
			get {
				// Uses the same fallback as HostProcessName: the override wins, otherwise the
				// current process's name is used.
				if ((this.hostProcessName != null) && (this.hostProcessName.Length != 0)) {
					return this.hostProcessName;
				}
				return Process.GetCurrentProcess().ProcessName;
			}
		}

		private string ProcessAssemblyLocation {
			get {
				// The location is resolved in this order: the override, then the entry assembly's
				// location, then the main module's file for a process without a managed entry
				// assembly. If none is found, UpdateException is thrown.
				if (!String.IsNullOrEmpty(this.hostAssemblyLocation)) {
					return this.hostAssemblyLocation;
				}

				Assembly processAssembly = System.Reflection.Assembly.GetEntryAssembly();
				if (processAssembly == null) {
					string modulePath = Process.GetCurrentProcess().MainModule.FileName;
					if (!String.IsNullOrEmpty(modulePath)) {
						return modulePath;
					}
					throw new UpdateException(Resources.UpdateException_CannotUpdateApplication, new InvalidOperationException(Resources.InvalidOperationException_CannotFindEntryAssembly));
				}
				return processAssembly.Location;
			}
		}

		/// <summary>
		/// Hands the update to an elevated service over .NET Remoting, then starts the launcher in
		/// its UI mode. Two fresh GUIDs name the cancel and update channels that both sides
		/// receive, and the service's integer result is forwarded to the launcher. The service
		/// types are reached by reflection from an assembly loaded at run time from the common
		/// program files folder.
		/// </summary>
		private void ApplyElevatedUpdate(string workingFolder, string packagePath, ApplyUpdateOptions options, string arguments) {
			string channelName;
			string messageName;
			string bootstrapPath;
			int serviceResult;

			Guid channelNameGuid = Guid.NewGuid();
			channelName = channelNameGuid.ToString();
			Guid messageNameGuid = Guid.NewGuid();
			messageName = messageNameGuid.ToString();

			bootstrapPath = Path.Combine(GetCommonFilesFolderPath(), @"AppLifeUpdateService\Ralbevio.AppLife.Update.Service.Core.dll");

			const string elevatedMessage = "ipc://AppLifeUpdate/ElevatedUpdate.rem";
			const string elevatedMessageClassName = "Ralbevio.AppLife.Update.Service.Core.ElevatedUpdate";
			const string elevatedMessageResultClassName = "Ralbevio.AppLife.Update.Service.Core.UpdateInfo";

			// Loaded outside the try, so a missing or unloadable service assembly surfaces as its
			// own exception rather than as UpdateException.
			Assembly assembly = Assembly.LoadFrom(bootstrapPath);

			try {
				Type elevatedMessageType = assembly.GetType(elevatedMessageClassName);
				// Activator.GetObject only builds a remoting proxy; the service is first contacted
				// by the PerformUpdate call.
				object otherProcess = Activator.GetObject(elevatedMessageType, elevatedMessage);
				object updateInformation = assembly.CreateInstance(elevatedMessageResultClassName);

				updateInformation.GetType().InvokeMember("LauncherLocation", BindingFlags.SetProperty, null, updateInformation, new object[] { workingFolder }, CultureInfo.InvariantCulture);
				updateInformation.GetType().InvokeMember("ProcessName", BindingFlags.SetProperty, null, updateInformation, new object[] { ProcessName }, CultureInfo.InvariantCulture);
				updateInformation.GetType().InvokeMember("UpdatePackageLocation", BindingFlags.SetProperty, null, updateInformation, new object[] { packagePath }, CultureInfo.InvariantCulture);
				// The path is normalized to the spelling the service has registered for it, if
				// any.
				updateInformation.GetType().InvokeMember("AppPath", BindingFlags.SetProperty, null, updateInformation, new object[] { GetCaseCorrectedPath(ProcessAssemblyLocation) }, CultureInfo.InvariantCulture);
				// The cancel channel value packs the channel GUID, the current culture name and
				// the UI culture name, separated by |. The update channel value packs its GUID and
				// the options as an invariant integer.
				updateInformation.GetType().InvokeMember("CancelChannelName", BindingFlags.SetProperty, null, updateInformation, new object[] { channelName + "|" + CultureInfo.CurrentCulture.Name + "|" + CultureInfo.CurrentUICulture.Name }, CultureInfo.InvariantCulture);
				updateInformation.GetType().InvokeMember("UpdateChannelName", BindingFlags.SetProperty, null, updateInformation,
					new object[] { messageName + "|" + ((int)(options)).ToString(CultureInfo.InvariantCulture) }, CultureInfo.InvariantCulture);
				updateInformation.GetType().InvokeMember("Signature", BindingFlags.SetProperty, null, updateInformation, new object[] { currentUpdate.Signature }, CultureInfo.InvariantCulture);

				serviceResult = (Int32)otherProcess.GetType().InvokeMember("PerformUpdate", BindingFlags.InvokeMethod, null, otherProcess, new object[] { updateInformation }, CultureInfo.InvariantCulture);
			}
			catch (Exception ex) {
				// Any failure in contacting the service or setting its properties is wrapped in
				// UpdateException.
				throw new UpdateException(Resources.UpdateException_CannotStartLauncher, ex);
			}

			// UI-mode arguments: process name, process assembly location, package path, the two
			// channel GUIDs unquoted, the service result, the options and the escaped arguments.
			ProcessStartInfo startInfo = new ProcessStartInfo(workingFolder);
			startInfo.Arguments = string.Format(CultureInfo.InvariantCulture,
				"UI \"{0}\" \"{1}\" \"{2}\" {3} {4} \"{5}\" \"{6}\" \"{7}\"",
				ProcessName, ProcessAssemblyLocation, packagePath, channelName, messageName,
				serviceResult.ToString(CultureInfo.InvariantCulture), (Int32)(options), arguments);
			startInfo.UseShellExecute = false;

			try {
				Process.Start(startInfo);
			}
			catch (Win32Exception ex) {
				throw new UpdateException(Resources.UpdateException_CannotStartLauncher, ex);
			}
		}

		/// <summary>
		/// Maps a path to the spelling stored for it under a registry key in HKEY_LOCAL_MACHINE.
		/// The base key's value names are opened as subkeys, and each Path value is compared,
		/// ignoring case, with the full form of the input, first as stored and then after its own
		/// normalization. On a match the registry spelling is returned; otherwise, or when the key
		/// is absent, the input comes back unchanged, not in its full form.
		/// </summary>
		private static string GetCaseCorrectedPath(string shortPath) {
			string path = Path.GetFullPath(shortPath);
			using (RegistryKeyWrapper baseKey = RegistryKeyWrapper.LocalMachine.OpenSubKey("Software\\TalviNor\\AppLifeUpdate\\ServiceKeys", false)) {
				if (baseKey == null) {
					return shortPath;
				}

				string[] keys = baseKey.GetValueNames();
				for (int index = 0; index < keys.Length; index++) {
					string keyName = keys[index];
					using (RegistryKeyWrapper appKey = baseKey.OpenSubKey(keyName, false)) {
						if (appKey == null) {
							continue;
						}

						string registryPath = appKey.GetValue("Path") as string;
						if (registryPath == null) {
							continue;
						}

						if (String.Compare(registryPath, path, StringComparison.OrdinalIgnoreCase) == 0) {
							return registryPath;
						}

						string registeredPath = null;
						try {
							// Registered paths that cannot be parsed are skipped rather than
							// failing the lookup.
							registeredPath = Path.GetFullPath(registryPath);
						}
						catch (ArgumentException) { }
						catch (System.Security.SecurityException) { }
						catch (NotSupportedException) { }
						catch (System.IO.PathTooLongException) { }

						if (registeredPath == null) {
							continue;
						}

						if (String.Compare(registeredPath, path, StringComparison.OrdinalIgnoreCase) == 0) {
							return registryPath;
						}
					}
				}
			}
			return shortPath;
		}

		/// <summary>
		/// Returns the common program files folder, preferring the 32-bit one. SHGetFolderPath
		/// returns 0 on success, and the other folder is tried only when the first call fails.
		/// </summary>
		private static string GetCommonFilesFolderPath() {
			const int CSIDL_PROGRAM_FILES_COMMON = 0x002b;
			const int CSIDL_PROGRAM_FILES_COMMONX86 = 0x002c;

			StringBuilder path = new StringBuilder(1025);
			if (NativeMethods.SHGetFolderPath(IntPtr.Zero, CSIDL_PROGRAM_FILES_COMMONX86, IntPtr.Zero, 0, path) == 0) {
				return path.ToString();
			}
			NativeMethods.SHGetFolderPath(IntPtr.Zero, CSIDL_PROGRAM_FILES_COMMON, IntPtr.Zero, 0, path);
			return path.ToString();
		}

		/// <summary>
		/// Shuts down the host process.
		/// </summary>
		/// <param name="fullShutdown">Should wait for all other instances to shutdown as well.</param>
		/// <returns><b>true</b> if the shutdown may proceed, or <b>false</b> if it was refused.</returns>
		private bool ShutdownHostProcess(bool fullShutdown) {
			// Other instances and ShutdownRequested handlers are asked first. A timeout throws. A
			// Completed result means someone refused, so false is returned; Cancelled means nobody
			// objected and the shutdown may go ahead.
			UpdateCheckResult response = this.ShutdownInstances(fullShutdown);

			if (response == UpdateCheckResult.TimedOut) {
				throw new InstanceShutdownException(Resources.InstanceShutdownTimeOut);
			}
			if (response == UpdateCheckResult.Completed) {
				return false;
			}

			// Without a full shutdown, this method does not wait for other instances.
			if (!fullShutdown) {
				return true;
			}

			int numProcesses;
			try {
				numProcesses = Process.GetProcessesByName(ProcessName).Length;
			}
			catch (System.InvalidOperationException ex) {
				throw new UpdateException(Resources.UpdateException_ShutdownFailed, ex);
			}

			// The count includes this process, so 1 means only this one is left.
			if (numProcesses == 1) {
				return true;
			}

			bool otherInstancesRunning = true;
			// Polls up to five times, 500 ms apart, which gives other instances about 2.5 seconds
			// to exit.
			for (int retries = 0; retries < 5; retries++) {
				numProcesses = Process.GetProcessesByName(ProcessName).Length;
				if (numProcesses == 1) {
					otherInstancesRunning = false;
					break;
				}
				System.Threading.Thread.Sleep(500);
			}

			if (!otherInstancesRunning) {
				return true;
			}

			// An administrator may proceed while other instances still run; anyone else gets
			// InstanceShutdownException.
			if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator)) {
				return true;
			}

			throw new InstanceShutdownException(Resources.MultipleInstancesOpen);
		}

		private UpdateCheckResult ShutdownInstances(bool fullShutdown) {
			return this.ipcMonitor.WaitForUserShutdown(fullShutdown);
		}

		/// <summary>
		/// Administrators always launch directly. Other users go through the elevated service only
		/// when AllowElevatedPrivileges is set, and that setting is also the answer when the
		/// identity check itself throws SecurityException.
		/// </summary>
		private bool UseElevatedUpdateService() {
			bool retVal;
			try {
				WindowsPrincipal currentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
				bool isAdmin = currentPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
				if (isAdmin) {
					retVal = false;
				}
				else {
					retVal = this.allowElevatedPrivileges;
				}
			}
			catch (System.Security.SecurityException) {
				retVal = this.allowElevatedPrivileges;
			}
			return retVal;
		}

		/// <summary>
		/// Writes an embedded resource out as the launcher executable. An existing file is deleted
		/// first; if it still exists afterwards, the existing copy is kept and nothing is written.
		/// The whole resource is read into memory before the file is created with FileMode.Create.
		/// </summary>
		private static void CopySignedExecutable(string deployFile, string sourceFile) {
			byte[] executableData;

			if (File.Exists(deployFile)) {
				UnsafeDeletePath(deployFile);
			}

			if (File.Exists(deployFile)) {
				return;
			}

			using (Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(sourceFile)) {
				executableData = new byte[manifestResourceStream.Length];
				manifestResourceStream.Read(executableData, 0, executableData.Length);
			}

			using (FileStream destinationFile = new FileStream(deployFile, FileMode.Create, FileAccess.Write)) {
				destinationFile.Write(executableData, 0, executableData.Length);
			}
		}

		/// <summary>
		/// Deletes a file, first clearing its read-only attribute when it is set. A missing file or
		/// folder ends the method without an error, and other IOExceptions while reading attributes
		/// are ignored. On an access error the attribute is cleared again and the delete is retried
		/// once; a second failure propagates.
		/// </summary>
		private static void UnsafeDeletePath(string path) {
			FileInfo fileInfo = new FileInfo(path);
			bool isReadOnly = false;
			try {
				isReadOnly = ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
			}
			catch (FileNotFoundException) {
				return;
			}
			catch (DirectoryNotFoundException) {
				return;
			}
			catch (System.IO.IOException) {
			}

			if (isReadOnly) {
				UnsafeSetAttributes(fileInfo);
			}

			try {
				fileInfo.Delete();
			}
			catch (UnauthorizedAccessException) {
				UnsafeSetAttributes(fileInfo);
				fileInfo.Delete();
			}
			catch (System.Security.SecurityException) {
				UnsafeSetAttributes(fileInfo);
				fileInfo.Delete();
			}
		}

		/// <summary>
		/// Clears only the read-only bit and keeps the other attributes. IO errors are ignored so
		/// the following delete reports the real failure.
		/// </summary>
		private static void UnsafeSetAttributes(FileInfo fileInfo) {
			try {
				fileInfo.Attributes = fileInfo.Attributes & (~FileAttributes.ReadOnly);
			}
			catch (FileNotFoundException) {
			}
			catch (DirectoryNotFoundException) {
			}
			catch (System.IO.IOException) {
			}
		}

		/// <summary>
		/// Raises UpdateDialogShowing with the sorted updates, the current selection and the
		/// no-update text, then returns whatever summary text the handlers leave in the arguments.
		/// </summary>
		internal string GetDialogSummaryText() {
			UpdateDialogShowingEventArgs args = new UpdateDialogShowingEventArgs(this.availableUpdates, this.currentUpdate, this.notAvailableText);
			this.OnUpdateDialogShowing(args);
			return args.DialogSummaryText;
		}

		private bool IsRunningInDesignMode() {
			if (this.DesignMode) {
				return true;
			}
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads Update.xml from the downloaded zip and records how the package is classed. The
		/// type attribute of the first UpdateExecutable element decides: trial gives Completed,
		/// limited gives Installing, and any other value, including a missing attribute, gives
		/// Downloading. Without a manifest or without that element the stage stays None.
		/// IsActionListUpdate is set only for Installing packages, true when the filename attribute
		/// names the engine UI executable and false otherwise. The listed IO and format errors are
		/// swallowed, and whatever was read up to that point is stored.
		/// </summary>
		private static void ReadUpdateTypeFromPackage(string packagePath, UpdateInformation update) {
			UpdateStage updateType = UpdateStage.None;
			bool? isActionListUpdate = null;
			try {
				using (Stream packageStream = File.Open(packagePath, FileMode.Open, FileAccess.Read, FileShare.Read)) {
					using (ZipReader zip = new ZipReader(packageStream)) {
						zip.LoadDirectory();
						string executableName = null;
						using (Stream manifestStream = OpenEntry(zip, "Update.xml")) {
							if (manifestStream != null) {
								XmlReaderSettings settings = new XmlReaderSettings();
								using (XmlReader reader = XmlReader.Create(manifestStream, settings)) {
									if (reader.ReadToFollowing("UpdateExecutable")) {
										string type = reader.GetAttribute("type");
										if (String.Compare(type, "trial", StringComparison.OrdinalIgnoreCase) == 0) {
											updateType = UpdateStage.Completed;
										}
										else if (String.Compare(type, "limited", StringComparison.OrdinalIgnoreCase) == 0) {
											updateType = UpdateStage.Installing;
										}
										else {
											updateType = UpdateStage.Downloading;
										}
										executableName = reader.GetAttribute("filename");
									}
								}
							}
						}

						if (updateType == UpdateStage.Installing) {
							isActionListUpdate = false;
							if ((executableName != null) && (String.Compare("Ralbevio.AppLife.Update.Engine.UI.exe", executableName, StringComparison.OrdinalIgnoreCase) == 0)) {
								isActionListUpdate = true;
							}
						}
					}
				}
			}
			catch (IOException) {
			}
			catch (UnauthorizedAccessException) {
			}
			catch (ArgumentException) {
			}
			catch (NotSupportedException) {
			}
			catch (BadImageFormatException) {
			}
			update.UpdateType = updateType;
			update.IsActionListUpdate = isActionListUpdate;
		}

		/// <summary>
		/// A linear scan for the first entry whose name matches, ignoring case; returns null when
		/// none does. The caller disposes the returned stream.
		/// </summary>
		private static Stream OpenEntry(ZipReader zip, string fileName) {
			foreach (ZipEntry entry in zip.Entries) {
				if (String.Compare(fileName, entry.FileName, StringComparison.OrdinalIgnoreCase) == 0) {
					return entry.Open();
				}
			}
			return null;
		}

		/// <summary>
		/// Each raiser reads Events directly rather than AsyncEvents, so during manual update mode
		/// only the handlers in Events are called. Progress handlers live under the
		/// syncCheckingField key.
		/// </summary>
		protected virtual void OnDownloadUpdateProgressChanged(DownloadUpdateProgressChangedEventArgs e) {
			DownloadUpdateProgressChangedEventHandler handler = (DownloadUpdateProgressChangedEventHandler)this.Events[syncCheckingField];
			if (handler != null) {
				handler(this, e);
			}
		}

		protected virtual void OnCheckForUpdateCompleted(CheckForUpdateCompletedEventArgs e) {
			CheckForUpdateCompletedEventHandler handler = (CheckForUpdateCompletedEventHandler)this.Events[syncDownloadingField];
			if (handler != null) {
				handler(this, e);
			}
		}

		protected virtual void OnDownloadUpdateCompleted(AsyncCompletedEventArgs e) {
			AsyncCompletedEventHandler handler = (AsyncCompletedEventHandler)this.Events[syncUpdatingField];
			if (handler != null) {
				handler(this, e);
			}
		}

		protected virtual void OnShutdownRequested(CancelEventArgs e) {
			CancelEventHandler handler = (CancelEventHandler)this.Events[shutdownRequestedField];
			if (handler != null) {
				handler(this, e);
			}
		}

		protected virtual void OnUpdateFound(UpdateFoundEventArgs e) {
			UpdateFoundEventHandler handler = (UpdateFoundEventHandler)this.Events[updateFoundField];
			if (handler != null) {
				handler(this, e);
			}
		}

		protected virtual void OnUpdateDialogShowing(UpdateDialogShowingEventArgs e) {
			UpdateDialogShowingEventHandler handler = (UpdateDialogShowingEventHandler)this.Events[updateDialogShowingField];
			if (handler != null) {
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when the progress of an asynchronous update download operation changes.
		/// </summary>
		public event DownloadUpdateProgressChangedEventHandler DownloadUpdateProgressChanged {
			// Public subscriptions go through AsyncEvents, so they land in the separate list while
			// a dialog runs. The internal events below always use Events.
			add { this.AsyncEvents.AddHandler(syncCheckingField, (Delegate)value); }
			remove { this.AsyncEvents.RemoveHandler(syncCheckingField, (Delegate)value); }
		}

		/// <summary>
		/// Occurs when an asynchronous routine to check for updates completes.
		/// </summary>
		public event CheckForUpdateCompletedEventHandler CheckForUpdateCompleted {
			add { this.AsyncEvents.AddHandler(syncDownloadingField, (Delegate)value); }
			remove { this.AsyncEvents.RemoveHandler(syncDownloadingField, (Delegate)value); }
		}

		/// <summary>
		/// Occurs when an asynchronous download operation completes.
		/// </summary>
		public event AsyncCompletedEventHandler DownloadUpdateCompleted {
			add { this.AsyncEvents.AddHandler(syncUpdatingField, (Delegate)value); }
			remove { this.AsyncEvents.RemoveHandler(syncUpdatingField, (Delegate)value); }
		}

		/// <summary>
		/// Occurs when the host application is about to shutdown to allow the installation/execution of an update.
		/// </summary>
		public event CancelEventHandler ShutdownRequested {
			// These three events are not set aside by manual update mode, so their subscribers are
			// raised while dialogs run as well.
			add { this.Events.AddHandler(shutdownRequestedField, (Delegate)value); }
			remove { this.Events.RemoveHandler(shutdownRequestedField, (Delegate)value); }
		}

		/// <summary>
		/// Occurs when an update to the host application has been found and is available for download.
		/// </summary>
		public event UpdateFoundEventHandler UpdateFound {
			add { this.Events.AddHandler(updateFoundField, (Delegate)value); }
			remove { this.Events.RemoveHandler(updateFoundField, (Delegate)value); }
		}

		/// <summary>
		/// Occurs when a dialog box is about to be shown with information about available updates for the host application.
		/// </summary>
		public event UpdateDialogShowingEventHandler UpdateDialogShowing {
			add { this.Events.AddHandler(updateDialogShowingField, (Delegate)value); }
			remove { this.Events.RemoveHandler(updateDialogShowingField, (Delegate)value); }
		}

		/// <summary>
		/// These share keys with the public events but always write to Events, so during manual
		/// update mode they are the only ones raised.
		/// </summary>
		internal event DownloadUpdateProgressChangedEventHandler DownloadUpdateProgressChangedInternal {
			add { this.Events.AddHandler(syncCheckingField, (Delegate)value); }
			remove { this.Events.RemoveHandler(syncCheckingField, (Delegate)value); }
		}

		internal event CheckForUpdateCompletedEventHandler CheckForUpdateCompletedInternal {
			add { this.Events.AddHandler(syncDownloadingField, (Delegate)value); }
			remove { this.Events.RemoveHandler(syncDownloadingField, (Delegate)value); }
		}

		internal event AsyncCompletedEventHandler DownloadUpdateCompletedInternal {
			add { this.Events.AddHandler(syncUpdatingField, (Delegate)value); }
			remove { this.Events.RemoveHandler(syncUpdatingField, (Delegate)value); }
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Negating CompareTo gives descending order: comparing 2.0 with 2.1 returns 1, which puts
		/// 2.1 first.
		/// </summary>
		private static int ReverseVersionComparison(UpdateInformation a, UpdateInformation b) {
			return -a.Version.CompareTo(b.Version);
		}

		/// <summary>
		/// Holds one document fetch: the downloader it uses, the resulting document and any error.
		/// The fields are public so the controller can read them after the fetch finishes.
		/// </summary>
		private class UpdateCheckWorker {
			public DirectorDocument document;
			public Exception error;

			private UpdateController owner;
			private DownloadBase downloader;

			public UpdateCheckWorker(UpdateController owner) {
				this.owner = owner;
			}

			/// <summary>
			/// Created once and cached, so the controller's Cancel and the fetch share the same
			/// downloader.
			/// </summary>
			public DownloadBase CreateUpdateDownloader() {
				if (this.downloader == null) {
					this.downloader = DirectorDocument.CreateUpdateDownloader(this.owner);
				}
				return this.downloader;
			}

			/// <summary>
			/// Catches every exception so a failed fetch is reported through error instead of
			/// ending the pool thread; document stays null on failure.
			/// </summary>
			[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
			public void RunDocumentCheck() {
				try {
					this.document = new DirectorDocument(
						this.owner,
						this.CreateUpdateDownloader()
					);
				}
				catch (Exception ex) {
					this.error = ex;
				}
			}

			/// <summary>
			/// Completion callback on the fetching pool thread. It ends the call, then wakes
			/// CheckForUpdateWorker through the owner's formClosing, ignoring an event that is
			/// already disposed.
			/// </summary>
			[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
			public void CompleteDownloaderCallback(IAsyncResult result) {
				ThreadStart worker = (ThreadStart)result.AsyncState;
				try {
					worker.EndInvoke(result);
				}
				catch (Exception ex) {
					this.error = ex;
				}

				ManualResetEvent formClosing = this.owner.formClosing;
				if (formClosing != null) {
					try {
						formClosing.Set();
					}
					catch (ObjectDisposedException) {
					}
				}
			}
		}

		/// <summary>
		/// Exchanges shutdown requests with other instances that share the application id. A
		/// dedicated STA thread owns a message window that receives the IPC messages, and
		/// ShutdownRequested is marshalled from that thread to the thread that created the
		/// controller. The controller is held through a weak reference, so the monitor does not
		/// keep it alive.
		/// </summary>
		private class UpdateIpcMonitor : IDisposable {
			private WeakReference controller;
			private Thread monitorThread;
			private IpcMessageWindow messageWindow;
			private Guid applicationGuid;
			private volatile IpcCounters counters;
			/// <summary>
			/// Volatile because it is written on the pool thread that publishes and read by the
			/// waiting caller; -1 means not yet sent.
			/// </summary>
			private volatile int recipientCount;
			/// <summary>
			/// Captures the constructing thread's synchronization context. ShutdownRequested for
			/// requests from other instances is posted through it.
			/// </summary>
			private AsyncOperation mainUIThreadOperation;

			internal UpdateIpcMonitor(UpdateController owner, bool createIpcUpdateModeServer) {
				this.controller = new WeakReference(owner);
				if (createIpcUpdateModeServer && Environment.OSVersion.Platform != PlatformID.Win32NT) {
					// Mono's X11 driver shares one display connection between threads: a second
					// message loop takes the events another thread waits for (a scrolled list then
					// hangs the program), so there no monitor thread runs; NativeIpcForm runs the
					// messages sent to this window on the sender's thread.
					this.messageWindow = new IpcMessageWindow();
					this.messageWindow.CreateHandle(new CreateParams());
					this.messageWindow.AddMessageHandler(new IpcMessageReceivedEventHandler(this.ManualUpdateMessageHandler));
				}
				else if (createIpcUpdateModeServer) {
					this.monitorThread = new Thread(new ParameterizedThreadStart(this.IpcThreadProc));
					this.monitorThread.SetApartmentState(ApartmentState.STA);
					this.monitorThread.Name = "AppLife Update Controller IPC Monitor Thread";

					// The constructor blocks until the message window exists, so messageWindow is
					// set before any caller can post to it.
					using (ManualResetEvent handleCreatedEvent = new ManualResetEvent(false)) {
						this.monitorThread.Start(handleCreatedEvent);
						handleCreatedEvent.WaitOne();
					}
					this.mainUIThreadOperation = AsyncOperationManager.CreateOperation(this);
				}
			}

			internal void PostIdentifiers(Guid oldId, Guid newId) {
				// The id is stored at once for WaitForUserShutdown, while the channel change runs
				// on the monitor thread, where the window lives.
				this.applicationGuid = newId;
				if (this.messageWindow != null) {
					this.messageWindow.PostCallbackWithState(new ParameterizedThreadStart(this.SetIpcAppGuid), new KeyValuePair<Guid, Guid>(oldId, newId));
				}
			}

			/// <summary>
			/// Broadcasts a shutdown request on this application's channel and decides the outcome.
			/// Publishing runs on a pool thread and has up to 60 seconds to finish; a timeout, or
			/// fewer counted responses than reported recipients, gives TimedOut. A refusal from any
			/// instance gives Completed. Otherwise this instance's own ShutdownRequested is raised
			/// on the calling thread, giving Cancelled if nobody cancels and Completed if a handler
			/// does.
			/// </summary>
			internal UpdateCheckResult WaitForUserShutdown(bool fullShutdown) {
				SerializedWindowMessenger publisher = this.messageWindow.GetChannelManager().GetMessenger(this.applicationGuid.ToString());
				// Fresh counters for each request. ManualUpdateMessageHandler counts the responses
				// on the monitor thread.
				this.counters = new IpcCounters();

				using (ManualResetEvent messageSentFlag = new ManualResetEvent(false)) {
					IpcRequestCallback sendMessageDelegate = new IpcRequestCallback(this.PublishMessage);
					this.recipientCount = -1;
					sendMessageDelegate.BeginInvoke(publisher, messageSentFlag, fullShutdown, new AsyncCallback(this.PublishMessageCallback),
						sendMessageDelegate);

					if (!messageSentFlag.WaitOne(60000, false)) {
						return UpdateCheckResult.TimedOut;
					}

					// A response still missing when sending returns counts as a timeout; for
					// example, 3 recipients reported with only 2 responses handled gives TimedOut.
					if ((this.recipientCount != -1) && (this.counters.handledCount < this.recipientCount)) {
						return UpdateCheckResult.TimedOut;
					}
				}

				if (this.counters.pendingCount > 0) {
					return UpdateCheckResult.Completed;
				}

				// A controller that has been garbage-collected is treated like a refusal.
				UpdateController owner = (UpdateController)this.controller.Target;
				if (owner == null) {
					return UpdateCheckResult.Completed;
				}

				CancelEventArgs cancelEventArgs = new CancelEventArgs();
				owner.OnShutdownRequested(cancelEventArgs);
				if (!cancelEventArgs.Cancel) {
					return UpdateCheckResult.Cancelled;
				}
				else {
					return UpdateCheckResult.Completed;
				}
			}

			private void PublishMessage(SerializedWindowMessenger messenger, ManualResetEvent sentMessageEvent, bool wait) {
				// SerializeAndSend returns the number of recipients, which is stored before the
				// event is set so the waiter sees it. The event may already be disposed if the
				// waiter timed out.
				this.recipientCount = messenger.SerializeAndSend(new IpcAppControlMessage(wait));

				try {
					sentMessageEvent.Set();
				}
				catch (ObjectDisposedException) {
				}
			}

			private void PublishMessageCallback(IAsyncResult result) {
				IpcRequestCallback asyncDelegate = (IpcRequestCallback)result.AsyncState;
				asyncDelegate.EndInvoke(result);
			}

			/// <summary>
			/// Runs on the monitor thread for every IPC message, and messages on other channels are
			/// ignored. Responses are counted, and refusals are also counted as pending. Anything
			/// else is a request from another instance: ShutdownRequested is raised on the UI
			/// thread while this thread waits, the answer is sent back, and if the request asked
			/// for a full shutdown and nobody cancelled, this process exits.
			/// </summary>
			private void ManualUpdateMessageHandler(object sender, IpcMessageEventArgs e) {
				string channelName = this.applicationGuid.ToString();

				if (e.GetChannelName() != channelName) {
					return;
				}

				IpcAppControlResponse response = e.GetContent() as IpcAppControlResponse;
				if (response != null) {
					if (this.counters != null) {
						this.counters.handledCount++;
						if (response.IsCancelled()) {
							this.counters.pendingCount++;
						}
					}
					return;
				}

				CancelEventArgs cancelEventArgs = new CancelEventArgs();
				bool exitRequested = (e.GetContent() as IpcAppControlMessage).Wait;

				if (this.mainUIThreadOperation != null) {
					ShutdownRequest request = new ShutdownRequest(cancelEventArgs);
					this.mainUIThreadOperation.Post(new SendOrPostCallback(this.ui_ProcessAppControlMessage), request);
					// Blocks the monitor thread until the UI thread has run the handler and set
					// the event.
					request.completedEvent.WaitOne();
					request.Dispose();
				}

				bool cancelled = cancelEventArgs.Cancel;
				IpcAppControlResponse ipcAppControlResponse = new IpcAppControlResponse(cancelled);
				this.messageWindow.GetChannelManager().GetMessenger(channelName).SerializeAndSend(ipcAppControlResponse);

				if (exitRequested && !cancelled) {
					Environment.Exit(0);
				}
			}

			/// <summary>
			/// Runs on the UI thread through the captured context. The event is always set, so the
			/// monitor thread is released even when the controller is gone.
			/// </summary>
			private void ui_ProcessAppControlMessage(object state) {
				ShutdownRequest request = (ShutdownRequest)(state);

				UpdateController owner = (UpdateController)this.controller.Target;
				if (owner != null) {
					owner.OnShutdownRequested(request.cancelArgs);
				}

				request.completedEvent.Set();
			}

			private void SetIpcAppGuid(object arg) {
				KeyValuePair<Guid, Guid> ids = (KeyValuePair<Guid, Guid>)(arg);

				if (ids.Key != Guid.Empty) {
					this.messageWindow.GetChannelManager().RemoveChannel(ids.Key.ToString());
				}

				if (ids.Value != Guid.Empty) {
					this.messageWindow.GetChannelManager().AddChannel(ids.Value.ToString());
				}
			}

			/// <summary>
			/// Body of the monitor thread. The window is created here so its messages are
			/// dispatched on this thread; the constructor is then released, and the message loop
			/// runs until SendExitRequest calls ExitThread.
			/// </summary>
			private void IpcThreadProc(object arg) {
				ManualResetEvent handleCreatedEvent = (ManualResetEvent)arg;
				this.messageWindow = new IpcMessageWindow();
				this.messageWindow.CreateHandle(new CreateParams());
				this.messageWindow.AddMessageHandler(new IpcMessageReceivedEventHandler(this.ManualUpdateMessageHandler));

				handleCreatedEvent.Set();
				System.Windows.Forms.Application.Run();
			}

			private void SendExitRequest(object arg) {
				System.Windows.Forms.Application.ExitThread();
			}

			#region IDisposable Members

			/// <summary>
			/// Unhooks the handler, then ends the monitor thread's message loop. The exit callback
			/// is sent synchronously, so it runs before the window is disposed. Nothing happens
			/// when the monitor was built without its thread.
			/// </summary>
			public void Dispose() {
				if (this.messageWindow != null) {
					this.messageWindow.RemoveMessageHandler(new IpcMessageReceivedEventHandler(this.ManualUpdateMessageHandler));
					if (this.monitorThread != null) {
						this.messageWindow.PostCallback(new ParameterizedThreadStart(this.SendExitRequest));
					}
					this.messageWindow.Dispose();
				}
			}

			#endregion

			/// <summary>
			/// Pairs the event arguments with an event that the monitor thread waits on.
			/// </summary>
			private class ShutdownRequest : IDisposable {
				public ManualResetEvent completedEvent;
				public CancelEventArgs cancelArgs;

				public ShutdownRequest(CancelEventArgs e) {
					this.cancelArgs = e;
					this.completedEvent = new ManualResetEvent(false);
				}

				#region IDisposable Members

				public void Dispose() {
					this.completedEvent.Close();
				}

				#endregion
			}

			/// <summary>
			/// Tallies for one request: handledCount counts every response, and pendingCount counts
			/// the responses that refused.
			/// </summary>
			private class IpcCounters {
				public volatile int pendingCount;
				public volatile int handledCount;

				public IpcCounters() {
				}
			}

			/// <summary>
			/// A hidden window that runs queued callbacks on its own thread. Callers enqueue under
			/// a lock and send a private message, and WndProc drains the queue.
			/// </summary>
			private class IpcMessageWindow : NativeIpcForm {
				private const int WM_UPDATE_THREADPROC = 1024;

				private Queue<QueuedCall> dispatchQueue;

				public IpcMessageWindow() {
					this.dispatchQueue = new Queue<QueuedCall>();
				}

				public void PostCallback(ParameterizedThreadStart callback) {
					this.PostCallbackWithState(callback, null);
				}

				/// <summary>
				/// SendMessage is synchronous, so the callback has already run on the window's
				/// thread when this method returns, despite its name.
				/// </summary>
				public void PostCallbackWithState(ParameterizedThreadStart callback, object arg) {
					lock (dispatchQueue) {
						this.dispatchQueue.Enqueue(new QueuedCall(callback, arg));
					}

					NativeMethods.SendMessage(new HandleRef(this, this.Handle), WM_UPDATE_THREADPROC, IntPtr.Zero, IntPtr.Zero);
				}

				protected override void WndProc(ref Message m) {
					if (m.Msg == WM_UPDATE_THREADPROC) {
						// The lock is held while callbacks run, so other threads that enqueue wait
						// until the queue is drained. Because the lock is re-entrant, a callback
						// on this thread may enqueue more.
						lock (dispatchQueue) {
							while (dispatchQueue.Count > 0) {
								QueuedCall call = dispatchQueue.Dequeue();
								call.callback.Invoke(call.state);
							}
						}
					}

					base.WndProc(ref m);
				}

				private class QueuedCall {
					public ParameterizedThreadStart callback;
					public object state;

					public QueuedCall(ParameterizedThreadStart callback, object state) {
						this.callback = callback;
						this.state = state;
					}
				}
			}

			private delegate void IpcRequestCallback(SerializedWindowMessenger messenger, ManualResetEvent sentMessageEvent, bool wait);
		}

		/// <summary>
		/// The outcome of WaitForUserShutdown as ShutdownHostProcess reads it: Cancelled lets the
		/// shutdown go ahead, Completed means someone refused, and TimedOut throws
		/// InstanceShutdownException.
		/// </summary>
		private enum UpdateCheckResult {
			Cancelled = 0,
			Completed = 1,
			TimedOut = 2,
		}

		/// <summary>
		/// Delegate shapes used with BeginInvoke to run the download and the check on pool threads.
		/// </summary>
		private delegate void DownloadWorker(DownloadBase downloader);

		private delegate void CheckWorker(bool backgroundCheck);
	}
}

namespace Ralbevio.AppLife.Update.Controller.Properties
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Ralbevio.AppLife.Update.Controller.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string Aborted {
            get {
                return ResourceManager.GetString("Aborted", resourceCulture);
            }
        }
        internal static string AppIdNotMatch {
            get {
                return ResourceManager.GetString("AppIdNotMatch", resourceCulture);
            }
        }
        internal static string ArgumentException_CannotAutoCloseWithNoWindow {
            get {
                return ResourceManager.GetString("ArgumentException_CannotAutoCloseWithNoWindow", resourceCulture);
            }
        }
        internal static string ArgumentException_InvalidSelectedUpdate {
            get {
                return ResourceManager.GetString("ArgumentException_InvalidSelectedUpdate", resourceCulture);
            }
        }
        internal static string ArgumentException_NameRequired {
            get {
                return ResourceManager.GetString("ArgumentException_NameRequired", resourceCulture);
            }
        }
        internal static string Category_ProjectSettings {
            get {
                return ResourceManager.GetString("Category_ProjectSettings", resourceCulture);
            }
        }
        internal static string Category_ProxySettings {
            get {
                return ResourceManager.GetString("Category_ProxySettings", resourceCulture);
            }
        }
        internal static string Category_UpdateSettings {
            get {
                return ResourceManager.GetString("Category_UpdateSettings", resourceCulture);
            }
        }
        internal static string Category_VerificationSettings {
            get {
                return ResourceManager.GetString("Category_VerificationSettings", resourceCulture);
            }
        }
        internal static string CheckForUpdatesForm_ErrorDetail {
            get {
                return ResourceManager.GetString("CheckForUpdatesForm_ErrorDetail", resourceCulture);
            }
        }
        internal static string CheckForUpdatesForm_ErrorMain {
            get {
                return ResourceManager.GetString("CheckForUpdatesForm_ErrorMain", resourceCulture);
            }
        }
        internal static string CheckForUpdatesForm_NoUpdateDetail {
            get {
                return ResourceManager.GetString("CheckForUpdatesForm_NoUpdateDetail", resourceCulture);
            }
        }
        internal static string CheckForUpdatesForm_NoUpdateMain {
            get {
                return ResourceManager.GetString("CheckForUpdatesForm_NoUpdateMain", resourceCulture);
            }
        }
        internal static string CheckForUpdatesForm_UpdateFoundMain {
            get {
                return ResourceManager.GetString("CheckForUpdatesForm_UpdateFoundMain", resourceCulture);
            }
        }
        internal static string Description_AddCredentialsToAutoDetectProxy {
            get {
                return ResourceManager.GetString("Description_AddCredentialsToAutoDetectProxy", resourceCulture);
            }
        }
        internal static string Description_AllowElevatedPrivileges {
            get {
                return ResourceManager.GetString("Description_AllowElevatedPrivileges", resourceCulture);
            }
        }
        internal static string Description_ApplicationId {
            get {
                return ResourceManager.GetString("Description_ApplicationId", resourceCulture);
            }
        }
        internal static string Description_AutoCopyCommandLine {
            get {
                return ResourceManager.GetString("Description_AutoCopyCommandLine", resourceCulture);
            }
        }
        internal static string Description_AutoDetectProxy {
            get {
                return ResourceManager.GetString("Description_AutoDetectProxy", resourceCulture);
            }
        }
        internal static string Description_BypassProxyOnLocal {
            get {
                return ResourceManager.GetString("Description_BypassProxyOnLocal", resourceCulture);
            }
        }
        internal static string Description_ControlledRolloutEnabled {
            get {
                return ResourceManager.GetString("Description_ControlledRolloutEnabled", resourceCulture);
            }
        }
        internal static string Description_ControlledRolloutHours {
            get {
                return ResourceManager.GetString("Description_ControlledRolloutHours", resourceCulture);
            }
        }
        internal static string Description_PreferredDownloadPath {
            get {
                return ResourceManager.GetString("Description_PreferredDownloadPath", resourceCulture);
            }
        }
        internal static string Description_ProxyAddress {
            get {
                return ResourceManager.GetString("Description_ProxyAddress", resourceCulture);
            }
        }
        internal static string Description_ProxyDomain {
            get {
                return ResourceManager.GetString("Description_ProxyDomain", resourceCulture);
            }
        }
        internal static string Description_ProxyPassword {
            get {
                return ResourceManager.GetString("Description_ProxyPassword", resourceCulture);
            }
        }
        internal static string Description_ProxyUseDefaultCredentials {
            get {
                return ResourceManager.GetString("Description_ProxyUseDefaultCredentials", resourceCulture);
            }
        }
        internal static string Description_ProxyUserName {
            get {
                return ResourceManager.GetString("Description_ProxyUserName", resourceCulture);
            }
        }
        internal static string Description_PublicKeyToken {
            get {
                return ResourceManager.GetString("Description_PublicKeyToken", resourceCulture);
            }
        }
        internal static string Description_UpdateLocation {
            get {
                return ResourceManager.GetString("Description_UpdateLocation", resourceCulture);
            }
        }
        internal static string Description_UpdateLocationDomain {
            get {
                return ResourceManager.GetString("Description_UpdateLocationDomain", resourceCulture);
            }
        }
        internal static string Description_UpdateLocationPassword {
            get {
                return ResourceManager.GetString("Description_UpdateLocationPassword", resourceCulture);
            }
        }
        internal static string Description_UpdateLocationUserName {
            get {
                return ResourceManager.GetString("Description_UpdateLocationUserName", resourceCulture);
            }
        }
        internal static string Description_UseHostAssemblyVersion {
            get {
                return ResourceManager.GetString("Description_UseHostAssemblyVersion", resourceCulture);
            }
        }
        internal static string Description_Version {
            get {
                return ResourceManager.GetString("Description_Version", resourceCulture);
            }
        }
        internal static string DocumentValidation_CannotFindAppId {
            get {
                return ResourceManager.GetString("DocumentValidation_CannotFindAppId", resourceCulture);
            }
        }
        internal static string DownloadException_DirectorIO {
            get {
                return ResourceManager.GetString("DownloadException_DirectorIO", resourceCulture);
            }
        }
        internal static string DownloadException_HttpSecurity {
            get {
                return ResourceManager.GetString("DownloadException_HttpSecurity", resourceCulture);
            }
        }
        internal static string DownloadException_InvalidHttpUri {
            get {
                return ResourceManager.GetString("DownloadException_InvalidHttpUri", resourceCulture);
            }
        }
        internal static string DownloadException_ReadHttp {
            get {
                return ResourceManager.GetString("DownloadException_ReadHttp", resourceCulture);
            }
        }
        internal static string DownloadException_ReadHttpLength {
            get {
                return ResourceManager.GetString("DownloadException_ReadHttpLength", resourceCulture);
            }
        }
        internal static string DownloadException_Unknown {
            get {
                return ResourceManager.GetString("DownloadException_Unknown", resourceCulture);
            }
        }
        internal static string DownloadStatusText {
            get {
                return ResourceManager.GetString("DownloadStatusText", resourceCulture);
            }
        }
        internal static string DownloadStatusText_NoTotal {
            get {
                return ResourceManager.GetString("DownloadStatusText_NoTotal", resourceCulture);
            }
        }
        internal static string DownloadUpdateForm_ErrorDetail {
            get {
                return ResourceManager.GetString("DownloadUpdateForm_ErrorDetail", resourceCulture);
            }
        }
        internal static string DownloadUpdateForm_ErrorMain {
            get {
                return ResourceManager.GetString("DownloadUpdateForm_ErrorMain", resourceCulture);
            }
        }
        internal static string Form_Close {
            get {
                return ResourceManager.GetString("Form_Close", resourceCulture);
            }
        }
        internal static string Form_HideDetails {
            get {
                return ResourceManager.GetString("Form_HideDetails", resourceCulture);
            }
        }
        internal static string Form_ShowDetails {
            get {
                return ResourceManager.GetString("Form_ShowDetails", resourceCulture);
            }
        }
        internal static string HostAssemblyVersion {
            get {
                return ResourceManager.GetString("HostAssemblyVersion", resourceCulture);
            }
        }
        internal static string InstanceShutdownTimeOut {
            get {
                return ResourceManager.GetString("InstanceShutdownTimeOut", resourceCulture);
            }
        }
        internal static string InvalidDownloadPath_Format {
            get {
                return ResourceManager.GetString("InvalidDownloadPath_Format", resourceCulture);
            }
        }
        internal static string InvalidDownloadPath_Scheme {
            get {
                return ResourceManager.GetString("InvalidDownloadPath_Scheme", resourceCulture);
            }
        }
        internal static string InvalidOperationException_AsyncOperationInProgress {
            get {
                return ResourceManager.GetString("InvalidOperationException_AsyncOperationInProgress", resourceCulture);
            }
        }
        internal static string InvalidOperationException_CannotFindEntryAssembly {
            get {
                return ResourceManager.GetString("InvalidOperationException_CannotFindEntryAssembly", resourceCulture);
            }
        }
        internal static string InvalidOperationException_CannotSaveUpdateWithoutCurrent {
            get {
                return ResourceManager.GetString("InvalidOperationException_CannotSaveUpdateWithoutCurrent", resourceCulture);
            }
        }
        internal static string InvalidOperationException_CannotUpdateUnmanagedApplication {
            get {
                return ResourceManager.GetString("InvalidOperationException_CannotUpdateUnmanagedApplication", resourceCulture);
            }
        }
        internal static string InvalidOperationException_LockedWhileOperationInProgress {
            get {
                return ResourceManager.GetString("InvalidOperationException_LockedWhileOperationInProgress", resourceCulture);
            }
        }
        internal static string InvalidOperationException_NoDataForDownloadedStream {
            get {
                return ResourceManager.GetString("InvalidOperationException_NoDataForDownloadedStream", resourceCulture);
            }
        }
        internal static string InvalidOperationException_NotInStreamMode {
            get {
                return ResourceManager.GetString("InvalidOperationException_NotInStreamMode", resourceCulture);
            }
        }
        internal static string InvalidOperationException_NoUpdateDownloadedToValidate {
            get {
                return ResourceManager.GetString("InvalidOperationException_NoUpdateDownloadedToValidate", resourceCulture);
            }
        }
        internal static string InvalidOperationException_NoUpdateInformationToDownload {
            get {
                return ResourceManager.GetString("InvalidOperationException_NoUpdateInformationToDownload", resourceCulture);
            }
        }
        internal static string InvalidOperationException_NoUpdateInformationToValidate {
            get {
                return ResourceManager.GetString("InvalidOperationException_NoUpdateInformationToValidate", resourceCulture);
            }
        }
        internal static string InvalidOperationException_RegistryValueKindValueMismatch {
            get {
                return ResourceManager.GetString("InvalidOperationException_RegistryValueKindValueMismatch", resourceCulture);
            }
        }
        internal static string InvalidOperationException_UnknownRegistryValueKind {
            get {
                return ResourceManager.GetString("InvalidOperationException_UnknownRegistryValueKind", resourceCulture);
            }
        }
        internal static string InvalidOperationException_UnlicensedUpdateType {
            get {
                return ResourceManager.GetString("InvalidOperationException_UnlicensedUpdateType", resourceCulture);
            }
        }
        internal static string MultipleInstancesOpen {
            get {
                return ResourceManager.GetString("MultipleInstancesOpen", resourceCulture);
            }
        }
        internal static string MustBeSerializable {
            get {
                return ResourceManager.GetString("MustBeSerializable", resourceCulture);
            }
        }
        internal static string ObjectHasBeenDisposed {
            get {
                return ResourceManager.GetString("ObjectHasBeenDisposed", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_Description {
            get {
                return ResourceManager.GetString("PasteProjectSettings_Description", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_Error_ClipboardFailed {
            get {
                return ResourceManager.GetString("PasteProjectSettings_Error_ClipboardFailed", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_Error_NoSettingsOnClipboard {
            get {
                return ResourceManager.GetString("PasteProjectSettings_Error_NoSettingsOnClipboard", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_Error_PropertyNotFound {
            get {
                return ResourceManager.GetString("PasteProjectSettings_Error_PropertyNotFound", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_Error_PropertyNotInTable {
            get {
                return ResourceManager.GetString("PasteProjectSettings_Error_PropertyNotInTable", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_Success {
            get {
                return ResourceManager.GetString("PasteProjectSettings_Success", resourceCulture);
            }
        }
        internal static string PasteProjectSettings_TransactionDescription {
            get {
                return ResourceManager.GetString("PasteProjectSettings_TransactionDescription", resourceCulture);
            }
        }
        internal static string ThrowMeNotNull {
            get {
                return ResourceManager.GetString("ThrowMeNotNull", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap TinyUpdateLogo {
            get {
                object obj = ResourceManager.GetObject("TinyUpdateLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ToolboxCompanyName {
            get {
                return ResourceManager.GetString("ToolboxCompanyName", resourceCulture);
            }
        }
        internal static string ToolboxComponentType {
            get {
                return ResourceManager.GetString("ToolboxComponentType", resourceCulture);
            }
        }
        internal static string ToolboxDescription {
            get {
                return ResourceManager.GetString("ToolboxDescription", resourceCulture);
            }
        }
        internal static string TrialForm_AutoClose {
            get {
                return ResourceManager.GetString("TrialForm_AutoClose", resourceCulture);
            }
        }
        internal static string UpdateException_CannotExtractLauncher {
            get {
                return ResourceManager.GetString("UpdateException_CannotExtractLauncher", resourceCulture);
            }
        }
        internal static string UpdateException_CannotStartLauncher {
            get {
                return ResourceManager.GetString("UpdateException_CannotStartLauncher", resourceCulture);
            }
        }
        internal static string UpdateException_CannotUpdateApplication {
            get {
                return ResourceManager.GetString("UpdateException_CannotUpdateApplication", resourceCulture);
            }
        }
        internal static string UpdateException_LimitedElevatedUpdate {
            get {
                return ResourceManager.GetString("UpdateException_LimitedElevatedUpdate", resourceCulture);
            }
        }
        internal static string UpdateException_LimitedNonActionListUpdate {
            get {
                return ResourceManager.GetString("UpdateException_LimitedNonActionListUpdate", resourceCulture);
            }
        }
        internal static string UpdateException_ShutdownFailed {
            get {
                return ResourceManager.GetString("UpdateException_ShutdownFailed", resourceCulture);
            }
        }
        internal static string UpdateInteractive_ShutdownCancelledMessage {
            get {
                return ResourceManager.GetString("UpdateInteractive_ShutdownCancelledMessage", resourceCulture);
            }
        }
        internal static string UpdateInteractive_ShutdownFailedMessage {
            get {
                return ResourceManager.GetString("UpdateInteractive_ShutdownFailedMessage", resourceCulture);
            }
        }
        internal static string UpdateInteractive_UpdateFailedMessage {
            get {
                return ResourceManager.GetString("UpdateInteractive_UpdateFailedMessage", resourceCulture);
            }
        }
        internal static string UpdateInteractive_ValidationFailedMessage {
            get {
                return ResourceManager.GetString("UpdateInteractive_ValidationFailedMessage", resourceCulture);
            }
        }
        internal static string ValidationException_CannotManuallyProcessLimitedUpdate {
            get {
                return ResourceManager.GetString("ValidationException_CannotManuallyProcessLimitedUpdate", resourceCulture);
            }
        }
        internal static string ValidationException_CannotReadAppId {
            get {
                return ResourceManager.GetString("ValidationException_CannotReadAppId", resourceCulture);
            }
        }
        internal static string ValidationException_LoadDirectorXml {
            get {
                return ResourceManager.GetString("ValidationException_LoadDirectorXml", resourceCulture);
            }
        }
        internal static string ValidationFailed {
            get {
                return ResourceManager.GetString("ValidationFailed", resourceCulture);
            }
        }
        internal static string Zip_Argument_DuplicateEntry {
            get {
                return ResourceManager.GetString("Zip_Argument_DuplicateEntry", resourceCulture);
            }
        }
        internal static string Zip_Argument_MustRead {
            get {
                return ResourceManager.GetString("Zip_Argument_MustRead", resourceCulture);
            }
        }
        internal static string Zip_Argument_MustReadSeek {
            get {
                return ResourceManager.GetString("Zip_Argument_MustReadSeek", resourceCulture);
            }
        }
        internal static string Zip_Argument_MustReadWriteSeek {
            get {
                return ResourceManager.GetString("Zip_Argument_MustReadWriteSeek", resourceCulture);
            }
        }
        internal static string Zip_Argument_MustWriteSeek {
            get {
                return ResourceManager.GetString("Zip_Argument_MustWriteSeek", resourceCulture);
            }
        }
        internal static string Zip_Argument_ReadBeforeStart {
            get {
                return ResourceManager.GetString("Zip_Argument_ReadBeforeStart", resourceCulture);
            }
        }
        internal static string Zip_Argument_ReadCountPastEnd {
            get {
                return ResourceManager.GetString("Zip_Argument_ReadCountPastEnd", resourceCulture);
            }
        }
        internal static string Zip_ArgumentOutOfRange_NonNegativeRequired {
            get {
                return ResourceManager.GetString("Zip_ArgumentOutOfRange_NonNegativeRequired", resourceCulture);
            }
        }
        internal static string Zip_InvalidEntryFormat {
            get {
                return ResourceManager.GetString("Zip_InvalidEntryFormat", resourceCulture);
            }
        }
        internal static string Zip_InvalidOperation_EntryCorrupt {
            get {
                return ResourceManager.GetString("Zip_InvalidOperation_EntryCorrupt", resourceCulture);
            }
        }
        internal static string Zip_InvalidOperation_EntryNotInitialized {
            get {
                return ResourceManager.GetString("Zip_InvalidOperation_EntryNotInitialized", resourceCulture);
            }
        }
        internal static string Zip_InvalidOperation_EntryUnlinked {
            get {
                return ResourceManager.GetString("Zip_InvalidOperation_EntryUnlinked", resourceCulture);
            }
        }
        internal static string Zip_InvalidOperation_IncompatibleVersion {
            get {
                return ResourceManager.GetString("Zip_InvalidOperation_IncompatibleVersion", resourceCulture);
            }
        }
        internal static string Zip_InvalidOperation_InvalidFileHeader {
            get {
                return ResourceManager.GetString("Zip_InvalidOperation_InvalidFileHeader", resourceCulture);
            }
        }
        internal static string Zip_InvalidOperation_InvalidHeaderFormat {
            get {
                return ResourceManager.GetString("Zip_InvalidOperation_InvalidHeaderFormat", resourceCulture);
            }
        }
        internal static string Zip_ObjectDisposed_EntryUnlinked {
            get {
                return ResourceManager.GetString("Zip_ObjectDisposed_EntryUnlinked", resourceCulture);
            }
        }
    }
}

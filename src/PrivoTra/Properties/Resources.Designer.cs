/*
 * Strongly typed access to the calendar library's resources (Resources.resx beside this file):
 * the user-visible texts, the exception messages, and the 16x16 appointment icons, whose pure red
 * pixels are painted as transparent, plus the two "more" arrows.
 */
namespace PrivoTra.Properties {
    using System;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings and images.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new ResourceManager("PrivoTra.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using
        /// this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string StrAbout {
            get {
                return ResourceManager.GetString("StrAbout", resourceCulture);
            }
        }

        internal static string StrAM {
            get {
                return ResourceManager.GetString("StrAM", resourceCulture);
            }
        }

        internal static string StrPM {
            get {
                return ResourceManager.GetString("StrPM", resourceCulture);
            }
        }

        internal static string StrInvalidFormat {
            get {
                return ResourceManager.GetString("StrInvalidFormat", resourceCulture);
            }
        }

        internal static string StrWeekDay {
            get {
                return ResourceManager.GetString("StrWeekDay", resourceCulture);
            }
        }

        internal static string StrWeekendDay {
            get {
                return ResourceManager.GetString("StrWeekendDay", resourceCulture);
            }
        }

        internal static string StrAllDay {
            get {
                return ResourceManager.GetString("StrAllDay", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence0 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence0", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence1 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence1", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence2 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence2", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence3 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence3", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence4 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence4", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence5 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence5", resourceCulture);
            }
        }

        internal static string StrCustomRecurrence7 {
            get {
                return ResourceManager.GetString("StrCustomRecurrence7", resourceCulture);
            }
        }

        internal static string StrBusyFree {
            get {
                return ResourceManager.GetString("StrBusyFree", resourceCulture);
            }
        }

        internal static string StrBusyTentative {
            get {
                return ResourceManager.GetString("StrBusyTentative", resourceCulture);
            }
        }

        internal static string StrBusyBusy {
            get {
                return ResourceManager.GetString("StrBusyBusy", resourceCulture);
            }
        }

        internal static string StrBusyOutOfOffice {
            get {
                return ResourceManager.GetString("StrBusyOutOfOffice", resourceCulture);
            }
        }

        internal static string StrClearCategory {
            get {
                return ResourceManager.GetString("StrClearCategory", resourceCulture);
            }
        }

        internal static string StrHoursResolutions {
            get {
                return ResourceManager.GetString("StrHoursResolutions", resourceCulture);
            }
        }

        internal static string StrClose {
            get {
                return ResourceManager.GetString("StrClose", resourceCulture);
            }
        }

        internal static string StrOK {
            get {
                return ResourceManager.GetString("StrOK", resourceCulture);
            }
        }

        internal static string StrRecurringExceptionsWillLost {
            get {
                return ResourceManager.GetString("StrRecurringExceptionsWillLost", resourceCulture);
            }
        }

        internal static string StrRecurringExceptionsWillLostCaption {
            get {
                return ResourceManager.GetString("StrRecurringExceptionsWillLostCaption", resourceCulture);
            }
        }

        internal static string StrRecurrenceQueryOpening {
            get {
                return ResourceManager.GetString("StrRecurrenceQueryOpening", resourceCulture);
            }
        }

        internal static string StrRecurrenceQueryDeleting {
            get {
                return ResourceManager.GetString("StrRecurrenceQueryDeleting", resourceCulture);
            }
        }

        internal static string StrRecurrenceQueryCaption {
            get {
                return ResourceManager.GetString("StrRecurrenceQueryCaption", resourceCulture);
            }
        }

        internal static string StrDemoNotice {
            get {
                return ResourceManager.GetString("StrDemoNotice", resourceCulture);
            }
        }

        internal static string ExProgressOutOfRange {
            get {
                return ResourceManager.GetString("ExProgressOutOfRange", resourceCulture);
            }
        }

        internal static string ExMultipleCollection {
            get {
                return ResourceManager.GetString("ExMultipleCollection", resourceCulture);
            }
        }

        internal static string ExRegionNotSupported {
            get {
                return ResourceManager.GetString("ExRegionNotSupported", resourceCulture);
            }
        }

        internal static string ExInvalidPageNumber {
            get {
                return ResourceManager.GetString("ExInvalidPageNumber", resourceCulture);
            }
        }

        internal static string ExSettingNotAllowed {
            get {
                return ResourceManager.GetString("ExSettingNotAllowed", resourceCulture);
            }
        }

        internal static string ExInvalidSplitTime {
            get {
                return ResourceManager.GetString("ExInvalidSplitTime", resourceCulture);
            }
        }

        internal static string ExPrintBoundsNotInitialized {
            get {
                return ResourceManager.GetString("ExPrintBoundsNotInitialized", resourceCulture);
            }
        }

        internal static string ExPartTimeNotAllowed {
            get {
                return ResourceManager.GetString("ExPartTimeNotAllowed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Occurrence {
            get {
                object obj = ResourceManager.GetObject("Occurrence", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Exception {
            get {
                object obj = ResourceManager.GetObject("Exception", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Important {
            get {
                object obj = ResourceManager.GetObject("Important", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Low {
            get {
                object obj = ResourceManager.GetObject("Low", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Private {
            get {
                object obj = ResourceManager.GetObject("Private", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Remainder {
            get {
                object obj = ResourceManager.GetObject("Remainder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MoreUp {
            get {
                object obj = ResourceManager.GetObject("MoreUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MoreDown {
            get {
                object obj = ResourceManager.GetObject("MoreDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

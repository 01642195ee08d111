/*
 * Strongly typed access to the exception messages of the PrivoTra.Core collections and argument
 * checks (Resources.resx beside this file); {0} in a message is the parameter name or the key.
 */
namespace PrivoTra.Core.Properties {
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
                    resourceMan = new ResourceManager("PrivoTra.Core.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string ExArgumentUnexpectedValue {
            get {
                return ResourceManager.GetString("ExArgumentUnexpectedValue", resourceCulture);
            }
        }

        internal static string ExKeyedObjectNotFound {
            get {
                return ResourceManager.GetString("ExKeyedObjectNotFound", resourceCulture);
            }
        }

        internal static string ExSnapshotNoInitialized {
            get {
                return ResourceManager.GetString("ExSnapshotNoInitialized", resourceCulture);
            }
        }

        internal static string ExSnapshotNoSupported {
            get {
                return ResourceManager.GetString("ExSnapshotNoSupported", resourceCulture);
            }
        }
    }
}

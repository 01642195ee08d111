/*
 * Reads values, value names and subkeys of the machine registry through a native handle, starting
 * from the shared LocalMachine root. OpenSubKey walks down from that root and gives each child its
 * parent's path plus the subkey name, the same 32-bit view choice, and ownership of its new
 * handle. GetValue and GetValueNames work on whichever key they are called on. Each first demands
 * registry read permission for its path and refuses to run once the handle is closed. Closing a
 * child releases its handle, while the root is never closed.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using Microsoft.Win32;

namespace AppLife.Update.Controller.Internal {
    internal class RegistryKeyWrapper : IDisposable {
        /// <summary>
        /// Root key shared by all callers. It uses the 32-bit view and does not own its handle, so
        /// Close leaves it open and it stays usable.
        /// </summary>
        internal static readonly RegistryKeyWrapper LocalMachine = new RegistryKeyWrapper(RegistryHandle.FromPredefinedKey(NativeMethods.HKEY_LOCAL_MACHINE),
            "HKEY_LOCAL_MACHINE",
            true,
            false);

        /// <summary>
        /// Access masks for opening subkeys. KeyWow6432Key is OR-ed in only for the 32-bit view in
        /// a 64-bit process.
        /// </summary>
        private const int KeyReadAccess = 0x20019;
        private const int KeyReadWriteAccess = 0x2001F;
        private const int KeyWow6432Key = 0x200;
        /// <summary>
        /// Native result codes checked by name: a missing subkey yields null, and the end of
        /// enumeration stops GetValueNames.
        /// </summary>
        private const int ErrorFileNotFound = 2;
        private const int ErrorNoMoreItems = 259;

        /// <summary>
        /// Path text used in permission demands and extended for each child key.
        /// </summary>
        private string fullName;
        private RegistryHandle handle;
        private bool use32BitView;
        /// <summary>
        /// True only for keys created by OpenSubKey. The root passes false, so Close never releases
        /// it.
        /// </summary>
        private bool disposeKeyHandle;

        private RegistryKeyWrapper(RegistryHandle keyHandle, string name, bool use32BitView, bool disposeKeyHandle) {
            this.handle = keyHandle;
            this.fullName = name;
            this.use32BitView = use32BitView;
            this.disposeKeyHandle = disposeKeyHandle;
        }

        /// <summary>
        /// Every public read starts here, so any use after Close on an owning key throws
        /// ObjectDisposedException.
        /// </summary>
        private void EnsureNotDisposed() {
            if (this.handle.IsClosed)
                throw new ObjectDisposedException(GetType().FullName);
        }

        public object GetValue(string name) {
            return GetValue(name, null, RegistryValueOptions.None);
        }

        /// <summary>
        /// Reads in two passes. The first call passes no buffer and a size of zero, and the type
        /// and byte size it returns decide what each case allocates before reading again. Any
        /// nonzero result, a zero type or a type outside RegistryValueKind returns defaultValue
        /// instead of throwing.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity")]
        public object GetValue(string name, object defaultValue, RegistryValueOptions options) {
            EnsureNotDisposed();
            // Throws SecurityException before any native call when the caller lacks read
            // permission for this value's path.
            new RegistryPermission(RegistryPermissionAccess.Read, fullName + "\\" + name).Demand();
            uint size = 0, type;
            int result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, IntPtr.Zero, ref size);

            if (result != 0 || type == 0 || !Enum.IsDefined(typeof(RegistryValueKind), (int)type))
                return defaultValue;

            switch ((RegistryValueKind)(int)type) {
                case RegistryValueKind.String: {
                        // size counts bytes, so the number of UTF-16 chars is half of it.
                        char[] chars = new char[size / 2];
                        result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, chars, ref size);
                        // The type is checked again, so a value rewritten as another kind between
                        // the two calls yields defaultValue.
                        if (result != 0 || type != (uint)RegistryValueKind.String)
                            return defaultValue;

                        if (size == 0)
                            return string.Empty;

                        // Drops one trailing null when present. Example: "abc" stored with its
                        // terminator gives size 8, four chars and chars[3] == 0, so length is 3.
                        // Stored without a terminator it gives size 6, and length is also 3.
                        int length = chars[size / 2 - 1] != 0 ? (int)size / 2 : (int)size / 2 - 1;
                        return new string(chars, 0, length);
                    }
                case RegistryValueKind.ExpandString: {
                        char[] chars = new char[size / 2];
                        result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, chars, ref size);
                        if (result != 0 || type != (uint)RegistryValueKind.ExpandString)
                            return defaultValue;

                        if (size == 0)
                            return string.Empty;

                        int length = chars[size / 2 - 1] != 0 ? (int)size / 2 : (int)size / 2 - 1;
                        string value = new string(chars, 0, length);

                        // References such as %NAME% stay unexpanded only when the caller asks for
                        // that. Otherwise they are replaced from the current process environment.
                        if ((options & RegistryValueOptions.DoNotExpandEnvironmentNames) == RegistryValueOptions.DoNotExpandEnvironmentNames)
                            return value;

                        return Environment.ExpandEnvironmentVariables(value);
                    }
                case RegistryValueKind.Binary: {
                        byte[] data = new byte[size];
                        result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, data, ref size);
                        if (result != 0 || type != (uint)RegistryValueKind.Binary)
                            return defaultValue;

                        return data;
                    }
                case RegistryValueKind.DWord: {
                        int dword = 0;
                        // The size is reset to exactly the 4 bytes of an int, so the second call
                        // is bounded by dword rather than by the size reported first.
                        size = (uint)Marshal.SizeOf(dword);
                        result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, ref dword, ref size);
                        if (result != 0 || type != (uint)RegistryValueKind.DWord)
                            return defaultValue;

                        return dword;
                    }
                case RegistryValueKind.MultiString: {
                        char[] chars = new char[size / 2];
                        result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, chars, ref size);
                        if (result != 0 || type != (uint)RegistryValueKind.MultiString)
                            return defaultValue;

                        if (size == 0)
                            return new string[0];

                        // Only one char of data: a single non-null char becomes a one-element
                        // array, and a lone null becomes an empty array.
                        if (size <= 2) {
                            if (chars[0] != 0)
                                return new string[] { new string(chars, 0, 1) };
                            return new string[0];
                        }

                        // Make sure the data ends with two terminating nulls.
                        int missingTerminators = 2;
                        // Counts how many of the final two chars are nulls. Padding with zeros
                        // guarantees that the loop below ends on an empty run that stops it.
                        if (chars[chars.Length - 1] == 0)
                            missingTerminators = chars[chars.Length - 2] == 0 ? 0 : 1;

                        if (missingTerminators > 0) {
                            char[] padded = new char[chars.Length + missingTerminators];
                            chars.CopyTo(padded, 0);
                            chars = padded;
                        }

                        List<string> strings = new List<string>();
                        int start = 0;
                        // Splits at each null. Example: a,\0,b,\0,\0 adds "a" at index 1 and "b"
                        // at index 3, then the empty run at the last index breaks the loop. An
                        // empty run before the end is kept as an empty string.
                        for (int index = 0; index < chars.Length; index++) {
                            if (chars[index] != 0)
                                continue;

                            int count = index - start;
                            if (count <= 0 && index >= chars.Length - 1)
                                break;

                            strings.Add(new string(chars, start, count));
                            start = index + 1;
                        }

                        return strings.ToArray();
                    }
                case RegistryValueKind.QWord: {
                        long qword = 0L;
                        // Same fixed-size read as the DWord case, using the 8 bytes of a long.
                        size = (uint)Marshal.SizeOf(qword);
                        result = NativeMethods.RegQueryValueEx(this.handle, name, IntPtr.Zero, out type, ref qword, ref size);
                        if (result != 0 || type != (uint)RegistryValueKind.QWord)
                            return defaultValue;

                        return qword;
                    }
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Queries the key once for the longest name length, then calls with indexes 0, 1, 2 and so
        /// on until ErrorNoMoreItems. Any other nonzero result throws Win32Exception, and names
        /// gathered so far are lost.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity")]
        public string[] GetValueNames() {
            EnsureNotDisposed();
            new RegistryPermission(RegistryPermissionAccess.Read, fullName + "\\" + 0).Demand();

            uint unused = 0, maxNameLength, subKeyCount;

            int result = NativeMethods.RegQueryInfoKey(this.handle,
                null,
                ref unused,
                IntPtr.Zero,
                out subKeyCount,
                out maxNameLength,
                out unused,
                out unused,
                out unused,
                out unused,
                IntPtr.Zero,
                IntPtr.Zero);

            if (result != 0) throw new Win32Exception(result);

            var names = new List<string>((int)subKeyCount);
            // A capacity one larger than the longest name leaves room for the terminating null.
            uint nameLength = maxNameLength + 1;
            var buffer = new StringBuilder((int)maxNameLength + 1);
            uint index = 0;

            while ((result = NativeMethods.RegEnumKeyEx(
                this.handle,
                index,
                buffer,
                ref nameLength,
                IntPtr.Zero,
                null,
                IntPtr.Zero,
                IntPtr.Zero)) != ErrorNoMoreItems) {
                if (result != 0) throw new Win32Exception(result);
                names.Add(buffer.ToString());
                // nameLength is passed by reference, so it is restored to the full capacity before
                // the next index.
                nameLength = maxNameLength + 1;
                index++;
            }

            return names.ToArray();
        }

        /// <summary>
        /// Returns null when the subkey does not exist, and throws Win32Exception for any other
        /// failure or for an invalid handle.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity")]
        public RegistryKeyWrapper OpenSubKey(string name, bool writable) {
            RegistryHandle subKeyHandle;
            EnsureNotDisposed();

            // A null or empty name returns this same instance, so closing the result also closes
            // this key when it owns its handle.
            if (string.IsNullOrEmpty(name))
                return this;

            // Write permission is demanded in addition to read only for writable opens.
            if (writable)
                new RegistryPermission(RegistryPermissionAccess.Read | RegistryPermissionAccess.Write, fullName + "\\" + name).Demand();
            else
                new RegistryPermission(RegistryPermissionAccess.Read, fullName + "\\" + name).Demand();

            int access = writable ? KeyReadWriteAccess : KeyReadAccess;

            // IntPtr.Size == 8 means a 64-bit process. Only there is the flag added to select the
            // 32-bit view.
            if (this.use32BitView && IntPtr.Size == 8)
                access |= KeyWow6432Key;

            int result = NativeMethods.RegOpenKeyEx(this.handle, name, 0u, access, out subKeyHandle);
            if (result == ErrorFileNotFound) return null;
            if (result != 0 || subKeyHandle.IsInvalid) throw new Win32Exception(result);

            // The child owns its new handle, so callers must Close or dispose it.
            return new RegistryKeyWrapper(subKeyHandle, this.fullName + "\\" + name, this.use32BitView, true);
        }

        void IDisposable.Dispose() { Close(); }

        /// <summary>
        /// Does nothing for the root, which does not own its handle. After an owning key is closed,
        /// further reads throw ObjectDisposedException.
        /// </summary>
        public void Close() {
            if (disposeKeyHandle)
                this.handle.Close();
        }
    }
}

/*
 * The Windows API calls of the update controller: user logon for a file share, the common program
 * files folder, the registry reads of RegistryKeyWrapper, handle closing, and the message that
 * makes the IPC window run queued calls. There is one RegQueryValueEx overload per kind of
 * data buffer. Mono has no user32, so under it SendMessage is handed to the IPC windows of this
 * process (see NativeIpcForm); the other calls are reached only on Windows paths.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using AppLife.Update.Controller.Internal.Ipc;

namespace AppLife.Update.Controller.Internal
{
	internal static class NativeMethods
	{
		/// <summary>
		/// The predefined handle of HKEY_LOCAL_MACHINE.
		/// </summary>
		internal static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out SafeTokenHandle phToken);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwFlags, StringBuilder pszPath);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessageUser32(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Runs the window's WndProc on the window's thread and returns its result.
		/// </summary>
		internal static IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (NativeIpcForm.IsWindows)
				return SendMessageUser32(hWnd, msg, wParam, lParam);
			return NativeIpcForm.SendLocal(hWnd.Handle, msg, wParam, lParam);
		}

		// RegQueryValueEx, one overload per kind of data buffer.
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)]
		internal static extern int RegQueryValueEx(RegistryHandle hKey, string lpValueName, IntPtr lpReserved, out uint lpType, IntPtr lpData, ref uint lpcbData);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)]
		internal static extern int RegQueryValueEx(RegistryHandle hKey, string lpValueName, IntPtr lpReserved, out uint lpType, [Out] char[] lpData, ref uint lpcbData);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)]
		internal static extern int RegQueryValueEx(RegistryHandle hKey, string lpValueName, IntPtr lpReserved, out uint lpType, [Out] byte[] lpData, ref uint lpcbData);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)]
		internal static extern int RegQueryValueEx(RegistryHandle hKey, string lpValueName, IntPtr lpReserved, out uint lpType, ref int lpData, ref uint lpcbData);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)]
		internal static extern int RegQueryValueEx(RegistryHandle hKey, string lpValueName, IntPtr lpReserved, out uint lpType, ref long lpData, ref uint lpcbData);

		// RegQueryInfoKey
		[DllImport("advapi32.dll", EntryPoint = "RegQueryInfoKeyW", CharSet = CharSet.Unicode)]
		internal static extern int RegQueryInfoKey(RegistryHandle hKey, StringBuilder lpClass, ref uint lpcClass, IntPtr lpReserved, out uint lpcSubKeys, out uint lpcMaxSubKeyLen,
			out uint lpcMaxClassLen, out uint lpcValues, out uint lpcMaxValueNameLen, out uint lpcMaxValueLen, IntPtr lpcbSecurityDescriptor, IntPtr lpftLastWriteTime);

		// RegEnumKeyEx
		[DllImport("advapi32.dll", EntryPoint = "RegEnumKeyExW", CharSet = CharSet.Unicode)]
		internal static extern int RegEnumKeyEx(RegistryHandle hKey, uint dwIndex, StringBuilder lpName, ref uint lpcName, IntPtr lpReserved, StringBuilder lpClass, IntPtr lpcClass, IntPtr lpftLastWriteTime);

		// RegOpenKeyEx
		[DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExW", CharSet = CharSet.Unicode)]
		internal static extern int RegOpenKeyEx(RegistryHandle hKey, string lpSubKey, uint ulOptions, int samDesired, out RegistryHandle phkResult);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool CloseHandle(IntPtr handle);

		[DllImport("advapi32.dll")]
		internal static extern int RegCloseKey(IntPtr hKey);
	}
}

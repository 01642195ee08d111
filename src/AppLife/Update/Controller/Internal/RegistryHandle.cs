/*
 * A native registry key handle. Keys opened by RegOpenKeyEx are owned and closed when released; a
 * predefined root key wrapped by FromPredefinedKey is never closed.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace AppLife.Update.Controller.Internal
{
	internal sealed class RegistryHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private RegistryHandle()
			: base(true)
		{
		}

		private RegistryHandle(IntPtr preexistingHandle, bool ownsHandle)
			: base(ownsHandle)
		{
			this.SetHandle(preexistingHandle);
		}

		/// <summary>
		/// Wraps a predefined key such as HKEY_LOCAL_MACHINE without taking ownership of it.
		/// </summary>
		internal static RegistryHandle FromPredefinedKey(IntPtr predefinedKey)
		{
			return new RegistryHandle(predefinedKey, false);
		}

		protected override bool ReleaseHandle()
		{
			return NativeMethods.RegCloseKey(this.handle) == 0;
		}
	}
}

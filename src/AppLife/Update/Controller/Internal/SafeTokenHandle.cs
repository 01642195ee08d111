/*
 * Owns a Windows logon token returned by LogonUser and closes it when released.
 */
using Microsoft.Win32.SafeHandles;

namespace AppLife.Update.Controller.Internal
{
	internal sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private SafeTokenHandle()
			: base(true)
		{
		}

		protected override bool ReleaseHandle()
		{
			return NativeMethods.CloseHandle(this.handle);
		}
	}
}

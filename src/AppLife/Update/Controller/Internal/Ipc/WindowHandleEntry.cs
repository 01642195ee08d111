/*
 * Wraps one handle from the window enumeration. Its hash code is the handle's numeric value cast
 * to int.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	using System;
	using System.Runtime.InteropServices;
	
	internal class WindowHandleEntry //entry in the enumerated windows
	{
		#region interop
		[ StructLayout( LayoutKind.Sequential , Pack=4 ) ]
		private struct RectLayout
		{
			internal int Left;
			internal int Top;
			internal int Right;
			internal int Bottom;
		}
		[ StructLayout( LayoutKind.Sequential , Pack=4 ) ]
		private struct WindowLayoutInfo
		{
			internal int Flags;
			internal IntPtr WindowHandle;
			internal int Width;
			internal int Height;
			internal int Extra;
		}
		#endregion //interop
	
		/// <summary>
		/// Four or eight bytes, depending on whether the process is 32- or 64-bit.
		/// </summary>
		private IntPtr handle = IntPtr.Zero; //32 or 64 bit per platform

		/// <summary>
		/// The handle is stored as given, without any check.
		/// </summary>
		internal WindowHandleEntry( IntPtr handle )
		{
			this.handle = handle;
		}
		internal System.IntPtr Handle
		{
			get
			{
				return this.handle;
			}
		}
		public override int GetHashCode() //hash code
		{
			return unchecked( ( int )( System.IntPtr )( this.handle ) );
		}
	}
}

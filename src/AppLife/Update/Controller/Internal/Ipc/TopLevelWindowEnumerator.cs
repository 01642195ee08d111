/*
 * Lists the handles of all top-level windows by calling EnumWindows with a callback that adds each
 * handle to a new WindowHandleCollection. Windows is null until EnumerateWindows runs, and each
 * run replaces the previous list. Under Mono, which has no user32, it lists the IPC windows of
 * this process that NativeIpcForm keeps.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	using System.Runtime.InteropServices;
	using System.Diagnostics.CodeAnalysis;
	using System;
	
	internal class TopLevelWindowEnumerator //enumerate top-level windows
	{
		private WindowHandleCollection windows;

		internal WindowHandleCollection Windows //list
		{
			get
			{
				return this.windows;
			}
		}
		internal void EnumerateWindows()
		{
			this.windows = new WindowHandleCollection();
			if ( !NativeIpcForm.IsWindows )
			{ // Mono has no user32: the IPC windows of this process are listed instead
				foreach ( IntPtr hWnd in NativeIpcForm.GetLocalWindows() )
				{
					if ( this.EnumWindowCallback( hWnd , 0 ) == 0 )
					{
						break;
					}
				}
				return;
			}
			NativeMethods.EnumWindows( new WindowEnumProc( this.EnumWindowCallback ) , IntPtr.Zero );
		}
		private delegate int WindowEnumProc( IntPtr hWnd , int lParam );
		/// <summary>
		/// Returning 1 continues the enumeration and 0 stops it, so an override of AddWindow that
		/// returns false ends the walk early.
		/// </summary>
		private int EnumWindowCallback( IntPtr hWnd , int lParam )
		{
			if ( this.AddWindow( hWnd ) )
			{
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// Adds every window and always asks to continue.
		/// </summary>
		protected virtual bool AddWindow( IntPtr hWnd )
		{
			this.windows.AddHandle( hWnd );
			return true;
		}
		private class NativeMethods
		{
			[ DllImport( "user32" ) ]
			internal static extern int EnumWindows( TopLevelWindowEnumerator.WindowEnumProc callback , IntPtr lParam );
			[ SuppressMessage( "Microsoft.Performance" , "CA1811:AvoidUncalledPrivateCode" ) ] //for code analysis
			private NativeMethods()
			{
			}
		}
	}
}

/*
 * Broadcasts a serializable object to the other windows that carry the same named window property.
 * The constructor tags the given NativeWindow with that property, and SerializeAndSend sends to
 * every other top-level window that has it. SerializeAndSend wraps the object with the property
 * name in a SerializedPayload, binary-serializes it into one unmanaged buffer, and sends it as
 * WM_COPYDATA. Shutdown removes the tag until the next send restores it, while Dispose removes it
 * for good and makes later sends throw. Under Mono, which has no user32, NativeIpcForm keeps the
 * tags and delivers the message to the IPC windows of this process.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	using System;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using Ralbevio.AppLife.Update.Controller.Properties;
	
	internal class SerializedWindowMessenger : System.IDisposable
	{
		/// <summary>
		/// Message number of WM_COPYDATA, with which the system copies the pointed-to buffer into
		/// the receiving process.
		/// </summary>
		private const int WmCopyData = 74;
		/// <summary>
		/// Group name shared by all cooperating windows; cleared by Dispose so the property is
		/// removed only once.
		/// </summary>
		private string propertyName = "";
		private bool disposed;
		private NativeWindow window;
		/// <summary>
		/// Set by Shutdown and never cleared, so every send after a shutdown registers the property
		/// again first.
		/// </summary>
		private bool shutDown;

		#region interop
		// Windows functions.
		[ DllImport( "user32" , CharSet=CharSet.Auto ) ]
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design" , "CA1060:MovePInvokesToNativeMethodsClass" ) ]
		private static extern IntPtr GetProp( IntPtr hWnd , string lpString );
		[ DllImport( "user32" , CharSet=CharSet.Auto ) ]
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design" , "CA1060:MovePInvokesToNativeMethodsClass" ) ]
		private static extern int SetProp( IntPtr hWnd , string lpString , IntPtr hData );
		[ DllImport( "user32" , CharSet=CharSet.Auto ) ]
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design" , "CA1060:MovePInvokesToNativeMethodsClass" ) ]
		private static extern IntPtr RemoveProp( IntPtr hWnd , string lpString );
		[ DllImport( "user32" , CharSet=CharSet.Auto , SetLastError=true ) ]
		[ System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design" , "CA1060:MovePInvokesToNativeMethodsClass" ) ]
		private static extern IntPtr SendMessage( IntPtr hWnd , int msg , IntPtr wParam , ref CopyDataStruct lParam );
		/// <summary>
		/// Field order must follow the native COPYDATASTRUCT: extra value, byte count, then data
		/// pointer.
		/// </summary>
		private struct CopyDataStruct
		{
			internal IntPtr ExtraData;
			internal int DataLength;
			internal IntPtr DataPointer;
		}
		#endregion //interop

		/// <summary>
		/// Returns how many windows were sent the message; throws InvalidOperationException once
		/// disposed.
		/// </summary>
		internal int SerializeAndSend( object data )
		{
			System.IO.MemoryStream stream = null;
			int length = 0;
			IntPtr buffer = IntPtr.Zero;
			int sent = 0;
			if ( this.disposed )
			{
				throw new InvalidOperationException( Resources.ObjectHasBeenDisposed );
			}
			if ( this.shutDown )
			{ // register the window again
				this.RegisterWindowProperty();
			}
			{ // SEND
				SerializedPayload message = new SerializedPayload( data , this.propertyName );
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				stream = new System.IO.MemoryStream();
				formatter.Serialize( stream , message );
				stream.Flush();
				length = unchecked( ( int )( stream.Length ) );
				if ( length > 0 )
				{
					byte[] bytes = new byte[ length ];
					stream.Seek( 0 , System.IO.SeekOrigin.Begin );
					stream.Read( bytes , 0 , length );
					// One unmanaged buffer serves all receivers; it may be freed after the loop
					// because SendMessage returns only after each receiver has handled the
					// message.
					buffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( length );
					System.Runtime.InteropServices.Marshal.Copy( bytes , 0 , buffer , length );
					TopLevelWindowEnumerator windows = new TopLevelWindowEnumerator();
					windows.EnumerateWindows();
					// send to all windows with the matching property, except this one
					{ // FOREACH
						System.Collections.IEnumerator enumerator = windows.Windows.GetEnumerator();
						try
						{
							while ( enumerator.MoveNext() )
							{
								WindowHandleEntry entry = ( WindowHandleEntry )enumerator.Current;
								IntPtr handle = entry.Handle;
								// This window carries the same property, so without this check it
								// would send to itself.
								if ( !handle.Equals( this.window.Handle ) )
								{ // don't send to oneself
									// A nonzero value means the window registered under the same
									// name, because RegisterWindowProperty stores a nonzero
									// handle.
									if ( GetWindowProperty( entry.Handle , this.propertyName ) != IntPtr.Zero )
									{ // matching property
										if ( !NativeIpcForm.IsWindows )
										{ // Mono: counted when the window of this process handled it
											if ( NativeIpcForm.SendLocalCopyData( entry.Handle , this.window.Handle , buffer , length ) )
											{
												sent++;
											}
											continue;
										}
										CopyDataStruct copyData = new CopyDataStruct();
										copyData.DataLength = length;
										copyData.ExtraData = IntPtr.Zero;
										copyData.DataPointer = buffer;
										// wParam carries the sender's handle so receivers can tell
										// who sent the data.
										SendMessage( entry.Handle , WmCopyData , this.window.Handle , ref copyData );
										// A send is counted only when GetLastWin32Error reads 0
										// afterwards.
										if ( System.Runtime.InteropServices.Marshal.GetLastWin32Error() == 0 )
										{
											sent++;
										}
									}
								}
							}
						}
						finally
						{
							// Disposes the enumerator as a foreach loop would.
							System.IDisposable disposable = enumerator as System.IDisposable;
							if ( disposable != null )
							{
								disposable.Dispose();
							}
						}
					} // FOREACH
					// free buffer
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( buffer );
				}
			} // SEND
			stream.Close();
			return sent;
		}
		private void RegisterWindowProperty()
		{
			// The window's own handle is stored as the value because it is nonzero, which is all
			// that other senders test for.
			if ( NativeIpcForm.IsWindows )
			{
				SetProp( this.window.Handle , this.propertyName , this.window.Handle );
			}
			else
			{ // Mono has no user32: the IPC windows of this process keep their properties
				NativeIpcForm.SetLocalProp( this.window.Handle , this.propertyName , this.window.Handle );
			}
		}
		private void RemoveWindowProperty()
		{
			if ( NativeIpcForm.IsWindows )
			{
				RemoveProp( this.window.Handle , this.propertyName );
			}
			else
			{
				NativeIpcForm.RemoveLocalProp( this.window.Handle , this.propertyName );
			}
		}
		private static IntPtr GetWindowProperty( IntPtr hWnd , string name )
		{
			if ( NativeIpcForm.IsWindows )
			{
				return GetProp( hWnd , name );
			}
			return NativeIpcForm.GetLocalProp( hWnd , name );
		}
		/// <summary>
		/// Other senders skip this window until the property is set again, which the next
		/// SerializeAndSend does.
		/// </summary>
		internal void Shutdown()
		{
			this.RemoveWindowProperty();
			this.shutDown = true;
		}
		/// <summary>
		/// Repeat calls do nothing; the name check skips RemoveProp when no property name was
		/// given.
		/// </summary>
		public void Dispose()
		{
			if ( !this.disposed )
			{ // not yet disposed
				if ( this.propertyName.Length > 0 )
				{
					this.RemoveWindowProperty();
				}
				this.propertyName = "";
				this.disposed = true;
				GC.SuppressFinalize( this );
			}
		}
		/// <summary>
		/// Registers at once, so other senders can reach this window from construction on.
		/// </summary>
		internal SerializedWindowMessenger( NativeWindow window , string propertyName )
		{
			this.window = window;
			this.propertyName = propertyName;
			this.RegisterWindowProperty();
		}
		// Use C# destructor syntax for finalization code.
		// This destructor will run only if the Dispose method
		// does not get called.
		~SerializedWindowMessenger()
		{
			Dispose();
		}
	}
}

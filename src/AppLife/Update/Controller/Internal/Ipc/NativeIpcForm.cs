/*
 * A hidden native window that receives IPC messages. A SerializedWindowMessenger of another window
 * sends a binary-serialized SerializedPayload as WM_COPYDATA; WndProc deserializes it and hands the
 * payload to the registered handlers together with its channel name. The channel manager keeps
 * this window's messengers, one per channel.
 * On Windows all of this goes through user32. Mono has no user32, so there the IPC windows of this
 * process stand in for the top-level windows: they are listed in a table here under handles of
 * their own (no X11 window: a second X11 message loop would take the main thread's events), their
 * window properties are kept on them, and a message sent to one runs its WndProc on the sender's
 * thread, one message at a time per window, as SendMessage runs them one at a time.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;

	internal class NativeIpcForm : NativeWindow , IDisposable
	{
		private const int WmCopyData = 74;

		internal static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		/// <summary>
		/// Mono only: the IPC windows of this process that have a handle.
		/// </summary>
		private static readonly List<NativeIpcForm> localWindows = new List<NativeIpcForm>();

		private IpcMessageReceivedEventHandler messageReceived;
		private IpcChannelManager channelManager;
		/// <summary>
		/// Mono only: the window properties, and the source of the handles.
		/// </summary>
		private Dictionary<string , IntPtr> properties = new Dictionary<string , IntPtr>();
		private static int lastLocalHandle = 0x10000;

		/// <summary>
		/// Field order of the native COPYDATASTRUCT, as SerializedWindowMessenger fills it.
		/// </summary>
		private struct CopyDataStruct
		{
			internal IntPtr ExtraData;
			internal int DataLength;
			internal IntPtr DataPointer;
		}

		internal NativeIpcForm()
		{
			this.channelManager = new IpcChannelManager( this );
		}
		internal void AddMessageHandler( IpcMessageReceivedEventHandler handler )
		{
			lock ( this )
			{
				this.messageReceived += handler;
			}
		}
		internal void RemoveMessageHandler( IpcMessageReceivedEventHandler handler )
		{
			lock ( this )
			{
				this.messageReceived -= handler;
			}
		}
		internal IpcChannelManager GetChannelManager()
		{
			return this.channelManager;
		}
		public override void CreateHandle( CreateParams cp )
		{
			if ( IsWindows )
			{
				base.CreateHandle( cp );
				return;
			}
			this.AssignHandle( new IntPtr( System.Threading.Interlocked.Increment( ref lastLocalHandle ) ) );
			lock ( localWindows )
			{
				localWindows.Add( this );
			}
		}
		protected override void WndProc( ref Message m )
		{
			if ( m.Msg == WmCopyData )
			{
				CopyDataStruct copyData = ( CopyDataStruct )Marshal.PtrToStructure( m.LParam , typeof( CopyDataStruct ) );
				byte[] bytes = new byte[ copyData.DataLength ];
				Marshal.Copy( copyData.DataPointer , bytes , 0 , copyData.DataLength );
				SerializedPayload payload;
				using ( MemoryStream stream = new MemoryStream( bytes ) )
				{
					payload = ( SerializedPayload )new BinaryFormatter().Deserialize( stream );
				}
				IpcMessageReceivedEventHandler handler;
				lock ( this )
				{
					handler = this.messageReceived;
				}
				if ( handler != null )
				{
					handler( this , new IpcMessageEventArgs( payload.PropertyName , payload.Payload ) );
				}
				m.Result = new IntPtr( 1 );
				return;
			}
			base.WndProc( ref m );
		}
		public void Dispose()
		{
			this.channelManager.Dispose();
			if ( IsWindows )
			{
				this.DestroyHandle();
				return;
			}
			// Mono: the handle is this process's own, so it is only released.
			lock ( localWindows )
			{
				localWindows.Remove( this );
			}
			this.ReleaseHandle();
		}

		#region Mono stand-ins for user32
		private static NativeIpcForm FindLocal( IntPtr hWnd )
		{
			lock ( localWindows )
			{
				foreach ( NativeIpcForm window in localWindows )
				{
					if ( window.Handle == hWnd )
					{
						return window;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// The handles of the IPC windows of this process, as EnumWindows would list them.
		/// </summary>
		internal static IntPtr[] GetLocalWindows()
		{
			lock ( localWindows )
			{
				return localWindows.ConvertAll( delegate( NativeIpcForm window ) { return window.Handle; } ).ToArray();
			}
		}
		internal static IntPtr GetLocalProp( IntPtr hWnd , string name )
		{
			NativeIpcForm window = FindLocal( hWnd );
			IntPtr value = IntPtr.Zero;
			if ( window != null )
			{
				lock ( window.properties )
				{
					window.properties.TryGetValue( name , out value );
				}
			}
			return value;
		}
		internal static void SetLocalProp( IntPtr hWnd , string name , IntPtr value )
		{
			NativeIpcForm window = FindLocal( hWnd );
			if ( window != null )
			{
				lock ( window.properties )
				{
					window.properties[ name ] = value;
				}
			}
		}
		internal static void RemoveLocalProp( IntPtr hWnd , string name )
		{
			NativeIpcForm window = FindLocal( hWnd );
			if ( window != null )
			{
				lock ( window.properties )
				{
					window.properties.Remove( name );
				}
			}
		}
		/// <summary>
		/// Runs the window's WndProc, one message at a time, and returns the message result, or
		/// zero when no such window is left or the process is exiting.
		/// </summary>
		internal static IntPtr SendLocal( IntPtr hWnd , int msg , IntPtr wParam , IntPtr lParam )
		{
			NativeIpcForm window = FindLocal( hWnd );
			// At process exit (the controller's finalizer) the message is dropped, as it would be for
			// a destroyed window.
			if ( window == null || Environment.HasShutdownStarted )
			{
				return IntPtr.Zero;
			}
			Message m = Message.Create( hWnd , msg , wParam , lParam );
			lock ( window )
			{
				window.WndProc( ref m );
			}
			return m.Result;
		}
		/// <summary>
		/// Sends WM_COPYDATA with the given buffer; true when the window handled it.
		/// </summary>
		internal static bool SendLocalCopyData( IntPtr hWnd , IntPtr sender , IntPtr buffer , int length )
		{
			CopyDataStruct copyData = new CopyDataStruct();
			copyData.DataLength = length;
			copyData.DataPointer = buffer;
			IntPtr copyDataPointer = Marshal.AllocCoTaskMem( Marshal.SizeOf( typeof( CopyDataStruct ) ) );
			try
			{
				Marshal.StructureToPtr( copyData , copyDataPointer , false );
				return SendLocal( hWnd , WmCopyData , sender , copyDataPointer ) != IntPtr.Zero;
			}
			finally
			{
				Marshal.FreeCoTaskMem( copyDataPointer );
			}
		}
		#endregion
	}
}

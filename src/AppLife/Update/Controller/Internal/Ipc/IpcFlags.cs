/*
 * Declares a message-received delegate and a Flags enum whose members are single bits. In that
 * enum, ZeroL, ZeroN and ZeroP all equal 0, so they alias one another. Any of their names may
 * print for a zero value, and HasFlag with any of them is always true.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace AppLife.Update.Controller.Internal.Ipc {
	internal delegate void IpcMessageReceivedEventHandler(object sender, IpcMessageEventArgs e);

	[Flags]
	internal enum IpcFlags {
		Bit0 = 0x00000001,
		Bit2 = 0x00000004,
		Bit3 = 0x00000008,
		Bit4 = 0x00000010,
		Bit5 = 0x00000020,
		Bit6 = 0x00000040,
		Bit7 = 0x00000080,
		Bit8 = 0x00000100,
		Bit9 = 0x00000200,
		Bit10 = 0x00000400,
		Bit12 = 0x00001000,
		ZeroL = 0,
		Bit13 = 0x00002000,
		ZeroN = 0,
		Bit14 = 0x00004000,
		ZeroP = 0,
		Bit16 = 0x00010000,
		Bit17 = 0x00020000,
		Bit18 = 0x00040000,
		Bit19 = 0x00080000,
		Bit20 = 0x00100000,
		Bit22 = 0x00400000,
		Bit25 = 0x02000000,
		Bit27 = 0x08000000,
	}
}

/*
 * Maps message box icons onto the Windows Forms MessageBoxIcon values, and wraps the Win32
 * SendMessage call used with WM_SETREDRAW, whose wParam of zero suspends a window's redrawing and
 * nonzero resumes it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrivoTra.Forms
{
	/// <summary>
	/// Determines a type of icon displayed in PrivoTraMessageBox dialogs.
	/// </summary>
	[Flags]
	public enum MsgBoxIcon
	{
		None = 0,
		Stop = (int)MessageBoxIcon.Stop,
		Question = (int)MessageBoxIcon.Question,
		Exclamation = (int)MessageBoxIcon.Exclamation,
		/// <summary>
		/// Asterisk takes the Information value, so a cast to MessageBoxIcon yields Information.
		/// </summary>
		Asterisk = (int)MessageBoxIcon.Information
	}

	internal static class NativeMethods
	{
		public const int WM_SETREDRAW = 0x000B;

		[DllImport("user32", EntryPoint = "SendMessage")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg,
		   IntPtr wParam, IntPtr lParam);
	}

	
}

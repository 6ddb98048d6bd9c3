using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// Interop.*
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class NativeMethods
	{
		#region messages
		public const int WM_USER = 0x00000400; // 1024
		/// <summary>
		/// This is the lower bound of the ids returned by RegisterWindowMessage, which range from
		/// 0xC000 to 0xFFFF.
		/// </summary>
		public const int WM_APP_REGISTERED = 0x0000C000; // 49152

		/// <summary>
		/// Allows changes in a control to redraw. To set the state of the redraw flag, use the WM_SETREDRAW message.
		/// </summary>
		public const int WM_SETREDRAW = 11; // 0x00000B
		[DllImport("user32", EntryPoint = "PostMessage")]
		 public static extern int PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
		[DllImport("user32", EntryPoint="SendMessage")] 
		 public static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
		[DllImport("user32", EntryPoint="RegisterWindowMessage")]
		 public static extern int RegisterWindowMessage(string message);
		public static readonly IntPtr HWND_BROADCAST = new IntPtr(-1);

		/// <summary>
		/// The same string yields the same id in every process of the session, so other instances
		/// recognise these messages. A value of 0 means registration failed.
		/// </summary>
		public static readonly int WM_CLOSEWTFORM = RegisteredMessage("WM_CLOSEWTFORM");
		public static readonly int WM_CLOSEALLWTFORMS = RegisteredMessage("WM_CLOSEALLWTFORMS");
		public static readonly int WM_RELOADCUTDATA = RegisteredMessage("WM_RELOADCUTDATA");

		/// <summary>
		/// RegisterWindowMessage where user32 exists. Without it (Mono off Windows) the id is made
		/// from the name inside the registered range, so it is the same in every process and
		/// meets no system message.
		/// </summary>
		private static int RegisteredMessage(string message)
		{
			try
			{
				return RegisterWindowMessage(message);
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				uint hash = 2166136261;
				foreach (char c in message)
					hash = (hash ^ c) * 16777619;
				return WM_APP_REGISTERED + (int)(hash % 0x4000);
			}
		}
		#endregion

		[DllImport("kernel32", EntryPoint="GetCurrentProcess")]
		 public static extern IntPtr GetCurrentProcess();
		[DllImport("kernel32", EntryPoint="IsWow64Process")]
		 public static extern bool IsWow64Process(IntPtr hProcess, out int IsWow64Process);
	}
}

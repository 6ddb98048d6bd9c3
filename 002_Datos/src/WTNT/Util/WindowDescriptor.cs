/*
 * Holds a window handle together with a form's runtime type and title; GetWindowDescriptor fills
 * one in from a form.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// Describes osd, personal(individual) Forms.
	/// </summary>
	[ComVisible(false)]
	public class WindowDescriptor
	{
		public IntPtr hwnd;
		public Type WindowClassType;
		public string WindowTitle;

		public WindowDescriptor(IntPtr _hwnd, Type windowClassType, string windowTitle)
		{
			hwnd = _hwnd;
			WindowClassType = windowClassType;
			WindowTitle = windowTitle;
		}

		/// <summary>
		/// The handle is read from the current process's main window, and the form passed in
		/// supplies only its type and Text.
		/// </summary>
		public static WindowDescriptor GetWindowDescriptor(Form form)
		{
			Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
			
            return new WindowDescriptor(currentProcess.MainWindowHandle, form.GetType(), form.Text);
		}
	}
}

/*
 * Sets the current thread to a single-threaded apartment, then runs Form1's message loop until the
 * form closes. It also declares native imports from gamefilesys, including one that lists files by
 * directory and extension.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualC;

namespace SelectMapName
{
	internal class Module
	{
		public static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
		{
			// Windows Forms expects an STA thread, so the apartment is switched here before any
			// form or control is created.
			if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA) Thread.CurrentThread.ApartmentState = ApartmentState.STA;
			Application.Run(new Form1());
			return 0;
		}

		/// <summary>
		/// Returns a native array of C strings and writes the number of entries through count.
		/// </summary>
		[DllImport("gamefilesys")]
		[SuppressUnmanagedCodeSecurity]
		public static unsafe extern sbyte** GetGameFileList(sbyte* directory, sbyte* extension, bool wantSubfolders, int* count);

		[DllImport("gamefilesys")]
		[SuppressUnmanagedCodeSecurity]
		public static extern void InitGameFileSys();

		[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint _WinMainCRTStartup();
	}
}

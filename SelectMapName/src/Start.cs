using System;

namespace SelectMapName
{
	/// <summary>
	/// Stands where the native CRT startup called WinMain; the main thread is a single-threaded
	/// apartment.
	/// </summary>
	internal class Start
	{
		[STAThread]
		static unsafe int Main()
		{
			return Module.WinMain(null, null, null, 1);
		}
	}
}

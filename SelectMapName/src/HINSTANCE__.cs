namespace SelectMapName
{
	/// <summary>
	/// The native module handle that WinMain takes; its content is never read.
	/// </summary>
	internal struct HINSTANCE__
	{
		public int unused;
	}
}

using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SelectMapName
{
	public partial class Form1
	{
		/// <summary>
		/// Lists the maps that the game's file system finds: the .bsp files under maps, subfolders
		/// included, each named as +map takes it, relative to maps and without .bsp.
		/// </summary>
		private unsafe void Form1_Load(object sender, System.EventArgs e)
		{
			byte[] directory = Encoding.ASCII.GetBytes("maps\0");
			byte[] extension = Encoding.ASCII.GetBytes(".bsp\0");
			int count = 0;
			fixed (byte* dir = directory, ext = extension)
			{
				sbyte** files = Module.GetGameFileList((sbyte*)dir, (sbyte*)ext, true, &count);
				for (int index = 0; index < count; index++)
				{
					string file = new string(files[index]);
					listBox1.Items.Add(file.Substring(0, file.Length - 4));
				}
			}
		}

		/// <summary>
		/// Stores the chosen map as MapName, where Test Mod reads it back; with nothing chosen
		/// nothing is stored.
		/// </summary>
		private void SelectFileButton_Click(object sender, System.EventArgs e)
		{
			if (listBox1.SelectedItem != null)
			{
				RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true);
				MDKKey.SetValue("MapName", listBox1.SelectedItem.ToString());
				MDKKey.Close();
			}
			this.Close();
		}
	}
}

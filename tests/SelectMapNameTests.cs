/*
 * Tests the map chooser, which lists the .bsp files under maps in the current directory by their
 * path relative to maps, without the extension. Clicking Select stores the selected map as MapName
 * and closes the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MDK.Tests.Install;

namespace MDK.Tests
{
	public class SelectMapNameTests
	{
		[Fact]
		public void ListsTheMapsOnDiskAndStoresTheChosenOne()
		{
			Reset();
			string folder = Path.Combine(Path.GetTempPath(), "mdk-maps");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			// m1, m2 and m3 are listed; notes.txt is not a .bsp, and m0.bsp lies outside maps.
			Directory.CreateDirectory(folder + "/maps/dm/night");
			foreach (string file in new[] { "maps/m1.bsp", "maps/dm/m2.bsp", "maps/dm/night/m3.bsp", "maps/notes.txt", "m0.bsp" })
				File.WriteAllText(folder + "/" + file, "");
			// The chooser reads from the current directory, so it is set before the form is made.
			Environment.CurrentDirectory = folder;
			SelectMapName.Form1 form = new SelectMapName.Form1();
			form.Show();
			ListBox maps = Field<ListBox>(form, "listBox1");
			Assert.Equal(new[] { "dm/m2", "dm/night/m3", "m1" }, maps.Items.Cast<string>().OrderBy(map => map));

			// Select with nothing chosen closes the form and stores nothing.
			Click(form, "SelectFileButton");
			Assert.True(form.IsDisposed);
			Assert.Null(Get("MapName"));
			form = new SelectMapName.Form1();
			form.Show();
			Field<ListBox>(form, "listBox1").SelectedItem = "dm/night/m3";
			Click(form, "SelectFileButton");
			Assert.Equal("dm/night/m3", Get("MapName"));
			Assert.True(form.IsDisposed);
		}
	}
}

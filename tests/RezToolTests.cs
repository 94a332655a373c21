/*
 * Tests the archive window against a zip that the constructor builds from a small content folder
 * and saves as maps.rez. xUnit makes a new instance for each test, so every test gets fresh files
 * and a freshly shown form. Open drives the Open button and its file dialog, and Extracted lists
 * what landed beside the archive.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MDK.Tests.Install;

namespace MDK.Tests
{
	public class RezToolTests
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "mdk-rez");
		readonly RezTool.Form1 form = new RezTool.Form1();

		public RezToolTests()
		{
			Reset();
			// The folder is wiped first so that files extracted in an earlier run are not counted.
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder + "/content/maps/dm");
			File.WriteAllText(folder + "/content/maps/dm/one.bsp", "1");
			File.WriteAllText(folder + "/content/maps/two.bsp", "2");
			File.WriteAllText(folder + "/content/readme.txt", "3");
			ZipFile.CreateFromDirectory(folder + "/content", folder + "/maps.rez");
			form.Show();
		}

		/// <summary>
		/// Opens maps.rez through the Open Rez File button and its file dialog.
		/// </summary>
		ListBox Open()
		{
			OpenFileDialog dialog = Field<OpenFileDialog>(form, "OpenRezFileDialog");
			Answer(open =>
			{
				// The dialog is answered by typing the archive path into its name box and pressing
				// its open button.
				Field<ComboBox>(dialog, "fileNameComboBox").Text = folder + "/maps.rez";
				Field<Button>(dialog, "openSaveButton").PerformClick();
			}).During(() => Click(form, "OpenButton"));
			return Field<ListBox>(form, "FileListBox");
		}

		string[] Extracted()
		{
			// && binds before ||, so a file counts when it is under maps/ and not under content/,
			// or when it is exactly readme.txt; maps.rez and maps.csv at the top level are left
			// out.
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(file => file.Substring(folder.Length + 1))
				.Where(file => !file.StartsWith("content/") && file.StartsWith("maps/") || file == "readme.txt").OrderBy(file => file).ToArray();
		}

		[Fact]
		public void OpenListsTheArchivesEntries()
		{
			Assert.Equal(new[] { "maps/dm/one.bsp", "maps/two.bsp", "readme.txt" }, Open().Items.Cast<string>().OrderBy(entry => entry));
			// Opening the archive writes maps.csv next to it.
			Assert.True(File.Exists(folder + "/maps.csv"));

			// A list with a blank last line, read as the archive tool left it.
			File.WriteAllText(folder + "/maps.csv", "Name,Size\nreadme.txt,1\n\n");
			// With the private makePackName set to "true", reopening lists the entries from the
			// rewritten maps.csv: the header and the blank last line give nothing, leaving
			// readme.txt.
			typeof(RezTool.Form1).GetField("makePackName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, "true");
			Assert.Equal(new[] { "readme.txt" }, Open().Items.Cast<string>());
			form.Close();
		}

		[Fact]
		public void ExtractSelectedTakesOnlyTheChosenEntries()
		{
			ListBox list = Open();
			list.SelectedItems.Add("maps/dm/one.bsp");
			list.SelectedItems.Add("readme.txt");
			Click(form, "ExtractSelectedButton");
			Assert.Equal(new[] { "maps/dm/one.bsp", "readme.txt" }, Extracted());
			form.Close();
		}

		[Fact]
		public void ExtractAllTakesEveryEntryAndNothingWithoutAnArchive()
		{
			// With no archive open, both extract buttons must write nothing.
			Click(form, "ExtractAllButton");
			Click(form, "ExtractSelectedButton");
			Assert.Empty(Extracted());
			Open();
			Click(form, "ExtractAllButton");
			Assert.Equal(new[] { "maps/dm/one.bsp", "maps/two.bsp", "readme.txt" }, Extracted());
			form.Close();
		}
	}
}

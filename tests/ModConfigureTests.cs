/*
 * Tests the mod configuration window, which lists the mod folders under Mods in a CheckedListBox,
 * ticks the ones named in usedmods.cfg and shows CurMod. Its buttons and ticks rewrite
 * usedmods.cfg, a mod's moddesc.xml or the current-mod settings, and the tests read those back
 * with XElement or Get. The helpers show the form, select a list item, write or read usedmods.cfg
 * as "mod:priority:downloadable" strings, and build an answer for the Enable Mod dialog.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ModConfigure;
using Xunit;
using static MDK.Tests.Install;

namespace MDK.Tests
{
	public class ModConfigureTests
	{
		public ModConfigureTests()
		{
			Reset();
		}

		static ModConfig Start()
		{
			ModConfig form = new ModConfig();
			form.Show();
			return form;
		}

		static CheckedListBox List(ModConfig form)
		{
			return Field<CheckedListBox>(form, "ModListBox");
		}

		static void Select(ModConfig form, string mod)
		{
			List(form).SelectedItem = mod;
		}

		/// <summary>
		/// usedmods.cfg as "mod:priority:downloadable" in file order.
		/// </summary>
		static string[] UsedMods()
		{
			return XElement.Load(Mods + "/usedmods.cfg").Elements("use").Select(use => use.Value + ":" + use.Attribute("priority").Value + ":" + use.Attribute("downloadable").Value).ToArray();
		}

		/// <summary>
		/// Writes the entries in the given order, so a test sets file order as well as priorities;
		/// "beta:3:True" becomes &lt;use priority="3" downloadable="True"&gt;beta&lt;/use&gt;.
		/// </summary>
		static void WriteUsedMods(params string[] uses)
		{
			File.WriteAllText(Mods + "/usedmods.cfg", "<?xml version=\"1.0\"?>\n<usedmods>\n" + string.Concat(uses.Select(use => "  <use priority=\"" + use.Split(':')[1] +
				"\" downloadable=\"" + use.Split(':')[2] + "\">" + use.Split(':')[0] + "</use>\n")) + "</usedmods>\n");
		}

		/// <summary>
		/// Returns an answer that fills the EnableDialog's priority and downloadable choice and
		/// then presses OK.
		/// </summary>
		static Action<Form> Enable(int priority, bool downloadable)
		{
			return dialog => { ((EnableDialog)dialog).Priority = priority; ((EnableDialog)dialog).Downloadable = downloadable; OK(dialog); };
		}

		[Fact]
		public void StartListsTheModsTicksTheEnabledAndShowsTheCurrent()
		{
			ModConfig form = null;
			// With no mods the form reports this while starting, so Start runs inside During.
			Assert.Equal("No mods exist. You must first create a mod.", Answer(OK).During(() => form = Start()));
			// Set Current Mod has no mod to offer, without the folder or with an empty one.
			Click(form, "SetCurrentModButton");
			Directory.CreateDirectory(Mods);
			Answer(OK).During(() => Click(form, "SetCurrentModButton"));
			// Neither case may store a current mod.
			Assert.Null(Get("CurMod"));
			form.Close();
			MakeMod("alpha");
			MakeMod("beta");
			// junk is a plain folder not made by MakeMod, and it must not be listed.
			Directory.CreateDirectory(Mods + "/junk");
			WriteUsedMods("beta:3:True");
			Set("CurMod", "alpha");
			form = Start();
			// The items are sorted because list order is not checked; ticks follow usedmods.cfg
			// and the text box shows CurMod.
			Assert.Equal(new[] { "alpha", "beta" }, List(form).Items.Cast<string>().OrderBy(mod => mod));
			Assert.Equal(new[] { "beta" }, List(form).CheckedItems.Cast<string>());
			Assert.Equal("alpha", Field<TextBox>(form, "CurrentModTextBox").Text);
			form.Close();
		}

		[Fact]
		public void EnableWritesTheChoiceWithUniqueAscendingPriorities()
		{
			foreach (string mod in new[] { "alpha", "beta", "gamma", "delta" })
				MakeMod(mod);
			WriteUsedMods("beta:1:True", "gamma:2:True", "delta:5:False");
			ModConfig form = Start();
			Select(form, "alpha");
			// alpha asks for priority 1, which beta already has.
			Assert.Equal("Enable Mod", Answer(Enable(1, false)).During(() => Click(form, "EnableButton")));
			string[] used = UsedMods();
			// Priorities stay unique and ascending in file order: asking for 1 against 1, 2, 5
			// yields 1, 2, 3, 5; alpha's priority equals its 1-based place in the file, and delta
			// keeps 5 at the end.
			Assert.Equal(new[] { "1", "2", "3", "5" }, used.Select(use => use.Split(':')[1]));
			Assert.Contains("alpha:" + (used.ToList().FindIndex(use => use.StartsWith("alpha")) + 1) + ":False", used);
			Assert.Equal("delta:5:False", used.Last());
			form.Close();

			// Read back; unticking a box disables its mod.
			form = Start();
			Assert.Equal(new[] { "alpha", "beta", "delta", "gamma" }, List(form).CheckedItems.Cast<string>().OrderBy(mod => mod));
			Select(form, "gamma");
			// Unticking rewrites usedmods.cfg at once, without a dialog, leaving three entries.
			List(form).SetItemChecked(List(form).SelectedIndex, false);
			Assert.Equal(3, UsedMods().Length);
			Assert.DoesNotContain(UsedMods(), use => use.StartsWith("gamma"));
			form.Close();
		}

		[Fact]
		public void TickingAskAndCancelLeavesTheBoxAsItWas()
		{
			MakeMod("alpha");
			ModConfig form = Start();
			Select(form, "alpha");
			// Ticking opens the Enable Mod dialog; Cancel must undo the tick and write no
			// usedmods.cfg at all.
			Assert.Equal("Enable Mod", Answer(Cancel).During(() => List(form).SetItemChecked(0, true)));
			Assert.False(List(form).GetItemChecked(0));
			Assert.False(File.Exists(Mods + "/usedmods.cfg"));
			Answer(Enable(4, true)).During(() => List(form).SetItemChecked(0, true));
			Assert.True(List(form).GetItemChecked(0));
			Assert.Equal(new[] { "alpha:4:True" }, UsedMods());
			form.Close();
		}

		[Fact]
		public void DisableTakesTheModOutOfUsedMods()
		{
			MakeMod("alpha");
			MakeMod("beta");
			WriteUsedMods("alpha:0:True", "beta:1:True");
			ModConfig form = Start();
			Select(form, "alpha");
			Click(form, "DisableButton");
			// Disable removes both the entry and its tick, and beta keeps its priority 1
			// unchanged.
			Assert.Equal(new[] { "beta:1:True" }, UsedMods());
			Assert.Equal(new[] { "beta" }, List(form).CheckedItems.Cast<string>());
			form.Close();
		}

		[Fact]
		public void ButtonsWantASelectedMod()
		{
			MakeMod("alpha");
			ModConfig form = Start();
			// Add Pak Files needs a selected mod; with none selected, only this message appears.
			Assert.Equal("Please select a mod from the list", Answer(OK).During(() => Click(form, "AddPakFilesButton")));
			form.Close();
		}

		[Fact]
		public void PakFilesBecomeTheModsContents()
		{
			// Share level 1 is set so the test can see it survive the rewrite.
			string folder = MakeMod("alpha", "<shareLevel>1</shareLevel>\n");
			foreach (string pak in new[] { "a.pk3", "b.pk3", "c.pk3" })
				File.WriteAllText(folder + "/" + pak, "");
			ModConfig form = Start();
			Select(form, "alpha");
			Answer(dialog =>
			{
				CheckedListBox paks = Field<CheckedListBox>(dialog, "PakListBox");
				paks.SetItemChecked(paks.Items.IndexOf("a.pk3"), true);
				paks.SetItemChecked(paks.Items.IndexOf("b.pk3"), true);
				CheckedListBox downloads = Field<CheckedListBox>(dialog, "DownloadListBox");
				// b.pk3 is chosen, but its download box is unticked.
				downloads.SetItemChecked(downloads.Items.IndexOf("b.pk3"), false);
				Field<Button>(dialog, "OKButton").PerformClick();
			}).During(() => Click(form, "AddPakFilesButton"));
			XElement mod = XElement.Load(folder + "/moddesc.xml");
			// The chosen paks replace alpha.pk3 as contents; a downloadable pak carries no
			// clientDownlod attribute, so its cast reads null and prints as "a.pk3:", while b.pk3
			// gets "false".
			Assert.Equal(new[] { "a.pk3:", "b.pk3:false" }, mod.Element("contents").Elements("pak").Select(pak => pak.Value + ":" + (string)pak.Attribute("clientDownlod")).OrderBy(pak => pak));
			Assert.Equal("1", mod.Element("shareLevel").Value);
			form.Close();
		}

		[Fact]
		public void PropertiesWriteTheEditedFields()
		{
			string folder = MakeMod("alpha");
			ModConfig form = Start();
			Select(form, "alpha");
			Answer(dialog =>
			{
				// For a mod without shareLevel, protectedScript or singlePlayer, the dialog shows
				// 2, none and true.
				Assert.Equal(new[] { "alpha", "alpha name", "2", "none", "true" }, new[] { "IdTextBox", "NameTextBox", "ShareLevelTextBox", "ProtectedScriptTextBox", "SinglePlayerTextBox" }.Select(box => Field<TextBox>(dialog, box).Text));
				Field<TextBox>(dialog, "NameTextBox").Text = "Alpha Two";
				Field<TextBox>(dialog, "VersionTextBox").Text = "2.0";
				Field<TextBox>(dialog, "ShareLevelTextBox").Text = "0";
				Field<TextBox>(dialog, "SinglePlayerTextBox").Text = "false";
				Field<TextBox>(dialog, "NotesTextBox").Text = "See the forum";
				Field<Button>(dialog, "OKButton").PerformClick();
			}).During(() => Click(form, "DescriptionButton"));
			XElement mod = XElement.Load(folder + "/moddesc.xml");
			// The edits are written, and untouched parts such as the author and the pak list are
			// kept.
			Assert.Equal(new[] { "alpha", "2.0", "Alpha Two", "Ann", "0", "none", "See the forum" }, new[] { (string)mod.Attribute("id"), (string)mod.Attribute("version"),
				mod.Element("name").Value, mod.Element("author").Value, mod.Element("shareLevel").Value, mod.Element("protectedScript").Value, mod.Element("notes").Value });
			Assert.Equal("false", mod.Element("singlePlayer").Value);
			Assert.Equal("alpha.pk3", mod.Element("contents").Element("pak").Value);
			form.Close();
		}

		[Fact]
		public void SetCurrentModStoresTheChoiceAndItsSettings()
		{
			MakeMod("alpha", "<shareLevel>0</shareLevel>\n<protectedScript>main.scr</protectedScript>\n<singlePlayer>false</singlePlayer>\n");
			MakeMod("beta");
			Set("CurMod", "alpha");
			Set("MapName", "dm/m1");
			ModConfig form = Start();
			Action<Form> choose = dialog =>
			{
				ComboBox mods = Field<ComboBox>(dialog, "ModComboBox");
				// The chooser starts on the stored CurMod.
				Assert.Equal("alpha", mods.SelectedItem);
				mods.SelectedItem = "beta";
				Field<Button>(dialog, "OKButton").PerformClick();
			};
			Answer(choose).During(() => Click(form, "SetCurrentModButton"));
			// Switching to beta clears MapName and stores beta's missing settings as 2, none and
			// true.
			Assert.Equal(new object[] { "beta", "", "2", "none", "true" }, new[] { "CurMod", "MapName", "CurShareLevel", "CurProtectedScript", "CurSinglePlayer" }.Select(Get));
			Assert.Equal("beta", Field<TextBox>(form, "CurrentModTextBox").Text);
			Answer(dialog => { Field<ComboBox>(dialog, "ModComboBox").SelectedItem = "alpha"; Field<Button>(dialog, "OKButton").PerformClick(); }).During(() => Click(form, "SetCurrentModButton"));
			// When alpha's own elements exist, their values are the ones stored.
			Assert.Equal(new object[] { "alpha", "0", "main.scr", "false" }, new[] { "CurMod", "CurShareLevel", "CurProtectedScript", "CurSinglePlayer" }.Select(Get));
			form.Close();
		}

		[Fact]
		public void ModDescReadsAndWritesPaksAndOptionalElements()
		{
			string folder = MakeMod("alpha", "<notes>n</notes>\n<singlePlayer>false</singlePlayer>\n");
			File.WriteAllText(folder + "/moddesc.xml", File.ReadAllText(folder + "/moddesc.xml").Replace("<pak>alpha.pk3</pak>", "<pak>one.pk3</pak><pak clientDownlod=\"false\">two.pk3</pak>"));
			ModConfig.ModDesc desc = new ModConfig.ModDesc();
			Assert.True(desc.Read(folder + "/moddesc.xml"));
			Assert.Equal(new[] { "alpha", "1.0", "Ann", "alpha name", "2026-12-01", "http://localhost/", "About alpha" }, new[] { desc.id, desc.version, desc.author, desc.name, desc.date, desc.url, desc.desc });
			Assert.Equal(new[] { "one.pk3", "two.pk3" }, desc.contents.Cast<string>());
			// A pak without clientDownlod reads as "true"; otherwise the attribute value is read
			// as written.
			Assert.Equal(new[] { "true", "false" }, desc.downloadable.Cast<string>());
			// Optional elements that are absent read as null.
			Assert.Equal(new[] { null, null, "false", "n" }, new[] { desc.shareLevel, desc.protectedScript, desc.singlePlayer, desc.notes });

			desc.Write(folder + "/copy.xml");
			ModConfig.ModDesc copy = new ModConfig.ModDesc();
			Assert.True(copy.Read(folder + "/copy.xml"));
			Assert.Equal(new[] { "alpha", "About alpha", "false", "n", null }, new[] { copy.id, copy.desc, copy.singlePlayer, copy.notes, copy.shareLevel });
			Assert.Equal(desc.downloadable, copy.downloadable);
			// A null shareLevel is left out of the written file rather than written empty, and
			// Read on a missing file returns false instead of throwing.
			Assert.DoesNotContain("shareLevel", File.ReadAllText(folder + "/copy.xml"));
			Assert.False(copy.Read(folder + "/missing.xml"));
		}
	}
}

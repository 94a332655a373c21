/*
 * Drives the launcher window and its test-mod dialog end to end. Each test resets the shared
 * install through Install, sets values with Set, clicks buttons by name and answers any message
 * box or dialog with Answer(...).During(...). It then checks the settings read back with Get and
 * the program starts read back with Calls. As the assertions compare them, each recorded call is a
 * string array holding the program path, its working folder and then its arguments. The nested
 * QE4File type is not public, so it is reached through reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Launcher;
using Xunit;
using static MDK.Tests.Install;

namespace MDK.Tests
{
	public class LauncherTests
	{
		public LauncherTests()
		{
			// Reset runs before every test because xUnit makes a new instance of the class for
			// each one; the tests below rely on the state it leaves, such as no CurMod and no
			// usedmods.cfg.
			Reset();
		}

		[Fact]
		public void StartShowsGettingStartedUntilToldNotTo()
		{
			// OnlineDocs is on and DontShowHelp is removed, so the first Show must open the help
			// window; ticking its DontShowCheckBox before OK must store DontShowHelp as "true".
			Set("OnlineDocs", "true");
			MDKKey().DeleteValue("DontShowHelp");
			Launcher.Form1 form = new Launcher.Form1();
			// Answer returns the caption or text of the window it handled, here the help window's
			// title.
			Assert.Equal("MDK Help", Answer(help => { Field<CheckBox>(help, "DontShowCheckBox").Checked = true; OK(help); }).During(form.Show));
			Assert.True(Field<CheckBox>(form, "OnlineDocsCheckBox").Checked);
			Assert.Equal(4, Field<TabControl>(form, "LauncherTabControl").TabPages.Count);
			// The one recorded call opens the local framework page in the browser even with
			// OnlineDocs on; Where drops index 1, the working folder, so only program and page are
			// compared.
			Assert.Equal(new[] { Root + "/stand-ins/IExplore.exe", Tools + "/doc\\framework.htm" }, Calls().Single().Where((part, index) => index != 1));
			Assert.Equal("true", Get("DontShowHelp"));
			form.Close();

			File.Delete(Log);
			form = new Launcher.Form1();
			// With DontShowHelp now "true" the second form opens no help; DoEvents pumps pending
			// messages inside During so a help window would surface there, and Answer gives null
			// because none did.
			Assert.Null(Answer(OK).During(() => { form.Show(); Application.DoEvents(); }));
			form.Close();
		}

		[Fact]
		public void ToolButtonsStartTheirProgramInItsFolder()
		{
			Launcher.Form1 form = new Launcher.Form1();
			// Button order matches the expected paths below, so the n-th button must produce the
			// n-th call.
			string[] buttons = { "NewModButton", "PakFileButton", "TextureUtilityButton", "DecalToolButton", "ScriptEditorButton" };
			for (int index = 0; index < buttons.Length; index++)
			{
				Click(form, buttons[index]);
				// Calls is given the count expected once this click has been handled, before the
				// next button is pressed.
				Calls(index + 1);
			}
			// Backslashes become slashes so GetFullPath treats them as separators, then the Tools
			// prefix and one separator are cut off; a call to Tools + "/bin\PakTool.exe" becomes
			// "bin/PakTool.exe".
			Assert.Equal(new[] { "ModWizard.exe", "bin/PakTool.exe", "bin/TexTool.exe", "DecalMaterialTool/DecalMaterialTool.exe", "ScriptEditor.exe" },
				Calls().Select(call => Path.GetFullPath(call[0].Replace('\\', '/')).Substring(Tools.Length + 1)));
			// Every tool must run with its own folder as working folder, so bin/PakTool.exe starts
			// in Tools/bin.
			Assert.All(Calls(), call => Assert.Equal(Path.GetDirectoryName(Path.GetFullPath(call[0].Replace('\\', '/'))), call[1]));

			// Configure Mod and Rez File Utility start the kit's own programs.
			foreach (string program in new[] { "ConfigureModButton:ModConfigure.exe", "RezFileButton:RezTool.exe" })
			{
				Click(form, program.Split(':')[0]);
				// These two are checked through a live process rather than through Calls: the
				// pause lets them come up, and pkill -f, which matches the whole command line,
				// exits with 0 only when it found a process, proving the program ran.
				System.Threading.Thread.Sleep(1500);
				Process kill = Process.Start(new ProcessStartInfo("pkill", "-f " + program.Split(':')[1]) { UseShellExecute = false });
				kill.WaitForExit();
				Assert.Equal(0, kill.ExitCode);
			}
		}

		[Fact]
		public void CurModOKStopsEachBadModAndAsksForAGoodOne()
		{
			Launcher.Form1 form = new Launcher.Form1();
			// The checks come in a fixed order: no CurMod, then a missing mod folder, then share
			// level 0, and only when all pass does the editor ask for confirmation.
			Assert.Equal("There is no current mod. Please use the Configure Mod program to set the current mod.", Answer(OK).During(() => Click(form, "ModelEditorButton")));
			Set("CurMod", "alpha");
			Assert.StartsWith("The current mod folder does not exist.", Answer(OK).During(() => Click(form, "ModelEditorButton")));
			MakeMod("alpha");
			Set("CurShareLevel", "0");
			// The protection check is reached through the map editor button too; share level 0 is
			// refused and 1 is let through.
			Assert.StartsWith("The current mod is protected.", Answer(OK).During(() => Click(form, "MapEditorButton")));
			Set("CurShareLevel", "1");
			// Cancel on the "Editing: alpha" confirmation starts nothing, as Calls(0) shows; OK
			// starts ModelEditor in Tools with one empty argument.
			Assert.Equal("Editing: alpha", Answer(Cancel).During(() => Click(form, "ModelEditorButton")));
			Assert.Empty(Calls(0));
			Assert.Equal("Editing: alpha", Answer(OK).During(() => Click(form, "ModelEditorButton")));
			Assert.Equal(new[] { Tools + "/ModelEditor.exe", Tools, "" }, Calls().Single());
		}

		[Fact]
		public void MapEditorWritesTheModsProjectOnceAndStartsWithIt()
		{
			Launcher.Form1 form = new Launcher.Form1();
			// The first launch prepares the mod: it creates textures/Lightmaps in the mod folder,
			// writes alpha.qe4 into Tools/Radiant and passes that file name as the only argument.
			string mod = MakeMod("alpha");
			Set("CurMod", "alpha");
			Set("CurSinglePlayer", "true");
			Answer(OK).During(() => Click(form, "MapEditorButton"));
			Assert.True(Directory.Exists(mod + "/textures/Lightmaps"));
			Assert.Equal(new[] { Tools + "/Radiant/MapEditor.exe", Tools + "/Radiant", "alpha.qe4" }, Calls().Single());
			string[] project = File.ReadAllLines(Tools + "/Radiant/alpha.qe4");
			Assert.Contains("\"modelmask\" \"*.tik\"", project);
			Assert.Contains("\"mapsdir\" \"maps\"", project);
			// Slashes are turned into backslashes on both sides, so the moddir line matches
			// whichever separator the project uses.
			Assert.Contains("\"moddir\" \"" + mod.Replace('/', '\\') + "\"", project.Select(line => line.Replace('/', '\\')));
			// Inside the bsp_lightmap value the backslashes of the bin path are doubled, so Tools
			// + "/bin\" is written with two backslashes before LightMapper.
			Assert.Contains("\"bsp_lightmap\" \"! @" + (Tools + "/bin\\").Replace("\\", "\\\\") + "LightMapper@\"", project);
			// bsp_Export must end in the maps folder, written as \\maps@ followed by the closing
			// quote.
			Assert.EndsWith("\\\\maps@\"", project.Single(line => line.StartsWith("\"bsp_Export\"")));

			// Overwriting the project shows that a second launch keeps an existing file: "kept"
			// survives while the editor still starts, making two calls.
			File.WriteAllText(Tools + "/Radiant/alpha.qe4", "kept");
			Answer(OK).During(() => Click(form, "MapEditorButton"));
			Assert.Equal("kept", File.ReadAllText(Tools + "/Radiant/alpha.qe4"));
			Assert.Equal(2, Calls().Count);
			// Deleted so that a later first launch writes the project afresh instead of keeping
			// this one.
			File.Delete(Tools + "/Radiant/alpha.qe4");
		}

		[Fact]
		public void QE4FileKeepsKnownKeysAndEndsTheExportInTheMapsFolder()
		{
			// QE4File is a non-public nested type, so it is found, built with the mod folder "/m"
			// and driven by reflection.
			Type qe4 = typeof(Launcher.Form1).GetNestedType("QE4File", BindingFlags.NonPublic);
			string template = Path.GetTempFileName();
			// The template mixes a duplicate entitydir, a padded modelmask line, an unknown key
			// and mapsdir maps\dm, to test how Read filters and trims.
			File.WriteAllText(template, "{\n\"entitydir\" \"first\"\n  \"modelmask\"   \"*.tik\"  \n\"unknown\" \"x\"\n\"mapsdir\" \"maps\\dm\"\n\"entitydir\" \"models\"\n}\n");
			object project = Activator.CreateInstance(qe4, "/m");
			Call(project, "Read", template);
			// Read keeps mapsdir with its single backslash as given.
			Assert.Equal("maps\\dm", Field<string>(project, "mapsdir"));
			// ModName is set only after mapsdir holds its value, as in the second half too,
			// because bsp_Export is checked to end with that mapsdir.
			qe4.GetProperty("ModName").SetValue(project, "m");
			Call(project, "Write", template);
			string[] lines = File.ReadAllLines(template);
			// Write emits a fixed 26-line layout: known keys even with empty values, like
			// brush_primit, the entitydir read last, and no unknown key; backslashes in the export
			// path are doubled, so maps\dm ends as \\maps\\dm@".
			Assert.Equal(26, lines.Length);
			Assert.Contains("\"entitydir\" \"models\"", lines);
			Assert.Contains("\"modelmask\" \"*.tik\"", lines);
			Assert.Contains("\"brush_primit\" \"\"", lines);
			Assert.DoesNotContain(lines, line => line.Contains("unknown"));
			Assert.EndsWith("\\\\maps\\\\dm@\"", lines.Single(line => line.StartsWith("\"bsp_Export\"")));

			project = Activator.CreateInstance(qe4, "/m");
			// Here the fields are set directly; with mapsdir "maps" the in-memory bsp_Export ends
			// in \\maps@ without the quote that Write adds to the line.
			qe4.GetField("mapsdir").SetValue(project, "maps");
			qe4.GetProperty("ModName").SetValue(project, "m");
			Assert.EndsWith("\\\\maps@", Field<string>(project, "bsp_Export"));
			File.Delete(template);
		}

		[Fact]
		public void DocumentationOpensLocalOrOnlinePages()
		{
			Launcher.Form1 form = new Launcher.Form1();
			form.Show();
			// The first three buttons run with OnlineDocs off and the rest with it on; button1
			// opens the framework page.
			string[] buttons = { "UserGuideButton", "TutorialsButton", "button1", "UserGuideButton", "TutorialsButton", "MDKWebSiteButton", "ForumsButton" };
			for (int index = 0; index < buttons.Length; index++)
			{
				// Ticking the box before the fourth click must store OnlineDocs as "true" at once.
				if (index == 3)
				{
					Field<CheckBox>(form, "OnlineDocsCheckBox").Checked = true;
					Assert.Equal("true", Get("OnlineDocs"));
				}
				Click(form, buttons[index]);
				Calls(index + 1);
			}
			var opened = Calls().Select(call => call[2]).ToList();
			// call[2] is the page passed to the browser; local pages are Tools/doc joined by a
			// backslash to a page name.
			Assert.Equal(new[] { Tools + "/doc\\index.htm", Tools + "/doc\\tutorials.htm", Tools + "/doc\\framework.htm" }, opened.Take(3));
			Assert.All(opened.Skip(3), page => Assert.StartsWith("http://", page));
			// With OnlineDocs on, the four buttons open four different http pages.
			Assert.Equal(4, opened.Skip(3).Distinct().Count());
			Assert.All(Calls(), call => Assert.Equal(Root + "/stand-ins/IExplore.exe", call[0]));
			Field<CheckBox>(form, "OnlineDocsCheckBox").Checked = false;
			Assert.Equal("false", Get("OnlineDocs"));
			form.Close();
		}

		/// <summary>
		/// Shows a fresh TestModDialog, so its load code reads the settings as they are now.
		/// </summary>
		TestModDialog OpenTestMod()
		{
			TestModDialog dialog = new TestModDialog();
			dialog.Show();
			return dialog;
		}

		[Fact]
		public void TestModShowsTheSettingsAndRunsOnlyAnEnabledMod()
		{
			Set("CurMod", "beta");
			Set("MapName", "dm/m1");
			Set("CommandLineArgs", "+set fast 1");
			TestModDialog dialog = OpenTestMod();
			// The dialog fills its boxes from CurMod, MapName and CommandLineArgs; with no stored
			// GameType the combo shows Default.
			Assert.Equal(new[] { "beta", "dm/m1", "Default", "+set fast 1" },
				new[] { "CurModNameTextBox", "MapNameTextBox", "GameTypeComboBox", "CommandLineTextBox" }.Select(box => Field<Control>(dialog, box).Text));
			const string refusal = "The mod you are trying to test is not enabled. \nUse the Configure Mod program to enable the mod.";
			// Run refuses with the same text when usedmods.cfg is missing and when it lists only
			// other mods, and starts nothing in either case.
			Assert.Equal(refusal, Answer(OK).During(() => Click(dialog, "RunButton")));
			// Mods must exist before WriteAllText can create the file in it.
			Directory.CreateDirectory(Mods);
			File.WriteAllText(Mods + "/usedmods.cfg", "<usedmods><use priority=\"0\" downloadable=\"True\">alpha</use></usedmods>");
			Assert.Equal(refusal, Answer(OK).During(() => Click(dialog, "RunButton")));
			Assert.Empty(Calls(0));

			// A mod that is not the first in the file is found too.
			File.WriteAllText(Mods + "/usedmods.cfg", "<usedmods><use priority=\"0\" downloadable=\"True\">alpha</use><use priority=\"1\" downloadable=\"True\">beta</use></usedmods>");
			// Game type index 2 and a new map are chosen in the dialog before running.
			Field<ComboBox>(dialog, "GameTypeComboBox").SelectedIndex = 2;
			Field<TextBox>(dialog, "MapNameTextBox").Text = "dm/m2";
			Click(dialog, "RunButton");
			string[] call = Calls().Single();
			Assert.StartsWith(Root + "/Game/", call[0]);
			Assert.Equal(Root + "/Game", call[1]);
			// The game starts from Root/Game with arguments in this order: developer, maxclients,
			// game type, map, then the stored extra arguments.
			Assert.Equal("+set developer 1 +set sv_maxclients 32 + set g_gametype 2 +map dm/m2 +set fast 1", string.Join(" ", call.Skip(2)));
			// Run stores the game type as its index, along with the map name.
			Assert.Equal(new object[] { "2", "dm/m2" }, new[] { Get("GameType"), Get("MapName") });
			dialog.Close();
			dialog = OpenTestMod();
			// Reopening reads GameType 2 back and selects the matching entry.
			Assert.Equal("Team Deathmatch", Field<ComboBox>(dialog, "GameTypeComboBox").Text);
			dialog.Close();
		}

		/// <summary>
		/// Indexes 0 and 4 are both saved as given but add no g_gametype argument; with no MapName
		/// stored, nothing follows +map.
		/// </summary>
		[Theory]
		[InlineData(0, "0", "")]
		[InlineData(4, "4", "")]
		public void RunGameSavesAndSendsTheGameTypeByItsIndex(int index, string saved, string sent)
		{
			Set("CurMod", "alpha");
			Directory.CreateDirectory(Mods);
			File.WriteAllText(Mods + "/usedmods.cfg", "<usedmods><use priority=\"0\" downloadable=\"True\">alpha</use></usedmods>");
			TestModDialog dialog = OpenTestMod();
			Field<ComboBox>(dialog, "GameTypeComboBox").SelectedIndex = index;
			Click(dialog, "RunButton");
			Assert.Equal(saved, Get("GameType"));
			Assert.Equal("+set developer 1 +set sv_maxclients 32" + sent + " +map", string.Join(" ", Calls().Single().Skip(2)));
			dialog.Close();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MDK.Tests
{
	/// <summary>
	/// The stand-in install that stubs/setup.sh lays out, made once for the run, and the means to
	/// drive the programs' forms: their keys, their controls, and answers to their dialogs.
	/// </summary>
	public static class Install
	{
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "mdk-tests");
		public static readonly string Tools = Root + "/Tools";
		public static readonly string Log = Root + "/standin.log";
		public const string ModDir = "MDKTestMods";
		public static readonly string Mods = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/" + ModDir;
		public static readonly string MDKKeyPath = (string)typeof(Launcher.TestModDialog).GetField("MDKRegistry", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		public static readonly string GameKeyPath = (string)typeof(Launcher.TestModDialog).GetField("MOHPARegistry", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		static bool ready;

		/// <summary>
		/// Gives each test a fresh install: the setup's values, no mods, an empty log.
		/// </summary>
		public static void Reset()
		{
			if (!ready)
			{
				string repository = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
				Process setup = Process.Start(new ProcessStartInfo("bash", "\"" + repository + "/stubs/setup.sh\" \"" + Root + "\"") { UseShellExecute = false });
				setup.WaitForExit();
				Assert.Equal(0, setup.ExitCode);
				Environment.SetEnvironmentVariable("MDK_STANDIN_LOG", Log);
				Environment.SetEnvironmentVariable("PATH", Root + "/stand-ins:" + Environment.GetEnvironmentVariable("PATH"));
				ready = true;
			}
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(MDKKeyPath))
			{
				foreach (string name in key.GetValueNames())
					if (name != "Tools" && name != "ModWizard" && name != "ModelEditor" && name != "MapEditor" && name != "ModConfigure" && name != "PakFileTool" && name != "TexTool")
						key.DeleteValue(name);
				key.SetValue("ModDir", ModDir);
				key.SetValue("DontShowHelp", "true");
			}
			if (Directory.Exists(Mods))
				Directory.Delete(Mods, true);
			File.Delete(Log);
		}

		public static RegistryKey MDKKey()
		{
			return Registry.LocalMachine.CreateSubKey(MDKKeyPath);
		}

		public static object Get(string name)
		{
			using (RegistryKey key = MDKKey())
				return key.GetValue(name);
		}

		public static void Set(string name, object value)
		{
			using (RegistryKey key = MDKKey())
				key.SetValue(name, value);
		}

		/// <summary>
		/// The stand-ins' calls so far, each as its path, working directory and arguments.
		/// </summary>
		public static List<string[]> Calls()
		{
			for (int wait = 0; wait < 50 && !File.Exists(Log); wait++)
				System.Threading.Thread.Sleep(100);
			System.Threading.Thread.Sleep(200);
			return File.Exists(Log) ? File.ReadAllLines(Log).Select(line => line.Split('\t')).ToList() : new List<string[]>();
		}

		/// <summary>
		/// Writes a mod folder with a moddesc.xml, holding the given optional elements.
		/// </summary>
		public static string MakeMod(string id, string optional = "")
		{
			string folder = Mods + "/" + id;
			Directory.CreateDirectory(folder);
			File.WriteAllText(folder + "/moddesc.xml", "<?xml version=\"1.0\"?>\n<mod id=\"" + id + "\" version=\"1.0\">\n<author>Ann</author>\n<name>" + id +
				" name</name>\n<date>2026-12-01</date>\n<url>http://localhost/</url>\n<desc>About " + id + "</desc>\n<contents>\n<pak>" + id +
				".pk3</pak>\n</contents>\n" + optional + "</mod>\n");
			return folder;
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] arguments)
		{
			return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, arguments);
		}

		/// <summary>
		/// Raises a control's Click as a user's click does, whether or not its tab is showing.
		/// </summary>
		public static void Click(object owner, string control)
		{
			Call(Field<Control>(owner, control), "OnClick", EventArgs.Empty);
		}

		/// <summary>
		/// Answers the modal forms that come up next, one answer each, in order; returns the texts
		/// of the forms answered.
		/// </summary>
		public static List<string> Answer(params Action<Form>[] answers)
		{
			List<string> seen = new List<string>();
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			List<Form> answered = new List<Form>();
			Timer timer = new Timer();
			timer.Interval = 150;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && form.Visible && !answered.Contains(form))
					{
						answered.Add(form);
						seen.Add(form.Text + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
						queue.Dequeue()(form);
						if (queue.Count == 0)
							timer.Stop();
						return;
					}
				}
			};
			timer.Start();
			return seen;
		}

		public static readonly Action<Form> OK = form => form.DialogResult = DialogResult.OK;
		public static readonly Action<Form> Cancel = form => form.DialogResult = DialogResult.Cancel;
	}
}

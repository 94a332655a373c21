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
		/// The stand-ins' calls, each as its path, working directory and arguments, once there are
		/// at least count of them (or five seconds have passed).
		/// </summary>
		public static List<string[]> Calls(int count = 1)
		{
			for (int wait = 0; wait < 50 && (File.Exists(Log) ? File.ReadAllLines(Log).Length : 0) < count; wait++)
				System.Threading.Thread.Sleep(100);
			System.Threading.Thread.Sleep(100);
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
			Type type = owner.GetType();
			while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) == null)
				type = type.BaseType;
			return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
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
		/// Answers the modal forms that come up next, one answer each, in order.
		/// </summary>
		public static Answers Answer(params Action<Form>[] answers)
		{
			Answers result = new Answers();
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			List<Form> answered = new List<Form>();
			result.Timer.Interval = 150;
			result.Timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && form.Visible && !answered.Contains(form) && queue.Count > 0)
					{
						answered.Add(form);
						// A message box's text, or else the form's title.
						FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						result.Seen.Add(message != null ? (string)message.GetValue(form) : form.Text);
						queue.Dequeue()(form);
						return;
					}
				}
			};
			result.Timer.Start();
			return result;
		}

		public class Answers
		{
			public readonly List<string> Seen = new List<string>();
			public readonly Timer Timer = new Timer();

			/// <summary>
			/// Runs the action, answering what it shows; returns what the answered forms said, one
			/// line each, or null when none came up.
			/// </summary>
			public string During(Action action)
			{
				try
				{
					action();
				}
				finally
				{
					Timer.Stop();
				}
				return Seen.Count == 0 ? null : string.Join("\n", Seen);
			}
		}

		public static readonly Action<Form> OK = form => form.DialogResult = DialogResult.OK;
		public static readonly Action<Form> Cancel = form => form.DialogResult = DialogResult.Cancel;
	}
}

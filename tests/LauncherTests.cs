using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MDK.Tests.Install;

namespace MDK.Tests
{
	public class LauncherTests
	{
		public LauncherTests()
		{
			Reset();
		}

		[Fact]
		public void StartShowsGettingStartedUntilToldNotTo()
		{
			Set("OnlineDocs", "true");
			MDKKey().DeleteValue("DontShowHelp");
			Launcher.Form1 form = new Launcher.Form1();
			var seen = Answer(help => { Field<CheckBox>(help, "DontShowCheckBox").Checked = true; OK(help); });
			form.Show();
			Assert.True(Field<CheckBox>(form, "OnlineDocsCheckBox").Checked);
			Assert.Equal(4, Field<TabControl>(form, "DocumentationTabPage").TabPages.Count);
			Assert.Single(seen);
			Assert.Equal(new[] { Root + "/stand-ins/IExplore.exe", Tools + "/doc\\framework.htm" }, Calls().Single().Where((part, index) => index != 1));
			Assert.Equal("true", Get("DontShowHelp"));
			form.Close();

			File.Delete(Log);
			form = new Launcher.Form1();
			seen = Answer(OK);
			form.Show();
			Application.DoEvents();
			Assert.Empty(seen);
			form.Close();
		}
	}
}

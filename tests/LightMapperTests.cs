/*
 * Tests the light-map window, which reads its two colours from stored ARGB settings and lets the
 * user pick new ones. On Start it records one compiler call in Tools/bin, built from the map name,
 * the colours and the quality, and then disposes itself. mapname is static, so it is set before
 * the form is made.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MDK.Tests.Install;

namespace MDK.Tests
{
	public class LightMapperTests
	{
		public LightMapperTests()
		{
			Reset();
		}

		[Fact]
		public void StartRunsTheCompilerWithTheStoredColoursAndCloses()
		{
			Set("CurMod", "alpha");
			// The ambient colour is stored as an ARGB int; with no stored light colour, the light
			// button shows white.
			Set("LightMapAmbientColor", Color.FromArgb(0x10, 0x20, 0x30).ToArgb());
			LightMapper.Form1.mapname = "dm/island.map";
			LightMapper.Form1 form = new LightMapper.Form1();
			form.Show();
			Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), Field<Button>(form, "AmbientColorButton").BackColor.ToArgb());
			Assert.Equal(Color.White.ToArgb(), Field<Button>(form, "LightColorButton").BackColor.ToArgb());
			Field<NumericUpDown>(form, "QualityUpDown").Value = 3;
			Click(form, "StartButton");
			Assert.True(form.IsDisposed);
			string mod = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + ModDir + "\\alpha";
			string[] call = Calls().Single();
			Assert.Equal(Tools + "/bin", call[1]);
			// Ambient 0x10,0x20,0x30 becomes -a102030 and white becomes -dFFFFFF, both as RGB hex;
			// quality 3 gives -q3, and the map path and the -o output both sit in the mod folder
			// under Personal, the output ending in a backslash.
			Assert.Equal(new[] { mod + "\\map_source\\dm/island.map", "-a102030", "-dFFFFFF", "-q3", "-o" + mod + "\\" }, call.Skip(2));
		}

		[Fact]
		public void PickedColoursAreStoredAndCancelRunsNothing()
		{
			LightMapper.Form1 form = new LightMapper.Form1();
			form.Show();
			foreach (string button in new[] { "AmbientColorButton", "LightColorButton" })
			{
				// The picker form's private owner field holds the ColorDialog; setting its colour
				// and pressing OK stores it, and the Cancel that follows leaves the stored value
				// alone.
				Answer(picker => { ((ColorDialog)Field<CommonDialog>(picker, "owner")).Color = Color.FromArgb(0x40, 0x50, 0x60); OK(picker); })
					.During(() => Click(form, button));
				Answer(Cancel).During(() => Click(form, button));
			}
			Assert.Equal(new object[] { Color.FromArgb(0x40, 0x50, 0x60).ToArgb(), Color.FromArgb(0x40, 0x50, 0x60).ToArgb() }, new[] { Get("LightMapAmbientColor"), Get("LightMapLightColor") });
			Click(form, "CancelLightMapButton");
			Assert.True(form.IsDisposed);
			Assert.Empty(Calls(0));
		}
	}
}

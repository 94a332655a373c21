/*
 * Lets the user pick an ambient colour, a light colour and a quality of 1 to 3, then runs
 * MohRad.exe on one map and closes. Main stores the map name from the command line in the static
 * mapname before the form starts, and StartButton_Click reads it. Both colours persist as ARGB
 * ints in the MDK registry key. The constructor reads them back, and each colour handler writes
 * its own value after a confirmed pick. The tool and mod folders also come from that key, read
 * when Start is clicked.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LightMapper
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// This button is the form's AcceptButton, so pressing Enter also starts the compiler.
		/// </summary>
		private System.Windows.Forms.Button StartButton;
		private System.Windows.Forms.Button CancelLightMapButton;
		private System.Windows.Forms.Button AmbientColorButton;
		private System.Windows.Forms.Button LightColorButton;

		private System.Windows.Forms.NumericUpDown QualityUpDown;
		private System.Windows.Forms.Label label4;

		/// <summary>
		/// Set once in Main before the form exists. For an argument of "dock" it holds "dock.map".
		/// </summary>
		public static string mapname;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private const string MDKRegistry = "SOFTWARE\\EA GAMES\\Medal of Honor Pacific Assault\\MDK\\1.0";

		public Form1()
		{
			InitializeComponent();

			// Opened read-only because it is only read here. GetValue is called on it directly, so
			// the key must exist.
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			// The colours are stored as ARGB ints by the button handlers. When a value is absent,
			// the designer's black and white are kept.
			object color = MDKKey.GetValue("LightMapAmbientColor");

			if(color != null)
			{
				// The cast needs a DWORD value, which is what SetValue stores for the int from
				// ToArgb.
				AmbientColorButton.BackColor = Color.FromArgb((int)color);
			}

			color = MDKKey.GetValue("LightMapLightColor");

			if(color != null)
			{
				LightColorButton.BackColor = Color.FromArgb((int)color);
			}
			MDKKey.Close();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.StartButton = new System.Windows.Forms.Button();
			this.CancelLightMapButton = new System.Windows.Forms.Button();
			this.AmbientColorButton = new System.Windows.Forms.Button();
			this.LightColorButton = new System.Windows.Forms.Button();
			this.QualityUpDown = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.QualityUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Ambient Color:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(208, 56);
			this.label2.TabIndex = 1;
			this.label2.Text = "Warning: The light map generator can take from a few minutes to several hours, de" +
				"pending on the size and compexity of the map.";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 112);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 23);
			this.label3.TabIndex = 2;
			this.label3.Text = "Light Color:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// StartButton
			// 
			this.StartButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.StartButton.Location = new System.Drawing.Point(56, 192);
			this.StartButton.Name = "StartButton";
			this.StartButton.TabIndex = 5;
			this.StartButton.Text = "Start";
			this.StartButton.Click += new System.EventHandler(this.StartButton_Click);
			// 
			// CancelLightMapButton
			// 
			this.CancelLightMapButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelLightMapButton.Location = new System.Drawing.Point(136, 192);
			this.CancelLightMapButton.Name = "CancelLightMapButton";
			this.CancelLightMapButton.TabIndex = 6;
			this.CancelLightMapButton.Text = "Cancel";
			this.CancelLightMapButton.Click += new System.EventHandler(this.CancelLightMapButton_Click);
			// 
			// AmbientColorButton
			// 
			this.AmbientColorButton.BackColor = System.Drawing.Color.Black;
			this.AmbientColorButton.Location = new System.Drawing.Point(128, 72);
			this.AmbientColorButton.Name = "AmbientColorButton";
			this.AmbientColorButton.Size = new System.Drawing.Size(20, 20);
			this.AmbientColorButton.TabIndex = 9;
			this.AmbientColorButton.Click += new System.EventHandler(this.AmbientColorButton_Click);
			// 
			// LightColorButton
			// 
			this.LightColorButton.BackColor = System.Drawing.Color.White;
			this.LightColorButton.Location = new System.Drawing.Point(128, 112);
			this.LightColorButton.Name = "LightColorButton";
			this.LightColorButton.Size = new System.Drawing.Size(20, 20);
			this.LightColorButton.TabIndex = 10;
			this.LightColorButton.Click += new System.EventHandler(this.LightColorButton_Click);
			// 
			// QualityUpDown
			// 
			this.QualityUpDown.Location = new System.Drawing.Point(128, 152);
			this.QualityUpDown.Maximum = new System.Decimal(new int[] {
																		  3,
																		  0,
																		  0,
																		  0});
			this.QualityUpDown.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.QualityUpDown.Name = "QualityUpDown";
			this.QualityUpDown.Size = new System.Drawing.Size(32, 20);
			this.QualityUpDown.TabIndex = 11;
			this.QualityUpDown.Value = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.QualityUpDown.ValueChanged += new System.EventHandler(this.QualityUpDown_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 152);
			this.label4.Name = "label4";
			this.label4.TabIndex = 12;
			this.label4.Text = "Quality";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Form1
			// 
			this.AcceptButton = this.StartButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelLightMapButton;
			this.ClientSize = new System.Drawing.Size(224, 229);
			this.ControlBox = false;
			this.Controls.Add(this.label4);
			this.Controls.Add(this.QualityUpDown);
			this.Controls.Add(this.LightColorButton);
			this.Controls.Add(this.AmbientColorButton);
			this.Controls.Add(this.CancelLightMapButton);
			this.Controls.Add(this.StartButton);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.MinimumSize = new System.Drawing.Size(232, 224);
			this.Name = "Form1";
			this.Text = "Light Mapper";
			((System.ComponentModel.ISupportInitialize)(this.QualityUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// The first argument is the map name without its extension.
			mapname = args[0] + ".map";
			Application.Run(new Form1());
		}

		private void AmbientColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colordialog = new ColorDialog();
			// Seeding the dialog with the button colour means a cancelled pick leaves both the
			// button and the registry unchanged.
			colordialog.Color = AmbientColorButton.BackColor;

			if(colordialog.ShowDialog() == DialogResult.OK)
			{
				AmbientColorButton.BackColor = colordialog.Color;
				// Reopened writable for each save, because the key is not held open between
				// handlers.
				RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true);
				MDKKey.SetValue("LightMapAmbientColor", colordialog.Color.ToArgb());
				MDKKey.Close();
			}
		}

		private void LightColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colordialog = new ColorDialog();
			colordialog.Color = LightColorButton.BackColor;

			if(colordialog.ShowDialog() == DialogResult.OK)
			{
				LightColorButton.BackColor = colordialog.Color;
				RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true);
				MDKKey.SetValue("LightMapLightColor", colordialog.Color.ToArgb());
				MDKKey.Close();
			}
		}

		void StartButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);

			// The mod folder is Documents\ModDir\CurMod. Compiler output goes there.
			string moddir = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\" +
				(string)MDKKey.GetValue("ModDir") + "\\" + (string)MDKKey.GetValue("CurMod");

			// The compiler lives in the bin folder under the registry's Tools path, and it also
			// runs from there.
			string toolsdir = (string)MDKKey.GetValue("Tools") + "\\bin";
			string compiler = toolsdir + "\\MohRad.exe";
			MDKKey.Close();

			// With mapname "dock.map" this gives moddir followed by "\map_source\dock.map".
			string mapstring = moddir + "\\map_source\\" + mapname;

			int colornumber = AmbientColorButton.BackColor.ToArgb();
			string ambientcolor = colornumber.ToString("X");
			// Drop the alpha byte and keep RRGGBB. Colours here are opaque, so "X" gives eight
			// digits: opaque red, for example, gives "FFFF0000", which becomes "FF0000".
			ambientcolor = ambientcolor.Substring(2);

			colornumber = LightColorButton.BackColor.ToArgb();
			string lightcolor = colornumber.ToString("X");
			// This is the same RRGGBB step as for the ambient colour, so white gives "FFFFFF".
			lightcolor = lightcolor.Substring(2);

			Process shellprocess = new Process();

			shellprocess.StartInfo.FileName = compiler;
			shellprocess.StartInfo.WorkingDirectory = toolsdir;
			shellprocess.StartInfo.CreateNoWindow = true;

			// Quality is limited to 1–3 by the designer and prints as a whole number. The output
			// folder's closing backslash is doubled, or it would escape the closing quote.
			shellprocess.StartInfo.Arguments = "\"" + mapstring + "\" -a" + ambientcolor +
				" -d" + lightcolor + " -q" + QualityUpDown.Value + " -o\"" + moddir + "\\\\\"";

			// CreateNoWindow only takes effect when the shell isn't used.
			shellprocess.StartInfo.UseShellExecute = false;

			shellprocess.Start();

			Cursor.Current = Cursors.WaitCursor;

			// The UI thread blocks here until the compiler exits. That keeps the wait cursor
			// showing, but the form doesn't repaint or respond until then.
			shellprocess.WaitForExit();
			// Close frees the process resources once it has exited. ExitCode is never read.
			shellprocess.Close();

			Cursor.Current = Cursors.Default;

			// The form closes whatever the compiler's exit code.
			this.Close();
		}

		private void CancelLightMapButton_Click(object sender, System.EventArgs e)
		{
			// Also reached by Escape, since this button is the form's CancelButton.
			this.Close();
		}

		private void QualityUpDown_ValueChanged(object sender, System.EventArgs e)
		{
		}
	}
}

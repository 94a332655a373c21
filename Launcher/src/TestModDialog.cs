/*
 * Dialog that starts the game to test the current mod. On load it fills the map, game type and
 * extra-argument fields from values under the tool's registry key. Run checks that the current mod
 * is listed in usedmods.cfg in the user's documents folder. It then saves the fields back to that
 * key, builds a command line and starts the game executable from the install folder held under the
 * game's own key. The map button runs an external picker and, after it exits, reloads the map name
 * from the same key.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;


namespace Launcher
{
	/// <summary>
	/// Summary description for TestModDialog.
	/// </summary>
	public class TestModDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Both keys sit under HKEY_LOCAL_MACHINE. This first key holds the dialog's saved fields
		/// plus CurMod, ModDir and Tools. The second key supplies only Path.
		/// </summary>
		const string MDKRegistry   = "SOFTWARE\\EA GAMES\\Medal of Honor Pacific Assault\\MDK\\1.0";
		const string MOHPARegistry = "SOFTWARE\\EA GAMES\\Medal of Honor Pacific Assault\\1.0";

		/// <summary>
		/// Value names that Load reads and Run writes, so the dialog reopens with the last choices.
		/// </summary>
		const string GameType        = "GameType";
		const string MapName         = "MapName";
		const string CommandLineArgs = "CommandLineArgs";

		/// <summary>
		/// Index of "Default" in the game type list. Choosing it saves the index but adds no
		/// g_gametype setting.
		/// </summary>
		const int DefaultGameType = 4;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox GameTypeComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox CommandLineTextBox;
		private System.Windows.Forms.Button RunButton;
		private System.Windows.Forms.Button CancelTestButton;
		private System.Windows.Forms.TextBox CurModNameTextBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox MapNameTextBox;
		private System.Windows.Forms.Button MapNameButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TestModDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TestModDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.CurModNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.GameTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.CommandLineTextBox = new System.Windows.Forms.TextBox();
            this.RunButton = new System.Windows.Forms.Button();
            this.CancelTestButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.MapNameTextBox = new System.Windows.Forms.TextBox();
            this.MapNameButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(24, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Map Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CurModNameTextBox
            // 
            this.CurModNameTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(177)))));
            this.CurModNameTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CurModNameTextBox.Location = new System.Drawing.Point(88, 16);
            this.CurModNameTextBox.Name = "CurModNameTextBox";
            this.CurModNameTextBox.ReadOnly = true;
            this.CurModNameTextBox.Size = new System.Drawing.Size(192, 22);
            this.CurModNameTextBox.TabIndex = 1;
            this.CurModNameTextBox.TabStop = false;
            this.CurModNameTextBox.Text = "";
            this.CurModNameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.CurModNameTextBox.TextChanged += new System.EventHandler(this.CurModNameTextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(8, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Game Type:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GameTypeComboBox
            // 
            this.GameTypeComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(177)))));
            this.GameTypeComboBox.Items.AddRange(new object[] {
            "Single Player",
            "Free For All",
            "Team Deathmatch",
            "Invader",
            "Default"});
            this.GameTypeComboBox.Location = new System.Drawing.Point(88, 88);
            this.GameTypeComboBox.Name = "GameTypeComboBox";
            this.GameTypeComboBox.Size = new System.Drawing.Size(121, 21);
            this.GameTypeComboBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(8, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(208, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "Additional Command Line Arguments:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommandLineTextBox
            // 
            this.CommandLineTextBox.AcceptsReturn = true;
            this.CommandLineTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(177)))));
            this.CommandLineTextBox.Location = new System.Drawing.Point(8, 152);
            this.CommandLineTextBox.Multiline = true;
            this.CommandLineTextBox.Name = "CommandLineTextBox";
            this.CommandLineTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CommandLineTextBox.Size = new System.Drawing.Size(272, 48);
            this.CommandLineTextBox.TabIndex = 5;
            this.CommandLineTextBox.Text = "";
            // 
            // RunButton
            // 
            this.RunButton.BackColor = System.Drawing.Color.Transparent;
            this.RunButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.RunButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.RunButton.Location = new System.Drawing.Point(40, 224);
            this.RunButton.Name = "RunButton";
            this.RunButton.Size = new System.Drawing.Size(96, 32);
            this.RunButton.TabIndex = 6;
            this.RunButton.Text = "Run Game";
            this.RunButton.Click += new System.EventHandler(this.RunButton_Click);
            // 
            // CancelTestButton
            // 
            this.CancelTestButton.BackColor = System.Drawing.Color.Transparent;
            this.CancelTestButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelTestButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.CancelTestButton.Location = new System.Drawing.Point(144, 224);
            this.CancelTestButton.Name = "CancelTestButton";
            this.CancelTestButton.Size = new System.Drawing.Size(96, 32);
            this.CancelTestButton.TabIndex = 7;
            this.CancelTestButton.Text = "Cancel";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(16, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = "Current Mod:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MapNameTextBox
            // 
            this.MapNameTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(177)))));
            this.MapNameTextBox.Location = new System.Drawing.Point(88, 48);
            this.MapNameTextBox.Name = "MapNameTextBox";
            this.MapNameTextBox.Size = new System.Drawing.Size(160, 20);
            this.MapNameTextBox.TabIndex = 11;
            this.MapNameTextBox.Text = "";
            // 
            // MapNameButton
            // 
            this.MapNameButton.BackColor = System.Drawing.Color.Transparent;
            this.MapNameButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MapNameButton.Location = new System.Drawing.Point(256, 48);
            this.MapNameButton.Name = "MapNameButton";
            this.MapNameButton.Size = new System.Drawing.Size(32, 23);
            this.MapNameButton.TabIndex = 12;
            this.MapNameButton.Text = "...";
            this.MapNameButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.MapNameButton.Click += new System.EventHandler(this.MapNameButton_Click);
            // 
            // TestModDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(292, 291);
            this.ControlBox = false;
            this.Controls.Add(this.MapNameButton);
            this.Controls.Add(this.MapNameTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.CancelTestButton);
            this.Controls.Add(this.RunButton);
            this.Controls.Add(this.CommandLineTextBox);
            this.Controls.Add(this.CurModNameTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.GameTypeComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(300, 299);
            this.Name = "TestModDialog";
            this.Text = "Test Mod";
            this.Load += new System.EventHandler(this.TestModDialog_Load);
            this.ResumeLayout(false);

        }
		#endregion

		private void CurModNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void TestModDialog_Load(object sender, System.EventArgs e)
		{
			RegistryKey key  = Registry.LocalMachine.OpenSubKey(MDKRegistry );
			// Mono's registry keeps the values it read while a handle of the key is open; closing
			// it makes the next open read what Configure Mod has written since.
			key.Close(); key = Registry.LocalMachine.OpenSubKey(MDKRegistry );

			string modName   = (string)key.GetValue( "CurMod" );
			string mapName = (string)key.GetValue( MapName );
			MapNameTextBox.Text = mapName;

			CurModNameTextBox.Text = modName;

			// The game type is stored as index text; for example, "2" selects Team Deathmatch.
			string gameType = (string)key.GetValue( GameType );
			// The stored text must parse as an index from 0 to 4. Other text makes Convert.ToInt32
			// or the SelectedIndex setter throw.
			if (gameType == null)
				GameTypeComboBox.SelectedIndex = DefaultGameType;
			else
				GameTypeComboBox.SelectedIndex = Convert.ToInt32(gameType);

			string commandLineArgs = (string)key.GetValue( CommandLineArgs );
			if (commandLineArgs == null)
				CommandLineTextBox.Text = "";
			else
				CommandLineTextBox.Text = commandLineArgs;
			key.Close();
		}

		/// <summary>
		/// RunButton's DialogResult is OK, so the form closes with OK after this handler returns,
		/// including after either error message.
		/// </summary>
		private void RunButton_Click(object sender, System.EventArgs e)
		{
			// Opened writable because the chosen game type, map and arguments are saved here for
			// the next Load.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(MDKRegistry, true );

			string usedModsPath =  Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\" +
									(string)key.GetValue( "ModDir" ) + "\\usedmods.cfg";

			if (!File.Exists(usedModsPath))
			{
				MessageBox.Show( "The mod you are trying to test is not enabled. \nUse the Configure Mod program to enable the mod.",
									"Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
				key.Close();
				return;
			}

			// barf if not in usedmods.cfg
			XmlTextReader reader = new XmlTextReader(usedModsPath);
			// With no resolver, reading the file fetches no external DTDs or entities.
			reader.XmlResolver = null;

			// skip past the first two nodes
			reader.Read();
			// The loop below runs only if the reader now sits on a "use" element. Otherwise
			// modEnabled stays false and the mod is reported as not enabled.
			reader.Read();

			string dependencyName;
			string currentMod = (string)key.GetValue( "CurMod" );
			bool  modEnabled = false;

			// The loop ends on a match, on an empty string, or once the reader is no longer on a
			// "use" node.
			while (reader.Name == "use")
			{
				// ReadString returns the element's text and leaves the reader on its end tag. The
				// Read below then moves to the next node, which must be another "use" element for
				// the scan to go on.
				dependencyName = reader.ReadString();
				// An empty entry stops the scan, so entries after it are never compared.
				if (dependencyName == "")
					break;
				if(dependencyName == currentMod)
				{
					modEnabled = true;
					break;
				}
				reader.Read();
			}
			reader.Close();

			if (!modEnabled)
			{
				MessageBox.Show( "The mod you are trying to test is not enabled. \nUse the Configure Mod program to enable the mod.",
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
				key.Close();
				return;
			}

			// For example, Free For All with map mymap gives "+set developer 1 +set sv_maxclients
			// 32 + set g_gametype 1 +map mymap".
			string commandLine = "+set developer 1 +set sv_maxclients 32";
		
			// game type FFA etc; every choice is saved, Single Player (index 0) is not sent
			key.SetValue(GameType, GameTypeComboBox.SelectedIndex.ToString());
			// For example, Team Deathmatch (index 2) adds " + set g_gametype 2", while indexes 0
			// and 4 add nothing.
			if (GameTypeComboBox.SelectedIndex != 0)
			{
				if (GameTypeComboBox.SelectedIndex != DefaultGameType)
				{
					commandLine += " + set g_gametype ";
					commandLine += GameTypeComboBox.SelectedIndex.ToString();
				}
			}	

			// map
			commandLine += " +map ";
			// An empty map box still appends "+map " with nothing after it.
			commandLine += MapNameTextBox.Text;
			key.SetValue( MapName, MapNameTextBox.Text );

			// additional args; saved even when empty, so cleared arguments stay cleared
			key.SetValue( CommandLineArgs, CommandLineTextBox.Text);
			// The extra text is appended verbatim after one space. Line breaks typed into the
			// multiline box go into the command line as they are.
			if (CommandLineTextBox.Text != "")
			{
				commandLine += " ";
				commandLine += CommandLineTextBox.Text;
			}
			key.Close();


			// Opened read-only, since only the install path is read from it.
			RegistryKey moh   = Registry.LocalMachine.OpenSubKey( MOHPARegistry );
			string pathToExe = (string)moh.GetValue( "Path" );

			// The game's own registry key supplies the install folder. It is also the working
			// directory, so relative paths resolve there.
			string newExe = pathToExe + "\\mohpa.exe";
			ProcessStartInfo procInfo = new ProcessStartInfo(newExe, commandLine);
			procInfo.WorkingDirectory = pathToExe;
			// Process.Start returns without waiting, so the dialog closes while the game runs.
			Process.Start(procInfo);
			moh.Close();
		}

		private void MapNameButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(MDKRegistry);

			// Tools is joined without a separator, so its value has to end in a backslash.
			string executable = (string)key.GetValue( "Tools" ) + "SelectMapName.exe";
			Process mapPicker = new Process();
			mapPicker.StartInfo.FileName = executable;

			// The picker runs with the Tools folder as its working directory.
			mapPicker.StartInfo.WorkingDirectory = Path.GetDirectoryName(executable);
			mapPicker.Start();
			// The registry is re-read only after the picker exits. If MapName is absent, the text
			// box keeps its current value.
			mapPicker.WaitForExit();
			// The key is closed and reopened here, so the MapName read below comes from a fresh
			// handle.
			key.Close(); key = Registry.LocalMachine.OpenSubKey(MDKRegistry);

			string mapName = (string)key.GetValue( MapName );
			if (mapName != null)
				MapNameTextBox.Text = mapName;
			key.Close();
			// This releases the Process object's handle. The picker has already exited by this
			// point.
			mapPicker.Close();
		}
	}
}

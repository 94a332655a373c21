/*
 * A tabbed Windows Forms launcher for a mod developer's kit, whose buttons start external tools,
 * open local or online documentation, or show dialogs. Most handlers open the MDK key under
 * HKEY_LOCAL_MACHINE, read a tool path or the Tools folder, start the program with its own folder
 * as working directory through GetDirectory, and close the key. The model and map editor buttons
 * must first pass CurModOK. The map editor also makes the mod's textures and lightmaps folders
 * and, if needed, builds a per-mod project file through the nested QE4File class in a fixed order:
 * Read the template, set mapsdir, set ModName, then Write. The OnlineDocs registry value is
 * shared: the checkbox handler writes it, and the user guide and tutorials buttons read it on each
 * click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;

namespace Launcher
{
	/// <summary>
	/// Holds the designer-built controls and their click handlers. Settings are not cached in
	/// fields; each handler that needs one reads it from the registry when clicked.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button NewModButton;
		private System.Windows.Forms.Button PakFileButton;
		private System.Windows.Forms.Button TutorialsButton;
		private System.Windows.Forms.Button MDKWebSiteButton;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button MapEditorButton;
		private System.Windows.Forms.Button ModelEditorButton;
		private System.Windows.Forms.Button UserGuideButton;
		private System.Windows.Forms.TabControl LauncherTabControl;
		private System.Windows.Forms.TabPage EditorsTabPage;
		private System.Windows.Forms.TabPage UtilitiesTabPage;
		private System.Windows.Forms.Button ConfigureModButton;
		private System.Windows.Forms.Button TextureUtilityButton;
		private System.Windows.Forms.TabPage AboutTab;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button DecalToolButton;
		private System.Windows.Forms.Button RezFileButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button ForumsButton;
		private System.Windows.Forms.Button ScriptEditorButton;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Built with the components container in InitializeComponent, so disposing that container
		/// also releases the tooltips.
		/// </summary>
		private System.Windows.Forms.ToolTip LauncherToolTips;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button TestModButton;
		/// <summary>
		/// Its Checked state mirrors the OnlineDocs registry value: Form1_Load sets it, and its
		/// CheckedChanged handler writes it back.
		/// </summary>
		private System.Windows.Forms.CheckBox OnlineDocsCheckBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Key holding the tool paths, current mod and launcher settings. Read-only opens are used
		/// everywhere except where a value is written.
		/// </summary>
		private const string MDKRegistry = @"SOFTWARE\EA GAMES\Medal of Honor Pacific Assault\MDK\1.0";
		/// <summary>
		/// Game install key; only its Path value is read, as the project base path.
		/// </summary>
		private const string MOHPARegistry = @"SOFTWARE\EA GAMES\Medal of Honor Pacific Assault\1.0";

		/// <summary>
		/// Only builds the controls. Registry reads and the help prompt wait until the Load event
		/// runs Form1_Load.
		/// </summary>
		public Form1()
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
			// The container is released only on an explicit Dispose, not from the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form disposes its child controls in either case, so this call must stay
			// outside the if.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.NewModButton = new System.Windows.Forms.Button();
			this.MapEditorButton = new System.Windows.Forms.Button();
			this.ModelEditorButton = new System.Windows.Forms.Button();
			this.PakFileButton = new System.Windows.Forms.Button();
			this.UserGuideButton = new System.Windows.Forms.Button();
			this.TutorialsButton = new System.Windows.Forms.Button();
			this.MDKWebSiteButton = new System.Windows.Forms.Button();
			this.LauncherTabControl = new System.Windows.Forms.TabControl();
			this.EditorsTabPage = new System.Windows.Forms.TabPage();
			this.TestModButton = new System.Windows.Forms.Button();
			this.ScriptEditorButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.ConfigureModButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.UtilitiesTabPage = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.RezFileButton = new System.Windows.Forms.Button();
			this.DecalToolButton = new System.Windows.Forms.Button();
			this.TextureUtilityButton = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.OnlineDocsCheckBox = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.ForumsButton = new System.Windows.Forms.Button();
			this.AboutTab = new System.Windows.Forms.TabPage();
			this.button1 = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.LauncherToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.LauncherTabControl.SuspendLayout();
			this.EditorsTabPage.SuspendLayout();
			this.UtilitiesTabPage.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.AboutTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// NewModButton
			// 
			this.NewModButton.BackColor = System.Drawing.Color.Transparent;
			this.NewModButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.NewModButton.Location = new System.Drawing.Point(52, 75);
			this.NewModButton.Name = "NewModButton";
			this.NewModButton.Size = new System.Drawing.Size(125, 33);
			this.NewModButton.TabIndex = 0;
			this.NewModButton.TabStop = false;
			this.NewModButton.Text = "New Mod";
			this.LauncherToolTips.SetToolTip(this.NewModButton, "Creates a valid MOHPA mod.");
			this.NewModButton.Click += new System.EventHandler(this.NewModButton_Click);
			// 
			// MapEditorButton
			// 
			this.MapEditorButton.BackColor = System.Drawing.Color.Transparent;
			this.MapEditorButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.MapEditorButton.Location = new System.Drawing.Point(192, 121);
			this.MapEditorButton.Name = "MapEditorButton";
			this.MapEditorButton.Size = new System.Drawing.Size(125, 33);
			this.MapEditorButton.TabIndex = 1;
			this.MapEditorButton.TabStop = false;
			this.MapEditorButton.Text = "Map Editor";
			this.LauncherToolTips.SetToolTip(this.MapEditorButton, "Launches MOH Radiant to create a map.");
			this.MapEditorButton.Click += new System.EventHandler(this.MapEditorButton_Click);
			// 
			// ModelEditorButton
			// 
			this.ModelEditorButton.BackColor = System.Drawing.Color.Transparent;
			this.ModelEditorButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ModelEditorButton.Location = new System.Drawing.Point(192, 73);
			this.ModelEditorButton.Name = "ModelEditorButton";
			this.ModelEditorButton.Size = new System.Drawing.Size(125, 33);
			this.ModelEditorButton.TabIndex = 2;
			this.ModelEditorButton.TabStop = false;
			this.ModelEditorButton.Text = "Model Editor";
			this.LauncherToolTips.SetToolTip(this.ModelEditorButton, "Edits new or existing models for MOHPA.");
			this.ModelEditorButton.Click += new System.EventHandler(this.ModelEditorButton_Click);
			// 
			// PakFileButton
			// 
			this.PakFileButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.PakFileButton.Location = new System.Drawing.Point(50, 88);
			this.PakFileButton.Name = "PakFileButton";
			this.PakFileButton.Size = new System.Drawing.Size(125, 33);
			this.PakFileButton.TabIndex = 3;
			this.PakFileButton.TabStop = false;
			this.PakFileButton.Text = "Pak File Utility";
			this.LauncherToolTips.SetToolTip(this.PakFileButton, "Launches PakScape to create pk3 files.");
			this.PakFileButton.Click += new System.EventHandler(this.PakFileButton_Click);
			// 
			// UserGuideButton
			// 
			this.UserGuideButton.BackColor = System.Drawing.Color.Transparent;
			this.UserGuideButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.UserGuideButton.Location = new System.Drawing.Point(50, 88);
			this.UserGuideButton.Name = "UserGuideButton";
			this.UserGuideButton.Size = new System.Drawing.Size(125, 33);
			this.UserGuideButton.TabIndex = 5;
			this.UserGuideButton.TabStop = false;
			this.UserGuideButton.Text = "User Guide";
			this.LauncherToolTips.SetToolTip(this.UserGuideButton, "MOHPA Developer\'s Reference");
			this.UserGuideButton.Click += new System.EventHandler(this.UserGuideButton_Click);
			// 
			// TutorialsButton
			// 
			this.TutorialsButton.BackColor = System.Drawing.Color.Transparent;
			this.TutorialsButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.TutorialsButton.Location = new System.Drawing.Point(194, 88);
			this.TutorialsButton.Name = "TutorialsButton";
			this.TutorialsButton.Size = new System.Drawing.Size(125, 33);
			this.TutorialsButton.TabIndex = 6;
			this.TutorialsButton.TabStop = false;
			this.TutorialsButton.Text = "Tutorials";
			this.LauncherToolTips.SetToolTip(this.TutorialsButton, "Step by step documentation for creating mods.");
			this.TutorialsButton.Click += new System.EventHandler(this.TutorialsButton_Click);
			// 
			// MDKWebSiteButton
			// 
			this.MDKWebSiteButton.BackColor = System.Drawing.Color.Transparent;
			this.MDKWebSiteButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.MDKWebSiteButton.Location = new System.Drawing.Point(194, 144);
			this.MDKWebSiteButton.Name = "MDKWebSiteButton";
			this.MDKWebSiteButton.Size = new System.Drawing.Size(125, 33);
			this.MDKWebSiteButton.TabIndex = 7;
			this.MDKWebSiteButton.TabStop = false;
			this.MDKWebSiteButton.Text = "Mods Web Site";
			this.LauncherToolTips.SetToolTip(this.MDKWebSiteButton, "Go to our web site.");
			this.MDKWebSiteButton.Click += new System.EventHandler(this.MDKWebSiteButton_Click);
			// 
			// LauncherTabControl
			// 
			this.LauncherTabControl.Controls.Add(this.EditorsTabPage);
			this.LauncherTabControl.Controls.Add(this.UtilitiesTabPage);
			this.LauncherTabControl.Controls.Add(this.tabPage3);
			this.LauncherTabControl.Controls.Add(this.AboutTab);
			this.LauncherTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LauncherTabControl.Location = new System.Drawing.Point(0, 0);
			this.LauncherTabControl.Name = "LauncherTabControl";
			this.LauncherTabControl.SelectedIndex = 0;
			this.LauncherTabControl.Size = new System.Drawing.Size(376, 248);
			this.LauncherTabControl.TabIndex = 2;
			this.LauncherTabControl.SelectedIndexChanged += new System.EventHandler(this.LauncherTabControl_SelectedIndexChanged);
			// 
			// EditorsTabPage
			// 
			this.EditorsTabPage.AutoScroll = true;
			this.EditorsTabPage.BackColor = System.Drawing.Color.Transparent;
			this.EditorsTabPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("EditorsTabPage.BackgroundImage")));
			this.EditorsTabPage.Controls.Add(this.TestModButton);
			this.EditorsTabPage.Controls.Add(this.ScriptEditorButton);
			this.EditorsTabPage.Controls.Add(this.label2);
			this.EditorsTabPage.Controls.Add(this.ConfigureModButton);
			this.EditorsTabPage.Controls.Add(this.NewModButton);
			this.EditorsTabPage.Controls.Add(this.MapEditorButton);
			this.EditorsTabPage.Controls.Add(this.label1);
			this.EditorsTabPage.Controls.Add(this.ModelEditorButton);
			this.EditorsTabPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EditorsTabPage.Location = new System.Drawing.Point(4, 22);
			this.EditorsTabPage.Name = "EditorsTabPage";
			this.EditorsTabPage.Size = new System.Drawing.Size(368, 222);
			this.EditorsTabPage.TabIndex = 0;
			this.EditorsTabPage.Text = "Mod Creation Tools";
			this.LauncherToolTips.SetToolTip(this.EditorsTabPage, "Create, Edit and Configure Mods");
			// 
			// TestModButton
			// 
			this.TestModButton.BackColor = System.Drawing.Color.Transparent;
			this.TestModButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.TestModButton.Location = new System.Drawing.Point(52, 167);
			this.TestModButton.Name = "TestModButton";
			this.TestModButton.Size = new System.Drawing.Size(125, 33);
			this.TestModButton.TabIndex = 12;
			this.TestModButton.TabStop = false;
			this.TestModButton.Text = "Test Mod";
			this.LauncherToolTips.SetToolTip(this.TestModButton, "Run the game with the enabled mods.");
			this.TestModButton.Click += new System.EventHandler(this.TestModButton_Click);
			// 
			// ScriptEditorButton
			// 
			this.ScriptEditorButton.BackColor = System.Drawing.Color.Transparent;
			this.ScriptEditorButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.ScriptEditorButton.Location = new System.Drawing.Point(192, 167);
			this.ScriptEditorButton.Name = "ScriptEditorButton";
			this.ScriptEditorButton.Size = new System.Drawing.Size(125, 33);
			this.ScriptEditorButton.TabIndex = 11;
			this.ScriptEditorButton.TabStop = false;
			this.ScriptEditorButton.Text = "Script Editor";
			this.LauncherToolTips.SetToolTip(this.ScriptEditorButton, "Edits game scripts without extracting them from pak files.");
			this.ScriptEditorButton.Click += new System.EventHandler(this.ScriptEditorButton_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(20, 41);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(328, 24);
			this.label2.TabIndex = 10;
			this.label2.Text = "Mod Developer\'s Kit";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ConfigureModButton
			// 
			this.ConfigureModButton.BackColor = System.Drawing.Color.Transparent;
			this.ConfigureModButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.ConfigureModButton.Location = new System.Drawing.Point(52, 121);
			this.ConfigureModButton.Name = "ConfigureModButton";
			this.ConfigureModButton.Size = new System.Drawing.Size(125, 33);
			this.ConfigureModButton.TabIndex = 3;
			this.ConfigureModButton.TabStop = false;
			this.ConfigureModButton.Text = "Configure Mod";
			this.LauncherToolTips.SetToolTip(this.ConfigureModButton, "Enable mods to be used by MOHPA.");
			this.ConfigureModButton.Click += new System.EventHandler(this.ConfigureModButton_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(352, 24);
			this.label1.TabIndex = 9;
			this.label1.Text = "Medal of Honor Pacific Assault";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// UtilitiesTabPage
			// 
			this.UtilitiesTabPage.BackColor = System.Drawing.Color.Transparent;
			this.UtilitiesTabPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UtilitiesTabPage.BackgroundImage")));
			this.UtilitiesTabPage.Controls.Add(this.label4);
			this.UtilitiesTabPage.Controls.Add(this.label3);
			this.UtilitiesTabPage.Controls.Add(this.RezFileButton);
			this.UtilitiesTabPage.Controls.Add(this.DecalToolButton);
			this.UtilitiesTabPage.Controls.Add(this.TextureUtilityButton);
			this.UtilitiesTabPage.Controls.Add(this.PakFileButton);
			this.UtilitiesTabPage.Location = new System.Drawing.Point(4, 22);
			this.UtilitiesTabPage.Name = "UtilitiesTabPage";
			this.UtilitiesTabPage.Size = new System.Drawing.Size(368, 222);
			this.UtilitiesTabPage.TabIndex = 1;
			this.UtilitiesTabPage.Text = "Utilities";
			this.LauncherToolTips.SetToolTip(this.UtilitiesTabPage, "Useful programs for creating mods.");
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(20, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(328, 24);
			this.label4.TabIndex = 11;
			this.label4.Text = "Mod Developer\'s Kit";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(352, 24);
			this.label3.TabIndex = 10;
			this.label3.Text = "Medal of Honor Pacific Assault";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// RezFileButton
			// 
			this.RezFileButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.RezFileButton.Location = new System.Drawing.Point(50, 144);
			this.RezFileButton.Name = "RezFileButton";
			this.RezFileButton.Size = new System.Drawing.Size(125, 33);
			this.RezFileButton.TabIndex = 8;
			this.RezFileButton.Text = "Rez File Utility";
			this.LauncherToolTips.SetToolTip(this.RezFileButton, "Extracts indivdual, or all files from a .rez file.");
			this.RezFileButton.Click += new System.EventHandler(this.RezFileButton_Click);
			// 
			// DecalToolButton
			// 
			this.DecalToolButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.DecalToolButton.Location = new System.Drawing.Point(194, 88);
			this.DecalToolButton.Name = "DecalToolButton";
			this.DecalToolButton.Size = new System.Drawing.Size(125, 33);
			this.DecalToolButton.TabIndex = 7;
			this.DecalToolButton.Text = "Decal Tool";
			this.LauncherToolTips.SetToolTip(this.DecalToolButton, "Decal Editing Utility");
			this.DecalToolButton.Click += new System.EventHandler(this.DecalToolButton_Click);
			// 
			// TextureUtilityButton
			// 
			this.TextureUtilityButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.TextureUtilityButton.Location = new System.Drawing.Point(194, 144);
			this.TextureUtilityButton.Name = "TextureUtilityButton";
			this.TextureUtilityButton.Size = new System.Drawing.Size(125, 33);
			this.TextureUtilityButton.TabIndex = 5;
			this.TextureUtilityButton.TabStop = false;
			this.TextureUtilityButton.Text = "Texture Utility";
			this.LauncherToolTips.SetToolTip(this.TextureUtilityButton, "Launches DXTool for creating .dds textures.");
			this.TextureUtilityButton.Click += new System.EventHandler(this.TextureUtilityButton_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage3.BackgroundImage")));
			this.tabPage3.Controls.Add(this.OnlineDocsCheckBox);
			this.tabPage3.Controls.Add(this.label5);
			this.tabPage3.Controls.Add(this.label6);
			this.tabPage3.Controls.Add(this.MDKWebSiteButton);
			this.tabPage3.Controls.Add(this.TutorialsButton);
			this.tabPage3.Controls.Add(this.UserGuideButton);
			this.tabPage3.Controls.Add(this.ForumsButton);
			this.tabPage3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(368, 222);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Documentation";
			this.LauncherToolTips.SetToolTip(this.tabPage3, "Online Documentation");
			// 
			// OnlineDocsCheckBox
			// 
			this.OnlineDocsCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.OnlineDocsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.OnlineDocsCheckBox.Location = new System.Drawing.Point(56, 192);
			this.OnlineDocsCheckBox.Name = "OnlineDocsCheckBox";
			this.OnlineDocsCheckBox.Size = new System.Drawing.Size(224, 24);
			this.OnlineDocsCheckBox.TabIndex = 13;
			this.OnlineDocsCheckBox.Text = "Use online documentation.";
			this.LauncherToolTips.SetToolTip(this.OnlineDocsCheckBox, "Check this this box if you want to read the latest documentation from the MDK web" +
				"site.");
			this.OnlineDocsCheckBox.CheckedChanged += new System.EventHandler(this.OnlineDocsCheckBox_CheckedChanged);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(16, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(328, 24);
			this.label5.TabIndex = 12;
			this.label5.Text = "Mod Developer\'s Kit";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(352, 24);
			this.label6.TabIndex = 11;
			this.label6.Text = "Medal of Honor Pacific Assault";
			this.label6.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// ForumsButton
			// 
			this.ForumsButton.BackColor = System.Drawing.Color.Transparent;
			this.ForumsButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.ForumsButton.Location = new System.Drawing.Point(50, 144);
			this.ForumsButton.Name = "ForumsButton";
			this.ForumsButton.Size = new System.Drawing.Size(125, 33);
			this.ForumsButton.TabIndex = 8;
			this.ForumsButton.TabStop = false;
			this.ForumsButton.Text = "Forums";
			this.LauncherToolTips.SetToolTip(this.ForumsButton, "MOHPA online forums");
			this.ForumsButton.Click += new System.EventHandler(this.ForumsButton_Click);
			// 
			// AboutTab
			// 
			this.AboutTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("AboutTab.BackgroundImage")));
			this.AboutTab.Controls.Add(this.button1);
			this.AboutTab.Controls.Add(this.label7);
			this.AboutTab.Controls.Add(this.label8);
			this.AboutTab.Controls.Add(this.textBox1);
			this.AboutTab.Location = new System.Drawing.Point(4, 22);
			this.AboutTab.Name = "AboutTab";
			this.AboutTab.Size = new System.Drawing.Size(368, 222);
			this.AboutTab.TabIndex = 3;
			this.AboutTab.Text = "About";
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.Transparent;
			this.button1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.button1.Location = new System.Drawing.Point(147, 192);
			this.button1.Name = "button1";
			this.button1.TabIndex = 14;
			this.button1.Text = "Help";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(24, 40);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(328, 24);
			this.label7.TabIndex = 13;
			this.label7.Text = "Mod Developer\'s Kit";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(8, 8);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(352, 24);
			this.label8.TabIndex = 12;
			this.label8.Text = "Medal of Honor Pacific Assault";
			this.label8.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.Color.FromArgb(193, 186, 162);
			this.textBox1.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(8, 64);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(352, 120);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "\t\t      MDK Version 1.1\r\n\r\n" +
				"Harbor Studio:\r\n\r\n" +
				"Lead Programmer\t\t\tAlan Carter\r\n" +
				"MilkShape Plugins\t\t\tPriya Nolan\r\n" +
				"Lighting\t\t\t\tIgor Lenz\r\n" +
				"Consulting\t\t\t\r\n" +
				"Sam Whitfield\t\t\tTom Reyes\r\n" +
				"Neil Ford\r\n" +
				"Producer\t\t\t\tGlen Harper\r\n" +
				"Associate Producers\t\t\tMark Ostrow\r\n" +
				"\t\t\t\tPaul Keller\r\n" +
				"Documentation:\r\n" +
				"Alan Carter\t\t\tSam Whitfield\r\n" +
				"Dan Meyer\t\t\tRick Lane\r\n" +
				"Gary Webb\r\n" +
				"Art\t\t\t\tKyle Brandt\r\n" +
				"QA\t\t\t\tOwen Price\r\n\r\n\r\n" +
				"West Coast Studio:\r\n\r\n" +
				"Producer\t\t\t\tLou Garner\r\n" +
				"Consulting\t\t\tHal Duncan\r\n" +
				"Ray Fuller  \t\t\tVictor L Hale\r\n" +
				"Documentation:\r\n" +
				"Hal Duncan\t\t\tRaul Ortega\r\n" +
				"Nate Simms\t\t\tBoyd Larkin\r\n" +
				"Chad Monroe\t\t\tLin Wei\r\n" +
				"Scott Hines\t\t\tSean Malloy\r\n" +
				"Ravi Menon\t\t\tDana Ellis\r\n" +
				"Phil Grant\t\t\tTed Vance\r\n" +
				"Greg Norris\t\t\tWalt Becker\r\n" +
				"Ken Abrams\t\t\tJoel Baxter\r\n" +
				"Victor L Hale\r\n" +
				"\t\t\r\n\r\n" +
				"Blue Ridge Studio\r\n" +
				"Consulting\t\t\tEli Warren\r\n\r\n" +
				"Community Team\r\n" +
				"Consulting\t\t\tLuke Dorsey";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(376, 247);
			this.Controls.Add(this.LauncherTabControl);
			this.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(384, 274);
			this.Name = "Form1";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Launcher";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.LauncherTabControl.ResumeLayout(false);
			this.EditorsTabPage.ResumeLayout(false);
			this.UtilitiesTabPage.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.AboutTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Application.Run blocks on the message loop until this form closes.
			Application.Run(new Form1());
		}

		/// <summary>
		/// Starts the program stored as ModWizard, with no arguments and no current-mod check.
		/// </summary>
		private void NewModButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string ModWizard;
			
			// The value must be a full path containing a backslash, because GetDirectory derives
			// the working directory from it.
			ModWizard = (string)MDKKey.GetValue("ModWizard", null);

			ProcessStartInfo proc = new ProcessStartInfo(ModWizard);
			// The tool runs with its own folder as working directory, so relative paths it opens
			// resolve there.
			proc.WorkingDirectory = GetDirectory(ModWizard);
			// Process.Start returns at once; the launcher neither waits for the tool nor tracks
			// it.
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		/// <summary>
		/// Returns the path up to, not including, the last backslash, so C:\MDK\bin\Tool.exe gives
		/// C:\MDK\bin. The path must contain a backslash, since LastIndexOf returns -1 otherwise
		/// and Remove then throws.
		/// </summary>
		private string GetDirectory(string pathname)
		{
			int pathlen = pathname.Length;
			int index = pathname.LastIndexOf('\\');
			// Remove(index, len-index) drops the last backslash and everything after it. For
			// C:\MDK\bin\ (length 11, last backslash at 10) it removes one character and gives
			// C:\MDK\bin.
			string directory = pathname.Remove(index, (pathlen-index));

			return directory;
		}

		/// <summary>
		/// Wired to the tab control's selection change; switching tabs does nothing.
		/// </summary>
		private void LauncherTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Gate before launching an editor. CurMod must be set, the folder
		/// &lt;Documents&gt;\&lt;ModDir&gt;\&lt;CurMod&gt; must exist, CurShareLevel must not be
		/// "0", and the user must confirm. Each failing check shows a message and returns false.
		/// </summary>
		private bool	CurModOK ()
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			// Mono's registry keeps the values it read while a handle of the key is open; closing
			// it makes the next open read what Configure Mod has written since.
			MDKKey.Close(); MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);

			// CurMod is a folder name, not a full path. It is joined to the Documents folder and
			// ModDir below.
			string curModDir = (string)MDKKey.GetValue("CurMod", null);
			if (curModDir != null)
			{
				// Example: Documents at C:\Docs, ModDir Mods and CurMod MyMod give
				// C:\Docs\Mods\MyMod.
				string	check_dir = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + "\\" + (string)MDKKey.GetValue("ModDir", null) + "\\" + curModDir;
				if (Directory.Exists (check_dir) == false)
				{
					// The Yes/No answer is not read; this path returns false either way.
					MessageBox.Show ("The current mod folder does not exist. Please run the mod wizard to create a valid mod.", "WARNING", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					// The key is closed before each early return so that no handle stays open.
					MDKKey.Close();
					return false;
				}
			}
			else
			{
				MessageBox.Show ("There is no current mod. Please use the Configure Mod program to set the current mod.", "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				MDKKey.Close();
				return false;
			}
			
			// Read before the key is closed, since nothing after this needs the key.
			string curShareLevel = (string)MDKKey.GetValue("CurShareLevel", null);
			MDKKey.Close();

			// Only the string "0" blocks; a missing CurShareLevel lets the mod through.
			if (curShareLevel == "0")
			{
				MessageBox.Show ("The current mod is protected. Please use the Configure Mod program to change the current mod.", "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			
			// The last gate is an OK/Cancel prompt naming the current mod. Cancel stops whichever
			// editor called this.
			if (MessageBox.Show ("Editing: " + curModDir, "starting mohradiant ...", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
			{
				return false;
			}	
	
			return true;
		}


		/// <summary>
		/// Once CurModOK passes, starts the ModelEditor program. The current mod is not passed to
		/// it.
		/// </summary>
		private void ModelEditorButton_Click(object sender, System.EventArgs e)
		{
			// Only the model and map editors are gated on a usable current mod; the other tools
			// start without one.
			if (CurModOK()==false)
			{
				return;
			}

			// Opened again here because CurModOK closes its own handle before it returns.
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string ModelEditor;
			
			ModelEditor = (string)MDKKey.GetValue("ModelEditor", null);

			ProcessStartInfo proc = new ProcessStartInfo(ModelEditor);
			proc.WorkingDirectory = GetDirectory(ModelEditor);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		/// <summary>
		/// Starts the map editor with the mod's project file name as its argument, after making
		/// sure the mod's texture folders and project file exist.
		/// </summary>
		private void MapEditorButton_Click(object sender, System.EventArgs e)
		{
			if (CurModOK()==false)
			{
				return;
			}

			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string MapEditor, radiantpath;

			MapEditor = (string)MDKKey.GetValue("MapEditor", null);
			string curModDir = (string)MDKKey.GetValue("CurMod", null);
			string curq4file = null;
			// Both the default.qe4 template and each <CurMod>.qe4 are looked up in this Radiant
			// folder under Tools.
			radiantpath = (string)MDKKey.GetValue("Tools", null) + "\\Radiant\\";

			if (curModDir != null)
			{
				// Example: CurMod MyMod gives MyMod.qe4. This is a bare file name with no folder,
				// and it is the argument passed to the editor.
				curq4file = curModDir + ".qe4";
			}
			
			// Make sure that the textures folder exists.
			string curpath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + "\\" + (string)MDKKey.GetValue("ModDir", null) + "\\" + curModDir;

			// Both folders go under curpath, which is <Documents>\<ModDir>\<CurMod>;
			// CreateDirectory also makes any missing parent folders.
			string texmkdir = curpath + "\\textures";
			if (Directory.Exists (texmkdir) == false)
			{
				Directory.CreateDirectory (texmkdir);
			}
			// Make sure that the lightmaps folder exists.
			string lmdir = texmkdir + "\\Lightmaps";
			if (Directory.Exists (lmdir) == false)
			{
				Directory.CreateDirectory (lmdir);
			}

			// The project file is built from default.qe4 only when it does not exist yet, so an
			// existing one is passed to the editor unchanged and later edits to the template do
			// not reach it.
			if (!File.Exists(radiantpath + curq4file))
			{
				// curpath, the full mod folder, becomes moddir and the base of the source paths
				// when ModName is set.
				QE4File qe4File = new QE4File(curpath);
				qe4File.Read(radiantpath + "default.qe4");
				
				// Only the exact string "true" selects the single-player maps folder; a missing
				// value or any other text selects maps\dm.
				string issingleplayer = (string)MDKKey.GetValue ("CurSinglePlayer");
				if (issingleplayer == "true")
				{
					qe4File.mapsdir = @"maps";
				}
				else
				{
					qe4File.mapsdir = @"maps\dm";
				}

				// Setting this fills basepath, moddir, the source paths and both compile commands
				// from the registry and curpath.
				qe4File.ModName = curModDir;
				// Written under the same name the existence check looks for, so later launches
				// reuse this file.
				qe4File.Write(radiantpath + curModDir + ".qe4");
			}

			// ProcessStartInfo's second argument is the argument string, here just the project
			// file name.
			ProcessStartInfo proc = new ProcessStartInfo(MapEditor, curq4file);
			proc.WorkingDirectory = GetDirectory(MapEditor);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		/// <summary>
		/// Needs no registry value; the address is fixed.
		/// </summary>
		private void MDKWebSiteButton_Click(object sender, System.EventArgs e)
		{
			// Starts that browser explicitly rather than the default handler for the link.
			System.Diagnostics.Process.Start("IExplore.exe", "http://www.publisher.example/official/moh/pacassault/us/mods.jsp");
		}

		/// <summary>
		/// Starts the ModConfigure program, which CurModOK's messages direct the user to for
		/// choosing the current mod.
		/// </summary>
		private void ConfigureModButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string ModConfigure;
			
			ModConfigure = (string)MDKKey.GetValue("ModConfigure", null);

			ProcessStartInfo proc = new ProcessStartInfo(ModConfigure);
			proc.WorkingDirectory = GetDirectory(ModConfigure);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		private void PakFileButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string PakFileTool;
			// Tools is joined to "bin\" with no separator, so this path assumes the Tools value
			// ends with a backslash; the Radiant, decal, rez and script paths add their own
			// backslash instead.
			PakFileTool = (string)MDKKey.GetValue("Tools") + "bin\\"+(string)MDKKey.GetValue("PakFileTool", null);

			ProcessStartInfo proc = new ProcessStartInfo(PakFileTool);
			proc.WorkingDirectory = GetDirectory(PakFileTool);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		private void TextureUtilityButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string TexTool;
			// Built like the pak tool path: Tools, then bin\, then the file name. Example: Tools
			// C:\MDK\ and TexTool tex.exe give C:\MDK\bin\tex.exe, so the working directory is
			// C:\MDK\bin.
			TexTool = (string)MDKKey.GetValue("Tools") + "bin\\"+(string)MDKKey.GetValue("TexTool", null);


			ProcessStartInfo proc = new ProcessStartInfo(TexTool);
			proc.WorkingDirectory = GetDirectory(TexTool);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		private void UserGuideButton_Click(object sender, System.EventArgs e)
		{
			string mdkdoc;
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);

			string onlineDocs = (string)MDKKey.GetValue("OnlineDocs", null);
			// Any value other than exactly "true", including a missing one, opens the local copy
			// under the Tools folder.
			if (onlineDocs != "true")
			{
				// Tools is joined with no separator, as in the pak tool path. Example: C:\MDK\
				// gives C:\MDK\doc\index.htm.
				mdkdoc = (string)MDKKey.GetValue("Tools") + "doc\\index.htm";
			}
			else
			{
				mdkdoc = "http://www.publisher.example/official/moh/pacassault/us/mdk/";
			}

			// The target is wrapped in quotes so that a local path with spaces reaches the browser
			// as one argument.
			System.Diagnostics.Process.Start("IExplore.exe", "\"" + mdkdoc + "\"");
			MDKKey.Close();
		}

		private void DecalToolButton_Click(object sender, System.EventArgs e)
		{			
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string DecalTool;
			
			// The tool sits in its own DecalMaterialTool subfolder, so GetDirectory makes that
			// subfolder the working directory.
			DecalTool = (string)MDKKey.GetValue("Tools") + "\\DecalMaterialTool\\DecalMaterialTool.exe";

			ProcessStartInfo proc = new ProcessStartInfo(DecalTool);
			proc.WorkingDirectory = GetDirectory(DecalTool);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		private void RezFileButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			// RezTool.exe sits directly under Tools, so GetDirectory returns the Tools path as its
			// working directory.
			string RezTool = (string)MDKKey.GetValue("Tools") + "\\RezTool.exe";

			ProcessStartInfo proc = new ProcessStartInfo(RezTool);
			proc.WorkingDirectory = GetDirectory(RezTool);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		private void ScriptEditorButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			// Follows the same pattern as the rez tool, with ScriptEditor.exe directly under
			// Tools.
			string ScriptEditor = (string)MDKKey.GetValue("Tools") + "\\ScriptEditor.exe";

			ProcessStartInfo proc = new ProcessStartInfo(ScriptEditor);
			proc.WorkingDirectory = GetDirectory(ScriptEditor);
			System.Diagnostics.Process.Start(proc);
			MDKKey.Close();
		}

		/// <summary>
		/// The About tab's Help button. It always opens the local framework page, ignoring
		/// OnlineDocs; this is the same page Form1_Load offers at start.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			string mdkdoc;
			mdkdoc = (string)MDKKey.GetValue("Tools") + "doc\\framework.htm";
			System.Diagnostics.Process.Start("IExplore.exe", "\"" + mdkdoc + "\"");
			MDKKey.Close();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Opened writable because this method may write DontShowHelp; on HKLM that needs write
			// access to the key.
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true);

			// Set the documentation checkbox.
			string onlineDocs = (string)MDKKey.GetValue("OnlineDocs", null);
			// Only the exact string "true" checks the box. Setting Checked to true raises
			// CheckedChanged, which writes "true" back. Leaving it false raises nothing, so a
			// missing or other value stays as it is in the registry.
			if (onlineDocs != "true")
			{
				OnlineDocsCheckBox.Checked = false;
			}
			else
			{
				OnlineDocsCheckBox.Checked = true;
			}
			// Mono's registry lets go of the values of an open key once another handle of it is
			// closed, as CheckedChanged's is, so the key is opened again before it is used.
			MDKKey.Close(); MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true);


			// Ask the user if they wish to view the help again
			object DontShowHelp = MDKKey.GetValue("DontShowHelp", null);
			// Any DontShowHelp value suppresses the help dialog, whatever its content; it is only
			// ever written as "true".
			if (DontShowHelp != null)
			{
				MDKKey.Close();			// close the key up and get out
				return;
			}
			// Shown on every start until the user ticks the dialog's don't-show option.
			HelpDialog viewhelp = new HelpDialog();
			// OK opens the local framework page. Any other result skips the page, but the
			// don't-show choice below is still applied.
			if (viewhelp.ShowDialog() == DialogResult.OK)
			{
				string mdkdoc;
				mdkdoc = (string)MDKKey.GetValue("Tools") + "doc\\framework.htm";
				// Quoted, because Mono splits the arguments as a shell does, where an unquoted
				// backslash or space would not stay part of the path.
				System.Diagnostics.Process.Start("IExplore.exe", "\"" + mdkdoc + "\"");
			}
			// Checked after the dialog closes, whichever button closed it.
			if (viewhelp.DontShow == true)
			{
				// Written through this writable handle. From then on the early return above skips
				// the dialog at every start.
				MDKKey.SetValue("DontShowHelp", "true");
			}
			MDKKey.Close();
		}
		
		/// <summary>
		/// Reads a map editor project file, keeps the known keys, and writes them back with the
		/// mod-specific paths filled in by ModName.
		/// </summary>
		private class QE4File
		{
			/// <summary>
			/// Each field holds one key's value as text without quotes. Read fills the keys it
			/// finds, and Write outputs all of them.
			/// </summary>
			private string brush_primit;
			private string basepath;
			private string moddir;
			private string rshcmd;
			private string autosave;
			private string mapspath;
			private string remotebasepath;
			/// <summary>
			/// Public so the caller can choose maps or maps\dm between Read and setting ModName.
			/// </summary>
			public string mapsdir;
			private string modelmask;
			private string entitydir;
			private string terraindir;
			private string bsp_Run;
			private string bsp_Export;
			private string WorldDB_Export;
			private string browse_mission1;
			private string browse_mission2;
			private string browse_mission3;
			private string browse_mission4;
			private string browse_mission5;
			private string browse_mission6;
			private string browse_common;
			private string browse_ai;
			private string browse_weapons;
			/// <summary>
			/// Only stored and returned; Write never outputs it.
			/// </summary>
			private string modName;
			/// <summary>
			/// The full mod folder given to the constructor. ModName derives moddir, autosave,
			/// mapspath and terraindir from it.
			/// </summary>
			private string curModDir;
			private string bsp_lightmap;

			/// <summary>
			/// Only stores the folder; no file is touched until Read or Write.
			/// </summary>
			public QE4File(string modDir)
			{
				curModDir = modDir;
			}
			/// <summary>
			/// StreamReader throws if the template is missing, before any field is set.
			/// </summary>
			public void Read(string filename)
			{
				StreamReader file = new StreamReader(filename);
				String line;
						
				while ((line = file.ReadLine()) != null)
				{
					// A line is parsed by turning every double quote into a space, trimming, and
					// splitting at the first space, so "mapsdir" "maps\dm" gives key mapsdir and
					// value maps\dm. Lines with no space after trimming, such as the braces, are
					// skipped. Unknown keys are ignored, and a repeated key keeps its last value.
					string chomp = line.Replace('\"',' ');
					string trim = chomp.Trim();
					int index = trim.IndexOf(' ');
				
					if(index >= 0)
					{
						int charactercount = trim.Length;
						string key = trim.Remove(index, (charactercount-index));
						
						chomp = trim.Substring(index);
						// Only the ends are trimmed, so inner spaces survive. A line "rshcmd" "a
						// b" gives key rshcmd and value a b. Any quote inside a value is lost,
						// since every quote became a space.
						string value = chomp.Trim();

						// Keys are matched case-sensitively, so BasePath would not match basepath
						// and would be ignored.
						if (key == "brush_primit")
						{
							brush_primit = value;
						}
						else if(key  == "basepath")
						{
							basepath = value;
						}
						else if(key  == "moddir")
						{
							moddir = value;
						}
						else if(key  == "rshcmd")
						{
							rshcmd = value;
						}
						else if(key  == "autosave")
						{
							autosave = value;
						}
						else if(key  == "mapspath")
						{
							mapspath = value;
						}
						else if(key  == "remotebasepath")
						{
							remotebasepath = value;
						}
						else if(key  == "mapsdir")
						{
							mapsdir = value;
						}
						else if(key  == "modelmask")
						{
							modelmask = value;
						}
						else if(key  == "entitydir")
						{
							entitydir = value;
						}
						else if(key  == "terraindir")
						{
							terraindir = value;
						}
						else if(key  == "bsp_Run")
						{
							bsp_Run = value;
						}
						else if(key  == "bsp_Export")
						{
							bsp_Export = value;
						}
						else if(key  == "bsp_lightmap")
						{
							bsp_lightmap = value;
						}
						else if(key  == "WorldDB_Export")
						{
							WorldDB_Export = value;
						}
						else if(key  == "browse_mission1")
						{
							browse_mission1 = value;
						}
						else if(key  == "browse_mission2")
						{
							browse_mission2 = value;
						}
						else if(key  == "browse_mission3")
						{
							browse_mission3 = value;
						}
						else if(key  == "browse_mission4")
						{
							browse_mission4 = value;
						}
						else if(key  == "browse_mission5")
						{
							browse_mission5 = value;
						}
						else if(key  == "browse_mission6")
						{
							browse_mission6 = value;
						}
						else if(key  == "browse_common")
						{
							browse_common = value;
						}
						else if(key  == "browse_ai")
						{
							browse_ai = value;
						}
						else if(key  == "browse_weapons")
						{
							browse_weapons = value;
						}
					}
				}
				file.Close();
			}
			
			/// <summary>
			/// Writes a fixed list of keys in a fixed order inside braces, replacing any existing
			/// file; a field never set is written as an empty quoted value, since concatenating
			/// null gives an empty string.
			/// </summary>
			public void Write(string filename)
			{
				StreamWriter writer = new StreamWriter(filename);

				writer.WriteLine("{");
				writer.WriteLine("\"terraindir\" \"" + terraindir + "\"");
				writer.WriteLine("\"brush_primit\" \"" + brush_primit + "\"");
				writer.WriteLine("\"basepath\" \"" + basepath + "\"");
				writer.WriteLine("\"moddir\" \"" + moddir + "\"");
				writer.WriteLine("\"rshcmd\" \"" + rshcmd + "\"");
				writer.WriteLine("\"autosave\" \"" + autosave + "\"");
				writer.WriteLine("\"mapspath\" \"" + mapspath + "\"");
				writer.WriteLine("\"remotebasepath\" \"" + remotebasepath + "\"");
				writer.WriteLine("\"mapsdir\" \"" + mapsdir + "\"");
				writer.WriteLine("\"modelmask\" \"" + modelmask + "\"");
				writer.WriteLine("\"entitydir\" \"" + entitydir + "\"");
				// Write puts bsp_lightmap before bsp_Run, an order that differs from Read's
				// checks. Read does not depend on key order.
				writer.WriteLine("\"bsp_lightmap\" \"" + bsp_lightmap + "\"");
				writer.WriteLine("\"bsp_Run\" \"" + bsp_Run + "\"");
				writer.WriteLine("\"bsp_Export\" \"" + bsp_Export + "\"");
				writer.WriteLine("\"WorldDB_Export\" \"" + WorldDB_Export + "\"");
				writer.WriteLine("\"browse_mission1\" \"" + browse_mission1 + "\"");
				writer.WriteLine("\"browse_mission2\" \"" + browse_mission2 + "\"");
				writer.WriteLine("\"browse_mission3\" \"" + browse_mission3 + "\"");
				writer.WriteLine("\"browse_mission4\" \"" + browse_mission4 + "\"");
				writer.WriteLine("\"browse_mission5\" \"" + browse_mission5 + "\"");
				writer.WriteLine("\"browse_mission6\" \"" + browse_mission6 + "\"");
				writer.WriteLine("\"browse_common\" \"" + browse_common + "\"");
				writer.WriteLine("\"browse_ai\" \"" + browse_ai + "\"");
				writer.WriteLine("\"browse_weapons\" \"" + browse_weapons + "\"");
				writer.WriteLine("}");
				// Close flushes the buffered lines; without it the file could be left incomplete.
				writer.Close();
			}

			/// <summary>
			/// Setting ModName rewrites the path keys and both compiler commands from the registry
			/// and the folder given to the constructor. It must therefore come after Read, which
			/// would otherwise overwrite them, and after mapsdir is set, because the tail of
			/// bsp_Export depends on mapsdir.
			/// </summary>
			public string ModName
			{
				get
				{
					return modName;
				}
				set
				{
					modName = value;
					// basepath comes from the game install's Path value and replaces whatever the
					// template held.
					RegistryKey mohKey = Registry.LocalMachine.OpenSubKey(MOHPARegistry);
					basepath = (string)mohKey.GetValue("Path");
					mohKey.Close();
					// Example: a mod folder C:\M gives moddir C:\M, autosave
					// C:\M\map_source\autosav, mapspath C:\M\map_source and terraindir
					// C:\M\terrain_source.
					moddir = curModDir;
					autosave = curModDir + "\\map_source\\autosav"; 
					mapspath = curModDir + "\\map_source"; 
					terraindir = curModDir + "\\terrain_source";
					RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
					// Joined to bin\ with no separator, so this expects Tools to end with a
					// backslash, as the pak tool path does.
					string	toolsdir = (string)MDKKey.GetValue("Tools") + "bin\\";
					MDKKey.Close();
					// Backslashes are doubled in every path spliced into the command strings, so
					// C:\MDK\bin\ becomes C:\\MDK\\bin\\.
					string	reg = toolsdir.Replace ("\\", "\\\\");
					string	basereg = basepath.Replace ("\\", "\\\\");
					string	savereg	= curModDir.Replace ("\\","\\\\");

					// Each path in the command text is wrapped in @ marks after a leading !, and
					// the text is stored as it stands.
					bsp_lightmap = "! @" + reg + "LightMapper@";
					// Example: toolsdir C:\MDK\bin\, Path C:\Game and mod folder C:\M give !
					// @C:\\MDK\\bin\\q3map@ -gamedir @C:\\Game\\@ @C:\\M\\map_source\\\@.map@ &&
					// @C:\\MDK\\bin\\mdkutil@ copybsp @C:\\M\\map_source\\\@.map@ @C:\\M, and the
					// target folder is appended next.
					bsp_Export = "! @" + reg + "q3map@ -gamedir @" + basereg + "\\\\@ @" + savereg + "\\\\map_source\\\\\\@.map@ && @" + reg + "mdkutil@ copybsp @" + savereg + "\\\\map_source\\\\\\@.map@ @" + savereg;
					// Only the exact value "maps" gives the single-player target folder; any other
					// mapsdir, including null, gets maps\dm.
					if (mapsdir == "maps")
					{
						bsp_Export = bsp_Export + "\\\\maps@";
					}
					else
					{
						bsp_Export = bsp_Export + "\\\\maps\\\\dm@";
					}
				}
			}
		}

		/// <summary>
		/// Shows the dialog modally; this form waits for it to close and reads nothing back from
		/// it.
		/// </summary>
		private void TestModButton_Click(object sender, System.EventArgs e)
		{
			TestModDialog	TestModMods = new TestModDialog();
			TestModMods.ShowDialog ();
		}

		/// <summary>
		/// Like the web site button, this opens a fixed address in the explicitly named browser.
		/// </summary>
		private void ForumsButton_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("IExplore.exe", "http://forums.publisher.example/messages?13@29");
		}

		/// <summary>
		/// Makes the same choice as the user guide: the local tutorials.htm under Tools unless
		/// OnlineDocs is exactly "true".
		/// </summary>
		private void TutorialsButton_Click(object sender, System.EventArgs e)
		{
			string mdkdoc;
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);

			string onlineDocs = (string)MDKKey.GetValue("OnlineDocs", null);
			if (onlineDocs != "true")
			{
				mdkdoc = (string)MDKKey.GetValue("Tools") + "doc\\tutorials.htm";
			}
			else
			{
				mdkdoc = "http://www.publisher.example/official/moh/pacassault/us/mdk/tutorials.jsp";
			}

			System.Diagnostics.Process.Start("IExplore.exe", "\"" + mdkdoc + "\"");
			MDKKey.Close();
		}

		/// <summary>
		/// Stores "true" or "false". Readers compare against "true" only, so the documentation
		/// buttons follow the new setting on their next click without a restart.
		/// </summary>
		private void OnlineDocsCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryKey MDKKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true);
			if (OnlineDocsCheckBox.Checked)
			{
				// Written as text, because every reader compares the string against "true".
				MDKKey.SetValue("OnlineDocs", "true");
			}
			else
			{
				MDKKey.SetValue("OnlineDocs", "false");
			}
			MDKKey.Close();			
		}
	}
}

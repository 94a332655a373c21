/*
 * A window that lists and extracts the entries of .rez archives by running an external packing
 * tool. On load, the tool's path is built from a registry value into makePackName. Opening an
 * archive stores its path in rezPathName, runs the tool with -m, and fills the list box from the
 * .csv that run leaves beside the archive. The two extract buttons return silently until both
 * fields are set. Every run uses the archive's folder as working directory and passes only the
 * bare file name, and the UI thread waits until the tool exits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RezTool
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox FileListBox;
		private System.Windows.Forms.Button OpenButton;
		private System.Windows.Forms.Button ExtractSelectedButton;
		private System.Windows.Forms.Button ExtractAllButton;
		
		const string MDKRegistry = "SOFTWARE\\EA GAMES\\Medal of Honor Pacific Assault\\MDK\\1.0";

		private System.Windows.Forms.OpenFileDialog OpenRezFileDialog;
		private System.Windows.Forms.SaveFileDialog ExtractRezFileDialog;
		/// <summary>
		/// Stays null when the registry key is missing, which turns every button into a no-op.
		/// </summary>
		private string makePackName = null;
		/// <summary>
		/// Set on each accepted open dialog, even if no listing follows, so the extract buttons act
		/// on the last chosen archive.
		/// </summary>
		private string rezPathName = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip RezToolTips;
		private System.ComponentModel.IContainer components;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}


		protected override void Dispose( bool disposing )
		{
			if (disposing)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.FileListBox = new System.Windows.Forms.ListBox();
			this.OpenButton = new System.Windows.Forms.Button();
			this.ExtractSelectedButton = new System.Windows.Forms.Button();
			this.ExtractAllButton = new System.Windows.Forms.Button();
			this.OpenRezFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ExtractRezFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.RezToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// FileListBox
			// 
			this.FileListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.FileListBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(201)), ((System.Byte)(201)), ((System.Byte)(177)));
			this.FileListBox.Location = new System.Drawing.Point(184, 24);
			this.FileListBox.Name = "FileListBox";
			this.FileListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.FileListBox.Size = new System.Drawing.Size(152, 212);
			this.FileListBox.TabIndex = 0;
			// 
			// OpenButton
			// 
			this.OpenButton.BackColor = System.Drawing.Color.Transparent;
			this.OpenButton.Location = new System.Drawing.Point(48, 72);
			this.OpenButton.Name = "OpenButton";
			this.OpenButton.Size = new System.Drawing.Size(88, 32);
			this.OpenButton.TabIndex = 1;
			this.OpenButton.Text = "Open Rez File";
			this.RezToolTips.SetToolTip(this.OpenButton, "Gets the list of files contained in the rez file.");
			this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
			// 
			// ExtractSelectedButton
			// 
			this.ExtractSelectedButton.BackColor = System.Drawing.Color.Transparent;
			this.ExtractSelectedButton.Location = new System.Drawing.Point(48, 128);
			this.ExtractSelectedButton.Name = "ExtractSelectedButton";
			this.ExtractSelectedButton.Size = new System.Drawing.Size(88, 32);
			this.ExtractSelectedButton.TabIndex = 2;
			this.ExtractSelectedButton.Text = "Extract Selected Files";
			this.RezToolTips.SetToolTip(this.ExtractSelectedButton, "Extracts the selected files from the .rez file.");
			this.ExtractSelectedButton.Click += new System.EventHandler(this.ExtractSelectedButton_Click);
			// 
			// ExtractAllButton
			// 
			this.ExtractAllButton.BackColor = System.Drawing.Color.Transparent;
			this.ExtractAllButton.Location = new System.Drawing.Point(48, 176);
			this.ExtractAllButton.Name = "ExtractAllButton";
			this.ExtractAllButton.Size = new System.Drawing.Size(88, 32);
			this.ExtractAllButton.TabIndex = 3;
			this.ExtractAllButton.Text = "Extract All";
			this.RezToolTips.SetToolTip(this.ExtractAllButton, "Extracts all of the files from the opened .rez file.");
			this.ExtractAllButton.Click += new System.EventHandler(this.ExtractAllButton_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Stencil", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(24, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 32);
			this.label1.TabIndex = 4;
			this.label1.Text = "Rez Tool";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(368, 277);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ExtractAllButton);
			this.Controls.Add(this.ExtractSelectedButton);
			this.Controls.Add(this.OpenButton);
			this.Controls.Add(this.FileListBox);
			this.Name = "Form1";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Rez File Utility";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}
		
		/// <summary>
		/// Returns everything before the last backslash (or slash, as Mono's paths have), so
		/// "C:\Games\maps.rez" gives "C:\Games". The path must contain one, or Remove throws.
		/// </summary>
		private string GetDirectory(string pathname)
		{
			int pathLength = pathname.Length;
			int pos = pathname.LastIndexOfAny(new char[] {'\\', '/'});
			string directory = pathname.Remove(pos, pathLength - pos);
			return directory;
		}
		/// <summary>
		/// Keeps text up to and including the last dot, so "maps.rez" gives "maps." (dot at index
		/// 4, cut from 5). With no dot, LastIndexOf gives -1, pos is 0 and the result is empty.
		/// </summary>
		private string GetRootName(string pathname)
		{
			int pathLength = pathname.Length;
			int pos = pathname.LastIndexOf('.')+1;
			string rootname = pathname.Remove(pos, pathLength - pos);
			return rootname;
		}
		
		/// <summary>
		/// Drops everything up to the last backslash or slash; a path without one comes back
		/// unchanged.
		/// </summary>
		private string GetFileName(string pathname)
		{
			int pos = pathname.LastIndexOfAny(new char[] {'\\', '/'})+1;
			string filename = pathname.Remove(0, pos);
			return filename;
		}
		
		private void OpenButton_Click(object sender, System.EventArgs e)
		{
			// Packing tool must be known
			if (makePackName == null)
			{
				return;
			}
			
			OpenRezFileDialog.Filter = "rez files (*.rez)|*.rez";
			// A cancelled dialog leaves rezPathName and the list untouched.
			if (OpenRezFileDialog.ShowDialog() == DialogResult.OK)
			{
				rezPathName = OpenRezFileDialog.FileName;

				if (rezPathName == null)
				{
					return;
				}
				
				Process tempProcess = new Process();
				tempProcess.StartInfo.FileName = makePackName;
				string workingDirectory = GetDirectory(rezPathName);
				tempProcess.StartInfo.WorkingDirectory = workingDirectory;
				tempProcess.StartInfo.CreateNoWindow = true;
				tempProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				string filename = GetFileName(rezPathName);
				tempProcess.StartInfo.Arguments = "-m \"" + filename + "\"";
				
				tempProcess.Start();
				
				// The wait cursor is set after Start, and WaitForExit below blocks the form until
				// the listing run ends.
				Cursor.Current = Cursors.WaitCursor;
				
				tempProcess.WaitForExit();
				tempProcess.Close();

				Cursor.Current = Cursors.Default;

				// The list is read from a .csv named after the archive, e.g. "maps.rez" gives
				// "maps.csv", in the archive's folder where the tool wrote it.
				string rootname = GetRootName(filename);
				// GetRootName keeps the dot, so "csv" is appended without one.
				string listName =	workingDirectory + "\\" + rootname + "csv";
				// A missing listing returns before the list is cleared, so the previous entries
				// stay shown.
				if (!File.Exists(listName))
						return;
				
				StreamReader s = new StreamReader(listName);
				s.ReadLine();	// skips first line
				FileListBox.Items.Clear();
				string line;
				while ((line=s.ReadLine())!=null)
				{
					// Only the text before the first comma is listed. A row without a comma, such
					// as a blank last line, is no entry and is skipped.
					int pathLength = line.Length;
					int pos = line.IndexOf(',');
					if (pos < 0)
						continue;
					// Cuts from the comma to the end: "a/b.tga,123" becomes "a/b.tga".
					line = line.Remove(pos, pathLength - pos);
					FileListBox.Items.Add(line);
				}
				s.Close();
				
				return;
			}
			else 
				return;
		}
		
		private void Form1_Load(object sender, System.EventArgs e)
		{
			RegistryKey myKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
			if (myKey == null)
			{
				return;
			}
			// If the "Tools" value is absent, the cast yields null and the concatenation below
			// becomes the relative "bin\\MakePack.exe". The value is expected to end in a
			// backslash, since none is inserted.
			string mdkbaseDir = (string)myKey.GetValue("Tools");
			myKey.Close();
			makePackName = mdkbaseDir + "bin\\MakePack.exe";
		}

		private void ExtractSelectedButton_Click(object sender, System.EventArgs e)
		{
			// Must have opened a rez file
			if (rezPathName == null)
			{
				return;
			}
			
			// Packing tool must be known
			if (makePackName == null)
			{
				return;
			}
			
			Process tempProcess = new Process();
			tempProcess.StartInfo.FileName = makePackName;
			string workingDirectory = GetDirectory(rezPathName);
			tempProcess.StartInfo.WorkingDirectory = workingDirectory;
			tempProcess.StartInfo.CreateNoWindow = true;
			tempProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			string filename = GetFileName(rezPathName);
			
			Cursor.Current = Cursors.WaitCursor;
			
			// One Process object is restarted once per selected entry with new arguments. The
			// extractions run one after another, each waiting for the previous one to exit. With
			// nothing selected, the tool is never started.
			foreach( object selectedItem in FileListBox.SelectedItems)
			{
				string itemName = selectedItem.ToString();
				// Replace all slashes in file path with colons
				itemName = itemName.Replace("/", ":");
				tempProcess.StartInfo.Arguments = "-x \"" + itemName + "\" \"" + filename + "\"";
				tempProcess.Start();
				tempProcess.WaitForExit();
			}
			tempProcess.Close();
			Cursor.Current = Cursors.Default;
			return;
		}

		private void ExtractAllButton_Click(object sender, System.EventArgs e)
		{
			// Must have opened a rez file
			if (rezPathName == null)
			{
				return;
			}
			
			// Packing tool must be known
			if (makePackName == null)
			{
				return;
			}
			
			Process tempProcess = new Process();
			tempProcess.StartInfo.FileName = makePackName;
			string workingDirectory = GetDirectory(rezPathName);
			tempProcess.StartInfo.WorkingDirectory = workingDirectory;
			tempProcess.StartInfo.CreateNoWindow = true;
			tempProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			string filename = GetFileName(rezPathName);
			// With no switch, only the archive name is passed. That run is the one used to extract
			// every entry, whatever the list shows.
			tempProcess.StartInfo.Arguments = "\"" + filename + "\"";
			
			tempProcess.Start();
			Cursor.Current = Cursors.WaitCursor;
			tempProcess.WaitForExit();
			tempProcess.Close();
			Cursor.Current = Cursors.Default;
			return;
		}
	}
}

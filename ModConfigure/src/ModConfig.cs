/*
 * Configures game mods through a Windows Forms window that lists every subdirectory of a mod
 * folder under the user's Documents directory that holds a readable moddesc.xml. On load, the
 * registry key gives the mod folder name and the current mod, and usedmods.cfg is read into
 * activeMods sorted by priority, whose entries decide which list items start checked. Enabling or
 * disabling a mod, by button or by clicking its checkbox, updates activeMods and rewrites
 * usedmods.cfg at once; the uiControl flag tells user clicks apart from checks set by code. The
 * pak-file and properties buttons load a mod's moddesc.xml through ModDesc, show a dialog and
 * write the file back. The current-mod button stores the chosen mod and its settings in the same
 * registry key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;

// This tool allows mod writers to enable and disable mods for use in MOHPA
// The tool uses this Windows registry key:
// [HKEY_LOCAL_MACHINE\SOFTWARE\EA GAMES\Medal of Honor Pacific Assault\MDK\1.0]
// It uses the following keynames under this key to get information about the current mod:
//    "ModDir"="ModDir"
//    "CurMod"="myMod"

namespace ModConfigure
{
/// <summary>
/// Main window; modDir and activeMods are filled in by ModConfig_Load, and every handler after it
/// depends on them.
/// </summary>
public class ModConfig : Form
{
    // Declare constant for the MDK registry key
    private const String MDKRegistry="SOFTWARE\\EA GAMES\\Medal of Honor Pacific Assault\\MDK\\1.0";

    // Declare structure for holding information on active mods
    public class ActiveModProperties
    {
        /// <summary>
        /// Matches the id shown in ModListBox; lookups compare by plain string equality.
        /// </summary>
        public String modID;
        /// <summary>
        /// Sort key for usedmods.cfg; after any enable the values are made strictly increasing.
        /// </summary>
        public int priority;
        public bool downloadable;
    };

    // This is a comparison class to use with sorting Arraylists of mods by priority

    public class PriorityComparer : IComparer
    {
        /// <summary>
        /// Orders ascending by priority and returns 0 for ties, so ArrayList.Sort may leave tied
        /// mods in any order; a non-ActiveModProperties argument makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public int Compare(object x, object y) 
        {
            ActiveModProperties a = (ActiveModProperties)x;
            ActiveModProperties b = (ActiveModProperties)y;
			if (a.priority < b.priority) { return -1; }
			else if (a.priority == b.priority) { return 0; }
			else { return 1; }
        }
    }

	/// <summary>
	/// In-memory form of one moddesc.xml; contents and downloadable are parallel lists in which the
	/// same index describes one pak file.
	/// </summary>
	public class ModDesc
	{
        public String id;
        public String version;
        public String author;
        public String name;
        public String date;
        public String url;
        public String desc;
        public String shareLevel;
        public String protectedScript;
        public String singlePlayer;
        /// <summary>
        /// Pak names; downloadable must have an entry at every index used here, because Write reads
        /// both lists with the same index.
        /// </summary>
        public ArrayList contents;
		public ArrayList downloadable;
        public String notes;

        /// <summary>
        /// Returns false without a message when the file is missing, and with a message when no mod
        /// element exists; values are taken by position, so the file's attribute and element order
        /// must match what this method expects.
        /// </summary>
        public bool Read(String moddescPathname)
        {
        // Reads a moddesc.xml file into internal structures

            if (!File.Exists(moddescPathname))
            {
                return false;
            }
            XmlTextReader reader = new XmlTextReader(moddescPathname);
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.Read();
            // Look for the first mod block
            while (reader.NodeType != XmlNodeType.Element || reader.Name != "mod")
            {
                if (!reader.Read())
                {
                    MessageBox.Show(moddescPathname +" does not contain a valid root node","Invalid Mod",MessageBoxButtons.OK);
                    reader.Close();
                    return false;
                }
            }
            // Takes the first attribute as id and the second as version by position, whatever
            // their names.
            reader.MoveToAttribute(0);
            id = reader.Value;
            reader.MoveToAttribute(1);
            version = reader.Value;
            // Each ReadElementString consumes one element and advances, so author, name, date, url
            // and desc must appear in exactly this order.
            author = reader.ReadElementString();
            name = reader.ReadElementString();
            date = reader.ReadElementString();
            url = reader.ReadElementString();
            desc = reader.ReadElementString();

            // Read the contents block and capture the pak files in it
            contents = new ArrayList();
			downloadable = new ArrayList();
			// The contents block is optional; without it both lists stay empty and Write later
			// emits an empty contents element.
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "contents")
            {
                // step into the contents block
                if (!reader.IsEmptyElement) reader.Read();
                // Stops at the first node that is not a pak element, so any other node inside
                // contents ends the list.
                while (reader.NodeType == XmlNodeType.Element && reader.Name == "pak")
                {   // capture related pak files used for this mod.
                    String downloadVal;
                    // A pak with no attribute counts as "true"; otherwise the first attribute's
                    // value is used whatever its name. Example: a pak element holding a.pk3 with
                    // no attributes adds "true" and "a.pk3" at the same index.
                    if (reader.AttributeCount >= 1)
                    {
                        reader.MoveToAttribute(0);
                        downloadVal = reader.Value;
                    }
                    else downloadVal = "true";
					downloadable.Add(downloadVal);
                    String usedPak = reader.ReadElementString();
                    contents.Add(usedPak);
                }
			}
            // Cleared so that, when one ModDesc is reused for several files, these optional values
            // from an earlier file are not carried over and absence shows as null.
            shareLevel = null;
            protectedScript = null;
            singlePlayer = null;
            // Scans the rest of the document, so these optional elements may come in any order; a
            // repeated element overwrites the earlier value.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "shareLevel")
                {
                    shareLevel = reader.ReadString();
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == "protectedScript")
                {
                    protectedScript = reader.ReadString();
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == "singlePlayer")
                {
                    singlePlayer = reader.ReadString();
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == "notes")
                {
                    notes = reader.ReadString();
                }

            }
            reader.Close();
            return true;
        }
        
        /// <summary>
        /// Overwrites the file and writes elements in the order Read expects, so a file written
        /// here can be read back.
        /// </summary>
        public void Write(String moddescPathname)
        {
            // Writes out the internal data structures to a moddesc.xml file
            XmlTextWriter writer = new System.Xml.XmlTextWriter(moddescPathname,null);
            if (writer == null) { MessageBox.Show("Error: Can't create moddesc.xml file","Error",MessageBoxButtons.OK); return; }
            writer.WriteStartDocument();
            writer.WriteStartElement("mod");
            writer.WriteAttributeString("id",id);
            writer.WriteAttributeString("version",version);
            writer.WriteElementString("author",author);
            writer.WriteElementString("name",name);
            writer.WriteElementString("date",date);
            writer.WriteElementString("url",url);
            writer.WriteStartElement("desc");
                writer.WriteString(desc);
            writer.WriteEndElement();
            writer.WriteStartElement("contents");
			for (int index=0; index < contents.Count; index ++)
			{
				String usedPak = contents[index].ToString();
				String downloadVal = downloadable[index].ToString();
                writer.WriteStartElement("pak");
                // Only a "false" entry gets an attribute; a "true" entry is written bare, and Read
                // turns a missing attribute back into "true".
                if (downloadVal == "false")
                {
                    writer.WriteAttributeString("clientDownlod",downloadVal);
                }
				writer.WriteString(usedPak);
                writer.WriteEndElement();
			}
			writer.WriteEndElement();

            // Optional elements are left out when null, and Read leaves such a field null on the
            // next load.
            if (shareLevel != null)
            {
                writer.WriteElementString("shareLevel", shareLevel);
            }
            if (protectedScript != null)
            {
                writer.WriteElementString("protectedScript", protectedScript);
            }
            if (singlePlayer != null)
            {
                writer.WriteElementString("singlePlayer", singlePlayer);
            }
            if (notes != null)
            {
                writer.WriteElementString("notes", notes);
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();

        }
    };

    /// <summary>
    /// Holds mod ids; a checked item is meant to have a matching entry in activeMods.
    /// </summary>
    private CheckedListBox ModListBox;
    /// <summary>
    /// Documents folder plus the registry ModDir value, set in ModConfig_Load and used to locate
    /// usedmods.cfg and each mod's directory.
    /// </summary>
    private String modDir;
    private System.Windows.Forms.Button EnableButton;
    private System.Windows.Forms.Button DisableButton;
    private System.Windows.Forms.Button DescriptionButton;
    private System.Windows.Forms.Button AddPakFilesButton;
    /// <summary>
    /// In-memory copy of usedmods.cfg; WriteConfigFile writes it out in list order.
    /// </summary>
    private ArrayList activeMods;
    private System.Windows.Forms.Label label2;
    /// <summary>
    /// True while check changes come from the user; SetItemChecked clears it for changes made by
    /// code.
    /// </summary>
    private bool uiControl;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.ToolTip ModConfigToolTip;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button SetCurrentModButton;
    private System.Windows.Forms.TextBox CurrentModTextBox;
    private System.ComponentModel.IContainer components;

    public ModConfig()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Only builds and places the controls and wires the event handlers; all data loading is done
    /// in ModConfig_Load.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ModConfig));
        this.ModListBox = new System.Windows.Forms.CheckedListBox();
        this.EnableButton = new System.Windows.Forms.Button();
        this.AddPakFilesButton = new System.Windows.Forms.Button();
        this.DisableButton = new System.Windows.Forms.Button();
        this.DescriptionButton = new System.Windows.Forms.Button();
        this.label2 = new System.Windows.Forms.Label();
        this.OKButton = new System.Windows.Forms.Button();
        this.ModConfigToolTip = new System.Windows.Forms.ToolTip(this.components);
        this.SetCurrentModButton = new System.Windows.Forms.Button();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.CurrentModTextBox = new System.Windows.Forms.TextBox();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // Mod list box
        // 
        this.ModListBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(201)), ((System.Byte)(201)), ((System.Byte)(177)));
        this.ModListBox.Location = new System.Drawing.Point(120, 48);
        this.ModListBox.Name = "ModListBox";
        this.ModListBox.Size = new System.Drawing.Size(184, 154);
        this.ModListBox.TabIndex = 2;
        this.ModListBox.ThreeDCheckBoxes = true;
        this.ModConfigToolTip.SetToolTip(this.ModListBox, "Select a mod in the list to configure.");
        this.ModListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ModListBox_ItemCheck);
        // 
        // Enable button
        // 
        this.EnableButton.BackColor = System.Drawing.Color.Transparent;
        this.EnableButton.Location = new System.Drawing.Point(8, 48);
        this.EnableButton.Name = "EnableButton";
        this.EnableButton.Size = new System.Drawing.Size(96, 32);
        this.EnableButton.TabIndex = 4;
        this.EnableButton.Text = "Enable";
        this.ModConfigToolTip.SetToolTip(this.EnableButton, "Enable the selected mod.");
        this.EnableButton.Click += new System.EventHandler(this.EnableButton_Click);
        // 
        // AddPakFilesButton
        // 
        this.AddPakFilesButton.BackColor = System.Drawing.Color.Transparent;
        this.AddPakFilesButton.Location = new System.Drawing.Point(8,128);
        this.AddPakFilesButton.Name = "AddPakFilesButton";
        this.AddPakFilesButton.Size = new System.Drawing.Size(96, 32);
        this.AddPakFilesButton.TabIndex = 5;
        this.AddPakFilesButton.Text = "Add/Remove Pak Files";
        this.ModConfigToolTip.SetToolTip(this.AddPakFilesButton, "Tells MOHPA which pak files are associated with the selected"+
	      "  mod.");
        this.AddPakFilesButton.Click += new System.EventHandler(this.AddPakFilesButton_Click);
        // 
        // Disable button
        // 
        this.DisableButton.BackColor = System.Drawing.Color.Transparent;
        this.DisableButton.Location = new System.Drawing.Point(8, 88);
        this.DisableButton.Name = "DisableButton";
        this.DisableButton.Size = new System.Drawing.Size(96, 32);
        this.DisableButton.TabIndex = 7;
        this.DisableButton.Text = "Disable";
        this.ModConfigToolTip.SetToolTip(this.DisableButton, "Disable the selected mod.");
        this.DisableButton.Click += new System.EventHandler(this.DisableButton_Click);
        // 
        // DescriptionButton
        // 
        this.DescriptionButton.BackColor = System.Drawing.Color.Transparent;
        this.DescriptionButton.Location = new System.Drawing.Point(8, 168);
        this.DescriptionButton.Name = "DescriptionButton";
        this.DescriptionButton.Size = new System.Drawing.Size(96, 32);
        this.DescriptionButton.TabIndex = 8;
        this.DescriptionButton.Text = "Properties";
        this.ModConfigToolTip.SetToolTip(this.DescriptionButton, "Modify the information about the mod.");
        this.DescriptionButton.Click += new System.EventHandler(this.DescriptionButton_Click);
        // 
        // label2
        // 
        this.label2.BackColor = System.Drawing.Color.Transparent;
        this.label2.Location = new System.Drawing.Point(16, 8);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(280, 32);
        this.label2.TabIndex = 9;
        this.label2.Text = "Select a mod from the list and click one of the buttons to configure"+
        " it. Checked mods are enabled.";
        //
        // OK Button
        //
        this.OKButton.BackColor = System.Drawing.Color.Transparent;
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.Location = new System.Drawing.Point(208, 312);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(88, 32);
        this.OKButton.TabIndex = 10;
        this.OKButton.Text = "OK";
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // SetCurrentModButton
        // 
        this.SetCurrentModButton.BackColor = System.Drawing.Color.Transparent;
        this.SetCurrentModButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.SetCurrentModButton.Location = new System.Drawing.Point(196, 24);
        this.SetCurrentModButton.Name = "SetCurrentModButton";
        this.SetCurrentModButton.Size = new System.Drawing.Size(96, 32);
        this.SetCurrentModButton.TabIndex = 12;
        this.SetCurrentModButton.Text = "Set Current Mod";
        this.ModConfigToolTip.SetToolTip(this.SetCurrentModButton, "Change the MDK\'s current mod.");
        this.SetCurrentModButton.Click += new System.EventHandler(this.SetCurrentModButton_Click);
        // 
        // groupBox1
        // 
        this.groupBox1.BackColor = System.Drawing.Color.Transparent;
        this.groupBox1.Controls.Add(this.CurrentModTextBox);
        this.groupBox1.Controls.Add(this.SetCurrentModButton);
        this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.groupBox1.Location = new System.Drawing.Point(8, 232);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(304, 72);
        this.groupBox1.TabIndex = 12;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Current Mod";
        // 
        // CurrentModTextBox
        // 
        this.CurrentModTextBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(201)), ((System.Byte)(201)), ((System.Byte)(177)));
        this.CurrentModTextBox.Location = new System.Drawing.Point(8, 29);
        this.CurrentModTextBox.Name = "CurrentModTextBox";
        this.CurrentModTextBox.ReadOnly = true;
        this.CurrentModTextBox.Size = new System.Drawing.Size(176, 22);
        this.CurrentModTextBox.TabIndex = 13;
        this.CurrentModTextBox.Text = "";
        this.CurrentModTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // ModConfig
        // 
        this.AcceptButton = this.OKButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
        this.ClientSize = new System.Drawing.Size(320, 376);
        this.ControlBox = false;
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.DescriptionButton);
        this.Controls.Add(this.DisableButton);
        this.Controls.Add(this.AddPakFilesButton);
        this.Controls.Add(this.EnableButton);
        this.Controls.Add(this.ModListBox);
        this.MaximizeBox = false;
        this.MinimumSize = new System.Drawing.Size(328, 384);
        this.Name = "ModConfig";
        this.Text = "Mod Configuration Utility";
        this.ModConfigToolTip.SetToolTip(this, "Configure mods for use in MOHPA.");
        this.Load += new System.EventHandler(this.ModConfig_Load);
        this.groupBox1.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    // The main entry point for the application.
    [STAThread]
    static void Main() 
    {
        // Runs the message loop until the form closes; OKButton_Click closes it and so ends the
        // program.
        Application.Run(new ModConfig());
    }

    /// <summary>
    /// ItemCheck is raised while SetItemChecked runs, so clearing uiControl keeps
    /// ModListBox_ItemCheck from starting another enable or disable for a change made by code.
    /// </summary>
    private void SetItemChecked(int index, bool val)
    {
        uiControl = false;
        ModListBox.SetItemChecked(index, val);
        uiControl = true;
    }

    /// <summary>
    /// ItemCheck is raised before the state changes, so CurrentValue is the old state: a checked
    /// item is disabled and an unchecked one enabled, both acting on the selected item.
    /// </summary>
    private void ModListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs args)
    {
        if (uiControl)
        {
            bool successful;

            if (args.CurrentValue == CheckState.Checked)
            {
                successful = DisableSelectedItem(sender,args);
            }
            else
            {
                successful = EnableSelectedItem(sender,args);
            }

            // Setting NewValue back to CurrentValue cancels the checkbox change when the dialog is
            // cancelled or nothing is selected.
            if (!successful) args.NewValue = args.CurrentValue;
        }
    }
    /// <summary>
    /// Order matters: the flag is set first, then registry values, the optional usedmods.cfg and
    /// the mod directories are read, and list items are checked only after activeMods is complete.
    /// </summary>
    private void ModConfig_Load(object sender, System.EventArgs e)
    {
        // Do this first because setting checked value of the list
        // never happens if we have an error and can't find our
        // dropdown and our other gui buttons
        uiControl = true;
		
		// current list of active mods
        activeMods = new ArrayList();
        
		// Find location of the MDK using the key in HKEY_LOCAL_MACHINE
        RegistryKey mdkInstallKey = Registry.LocalMachine.OpenSubKey(MDKRegistry);
        String mdkModDir = (String)mdkInstallKey.GetValue("ModDir");
        String mdkCurMod = (String)mdkInstallKey.GetValue("CurMod");
        mdkInstallKey.Close();

        // The "none" value only goes to the local variable, so the text box stays empty when no
        // current mod is stored.
        if (mdkCurMod == null) {
            mdkCurMod = "none";
        }
        else {
            CurrentModTextBox.Text = mdkCurMod;
        }

        // Example: a ModDir value of "Mods" gives the Mods folder inside the user's Documents
        // folder.
        modDir = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\" + mdkModDir.ToString();
        if (!Directory.Exists(modDir))
        {
            MessageBox.Show("No mods exist. You must first create a mod.", "No Mods",MessageBoxButtons.OK);
            return;
        }
        // Without usedmods.cfg, activeMods stays empty and no list item starts checked.
        String usedmods = modDir + "//usedmods.cfg";
        if (File.Exists(usedmods))
        {
            XmlTextReader reader = new XmlTextReader(usedmods);
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.MoveToContent();
            // Each element after the root is read as a use entry: int.Parse for the first
            // attribute, Boolean.Parse for the second, then the following text node as the mod id;
            // a value that fails to parse throws.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    ActiveModProperties thisActiveMod = new ActiveModProperties();
                    // Calls to Attribute() start with zero (ugh)
                    reader.MoveToAttribute(0);
					thisActiveMod.priority = int.Parse(reader.Value);
					reader.MoveToAttribute(1);
					thisActiveMod.downloadable = Boolean.Parse(reader.Value);
					// Moves from the attribute to the element's text child, whose Value is the mod
					// id.
					reader.Read();
                    // reader.Value always returns String
                    thisActiveMod.modID = reader.Value;
                    activeMods.Add(thisActiveMod);
                }
            }
            reader.Close();
        }
		// Sort the mods numerically by priority
		IComparer myComparer = new PriorityComparer();
		activeMods.Sort(myComparer);
		
        String[] dirList = Directory.GetDirectories(modDir);

		// ModDescObject for reading
		ModDesc myModDesc = new ModDesc();

		// Subdirectories without a readable moddesc.xml get no list entry; the list shows the id
		// from the file, not the directory name.
		foreach(String thisDir in dirList)
		{
			String moddescPathname = thisDir + "\\moddesc.xml";
			if (myModDesc.Read(moddescPathname))
			{
				// Get mod name
				String modID = myModDesc.id;
				ModListBox.Items.Add(modID);
				int index = ModListBox.Items.IndexOf(modID);
				foreach (ActiveModProperties act in activeMods)
				{
				   if (act.modID == modID)
					{
						// Goes through SetItemChecked so that loading does not open the enable
						// dialog.
						SetItemChecked(index,true);
						break;
					}
				}
			}
        }
    }
    
    /// <summary>
    /// Replaces usedmods.cfg with one use element per activeMods entry, with priority and
    /// downloadable as attributes and the mod id as text, in the form ModConfig_Load reads.
    /// </summary>
    private void WriteConfigFile()
    {
        // Write out configuration to configFile
        String filename = modDir + "\\usedmods.cfg";
        XmlTextWriter writer = new System.Xml.XmlTextWriter(filename,null);
        if (writer == null) 
        { 
            MessageBox.Show("Error: Can't create usermods.cfg file","Error",MessageBoxButtons.OK); 
            return; 
        }
        writer.WriteStartElement("usedmods");

        foreach (ActiveModProperties act in activeMods)
        {
            writer.WriteStartElement("use");
            writer.WriteAttributeString("priority",act.priority.ToString());
            // bool.ToString writes "True" or "False", both of which Boolean.Parse accepts on the
            // next load.
            writer.WriteAttributeString("downloadable",act.downloadable.ToString());
            writer.WriteString(act.modID);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.Close();
    }

    private void EnableButton_Click(object sender, System.EventArgs e)
    {
        EnableSelectedItem(sender,e);
    }

    /// <summary>
    /// Returns true only when the dialog is confirmed; a mod already in activeMods starts the
    /// dialog with its stored values, and a new one with priority 0 and downloadable true.
    /// </summary>
    private bool EnableSelectedItem(object sender, System.EventArgs e)
    {
        int currentPriority=0;
        Boolean currentDownloadable=true;

        if (ModListBox.SelectedIndex == -1)
        {
            System.Windows.Forms.MessageBox.Show ("Please select a mod from the list","Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return false;
        }
        bool found = false;
        ActiveModProperties foundMod=null;
        foreach (ActiveModProperties act in activeMods)
        {
            if (act.modID == ModListBox.SelectedItem.ToString())
            {
                currentPriority = act.priority;
                currentDownloadable = act.downloadable;
                foundMod = act;
                found=true;
                break;
            }
        }

        //  Throw up a dialog to ask for the priority and download setting
		EnableDialog enableDialog = new EnableDialog();

		enableDialog.Priority = currentPriority;
		enableDialog.Downloadable = currentDownloadable;
	    // Cancel restores the checkbox to match activeMods and leaves usedmods.cfg untouched.
	    if (enableDialog.ShowDialog() == DialogResult.OK)
		{
			currentPriority = enableDialog.Priority;
            currentDownloadable = enableDialog.Downloadable;

			// Enable mod checkbox
			SetItemChecked(ModListBox.SelectedIndex,true);
		}
		else
		{
			// OK if previously active, but user wants it disabled
			if (found) { SetItemChecked(ModListBox.SelectedIndex,true); }
			// OK if previously inactive, and this is when the user disabled it
			else 	 { SetItemChecked(ModListBox.SelectedIndex,false); }
			return false;
		}

        // Before we exit, lets make sure we update the active list by
        // first checking to see if the mod is there already - if so change
        // the priority, if not add it.
        if (found)
        {
            foundMod.downloadable = currentDownloadable;
            foundMod.priority = currentPriority;
        }
        else
        {
            ActiveModProperties thisActiveMod = new ActiveModProperties();
            thisActiveMod.modID = ModListBox.SelectedItem.ToString();
            thisActiveMod.priority = currentPriority;
			thisActiveMod.downloadable = currentDownloadable;
            activeMods.Add(thisActiveMod);
        }
		// Sort the mods numerically by priority
    	IComparer myComparer = new PriorityComparer();
    	activeMods.Sort(myComparer);

        // Renumber them and guarantee that they are unique
        int testPriority = -1;
        foreach (ActiveModProperties act in activeMods)
        {
            while (act.priority <= testPriority)
            {
                act.priority+=1;
            }
            testPriority = act.priority;
        }

    	// Saves on every confirmed enable, so the file always matches activeMods.
    	WriteConfigFile();
		return true;
    }

    private void DisableButton_Click(object sender, System.EventArgs e)
    {
        DisableSelectedItem(sender,e);
    }

    /// <summary>
    /// Unchecks the item first, then removes the matching entry and rewrites the file; returns
    /// false and writes nothing when the mod was not in activeMods.
    /// </summary>
    private bool DisableSelectedItem(object sender, System.EventArgs e)
    {
        if (ModListBox.SelectedIndex == -1)
        {
            System.Windows.Forms.MessageBox.Show ("Please select a mod from the list","Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return false;
        } 

        SetItemChecked(ModListBox.SelectedIndex,false);
        bool found = false;
        ActiveModProperties found_mod=null;
        foreach (ActiveModProperties act in activeMods)
        {
            if (act.modID == ModListBox.SelectedItem.ToString())
            {
                found_mod = act;
                found=true;
                break;
            }
        }
        // mod wasn't active, we're done
        if (!found) { return false; }

        // Remove mod from the active list
        activeMods.Remove (found_mod);

        WriteConfigFile();
	    return true;
    }

    /// <summary>
    /// Lists the .pk3 files in the selected mod's directory, lets the dialog choose which belong to
    /// the mod and which may be downloaded, and saves the choice in moddesc.xml.
    /// </summary>
    private void AddPakFilesButton_Click(object sender, System.EventArgs e)
    {
		if (ModListBox.SelectedIndex == -1)
		{
			System.Windows.Forms.MessageBox.Show ("Please select a mod from the list","Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			return;
		}
		// Find related moddesc.xml file in the mod's directory
		String modID = ModListBox.SelectedItem.ToString();
		// The path is built from the listed id, so the file is found only when the mod's directory
		// name equals its id.
		String moddescPathname = modDir + "\\" + modID + "\\moddesc.xml";
		
		ModDesc myModDesc = new ModDesc();
        if (!myModDesc.Read(moddescPathname)) return;
        
        // Changes the working directory for the rest of the process, so GetFiles with "." returns
        // names prefixed with ".\\" and these are what the dialog receives.
        Directory.SetCurrentDirectory(modDir+"\\"+modID);
        
        // Get all pak files in the directory
        String[] pakFilesArray = Directory.GetFiles(@".","*.pk3");
        ArrayList pakFiles = new ArrayList(pakFilesArray);
        
        // Invoke dialog asking for pak files to enable
        PakFileDialog pakDialog = new PakFileDialog(pakFiles);
        
        // If cancel is pressed just return
        if (pakDialog.ShowDialog() == DialogResult.Cancel)
        {
            return;
        }
        // Only the two parallel lists are replaced; all other fields keep the values Read loaded,
        // so Write keeps them.
        myModDesc.contents = new ArrayList(pakDialog.enabledItems);
		myModDesc.downloadable = new ArrayList(pakDialog.downloadableItems);
        myModDesc.Write(moddescPathname);
    }

    /// <summary>
    /// Loads the selected mod's moddesc.xml into the properties dialog and, on OK, writes the
    /// edited values back; the id is not taken from the dialog.
    /// </summary>
    private void DescriptionButton_Click(object sender, System.EventArgs e)
    {
		// First check if a mod is selected
		if (ModListBox.SelectedIndex == -1)
		{
			System.Windows.Forms.MessageBox.Show ("Please select a mod from the list","Error",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			return;
		}
		// Find related moddesc.xml file in the mod's directory
		String modID = ModListBox.SelectedItem.ToString();
		String moddescPathname = modDir + "\\" + modID + "\\moddesc.xml";
		
        // Read over moddesc.xml
		ModDesc myModDesc = new ModDesc();
		if (!myModDesc.Read(moddescPathname)) return;

        // Pass to description dialog
        DescriptionDialog descDialog = new DescriptionDialog();
        descDialog.id = modID;
        descDialog.name = myModDesc.name;
        descDialog.author = myModDesc.author;
        descDialog.version = myModDesc.version;
        descDialog.date = myModDesc.date;
        descDialog.url = myModDesc.url;
        descDialog.desc = myModDesc.desc;
        // Defaults for missing optional values: share level "2", protected script "none", single
        // player "true", notes empty. After a save they are written to the file because they are
        // no longer null.
        if (myModDesc.shareLevel != null)      descDialog.shareLevel = myModDesc.shareLevel; else descDialog.shareLevel = "2";
        if (myModDesc.protectedScript != null) descDialog.protectedScript = myModDesc.protectedScript; else descDialog.protectedScript = "none";
        if (myModDesc.singlePlayer != null)    descDialog.singlePlayer = myModDesc.singlePlayer; else descDialog.singlePlayer = "true";
        if (myModDesc.notes != null)           descDialog.notes = myModDesc.notes; else descDialog.notes = "";

        if (descDialog.ShowDialog() == DialogResult.Cancel)
        {
            return;
        }

        // Write out moddesc.xml
        myModDesc.name = descDialog.name;
        myModDesc.author = descDialog.author;
        myModDesc.version = descDialog.version;
        myModDesc.date = descDialog.date;
        myModDesc.url = descDialog.url;
        myModDesc.desc = descDialog.desc;
        myModDesc.shareLevel = descDialog.shareLevel;
        myModDesc.protectedScript = descDialog.protectedScript;
        myModDesc.singlePlayer = descDialog.singlePlayer;
        myModDesc.notes = descDialog.notes;
        myModDesc.Write(moddescPathname);
    }

    private void OKButton_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// Opens the key writable, offers the directory names of mods with a readable moddesc.xml, and
    /// on OK stores the choice in CurMod, clears MapName and copies three settings from that mod's
    /// moddesc.xml.
    /// </summary>
    private void SetCurrentModButton_Click(object sender, System.EventArgs e)
    {
        RegistryKey mdkInstallKey = Registry.LocalMachine.OpenSubKey(MDKRegistry, true); //writable
        String mapEditorPath = (String)mdkInstallKey.GetValue("MapEditor");
        String oldmodName = (String)mdkInstallKey.GetValue("CurMod");
        String modCacheDirPath = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        modCacheDirPath += "\\" + mdkInstallKey.GetValue("ModDir");
        // As in Load, a missing mod directory means there is no mod to choose.
        if (!Directory.Exists(modCacheDirPath))
        {
            mdkInstallKey.Close();
            return;
        }

        String[] dirList = Directory.GetDirectories(modCacheDirPath);

        // ModDescObject for reading
        ModDesc myModDesc = new ModDesc();

        SelectCurrentMod inputDlg = new SelectCurrentMod();

        // Make a list of valid modnames for the GUI combobox
        foreach(String modPath in dirList)
        {
            String moddescPathname = modPath + "\\moddesc.xml";
            if (myModDesc.Read(moddescPathname))
            {
                String modnameOnly = Path.GetFileName(modPath);
                // Adds the directory name, whereas the main list shows the id from moddesc.xml.
                inputDlg.names.Add(modnameOnly);
            }
        }

        // Preselects the mod stored in the registry so that confirming without a change keeps it.
        inputDlg.selectedModName = oldmodName;
        // Call up dialog with input popup
        if (inputDlg.ShowDialog() == DialogResult.OK && inputDlg.selectedModName != null)
        {
            // Put return value in registry
            String modName = inputDlg.selectedModName;

            CurrentModTextBox.Text = modName;
            mdkInstallKey.SetValue("CurMod", inputDlg.selectedModName);
            // CurMap should be empty regardless of mod
            mdkInstallKey.SetValue("MapName", "");

            // Find out its CurShareLevel, CurProtectedScript and CurSinglePlayer level
            String moddescPathname = modCacheDirPath + "\\" + inputDlg.selectedModName + "\\moddesc.xml";
            // Read clears the three optional values before scanning a found file, so values the
            // file lacks fall back to the same defaults the properties dialog uses.
            myModDesc.Read(moddescPathname);

            if (myModDesc.shareLevel != null)      mdkInstallKey.SetValue("CurShareLevel", myModDesc.shareLevel); else mdkInstallKey.SetValue("CurShareLevel", "2");
            if (myModDesc.protectedScript != null) mdkInstallKey.SetValue("CurProtectedScript", myModDesc.protectedScript); else mdkInstallKey.SetValue("CurProtectedScript", "none");
            if (myModDesc.singlePlayer != null)    mdkInstallKey.SetValue("CurSinglePlayer", myModDesc.singlePlayer); else mdkInstallKey.SetValue("CurSinglePlayer", "true");
        }

        // Close out the key
        mdkInstallKey.Close();
    }
}
}

/*
 * Builds two parallel checked lists from one list of pak paths, item i of each naming the same
 * file, and turns their checks into two result lists on OK. Cancel leaves the result lists
 * untouched, which is empty unless the caller filled them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ModConfigure
{
/// <summary>
/// Lets the user choose which of the mod folder's pak files belong to the mod, and which of them
/// clients may download. After OK, enabledItems holds the chosen file names and
/// downloadableItems, index for index, "true" or "false".
/// </summary>
public class PakFileDialog : Form
{
    public ArrayList enabledItems = new ArrayList();
    public ArrayList downloadableItems = new ArrayList();

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckedListBox PakListBox;
    private System.Windows.Forms.CheckedListBox DownloadListBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelPakButton;
    private System.ComponentModel.Container components = null;

    public PakFileDialog(ArrayList pakFiles)
    {
        InitializeComponent();

        // The names come as the folder listing gives them (".\a.pk3"); only the file name is kept.
        // Every pak starts out downloadable.
        foreach (String pakFile in pakFiles)
        {
            // Turning backslashes into slashes lets GetFileName drop the folder part where only
            // '/' separates folders.
            String pakName = Path.GetFileName(pakFile.Replace('\\', '/'));
            PakListBox.Items.Add(pakName);
            DownloadListBox.Items.Add(pakName, true);
        }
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

    private void InitializeComponent()
    {
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.PakListBox = new System.Windows.Forms.CheckedListBox();
        this.DownloadListBox = new System.Windows.Forms.CheckedListBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelPakButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(8, 8);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(144, 16);
        this.label1.TabIndex = 0;
        this.label1.Text = "Pak files used by the mod:";
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(160, 8);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(144, 16);
        this.label2.TabIndex = 1;
        this.label2.Text = "Clients may download:";
        // 
        // PakListBox
        // 
        this.PakListBox.CheckOnClick = true;
        this.PakListBox.Location = new System.Drawing.Point(8, 28);
        this.PakListBox.Name = "PakListBox";
        this.PakListBox.Size = new System.Drawing.Size(144, 154);
        this.PakListBox.TabIndex = 2;
        // 
        // DownloadListBox
        // 
        this.DownloadListBox.CheckOnClick = true;
        this.DownloadListBox.Location = new System.Drawing.Point(160, 28);
        this.DownloadListBox.Name = "DownloadListBox";
        this.DownloadListBox.Size = new System.Drawing.Size(144, 154);
        this.DownloadListBox.TabIndex = 3;
        // 
        // OKButton
        // 
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.Location = new System.Drawing.Point(72, 196);
        this.OKButton.Name = "OKButton";
        this.OKButton.TabIndex = 4;
        this.OKButton.Text = "OK";
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelPakButton
        // 
        this.CancelPakButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelPakButton.Location = new System.Drawing.Point(160, 196);
        this.CancelPakButton.Name = "CancelPakButton";
        this.CancelPakButton.TabIndex = 5;
        this.CancelPakButton.Text = "Cancel";
        // 
        // PakFileDialog
        // 
        this.AcceptButton = this.OKButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.CancelButton = this.CancelPakButton;
        this.ClientSize = new System.Drawing.Size(312, 233);
        this.ControlBox = false;
        this.Controls.Add(this.CancelPakButton);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.DownloadListBox);
        this.Controls.Add(this.PakListBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Name = "PakFileDialog";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Add/Remove Pak Files";
        this.ResumeLayout(false);
    }

    private void OKButton_Click(object sender, System.EventArgs e)
    {
        // Clearing first makes the lists hold only this OK's choice.
        enabledItems.Clear();
        downloadableItems.Clear();
        // The same index reads the download list, which holds only while both lists keep the
        // constructor's order. For a.pk3, b.pk3 and c.pk3, with a and c used and c not
        // downloadable, the results are [a.pk3, c.pk3] and [true, false]. A download check on an
        // unused pak is ignored.
        foreach (int index in PakListBox.CheckedIndices)
        {
            enabledItems.Add(PakListBox.Items[index]);
            downloadableItems.Add(DownloadListBox.GetItemChecked(index) ? "true" : "false");
        }
    }
}
}

/*
 * Shows the moddesc.xml values in labelled text boxes and hands edits back through the public
 * fields. Load copies the fields into the boxes, and OK copies every box but the id back before
 * ShowDialog returns. Enter acts as OK because OKButton is the AcceptButton, while Cancel or
 * Escape leaves the fields as they were.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ModConfigure
{
/// <summary>
/// Edits a mod's moddesc.xml fields. The caller fills the fields before ShowDialog and reads them
/// back after OK; id is shown but not edited.
/// </summary>
public class DescriptionDialog : Form
{
    /// <summary>
    /// Read only by Load; OK never writes it, so it comes back exactly as the caller set it.
    /// </summary>
    public String id;
    public String name;
    public String author;
    public String version;
    public String date;
    public String url;
    public String desc;
    public String shareLevel;
    public String protectedScript;
    public String singlePlayer;
    public String notes;

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox IdTextBox;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox NameTextBox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox AuthorTextBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox VersionTextBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox DateTextBox;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox UrlTextBox;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox DescTextBox;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox ShareLevelTextBox;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox ProtectedScriptTextBox;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox SinglePlayerTextBox;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox NotesTextBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelDescriptionButton;
    private System.ComponentModel.Container components = null;

    public DescriptionDialog()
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
    /// Rows sit 28 pixels apart, with labels at x 8 and boxes at x 112. The multiline description
    /// and notes boxes are 48 high, so the row after each starts 56 lower (176 to 232). ControlBox
    /// is off, so the title bar offers no close button.
    /// </summary>
    private void InitializeComponent()
    {
        this.label1 = new System.Windows.Forms.Label();
        this.IdTextBox = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.NameTextBox = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.AuthorTextBox = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.VersionTextBox = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.DateTextBox = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.UrlTextBox = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.DescTextBox = new System.Windows.Forms.TextBox();
        this.label8 = new System.Windows.Forms.Label();
        this.ShareLevelTextBox = new System.Windows.Forms.TextBox();
        this.label9 = new System.Windows.Forms.Label();
        this.ProtectedScriptTextBox = new System.Windows.Forms.TextBox();
        this.label10 = new System.Windows.Forms.Label();
        this.SinglePlayerTextBox = new System.Windows.Forms.TextBox();
        this.label11 = new System.Windows.Forms.Label();
        this.NotesTextBox = new System.Windows.Forms.TextBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelDescriptionButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(8, 8);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(96, 20);
        this.label1.TabIndex = 0;
        this.label1.Text = "Id:";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // IdTextBox
        // 
        this.IdTextBox.Location = new System.Drawing.Point(112, 8);
        this.IdTextBox.Name = "IdTextBox";
        this.IdTextBox.ReadOnly = true;
        this.IdTextBox.Size = new System.Drawing.Size(232, 20);
        this.IdTextBox.TabIndex = 1;
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(8, 36);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(96, 20);
        this.label2.TabIndex = 2;
        this.label2.Text = "Name:";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // NameTextBox
        // 
        this.NameTextBox.Location = new System.Drawing.Point(112, 36);
        this.NameTextBox.Name = "NameTextBox";
        this.NameTextBox.Size = new System.Drawing.Size(232, 20);
        this.NameTextBox.TabIndex = 3;
        // 
        // label3
        // 
        this.label3.Location = new System.Drawing.Point(8, 64);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(96, 20);
        this.label3.TabIndex = 4;
        this.label3.Text = "Author:";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // AuthorTextBox
        // 
        this.AuthorTextBox.Location = new System.Drawing.Point(112, 64);
        this.AuthorTextBox.Name = "AuthorTextBox";
        this.AuthorTextBox.Size = new System.Drawing.Size(232, 20);
        this.AuthorTextBox.TabIndex = 5;
        // 
        // label4
        // 
        this.label4.Location = new System.Drawing.Point(8, 92);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(96, 20);
        this.label4.TabIndex = 6;
        this.label4.Text = "Version:";
        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // VersionTextBox
        // 
        this.VersionTextBox.Location = new System.Drawing.Point(112, 92);
        this.VersionTextBox.Name = "VersionTextBox";
        this.VersionTextBox.Size = new System.Drawing.Size(232, 20);
        this.VersionTextBox.TabIndex = 7;
        // 
        // label5
        // 
        this.label5.Location = new System.Drawing.Point(8, 120);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(96, 20);
        this.label5.TabIndex = 8;
        this.label5.Text = "Date:";
        this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // DateTextBox
        // 
        this.DateTextBox.Location = new System.Drawing.Point(112, 120);
        this.DateTextBox.Name = "DateTextBox";
        this.DateTextBox.Size = new System.Drawing.Size(232, 20);
        this.DateTextBox.TabIndex = 9;
        // 
        // label6
        // 
        this.label6.Location = new System.Drawing.Point(8, 148);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(96, 20);
        this.label6.TabIndex = 10;
        this.label6.Text = "URL:";
        this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // UrlTextBox
        // 
        this.UrlTextBox.Location = new System.Drawing.Point(112, 148);
        this.UrlTextBox.Name = "UrlTextBox";
        this.UrlTextBox.Size = new System.Drawing.Size(232, 20);
        this.UrlTextBox.TabIndex = 11;
        // 
        // label7
        // 
        this.label7.Location = new System.Drawing.Point(8, 176);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(96, 20);
        this.label7.TabIndex = 12;
        this.label7.Text = "Description:";
        this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // DescTextBox
        // 
        this.DescTextBox.Location = new System.Drawing.Point(112, 176);
        this.DescTextBox.Multiline = true;
        this.DescTextBox.Name = "DescTextBox";
        this.DescTextBox.Size = new System.Drawing.Size(232, 48);
        this.DescTextBox.TabIndex = 13;
        // 
        // label8
        // 
        this.label8.Location = new System.Drawing.Point(8, 232);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(96, 20);
        this.label8.TabIndex = 14;
        this.label8.Text = "Share Level:";
        this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // ShareLevelTextBox
        // 
        this.ShareLevelTextBox.Location = new System.Drawing.Point(112, 232);
        this.ShareLevelTextBox.Name = "ShareLevelTextBox";
        this.ShareLevelTextBox.Size = new System.Drawing.Size(232, 20);
        this.ShareLevelTextBox.TabIndex = 15;
        // 
        // label9
        // 
        this.label9.Location = new System.Drawing.Point(8, 260);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(96, 20);
        this.label9.TabIndex = 16;
        this.label9.Text = "Protected Script:";
        this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // ProtectedScriptTextBox
        // 
        this.ProtectedScriptTextBox.Location = new System.Drawing.Point(112, 260);
        this.ProtectedScriptTextBox.Name = "ProtectedScriptTextBox";
        this.ProtectedScriptTextBox.Size = new System.Drawing.Size(232, 20);
        this.ProtectedScriptTextBox.TabIndex = 17;
        // 
        // label10
        // 
        this.label10.Location = new System.Drawing.Point(8, 288);
        this.label10.Name = "label10";
        this.label10.Size = new System.Drawing.Size(96, 20);
        this.label10.TabIndex = 18;
        this.label10.Text = "Single Player:";
        this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // SinglePlayerTextBox
        // 
        this.SinglePlayerTextBox.Location = new System.Drawing.Point(112, 288);
        this.SinglePlayerTextBox.Name = "SinglePlayerTextBox";
        this.SinglePlayerTextBox.Size = new System.Drawing.Size(232, 20);
        this.SinglePlayerTextBox.TabIndex = 19;
        // 
        // label11
        // 
        this.label11.Location = new System.Drawing.Point(8, 316);
        this.label11.Name = "label11";
        this.label11.Size = new System.Drawing.Size(96, 20);
        this.label11.TabIndex = 20;
        this.label11.Text = "Notes:";
        this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // NotesTextBox
        // 
        this.NotesTextBox.Location = new System.Drawing.Point(112, 316);
        this.NotesTextBox.Multiline = true;
        this.NotesTextBox.Name = "NotesTextBox";
        this.NotesTextBox.Size = new System.Drawing.Size(232, 48);
        this.NotesTextBox.TabIndex = 21;
        // 
        // OKButton
        // 
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.Location = new System.Drawing.Point(96, 380);
        this.OKButton.Name = "OKButton";
        this.OKButton.TabIndex = 30;
        this.OKButton.Text = "OK";
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelDescriptionButton
        // 
        this.CancelDescriptionButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelDescriptionButton.Location = new System.Drawing.Point(184, 380);
        this.CancelDescriptionButton.Name = "CancelDescriptionButton";
        this.CancelDescriptionButton.TabIndex = 31;
        this.CancelDescriptionButton.Text = "Cancel";
        // 
        // DescriptionDialog
        // 
        this.AcceptButton = this.OKButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.CancelButton = this.CancelDescriptionButton;
        this.ClientSize = new System.Drawing.Size(352, 420);
        this.ControlBox = false;
        this.Controls.Add(this.CancelDescriptionButton);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.NotesTextBox);
        this.Controls.Add(this.label11);
        this.Controls.Add(this.SinglePlayerTextBox);
        this.Controls.Add(this.label10);
        this.Controls.Add(this.ProtectedScriptTextBox);
        this.Controls.Add(this.label9);
        this.Controls.Add(this.ShareLevelTextBox);
        this.Controls.Add(this.label8);
        this.Controls.Add(this.DescTextBox);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.UrlTextBox);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.DateTextBox);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.VersionTextBox);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.AuthorTextBox);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.NameTextBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.IdTextBox);
        this.Controls.Add(this.label1);
        this.Name = "DescriptionDialog";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Mod Properties";
        this.Load += new System.EventHandler(this.DescriptionDialog_Load);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Runs once, when the form first shows, so fields changed after that are not picked up; a null
    /// field shows as an empty box.
    /// </summary>
    private void DescriptionDialog_Load(object sender, System.EventArgs e)
    {
        IdTextBox.Text = id;
        NameTextBox.Text = name;
        AuthorTextBox.Text = author;
        VersionTextBox.Text = version;
        DateTextBox.Text = date;
        UrlTextBox.Text = url;
        DescTextBox.Text = desc;
        ShareLevelTextBox.Text = shareLevel;
        ProtectedScriptTextBox.Text = protectedScript;
        SinglePlayerTextBox.Text = singlePlayer;
        NotesTextBox.Text = notes;
    }

    /// <summary>
    /// Because a box never holds null, a field that went in as null comes back as an empty string
    /// after OK.
    /// </summary>
    private void OKButton_Click(object sender, System.EventArgs e)
    {
        name = NameTextBox.Text;
        author = AuthorTextBox.Text;
        version = VersionTextBox.Text;
        date = DateTextBox.Text;
        url = UrlTextBox.Text;
        desc = DescTextBox.Text;
        shareLevel = ShareLevelTextBox.Text;
        protectedScript = ProtectedScriptTextBox.Text;
        singlePlayer = SinglePlayerTextBox.Text;
        notes = NotesTextBox.Text;
    }
}
}

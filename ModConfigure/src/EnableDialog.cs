/*
 * Edits two values through properties that read and write the controls themselves. After Cancel,
 * the getters return whatever the user left in the controls, not the values the caller set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ModConfigure
{
/// <summary>
/// Asks for an enabled mod's priority and whether clients may download it. The caller sets
/// Priority and Downloadable before ShowDialog and reads them back after OK.
/// </summary>
public class EnableDialog : Form
{
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown PriorityUpDown;
    private System.Windows.Forms.CheckBox DownloadableCheckBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelEnableButton;
    private System.ComponentModel.Container components = null;

    public EnableDialog()
    {
        InitializeComponent();
    }

    public int Priority
    {
        get { return (int)PriorityUpDown.Value; }
        // The up-down runs from 0 to 9999, and NumericUpDown throws ArgumentOutOfRangeException
        // for a value outside that range, so callers must keep within it.
        set { PriorityUpDown.Value = value; }
    }

    public bool Downloadable
    {
        get { return DownloadableCheckBox.Checked; }
        set { DownloadableCheckBox.Checked = value; }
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
        this.PriorityUpDown = new System.Windows.Forms.NumericUpDown();
        this.DownloadableCheckBox = new System.Windows.Forms.CheckBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelEnableButton = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this.PriorityUpDown)).BeginInit();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(8, 16);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(64, 20);
        this.label1.TabIndex = 0;
        this.label1.Text = "Priority:";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // PriorityUpDown
        // 
        this.PriorityUpDown.Location = new System.Drawing.Point(80, 16);
        this.PriorityUpDown.Maximum = new System.Decimal(new int[] {
                                                                  9999,
                                                                  0,
                                                                  0,
                                                                  0});
        this.PriorityUpDown.Name = "PriorityUpDown";
        this.PriorityUpDown.Size = new System.Drawing.Size(64, 20);
        this.PriorityUpDown.TabIndex = 1;
        // 
        // DownloadableCheckBox
        // 
        this.DownloadableCheckBox.Location = new System.Drawing.Point(16, 48);
        this.DownloadableCheckBox.Name = "DownloadableCheckBox";
        this.DownloadableCheckBox.Size = new System.Drawing.Size(184, 24);
        this.DownloadableCheckBox.TabIndex = 2;
        this.DownloadableCheckBox.Text = "Clients may download this mod";
        // 
        // OKButton
        // 
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.Location = new System.Drawing.Point(24, 88);
        this.OKButton.Name = "OKButton";
        this.OKButton.TabIndex = 3;
        this.OKButton.Text = "OK";
        // 
        // CancelEnableButton
        // 
        this.CancelEnableButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelEnableButton.Location = new System.Drawing.Point(112, 88);
        this.CancelEnableButton.Name = "CancelEnableButton";
        this.CancelEnableButton.TabIndex = 4;
        this.CancelEnableButton.Text = "Cancel";
        // 
        // EnableDialog
        // 
        this.AcceptButton = this.OKButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.CancelButton = this.CancelEnableButton;
        this.ClientSize = new System.Drawing.Size(208, 125);
        this.ControlBox = false;
        this.Controls.Add(this.CancelEnableButton);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.DownloadableCheckBox);
        this.Controls.Add(this.PriorityUpDown);
        this.Controls.Add(this.label1);
        this.Name = "EnableDialog";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Enable Mod";
        ((System.ComponentModel.ISupportInitialize)(this.PriorityUpDown)).EndInit();
        this.ResumeLayout(false);
    }
}
}

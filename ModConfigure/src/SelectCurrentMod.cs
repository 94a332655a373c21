/*
 * Picks one mod name from a drop-down list that takes no typed entries. The caller sets names and
 * selectedModName before ShowDialog, since Load reads both, and Cancel leaves selectedModName as
 * it was set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ModConfigure
{
/// <summary>
/// Offers the names that the caller puts in names. selectedModName is preselected when it is one
/// of them, and holds the choice after OK.
/// </summary>
public class SelectCurrentMod : Form
{
    public ArrayList names = new ArrayList();
    public String selectedModName;

    private System.Windows.Forms.ComboBox ModComboBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelSelectButton;
    private System.ComponentModel.Container components = null;

    public SelectCurrentMod()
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

    private void InitializeComponent()
    {
        this.ModComboBox = new System.Windows.Forms.ComboBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelSelectButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // ModComboBox
        // 
        this.ModComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ModComboBox.Location = new System.Drawing.Point(16, 16);
        this.ModComboBox.Name = "ModComboBox";
        this.ModComboBox.Size = new System.Drawing.Size(176, 21);
        this.ModComboBox.TabIndex = 0;
        // 
        // OKButton
        // 
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.Location = new System.Drawing.Point(24, 56);
        this.OKButton.Name = "OKButton";
        this.OKButton.TabIndex = 1;
        this.OKButton.Text = "OK";
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelSelectButton
        // 
        this.CancelSelectButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelSelectButton.Location = new System.Drawing.Point(112, 56);
        this.CancelSelectButton.Name = "CancelSelectButton";
        this.CancelSelectButton.TabIndex = 2;
        this.CancelSelectButton.Text = "Cancel";
        // 
        // SelectCurrentMod
        // 
        this.AcceptButton = this.OKButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.CancelButton = this.CancelSelectButton;
        this.ClientSize = new System.Drawing.Size(208, 93);
        this.ControlBox = false;
        this.Controls.Add(this.CancelSelectButton);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.ModComboBox);
        this.Name = "SelectCurrentMod";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Set Current Mod";
        this.Load += new System.EventHandler(this.SelectCurrentMod_Load);
        this.ResumeLayout(false);
    }

    private void SelectCurrentMod_Load(object sender, System.EventArgs e)
    {
        ModComboBox.Items.AddRange(names.ToArray());
        // Selects selectedModName's index, else the first item, else nothing. With names [a, b], b
        // gives Max(1, 0) = 1, and an unknown name gives Max(-1, 0) = 0. With no names it gives
        // Max(-1, -1) = -1, meaning no selection.
        ModComboBox.SelectedIndex = Math.Max(names.IndexOf(selectedModName), Math.Min(0, names.Count - 1));
    }

    private void OKButton_Click(object sender, System.EventArgs e)
    {
        // Null only when names was empty, and the previous name is then kept.
        if (ModComboBox.SelectedItem != null)
        {
            selectedModName = ModComboBox.SelectedItem.ToString();
        }
    }
}
}

/*
 * Shows a small prompt offering the getting-started guide. OK and Later close it with DialogResult
 * OK or Cancel, which Enter and Escape also trigger through AcceptButton and CancelButton. The
 * check box handler copies its state into the public DontShow field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Launcher
{
	/// <summary>
	/// Summary description for HelpDialog.
	/// </summary>
	public class HelpDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelHelpButton;
		private System.Windows.Forms.CheckBox DontShowCheckBox;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Tracks the check box on every change, so it holds the last state even after the form
		/// closes.
		/// </summary>
		public bool DontShow;

		public HelpDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DontShow = false;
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
			this.label1 = new System.Windows.Forms.Label();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelHelpButton = new System.Windows.Forms.Button();
			this.DontShowCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "The \"Getting Started\" guide is highly recommended for new MDK users. Do you want to" +
				" view it now?";
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(67, 48);
			this.OKButton.Name = "OKButton";
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			// 
			// CancelHelpButton
			// 
			this.CancelHelpButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelHelpButton.Location = new System.Drawing.Point(147, 48);
			this.CancelHelpButton.Name = "CancelHelpButton";
			this.CancelHelpButton.TabIndex = 2;
			this.CancelHelpButton.Text = "Later";
			// 
			// DontShowCheckBox
			// 
			this.DontShowCheckBox.Location = new System.Drawing.Point(76, 88);
			this.DontShowCheckBox.Name = "DontShowCheckBox";
			this.DontShowCheckBox.Size = new System.Drawing.Size(136, 24);
			this.DontShowCheckBox.TabIndex = 3;
			this.DontShowCheckBox.Text = "Don\'t show this again.";
			this.DontShowCheckBox.CheckedChanged += new System.EventHandler(this.DontShowCheckBox_CheckedChanged);
			// 
			// HelpDialog
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelHelpButton;
			this.ClientSize = new System.Drawing.Size(288, 125);
			this.ControlBox = false;
			this.Controls.Add(this.DontShowCheckBox);
			this.Controls.Add(this.CancelHelpButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.label1);
			this.MinimumSize = new System.Drawing.Size(208, 128);
			this.Name = "HelpDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MDK Help";
			this.ResumeLayout(false);
		}
		#endregion

		private void DontShowCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			DontShow = DontShowCheckBox.Checked;
		}
	}
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelectMapName
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button SelectFileButton;
		private System.Windows.Forms.Button CancelFileButton;

		static string MDKRegistry = "SOFTWARE\\EA GAMES\\Medal of Honor Pacific Assault\\MDK\\1.0";
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();			
			// Starts the game file system after the controls exist and before Load fires.
			Module.InitGameFileSys();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SelectFileButton = new System.Windows.Forms.Button();
			this.CancelFileButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Anchor = AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right|AnchorStyles.Top;

			this.listBox1.BackColor = System.Drawing.Color.FromArgb(201, 201, 177);
			this.listBox1.Location = new System.Drawing.Point(8, 8);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(192, 225);
			this.listBox1.TabIndex = 2;
			// 
			// SelectFileButton
			// 
			this.SelectFileButton.Anchor = AnchorStyles.Bottom|AnchorStyles.Right;
			this.SelectFileButton.BackColor = System.Drawing.Color.Transparent;
			this.SelectFileButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.SelectFileButton.Location = new System.Drawing.Point(40, 248);
			this.SelectFileButton.Name = "SelectFileButton";
			this.SelectFileButton.TabIndex = 4;
			this.SelectFileButton.Text = "Select";
			this.SelectFileButton.Click += new System.EventHandler(this.SelectFileButton_Click);
			// 
			// CancelFileButton
			// 
			this.CancelFileButton.Anchor = AnchorStyles.Bottom|AnchorStyles.Right;
            this.CancelFileButton.BackColor = System.Drawing.Color.Transparent;
			this.CancelFileButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelFileButton.Location = new System.Drawing.Point(120, 248);
			this.CancelFileButton.Name = "CancelFileButton";
			this.CancelFileButton.TabIndex = 5;
			this.CancelFileButton.Text = "Cancel";
			this.CancelFileButton.Click += new System.EventHandler(this.CancelFileButton_Click);
			// 
			// Form1
			// 
			this.AcceptButton = this.SelectFileButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.CancelFileButton;
			this.ClientSize = new System.Drawing.Size(208, 283);
			this.ControlBox = false;
			this.Controls.Add(this.CancelFileButton);
			this.Controls.Add(this.SelectFileButton);
			this.Controls.Add(this.listBox1);
			this.MinimumSize = new System.Drawing.Size(216, 291);
			this.Name = "Form1";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Select Map Name";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Escape reaches here too, through CancelButton.
		/// </summary>
		private void CancelFileButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}

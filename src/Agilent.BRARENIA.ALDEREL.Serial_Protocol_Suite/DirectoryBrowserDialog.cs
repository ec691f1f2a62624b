/*
 * Resizable dialog that lets the user pick a folder in a FolderTreeView docked above an Ok/Cancel
 * button bar. SelectedDirectory is passed straight through to the tree view, so a caller can set
 * it before showing the dialog and read it after ShowDialog returns OK. The buttons only set
 * DialogResult and close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class DirectoryBrowserDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pButtons;
		private System.Windows.Forms.Panel pTreeView;
		private System.Windows.Forms.Button buOk;
		private System.Windows.Forms.Button buCancel;
		private FolderTreeView folderTreeView1;

		/// <summary>
		/// Keeps no value of its own; every get and set goes to the tree view.
		/// </summary>
		public string SelectedDirectory
		{
			get { return this.folderTreeView1.SelectedDirectory; }
			set { this.folderTreeView1.SelectedDirectory = value; }
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DirectoryBrowserDialog()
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
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DirectoryBrowserDialog));
			this.pButtons = new System.Windows.Forms.Panel();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOk = new System.Windows.Forms.Button();
			this.pTreeView = new System.Windows.Forms.Panel();
			this.folderTreeView1 = new Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.FolderTreeView();
			this.pButtons.SuspendLayout();
			this.pTreeView.SuspendLayout();
			this.SuspendLayout();
			// 
			// pButtons
			// 
			this.pButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.buCancel,
																				   this.buOk});
			this.pButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pButtons.Location = new System.Drawing.Point(0, 357);
			this.pButtons.Name = "pButtons";
			this.pButtons.Size = new System.Drawing.Size(256, 40);
			this.pButtons.TabIndex = 0;
			// 
			// buCancel
			// 
			this.buCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buCancel.Location = new System.Drawing.Point(168, 8);
			this.buCancel.Name = "buCancel";
			this.buCancel.TabIndex = 1;
			this.buCancel.Text = "Cancel";
			this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
			// 
			// buOk
			// 
			this.buOk.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buOk.Location = new System.Drawing.Point(88, 8);
			this.buOk.Name = "buOk";
			this.buOk.TabIndex = 0;
			this.buOk.Text = "Ok";
			this.buOk.Click += new System.EventHandler(this.buOk_Click);
			// 
			// pTreeView
			// 
			this.pTreeView.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.folderTreeView1});
			this.pTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pTreeView.Name = "pTreeView";
			this.pTreeView.Size = new System.Drawing.Size(256, 357);
			this.pTreeView.TabIndex = 1;
			// 
			// folderTreeView1
			// 
			this.folderTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.folderTreeView1.Name = "folderTreeView1";
			this.folderTreeView1.SelectedDirectory = null;
			this.folderTreeView1.Size = new System.Drawing.Size(256, 357);
			this.folderTreeView1.TabIndex = 0;
			// 
			// DirectoryBrowserDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 397);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pTreeView,
																		  this.pButtons});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DirectoryBrowserDialog";
			this.Text = "DirectoryBrowserDialog";
			this.pButtons.ResumeLayout(false);
			this.pTreeView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel does not clear SelectedDirectory, so callers must check for an OK result
			// before using the selection.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}

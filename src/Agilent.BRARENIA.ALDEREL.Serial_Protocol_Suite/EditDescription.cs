/*
 * Small fixed dialog for entering one line of description text. Description reads and writes the
 * text box directly, so a caller sets it before ShowDialog to prefill the box and reads it back
 * after an OK result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class EditDescription : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel p_Main;
		private System.Windows.Forms.Panel p_Buttons;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tb_Description;

		public string Description
		{
			get { return this.tb_Description.Text; }
			set { this.tb_Description.Text = value; }
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditDescription()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditDescription));
			this.p_Main = new System.Windows.Forms.Panel();
			this.p_Buttons = new System.Windows.Forms.Panel();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tb_Description = new System.Windows.Forms.TextBox();
			this.p_Main.SuspendLayout();
			this.p_Buttons.SuspendLayout();
			this.SuspendLayout();
			// 
			// p_Main
			// 
			this.p_Main.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.tb_Description,
																				 this.label1});
			this.p_Main.Dock = System.Windows.Forms.DockStyle.Fill;
			this.p_Main.Location = new System.Drawing.Point(0, 0);
			this.p_Main.Name = "p_Main";
			this.p_Main.Size = new System.Drawing.Size(312, 39);
			this.p_Main.TabIndex = 0;
			// 
			// p_Buttons
			// 
			this.p_Buttons.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.bu_OK,
																					this.bu_Cancel});
			this.p_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.p_Buttons.Location = new System.Drawing.Point(0, 39);
			this.p_Buttons.Name = "p_Buttons";
			this.p_Buttons.Size = new System.Drawing.Size(312, 24);
			this.p_Buttons.TabIndex = 1;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(159, 0);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 1;
			this.bu_Cancel.Text = "Cancel";
			this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(79, 1);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 0;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Description:";
			// 
			// tb_Description
			// 
			this.tb_Description.Location = new System.Drawing.Point(72, 8);
			this.tb_Description.Name = "tb_Description";
			this.tb_Description.Size = new System.Drawing.Size(232, 20);
			this.tb_Description.TabIndex = 1;
			this.tb_Description.Text = "";
			// 
			// EditDescription
			// 
			this.AcceptButton = this.bu_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(312, 63);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.p_Main,
																		  this.p_Buttons});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditDescription";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter Description";
			this.p_Main.ResumeLayout(false);
			this.p_Buttons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The OK button has no DialogResult of its own, so this handler supplies OK; it also runs
		/// on Enter because the button is the form's AcceptButton.
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Also reached by Escape, because this button is the form's CancelButton.
		/// </summary>
		private void bu_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

	}
}

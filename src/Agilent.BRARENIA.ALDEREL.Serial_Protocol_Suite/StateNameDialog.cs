/*
 * A modal prompt for a state name; the caller reads the public tbName after the dialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Asks for the name of a new state; OK closes with DialogResult.OK.
	/// </summary>
	public class StateNameDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lName;
		public System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;

		public StateNameDialog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lName
			// 
			this.lName.Location = new System.Drawing.Point(8, 12);
			this.lName.Name = "lName";
			this.lName.Size = new System.Drawing.Size(72, 20);
			this.lName.TabIndex = 0;
			this.lName.Text = "State Name:";
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(84, 10);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(196, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// buOK
			// 
			this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buOK.Location = new System.Drawing.Point(124, 44);
			this.buOK.Name = "buOK";
			this.buOK.Size = new System.Drawing.Size(75, 23);
			this.buOK.TabIndex = 2;
			this.buOK.Text = "OK";
			// 
			// buCancel
			// 
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Location = new System.Drawing.Point(205, 44);
			this.buCancel.Name = "buCancel";
			this.buCancel.Size = new System.Drawing.Size(75, 23);
			this.buCancel.TabIndex = 3;
			this.buCancel.Text = "Cancel";
			// 
			// StateNameDialog
			// 
			this.AcceptButton = this.buOK;
			this.CancelButton = this.buCancel;
			this.ClientSize = new System.Drawing.Size(290, 76);
			this.Controls.Add(this.lName);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.buCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StateNameDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New State";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A state needs a name the file can quote.
		/// </summary>
		private void tbName_TextChanged(object sender, EventArgs e)
		{
			// Example: "Idle" enables OK, while "   " or a name containing a double quote disables
			// it.
			buOK.Enabled = tbName.Text.Trim().Length > 0 && tbName.Text.IndexOf('"') < 0;
		}
	}
}

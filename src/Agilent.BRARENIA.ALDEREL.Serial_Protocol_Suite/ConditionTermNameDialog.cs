/*
 * Modal dialog that asks for the name and the preset pattern of a new pattern condition. The
 * caller fills PatternTerms and shows the dialog; after OK it can read tbName.Text and
 * SelectedPatternTerm.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Asks for the name of a new pattern term and the preset pattern it starts from
	/// (DefaultPatternTerms.PatternTermStorage items).
	/// </summary>
	public class ConditionTermNameDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lName;
		public System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label lPattern;
		private System.Windows.Forms.ComboBox cobPattern;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;

		public ConditionTermNameDialog()
		{
			InitializeComponent();
		}

		public object[] PatternTerms
		{
			set
			{
				cobPattern.Items.Clear();
				cobPattern.Items.AddRange(value);
				// Items are listed by their Description property, and the first one is preselected
				// so that a preset is chosen whenever any exist.
				cobPattern.DisplayMember = "Description";
				if (cobPattern.Items.Count > 0)
					cobPattern.SelectedIndex = 0;
			}
		}

		public DefaultPatternTerms.PatternTermStorage SelectedPatternTerm
		{
			get
			{
				return cobPattern.SelectedItem as DefaultPatternTerms.PatternTermStorage;
			}
			set
			{
				cobPattern.SelectedItem = value;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.lPattern = new System.Windows.Forms.Label();
			this.cobPattern = new System.Windows.Forms.ComboBox();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lName
			// 
			this.lName.Location = new System.Drawing.Point(8, 12);
			this.lName.Name = "lName";
			this.lName.Size = new System.Drawing.Size(96, 20);
			this.lName.TabIndex = 0;
			this.lName.Text = "Condition Name:";
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(108, 10);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(236, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// lPattern
			// 
			this.lPattern.Location = new System.Drawing.Point(8, 42);
			this.lPattern.Name = "lPattern";
			this.lPattern.Size = new System.Drawing.Size(96, 20);
			this.lPattern.TabIndex = 2;
			this.lPattern.Text = "Pattern Type:";
			// 
			// cobPattern
			// 
			this.cobPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cobPattern.Location = new System.Drawing.Point(108, 40);
			this.cobPattern.Name = "cobPattern";
			this.cobPattern.Size = new System.Drawing.Size(236, 21);
			this.cobPattern.TabIndex = 3;
			// 
			// buOK
			// 
			this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buOK.Location = new System.Drawing.Point(188, 74);
			this.buOK.Name = "buOK";
			this.buOK.Size = new System.Drawing.Size(75, 23);
			this.buOK.TabIndex = 4;
			this.buOK.Text = "OK";
			// 
			// buCancel
			// 
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Location = new System.Drawing.Point(269, 74);
			this.buCancel.Name = "buCancel";
			this.buCancel.Size = new System.Drawing.Size(75, 23);
			this.buCancel.TabIndex = 5;
			this.buCancel.Text = "Cancel";
			// 
			// ConditionTermNameDialog
			// 
			this.AcceptButton = this.buOK;
			this.CancelButton = this.buCancel;
			this.ClientSize = new System.Drawing.Size(354, 106);
			this.Controls.Add(this.lName);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.lPattern);
			this.Controls.Add(this.cobPattern);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.buCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConditionTermNameDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Pattern Condition";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A condition needs a name the file can quote.
		/// </summary>
		private void tbName_TextChanged(object sender, EventArgs e)
		{
			// Example: "  abc " enables OK, while "   " or a name containing a double quote
			// disables it.
			buOK.Enabled = tbName.Text.Trim().Length > 0 && tbName.Text.IndexOf('"') < 0;
		}
	}
}

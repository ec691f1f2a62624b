namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The designer half of ColumnItemChooser: the available fields (listBox2) on the left,
	/// the chosen ones (listBox1) on the right, the move buttons between them and Up/Down
	/// beside the chosen list.
	/// </summary>
	public partial class ColumnItemChooser
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label2 = new System.Windows.Forms.Label();
			this.listBox2 = new System.Windows.Forms.ListBox();
			this.SelectButton = new System.Windows.Forms.Button();
			this.SelectAllButton = new System.Windows.Forms.Button();
			this.DeselectButton = new System.Windows.Forms.Button();
			this.DeselectAllButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.Text = "Available fields:";
			//
			// listBox2
			//
			this.listBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.listBox2.Location = new System.Drawing.Point(8, 24);
			this.listBox2.Name = "listBox2";
			this.listBox2.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBox2.Size = new System.Drawing.Size(160, 225);
			this.listBox2.TabIndex = 0;
			this.listBox2.DoubleClick += new System.EventHandler(this.listBox2_DoubleClick);
			//
			// SelectButton
			//
			this.SelectButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.SelectButton.Location = new System.Drawing.Point(176, 48);
			this.SelectButton.Name = "SelectButton";
			this.SelectButton.Size = new System.Drawing.Size(40, 23);
			this.SelectButton.Text = ">";
			this.toolTip1.SetToolTip(this.SelectButton, "Move the selected fields to the right list");
			this.SelectButton.Click += new System.EventHandler(this.SelectButton_Click);
			//
			// SelectAllButton
			//
			this.SelectAllButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.SelectAllButton.Location = new System.Drawing.Point(176, 80);
			this.SelectAllButton.Name = "SelectAllButton";
			this.SelectAllButton.Size = new System.Drawing.Size(40, 23);
			this.SelectAllButton.Text = ">>";
			this.toolTip1.SetToolTip(this.SelectAllButton, "Move all fields to the right list");
			this.SelectAllButton.Click += new System.EventHandler(this.SelectAllButton_Click);
			//
			// DeselectButton
			//
			this.DeselectButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.DeselectButton.Location = new System.Drawing.Point(176, 128);
			this.DeselectButton.Name = "DeselectButton";
			this.DeselectButton.Size = new System.Drawing.Size(40, 23);
			this.DeselectButton.Text = "<";
			this.toolTip1.SetToolTip(this.DeselectButton, "Move the selected fields back to the left list");
			this.DeselectButton.Click += new System.EventHandler(this.DeselectButton_Click);
			//
			// DeselectAllButton
			//
			this.DeselectAllButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.DeselectAllButton.Location = new System.Drawing.Point(176, 160);
			this.DeselectAllButton.Name = "DeselectAllButton";
			this.DeselectAllButton.Size = new System.Drawing.Size(40, 23);
			this.DeselectAllButton.Text = "<<";
			this.toolTip1.SetToolTip(this.DeselectAllButton, "Move all fields back to the left list");
			this.DeselectAllButton.Click += new System.EventHandler(this.DeselectAllButton_Click);
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(224, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.Text = "Displayed columns:";
			//
			// listBox1
			//
			this.listBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listBox1.Location = new System.Drawing.Point(224, 24);
			this.listBox1.Name = "listBox1";
			this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBox1.Size = new System.Drawing.Size(160, 225);
			this.listBox1.TabIndex = 5;
			this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
			//
			// buttonUp
			//
			this.buttonUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonUp.Location = new System.Drawing.Point(392, 48);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(56, 23);
			this.buttonUp.Text = "Up";
			this.toolTip1.SetToolTip(this.buttonUp, "Move the selected fields up");
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			//
			// buttonDown
			//
			this.buttonDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonDown.Location = new System.Drawing.Point(392, 80);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(56, 23);
			this.buttonDown.Text = "Down";
			this.toolTip1.SetToolTip(this.buttonDown, "Move the selected fields down");
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			//
			// ColumnItemChooser
			//
			this.Name = "ColumnItemChooser";
			// sized before the children are added: their anchors keep these distances
			this.Size = new System.Drawing.Size(456, 260);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label2, this.listBox2, this.SelectButton, this.SelectAllButton, this.DeselectButton,
				this.DeselectAllButton, this.label1, this.listBox1, this.buttonUp, this.buttonDown});
			this.ResumeLayout(false);
		}
		#endregion
	}
}

/*
 * Collects the printer, the packets to print and their expansion for printing the packet list,
 * exposing each choice as a property. The Document setter fills the printer list, and OK writes
 * the chosen printer back onto that document. MinPacket and MaxPacket bound the two range boxes,
 * FirstPacket and LastPacket clamp into those bounds, and the boxes' ValueChanged handlers keep
 * the start no higher than the end.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The print dialog of the packet list: the printer, the packets to print (all, the
	/// displayed ones, or a range of packet numbers between MinPacket and MaxPacket) and how
	/// packets are expanded (as on screen, all expanded, all collapsed). OK sets the chosen
	/// printer on the Document.
	/// </summary>
	public class PrintDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox printerGroup;
		private System.Windows.Forms.ComboBox printerBox;
		private System.Windows.Forms.GroupBox rangeGroup;
		private System.Windows.Forms.RadioButton allButton;
		private System.Windows.Forms.RadioButton displayedButton;
		private System.Windows.Forms.RadioButton rangeButton;
		private System.Windows.Forms.NumericUpDown fromBox;
		private System.Windows.Forms.Label toLabel;
		private System.Windows.Forms.NumericUpDown toBox;
		private System.Windows.Forms.GroupBox expansionGroup;
		private System.Windows.Forms.RadioButton asOnScreenButton;
		private System.Windows.Forms.RadioButton expandedButton;
		private System.Windows.Forms.RadioButton collapsedButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		private PrintDocument document;

		public PrintDialog()
		{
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
			this.printerGroup = new System.Windows.Forms.GroupBox();
			this.printerBox = new System.Windows.Forms.ComboBox();
			this.rangeGroup = new System.Windows.Forms.GroupBox();
			this.allButton = new System.Windows.Forms.RadioButton();
			this.displayedButton = new System.Windows.Forms.RadioButton();
			this.rangeButton = new System.Windows.Forms.RadioButton();
			this.fromBox = new System.Windows.Forms.NumericUpDown();
			this.toLabel = new System.Windows.Forms.Label();
			this.toBox = new System.Windows.Forms.NumericUpDown();
			this.expansionGroup = new System.Windows.Forms.GroupBox();
			this.asOnScreenButton = new System.Windows.Forms.RadioButton();
			this.expandedButton = new System.Windows.Forms.RadioButton();
			this.collapsedButton = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.printerGroup.SuspendLayout();
			this.rangeGroup.SuspendLayout();
			this.expansionGroup.SuspendLayout();
			this.SuspendLayout();
			//
			// printerGroup
			//
			this.printerGroup.Controls.Add(this.printerBox);
			this.printerGroup.Location = new System.Drawing.Point(8, 8);
			this.printerGroup.Name = "printerGroup";
			this.printerGroup.Size = new System.Drawing.Size(328, 52);
			this.printerGroup.TabStop = false;
			this.printerGroup.Text = "Printer";
			//
			// printerBox
			//
			this.printerBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.printerBox.Location = new System.Drawing.Point(8, 20);
			this.printerBox.Name = "printerBox";
			this.printerBox.Size = new System.Drawing.Size(312, 21);
			this.printerBox.TabIndex = 0;
			//
			// rangeGroup
			//
			this.rangeGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.allButton, this.displayedButton, this.rangeButton, this.fromBox, this.toLabel, this.toBox});
			this.rangeGroup.Location = new System.Drawing.Point(8, 68);
			this.rangeGroup.Name = "rangeGroup";
			this.rangeGroup.Size = new System.Drawing.Size(328, 96);
			this.rangeGroup.TabStop = false;
			this.rangeGroup.Text = "Print range";
			//
			// allButton
			//
			this.allButton.Checked = true;
			this.allButton.Location = new System.Drawing.Point(8, 18);
			this.allButton.Name = "allButton";
			this.allButton.Size = new System.Drawing.Size(160, 20);
			this.allButton.TabIndex = 1;
			this.allButton.TabStop = true;
			this.allButton.Text = "All packets";
			//
			// displayedButton
			//
			this.displayedButton.Location = new System.Drawing.Point(8, 42);
			this.displayedButton.Name = "displayedButton";
			this.displayedButton.Size = new System.Drawing.Size(160, 20);
			this.displayedButton.TabIndex = 2;
			this.displayedButton.Text = "Filtered packets";
			//
			// rangeButton
			//
			this.rangeButton.Location = new System.Drawing.Point(8, 66);
			this.rangeButton.Name = "rangeButton";
			this.rangeButton.Size = new System.Drawing.Size(104, 20);
			this.rangeButton.TabIndex = 3;
			this.rangeButton.Text = "Packets from";
			this.rangeButton.CheckedChanged += new System.EventHandler(this.rangeButton_CheckedChanged);
			//
			// fromBox
			//
			this.fromBox.Enabled = false;
			this.fromBox.Location = new System.Drawing.Point(112, 66);
			this.fromBox.Name = "fromBox";
			this.fromBox.Size = new System.Drawing.Size(88, 20);
			this.fromBox.TabIndex = 4;
			this.fromBox.ValueChanged += new System.EventHandler(this.fromBox_ValueChanged);
			//
			// toLabel
			//
			this.toLabel.Location = new System.Drawing.Point(204, 68);
			this.toLabel.Name = "toLabel";
			this.toLabel.Size = new System.Drawing.Size(20, 16);
			this.toLabel.Text = "to";
			//
			// toBox
			//
			this.toBox.Enabled = false;
			this.toBox.Location = new System.Drawing.Point(228, 66);
			this.toBox.Name = "toBox";
			this.toBox.Size = new System.Drawing.Size(88, 20);
			this.toBox.TabIndex = 5;
			this.toBox.ValueChanged += new System.EventHandler(this.toBox_ValueChanged);
			//
			// expansionGroup
			//
			this.expansionGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.asOnScreenButton, this.expandedButton, this.collapsedButton});
			this.expansionGroup.Location = new System.Drawing.Point(8, 172);
			this.expansionGroup.Name = "expansionGroup";
			this.expansionGroup.Size = new System.Drawing.Size(328, 48);
			this.expansionGroup.TabStop = false;
			this.expansionGroup.Text = "Packets";
			//
			// asOnScreenButton
			//
			this.asOnScreenButton.Checked = true;
			this.asOnScreenButton.Location = new System.Drawing.Point(8, 20);
			this.asOnScreenButton.Name = "asOnScreenButton";
			this.asOnScreenButton.Size = new System.Drawing.Size(100, 20);
			this.asOnScreenButton.TabIndex = 6;
			this.asOnScreenButton.TabStop = true;
			this.asOnScreenButton.Text = "As on screen";
			//
			// expandedButton
			//
			this.expandedButton.Location = new System.Drawing.Point(112, 20);
			this.expandedButton.Name = "expandedButton";
			this.expandedButton.Size = new System.Drawing.Size(100, 20);
			this.expandedButton.TabIndex = 7;
			this.expandedButton.Text = "All expanded";
			//
			// collapsedButton
			//
			this.collapsedButton.Location = new System.Drawing.Point(216, 20);
			this.collapsedButton.Name = "collapsedButton";
			this.collapsedButton.Size = new System.Drawing.Size(104, 20);
			this.collapsedButton.TabIndex = 8;
			this.collapsedButton.Text = "All collapsed";
			//
			// okButton
			//
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(180, 232);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 9;
			this.okButton.Text = "Print";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(261, 232);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = "Cancel";
			//
			// PrintDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(344, 264);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.printerGroup, this.rangeGroup, this.expansionGroup, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Print";
			this.printerGroup.ResumeLayout(false);
			this.rangeGroup.ResumeLayout(false);
			this.expansionGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The document to print; its printer is offered first.
		/// </summary>
		public PrintDocument Document
		{
			get { return document; }
			set
			{
				document = value;
				printerBox.Items.Clear();
				// The document's printer is selected if installed, else the first one; with no
				// printers nothing is selected.
				foreach (string printer in PrinterSettings.InstalledPrinters)
					printerBox.Items.Add(printer);
				if (document != null && printerBox.Items.Contains(document.PrinterSettings.PrinterName))
					printerBox.SelectedItem = document.PrinterSettings.PrinterName;
				else if (printerBox.Items.Count > 0)
					printerBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The lowest packet number of the trace; the range cannot start below it. The end's box
		/// goes first, so that the start's box, moving the end along, stays within its range.
		/// </summary>
		public long MinPacket
		{
			get { return (long)fromBox.Minimum; }
			set
			{
				// Raising a minimum above a box's value raises that value, and the from box moving
				// up drags the to box along; with from 0 and to 3, MinPacket 5 leaves both at 5.
				toBox.Minimum = value;
				fromBox.Minimum = value;
				fromBox.Value = Math.Max(fromBox.Value, fromBox.Minimum);
				toBox.Value = Math.Max(toBox.Value, toBox.Minimum);
			}
		}

		/// <summary>
		/// The highest packet number of the trace; the range cannot end above it.
		/// </summary>
		public long MaxPacket
		{
			get { return (long)toBox.Maximum; }
			set
			{
				// The end always moves to the new maximum, while the start only moves down if
				// above it: MaxPacket 100 with from 150 gives 100 and 100.
				fromBox.Maximum = value;
				toBox.Maximum = value;
				fromBox.Value = Math.Min(fromBox.Value, fromBox.Maximum);
				toBox.Value = toBox.Maximum;
			}
		}

		public long FirstPacket
		{
			get { return (long)fromBox.Value; }
			// With MinPacket 10 and MaxPacket 50, 70 gives 50. When start and end cross, the one
			// set later wins: FirstPacket 40 then LastPacket 20 leaves both at 20.
			set { fromBox.Value = Math.Min(Math.Max(value, fromBox.Minimum), fromBox.Maximum); }
		}

		public long LastPacket
		{
			get { return (long)toBox.Value; }
			set { toBox.Value = Math.Min(Math.Max(value, toBox.Minimum), toBox.Maximum); }
		}

		public RangeSelection PrintRange
		{
			get
			{
				if (rangeButton.Checked)
					return RangeSelection.Range;
				if (displayedButton.Checked)
					return RangeSelection.Displayed;
				return RangeSelection.All;
			}
			set
			{
				// A value that is none of the three leaves every button unchecked, which the
				// getters read as All.
				rangeButton.Checked = value == RangeSelection.Range;
				displayedButton.Checked = value == RangeSelection.Displayed;
				allButton.Checked = value == RangeSelection.All;
			}
		}

		public PacketExpansionType PrintExpansionType
		{
			get
			{
				if (expandedButton.Checked)
					return PacketExpansionType.expanded;
				if (collapsedButton.Checked)
					return PacketExpansionType.collapsed;
				return PacketExpansionType.asonscreen;
			}
			set
			{
				expandedButton.Checked = value == PacketExpansionType.expanded;
				collapsedButton.Checked = value == PacketExpansionType.collapsed;
				asOnScreenButton.Checked = value == PacketExpansionType.asonscreen;
			}
		}

		private void rangeButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on checking and unchecking alike, so the boxes are usable only while Range is
			// chosen.
			fromBox.Enabled = rangeButton.Checked;
			toBox.Enabled = rangeButton.Checked;
		}

		/// <summary>
		/// Keeps from &lt;= to by moving the other end along.
		/// </summary>
		private void fromBox_ValueChanged(object sender, System.EventArgs e)
		{
			// Setting the other box raises its handler, which finds the two equal and stops.
			if (toBox.Value < fromBox.Value)
				toBox.Value = fromBox.Value;
		}

		private void toBox_ValueChanged(object sender, System.EventArgs e)
		{
			if (fromBox.Value > toBox.Value)
				fromBox.Value = toBox.Value;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult still closes the dialog with OK when no document or
			// printer is set and nothing is written.
			if (document != null && printerBox.SelectedItem != null)
				document.PrinterSettings.PrinterName = printerBox.SelectedItem.ToString();
		}
	}
}

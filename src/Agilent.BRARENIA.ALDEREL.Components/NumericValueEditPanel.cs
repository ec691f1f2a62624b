using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// A NumericValueTextBox with a drop-down button to choose the coding (Bin, Hex, Dec) and a
	/// button that opens the calculator popup.
	/// </summary>
	public class NumericValueEditPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// An entry of the coding list: the text shown, and the coding it stands for.
		/// </summary>
		public struct DropDownItem
		{
			private string text;
			private NUMERIC_VALUE_TEXTBOX_CODING coding;

			public DropDownItem(string text, NUMERIC_VALUE_TEXTBOX_CODING coding)
			{
				this.text = text;
				this.coding = coding;
			}

			public NUMERIC_VALUE_TEXTBOX_CODING Coding
			{
				get
				{
					return coding;
				}
			}

			public override string ToString()
			{
				return text;
			}
		}

		/// <summary>
		/// The codings offered, in the order of the lists.
		/// </summary>
		public static DropDownItem[] DropDownItems = new DropDownItem[]
		{
			new DropDownItem("Bin", NUMERIC_VALUE_TEXTBOX_CODING.BIN),
			new DropDownItem("Hex", NUMERIC_VALUE_TEXTBOX_CODING.HEX),
			new DropDownItem("Dec", NUMERIC_VALUE_TEXTBOX_CODING.DEC)
		};

		protected NumericValueTextBox textBox;
		protected DropDownPictureButton ddb_Coding;
		protected Button b_Calculator;

		/// <summary>
		/// occurs when the stored numeric value has changed.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// occurs when the coding has changed.
		/// </summary>
		public event EventHandler DisplayCodingChanged;

		public NumericValueEditPanel()
		{
			InitializeComponent();
			ddb_Coding.MenuItems.AddRange(DropDownItems);
			showCoding();
			textBox.ValueChanged += new EventHandler(textBox_ValueChanged);
			textBox.DisplayCodingChanged += new EventHandler(textBox_DisplayCodingChanged);
			ddb_Coding.SelectedIndexChanged += new EventHandler(ddb_Coding_SelectedIndexChanged);
			b_Calculator.Click += new EventHandler(b_Calculator_Click);
		}

		#region values
		[DefaultValue("0")]
		public string Value
		{
			get
			{
				return textBox.Value;
			}
			set
			{
				textBox.Value = value;
			}
		}

		[Browsable(false)]
		public uint UInt32Value
		{
			get
			{
				return textBox.UInt32Value;
			}
			set
			{
				textBox.UInt32Value = value;
			}
		}

		[Browsable(false)]
		public ulong ULong64Value
		{
			get
			{
				return textBox.ULong64Value;
			}
			set
			{
				textBox.ULong64Value = value;
			}
		}

		/// <summary>
		/// The value in binary, masked bits shown as 'X' and 'Y' while mask characters are
		/// supported.
		/// </summary>
		public string BinaryValue
		{
			get
			{
				return NumericValueTextBox.GetDisplayString(textBox.BinaryValue, textBox.NormalMaskArray,
					textBox.DynamicMaskArray, textBox.SupportsMaskChars, NUMERIC_VALUE_TEXTBOX_CODING.BIN,
					textBox.SignificantBits);
			}
			set
			{
				// Read in the binary coding, which takes the mask characters, then shown again in
				// the coding chosen.
				NUMERIC_VALUE_TEXTBOX_CODING coding = textBox.DisplayCoding;
				switchingCoding = true;
				try
				{
					textBox.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
					textBox.BinaryValue = value;
				}
				finally
				{
					textBox.DisplayCoding = coding;
					switchingCoding = false;
				}
			}
		}

		[DefaultValue(32)]
		public int SignificantBits
		{
			get
			{
				return textBox.SignificantBits;
			}
			set
			{
				textBox.SignificantBits = value;
			}
		}

		public NUMERIC_VALUE_TEXTBOX_CODING DisplayCoding
		{
			get
			{
				return textBox.DisplayCoding;
			}
			set
			{
				textBox.DisplayCoding = value;
			}
		}

		public bool SupportsMaskChars
		{
			get
			{
				return textBox.SupportsMaskChars;
			}
			set
			{
				textBox.SupportsMaskChars = value;
			}
		}

		public static string UINT32ToBin(uint value)
		{
			return NumericValueTextBox.UINT32ToBin(value);
		}

		public static string ULONG64ToBin(ulong value)
		{
			return NumericValueTextBox.ULONG64ToBin(value);
		}
		#endregion

		/// <summary>
		/// The colour reaches the text box, which shows the value.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				textBox.BackColor = value;
			}
		}

		/// <summary>
		/// The menu opens on the text box as well.
		/// </summary>
		public override ContextMenu ContextMenu
		{
			get
			{
				return base.ContextMenu;
			}
			set
			{
				base.ContextMenu = value;
				textBox.ContextMenu = value;
			}
		}

		/// <summary>
		/// Shows the coding of the text box on the drop-down button.
		/// </summary>
		private void showCoding()
		{
			for (int index = 0; index < DropDownItems.Length; index++)
			{
				if (DropDownItems[index].Coding == textBox.DisplayCoding)
				{
					ddb_Coding.SelectedIndex = index;
					ddb_Coding.Text = DropDownItems[index].ToString();
				}
			}
		}

		private void textBox_ValueChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		/// <summary>
		/// Set while BinaryValue passes through the binary coding, which is no change of coding.
		/// </summary>
		private bool switchingCoding = false;

		private void textBox_DisplayCodingChanged(object sender, EventArgs e)
		{
			if (switchingCoding)
			{
				return;
			}
			showCoding();
			if (DisplayCodingChanged != null)
			{
				DisplayCodingChanged(this, e);
			}
		}

		private void ddb_Coding_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				textBox.DisplayCoding = ((DropDownItem)ddb_Coding.MenuItems[ddb_Coding.SelectedIndex]).Coding;
			}
			catch (FormatException)
			{
				// more bits than the decimal coding holds: the coding stays
				Sound.PlayExclamation();
				showCoding();
			}
		}

		private void b_Calculator_Click(object sender, EventArgs e)
		{
			textBox.ShowCalculator();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.textBox = new NumericValueTextBox();
			this.ddb_Coding = new DropDownPictureButton();
			this.b_Calculator = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Name = "textBox";
			this.textBox.TabIndex = 0;
			// 
			// ddb_Coding
			// 
			this.ddb_Coding.ArrowDirection = PictureButton_ArrowDirection.Down;
			this.ddb_Coding.Dock = System.Windows.Forms.DockStyle.Right;
			this.ddb_Coding.Name = "ddb_Coding";
			this.ddb_Coding.ShowArrow = true;
			this.ddb_Coding.Size = new System.Drawing.Size(44, 21);
			this.ddb_Coding.TabIndex = 1;
			// 
			// b_Calculator
			// 
			this.b_Calculator.Dock = System.Windows.Forms.DockStyle.Right;
			this.b_Calculator.Name = "b_Calculator";
			this.b_Calculator.Size = new System.Drawing.Size(24, 21);
			this.b_Calculator.TabIndex = 2;
			this.b_Calculator.Text = "...";
			// 
			// NumericValueEditPanel
			// 
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.ddb_Coding);
			this.Controls.Add(this.b_Calculator);
			this.Name = "NumericValueEditPanel";
			this.Size = new System.Drawing.Size(176, 21);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

/*
 * Shows a drop-down of named choices inside a group box and tracks a separate mask that recolours
 * the drop-down. The number of names is always a power of two, and it sets how many bits the
 * choice spans. initializeValues checks the names, derives the bit count, fills the list with each
 * name plus its index in binary, and selects the first entry. The updating flag keeps that rebuild
 * from raising ValueChanged. The two context-menu items write 0 or all significant bits set into
 * Int32Mask, and the mask setter picks the colour and ticks the matching item.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	public class ComboGroupBox : AgtGroupBox
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ComboBox comboBox1;
		/// <summary>
		/// Names in bit order; once initializeValues accepts them, the length is 2^SignificantBits.
		/// </summary>
		private string[] _values = null;
		private new System.Drawing.Color backcolorrwmask = Color.LightBlue;
		private new System.Drawing.Color backcolormixedmask = Color.Yellow;

		private int _mask = 0;
		/// <summary>
		/// Set while the item list is rebuilt, so the SelectedIndexChanged raised by selecting
		/// index 0 is not passed on as ValueChanged.
		/// </summary>
		bool updating = false;

		private System.Windows.Forms.MenuItem mi_rws= null;
		private System.Windows.Forms.MenuItem mi_defaults= null;
		/// <summary>
		/// occures when stored numeric value has changed
		/// </summary>
		[Category("Property Changed"),Description("occures when stored numeric value has changed")] 
			new public event System.EventHandler ValueChanged;
		/// <summary>
		/// occures when stored mask value has changed
		/// </summary>
		[Category("Property Changed"),Description("occures when stored mask value has changed")] 
		new public event System.EventHandler MaskChanged;

		[Category("Appearance"), Description("List of values (starting with Bit 0 without gaps), control's significant bits is calculated from count of named values here")]
		public string[] PredefinedValues{
			get { return _values;}
			set {
				updating = true;
				initializeValues(value);
				updating = false;
			}
		}

		private int _significantbits = 0;

		[Category("Appearance")]
		public int SignificantBits{
			get { return _significantbits;}
			set {
				// Resizes the stored names, then rebuilds the drop-down items and SignificantBits;
				// the same count leaves the names and the selection as they are.
				if(value == this._significantbits) return;
				// stretchvalues first resizes _values to 2^value names, so initializeValues sees a
				// power-of-two length and recomputes _significantbits from it; e.g. going from 1
				// to 3 bits turns 2 names into 8, six of them "unknown", and resets the selection
				// to index 0.
				stretchvalues(value);
				updating = true;
				initializeValues(this._values);
				updating = false;
			}
		}
		[Category("Appearance")]
		new public Color BackColorRWMask {
			get { return this.backcolorrwmask; }
			set { this.backcolorrwmask = value; }
		}
		[Category("Appearance")]
		new public Color BackColorMixedMask {
			get { return this.backcolormixedmask; }
			set { this.backcolormixedmask =value; }
		}


		[Category("Appearance"),Description("value the control has")]
		new public int Int32Value {
			// The value is the selected list position, which is also the bit pattern shown beside
			// each name.
			get { return comboBox1.SelectedIndex; }
			set {
				// Values at or above the item count throw; with 4 items a value of 4 is rejected.
				if(value < comboBox1.Items.Count) {
					comboBox1.SelectedIndex = value; }
				else {
					throw new System.Exception("value out of range of possible values");
				}
			}
		}

		[Category("Appearance"),Description("Mask contained in the control")]
		new public int Int32Mask {
			get { return _mask; }
			set {
				// MaskChanged fires only on a real change, but the colouring below runs on every
				// set, so setting the same mask again still refreshes the colour and menu ticks.
				if(value != this._mask) {
					this._mask = value;
					if(this.MaskChanged != null)
						this.MaskChanged(this, new System.EventArgs());
				}
				if(this._mask == 0) {
					this.comboBox1.BackColor= SystemColors.Window;
					mi_defaults.Checked = true;
					mi_rws.Checked = false; }
				else if(_mask == (Math.Pow(2,this.SignificantBits)-1)) {
					this.comboBox1.BackColor= this.BackColorRWMask;
					mi_defaults.Checked = false;
					mi_rws.Checked = true; }
				else {
					this.comboBox1.BackColor= this.BackColorMixedMask;
					mi_defaults.Checked = false;
					mi_rws.Checked = false; }
			}
		}

		[Category("Behavior"), DefaultValue(0)]
		new public int TabIndex {
			get { return this.comboBox1.TabIndex; }
			set {
				// Both the group box and the inner combo box take the index, while the getter
				// reads the combo box's.
				base.TabIndex = value;
				this.comboBox1.TabIndex = value;
			}
		}

		public ComboGroupBox()
		{

			InitializeComponent();
			// DropDownList limits the combo box to the listed entries, so no free text can be
			// typed.
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_index_changed);

			System.Windows.Forms.ContextMenu cm= new ContextMenu();
			this.mi_defaults = new MenuItem(ValueGroupBox.DEF_MASK_TEXT);
			this.mi_defaults.Click += new System.EventHandler(this.mi_default_click);
			this.mi_rws = new MenuItem(ValueGroupBox.RW_MASK_TEXT);
			this.mi_rws.Click += new System.EventHandler(this.mi_rw_click);
			cm.MenuItems.Add(this.mi_rws);
			cm.MenuItems.Add(this.mi_defaults);
			this.ContextMenu = cm;

			// Two names give the control 1 significant bit until PredefinedValues or
			// SignificantBits replace them.
			string[] predef = new string[]{"default", "values" };
			this.initializeValues(predef);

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


	#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(121, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.Text = "comboBox1";
			// 
			// ComboGroupBox
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.comboBox1});
			this.Name = "ComboGroupBox";
			this.Size = new System.Drawing.Size(136, 40);
			this.ResumeLayout(false);

		}
	#endregion
		private void mi_default_click(object sender, System.EventArgs e) {
			this.Int32Mask = 0;
		}
		private void mi_rw_click(object sender, System.EventArgs e) {
			// Sets every significant bit, e.g. 7 with 3 bits.
			this.Int32Mask = (int)(Math.Pow(2,this.SignificantBits)-1);
		}

		private void comboBox1_index_changed(object sender, System.EventArgs e) { 
			if((this.ValueChanged != null) && (!updating))
				this.ValueChanged(this, new System.EventArgs());
		}

		private void initializeValues(string[] values) {

			if(values == null) throw new System.Exception("At least one bit has to be set for this control");
			if(values.Length == 0) throw new System.Exception("At least one bit has to be set for this control");
			// Rounding the base-2 log up and raising 2 to it again rejects any count that is not a
			// power of two: 3 names give ceil(1.58) = 2 and 2^2 = 4 ≠ 3, so it throws, while 4
			// names pass with 2 bits and a single name passes with 0 bits.
			double test = Math.Log(values.Length,2);
			test = Math.Ceiling(test);
			if(values.Length != (int)Math.Pow(2, test)) throw new System.Exception("you have to define 2^n values");

			this._significantbits = (int) test;
			this._values = values;
			string[] display = new string[values.Length];
			for(int i = 0; i< display.Length;i++)
				display[i] = values[i]+ " (" + GlobalFunctions.SetToBitLength(Convert.ToString(i,2),this._significantbits) + "b)";
			this.comboBox1.Items.Clear();
			this.comboBox1.Items.AddRange(display);
			// Selecting the first entry raises SelectedIndexChanged, which callers silence through
			// the updating flag.
			this.comboBox1.SelectedIndex = 0;

		}
		/// <summary>
		/// Shrinking keeps the first 2^sbits names, growing copies all existing names and fills the
		/// rest with "unknown", and an unchanged size keeps the same array.
		/// </summary>
		private void stretchvalues(int sbits) {

			int req = (int) Math.Pow(2,sbits);
			if(req == this._values.Length) return;
			if(req < this._values.Length) {
				string[] help = new string[req];
				for(int i=0;i<req;i++)
					help[i]=this._values[i];
				this._values = help;
				return;
			}
			if(req > this._values.Length) {
				string[] help = new string[req];
				for(int i=0;i<this._values.Length;i++)
					help[i]=this._values[i];
				for(int i=this._values.Length;i<req;i++)
					help[i]="unknown";
				this._values = help;
			}
		}



		private void ComboGroupBox_Resize(object sender, System.EventArgs e)
		{
			this.comboBox1.Location = new Point(8,14);
			this.comboBox1.Width = this.Width-16;
		}
	}
}

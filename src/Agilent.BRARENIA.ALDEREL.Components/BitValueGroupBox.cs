/*
 * A group box that shows one numeric value twice: as text in an inner NumericValueEditPanel and as
 * one checkbox per named bit. It also holds a per-bit mask that is edited through each checkbox's
 * context menu. Setting BitDescription rebuilds the checkboxes and menus, resets the mask to zero
 * and sets the text field's SignificantBits to the bit count. Edits in the text field refresh the
 * checkboxes and raise ValueChanged, and a checkbox click rewrites one character of the binary
 * value. Every mask change goes through storeBinMask, which keeps _binmask as a binary string and
 * recolours the bits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components {
	public class BitValueGroupBox : AgtGroupBox {
		#region control events
		/// <summary>
		/// occures when stored numeric value has changed
		/// </summary>
		[Description("occures when stored numeric value has changed"), Category("Property Changed")]
		public event System.EventHandler ValueChanged;
		/// <summary>
		/// occures when stored mask value has changed
		/// </summary>
		[Description("occures when stored mask value has changed"), Category("Property Changed")]
		public event System.EventHandler MaskChanged;
		#endregion
		/// <summary>
		/// List of named Bits (starting with Bit 0 without gaps), control's significant bits is calculated from count of named bits here
		/// </summary>
		private string[] _bitdescription=null;
		[Category("Appearance"),Description("List of named Bits (starting with Bit 0 without gaps), control's significant bits is calculated from count of named bits here")]
		public string[] BitDescription {
			get { 
				return _bitdescription; 
			}
			set { 
				initializeBits(value); 
			}
		}

		/// <summary>
		/// Background for bits whose mask character is '1'; it is read only when
		/// updateCheckBoxesMask runs, so changing it does not recolour controls already shown.
		/// </summary>
		private System.Drawing.Color backcolorrwmask = Color.LightBlue;
		[Category("Appearance")]
		public Color BackColorRWMask {
			get { return backcolorrwmask; }
			set { backcolorrwmask = value; }
		}
		/// <summary>
		/// Background for the value text field when the mask mixes '0' and '1' bits.
		/// </summary>
		private System.Drawing.Color backcolormixedmask = Color.Yellow;
		[Category("Appearance")]
		public Color BackColorMixedMask {
			get { return backcolormixedmask; }
			set { backcolormixedmask = value; }
		}
		private int _displayStartBitNr = 0;
		/// <summary>
		/// Describes the position of the first bit that can be set in external context (just for displaying correct bitposition)
		/// </summary>
		[Category("Appearance"), Description("Describes the position of the first bit that can be set in external context (just for displaying correct bitposition)")]
		[DefaultValue(0)]
		public int DisplayStartBitNr 
		{
			get{return _displayStartBitNr;}
			// Rebuilding keeps the labels in step with the offset, and it also clears the mask.
			set{_displayStartBitNr = value;initializeBits(_bitdescription);}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Value contained in the control (in binary or hex format)
		/// </summary>
		[Category("Appearance"), Description("Value contained in the control (in binary or hex format)")]
		public string Value 
		{
			get{
				return ncb_value.Value;
			}
			set{
				// The checkbox refresh runs here because this setter does not go through
				// ncb_valueChanged.
				ncb_value.Value=value;
				updateCheckBoxes();
			}
		}
		/// <summary>
		/// Uint32 value contained in control
		/// </summary>
		public UInt32 UInt32Value
		{
			get{
				return ncb_value.UInt32Value;
			}
			set{
				ncb_value.UInt32Value=value;
				updateCheckBoxes();
			}
		}
		/// <summary>
		/// ULong64 value contains in control
		/// </summary>
		public UInt64 ULong64Value
		{
			get{
				return ncb_value.ULong64Value;
			}
			set{
				ncb_value.ULong64Value=value;
				updateCheckBoxes();
			}
		}
		private string _binmask = "0";
		/// <summary>
		/// Mask contained in the control
		/// </summary>
		[Category("Appearance"), Description("Mask contained in the control")]
		public string Mask
		{
			get{
				// In the value box's DisplayCoding, the coding the setter reads.
				switch(ncb_value.DisplayCoding){
					case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
						return GlobalFunctions.BinStringToHexString(BinMask);
					case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
						return GlobalFunctions.BinStringToDecString(BinMask);
				}
				return BinMask;
			}
			set{
				BinMask=value;
			}
		}
		/// <summary>
		/// Uint32 mask containing the mask
		/// </summary>
		public UInt32 UInt32Mask
		{
			get{
				// Parses the stored binary mask string with base 2.
				return System.Convert.ToUInt32(BinMask,2);
			}
			set{
				storeBinMask(NumericValueEditPanel.UINT32ToBin(value));
			}
		}
		/// <summary>
		/// ULong64 mask containing the mask
		/// </summary>
		public UInt64 ULong64Mask
		{
			get{
				return System.Convert.ToUInt64(BinMask,2);
			}
			set{
				storeBinMask(NumericValueEditPanel.ULONG64ToBin(value));
			}
		}

		/// <summary>
		/// Set while updateCheckBoxes writes Checked, so checkbox_change ignores the CheckedChanged
		/// events it raises and does not write the value back.
		/// </summary>
		private bool updating = false;

		#region private + internal stuff
		private string BinMask 
		{
			get{return _binmask;}
			// The incoming text is read in the value box's current DisplayCoding. A string that
			// fails the matching format check, or a conversion that throws, is reported as a
			// FormatException.
			set {
				string binval = null;
				try{
					switch(ncb_value.DisplayCoding){
						case NUMERIC_VALUE_TEXTBOX_CODING.BIN:{
							if(GlobalFunctions.ValueIsBin(value)){
								binval = value;
							}
							break;
						}
						case NUMERIC_VALUE_TEXTBOX_CODING.HEX:{
							if(GlobalFunctions.ValueIsHex(value)){
								binval = GlobalFunctions.HexStringToBinaryString(value);
							}
							break;
						}
						case NUMERIC_VALUE_TEXTBOX_CODING.DEC:{
							if(GlobalFunctions.ValueIsDec(value)){
								binval = GlobalFunctions.DecStringToBinaryString(value);
							}
							break;
						}
					}
					if(binval==null) throw new Exception();
				}catch(Exception){
					throw new FormatException("illegal format for a mask use 10101b or 0x1234");
				}
				storeBinMask(binval);
			}
		}
		/// <summary>
		/// stores a mask that is already binary coded, independent of DisplayCoding
		/// </summary>
		private void storeBinMask(string binval)
		{
			// The mask is adjusted to one character per bit checkbox; updateCheckBoxesMask indexes
			// mask[i] for every checkbox and relies on this length.
			binval = GlobalFunctions.SetToBitLength(binval , bitcb.Length);
			if(_binmask.CompareTo(binval)!=0){
				_binmask = binval;
				if(MaskChanged!=null)MaskChanged(this,new System.EventArgs());
			}

			// Runs even when the mask is unchanged, so colours and menu ticks are refreshed on
			// every store.
			updateCheckBoxesMask();
		}
		#endregion
		#region control inner stuff (dont change!)
		private NumericValueEditPanel ncb_value;
		private Panel p_bits;
		private CheckBox[] bitcb;
		private MenuItem[] mi_defaults;
		private MenuItem[] mi_rws;

		private void InitializeComponent() {
			this.ncb_value = new NumericValueEditPanel();
			this.p_bits = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// ncb_value
			// 
			this.ncb_value.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
			this.ncb_value.Dock = System.Windows.Forms.DockStyle.Top;
			this.ncb_value.Name = "ncb_value";
			this.ncb_value.Size = new System.Drawing.Size(280, 21);
			this.ncb_value.TabIndex = 0;
			this.ncb_value.Value = "00000000000000000000000000000000";
			// 
			// p_bits
			// 
			this.p_bits.AutoScroll = true;
			this.p_bits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.p_bits.Dock = System.Windows.Forms.DockStyle.Fill;
			this.p_bits.DockPadding.Left = 8;
			this.p_bits.DockPadding.Top = 8;
			this.p_bits.Location = new System.Drawing.Point(0, 21);
			this.p_bits.Name = "p_bits";
			this.p_bits.Size = new System.Drawing.Size(280, 91);
			this.p_bits.TabIndex = 1;
			// 
			// BitValueGroupBox
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		 this.p_bits,
																		 this.ncb_value});
			this.Name = "BitValueGroupBox";
			this.Size = new System.Drawing.Size(280, 112);
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Subscribed in the constructor after the default bits exist; it forwards inner value
        /// changes as this control's ValueChanged.
        /// </summary>
        private void ncb_valueChanged(object sender, System.EventArgs e) {
			updateCheckBoxes();
			if(ValueChanged!=null)ValueChanged(this,new System.EventArgs());
		}
		private void updateCheckBoxes()
		{
			updating = true;
			// The binary string is read from the left, most significant first, while bitcb[0] is
			// bit 0. With three bits and "101": i=0 sets bitcb[2], i=1 clears bitcb[1], and i=2
			// sets bitcb[0].
			string val = ncb_value.BinaryValue;
			for(int i = 0;i<bitcb.Length;i++){
				bitcb[bitcb.Length-1-i].Checked = val[i]=='1'?true:false;
			}
			updating = false;
		} 
		private void updateCheckBoxesMask()
		{
			string mask = BinMask;
			int cbc = 0;
			int dmc = 0;
			int id = 0;
			// Each mask bit sets the checkbox colour and ticks exactly one of its two menu items,
			// and counts toward the read-write (cbc) or default (dmc) totals.
			for(int i = 0;i<bitcb.Length;i++){
				id = bitcb.Length-1-i;
				if(mask[i]=='1'){
					bitcb[id].BackColor=BackColorRWMask;
					mi_defaults[id].Checked = false;
					mi_rws[id].Checked = true;
					cbc++;
				}else{
					bitcb[id].BackColor=SystemColors.Control;
					mi_defaults[id].Checked = true;
					mi_rws[id].Checked = false;
					dmc++;
				}
			}
			
			// There is always at least one bit, so an all-'0' mask gives the window colour and an
			// all-'1' mask gives the RW colour. A mask such as "110" has both counts above zero
			// and gets the mixed colour.
			if(cbc==0 && dmc>0){
				ncb_value.BackColor = SystemColors.Window;
			}else if(dmc==0 && cbc>0){
				ncb_value.BackColor = BackColorRWMask;
			}else{
				ncb_value.BackColor = BackColorMixedMask;
			}
		}
		private void checkbox_change(object sender, System.EventArgs e) {
			if(updating)return;
			for(int i = 0;i<bitcb.Length;i++){
				if(sender==bitcb[i]){
					char[] c = ncb_value.BinaryValue.ToCharArray();
					// Indexes from the right, so checkbox i always maps to bit i whatever the
					// string length.
					c[c.Length-1-i] = bitcb[i].Checked?'1':'0';
					ncb_value.BinaryValue = new string(c);
					if(ValueChanged!=null)ValueChanged(this,new System.EventArgs());
				}
			}
		}
		private void mi_default_click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < mi_defaults.Length; i++) {
				if(sender == mi_defaults[i]) {
					char[] c = BinMask.ToCharArray();
					// Menu item i maps to the mask character counted from the right. Storing
					// the mask refreshes the colours and may raise MaskChanged.
					c[c.Length-1-i] = '0';
					storeBinMask(new string(c));
				}
			}
		}
		private void mi_rw_click(object sender, System.EventArgs e)
		{
			for(int i = 0;i<mi_rws.Length;i++){
				if(sender==mi_rws[i]){
					char[] c = BinMask.ToCharArray();
					// Marks bit i as read-write in the mask, counting from the right as in
					// mi_default_click.
					c[c.Length-1-i] = '1';
					storeBinMask(new string(c));
				}
			}
		}

		#endregion
		#region runtime build
		private void initializeBits(string[] bits) {
			// Both checks run before any state changes, so a rejected call leaves the previous
			// checkboxes in place.
			if(bits==null) throw new Exception("At least one bit has to be set for this control");
			if(bits.Length==0) throw new Exception("At least one bit has to be set for this control");
			p_bits.SuspendLayout();
			_bitdescription = bits;
			this.bitcb = new CheckBox[bits.Length];
			mi_defaults = new MenuItem[bits.Length];
			mi_rws = new MenuItem[bits.Length];
			p_bits.Controls.Clear();
			for(int i = 0;i<bits.Length;i++){
				bitcb[i] = new CheckBox();
				// The label shows the bit position shifted by DisplayStartBitNr; with a start of
				// 8, bits[0] is shown as "(Bit 8)".
				bitcb[i].Text = bits[i] + " (Bit "+(i+DisplayStartBitNr)+")";
				bitcb[i].Size = new System.Drawing.Size(50, 16);
				bitcb[i].Dock = DockStyle.Top;
				bitcb[i].TabStop=false;
				// Each bit gets its own context menu with the read-write item first. Its handlers
				// find the bit by comparing the sender against the arrays.
				ContextMenu cm = new ContextMenu();
				mi_defaults[i] = new MenuItem(ValueGroupBox.DEF_MASK_TEXT);
				mi_defaults[i].Click += new System.EventHandler(this.mi_default_click);
				mi_rws[i] = new MenuItem(ValueGroupBox.RW_MASK_TEXT);
				mi_rws[i].Click += new System.EventHandler(this.mi_rw_click);
				cm.MenuItems.Add(mi_rws[i]);
				cm.MenuItems.Add(mi_defaults[i]);
				bitcb[i].ContextMenu = cm;
				bitcb[i].CheckedChanged += new System.EventHandler(this.checkbox_change);
				p_bits.Controls.Add(bitcb[i]);
			}
			// "0" is valid in bin, hex and dec coding, so this reset does not throw. storeBinMask
			// then pads it to the new bit count and recolours every bit as default.
			BinMask = "0";
			ncb_value.SignificantBits = bits.Length;
			p_bits.ResumeLayout(true);
		}
		#endregion
		#region default designer creations
		#region component designer methods
		public BitValueGroupBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			string[] s = {"default bit created"};
			// A single placeholder bit makes bitcb and the menu arrays exist before any Value or
			// Mask setter indexes them.
			initializeBits(s);
			ncb_value.ValueChanged += new System.EventHandler(this.ncb_valueChanged);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) 
					{
						components.Dispose();
					}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region config member variables
		[DefaultValue(0)]
		[Category("Behavior")]
		public new int TabIndex
		{
			set{ 
				base.TabIndex = value;
				ncb_value.TabIndex = value;
			}
			get{return ncb_value.TabIndex;}
		}
		/// <summary>
		/// One of hex, dec and bin. Which format should be used to display the data (only relevant while using the numeric-textbox)
		/// </summary>
		[Category("Appearance")]
		public NUMERIC_VALUE_TEXTBOX_CODING DisplayCoding 
		{
			get {return ncb_value.DisplayCoding;}
			// Changes only how text is shown and read. Mask and BinMask parse their input in
			// whatever coding is current.
			set {ncb_value.DisplayCoding = value;}
		}
		#endregion
		#endregion
	}
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for NumericValueEditPanel.
	/// </summary>
	public class ValueGroupBox : AgtGroupBox
	{
		#region class globals
		/// <summary>
		/// own binary mask of value - always a string of '0' or '1' 
		/// </summary>
		string _binmask="0";
		/// <summary>
		/// cached mask with all bits unset
		/// </summary>
		private string UnsetMask="0";
		/// <summary>
		/// cached mask with all bits set
		/// </summary>
		private string SetMask="1";

		/// <summary>
		/// color to display, if contained value is writeable fully
		/// </summary>
		private Color backcolorrwmask=System.Drawing.Color.LightBlue;
		/// <summary>
		/// color to display if contained value is writeable partially
		/// </summary>
		private Color backcolormixedmask=Color.Yellow;

		/// <summary>
		/// Designer component container; it stays null here, so Dispose only releases the base
		/// class.
		/// </summary>
		private System.ComponentModel.Container components=null;

		/// <summary>
		/// panel containing edit
		/// </summary>
		private NumericValueEditPanel ncb_value;

		/// <summary>
		/// context item indication that the value is writeable by field
		/// </summary>
		private System.Windows.Forms.MenuItem mi_rws=null;

		/// <summary>
		/// context item indication that the value is writeable accordingly to spec
		/// </summary>
		private System.Windows.Forms.MenuItem mi_defaults=null;

		/// <summary>text displayed in edit-panel context menu</summary>
		public static string DEF_MASK_TEXT="force access like in specification";

		/// <summary>text displayed in edit-panel context menu</summary>
		public static string RW_MASK_TEXT="force r/w access to field";
		#endregion

		#region modification handling
		/// <summary>
		/// exported value event
		/// </summary>
		private EventHandler valueChangedEvent;
		/// <summary>
		/// exported mask event
		/// </summary>
		private EventHandler maskChangedEvent;

		/// <summary>
		/// use of this event is the same as inside the VisualStudio .Net IDE
		/// </summary>
		[Category("Property Changed"),Description("occures when stored numeric value has changed")]
		public event EventHandler ValueChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				valueChangedEvent+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				valueChangedEvent-=value;
			}
		}

		/// <summary>
		/// use of this event is the same as inside the VisualStudio .Net IDE
		/// </summary>
		[Category("Property Changed"),Description("occures when stored mask value has changed")]
		public event EventHandler MaskChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				maskChangedEvent+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				maskChangedEvent-=value;
			}
		}
		#endregion

		#region Members

		/// <summary>
		/// Value to work with
		/// </summary>
		[Category("Appearance"),Description("Value contained in the control")]
		public string Value
		{
			get
			{
				return ncb_value.Value;
			}
			set
			{
				ncb_value.Value=value;
			}
		}


		/// <summary>
		/// unsigned value
		/// </summary>
		public uint UInt32Value
		{
			get
			{
				return ncb_value.UInt32Value;
			}
			set
			{
				ncb_value.UInt32Value=value;
			}
		}

		/// <summary>
		/// unsigned 64 bit long value
		/// </summary>
		public ulong ULong64Value
		{
			get
			{
				return ncb_value.ULong64Value;
			}
			set
			{
				ncb_value.ULong64Value=value;
			}
		}

		/// <summary>
		/// number of bits used in value and mask to display
		/// </summary>
		[Category("Appearance")]
		public int SignificantBits
		{
			get
			{
				return ncb_value.SignificantBits;
			}
			set
			{
				ncb_value.SignificantBits=value;
				// Changing the bit count rebuilds the all-set and all-clear masks and resets the
				// mask to zero, so any earlier mask is lost and MaskChanged may fire.
				initMasks();
			}
		}

		/// <summary>
		/// display coding of value and mask - can be BIN, HEX, DEC
		/// </summary>
		[Category("Appearance")]
		public NUMERIC_VALUE_TEXTBOX_CODING DisplayCoding
		{
			get
			{
				return ncb_value.DisplayCoding;
			}
			set
			{
				ncb_value.DisplayCoding=value;
			}
		}
 
		/// <summary>
		/// Mask to work with
		/// </summary>
		[Category("Appearance"),Description("Mask contained in the control")]
		public string Mask
		{
			get
			{
				// In the value's DisplayCoding, the coding the setter reads.
				switch (ncb_value.DisplayCoding)
				{
					case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
						return GlobalFunctions.BinStringToHexString(BinMask);
					case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
						return GlobalFunctions.BinStringToDecString(BinMask);
				}
				return BinMask;
			}
			set
			{
				BinMask=value;
			}
		}

		/// <summary>
		/// unsigned mask to work with
		/// </summary>
		public uint UInt32Mask
		{
			get
			{
				// The mask is stored in binary, so this is parsed base 2 no matter which coding is
				// displayed; it overflows when more than 32 bits are set.
				return Convert.ToUInt32(BinMask,2);
			}
			set
			{
				storeBinMask(NumericValueEditPanel.UINT32ToBin(value));
			}
		}

		/// <summary>
		/// unsigned 64 bit long mask
		/// </summary>
		public ulong ULong64Mask
		{
			get
			{
				return Convert.ToUInt64(BinMask,2);
			}
			set
			{
				storeBinMask(NumericValueEditPanel.ULONG64ToBin(value));
			}
		}

		/// <summary>
		/// binary coded mask
		/// </summary>
		private string BinMask
		{
			get
			{
				return _binmask;
			}
			set
			{
				// The new text is parsed using the value's current DisplayCoding, so "1010" means
				// ten in BIN but 4112 in HEX.
				string s=null;
				try
				{
					switch (ncb_value.DisplayCoding)
					{
						case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
							if (GlobalFunctions.ValueIsBin(value))
								s=value;
							break;
						case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
							if (GlobalFunctions.ValueIsHex(value))
								s=GlobalFunctions.HexStringToBinaryString(value);
							break;
						case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
							if (GlobalFunctions.ValueIsDec(value))
								s=GlobalFunctions.DecStringToBinaryString(value);
							break;
					}
					
					if (s==null)
						throw new Exception();
				}catch(Exception e)
				{
					// Every parse failure, including an unknown coding, becomes a FormatException
					// here.
					throw new FormatException("illegal format for a mask use 10101b or 0x1234");
				}

				storeBinMask(s);
			}
		}
		/// <summary>
		/// color to display if value is writeable
		/// </summary>
		[Category("Appearance")]
		public Color BackColorRWMask
		{
			get
			{
				return backcolorrwmask;
			}
			set
			{
				backcolorrwmask=value;
			}
		}

		/// <summary>
		/// color to display if value is partially writeable
		/// </summary>
		[Category("Appearance")]
		public Color BackColorMixedMask
		{
			get
			{
				return backcolormixedmask;
			}
			set
			{
				backcolormixedmask=value;
			}
		}

		/// <summary>
		/// Hides the inherited TabIndex so the embedded edit panel takes the same tab position as
		/// the box.
		/// </summary>
		[Category("Behavior"),DefaultValue(0)]
		/// <summary>
		/// inherited tab index
		/// </summary>
		public new int TabIndex
		{
			get
			{
				return ncb_value.TabIndex;
			}
			set
			{
				base.TabIndex=value;
				ncb_value.TabIndex=value;
			}
		}

		#endregion

		#region construction

		/// <summary>
		/// constructor
		/// </summary>
		public ValueGroupBox()
		{
			InitializeComponent();

			// Value changes are forwarded as this control's ValueChanged with the panel's
			// EventArgs.
			ncb_value.ValueChanged+=new EventHandler(ncb_valueChanged);
			System.Windows.Forms.ContextMenu cm=new ContextMenu();

			mi_defaults=new MenuItem(DEF_MASK_TEXT);
			mi_defaults.Click+=new EventHandler(mi_default_click);
			mi_rws=new MenuItem(RW_MASK_TEXT);
			mi_rws.Click+=new EventHandler(mi_rw_click);
			cm.MenuItems.Add(mi_rws);
			cm.MenuItems.Add(mi_defaults);
			// Both the edit panel and the group box share one menu, so right-clicking either gives
			// the same choices.
			ncb_value.ContextMenu=cm;
			this.ContextMenu=cm;

			// Must run after the menu items exist, because setting the mask calls updateMask,
			// which uses them.
			initMasks();
		}

		#endregion

		#region object data disposal

		/// <summary>
		/// release resources when done
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Windows.Forms designer generated code

		/// <summary>
		/// designer init
		/// </summary>
		private void InitializeComponent()
		{
			this.ncb_value = new Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel();
			this.SuspendLayout();
			// 
			// ncb_value
			// 
			this.ncb_value.DisplayCoding = Agilent.BRARENIA.ALDEREL.Components.NUMERIC_VALUE_TEXTBOX_CODING.BIN;
			this.ncb_value.Dock = System.Windows.Forms.DockStyle.Top;
			this.ncb_value.Name = "ncb_value";
			this.ncb_value.Size = new System.Drawing.Size(168, 21);
			this.ncb_value.TabIndex = 0;
			this.ncb_value.Value = "00000000000000000000000000000000";
			// 
			// ValueGroupBox
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ncb_value});
			this.Name = "ValueGroupBox";
			this.Size = new System.Drawing.Size(184, 40);
			this.ResumeLayout(false);

		}
		#endregion

		#region Implementation

		/// <summary>
		/// to be called when SigBits changed - refreshed chache
		/// </summary>
		private void initMasks()
		{
			UnsetMask="";
			SetMask="";
			// With 8 significant bits this yields "00000000" and "11111111".
			for (int i=0;i<SignificantBits;i++)
			{
				UnsetMask+="0";
				SetMask+="1";
			}
			// "0" is padded to the bit length, so the mask becomes all clear; the menu check marks
			// update only if that differs from the stored mask.
			BinMask="0";
		}

		/// <summary>
		/// to be called when Mask, Value or SigBits changed - refreshes display
		/// </summary>
		private void updateMask()
		{
			// An all-ones mask means fully writeable, all zeros means the specified access, and
			// anything else is shown as mixed.
			if (BinMask.CompareTo(SetMask)==0)
			{
				ncb_value.BackColor=BackColorRWMask;
				mi_rws.Checked=true;
				mi_defaults.Checked=false;
			}else if	(BinMask.CompareTo(UnsetMask)==0)
			{
				ncb_value.BackColor=SystemColors.Window;
				mi_rws.Checked=false;
				mi_defaults.Checked=true;
			}else
			{
				ncb_value.BackColor=BackColorMixedMask;
				mi_rws.Checked=false;
				mi_defaults.Checked=false;
			}
		}

		/// <summary>
		/// inverts bit access - to default
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mi_default_click(object sender, System.EventArgs e)
		{
			BinMask=UnsetMask;
		}

		/// <summary>
		/// inverts bit access - to read/write
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mi_rw_click(object sender, System.EventArgs e)
		{
			storeBinMask(SetMask);
		}

		/// <summary>
		/// stores a mask that is already binary coded, independent of DisplayCoding
		/// </summary>
		/// <param name="s">binary string of '0' or '1'</param>
		private void storeBinMask(string s)
		{
			// The stored mask always has exactly SignificantBits characters, so it can be
			// compared as text with SetMask and UnsetMask.
			s=GlobalFunctions.SetToBitLength(s, SignificantBits);

			// MaskChanged is raised only on a real change; assigning the current mask again is
			// silent.
			if (_binmask.CompareTo(s)!=0)
			{
				_binmask=s;
				updateMask();
				if (maskChangedEvent!=null)
					maskChangedEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// values change handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ncb_valueChanged(object sender, System.EventArgs e)
		{
			if (valueChangedEvent!=null)
				valueChangedEvent(this,e);
		}

		/// <summary>
		/// handle groupbox resize
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValueGroupBox_Resize(object sender, System.EventArgs e)
		{
			// Keeps an 8 pixel margin on each side and leaves room for the group box caption at
			// the top.
			ncb_value.Location=new Point(8,14);
			ncb_value.Width=Width-16;
		}
		#endregion
	}
}

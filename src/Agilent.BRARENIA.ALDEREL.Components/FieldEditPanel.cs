using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Edits the value of one packet field: the numeric value box of the NumericValueEditPanel,
	/// plus a list of the values the field knows by name. Given a wrapper, the panel reads the
	/// field's value from it and writes every accepted change back into the packet.
	/// </summary>
	public class FieldEditPanel : NumericValueEditPanel
	{
		public delegate void KnownValueSelectionChangedEventHandler(object sender, KnownValueSelectionChangedEventArgs e);

		/// <summary>
		/// The entry chosen in the list of known values; not a KnownValueComboBoxItem when the
		/// value is none of them.
		/// </summary>
		public class KnownValueSelectionChangedEventArgs : EventArgs
		{
			private object selectedItem;

			public KnownValueSelectionChangedEventArgs(object selectedItem)
			{
				this.selectedItem = selectedItem;
			}

			public object SelectedItem
			{
				get
				{
					return selectedItem;
				}
			}
		}

		/// <summary>
		/// occurs when a known value is chosen, or the value typed is none of them.
		/// </summary>
		public event KnownValueSelectionChangedEventHandler KnownValueSelectionChanged;

		/// <summary>
		/// Entry of the known value list meaning "no known value".
		/// </summary>
		private const string NO_KNOWN_VALUE = "";

		private ComboBox cb_KnownValues;
		private ProtocolWrapper wrapper = null;
		private ProtocolInterface.FieldInformation fieldInfo = null;
		private DataTransport _field = null;
		/// <summary>
		/// Set while the panel itself fills in the value or the list.
		/// </summary>
		private bool loading = false;

		public FieldEditPanel()
		{
			this.cb_KnownValues = new ComboBox();
			this.cb_KnownValues.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cb_KnownValues.Dock = DockStyle.Right;
			this.cb_KnownValues.Width = 120;
			this.cb_KnownValues.Visible = false;
			this.cb_KnownValues.Name = "cb_KnownValues";
			this.Controls.Add(this.cb_KnownValues);
			this.cb_KnownValues.BringToFront();
			this.textBox.BringToFront();
			this.b_Calculator.Visible = false;
			this.cb_KnownValues.SelectedIndexChanged += new EventHandler(cb_KnownValues_SelectedIndexChanged);
			this.ValueChanged += new EventHandler(this_ValueChanged);
		}

		/// <summary>
		/// The wrapper holding the field's packet; the value is read from it and written to it.
		/// </summary>
		public ProtocolWrapper Wrapper
		{
			set
			{
				wrapper = value;
			}
		}

		/// <summary>
		/// Length and known values of the field: sets the significant bits and fills the list.
		/// </summary>
		public ProtocolInterface.FieldInformation FieldInfo
		{
			set
			{
				fieldInfo = value;
				loading = true;
				try
				{
					cb_KnownValues.Items.Clear();
					if (fieldInfo != null)
					{
						this.SignificantBits = (int)fieldInfo.Length;
						if (fieldInfo.KnownValues.Length > 0)
						{
							cb_KnownValues.Items.Add(NO_KNOWN_VALUE);
							foreach (ProtocolInterface.FieldInformation.KnownValueType knownValue in fieldInfo.KnownValues)
							{
								cb_KnownValues.Items.Add(new TallalorPacketTableRow.KnownValueComboBoxItem(knownValue, knownValue.ToString()));
							}
						}
					}
					cb_KnownValues.Visible = cb_KnownValues.Items.Count > 0;
				}
				finally
				{
					loading = false;
				}
			}
		}

		/// <summary>
		/// The field edited; its packet index is in PacketNr. Shows its value and the known value
		/// it matches.
		/// </summary>
		public DataTransport Field
		{
			set
			{
				_field = value;
				loading = true;
				try
				{
					string bits = null;
					if (_field != null && wrapper != null)
					{
						bits = wrapper.GetField((uint)_field.PacketNr, _field.ID, ProtocolInterface.DisplayTypes.BINARY);
					}
					else if (_field != null)
					{
						bits = _field.Value;
					}
					try
					{
						this.BinaryValue = bits;
					}
					catch (Exception)
					{
						this.BinaryValue = "0";
					}
					selectMatchingKnownValue();
				}
				finally
				{
					loading = false;
				}
			}
		}

		/// <summary>
		/// The known value chosen, or null.
		/// </summary>
		public object SelectedKnownValue
		{
			get
			{
				if (cb_KnownValues.SelectedItem is TallalorPacketTableRow.KnownValueComboBoxItem)
				{
					return cb_KnownValues.SelectedItem;
				}
				return null;
			}
		}

		public bool ShowCalculatorButton
		{
			set
			{
				b_Calculator.Visible = value;
			}
		}

		/// <summary>
		/// Checks the text typed; a bad value is reported and false returned.
		/// </summary>
		public bool ValidateValue()
		{
			return textBox.ValidateValue();
		}

		/// <summary>
		/// Forgets the field: no known values, value 0.
		/// </summary>
		public void Clear()
		{
			loading = true;
			try
			{
				_field = null;
				fieldInfo = null;
				cb_KnownValues.Items.Clear();
				cb_KnownValues.Visible = false;
				this.BinaryValue = "0";
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// Chooses the known value whose number is the value shown, else "no known value".
		/// </summary>
		private void selectMatchingKnownValue()
		{
			if (cb_KnownValues.Items.Count == 0)
			{
				return;
			}
			int index = 0;
			string bits = this.BinaryValue;
			for (int i = 1; i < cb_KnownValues.Items.Count; i++)
			{
				TallalorPacketTableRow.KnownValueComboBoxItem item = (TallalorPacketTableRow.KnownValueComboBoxItem)cb_KnownValues.Items[i];
				string knownBits = GlobalFunctions.SetToBitLength(item.GetNumValueString(ProtocolInterface.DisplayTypes.BINARY), this.SignificantBits);
				if (knownBits == bits)
				{
					index = i;
					break;
				}
			}
			cb_KnownValues.SelectedIndex = index;
		}

		/// <summary>
		/// A known value chosen becomes the value.
		/// </summary>
		private void cb_KnownValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (loading)
			{
				return;
			}
			TallalorPacketTableRow.KnownValueComboBoxItem item = SelectedKnownValue as TallalorPacketTableRow.KnownValueComboBoxItem;
			if (item != null)
			{
				loading = true;
				try
				{
					this.BinaryValue = item.GetNumValueString(ProtocolInterface.DisplayTypes.BINARY);
				}
				finally
				{
					loading = false;
				}
				writeValue();
			}
			if (KnownValueSelectionChanged != null)
			{
				KnownValueSelectionChanged(this, new KnownValueSelectionChangedEventArgs(cb_KnownValues.SelectedItem));
			}
		}

		/// <summary>
		/// A value typed is written and the list follows it.
		/// </summary>
		private void this_ValueChanged(object sender, EventArgs e)
		{
			if (loading)
			{
				return;
			}
			writeValue();
			loading = true;
			try
			{
				selectMatchingKnownValue();
			}
			finally
			{
				loading = false;
			}
			if (KnownValueSelectionChanged != null)
			{
				KnownValueSelectionChanged(this, new KnownValueSelectionChangedEventArgs(cb_KnownValues.SelectedItem));
			}
		}

		/// <summary>
		/// Writes the value, with its X and Y masks, into the field's packet.
		/// </summary>
		private void writeValue()
		{
			if (wrapper == null || _field == null)
			{
				return;
			}
			string bits = this.BinaryValue;
			int length = this.SignificantBits;
			bool[] xMask = null;
			bool[] yMask = null;
			if (this.SupportsMaskChars)
			{
				xMask = GlobalFunctions.BinStringToMaskArray(bits, 'X', length);
				yMask = GlobalFunctions.BinStringToMaskArray(bits, 'Y', length);
			}
			wrapper.SetFieldValue(_field.ID, (uint)_field.PacketNr, _field.Layer,
				GlobalFunctions.BinStringToBitArray(bits, length), xMask, yMask);
		}
	}
}

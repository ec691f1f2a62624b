/*
 * Builds one row of cells describing a single protocol field of a packet: its name, its value as a
 * read-only label or an edit panel, optionally its display format, its bit count and any error.
 * Each cell is added to Controls in that order. The base row wraps each cell in a panel and places
 * it in the column with the same index, so the order decides the columns. The field's type,
 * display format and value text all come from the ProtocolWrapper, keyed by packet index and field
 * ID. Changing Field, Editable or SupportsMaskChars rebuilds all cells through createComponents.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using static Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.ProtocolInterface;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	public class TallalorPacketTableRow : TallalorTableRow
	{
		private System.ComponentModel.IContainer components = null;

		private DataTransport _field = null;
		/// <summary>
		/// Setting looks up the field's type information by ID before rebuilding, so
		/// createComponents sees the matching info. The value must not be null, since its ID is
		/// read right away.
		/// </summary>
		public DataTransport Field 
		{
			get 
			{
				return _field;
			}
			set 
			{
				_field = value;
				_fieldInfo = _wrapper.GetFieldType(_field.ID);
				createComponents();
			}
		}


		private FieldInformation _fieldInfo = null;
		private uint _packetIdx = 0;
		private bool _editable = false;
		/// <summary>
		/// Rebuilds the cells only when the value actually changes.
		/// </summary>
		public bool Editable
		{
			get
			{
				return _editable;
			}
			set
			{
				if (_editable != value)
				{
					_editable = value;
					createComponents();
				}
			}
		}

		private bool _supportsMaskChars = false;
		/// <summary>
		/// Rebuilds the cells on every assignment, even if the value is unchanged.
		/// </summary>
		public bool SupportsMaskChars 
		{
			get
			{
				return _supportsMaskChars;
			}
			set
			{
				_supportsMaskChars = value;
				createComponents();
			}
		}

        private ProtocolInterface.DisplayTypes _displayType;

		/// <summary>
		/// Besides storing the font, records its line height and an average character width. The
		/// average is the measured width of the 63-character sample divided by 63 and rounded up,
		/// so 441 pixels would give 7.
		/// </summary>
		public override System.Drawing.Font Font 
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				charHeight = this.Font.Height;				
				Graphics g = this.CreateGraphics();
				String s = "01234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
				charWidth = (int)Math.Ceiling((Single)g.MeasureString(s, this.Font,  /* width */ Int32.MaxValue, StringFormat.GenericTypographic).Width / s.Length);
				g.Dispose();
			}
		}

		int charHeight = 0;
		int charWidth = 0;
		
		private ProtocolWrapper _wrapper = null;

		public TallalorPacketTableRow()
		{
			InitializeComponent();
            controlClickHandler = new EventHandler(ControlClickHandler);
        }
		
		/// <summary>
		/// The column layout is copied from the table into the row's own list; the table hands over
		/// its shared list once it registers the row. Wrapper, font, edit mode, packet index and
		/// mask setting are all set before Field, because the Field setter builds the cells and
		/// needs them. The backing fields are written directly, so only that one build runs. this()
		/// creates the component container and the click handler that createLabel uses.
		/// </summary>
		public TallalorPacketTableRow(System.Drawing.Font font, TallalorTable table, DataTransport field, ProtocolWrapper wrapper, UInt32 packetIdx, bool editable, bool supportsMaskChars) : this()
		{
			this.table = table;
			this.columnList.AddRange(table.ColumnList);
			_wrapper = wrapper;
			this.Font = font;
			_editable = editable;
			_packetIdx = packetIdx;
			_supportsMaskChars = supportsMaskChars;
			this.Field = field;
		}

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

		/// <summary>
		/// Null text becomes empty, and text over 200 characters is cut to 200 plus "...". AutoSize
		/// lets the label's size follow its text, and callers read that size to grow the row. A
		/// click on the label focuses it and is re-raised as a click on the row.
		/// </summary>
		private Control createLabel(String labelText)
		{
			Label label = new Label();
			if(labelText == null) labelText = "";
			if(labelText.Length > 200)
			{
				labelText = labelText.Substring(0, 200) + "...";
			}
			label.Text = labelText;
			label.Font = this.Font;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			label.AutoSize = true;
			label.Dock = DockStyle.Fill;
			label.Click += controlClickHandler;
			return label;
		}

		private FieldEditPanel valuePanel = null;
		/// <summary>
		/// Maps the wrapper's display type to the panel's number coding. STRING, INVALID and any
		/// other type fall back to HEX.
		/// </summary>
		private FieldEditPanel createEditPanel()
		{
			NUMERIC_VALUE_TEXTBOX_CODING displayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
			switch (_displayType)
			{
				case (ProtocolInterface.DisplayTypes.BINARY):
					displayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
					break;
				case (ProtocolInterface.DisplayTypes.HEX):
					displayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
					break;
				case (ProtocolInterface.DisplayTypes.DECIMAL):
					displayCoding = NUMERIC_VALUE_TEXTBOX_CODING.DEC;
					break;
			}


			FieldInformation fieldInfo = _wrapper.GetFieldType(_field.ID);
			valuePanel = new Components.FieldEditPanel();
			valuePanel.Wrapper = _wrapper;
			valuePanel.DisplayCoding = displayCoding;
			valuePanel.FieldInfo = _fieldInfo;
			valuePanel.SupportsMaskChars = _supportsMaskChars;
			// The packet index is stored on the field before the panel receives the field.
			_field.PacketNr = _packetIdx;
			valuePanel.Field = _field;
			valuePanel.Dock = DockStyle.Fill;

            valuePanel.ShowCalculatorButton = true;
            return valuePanel;
		}

		/// <summary>
		/// Pairs a known value of the field with display text. ToString returns that text, so the
		/// item shows it wherever it is rendered as a string.
		/// </summary>
		public class KnownValueComboBoxItem
		{
			private FieldInformation.KnownValueType _knownValue;
			private string _description;

			public FieldInformation.KnownValueType KnownValue
			{
				get
				{
					return _knownValue;
				}
			}
			public string Description
			{
				get
				{
					return _description;
				}
			}

			public KnownValueComboBoxItem(FieldInformation.KnownValueType knownValue, string description)
			{
				_knownValue = knownValue;
				_description = description;
			}

			/// <summary>
			/// True when compareValue is the known value's text on its own or ends with it in
			/// parentheses. Example with a known value text of 5: "5" and "Reset (5)" match, but
			/// "15" does not.
			/// </summary>
			public bool matches(string compareValue)
			{
                string pattern = @"^(.*\()?" + _knownValue.ToString() + @"\)?$";
                return Regex.IsMatch(compareValue, pattern) || _knownValue.ToString().Equals(compareValue);
            }

			public override string ToString()
			{
				return _description;
			}

			public string GetNumValueString(DisplayTypes displayType)
			{
				return GlobalFunctions.KnownValueToString(_knownValue, displayType);
			}
		}

		/// <summary>
		/// Rebuilds every cell from scratch, and also adds each control to the components
		/// container, which the row disposes. Without field info, only the name cell is built.
		/// _neededWidth keeps the widest cell seen and _neededHeight the tallest, while Width and
		/// Height follow the latest cell.
		/// </summary>
		private void createComponents()
		{
			if(_field == null) return;
			
			// Dropping the old cells first keeps cell indexes lined up with column indexes.
			this.Controls.Clear();

			Control fieldLabel = createLabel(_field.Name + ": ");
			this.Controls.Add(fieldLabel);
			components.Add(fieldLabel);

			if(_fieldInfo == null) return;
			
			_displayType = _wrapper.GetDisplayFormat(_field.Name, _field.Layer);

			// A field whose variability is INVALID is always shown read-only, whatever Editable
			// says.
			bool isEditable = _editable;
			if (_fieldInfo.Variability == FieldVariability.INVALID)
			{
				isEditable = false;
			}

			if (isEditable)
			{
				string tmp = _wrapper.GetField(_packetIdx, _field.ID, _displayType);
				FieldEditPanel valuePanel = createEditPanel();
				// An empty value text means there is nothing to edit yet, so the field's raw Value
				// is shown as a label instead of the panel.
				if(tmp.Length > 0)
				{
					if(valuePanel.Width > _neededWidth)
					{
						_neededWidth = valuePanel.Width;
					}
					this.Width = valuePanel.Width;
					if(valuePanel.Height > _neededHeight)
					{
						_neededHeight = valuePanel.Height;
					}
					this.Height = valuePanel.Height;

					this.Controls.Add(valuePanel);
					components.Add(valuePanel);
				}
				else
				{
					Control pleaseEnterALabel = createLabel(_field.Value);
					if(pleaseEnterALabel.Width > _neededWidth)
					{
						_neededWidth = pleaseEnterALabel.Width;
					}
					this.Width = pleaseEnterALabel.Width;
					if(pleaseEnterALabel.Height > _neededHeight)
					{
						_neededHeight = pleaseEnterALabel.Height;
					}
					this.Height = pleaseEnterALabel.Height;

					this.Controls.Add(pleaseEnterALabel);
					components.Add(pleaseEnterALabel);
				}
			}
			else // No edit panel
			{
				string tmp  = _wrapper.GetField(_packetIdx, _field.ID, _displayType).Trim();
				// Each known value that matches _field.Value puts its own text in front of the
				// formatted value: a match with text X and a formatted 0x05 give "X (0x05)".
				// Several matches prepend several times.
				if(_fieldInfo.KnownValues.Length > 0 && _field.Value != null)
				{
					foreach(FieldInformation.KnownValueType knownValue in _fieldInfo.KnownValues)
					{
						KnownValueComboBoxItem cbItem = new KnownValueComboBoxItem(knownValue, knownValue.ToString());

						if(cbItem.matches(_field.Value))
						{
							tmp = cbItem.ToString() + " (" + tmp + ")";
						}
					}
				}
				if(tmp.Length > 0)
				{
					Control val = createLabel(tmp);
					
					if(val.Width > _neededWidth)
					{
						_neededWidth = val.Width;
					}
					this.Width = val.Width;
					if(val.Height > _neededHeight)
					{
						_neededHeight = val.Height;
					}
					this.Height = val.Height;

					this.Controls.Add(val);
					components.Add(val);
				}
				else
				{
					Control pleaseEnterALabel = createLabel(_field.Value);
					if(pleaseEnterALabel.Width > _neededWidth)
					{
						_neededWidth = pleaseEnterALabel.Width;
					}
					this.Width = pleaseEnterALabel.Width;
					if(pleaseEnterALabel.Height > _neededHeight)
					{
						_neededHeight = pleaseEnterALabel.Height;
					}
					this.Height = pleaseEnterALabel.Height;

					this.Controls.Add(pleaseEnterALabel);
					components.Add(pleaseEnterALabel);
				}
			}

			// The format cell is added only when the table has a "Format" heading, so the cells
			// after it fall into the columns that follow.
			if(table.ColumnDescriptions.Contains("Format"))
			{
				string format = "";

                switch (_displayType)
                {
                    case ProtocolInterface.DisplayTypes.BINARY:
                        format = "Bin";
                        break;
                    case ProtocolInterface.DisplayTypes.HEX:
                        format = "Hex";
                        break;
                    case ProtocolInterface.DisplayTypes.DECIMAL:
                        format = "Dec";
                        break;
                    case ProtocolInterface.DisplayTypes.STRING:
					    format = "String";
					    break;
				    case ProtocolInterface.DisplayTypes.INVALID:
					    format = "Invalid";
					    break;
				}


				Control formatLabel = createLabel(format);
				
				if(formatLabel.Width > _neededWidth)
				{
					_neededWidth = formatLabel.Width;
				}
				this.Width = formatLabel.Width;
				if(formatLabel.Height > _neededHeight)
				{
					_neededHeight = formatLabel.Height;
				}
				this.Height = formatLabel.Height;

				this.Controls.Add(formatLabel);
				components.Add(formatLabel);
			}
			
			// The bit count comes from the binary rendering with all spaces removed. "0000 0101"
			// leaves 8 characters and gives "8 bits", a single character gives "1 bit", and an
			// empty rendering adds no cell.
			string bits = _wrapper.GetField(_packetIdx, _field.ID, DisplayTypes.BINARY).Trim();
			
			for(int i = 0; i < bits.Length;)
			{
				if(bits[i] == ' ')
				{
					bits = bits.Remove(i, 1);
				}
				else
				{
					i++;
				}
			}
			if(bits.Length > 0)
			{
				string numBits = bits.Length + " bit";
				if(bits.Length > 1)
				{
					numBits += "s";
				}
				
				Control numBitsLabel = createLabel(numBits);
				this.Controls.Add(numBitsLabel);
				components.Add(numBitsLabel);
				
			}
			// The error cell is last and appears only for a non-empty error text.
			if(_field.Error != null && _field.Error != "")
			{
				// Add Error Label
				Control errorLabel = createLabel("Error: " + _field.Error);
				this.Controls.Add(errorLabel);
				components.Add(errorLabel);
			}
		}

		private EventHandler controlClickHandler = null;

		/// <summary>
		/// Focuses the clicked label and raises the row's Click, so handlers on the row see clicks
		/// on any of its cells.
		/// </summary>
		private void ControlClickHandler(Object sender, EventArgs ea)
		{
			((Control)sender).Focus();
			this.OnClick(ea);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}

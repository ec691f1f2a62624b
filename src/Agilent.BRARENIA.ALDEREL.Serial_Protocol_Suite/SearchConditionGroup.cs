/*
 * The Updating flag mutes ChangedConditionEvent while the code itself changes the controls (in the
 * constructors, SetWrapper and FillKnownValues), so only user edits raise it. A value reaches
 * GetCondition only through AcceptTypedValue, which stores it in the Accepted fields; the raw box
 * text is never read there. Until SetWrapper runs there is no field, no known value, and the value
 * is read as decimal. The + and - buttons only raise events with this row as sender; the dialog
 * that owns the row adds or removes rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// One condition row of the Find and Filter dialogs: NOT, field, comparison, value (typed in
	/// the field's display format, or one of the field's known values) and the buttons that add a
	/// row after this one or remove this one.
	/// </summary>
	public class SearchConditionGroup : UserControl
	{
		public event EventHandler ChangedConditionEvent;
		public event EventHandler AddConditionEvent;
		public event EventHandler RemoveConditionEvent;

		private CheckBox NotBox;
		private ComboBox FieldBox;
		private ComboBox TypeBox;
		private ComboBox ValueBox;
		private Button AddButton;
		private Button RemoveButton;
		private ErrorProvider ValueError;

		private ProtocolWrapper Wrapper;
		private int Layer;
		/// <summary>
		/// While true, Condition_Changed and FieldBox_SelectedIndexChanged do nothing.
		/// </summary>
		private bool Updating = false;

		// The value last accepted from ValueBox; a typed value that does not parse is refused
		// and the box goes back to this one.
		private string AcceptedText = "0";
		private UInt64 AcceptedValue = 0;
		private int AcceptedSign = 1;
		/// <summary>
		/// -1 means the value was typed as a number rather than picked from the known values.
		/// </summary>
		private int AcceptedValueID = -1;

		/// <summary>
		/// Fields the wrapper lists itself and no protocol can search in.
		/// </summary>
		private static readonly string[] WrapperColumns = { "-", "Line No", "Rel. Timestamp", "Idle time" };

		public SearchConditionGroup()
		{
			InitializeComponent();
			Updating = true;
			// GetCondition casts the selected index back to SearchType. GetNames lists names in
			// value order, so this holds while the values count up from 0.
			foreach (string name in Enum.GetNames(typeof(ProtocolInterface.SearchType)))
				TypeBox.Items.Add(name);
			TypeBox.SelectedIndex = 0;
			ValueBox.Text = AcceptedText;
			Updating = false;
		}

		public SearchConditionGroup(ProtocolWrapper wrapper, int layer, ProtocolInterface.SearchConditions condition) : this()
		{
			// SetWrapper runs first so FieldBox holds the layer's fields. A saved field name that
			// is no longer listed is added so the condition still shows it.
			SetWrapper(wrapper, layer);
			Updating = true;
			if (!FieldBox.Items.Contains(condition.FieldName))
				FieldBox.Items.Add(condition.FieldName);
			FieldBox.SelectedItem = condition.FieldName;
			// The known values must be loaded before FindKnownValue can search them.
			FillKnownValues();
			TypeBox.SelectedIndex = (int)condition.Type;
			NotBox.Checked = condition.Negate;
			ProtocolInterface.FieldInformation.KnownValueType known = FindKnownValue(condition.ValueID);
			if (known != null)
				ValueBox.SelectedItem = known;
			else
				ValueBox.Text = FormatValue(condition.Value, condition.Sign);
			// Stores the restored value. If it does not parse in the field's current format, the
			// box falls back to the value FillKnownValues just accepted.
			AcceptTypedValue();
			Updating = false;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.NotBox = new System.Windows.Forms.CheckBox();
			this.FieldBox = new System.Windows.Forms.ComboBox();
			this.TypeBox = new System.Windows.Forms.ComboBox();
			this.ValueBox = new System.Windows.Forms.ComboBox();
			this.AddButton = new System.Windows.Forms.Button();
			this.RemoveButton = new System.Windows.Forms.Button();
			this.ValueError = new System.Windows.Forms.ErrorProvider();
			this.SuspendLayout();
			// 
			// NotBox
			// 
			this.NotBox.Location = new System.Drawing.Point(4, 2);
			this.NotBox.Name = "NotBox";
			this.NotBox.Size = new System.Drawing.Size(48, 20);
			this.NotBox.TabIndex = 0;
			this.NotBox.Text = "NOT";
			this.NotBox.CheckedChanged += new System.EventHandler(this.Condition_Changed);
			// 
			// FieldBox
			// 
			this.FieldBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FieldBox.Location = new System.Drawing.Point(56, 2);
			this.FieldBox.Name = "FieldBox";
			this.FieldBox.Size = new System.Drawing.Size(200, 21);
			this.FieldBox.Sorted = false;
			this.FieldBox.TabIndex = 1;
			this.FieldBox.SelectedIndexChanged += new System.EventHandler(this.FieldBox_SelectedIndexChanged);
			// 
			// TypeBox
			// 
			this.TypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TypeBox.Location = new System.Drawing.Point(260, 2);
			this.TypeBox.Name = "TypeBox";
			this.TypeBox.Size = new System.Drawing.Size(72, 21);
			this.TypeBox.TabIndex = 2;
			this.TypeBox.SelectedIndexChanged += new System.EventHandler(this.Condition_Changed);
			// 
			// ValueBox
			// 
			this.ValueBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.ValueBox.Location = new System.Drawing.Point(336, 2);
			this.ValueBox.Name = "ValueBox";
			this.ValueBox.Size = new System.Drawing.Size(302, 21);
			this.ValueBox.TabIndex = 3;
			this.ValueBox.TextChanged += new System.EventHandler(this.Condition_Changed);
			this.ValueBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValueBox_Validating);
			// 
			// AddButton
			// 
			this.AddButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.AddButton.Location = new System.Drawing.Point(656, 1);
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(24, 22);
			this.AddButton.TabIndex = 4;
			this.AddButton.Text = "+";
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// RemoveButton
			// 
			this.RemoveButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.RemoveButton.Location = new System.Drawing.Point(682, 1);
			this.RemoveButton.Name = "RemoveButton";
			this.RemoveButton.Size = new System.Drawing.Size(24, 22);
			this.RemoveButton.TabIndex = 5;
			this.RemoveButton.Text = "-";
			this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
			// 
			// ValueError
			// 
			this.ValueError.ContainerControl = this;
			// 
			// SearchConditionGroup
			// 
			this.Controls.Add(this.NotBox);
			this.Controls.Add(this.FieldBox);
			this.Controls.Add(this.TypeBox);
			this.Controls.Add(this.ValueBox);
			this.Controls.Add(this.AddButton);
			this.Controls.Add(this.RemoveButton);
			this.Name = "SearchConditionGroup";
			this.Size = new System.Drawing.Size(710, 24);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the fields of the protocols in use on the given layer, the ones all packets have
		/// first; false when there are none.
		/// </summary>
		public bool SetWrapper(ProtocolWrapper wrapper, Int32 layer)
		{
			Wrapper = wrapper;
			Layer = layer;
			Updating = true;
			// The previous choice is kept across a refresh when the new layer still has that
			// field; otherwise the first field is chosen.
			string selected = FieldBox.SelectedItem as string;
			FieldBox.Items.Clear();
			ArrayList names = new ArrayList(wrapper.GetGlobalFieldNames(layer));
			names.AddRange(wrapper.GetAllFieldNames(layer));
			// Global names come first, then the rest; duplicates and the wrapper's own columns are
			// skipped.
			foreach (string name in names)
				if (Array.IndexOf(WrapperColumns, name) < 0 && !FieldBox.Items.Contains(name))
					FieldBox.Items.Add(name);
			if (selected != null && FieldBox.Items.Contains(selected))
				FieldBox.SelectedItem = selected;
			else if (FieldBox.Items.Count > 0)
				FieldBox.SelectedIndex = 0;
			// This runs even when the field is unchanged, so the value resets to the first known
			// value or to 0.
			FillKnownValues();
			Updating = false;
			return FieldBox.Items.Count > 0;
		}

		/// <summary>
		/// The condition as shown; a typed value that does not parse is refused first.
		/// </summary>
		public ProtocolInterface.SearchConditions GetCondition()
		{
			// Parses text that may still be in the box without a Validating event having fired.
			AcceptTypedValue();
			ProtocolInterface.SearchConditions condition = new ProtocolInterface.SearchConditions();
			condition.FieldName = FieldBox.SelectedItem == null ? "" : (string)FieldBox.SelectedItem;
			condition.Type = (ProtocolInterface.SearchType)TypeBox.SelectedIndex;
			condition.Negate = NotBox.Checked;
			condition.Value = AcceptedValue;
			condition.Sign = AcceptedSign;
			condition.ValueID = AcceptedValueID;
			return condition;
		}

		/// <summary>
		/// Offers the known values of the selected field and starts the value at the first of them
		/// (or 0).
		/// </summary>
		private void FillKnownValues()
		{
			ValueBox.Items.Clear();
			ProtocolInterface.FieldInformation info = FieldInfo();
			if (info != null)
				ValueBox.Items.AddRange(info.KnownValues);
			if (ValueBox.Items.Count > 0)
				ValueBox.SelectedIndex = 0;
			else
				ValueBox.Text = "0";
			AcceptTypedValue();
		}

		private ProtocolInterface.FieldInformation FieldInfo()
		{
			if (Wrapper == null || FieldBox.SelectedItem == null)
				return null;
			return Wrapper.GetFieldType((string)FieldBox.SelectedItem, Layer);
		}

		private ProtocolInterface.DisplayTypes DisplayFormat()
		{
			if (Wrapper == null || FieldBox.SelectedItem == null)
				return ProtocolInterface.DisplayTypes.DECIMAL;
			return Wrapper.GetDisplayFormat((string)FieldBox.SelectedItem, Layer);
		}

		private ProtocolInterface.FieldInformation.KnownValueType FindKnownValue(int id)
		{
			foreach (ProtocolInterface.FieldInformation.KnownValueType known in ValueBox.Items)
				if (known.ID == id)
					return known;
			return null;
		}

		private string FormatValue(UInt64 value, int sign)
		{
			// Examples: 255 in hex gives "FF"; 5 in binary gives "101"; 5 with sign -1 in decimal
			// gives "-5". Hex and binary drop the sign. The long cast keeps the 64-bit pattern, so
			// the binary digits match the unsigned value.
			switch (DisplayFormat())
			{
				case ProtocolInterface.DisplayTypes.HEX:
					return value.ToString("X");
				case ProtocolInterface.DisplayTypes.BINARY:
					return Convert.ToString((long)value, 2);
				default:
					return (sign < 0 ? "-" : "") + value.ToString();
			}
		}

		/// <summary>
		/// Takes the text of the value box: a known value's name, or a number in the field's
		/// display format (hexadecimal, binary, or decimal with an optional minus sign). Anything
		/// else is refused: the box shows the last accepted value again. Returns false on refusal.
		/// </summary>
		private bool AcceptTypedValue()
		{
			string text = ValueBox.Text.Trim();
			// Known names match without regard to case; the first match wins and always has sign
			// 1.
			foreach (ProtocolInterface.FieldInformation.KnownValueType known in ValueBox.Items)
			{
				if (String.Compare(known.Name, text, true) == 0)
				{
					Accept(known.Name, known.Number, 1, known.ID);
					return true;
				}
			}
			ProtocolInterface.DisplayTypes format = DisplayFormat();
			string message;
			try
			{
				switch (format)
				{
					case ProtocolInterface.DisplayTypes.HEX:
						message = "Enter a hexadecimal value";
						if (GlobalFunctions.ValueIsHex(text))
						{
							// Example: "1F" gives 31. More than 16 hex digits make Convert throw
							// OverflowException, which is caught below.
							Accept(text, Convert.ToUInt64(text, 16), 1, -1);
							return true;
						}
						break;
					case ProtocolInterface.DisplayTypes.BINARY:
						message = "Enter a binary value";
						if (GlobalFunctions.ValueIsBin(text))
						{
							Accept(text, Convert.ToUInt64(text, 2), 1, -1);
							return true;
						}
						break;
					// Only known names are valid here, and none matched above.
					case ProtocolInterface.DisplayTypes.USER_DEFINED:
						message = "Choose one of the known values";
						break;
					default:
						message = "Enter a decimal value";
						// "-12" gives digits "12", value 12 and sign -1. The accepted text keeps
						// the minus so it shows again on refusal.
						bool negative = text.StartsWith("-");
						string digits = negative ? text.Substring(1) : text;
						if (GlobalFunctions.ValueIsDec(digits))
						{
							Accept(text, UInt64.Parse(digits), negative ? -1 : 1, -1);
							return true;
						}
						break;
				}
			}
			catch (OverflowException)
			{
				// For example, UInt64.Parse("18446744073709551616") is one more than the largest
				// value.
				message = "The value is too large";
			}
			// Setting the flag stops the reverted text from raising ChangedConditionEvent.
			// Restoring it rather than clearing it keeps a caller that set it (such as the
			// constructor) muted.
			bool updating = Updating;
			Updating = true;
			ValueBox.Text = AcceptedText;
			Updating = updating;
			// The error mark stays until a later Accept clears it.
			ValueError.SetError(ValueBox, message + ": \"" + text + "\" was not taken");
			return false;
		}

		private void Accept(string text, UInt64 value, int sign, int valueID)
		{
			AcceptedText = text;
			AcceptedValue = value;
			AcceptedSign = sign;
			AcceptedValueID = valueID;
			ValueError.SetError(ValueBox, "");
		}

		private void ValueBox_Validating(object sender, CancelEventArgs e)
		{
			AcceptTypedValue();
		}

		private void FieldBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (Updating)
				return;
			// The flag hides the value changes during the refill, so exactly one
			// ChangedConditionEvent follows a field change.
			Updating = true;
			FillKnownValues();
			Updating = false;
			Condition_Changed(sender, e);
		}

		private void Condition_Changed(object sender, EventArgs e)
		{
			if (!Updating && ChangedConditionEvent != null)
				ChangedConditionEvent(this, EventArgs.Empty);
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			// The sender is the row, not the button, so the owner knows which row to act on.
			if (AddConditionEvent != null)
				AddConditionEvent(this, EventArgs.Empty);
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			if (RemoveConditionEvent != null)
				RemoveConditionEvent(this, EventArgs.Empty);
		}
	}
}

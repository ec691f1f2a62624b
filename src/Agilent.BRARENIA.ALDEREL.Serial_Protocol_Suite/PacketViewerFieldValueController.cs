/*
 * Lets the user edit either one field value or the direction of a packet shown in a packet viewer,
 * and writes the result back through a ProtocolWrapper. A viewer click handler loads the chosen
 * item into currentEditField and shows either the field edit panel or the direction combo box. The
 * Set button, a known-value pick or a direction pick then calls setCurrentFieldValue, which
 * converts the entry, writes it to the wrapper and may raise a change event. The wrapper's
 * DataChangedEvent reloads the open item, and ignoreSelectedIndexChangedEvents keeps selections
 * made during a load from being written back. Until SetWrapper supplies a wrapper, clicks only
 * leave the control disabled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using System.Text.RegularExpressions;

using Agilent.BRARENIA.ALDEREL.Components;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class PacketViewerFieldValueController : GroupBox, AnalyzerControl
	{
		/// <summary>
		/// Level argument passed to GetDirection and SetDirection, so a direction is always read
		/// and written at the same level.
		/// </summary>
		public const int LEVEL = 1;

		public class FieldValueChangedArgs : EventArgs
		{
			/// <summary>
			/// Position of the clicked field, passed on to subscribers so they can locate the
			/// changed field.
			/// </summary>
			private PacketViewer.FieldPosition fieldposition;
			public PacketViewer.FieldPosition FieldPosition
			{
				get {return fieldposition;}
			}

			public FieldValueChangedArgs(PacketViewer.FieldPosition fp)
			{
				fieldposition = fp;
			}
		}
		public class DirectionValueChangedArgs : EventArgs
		{
			/// <summary>
			/// Packet number of the changed direction, stored as ulong although the controller
			/// passes a uint.
			/// </summary>
			private ulong packetNr;
			public ulong PacketNr
			{
				get {return packetNr;}
			}

			public DirectionValueChangedArgs(ulong pnr)
			{
				packetNr = pnr;
			}

		}
		/// <summary>
		/// Snapshot of the item being edited, taken when a field or direction is clicked; Value
		/// keeps the text loaded at that time so a later write can be compared against it.
		/// </summary>
		private class EditFieldInformation
		{
			public string Name = null;
			public uint PacketNr = 0;
			public ulong FieldID = 0;
			public int Layer = 0;
			public string Value = null;
			public ProtocolInterface.FieldInformation FieldInfo = null;
			/// <summary>
			/// Set only for direction entries, which have FieldID 0, layer 1 and no FieldInfo, so
			/// code that reads FieldInfo must check this flag first.
			/// </summary>
			public bool isDirection = false;

			public EditFieldInformation(string name, uint packetNr, ulong fieldID, int layer, string val, ProtocolInterface.FieldInformation fieldInfo)
			{
				this.Name = name;
				this.PacketNr = packetNr;
				this.FieldID = fieldID;
				this.Layer = layer;
				this.Value = val;
				this.FieldInfo = fieldInfo;
			}
		}

		const String CBFIELDVALUE_OTHER_ITEM = "Enter value -->";
		const String CBFIELDVALUE_DONTCARE_ITEM = "Don\'t care";

		#region Public Properties

		public ProtocolWrapper CurrentProtocolWrapper
		{
			get { return currentWrapper; }
		}

		public bool ExerciserMode
		{
			set { exerciserMode = value; }
			get { return exerciserMode; }
		}

		#endregion

		#region private members

		private ProtocolWrapper currentWrapper = null;
		private bool exerciserMode = false;
		/// <summary>
		/// Null whenever nothing is open, after a successful Set, after ClearValues and after
		/// SetWrapper; setCurrentFieldValue refuses to write while it is null.
		/// </summary>
		private EditFieldInformation currentEditField = null;
		/// <summary>
		/// Last clicked field position, reused to reload the field on data changes and as the
		/// argument of fieldValueChanged.
		/// </summary>
		PacketViewer.FieldPosition fieldposition;
		private FieldEditPanel ep_FieldValue;
		public System.Windows.Forms.Button b_FieldEditSet;
		#endregion

		#region constructor
		public PacketViewerFieldValueController()
		{
			// The delegate is created once and kept so that SetWrapper can remove this exact
			// instance from an old wrapper with -=.
			this._wrapper_DataChangedEventHandler = new ProtocolWrapper.DataChangedEventHandler(this.wrapper_DataChangedEventHandler);

			currentWrapper = null;

			ep_FieldValue = new FieldEditPanel();
			ep_FieldValue.DisplayCodingChanged += new EventHandler(ep_FieldValue_DisplayCodingChanged);
			ep_FieldValue.KnownValueSelectionChanged += new FieldEditPanel.KnownValueSelectionChangedEventHandler(ep_FieldValue_KnownValueSelectionChanged);

			b_FieldEditSet = new System.Windows.Forms.Button();

			Panel panel1 = new Panel();
			panel1.Dock = DockStyle.Fill;

			panel1.DockPadding.Left = 1;
			panel1.DockPadding.Right = 1;
			panel1.DockPadding.Top = 1;
			panel1.DockPadding.Bottom = 1;
			this.Controls.Add(panel1);

			this.Size = new System.Drawing.Size(370, 40);

			// The edit panel and the direction combo box share the same location; the click
			// handlers make exactly one of them visible at a time.
			ep_FieldValue.Location = new System.Drawing.Point(5, 0);
			ep_FieldValue.Dock = DockStyle.None;
			ep_FieldValue.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
			cb_Direction.Location = new System.Drawing.Point(5, 0);
			cb_Direction.Dock = DockStyle.None;
			cb_Direction.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
			cb_Direction.Visible = false;
			b_FieldEditSet.Location = new System.Drawing.Point(300, 0);
			b_FieldEditSet.Name = "b_FieldEditSet";
			b_FieldEditSet.Size = new System.Drawing.Size(60, 20);
			b_FieldEditSet.TabIndex = 0;
			b_FieldEditSet.Text = "Set";
			b_FieldEditSet.Dock = DockStyle.None;
			b_FieldEditSet.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

			panel1.Controls.AddRange( new System.Windows.Forms.Control[] { ep_FieldValue, cb_Direction, this.b_FieldEditSet});
			this.b_FieldEditSet.Click += new EventHandler(this.buFieldEditSet_Click);
			cb_Direction.SelectedIndexChanged += new EventHandler(this.cb_Direction_SelectedIndexChanged);

			// The control stays disabled until a click loads an item from an attached wrapper.
			this.Enabled = false;
			this.setDefaultCaption();
		}

		#endregion

		#region private functions

		private void setDefaultCaption()
		{
			this.Text = "";
		}

		/// <summary>
		/// Depth-first search that returns the node itself when its ID matches, else the first
		/// match found among its children in order, else null. Example: root 1 with children 2
		/// (holding child 5) and 3; searching for 5 visits 1, then 2, then 5 and never reaches 3.
		/// </summary>
		private DataTransport findField(DataTransport data, ulong fieldID)
		{
			DataTransport dt = null;

			if (data.ID == fieldID)
			{
				dt = data;
			}
			else if (data.ChildElems != null)
			{
				foreach (DataTransport child in data.ChildElems)
				{
					dt = findField(child, fieldID);;
					if (dt != null)
					{
						break;
					}
				}
			}

			return dt;
		}

        #endregion

        #region event functions
        /// <summary>
        /// Loads the clicked field into the edit panel: reads its current value and type from the
        /// wrapper, applies the saved display format and the field's node from the packet tree,
        /// then enables the control.
        /// </summary>
        public void packetviewer_FieldClicked(Object sender, PacketViewer.FieldPosition fp)
        {
            ep_FieldValue.Visible = true;
            cb_Direction.Visible = false;

            try
            {
                this.SuspendLayout();
                // Raised for the whole load so selections made by the panel while it is filled are
                // not written back; the finally block clears it again.
                this.ignoreSelectedIndexChangedEvents = true;

                if (currentWrapper == null)
                {
                    this.setDefaultCaption();
                    this.Enabled = false;
                    ResumeLayout(false);
                    return;
                }
                // Stored before anything can fail so later refreshes and fieldValueChanged use
                // this position.
                this.fieldposition = fp;
                string val = currentWrapper.GetField(fp.PacketIdx, fp.FieldID);
                ProtocolInterface.FieldInformation fInfo = currentWrapper.GetFieldType(fp.FieldID);

                this.Text = fp.Name;
                currentEditField = new EditFieldInformation(fp.Name, fp.PacketIdx, fp.FieldID, fp.Layer, val, fInfo);

                try
                {
                    // Setting Format for HDL Value display
                    this.ep_FieldValue.FieldInfo = fInfo;
                    // If the wrapper returns no field type, this throws the NullReferenceException
                    // caught below, and the control is left disabled with an empty caption.
                    this.ep_FieldValue.SignificantBits = (int)fInfo.Length;

                    // Setting Format for known values display
                    ProtocolInterface.DisplayTypes dt = currentWrapper.GetDisplayFormat(fp.Name, fp.Layer);
                    // DECIMAL maps to DEC and HEX to HEX; BINARY and any other display type fall
                    // back to BIN.
                    switch (dt)
                    {
                        case ProtocolInterface.DisplayTypes.DECIMAL:
                            ep_FieldValue.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.DEC;
                            break;
                        case ProtocolInterface.DisplayTypes.HEX:
                            ep_FieldValue.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
                            break;
                        case ProtocolInterface.DisplayTypes.BINARY:
                        default:
                            ep_FieldValue.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
                            break;
                    }

                    ep_FieldValue.Field = this.findField(this.currentWrapper.GetPacket(fp.PacketIdx, fp.Layer), fp.FieldID);
                    // The Set button is enabled only when no known value is selected, since
                    // picking a known value writes it at once through
                    // ep_FieldValue_KnownValueSelectionChanged.
                    if (this.ep_FieldValue.SelectedKnownValue != null)
                    {
                        b_FieldEditSet.Enabled = false;
                    }
                    else
                    {
                        b_FieldEditSet.Enabled = true;
                    }
                    this.Enabled = true;

                }
                catch (System.NullReferenceException)
                {
                    this.setDefaultCaption();
                    this.Enabled = false;
                    ResumeLayout(false);
                    return;
                }
            }
            finally
            {
                this.ignoreSelectedIndexChangedEvents = false;
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Loads a packet's direction into the combo box and selects the matching entry; the three
        /// items must stay in this order and spelling, because setCurrentFieldValue maps the
        /// selected text back to a direction.
        /// </summary>
        public void packetViewer_DirectionClickHandler(Object sender, uint packetIdx)
        {
            try
            {
                this.SuspendLayout();
                // Setting SelectedIndex below raises SelectedIndexChanged; with this flag set the
                // handler returns without writing the direction back to the wrapper.
                this.ignoreSelectedIndexChangedEvents = true;
                ep_FieldValue.Visible = false;
                cb_Direction.Visible = true;

                if (currentWrapper == null)
                {
                    this.setDefaultCaption();
                    this.Enabled = false;
                    return;
                }
                ProtocolInterface.Direction dir = currentWrapper.GetDirection(packetIdx, LEVEL);

                this.Enabled = true;
                this.Text = "Direction";
                currentEditField = new EditFieldInformation("Direction", packetIdx, 0, 1, null, null);
                currentEditField.isDirection = true;
                cb_Direction.Items.Clear();
                cb_Direction.Items.Add("Upstream");
                cb_Direction.Items.Add("Downstream");
                cb_Direction.Items.Add("Both");
                switch (dir)
                {
                    case ProtocolInterface.Direction.DIR_UPSTREAM:
                        // Value takes the item text so setCurrentFieldValue can tell whether the
                        // user picked a different entry. For any direction outside the three
                        // cases, nothing is selected and Value stays null.
                        currentEditField.Value = cb_Direction.Items[0].ToString();
                        cb_Direction.SelectedIndex = 0;
                        break;
                    case ProtocolInterface.Direction.DIR_DOWNSTREAM:
                        currentEditField.Value = cb_Direction.Items[1].ToString();
                        cb_Direction.SelectedIndex = 1;
                        break;
                    case ProtocolInterface.Direction.DIR_BOTH:
                        currentEditField.Value = cb_Direction.Items[2].ToString();
                        cb_Direction.SelectedIndex = 2;
                        break;
                }
            }
            finally
            {
                ignoreSelectedIndexChangedEvents = false;
                this.ResumeLayout(true);

            }
        }
        /// <summary>
        /// Writes the open item to the wrapper and returns true on success. It returns false
        /// without writing when nothing is open, when the panel rejects the entry, or when an
        /// ArgumentException is shown to the user as an invalid value.
        /// </summary>
        private bool setCurrentFieldValue()
        {
            if ((currentEditField == null) || (currentWrapper == null))
            {
                this.Enabled = false;
                setDefaultCaption();
                return false;
            }

            this.SuspendLayout();
            string newval = null;
            bool retVal = false;
            try
            {
                if (currentEditField.isDirection == true)
                {
                    ProtocolInterface.Direction dir = ProtocolInterface.Direction.DIR_BOTH;

                    // Any text other than Upstream or Downstream keeps the default DIR_BOTH.
                    if (cb_Direction.SelectedItem.ToString() == "Upstream")
                    {
                        dir = ProtocolInterface.Direction.DIR_UPSTREAM;
                    }
                    else if (cb_Direction.SelectedItem.ToString() == "Downstream")
                    {
                        dir = ProtocolInterface.Direction.DIR_DOWNSTREAM;
                    }

                    // SetDirection raises DataChangedEvent, which loads the direction again into a
                    // new currentEditField, so the loaded value is compared before the write.
                    bool changed = currentEditField.Value != cb_Direction.SelectedItem.ToString();
                    currentWrapper.SetDirection(
                        currentEditField.PacketNr,
                        LEVEL,
                        dir);
                    // The event and the reload of the direction happen only when the selection
                    // differed from the loaded text and at least one handler is attached.
                    if (changed && (directionValueChanged != null))
                    {
                        directionValueChanged(this, new DirectionValueChangedArgs(currentEditField.PacketNr));
                        packetViewer_DirectionClickHandler(this, currentEditField.PacketNr);
                    }
                    retVal = true;
                }
                else
                {
                    byte[] newBinVal = null;

                    if (!ep_FieldValue.ValidateValue())
                    {
                        return false;
                    }
                    newval = ep_FieldValue.BinaryValue;

                    if (newval != null)
                    {

                        int bits = ep_FieldValue.SignificantBits;
                        bool[] maskVal = new bool[bits];
                        bool[] mask2Val = new bool[bits];

                        // The text is converted three times at the field's bit width: into the
                        // value bits and into the masks built from its 'X' and 'Y' characters,
                        // which are passed to the wrapper together.
                        newBinVal = GlobalFunctions.BinStringToBitArray(newval, (ushort)bits);
                        maskVal = GlobalFunctions.BinStringToMaskArray(newval, 'X', (ushort)bits);
                        mask2Val = GlobalFunctions.BinStringToMaskArray(newval, 'Y', (ushort)bits);

                        // Outside exerciser mode, a HEADER field is accepted only when every entry
                        // of its 'X' mask is true; for example a 4-bit "XXXX" passes, while "X0X1"
                        // throws and ends in the invalid-value message.
                        if (!ExerciserMode)
                        {
                            if (currentEditField.FieldInfo.Variability == ProtocolInterface.FieldVariability.HEADER)
                            {
                                foreach (bool bit in maskVal)
                                {
                                    if (!bit)
                                    {
                                        throw new ArgumentException("Field \"" + currentEditField.Name + "\" can only contain completely masked (" + 'X' + ") values!");
                                    }
                                }
                            }
                        }


                        this.currentWrapper.SetFieldValue(
                            currentEditField.FieldID, currentEditField.PacketNr, currentEditField.Layer, newBinVal, maskVal, mask2Val);
                    }

                    // reset the vaalue if the new and old values are slightly different
                    // which just indicates, the here entered value was already modified by the wrapper
                    // trim '(' and ')' as the known values value may look like this
                    string expr = "^(.*\\()?" + Regex.Escape(currentEditField.Value) + "\\)?$";
                    // The loaded text either equals the entry or appears as its trailing "(...)"
                    // part; for example, with a loaded Value of "0011", both "0011" and "Ack
                    // (0011)" match, while "0110" raises fieldValueChanged and reloads the field.
                    if (!Regex.IsMatch(newval, expr) && !currentEditField.Value.Equals(newval))
                    {
                        // SOFT ERROR HANDLING
                        if (this.fieldValueChanged != null)
                        {
                            this.fieldValueChanged(this,
                                new FieldValueChangedArgs(fieldposition));
                        }
                        packetviewer_FieldClicked(this, fieldposition);
                    }
                    retVal = true;
                }
            }
            catch (ArgumentException ex)
            {
                // Both the HEADER mask check and argument errors from the conversion and write
                // calls end here, leaving the entry open so the user can correct it.
                string Caption = "Invalid Value!";
                string Message = "The entered value is invalid! (" + ex.Message + ")";
                MessageBox.Show(Form.ActiveForm, Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                retVal = false;
            }
            finally
            {
                this.ResumeLayout();
            }
            return retVal;
        }

		#endregion

		#region event handlers

		public event fieldValueChangedEventHandler fieldValueChanged;

        /// <summary>
        /// After a successful write the control returns to its empty, disabled state with the edit
        /// panel showing; after a failure the entry stays as typed.
        /// </summary>
        private void buFieldEditSet_Click(Object sender, EventArgs e)
        {
            if (this.setCurrentFieldValue())
            {
                ep_FieldValue.Visible = true;
                cb_Direction.Visible = false;

                this.Enabled = false;
                this.setDefaultCaption();

                ep_FieldValue.Clear();
                currentEditField = null;
            }
        }
		public delegate void fieldValueChangedEventHandler(Object sender, PacketViewerFieldValueController.FieldValueChangedArgs e);

		public event directionValueChangedEventHandler directionValueChanged;
		public delegate void directionValueChangedEventHandler(object sender, PacketViewerFieldValueController.DirectionValueChangedArgs e);

        /// <summary>
        /// A direction choice is written as soon as it is selected, so the Set button is disabled
        /// for it; selections made during a load are skipped.
        /// </summary>
        private void cb_Direction_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (currentEditField.isDirection == true)
            {
                if (this.ignoreSelectedIndexChangedEvents == true)
                {
                    return;
                }
                b_FieldEditSet.Enabled = false;
                this.setCurrentFieldValue();
            }
        }

        #endregion

        #region public functions

        /// <summary>
        /// Returns the control to its empty, disabled state and drops the open item, so no write
        /// can occur until the next click.
        /// </summary>
        public void ClearValues()
        {
            this.Enabled = false;
            setDefaultCaption();
            ep_FieldValue.Clear();
            cb_Direction.Items.Clear();
            currentEditField = null;
        }
		#endregion

		#region AnalyzerControl interface
		/// <summary>
		/// Function is not used.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void SendEvent(Object sender, AnalyzerControlEventArgs e)
		{
		}

		/// <summary>
		/// Function is not used.
		/// </summary>
		public event AnalyzerControlEventHandler AnalyzerControlEvent;

		/// <summary>
		/// Detaches from the previous wrapper so its data changes no longer reload this control,
		/// attaches to the new one and drops the open item so it is never written into the new
		/// wrapper.
		/// </summary>
		public void SetWrapper(ProtocolWrapper wrapper)
		{
			if (this.currentWrapper != null)
			{
				this.currentWrapper.DataChangedEvent -= _wrapper_DataChangedEventHandler;
			}
            this.currentWrapper = wrapper;
			this.currentWrapper.DataChangedEvent += _wrapper_DataChangedEventHandler;
            this.currentEditField = null;
            this.Enabled = false;
		}

        /// <summary>
        /// The setter ignores its value and the getter always returns 1.0.
        /// </summary>
        public float ScaleFactor
        {
            set { }
            get { return 1.0F; }
        }

		/// <summary>
		/// Function is not used.
		/// </summary>
		/// <returns>false</returns>
		public bool Print(Graphics graph, int x, int y, int width, int height, PacketExpansionType pExpansion)
		{
			return false;
		}

		/// <summary>
		/// Function is not used.
		/// </summary>
		public void SetPrintRange(uint firstPacket, uint lastPacket)
		{
		} 

		/// <summary>
		/// Function is not used.
		/// </summary>
		/// <returns>Returns an Emtpy Hashtable.</returns>
		public Hashtable GetSettings()
		{
			return new Hashtable();
		}

        public void SetSettings(Hashtable settings)
        {
        }

        private Hashtable _settings = new Hashtable();
        private bool ignoreSelectedIndexChangedEvents = false;
		private ComboBox cb_Direction = new ComboBox();

		
		/// <summary>
		/// Function is not used.
		/// </summary>
		/// <returns>The Control itself.</returns>
		public Control GetControl()
		{
			return this;
		}

		#endregion

		#region ProtocolWrapper.IPacketViewer implementatation
		private ProtocolWrapper.DataChangedEventHandler _wrapper_DataChangedEventHandler = null;
		/// <summary>
		/// Data changes while the control is disabled, or from any other wrapper, are ignored.
		/// </summary>
		public void wrapper_DataChangedEventHandler(Object sender, uint packetIdx)
		{
			// Refreshes only for the attached wrapper, and only while a field is open. It reloads
			// the open direction, or else the last clicked position.
			if (sender == this.currentWrapper &&
				this.Enabled)
			{
				if (this.currentEditField != null && this.currentEditField.isDirection)
				{
					this.packetViewer_DirectionClickHandler(this, this.currentEditField.PacketNr);
				}
				else
				{
					// refresh the field values
					this.packetviewer_FieldClicked(this, this.fieldposition);
				}
			}
		}
		#endregion

        #region event handlers
        /// <summary>
        /// Saves the coding chosen in the panel as the display format for this field name and
        /// layer, which the next field click reads back with GetDisplayFormat; any other coding is
        /// saved as BINARY.
        /// </summary>
        private void ep_FieldValue_DisplayCodingChanged(object sender, EventArgs e)
        {
            ProtocolInterface.DisplayTypes type = ProtocolInterface.DisplayTypes.BINARY;
            switch (ep_FieldValue.DisplayCoding)
            {
                case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
                    type = ProtocolInterface.DisplayTypes.DECIMAL;
                    break;
                case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
                    type = ProtocolInterface.DisplayTypes.BINARY;
                    break;
                case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
                    type = ProtocolInterface.DisplayTypes.HEX;
                    break;
            }
            currentWrapper.SetDisplayFormat(this.currentEditField.Name, type, this.currentEditField.Layer);
        }

        /// <summary>
        /// Picking a KnownValueComboBoxItem writes it at once and disables Set, unless a load is in
        /// progress; any other item re-enables Set for a manual entry.
        /// </summary>
        private void ep_FieldValue_KnownValueSelectionChanged(object sender, FieldEditPanel.KnownValueSelectionChangedEventArgs e)
        {
            if (sender == ep_FieldValue)
            {
                if (e.SelectedItem is TallalorPacketTableRow.KnownValueComboBoxItem)
                {
                    // "don\'t care"
                    b_FieldEditSet.Enabled = false;
                    if (!ignoreSelectedIndexChangedEvents)
                    {
                        this.setCurrentFieldValue();
                    }
                }
                else
                {
                    b_FieldEditSet.Enabled = true;
                }
            }           
        }


        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
    /// <summary>
    /// A TextBox that can display a numeric value in binary presentation,
    /// hexadecimal presentation or decimal presentation.
    /// In binary presentation it can display Bits and Masks.
    /// In hexadecimal or decimal presentation it can display Masks.
    /// It counts the significant Bits to store numeric Values.
    /// It holds its Value as a binary string that is zero padded to the number of significant Bits.
    /// </summary>
	public class NumericValueTextBox : TextBox
	{
        //*********
        //variables
        //*********
        //constants
        //---------
        /// <summary>
        /// string with chars that are valid for binary values.
        /// </summary>
        private const string validBinCharString = "01";

        /// <summary>
        /// string with chars that are valid for hex values.
        /// </summary>
        private const string validHexCharString = "0123456789abcdefABCDEF";

        /// <summary>
        /// string with chars that are valid for decimal values.
        /// </summary>
        private const string validDecCharString = "0123456789";

        /// <summary>
        /// The string that is presented in the header of the warning message
        /// </summary>
        private const string FORMAT_EXCEPTION_HEADER = "Invalid input!";

        //events
        //------
        private EventHandler _ValueChanged;
        /// <summary>
        /// occures when stored numeric value has changed.
        /// </summary>
        [Description("occures when stored numeric value has changed")]
        [Category("Property Changed")]
        public event EventHandler ValueChanged
        {
            add
            {
                _ValueChanged += value;
            }
            remove
            {
                _ValueChanged -= value;
            }
        }

        private EventHandler _DisplayCodingChanged;
        public event EventHandler DisplayCodingChanged
        {
            add
            {
                _DisplayCodingChanged += value;
            }
            remove
            {
                _DisplayCodingChanged -= value;
            }
        }

        //other
        //-----
        /// <summary>
        /// used internally to store the binary value of the numeric value.
        /// </summary>
		private string _bintext = "0";

        /// <summary>
        /// normal mask array
        /// </summary>
        private bool[] _normalMaskArray = null;

        /// <summary>
        /// dynamic mask array
        /// </summary>
        private bool[] _dynamicMaskArray = null;

        /// <summary>
        /// stores the presentation format in which the binary value is displayed.
        /// </summary>
        private NUMERIC_VALUE_TEXTBOX_CODING _displaycoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;

        /// <summary>
        /// stores whether or not entered masked characters should be handled.
        /// </summary>
        private bool _supportsMaskChars = false;

        /// <summary>
        /// temp stores the value befor the user input
        /// </summary>
        private string oldValue;

        /// <summary>
        /// stores weither the pressed enter key already generates a validation process binding this component to a child field
        /// </summary>
        private bool pressedenter = false;

        /// <summary>
        /// used internally to store the count of significant bits of the numeric value.
        /// </summary>
        private int _significantBits = 32;

        /// <summary>
        /// used to delete and add double click event handler from and to the component
        /// </summary>
        private EventHandler doubleClickHandler = null;

		//******************
		//design time or rt?
		//******************
        /// <summary>
        /// designer constructor. calls constructor in design time.
        /// </summary>
        public NumericValueTextBox()
        {
            //set defaults and register event handlers.
            DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
            Value = "0";
            pressedenter = false;
            Leave += new EventHandler(this_leave);
            Enter += new EventHandler(this_enter);
            doubleClickHandler = new EventHandler(this_double_click);
            DoubleClick += doubleClickHandler;
        }

        //*****************
        //redisplay control
        //*****************
        /// <summary>
        /// redisplay the control;
        /// </summary>
        private void redisplay()
        {
            //set display string.
            string displaystring = GetDisplayString(_bintext, _normalMaskArray, _dynamicMaskArray, _supportsMaskChars, _displaycoding, _significantBits);
            base.Text = displaystring;
        }

        //*****************************************
        //occurs when the control looses the focus.
        //*****************************************
        private void this_leave(object sender, System.EventArgs e)
        {
            // When the focus leaves because Enter was pressed, ValidateValue has already handled
            // this input, so it is skipped here to avoid a second check and message.
            if (!pressedenter)
            {
                if (try_decode_value_and_store(Value))
                {
                    if (oldValue != Value)
                    {
                        if (_ValueChanged != null)
                            _ValueChanged(this, new EventArgs());
                    }
                }
                else
                {
                    MessageBox.Show(createErrorMessage(Value), FORMAT_EXCEPTION_HEADER);
                    try
                    {
                        // The value from before editing is restored. If it no longer decodes, for
                        // example after SignificantBits or the coding changed, the control falls
                        // back to "0" instead of throwing out of the Leave event.
                        Value = oldValue;
                    }
                    catch (Exception)
                    {
                        Value = "0";
                    }
                }
            }
        }
        private void this_enter(object sender, EventArgs e)
        {
            if (!pressedenter)
            {
                oldValue = Value;
            }
            // The flag is cleared on every Enter event. A fresh focus therefore gets a new
            // snapshot only if Enter did not cause the focus change.
            pressedenter = false;
        }

        public bool ValidateValue()
        {
            if (try_decode_value_and_store(Value))
            {
                if (oldValue != Value)
                {
                    // The baseline moves up only after a validated change, so a later Leave or
                    // Escape compares against, and goes back to, this accepted value.
                    oldValue = Value;
                    if (_ValueChanged != null)
                        _ValueChanged(this, new EventArgs());
                }
                return true;
            }
            else
            {
                MessageBox.Show(createErrorMessage(Value), FORMAT_EXCEPTION_HEADER);
                SelectAll();
                return false;
            }
        }

        //*************************************************
        //manage the displayed dialog key (e.g. return, tab)
        //*************************************************
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch ((int)keyData)
            {
                case (int)Keys.Enter: // ENTER key handling
                    {
                        // This must be set before validating, so that a Leave caused by the
                        // validation dialog does not check the same input again.
                        pressedenter = true;
                        //perform validation
                        ValidateValue();
                        return true;
                    }
                case (int)Keys.Back:   // BACK key handling
                    {
                        pressedenter = false;
                        int sstart = SelectionStart;
                        if (sstart > 0)
                        {
                            // Only decimal text really deletes a character. Bin and hex have a
                            // fixed width, so Backspace just moves the caret left and the digits
                            // are overwritten in place by the next key.
                            if (DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
                            {
                                //remove last char
                                string newstring = string.Copy(Value);
                                newstring = newstring.Remove(SelectionStart - 1, 1);
                                //set value
                                Value = newstring;
                            }
                            sstart--;
                        }
                        SelectionStart = sstart;
                        SelectionLength = 0;
                        return true;
                    }
                case (int)Keys.Tab: //TAB handling 
                    {
                        return base.ProcessDialogKey(keyData);
                    }
                case (int)Keys.Escape: //ESCAPE handling
                    {
                        // Escape decodes and stores the pre-edit value again, undoing the edit
                        // without raising ValueChanged.
                        if (!try_decode_value_and_store(oldValue))
                        {
                            MessageBox.Show(createErrorMessage(oldValue), FORMAT_EXCEPTION_HEADER);
                            SelectAll();
                        }
                        return true;
                    }
                // Delete is swallowed so the fixed-width bin and hex text cannot lose characters.
                case (int)Keys.Delete:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            } // End switch
        }

        //********************************************
        // define which chars a actual input characters
        //********************************************
        protected override bool IsInputChar(char charCode)
        {
            //returning false means, there will be no receive of a WM_CHAR message!
            //so there will be no call of the function ProcessDialogChar.
            return false;
        }

        //**********************************
        //manage the entered dialog char key
        //**********************************
        /// <summary>
        /// overwritten from class control. used to perform special actions on entered keys.
        /// </summary>
        /// <param name="charCode">the entered character.</param>
        /// <returns>if dialog char was processed.</returns>
        protected override bool ProcessDialogChar(char charCode)
        {
            //set list of valid chars
            string validchars = "";
            switch (DisplayCoding)
            {
                case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
                    {
                        validchars = validBinCharString;
                        if (_supportsMaskChars)
                        {
                            // Both cases of the mask letter are allowed, and only 'X' can be
                            // typed. 'Y' and '$' appear only through display or assignment.
                            validchars += (('X').ToString()).ToLower();
                            validchars += (('X').ToString()).ToUpper();
                        } //else do nothing
                    } break;
                case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
                    {
                        validchars = validHexCharString;
                        if (_supportsMaskChars)
                        {
                            validchars += (('X').ToString()).ToLower();
                            validchars += (('X').ToString()).ToUpper();
                        } //else do nothing
                    } break;
                case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
                    {
                        validchars = validDecCharString;
                    } break;
            }

            //check if character is displayed dialog key
            if (validchars.IndexOf(charCode) != -1)
            {
                pressedenter = false;
                //get character pos
                int pos = SelectionStart;
                //get new value as char array
                char[] valuecharchange = Value.ToCharArray();
                //if pos is in range
                if (pos < valuecharchange.Length)
                {
                    //replace char
                    valuecharchange[pos] = charCode;
                    if (DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
                    {
                        // A masked decimal display is all '$', so the first typed digit replaces
                        // the whole text instead of overwriting one place.
                        if ((Value.IndexOf('X') != -1) || (Value.IndexOf('Y') != -1) || (Value.IndexOf('$') != -1))
                        {
                            valuecharchange = new char[] { charCode };
                        }
                        if (GlobalFunctions.DecStringToBinaryString(new string(valuecharchange)).Length > _significantBits)
                        {
                            Sound.PlayExclamation();
                            return true;
                        }
                    }
                    //set value
                    Value = new string(valuecharchange);
                    //go to next char
                    pos++;
                    if (pos >= Value.Length)
                    {
                        pos = Value.Length;
                    }
                    SelectionStart = pos;
                    SelectionLength = 0;
                }
                //if pos is maximum
                else if (DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC) //numeric entry
                {
                    string newvalue = Value + charCode;
                    if (DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
                    {
                        if ((Value.IndexOf('X') != -1) || (Value.IndexOf('Y') != -1) || (Value.IndexOf('$') != -1))
                        {
                            newvalue = "" + charCode;
                        }
                    }
                    //check length for max bits
                    if (GlobalFunctions.DecStringToBinaryString(newvalue).Length <= _significantBits)
                    {
                        //set value
                        Value = newvalue;
                    }
                    else
                    {
                        //play sound
                        Sound.PlayExclamation();
                    }
                    //set cursor
                    pos++;
                    if (pos >= Value.Length)
                    {
                        pos = Value.Length;
                    }
                    SelectionStart = pos;
                    SelectionLength = 0;
                }
                else
                {
                    //play sound, do nothing
                    Sound.PlayExclamation();
                }
                //mark as processed to stop default
                return true;
            }
            else
            {
                //play sound
                Sound.PlayExclamation();
                //mark as processed
                return true;
            }
        }

        /// <summary>
        /// saved value in binary string presentation (lowest significant Bits)
        /// </summary>
        internal string BinText
        {
            get
            {
                return _bintext;
            }
            set
            {
                // The stored bits are always padded or trimmed to SignificantBits so that mask and
                // hex positions line up. The control redisplays even when the bits are unchanged,
                // because the coding or the masks may have changed.
                string bits = GlobalFunctions.SetToBitLength(value, SignificantBits);
                if (_bintext == null || _bintext.CompareTo(bits) != 0)
                {
                    _bintext = bits;
                    redisplay();
                }
                else
                {
                    redisplay();
                }
            }
        }

        /// <summary>
        /// saved value (lowest significant Bits) in binary string presentation.
        /// </summary>
        public string BinaryValue
        {
            get
            {
                return BinText;
            }
            set
            {
                switch (DisplayCoding)
                {
                    case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
                        {
                            Value = value;
                        } break;
                    case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
                        {
                            Value = GlobalFunctions.BinStringToHexString(value);
                        } break;
                    case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
                        {
                            Value = GlobalFunctions.BinStringToDecString(value);
                        } break;
                }
                // Assigning in code sets the baseline, so a later Leave or Escape does not see it
                // as a user edit.
                oldValue = Value;
            }
        }

        /// <summary>
        /// saved value (lowest significant Bits) in binary byte array presentation.
        /// </summary>
        public byte[] BinaryValueArray
        {
            get
            {
                return GlobalFunctions.BinStringToBitArray(BinaryValue, SignificantBits);
            }
        }

        /// <summary>
        /// normal mask array
        /// </summary>
        public bool[] NormalMaskArray
        {
            get
            {
                return _normalMaskArray;
            }
            set
            {
                _normalMaskArray = value;
            }
        }

        /// <summary>
        /// dynamic mask array
        /// </summary>
        public bool[] DynamicMaskArray
        {
            get
            {
                return _dynamicMaskArray;
            }
            set
            {
                _dynamicMaskArray = value;
            }
        }

        /// <summary>
        /// sets the display format.
        /// </summary>
		[Description("the format the value is displayed (binary or hex)")]
        [Category("Appearance")]
		public NUMERIC_VALUE_TEXTBOX_CODING DisplayCoding
		{
			get
			{
				return _displaycoding;
			}
			set
			{
                // Decimal is limited to 64 bits. A control wider than 64 bits cannot switch to
                // decimal, and SignificantBits applies the same rule from the other side.
                if ((_significantBits > 64) && (value == NUMERIC_VALUE_TEXTBOX_CODING.DEC))
                {
                    throw new FormatException("Decimal format is limited to 64 bit");
                }
                else
                {
                    if (_displaycoding != value)
                    {
                        _displaycoding = value;
                        redisplay();
                        if (_DisplayCodingChanged != null)
                        {
                            _DisplayCodingChanged(this, new EventArgs());
                        }
                    }
                    else
                    {
                        //do nothing
                    }
                }
            }
        }

        /// <summary>
        /// sets/gets wether or not entered masked characters should be handled.
        /// </summary>
        public bool SupportsMaskChars
        {
            get
            {
                return _supportsMaskChars;
            }
            set
            {
                // Both mask arrays are reset to all false at the current width every time this is
                // set, even when the value is unchanged.
                _normalMaskArray = new bool[_significantBits];
                _dynamicMaskArray = new bool[_significantBits];
                _supportsMaskChars = value;
            }
        }

        /// <summary>
        /// sets/gets the value of the numeric value (lowest significant Bits) in the selected presentation format.
        /// </summary>
        [DefaultValue("0")]
        [Description("Value contained in the control (in binary or hex format)")]
        [Category("Appearance")]
        public string Value
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (!try_decode_value_and_store(value))
                {
                    throw new FormatException(createErrorMessage(value));
                }
            }
        }

        private string createErrorMessage(string invalidValue)
        {
            string hexdec = "";
            switch (DisplayCoding)
            {
                case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
                    hexdec = "binary";
                      break;
                case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
                    hexdec = "hexadecimal";
                      break;
                case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
                     hexdec = "decimal";
                      break;

            }
            return "\"" + invalidValue + "\" is not a valid number in " + hexdec + " format!";
        }

        private bool try_decode_value_and_store(string value)
        {
            //decode
            string decbin = string.Copy(BinText);
            // The decoder works on a copy of the current bits and reuses them wherever hex or
            // decimal masking keeps the existing bits. The stored value changes only on success,
            // although the masks are passed by reference.
            if (NumericValueTextBox.DecodeNumericValue(value, _supportsMaskChars, _displaycoding, _significantBits, ref decbin, ref _normalMaskArray, ref _dynamicMaskArray))
            {
                //save decoded value
                BinText = decbin;
                return true;
            }
            else
            {
                return false;
            }
        }



        /// <summary>
        /// sets/gets the count of significant Bits used to store a numeric value.
        /// </summary>
        [DescriptionAttribute("The significant bits used to store a numeric value")]
        [DefaultValue(32)]
        [Category("Appearance")]
		public int SignificantBits
		{
			get
			{
				return _significantBits;
			}
			set
			{
                // A width change resets the value to "0" and, when masks are supported, resizes
                // the masks and clears them. Setting it throws if "0" cannot be decoded.
                if ((value > 64)&& (DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC))
                {
                    throw new FormatException("Decimal Coding is limited to 64 bit");
                }
                else 
                {
                    _significantBits = value;
                    if (_supportsMaskChars)
                    {
                        _normalMaskArray = new bool[_significantBits];
                        _dynamicMaskArray = new bool[_significantBits];
                    }
                    // This assignment throws FormatException if the text does not decode in the
                    // current coding and width.
                    Value = "0";
                }
			}
		}

        /// <summary>
        /// sets/gets whether to Open calculator popup window on double-click
        /// </summary>
        [DefaultValue(true)]
        [DescriptionAttribute("Wether to open Calculator popup on double-click")]
        [Category("Appearance")]
        public bool CalculatorOpenOnDoubleClick
        {
            set
            {
                // The handler is removed first, so setting true repeatedly never attaches it
                // twice.
                this.DoubleClick -= doubleClickHandler;
                if (value)
                {
                    this.DoubleClick += doubleClickHandler;
                }
            }
        }

        private void this_double_click(object sender, EventArgs e)
        {
            ShowCalculator();
        }

        /// <summary>
        /// saved value as UINT32 (lowest significant Bits)
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("saved value as UINT32 (lowest significant Bits)")]
        public uint UInt32Value
        {
            get
            {
                //convert saved value as binary string to unsigned int32
                return Convert.ToUInt32(BinText, 2);
            }
            set
            {
                //convert entered uint32 to binary string
                BinText = UINT32ToBin(value);
                oldValue = Value;
            }
        }

        /// <summary>
        /// saved value as ULONG64 (lowest significant Bits)
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("saved value as ULONG64 (lowest significant Bits)")]
        public ulong ULong64Value
        {
            get
            {
                //convert saved value as binary string to unsigned int64
                return Convert.ToUInt64(BinText, 2);
            }
            set
            {
                //convert entered uint64 to binary string
                BinText = ULONG64ToBin(value);
                oldValue = Value;
            }
        }

        //*****************************************
        // function UINT32ToBin()
        // converts uint32 value to binary string.
        //*****************************************
        public static string UINT32ToBin(uint value)
        {
            string bin = "";
            // Always gives exactly 32 characters, most significant bit first. Example: 5 gives 29
            // zeros followed by "101".
            for (int i = 0; i < 32; i++)
            {
                if ((value & 1) == 1)
                {
                    bin = "1" + bin;
                }
                else
                {
                    bin = "0" + bin;
                }
                value >>= 1;
            }
            return bin;
        }
        public static string ULONG64ToBin(ulong value)
        {
            string bin = "";
            // Always gives exactly 64 characters, most significant bit first.
            for (int i = 0; i < 64; i++)
            {
                if ((value & 1) == 1)
                {
                    bin = "1" + bin;
                }
                else
                {
                    bin = "0" + bin;
                }
                value >>= 1;
            }
            return bin;
        }

        /// <summary>
        /// Show the calculator window
        /// </summary>
        public void ShowCalculator()
        {
            NumericValueTextBoxPopup popup = new NumericValueTextBoxPopup(this);
            Point anchorPoint = PointToScreen(new Point(0, this.Height));
            
            int y = 0;
            int x = 0;
            // Only the primary screen's working area is checked. The popup flips above the control
            // or aligns to its right edge when it would run past the bottom or right side.
            if ((anchorPoint.Y + popup.Height) > Screen.PrimaryScreen.WorkingArea.Height)
            {
                //will overrun down edge of the screen, move it up
                y = PointToScreen(new Point(0, -1 * popup.Height)).Y;
            }
            else
            {
                y = anchorPoint.Y;
            }
            if ((anchorPoint.X + popup.Width) > Screen.PrimaryScreen.WorkingArea.Width)
            {
                //will overrun right edge of the screen, move it left
                x = PointToScreen(new Point(this.Width - popup.Width, 0)).X;
            }
            else
            {
                x = anchorPoint.X;
            }
            popup.Location = new Point(x, y);

            popup.Show();
        }

        /// <summary>
        /// Returns false on invalid input and may leave the ref arguments partly updated.
        /// decodedBinaryValue and the mask arrays must hold the current state beforehand, because
        /// hex '$' digits and all-'$' decimal copy from them.
        /// </summary>
        public static bool DecodeNumericValue(string value,
            bool supportsMaskChars, NUMERIC_VALUE_TEXTBOX_CODING displayCoding, int significantBits,
            ref string decodedBinaryValue, ref bool[] normalMaskArray, ref bool[] dynamicMaskArray)
        {           
            //remove blanks
            for (int i = 0; i < value.Length; )
            {
                if (value[i] == ' ')
                {
                    value = value.Remove(i, 1);
                }
                else
                {
                    i++;
                }                
            }
            string valueWithMask = string.Copy(value); //used to get masks
            //prepare handling of masked chars
			if (supportsMaskChars)
			{
                //replace masked chars with max bits
                value = value.Replace((('X').ToString()).ToUpper(), "0");
                value = value.Replace((('X').ToString()).ToLower(), "0");
                value = value.Replace((('Y').ToString()).ToUpper(), "0");
                value = value.Replace((('Y').ToString()).ToLower(), "0");
                value = value.Replace((('$').ToString()).ToUpper(), "0");
                value = value.Replace((('$').ToString()).ToLower(), "0");
			}
			// Any exception from a conversion (for example an over-long or malformed string)
			// counts as invalid input and returns false rather than propagating.
			try
			{
				//set presentation format
                switch (displayCoding)
				{
					case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
						{
							//proof entered bits
                            if (GlobalFunctions.ValueIsBin(value))
							{
								//if masked chars are handled
								if (supportsMaskChars)
								{
									//fill mask array
                                    normalMaskArray = GlobalFunctions.BinStringToMaskArray(valueWithMask, 'X', (ushort)significantBits);
                                    dynamicMaskArray = GlobalFunctions.BinStringToMaskArray(valueWithMask, 'Y', (ushort)significantBits);
								}
								//perform value storage
                                decodedBinaryValue = value;
								return true;
							}
						} break;
					case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
						{
							//proof entered HEX
                            if (GlobalFunctions.ValueIsHex(value))
							{
								//if masked chars are handled
								if (supportsMaskChars)
								{
									//fill mask array
									bool[] hexmaskarray  = GlobalFunctions.HexStringToMaskArray(valueWithMask, '$', (ushort)significantBits);
                                    bool[] setnormalmaskarray = GlobalFunctions.HexStringToMaskArray(valueWithMask, 'X', (ushort)significantBits);
                                    bool[] setdynamicmaskarray = GlobalFunctions.HexStringToMaskArray(valueWithMask, 'Y', (ushort)significantBits);
                                    string binstring = GlobalFunctions.HexStringToBinaryString(value);
                                    char[] bincharstring = GlobalFunctions.SetToBitLength(binstring, significantBits).ToCharArray();

									// Hex digits shown as '$' (only part of their bits masked)
									// keep the previous bits and masks at those positions, so
									// typing around a '$' digit leaves its mixed state untouched.
									// This indexes the incoming normalMaskArray, dynamicMaskArray
									// and decodedBinaryValue by bit position, so they must be at
									// least as long as hexmaskarray.
									for (int i=0;i<hexmaskarray.Length;i++)
									{
										if (hexmaskarray[i])
										{
											setnormalmaskarray[i] = normalMaskArray[i];
											setdynamicmaskarray[i] = dynamicMaskArray[i];
											bincharstring[i] = decodedBinaryValue[i];
										}
									}
                                    normalMaskArray = setnormalmaskarray;
                                    dynamicMaskArray = setdynamicmaskarray;
                                    decodedBinaryValue = new string(bincharstring);
								}
								else //no mask chars need to be handled
								{
                                    decodedBinaryValue = GlobalFunctions.HexStringToBinaryString(value);
								}
								return true;
							}									
						} break;
					case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
						{
                            // Empty decimal text, for example after backspacing every digit, is
                            // taken as zero instead of being rejected.
                            if (value.Length==0)
                            {
                                //handle empty or 0 value
                                value = "0";
                            }
                            //proof entered Dec
                            if (GlobalFunctions.ValueIsDec(value))
                            {
                                //if masked chars are handled
                                if (supportsMaskChars)
                                {
                                    //fill mask array
                                    //no masking so convert sro string then mask array
                                    string binVal = GlobalFunctions.DecStringToBinaryString(value);
                                    bool[] setnormalmaskarray = new bool[significantBits];
                                    bool[] setdynamicmaskarray = new bool[significantBits];
                                    // Decimal input may not contain 'X' or 'Y' (case sensitive
                                    // here). A '$' is accepted only when the whole text is '$',
                                    // which happens when the displayed masked value is left
                                    // unchanged; the current bits and masks are then kept.
                                    if ((valueWithMask.IndexOf('X') != -1) || (valueWithMask.IndexOf('Y') != -1)) //a masked value not allowed in Dec
                                    {
                                        return false;
                                    }
                                    else if (valueWithMask.IndexOf('$') != -1)
                                    {
                                        //do nothing but check it all is masked
                                        bool allmasked = true;
                                        foreach (char c in valueWithMask)
                                        {
                                            if (c != '$')
                                            {
                                                allmasked = false;
                                                break;
                                            }
                                        }
                                        if (allmasked)
                                        {
                                            setnormalmaskarray = normalMaskArray;
                                            setdynamicmaskarray = dynamicMaskArray;
                                            binVal = decodedBinaryValue;
                                        }
                                        else //a masked value not allowed in Dec
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        //do nothing but null masks set and new decoded value
                                    }
                                    // Without any '$' the masks are reset to all false arrays of
                                    // significantBits length, so typing a plain decimal value
                                    // clears every earlier mask.
                                    normalMaskArray = setnormalmaskarray;
                                    dynamicMaskArray = setdynamicmaskarray;
                                    decodedBinaryValue = binVal;
                                }
                                else //no mask chars need to be handled
                                {
                                    decodedBinaryValue = GlobalFunctions.DecStringToBinaryString(value);
                                }
                                return true;
                            }
                        } break;
				}
				// This is reached when the format check fails or the coding is unknown. The ref
				// arguments keep their values, except that the normal masks may already be
				// changed.
				return false;
			}
			catch (Exception)
			{
				return false;
			}
        }

        public static string GetDisplayString(string binaryValue,
            bool[] normalMaskArray, bool[] dynamicMaskArray, bool supportsMaskChars,
            NUMERIC_VALUE_TEXTBOX_CODING displayCoding, int significantBits)
        {
            string displaystring = "";
			switch (displayCoding)
			{
				case NUMERIC_VALUE_TEXTBOX_CODING.BIN:
					{
                        //get display string for bin coding
                        displaystring = binaryValue;
						if (supportsMaskChars)
						{
							char[] tempchararray = displaystring.ToCharArray();
							for (int i=tempchararray.Length-1;i>=0;i--)
							{
								// Here bit i maps directly to character i. Where both masks are
								// set, the dynamic 'Y' overrides 'X'.
								if ((i < normalMaskArray.Length) && (normalMaskArray[i]))
								{
									tempchararray[i] = 'X';
								}
								if ((i < dynamicMaskArray.Length) && (dynamicMaskArray[i]))
								{
									tempchararray[i] = 'Y';
								}
							}
							displaystring = new string(tempchararray);
						}	
						else
						{
						}
					} break;
				case NUMERIC_VALUE_TEXTBOX_CODING.HEX:
					{
                        //get display string for hex coding
                        displaystring = GlobalFunctions.BinStringToHexString(binaryValue);
						if (supportsMaskChars)
						{
							char[] tempchararray = displaystring.ToCharArray();
							for (int i=tempchararray.Length-1;i>=0;i--)
							{
								// Maps hex digit i to its first bit in the padded bit string. The
								// leading digit may cover fewer than four bits: with 10
								// significant bits, digit 0 starts at -2 and so covers bits 0..1,
								// and digit 1 covers bits 2..5.
								int hexpos = i * 4 - (4 - significantBits % 4) % 4;
								int datamaskcount = 0;
								int normalmaskcount = 0;
								int count = 4;
								// A negative start means the leading digit has fewer real bits, so
								// only those are counted. That way "all masked" is judged against
								// the real bit count rather than 4.
								if (hexpos < 0) //reduce count by high framed bits
								{
									count += hexpos;
									hexpos = 0;
								}
								for (int ii=0;ii<count;ii++)
								{
									if ((hexpos < normalMaskArray.Length) && (normalMaskArray[hexpos]))
									{
										normalmaskcount++;
									}
									if ((hexpos < dynamicMaskArray.Length) && (dynamicMaskArray[hexpos]))
									{
										datamaskcount++;
									}
									hexpos++;
								}

								// Dynamic masks win over normal ones. A digit whose bits are all
								// dynamic shows 'Y', all normal shows 'X', and any mixed or
								// partial mask shows '$', which the decoder then reads back as
								// "keep as is".
								if (datamaskcount > 0)
								{
									if (datamaskcount == count)
									{
										tempchararray[i] = 'Y';
									}
									else
									{
										tempchararray[i] = '$';
									}
								}
                                else if (normalmaskcount > 0)
								{
									if (normalmaskcount == count)
									{
										tempchararray[i] = 'X';
									}
									else
									{
										tempchararray[i] = '$';
									}
								}
							}
							displaystring = new string(tempchararray);
						}	
						else
						{
						}
					} break;
				case NUMERIC_VALUE_TEXTBOX_CODING.DEC:
					{
                        //get display string for dec coding
                        displaystring = GlobalFunctions.BinStringToDecString(binaryValue);
						if (supportsMaskChars)
						{
                            //no masked chars can be shown in decimal, so mark all digits as masked if any bit is masked
							bool left = false;
							// Decimal digits do not line up with bits, so a single masked bit
							// turns every digit into '$'. The decoder accepts such an all-'$'
							// string unchanged and rejects any other mask character in decimal.
							foreach (bool memb in normalMaskArray)
							{
								left |= memb;
							}
							foreach (bool memb in dynamicMaskArray)
							{
								left |= memb;
							}
							if (left)
							{
								char[] tempchararray = displaystring.ToCharArray();
								for (int i=0;i<tempchararray.Length;i++)
								{
									tempchararray[i] = '$';
								}
								displaystring = new string(tempchararray);
							}	
						}	
						else
						{
						}
					} break;
			}
			return displaystring;
		}
	}
}

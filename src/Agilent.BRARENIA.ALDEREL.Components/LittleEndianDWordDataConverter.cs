using System;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// LittleEndianDWordDataConverter converts the incoming byte array
	/// into an ASCII hexadecimal display (Little Endian).
	/// </summary>
	public class LittleEndianDWordDataConverter : DataConverter
	{
		private const string validCharString = "0123456789abcdefABCDEF";

		public override string Description
		{
			get
			{
				return "DWord aligned Hex View (little endian)";
			}
		}

		public override bool Editable
		{
			get
			{
				return true;
			}
		}

		public override bool SpacingBetweenItems
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Converts the byte array (ByteDataConverter.data field) into the 
		/// viewer format.
		/// </summary>
		/// <remarks>
		/// The data from the byte array is placed into ViewerLine objects.
		/// As much data will be placed into a line as is specified by the
		/// lineLength member variable.  When a line is full, it is added
		/// to the convertedData member variable as a ViewerLine, and a new
		/// ViewerLine is created.
		/// </remarks>
		public override void convertData()
		{
			ViewerLine viewerLine = null;
			ViewerLine.ViewerLineItem lineItem = null;
			convertedData.Clear();
			int byteCounter = 0;

			if (data != null)
			{
				viewerLine = new ViewerLine();

				for (int i=0; i<data.Length; i += 4)
				{
					if (byteCounter >= lineLength)
					{
						// A line is closed only when the next item is about to be added, so the
						// final partial or full line is added after the loop.
						byteCounter = 0;
						convertedData.Add(viewerLine);
						viewerLine = new ViewerLine();
					}
                    // Each item covers four bytes starting at i, read with the little-endian flag
                    // (false); when fewer than four bytes remain, the missing bytes read as zeros
                    // and the last item numbers only the bytes that exist.
                    uint temp = GlobalFunctions.ByteArrayToDWord(data, i, false);
					string strVal = String.Format("{0:X8}", temp);

					lineItem = new ViewerLine.ViewerLineItem(strVal);
					// ByteNumbers hold absolute positions (index plus offset); subtract offset
					// before indexing data. For example, offset 16 and i 4 give 20, 21, 22, 23.
					int[] byteNumbers = new int[Math.Min(4, data.Length - i)];
					for (int b = 0; b < byteNumbers.Length; b++)
					{
						byteNumbers[b] = i + b + offset;
					}
					lineItem.ByteNumbers = byteNumbers;
					viewerLine.AddItem(lineItem);
					byteCounter += 4;
				}
				// With empty data no item is added, so convertedData stays empty rather than
				// holding one blank line.
				if (byteCounter>0)
				{
					convertedData.Add(viewerLine);
				}
			} 
		}

		/// <summary>
		/// updates only the ViewerLineItem that represents the byte value
		/// constants at the indices specified by byteNumbers.
		/// </summary>
		/// <param name="byteNumbers">
		/// Array of indexes into the data array which indicate which items
		/// to update.
		/// </param>
		public override void convertData(int[] byteNumbers)
		{
			if (data != null)
			{
				foreach (ViewerLine viewerLine in convertedData)
				{
					foreach (ViewerLine.ViewerLineItem lineItem in viewerLine.ItemList)
					{
						bool match = false;
						foreach (int byteNumber in byteNumbers)
						{
							foreach (int wordByteNumber in lineItem.ByteNumbers)
							{
								if (byteNumber == wordByteNumber)
								{
									match = true;
									break;
								}
							}
							// The whole four-byte item is rebuilt from data, so one changed byte
							// refreshes all eight hex digits of its word.
							if (match)
							{
								byte[] temp = new byte[lineItem.ByteNumbers.Length];
								for (int i=0; i<lineItem.ByteNumbers.Length; i++)
								{
									temp[i] = data[lineItem.ByteNumbers[i] - offset];
								}
                                uint wordVal = GlobalFunctions.ByteArrayToDWord(temp, 0, false);
								string strVal = String.Format("{0:X8}", wordVal);
								lineItem.Value = strVal;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Update the data based on the newly entered user char
		/// </summary>
		/// <param name="c">the new char entered by the user</param>
		/// <param name="lineNumber">line number of the selected byte</param>
		/// <param name="itemNumber">item number of the selected byte</param>
		/// <param name="charNumber">char number of the selected byte</param>
		/// <returns>true if the char is valid for the data, false otherwise</returns>
		public override bool HandleChar(char c, int lineNumber, int itemNumber, int charNumber)
		{
			if (validCharString.IndexOf(c) >= 0)
			{
				try
				{
					ViewerLine.ViewerLineItem vli = 
						((ViewerLine)convertedData[lineNumber]).ItemList[itemNumber];
					char[] newStrChars = vli.Value.ToCharArray();
					// charNumber indexes the eight-character display string, not a byte; digits
					// are shown most significant first, so char 0 is the high nibble of the last
					// byte in memory.
					newStrChars[charNumber] = c;

					byte[] newByteVals = 
                        GlobalFunctions.DWordToByteArray(Convert.ToUInt32(new string(newStrChars), 16), false);
					// The rebuilt word is written back over the item's bytes starting at its
					// first byte, again in little-endian order.
					Array.Copy(newByteVals, 0, data, vli.ByteNumbers[0] - offset, vli.ByteNumbers.Length);

					fireDataChangedEvent(vli.ByteNumbers);
				}
				catch (Exception)
				{
					return false;
				}
				return true;		
			}
			return false;
		}

		public override int CalcLineWidth(int charWidth, int itemSpacing)
		{
			int lineWidth = 0;
			// Rounds up so a line length that is not a multiple of four still reserves a full
			// word; for example, lineLength 10 gives 3 words, 24 chars and 2 spacings.
			int numDisplayedWords = (int)Math.Ceiling((double)lineLength / 4);
			int charsPerWord = 8;
			lineWidth = numDisplayedWords * charsPerWord * charWidth;
			lineWidth += (numDisplayedWords - 1) * itemSpacing;
			return lineWidth;
		}

		public override int GetByteNumber(int lineNumber, int itemNumber, int charNumber)
		{
			ViewerLine.ViewerLineItem vli = 
				((ViewerLine)convertedData[lineNumber]).ItemList[itemNumber];
			// Two hex chars per byte, most significant first, so char 0 falls in the word's fourth
			// byte. Chars past the item's last byte map to its last byte.
			int index = 3 - charNumber / 2;
			if (index >= vli.ByteNumbers.Length)
			{
				return vli.ByteNumbers[vli.ByteNumbers.Length - 1];
			}
			return vli.ByteNumbers[index];
		}
	}
}

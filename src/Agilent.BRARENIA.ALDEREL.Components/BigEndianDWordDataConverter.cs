using System;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// This converter displays the data as big endian hex double words.
	/// </summary>
	public class BigEndianDWordDataConverter : DataConverter
	{
		const String validCharString = "0123456789abcdefABCDEF";

		/// <summary>
		/// Describe the converter.
		/// </summary>
		public override string Description
		{
			get{ return "DWord aligned Hex View (big endian)"; }
		}

		/// <summary>
		/// This converter supports modification.
		/// </summary>
		public override bool Editable
		{
			get{ return true; }
		}

		/// <summary>
		/// This converter does use extra spacing between items.
		/// </summary>
		public override bool SpacingBetweenItems
		{
			get{ return true; }
		}

		/// <summary>
		/// This function is called by client code to convert the
		/// raw binary buffer into visual form.
		/// </summary>
		public override void convertData()
		{
			this.convertedData.Clear();
			if (this.data == null)
			{
				// Not init'd.
				return;
			}
			ViewerLine line = null;
			ViewerLine.ViewerLineItem lineItem = null;
			int lineCount = 0;
			// Initialize a new set of converted data.
			line = new ViewerLine();
			// Steps four bytes at a time; each item shows one DWord, and lineCount counts bytes so
			// that lineLength 16 makes 4 items per line.
			for (int i=0; i<this.data.Length; i = i + 4)
			{
				if (lineCount >= this.lineLength)
				{
					lineCount = 0;
					this.convertedData.Add(line);
					// More data to process, so initialize another data set.
					line = new ViewerLine();
				}
				// Convert the next DWord as defined by this class.
				uint bigEndianDWord = GlobalFunctions.ByteArrayToDWord(this.data, i, true);
				string dwordStr = String.Format("{0:X8}", bigEndianDWord);
				lineItem = new ViewerLine.ViewerLineItem(dwordStr);
				// Each item lists the byte numbers of its bytes that exist, so a partial refresh of
				// any one of them redraws the whole DWord.
				lineItem.ByteNumbers = new int[Math.Min(4, this.data.Length - i)];
				for (int b=0; b<lineItem.ByteNumbers.Length; b++)
				{
					lineItem.ByteNumbers[b] = i + this.offset + b;
				}
				line.AddItem(lineItem);
				lineCount = lineCount + 4;
			}
			if (lineCount > 0)
			{
				this.convertedData.Add(line);
			}
		}

		/// <summary>
		/// This function is called by client code to convert
		/// the raw binary data into visual form for only the specified
		/// byte numbers.
		/// </summary>
		/// <param name="byteNumbers"></param>
		public override void convertData(int[] byteNumbers)
		{
			if (this.data == null)
			{
				// Not init'd.
				return;
			}
			foreach(ViewerLine line in this.convertedData)
			{
				foreach(ViewerLine.ViewerLineItem lineItem in line.ItemList)
				{
					bool found = false;
					foreach(int aByteNum in byteNumbers)
					{
						foreach(int ourByteNum in lineItem.ByteNumbers)
						{
							if (aByteNum == ourByteNum)
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							// Collects the four bytes again from data, then decodes them the same
							// way as the full conversion.
							byte[] ourBytes = new byte[lineItem.ByteNumbers.Length];
							for (int i=0; i<lineItem.ByteNumbers.Length; i++)
							{
								ourBytes[i] = this.data[lineItem.ByteNumbers[i] - this.offset];
							}
							uint hostDWord = GlobalFunctions.ByteArrayToDWord(ourBytes, 0, true);
							string dwordStr = String.Format("{0:X8}", hostDWord);
							lineItem.Value = dwordStr;
						}
					}
				}
			}
		}

		/// <summary>
		/// This function is called when a char has been typed into
		/// the data view for converters that allow for direct modification
		/// of the data.
		/// </summary>
		/// <param name="c">The character that has been typed.</param>
		/// <param name="lineNumber">The line of the ViewerLine where
		/// the character has been typed.</param>
		/// <param name="itemNumber">The item on the line where
		/// the character has been typed.</param>
		/// <param name="charNumber">The character within the item where
		/// the text has been typed.</param>
		/// <returns>true if the character was valid; false otherwise.
		/// </returns>
		public override bool HandleChar(Char c, int lineNumber, int itemNumber, int charNumber)
		{
			if (validCharString.IndexOf(c) == -1)
			{
				return false;
			}

			try
			{
				ViewerLine convertedLine = (ViewerLine)this.convertedData[lineNumber];
				ViewerLine.ViewerLineItem lineItem = convertedLine.ItemList[itemNumber];
				char[] calcedStrAsCharArray = lineItem.Value.ToCharArray();
				// Replaces one hex digit of the 8-digit string and parses the whole string back,
				// so a single keystroke rewrites all four bytes.
				calcedStrAsCharArray[charNumber] = c;
				byte[] dWordAsBytes = GlobalFunctions.DWordToByteArray(Convert.ToUInt32(new string(calcedStrAsCharArray), 16), true);
				// Writes back the item's bytes starting at its first byte, and reports them as
				// changed.
				Array.Copy(dWordAsBytes, 0, this.data, lineItem.ByteNumbers[0] - this.offset, lineItem.ByteNumbers.Length);
				this.fireDataChangedEvent(lineItem.ByteNumbers);
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// This function is called to figure out the width of each display
		/// line.
		/// </summary>
		/// <param name="charWidth"></param>
		/// <param name="itemSpacing"></param>
		/// <returns></returns>
		public override int CalcLineWidth(int charWidth, int itemSpacing)
		{
			int ret = 0;
			// We can calc it directly from the lineLength.
			int numDwords = (int)Math.Ceiling((double)(this.lineLength/4));
			int charsPerItem = 8;
			ret = numDwords * charsPerItem * charWidth;
			// Compensate for spacing between items.
			ret += (numDwords - 1) * itemSpacing;
			return ret;
		}

		/// <summary>
		/// This function is called to determine which raw byte is represented by
		/// the given formatting line, item and character numbers.
		/// </summary>
		/// <param name="lineNumber"></param>
		/// <param name="itemNumber"></param>
		/// <param name="charNumber"></param>
		/// <returns></returns>
		public override int GetByteNumber(int lineNumber, int itemNumber, int charNumber)
		{
			int byteNumber;
			ViewerLine viewerLine = (ViewerLine)this.convertedData[lineNumber];
			ViewerLine.ViewerLineItem item = viewerLine.ItemList[itemNumber];
			// Two hex digits per byte, so characters 0-1 belong to the first byte and 6-7 to the
			// fourth; anything past that is held to the last byte.
			byteNumber = charNumber/2;
			if (byteNumber >= item.ByteNumbers.Length)
			{
				byteNumber = item.ByteNumbers.Length - 1;
			}
			return item.ByteNumbers[byteNumber];
		}
	}
}

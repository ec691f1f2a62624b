using System;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// This converter displays each byte as two binary nibbles.
	/// </summary>
	public class BinaryDataConverter : DataConverter
	{
		const String validCharString = "01";

		/// <summary>
		/// Describe the converter.
		/// </summary>
		public override string Description
		{
			get{ return "Nibble aligned Binary View"; }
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
			for (int i=0; i<this.data.Length; i++)
			{
				byte aByte = this.data[i];
				if (lineCount >= this.lineLength)
				{
					lineCount = 0;
					this.convertedData.Add(line);
					// More data to process, so initialize another data set.
					line = new ViewerLine();
				}
				lineCount++;
				// Convert the next byte as defined by this class.
				lineItem = new ViewerLine.ViewerLineItem(GlobalFunctions.HexDigitToBinaryString[(aByte&0xF0)>>4]);
				lineItem.ByteNumbers = new int[]{i + this.offset};
				line.AddItem(lineItem);
				lineItem = new ViewerLine.ViewerLineItem(GlobalFunctions.HexDigitToBinaryString[aByte&0x0F]);
				lineItem.ByteNumbers = new int[]{i + this.offset};
				line.AddItem(lineItem);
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
				// Relies on the items coming in pairs (high, low) for each byte, so the pairing
				// alternates through each line.
				bool firstNibble = true;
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
							byte aByte = data[lineItem.ByteNumbers[0] - this.offset];
							// Alternates only on items that match; both nibbles of a byte match
							// together, so the high/low choice follows where the item sits.
							if (firstNibble)
							{
								lineItem.Value = GlobalFunctions.HexDigitToBinaryString[(aByte&0xF0)>>4];
								firstNibble = false;
							}
							else
							{
								lineItem.Value = GlobalFunctions.HexDigitToBinaryString[aByte&0x0F];
								firstNibble = true;
							}
							break;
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
				string byteStr = lineItem.Value;
				// Joins this nibble with its partner so that 8 binary digits are parsed as one
				// byte.
				if ((itemNumber+1 < convertedLine.ItemList.Length) 
					&& (convertedLine.ItemList[itemNumber+1].ByteNumbers[0] == lineItem.ByteNumbers[0]))
				{
					byteStr += convertedLine.ItemList[itemNumber+1].Value;
				}
				if ((itemNumber-1 >= 0) 
					&& (convertedLine.ItemList[itemNumber-1].ByteNumbers[0] == lineItem.ByteNumbers[0]))
				{
					byteStr = convertedLine.ItemList[itemNumber-1].Value + byteStr;
					// When the edited item is the low nibble, its position is shifted past the 4
					// digits of the high nibble; "0101" typed at character 1 becomes index 5 of
					// "xxxx0101".
					charNumber += 4;
				}
				char[] calcedStrAsCharArray = byteStr.ToCharArray();
				calcedStrAsCharArray[charNumber] = c;
				this.data[lineItem.ByteNumbers[0] - this.offset] 
					= System.Convert.ToByte(new string(calcedStrAsCharArray), 2);
				this.fireDataChangedEvent(lineItem.ByteNumbers[0]);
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
			int nibbles = this.lineLength * 2;
			int charsPerItem = 4;
			ret = nibbles * charsPerItem * charWidth;
			// Compensate for spacing between items.
			ret += (nibbles - 1) * itemSpacing;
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
			ViewerLine viewerLine = (ViewerLine)this.convertedData[lineNumber];
			ViewerLine.ViewerLineItem item = viewerLine.ItemList[itemNumber];
			return item.ByteNumbers[0];
		}
	}
}

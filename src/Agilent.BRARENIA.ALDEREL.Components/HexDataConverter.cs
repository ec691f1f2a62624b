using System;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for HexDataConverter.
	/// </summary>
	public class HexDataConverter : DataConverter
	{
		const String validCharString = "0123456789abcdefABCDEF";

		/// <summary>
		/// Describe the converter.
		/// </summary>
		public override string Description
		{
			get{ return "Byte aligned Hex View"; }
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
				String testStr = String.Format("{0:X2}", aByte);
				lineItem = new ViewerLine.ViewerLineItem(testStr);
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
							lineItem.Value = String.Format("{0:X2}", aByte);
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
				// An out-of-range charNumber throws here and ends up as a rejected keystroke; a
				// digit inside range changes just that nibble, so "3F" with '0' typed at 1 becomes
				// 0x30.
				calcedStrAsCharArray[charNumber] = c;
				this.data[lineItem.ByteNumbers[0] - this.offset] 
					= System.Convert.ToByte(new string(calcedStrAsCharArray), 16);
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
			int bytes = this.lineLength;
			int charsPerItem = 2;
			ret = bytes * charsPerItem * charWidth;
			// Compensate for spacing between items.
			ret += (bytes - 1) * itemSpacing;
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

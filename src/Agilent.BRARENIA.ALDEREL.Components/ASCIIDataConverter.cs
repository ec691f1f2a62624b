using System;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// This converter displays the data as printable ASCII characters.
	/// </summary>
	public class ASCIIDataConverter : DataConverter
	{
		public ASCIIDataConverter() : base()
		{
		}

		/// <summary>
		/// Describe the converter.
		/// </summary>
		public override string Description
		{
			get{ return "ASCII View"; }
		}

		/// <summary>
		/// This converter supports modification.
		/// </summary>
		public override bool Editable
		{
			get{ return true; }
		}

		/// <summary>
		/// This converter does not use extra spacing between items.
		/// </summary>
		public override bool SpacingBetweenItems
		{
			get{ return false; }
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
			// Builds one ViewerLine per lineLength bytes, each byte its own single-character item.
			// For example, 20 bytes with lineLength 16 give lines of 16 and 4.
			ViewerLine line = null;
			ViewerLine.ViewerLineItem lineItem = null;
			int lineCount = 0;
			// Initialize a new set of converted data.
			line = new ViewerLine();
			for (int i=0; i<this.data.Length; i++)
			{
				String testStr = "";
				byte aByte = this.data[i];
				char testChar;
				testStr = "";
				// A full line is flushed only when the next byte arrives, so no empty line trails
				// the data; the last partial line is added after the loop.
				if (lineCount >= this.lineLength)
				{
					lineCount = 0;
					this.convertedData.Add(line);
					// More data to process, so initialize another data set.
					line = new ViewerLine();
				}
				lineCount++;
				// Convert the next byte as defined by this class.
				testChar = (char)aByte;
				// Only printable ASCII 32..126 is shown as itself; every other byte appears as
				// '.'.
				if (testChar < 127 && testChar >= 32)
				{
					testStr += testChar.ToString();
				}
				else
				{
					testStr += ".";
				}
				lineItem = new ViewerLine.ViewerLineItem(testStr);
				lineItem.ByteNumbers = new int[]{i + this.offset};
				line.AddItem(lineItem);
			}
			// Empty data adds no line at all, so convertedData stays empty.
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
			// Rewrites every item that holds one of byteNumbers. The layout is left as it is, so
			// the data length must not have changed since the full convertData.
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
						// Inside the outer loop, so once found is set the item is rewritten again
						// for each remaining entry in byteNumbers. The result is the same each
						// time.
						if (found)
						{
							char testChar = (char)data[lineItem.ByteNumbers[0] - this.offset];
							String testStr = "";
							if (testChar < 127 && testChar >= 32)
							{
								testStr += testChar.ToString();
							}
							else
							{
								testStr += ".";
							}
							lineItem.Value = testStr;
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
			try
			{
				ViewerLine convertedLine = (ViewerLine)this.convertedData[lineNumber];
				ViewerLine.ViewerLineItem lineItem = convertedLine.ItemList[itemNumber];
				char[] calcedStrAsCharArray = lineItem.Value.ToCharArray();
				// The edited copy is not used afterwards, but indexing it throws on an
				// out-of-range charNumber, which makes the method return false.
				calcedStrAsCharArray[charNumber] = c;
				// The byte is the character code cut to its low 8 bits, so characters above 255
				// lose their high bits.
				this.data[lineItem.ByteNumbers[0] - this.offset] = (byte)c;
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
			// We can calc it directly from the lineLength.
			return this.lineLength * charWidth;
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

		/// <summary>
		/// Function to support cut and copy to the clipboard. 
		/// NOTE: The clipboard is not supported under the CF so this
		/// function cannot be used in the CF.
		/// </summary>
		public override void CopyToClipBoard(ViewerLine.ViewerLineItem[] items)
		{
			string copyStr = "";
			foreach(ViewerLine.ViewerLineItem item in items)
			{
				foreach(int i in item.ByteNumbers)
				{
					// The raw byte goes straight to a char, so non-printable bytes are copied
					// as-is rather than as '.'.
					copyStr += (char)this.data[i - this.offset];
				}
			}
			System.Windows.Forms.Clipboard.SetDataObject(copyStr, true);
		}
	}
}

using System;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// This converter displays the byte address of each line.
	/// </summary>
	public class ByteAddressDataConverter : DataConverter
	{
		/// <summary>
		/// Describe the converter.
		/// </summary>
		public override string Description
		{
			get{ return "Byte Address"; }
		}

		/// <summary>
		/// This converter does not supports modification.
		/// </summary>
		public override bool Editable
		{
			get{ return false; }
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
			// One address line per lineLength bytes, rounded up; 20 bytes at 16 per line give 2
			// lines, and empty data gives none.
			int numLines = (int)Math.Ceiling((float)this.data.Length/this.lineLength);
			for (int i=0; i<numLines; i++)
			{
				// Shows the line's first byte number as two 4-digit hex halves, for example
				// 0x12345 as "0001 2345".
				String testStr = String.Format("{0:X4} {1:X4}", ((i * this.lineLength + offset) >> 16),  ((i * this.lineLength + offset) & 0xFFFF));
				// More data to process, so initialize another data set.
				line = new ViewerLine();
				// Convert the next byte as defined by this class.
				lineItem = new ViewerLine.ViewerLineItem(testStr);
				// Each line claims a full lineLength of byte numbers, even on a last partial line,
				// so edits to any byte on the line refresh its address.
				lineItem.ByteNumbers = new int[lineLength];
				for (int x=0; x < this.lineLength; x++)
				{
					lineItem.ByteNumbers[x] = i* this.lineLength + offset + x;
				}
				line.AddItem(lineItem);
				this.convertedData.Add(line);
			}
			return;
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
							int val = lineItem.ByteNumbers[0];
							// Refreshes the address from the item's first byte number, which
							// already includes offset, so the value matches the full conversion.
							String testStr = String.Format("{0:X4} {1:X4}", ((val) >> 16),  ((val) & 0xFFFF));
							lineItem.Value = testStr;
 						}
					}
				}
			}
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
			int charsPerItem = 9;
			// One "XXXX XXXX" label is 9 characters wide, whatever lineLength is.
			return charsPerItem * charWidth;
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

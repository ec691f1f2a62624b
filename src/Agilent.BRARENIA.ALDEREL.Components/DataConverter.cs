using System;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// This class defines a data converter.
	/// </summary>
	public abstract class DataConverter
	{
		// This event occurs when data is modified by the user through
		// the on screen display.
		public delegate void DataChangedHandler(object sender, int[] byteNumbers);
		/// <summary>
		/// Handlers receive the absolute byte numbers, that is data index plus offset, of the bytes
		/// that were edited.
		/// </summary>
		public event DataChangedHandler DataChangedEvent;

		// The raw data for conversion.
		protected byte[]		data = null;
		// The numeric for the first byte of data.
		protected int			offset = 0;
		// The converted data for on screen display.
		protected ArrayList		convertedData = new ArrayList();
		// The number of bytes displayed on one row of
		// converted data.
		protected int			lineLength = 16;

		/// <summary>
		/// The array reference itself is stored, so edits made through HandleChar change the
		/// caller's buffer.
		/// </summary>
		public byte[] Data
		{
			get{ return this.data; }
			set{ this.data = value; }
		}

		public int Offset
		{
			get{ return this.offset; }
			set{ this.offset = value; }
		}

		public ArrayList ConvertedData
		{
			get{ return this.convertedData; }
		}

		public int LineLength
		{
			set{ this.lineLength = value; }
		}

		public DataConverter()
		{
		}

		/// <summary>
		/// Provide the description of this converter. This is the text that
		/// will be displayed to the user when this converter is selected.
		/// </summary>
		public abstract string Description
		{
			get;
		}

		/// <summary>
		/// Determine whether this data convert is editable or is
		/// just for display.
		/// </summary>
		public abstract bool Editable
		{
			get;
		}

		/// <summary>
		/// Determine whether there should extra spacing between items
		/// for this data converter.
		/// </summary>
		public abstract bool SpacingBetweenItems
		{
			get;
		}

		/// <summary>
		/// This function converts the data into visual form.
		/// </summary>
		public abstract void convertData();

		/// <summary>
		/// This function converts a subset of the data into visual form. This function
		/// is called when the data is fetched via several separate requests, where some
		/// of the fetch requests might have failed.
		/// </summary>
		/// <param name="byteNumbers">byteNumbers is an array of data offsets which need
		/// to converted to visual form.</param>
		public abstract void convertData(int[] byteNumbers);

		/// <summary>
		/// Event to let the user know the data has changed. Data changes
		/// are made through the OnScreen display.
		/// </summary>
		protected void fireDataChangedEvent(int byteNumber)
		{
			// Wraps a single byte in an array so that handlers always get the same shape.
			int[] byteNumbers = {byteNumber};
			this.fireDataChangedEvent(byteNumbers);
		}

		/// <summary>
		/// Event to let the user know the data has changed. Data changes
		/// are made through the OnScreen display.
		/// </summary>
		protected void fireDataChangedEvent(int[] byteNumbers)
		{
			// Nothing is raised when no handler is attached.
			if (this.DataChangedEvent != null)
			{
				this.DataChangedEvent(this, byteNumbers);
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
		public virtual bool HandleChar(Char c, int lineNumber, int itemNumber, int charNumber)
		{
			// Base converters reject every typed character; editable converters override this.
			return false;
		}

		/// <summary>
		/// Function to support cut and copy to the
		/// clipboard. The default behavior is to return
		/// the raw data. Derived classes can override this
		/// if they need to perform conversion. 
		/// NOTE: The clipboard is not supported under the CF so this
		/// function cannot be used in the CF.
		/// </summary>
		public virtual void CopyToClipBoard(ViewerLine.ViewerLineItem[] items)
		{
			// Item byte numbers are absolute, so the offset is subtracted to index into data.
			// Byte numbers beyond the data are skipped.
			ArrayList tmpList = new ArrayList();
			foreach(ViewerLine.ViewerLineItem item in items)
			{
				foreach(int i in item.ByteNumbers)
				{
					int index = i - this.offset;
					if (index >= 0 && index < this.data.Length)
					{
						tmpList.Add(this.data[index]);
					}
				}
			}
			// Passing true keeps the data on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(tmpList.ToArray(typeof(byte)), true);
		}

		/// <summary>
		/// This function provides the width of the display, given the
		/// specified character width and item spacing width.
		/// </summary>
		/// <param name="charWidth">The width of one character.</param>
		/// <param name="itemSpacing">The width to separate one item from the
		///other.</param>
		public abstract int CalcLineWidth(int charWidth, int itemSpacing);
		/// <summary>
		/// This function provides the raw byte number where the data entry
		/// begins the given character.
		/// </summary>
		/// <param name="lineNumber">The line number the user clicked the mouse.</param>
		/// <param name="itemNumber">The item number the user clicked the mouse.</param>
		/// <param name="charNumber">The character number the user clicked the mouse.</param>
		/// <returns></returns>
		public abstract int GetByteNumber(int lineNumber, int itemNumber, int charNumber);
	}
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for DataConverterViewer.
	/// </summary>
	public partial class DataConverterViewer  :BaseViewer
	{
		private const int CURSOR_BLINK_INTERVAL = 500;

		private System.ComponentModel.IContainer components;
		
		private ArrayList lineList = new ArrayList(); // Contains ViewerLine objects
		private DataConverter[] __dcArray = null;
		private int __selectedDC = 0;
		private System.Windows.Forms.Timer timer;

		// the position of the cursor
		private CharPos cursorPos;


		// structure to hold the position of a character in the viewer
		// lineNumber is the line of the viewer
		// itemNumber is the item number within the line
		// charNumber is the character number within the item
		private struct CharPos
		{
			public int lineNumber;
			public int itemNumber;
			public int charNumber;
		}


		// should the cursor be shown or not
		// the cursor is blinked by changing this value
		bool showCursor = false;

		// the rectangle that the cursor is take up on the screen
		Rectangle cursorRect = new Rectangle();

		// the color of the cursor
		private static Brush cursorBrush = new SolidBrush(Color.Red);
		// the pen of the cursor, needed for drawing purposes
		private static Pen cursorPen = new Pen(cursorBrush);
		
		// the ArrayList of CharPos structures containing the positions
		// to highlight due to a selection in the HexEditorForm
		private ArrayList highlightLines      = new ArrayList();

		// ArrayLists that hold the positions of the marked items and lines
		// so that these can be marked on repainting
		private ArrayList markedItems = new ArrayList();
		private ArrayList markedLines = new ArrayList();

		// Brush to use to mark the given characters
		private Brush markedBrush = new SolidBrush(SystemColors.Highlight);

		//Store MouseDown event info
		private MouseMarkInfo mouseMarkInfo;

		private struct MouseMarkInfo
		{
			public bool MouseMoveStarted;
			public Point MouseMoveStart;
		}

		public override int MinRequiredWidth
		{
			get
			{
				int requiredWidth = 0;
				try
				{
					// Any failure computing the width, such as no converters set yet, yields 0
					// rather than throwing from a property getter.
					requiredWidth = DataConverters[SelectedDC].CalcLineWidth(charWidth, itemSpacing);
					requiredWidth += 2*borderInset; // take borders into account
					requiredWidth += 2*stringInset; // add stringInset to each side
				}
				catch
				{
					requiredWidth = 0;
				}
				return requiredWidth;
			}
		}

		/// <summary>
		/// Sets or gets the ByteConverters of the DataConverterViewer
		/// </summary>
		public DataConverter[] DataConverters
		{
			get
			{
				return __dcArray;
			}
			set
			{
				if (value != null)
				{
					// With one converter there is nothing to switch to, so no context menu is
					// offered.
					if (value.Length <= 1)
					{
						__dcArray = value;
						// SelectedDC is reset before the menu exists, so its setter skips the menu
						// check update; the loop below sets the check itself.
						SelectedDC = 0;
						this.ContextMenu = null;
					}
					else
					{
						__dcArray = value;

						SelectedDC = 0;

						MenuItem[] menu = new MenuItem[value.Length];
						for (int i = 0; i < menu.Length; i++)
						{
							menu[i] = new MenuItem(DataConverters[i].Description, new EventHandler(menuItem_Click));
							if (i == SelectedDC)
							{
								menu[i].Checked = true;
							}
						}
						this.ContextMenu = new ContextMenu(menu);
					}
				}
			}
		}

		/// <summary>
		/// Sets the SelectedDC (the DataConverter that is currently used to cpnvert data)
		/// </summary>
		public int SelectedDC
		{
			get
			{
				return __selectedDC;
			}
			set
			{
				// No range check is made: the value must be a valid index into DataConverters, or
				// the menu and tooltip lookups below throw.
				__selectedDC = value;
					

				if (this.ContextMenu != null)
				{
					foreach (MenuItem mi in this.ContextMenu.MenuItems)
					{
						mi.Checked = false;
					}
					this.ContextMenu.MenuItems[SelectedDC].Checked = true;
				}

				// Set the tool tip to the name of the selected dc
				toolTip1.SetToolTip(this, DataConverters[__selectedDC].Description);

				// Different converters need different widths, so switching resizes the viewer to
				// fit the new one.
				if (this.Size.Width != MinRequiredWidth)
				{
					this.Size = new Size(MinRequiredWidth, this.Size.Height);
				}
				if (hexEdit != null)
				{
					hexEdit.DataConverterChanged(this, new EventArgs());
				}

				fireHighlightChanged();
			}
		}



		public DataConverterViewer(string header, HexEditor hexEdit)  :base(header, hexEdit)
		{
			 InitializeComponent();

			//
			// Add any event handlers
			//
			MouseDown += new MouseEventHandler(dataConverterViewer_MouseDown);
			MouseMove += new MouseEventHandler(dataConverterViewer_MouseMove);
			GotFocus  += new EventHandler(dataConverterViewer_GotFocus);
			LostFocus += new EventHandler(dataConverterViewer_LostFocus);

			timer.Interval = CURSOR_BLINK_INTERVAL;
			timer.Enabled = false;
			timer.Tick += new EventHandler(timer_Tick);
		}


		/// <summary>
		/// Constructor for DataConverterViewer. Creates a DataConverter viewer with only one DataConverter.
		/// </summary>
		/// <param name="header"></param>
		/// <param name="hexEdit"></param>
		/// <param name="dc"></param>
		public DataConverterViewer(string header, HexEditor hexEdit, DataConverter dc) :this(header, hexEdit)
		{
			DataConverter[] dcArray = new DataConverter[1];
			dcArray[0] = dc;
			DataConverters = dcArray;
		}


		/// <summary>
		/// Constructor for the DataConverterViewer. Creates a DataConverterViewer with the given header, the given
		/// ByteConverters, and a reference to a HexEditor.
		/// </summary>
		/// <param name="name"> the name of the DataConverterViewer </param>
		/// <param name="DataConverters"> the ByteConverters of the DataConverterViewer </param>
		/// <param name="hexEdit"> the HexEditor this DataConverterViewer belongs to </param>
		public DataConverterViewer(string header, HexEditor hexEdit, DataConverter[] DataConverters) :this(header, hexEdit)
		{
			this.DataConverters = DataConverters;
		}
		
		/// <summary>
		/// Call this to update the internal list of ViewerLines by calling the <see cref="DataConverter.convertData"/>
		/// method on the currently selected DataConverter.
		/// </summary>
		public void UpdateLineList()
		{
			if((DataConverters !=null) && (DataConverters[SelectedDC] != null))
			{			
				DataConverters[SelectedDC].convertData();
				lineList = DataConverters[SelectedDC].ConvertedData;
				checkCursorPos();
				
				// repaint the whole bounds
				paintAllLines();
				// update the screen
				Update();
			}
		}


		/// <summary>
		/// Updates the DataConverterViewer with the given data. This will
		/// convert the given data with the given DataConverters and display it.
		/// </summary>
		/// <param name="newData"> the new data to display</param>
		/// <param name="newLineLength"> the new length of each line</param>
		/// <param name="newOffset"> the new offset of the data</param>
		public override void UpdateData(byte[] newData, int newLineLength, int newOffset)
		{
			if(DataConverters!=null)
			{
				foreach(DataConverter dc in DataConverters)
				{
					dc.Data = newData;
					dc.LineLength = newLineLength;
					dc.Offset = newOffset;
				}
				// Old highlight rectangles refer to the previous layout, so they are dropped
				// before the lines are redrawn.
				highlightRects.Clear();
				UpdateLineList();
			}
		}

		/// <summary>
		/// Updates the DataConverterViewer with the given data. This will convert only
		/// the given bytes with only the items affected by these bytes and display them.
		/// </summary>
		/// <param name="newData"> the new data to display</param>
		/// <param name="byteNumbers"> the byte numbers (absolute values) that need to be reconverting</param>
		public override void UpdateData(byte[] newData, int[] byteNumbers)
		{
			if (DataConverters != null)
			{
				foreach(DataConverter dc in DataConverters)
				{
					dc.Data = newData;
				}
			}
			// Unlike the other overload this runs even when DataConverters is null and would then
			// throw.
			DataConverters[SelectedDC].convertData(byteNumbers);
			lineList = DataConverters[SelectedDC].ConvertedData;
			
			// repaint the affected lines
			ArrayList lines = new ArrayList();
			// Only lines holding an item that shows one of the changed bytes are repainted; each
			// line index is added once.
			foreach(ViewerLine vl in lineList)
			{
				foreach(ViewerLine.ViewerLineItem vli in vl.ItemList)
				{
					bool found = false;
					foreach(int b in byteNumbers)
					{
						foreach(int number in vli.ByteNumbers)
						{
							if(b == number)
							{ 
								found = true;
								break;
							}
						}
						if(found) break;
					}
					if(found)
					{
						// IndexOf is a linear search on each match, so this scan costs lines times
						// items times bytes.
						int lineNumber = lineList.IndexOf(vl);
						if(!lines.Contains(lineNumber))
						{
							lines.Add(lineNumber);
						}
					}
				}
			}
			this.highlightRects.Clear();
			paintLines( (int[])lines.ToArray(typeof(int)));
		}

		/// <summary>
		/// fires a HighlightIemChanged event for the cursor position
		/// </summary>
		protected override void fireHighlightChanged()
		{
			if (hexEdit != null)
			{
				// Read-only views and a stopped blink timer (no focus) report a null highlight,
				// which clears the editor's highlight for this viewer.
				if (!DataConverters[SelectedDC].Editable || !Editable)
				{
					hexEdit.HighlightItemChanged(this, null);
					return;
				}

				if (!timer.Enabled)
				{
					hexEdit.HighlightItemChanged(this, null);
					return;
				}

				try
				{
					// Any out-of-range cursor position is swallowed here, so a stale cursor sends
					// no highlight rather than throwing into the editor.
					hexEdit.HighlightItemChanged(this, ((ViewerLine)lineList[cursorPos.lineNumber]).ItemList[cursorPos.itemNumber].ByteNumbers);
				}
				catch (Exception)
				{
				}
				return;
			}
		}

		// this is called to make sure that if the cursor
		// position becomes invalid, it is set back to a valid position
		/// <summary>
		/// Checks whether the current <see cref="cursorPos"/> is valid for this DataConverterViewer.
		/// Corrects <see cref="cursorPos"/> to be valid.
		/// </summary>
		private void checkCursorPos()
		{
			// With no lines there is nothing to clamp against, so the position is left as it is.
			if (lineList.Count == 0)
			{
				return;
			}
			if (cursorPos.lineNumber >= lineList.Count)
			{
				cursorPos.lineNumber = lineList.Count-1;
			}
			ViewerLine vLine = (ViewerLine) lineList[cursorPos.lineNumber];
			if (cursorPos.itemNumber >= vLine.ItemList.Length)
			{
				cursorPos.itemNumber = vLine.ItemList.Length-1;
			}
			ViewerLine.ViewerLineItem vItem = vLine.ItemList[cursorPos.itemNumber];
			if (cursorPos.charNumber >= vItem.Value.Length)
			{
				cursorPos.charNumber = vItem.Value.Length-1;
			}
		}

		/// <summary>
		/// finds the character/item/line position in the <see cref="DataConverter"/> viewer
		/// given a horizontal and vertical position from the upper left of the viewer
		/// </summary>
		/// <param name="point">point from the upper left of the viewer to find a character position</param>
		/// <returns>a new CharPos structure representing the position of the character under the point</returns>
		private CharPos findCharPos(Point point)
		{
			// An empty viewer maps every point to line 0, item 0, char 0.
			if((lineList == null) || (lineList.Count == 0))
			{
				return new CharPos();
			}

			CharPos charPos;

			// find line by the point
			int lineNumber = -1;
			for(int i=0; i < lineList.Count; i++)
			{
				ViewerLine viewerLine = (ViewerLine)lineList[i];
				if((viewerLine.ItemList == null) || (viewerLine.ItemList.Length == 0))
				{
					continue;
				}
				Rectangle lineRect = viewerLine.ItemList[0].Rect;
				// Picks the first line whose bottom edge lies below the point; a point under all
				// lines falls back to the last line.
				if(lineRect.Y + lineRect.Height > point.Y)
				{
					lineNumber = i;
					break;
				}
			}
			if(lineNumber == -1)
			{
				lineNumber = lineList.Count-1;
			}
			charPos.lineNumber = lineNumber;

			// find item number by the point
			int itemNumber = -1;
			ViewerLine.ViewerLineItem[] items = ((ViewerLine)lineList[lineNumber]).ItemList;
			for(int i=0; i < items.Length; i++)
			{
				ViewerLine.ViewerLineItem item = items[i];
				if(item == null)
				{
					continue;
				}
				Rectangle itemRect = item.Rect;
				if(itemRect.X + itemRect.Width > point.X)
				{
					itemNumber = i;
					break;
				}
			}
			if(itemNumber == -1)
			{
				itemNumber = items.Length-1;
			}
			charPos.itemNumber = itemNumber;

			// find character number by the point
			ViewerLine.ViewerLineItem chosenItem = items[itemNumber];
			// For example a click 25 pixels into an item with charWidth 8 gives char 3; the result
			// is clamped to the item's last character, but a point left of the item can give a
			// negative value.
			int charNumber = (point.X-chosenItem.Rect.X)/charWidth;
			if(charNumber >= chosenItem.Value.Length)
			{
				charNumber = chosenItem.Value.Length-1;
			}
			charPos.charNumber = charNumber;

			return charPos;
		}

		/// <summary>
		/// finds the character/item/line position in the <see cref="DataConverter"/> viewer
		/// given a horizontal and vertical position from the upper left of the viewer
		/// and moves the cursor there
		/// </summary>
		/// <param name="point">point from the upper left of the viewer to find a character position</param>
		private void findCursorPos(Point point)
		{
			cursorPos = findCharPos(point);
			fireHighlightChanged();
		}


		// advances the cursor to point to the next index to the right
		// first it methodically makes sure that the positions are valid,
		// and updates the marked items and lines with the changed lines

		/// <summary>
		///  advances the cursor to point to the next index to the right
		/// first it methodically makes sure that the positions are valid,
		/// and updates the marked items and lines with the changed lines
		/// </summary>
		private void nextCursorPos()
		{
			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			// get character count of this item and advance the character number
			ViewerLine.ViewerLineItem item = line.ItemList[cursorPos.itemNumber];
			// Moving past the last character wraps to the next item, and past the last item wraps
			// to the next line through nextCursorLine.
			cursorPos.charNumber++;

			// check if character number falls outside of scope of this item
			if (cursorPos.charNumber >= item.Value.Length)
			{
				// advance the item number and start at the first character
				cursorPos.itemNumber++;
				cursorPos.charNumber = 0;
			}

			// check if item number falls outside the scope of this line
			if (cursorPos.itemNumber >= line.ItemList.Length)
			{
				// start at the first item and character of the next line
				cursorPos.itemNumber = 0;
				cursorPos.charNumber = 0;
				nextCursorLine();
			}

			// show the cursor
			showCursor = true;
			
			// update marked items and lines
			paintLines((int[]) updatedLines.ToArray(typeof(int)));

			// fire HighlightItem event
			fireHighlightChanged();
		}

		// does the same as above, but moves the cursor to the position
		// just left of the current position

		/// <summary>
		/// does the same as above, but moves the cursor to the position
		/// just left of the current position
		/// </summary>
		private void previousCursorPos()
		{
			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			// get this item and move the character number back
			ViewerLine.ViewerLineItem item = line.ItemList[cursorPos.itemNumber];

			try
			{

				cursorPos.charNumber--;

				// check if character number falls outside of scope of this item
				if (cursorPos.charNumber < 0)
				{
					// move back to the previous item
					cursorPos.itemNumber--;

					// check if item number falls outside the scope of this line
					if (cursorPos.itemNumber < 0)
					{
						// move to the last item and character of the previous line
						cursorPos.lineNumber--;
						// At the very first character the cursor stays at the start; the finally
						// block still repaints and fires the highlight.
						if (cursorPos.lineNumber < 0)
						{
							cursorPos.lineNumber = 0;
							cursorPos.itemNumber = 0;
							cursorPos.charNumber = 0;
							return;
						}
						line = (ViewerLine) lineList[cursorPos.lineNumber];
						if (!updatedLines.Contains(cursorPos.lineNumber))
						{
							updatedLines.Add(cursorPos.lineNumber);
						}

						cursorPos.itemNumber = line.ItemList.Length-1;
					}
					
					item = line.ItemList[cursorPos.itemNumber];
					cursorPos.charNumber = item.Value.Length-1;
				}
			}
			finally
			{
				// show the cursor
				showCursor = true;
			
				// update marked items and lines
				paintLines((int[]) updatedLines.ToArray(typeof(int)));

				// fire HighlightItem event
				fireHighlightChanged();
			}
		}

		/// <summary>
		/// moves the cursor to point to an index on the next line
		/// </summary>
		private void nextCursorLine()
		{
			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			try
			{
				// check if line number is valid
				if (cursorPos.lineNumber < lineList.Count-1)
				{
					cursorPos.lineNumber++;
				}
				else
				{
					fireLineDown();
				}
			}
			finally
			{
				// Reads the line after the move so that both the old and the new cursor line are
				// repainted.
				line = (ViewerLine) lineList[cursorPos.lineNumber];
				if (!updatedLines.Contains(cursorPos.lineNumber))
				{
					updatedLines.Add(cursorPos.lineNumber);
				}

				// show the cursor
				showCursor = true;
			
				// update marked items and lines
				paintLines((int[]) updatedLines.ToArray(typeof(int)));

				// fire HighlightItem event
				fireHighlightChanged();
			}
		}

		/// <summary>
		/// moves the cursor to point to an index on the previous line
		/// </summary>
		// same as above, but moves the cursor to an index on the previos line
		private void previousCursorLine()
		{
			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			try
			{
				// check if line number is valid
				if (cursorPos.lineNumber > 0)
				{
					cursorPos.lineNumber--;
				}
				else
				{
					fireLineUp();
				}
			}
			finally
			{
				line = (ViewerLine) lineList[cursorPos.lineNumber];
				if (!updatedLines.Contains(cursorPos.lineNumber))
				{
					updatedLines.Add(cursorPos.lineNumber);
				}

				// show the cursor
				showCursor = true;
			
				// update marked items and lines
				paintLines((int[]) updatedLines.ToArray(typeof(int)));

				// fire HighlightItem event
				fireHighlightChanged();
			}
		}

		/// <summary>
		/// Moves the cursor to point to the very first index of the first line
		/// </summary>
		private void firstCursorPos()
		{
			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			try
			{
				cursorPos.lineNumber = 0;
				cursorPos.itemNumber = 0;
				cursorPos.charNumber = 0;
			}
			finally
			{
				line = (ViewerLine) lineList[cursorPos.lineNumber];
				if (!updatedLines.Contains(cursorPos.lineNumber))
				{
					updatedLines.Add(cursorPos.lineNumber);
				}

				// show the cursor
				showCursor = true;
			
				// update marked items and lines
				paintLines((int[]) updatedLines.ToArray(typeof(int)));

				// fire HighlightItem event
				fireHighlightChanged();
			}
		}

		/// <summary>
		/// Moves the cursor to point to the very last index of the last line
		/// </summary>
		// same as above, but moves the cursor to the last item of the last line
		private void lastCursorPos()
		{
			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			try
			{
				cursorPos.lineNumber = lineList.Count-1;
				line = (ViewerLine) lineList[cursorPos.lineNumber];

				cursorPos.itemNumber = line.ItemList.Length-1;
				ViewerLine.ViewerLineItem item = line.ItemList[cursorPos.itemNumber];

				cursorPos.charNumber = item.Value.Length - 1;
			}
			finally
			{
				line = (ViewerLine) lineList[cursorPos.lineNumber];
				if (!updatedLines.Contains(cursorPos.lineNumber))
				{
					updatedLines.Add(cursorPos.lineNumber);
				}

				// show the cursor
				showCursor = true;
			
				// update marked items and lines
				paintLines((int[]) updatedLines.ToArray(typeof(int)));

				// fire HighlightItem event
				fireHighlightChanged();
			}
		}

		/// <summary>
		/// Highlights all the ViewerLineItems that are displaying parts of the given bytes
		/// </summary>
		/// <param name="byteNumbers">the bytes to highlight</param>
		public override void HighlightBytes(int[] byteNumbers)
		{
			ArrayList lines = new ArrayList();
			// A null array clears every highlight; the lines that were highlighted are repainted
			// so the old boxes disappear.
			if (byteNumbers == null)
			{
				highlightRects.Clear();
				lines.AddRange(highlightLines);
				highlightLines.Clear();
				paintLines((int[])lines.ToArray(typeof(int)));
				return;
			}

			// need to store rectangles to be highlighted because the coordinates
			// are needed for drawing the box around them

			highlightRects.Clear();
			// Previously highlighted lines are kept in the repaint list so their boxes are erased
			// even if they no longer match.
			lines.AddRange(highlightLines);
			highlightLines.Clear();

			foreach (ViewerLine vl in lineList)
			{
				ArrayList rect = new ArrayList();
				foreach (ViewerLine.ViewerLineItem vli in vl.ItemList)
				{
					bool found = false;
					foreach (int b in byteNumbers)
					{
						foreach (int number in vli.ByteNumbers)
						{
							if (b == number)
							{
								found = true;
								break;
							}
						}
						if (found) break;
					}
					if (found)
					{
						rect.Add(vli.Rect);
						int lineNumber = lineList.IndexOf(vl);
						if (!lines.Contains(lineNumber))
						{
							lines.Add(lineNumber);
						}
						if (!highlightLines.Contains(lineNumber))
						{
							highlightLines.Add(lineNumber);
						}
					}
					
				}
				if (rect.Count != 0)
				{
					// Matching items on one line are merged into a single rectangle, so one box
					// surrounds each line's run.
					Rectangle union = (Rectangle) rect[0];
					for (int i = 1; i < rect.Count; i++)
					{
						union  = Rectangle.Union( union, (Rectangle) rect[i]);
					}
					
					highlightRects.Add(union);
				}
			}

			

			paintLines((int[]) lines.ToArray(typeof(int)));
		}
		/// <summary>
		/// Mark the ViewerLineItems that are displaying parts of the given bytes
		/// </summary>
		/// <param name="byteNumbers">the bytes to highlight</param>
		public override void MarkBytes(int[] byteNumbers)
		{
			ArrayList lines = new ArrayList();
			// A null array clears all marks and repaints only the lines that carried them.
			if (byteNumbers == null)
			{
				markedItems.Clear();
				lines.AddRange(markedLines);
				markedLines.Clear();
				paintLines((int[]) lines.ToArray(typeof(int)));
				return;
			}
			// need to store rectangles to be highlighted because the coordinates
			// are needed for drawing the box around them
			markedItems.Clear();
			lines.AddRange(markedLines);
			markedLines.Clear();
			foreach(ViewerLine vl in lineList)
			{
				foreach(ViewerLine.ViewerLineItem vli in vl.ItemList)
				{
					bool found = false;
					foreach(int b in byteNumbers)
					{
						foreach(int number in vli.ByteNumbers)
						{
							if(b == number)
							{ 
								found = true;
								break;
							}
						}
						if(found) break;
					}
					if(found)
					{
						// The item objects themselves are stored; paintLine compares items by
						// reference, so marks are lost once the converter produces new items.
						markedItems.Add(vli);
						int lineNumber = lineList.IndexOf(vl);
						if(!lines.Contains(lineNumber))
						{
							lines.Add(lineNumber);
						}
						if (!markedLines.Contains(lineNumber))
						{
							markedLines.Add(lineNumber);
						}
					}
				}
			}
			paintLines((int[]) lines.ToArray(typeof(int)));
		}

		/// <summary>
		/// Overridden OnPaint method, responsible for drawing this DataConverterViewer on the given Graphics object.
		/// </summary>
		/// <param name="pe">the PaintEventArgs object, containing the Graphics object to draw on</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (offScreenImage == null)
			{
				return;
			}
			pe.Graphics.DrawImage(offScreenImage, 0, 0);
		}

		/// <summary>
		/// Paints the specified lines of this DataConverterViewer.
		/// </summary>
		/// <param name="lines"> int array of lines to paint</param>
		private void paintLines(int[] lines)
		{
			if (offScreenImage != null)
			{
				// Draws into the off-screen image; OnPaint only copies that image to the screen.
				Graphics oni = Graphics.FromImage(offScreenImage);
				paintLines(oni, lines);
				oni.Dispose();
			}
		}

		/// <summary>
		/// Paints the specified lines of this DataConverterViewer.
		/// </summary>
		/// <param name="g"> Graphics object to draw on</param>
		/// <param name="lines"> int array of lines to paint</param>
		private void paintLines(Graphics g, int[] lines)
		{
			// A width mismatch triggers a resize and skips painting; the resize handler repaints
			// all lines once the width matches, so painting here would be wasted on an image about
			// to be rebuilt.
			if (this.Size.Width != MinRequiredWidth)
			{
				this.Size = new Size(MinRequiredWidth, this.Size.Height);
				return;
			}
			if (lines != null)
			{
				for (int i = 0; i < lines.Length; i++)
				{
					int yLocation = dataRect.Y+lines[i] * charHeight;
					paintLine(g, lines[i], yLocation );
				}
			}
		}

		// paint the line at the given lineNumber at the given yLocation
		// horizontal position is determined by the stringInset, 
		// which is the padding added between the border and the characters
		private void paintLine(Graphics g, int lineNumber, int yLocation)
		{
			if (lineNumber >= lineList.Count)
			{
				return;
			}
			ViewerLine line = (ViewerLine)lineList[lineNumber];

			int xLocation = borderInset + stringInset;

			// Lines beyond the visible area are skipped, so blankRect is only built and
			// invalidated for lines that fit on the control.
			if(lineNumber >= this.DisplayableLines )
				return;
			//blank out this line
			Rectangle blankRect = new Rectangle((int)System.Math.Ceiling(borderInset + borderPen.Width), yLocation, (int)System.Math.Ceiling(Width-2*borderInset-2*borderPen.Width), charHeight+1);
			g.FillRectangle(new SolidBrush(Color.White), blankRect);


			// iterate through the items in the line
			for (int i = 0; i<line.ItemList.Length; i++)
			{
				ViewerLine.ViewerLineItem item = line.ItemList[i];
				// The item rectangle is recomputed on every paint, and findCharPos and
				// HighlightBytes read these stored rectangles, so hit testing and highlight boxes
				// only match what the last paint laid out.
				item.Rect = new Rectangle(xLocation, yLocation, item.Value.Length*charWidth, charHeight);

				for (int charNumber=0; charNumber < item.Value.Length; charNumber++)
				{
					char character = item.Value[charNumber];

					Brush characterBrush = new SolidBrush(item.Color);
										
					// if this is the currently selected item/char and is editable
					// (paint the highlight)
					if ( showCursor && this.Editable && DataConverters[SelectedDC].Editable && this.Focused && 
						cursorPos.lineNumber == lineNumber && cursorPos.itemNumber == i && cursorPos.charNumber == charNumber)
					{
						updateCursorRect();
						g.FillRectangle(cursorBrush, cursorRect);
					}
					else if (markedItems.Contains(item))
					{
						// paint the background with markerBrush 
						// paint the text with its color opposite
						Color newColor = Color.FromArgb(255-item.Color.R, 255-item.Color.G, 255-item.Color.B);
						characterBrush = new SolidBrush(newColor);
						g.FillRectangle(markedBrush, xLocation, yLocation, charWidth, charHeight);

					}

					// draw the character to the screen
					g.DrawString(character.ToString(), this.Font, characterBrush, xLocation, yLocation, StringFormat.GenericTypographic);

					xLocation += charWidth;
				}

				if (DataConverters[SelectedDC].SpacingBetweenItems)
				{
					xLocation += itemSpacing;
				}
			}

			// Removes the spacing added after the last item so the line ends at the last
			// character.
			if (DataConverters[SelectedDC].SpacingBetweenItems)
			{
				xLocation -= itemSpacing;
			}

			if(highlightRects.Count != 0)
			{
				// Highlight boxes mirror a selection in another panel, so they are drawn only
				// while this viewer does not have focus.
				if (!Focused)
				{
					for (int i=0; i< highlightRects.Count; i++)
					{
						Rectangle highlight = (Rectangle)highlightRects[i];
						g.DrawRectangle(highlightPen, highlight);
					}
				}
			}
			//invalidate this line
			Invalidate(blankRect);
		}

		/// <summary>
		/// Paints all the lines in this DataConverterViewer.
		/// </summary>
		private void paintAllLines()
		{
			if (offScreenImage != null)
			{

				// The border is repainted first so the line blanking below does not leave stale
				// border pixels.
				SuspendLayout();
				paintBorder();

				Graphics oni = Graphics.FromImage(offScreenImage);
				int[] lines = new int[lineList.Count];
				for (int i = 0; i < lines.Length; i++)
				{
					lines[i] = i;
				}
				paintLines(oni, lines);
				oni.Dispose();
				Invalidate();

				ResumeLayout(true);
			}
		}

		/// <summary>
		/// The method that gets called when a MenuItem from the ContextMenu of this
		/// DataConverterViewer is clicked. Sets the selected DataConverter index to the value of the clicked
		/// MenuItem.
		/// </summary>
		/// <param name="sender"> the MenuItem that is clicked</param>
		/// <param name="ea"> the EventArgs for this click</param>
		private void menuItem_Click (object sender, EventArgs ea)
		{
			if (sender is MenuItem)
			{
				MenuItem menu = (MenuItem)sender;
				// Menu items were created in converter order, so the item index is the converter
				// index.
				SelectedDC = menu.Index;
			}
		}

		/// <summary>
		/// event handler for the MouseDown event for this DataConverterViewer
		/// takes the x and y relative to the viewer, and sets the cursor to
		/// point at the item that contains that location
		/// Also redraws the lines so that the old cursor is cleared
		/// </summary>
		/// <param name="sender"> the object that has sent the event</param>
		/// <param name="me"> the MouseEventArgs that has more information about this mouse event</param>
		private void dataConverterViewer_MouseDown(object sender, MouseEventArgs me)
		{
			// Any click clears the current mark selection, even on read-only views.
			MarkBytes(null);

			if (!DataConverters[SelectedDC].Editable || !Editable)
			{
				return;
			}
			// only respond if the left button was clicked
			if (me.Button != MouseButtons.Left)
			{
				return;
			}

			// show the cursor
			showCursor = DataConverters[SelectedDC].Editable && Editable;

			// keep track of the lines that need updating
			ArrayList updatedLines = new ArrayList();

			// The old cursor line is remembered before the move so the old cursor gets erased.
			ViewerLine line = (ViewerLine) lineList[cursorPos.lineNumber];
			updatedLines.Add(cursorPos.lineNumber);

			// move the cursor
			findCursorPos(new Point(me.X, me.Y));

			line = (ViewerLine) lineList[cursorPos.lineNumber];
			if (!updatedLines.Contains(cursorPos.lineNumber))
			{
				updatedLines.Add(cursorPos.lineNumber);
			}
			paintLines((int[]) updatedLines.ToArray(typeof(int)));
			Update();


		}

		/// <summary>
		/// Event handler for when this DataConverterViewer receives focus, either by clicking on
		/// it or tabbing into it.
		/// </summary>
		/// <param name="sender"> the object that has sent the event</param>
		/// <param name="ea"> the EventArgs that has more information about this event</param>
		private void dataConverterViewer_GotFocus(object sender, EventArgs ea)
		{
			// The blink timer only runs for editable views, and fireHighlightChanged uses it as
			// the sign of focus.
			if (DataConverters[SelectedDC].Editable && Editable)
			{
				timer.Enabled = true;
				showCursor = true;
				Update();
			}

			fireHighlightChanged();
		}

		/// <summary>
		/// Event handler for when this DataConverterViewer loses focus, either by losing focus
		/// to another component when tabbing or clicking.
		/// </summary>
		/// <param name="sender"> the object that has sent the event</param>
		/// <param name="ea"> the EventArgs that has more information about this event</param>
		private void dataConverterViewer_LostFocus(object sender, EventArgs ea)
		{
			MarkBytes(null);
			if (DataConverters[SelectedDC].Editable && Editable)
			{
				timer.Enabled = false;
				showCursor = false;
				ArrayList lines = new ArrayList();
				lines.Add(cursorPos.lineNumber);
				paintLines((int[]) lines.ToArray(typeof(int)));

				Update();
			}

			fireHighlightChanged();
		}

		/// <summary>
		/// Event handler for when the DataConverterViewer gets resized,
		/// and determines whether the DataConverterViewer is wide 
		/// enough to display all neccessary information.
		/// </summary>
		/// <param name="sender"> the object that has sent the event</param>
		/// <param name="ea"> the EventArgs that has more information about this event</param>
		protected override void viewer_Resize(object sender, EventArgs ea)
		{
			// Setting Size raises Resize again, so this re-enters the handler once with the
			// corrected width and only that second pass reaches the base handler and the full
			// repaint.
			if (this.Size.Width != MinRequiredWidth)
			{
				this.Size = new Size(MinRequiredWidth, this.Size.Height);

				return;
			}
			base.viewer_Resize(sender, ea);
			
			if (offScreenImage != null)
			{
				paintAllLines();
			}
		}

		/// <summary>
		/// Timer event that causes the cursor to blink.
		/// The cursor blinks by setting the showCursor boolean
		/// to be true/false every x seconds.
		/// </summary>
		/// <param name="sender"> the object that has sent the event</param>
		/// <param name="ea"> the EventArgs that has more information about this event</param>
		private void timer_Tick(object sender, EventArgs ea)
		{
			showCursor = !showCursor;
			ArrayList lines = new ArrayList();
			try
			{
				// Walks the line index back down so a blink after the line list shrank still
				// repaints a line that exists; if the list is empty the indexer throws and the
				// catch swallows it, so the tick does nothing.
				while (cursorPos.lineNumber >= lineList.Count)
				{
					cursorPos.lineNumber--;
				}
				ViewerLine vLine = (ViewerLine) lineList[cursorPos.lineNumber];
				lines.Add(cursorPos.lineNumber);

				paintLines((int[]) lines.ToArray(typeof(int)));
				Update();
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// callback for the detection of keystrokes for this DataConverter
		/// handles direction keys differently so that the cursor moves around
		/// but handles all other characters differently, passing all characters to
		/// the current DataConverter in focus.
		/// </summary>
		/// <param name="keyData">Message passed to the callback when a key is pressed</param>
		/// <returns>wether the key is to be handled by this callback or not</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Without lines there is no cursor position to move or act on.
			if (lineList.Count == 0)
			{
				return false;
			}
			switch( keyData )
			{
				case Keys.Up:
					MarkBytes(null);
					previousCursorLine();
					break;

				case Keys.Down:
					MarkBytes(null);
					nextCursorLine();
					break;

				case Keys.Right:
					MarkBytes(null);
					nextCursorPos();
					break;

				case Keys.Left:
					MarkBytes(null);
					previousCursorPos();
					break;

				case Keys.Home:
					MarkBytes(null);
					firstCursorPos();
					break;

				case Keys.End:
					MarkBytes(null);
					lastCursorPos();
					break;
                    
				case Keys.PageDown:
					MarkBytes(null);
					firePageDown();
					break;

				case Keys.PageUp:
					MarkBytes(null);
					firePageUp();
					break;

				case Keys.Home | Keys.Control:
					MarkBytes(null);
					fireGotoFirstPos();
					break;

				case Keys.End | Keys.Control:
					MarkBytes(null);
					fireGotoLastPos();
					break;

				case Keys.Shift | Keys.Right:
					// Shift+Right marks the item under the cursor before moving, so a run of
					// presses builds a selection from left to right.
					ViewerLine.ViewerLineItem item1 = ((ViewerLine) lineList[cursorPos.lineNumber]).ItemList[cursorPos.itemNumber];
					if (!markedItems.Contains(item1))
					{
						markedItems.Add(item1);
					}
					nextCursorPos();
					break;

				case Keys.Shift | Keys.Left:
					// Shift+Left removes the item under the cursor before moving back, shrinking
					// the selection.
					ViewerLine.ViewerLineItem item2 = ((ViewerLine) lineList[cursorPos.lineNumber]).ItemList[cursorPos.itemNumber];
					if (markedItems.Contains(item2))
					{
						markedItems.Remove(item2);
					}
					previousCursorPos();
					break;

				case Keys.Control | Keys.C:
					// Copies the marked items in the order they were marked.
					DataConverters[SelectedDC].CopyToClipBoard((ViewerLine.ViewerLineItem[]) markedItems.ToArray(typeof(ViewerLine.ViewerLineItem)));
					break;

				case Keys.Control | Keys.V:
					if (hexEdit != null && DataConverters[SelectedDC].Editable && Editable)
					{
						// Pasting starts at the byte under the cursor, as the converter maps it.
						hexEdit.PasteFromClipBoard(DataConverters[SelectedDC].GetByteNumber(cursorPos.lineNumber, cursorPos.itemNumber, cursorPos.charNumber));
					}
					break;

				default:
					// not supported
					return false;
			}

			return true;
		}

		/// <summary>
		/// callback to handle the key presses that are not related to
		/// navigation between characters and between lines, but the actual
		/// input into the viewer; gets passed to the current DataConverter
		/// </summary>
		/// <param name="c">the character gotten from the key press</param>
		/// <returns></returns>
		protected override bool ProcessDialogChar(char c)
		{
			// The converter decides whether the character changes the data; the cursor only
			// advances when it did.
			if (!Editable)
			{
				return false;
			}
			// Unlike the key handler, this does not check the converter's own Editable flag.
			bool changed = DataConverters[SelectedDC].HandleChar(c, cursorPos.lineNumber, cursorPos.itemNumber, cursorPos.charNumber);

			if (changed)
			{
				nextCursorPos();
			}

			return changed;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			// 
			// DataConverterViewer
			// 
			this.Name = "DataConverterViewer";
			this.Size = new System.Drawing.Size(200, 336);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}

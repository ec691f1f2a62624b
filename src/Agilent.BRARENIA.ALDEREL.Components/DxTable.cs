/*
 * Lays out a grid of row controls against a shared list of column positions and widths. Rows added
 * as children are registered through ControlAdded and given the table, the current horizontal
 * offset and the table's own column ArrayList. Every column change reassigns that list to each
 * row, so each row re-lays its cells. Columns grow one at a time through ColumnAdd, which is
 * usually requested by a row that has more cells than columns. ColumnWidthChange resizes a column
 * and shifts all later starts. Horizontal scrolling reaches the rows through paint events of child
 * scrollable controls, which feed AutoScrollPosition.X into XOffset.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{

	/// <summary>
	/// One column in table client coordinates: ColumnStart is the left edge and ColumnWidth the
	/// span, so the next column starts at ColumnStart + ColumnWidth, as ColumnAdd computes.
	/// </summary>
	public struct ColumnInfo
	{
		public int ColumnWidth;
		public int ColumnStart;
		public string Description;
		
		public ColumnInfo(int columnStart, int columnWidth, string description)
		{
			this.ColumnWidth = columnWidth;
			this.ColumnStart = columnStart;
			this.Description = description;
		}
	}

	public class TallalorTable : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Lower bound that ColumnWidthChange applies to every resize, so no column narrower than
		/// 20 pixels can result.
		/// </summary>
		private const int MIN_COLUMN_WIDTH = 20;
		
		public ImageList ImageList;

		private ControlEventHandler controlAddedHandler = null;
		private ControlEventHandler controlRemovedHandler = null;
		private PaintEventHandler controlPaintHandler = null;

		private int xOffset = 0;
		/// <summary>
		/// Write-only. On a change, pushes the new offset to every registered row, each of which
		/// re-lays its cells, inside one SuspendLayout/ResumeLayout pair.
		/// </summary>
		public int XOffset
		{
			set
			{
				if(value != xOffset)
				{
					this.SuspendLayout();
					xOffset = value;
					foreach(TallalorTableRow row in rowList)
					{
						row.XOffset = xOffset;
					}
					this.ResumeLayout();
				}
			}
		}

		private ArrayList rowList = new ArrayList();
		private ArrayList columnList = new ArrayList();
		/// <summary>
		/// Returns a copy as an array, so edits to the returned structs don't reach the table;
		/// change columns through ColumnWidthChange or ColumnWidthSet instead.
		/// </summary>
		public ColumnInfo[] ColumnList
		{
			get
			{
				return (ColumnInfo[])columnList.ToArray(typeof(ColumnInfo));
			}
		}

		private ArrayList columnDescriptions = new System.Collections.ArrayList();
		/// <summary>
		/// Column headings by index. ColumnAdd takes the entry at the new column's index, and
		/// packet rows test this list for "Format" to decide whether to add a format cell.
		/// </summary>
		public ArrayList ColumnDescriptions
		{
			get
			{
				return columnDescriptions;
			}
			set
			{
				columnDescriptions = value;
			}
		}
		
		public TallalorTable()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			InitializeComponent();
			controlAddedHandler = new ControlEventHandler(ControlAddedHandler);
			controlRemovedHandler = new ControlEventHandler(ControlRemovedHandler);
			controlPaintHandler = new PaintEventHandler(ControlPaintHandler);
			this.ControlAdded += controlAddedHandler;
			this.ControlRemoved += controlRemovedHandler;
			this.Paint += new PaintEventHandler(paintHandler);
		}
		
		public void Clear()
		{
			ColumnClear();
			// Removing a row fires ControlRemovedHandler, which takes it out of rowList. Rows that
			// are no longer children of this table are taken out of rowList here directly.
			while(rowList.Count > 0)
			{
				TallalorTableRow row = (TallalorTableRow)rowList[0];
				this.Controls.Remove(row);
				row.Dispose();
				rowList.Remove(row);
			}
			// After the loop rowList is already empty; Controls.Clear then removes whatever
			// non-row children remain.
			rowList.Clear();
			this.Controls.Clear();
		}
		
		public void ColumnClear()
		{
			columnList.Clear();
			foreach(TallalorTableRow row in rowList)
			{
				row.ColumnList = columnList;
			}
		}
				
		/// <summary>
		/// Widens or narrows one column by widthDiff and moves every later column by the same
		/// amount, so the columns stay contiguous. Example: widths 50 and 80 at starts 0 and 50;
		/// ColumnWidthChange(0, -40) would give 10, below 20, so widthDiff becomes -30, column 0
		/// gets width 20 and column 1 moves to start 20.
		/// </summary>
		public void ColumnWidthChange(int colIndex, int widthDiff)
		{
			this.SuspendLayout();
			
			// ColumnInfo is a struct, so the boxed copy is edited and then written back into the
			// list.
			ColumnInfo column = (ColumnInfo)columnList[colIndex];
			if(column.ColumnWidth + widthDiff < MIN_COLUMN_WIDTH)
			{
				widthDiff = MIN_COLUMN_WIDTH - column.ColumnWidth;
			}
			column.ColumnWidth += widthDiff;
			columnList[colIndex] = column;

			// Adjust start points of the columns to the right
			for(int i = colIndex + 1; i < columnList.Count; i++)
			{
				column = (ColumnInfo)columnList[i];
				column.ColumnStart += widthDiff;
				columnList[i] = column;
			}

			// Reassigning the list, even the same instance, makes each row run layoutControls
			// again.
			foreach(TallalorTableRow row in rowList)
			{
				row.ColumnList = columnList;
			}
			
			this.ResumeLayout();
		}
				
		/// <summary>
		/// Turns an absolute width into a difference; the MIN_COLUMN_WIDTH clamp still applies, so
		/// the result can be wider than newWidth.
		/// </summary>
		public void ColumnWidthSet(int colIndex, int newWidth)
		{
			int widthDiff = newWidth - this.ColumnList[colIndex].ColumnWidth;
			if(widthDiff != 0)
			{
				ColumnWidthChange(colIndex, widthDiff);
			}
		}

		/// <summary>
		/// Appends a column right after the last one, or at 0 when there are none, and pushes the
		/// list to all rows. A registered row's layoutControls can call back here until it has a
		/// column for every cell.
		/// </summary>
		public void ColumnAdd(int width)
		{
			int start = 0;
			string description = "";
			if(columnList.Count > 0)
			{
				ColumnInfo columnInfo = (ColumnInfo)columnList[columnList.Count - 1];
				start = columnInfo.ColumnStart + columnInfo.ColumnWidth;
			}
			if(columnDescriptions.Count > columnList.Count)
			{
				description = columnDescriptions[columnList.Count].ToString();
			}
			
			ColumnInfo column = new ColumnInfo(start, width, description);
			columnList.Add(column);
			foreach(TallalorTableRow row in rowList)
			{
				row.ColumnList = columnList;
			}
		}
		
		/// <summary>
		/// Fits a column to the widest cell across all rows; for column 0 the row's own X position
		/// is added so the cell still fits after the row's indent. Rows return -1 for missing
		/// cells, so if every row does, maxWidth stays 0 and the column drops to MIN_COLUMN_WIDTH:
		/// a width of 100 gives widthDiff -100, clamped to -80.
		/// </summary>
		public void ColumnRequiredWidthSet(int colIndex)
		{
			int maxWidth = 0;
			if(colIndex >= columnList.Count) 
			{
				// A column is being resized that doesn't exist
				return;
			}
			foreach(Components.TallalorTableRow row in rowList)
			{
				if(colIndex == 0)
				{
					maxWidth = Math.Max(maxWidth, row.GetRequiredColumnWidth(colIndex) + row.Location.X);
				}
				else
				{
					maxWidth = Math.Max(maxWidth, row.GetRequiredColumnWidth(colIndex));
				}
			}
		
			int widthDiff = maxWidth - this.ColumnList[colIndex].ColumnWidth;
			if(widthDiff != 0)
			{
				ColumnWidthChange(colIndex, widthDiff);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Rows are disposed here as well as removed; Contains skips rows that are listed
				// but are no longer children.
				while(rowList.Count > 0)
				{
					TallalorTableRow row = (TallalorTableRow)rowList[0];
					if(this.Controls.Contains(row))
					{
						this.Controls.Remove(row);
					}
					row.Dispose();
					rowList.Remove(row);
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Rows get the table's own column ArrayList, not a copy, so later column edits on the
		/// table are seen by every row. Other non-table controls are hooked with the same handlers,
		/// so rows and containers added inside them at any depth are tracked too; only direct
		/// children get the paint hook.
		/// </summary>
		private void ControlAddedHandler(object sender, ControlEventArgs ce)
		{
			 // Get Notification that a control has been added to the table
			 // so that the appropriate handlers can be added
			 if(ce.Control is TallalorTableRow)
			 {
				 rowList.Add(ce.Control);
				 ((TallalorTableRow)ce.Control).XOffset = xOffset;
				 ((TallalorTableRow)ce.Control).Table = this;
				 ((TallalorTableRow)ce.Control).ColumnList = columnList;
			 }
			 else if(ce.Control is TallalorTable)
			 {
				 // A nested table is left alone and manages its own rows.
				 return;
			 }
			 else
			 {
				 ce.Control.ControlAdded += controlAddedHandler;
				 ce.Control.ControlRemoved += controlRemovedHandler;
				 if(ce.Control.Parent == this)
				 {
					 ce.Control.Paint += controlPaintHandler;
				 }
			 }
		}
		
		private void ControlRemovedHandler(object sender, ControlEventArgs ce)
		{
			 // Mirror of ControlAddedHandler: rows leave rowList, and other controls lose the
			 // three handlers.
			 if(ce.Control is TallalorTableRow)
			 {
				 rowList.Remove(ce.Control);
			 }
			 else if(ce.Control is TallalorTable)
			 {
				 return;
			 }
			 else
			 {
				 ce.Control.ControlAdded -= controlAddedHandler;
				 ce.Control.ControlRemoved -= controlRemovedHandler;
				 ce.Control.Paint -= controlPaintHandler;
			 }
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ImageList = new System.Windows.Forms.ImageList(this.components);
			this.ImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.Name = "TallalorTable";
		}

		private void paintHandler(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Runs when a hooked child paints. If that child scrolls automatically, its
		/// AutoScrollPosition.X becomes the table's XOffset, which shifts every row's cells along
		/// with the scrolled content.
		/// </summary>
		private void ControlPaintHandler(object sender, PaintEventArgs e)
		{
			if(sender is ScrollableControl)
			{
				ScrollableControl sc = (ScrollableControl)sender;
				if(sc.AutoScroll == true)
				{
					if(xOffset != sc.AutoScrollPosition.X)
					{
						XOffset = sc.AutoScrollPosition.X;
					}
				}
			}
		}
		
		/// <summary>
		/// Fits every column in index order, then repaints all rows.
		/// </summary>
		public void SetRequiredColumnWidths()
		{
			for(int j = 0; j < columnList.Count; j++)
			{
				ColumnRequiredWidthSet(j);
			}
			UpdateRows();
		}
		
		/// <summary>
		/// Invalidate raises each row's Invalidated handler, which resizes its cells; Update then
		/// makes the table process its pending paint right away.
		/// </summary>
		public void UpdateRows()
		{
			foreach(TallalorTableRow row in rowList)
			{
				row.Invalidate();
			}
			this.Update();
		}
	}
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// This class acts as the header row.
	/// </summary>
	public class TallalorTableHeaderRow : TallalorTableRow
	{
		/// <summary>
		/// Back buffer that layoutControls draws into and OnPaint copies to the screen; null until
		/// the first Resize, or after a failed allocation.
		/// </summary>
		protected Bitmap		offScreenImage = null;
		private		int			headerInset = 3;
		private		Cursor		saveCursor = null;
		/// <summary>
		/// Client x position of each column's left edge, rebuilt on every layout; findColumn and
		/// the resize drag read it.
		/// </summary>
		private		int[]		columnStarts = null;
		private		bool		inColResize = false;
		private		int			colResizeIndex = -1;
		/// <summary>
		/// Both are measured in the Font setter; charWidth feeds GetRequiredColumnWidth.
		/// </summary>
		private		int			charHeight = 0;
		private		int			charWidth = 0;

		public override int XOffset
		{
			set
			{
				// Redraws straight away, so the header scrolls together with the table.
				base.XOffset = value;
				this.Invalidate();
				this.Update();
			}
		}

		public override Font Font
		{
			get{ return base.Font; }

			set
			{
				base.Font = value;
				// Reassigning Font (as the constructor does) is what fills charHeight and
				// charWidth, which nothing else sets.
				this.charHeight = this.Font.Height;
				Graphics g = this.CreateGraphics();
				string testChars = "01234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
				SizeF strSize = g.MeasureString(testChars, Font, Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);
				// Average glyph width, rounded up so widths built from it never come out short.
				// For example, 63 characters measuring 441 pixels give 7.
				this.charWidth = (int)Math.Ceiling((double)strSize.Width/testChars.Length);
				g.Dispose();
			}
		}

		public TallalorTableHeaderRow()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			SetStyle(System.Windows.Forms.ControlStyles.StandardClick, true);
			SetStyle(System.Windows.Forms.ControlStyles.StandardDoubleClick, true);
			// TallalorTableHeaderRow
			this.ControlAdded += new System.Windows.Forms.ControlEventHandler(ControlAddedHandler);
			this.MouseMove += new MouseEventHandler(MouseMoveHandler);
			this.MouseDown += new MouseEventHandler(MouseDownHandler);
			this.MouseUp += new MouseEventHandler(MouseUpHandler);
			this.DoubleClick += new EventHandler(DoubleClickHandler);
			this.Resize += new EventHandler(TallalorTableHeaderRow_Resize);
			// Make sure the font is set.
			this.Font = this.Font;
			// Set the neededHeight variable to what the minimum
			// height of this control is.
			this._neededHeight = this.Font.Height + (2 * this.headerInset);
			// Minimum height is one text line plus headerInset above and below; with a 13 pixel
			// font that is 13 + 2*3 = 19.
			this.Height = this._neededHeight;
			this._neededWidth = -1;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && this.offScreenImage != null)
			{
				this.offScreenImage.Dispose();
				this.offScreenImage = null;
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// This function initiates a control layout.
		/// </summary>
		protected override void layoutControls()
		{
			// Skips layout until the table is known and the back buffer exists, so this does
			// nothing before the first Resize.
			if (this.table == null || this.offScreenImage == null)
			{
				// Need a table reference.
				return;
			}
			Graphics tmpG = null;
			this.SuspendLayout();
			this._neededWidth = -1;
			try
			{
				tmpG = Graphics.FromImage(this.offScreenImage);
				// Clears the whole buffer first so columns that shrank or moved leave no trace.
				tmpG.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.Width, this.Height);
				SolidBrush strBrush = new SolidBrush(this.ForeColor);
				columnStarts = new int[columnList.Count];
				int nextPosition = 0;
				for (int i=0; i<columnList.Count; i++)
				{
					ColumnInfo colInfo = (ColumnInfo)columnList[i];
					// Need to convert the x position of the table to a position on
					// the screen, since table and this control are not in the same
					// coordinate system.
					Point screenPos = base.PointToClient(this.table.PointToScreen(new Point(colInfo.ColumnStart, 0)));
					// Adjust this point based on the xOffset.
					screenPos.X += this.xOffset;
					// Save off where this column started.
					columnStarts[i] = screenPos.X;
					int columnWidth = colInfo.ColumnWidth;
					int columnLength = colInfo.Description.Length;
					// Each header cell is a raised 3D box, with its title inset by headerInset.
					ControlPaint.DrawBorder3D(tmpG, screenPos.X, 0, columnWidth, this.Height, Border3DStyle.Raised, Border3DSide.All);
					tmpG.DrawString(colInfo.Description, this.Font, strBrush, screenPos.X + this.headerInset, this.headerInset, StringFormat.GenericTypographic);
					// Ends up as the right edge of the last column, so the leftover area to the
					// right can be filled.
					nextPosition = screenPos.X + columnWidth;
				}
				// Paint any overflow.
				if (nextPosition < this.Width)
				{
					// Fills the space past the last column with an empty raised cell, so the
					// header reaches across the full width.
					ControlPaint.DrawBorder3D(tmpG, nextPosition, 0, this.Width - nextPosition, this.Height, Border3DStyle.Raised, Border3DSide.All);
				}
			}
			finally
			{
				if (tmpG != null)
				{
					tmpG.Dispose();
				}
				// Draw and Update run in the finally block, so the screen is refreshed even when
				// drawing throws.
				this.Invalidate();
				this.Update();
				this.ResumeLayout();
			}
		}

		/// <summary>
		/// This handler removes any control added to the header row
		/// and lays out the header again.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ce"></param>
		private void ControlAddedHandler(Object sender, System.Windows.Forms.ControlEventArgs ce)
		{
			// We do not want any controls positioned here, that are must hosted by this row.
			// This row is strictly static.        
			this.Controls.Clear();
			// Clearing Controls triggers no ControlAdded, so this handler does not call itself
			// again.
			layoutControls();
		}

		/// <summary>
		/// Returns the index of the first column whose right edge lies within 5 pixels of
		/// xPosition, or -1. Near a shared edge the lower index wins.
		/// </summary>
		private int findColumn(int xPosition)
		{
			const int tolerance = 5;
			if (this.columnStarts == null)
			{
				return -1;
			}
			for (int i=0; (i<this.columnStarts.Length) && (i < this.columnList.Count); i++)
			{
				int rightSide = this.columnStarts[i] + ((ColumnInfo)(this.columnList[i])).ColumnWidth;
				if (xPosition >= (rightSide - tolerance) && xPosition <= (rightSide + tolerance))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// This mouse handler takes care of resizing columns in the
		/// header row.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="me"></param>
		private void MouseMoveHandler(Object sender, System.Windows.Forms.MouseEventArgs me)
		{
			if (this.inColResize && this.colResizeIndex >= 0)
			{
				if(this.columnList != null 
					&& this.columnStarts != null)
				{
					// Width the column would need for its right edge to sit under the mouse;
					// dragging left of the column start is ignored.
					int newDelta = me.X - this.columnStarts[this.colResizeIndex];
					if(newDelta < 0)
					{
						return;
					}
					// Passed on as a difference from the current width; a zero difference skips
					// the table update.
					int widthChange = newDelta - ((ColumnInfo)this.columnList[this.colResizeIndex]).ColumnWidth;
					if (widthChange != 0)
					{
						this.table.ColumnWidthChange(this.colResizeIndex, widthChange);
						this.table.UpdateRows();
					}
				}
			}
			else if (this.columnStarts != null)
			{
				// Check if mouse is near the end of any column.
				if (findColumn(me.X) >= 0)
				{
					// The cursor is saved only once, so moving along an edge cannot overwrite the
					// saved cursor with VSplit.
					if (this.saveCursor == null)
					{
						this.saveCursor = this.Cursor;
						this.Cursor = Cursors.VSplit;
					}
				}
				else
				{
					if (this.saveCursor != null)
					{
						this.Cursor = this.saveCursor;
						this.saveCursor = null;
					}
				}
			}
		}

		/// <summary>
		/// This mouse handler takes care of resizing columns in the
		/// header row.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="me"></param>
		private void MouseDownHandler(Object sender, System.Windows.Forms.MouseEventArgs me)
		{
			// The VSplit cursor acts as the flag that the mouse is on a column edge, which
			// MouseMoveHandler set.
			if (this.Cursor == Cursors.VSplit)
			{
				this.colResizeIndex = this.findColumn(me.X);
				if (this.colResizeIndex >= 0)
				{
					this.inColResize = true;
				}
			}
		}

		/// <summary>
		/// This mouse handler takes care of resizing columns in the
		/// header row.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="me"></param>
		private void MouseUpHandler(Object sender, System.Windows.Forms.MouseEventArgs me)
		{
			// Any mouse button release ends a resize, wherever it happens.
			this.inColResize = false;
			this.colResizeIndex = -1;
		}

		/// <summary>
		/// This function resizes the on screen buffer based on the control size.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		protected virtual void TallalorTableHeaderRow_Resize (object sender, EventArgs ea)
		{
			try
			{
				// A new buffer matching the control size on every resize. A failed allocation (for
				// example a zero size) leaves it null, and painting and layout then do nothing.
				if (this.offScreenImage != null)
				{
					this.offScreenImage.Dispose();
				}
				this.offScreenImage = new Bitmap(this.Size.Width, this.Size.Height);
			}
			catch (Exception)
			{
				this.offScreenImage = null;
			}
			layoutControls();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Paint the existing off screen image.
			if (this.offScreenImage == null)
			{
				System.Console.WriteLine("TallalorTableHeaderRow: OnPaint(): cannot paint");
				return;
			}
			pe.Graphics.DrawImage(this.offScreenImage, 0, 0);
		}

		/// <summary>
		/// Returns the preferred width to be displayed for a column. This is
		/// based on the width of the description.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public override int GetRequiredColumnWidth(int index)
		{
			// Returns -1 for an index past the end; a negative index is not checked here.
			if (index >= this.table.ColumnDescriptions.Count)
			{
				return -1;
			}
			// Width comes from the title length times the average character width; insets and
			// borders are not added.
			return this.table.ColumnDescriptions[index].ToString().Length * this.charWidth;
		}

		/// <summary>
		/// On a double click on the border of a column header, resizes the column.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DoubleClickHandler(Object sender, EventArgs e)
		{
			if (this.Cursor == Cursors.VSplit)
			{
				// EventArgs carries no position, so the current mouse position is read and
				// converted to client coordinates.
				Point mousePos = this.PointToClient(Control.MousePosition);
				int ourIndex = this.findColumn(mousePos.X);
				if (ourIndex >= 0)
				{
					this.table.ColumnRequiredWidthSet(ourIndex);
				}
				// The rows are refreshed even when no column edge was found.
				this.table.UpdateRows();
			}
		}
	}
}

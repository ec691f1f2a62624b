/*
 * Provides the base row that places its child controls into the table's columns. Each control
 * added to the row is recorded with its width, moved into a new Panel and replaced by that panel,
 * so Controls holds one panel per cell. The recorded width serves as that cell's required width.
 * layoutControls places panel i at column i, converted from table coordinates and shifted by the
 * horizontal offset, and asks the table for a new column when there are more cells than columns.
 * The Invalidated handler then gives every cell the tallest height and sizes the row.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	public class TallalorTableRow : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Stays null until the table registers the row or a subclass sets it; layoutControls does
		/// nothing without it.
		/// </summary>
		protected TallalorTable table = null;

		public TallalorTable Table
		{
			set
			{
				table = value;
			}
		}

		protected ArrayList columnList = new ArrayList();
		/// <summary>
		/// Usually the table's own list instance, so the table's edits are already visible here.
		/// Assigning a list re-lays the cells.
		/// </summary>
		public virtual ArrayList ColumnList
		{
			get
			{
				return columnList;
			}
			set
			{
				columnList = value;
				// Table is informing us that it has new column information
				layoutControls();
			}
		}
		
		protected int xOffset = 0;
		public virtual int XOffset
		{
			set
			{
				if(value != xOffset)
				{
					xOffset = value;
					layoutControls();
				}
			}
		}
		/// <summary>
		/// Size the row takes in its Invalidated handler: the height is the tallest cell seen, and
		/// the width is the right edge of the last cell laid out. Subclasses also raise these
		/// values while building cells.
		/// </summary>
		protected int _neededWidth = 1;
		protected int _neededHeight = 1;

		/// <summary>
		/// Original width of each added control, keyed by the control itself, not by its wrapping
		/// panel.
		/// </summary>
		private Hashtable _requiredWidths = new Hashtable();

		public TallalorTableRow()
		{
			components = new System.ComponentModel.Container();
			InitializeComponent();
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			
			this.ControlAdded += new ControlEventHandler(ControlAddedHandler);
			this.Invalidated += new InvalidateEventHandler(TallalorTableRow_Invalidated);
		}
		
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

		/// <summary>
		/// Guards ControlAddedHandler against re-entry, since adding the wrapping panel raises
		/// ControlAdded again.
		/// </summary>
		private bool inControlAddedHandler = false;
		
		/// <summary>
		/// Places each cell at its column. When cell i has no column yet, it is hidden and the
		/// table is asked to add a column of the cell's width, and layout stops there. For a row
		/// the table has registered, the table's push of the new column list runs this again.
		/// </summary>
		protected virtual void layoutControls()
		{
			if(table == null)
			{
				// Formatting and positioning doesn't make sense unless
				// we know about the table
				return;
			}
			
			this.SuspendLayout();
			try
			{
				
				for(int i = 0; i < this.Controls.Count; ++i)
				{
					Control c = this.Controls[i];
					if(i >= columnList.Count)
					{
						c.Visible = false;
						table.ColumnAdd( c.Width );
						return;
					}
					else
					{
						c.Visible = true;

                        ColumnInfo column = (ColumnInfo)columnList[i];

                        // Column starts are in table coordinates; going through screen coordinates
                        // turns them into row coordinates. Example: a row 30 pixels right of the
                        // table's origin, a column at 10 with width 100, and xOffset 0 give -20,
                        // so the cell is trimmed to width 80 at x 0.
                        int newStart = this.PointToClient(
                            table.PointToScreen(
                                    new Point(column.ColumnStart, 0))).X;

                        newStart += xOffset;

                        int newWidth = column.ColumnWidth;
                        if (newStart < 0)
                        {
                            newWidth -= Math.Abs(newStart);
                            newStart = 0;
                        }
                        c.Width = newWidth;
                        c.Location = new System.Drawing.Point(newStart, 0);
                        if (c.Height > _neededHeight)
                        {
                            _neededHeight = c.Height;
                        }

                        // Overwritten rather than maximized, so after the loop it holds the last
                        // cell's right edge.
                        _neededWidth = newStart + newWidth;
					}
				}
			}
			finally
			{
				this.ResumeLayout(true);
			}
		}
		
		/// <summary>
		/// Wraps each new control. Its width is recorded, it is moved into a panel of the same
		/// size, the panel takes its place, and the row grows to the control's height if needed.
		/// </summary>
		private void ControlAddedHandler(object sender, ControlEventArgs ce)
		{	
			if(inControlAddedHandler == true) return;
			
			// This is so controls can determine their minimum requirements 
			// and notify the table so that it can adjust the column sizes
			inControlAddedHandler = true;
			try
			{
				Panel panel = new Panel();
				panel.Size = ce.Control.Size;
				if(this.Height < panel.Height)
				{
					this.Height = panel.Height;
				}
				_requiredWidths[ce.Control] = ce.Control.Width;
				// Adding the panel raises ControlAdded again; the flag makes that nested call
				// return at once.
				this.Controls.Remove(ce.Control);
				panel.Controls.Add(ce.Control);
				this.Controls.Add(panel);
				components.Add(panel);

				layoutControls();
			}
			finally
			{
				inControlAddedHandler = false;
			}
		}
		
		/// <summary>
		/// Asks the row what its minimum required width is,
		/// must be after controls are added.
		/// </summary>
		/// <param name="index">the control index</param>
		/// <returns>(Width) the minimum width required</returns>
		public virtual int GetRequiredColumnWidth(int index)
		{
			if(index >= this.Controls.Count)
			{
				return -1;	// no control means no required width
			}
			// Controls holds the wrapping panels, so the recorded width is looked up through the
			// panel's first child; for cell 0 the row's xOffset is added.
			Control c = this.Controls[index];
			if(c is Panel)
			{
				Panel p = (Panel)c;
				if(p.Controls.Count > 0)
				{
					if(_requiredWidths[p.Controls[0]] != null)
					{
						if(index == 0)
						{
							return (int)_requiredWidths[p.Controls[0]] + xOffset;
						}
						else
						{
							return (int)_requiredWidths[p.Controls[0]];
						}
					}
				}
			}
			return -1;
		}

		private void InitializeComponent()
		{
			this.Name = "TallalorTableRow";
			this.Size = new System.Drawing.Size(1, 1);
		}

		/// <summary>
		/// Runs on every invalidation: brings each cell to _neededHeight, then sizes the row to the
		/// needed width (when positive) and height, so all cells in a row share one height.
		/// </summary>
		private void TallalorTableRow_Invalidated(object sender, InvalidateEventArgs e)
		{
			// Make all of the controls the same size			
			foreach(Control c in this.Controls)
			{
				if(c.Height != _neededHeight)
				{
					c.Height = _neededHeight;
				}
			}
			if(this.Width != _neededWidth && _neededWidth > 0)
			{
				this.Width = _neededWidth;
			}
			if(this.Height != _neededHeight)
			{
				this.Height = _neededHeight;
			}
		}
	}
}

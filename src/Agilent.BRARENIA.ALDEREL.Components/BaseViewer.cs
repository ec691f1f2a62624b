using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Abstract class from which all data viewers must derive.
	/// </summary>
	/// <remarks>
	/// All data viewers must derive from this class.  In the OnPaint
	/// method of the data viewers, the viewer is painting to the
	/// offScreenGraphics object and then calls OnPaint for the base class.
	/// This allows the BaseViewer to do one single copy from the 
	/// offScreenImage to the control when before each paint event,
	/// instead of drawing to the control multiple times.  This allows
	/// the viewers to paint without flicker.  The members of this class
	/// should be able to handle most viewer control needs.
	/// </remarks>
	public abstract partial class BaseViewer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Standard monospaced font to use.
		/// </summary>
		public static Font DEFAULT_FONT = new Font(FontFamily.GenericMonospace, 10);
        /// <summary>
        /// Shared static pens are used by every viewer instance, so one viewer must not dispose of
        /// or change them.
        /// </summary>
        protected static Pen borderPen = new Pen(new SolidBrush(Color.DarkGray), 1);
        protected static Pen highlightPen = new Pen(Color.Red);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Header to display above the data view.
		/// </summary>
		protected string header;

		/// <summary>
		/// font to be used for displaying the header information.
		/// </summary>
		protected Font headerFont = null;

		/// <summary>
		/// The height of a single character in the current font.
		/// </summary>
		protected int charHeight;

		/// <summary>
		/// The width of a single character in the current font.
		/// </summary>
		protected int charWidth;

		/// <summary>
		/// The spacing between each data item in the viewer.
		/// </summary>
		protected int itemSpacing;

		/// <summary>
		/// Rectangle in which the data will be displayed.
		/// </summary>
		protected Rectangle dataRect;

		/// <summary>
		/// Amount to indent from the left and right borders for the text within the viewer.
		/// </summary>
		protected int stringInset;

		/// <summary>
		/// Amount to indent for the data view when a border is present (stringInset is added to this value).
		/// </summary>
		protected int borderInset;

		/// <summary>
		/// ArrayList of any blocks of data which are to be highlighted.
		/// </summary>
		protected ArrayList highlightRects;

		/// <summary>
		/// Tool tip to indicate if any data is editable or not.
		/// </summary>
		protected ToolTip toolTip1;

		/// <summary>
		/// Bitmap for holding the offscreen image to be drawn.
		/// </summary>
		protected Bitmap offScreenImage;

		/// <summary>
		/// Flag stating whether this data viewer is editable.
		/// </summary>
		protected bool editable;

		/// <summary>
		/// Flag indicating whether to show the data viewer header.
		/// </summary>
		protected bool _showHeader;

		/// <summary>
		/// Reference to the HexEditor that this viewer is associated with, if any.
		/// </summary>
		protected HexEditor hexEdit;

		/// <summary>
		/// Replaces the displayed data.
		/// </summary>
		public abstract void UpdateData(byte[] newData, int newLineLength, int newOffset);

		/// <summary>
		/// Updates the displayed data for the given byte indices only.
		/// </summary>
		public abstract void UpdateData(byte[] newData, int[] byteNumbers);

		/// <summary>
		/// Notifies listeners that the highlighted bytes have changed.
		/// </summary>
		protected abstract void fireHighlightChanged();

		/// <summary>
		/// Highlights the bytes at the given indices.
		/// </summary>
		public abstract void HighlightBytes(int[] byteNumbers);

		/// <summary>
		/// Marks the bytes at the given indices.
		/// </summary>
		public abstract void MarkBytes(int[] byteNumbers);

		/// <summary>
		/// Gets the view's header.
		/// </summary>
		public string Header
		{
			get
			{
				return this.header;
			}
		}

		/// <summary>
		/// Gets the number of lines that can fit within the bounds of the viewer
		/// window, based on the current character height.
		/// </summary>
		public int DisplayableLines
		{
			get
			{
				// The division is integer division before Floor, so partial lines are dropped. A
				// zero charHeight throws here, so it must be set before this is read.
				int lines = (int)Math.Floor((double)(dataRect.Height / charHeight));
				// A negative data rectangle height, as when the control is shrunk below its
				// insets, is clamped to zero lines.
				if (lines < 0)
				{
					lines = 0;
				}
				return lines;
			}
		}

		public virtual int MinRequiredWidth
		{
			get
			{
				return 0;
			}
		}

		public virtual bool Editable
		{
			get
			{
				return editable;
			}
			set
			{
				editable = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not to display the header.
		/// </summary>
		public virtual bool ShowHeader
		{
			get
			{
				return _showHeader;
			}
			set
			{
				_showHeader = value;
				// Changing header visibility changes the layout, so the offscreen image is
				// rebuilt.
				this.resetImage();
			}
		}

		/// <summary>
		/// These navigation helpers forward to the associated HexEditor and do nothing when no
		/// editor is attached.
		/// </summary>
		protected void fireGotoFirstPos()
		{
			if (this.hexEdit != null)
			{
				this.hexEdit.GotoFirstPos();
			}
		}

		protected void fireGotoLastPos()
		{
			if (this.hexEdit != null)
			{
				this.hexEdit.GotoLastPos();
			}
		}

		protected void firePageUp()
		{
			if (this.hexEdit != null)
			{
				this.hexEdit.PageUp();
			}
		}

		protected void firePageDown()
		{
			if (this.hexEdit != null)
			{
				this.hexEdit.PageDown();
			}
		}

		protected void fireLineDown()
		{
			if (this.hexEdit != null)
			{
				this.hexEdit.LineDown();
			}
		}

		protected void fireLineUp()
		{
			if( this.hexEdit != null )
			{
				this.hexEdit.LineUp();
			}
		}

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

		/// <summary>
		/// Overrides the default OnPaint method.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Nothing is drawn until a derived viewer has created the offscreen image. The base
			// OnPaint is not called, so this single copy is the whole paint.
			if (offScreenImage == null)
			{
				return;
			}
			// Derived viewers draw into offScreenImage first and then call this, so the control
			// gets one blit per paint, which avoids flicker.
			pe.Graphics.DrawImage(offScreenImage, 0, 0);
		}

		/// <summary>
		/// Handler for the control's resize event.
		/// </summary>
		protected virtual void viewer_Resize(object sender, EventArgs ea)
		{
			// The image must be rebuilt for the new size before the border is drawn onto it; the
			// other order would draw onto an image that is about to be replaced.
			this.resetImage();
			this.paintBorder();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			// 
			// BaseViewer
			// 
			this.Name = "BaseViewer";
			this.Size = new System.Drawing.Size(200, 336);

		}
		#endregion
	}
}

using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Set-up and drawing of the frame every viewer shares: the header above, a border around
	/// the data, and the offscreen image the viewers draw into.
	/// </summary>
	public abstract partial class BaseViewer
	{
		/// <summary>
		/// Creates a viewer showing the given header, belonging to the given HexEditor.
		/// </summary>
		protected BaseViewer(string header, HexEditor hexEdit)
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Opaque, true);

			this.header = header;
			this.hexEdit = hexEdit;
			this.highlightRects = new ArrayList();
			this._showHeader = true;
			this.Font = DEFAULT_FONT;
			this.headerFont = new Font(DEFAULT_FONT, FontStyle.Bold);

			// Average glyph width, rounded up, as the table rows measure it.
			Graphics g = this.CreateGraphics();
			string testChars = "01234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
			SizeF strSize = g.MeasureString(testChars, this.Font, Int32.MaxValue, StringFormat.GenericTypographic);
			g.Dispose();
			this.charWidth = (int)Math.Ceiling((double)strSize.Width / testChars.Length);
			this.charHeight = this.Font.Height;
			this.itemSpacing = this.charWidth;
			this.borderInset = 2;
			this.stringInset = 2;

			resetImage();
			this.Resize += new EventHandler(viewer_Resize);
		}

		/// <summary>
		/// Height of the header line, 0 while the header is hidden.
		/// </summary>
		private int headerHeight
		{
			get
			{
				return _showHeader ? headerFont.Height + 2 : 0;
			}
		}

		/// <summary>
		/// Builds a blank offscreen image of the control's size and works out the data rectangle
		/// inside the border.
		/// </summary>
		protected virtual void resetImage()
		{
			int top = borderInset + headerHeight;
			dataRect = new Rectangle(borderInset + 1, top + 1,
				Math.Max(0, Width - 2 * borderInset - 2), Math.Max(0, Height - top - borderInset - 2));

			if (offScreenImage != null)
			{
				offScreenImage.Dispose();
				offScreenImage = null;
			}
			if (Width <= 0 || Height <= 0)
			{
				return;
			}
			offScreenImage = new Bitmap(Width, Height);
			Graphics g = Graphics.FromImage(offScreenImage);
			g.Clear(this.BackColor);
			g.Dispose();
		}

		/// <summary>
		/// Draws the header and the border, and blanks the data rectangle, on the offscreen image.
		/// </summary>
		protected void paintBorder()
		{
			if (offScreenImage == null)
			{
				return;
			}
			Graphics g = Graphics.FromImage(offScreenImage);
			int top = borderInset + headerHeight;
			g.FillRectangle(new SolidBrush(this.BackColor), 0, 0, Width, top);
			if (_showHeader && header != null)
			{
				g.DrawString(header, headerFont, new SolidBrush(this.ForeColor), borderInset, borderInset);
			}
			g.FillRectangle(Brushes.White, dataRect);
			g.DrawRectangle(borderPen, borderInset, top, Width - 2 * borderInset - 1, Height - top - borderInset - 1);
			g.Dispose();
			Invalidate();
		}
	}
}

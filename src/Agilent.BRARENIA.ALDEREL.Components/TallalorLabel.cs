/*
 * An owner-drawn label that cannot take focus and paints its Text on one line, trimmed with an
 * ellipsis. TextAlign sets horizontal alignment through the StringFormat and vertical placement by
 * moving the layout rectangle. Assigning Font measures a line height and an average character
 * width, which SetRequiredSize uses to fit the control to its text. The cached brush is rebuilt
 * when ForeColor changes and switches to GrayText only for the duration of a disabled paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for TallalorLabel.
	/// </summary>
	public class TallalorLabel : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components = null;

		private SolidBrush _brush;

		// ContentAlignment.* is a flag. This controls how the text on the label
		// will be aligned. To see an explanation of the values, see the MSDN.
		private ContentAlignment _textAlign = ContentAlignment.TopLeft;

		protected int charHeight = 0;
		protected int charWidth = 0;

		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				_brush = new SolidBrush(this.ForeColor);
			}
		}

		public ContentAlignment TextAlign
		{
			get
			{
				return this._textAlign;
			}
			set
			{
				this._textAlign = value;
			}
		}

		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;

				// calculate base width and height of lables
				this.charHeight = this.Font.Height;

				Graphics g = 
					this.CreateGraphics();
				// find average string
				string s = 
					"01234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
				// Average width: the sample string is measured typographically and divided by its
				// character count, rounded up; a 441 px measurement over 63 characters gives 7.
				this.charWidth
					= (int)Math.Ceiling(g.MeasureString(s, this.Font, int.MaxValue, 
					StringFormat.GenericTypographic).Width / s.Length);
				g.Dispose();
			}
		}
		
		public TallalorLabel()
		{
			InitializeComponent();

			// owner drawn and double buffered to reduce flicker
			this.SetStyle(ControlStyles.ResizeRedraw , true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ContainerControl, false);
			this.SetStyle(ControlStyles.Selectable, false);

			this._brush = new SolidBrush(this.ForeColor);

			// Reassigning the inherited font runs the Font setter above, so charHeight and
			// charWidth are filled in at construction.
			this.Font = base.Font;
		}

		public void SetRequiredSize()
		{
			// Width is an estimate from the average character width plus 4 px; 10 characters at 7
			// px give 74.
			this.Size = new Size(this.Text.Length * charWidth + 4, charHeight);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			//
			// TallalorLabel
			// 
			this.Name = "TallalorLabel";
			this.Size = new System.Drawing.Size(150, 32);
		}

		// paints the label
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			StringFormat sf = new StringFormat();
			sf.FormatFlags = StringFormatFlags.NoWrap;
			sf.Trimming = StringTrimming.EllipsisCharacter;

			// horizontal alignment is done by the string format
			switch (this._textAlign)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					sf.Alignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					sf.Alignment = StringAlignment.Center;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					sf.Alignment = StringAlignment.Far;
					break;
			}

			Graphics graphics = e.Graphics;
			Rectangle layoutRect = 
				new Rectangle(0, 0, base.Size.Width-1, base.Size.Height);

			SizeF textSize = graphics.MeasureString(this.Text,
				this.Font, new PointF(0, 0), sf);

			// correct DrawString's position for alignment
			// only vertical alignment is changed.
			switch (this._textAlign)
			{
				default:
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					// Centers the text: with a 32 px control and 14 px text, Y = 16 - 7 = 9 and
					// the rectangle is 23 px high.
					layoutRect.Y = this.Size.Height/2 - 
						(int)(textSize.Height/2);
					layoutRect.Height = this.Size.Height - 
						layoutRect.Y;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					// Puts the text against the bottom edge; a 32 px control and 14 px text give Y
					// = 18.
					layoutRect.Y = this.Size.Height
						- (int)(textSize.Height);
					layoutRect.Height = this.Size.Height - layoutRect.Y;
					break;
			}

			if (this.Enabled)
			{
				graphics.DrawString(this.Text, this.Font,
					this._brush, layoutRect, sf);
			}
			else
			{
				// The color is restored so the next enabled paint uses ForeColor again.
				Color prevColor = this._brush.Color;
				this._brush.Color = SystemColors.GrayText;
				graphics.DrawString(this.Text, this.Font,
					this._brush, layoutRect, sf);
				this._brush.Color = prevColor;
			}
		}

		public override string ToString()
		{
			return base.ToString() + ", Text:" + Text;
		}
	}
}

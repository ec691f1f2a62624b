/*
 * Paints a group box by itself: a border rectangle whose top edge runs through the middle of the
 * caption, with the caption drawn over a patch of BackColor. BorderColor follows ForeColor until
 * it is assigned. A disabled box gets a dark gray border and system disabled-text drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for TallalorGroupbox.
	/// </summary>
	public class AgtGroupBox : GroupBox
	{
		private Color _borderColor = Color.Black;
		private bool _borderColorSet = false;
		/// <summary>
		/// Used as the pen width and also subtracted from the border rectangle's width and height,
		/// so a thicker pen keeps the right and bottom edges inside the control.
		/// </summary>
		private int _borderWidth = 1;
		public Color BorderColor
		{
			get
			{
				if (_borderColorSet)
				{
					return _borderColor;
				}
				else
				{
					return this.ForeColor;
				}
			}
			set
			{
				_borderColor = value;
				_borderColorSet = true;
			}
		}

		public int BorderWidth
		{
			get 
			{
				return this._borderWidth;
			}
			set
			{
				this._borderWidth = value;

				// Redraw outline of control
				this.Invalidate();
			}
		}

		#region Constructors
		public AgtGroupBox() 
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// MSDN: When turned on, the control redraws the entire surface using
			//       double buffering to reduce flicker.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}
		#endregion

		#region Event Handlers
		protected override void OnPaint(PaintEventArgs e)
		{
			Brush control_BorderBrush = new 
				SolidBrush(this.Enabled ? this.BorderColor : Color.DarkGray);
			Pen borderPen = new Pen(control_BorderBrush, _borderWidth);
			Brush fontBrush = new SolidBrush(this.ForeColor);
			Brush labelBackBrush = new SolidBrush(this.BackColor);

			// calculate fontRect
			SizeF sizeOfText = e.Graphics.MeasureString(
					this.Text, 
					this.Font);
			Rectangle outerRect = new Rectangle();
			outerRect.X = 1;
			// The top border sits half a text height down so the caption straddles it; with text
			// 14 px high, Y is 1 + 7 = 8.
			outerRect.Y = (int)(1 + ((sizeOfText.Height)/2));
			outerRect.Width = this.Size.Width - outerRect.X - this._borderWidth;
			outerRect.Height = this.Size.Height - outerRect.Y - this._borderWidth;

			Rectangle labelRect = new Rectangle();
			labelRect.X = 10;
			labelRect.Y = 1;
			labelRect.Width = (int)Math.Ceiling(sizeOfText.Width);
			labelRect.Height = (int)Math.Ceiling(sizeOfText.Height);

			e.Graphics.DrawRectangle(borderPen,
				outerRect);
			// Filled after the border and before the text, so it blanks the border segment behind
			// the caption; it shares the text's origin (10, 1).
			e.Graphics.FillRectangle(labelBackBrush,
				labelRect);
			if (this.Enabled)
			{
				e.Graphics.DrawString(this.Text,
						this.Font, fontBrush,
						10, 1);
			}
			else
			{
				ControlPaint.DrawStringDisabled(e.Graphics, this.Text, this.Font, SystemColors.InactiveCaptionText, labelRect, StringFormat.GenericDefault);
			}

			fontBrush.Dispose();
			borderPen.Dispose();
			control_BorderBrush.Dispose();
			labelBackBrush.Dispose();
		}
		#endregion
	} // AgtGroupBox
} // Agilent.BRARENIA.ALDEREL.Components

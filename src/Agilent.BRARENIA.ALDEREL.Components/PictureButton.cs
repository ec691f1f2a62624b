/*
 * Paints a button with an optional image, two lines of text in separate fonts and an optional
 * triangular arrow on top of the standard button face. Text, Text2, Font2, ShowArrow and
 * ArrowDirection each store their value and repaint at once. ImageIndex, ImageList and Image only
 * store their value, which shows at the next paint. The mouse and key handlers set a one-pixel
 * press offset that OnPaint adds to every image, text and arrow coordinate, so the contents shift
 * down and right while the button is held.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	public class PictureButton : Button
	{
		public PictureButton() : base()
		{
			// Font2 starts as the font in place at construction, so the second line matches the
			// first until Font2 is set.
			this.myfont2 = this.Font;

			this.MouseDown += new MouseEventHandler(this.mouse_down_raised);
			this.MouseUp += new MouseEventHandler(this.mouse_up_raised);
			this.KeyDown += new KeyEventHandler(this.key_down_raised);
			this.KeyUp += new KeyEventHandler(this.key_up_raised);
		}

		private string mytext="";

		[DefaultValue("")]
		new public string Text {
			get { return this.mytext;}
			set {
				this.mytext=value;
				this.Invalidate(false);
				this.Update();
			}
		}

		private string mytext2="";

		[Category("Appearance"), DefaultValue("")]
		public string Text2 {
			get { return this.mytext2; }
			set {
				this.mytext2 = value;
				this.Invalidate(false);
				this.Update();
			}
		}
		private System.Drawing.Font myfont2 = null;

		[Category("Appearance")]
		public System.Drawing.Font Font2 {
			get { return this.myfont2; }
			set {
				this.myfont2 = value;
				this.Invalidate(false);
				this.Update();
			}
		}

		private bool showarrow = false;

		[Category("Appearance"), DefaultValue(false)]
		public bool ShowArrow {
			get { return this.showarrow;}
			set {
				this.showarrow = value;
				this.Invalidate(false);
				this.Update();
			}
		}

		private PictureButton_ArrowDirection arrowDirection = PictureButton_ArrowDirection.Right;

		public PictureButton_ArrowDirection ArrowDirection {
			get { return this.arrowDirection; }
			set { 
				this.arrowDirection = value;
				this.Invalidate(false);
				this.Update();
			}
		}

		private int myImageIndex=0;

		public int ImageIndex {
			get { return myImageIndex; }
			set { myImageIndex=value; }
		}

		private ImageList myImageList=null;

		public ImageList ImageList{
			get { return myImageList; }
			set { myImageList=value; }
		}

		private Image myImage=null;

		public Image Image {
			get { return myImage; }
			set { myImage=value; }
		}

		/// <summary>
		/// 1 while the left mouse button, Space or Enter is held, otherwise 0; it is added to x and
		/// y of everything drawn.
		/// </summary>
		private int offs = 0;

		private void mouse_down_raised(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Only the left button sets the offset, but every press repaints, and any mouse-up
			// resets the offset.
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
				this.offs = 1;
			this.Invalidate(false);
			this.Update();
		}

		private void mouse_up_raised(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.offs = 0;
			this.Invalidate(false);
			this.Update();
		}

		private void key_down_raised(object sender, System.Windows.Forms.KeyEventArgs e) {
			if(e.KeyCode == System.Windows.Forms.Keys.Space)
				this.offs=1;
			if(e.KeyCode == System.Windows.Forms.Keys.Enter)
				this.offs=1;
			this.Invalidate(false);
			this.Update();
		}
		private void key_up_raised(object sender, System.Windows.Forms.KeyEventArgs e) {
			this.offs=0;
			this.Invalidate(false);
			this.Update();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Paint the standard button look!
			base.OnPaint(e);
			System.Drawing.Brush brush=null;
			if(this.Enabled == true) {
				brush = new SolidBrush(this.ForeColor);}
			else { 
				// The shared system brush used when disabled must not be disposed; the check at
				// the end of the paint skips it.
				brush = Brushes.DarkGray;}
			try {
				int imagepos=3;
				int w = 0;
				int h = 0;
				int _ypos = 0;
				int aw = 0;
				int ah = 0;
				// aw is the arrow's width and _ypos its gap from the right edge; up and down
				// arrows also use ah as their height (5 and 4), while left and right arrows span
				// the height minus _ypos at top and bottom.
				if(this.showarrow) {
					switch(this.arrowDirection) {
						case PictureButton_ArrowDirection.Up:
							_ypos = 5;// offset from button outside
							aw = 8; // full width
							ah = 5; // arrow height
							break;
						case PictureButton_ArrowDirection.Down:
							_ypos = 5;// offset from button outside
							aw = 8; // full width
							ah = 4; // arrow height
							break;
						case PictureButton_ArrowDirection.Left:
						case PictureButton_ArrowDirection.Right:
						default:
							_ypos = 5; // offset from button outside
							aw = 10; // full width
							break;
					}
				}
				if((this.ImageList!= null) || (this.Image != null)) {
					try {
						Image n=null;
						// Image takes precedence over ImageList; an ImageIndex outside the list
						// throws inside this try, so the image is skipped and the text still
						// paints.
						if(this.Image != null)
							n = Image;
						else if(this.ImageList != null)
							n = ImageList.Images[this.ImageIndex];
						w = n.Size.Width;
						h = n.Size.Height;
						// With MiddleCenter image alignment the image sits at the same inset on x
						// and y, taken from the height, e.g. a 16-pixel image on a 40-pixel-high
						// button sits at (12,12); otherwise the inset comes from the width and
						// centres the image horizontally.
						if(this.ImageAlign == ContentAlignment.MiddleCenter)
							imagepos = (this.Height - n.Size.Height)/2;
						else
							imagepos = (this.Width - n.Size.Width)/2;
						if(this.Enabled == true)
							e.Graphics.DrawImage(n,imagepos+offs,imagepos+offs);
						else
							ControlPaint.DrawImageDisabled(e.Graphics,n,imagepos+offs,imagepos+offs,this.BackColor);

					} catch(Exception) {}
				}

				SizeF string_size = e.Graphics.MeasureString(this.Text, this.Font);
				SizeF string_size2 = e.Graphics.MeasureString(this.Text2, this.Font2);
				RectangleF r1 = new RectangleF(0,0,0,0);
				RectangleF r2 = new RectangleF(0,0,0,0);
				// With MiddleCenter text the two lines stack to the right of the image and are
				// centred vertically as one block; otherwise each line is centred horizontally
				// below the image.
				if(this.TextAlign == ContentAlignment.MiddleCenter)
				{
					r1.X = w + imagepos + offs;
					r1.Y = (this.Height-(string_size.Height + string_size2.Height))/2+offs;
					r1.Width = string_size.Width;
					if(this.showarrow)
						r1.Width = Math.Min(r1.Width,this.Width - r1.X - (aw + _ypos)+offs);
					r1.Height = string_size.Height;

					r2.X = w + imagepos + offs;
					r2.Y = (this.Height-(string_size.Height + string_size2.Height))/2 + offs + string_size.Height;
					r2.Width = string_size2.Width;
					if(this.showarrow)
						r2.Width = Math.Min(r2.Width,this.Width-r2.X-(aw+_ypos)+offs);
					r2.Height = string_size2.Height;
				}
				else
				{
					r1.X=(this.Width-string_size.Width)/2;
					r1.Y=h+imagepos+offs;
					r1.Width = string_size.Width;
					if(this.showarrow)
						r1.Width = Math.Min(r1.Width,this.Width - r1.X-(aw + _ypos));
					r1.Height = string_size.Height;

					r2.X=(this.Width-string_size2.Width)/2;
					r2.Y=h+imagepos+offs+string_size.Height;
					r2.Width = string_size2.Width;
					if(this.showarrow)
						r2.Width = Math.Min(r2.Width,this.Width-r2.X-(aw+_ypos));
					r2.Height = string_size2.Height;
				}
				if(this.Enabled == true) {
					e.Graphics.DrawString(this.Text, this.Font, brush, r1);
					e.Graphics.DrawString(this.Text2, this.Font2, brush, r2);}
				else {
					ControlPaint.DrawStringDisabled(e.Graphics, this.Text, this.Font, System.Drawing.SystemColors.InactiveCaptionText, r1, StringFormat.GenericDefault);
					ControlPaint.DrawStringDisabled(e.Graphics, this.Text2, this.Font2, System.Drawing.SystemColors.InactiveCaptionText, r2, StringFormat.GenericDefault);
				}
				// Draw the triangle/arrow
				if(this.showarrow) {
					System.Drawing.Point[] p=null;
					switch(this.arrowDirection) {
							// Draw up triangle
						case PictureButton_ArrowDirection.Up:
							// Each polygon repeats its first point as its last to close the
							// outline.
							p = new Point[]{ new Point(this.Width-(aw + _ypos)+offs,this.Height/2+offs+ah), 
											   new Point(this.Width-_ypos+offs,this.Height/2+offs+ah),
											   new Point(this.Width- _ypos-aw/2+offs,this.Height/2+offs),
											   new Point(this.Width-(aw + _ypos)+offs,this.Height/2+offs+ah)};
							break;
							// Draw left triangle
						case PictureButton_ArrowDirection.Left:
							p = new Point[]{ new Point(this.Width-(aw + _ypos)+offs,this.Height/2+offs), 
											   new Point(this.Width- _ypos+offs,_ypos+offs),
											   new Point(this.Width- _ypos+offs,this.Height-_ypos+offs),
											   new Point(this.Width-(aw + _ypos)+offs,this.Height/2+offs)};
							break;
							// Draw down triangle
						case PictureButton_ArrowDirection.Down:
							p = new Point[]{ new Point(this.Width-(aw + _ypos)+1+offs, this.Height/2+offs), 
											   new Point(this.Width-_ypos+offs,this.Height/2+offs),
											   new Point(this.Width- _ypos-aw/2+offs,this.Height/2+offs+ah),
											   new Point(this.Width-(aw + _ypos)+1+offs,this.Height/2+offs)};
							break;
							// Draw right triangle
						case PictureButton_ArrowDirection.Right:
						default:
							// On a 100×30 button at rest, the right arrow's tip is at (95,15) and
							// its base runs from (85,5) to (85,25).
							p = new Point[]{ new Point(this.Width- _ypos+offs,this.Height/2+offs), 
											   new Point(this.Width-(aw + _ypos)+offs,_ypos+offs),
											   new Point(this.Width-(aw + _ypos)+offs,this.Height-_ypos+offs),
											   new Point(this.Width- _ypos+offs,this.Height/2+offs)};
							break;
					}
					e.Graphics.FillPolygon(brush, p, System.Drawing.Drawing2D.FillMode.Winding);
				}
			// The brush is disposed only when it was created here from ForeColor for the enabled
			// state.
			if(brush != Brushes.DarkGray)
				brush.Dispose();
			}
			catch(Exception) {}
		}
	}
}

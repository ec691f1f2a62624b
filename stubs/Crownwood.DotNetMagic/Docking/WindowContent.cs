// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>The pane around a Content: a caption with the title and a close button over the content's control.</summary>
	public class WindowContent : Panel
	{
		private const int CaptionHeight = 18;

		private readonly Content content;
		private readonly Panel caption = new Panel();
		private readonly EventHandler close;
		internal Zone zone;

		internal WindowContent(Content content, EventHandler close)
		{
			this.content = content;
			caption.Dock = DockStyle.Top;
			caption.Height = CaptionHeight;
			caption.BackColor = SystemColors.InactiveCaption;
			caption.Paint += Caption_Paint;
			caption.Resize += delegate { caption.Invalidate(); };
			caption.MouseClick += Caption_MouseClick;
			this.close = close;
			if (content.Control != null)
			{
				content.Control.Dock = DockStyle.Fill;
				Controls.Add(content.Control);
			}
			Controls.Add(caption);
		}

		internal Content Content
		{
			get { return content; }
		}

		public Zone ParentZone
		{
			get { return zone; }
		}

		/// <summary>The close box at the right end of the caption.</summary>
		private Rectangle CloseBox
		{
			get { return new Rectangle(caption.Width - CaptionHeight, 0, CaptionHeight, CaptionHeight); }
		}

		private void Caption_Paint(object sender, PaintEventArgs e)
		{
			Rectangle textRect = new Rectangle(2, 0, Math.Max(0, caption.Width - CaptionHeight - 2), caption.Height);
			TextRenderer.DrawText(e.Graphics, content.Title, Font, textRect, SystemColors.InactiveCaptionText,
				TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			Rectangle box = CloseBox;
			box.Inflate(-5, -5);
			using (Pen pen = new Pen(SystemColors.InactiveCaptionText, 2))
			{
				e.Graphics.DrawLine(pen, box.Left, box.Top, box.Right, box.Bottom);
				e.Graphics.DrawLine(pen, box.Left, box.Bottom, box.Right, box.Top);
			}
		}

		private void Caption_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && CloseBox.Contains(e.Location))
				close(this, EventArgs.Empty);
		}
	}
}

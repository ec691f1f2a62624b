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
		private readonly Button closeButton = new Button();
		internal Zone zone;

		internal WindowContent(Content content, EventHandler close)
		{
			this.content = content;
			caption.Dock = DockStyle.Top;
			caption.Height = CaptionHeight;
			caption.BackColor = SystemColors.InactiveCaption;
			caption.Paint += Caption_Paint;
			closeButton.Text = "x";
			closeButton.FlatStyle = FlatStyle.Flat;
			closeButton.FlatAppearance.BorderSize = 0;
			closeButton.Dock = DockStyle.Right;
			closeButton.Width = CaptionHeight;
			closeButton.TabStop = false;
			closeButton.Click += close;
			caption.Controls.Add(closeButton);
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

		private void Caption_Paint(object sender, PaintEventArgs e)
		{
			Rectangle textRect = new Rectangle(2, 0, Math.Max(0, caption.Width - closeButton.Width - 2), caption.Height);
			TextRenderer.DrawText(e.Graphics, content.Title, Font, textRect, SystemColors.InactiveCaptionText,
				TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}
	}
}

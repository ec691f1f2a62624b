// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>Paints the parts of a toolbar button: background, image and text, 3D borders.</summary>
	public static class CommandDraw
	{
		public static void DrawButtonCommandBack(Graphics g, VisualStyle style, Direction direction, Rectangle drawRect,
			State state, Color baseColor, Color trackBase, Color trackLight, Color trackLightLight, Color trackBorder,
			ButtonStyle buttonStyle, bool pushed)
		{
			if (buttonStyle == ButtonStyle.ToggleHighlight && pushed && state == State.Normal)
				state = State.Checked;
			Rectangle inside = new Rectangle(drawRect.Left, drawRect.Top, drawRect.Width - 1, drawRect.Height - 1);
			if (style == VisualStyle.IDE)
			{
				Color fill;
				switch (state)
				{
					case State.Hot: fill = trackLight; break;
					case State.Pressed: fill = trackBase; break;
					case State.Checked: fill = trackLightLight; break;
					default: return;
				}
				using (SolidBrush brush = new SolidBrush(fill))
					g.FillRectangle(brush, inside);
				using (Pen pen = new Pen(trackBorder))
					g.DrawRectangle(pen, inside);
			}
			else
			{
				switch (state)
				{
					case State.Hot: DrawPlainRaised(g, inside, baseColor); break;
					case State.Pressed:
					case State.Checked: DrawPlainSunken(g, inside, baseColor); break;
				}
			}
		}

		public static void DrawButtonCommandInside(Graphics g, VisualStyle style, Direction direction, Rectangle drawRect,
			State state, bool enabled, TextEdge edge, Font font, Color textColor, Color baseColor, string text,
			CommandImage image)
		{
			int shift = (style == VisualStyle.Plain && state == State.Pressed) ? 1 : 0;
			Image img = (image != null) ? image.Image : null;
			bool hasText = !string.IsNullOrEmpty(text);
			Size textSize = hasText ? Size.Ceiling(g.MeasureString(text, font)) : Size.Empty;
			bool stacked = (edge == TextEdge.Top || edge == TextEdge.Bottom);
			int imgW = (img != null) ? img.Width : 0, imgH = (img != null) ? img.Height : 0;
			int contentW = stacked ? System.Math.Max(imgW, textSize.Width) : imgW + textSize.Width + ((img != null && hasText) ? 3 : 0);
			int contentH = stacked ? imgH + textSize.Height : System.Math.Max(imgH, textSize.Height);
			int x = drawRect.Left + (drawRect.Width - contentW) / 2 + shift;
			int y = drawRect.Top + (drawRect.Height - contentH) / 2 + shift;
			Point imgPos, textPos;
			if (stacked)
			{
				imgPos = new Point(drawRect.Left + (drawRect.Width - imgW) / 2 + shift, (edge == TextEdge.Bottom) ? y : y + textSize.Height);
				textPos = new Point(drawRect.Left + (drawRect.Width - textSize.Width) / 2 + shift, (edge == TextEdge.Bottom) ? y + imgH : y);
			}
			else if (edge == TextEdge.Left)
			{
				textPos = new Point(x, drawRect.Top + (drawRect.Height - textSize.Height) / 2 + shift);
				imgPos = new Point(x + contentW - imgW, drawRect.Top + (drawRect.Height - imgH) / 2 + shift);
			}
			else
			{
				imgPos = new Point(x, drawRect.Top + (drawRect.Height - imgH) / 2 + shift);
				textPos = new Point(x + contentW - textSize.Width, drawRect.Top + (drawRect.Height - textSize.Height) / 2 + shift);
			}
			if (img != null)
			{
				if (enabled)
					g.DrawImage(img, new Rectangle(imgPos, img.Size));
				else
					ControlPaint.DrawImageDisabled(g, img, imgPos.X, imgPos.Y, baseColor);
			}
			if (hasText)
			{
				using (SolidBrush brush = new SolidBrush(enabled ? textColor : SystemColors.GrayText))
					g.DrawString(text, font, brush, textPos);
			}
		}

		public static void DrawPlainRaised(Graphics g, Rectangle rect, Color baseColor)
		{
			DrawEdges(g, rect, ControlPaint.LightLight(baseColor), ControlPaint.Dark(baseColor));
		}

		public static void DrawPlainSunken(Graphics g, Rectangle rect, Color baseColor)
		{
			DrawEdges(g, rect, ControlPaint.Dark(baseColor), ControlPaint.LightLight(baseColor));
		}

		private static void DrawEdges(Graphics g, Rectangle rect, Color topLeft, Color bottomRight)
		{
			using (Pen tl = new Pen(topLeft))
			using (Pen br = new Pen(bottomRight))
			{
				g.DrawLine(tl, rect.Left, rect.Top, rect.Right, rect.Top);
				g.DrawLine(tl, rect.Left, rect.Top, rect.Left, rect.Bottom);
				g.DrawLine(br, rect.Right, rect.Top, rect.Right, rect.Bottom);
				g.DrawLine(br, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
			}
		}
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>A bar between groups of toolbar commands.</summary>
	public class SeparatorCommand : CommandBase
	{
		public override Size CalculateDrawSize(Graphics g, ICommandDetails details, bool topLevel)
		{
			return new Size(8, 8);
		}

		public override void Draw(Graphics g, ICommandDetails details, Rectangle drawRect, State state, bool topLevel)
		{
			using (Pen dark = new Pen(System.Windows.Forms.ControlPaint.Dark(details.BaseColor)))
			using (Pen light = new Pen(System.Windows.Forms.ControlPaint.LightLight(details.BaseColor)))
			{
				if (details.Direction == Direction.Horizontal)
				{
					int x = drawRect.Left + drawRect.Width / 2 - 1;
					g.DrawLine(dark, x, drawRect.Top + 2, x, drawRect.Bottom - 3);
					g.DrawLine(light, x + 1, drawRect.Top + 2, x + 1, drawRect.Bottom - 3);
				}
				else
				{
					int y = drawRect.Top + drawRect.Height / 2 - 1;
					g.DrawLine(dark, drawRect.Left + 2, y, drawRect.Right - 3, y);
					g.DrawLine(light, drawRect.Left + 2, y + 1, drawRect.Right - 3, y + 1);
				}
			}
		}
	}
}

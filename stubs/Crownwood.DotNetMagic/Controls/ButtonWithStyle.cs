// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A push button; with ButtonStyle.ToggleHighlight and Pushed it shows a highlighted pressed look.</summary>
	public class ButtonWithStyle : Button
	{
		private ButtonStyle buttonStyle = ButtonStyle.Normal;
		private bool pushed;

		public ButtonStyle ButtonStyle
		{
			get { return buttonStyle; }
			set { buttonStyle = value; Invalidate(); }
		}

		public bool Pushed
		{
			get { return pushed; }
			set { pushed = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			if (buttonStyle != ButtonStyle.ToggleHighlight || !pushed)
			{
				base.OnPaint(pevent);
				return;
			}
			Graphics g = pevent.Graphics;
			using (SolidBrush brush = new SolidBrush(ControlPaint.LightLight(SystemColors.Highlight)))
				g.FillRectangle(brush, ClientRectangle);
			ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
			TextRenderer.DrawText(g, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}

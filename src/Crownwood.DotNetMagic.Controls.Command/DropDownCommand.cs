/*
 * Defines a toolbar command that draws as a button with a small down arrow at its right and, when
 * clicked, opens a PopupMenu below itself. Draw records the rectangle it last painted in, and
 * OnClick uses that rectangle with the owning ToolControl to place the menu, so the command must
 * be drawn before a click can place the menu correctly. The static drawing methods paint
 * background, content with arrow, and outline in that order, and they can be called without an
 * instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Menus;

namespace Crownwood.DotNetMagic.Controls.Command
{
	public class DropDownCommand : CommandBaseCommon, ICommandIsButton
	{
		private PopupMenu				Menu;
		private Rectangle				ScreenPosition;
		/// <summary>
		/// Supplies the screen-coordinate conversion for the menu and is invalidated after
		/// TrackPopup returns.
		/// </summary>
		private ToolControl				Parent;

		public DropDownCommand(ToolControl parent) : base() 
		{
			InternalConstruct(parent);
		}

		public DropDownCommand(Image image, EventHandler update, EventHandler click, ToolControl parent) : base()
		{
			this.Image = image;
			if (update != null)
				this.Update += update;
			if (click != null)
				this.Click += click;
			InternalConstruct(parent);
		}

		public DropDownCommand(Image image, string text, EventHandler update, EventHandler click, ToolControl parent) : base()
		{
			this.Image = image;
			this.Text = text;
			if (update != null)
				this.Update += update;
			if (click != null)
				this.Click += click;
			InternalConstruct(parent);
		}
		
		public DropDownCommand(bool fixedVert, bool fixedHorz, ToolControl parent) : base(fixedVert, fixedHorz) 
		{
			InternalConstruct(parent);
		}

		private void InternalConstruct(ToolControl parent)
		{
			// Every constructor calls this, so Menu is set on every constructed command.
			Menu = new PopupMenu();
			Parent = parent;
		}

		public override void Pressed() 
		{
			this.PerformClick();
		}

		public override void Draw(System.Drawing.Graphics g, 
			ICommandDetails details, System.Drawing.Rectangle drawRect,
			State state, bool topLevel)
		{
			// Kept for OnClick, which treats it as client coordinates of Parent.
			ScreenPosition = drawRect;
			DrawDropDownCommand(g, details.Style, details.Direction, drawRect,
				state, this.Enabled, details.TextEdge,
				details.Font, details.TextColor,
				details.BaseColor, this.Text, this.CommandImage, 
				details.TrackBaseColor, details.TrackLightColor, 
				details.TrackLightLightColor, details.TrackDarkColor);
		}

		protected override void OnClick()
		{
			// The menu opens at the bottom-left corner of the last drawn rectangle, converted to
			// screen coordinates through Parent.
			this.Menu.TrackPopup(this.Parent.PointToScreen(new Point(ScreenPosition.Left, ScreenPosition.Bottom)));
			this.Parent.Invalidate();
		}

		public override System.Drawing.Size CalculateDrawSize(System.Drawing.Graphics g, ICommandDetails details, bool topLevel)
		{
			Size sizeCalc = base.CalculateDrawSize(g, details, topLevel);
			// The extra 11 pixels hold the arrow; DrawDropDownCommandInside gives the content the
			// width minus 10, and the IDE outline's separator sits 12 pixels from the right edge.
			return new Size(sizeCalc.Width + 11, sizeCalc.Height);
		}

		public MenuCommandCollection MenuItems
		{
			get{ return Menu.MenuCommands; }
			// Setting copies each command into the existing collection rather than replacing the
			// collection.
			set 
			{ 
				// Remove existing ones
				this.Menu.MenuCommands.Clear();
				// Add new ones
				foreach(MenuCommand menuCommand in value)
					this.Menu.MenuCommands.Add(menuCommand);
			}
		}

		public static void DrawDropDownCommand(Graphics g, VisualStyle style, Direction direction, Rectangle drawRect, 
			State state, bool enabled, TextEdge edge, Font font, Color textColor,
			Color baseColor, string text, CommandImage image,
			Color trackBase, Color trackLight, Color trackLightLight, Color trackBorder)
		{
			CommandDraw.DrawButtonCommandBack(g, style, direction, drawRect, state, baseColor,
				trackBase, trackLight, trackLightLight, trackBorder, ButtonStyle.Normal, false);

			DrawDropDownCommandInside(g, style, direction, drawRect, state, enabled, edge,
				font, textColor, baseColor, text, image);

			DrawDropDownCommandOutline(g, style, direction, drawRect, 
				state, baseColor, trackBase, trackLight, 
				trackLightLight, trackBorder);
		}

		public static void DrawDropDownCommandInside(Graphics g, VisualStyle style, Direction direction, Rectangle drawRect, 
			State state, bool enabled, TextEdge edge, Font font, Color textColor,
			Color baseColor, string text, CommandImage image)
		{
			// The content gets the rectangle minus 10 pixels on the right and 1 at the bottom,
			// which leaves the arrow strip free.
			Rectangle insideDrawRect = new Rectangle(drawRect.Left, drawRect.Top, drawRect.Width-10, drawRect.Height-1);
			CommandDraw.DrawButtonCommandInside(g, style, direction, insideDrawRect, state, enabled, edge,
				font, textColor, baseColor, text, image);

			// Create points for triangle
			g.DrawLine(new Pen(textColor), drawRect.Right - 9, drawRect.Top + (drawRect.Height/2) - 1,
				drawRect.Right - 5, drawRect.Top + (drawRect.Height/2) - 1);
			g.DrawLine(new Pen(textColor), drawRect.Right - 8, drawRect.Top + (drawRect.Height/2),
				drawRect.Right - 6, drawRect.Top + (drawRect.Height/2));
			g.DrawLine(new Pen(textColor), drawRect.Right - 7, drawRect.Top + (drawRect.Height/2) - 1,
				drawRect.Right - 7, drawRect.Top + (drawRect.Height/2) + 1);
		}

		public static void DrawDropDownCommandOutline(Graphics g, VisualStyle style, Direction direction, Rectangle drawRect, 
			State state, Color baseColor, Color trackBase, Color trackLight, 
			Color trackLightLight, Color trackBorder)
		{
			Rectangle insideDrawRect = new Rectangle(drawRect.Left, drawRect.Top, drawRect.Width-1, drawRect.Height-1);

			// Only IDE and Plain styles get an outline, and only in the Hot, Pressed or Checked
			// states; other combinations leave the background and content as drawn.
			switch(style)
			{
				case VisualStyle.IDE:
					switch(state)
					{
						case State.Hot:
						case State.Pressed:
						case State.Checked:
							using(Pen borderPen = new Pen(trackBorder))
							{
								// Draw line around the widget
								g.DrawRectangle(borderPen, insideDrawRect);
								// Separate the drop down arrow
								g.DrawLine(borderPen, drawRect.Right - 12, drawRect.Top, drawRect.Right - 12, drawRect.Bottom);
							}
							break;
					}
					break;
				case VisualStyle.Plain:
					switch(state)
					{
						case State.Hot:
						case State.Checked:
							// Draw a raised border
							CommandDraw.DrawPlainRaised(g, insideDrawRect, baseColor);
							break;
						// Plain style draws Pressed as sunken, while Hot and Checked above are
						// drawn raised.
						case State.Pressed:
							// Draw a sunken border
							CommandDraw.DrawPlainSunken(g, insideDrawRect, baseColor); 
							break;
					}
					break;
			}
		}
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>A push button on a ToolControl; a click raises Click with the command as sender.</summary>
	public class ButtonCommand : CommandBaseCommon, ICommandIsButton
	{
		private ButtonStyle buttonStyle = ButtonStyle.Normal;
		private bool pushed;

		public ButtonStyle ButtonStyle
		{
			get { return buttonStyle; }
			set { buttonStyle = value; OnChanged(); }
		}

		public bool Pushed
		{
			get { return pushed; }
			set { pushed = value; OnChanged(); }
		}

		public override void Draw(Graphics g, ICommandDetails details, Rectangle drawRect, State state, bool topLevel)
		{
			CommandDraw.DrawButtonCommandBack(g, details.Style, details.Direction, drawRect, state, details.BaseColor,
				details.TrackBaseColor, details.TrackLightColor, details.TrackLightLightColor, details.TrackDarkColor,
				buttonStyle, pushed);
			CommandDraw.DrawButtonCommandInside(g, details.Style, details.Direction, drawRect, state, Enabled,
				details.TextEdge, details.Font, details.TextColor, details.BaseColor, Text, CommandImage);
		}
	}
}

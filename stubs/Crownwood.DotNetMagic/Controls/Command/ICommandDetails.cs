// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>What a command needs from its toolbar to draw itself.</summary>
	public interface ICommandDetails
	{
		VisualStyle Style { get; }
		Direction Direction { get; }
		TextEdge TextEdge { get; }
		Font Font { get; }
		Color TextColor { get; }
		Color BaseColor { get; }
		Color TrackBaseColor { get; }
		Color TrackLightColor { get; }
		Color TrackLightLightColor { get; }
		Color TrackDarkColor { get; }
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic.Common
{
	/// <summary>Side of the image on which a command's text is drawn.</summary>
	public enum TextEdge
	{
		Top,
		Left,
		Right,
		Bottom
	}
}

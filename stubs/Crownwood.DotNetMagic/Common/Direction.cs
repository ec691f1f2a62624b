// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic.Common
{
	public enum Direction
	{
		Horizontal,
		Vertical
	}
}

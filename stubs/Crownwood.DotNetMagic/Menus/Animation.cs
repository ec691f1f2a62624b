// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic.Menus
{
	public enum Animation
	{
		System,
		Blend,
		Slide
	}
}

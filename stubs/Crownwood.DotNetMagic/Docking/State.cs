// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>Where a docking content is placed.</summary>
	public enum State
	{
		DockLeft,
		DockRight,
		DockTop,
		DockBottom,
		Floating
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic
{
	/// <summary>Drawing state of a toolbar command.</summary>
	public enum State
	{
		Normal,
		Hot,
		Pressed,
		Checked
	}
}

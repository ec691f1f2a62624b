// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>Marks a command that acts as a push button.</summary>
	public interface ICommandIsButton
	{
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>Carries a command's image to the drawing helpers.</summary>
	public class CommandImage
	{
		internal Image Image;
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>An entry of a ToolControl: it measures and draws itself.</summary>
	public abstract class CommandBase
	{
		/// <summary>Raised when something that changes the command's look or size changes.</summary>
		internal event EventHandler Changed;

		public abstract Size CalculateDrawSize(Graphics g, ICommandDetails details, bool topLevel);

		public abstract void Draw(Graphics g, ICommandDetails details, Rectangle drawRect, State state, bool topLevel);

		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}

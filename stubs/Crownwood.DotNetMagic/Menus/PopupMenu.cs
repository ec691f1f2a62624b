// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Menus
{
	/// <summary>A context menu of MenuCommands shown at a screen point.</summary>
	public class PopupMenu
	{
		private readonly MenuCommandCollection menuCommands = new MenuCommandCollection();
		private ContextMenuStrip strip;
		private bool allowLayered = true;
		private Animate animate = Animate.System;
		private Animation animateStyle = Animation.System;

		public MenuCommandCollection MenuCommands
		{
			get { return menuCommands; }
		}

		public bool AllowLayered
		{
			get { return allowLayered; }
			set { allowLayered = value; }
		}

		public Animate Animate
		{
			get { return animate; }
			set { animate = value; }
		}

		public Animation AnimateStyle
		{
			get { return animateStyle; }
			set { animateStyle = value; }
		}

		/// <summary>
		/// Shows the commands at a screen point and waits until the menu closes; raises the chosen
		/// command's Click and returns it (null when the menu closed without a choice).
		/// </summary>
		public MenuCommand TrackPopup(Point screenPos)
		{
			if (strip == null)
				strip = new ContextMenuStrip();
			MenuCommand chosen = null;
			MenuItemBuilder.Fill(strip.Items, menuCommands, delegate(MenuCommand c) { chosen = c; });
			bool closed = false;
			ToolStripDropDownClosedEventHandler onClosed = delegate { closed = true; };
			strip.Closed += onClosed;
			strip.Show(screenPos);
			while (!closed && strip.Visible)
			{
				Application.DoEvents();
				if (chosen != null)
					break;
				Thread.Sleep(10);
			}
			strip.Closed -= onClosed;
			if (strip.Visible)
				strip.Close();
			if (chosen != null)
				chosen.PerformClick();
			return chosen;
		}

		public void DestroyHandle()
		{
			if (strip != null)
			{
				strip.Dispose();
				strip = null;
			}
		}
	}
}

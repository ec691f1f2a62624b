// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>
	/// The area at one edge of the host that holds docked panes: stacked top to bottom at the
	/// left and right edges, side by side at the top and bottom edges.
	/// </summary>
	public class Zone : Panel
	{
		private readonly State state;
		private readonly List<WindowContent> windows = new List<WindowContent>();
		internal readonly Splitter Splitter = new Splitter();

		internal Zone(State state)
		{
			this.state = state;
			switch (state)
			{
				case State.DockLeft: Dock = DockStyle.Left; break;
				case State.DockRight: Dock = DockStyle.Right; break;
				case State.DockTop: Dock = DockStyle.Top; break;
				default: Dock = DockStyle.Bottom; break;
			}
			Splitter.Dock = Dock;
		}

		/// <summary>
		/// The host form's auto-scaling leaves the zone at the size the layout gave it: a size
		/// read back from a saved layout was already scaled.
		/// </summary>
		protected override void ScaleCore(float dx, float dy)
		{
			System.Drawing.Size size = Size;
			base.ScaleCore(dx, dy);
			Size = size;
		}

		internal State State
		{
			get { return state; }
		}

		internal List<WindowContent> Windows
		{
			get { return windows; }
		}

		internal void Insert(WindowContent window, int index)
		{
			if (index < 0 || index > windows.Count)
				index = windows.Count;
			windows.Insert(index, window);
			window.zone = this;
			window.Dock = DockStyle.None;
			Controls.Add(window);
			Relayout();
		}

		internal void Remove(WindowContent window)
		{
			windows.Remove(window);
			Controls.Remove(window);
			window.zone = null;
			Relayout();
		}

		/// <summary>Shows the zone when any of its panes is visible and lays the visible panes out.</summary>
		internal void Relayout()
		{
			bool any = false;
			foreach (WindowContent window in windows)
			{
				window.Visible = window.Content.visible;
				any |= window.Content.visible;
			}
			Visible = any;
			Splitter.Visible = any;
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			List<WindowContent> shown = new List<WindowContent>();
			foreach (WindowContent window in windows)
				if (window.Content.visible)
					shown.Add(window);
			if (shown.Count == 0)
				return;
			bool vertical = (state == State.DockLeft || state == State.DockRight);
			int total = vertical ? ClientSize.Height : ClientSize.Width;
			int position = 0;
			for (int i = 0; i < shown.Count; i++)
			{
				int size = (i == shown.Count - 1) ? total - position : total / shown.Count;
				if (vertical)
					shown[i].SetBounds(0, position, ClientSize.Width, size);
				else
					shown[i].SetBounds(position, 0, size, ClientSize.Height);
				position += size;
			}
		}
	}
}

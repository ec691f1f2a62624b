// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>A control shown by a DockingManager in a titled pane, docked or floating.</summary>
	public class Content
	{
		private readonly DockingManager manager;
		private readonly Control control;
		private readonly string title;
		private Size displaySize = new Size(150, 150);
		private Size floatingSize = new Size(150, 150);
		private Size autoHideSize = new Size(150, 150);
		private ImageList imageList;

		internal bool visible;
		internal bool hasState;
		internal State state = State.Floating;
		internal Point floatingLocation = Point.Empty;
		internal WindowContent window;

		public Content(DockingManager manager, Control control, string title)
		{
			this.manager = manager;
			this.control = control;
			this.title = title ?? "";
		}

		public string Title
		{
			get { return title; }
		}

		public Control Control
		{
			get { return control; }
		}

		public Size DisplaySize
		{
			get { return displaySize; }
			set { displaySize = value; }
		}

		public Size FloatingSize
		{
			get { return floatingSize; }
			set { floatingSize = value; }
		}

		public Size AutoHideSize
		{
			get { return autoHideSize; }
			set { autoHideSize = value; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public bool Visible
		{
			get { return visible; }
		}
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Menus
{
	/// <summary>
	/// One entry of a menu bar or popup menu: text ("-" is a separator), sub-commands, image,
	/// shortcut, Enabled, Checked (set by code only) and Click.
	/// </summary>
	public class MenuCommand
	{
		private string text = "";
		private string description = "";
		private bool enabled = true;
		private bool isChecked;
		private ImageList imageList;
		private int imageIndex = -1;
		private Shortcut shortcut = Shortcut.None;
		private object tag;
		private readonly MenuCommandCollection menuCommands = new MenuCommandCollection();

		public event EventHandler Click;

		/// <summary>Raised when the text, Enabled or Checked changes.</summary>
		internal event EventHandler Changed;

		public MenuCommand()
		{
		}

		public MenuCommand(string text)
		{
			this.text = text ?? "";
		}

		public MenuCommand(string text, EventHandler click)
			: this(text)
		{
			if (click != null)
				Click += click;
		}

		public MenuCommand(string text, ImageList imageList, int imageIndex, Shortcut shortcut, EventHandler click)
			: this(text, click)
		{
			this.imageList = imageList;
			this.imageIndex = imageIndex;
			this.shortcut = shortcut;
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; OnChanged(); }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; OnChanged(); }
		}

		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; OnChanged(); }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		public Shortcut Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public MenuCommandCollection MenuCommands
		{
			get { return menuCommands; }
		}

		internal bool IsSeparator
		{
			get { return text == "-"; }
		}

		/// <summary>Raises Click with this command as sender, if the command is enabled.</summary>
		public void PerformClick()
		{
			if (enabled && Click != null)
				Click(this, EventArgs.Empty);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}

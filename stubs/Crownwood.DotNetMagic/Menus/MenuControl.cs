// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Menus
{
	/// <summary>
	/// A menu bar showing its MenuCommands. Sub-menus are built from the commands each time they
	/// open, so changes to the commands show the next time; shortcuts of enabled commands work
	/// anywhere in the form.
	/// </summary>
	public class MenuControl : Control
	{
		private readonly MenuStrip strip = new MenuStrip();
		private readonly MenuCommandCollection menuCommands = new MenuCommandCollection();
		private Form form;
		private bool allowLayered = true;
		/// <summary>
		/// Stored only: sub-menus here open without animation, whatever AnimateStyle and
		/// AnimateTime say; the library animates them.
		/// </summary>
		private Animation animateStyle = Animation.System;
		private int animateTime = 100;
		private Direction direction = Direction.Horizontal;
		private Color highlightTextColor = SystemColors.MenuText;
		private VisualStyle style = VisualStyle.IDE;

		public MenuControl()
		{
			strip.Dock = DockStyle.Fill;
			strip.CanOverflow = false;
			Controls.Add(strip);
			Dock = DockStyle.Top;
			Height = 25;
			menuCommands.Changed += delegate { Rebuild(); };
		}

		public MenuCommandCollection MenuCommands
		{
			get { return menuCommands; }
		}

		public bool AllowLayered
		{
			get { return allowLayered; }
			set { allowLayered = value; }
		}

		public Animation AnimateStyle
		{
			get { return animateStyle; }
			set { animateStyle = value; }
		}

		public int AnimateTime
		{
			get { return animateTime; }
			set { animateTime = value; }
		}

		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public Color HighlightTextColor
		{
			get { return highlightTextColor; }
			set { highlightTextColor = value; }
		}

		public VisualStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		private void Rebuild()
		{
			foreach (ToolStripItem old in strip.Items)
				if (old.Tag is MenuCommand)
					((MenuCommand)old.Tag).Changed -= TopLevel_Changed;
			for (int i = strip.Items.Count - 1; i >= 0; i--)
				strip.Items[i].Dispose();
			strip.Items.Clear();
			foreach (MenuCommand command in menuCommands)
			{
				ToolStripItem item = MenuItemBuilder.Build(command, Chosen);
				item.Tag = command;
				command.Changed += TopLevel_Changed;
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null)
				{
					MenuCommand header = command;
					menuItem.DropDownOpening += delegate
					{
						MenuItemBuilder.Fill(menuItem.DropDownItems, header.MenuCommands, Chosen);
					};
				}
				strip.Items.Add(item);
			}
		}

		private void TopLevel_Changed(object sender, EventArgs e)
		{
			foreach (ToolStripItem item in strip.Items)
				if (item.Tag == sender && item is ToolStripMenuItem)
					MenuItemBuilder.Update((ToolStripMenuItem)item, (MenuCommand)sender);
		}

		private void Chosen(MenuCommand command)
		{
			command.PerformClick();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			Form newForm = FindForm();
			if (newForm == form)
				return;
			if (form != null)
				form.KeyDown -= Form_KeyDown;
			form = newForm;
			if (form != null)
			{
				form.KeyPreview = true;
				form.KeyDown += Form_KeyDown;
			}
		}

		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			MenuCommand command = MenuItemBuilder.FindShortcut(menuCommands, e.KeyData);
			if (command != null)
			{
				e.Handled = true;
				command.PerformClick();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && form != null)
			{
				form.KeyDown -= Form_KeyDown;
				form = null;
			}
			base.Dispose(disposing);
		}
	}
}

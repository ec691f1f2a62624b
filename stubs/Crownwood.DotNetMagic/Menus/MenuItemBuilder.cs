// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Menus
{
	/// <summary>Turns menu commands into Windows Forms menu items, as they are at this moment.</summary>
	internal static class MenuItemBuilder
	{
		/// <summary>Builds the item of a command with all its sub-commands; a leaf calls chosen when clicked.</summary>
		public static ToolStripItem Build(MenuCommand command, Action<MenuCommand> chosen)
		{
			if (command.IsSeparator)
				return new ToolStripSeparator();
			ToolStripMenuItem item = new ToolStripMenuItem();
			Update(item, command);
			if (command.MenuCommands.Count > 0)
				Fill(item.DropDownItems, command.MenuCommands, chosen);
			else
				item.Click += delegate { chosen(command); };
			return item;
		}

		public static void Fill(ToolStripItemCollection items, MenuCommandCollection commands, Action<MenuCommand> chosen)
		{
			for (int i = items.Count - 1; i >= 0; i--)
				items[i].Dispose();
			items.Clear();
			foreach (MenuCommand command in commands)
				items.Add(Build(command, chosen));
		}

		public static void Update(ToolStripMenuItem item, MenuCommand command)
		{
			item.Text = command.Text;
			item.Enabled = command.Enabled;
			item.Checked = command.Checked;
			item.CheckOnClick = false;
			item.ToolTipText = command.Description;
			if (command.ImageList != null && command.ImageIndex >= 0 && command.ImageIndex < command.ImageList.Images.Count)
				item.Image = command.ImageList.Images[command.ImageIndex];
			if (command.Shortcut != Shortcut.None)
				item.ShortcutKeyDisplayString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)command.Shortcut);
		}

		/// <summary>Finds the enabled command under enabled parents whose shortcut is keys.</summary>
		public static MenuCommand FindShortcut(MenuCommandCollection commands, Keys keys)
		{
			foreach (MenuCommand command in commands)
			{
				if (!command.Enabled || command.IsSeparator)
					continue;
				if (command.MenuCommands.Count > 0)
				{
					MenuCommand found = FindShortcut(command.MenuCommands, keys);
					if (found != null)
						return found;
				}
				else if (command.Shortcut != Shortcut.None && (Keys)command.Shortcut == keys)
					return command;
			}
			return null;
		}
	}
}

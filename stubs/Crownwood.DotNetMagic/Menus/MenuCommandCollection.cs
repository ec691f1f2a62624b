// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Collections.ObjectModel;

namespace Crownwood.DotNetMagic.Menus
{
	/// <summary>An ordered list of menu commands; one command may be in several lists.</summary>
	public class MenuCommandCollection : Collection<MenuCommand>
	{
		/// <summary>Raised after the list changed.</summary>
		internal event EventHandler Changed;

		public void AddRange(MenuCommand[] values)
		{
			foreach (MenuCommand value in values)
				Items.Add(value);
			OnChanged();
		}

		protected override void InsertItem(int index, MenuCommand item)
		{
			base.InsertItem(index, item);
			OnChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnChanged();
		}

		protected override void SetItem(int index, MenuCommand item)
		{
			base.SetItem(index, item);
			OnChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}

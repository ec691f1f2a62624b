// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A page of a TabControl: Title is the tab caption, Selected selects it.</summary>
	public class TabPage : System.Windows.Forms.TabPage
	{
		private bool selectWhenParented;
		private Color inactiveBackColor = Color.Empty;
		private Color inactiveTextBackColor = Color.Empty;
		private Color inactiveTextColor = Color.Empty;
		private Color selectBackColor = Color.Empty;
		private Color selectTextBackColor = Color.Empty;
		private Color selectTextColor = Color.Empty;

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string ToolTip
		{
			get { return ToolTipText; }
			set { ToolTipText = value; }
		}

		public bool Selected
		{
			get
			{
				System.Windows.Forms.TabControl tabs = Parent as System.Windows.Forms.TabControl;
				return (tabs != null) ? tabs.SelectedTab == this : selectWhenParented;
			}
			set
			{
				System.Windows.Forms.TabControl tabs = Parent as System.Windows.Forms.TabControl;
				if (tabs == null)
					selectWhenParented = value;
				else if (value)
					tabs.SelectedTab = this;
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			System.Windows.Forms.TabControl tabs = Parent as System.Windows.Forms.TabControl;
			if (tabs != null && selectWhenParented)
			{
				selectWhenParented = false;
				tabs.SelectedTab = this;
			}
		}

		public Color InactiveBackColor { get { return inactiveBackColor; } set { inactiveBackColor = value; } }
		public Color InactiveTextBackColor { get { return inactiveTextBackColor; } set { inactiveTextBackColor = value; } }
		public Color InactiveTextColor { get { return inactiveTextColor; } set { inactiveTextColor = value; } }
		public Color SelectBackColor { get { return selectBackColor; } set { selectBackColor = value; } }
		public Color SelectTextBackColor { get { return selectTextBackColor; } set { selectTextBackColor = value; } }
		public Color SelectTextColor { get { return selectTextColor; } set { selectTextColor = value; } }
	}
}

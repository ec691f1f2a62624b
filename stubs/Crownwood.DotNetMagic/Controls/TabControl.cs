// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>Tabbed pages (Windows Forms tabs) with the library's settings.</summary>
	public class TabControl : System.Windows.Forms.TabControl
	{
		private bool idePixelBorder;

		public bool IDEPixelBorder
		{
			get { return idePixelBorder; }
			set { idePixelBorder = value; }
		}

		/// <summary>Tabs above the pages (true) or below them.</summary>
		public bool PositionTop
		{
			get { return Alignment == System.Windows.Forms.TabAlignment.Top; }
			set { Alignment = value ? System.Windows.Forms.TabAlignment.Top : System.Windows.Forms.TabAlignment.Bottom; }
		}

		/// <summary>Show each page's ToolTip over its tab.</summary>
		public bool TextTips
		{
			get { return ShowToolTips; }
			set { ShowToolTips = value; }
		}
	}
}

/*
 * Collects ViewerLineItem entries in insertion order. Each item carries a string, a color fixed at
 * construction, a rectangle and an optional array of byte numbers, the last two set by callers.
 * AddItem skips null.
 */
using System.Collections;
using System.Drawing;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for ViewerLine.
	/// </summary>
	public class ViewerLine
	{
		private ArrayList itemList = new ArrayList();

		public class ViewerLineItem
		{
			// Properties
			public string Value
			{
				get
				{
					return s_value;
				}
				set
				{
					s_value = value;
				}
			}

			public Color Color
			{
				get
				{
					return color;
				}
			}

			// Instance data
			private string s_value = "";
			private Color color = Color.Black;
			private Rectangle rect = new Rectangle();
			private int[] byteNumbers = null;

			public ViewerLineItem(string value)
			{
				this.s_value = value;
			}

			public Rectangle Rect 
			{ 
				get { return rect; } 
				set { rect = value; } 
			}

			public int[] ByteNumbers 
			{ 
				get { return byteNumbers; } 
				set { byteNumbers = value; } 
			}

			public ViewerLineItem(string value, Color color) : this(value)
			{ 
				this.color = color; 
			}
		}

		public ViewerLine()
		{
		}

		public ViewerLineItem[] ItemList
		{
			// Returns a new array on every call, so changing the array leaves the line unchanged,
			// though the items themselves are shared.
			get { return (ViewerLineItem[])this.itemList.ToArray(typeof(ViewerLineItem)); }
		}

		public void AddItem(ViewerLineItem newItem)
		{
			if (newItem != null)
				this.itemList.Add(newItem);
		}
	}
}

using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Marking items by dragging the mouse, and the cursor's place on the screen.
	/// </summary>
	public partial class DataConverterViewer
	{
		/// <summary>
		/// While the left button is held, marks every item from where the drag started to the item
		/// under the mouse, in reading order; the marked items are what Ctrl+C copies.
		/// </summary>
		private void dataConverterViewer_MouseMove(object sender, MouseEventArgs me)
		{
			if (me.Button != MouseButtons.Left || lineList.Count == 0)
			{
				mouseMarkInfo.MouseMoveStarted = false;
				return;
			}
			if (!mouseMarkInfo.MouseMoveStarted)
			{
				mouseMarkInfo.MouseMoveStarted = true;
				mouseMarkInfo.MouseMoveStart = new Point(me.X, me.Y);
				return;
			}

			CharPos from = findCharPos(mouseMarkInfo.MouseMoveStart);
			CharPos to = findCharPos(new Point(me.X, me.Y));
			if (to.lineNumber < from.lineNumber
				|| (to.lineNumber == from.lineNumber && to.itemNumber < from.itemNumber))
			{
				CharPos swap = from;
				from = to;
				to = swap;
			}

			// The lines marked so far are repainted too, so marks that no longer apply go away.
			ArrayList lines = new ArrayList(markedLines);
			markedItems.Clear();
			markedLines.Clear();
			for (int lineNumber = from.lineNumber; lineNumber <= to.lineNumber; lineNumber++)
			{
				ViewerLine.ViewerLineItem[] items = ((ViewerLine)lineList[lineNumber]).ItemList;
				int first = (lineNumber == from.lineNumber) ? from.itemNumber : 0;
				int last = (lineNumber == to.lineNumber) ? to.itemNumber : items.Length - 1;
				for (int i = first; i <= last; i++)
				{
					markedItems.Add(items[i]);
				}
				markedLines.Add(lineNumber);
				if (!lines.Contains(lineNumber))
				{
					lines.Add(lineNumber);
				}
			}
			paintLines((int[])lines.ToArray(typeof(int)));
			Update();
		}

		/// <summary>
		/// Sets cursorRect to the cell of the character under the cursor, from the rectangle its
		/// item got when it was last painted.
		/// </summary>
		private void updateCursorRect()
		{
			ViewerLine.ViewerLineItem item = ((ViewerLine)lineList[cursorPos.lineNumber]).ItemList[cursorPos.itemNumber];
			cursorRect = new Rectangle(item.Rect.X + cursorPos.charNumber * charWidth, item.Rect.Y, charWidth, charHeight);
		}
	}
}

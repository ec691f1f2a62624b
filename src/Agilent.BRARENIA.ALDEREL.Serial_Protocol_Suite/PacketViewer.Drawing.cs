using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Menus;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The drawing half of the packet list: painting of the header and the rows, the fields of
	/// an expanded packet, vertical scrolling and the right-click menu.
	/// </summary>
	public partial class PacketViewer
	{
		/// <summary>
		/// Left edge of the "Dir." column; the marker (0..20) and the expand box (23..) come
		/// before it. The mouse handlers use it too.
		/// </summary>
		const int RowStartX = 40;

		#region painting
		/// <summary>
		/// Paints the visible rows from FirstPacket on and the header above them. Rows are in
		/// unscaled coordinates moved left by StartX; FieldStart[i] is the top of the i-th
		/// visible row (FieldStart[0] the bottom of the header), FieldStart[n] the bottom of the
		/// last one and every entry after it 0.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(Color.White);
			FieldPositions.Clear();
			g.ScaleTransform(scaleFactor, scaleFactor);
			g.TranslateTransform(-StartX, 0);
			int width = (int)((Width - VScrollBar.Width) / scaleFactor);
			int bottom = (int)((Height - HScrollBar.Height) / scaleFactor);
			bool editMode = ViewerMode == PacketViewerMode.TriggerMode;
			int rows = 0;
			uint fullyVisible = 0;

			if (Wrapper != null && NumberOfPackets > 0 && FirstPacket[Layer] >= NumberOfPackets)
				FirstPacket[Layer] = NumberOfPackets - 1;
			if (Wrapper != null && ColumnsWithoutWidth())
				CalculateFieldWidths(g, Layer, FirstPacket[Layer], FirstPacket[Layer] + (uint)(bottom / FieldHeight), ColWidths[Layer]);
			if (Wrapper != null && NumberOfPackets > 0)
			{
				if (SetCursorsLastPacket != uint.MaxValue && SetCursorsLastPacket < NumberOfPackets)
					FirstPacket[Layer] = FirstPacketShowing(SetCursorsLastPacket, width, bottom, editMode);
				SetCursorsLastPacket = uint.MaxValue;

				int y = FieldStart[0];
				for (uint idx = FirstPacket[Layer]; idx < NumberOfPackets && y < bottom; idx++, rows++)
				{
					int h = DrawRow(g, ColWidths[Layer], 0, RowStartX, y, width, idx, Brushes.White, PacketExpansionType.asonscreen, editMode, false, true, LineFeed);
					if (idx == cursorPacket)
					{
						Pen cursorPen = new Pen(Color.Black);
						cursorPen.DashStyle = DashStyle.Dot;
						g.DrawRectangle(cursorPen, StartX, y, width - 1, h - 2);
						cursorPen.Dispose();
					}
					if (rows + 1 >= FieldStart.Length)
					{
						int[] tmp = new int[FieldStart.Length * 2 + 2];
						FieldStart.CopyTo(tmp, 0);
						FieldStart = tmp;
					}
					FieldStart[rows + 1] = y + h;
					if (y + h <= bottom)
						fullyVisible++;
					y += h;
				}
				if (dragInProgress)
					DrawDropSeparator(g, rows, width);
			}
			for (int i = rows + 1; i < FieldStart.Length; i++)
				FieldStart[i] = 0;
			NumOfDisplayedPackets[Layer] = (rows > 0) ? Math.Max(1, fullyVisible) : 0;

			g.FillRectangle(Brushes.White, StartX, 0, width, FieldStart[0]);
			DrawHeader(g, ColWidths[Layer], 0, RowStartX, 0, width, bottom);
			UpdateScrollBars(width);
		}

		/// <summary>
		/// Whether a column has no width yet: new columns are measured on the rows in view.
		/// </summary>
		bool ColumnsWithoutWidth()
		{
			if (!ColWidths[Layer].ContainsKey("Dir."))
				return true;
			foreach (string field in SummaryFields[Layer])
				if (!ColWidths[Layer].ContainsKey(field))
					return true;
			return false;
		}

		/// <summary>
		/// The first packet to show so that lastPacket is the last whole row (ScrollToPacket
		/// asks for this through SetCursorsLastPacket). Heights are measured by drawing the rows
		/// off screen.
		/// </summary>
		uint FirstPacketShowing(uint lastPacket, int width, int bottom, bool editMode)
		{
			int fieldCount = FieldPositions.Count;
			uint first = lastPacket;
			using (Bitmap scratch = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(scratch))
			{
				int space = bottom - FieldStart[0];
				space -= DrawRow(g, ColWidths[Layer], 0, RowStartX, 0, width, lastPacket, Brushes.White, PacketExpansionType.asonscreen, editMode, false, false, LineFeed);
				while (first > 0)
				{
					int h = DrawRow(g, ColWidths[Layer], 0, RowStartX, 0, width, first - 1, Brushes.White, PacketExpansionType.asonscreen, editMode, false, false, LineFeed);
					if (h > space)
						break;
					space -= h;
					first--;
				}
			}
			FieldPositions.RemoveRange(fieldCount, FieldPositions.Count - fieldCount);
			return first;
		}

		/// <summary>
		/// While packets are dragged over the list, a line marks the row they would go before.
		/// </summary>
		void DrawDropSeparator(Graphics g, int rows, int width)
		{
			int mouseY = (int)(PointToClient(Cursor.Position).Y / scaleFactor);
			separatorBeforeIdx = uint.MaxValue;
			for (int i = 0; i <= rows; i++)
			{
				bool inRow = i < rows && mouseY >= FieldStart[i] && mouseY < FieldStart[i + 1];
				bool belowAll = i == rows && rows > 0 && mouseY >= FieldStart[rows];
				if (inRow || belowAll)
				{
					separatorBeforeIdx = FirstPacket[Layer] + (uint)i;
					Pen separatorPen = new Pen(Color.Black, 3);
					g.DrawLine(separatorPen, StartX, FieldStart[i], StartX + width, FieldStart[i]);
					separatorPen.Dispose();
					break;
				}
			}
		}

		/// <summary>
		/// Keeps the scroll bars in step with what the last paint found: a page of rows, the
		/// widest row.
		/// </summary>
		void UpdateScrollBars(int width)
		{
			int largeChange = Math.Max(1, (int)NumOfDisplayedPackets[Layer]);
			if (VScrollBar.LargeChange != largeChange)
				VScrollBar.LargeChange = largeChange;
			if (VScrollBar.Value != (int)FirstPacket[Layer] && FirstPacket[Layer] <= VScrollBar.Maximum)
				VScrollBar.Value = (int)FirstPacket[Layer];
			if (HScrollBar.Maximum != MaxPacketWidth[Layer])
				HScrollBar.Maximum = Math.Max(0, MaxPacketWidth[Layer]);
			if (HScrollBar.LargeChange != Math.Max(1, width))
				HScrollBar.LargeChange = Math.Max(1, width);
			bool needHScroll = MaxPacketWidth[Layer] >= Width - VScrollBar.Width;
			if (needHScroll != (HScrollBar.Height > 0))
				PacketViewer_Resize(this, EventArgs.Empty);
		}

		/// <summary>
		/// Draws the fields of an expanded packet below its summary row: one box per field
		/// (name above, value and description below) in the packet's colour, a new line per
		/// layer and, with line wrap, wherever the next box would pass width. Groups (horizontal
		/// nodes) get a +/- box in their top right corner, where MouseDown toggles them. On screen
		/// every box goes into FieldPositions for the mouse handlers.
		/// </summary>
		/// <returns>The height used.</returns>
		int DrawPacket(DataTransport data, uint packetIdx, Brush background, Brush packetTypeBrush, Brush textBrush, int startX, int x, int y, int width, bool lineWrap, bool editMode, bool printMode, PacketExpansionType pExpansion, Graphics graphic)
		{
			NextFreeGroupNr = 0;
			ArrayList fields = PreprocessPacket(data, packetIdx, pExpansion);
			if (fields.Count == 0)
				return 0;

			int xStart = x;
			int yStart = y;
			int boxHeight = NameHeight + ValueHeight + 4;
			int lastLayer = -1;
			Brush valueBrush = (background == SystemBrushes.Highlight) ? SystemBrushes.HighlightText : Brushes.Black;
			for (int i = 0; i < fields.Count; i++)
			{
				DrawablePacket field = (DrawablePacket)fields[i];
				string name = (field.Name == null) ? "" : field.Name;
				string value = (field.Value == null) ? "" : field.Value;
				string description = (field.ValueDescription == null) ? "" : field.ValueDescription;
				string error = (field.Error == null) ? "" : field.Error;

				int valueWidth = (int)graphic.MeasureString(value, ValueFont).Width;
				int descriptionWidth = (description != "") ? (int)graphic.MeasureString(description, DescriptionFont).Width : 0;
				int nameWidth = (int)graphic.MeasureString(name, NameFont).Width + ((field.GroupNr != 0) ? 12 : 0);
				int boxWidth = Math.Max(nameWidth, valueWidth + descriptionWidth) + 6;

				if (x > xStart && (field.Layer != lastLayer || (lineWrap && x + boxWidth > width)))
				{
					x = xStart;
					y += boxHeight + 2;
				}
				lastLayer = field.Layer;

				graphic.FillRectangle((error != "") ? ErrorBrush : background, x, y, boxWidth, boxHeight);
				graphic.FillRectangle(packetTypeBrush, x, y, boxWidth, NameHeight + 1);
				graphic.DrawString(name, NameFont, textBrush, x + 2, y);
				graphic.DrawString(value, ValueFont, valueBrush, x + 2, y + NameHeight + 2);
				if (description != "")
					graphic.DrawString(description, DescriptionFont, Brushes.DimGray, x + 2 + valueWidth, y + NameHeight + 2);
				graphic.DrawRectangle(Pens.Gray, x, y, boxWidth, boxHeight);
				if (field.GroupNr != 0)
				{
					int bx = x + boxWidth - 11;
					int by = y + 1;
					graphic.FillRectangle(Brushes.White, bx, by, 9, 9);
					graphic.DrawRectangle(Pens.Black, bx, by, 9, 9);
					graphic.DrawLine(Pens.Black, bx + 2, by + 4, bx + 7, by + 4);
					if (field.GroupNr > 0)	// collapsed: "+"
						graphic.DrawLine(Pens.Black, bx + 4, by + 2, bx + 4, by + 7);
				}

				if (!printMode)
				{
					FieldPosition fp = new FieldPosition();
					fp.PacketIdx = packetIdx;
					fp.GroupNr = Math.Abs(field.GroupNr);
					fp.FieldNr = (short)i;
					fp.Position = new Rectangle(x, y, boxWidth, boxHeight);
					fp.Error = error;
					fp.Name = name;
					fp.Layer = field.Layer;
					fp.FieldID = field.ID;
					FieldPositions.Add(fp);
				}
				x += boxWidth + 2;
				if (!printMode)
					MaxPacketWidth[Layer] = Math.Max(MaxPacketWidth[Layer], x);
			}
			return y + boxHeight + 2 - yStart;
		}

		static readonly Brush ErrorBrush = new SolidBrush(Color.FromArgb(0xFF, 0x2B, 0x33));
		#endregion

		#region scrolling and mouse
		private void PacketViewer_VScroll(object sender, ScrollEventArgs e)
		{
			SetCursorsLastPacket = uint.MaxValue;
			if (Wrapper == null || NumberOfPackets == 0)
				return;
			uint first = (uint)Math.Max(0, Math.Min(e.NewValue, (int)NumberOfPackets - 1));
			if (first != FirstPacket[Layer])
			{
				FirstPacket[Layer] = first;
				Invalidate(false);
			}
		}

		/// <summary>
		/// Ends a column resize; a right click opens the menu for what is under the mouse: a
		/// column header (remove, add a column), a field (display format, hide), a packet
		/// (markers), and always expand/collapse all and the hidden fields to show again.
		/// MouseDown has already moved the cursor and kept the click position.
		/// </summary>
		private void PacketViewer_MouseUp(object sender, MouseEventArgs e)
		{
			if (FieldDragging != null)
			{
				FieldDragging = null;
				if (AnalyzerControlEvent != null)
					AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged, "Column_Width" + Layer));
				Invalidate(false);
				return;
			}
			if (Wrapper == null || e.Button != MouseButtons.Right)
				return;

			ClickedField = new FieldPosition();
			ClickedField.Name = "";
			ClickedField.Layer = Layer;
			popupMenu1.MenuCommands.Clear();
			if (e.Y < FieldStart[0] * scaleFactor)
			{
				float contentX = e.X / scaleFactor + StartX;
				int fieldX = RowStartX + (int)ColWidths[Layer]["Dir."];
				foreach (string field in SummaryFields[Layer])
				{
					int right = fieldX + (int)ColWidths[Layer][field];
					if (contentX >= fieldX && contentX < right)
						ClickedField.Name = field;
					fieldX = right;
				}
				if (ClickedField.Name != "")
					popupMenu1.MenuCommands.Add(new MenuCommand("Remove Column", new EventHandler(ContextMenuHandler)));
				MenuCommand addColumn = new MenuCommand("Add Column");
				foreach (string field in Wrapper.GetAllFieldNames(Layer))
					if (field != "-" && Array.IndexOf(SummaryFields[Layer], field) < 0)
						addColumn.MenuCommands.Add(new MenuCommand(field, new EventHandler(ContextMenuUnHideColHandler)));
				if (addColumn.MenuCommands.Count > 0)
					popupMenu1.MenuCommands.Add(addColumn);
			}
			else
			{
				foreach (FieldPosition fp in FieldPositions)
					if (fp.Position.Contains((int)(MouseClickedX / scaleFactor), (int)(MouseClickedY / scaleFactor)))
						ClickedField = fp;
				if (ClickedField.Name != "")
				{
					ProtocolInterface.DisplayTypes format = Wrapper.GetDisplayFormat(ClickedField.Name, ClickedField.Layer);
					AddFormatCommand("Hex", format == ProtocolInterface.DisplayTypes.HEX);
					AddFormatCommand("Binary", format == ProtocolInterface.DisplayTypes.BINARY);
					AddFormatCommand("Decimal", format == ProtocolInterface.DisplayTypes.DECIMAL);
					AddFormatCommand("String", format == ProtocolInterface.DisplayTypes.STRING);
					popupMenu1.MenuCommands.Add(new MenuCommand("-"));
					popupMenu1.MenuCommands.Add(new MenuCommand("Hide Field", new EventHandler(ContextMenuHandler)));
					popupMenu1.MenuCommands.Add(new MenuCommand("-"));
				}
				for (int i = 1; i < FieldStart.Length; i++)
					if (MouseClickedY < FieldStart[i] * scaleFactor)
					{
						if (Wrapper.MarkerGet(FirstPacket[Layer] + (uint)i - 1) > -1)
						{
							popupMenu1.MenuCommands.Add(new MenuCommand("Marker properties", new EventHandler(ContextMenuHandler)));
							popupMenu1.MenuCommands.Add(new MenuCommand("Delete marker", new EventHandler(ContextMenuHandler)));
						}
						else
							popupMenu1.MenuCommands.Add(new MenuCommand("Set marker", new EventHandler(ContextMenuHandler)));
						popupMenu1.MenuCommands.Add(new MenuCommand("-"));
						break;
					}
				popupMenu1.MenuCommands.Add(new MenuCommand("Expand All", new EventHandler(ContextMenuHandler)));
				popupMenu1.MenuCommands.Add(new MenuCommand("Collapse All", new EventHandler(ContextMenuHandler)));
			}
			if (hiddenFields.Count > 0)
			{
				MenuCommand showField = new MenuCommand("Show Field");
				foreach (string field in hiddenFields)
					showField.MenuCommands.Add(new MenuCommand(field, new EventHandler(ContextMenuUnHideFieldHandler)));
				popupMenu1.MenuCommands.Add(showField);
			}
			if (popupMenu1.MenuCommands.Count > 0)
				popupMenu1.TrackPopup(PointToScreen(new Point(e.X, e.Y)));
		}

		void AddFormatCommand(string text, bool isCurrent)
		{
			MenuCommand command = new MenuCommand(text, new EventHandler(ContextMenuHandler));
			command.Checked = isCurrent;
			popupMenu1.MenuCommands.Add(command);
		}
		#endregion
	}
}

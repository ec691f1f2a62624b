using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Components;
using Xunit;

public class ComponentsTests
{
	/// <summary>The values of the items a data converter viewer shows, line after line.</summary>
	static string Shown(BaseViewer viewer)
	{
		DataConverterViewer dcv = (DataConverterViewer)viewer;
		string s = "";
		foreach (ViewerLine line in dcv.DataConverters[dcv.SelectedDC].ConvertedData)
		{
			s += s.Length > 0 ? " |" : "";
			foreach (ViewerLine.ViewerLineItem item in line.ItemList)
				s += (s.Length > 0 ? " " : "") + item.Value;
		}
		return s;
	}

	static bool Key(Control viewer, Keys key)
	{
		return (bool)typeof(DataConverterViewer).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { key });
	}

	[Fact]
	public void HexEditorShowsBytesInEveryConverter()
	{
		using (Form form = new Form())
		{
			form.Size = new Size(900, 400);
			HexEditor editor = new HexEditor();
			editor.Dock = DockStyle.Fill;
			form.Controls.Add(editor);
			form.Show();
			editor.Data = new byte[] { 0x41, 0x42, 0x43, 0x44, 0x01, 0x02, 0x03, 0xFE, 0x7A };

			// default columns: ASCII, Data (LE dword, BE dword, hex, binary), Address; 8 bytes a line
			Assert.Equal("A B C D . . . . | z", Shown(editor.Viewers[0]));
			Assert.Equal("44434241 FE030201 | 0000007A", Shown(editor.Viewers[1]));
			editor.ChangeDataConverter(1, 1);
			Assert.Equal("41424344 010203FE | 7A000000", Shown(editor.Viewers[1]));
			editor.ChangeDataConverter(1, 2);
			Assert.Equal("41 42 43 44 01 02 03 FE | 7A", Shown(editor.Viewers[1]));
			editor.ChangeDataConverter(1, 3);
			Assert.StartsWith("0100 0001 0100 0010", Shown(editor.Viewers[1]));
			Assert.EndsWith("1111 1110 | 0111 1010", Shown(editor.Viewers[1]));
			Assert.Equal("0000 0000 | 0000 0008", Shown(editor.Viewers[2]));

			// data shorter than a page: the last position is still the first line
			editor.GotoLastPos();
			Assert.Equal("0000 0000 | 0000 0008", Shown(editor.Viewers[2]));
			// the cursor's line is gone from shorter, then from empty data
			editor.Data = new byte[64];
			for (int i = 0; i < 5; i++)
				Key(editor.Viewers[1], Keys.Down);
			editor.Data = new byte[8];
			Assert.True(Key(editor.Viewers[1], Keys.Down));
			editor.Data = new byte[0];
			Assert.False(Key(editor.Viewers[1], Keys.Down));
		}
	}

	static ViewerLine.ViewerLineItem[] FirstLine(DataConverter converter, byte[] data, int offset)
	{
		converter.Data = data;
		converter.LineLength = 8;
		converter.Offset = offset;
		converter.convertData();
		return ((ViewerLine)converter.ConvertedData[0]).ItemList;
	}

	[Fact]
	public void ConvertersCopyAScrolledViewAndEditAShortLastWord()
	{
		// a view scrolled down two lines starts at byte 16
		ASCIIDataConverter ascii = new ASCIIDataConverter();
		ascii.CopyToClipBoard(FirstLine(ascii, new byte[] { 0x41, 0x42 }, 16));
		Assert.Equal("AB", Clipboard.GetDataObject().GetData(typeof(string)));
		HexDataConverter hex = new HexDataConverter();
		hex.CopyToClipBoard(FirstLine(hex, new byte[] { 0x41, 0x42 }, 16));

		// five bytes: the second word holds one byte
		LittleEndianDWordDataConverter little = new LittleEndianDWordDataConverter();
		FirstLine(little, new byte[] { 1, 2, 3, 4, 5 }, 0);
		Assert.Equal(3, little.GetByteNumber(0, 0, 0));	// the first digit is the word's last byte
		Assert.True(little.HandleChar('A', 0, 1, 7));
		Assert.Equal(0x0A, little.Data[4]);
		BigEndianDWordDataConverter big = new BigEndianDWordDataConverter();
		FirstLine(big, new byte[] { 1, 2, 3, 4, 5 }, 0);
		Assert.True(big.HandleChar('A', 0, 1, 0));
		Assert.Equal(0xA5, big.Data[4]);
	}

	class Box : NumericValueTextBox
	{
		public bool Type(char c) { return ProcessDialogChar(c); }
		public bool Key(Keys k) { return ProcessDialogKey(k); }
		public void LeaveBox() { OnLeave(EventArgs.Empty); }
	}

	[Fact]
	public void NumericValueBoxConvertsCodingsWithinItsBits()
	{
		Box box = new Box();
		box.SignificantBits = 12;
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
		box.Value = "a5f";
		Assert.Equal("101001011111", box.BinaryValue);
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.DEC;
		Assert.Equal("2655", box.Value);
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
		Assert.Equal("101001011111", box.Value);
		box.Value = "11";
		Assert.Equal("000000000011", box.Value);
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
		box.Value = "1FFF";	// 13 bits: the top one is dropped
		Assert.Equal("FFF", box.Value);
		Assert.Throws<FormatException>(() => box.Value = "G");

		// a bad digit is refused with the warning sound; the value stays
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
		box.SelectionStart = 0;
		Assert.True(box.Type('2'));
		Assert.Equal("111111111111", box.Value);
		Assert.True(box.Type('0'));
		Assert.Equal("011111111111", box.Value);

		// a decimal digit typed over another must keep the number within the bits
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.DEC;
		box.Value = "4095";
		box.SelectionStart = 0;
		Assert.True(box.Type('9'));
		Assert.Equal("4095", box.Value);

		// an edit after Enter is still taken when the box is left
		int changes = 0;
		box.ValueChanged += delegate { changes++; };
		box.Key(Keys.Enter);
		int afterEnter = changes;
		box.SelectionStart = 0;
		box.Type('1');
		box.LeaveBox();
		Assert.Equal(afterEnter + 1, changes);
	}

	[Fact]
	public void NumericValueBoxShowsMasksInEveryCoding()
	{
		Box box = new Box();
		box.SignificantBits = 10;
		box.SupportsMaskChars = true;
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
		box.Value = "1X5";	// the leading digit holds two bits
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
		Assert.Equal("01XXXX0101", box.Value);
		box.Value = "01XXXX01Y1";
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
		Assert.Equal("1X$", box.Value);
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.DEC;
		Assert.Equal("$$$", box.Value);
		box.Value = "7";	// a plain decimal clears the masks
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.BIN;
		Assert.Equal("0000000111", box.Value);

		// 9 bits: the leading hex digit holds one bit
		box.SignificantBits = 9;
		box.Value = "1XXXX0101";
		box.DisplayCoding = NUMERIC_VALUE_TEXTBOX_CODING.HEX;
		Assert.Equal("1X5", box.Value);
	}

	[Fact]
	public void GroupBoxMasksReadBackInTheDisplayCoding()
	{
		ValueGroupBox box = new ValueGroupBox();
		box.SignificantBits = 12;
		box.UInt32Mask = 0x0F0;
		BitValueGroupBox bits = new BitValueGroupBox();
		bits.BitDescription = new[] { "a", "b", "c", "d", "e", "f", "g", "h" };
		bits.UInt32Mask = 0x3C;
		// the text read is written back as it was, in every coding
		foreach (NUMERIC_VALUE_TEXTBOX_CODING coding in new[] { NUMERIC_VALUE_TEXTBOX_CODING.BIN, NUMERIC_VALUE_TEXTBOX_CODING.HEX, NUMERIC_VALUE_TEXTBOX_CODING.DEC })
		{
			box.DisplayCoding = bits.DisplayCoding = coding;
			box.Mask = box.Mask;
			bits.Mask = bits.Mask;
			Assert.Equal(0x0F0u, box.UInt32Mask);
			Assert.Equal(0x3Cu, bits.UInt32Mask);
		}
		Assert.Equal("240", box.Mask);
	}

	static TallalorTableRow Row(string name, string count)
	{
		TallalorTableRow row = new TallalorTableRow();
		Label l = new Label();
		l.Text = name;
		l.AutoSize = true;
		Label c = new Label();
		c.Text = count;
		c.AutoSize = true;
		row.Controls.AddRange(new Control[] { l, c });
		return row;
	}

	[Fact]
	public void TreeViewNestsExpandsAndCollapses()
	{
		using (Form form = new Form())
		{
			form.Size = new Size(400, 400);
			TallalorTable table = new TallalorTable();
			table.Dock = DockStyle.Fill;
			TallalorTreeView tree = new TallalorTreeView();
			tree.Dock = DockStyle.Fill;
			tree.AutoScroll = true;
			table.Controls.Add(tree);
			table.ColumnDescriptions.AddRange(new string[] { "Type", "Count" });
			form.Controls.Add(table);
			form.Show();

			TallalorTreeViewNode a = new TallalorTreeViewNode(Row("TLP", "5"));
			TallalorTreeViewNode a1 = new TallalorTreeViewNode(Row("MRd", "3"));
			TallalorTreeViewNode a2 = new TallalorTreeViewNode(Row("MWr", "2"));
			TallalorTreeViewNode a21 = new TallalorTreeViewNode(Row("MWr32", "2"));
			TallalorTreeViewNode b = new TallalorTreeViewNode(new Label());
			a2.Add(a21);
			a.Add(a1);
			a.Add(a2);
			tree.Add(a);
			tree.Add(b);
			table.SetRequiredColumnWidths();

			// the rows were found inside the tree: the table made their two columns
			Assert.Equal(2, table.ColumnList.Length);
			// a row stands as tall as its labels and shows them whole
			Assert.True(a1.Content.Height >= a1.Content.Controls[0].Controls[0].Height);
			Assert.True(a1.Content.Controls[0].Height >= a1.Content.Controls[0].Controls[0].Height);
			Assert.True(a21.Visible);
			Assert.True(a.Top < a1.Top && a1.Top < a2.Top && a2.Top < a21.Top && a21.Top < b.Top);
			Assert.True(a.Content.Left < a1.Content.Left && a1.Content.Left == a2.Content.Left && a2.Content.Left < a21.Content.Left);

			a2.Expanded = false;
			Assert.False(a21.Visible);
			Assert.Equal(a2.Bottom, b.Top);
			a.Expanded = false;
			Assert.False(a1.Visible);
			Assert.False(a2.Visible);
			Assert.Equal(a.Bottom, b.Top);
			a.Expanded = true;
			Assert.True(a2.Visible);
			Assert.False(a21.Visible);

			tree.Clear();
			Assert.Empty(tree.Controls);
		}
	}

	/// <summary>The tree's rows in order: left edge of the row, then the text of each column.</summary>
	static string Rows(TallalorTreeView tree)
	{
		string s = "";
		foreach (TallalorTreeViewNode node in tree.Controls)
		{
			s += node.Content.Left;
			if (node.Content is TallalorPacketTableRow)
				foreach (Control column in node.Content.Controls)
					s += "|" + column.Controls[0].Text;
			else
				s += "|" + node.Content.Text;
			s += "\n";
		}
		return s;
	}

	[Fact]
	public void PacketDecodeViewerShowsTheDecodeTreeOfAPacket()
	{
		Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.ProtocolWrapper w = ProtocolTestData.Import();
		using (Form form = new Form())
		{
			form.Size = new Size(900, 600);
			HexEditor editor = new HexEditor();
			editor.Dock = DockStyle.Fill;
			editor.Columns = new HexEditor.ColumnSetup[] {
				new HexEditor.ColumnSetup("Data", new DataConverter[] { new HexDataConverter() }),
				new HexEditor.ColumnSetup("Decode", HexEditor.ColumnSetup.ColumnSetupType.PacketDecodeColumn) };
			form.Controls.Add(editor);
			form.Show();
			PacketDecodeViewer viewer = (PacketDecodeViewer)editor.Viewers[1];
			viewer.Wrapper = w;
			viewer.PacketIdx = 1;
			Application.DoEvents();

			TallalorTreeView tree = (TallalorTreeView)viewer.Controls[0].Controls[0];
			// fields indented under their groups, with value, format and length
			string rows = Rows(tree);
			Assert.StartsWith("16|Packet Data\n32|Type: |Completion with data", rows);
			Assert.Contains("\n32|Payload: \n48|Data: |DEADBEEF|Hex|32 bits\n", rows);
			Assert.Contains("\n48|Tag: |5|Dec|8 bits\n", rows);
			// the decode viewer hands the packet's bytes to the hex editor's other columns
			Assert.Equal("FB 00 07 4A 00 00 01 01 | 00 00 04 00 00 05 00 DE | AD BE EF 0B AD F0 0D FD", Shown(editor.Viewers[0]));
		}
	}

	static FieldEditPanel PanelOf(TallalorTreeView tree, string field)
	{
		foreach (Control child in tree.Controls)
		{
			TallalorPacketTableRow row = ((TallalorTreeViewNode)child).Content as TallalorPacketTableRow;
			if (row != null && row.Field.Name == field)
				return row.Controls[1].Controls[0] as FieldEditPanel;
		}
		return null;
	}

	[Fact]
	public void EditableDecodeViewerWritesFieldValuesIntoThePattern()
	{
		// the pattern editor's wrapper: one pattern term, the completion of the test trace
		string[] line = ProtocolTestData.Packets[1].Split(',');
		string bits = "";
		for (int i = 0; i < line[6].Length; i += 2)
			bits += System.Convert.ToString(System.Convert.ToByte(line[6].Substring(i, 2), 16), 2).PadLeft(8, '0');
		Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.ProtocolWrapper w = ProtocolTestData.NewWrapper();
		w.ImportPatternTerm(0, "BIN:0," + bits.Substring(0, int.Parse(line[5])));
		using (Form form = new Form())
		{
			form.Size = new Size(900, 600);
			PacketDecodeViewer viewer = new PacketDecodeViewer("Decode", new HexEditor());
			viewer.Dock = DockStyle.Fill;
			form.Controls.Add(viewer);
			form.Show();
			viewer.Wrapper = w;
			viewer.Editable = true;
			viewer.SupportsMaskChars = true;
			viewer.PacketIdx = 0;
			TallalorTreeView tree = (TallalorTreeView)viewer.Controls[0].Controls[0];

			FieldEditPanel tag = PanelOf(tree, "Tag");
			Assert.Equal(NUMERIC_VALUE_TEXTBOX_CODING.DEC, tag.DisplayCoding);
			Assert.Equal("5", tag.Value);
			tag.Value = "9";
			Assert.True(tag.ValidateValue());
			Assert.Equal("9", w.GetField(0, 0, "Tag"));

			FieldEditPanel data = PanelOf(tree, "Data");
			Assert.Equal("DEADBEEF", data.Value);
			data.Value = "DEADXXEF";
			Assert.True(data.ValidateValue());
			// masked bits go into the pattern as 2
			Assert.Contains("10101101" + "22222222" + "11101111", w.ExportPatternTerm(0));
			// a field that is never edited shows no edit box
			Assert.Null(PanelOf(tree, "Type"));
		}
	}
}

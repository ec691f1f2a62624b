using System;
using System.Drawing;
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
		}
	}

	class Box : NumericValueTextBox
	{
		public bool Type(char c) { return ProcessDialogChar(c); }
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
}

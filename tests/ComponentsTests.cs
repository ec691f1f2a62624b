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
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Components;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Xunit;
using EventType = Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerControlEventArgs.AnalyzerControlEventType;

/// <summary>
/// The views of a trace (packet list, Packet Decode, Traffic Overview) and their dialogs, on
/// packets imported through the decoder plug-in.
/// </summary>
[Collection("Stored filter")]
public class ViewTests
{
	/// <summary>
	/// The packet list with its protected paint, mouse and key handlers reachable, as Windows
	/// Forms calls them.
	/// </summary>
	class PacketList : PacketViewer
	{
		public PacketList(ProtocolWrapper w, int height) : base(PacketViewerMode.Normal)
		{
			Size = new Size(700, height);
			SetWrapper(w);
			// one colour per packet type, none white, so each row's type can be read off the screen
			PacketColorType[] colors = PacketColors;
			for (int i = 0; i < colors.Length; i++)
				colors[i].Background = Color.FromArgb(255, i, 128, 255 - i);
			PacketColors = colors;
		}

		public Bitmap Screen()
		{
			Bitmap b = new Bitmap(Width, Height);
			using (Graphics g = Graphics.FromImage(b))
				OnPaint(new PaintEventArgs(g, ClientRectangle));
			return b;
		}

		public void ClickAt(int x, int y, bool twice = false)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			if (twice)
				OnDoubleClick(EventArgs.Empty);
		}

		public void Wheel(int notches)
		{
			OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 100, 100, -120 * notches));
		}

		public bool Key(Keys key)
		{
			return ProcessDialogKey(key);
		}

		/// <summary>
		/// The rows on screen, top down: (packet index by type colour, top of the Dir. cell).
		/// The Dir. cell of each row is filled in the colour of its packet type.
		/// </summary>
		public List<KeyValuePair<int, int>> Rows(Bitmap b, ProtocolWrapper w, int x = 40)
		{
			List<KeyValuePair<int, int>> rows = new List<KeyValuePair<int, int>>();
			int last = -1;
			for (int y = 0; y < b.Height; y++)
			{
				Color c = b.GetPixel(x, y);
				int type = (c.G == 128 && c.R + c.B == 255) ? c.R : -1;
				if (type >= 0 && type != last)
					rows.Add(new KeyValuePair<int, int>(type, y));
				last = type;
			}
			return rows.ConvertAll(r => new KeyValuePair<int, int>(IndexOfType(w, r.Key), r.Value));
		}
	}

	static int IndexOfType(ProtocolWrapper w, int type)
	{
		for (uint i = 0; i < w.NumberOfPackets(0); i++)
			if (w.GetPacketType(i, 0) == type)
				return (int)i;
		return -1;
	}

	static int[] Indices(List<KeyValuePair<int, int>> rows)
	{
		return rows.ConvertAll(r => r.Key).ToArray();
	}

	static IEnumerable<Control> All(Control parent)
	{
		foreach (Control c in parent.Controls)
		{
			yield return c;
			foreach (Control d in All(c))
				yield return d;
		}
	}

	static T Find<T>(Control parent, string name = null) where T : Control
	{
		foreach (Control c in All(parent))
			if (c is T && (name == null || c.Name == name))
				return (T)c;
		throw new InvalidOperationException("no " + typeof(T).Name + " " + name);
	}

	[Fact]
	public void PacketListPaintsEveryRowWithItsColumnsAndZooms()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		PacketList pv = new PacketList(w, 300);

		Assert.Equal(new[] { "Timestamp", "Packet No", "Type", "Sequence Number", "Length", "Tag", "Address" }, pv.GetSummaryFields(0));
		List<KeyValuePair<int, int>> rows = pv.Rows(pv.Screen(), w);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, Indices(rows));
		// the type colour runs along the summary columns of the row
		Bitmap screen = pv.Screen();
		Assert.Equal(screen.GetPixel(40, rows[3].Value + 2), screen.GetPixel(300, rows[3].Value + 2));

		pv.ScaleFactor = 0.5f;
		List<KeyValuePair<int, int>> zoomed = pv.Rows(pv.Screen(), w, 20);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, Indices(zoomed));
		Assert.InRange(zoomed[6].Value, rows[6].Value / 2 - 2, rows[6].Value / 2 + 2);
	}

	[Fact]
	public void PacketListExpandsCollapsesScrollsAndFollowsTheCursor()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		PacketList pv = new PacketList(w, 300);
		List<KeyValuePair<int, int>> rows = pv.Rows(pv.Screen(), w);

		// a double click on a packet opens its fields below it
		pv.ClickAt(200, rows[1].Value + 4, true);
		List<KeyValuePair<int, int>> opened = pv.Rows(pv.Screen(), w);
		Assert.True(opened[2].Value - opened[1].Value > rows[2].Value - rows[1].Value + 20);
		pv.ClickAt(200, opened[1].Value + 4, true);
		Assert.Equal(rows[2].Value, pv.Rows(pv.Screen(), w)[2].Value);
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.ExpandAll, null));
		Assert.True(pv.Rows(pv.Screen(), w).Count < 7);
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.CollapseAll, null));
		Assert.Equal(7, pv.Rows(pv.Screen(), w).Count);

		// three rows fit: the wheel scrolls, the cursor brings its packet into view
		pv.Height = rows[3].Value;
		int[] shown = Indices(pv.Rows(pv.Screen(), w));
		Assert.Equal(0, shown[0]);
		Assert.True(shown.Length < 5);
		pv.Wheel(2);
		Assert.Equal(2, pv.Rows(pv.Screen(), w)[0].Key);
		ArrayList events = new ArrayList();
		pv.AnalyzerControlEvent += delegate(object s, AnalyzerControlEventArgs e) { events.Add(e); };
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.SetCursorToPacketNr, w.GetPacketNr(6)));
		shown = Indices(pv.Rows(pv.Screen(), w));
		Assert.Equal(6, shown[shown.Length - 1]);
		Assert.Equal(w.GetPacketNr(6), ((AnalyzerControlEventArgs)events[0]).Arguments);

		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.SelectPackets, new long[] { w.GetPacketNr(1), w.GetPacketNr(3) }));
		Assert.Equal(new uint[] { 1, 3 }, pv.SelectedPacketIndices);
		Assert.True(pv.Key(Keys.Up));
		Assert.Equal(new uint[] { 0 }, pv.SelectedPacketIndices);
		// a click selects the packet under the mouse and tells the other views
		events.Clear();
		rows = pv.Rows(pv.Screen(), w);
		pv.ClickAt(200, rows[1].Value + 4);
		Assert.Equal(new uint[] { (uint)rows[1].Key }, pv.SelectedPacketIndices);
		AnalyzerControlEventArgs selected = (AnalyzerControlEventArgs)events[events.Count - 1];
		Assert.Equal(EventType.SelectPackets, selected.Type);
		Assert.Equal(new[] { w.GetPacketNr((uint)rows[1].Key) }, (long[])selected.Arguments);
	}

	[Fact]
	public void NextAndPreviousErrorFindThePacketWithTheError()
	{
		string[] lines = (string[])ProtocolTestData.Packets.Clone();
		// an Ack whose last symbol is no END
		lines[4] = ProtocolTestData.Line(1400, 16, 104, 0, ProtocolTestData.Bits(0x5C, 8, 0x00, 8, 0, 12, 1, 12, 0xABCD, 16, 0x00, 8));
		ProtocolWrapper w = ProtocolTestData.Import(ProtocolTestData.Header + "\nSET:Protocol=PCI Express\n\n" + string.Join("\n", lines) + "\n");
		PacketList pv = new PacketList(w, 300);

		pv.SearchNextError();
		Assert.Equal(new uint[] { 4 }, pv.SelectedPacketIndices);
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.SetCursorToPacketNr, w.GetPacketNr(6)));
		pv.SearchPreviousError();
		Assert.Equal(new uint[] { 4 }, pv.SelectedPacketIndices);
		// unselected, the packet with the error is painted red
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.SelectPackets, new long[] { w.GetPacketNr(0) }));
		Bitmap screen = pv.Screen();
		List<KeyValuePair<int, int>> rows = pv.Rows(screen, w);
		Assert.Equal(Color.FromArgb(0xFF, 0x2B, 0x33).ToArgb(), screen.GetPixel(21, rows[4].Value + 2).ToArgb());
		Assert.Equal(Color.White.ToArgb(), screen.GetPixel(21, rows[3].Value + 2).ToArgb());
	}

	[Fact]
	public void CopyGivesTheExportTextOfTheSelectedPackets()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		PacketList pv = new PacketList(w, 300);
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.SelectPackets, new long[] { w.GetPacketNr(1), w.GetPacketNr(3) }));

		// as the main window's copy and drag do: each selected packet becomes a range
		List<uint> ranges = new List<uint>();
		foreach (uint i in pv.SelectedPacketIndices)
			ranges.AddRange(new[] { i, i });
		string text = w.ExportToString(ranges.ToArray());
		Assert.Contains(ProtocolTestData.Packets[1], text);
		Assert.Contains(ProtocolTestData.Packets[3], text);
		Assert.DoesNotContain(ProtocolTestData.Packets[2], text);
	}

	[Fact]
	public void MarkerIsSetShownEditedAndFound()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		PacketList pv = new PacketList(w, 300);
		List<KeyValuePair<int, int>> rows = pv.Rows(pv.Screen(), w);

		// a double click left of a packet sets a marker there, shown as a yellow badge
		pv.ClickAt(5, rows[2].Value + 4, true);
		int marker = w.MarkerGet(2);
		Assert.True(marker >= 0);
		Assert.Equal(-1, w.MarkerGet(1));
		Assert.True(HasYellow(pv.Screen(), rows[2].Value));
		Assert.False(HasYellow(pv.Screen(), rows[1].Value));

		using (MarkerPropertiesDialog dialog = new MarkerPropertiesDialog(w, marker))
		{
			dialog.Show();
			Find<TextBox>(dialog, "nameBox").Text = "Start";
			Find<TextBox>(dialog, "shortNameBox").Text = "S";
			Find<TextBox>(dialog, "commentBox").Text = "first Ack";
			Find<Button>(dialog, "okButton").PerformClick();
		}
		Assert.Equal("Start", w.MarkerPropGetString(marker, ProtocolWrapper.EAgtMarkerPropString.MARKER_NAME));
		Assert.Equal("S", w.MarkerPropGetString(marker, ProtocolWrapper.EAgtMarkerPropString.SHORT_MARKER_NAME));
		Assert.Equal("first Ack", w.MarkerPropGetString(marker, ProtocolWrapper.EAgtMarkerPropString.MARKER_COMMENT));

		Assert.Equal(2u, w.MarkerSearchNext(0));
		Assert.Equal(2u, w.MarkerSearchPrev(6));
		Assert.Equal(uint.MaxValue, w.MarkerSearchNext(2));
	}

	static bool HasYellow(Bitmap b, int rowTop)
	{
		for (int x = 0; x < 20; x++)
			for (int y = rowTop; y < rowTop + 10; y++)
				if (b.GetPixel(x, y).ToArgb() == Color.Yellow.ToArgb())
					return true;
		return false;
	}

	[Fact]
	public void DecodePaneShowsTheCursorPacketsFieldsAndBytes()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		using (Form form = new Form())
		{
			form.Size = new Size(900, 500);
			PacketDecodeWindow pane = new PacketDecodeWindow();
			pane.Dock = DockStyle.Fill;
			form.Controls.Add(pane);
			form.Show();
			// File, Open into an empty list: the views get the wrapper before the trace is loaded
			string file = System.IO.Path.GetTempFileName();
			w.Save(file, 0, w.NumberOfPackets(0));
			ProtocolWrapper opened = ProtocolTestData.NewWrapper();
			pane.SetWrapper(opened);
			opened.Load(file);
			Application.DoEvents();
			Assert.Contains(Texts(pane), t => t.StartsWith("Memory Read 32b"));
			Assert.Equal((w.CreateBitStream(0).Length + 7) / 8, Find<HexEditor>(pane).Data.Length);

			// a quick filter takes the TLPs out: the row shown, now an Ack, is decoded anew, every
			// row (a group's too) at its full height and below the one before it
			opened.SetFilter(opened.GetStatistics().Child[0].FilterCond, ProtocolInterface.SearchArgumentLink.and, 0);
			Application.DoEvents();
			Assert.Contains(Texts(pane), t => t.StartsWith("Ack"));
			Assert.DoesNotContain(Texts(pane), t => t.StartsWith("Memory Read 32b"));
			int bottom = 0;
			foreach (TallalorTreeViewNode node in Find<TallalorTreeView>(pane).Controls)
			{
				Assert.True(node.Height >= node.Content.Height && node.Top >= bottom, node.Height + " < " + node.Content.Height + " or " + node.Top + " < " + bottom);
				bottom = node.Bottom;
			}
			opened.ResetFilter(0);
			System.IO.File.Delete(file);

			pane.SetWrapper(w);
			pane.SendEvent(this, new AnalyzerControlEventArgs(EventType.SetCursorToPacketNr, w.GetPacketNr(1)));

			HexEditor hex = Find<HexEditor>(pane);
			Assert.Equal("FB00074A", BitConverter.ToString(hex.Data, 0, 4).Replace("-", ""));
			Assert.Equal((w.CreateBitStream(1).Length + 7) / 8, hex.Data.Length);
			List<string> texts = new List<string>();
			foreach (Control c in All(pane))
				texts.Add(c.Text.Trim());
			Assert.Contains("Sequence Number:", texts);
			Assert.Contains(texts, t => t.StartsWith("Completion with data"));

			// fields hidden in the packet list's preferences reach the pane at once
			PacketList list = new PacketList(w, 300);
			list.HiddenFields = new[] { "Length" };
			pane.SendEvent(list, new AnalyzerControlEventArgs(EventType.ConfigurationChanged, "FilterFields"));
			Assert.DoesNotContain("Length:", Texts(pane));

			// the pattern editor's setting: the decode alone, hidden fields left out
			pane.ShowDataColumn = false;
			pane.HiddenFields = new[] { "Sequence Number" };
			Assert.Single(Find<HexEditor>(pane).Viewers);
			texts.Clear();
			foreach (Control c in All(pane))
				texts.Add(c.Text.Trim());
			Assert.DoesNotContain("Sequence Number:", texts);
			Assert.Contains("Length:", texts);
		}
	}

	static List<string> Texts(Control parent)
	{
		List<string> texts = new List<string>();
		foreach (Control c in All(parent))
			texts.Add(c.Text.Trim());
		return texts;
	}

	[Fact]
	public void TrafficOverviewListsTheStatistics()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		TrafficOverviewWindow tow = new TrafficOverviewWindow();
		tow.SetWrapper(ProtocolTestData.Import());
		tow.SetWrapper(w);	// a second fill only refreshes the rows

		// each statistics row, whole inside its tree node: the type's name, its count, the filter box
		List<string> rows = new List<string>();
		foreach (Control c in All(tow))
			if (c is TallalorTableRow)
			{
				Assert.True(c.Right <= c.Parent.Width, c.Right + " > " + c.Parent.Width);
				List<string> cells = new List<string>();
				foreach (Control d in All(c))
					if (d is Label)
						cells.Add(d.Text.Trim());
				rows.Add(string.Join("=", cells));
			}
		Assert.Contains("TLP=2", rows);
		Assert.Contains("DLLP=3", rows);
		Assert.Contains("Memory Read 32b=1", rows);
		Assert.Contains("Skip Ordered Set=1", rows);
	}

	[Fact]
	public void PrintingARangeRendersPagesAsOnScreenAndExpanded()
	{
		// packet numbers 500-506: the print dialog's range takes them, as File / Print sets it
		ProtocolWrapper w = ProtocolTestData.Import(System.Text.RegularExpressions.Regex.Replace(ProtocolTestData.Trace, @"^(BIN:\d+,\d+,)1", "${1}5", System.Text.RegularExpressions.RegexOptions.Multiline));
		using (Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.PrintDialog dialog = new Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.PrintDialog())
		{
			dialog.MinPacket = w.GetFirstPacket();
			dialog.MaxPacket = w.GetLastPacket();
			Assert.Equal(500, dialog.FirstPacket);
			Assert.Equal(506, dialog.LastPacket);
		}
		PacketList pv = new PacketList(w, 300);

		Assert.Equal(1, Pages(pv, w, PacketExpansionType.asonscreen));
		Assert.True(Pages(pv, w, PacketExpansionType.expanded) > 1);
		pv.SendEvent(this, new AnalyzerControlEventArgs(EventType.ExpandAll, null));
		Assert.True(Pages(pv, w, PacketExpansionType.asonscreen) > 1);
		Assert.Equal(1, Pages(pv, w, PacketExpansionType.collapsed));
	}

	/// <summary>
	/// Prints packets 1..5 on 500 x 250 pages as the main window's PrintPage does; each page
	/// shows the colour of the first packet it holds.
	/// </summary>
	static int Pages(PacketList pv, ProtocolWrapper w, PacketExpansionType expansion)
	{
		pv.SetPrintRange(1, 5);
		int pages = 0;
		bool more = true;
		while (more && pages < 20)
		{
			using (Bitmap page = new Bitmap(500, 250))
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				more = pv.Print(g, 0, 0, 500, 250, expansion);
				pages++;
				if (pages == 1)
					Assert.Equal(1, pv.Rows(page, w, 0)[0].Key);
			}
		}
		return pages;
	}

	[Fact]
	public void PreferencesChangeColumnsAndHiddenFieldsThatSurviveTheSettings()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		PacketList pv = new PacketList(w, 300);
		PreferencesWindow prefs = new PreferencesWindow(w, pv);
		prefs.Show();
		// the main window passes the list's ConfigurationChanged on to the open preferences
		pv.AnalyzerControlEvent += delegate(object s, AnalyzerControlEventArgs e)
		{
			if (e.Type == EventType.ConfigurationChanged)
				prefs.SettingsChanged(e.Arguments.ToString());
		};

		Assert.Equal(pv.GetSummaryFields(0), Find<ColumnItemChooser>(prefs).CheckedFields);
		Find<ColumnItemChooser>(prefs).CheckedFields = new[] { "Type", "Timestamp", "Data" };
		Find<FilterFieldsChooser>(prefs).CheckedFields = new[] { "Reserved", "Tag" };
		Find<CheckBox>(prefs, "lineWrapBox").Checked = true;
		Find<Button>(prefs, "applyButton").PerformClick();
		Assert.Equal(new[] { "Type", "Timestamp", "Data" }, pv.GetSummaryFields(0));
		Assert.Equal(new[] { "Reserved", "Tag" }, pv.HiddenFields);
		Assert.True(pv.LineWrap);

		// the list's own menu removes a column: the open page follows
		pv.SetSummaryFields(0, new[] { "Type", "Data" });
		Assert.Equal(new[] { "Type", "Data" }, Find<ColumnItemChooser>(prefs).CheckedFields);
		prefs.Dispose();

		Hashtable settings = pv.GetSettings();
		PacketList restored = new PacketList(w, 300);
		restored.SetSettings(settings);
		Assert.Equal(new[] { "Type", "Data" }, restored.GetSummaryFields(0));
		Assert.Equal(new[] { "Reserved", "Tag" }, restored.HiddenFields);
		Assert.True(restored.LineWrap);
	}
}

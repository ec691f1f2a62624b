using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Xunit;
using static Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.ProtocolInterface;

// SetFilter stores the filter in HKCU: tests that filter share this collection and so run one at a time
[Collection("Stored filter")]
public class ProtocolTests
{
	private static int BinaryBits(ProtocolWrapper w, uint idx, DataTransport node)
	{
		int bits = w.GetField(idx, node.ID, DisplayTypes.BINARY).Length;
		foreach (DataTransport child in node.ChildElems)
			bits += BinaryBits(w, idx, child);
		return bits;
	}

	private static SearchConditions TypeIs(ProtocolWrapper w, string name, bool negate)
	{
		SearchConditions c = new SearchConditions();
		c.FieldName = "Type";
		foreach (FieldInformation.KnownValueType kv in w.GetFieldType("Type", 0).KnownValues)
			if (kv.ToString() == name)
			{
				c.ValueID = kv.ID;
				c.Value = Convert.ToUInt64(kv.Number);
			}
		c.Negate = negate;
		return c;
	}

	[Fact]
	public void ImportDecodesEveryPacketWithItsFields()
	{
		ProtocolWrapper w = ProtocolTestData.Import();

		Assert.Equal(7u, w.NumberOfPackets(0));
		for (uint i = 0; i < 7; i++)
		{
			Assert.Equal(ProtocolTestData.Types[i], w.GetField(i, 0, "Type"));
			DataTransport packet = w.GetPacket(i, 0);
			Assert.Equal("", packet.Error);
			// the decode pane counts each field's binary digits: the fields cover the packet's bits
			Assert.Equal(w.CreateBitStream(i).Length, BinaryBits(w, i, packet));
		}
		Assert.Equal("00001000", w.GetField(0, 0, "Address"));
		Assert.Equal("5", w.GetField(1, 0, "Tag"));
		Assert.Equal("DEADBEEF", w.GetField(1, 0, "Data"));
		Assert.Equal("8", w.GetField(3, 0, "HdrFC"));
		Assert.Equal(string.Format("{0:n0}", 1100), w.GetField(1, 0, "Timestamp"));
		Assert.Equal(Direction.DIR_DOWNSTREAM, w.GetDirection(0, 0));
		Assert.Equal(Direction.DIR_UPSTREAM, w.GetDirection(1, 0));
		Assert.Equal("Completion with data", w.GetPacketTypeName((byte)w.GetPacketType(1, 0), 0));

		Assert.Equal(1u, w.GetTransactionCount(0));
		Assert.Equal("Memory Read 32b, Completion with data", w.GetTransaction(0, 0).Summary);
		ProtocolWrapper.StatisticStruct stat = w.GetStatistics();
		Assert.Equal(7, stat.Val);
		Assert.Equal(new[] { 2, 3, 2 }, Array.ConvertAll(stat.Child, s => s.Val));
	}

	[Fact]
	public void ReadsSeeWholePacketsWhileAnotherThreadLoads()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		// as a parse's end (GetPacketNr on its thread) and the list's paint (GetPacket, GetField) do
		bool done = false;
		System.Threading.Thread loader = new System.Threading.Thread(() => { for (uint i = 0; !done; i++) w.GetPacketNr(i % 7); });
		loader.Start();
		try
		{
			for (int n = 0; n < 20000; n++)
			{
				uint i = (uint)(n % 7);
				DataTransport packet = w.GetPacket(i, 0);
				Assert.Equal(100 + i, packet.PacketNr);
				Assert.Equal(ProtocolTestData.Types[i], packet.Value);
				Assert.Equal(ProtocolTestData.Types[i], w.GetField(i, 0, "Type"));
			}
		}
		finally
		{
			done = true;
			loader.Join();
		}
	}

	[Fact]
	public void SavedTraceOpensWithTheSamePacketsAllAndRange()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		string all = Path.GetTempFileName(), range = Path.GetTempFileName();
		// as File, Save does: "All" up to NumberOfPackets, a range by packet numbers
		w.Save(all, 0, w.NumberOfPackets(0));
		w.Save(range, w.GetIndexForPacketNr(102), w.GetIndexForPacketNr(104));
		// with a filter on, "All" comes from the unfiltered packets; the filtered count comes back
		w.SetFilter(new[] { TypeIs(w, "Skip Ordered Set", true) }, SearchArgumentLink.and, 0);
		w.PushFilteredStream();
		Assert.Equal(7u, w.NumberOfPackets(0));
		FieldInfo files = typeof(ProtocolWrapper).GetField("DataFiles", BindingFlags.NonPublic | BindingFlags.Instance);
		Stream unfiltered = ((BinaryReader)files.FieldType.GetField("PacketIndexReader").GetValue(files.GetValue(w))).BaseStream;
		w.PopFilteredStream();
		Assert.Equal(6u, w.NumberOfPackets(0));
		Assert.False(unfiltered.CanRead);	// the file the push opened is closed again
		w.ResetFilter(0);

		// as File, Open does: the views get the wrapper, then one file after another is loaded into it
		ProtocolWrapper opened = ProtocolTestData.NewWrapper();
		PacketViewer list = new PacketViewer(PacketViewerMode.Normal);
		list.SetWrapper(opened);
		opened.Load(range);
		Assert.Contains("Type", list.GetSummaryFields(0));
		Assert.Equal(3u, opened.NumberOfPackets(0));
		Assert.Equal(new[] { "Ack", "UpdateFC-P", "UpdateFC-NP" }, new[] { opened.GetField(0, 0, "Type"), opened.GetField(1, 0, "Type"), opened.GetField(2, 0, "Type") });
		Assert.Equal(102, opened.GetFirstPacket());
		Assert.Equal(102, opened.GetPacketNr(0));	// the first row read last, as the list leaves it

		list.SetWrapper(opened);
		opened.Load(all);
		Assert.Equal(w.ExportToString(new uint[] { 0, 6 }), opened.ExportToString(new uint[] { 0, 6 }));
		Assert.Equal(7u, opened.NumberOfPackets(0));
		Assert.Equal(100, opened.GetFirstPacket());
		Assert.Equal(2, opened.GetStatistics().Child[0].Val);
		// a marker set, then saved back onto the opened file: the rows are read from the new layout
		opened.MarkerSetTimePosition(opened.MarkerAdd(ProtocolWrapper.EAgtMarkerType.TYPE_GLOBAL, ProtocolWrapper.EAgtMarkerSubType.SUBTYPE_GENERAL, "M5"), 3);
		opened.Save(all, 0, opened.NumberOfPackets(0));
		Assert.Equal(w.ExportToString(new uint[] { 0, 6 }), opened.ExportToString(new uint[] { 0, 6 }));
		File.Delete(all);
		File.Delete(range);

		// File, Save's range: a To box left empty means up to the last packet
		using (RangeChooser chooser = new RangeChooser(w.GetFirstPacket(), w.GetLastPacket()))
		{
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			((TextBox)typeof(RangeChooser).GetField("fromBox", flags).GetValue(chooser)).Text = "102";
			((TextBox)typeof(RangeChooser).GetField("toBox", flags).GetValue(chooser)).Text = "";
			typeof(RangeChooser).GetMethod("toBox_Leave", flags).Invoke(chooser, new object[] { null, EventArgs.Empty });
			Assert.Equal(102, chooser.FromPacket);
			Assert.Equal(106, chooser.ToPacket);
		}
	}

	[Fact]
	public void ExportGivesBackTheImportedText()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		string file = Path.GetTempFileName();
		w.Export(file, 0, w.NumberOfPackets(0) - 1);
		Assert.Equal(ProtocolTestData.Trace, File.ReadAllText(file));
		File.Delete(file);
	}

	[Fact]
	public void SearchAndFilterOnType()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		SearchConditions[] find = { TypeIs(w, "UpdateFC-P", false) };
		Assert.Equal(3u, w.Search(0, find, SearchArgumentLink.and, 0));
		Assert.Equal(uint.MaxValue, w.Search(4, find, SearchArgumentLink.and, 0));

		// "hide Skip ordered sets": a negated Type condition
		w.SetFilter(new[] { TypeIs(w, "Skip Ordered Set", true) }, SearchArgumentLink.and, 0);
		Assert.Equal(6u, w.NumberOfPackets(0));
		for (uint i = 0; i < 6; i++)
			Assert.NotEqual("Skip Ordered Set", w.GetField(i, 0, "Type"));

		// a quick filter from the statistics (DLLP) takes the DLLPs out, added to the applied one
		ArrayList cond = new ArrayList(w.GetAppliedFilterConditions());
		cond.AddRange(w.GetStatistics().Child[1].FilterCond);
		w.SetFilter((SearchConditions[])cond.ToArray(typeof(SearchConditions)), SearchArgumentLink.and, 0);
		Assert.Equal(3u, w.NumberOfPackets(0));
		Assert.Equal("Memory Read 32b", w.GetField(0, 0, "Type"));

		// the filter is stored (serialized conditions, link as "and") and restored by a new wrapper
		ProtocolWrapper next = ProtocolTestData.Import();
		next.RestoreFilter();
		Assert.Equal(3u, next.NumberOfPackets(0));
		Assert.Equal(SearchArgumentLink.and, next.GetAppliedFilterLink());

		w.ResetFilter(0);
		Assert.Equal(7u, w.NumberOfPackets(0));
	}

	[Fact]
	public void LinesWithBadBitsAreTreatedAsImportDoes()
	{
		// bad hex digits: the bits from there on stay 0; a packet whose start is lost is dropped,
		// one that keeps its start symbol is decoded with an error
		string trace = ProtocolTestData.Header + "\n" + ProtocolTestData.Packets[2] + "\n"
			+ "BIN:1250,16,110,0,1,64,ZZ00000000ABCDFD\n" + "BIN:1260,16,111,0,1,64,5C00000Q01ABCDFD\n" + ProtocolTestData.Packets[3] + "\n";
		ProtocolWrapper w = ProtocolTestData.Import(trace);

		Assert.Equal(3u, w.NumberOfPackets(0));
		Assert.Equal("111", w.GetField(1, 0, "Packet No"));
		Assert.Equal("Ack", w.GetField(1, 0, "Type"));
		Assert.Equal("Not an END symbol", w.GetError(1, 0, "End"));
		Assert.Equal("", w.GetError(2, 0, "End"));
	}

	[Fact]
	public void RecordOfAnUnknownPlugInShowsAsUnsupportedAndMatchesNothing()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		string file = Path.GetTempFileName();
		w.Save(file, 0, w.NumberOfPackets(0));
		// overwrite the plug-in ID of the first packet record
		byte[] data = File.ReadAllBytes(file);
		long index = BitConverter.ToInt64(data, 30 + 8);
		long record = BitConverter.ToInt64(data, (int)index + 4);
		BitConverter.GetBytes(0x1234000000000000UL).CopyTo(data, (int)record);
		File.WriteAllBytes(file, data);

		ProtocolWrapper opened = ProtocolTestData.NewWrapper();
		opened.Load(file);
		Assert.Equal("", opened.GetField(0, 0, "Type"));
		Assert.Empty(opened.CreateBitStream(0));
		Assert.NotNull(opened.GetPacket(0, 0));
		// the condition array is reused: a Result left true from packet 2 must not match packet 0
		SearchConditions[] find = { TypeIs(opened, "Ack", false) };
		Assert.Equal(2u, opened.Search(0, find, SearchArgumentLink.and, 0));
		Assert.Equal(2u, opened.Search(0, find, SearchArgumentLink.and, 0));
		File.Delete(file);
	}

	[Fact]
	public void PatternTermKeepsItsMaskAndAFieldEditReparses()
	{
		string pattern = null;
		foreach (DefaultPatternTerms.PatternTermStorage p in DefaultPatternTerms.PatternTerms)
			if (p.Description == "DLLP Update FC-P")
				pattern = p.Data;
		ProtocolWrapper w = ProtocolTestData.NewWrapper();
		w.ImportPatternTerm(0, pattern);

		Assert.Equal("UpdateFC-P", w.GetField(0, 0, "Type"));
		Assert.Equal("XXX", w.GetField(0, w.GetIDforFieldName("VC ID", 0, 0), DisplayTypes.BINARY));
		Assert.Equal(pattern, w.ExportPatternTerm(0));
		// the same bits through the overload with X and Y masks as bools: the X bits stay X
		string bits = pattern.Substring(pattern.IndexOf(',') + 1);
		w.ImportBitStream(0, Array.ConvertAll(bits.ToCharArray(), c => (byte)((c - '0') & 1)), Array.ConvertAll(bits.ToCharArray(), c => c == '2'),
			new bool[bits.Length], byte.Parse(pattern.Substring(4, pattern.IndexOf(',') - 4)), "PCI Express", new Hashtable());
		Assert.Equal(pattern, w.ExportPatternTerm(0));

		w.SetFieldValue("HdrFC", 0, 0, GlobalFunctions.BinStringToBitArray("101", 8), new bool[8], new bool[8]);
		Assert.Equal("5", w.GetField(0, 0, "HdrFC"));
		Assert.Equal("UpdateFC-P", w.GetField(0, 0, "Type"));
	}
}

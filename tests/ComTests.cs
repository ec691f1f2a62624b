/*
 * Each test opens a session on localhost through CreateCOMObjects, adds one port, drives it
 * through PCIEAnalyzerCOMWrapper or the underlying objects, and asserts on the results and on the
 * events it raised. The session is closed in a finally block, so a failed assertion still leaves
 * no session open. OpenSessionWithPort, CloseSession and AddTrace are the steps the tests share. A
 * wrapper is built from the same host and session number that the helper returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using AgtComServers;
using Xunit;

/// <summary>
/// The online plumbing as the program uses it: CreateCOMObjects on localhost, a session of the
/// stand-in controller and PCIEAnalyzerCOMWrapper, behind the software-package check.
/// </summary>
public class ComTests
{
	/// <summary>A new analyzer session on localhost with one port added (module 1, port number).</summary>
	internal static int OpenSessionWithPort(int portNumber, out int port)
	{
		TaldeTec.AgtSessionManager manager = CreateCOMObjects.GetSessionManager("localhost");
		int session = manager.OpenSession("PCIEAnalyzer", TaldeTec.EAgtSessionMode.eAgtOpenNormal);
		// AddPort gives back a port identifier, and every later call takes that identifier;
		// portNumber only picks the port within module 1.
		port = CreateCOMObjects.GetPortSelector("localhost", session).AddPort(1, portNumber);
		return session;
	}

	internal static void CloseSession(int session)
	{
		CreateCOMObjects.GetSessionManager("localhost").CloseSession(session);
	}

	/// <summary>The test trace's packets into the port's trace memory, as the link would bring them.</summary>
	internal static void AddTrace(AgtComServers.PCIEAnalyzer module, int port)
	{
		foreach (string line in ProtocolTestData.Packets)
		{
			// BIN:timestamp,xmitTime,packetNr,link,direction,bits,hex
			string[] f = line.Substring(4).Split(',');
			// Two hex digits make one byte, so "DEADBEEF" gives 4 bytes: DE, AD, BE, EF. With an
			// odd number of digits, the last one is dropped.
			byte[] payload = new byte[f[6].Length / 2];
			for (int i = 0; i < payload.Length; i++)
				payload[i] = Convert.ToByte(f[6].Substring(2 * i, 2), 16);
			// Link and direction are packed into one byte, with the link shifted left by one and
			// the direction in bit 0. For example, link 2 and direction 1 give 5.
			module.AddPacket(port, 0, (byte)((int.Parse(f[3]) << 1) | int.Parse(f[4])), long.Parse(f[0]), uint.Parse(f[1]), payload);
		}
	}

	[Fact]
	public void ComIsInitialisedThroughTheNativeStandIn()
	{
		// There is no assertion here: the test passes if InitializeCOM returns without throwing.
		CreateCOMObjects.InitializeCOM();
	}

	[Fact]
	public void SessionIsOpenedListedAndItsPortsDescribed()
	{
		int port;
		int session = OpenSessionWithPort(0, out port);
		try
		{
			TaldeTec.AgtSessionManager manager = CreateCOMObjects.GetSessionManager("localhost");
			int count = 0;
			Array sessions = null, ports = null;
			// The manager fills count and the array through ref. Contains is used rather than
			// Equal because other sessions of the same type may also be open.
			manager.ListOpenSessionsByType("PCIEAnalyzer", ref count, ref sessions);
			Assert.Contains(session, (int[])sessions);
			manager.ListSessionPorts(session, ref count, ref ports);
			Assert.Equal(new int[] { port }, (int[])ports);

			int module, portNo;
			// The port opened as port number 0 of module 1 must report the same pair back through
			// the port selector of the connected session.
			CreateCOMObjects.GetPortSelector(CreateCOMObjects.ConnectSession(manager, session)).GetPortDetails(port, out module, out portNo);
			Assert.Equal("1/0", module + "/" + portNo);

			manager.ConnectGui(session, "PCIEAnalyzer");
			Assert.Equal(1, manager.GetNumGuiConnections(session, "PCIEAnalyzer"));
			// While one GUI connection exists, a second ConnectGui with the same name throws.
			Assert.Throws<COMException>(() => manager.ConnectGui(session, "PCIEAnalyzer"));
			manager.DisconnectGui(session, "PCIEAnalyzer");
			Assert.Equal(0, manager.GetNumGuiConnections(session, "PCIEAnalyzer"));

			string version;
			CreateCOMObjects.GetHostManager("localhost").GetVersion(out version);
			// Only the shape of the version is checked: four dot-separated parts.
			Assert.Equal(4, version.Split('.').Length);
		}
		finally
		{
			CloseSession(session);
		}
		// This runs after the session is closed, so connecting to that number must now fail.
		Assert.Throws<COMException>(() => CreateCOMObjects.ConnectSession("localhost", session));
	}

	[Fact]
	public void PropertiesAreSetReadBackAndReported()
	{
		int port;
		int session = OpenSessionWithPort(1, out port);
		try
		{
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			List<string> changes = new List<string>();
			analyzer.PropertyChanged += (p, prop, value) => changes.Add(prop + "=" + value);

			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH, 0x404);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH, 4096);
			analyzer.ProbeBoardWrite(port, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE, (int)AnalyzerCOMWrapper.CaptureMode.FastSync);

			Assert.Equal(0x404, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH));
			Assert.Equal(4096, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH));
			// 0x404 is reported in decimal as 1028. ProbeBoardWrite raises no PropertyChanged,
			// which is why only the two property sets appear.
			Assert.Equal(new[] { "LINKWIDTH=1028", "TRACEMEMORY_DEPTH=4096" }, changes);
			Assert.Equal((int)AnalyzerCOMWrapper.CaptureMode.FastSync, analyzer.ProbeBoardRead(port, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE));

			int fpga = analyzer.FPGAInfoGet(port, 0, AnalyzerCOMWrapper.FPGAInfo.FPGA_VERSION_NUM);
			// Shifting right by 8 and requiring more than 0 means the value must have some bit set
			// above its low byte, so it is at least 256.
			Assert.True((fpga >> 8) > 0);
			Assert.Equal(8, analyzer.ModuleInfoGet(port, AnalyzerCOMWrapper.ModuleInfo.MAXIMUM_LINKWIDTH_SUPPORTED));
		}
		finally
		{
			CloseSession(session);
		}
	}

	[Fact]
	public void RunAndStopRaiseTheStatusEventsAndGuardTheTriggerSequence()
	{
		int port;
		int session = OpenSessionWithPort(0, out port);
		try
		{
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			List<string> events = new List<string>();
			analyzer.StatusChanged += (p, status, value) => events.Add(status + "=" + value);
			analyzer.TriggerSequencerStateChanged += (p, state) => events.Add(state);
			analyzer.TriggerSequencerChanged += (p, seq) => events.Add("seq:" + seq);

			analyzer.TriggerSequencerSet(port, "sequence A");
			Assert.Equal("sequence A", analyzer.TriggerSequencerGet(port));

			analyzer.Run(port);
			Assert.Equal(1, analyzer.StatusRead(port, AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING));
			Assert.Equal("Running", analyzer.TriggerSequencerStateGet(port));
			// While the analyzer is running, the trigger sequence cannot be replaced.
			Assert.Throws<COMException>(() => analyzer.TriggerSequencerSet(port, "sequence B"));
			analyzer.Stop(port);

			Assert.Equal(0, analyzer.StatusRead(port, AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING));
			Assert.Equal("sequence A", analyzer.TriggerSequencerGet(port));
			// The expected order is the sequencer event on set, then on Run the status before the
			// state, and the same on Stop. The rejected set adds no event and leaves "sequence A"
			// in place.
			Assert.Equal(new[] { "seq:sequence A", "IS_RUNNING=1", "Running", "IS_RUNNING=0", "Stopped" }, events);
		}
		finally
		{
			CloseSession(session);
		}
	}

	[Fact]
	public void PacketsOfTheTraceMemoryComeOutOfParseDecoded()
	{
		int port;
		int session = OpenSessionWithPort(1, out port);
		try
		{
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			// Casting to TestSession reaches the module behind the session, so AddTrace can write
			// packets while the analyzer runs. Parse reads them only after Stop.
			AgtComServers.PCIEAnalyzer module = ((TestSession)CreateCOMObjects.ConnectSession("localhost", session)).Analyzer;
			analyzer.Run(port);
			AddTrace(module, port);
			analyzer.Stop(port);

			ProtocolWrapper wrapper = ProtocolTestData.NewWrapper();
			wrapper.Parse(analyzer, port);

			// Every trace line must come out as exactly one packet, in the same order as the Types
			// table.
			Assert.Equal((uint)ProtocolTestData.Packets.Length, wrapper.NumberOfPackets(0));
			for (uint i = 0; i < ProtocolTestData.Types.Length; i++)
				Assert.Equal(ProtocolTestData.Types[i], wrapper.GetField(i, 0, "Type"));
			Assert.Equal("DEADBEEF", wrapper.GetField(1, 0, "Data"));
			Assert.Equal(ProtocolInterface.Direction.DIR_DOWNSTREAM, wrapper.GetDirection(0, 0));
			Assert.Equal(ProtocolInterface.Direction.DIR_UPSTREAM, wrapper.GetDirection(1, 0));
		}
		finally
		{
			CloseSession(session);
		}
	}

	[Fact]
	public void SoftwarePackageCheckRefusesEveryPackage()
	{
		int port;
		int session = OpenSessionWithPort(1, out port);
		try
		{
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			Assert.Equal(0, analyzer.SWPackageCheck(port, "E2961A"));
			Assert.Equal(0, analyzer.SWPackageCheck(port, "E2948A"));
			AgtPCIE.AgtPCIEControl control = CreateCOMObjects.GetControl("localhost", session);
			// Installing a package throws. The check that follows shows the failed install left
			// the package still reported as absent.
			Assert.Throws<COMException>(() => control.SWPackageInstall(port, "E2961A", "any key"));
			Assert.Equal(0, analyzer.SWPackageCheck(port, "E2961A"));
		}
		finally
		{
			CloseSession(session);
		}
	}
}

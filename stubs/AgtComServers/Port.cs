// Stand-in for the COM servers of the instrument's controller PC: one analyzer port of a module.
using System;
using System.Collections.Generic;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using AgtPCIE;

namespace AgtComServers
{
	/// <summary>
	/// A port added to a session: its place in the instrument, the analyzer's settings and status,
	/// the trigger sequence and the trace memory.
	/// </summary>
	public class Port
	{
		public readonly int Handle;

		public readonly int Module;

		public readonly int PortNumber;

		public readonly TestSession Session;

		internal readonly Dictionary<EPCIEAnalyzerProp, int> Properties = new Dictionary<EPCIEAnalyzerProp, int>();

		internal readonly Dictionary<EPCIEProbeBoard, int> ProbeBoard = new Dictionary<EPCIEProbeBoard, int>();

		internal bool Running;

		internal bool Triggered;

		internal int Counter1;

		internal int Counter2;

		/// <summary>From the reset on, the sequence of File / New in the trigger window.</summary>
		internal string TriggerSequence;

		internal string TriggerSequenceState = "Stopped";

		internal string LastError = "";

		/// <summary>Captured packets, each one record in the layout PacketGetMultiple hands out.</summary>
		internal readonly List<byte[]> TraceMemory = new List<byte[]>();

		internal long TraceBytes;

		internal Port(int handle, int module, int portNumber, TestSession session)
		{
			Handle = handle;
			Module = module;
			PortNumber = portNumber;
			Session = session;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_SPEC_REVISION] = 0;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_TRACEMEMORY_DEPTH] = 1 << 20;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_MAX_TRACEMEMORY_DEPTH] = 1 << 24;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY_AUTO_DETECT] = 0x101;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_REVERSAL] = 0;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_LINKWIDTH] = (ControllerServer.MaxLinkWidth << 8) | ControllerServer.MaxLinkWidth;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY] = 0;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_SCRAMBLE] = 0x101;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_RX_RESET] = 0;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_TRIGGER_POSITION] = 50;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_CLOCK_SOURCE] = 0;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_DUT_CONNECTIVITY] = 0;
			Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_SCRAMBLING] = 0;
			ProbeBoard[EPCIEProbeBoard.PCIE_PROBE_BOARD_FAST_SYNC_MODE] = 0;
			TriggerSequencer reset = new TriggerSequencer();
			reset.CreateDefault();
			TriggerSequence = reset.ToStringRepresentation();
		}

		/// <summary>Fill level of the trace memory in percent of the trace memory depth.</summary>
		internal int PercentFull
		{
			get
			{
				long depth = Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_TRACEMEMORY_DEPTH];
				return depth <= 0 ? 0 : (int)Math.Min(100, TraceBytes * 100 / depth);
			}
		}
	}
}

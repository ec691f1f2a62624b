// Stand-in for the COM servers of the instrument's controller PC: the PCI Express analyzer of a
// session (handed out as "AgtPCIEAnalyzer").
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using AgtPCIE;

namespace AgtComServers
{
	/// <summary>
	/// The analyzer of the session's ports: settings with change events, run/stop with status
	/// events, the trigger sequence, and the trace memory read through packet pointers. There is no
	/// link to capture from: packets come into the trace memory through AddPacket.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class PCIEAnalyzer : AgtPCIEAnalyzer
	{
		/// <summary>Records PacketGetMultiple hands out per call at most.</summary>
		public const int RecordsPerChunk = 256;

		private readonly TestSession session;

		private readonly Dictionary<int, int[]> pointers = new Dictionary<int, int[]>();

		private readonly Dictionary<int, Port> pointerPorts = new Dictionary<int, Port>();

		private int nextPointer = 1;

		internal PCIEAnalyzer(TestSession session)
		{
			this.session = session;
		}

		public event TrigSeqStateHandler TrigSeqStateChanged;

		public event TrigSeqValueHandler TrigSeqChanged;

		public event StatusChangedHandler StatusChanged;

		public event AnalyzerPropChangedHandler AnalyzerPropChanged;

		private Port PortOf(int portHandle)
		{
			Port port = ControllerServer.Port(portHandle);
			if (port.Session != session)
				throw new COMException("Port " + portHandle + " is not in session " + session.Handle, ControllerServer.E_INVALIDARG);
			return port;
		}

		#region settings

		public int AnalyzerPropGet(int portHandle, EPCIEAnalyzerProp prop)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				int value;
				if (!port.Properties.TryGetValue(prop, out value))
					throw new COMException("No analyzer property " + prop, ControllerServer.E_INVALIDARG);
				return value;
			}
		}

		/// <summary>
		/// Stores the value and reports it through AnalyzerPropChanged. The maximum trace memory
		/// depth is read-only; the depth is a power of two from 1024 bytes up to that maximum.
		/// </summary>
		public void AnalyzerPropSet(int portHandle, EPCIEAnalyzerProp prop, int value)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				if (!port.Properties.ContainsKey(prop) || prop == EPCIEAnalyzerProp.PCIE_ANALYZER_MAX_TRACEMEMORY_DEPTH)
					throw new COMException("Analyzer property " + prop + " cannot be set", ControllerServer.E_INVALIDARG);
				if (prop == EPCIEAnalyzerProp.PCIE_ANALYZER_TRACEMEMORY_DEPTH
					&& (value < 1024 || (value & (value - 1)) != 0 || value > port.Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_MAX_TRACEMEMORY_DEPTH]))
					throw new COMException("Invalid trace memory depth " + value, ControllerServer.E_INVALIDARG);
				port.Properties[prop] = value;
			}
			if (AnalyzerPropChanged != null)
				AnalyzerPropChanged(portHandle, prop, value);
		}

		#endregion

		#region run, stop and status

		/// <summary>Starts a capture into the emptied trace memory.</summary>
		public void Run(int portHandle)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				port.TraceMemory.Clear();
				port.TraceBytes = 0;
				port.Triggered = false;
				port.Counter1 = 0;
				port.Counter2 = 0;
				port.Running = true;
				port.TriggerSequenceState = "Running";
			}
			RaiseStatus(portHandle, EPCIEAnalyzerStatus.PCIE_ANALYZER_IS_RUNNING, 1);
			if (TrigSeqStateChanged != null)
				TrigSeqStateChanged(portHandle, "Running");
		}

		public void Stop(int portHandle)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				port.Running = false;
				port.TriggerSequenceState = "Stopped";
			}
			RaiseStatus(portHandle, EPCIEAnalyzerStatus.PCIE_ANALYZER_IS_RUNNING, 0);
			if (TrigSeqStateChanged != null)
				TrigSeqStateChanged(portHandle, "Stopped");
		}

		public int StatusRead(int portHandle, EPCIEAnalyzerStatus status)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				switch (status)
				{
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_HAS_TRIGGERED:
						return port.Triggered ? 1 : 0;
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_IS_RUNNING:
						return port.Running ? 1 : 0;
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_LANE_REVERSAL:
						return port.Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_REVERSAL];
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_LINKWIDTH:
						return port.Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_LINKWIDTH];
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_PERCENT_FULL:
						return port.PercentFull;
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_POLARITY:
						return port.Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY];
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_SCRAMBLE:
						return port.Properties[EPCIEAnalyzerProp.PCIE_ANALYZER_SCRAMBLE];
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER1:
						return port.Counter1;
					case EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER2:
						return port.Counter2;
				}
			}
			throw new COMException("No analyzer status " + status, ControllerServer.E_INVALIDARG);
		}

		private void RaiseStatus(int portHandle, EPCIEAnalyzerStatus status, int value)
		{
			if (StatusChanged != null)
				StatusChanged(portHandle, status, value);
		}

		#endregion

		#region trigger sequence

		/// <summary>Refused while the analyzer runs.</summary>
		public void TrigSeqSet(int portHandle, string value)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				if (port.Running)
					throw new COMException("The trigger sequence cannot be changed while the analyzer runs", ControllerServer.E_FAIL);
				port.TriggerSequence = value;
			}
			if (TrigSeqChanged != null)
				TrigSeqChanged(portHandle, value);
		}

		public string TrigSeqGet(int portHandle)
		{
			Port port = PortOf(portHandle);
			lock (port)
				return port.TriggerSequence;
		}

		public string TrigSeqStateGet(int portHandle)
		{
			Port port = PortOf(portHandle);
			lock (port)
				return port.TriggerSequenceState;
		}

		#endregion

		#region trace memory

		/// <summary>
		/// Puts a captured packet into the port's trace memory; it gets the next packet number.
		/// link = (link number &lt;&lt; 1) | direction. The device keeps its status flags in the upper
		/// 16 bits of status: the record's length is read as 4 bytes, so the lower 16 bits stay 0.
		/// </summary>
		public void AddPacket(int portHandle, uint status, byte link, long timestamp, uint xmitTime, byte[] payload)
		{
			Port port = PortOf(portHandle);
			int percent, counter;
			lock (port)
			{
				MemoryStream record = new MemoryStream(23 + payload.Length);
				BinaryWriter writer = new BinaryWriter(record);
				writer.Write((ushort)payload.Length);
				writer.Write(status);
				writer.Write(link);
				writer.Write(timestamp);
				writer.Write(xmitTime);
				writer.Write(port.TraceMemory.Count);
				writer.Write(payload);
				port.TraceMemory.Add(record.ToArray());
				port.TraceBytes += payload.Length;
				counter = ++port.Counter1;
				percent = port.PercentFull;
			}
			RaiseStatus(portHandle, EPCIEAnalyzerStatus.PCIE_ANALYZER_PERCENT_FULL, percent);
			RaiseStatus(portHandle, EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER1, counter);
		}

		/// <summary>Packet numbers in the trace memory: first, and one past the last.</summary>
		public void PacketRangeGet(int portHandle, out int pFirst, out int pLast)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				pFirst = 0;
				pLast = port.TraceMemory.Count;
			}
		}

		public int PacketPointerNew(int portHandle)
		{
			Port port = PortOf(portHandle);
			lock (pointers)
			{
				int ptr = nextPointer++;
				pointers[ptr] = new int[] { 0 };
				pointerPorts[ptr] = port;
				return ptr;
			}
		}

		public void PacketPointerDelete(int ptr)
		{
			lock (pointers)
			{
				if (!pointers.Remove(ptr))
					throw new COMException("No packet pointer " + ptr, ControllerServer.E_INVALIDARG);
				pointerPorts.Remove(ptr);
			}
		}

		public void GotoFirstPacket(int ptr)
		{
			Pointer(ptr)[0] = 0;
		}

		/// <summary>Reads the packet at the pointer and moves the pointer to the next one.</summary>
		public void PacketGet(int ptr, out uint pStatus, out byte pLinkNum, out uint pTimeLo, out int pTimeHi, out uint pDuration, out int pPacketNum, ref int pCount, out Array packetData)
		{
			int[] position = Pointer(ptr);
			Port port;
			lock (pointers)
				port = pointerPorts[ptr];
			byte[] record;
			lock (port)
			{
				if (position[0] >= port.TraceMemory.Count)
					throw new COMException("No more packets", ControllerServer.E_FAIL);
				record = port.TraceMemory[position[0]++];
			}
			int length = BitConverter.ToUInt16(record, 0);
			pStatus = BitConverter.ToUInt32(record, 2);
			pLinkNum = record[6];
			long time = BitConverter.ToInt64(record, 7);
			pTimeLo = (uint)time;
			pTimeHi = (int)(time >> 32);
			pDuration = BitConverter.ToUInt32(record, 15);
			pPacketNum = BitConverter.ToInt32(record, 19);
			byte[] data = new byte[length];
			Array.Copy(record, 23, data, 0, length);
			pCount = length;
			packetData = data;
		}

		/// <summary>
		/// Hands out the records from the pointer on, up to RecordsPerChunk, and moves the pointer
		/// past them; at the end of the trace memory an empty array.
		/// </summary>
		public void PacketGetMultiple(int ptr, out Array packetData)
		{
			int[] position = Pointer(ptr);
			Port port;
			lock (pointers)
				port = pointerPorts[ptr];
			MemoryStream chunk = new MemoryStream();
			lock (port)
			{
				for (int i = 0; i < RecordsPerChunk && position[0] < port.TraceMemory.Count; i++)
				{
					byte[] record = port.TraceMemory[position[0]++];
					chunk.Write(record, 0, record.Length);
				}
			}
			packetData = chunk.ToArray();
		}

		private int[] Pointer(int ptr)
		{
			lock (pointers)
			{
				int[] position;
				if (!pointers.TryGetValue(ptr, out position))
					throw new COMException("No packet pointer " + ptr, ControllerServer.E_INVALIDARG);
				return position;
			}
		}

		public void GotoTriggerPacket(int ptr) { throw ControllerServer.Unsupported(); }

		#endregion
	}
}

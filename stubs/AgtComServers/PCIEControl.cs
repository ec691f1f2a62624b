// Stand-in for the COM servers of the instrument's controller PC: the control object of a
// session's PCI Express ports (handed out as "AgtPCIEControl").
using System;
using System.Runtime.InteropServices;
using AgtPCIE;

namespace AgtComServers
{
	/// <summary>
	/// Software packages, FPGA and module information and the probe board of the session's ports.
	/// No analyzer software package is installed on this instrument, and none can be installed
	/// here: SWPackageCheck answers 0 (not installed) for every port and package, unless a test has
	/// put the package into ControllerServer.InstalledPackages.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class PCIEControl : AgtPCIEControl
	{
		private readonly TestSession session;

		internal PCIEControl(TestSession session)
		{
			this.session = session;
		}

		private Port PortOf(int portHandle)
		{
			Port port = ControllerServer.Port(portHandle);
			if (port.Session != session)
				throw new COMException("Port " + portHandle + " is not in session " + session.Handle, ControllerServer.E_INVALIDARG);
			return port;
		}

		public int SWPackageCheck(int portHandle, string package)
		{
			Port port = PortOf(portHandle);
			lock (ControllerServer.Lock)
				return ControllerServer.InstalledPackages.Contains(port.Module + "/" + port.PortNumber + " " + package) ? 1 : 0;
		}

		/// <summary>A licence key cannot be checked here, so every installation is refused.</summary>
		public void SWPackageInstall(int portHandle, string package, string licenseKey)
		{
			Port port = PortOf(portHandle);
			lock (port)
				port.LastError = "The licence key for software package " + package + " is not valid for this module";
			throw new COMException(port.LastError, ControllerServer.E_FAIL);
		}

		public string LastErrorGet(int portHandle)
		{
			Port port = PortOf(portHandle);
			lock (port)
				return port.LastError;
		}

		public int FPGAInfoGet(int portHandle, int fpgaNum, EPCIEFPGAInfo info)
		{
			PortOf(portHandle);
			if (fpgaNum < 0 || fpgaNum >= ControllerServer.FpgaType.Length)
				throw new COMException("No FPGA " + fpgaNum, ControllerServer.E_INVALIDARG);
			switch (info)
			{
				case EPCIEFPGAInfo.PCIE_FPGA_INFO_TYPE:
					return ControllerServer.FpgaType[fpgaNum];
				case EPCIEFPGAInfo.PCIE_FPGA_INFO_VERSION_NUM:
					return ControllerServer.FpgaVersion[fpgaNum];
			}
			throw new COMException("No FPGA information " + info, ControllerServer.E_INVALIDARG);
		}

		public int ModuleInfoGet(int portHandle, EPCIEModuleInfo info)
		{
			PortOf(portHandle);
			if (info == EPCIEModuleInfo.PCIE_MODULE_INFO_MAXIMUM_LINKWIDTH_SUPPORTED)
				return ControllerServer.MaxLinkWidth;
			throw new COMException("No module information " + info, ControllerServer.E_INVALIDARG);
		}

		public int ProbeBoardRead(int portHandle, EPCIEProbeBoard prop)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				int value;
				if (!port.ProbeBoard.TryGetValue(prop, out value))
					throw new COMException("No probe board setting " + prop, ControllerServer.E_INVALIDARG);
				return value;
			}
		}

		public void ProbeBoardWrite(int portHandle, EPCIEProbeBoard prop, int val)
		{
			Port port = PortOf(portHandle);
			lock (port)
			{
				if (!port.ProbeBoard.ContainsKey(prop))
					throw new COMException("No probe board setting " + prop, ControllerServer.E_INVALIDARG);
				port.ProbeBoard[prop] = val;
			}
		}

		public void RegWrite(int portHandle, int address, int size, int val) { throw ControllerServer.Unsupported(); }

		public int RegRead(int portHandle, int address, int size) { throw ControllerServer.Unsupported(); }

		public void MemRead(int portHandle, int address, int numBytes, ref int pCount, out Array psaMemoryData) { throw ControllerServer.Unsupported(); }

		public void MemWrite(int portHandle, int address, int numBytes, ref Array psaMemoryData) { throw ControllerServer.Unsupported(); }

		public void FpgaBlockWrite(int portHandle, int fpgaId, int offset, int numBytes, ref Array psaMemoryData) { throw ControllerServer.Unsupported(); }

		public void FpgaBlockRead(int portHandle, int fpgaId, int offset, int numBytes, ref int pCount, out Array psaMemoryData) { throw ControllerServer.Unsupported(); }

		public void FpgaFifoRead(int portHandle, int fpgaId, int offset, int fifoWidth, int numVectors, ref int pCount, out Array psaMemoryData) { throw ControllerServer.Unsupported(); }

		public int ProbeBoardIDRead(int portHandle) { throw ControllerServer.Unsupported(); }

		public void ProbeBoardModeWrite(int portHandle, int modeVal) { throw ControllerServer.Unsupported(); }

		public int ProbeBoardModeRead(int portHandle) { throw ControllerServer.Unsupported(); }
	}
}

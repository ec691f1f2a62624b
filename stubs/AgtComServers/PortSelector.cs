// Stand-in for the COM servers of the instrument's controller PC: a session's port selector.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AgtSession;

namespace AgtComServers
{
	/// <summary>
	/// Adds the instrument's ports to its session, lists, describes and removes them. A port
	/// belongs to one session at a time.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class PortSelector : AgtPortSelector
	{
		private readonly TestSession session;

		internal PortSelector(TestSession session)
		{
			this.session = session;
		}

		public event PortHandleHandler PortAdded;

		public event PortHandleCallback PortRemoved;

		public event StartupMessageHandler ApplicationStartup;

		public void ListModules(ref int Count, ref Array ModuleNumbers)
		{
			ModuleNumbers = Enumerable.Range(1, ControllerServer.ModuleCount).ToArray();
			Count = ModuleNumbers.Length;
		}

		public int GetLastModule()
		{
			return ControllerServer.ModuleCount;
		}

		public string GetModuleName(int ModuleNumber)
		{
			CheckModule(ModuleNumber);
			return "PCI Express analyzer module " + ModuleNumber;
		}

		public int IsModuleSynchronized(int ModuleNumber)
		{
			CheckModule(ModuleNumber);
			return 1;
		}

		public string GetPortLabel(int ModuleNumber, int PortNumber)
		{
			CheckPort(ModuleNumber, PortNumber);
			return ModuleNumber + "/" + PortNumber;
		}

		public string GetPortName(int ModuleNumber, int PortNumber)
		{
			CheckPort(ModuleNumber, PortNumber);
			return "Port " + PortNumber;
		}

		/// <summary>Adds module/port to this session; refused while another session holds it.</summary>
		public int AddPort(int ModuleNumber, int PortNumber)
		{
			CheckPort(ModuleNumber, PortNumber);
			Port port;
			lock (ControllerServer.Lock)
			{
				if (ControllerServer.Ports.Values.Any(p => p.Module == ModuleNumber && p.PortNumber == PortNumber))
					throw new COMException("Port " + ModuleNumber + "/" + PortNumber + " is in use", ControllerServer.E_FAIL);
				port = new Port(ControllerServer.NewPortHandle(), ModuleNumber, PortNumber, session);
				ControllerServer.Ports[port.Handle] = port;
				session.PortHandles.Add(port.Handle);
			}
			if (PortAdded != null)
				PortAdded(port.Handle);
			return port.Handle;
		}

		public void RemovePort(int PortHandle)
		{
			lock (ControllerServer.Lock)
			{
				if (!session.PortHandles.Remove(PortHandle))
					throw new COMException("Port " + PortHandle + " is not in session " + session.Handle, ControllerServer.E_INVALIDARG);
				ControllerServer.Ports.Remove(PortHandle);
			}
			if (PortRemoved != null)
				PortRemoved(PortHandle);
		}

		public void ListPorts(ref int Count, ref Array PortHandles)
		{
			lock (ControllerServer.Lock)
				PortHandles = session.PortHandles.ToArray();
			Count = PortHandles.Length;
		}

		public int FindPortHandle(int ModuleNumber, int PortNumber)
		{
			lock (ControllerServer.Lock)
				foreach (int handle in session.PortHandles)
					if (ControllerServer.Ports[handle].Module == ModuleNumber && ControllerServer.Ports[handle].PortNumber == PortNumber)
						return handle;
			throw new COMException("Port " + ModuleNumber + "/" + PortNumber + " is not in session " + session.Handle, ControllerServer.E_INVALIDARG);
		}

		public void GetPortDetails(int PortHandle, out int pModuleNumber, out int pPortNumber)
		{
			Port port = ControllerServer.Port(PortHandle);
			pModuleNumber = port.Module;
			pPortNumber = port.PortNumber;
		}

		public string GetPortLabelFromHandle(int PortHandle)
		{
			Port port = ControllerServer.Port(PortHandle);
			return port.Module + "/" + port.PortNumber;
		}

		public void ListPortsInModule(int ModuleNumber, ref int Count, ref Array PortHandles)
		{
			CheckModule(ModuleNumber);
			lock (ControllerServer.Lock)
				PortHandles = session.PortHandles.Where(h => ControllerServer.Ports[h].Module == ModuleNumber).ToArray();
			Count = PortHandles.Length;
		}

		private static void CheckModule(int module)
		{
			if (module < 1 || module > ControllerServer.ModuleCount)
				throw new COMException("No module " + module, ControllerServer.E_INVALIDARG);
		}

		private static void CheckPort(int module, int port)
		{
			CheckModule(module);
			if (port < 0 || port >= ControllerServer.PortsPerModule)
				throw new COMException("Module " + module + " has no port " + port, ControllerServer.E_INVALIDARG);
		}

		int AgtSession.IAgtPortSelector.IsChassisBlade(int ModuleNumber) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetChassisNumber(int ModuleNumber) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetChassisSlotNumber(int ModuleNumber) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.ListModuleTypes(int ModuleNumber, ref int Count, ref Array ModuleTypes) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetModuleLimit() { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.IsModuleSupported(int ModuleNumber) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.ListSessionModuleTypes(int ModuleNumber, ref int Count, ref Array ModuleTypes) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetModuleLock(int ModuleNumber) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetChassisUpstreamLock(int ChassisNumber) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetChassisDownstreamLock(int ChassisNumber) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.GetLockedModuleList(ref int Count, ref Array ModuleNumbers) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.GetLockedModules(ref int pFirstModule, ref int pLastModule) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.ListRequiredModules(int SelectedCount, ref Array SelectedModules, ref int RequiredCount, ref Array RequiredModules) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.ListUnavailableModules(int SelectedCount, ref Array SelectedModules, ref int UnavailableCount, ref Array UnavailableModules) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.AddPorts(int LabelCount, ref Array PortLabels, ref int pHandleCount, ref Array PortHandles) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.AddNamedPort(string ModuleName, string PortName) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.AddPortsWithLock(int LabelCount, ref Array PortLabels, int ModuleCount, ref Array ModuleNumbers, ref int pHandleCount, ref Array PortHandles) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.RemovePorts(int PortCount, ref Array PortHandles) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.FindPortHandleFromLabel(string portLabel) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.IsDummyPort(int PortHandle) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.GetTcpPort(int PortHandle) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.GetDPacketServerAddress(int PortHandle, out uint pIpAddress, out uint pPortNumber, out uint pPortIndex) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.SetPortComment(int PortHandle, string portComment) { throw ControllerServer.Unsupported(); }

		string AgtSession.IAgtPortSelector.GetPortComment(int PortHandle) { throw ControllerServer.Unsupported(); }

		int AgtSession.IAgtPortSelector.AddGroup(int Count, ref Array PortHandles) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.RemoveGroup(int GroupHandle) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.ListGroups(ref int Count, ref Array GroupHandles) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.ListPortsInGroup(int GroupHandle, ref int Count, ref Array PortHandles) { throw ControllerServer.Unsupported(); }

		void AgtSession.IAgtPortSelector.RemoveModule(int ModuleNumber) { throw ControllerServer.Unsupported(); }
	}
}

// Stand-in for the COM servers of the instrument's controller PC: a test session, which hands
// out the port selector, the analyzer and the control object by name.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TaldeTec;

namespace AgtComServers
{
	/// <summary>
	/// An open session: its type, label, GUI connections, ports and the objects it hands out.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class TestSession : IAgtTestSession
	{
		public readonly int Handle;

		public readonly string Type;

		public string Label = "";

		internal readonly Dictionary<string, int> GuiConnections = new Dictionary<string, int>();

		internal readonly List<int> PortHandles = new List<int>();

		public readonly PortSelector PortSelector;

		public readonly PCIEAnalyzer Analyzer;

		public readonly PCIEControl Control;

		internal TestSession(int handle, string type)
		{
			Handle = handle;
			Type = type;
			PortSelector = new PortSelector(this);
			Analyzer = new PCIEAnalyzer(this);
			Control = new PCIEControl(this);
		}

		private static readonly string[] InterfaceNames = { "AgtPortSelector", "AgtPCIEAnalyzer", "AgtPCIEControl" };

		public object GetInterfaceByName(string InterfaceName)
		{
			switch (InterfaceName)
			{
				case "AgtPortSelector":
					return PortSelector;
				case "AgtPCIEAnalyzer":
					return Analyzer;
				case "AgtPCIEControl":
					return Control;
			}
			throw new COMException("Session " + Handle + " has no interface " + InterfaceName, ControllerServer.E_INVALIDARG);
		}

		public void ListInterfaces(ref int Count, ref Array pInterfaceNames)
		{
			pInterfaceNames = (string[])InterfaceNames.Clone();
			Count = pInterfaceNames.Length;
		}

		/// <summary>Ends the session: its ports go back to the instrument.</summary>
		public void CloseSession()
		{
			lock (ControllerServer.Lock)
			{
				foreach (int port in PortHandles)
					ControllerServer.Ports.Remove(port);
				PortHandles.Clear();
				ControllerServer.Sessions.Remove(Handle);
			}
		}

		public void CloseSessionForce()
		{
			CloseSession();
		}

		public int GetHandle()
		{
			return Handle;
		}

		string IAgtTestSession.GetType()
		{
			return Type;
		}

		public string GetSessionLabel(int SessionHandle)
		{
			return ControllerServer.Session(SessionHandle).Label;
		}

		public int GetNumPorts()
		{
			lock (ControllerServer.Lock)
				return PortHandles.Count;
		}

		int TaldeTec.IAgtTestSession.GetListeningPort() { throw ControllerServer.Unsupported(); }

		string TaldeTec.IAgtTestSession.GetErrorMessage(int ErrorCode) { throw ControllerServer.Unsupported(); }

		string TaldeTec.IAgtTestSession.GetLastErrorMessage(int ErrorCode) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListSaveableInterfaces(ref int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListDependencies(string InterfaceName, ref int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListAllDependencies(string InterfaceName, ref int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.GetSaveableInterfaceDescription(string InterfaceName, ref string pDescription) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.SaveInterfaces(string Filename, int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.SaveSession(string Filename) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.RestoreSession(string Filename) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListSavedInterfaces(string Filename, ref int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.RestoreInterfaces(string Filename, int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ResetSession() { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ResetInterfaces(int Count, ref Array InterfaceNames) { throw ControllerServer.Unsupported(); }

		int TaldeTec.IAgtTestSession.IsPluginEnabled(string PluginType) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.GetSavedPorts(string Filename, ref int Count, ref Array PortHandles) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.RestoreSessionOnPorts(string Filename, int Count, ref Array PortNames) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListSavedPorts(string Filename, ref int pCount, ref Array psaPortLabels) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListSavedPortTypes(string Filename, ref int pCount, ref Array psaPortTypes) { throw ControllerServer.Unsupported(); }

		void TaldeTec.IAgtTestSession.ListSavedPortComments(string Filename, ref int pCount, ref Array psaPortComments) { throw ControllerServer.Unsupported(); }

		string TaldeTec.IAgtTestSession.GetSavedPortType(string Filename, string portLabel) { throw ControllerServer.Unsupported(); }

		string TaldeTec.IAgtTestSession.GetSavedPortComment(string Filename, string portLabel) { throw ControllerServer.Unsupported(); }
	}
}

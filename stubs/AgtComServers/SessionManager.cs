// Stand-in for the COM servers of the instrument's controller PC: the session manager
// (ProgID Agt.AgtSessionManager).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TaldeTec;

namespace AgtComServers
{
	/// <summary>
	/// Opens, lists, labels and closes sessions and counts the GUI connections to each.
	/// </summary>
	[ProgId("Agt.AgtSessionManager")]
	[ClassInterface(ClassInterfaceType.None)]
	public class SessionManager : AgtSessionManager
	{
		public event SessionHandleHandler SessionOpened;

		public event SessionHandleNotifier SessionClosed;

		public event SessionHandleListener SessionLabelChanged;

		public event PendingSessionClosedHandler SessionManagerBeingDestroyed;

		public event SessionHandleCallback Connection;

		public event FatalSessionErrorHandler SessionDying;

		public event GuiConnectionLimitHandler MaxGuiConnectionsChanged;

		public int OpenSession(string SessionType, EAgtSessionMode Mode)
		{
			if (Array.IndexOf(ControllerServer.SessionTypes, SessionType) < 0)
				throw new COMException("Unknown session type " + SessionType, ControllerServer.E_INVALIDARG);
			TestSession session;
			lock (ControllerServer.Lock)
			{
				session = new TestSession(ControllerServer.NewSessionHandle(), SessionType);
				ControllerServer.Sessions[session.Handle] = session;
			}
			if (SessionOpened != null)
				SessionOpened(session.Handle);
			return session.Handle;
		}

		public void CloseSession(int SessionHandle)
		{
			ControllerServer.Session(SessionHandle).CloseSession();
			if (SessionClosed != null)
				SessionClosed(SessionHandle);
		}

		public void KillSession(int SessionHandle)
		{
			CloseSession(SessionHandle);
		}

		public void ListSessionTypes(ref int Count, ref Array SessionTypes)
		{
			SessionTypes = (string[])ControllerServer.SessionTypes.Clone();
			Count = SessionTypes.Length;
		}

		public void ListOpenSessions(ref int Count, ref Array SessionHandles)
		{
			lock (ControllerServer.Lock)
				SessionHandles = ControllerServer.Sessions.Keys.OrderBy(h => h).ToArray();
			Count = SessionHandles.Length;
		}

		public void ListOpenSessionsByType(string SessionType, ref int Count, ref Array SessionHandles)
		{
			lock (ControllerServer.Lock)
				SessionHandles = ControllerServer.Sessions.Values.Where(s => s.Type == SessionType).Select(s => s.Handle).OrderBy(h => h).ToArray();
			Count = SessionHandles.Length;
		}

		public string GetSessionType(int SessionHandle)
		{
			return ControllerServer.Session(SessionHandle).Type;
		}

		public IAgtTestSession GetSessionInterface(int SessionHandle)
		{
			return ControllerServer.Session(SessionHandle);
		}

		public void SetSessionLabel(int SessionHandle, string SessionLabel)
		{
			ControllerServer.Session(SessionHandle).Label = SessionLabel;
			if (SessionLabelChanged != null)
				SessionLabelChanged(SessionHandle);
		}

		public string GetSessionLabel(int SessionHandle)
		{
			return ControllerServer.Session(SessionHandle).Label;
		}

		/// <summary>Refuses with a COMException when the session's GUI slots of that type are full.</summary>
		public void ConnectGui(int SessionHandle, string GuiType)
		{
			TestSession session = ControllerServer.Session(SessionHandle);
			lock (ControllerServer.Lock)
			{
				if (GetNumGuiConnections(SessionHandle, GuiType) >= GetMaxGuiConnections(GuiType))
					throw new COMException("No more " + GuiType + " connections allowed to session " + SessionHandle, ControllerServer.E_FAIL);
				session.GuiConnections[GuiType] = GetNumGuiConnections(SessionHandle, GuiType) + 1;
			}
			if (Connection != null)
				Connection(SessionHandle);
		}

		public void DisconnectGui(int SessionHandle, string GuiType)
		{
			TestSession session = ControllerServer.Session(SessionHandle);
			lock (ControllerServer.Lock)
			{
				int num = GetNumGuiConnections(SessionHandle, GuiType);
				if (num == 0)
					throw new COMException("No " + GuiType + " connected to session " + SessionHandle, ControllerServer.E_FAIL);
				session.GuiConnections[GuiType] = num - 1;
			}
		}

		public int IsGuiConnectionAllowed(int SessionHandle, string GuiType)
		{
			return GetNumGuiConnections(SessionHandle, GuiType) < GetMaxGuiConnections(GuiType) ? 1 : 0;
		}

		public void ListSessionPorts(int SessionHandle, ref int Count, ref Array PortHandles)
		{
			TestSession session = ControllerServer.Session(SessionHandle);
			lock (ControllerServer.Lock)
				PortHandles = session.PortHandles.ToArray();
			Count = PortHandles.Length;
		}

		public void GetSessionPortDetails(int SessionHandle, int PortHandle, ref int pModuleNumber, ref int pPortNumber)
		{
			ControllerServer.Session(SessionHandle).PortSelector.GetPortDetails(PortHandle, out pModuleNumber, out pPortNumber);
		}

		public int GetNumGuiConnections(int SessionHandle, string GuiType)
		{
			int num;
			lock (ControllerServer.Lock)
				return ControllerServer.Session(SessionHandle).GuiConnections.TryGetValue(GuiType, out num) ? num : 0;
		}

		/// <summary>One GUI of a type per session unless SetMaxGuiConnections says otherwise.</summary>
		public int GetMaxGuiConnections(string GuiType)
		{
			int max;
			lock (ControllerServer.Lock)
				return ControllerServer.MaxGuiConnections.TryGetValue(GuiType, out max) ? max : 1;
		}

		public void SetMaxGuiConnections(string GuiType, int MaxGuiSessions)
		{
			lock (ControllerServer.Lock)
				ControllerServer.MaxGuiConnections[GuiType] = MaxGuiSessions;
			if (MaxGuiConnectionsChanged != null)
				MaxGuiConnectionsChanged(GuiType, MaxGuiSessions);
		}

		public int GetSessionPort(int SessionHandle) { throw ControllerServer.Unsupported(); }

		public int GetSessionPid(int SessionHandle) { throw ControllerServer.Unsupported(); }

		public void PendingSessionClosed() { throw ControllerServer.Unsupported(); }

		public void FatalSessionError(int SessionHandle, string Message) { throw ControllerServer.Unsupported(); }

		public string GetErrorMessage(int ErrorCode) { throw ControllerServer.Unsupported(); }

		public string GetLastErrorMessage(int ErrorCode) { throw ControllerServer.Unsupported(); }

		public void GetSessionPortSubinterfaces(int SessionHandle, int PortHandle, ref int pPortSubinterfaces) { throw ControllerServer.Unsupported(); }

		public void GetDPacketAddress(int SessionHandle, int PortHandle, out uint pIpAddress, out uint pPortNumber, out uint pPortIndex) { throw ControllerServer.Unsupported(); }

		public object GetInterfaceByName(string InterfaceName) { throw ControllerServer.Unsupported(); }

		public void ListInterfaces(ref int Count, ref Array pInterfaceNames) { throw ControllerServer.Unsupported(); }
	}
}

// Stand-in for the COM servers of the instrument's controller PC (session manager, host manager,
// port selector, PCI Express analyzer and its control object): the state their server process holds.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// only the tests reach the internal members, e.g. InstalledPackages
[assembly: InternalsVisibleTo("Tests")]

namespace AgtComServers
{
	/// <summary>
	/// What the controller's servers share: the instrument's modules, the open sessions and the ports
	/// added to them. One per process, as the server process it stands in for holds them.
	/// </summary>
	public static class ControllerServer
	{
		#region the instrument this stand-in describes

		/// <summary>Controller software version (four dot parts).</summary>
		public const string Version = "2.0.3.1";

		public const int ModuleCount = 2;

		/// <summary>Port numbers of a module run from 0.</summary>
		public const int PortsPerModule = 2;

		/// <summary>Lanes of each module's analyzer.</summary>
		public const int MaxLinkWidth = 8;

		/// <summary>Per FPGA: type, and version as major in bits 8-23, minor in bits 0-7.</summary>
		public static readonly int[] FpgaType = { 1, 2 };

		public static readonly int[] FpgaVersion = { (3 << 8) | 2, (1 << 8) | 5 };

		public static readonly string[] SessionTypes = { "PCIEAnalyzer", "PCIEExerciserToDownstream", "PCIEExerciserToUpstream" };

		#endregion

		public const int E_FAIL = unchecked((int)0x80004005);

		public const int E_NOTIMPL = unchecked((int)0x80004001);

		public const int E_INVALIDARG = unchecked((int)0x80070057);

		internal static readonly object Lock = new object();

		internal static readonly Dictionary<int, TestSession> Sessions = new Dictionary<int, TestSession>();

		internal static readonly Dictionary<int, Port> Ports = new Dictionary<int, Port>();

		internal static readonly Dictionary<string, int> MaxGuiConnections = new Dictionary<string, int>();

		/// <summary>
		/// Software packages SWPackageCheck answers as installed, each as "module/port package".
		/// Empty, and filled by no start, argument or setting of the program: only a test's own
		/// call adds to it.
		/// </summary>
		internal static readonly HashSet<string> InstalledPackages = new HashSet<string>();

		private static int nextSession = 1;

		private static int nextPort = 1;

		/// <summary>
		/// The controller comes up with one analyzer session open (handle 1, no ports yet), as
		/// another client left it, so a GUI started with "host 1" can attach to it.
		/// </summary>
		static ControllerServer()
		{
			TestSession first = new TestSession(NewSessionHandle(), SessionTypes[0]);
			Sessions[first.Handle] = first;
		}

		internal static int NewSessionHandle()
		{
			return nextSession++;
		}

		internal static int NewPortHandle()
		{
			return nextPort++;
		}

		internal static TestSession Session(int handle)
		{
			lock (Lock)
			{
				TestSession s;
				if (!Sessions.TryGetValue(handle, out s))
					throw new COMException("No open session " + handle, E_INVALIDARG);
				return s;
			}
		}

		internal static Port Port(int handle)
		{
			lock (Lock)
			{
				Port p;
				if (!Ports.TryGetValue(handle, out p))
					throw new COMException("No port with handle " + handle, E_INVALIDARG);
				return p;
			}
		}

		/// <summary>What the servers answer for a call this stand-in does not carry out.</summary>
		internal static COMException Unsupported()
		{
			return new COMException("Not supported by the stand-in controller", E_NOTIMPL);
		}
	}
}

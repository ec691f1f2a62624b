// Stand-in for the COM servers of the instrument's controller PC: the host manager
// (ProgID Agt.AgtHostManager).
using System;
using System.Runtime.InteropServices;
using TaldeTec;

namespace AgtComServers
{
	/// <summary>
	/// Tells the controller's name and software version.
	/// </summary>
	[ProgId("Agt.AgtHostManager")]
	[ClassInterface(ClassInterfaceType.None)]
	public class HostManager : AgtHostManager
	{
		public void GetVersion(out string pVersion)
		{
			pVersion = ControllerServer.Version;
		}

		public void GetHostInfo(out string HostName, out string HostId)
		{
			HostName = Environment.MachineName;
			HostId = Environment.MachineName;
		}

		public void GetListOfDirectories(string Path, string Pattern, ref int Count, ref Array Directories) { throw ControllerServer.Unsupported(); }

		public void GetListOfFiles(string Path, string Pattern, ref int Count, ref Array Files) { throw ControllerServer.Unsupported(); }

		public void GetRootDirectory(out string Path) { throw ControllerServer.Unsupported(); }
	}
}

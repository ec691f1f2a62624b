using System;
using System.Runtime.InteropServices;

namespace TaldeTec
{
	/// <summary>
	/// Coclass interface of the session manager (ProgID "Agt.AgtSessionManager"): the default
	/// interface ISessionManager with the events of ISessionManagerEvents.
	/// </summary>
	[ComImport]
	[Guid("0EA803ED-3F04-11D3-AD93-0060B0EB18B4")]
	[CoClass(typeof(SessionManagerClass))]
	public interface AgtSessionManager : ISessionManager, ISessionManagerEvents
	{
	}
}

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Event interface of the port selector: one event per method of its source interface
/// IApplicationEvents.
/// </summary>
[ComVisible(false)]
public interface IPortSelectorEvents
{
	event PortHandleHandler PortAdded;

	event PortHandleCallback PortRemoved;

	event StartupMessageHandler ApplicationStartup;
}

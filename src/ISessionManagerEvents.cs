using System;
using System.Runtime.InteropServices;

/// <summary>
/// Event interface of the session manager: one event per method of its source interface
/// TaldeTec.ISessionManagerEvents2.
/// </summary>
[ComVisible(false)]
public interface ISessionManagerEvents
{
	event SessionHandleHandler SessionOpened;

	event SessionHandleNotifier SessionClosed;

	event SessionHandleListener SessionLabelChanged;

	event PendingSessionClosedHandler SessionManagerBeingDestroyed;

	event SessionHandleCallback Connection;

	event FatalSessionErrorHandler SessionDying;

	event GuiConnectionLimitHandler MaxGuiConnectionsChanged;
}

/*
 * Receives session-manager notifications through ISessionManagerEvents2 and passes each one to a
 * public delegate field, so callers subscribe by assigning those fields. A notification whose
 * field is null is dropped, and nothing is returned to the sender.
 */
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed class SessionEventHub : ISessionManagerEvents2
{
	/// <summary>
	/// The constructor is internal, so only code in this assembly creates hubs. Every handler
	/// starts unset and Cookie starts at zero.
	/// </summary>
	internal SessionEventHub()
	{
		this.MaxGuiConnectionsHandler = null;
		this.SessionDyingHandler = null;
		this.ConnectionHandler = null;
		this.SessionManagerBeingDestroyedHandler = null;
		this.SessionLabelChangedHandler = null;
		this.SessionClosedHandler = null;
		this.SessionOpenedHandler = null;
		Cookie = 0;
	}

	/// <summary>
	/// Each event method checks its own field and forwards the arguments unchanged and in the same
	/// order.
	/// </summary>
	public void MaxGuiConnectionsChanged(string name, int maxConnections)
	{
		if (this.MaxGuiConnectionsHandler != null)
		{
			this.MaxGuiConnectionsHandler(name, maxConnections);
		}
	}

	public void SessionDying(int sessionHandle, string reason)
	{
		if (this.SessionDyingHandler != null)
		{
			this.SessionDyingHandler(sessionHandle, reason);
		}
	}

	public void Connection(int sessionHandle)
	{
		if (this.ConnectionHandler != null)
		{
			this.ConnectionHandler(sessionHandle);
		}
	}

	public void SessionManagerBeingDestroyed()
	{
		if (this.SessionManagerBeingDestroyedHandler != null)
		{
			this.SessionManagerBeingDestroyedHandler();
		}
	}

	public void SessionLabelChanged(int sessionHandle)
	{
		if (this.SessionLabelChangedHandler != null)
		{
			this.SessionLabelChangedHandler(sessionHandle);
		}
	}

	public void SessionClosed(int sessionHandle)
	{
		if (this.SessionClosedHandler != null)
		{
			this.SessionClosedHandler(sessionHandle);
		}
	}

	public void SessionOpened(int sessionHandle)
	{
		if (this.SessionOpenedHandler != null)
		{
			this.SessionOpenedHandler(sessionHandle);
		}
	}

	public GuiConnectionLimitHandler MaxGuiConnectionsHandler;

	public FatalSessionErrorHandler SessionDyingHandler;

	public SessionHandleCallback ConnectionHandler;

	public PendingSessionClosedHandler SessionManagerBeingDestroyedHandler;

	public SessionHandleListener SessionLabelChangedHandler;

	public SessionHandleNotifier SessionClosedHandler;

	public SessionHandleHandler SessionOpenedHandler;

	/// <summary>
	/// A public integer that this class never reads or changes after construction.
	/// </summary>
	public int Cookie;
}

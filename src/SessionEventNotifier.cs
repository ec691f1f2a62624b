/*
 * Bridges seven session-manager events from one COM connection point to .NET delegates, advising a
 * separate SessionEventHub sink for each handler. The constructor keeps the container, and the
 * first add calls Init to find the connection point and create the hub list. Each add Advises a
 * fresh hub that carries one handler and its cookie. Each remove finds the first hub with an equal
 * handler, Unadvises it and drops it. All seven events share the connection point and list under
 * lock(this), and both are released when the last hub goes or on Dispose.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class SessionEventNotifier : ISessionManagerEvents, IDisposable
{
	private UCOMIConnectionPointContainer m_ConnectionPointContainer = null;
	/// <summary>
	/// Holds one hub for each successful add, whatever the event; it is created and cleared
	/// together with m_ConnectionPoint, so it is non-null whenever the connection point is.
	/// </summary>
	private System.Collections.ArrayList m_aEventSinkHelpers = null;
	private UCOMIConnectionPoint m_ConnectionPoint = null;
	/// <summary>
	/// If FindConnectionPoint throws, m_ConnectionPoint stays null and the next add attempts the
	/// lookup again.
	/// </summary>
	private void Init()
	{
		UCOMIConnectionPoint tmp = null;
		Guid guid_tmp = new Guid(new byte[]{ 27, 242, 222, 167, 161, 81, 210, 17, 138, 226, 0, 96, 176, 103, 165, 124 });
		m_ConnectionPointContainer.FindConnectionPoint(ref guid_tmp, out tmp);
		m_ConnectionPoint = tmp;
		m_aEventSinkHelpers = new System.Collections.ArrayList();
	}
	#region ISessionManagerEvents Members
	public void add_MaxGuiConnectionsChanged(GuiConnectionLimitHandler Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			// Because each subscription gets its own hub and cookie, removing one handler
			// unadvises only that sink and leaves the others connected.
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			// The matching remove passes the Advise cookie back to Unadvise.
			tmp.Cookie = cookie;
			tmp.MaxGuiConnectionsHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_MaxGuiConnectionsChanged(GuiConnectionLimitHandler Handler)
	{
		lock (this)
		{
			// A null list means nothing is subscribed, which gives zero iterations, so removing an
			// unknown handler does nothing.
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				// Delegate Equals matches on method and target; if the same handler was added
				// twice, each remove call drops only the first matching hub.
				if (tmp.MaxGuiConnectionsHandler != null &&
					tmp.MaxGuiConnectionsHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					// helper_count was read before RemoveAt, so 1 means the list just became
					// empty; with two hubs stored, removing one keeps the connection point for the
					// other.
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_SessionDying(FatalSessionErrorHandler Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			// If Advise throws, the hub is never added, so the list is unchanged.
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.SessionDyingHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_SessionDying(FatalSessionErrorHandler Handler)
	{
		lock (this)
		{
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				// Only hubs created by add_SessionDying set this field; hubs for other events have
				// it null and the null check skips them.
				if (tmp.SessionDyingHandler != null &&
					tmp.SessionDyingHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_Connection(SessionHandleCallback Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			// A null handler still Advises a hub, but no remove can match it because of the null
			// check, so only Dispose unadvises it.
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.ConnectionHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_Connection(SessionHandleCallback Handler)
	{
		lock (this)
		{
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				// RemoveAt inside the loop is workable only because break follows at once;
				// continuing would index past the shortened list.
				if (tmp.ConnectionHandler != null &&
					tmp.ConnectionHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_SessionManagerBeingDestroyed(
		PendingSessionClosedHandler Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.SessionManagerBeingDestroyedHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_SessionManagerBeingDestroyed(
		PendingSessionClosedHandler Handler)
	{
		lock (this)
		{
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				if (tmp.SessionManagerBeingDestroyedHandler != null &&
					tmp.SessionManagerBeingDestroyedHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					// Unadvise runs before the release, so the last cookie goes back to the
					// connection point while the reference is still held.
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_SessionLabelChanged(SessionHandleListener Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.SessionLabelChangedHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_SessionLabelChanged(SessionHandleListener Handler)
	{
		lock (this)
		{
			// Passing null here removes nothing, since Equals(null) on a stored delegate is false.
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				if (tmp.SessionLabelChangedHandler != null &&
					tmp.SessionLabelChangedHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_SessionClosed(SessionHandleNotifier Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.SessionClosedHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_SessionClosed(SessionHandleNotifier Handler)
	{
		lock (this)
		{
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				if (tmp.SessionClosedHandler != null &&
					tmp.SessionClosedHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_SessionOpened(SessionHandleHandler Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			SessionEventHub tmp = new SessionEventHub();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.SessionOpenedHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_SessionOpened(SessionHandleHandler Handler)
	{
		lock (this)
		{
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			// The search scans hubs of all seven events, so its cost grows with the total number
			// of subscriptions.
			for (; helper_index < helper_count; helper_index ++)
			{
				SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
				if (tmp.SessionOpenedHandler != null &&
					tmp.SessionOpenedHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					if (helper_count <= 1)
					{
						Marshal.ReleaseComObject(m_ConnectionPoint);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	#endregion
	/// <summary>
	/// The argument must implement the connection point container interface or the cast throws
	/// InvalidCastException; no lookup happens until the first add.
	/// </summary>
	public SessionEventNotifier(System.Object ConnectionPointContainer)
	{
		m_ConnectionPointContainer = (UCOMIConnectionPointContainer) ConnectionPointContainer;
	}
	#region IDisposable Members
	public void Dispose()
	{
		lock (this)
		{
			if (m_ConnectionPoint != null)
			{
				// Every stored hub is unadvised regardless of its event; a second Dispose finds
				// m_ConnectionPoint null and skips this block.
				int helper_count = m_aEventSinkHelpers.Count;
				for (int helper_index = 0; helper_index < helper_count; helper_index ++)
				{
					SessionEventHub tmp = (SessionEventHub) m_aEventSinkHelpers[helper_index];
					m_ConnectionPoint.Unadvise(tmp.Cookie);
				}
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				// The container reference is kept, so an add after Dispose reconnects through
				// Init.
				m_aEventSinkHelpers = null;
			}
		}
		GC.SuppressFinalize(this);
	}
	#endregion
}

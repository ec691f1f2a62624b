/*
 * Relays module-state and system-state events from a COM connection point to .NET delegates, using
 * one sink per subscribed handler. The first add calls Init to find the connection point. Each add
 * then Advises a new StateEventRelay that holds one handler and its cookie. Each remove Unadvises
 * the first relay whose handler matches. Both events share one connection point and one relay list
 * under lock(this), and the connection point is released when the last relay goes or on Dispose.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class ModuleStateNotifier : IModuleManagerEvents, IDisposable
{
	private UCOMIConnectionPointContainer m_ConnectionPointContainer = null;
	/// <summary>
	/// Shared by both events; it is set and cleared together with m_ConnectionPoint, so it is
	/// non-null whenever the connection point is.
	/// </summary>
	private System.Collections.ArrayList m_aEventSinkHelpers = null;
	private UCOMIConnectionPoint m_ConnectionPoint = null;
	private void Init()
	{
		UCOMIConnectionPoint tmp = null;
		// The fixed interface GUID selects which connection point the container returns; the
		// lookup runs only while m_ConnectionPoint is null.
		Guid guid_tmp = new Guid(new byte[]{ 115, 172, 77, 153, 233, 72, 210, 17, 138, 223, 0, 96, 176, 103, 165, 124 });
		m_ConnectionPointContainer.FindConnectionPoint(ref guid_tmp, out tmp);
		m_ConnectionPoint = tmp;
		m_aEventSinkHelpers = new System.Collections.ArrayList();
	}
	#region IModuleManagerEvents Members
	public void add_ModuleStateChanged(ModuleStateChangedHandler Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			StateEventRelay tmp = new StateEventRelay();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.ModuleStateChangedHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_ModuleStateChanged(ModuleStateChangedHandler Handler)
	{
		lock (this)
		{
			// The count is read once, before any removal; this is enough because the loop breaks
			// right after the first match.
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				StateEventRelay tmp = (StateEventRelay) m_aEventSinkHelpers[helper_index];
				if (tmp.ModuleStateChangedHandler != null &&
					tmp.ModuleStateChangedHandler.Equals(Handler))
				{
					m_aEventSinkHelpers.RemoveAt(helper_index);
					m_ConnectionPoint.Unadvise(tmp.Cookie);
					// A pre-removal count of 1 means the list is now empty, so the connection
					// point is released and the next add runs Init again.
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
	public void add_SystemStateChanged(SystemStateChangedHandler Handler)
	{
		lock(this)
		{
			if (m_ConnectionPoint == null)
				this.Init();
			StateEventRelay tmp = new StateEventRelay();
			int cookie = 0;
			m_ConnectionPoint.Advise(tmp, out cookie);
			tmp.Cookie = cookie;
			tmp.SystemStateChangedHandler = Handler;
			m_aEventSinkHelpers.Add(tmp);
		}
	}
	public void remove_SystemStateChanged(SystemStateChangedHandler Handler)
	{
		lock (this)
		{
			int helper_count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
			int helper_index = 0;
			for (; helper_index < helper_count; helper_index ++)
			{
				StateEventRelay tmp = (StateEventRelay) m_aEventSinkHelpers[helper_index];
				// Relays created by add_ModuleStateChanged leave this field null and are skipped,
				// so only system-state subscriptions can match here.
				if (tmp.SystemStateChangedHandler != null &&
					tmp.SystemStateChangedHandler.Equals(Handler))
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
	public ModuleStateNotifier(System.Object ConnectionPointContainer)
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
				// Unadvises relays of both kinds; a second Dispose sees a null connection point
				// and does nothing.
				foreach (StateEventRelay tmp in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(tmp.Cookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
		GC.SuppressFinalize(this);
	}
	#endregion
}

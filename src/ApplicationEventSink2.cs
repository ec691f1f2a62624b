/*
 * Bridges add/remove event accessors onto a COM connection point exposed by the container object
 * passed to the constructor. Each add call finds the connection point on first use, creates a
 * fresh ApplicationEventSink holding one handler, advises it and records it in al. Each remove
 * call finds the first sink whose matching handler equals the given one, unadvises it by its
 * cookie and, if it was the last sink, releases the connection point. All accessors and Dispose
 * lock on the instance, so icp and al change together under that lock.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

internal sealed partial class ApplicationEventSink2 : IPortSelectorEvents, IDisposable
{
    /// <summary>
    /// Cast from the constructor argument and kept for the object's lifetime; only
    /// findConnectionPoint uses it, so the point is looked up again each time it has been released.
    /// </summary>
    private UCOMIConnectionPointContainer icpc;
    /// <summary>
    /// Holds one advised sink per added handler, in add order; set to a new empty list whenever the
    /// connection point is looked up and set to null when it is released.
    /// </summary>
    private ArrayList al;
    /// <summary>
    /// Null until the first add and again after the last sink is removed or Dispose runs; the add
    /// methods test it to decide whether to look the point up.
    /// </summary>
    private UCOMIConnectionPoint icp;

    /// <summary>
    /// Callers must hold the instance lock and call this only while icp is null, since a second
    /// call would replace al and lose the cookies of sinks already advised.
    /// </summary>
    private void findConnectionPoint()
    {
        UCOMIConnectionPoint _icp = null;
        Guid _IID = new Guid(0x3def6ef4, 0x84b2, 0x11d2, 0x98, 0x68, 0, 0x60, 0xb0, 0x87, 0xac, 0x63);
        icpc.FindConnectionPoint(ref _IID, out _icp);
        icp = _icp;
        al = new ArrayList();
    }

    public void add_ApplicationStartup(StartupMessageHandler handler)
    {
        // Locking on this serializes every accessor and Dispose, so the lookup and the list update
        // cannot interleave across threads.
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            // Each handler gets its own sink and its own cookie, so adding the same handler twice
            // makes two separate subscriptions that need two removes.
            ApplicationEventSink sink = new ApplicationEventSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            // The cookie kept in Cookie is the only way to Unadvise this sink later.
            sink.Cookie = cookie;
            sink.StartupSink = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    public void remove_ApplicationStartup(StartupMessageHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            // al is null before any add or after the last removal, giving a length of zero, so the
            // loop does nothing and the call has no effect.
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                ApplicationEventSink sink = (ApplicationEventSink)al[i];
                // Delegate Equals compares target and method, so an equal delegate built
                // separately still matches; sinks whose StartupSink is null are skipped.
                if (sink.StartupSink != null &&
                    sink.StartupSink.Equals(handler))
                {
                    // Removing inside the loop is only correct because the loop breaks right
                    // after, so the shifted indices are never read.
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    // length is the count before removal, so 1 means the list is now empty; with
                    // two sinks, for example, length is 2 and the connection point stays held.
                    if (length <= 1)
                    {
                        // Releases the runtime wrapper's reference to the connection point;
                        // setting icp to null makes the next add look it up again.
                        Marshal.ReleaseComObject(icp);
                        icp = null;
                        al = null;
                    }
                    break;
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Same lock, lookup, advise and record sequence as add_ApplicationStartup, storing the handler
    /// in PortRemovedSink.
    /// </summary>
    public void add_PortRemoved(PortHandleCallback handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            ApplicationEventSink sink = new ApplicationEventSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            sink.PortRemovedSink = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Mirrors remove_ApplicationStartup but matches on PortRemovedSink.
    /// </summary>
    public void remove_PortRemoved(PortHandleCallback handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                ApplicationEventSink sink = (ApplicationEventSink)al[i];
                if (sink.PortRemovedSink != null &&
                    sink.PortRemovedSink.Equals(handler))
                {
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    if (length <= 1)
                    {
                        Marshal.ReleaseComObject(icp);
                        icp = null;
                        al = null;
                    }
                    break;
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Same sequence as the other add accessors, storing the handler in PortAddedSink.
    /// </summary>
    public void add_PortAdded(PortHandleHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            ApplicationEventSink sink = new ApplicationEventSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            sink.PortAddedSink = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Mirrors the other remove accessors, matching on PortAddedSink.
    /// </summary>
    public void remove_PortAdded(PortHandleHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                ApplicationEventSink sink = (ApplicationEventSink)al[i];
                if (sink.PortAddedSink != null &&
                    sink.PortAddedSink.Equals(handler))
                {
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    if (length <= 1)
                    {
                        Marshal.ReleaseComObject(icp);
                        icp = null;
                        al = null;
                    }
                    break;
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Same sequence as the other add accessors, storing the handler in ModuleStateChangedEvent.
    /// </summary>
    public void add_ModuleStateChanged(ModuleStateChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            ApplicationEventSink sink = new ApplicationEventSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            sink.ModuleStateChangedEvent = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Mirrors the other remove accessors, matching on ModuleStateChangedEvent.
    /// </summary>
    public void remove_ModuleStateChanged(ModuleStateChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                ApplicationEventSink sink = (ApplicationEventSink)al[i];
                if (sink.ModuleStateChangedEvent != null &&
                    sink.ModuleStateChangedEvent.Equals(handler))
                {
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    if (length <= 1)
                    {
                        Marshal.ReleaseComObject(icp);
                        icp = null;
                        al = null;
                    }
                    break;
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Same sequence as the other add accessors, storing the handler in SystemStateChangedEvent.
    /// </summary>
    public void add_SystemStateChanged(SystemStateChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            ApplicationEventSink sink = new ApplicationEventSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            sink.SystemStateChangedEvent = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Mirrors the other remove accessors, matching on SystemStateChangedEvent.
    /// </summary>
    public void remove_SystemStateChanged(SystemStateChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                ApplicationEventSink sink = (ApplicationEventSink)al[i];
                if (sink.SystemStateChangedEvent != null &&
                    sink.SystemStateChangedEvent.Equals(handler))
                {
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    if (length <= 1)
                    {
                        Marshal.ReleaseComObject(icp);
                        icp = null;
                        al = null;
                    }
                    break;
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Only stores the container, so no COM call happens until the first add; the cast throws
    /// InvalidCastException if the object lacks the interface.
    /// </summary>
    public ApplicationEventSink2(object container)
    {
        icpc = (UCOMIConnectionPointContainer)container;
    }
    /// <summary>
    /// Unadvises all sinks and releases the connection point now, then suppresses the finalizer
    /// so the GC does not run it.
    /// </summary>
    public void Dispose()
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp != null)
            {
                // al is non-null here because findConnectionPoint sets it together with icp.
                for (int i = 0; i < al.Count; i++)
                {
                    icp.Unadvise(((ApplicationEventSink)al[i]).Cookie);
                }
                Marshal.ReleaseComObject(icp);
                icp = null;
                al = null;
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
        // Runs outside the lock; a second Dispose finds icp null and releases nothing more.
        GC.SuppressFinalize(this);
    }
}

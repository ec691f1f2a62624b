/*
 * Exposes restore notifications as add/remove accessor pairs over a COM connection point found on
 * the container given to the constructor. An add looks the connection point up on first use,
 * advises a new RestoreEventSink carrying one handler and stores it with its cookie. A remove
 * unadvises the first sink whose handler matches and releases the connection point once the last
 * sink is gone. Every accessor and Dispose locks on the instance, guarding icp and al together.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

internal sealed partial class RestoreEventSink2 : RestoreEvents, IDisposable
{
    private UCOMIConnectionPointContainer icpc;
    private ArrayList al;
    private UCOMIConnectionPoint icp;

    /// <summary>
    /// Must run under the instance lock with icp null; it sets icp and replaces al with an empty
    /// list, so calling it while sinks are held would lose their cookies.
    /// </summary>
    private void findConnectionPoint()
    {
        UCOMIConnectionPoint _icp = null;
        Guid _IID = new Guid(0x592b2ef1, 0xcc96, 0x11d4, 0x99, 0xe2, 0, 0x10, 0xb5, 0x56, 0xe5, 0x35);
        icpc.FindConnectionPoint(ref _IID, out _icp);
        icp = _icp;
        al = new ArrayList();
    }

    public void add_RestoreInterfaceDone(InterfaceNameNotifyHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            // One sink per handler, so each add is a separate COM subscription with its own
            // cookie.
            RestoreEventSink sink = new RestoreEventSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            sink.InterfaceDone = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    public void remove_RestoreInterfaceDone(InterfaceNameNotifyHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            // Zero when nothing is subscribed, which makes the removal do nothing.
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                RestoreEventSink sink = (RestoreEventSink)al[i];
                // Delegate Equals compares target and method, so an equal delegate built
                // separately still matches; sinks whose InterfaceDone is null are passed over.
                if (sink.InterfaceDone != null &&
                    sink.InterfaceDone.Equals(handler))
                {
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    // length was read before RemoveAt, so 1 means the list just became empty; the
                    // connection point is then released and the next add looks it up again.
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
    /// Same sequence as add_RestoreInterfaceDone, storing the handler in InterfaceStarting.
    /// </summary>
    public void add_RestoreInterfaceStarting(InterfaceNameEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            RestoreEventSink sink = new RestoreEventSink();
            int cookie = 0;
            icp.Advise( sink, out cookie );
            sink.Cookie = cookie;
            sink.InterfaceStarting = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Mirrors remove_RestoreInterfaceDone, matching on InterfaceStarting.
    /// </summary>
    public void remove_RestoreInterfaceStarting(InterfaceNameEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                RestoreEventSink sink = (RestoreEventSink)al[i];
                if (sink.InterfaceStarting != null &&
                    sink.InterfaceStarting.Equals(handler))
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

    public RestoreEventSink2(object container)
    {
        icpc = (UCOMIConnectionPointContainer)container;
    }
    public void Dispose()
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp != null)
            {
                // Unadvises each recorded sink before the connection point is released; when icp
                // is null, because nothing was added since the last release, Dispose skips this.
                for (int i = 0; i < al.Count; i++)
                {
                    icp.Unadvise(((RestoreEventSink)al[i]).Cookie);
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
        GC.SuppressFinalize(this);
    }
}

/*
 * Manages subscriptions to a COM connection point for three test callbacks. Each add runs under a
 * lock on this instance. It connects lazily, advises a new sink that holds one handler, and stores
 * the sink with its cookie in a shared list. Each remove finds the first sink holding an equal
 * handler, unadvises it, and releases the connection point once the list is empty. Dispose
 * unadvises whatever remains, and icp and al are always null or non-null together.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

internal sealed partial class TestEventSink : ITestControllerCallbacks, IDisposable
{
    /// <summary>
    /// Set once by the constructor and kept through releases, so an add after the last removal or
    /// after Dispose can reconnect.
    /// </summary>
    private UCOMIConnectionPointContainer icpc;
    /// <summary>
    /// Holds every live sink of all three kinds, and is null whenever icp is null.
    /// </summary>
    private ArrayList al;
    /// <summary>
    /// Null until the first add, and null again after the last removal or Dispose.
    /// </summary>
    private UCOMIConnectionPoint icp;

    /// <summary>
    /// Fetches the connection point for the callback interface with this IID. A new list is created
    /// only when icp is null, which keeps the two in step.
    /// </summary>
    private void findConnectionPoint()
    {
        UCOMIConnectionPoint _icp = null;
        Guid _IID = new Guid(0x91e5942a, 0x63be, 0x11d2, 0x80, 0x31, 0, 0x60, 0xb0, 0x67, 0x16, 0x6f);
        // If this throws, icp and al keep their previous null values and the caller's finally
        // still releases the lock.
        icpc.FindConnectionPoint(ref _IID, out _icp);
        icp = _icp;
        al = new ArrayList();
    }

    public void add_TestIntervalChanged(TestIntervalChangedHandler handler)
    {
        // The lock on this instance serializes all subscriptions of this class across threads.
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            // One sink per handler. Interval, TestParameters and TestState sinks all go through
            // the same connection point.
            TestControllerSink sink = new TestControllerSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            // The Advise cookie is kept in Cookie and passed to Unadvise on removal.
            sink.Cookie = cookie;
            sink.IntervalSink = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    public void remove_TestIntervalChanged(TestIntervalChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            // When nothing is subscribed, al is null and length is 0, so the loop never runs and
            // removing an unknown handler does nothing.
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                TestControllerSink sink = (TestControllerSink)al[i];
                // Matches only sinks whose IntervalSink is set, and removes only the first equal
                // handler.
                if (sink.IntervalSink != null &&
                    sink.IntervalSink.Equals(handler))
                {
                    // The sink leaves the list before Unadvise, so if Unadvise throws, the list no
                    // longer holds it even though the advise may remain.
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    // length counts the removed sink too, so 1 means no sinks remain. The
                    // connection point is then released.
                    if (length <= 1)
                    {
                        Marshal.ReleaseComObject(icp);
                        icp = null;
                        al = null;
                    }
                    // The break is required: after RemoveAt the list is shorter than length, so
                    // continuing could index past its end.
                    break;
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    public void add_TestParametersChanged(TestParametersChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            TestControllerSink sink = new TestControllerSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            // This is the only handler field set on this sink, and the remove methods for other
            // kinds skip it because their field is null here.
            sink.ParametersSink = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    public void remove_TestParametersChanged(TestParametersChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                TestControllerSink sink = (TestControllerSink)al[i];
                if (sink.ParametersSink != null &&
                    sink.ParametersSink.Equals(handler))
                {
                    al.RemoveAt(i);
                    icp.Unadvise(sink.Cookie);
                    // For example, with two ParametersChanged sinks, the first removal sees length
                    // 2 and keeps the connection, and the second sees length 1 and releases it.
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

    public void add_TestStateChanged(TestStateChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp == null)
            {
                findConnectionPoint();
            }
            TestControllerSink sink = new TestControllerSink();
            int cookie = 0;
            icp.Advise(sink, out cookie);
            sink.Cookie = cookie;
            // Stored only after Advise returns, so a failed Advise leaves the list without this
            // sink.
            sink.TestStateChangedEvent = handler;
            al.Add(sink);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    public void remove_TestStateChanged(TestStateChangedHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            int length = al == null ? 0 : al.Count;
            int i = 0;
            for (; i < length; i++)
            {
                TestControllerSink sink = (TestControllerSink)al[i];
                if (sink.TestStateChangedEvent != null &&
                    sink.TestStateChangedEvent.Equals(handler))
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
    /// Only stores the container. No connection point is looked up until the first add.
    /// </summary>
    public TestEventSink(object container)
    {
        icpc = (UCOMIConnectionPointContainer)container;
    }
    /// <summary>
    /// Unadvises all sinks and releases the connection point at once, and suppresses the later finalizer call.
    /// </summary>
    public void Dispose()
    {
        // Calling Dispose twice is harmless because the second call finds icp null and skips the
        // release.
        releaseSinks();
        GC.SuppressFinalize(this);
    }

    private void releaseSinks()
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (icp != null)
            {
                // The list is not modified inside this loop, so enumerating it directly is fine.
                // It is dropped only after every cookie is unadvised.
                foreach (TestControllerSink sink in al)
                {
                    icp.Unadvise(sink.Cookie);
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
    }
}

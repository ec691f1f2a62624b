/*
 * Holds COM interop pieces for event callbacks. ConnectionPointSink wraps an object that must be a
 * connection point container. The first added handler finds one connection point, and each added
 * handler gets its own advised SessionClosedSink. Removing the last handler, or disposing,
 * unadvises the sinks and releases the connection point, and a later add reconnects from scratch.
 * StringDecoder is a standalone helper.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

/// <summary>
/// This interface is IUnknown-based, so calls bind by vtable position, and the three methods must
/// stay in this order.
/// </summary>
[Guid("3DEF6EF4-84B2-11D2-9868-0060B087AC63")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
[ComImport]
public interface IApplicationEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void PortAdded([In] int handle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    void PortRemoved([In] int handle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ApplicationStartup([In, MarshalAs(UnmanagedType.BStr)] string StartupMessage);
}

[ClassInterface(ClassInterfaceType.None)]
public sealed class RestoreEventSink : IInterfaceRestoreNotifier
{
    // Fields
    public InterfaceNameNotifyHandler InterfaceDone;
    public InterfaceNameEventHandler InterfaceStarting;
    /// <summary>
    /// Cookie is set to zero here; the Advise cookie is stored in it by RestoreEventSink2.
    /// </summary>
    public int Cookie;

    // Methods
    public void RestoreInterfaceDone(string interfaceName)
    {
        // The interface name is forwarded only when a handler is attached; otherwise the
        // notification is dropped.
        if (this.InterfaceDone != null)
        {
            this.InterfaceDone(interfaceName);
        }
    }

    public void RestoreInterfaceStarting(string interfaceName)
    {
        if (this.InterfaceStarting != null)
        {
            this.InterfaceStarting(interfaceName);
        }
    }

    internal RestoreEventSink()
    {
        this.Cookie = 0;
        this.InterfaceDone = null;
        this.InterfaceStarting = null;
    }
}

internal sealed class ConnectionPointSink : ConnectionSinkBase, IDisposable
{
    // Fields
    private UCOMIConnectionPointContainer connectionPointContainer;
    /// <summary>
    /// Holds one SessionClosedSink per added handler, each with its own Advise cookie. It is null
    /// whenever no connection is held.
    /// </summary>
    private ArrayList eventSinks;
    private UCOMIConnectionPoint connectionPoint;

    // Methods
    public ConnectionPointSink(object unk)
    {
        // The cast queries the COM object for the container interface and throws
        // InvalidCastException if it is absent, so construction fails early.
        this.connectionPointContainer = (UCOMIConnectionPointContainer) unk;
    }

    public void Dispose()
    {
        // Unadvises every sink still advised and releases the connection point.
        lock (this)
        {
            // lock(this) takes the same monitor as the Synchronized add and remove accessors, so
            // disposal never interleaves with a subscription change.
            if (this.connectionPoint != null)
            {
                foreach (SessionClosedSink sink in this.eventSinks)
                {
                    this.connectionPoint.Unadvise(sink.Cookie);
                }
                Marshal.ReleaseComObject(this.connectionPoint);
                this.connectionPoint = null;
                this.eventSinks = null;
            }
        }
        GC.SuppressFinalize(this);
    }

    private void EnsureConnection()
    {
        UCOMIConnectionPoint ppCP = null;
        // These 16 bytes form the interface id passed to FindConnectionPoint, which returns the
        // matching connection point.
        byte[] b = new byte[0x10];
        b[0] = 0xc0;
        b[1] = 0x2d;
        b[2] = 0xf3;
        b[3] = 0x29;
        b[4] = 0x3f;
        b[5] = 0x24;
        b[6] = 0xd3;
        b[7] = 0x11;
        b[8] = 0xad;
        b[9] = 0x86;
        b[10] = 0;
        b[11] = 0x60;
        b[12] = 0xb0;
        b[13] = 0xeb;
        b[14] = 0x18;
        b[15] = 180;
        Guid riid = new Guid(b);
        this.connectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
        this.connectionPoint = ppCP;
        this.eventSinks = new ArrayList();
    }

    // Properties
    public event SessionClosedHandler SessionClosed
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.connectionPoint == null)
            {
                this.EnsureConnection();
            }
            SessionClosedSink obj = new SessionClosedSink();
            int cookie;
            this.connectionPoint.Advise(obj, out cookie);
            // Cookie and Handler are set only after Advise, so a callback arriving in between sees
            // a null Handler and the sink ignores it.
            obj.Cookie = cookie;
            obj.Handler = value;
            this.eventSinks.Add(obj);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            if (this.eventSinks == null)
            {
                return;
            }
            // count is read before RemoveAt, so count == 1 means the list is now empty.
            int count = this.eventSinks.Count;
            for (int i = 0; i < count; i++)
            {
                SessionClosedSink sink = (SessionClosedSink) this.eventSinks[i];
                // Delegates compare by value, so an equal but distinct delegate still matches.
                // Only the first match is removed, so a handler added twice needs two removals.
                if ((sink.Handler != null) && sink.Handler.Equals(value))
                {
                    this.eventSinks.RemoveAt(i);
                    this.connectionPoint.Unadvise(sink.Cookie);
                    // With no subscribers left, the connection point is released and both fields
                    // are reset, so the next add looks it up again.
                    if (count == 1)
                    {
                        Marshal.ReleaseComObject(this.connectionPoint);
                        this.connectionPoint = null;
                        this.eventSinks = null;
                    }
                    break;
                }
            }
        }
    }
}

internal static class StringDecoder
{
    internal static string Decode(string config)
    {
        char[] chars;
        for (int i = (chars = config.ToCharArray()).Length; i > 0; i--)
        {
            // Each character is XORed with 90, from the last to the first, so applying Decode
            // twice restores the input. The result is interned.
            chars[i-1] = (char) (chars[i-1] ^ 90);
        }
        return string.Intern(new string(chars));
    }
}

/*
 * Declares the managed view of a COM session-manager component: two dual interfaces, a set of
 * delegate types for its events, and a creatable class bound to the component by GUID. Every
 * method is implemented by the native object, so a call through the class or through
 * ISessionManager leaves managed code. The runtime's marshaler turns strings into BSTRs,
 * System.Array arguments into SAFEARRAYs, and failing HRESULTs into exceptions. ISessionManager
 * extends IInterfaceCatalog and redeclares its two members ahead of its own, which keeps the
 * vtable slots lined up with the native layout. OpenSession returns an int of the same type as the
 * SessionHandle most other members take.
 */
using System.Runtime.InteropServices;
using System;

/// <summary>
/// ComImport means the runtime never builds this interface itself; it maps each declared method, in
/// declaration order, onto a vtable slot of the native interface whose IID is the GUID below.
/// Reordering, inserting or removing members shifts every later slot, so calls would silently land
/// on the wrong native function.
/// </summary>
[ComImport()]
[System.Runtime.InteropServices.GuidAttribute("0EA803ED-3F04-11D3-AD93-0060B0EB18B4")]
[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
public interface ISessionManager : IInterfaceCatalog {

    /// <summary>
    /// Redeclared with new because a ComImport interface does not inherit its base's vtable slots;
    /// the base members must be listed first, in the base's own order, for the derived slots to
    /// begin at the right offset. The DispId matches the one on IInterfaceCatalog so late-bound
    /// callers reach the same member.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
    new object GetInterfaceByName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InterfaceName);

    /// <summary>
    /// Count and pInterfaceNames are in/out, so both must be definitely assigned before the call,
    /// and the callee can write a new count and a new array back. The array crosses the boundary as
    /// a SAFEARRAY.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
    new void ListInterfaces([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array pInterfaceNames);

    /// <summary>
    /// Returns the int that the session-scoped members take as SessionHandle. The enum Mode crosses
    /// as its underlying integer. As with every member here, which lacks PreserveSig, a failing
    /// HRESULT from the native side is raised as an exception rather than returned, so an unknown
    /// SessionType shows up as a thrown error, not as a sentinel value.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809344)]
    int OpenSession([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SessionType, [System.Runtime.InteropServices.In()] TaldeTec.EAgtSessionMode Mode);

    /// <summary>
    /// CloseSession and KillSession share a signature and differ only in slot and DispId, so
    /// swapping the two declarations would swap which native call each name performs.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809345)]
    void CloseSession([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.InteropServices.DispIdAttribute(1610809346)]
    void KillSession([System.Runtime.InteropServices.In()] int SessionHandle);

    /// <summary>
    /// Same in/out count-and-array pattern as ListInterfaces: initialise both locals, and after the
    /// call read Count and the array as the callee left them, since either may be replaced.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809347)]
    void ListSessionTypes([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array SessionTypes);

    /// <summary>
    /// Returns the open handles through the same in/out Count and SafeArray pair; the array is
    /// typed only as System.Array, so its element type must be checked or cast by the caller.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809348)]
    void ListOpenSessions([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array SessionHandles);

    /// <summary>
    /// Combines a BSTR filter with the in/out Count and array pair; the string goes in only, the
    /// other two can come back changed.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809349)]
    void ListOpenSessionsByType([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SessionType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array SessionHandles);

    /// <summary>
    /// The returned BSTR is converted to a managed string and the native copy freed by the
    /// marshaler, so the caller owns nothing to release.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809350)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetSessionType([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.InteropServices.DispIdAttribute(1610809351)]
    int GetSessionPort([System.Runtime.InteropServices.In()] int SessionHandle);

    /// <summary>
    /// Marshalled as an interface pointer of the declared type, so the result is a runtime-callable
    /// wrapper usable directly as that interface without a manual cast through IUnknown.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809353)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
    TaldeTec.IAgtTestSession GetSessionInterface([System.Runtime.InteropServices.In()] int SessionHandle);

    /// <summary>
    /// SetSessionLabel and GetSessionLabel pair up on the same handle; the label travels as a BSTR
    /// in each direction.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809354)]
    void SetSessionLabel([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SessionLabel);

    [System.Runtime.InteropServices.DispIdAttribute(1610809355)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetSessionLabel([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.InteropServices.DispIdAttribute(1610809356)]
    int GetSessionPid([System.Runtime.InteropServices.In()] int SessionHandle);

    /// <summary>
    /// Takes no arguments and returns nothing, so its only observable effect is on the native
    /// object; its shape matches PendingSessionClosedHandler.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809357)]
    void PendingSessionClosed();

    /// <summary>
    /// Parameter list mirrors FatalSessionErrorHandler, an int handle followed by a BSTR message.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809358)]
    void FatalSessionError([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);

    /// <summary>
    /// GetErrorMessage and GetLastErrorMessage have identical signatures, so only their slots and
    /// DispIds tell them apart; keep both in this order.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809359)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetErrorMessage([System.Runtime.InteropServices.In()] int ErrorCode);

    [System.Runtime.InteropServices.DispIdAttribute(1610809360)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetLastErrorMessage([System.Runtime.InteropServices.In()] int ErrorCode);

    /// <summary>
    /// ConnectGui, DisconnectGui, IsGuiConnectionAllowed and GetNumGuiConnections all take the same
    /// handle plus GuiType string pair, addressing one GUI kind on one session.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809361)]
    void ConnectGui([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    [System.Runtime.InteropServices.DispIdAttribute(1610809362)]
    void DisconnectGui([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    /// <summary>
    /// The result is a plain int, not a bool; no boolean marshalling is applied, so callers must
    /// interpret the value themselves.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809363)]
    int IsGuiConnectionAllowed([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    /// <summary>
    /// Per-session variant of the count-and-array pattern: the handle goes in only, while Count and
    /// PortHandles are in/out.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809364)]
    void ListSessionPorts([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array PortHandles);

    /// <summary>
    /// The two in/out ints are read after the call; because they are ref, the caller must assign
    /// them first even though their input values may be ignored.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809365)]
    void GetSessionPortDetails([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] int PortHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int pModuleNumber, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int pPortNumber);

    [System.Runtime.InteropServices.DispIdAttribute(1610809367)]
    void GetSessionPortSubinterfaces([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] int PortHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int pPortSubinterfaces);

    /// <summary>
    /// Unlike the ref pairs above, these three are out, so the caller need not initialise them and
    /// the callee must set all three. They arrive as unsigned 32-bit values with no further
    /// conversion.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809368)]
    void GetDPacketAddress([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] int PortHandle, out uint pIpAddress, out uint pPortNumber, out uint pPortIndex);

    /// <summary>
    /// GetNumGuiConnections is per session, while GetMaxGuiConnections and SetMaxGuiConnections
    /// take only GuiType, so the limit is held per GUI kind rather than per session.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809369)]
    int GetNumGuiConnections([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    [System.Runtime.InteropServices.DispIdAttribute(1610809370)]
    int GetMaxGuiConnections([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    /// <summary>
    /// Argument order is string then int, the same shape as GuiConnectionLimitHandler.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610809371)]
    void SetMaxGuiConnections([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType, [System.Runtime.InteropServices.In()] int MaxGuiSessions);
}

/// <summary>
/// ComVisible(false) keeps these delegate types out of any type library exported from this
/// assembly; they exist only for managed event subscribers.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void SessionHandleHandler([System.Runtime.InteropServices.In()] int Handle);

/// <summary>
/// SessionHandleHandler, SessionHandleNotifier, SessionHandleListener and SessionHandleCallback
/// share the signature void(int) but are distinct types, so a delegate instance of one cannot be
/// assigned to an event typed with another, although the same method group converts to any of them.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void SessionHandleNotifier([System.Runtime.InteropServices.In()] int Handle);

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void SessionHandleListener([System.Runtime.InteropServices.In()] int Handle);

/// <summary>
/// Parameterless, matching the empty signature of the SessionManagerBeingDestroyed event that uses
/// it.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void PendingSessionClosedHandler();

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void SessionHandleCallback([System.Runtime.InteropServices.In()] int Handle);

/// <summary>
/// The Message parameter is marked BStr so a native raiser can hand over a BSTR and the handler
/// receives a managed string.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void FatalSessionErrorHandler([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);

/// <summary>
/// Carries the GUI kind and its new connection limit, in that order.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public delegate void GuiConnectionLimitHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType, [System.Runtime.InteropServices.In()] int MaxGuiConnections);

/// <summary>
/// TypeLibType 4160 is 0x1040, the FDual (0x40) and FDispatchable (0x1000) flags together: the
/// interface can be called both through its vtable and through IDispatch using the DispIds below.
/// </summary>
[ComImport()]
[System.Runtime.InteropServices.GuidAttribute("5D5A90F5-D75D-11D2-AD57-0060B0EB18B4")]
[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
public interface IInterfaceCatalog {

    /// <summary>
    /// These two DispIds and the member order are repeated exactly in ISessionManager; any change
    /// here must be made there too.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
    object GetInterfaceByName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InterfaceName);

    /// <summary>
    /// pInterfaceNames is an in/out SafeArray, so the callee may return a differently sized array
    /// along with the matching Count.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
    void ListInterfaces([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array pInterfaceNames);
}

/// <summary>
/// A ComImport class: constructing it with new asks COM to create the object registered under this
/// CLSID, and each extern member dispatches to that instance. ClassInterface 0 is
/// ClassInterfaceType.None, so no extra class interface is generated, and TypeLibType 2 is
/// FCanCreate. The ComSourceInterfaces string is a null-delimited list of outgoing interface names,
/// ended by the double null.
/// </summary>
[ComImport()]
[System.Runtime.InteropServices.GuidAttribute("BB47D46E-EC16-11D1-B1B2-0060B0875C44")]
[System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
[System.Runtime.InteropServices.ComSourceInterfacesAttribute("TaldeTec.ITallalorSessionManagerEvents\0\0")]
[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
public class SessionManagerClass : ISessionManager, TaldeTec.AgtSessionManager, ISessionManagerEvents {
    /// <summary>
    /// Declared extern, so add and remove are supplied by the runtime rather than by a managed
    /// body; each event's delegate type fixes the arguments a handler receives.
    /// </summary>
    public virtual extern event SessionHandleHandler SessionOpened;
    public virtual extern event SessionHandleNotifier SessionClosed;
    public virtual extern event SessionHandleListener SessionLabelChanged;
    public virtual extern event PendingSessionClosedHandler SessionManagerBeingDestroyed;
    public virtual extern event SessionHandleCallback Connection;
    /// <summary>
    /// SessionDying uses the two-argument FatalSessionErrorHandler, while SessionOpened,
    /// SessionClosed, SessionLabelChanged and Connection each take a single int handle.
    /// </summary>
    public virtual extern event FatalSessionErrorHandler SessionDying;
    public virtual extern event GuiConnectionLimitHandler MaxGuiConnectionsChanged;


    /// <summary>
    /// InternalCall with extern tells the runtime the body lives outside managed code; here that
    /// means the call is forwarded to the COM object behind this instance. Every method below
    /// follows the same pattern and keeps the DispId of its interface declaration.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
    public virtual extern object GetInterfaceByName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InterfaceName);

    /// <summary>
    /// Being virtual, this and the other members can be overridden by a subclass, which then
    /// replaces the forwarding to the native object for that member.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
    public virtual extern void ListInterfaces([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array pInterfaceNames);

    /// <summary>
    /// Implements ISessionManager.OpenSession; the matching DispId and the same marshalling
    /// attributes keep late-bound and interface calls consistent with a direct call on the class.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809344)]
    public virtual extern int OpenSession([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SessionType, [System.Runtime.InteropServices.In()] TaldeTec.EAgtSessionMode Mode);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809345)]
    public virtual extern void CloseSession([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809346)]
    public virtual extern void KillSession([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809347)]
    public virtual extern void ListSessionTypes([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array SessionTypes);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809348)]
    public virtual extern void ListOpenSessions([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array SessionHandles);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809349)]
    public virtual extern void ListOpenSessionsByType([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SessionType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array SessionHandles);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809350)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    public virtual extern string GetSessionType([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809351)]
    public virtual extern int GetSessionPort([System.Runtime.InteropServices.In()] int SessionHandle);

    /// <summary>
    /// The Interface return marshalling is repeated here; leaving it off the class member would let
    /// the class and the interface marshal the same result differently.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809353)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
    public virtual extern TaldeTec.IAgtTestSession GetSessionInterface([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809354)]
    public virtual extern void SetSessionLabel([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SessionLabel);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809355)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    public virtual extern string GetSessionLabel([System.Runtime.InteropServices.In()] int SessionHandle);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809356)]
    public virtual extern int GetSessionPid([System.Runtime.InteropServices.In()] int SessionHandle);

    /// <summary>
    /// Forwarded with no arguments; any effect happens inside the native object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809357)]
    public virtual extern void PendingSessionClosed();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809358)]
    public virtual extern void FatalSessionError([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809359)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    public virtual extern string GetErrorMessage([System.Runtime.InteropServices.In()] int ErrorCode);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809360)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    public virtual extern string GetLastErrorMessage([System.Runtime.InteropServices.In()] int ErrorCode);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809361)]
    public virtual extern void ConnectGui([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809362)]
    public virtual extern void DisconnectGui([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809363)]
    public virtual extern int IsGuiConnectionAllowed([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809364)]
    public virtual extern void ListSessionPorts([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int Count, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref System.Array PortHandles);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809365)]
    public virtual extern void GetSessionPortDetails([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] int PortHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int pModuleNumber, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int pPortNumber);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809367)]
    public virtual extern void GetSessionPortSubinterfaces([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] int PortHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref int pPortSubinterfaces);

    /// <summary>
    /// Keeps the three out parameters of the interface form, so calls through the class also need
    /// no initialised locals for them.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809368)]
    public virtual extern void GetDPacketAddress([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] int PortHandle, out uint pIpAddress, out uint pPortNumber, out uint pPortIndex);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809369)]
    public virtual extern int GetNumGuiConnections([System.Runtime.InteropServices.In()] int SessionHandle, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809370)]
    public virtual extern int GetMaxGuiConnections([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType);

    /// <summary>
    /// The last member, matching the final slot of ISessionManager; new members belong after it in
    /// both the interface and the class, in the same order.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610809371)]
    public virtual extern void SetMaxGuiConnections([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GuiType, [System.Runtime.InteropServices.In()] int MaxGuiSessions);
}

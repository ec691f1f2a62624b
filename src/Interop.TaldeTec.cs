/*
 * Declares managed views of three COM classes and one interface for each, so .NET code can create
 * the native objects and call them directly. Each class pairs a class identifier in its Guid
 * attribute with extern methods that the runtime forwards to the native object, and each interface
 * fixes the method order and dispatch numbers the native side expects. Strings cross the boundary
 * as BSTRs and System.Array parameters as SAFEARRAYs, converted by the interop marshaller on every
 * call. No managed fields exist here; all state lives in the COM objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Calling new on this class asks COM to create the object registered under this Guid;
/// ClassInterfaceType.None means no extra class interface is generated, so calls reach the object
/// through the interfaces it lists.
/// </summary>
[ComImport()]
[Guid("994DAC78-48E9-11D2-8ADF-0060B067A57C")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class ChassisManager : IChassisManager, IChassisControl
{
    /// <summary>
    /// This DispId must match the one on the same method in IChassisManager, because callers that
    /// go through IDispatch locate the method by this number, not by its name.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020001)]
    public virtual extern void RemoveDummy([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020002)]
    public virtual extern void SetNextChassisSlot([In] int ChassisNumber, [In] int SlotNumber);

    /// <summary>
    /// InterfaceTypes is passed by reference but marked In only, so the array is sent to the native
    /// side and any change made there is not copied back; Count is sent as a separate value next to
    /// it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020003)]
    public virtual extern void SetQarobotInterfaces([In] int Count, [In] ref Array InterfaceTypes);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020005)]
    public virtual extern void RemoveModule([In] int ModuleNumber);
}

/// <summary>
/// Dual interface: callers can bind through its vtable or late-bind through IDispatch. Members must
/// keep this order, because the runtime maps each declaration to the vtable slot at the same
/// position.
/// </summary>
[ComImport()]
[Guid("994DAC74-48E9-11D2-8ADF-0060B067A57C")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IChassisManager
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020001)]
    void RemoveDummy([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020002)]
    void SetNextChassisSlot([In] int ChassisNumber, [In] int SlotNumber);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020003)]
    void SetQarobotInterfaces([In] int Count, [In] ref Array InterfaceTypes);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020005)]
    void RemoveModule([In] int ModuleNumber);
}

/// <summary>
/// As with the chassis class, new creates the COM object registered under this Guid, and calls
/// reach it through the listed interfaces.
/// </summary>
[ComImport()]
[Guid("00BB01E4-4CDC-11D2-8AE2-0060B067A57C")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public class TestSessionManager : ITestSessionManager, ITestSessionControl
{
    /// <summary>
    /// pTestSession is marshalled as a COM interface pointer, so the object passed in must be
    /// reachable through that COM interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int RegisterSession([In] [MarshalAs(UnmanagedType.Interface)] TaldeTec.IAgtTestSession pTestSession,
                                              [In] [MarshalAs(UnmanagedType.BStr)] string SessionType,
                                              [In] int ProcessId);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SessionInitialized([In] int SessionHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void DeregisterSession([In] int SessionHandle);

    /// <summary>
    /// The label arrives as a BSTR that the marshaller copies into a managed string and then frees,
    /// so the caller owns only the managed copy.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetSessionLabel([In] int SessionHandle,
                                               [MarshalAs(UnmanagedType.BStr)] out string pSessionLabel);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetSessionLabel([In] int SessionHandle,
                                               [In] [MarshalAs(UnmanagedType.BStr)] string SessionLabel);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IsApplicationLicensed([In] [MarshalAs(UnmanagedType.BStr)] string SessionType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetNumLicensedPortsLeft([In] [MarshalAs(UnmanagedType.BStr)] string SessionType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ConnectGui([In] int SessionHandle, [In] [MarshalAs(UnmanagedType.BStr)] string GuiType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void DisconnectGui([In] int SessionHandle,
                                             [In] [MarshalAs(UnmanagedType.BStr)] string GuiType);
}

/// <summary>
/// InterfaceIsIUnknown makes this a vtable-only interface with no IDispatch, which is why its
/// members carry no DispId; declaration order alone decides which native slot each call uses.
/// </summary>
[ComImport()]
[Guid("29F32DBF-243F-11D3-AD86-0060B0EB18B4")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
public interface ITestSessionManager
{
    /// <summary>
    /// With default signature handling, a failing HRESULT from the native method is thrown as an
    /// exception, and the int returned here is the method's out value rather than the HRESULT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int RegisterSession([In] [MarshalAs(UnmanagedType.Interface)] TaldeTec.IAgtTestSession pTestSession,
                        [In] [MarshalAs(UnmanagedType.BStr)] string SessionType,
                        [In] int ProcessId);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SessionInitialized([In] int SessionHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DeregisterSession([In] int SessionHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionLabel([In] int SessionHandle,
                         [MarshalAs(UnmanagedType.BStr)] out string pSessionLabel);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetSessionLabel([In] int SessionHandle,
                         [In] [MarshalAs(UnmanagedType.BStr)] string SessionLabel);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int IsApplicationLicensed([In] [MarshalAs(UnmanagedType.BStr)] string SessionType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetNumLicensedPortsLeft([In] [MarshalAs(UnmanagedType.BStr)] string SessionType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ConnectGui([In] int SessionHandle, [In] [MarshalAs(UnmanagedType.BStr)] string GuiType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DisconnectGui([In] int SessionHandle,
                       [In] [MarshalAs(UnmanagedType.BStr)] string GuiType);
}

/// <summary>
/// Calling new creates the COM object registered under this Guid; the DispIds below must agree with
/// those in IHostFileBrowser for late-bound callers.
/// </summary>
[ComImport()]
[Guid("7C74909F-E3E5-11D3-8E75-0060B0FC8312")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class HostFileBrowser : IHostFileBrowser, TaldeTec.AgtHostManager
{
    /// <summary>
    /// Both outputs are out BSTRs turned into managed strings after the call, so the variables need
    /// no value beforehand.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020000)]
    public virtual extern void GetHostInfo([MarshalAs(UnmanagedType.BStr)] out string HostName,
                                           [MarshalAs(UnmanagedType.BStr)] out string HostId);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020001)]
    public virtual extern void GetVersion([MarshalAs(UnmanagedType.BStr)] out string pVersion);

    /// <summary>
    /// Count and Directories both travel in and out; the native side may replace the array, so read
    /// Directories after the call instead of keeping the array you passed in.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020002)]
    public virtual extern void GetListOfDirectories([In] [MarshalAs(UnmanagedType.BStr)] string Path,
                                                    [In] [MarshalAs(UnmanagedType.BStr)] string Pattern,
                                                    [In] [Out] ref int Count, [In] [Out] ref Array Directories);

    /// <summary>
    /// Same in-and-out contract as the directory listing: Files and Count may both be changed by
    /// the native side, so use their values after the call returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020003)]
    public virtual extern void GetListOfFiles([In] [MarshalAs(UnmanagedType.BStr)] string Path,
                                              [In] [MarshalAs(UnmanagedType.BStr)] string Pattern,
                                              [In] [Out] ref int Count, [In] [Out] ref Array Files);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020004)]
    public virtual extern void GetRootDirectory([MarshalAs(UnmanagedType.BStr)] out string Path);
}

/// <summary>
/// Dual interface like IChassisManager: it serves both vtable and IDispatch callers, so reordering
/// members or changing a DispId breaks one path or the other.
/// </summary>
[ComImport()]
[Guid("7C74909E-E3E5-11D3-8E75-0060B0FC8312")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IHostFileBrowser
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020000)]
    void GetHostInfo([MarshalAs(UnmanagedType.BStr)] out string HostName,
                     [MarshalAs(UnmanagedType.BStr)] out string HostId);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020001)]
    void GetVersion([MarshalAs(UnmanagedType.BStr)] out string pVersion);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020002)]
    void GetListOfDirectories([In] [MarshalAs(UnmanagedType.BStr)] string Path,
                              [In] [MarshalAs(UnmanagedType.BStr)] string Pattern,
                              [In] [Out] ref int Count, [In] [Out] ref Array Directories);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020003)]
    void GetListOfFiles([In] [MarshalAs(UnmanagedType.BStr)] string Path,
                        [In] [MarshalAs(UnmanagedType.BStr)] string Pattern,
                        [In] [Out] ref int Count, [In] [Out] ref Array Files);

    /// <summary>
    /// Path is out only: any value the variable held beforehand is ignored, and it receives the
    /// string the native side returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020004)]
    void GetRootDirectory([MarshalAs(UnmanagedType.BStr)] out string Path);
}

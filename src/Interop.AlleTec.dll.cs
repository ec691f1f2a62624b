/*
 * Declares managed bindings to a COM packet-capture and port-control component: three callback
 * interfaces, two dual command interfaces, a creatable coclass and two event delegates. Every
 * member forwards to native code, so each signature, attribute, DispId and member order must match
 * the component's type library exactly. Most calls take an int port handle. The packet-reading
 * calls instead take an int pointer handle, the kind of value PacketPointerNew returns, which
 * PacketPointerDelete takes back. Strings cross as BSTRs, and arrays come back as SAFEARRAYs
 * surfaced as System.Array.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// IUnknown-only interface with no DispIds, so native code reaches these methods by vtable slot in
/// declaration order; reordering, inserting or removing a member shifts every later slot and sends
/// calls to the wrong method.
/// </summary>
[ComImport]
[Guid("935C8EA9-2941-44E9-81CC-3279F948F73E")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
public interface IAnalyzerStatusEvents
{
    /// <summary>
    /// Every argument is an input int and nothing is returned, so a handler can only react to the
    /// reported values, not answer the caller.
    /// </summary>
    void ConfigSpaceChanged([In] int portHandle, [In] int offset, [In] int value, [In] int mask, [In] int lostEvents);

    void LaneSkewChanged([In] int portHandle, [In] int lane, [In] int value);

    void TriggerOutStatusChanged([In] int portHandle);
}

/// <summary>
/// Dual interface, callable through the vtable or late-bound through IDispatch using the DispIds
/// below; both paths need the declaration order and the DispId values kept as they are.
/// </summary>
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("F374AA89-2DB8-4C13-9EBE-6F13A6EFB246")]
public interface IPacketCapture
{
    [DispId(1610743808)]
    int AnalyzerPropGet([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerProp prop);
    [DispId(1610743809)]
    void AnalyzerPropSet([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerProp prop, [In] int value);
    [DispId(1610743810)]
    void TrigSeqSet([In] int portHandle, [MarshalAs(UnmanagedType.BStr), In] string value);
    [DispId(1610743811)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string TrigSeqGet([In] int portHandle);
    [DispId(1610743812)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string TrigSeqStateGet([In] int portHandle);
    /// <summary>
    /// Both bounds come back through out parameters, so the caller supplies no starting values.
    /// </summary>
    [DispId(1610743813)]
    void PacketRangeGet([In] int portHandle, out int pFirst, out int pLast);
    /// <summary>
    /// The returned int is a handle, not a memory address; it is what the ptr parameters of the
    /// following methods take, and it is handed back through PacketPointerDelete.
    /// </summary>
    [DispId(1610743814)]
    int PacketPointerNew([In] int portHandle);
    [DispId(1610743815)]
    void PacketPointerDelete([In] int ptr);
    [DispId(1610743816)]
    void GotoFirstPacket([In] int ptr);
    [DispId(1610743817)]
    void GotoTriggerPacket([In] int ptr);
    /// <summary>
    /// pCount is [In, Out], so the caller's value is sent and the callee's value replaces it. The
    /// low time half is unsigned, so it must be widened without sign extension when joined with
    /// pTimeHi, e.g. ((long)1 &lt;&lt; 32) | 5u gives 4294967301.
    /// </summary>
    [DispId(1610743818)]
    void PacketGet([In] int ptr, out uint pStatus, out byte pLinkNum, out uint pTimeLo, out int pTimeHi, out uint pDuration, out int pPacketNum, [Out, In] ref int pCount, out Array packetData);
    [DispId(1610743819)]
    void Run([In] int portHandle);
    [DispId(1610743820)]
    void Stop([In] int portHandle);
    [DispId(1610743821)]
    int StatusRead([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerStatus status);
    /// <summary>
    /// Returns its data only as an untyped Array; the caller must cast it to the element type the
    /// component produces.
    /// </summary>
    [DispId(1610743822)]
    void PacketGetMultiple([In] int ptr, out Array packetData);
}

/// <summary>
/// Constructing this class with new creates the COM object from the Guid below; the
/// source-interface string is a null-separated list ended by a double null, which the runtime uses
/// to wire the extern events.
/// </summary>
[ComImport]
[Guid("8167B4F1-6C27-41A0-BC01-8D7A3C27D4B2")]
[ComSourceInterfaces("AlleTec.IAlleTecAnalyzerEvents\0\0")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class PacketAnalyzer : IPacketCapture, AgtPCIE.AgtPCIEAnalyzer, IAnalyzer
{
    /// <summary>
    /// Extern events have no managed storage; adding a handler makes the runtime connect a sink to
    /// the component's connection point.
    /// </summary>
    public virtual extern event TrigSeqStateHandler TrigSeqStateChanged;
    public virtual extern event TrigSeqValueHandler TrigSeqChanged;
    public virtual extern event StatusChangedHandler StatusChanged;
    public virtual extern event AnalyzerPropChangedHandler AnalyzerPropChanged;

    /// <summary>
    /// InternalCall with no body makes the runtime forward each call to the COM object; every
    /// DispId repeats the one on IPacketCapture so late-bound and early-bound calls reach the same
    /// native member.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743808)]
    public virtual extern int AnalyzerPropGet([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerProp prop);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743809)]
    public virtual extern void AnalyzerPropSet([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerProp prop, [In] int value);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743810)]
    public virtual extern void TrigSeqSet([In] int portHandle, [In, MarshalAs(UnmanagedType.BStr)] string value);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743811)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string TrigSeqGet([In] int portHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743812)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string TrigSeqStateGet([In] int portHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743813)]
    public virtual extern void PacketRangeGet([In] int portHandle, out int pFirst, out int pLast);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743814)]
    public virtual extern int PacketPointerNew([In] int portHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743815)]
    public virtual extern void PacketPointerDelete([In] int ptr);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743816)]
    public virtual extern void GotoFirstPacket([In] int ptr);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743817)]
    public virtual extern void GotoTriggerPacket([In] int ptr);

    /// <summary>
    /// Same signature as IPacketCapture.PacketGet, including the [In, Out] count; any change must
    /// be made in both places.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743818)]
    public virtual extern void PacketGet([In] int ptr, out uint pStatus, out byte pLinkNum, out uint pTimeLo, out int pTimeHi, out uint pDuration, out int pPacketNum, [In, Out] ref int pCount, out Array packetData);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743819)]
    public virtual extern void Run([In] int portHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743820)]
    public virtual extern void Stop([In] int portHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743821)]
    public virtual extern int StatusRead([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerStatus status);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743822)]
    public virtual extern void PacketGetMultiple([In] int ptr, out Array packetData);
}

/// <summary>
/// ComVisible(false) keeps the delegate off COM; its parameters mirror
/// ITrigSeqEvents.TrigSeqStateChanged so the runtime can route that callback to it.
/// </summary>
[ComVisible(false)]
public delegate void TrigSeqStateHandler([In] int portHandle, [In, MarshalAs(UnmanagedType.BStr)] string state);

/// <summary>
/// Same shape as TrigSeqStateHandler but mirrors ITrigSeqEvents.TrigSeqChanged, carrying a value
/// string instead of a state string.
/// </summary>
[ComVisible(false)]
public delegate void TrigSeqValueHandler([In] int portHandle, [In, MarshalAs(UnmanagedType.BStr)] string value);

/// <summary>
/// Vtable-only callback interface like IAnalyzerStatusEvents, so member order fixes the slot each
/// native call lands in.
/// </summary>
[ComImport]
[Guid("86BE8A3B-244F-4829-BE99-EA146C02348A")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
public interface ITrigSeqEvents
{
    void TrigSeqStateChanged([In] int portHandle, [In, MarshalAs(UnmanagedType.BStr)] string state);

    void TrigSeqChanged([In] int portHandle, [In, MarshalAs(UnmanagedType.BStr)] string value);

    /// <summary>
    /// The status enum is marshaled as its underlying integer, so the enum's declared values must
    /// match the native numbering.
    /// </summary>
    void StatusChanged([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerStatus status, [In] int value);

    void AnalyzerPropChanged([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerProp prop, [In] int value);
}

/// <summary>
/// Dual command interface; its DispIds are not contiguous, so each must stay exactly as declared
/// rather than being renumbered in sequence.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("DE145948-2FB7-4189-80C3-7D5EEC7C5D7A")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IPortController
{
    [DispId(1610743843)]
    void Run([In] int portHandle);

    [DispId(1610743844)]
    void Stop([In] int portHandle);

    /// <summary>
    /// Reads through an out SAFEARRAY, with the element count passed both ways through pCount.
    /// </summary>
    [DispId(1610743845)]
    void DataMemRead([In] int portHandle, [In] int offset, [In] int length, [Out, In] ref int pCount, out Array psaData);

    /// <summary>
    /// The array goes by reference but is marked In only, so changes the callee makes to the
    /// reference do not come back to the caller.
    /// </summary>
    [DispId(1610743846)]
    void DataMemWrite([In] int portHandle, [In] int offset, [In] int length, [In] ref Array psaData);

    /// <summary>
    /// Returns two parallel arrays, values and masks, each with its own in/out count, so the two
    /// counts must be read separately.
    /// </summary>
    [DispId(1610743847)]
    void ConfReadAll([In] int portHandle, [Out, In] ref int pCount, out Array psaValueData, [Out, In] ref int pCount2, out Array psaMaskData);

    [DispId(1610743848)]
    int ConfRegMaskRead([In] int portHandle, [In] int offset);

    [DispId(1610743849)]
    void ConfRegMaskWrite([In] int portHandle, [In] int offset, [In] int val);

    [DispId(1610743850)]
    int ConfRegRead([In] int portHandle, [In] int offset);

    [DispId(1610743851)]
    void ConfRegWrite([In] int portHandle, [In] int offset, [In] int val);

    /// <summary>
    /// Takes a dword number, while SiCompMemGet below takes a byte count; the two units must not be
    /// mixed.
    /// </summary>
    [DispId(1610743856)]
    int SiCompMemDWGet([In] int portHandle, [In] int dwNum);

    [DispId(1610743857)]
    void SiCompMemGet([In] int portHandle, [In] int numBytes, [Out, In] ref int pCount, out Array psaMemoryData);

    [DispId(1610743858)]
    void SiDefaultSet([In] int portHandle);

    [DispId(1610743860)]
    int SiReqMemDWGet([In] int portHandle, [In] int dwNum);

    [DispId(1610743861)]
    void SiReqMemGet([In] int portHandle, [In] int numBytes, [Out, In] ref int pCount, out Array psaMemoryData);

    [DispId(1610743862)]
    void SiReqMemDWSet([In] int portHandle, [In] int dwNum, [In] int val);

    /// <summary>
    /// The memory data goes in as an In-only array reference, sized by numBytes rather than by a
    /// separate in/out count.
    /// </summary>
    [DispId(1610743863)]
    void SiReqMemSet([In] int portHandle, [In] int numBytes, [In] ref Array psaMemoryData);

    [DispId(1610743865)]
    void SiSend([In] int portHandle);

    [DispId(1610743869)]
    int DataErrorStatusRead([In] int portHandle);

    [DispId(1610743870)]
    int DataLinkStateRead([In] int portHandle);

    [DispId(1610743876)]
    void HWChannelStatusSnapshot([In] int portHandle);

    /// <summary>
    /// Lane skew is read and written per lane index; LaneSkewChanged on IAnalyzerStatusEvents
    /// reports the same lane and value pair.
    /// </summary>
    [DispId(1610743878)]
    int LaneSkewRead([In] int portHandle, [In] int lane);

    [DispId(1610743879)]
    void LaneSkewWrite([In] int portHandle, [In] int lane, [In] int val);

    [DispId(1610743880)]
    void LinkUp([In] int portHandle);

    [DispId(1610743882)]
    int LinkWidthStatusRead([In] int portHandle);

    [DispId(1610743883)]
    int ProtocolErrorStatusRead([In] int portHandle);

    [DispId(1610743885)]
    void RxErrorStart([In] int portHandle);

    [DispId(1610743886)]
    void RxErrorStop([In] int portHandle);

    [DispId(1610743891)]
    int TxStatusRead([In] int portHandle);

    [DispId(1610743892)]
    int RxStatusRead([In] int portHandle);

    [DispId(1610743894)]
    void StatisticsStatusClear([In] int portHandle);

    [DispId(1610743896)]
    void ExerciserStatusReset([In] int portHandle);

    [DispId(1610743897)]
    void ExerciserStatusSnapshot([In] int portHandle);

    [DispId(1610743902)]
    int PatternStatusRead([In] int portHandle, [In] int term);

    [DispId(1610743903)]
    void PatternStatusReset([In] int portHandle);

    [DispId(1610743904)]
    void PatternRun([In] int portHandle);

    [DispId(1610743905)]
    void PatternStop([In] int portHandle);

    [DispId(1610743906)]
    void PatternDefaultSet([In] int portHandle);

    [DispId(1610743908)]
    void PerformanceCounterStatusReset([In] int portHandle);

    [DispId(1610743909)]
    void PerformanceCounterStatusSnapshot([In] int portHandle);

    /// <summary>
    /// prop is a plain int here, unlike the enum-typed prop parameters on IPacketCapture, so
    /// callers must pass the raw number.
    /// </summary>
    [DispId(1610743911)]
    int TriggerOutStatusRead([In] int portHandle, [In] int prop);

    [DispId(1610743912)]
    void TriggerOutStatusClear([In] int portHandle);
}

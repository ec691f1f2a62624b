/*
 * Imports the COM class that carries out the test run, so managed code can create it with new and
 * call it directly. Every method is extern with InternalCall, which means the runtime forwards
 * each call to the underlying COM object instead of running managed code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The Guid is the class id used when the object is created. ComSourceInterfaces names the outgoing
/// event interface as a double-null-terminated list, and FCanCreate marks the class as creatable.
/// </summary>
[ComImport, ClassInterface(ClassInterfaceType.None), Guid("953033AC-6772-11D2-8031-0060B067166F"), ComSourceInterfaces("WelleZa.ITallalorTestControllerEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class TestController : ITestController, ITestControllerEvents, ITestControllerCallbacks
{
    /// <summary>
    /// Each DispId must equal the one on the matching ITestController member, since both describe
    /// the same COM method.
    /// </summary>
    [DispId(0x60020002)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetTestDuration([In] int Seconds);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020003)]
    public virtual extern int GetTestDuration();
    [DispId(0x60020004)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetTestDurationLimits([In, Out] ref int pMinSeconds, [In, Out] ref int pMaxSeconds);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020005)]
    public virtual extern void SetSamplingInterval([In] int Seconds);
    [DispId(0x60020006)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetSamplingInterval();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020007)]
    public virtual extern void GetSamplingIntervalLimits([In, Out] ref int pMinSeconds, [In, Out] ref int pMaxSeconds);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020008)]
    public virtual extern void SetTrickleTime([In] int Seconds);
    [DispId(0x60020009)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetTrickleTime();
    [DispId(0x6002000a)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetTrickleTimeLimits([In, Out] ref int pMinSeconds, [In, Out] ref int pMaxSeconds);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x6002000b)]
    public virtual extern void StartTest();
    [DispId(0x6002000c)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void StopTest();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x6002000d)]
    public virtual extern void WaitUntilTestStops();
    [DispId(0x6002000f)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetStartTime();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0x60020010)]
    public virtual extern int GetElapsedTime();
}

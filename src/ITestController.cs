/*
 * Declares the COM contract for driving a test run. It covers three timing settings (test
 * duration, sampling interval and trickle time), each with a setter, a getter and a limits query.
 * It also covers starting, stopping and waiting on the run, and reading its start and elapsed
 * times. TestController is one class that implements it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// This is a dual interface imported from COM, so member order fixes the vtable slots, and members
/// must not be reordered or inserted. The DispIds serve late-bound callers.
/// </summary>
[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("953033AD-6772-11D2-8031-0060B067166F")]
public interface ITestController
{
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
    void SetTestDuration([In] int Seconds);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
    int GetTestDuration();
    /// <summary>
    /// Both arguments are by reference and come back holding the allowed minimum and maximum.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
    void GetTestDurationLimits([In, Out] ref int pMinSeconds, [In, Out] ref int pMaxSeconds);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
    void SetSamplingInterval([In] int Seconds);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
    int GetSamplingInterval();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
    void GetSamplingIntervalLimits([In, Out] ref int pMinSeconds, [In, Out] ref int pMaxSeconds);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)]
    void SetTrickleTime([In] int Seconds);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)]
    int GetTrickleTime();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000a)]
    void GetTrickleTimeLimits([In, Out] ref int pMinSeconds, [In, Out] ref int pMaxSeconds);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
    void StartTest();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000c)]
    void StopTest();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)]
    void WaitUntilTestStops();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000f)]
    int GetStartTime();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020010)]
    int GetElapsedTime();
}

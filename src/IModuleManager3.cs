/*
 * Declares the managed view of a COM dual interface for working with modules, most of which are
 * picked by a BSTR serial number: rebooting, updating, listing, naming, annotating, locking,
 * shutting down and querying chassis and network details. Callers get an object implementing it
 * from COM and call it through runtime interop; nothing in this interface has a managed body.
 * Strings cross the boundary as BSTRs. List results come back through a ref count and a ref Array,
 * both passed in and out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// ComImport with this Guid ties the interface to its COM interface identifier. If the guid is
/// changed, the runtime's QueryInterface for this interface no longer matches.
/// </summary>
[ComImport]
[Guid("994DAC72-48E9-11D2-8ADF-0060B067A57C")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
public interface IModuleManager3
{
      /// <summary>
      /// For early-bound calls through the dual interface, declaration order sets the vtable slot
      /// of each method, so members must not be reordered, inserted or removed. The DispId values
      /// serve late-bound IDispatch calls and are not consecutive, so they must stay exactly as
      /// given rather than follow position.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743809)]
      void RebootAllModules();

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743810)]
      void UpdateModules();

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743811)]
      void RemoveDeadModules();

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743812)]
      void DisableAutoUpdate();

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743813)]
      void EnableAutoUpdate();

      /// <summary>
      /// Flag-style results here are plain ints with no MarshalAs to bool, so callers must test
      /// them against zero themselves.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743814)]
      int IsAutoUpdateEnabled();

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743815)]
      void UseSingleModule([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      /// <summary>
      /// Both parameters are passed by reference in both directions, so whatever the COM object
      /// writes back replaces the caller's count and array variables. The same pattern holds for
      /// every list method below.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743816)]
      void ListModules([In][Out] ref int Count, [In][Out] ref Array ModuleNumbers);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743817)]
      void ListAllModules([In][Out] ref int Count, [In][Out] ref Array SerialNumbers);

      /// <summary>
      /// Returned BSTRs are converted to managed strings by the interop marshaler, which also frees
      /// the native BSTR.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743818)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetSerialNumber([In] int ModuleNumber);

      /// <summary>
      /// Takes a serial number and returns an int, the reverse shape of GetSerialNumber; neither
      /// side checks its input before the call crosses into COM.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743819)]
      int GetModuleNumber([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      /// <summary>
      /// Unlike the other list methods, this one also takes a serial number, so its result is
      /// scoped to the one module that string names.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743820)]
      void ListModuleTypes([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In][Out] ref int Count, [In][Out] ref Array ModuleTypes);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743823)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetModuleName([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743824)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetNamedModule([In][MarshalAs(UnmanagedType.BStr)] string ModuleName);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743825)]
      void SaveModuleList();

      /// <summary>
      /// Same count-and-array pattern as ListAllModules; no managed code ties it to the state that
      /// SaveModuleList writes.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743826)]
      void GetSavedModuleList([In][Out] ref int Count, [In][Out] ref Array SerialNumbers);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743827)]
      void ListNewModules([In][Out] ref int Count, [In][Out] ref Array SerialNumbers);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743828)]
      void ListMissingModules([In][Out] ref int Count, [In][Out] ref Array SerialNumbers);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743831)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetPortName([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] int PortNumber);

      /// <summary>
      /// Returns an int for a port name, where GetPortName goes from an int port number back to a
      /// BSTR name.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743832)]
      int GetNamedPort([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In][MarshalAs(UnmanagedType.BStr)] string PortName);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743833)]
      int GetNcpCount([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743834)]
      int IsModuleSynchronized([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743835)]
      int IsChassisBlade([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743836)]
      int GetChassisNumber([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743837)]
      int GetChassisSlotNumber([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743838)]
      void SetModuleAnnotation([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In][MarshalAs(UnmanagedType.BStr)] string ModuleAnnotation);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743839)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetModuleAnnotation([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743840)]
      int IsModuleClockMaster([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743841)]
      int IsDummyModule([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      /// <summary>
      /// NcpIndex is passed straight through with no range check here; any bounds checking belongs
      /// to the COM object.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743842)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetIpAddress([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] int NcpIndex);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743843)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetPrimaryIpAddress([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      /// <summary>
      /// Takes no serial number, so by this signature its answer is not tied to any one module.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743844)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetHostIpAddress();

      /// <summary>
      /// GetModuleLock and UnlockModule are separate calls, and nothing in this interface pairs
      /// them.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743846)]
      int GetModuleLock([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743847)]
      void UnlockModule([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743848)]
      void RebootModule([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      /// <summary>
      /// Unlike the other Is members, this one returns void and gives its answer through an out
      /// int, so the caller reads pShutdownRequired instead of a return value.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743849)]
      void IsShutdownRequired([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber, out int pShutdownRequired);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743850)]
      void ShutdownModule([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743851)]
      void FlashModuleLEDs([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743852)]
      void ShowIpAddresses();

      /// <summary>
      /// Takes no argument, so by this signature the message is not tied to any one module.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743853)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetNumberingErrorMessage();
}

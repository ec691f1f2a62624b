/*
 * Declares a managed class that stands in for a COM class handling modules identified by serial
 * numbers, so .NET code can create the native object and call it directly. Every method is an
 * extern InternalCall member with no managed body, and the runtime's COM interop forwards each
 * call to the native object. It marshals arguments and results on the way in and out. Strings
 * cross as BSTRs, list queries fill a caller-supplied count and array by reference, and yes/no
 * style queries come back as raw ints. The class also names an event source interface, so managed
 * handlers can subscribe to events raised by the native object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#region Imports

/// <summary>
/// Because of ComImport with a Guid, constructing this class activates the COM class registered
/// under that CLSID; if no such class is registered, construction throws a COMException instead of
/// returning an object.
/// </summary>
[ComImport]
[ComSourceInterfaces("TaldeTec.ITallalorModuleManagerEvents\0\0")]
[Guid("994DAC76-48E9-11D2-8ADF-0060B067A57C")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public class ModuleManager2 : IModuleManager3, IModuleManager2, IModuleManagerEvents
{
	/// <summary>
	/// Each member is virtual extern with InternalCall, so there is no IL to change here; its
	/// DispId must match the type library so that late-bound callers reach the same native member.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743809)]
	public virtual extern void RebootAllModules();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743810)]
	public virtual extern void UpdateModules();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743811)]
	public virtual extern void RemoveDeadModules();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743812)]
	public virtual extern void DisableAutoUpdate();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743813)]
	public virtual extern void EnableAutoUpdate();

	/// <summary>
	/// The result is returned as a plain int and is not converted to bool, so callers compare the
	/// value themselves.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743814)]
	public virtual extern int IsAutoUpdateEnabled();

	/// <summary>
	/// The managed string is copied into a BSTR for the duration of the call, so later changes on
	/// either side do not affect each other.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743815)]
	public virtual extern void UseSingleModule([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	/// <summary>
	/// Both arguments are marshaled in and back out, so the native side may replace the caller's
	/// array and count; read both after the call rather than relying on what was passed in.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743816)]
	public virtual extern void ListModules([In] [Out] ref int Count, [In] [Out] ref Array ModuleNumbers);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743817)]
	public virtual extern void ListAllModules([In] [Out] ref int Count, [In] [Out] ref Array SerialNumbers);

	/// <summary>
	/// The returned BSTR is converted to a managed string, and the marshaler frees the native copy.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743818)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetSerialNumber([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743819)]
	public virtual extern int GetModuleNumber([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	/// <summary>
	/// The serial number selects the module, and as with the other list calls, the count and array
	/// come back replaced by the native side.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743820)]
	public virtual extern void ListModuleTypes([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] [Out] ref int Count, [In] [Out] ref Array ModuleTypes);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743823)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetModuleName([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743824)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetNamedModule([In] [MarshalAs(UnmanagedType.BStr)] string ModuleName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743825)]
	public virtual extern void SaveModuleList();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743826)]
	public virtual extern void GetSavedModuleList([In] [Out] ref int Count, [In] [Out] ref Array SerialNumbers);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743827)]
	public virtual extern void ListNewModules([In] [Out] ref int Count, [In] [Out] ref Array SerialNumbers);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743828)]
	public virtual extern void ListMissingModules([In] [Out] ref int Count, [In] [Out] ref Array SerialNumbers);

	/// <summary>
	/// The port is chosen by an int index alongside the serial number, and its name is returned as
	/// a BSTR converted to a managed string.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743831)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetPortName([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] int PortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743832)]
	public virtual extern int GetNamedPort([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] [MarshalAs(UnmanagedType.BStr)] string PortName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743833)]
	public virtual extern int GetNcpCount([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743834)]
	public virtual extern int IsModuleSynchronized([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743835)]
	public virtual extern int IsChassisBlade([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743836)]
	public virtual extern int GetChassisNumber([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743837)]
	public virtual extern int GetChassisSlotNumber([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743838)]
	public virtual extern void SetModuleAnnotation([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] [MarshalAs(UnmanagedType.BStr)] string ModuleAnnotation);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743839)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetModuleAnnotation([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743840)]
	public virtual extern int IsModuleClockMaster([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743841)]
	public virtual extern int IsDummyModule([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743842)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetIpAddress([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber, [In] int NcpIndex);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743843)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetPrimaryIpAddress([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743844)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetHostIpAddress();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743846)]
	public virtual extern int GetModuleLock([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743847)]
	public virtual extern void UnlockModule([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743848)]
	public virtual extern void RebootModule([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	/// <summary>
	/// The answer comes back through an out parameter rather than a return value, so the caller's
	/// variable is always overwritten when the call returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743849)]
	public virtual extern void IsShutdownRequired([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber, out int pShutdownRequired);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743850)]
	public virtual extern void ShutdownModule([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743851)]
	public virtual extern void FlashModuleLEDs([In] [MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743852)]
	public virtual extern void ShowIpAddresses();

	/// <summary>
	/// Takes no module argument, so the message describes the manager as a whole rather than a
	/// single serial number.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743853)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetNumberingErrorMessage();
}

#endregion

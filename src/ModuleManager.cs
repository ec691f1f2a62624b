/*
 * Names the creatable COM class whose GUID is the CLSID used when managed code constructs it, so
 * new ModuleManager() creates the COM object and returns a runtime callable wrapper. Its methods
 * have no managed bodies: the runtime binds each extern InternalCall member to the matching slot
 * of IModuleManager on that object. The class also lists IModuleControl and IModuleManagerEvents,
 * which the wrapper reaches through QueryInterface when the instance is cast to them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// ClassInterface None exposes no generated class interface, and the ComSourceInterfaces string
/// names the outgoing event interface in the attribute's null-separated, double-null-terminated
/// form.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("994DAC77-48E9-11D2-8ADF-0060B067A57C"), ComSourceInterfaces("TaldeTec.IAgtModuleManagerEvents\0\0")]
[ComImport]
public class ModuleManager : IModuleManager, IModuleControl, IModuleManagerEvents
{
	/// <summary>
	/// Signatures and parameter attributes here must match IModuleManager exactly, since each call
	/// is routed to the interface slot of the same method.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void ListModules([In][Out] ref int pCount, [In][Out] ref Array ppModuleNumbers);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetModuleNumber([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void GetModuleName([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string pModuleName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void ListModuleTypes([In] int ModuleNumber, [In][Out] ref int Count, [In][Out] ref Array ModuleTypes);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void GetNamedModule([MarshalAs(UnmanagedType.BStr), In] string ModuleName, out int pModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void GetPortName([In] int ModuleNumber, [In] int PortNumber, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string pPortName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void GetNamedPort([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr), In] string PortName, out int pPortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetNcpCount([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetRegistryNumber([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr), In] string Key);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetRegistryString([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr), In] string Key);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetIplValue([In] int ModuleNumber, [In][MarshalAs(UnmanagedType.BStr)] string Key);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int IsDummyModule([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetModuleLock([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetChassisUpstreamLock([In] int ChassisNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetChassisDownstreamLock([In] int ChassisNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void RebootModule([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void GetNcpAddress([In] int ModuleNumber, [In] int NcpIndex, out int pIpAddress, out int pPortNumber);

	/// <summary>
	/// LockModules and UnlockModules share one parameter layout, and UnlockAllModules takes only
	/// the session handle.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void LockModules([In] int Count, [In] ref Array ModuleNumbers, [In] int UpstreamLockCount, [In] ref Array UpstreamLocks, [In] int DownstreamLockCount, [In] ref Array DownstreamLocks, [In] int SessionHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void UnlockModules([In] int Count, [In] ref Array ModuleNumbers, [In] int UpstreamLockCount, [In] ref Array UpstreamLocks, [In] int DownstreamLockCount, [In] ref Array DownstreamLocks, [In] int SessionHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void UnlockAllModules([In] int SessionHandle);
}

/*
 * Declares the COM interface, with the given GUID and derived directly from IUnknown, through
 * which callers list modules and look them up by serial number or name, read port names, registry
 * and IPL values and NCP addresses, reboot a module, and take or release module and chassis locks
 * for a session. Because it is an IUnknown-based imported interface, each member maps to a vtable
 * slot in declaration order, so members must not be reordered, added or removed. String arguments
 * cross as BSTRs and Array arguments as SAFEARRAYs.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

/// <summary>
/// The interface has no managed implementation, and casting the COM object to it triggers a
/// QueryInterface call for the GUID below.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
[Guid("994DAC71-48E9-11D2-8ADF-0060B067A57C")]
public interface IModuleManager
{
	/// <summary>
	/// The count and the array are both in/out, so the callee can replace the caller's array and
	/// count.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ListModules([In][Out] ref int pCount, [In][Out] ref Array ppModuleNumbers);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetModuleNumber([In][MarshalAs(UnmanagedType.BStr)] string SerialNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void GetModuleName([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string pModuleName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void ListModuleTypes([In] int ModuleNumber, [In][Out] ref int Count, [In][Out] ref Array ModuleTypes);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void GetNamedModule([MarshalAs(UnmanagedType.BStr), In] string ModuleName, out int pModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void GetPortName([In] int ModuleNumber, [In] int PortNumber, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string pPortName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void GetNamedPort([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr), In] string PortName, out int pPortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetNcpCount([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetRegistryNumber([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr), In] string Key);

	[return: MarshalAs(UnmanagedType.BStr)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	string GetRegistryString([In] int ModuleNumber, [MarshalAs(UnmanagedType.BStr), In] string Key);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetIplValue([In] int ModuleNumber, [In][MarshalAs(UnmanagedType.BStr)] string Key);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IsDummyModule([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetModuleLock([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetChassisUpstreamLock([In] int ChassisNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetChassisDownstreamLock([In] int ChassisNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void RebootModule([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void GetNcpAddress([In] int ModuleNumber, [In] int NcpIndex, out int pIpAddress, out int pPortNumber);

	/// <summary>
	/// Each count is passed next to the array it describes, and the last argument names the session
	/// the locks are taken for.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void LockModules([In] int Count, [In] ref Array ModuleNumbers, [In] int UpstreamLockCount, [In] ref Array UpstreamLocks, [In] int DownstreamLockCount, [In] ref Array DownstreamLocks, [In] int SessionHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void UnlockModules([In] int Count, [In] ref Array ModuleNumbers, [In] int UpstreamLockCount, [In] ref Array UpstreamLocks, [In] int DownstreamLockCount, [In] ref Array DownstreamLocks, [In] int SessionHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void UnlockAllModules([In] int SessionHandle);
}

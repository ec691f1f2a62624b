/*
 * Declares the managed side of a native COM component so .NET code can query modules and chassis,
 * and add, find, group and remove ports. It contains an IUnknown-based restore-notification
 * interface, a creatable COM class whose extern members all dispatch to the native object, and
 * three delegate types for that class's events. Ports added through the class come back as integer
 * handles, which its other methods take to read details, set comments, build groups and remove
 * ports. No managed logic runs here, so behaviour on bad module numbers or handles is whatever the
 * native object does.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Because this is an IUnknown interface, calls bind by vtable slot, so the two methods must stay
/// in this order. RestoreInterfaceStarting and RestoreInterfaceDone take the same BSTR name,
/// letting a caller pair the start and end notices for one interface.
/// </summary>
[ComImport]
[Guid("592B2EF1-CC96-11D4-99E2-0010B556E535")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IInterfaceRestoreNotifier
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	void RestoreInterfaceStarting([MarshalAs(UnmanagedType.BStr), In] string InterfaceName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void RestoreInterfaceDone([MarshalAs(UnmanagedType.BStr), In] string InterfaceName);
}

/// <summary>
/// The Guid here is the class id, so `new ModulePortSelector()` makes the runtime create the native
/// object. The double-null-terminated ComSourceInterfaces string names the event source interface
/// that the extern events below are hooked to.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComSourceInterfaces("AgtSession.IAgtPortSelectorEvents\0\0")]
[ComImport]
[ClassInterface(ClassInterfaceType.None)]
[Guid("EE58B3CB-57DE-11D2-8AE3-0060B067A57C")]
public class ModulePortSelector : AgtSession.IAgtPortSelector, AgtSession.AgtPortSelector, IPortSelectorEvents
{
	/// <summary>
	/// PortAdded and PortRemoved pass the affected port handle. They use two delegate types whose
	/// signatures are identical.
	/// </summary>
	public virtual extern event PortHandleHandler PortAdded;
	public virtual extern event PortHandleCallback PortRemoved;
	public virtual extern event StartupMessageHandler ApplicationStartup;

	/// <summary>
	/// Count and ModuleNumbers are both passed by reference in and out, so the native side can
	/// replace the array and report how many entries it filled.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743808)]
	public virtual extern void ListModules([In][Out] ref int Count, [In][Out] ref Array ModuleNumbers);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743809)]
	public virtual extern int GetLastModule();

	/// <summary>
	/// The returned BSTR is marshaled into a managed string.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743811)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetModuleName([In] int ModuleNumber);

	/// <summary>
	/// This and the other Is* queries return int rather than bool, exactly as the native method
	/// declares them.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743812)]
	public virtual extern int IsModuleSynchronized([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743813)]
	public virtual extern int IsChassisBlade([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743814)]
	public virtual extern int GetChassisNumber([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743815)]
	public virtual extern int GetChassisSlotNumber([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743817)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetPortLabel([In] int ModuleNumber, [In] int PortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743818)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetPortName([In] int ModuleNumber, [In] int PortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743819)]
	public virtual extern void ListModuleTypes([In] int ModuleNumber, [In][Out] ref int Count, [In][Out] ref Array ModuleTypes);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743821)]
	public virtual extern int GetModuleLimit();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743822)]
	public virtual extern int IsModuleSupported([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743823)]
	public virtual extern void ListSessionModuleTypes([In] int ModuleNumber, [In][Out] ref int Count, [In][Out] ref Array ModuleTypes);

	/// <summary>
	/// Lock state is read per module, while the two chassis queries below take a chassis number
	/// instead.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743825)]
	public virtual extern int GetModuleLock([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743826)]
	public virtual extern int GetChassisUpstreamLock([In] int ChassisNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743827)]
	public virtual extern int GetChassisDownstreamLock([In] int ChassisNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743828)]
	public virtual extern void GetLockedModuleList([In][Out] ref int Count, [In][Out] ref Array ModuleNumbers);

	/// <summary>
	/// This reports locked modules as a first and last number through two refs, whereas
	/// GetLockedModuleList returns an explicit array.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743829)]
	public virtual extern void GetLockedModules([In][Out] ref int pFirstModule, [In][Out] ref int pLastModule);

	/// <summary>
	/// Because the selection arrays are marked [In] on a by-ref parameter, the marshaler copies
	/// them to the native side only. The results come back through the in/out RequiredCount and
	/// RequiredModules pair.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743830)]
	public virtual extern void ListRequiredModules([In] int SelectedCount, [In] ref Array SelectedModules, [In][Out] ref int RequiredCount, [In][Out] ref Array RequiredModules);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743831)]
	public virtual extern void ListUnavailableModules([In] int SelectedCount, [In] ref Array SelectedModules, [In][Out] ref int UnavailableCount, [In][Out] ref Array UnavailableModules);

	/// <summary>
	/// The returned int is the port handle that RemovePort, GetPortDetails, SetPortComment and
	/// AddGroup take.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743832)]
	public virtual extern int AddPort([In] int ModuleNumber, [In] int PortNumber);

	/// <summary>
	/// Ports are named by label here. pHandleCount and PortHandles return the handles that were
	/// created.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743833)]
	public virtual extern void AddPorts([In] int LabelCount, [In] ref Array PortLabels, [In][Out] ref int pHandleCount, [In][Out] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743834)]
	public virtual extern int AddNamedPort([MarshalAs(UnmanagedType.BStr), In] string ModuleName, [MarshalAs(UnmanagedType.BStr), In] string PortName);

	/// <summary>
	/// This is the same as AddPorts, but it also passes a list of module numbers.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743835)]
	public virtual extern void AddPortsWithLock([In] int LabelCount, [In] ref Array PortLabels, [In] int ModuleCount, [In] ref Array ModuleNumbers, [In][Out] ref int pHandleCount, [In][Out] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743836)]
	public virtual extern void RemovePort([In] int PortHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743837)]
	public virtual extern void RemovePorts([In] int PortCount, [In] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743838)]
	public virtual extern void ListPorts([In][Out] ref int Count, [In][Out] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743839)]
	public virtual extern int FindPortHandle([In] int ModuleNumber, [In] int PortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743840)]
	public virtual extern int FindPortHandleFromLabel([MarshalAs(UnmanagedType.BStr), In] string portLabel);

	/// <summary>
	/// GetPortDetails reverses FindPortHandle, turning a handle back into its module and port
	/// numbers through out parameters.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743841)]
	public virtual extern void GetPortDetails([In] int PortHandle, out int pModuleNumber, out int pPortNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743842)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetPortLabelFromHandle([In] int PortHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743843)]
	public virtual extern int IsDummyPort([In] int PortHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743844)]
	public virtual extern int GetTcpPort([In] int PortHandle);

	/// <summary>
	/// The address and both port values come back as raw uints, and no conversion is done on the
	/// managed side.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743845)]
	public virtual extern void GetDPacketServerAddress([In] int PortHandle, out uint pIpAddress, out uint pPortNumber, out uint pPortIndex);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743846)]
	public virtual extern void SetPortComment([In] int PortHandle, [MarshalAs(UnmanagedType.BStr), In] string portComment);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743847)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetPortComment([In] int PortHandle);

	/// <summary>
	/// The ports passed in are existing port handles. The returned group handle is what RemoveGroup
	/// and ListPortsInGroup take.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743848)]
	public virtual extern int AddGroup([In] int Count, [In] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743849)]
	public virtual extern void RemoveGroup([In] int GroupHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743850)]
	public virtual extern void ListGroups([In][Out] ref int Count, [In][Out] ref Array GroupHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743851)]
	public virtual extern void ListPortsInGroup([In] int GroupHandle, [In][Out] ref int Count, [In][Out] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743853)]
	public virtual extern void RemoveModule([In] int ModuleNumber);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743854)]
	public virtual extern void ListPortsInModule([In] int ModuleNumber, [In][Out] ref int Count, [In][Out] ref Array PortHandles);
}

/// <summary>
/// ComVisible(false) keeps these delegate types out of what the assembly exposes to COM. The event
/// plumbing on ModulePortSelector invokes them.
/// </summary>
[ComVisible(false)]
public delegate void PortHandleHandler([In] int handle);

[ComVisible(false)]
public delegate void PortHandleCallback([In] int handle);

/// <summary>
/// The startup message arrives as a BSTR and is marshaled to a managed string before the handler
/// runs.
/// </summary>
[ComVisible(false)]
public delegate void StartupMessageHandler([In][MarshalAs(UnmanagedType.BStr)] string StartupMessage);

/*
 * Declares a COM interface through which managed code calls a native component to list modules,
 * add and remove ports and port groups, and read details for each port. No method has a managed
 * body. The runtime routes every call to the COM object behind the interface and copies strings as
 * BSTRs, along with integers and arrays, across the boundary. In the usual flow, module numbers
 * come back from listing calls, AddPort, AddPorts, FindPortHandle and similar calls turn them into
 * port handles, and those handles feed the detail, comment, group and removal calls. The CS1591
 * suppression covers the undocumented public members and is restored after the namespace.
 */
#pragma warning disable CS1591
namespace AgtSession {

/// <summary>
/// The flags value combines TypeLibTypeFlags.FDispatchable (4096) and FDual (64), so 4096 + 64 =
/// 4160, which marks a dual interface reachable both through its vtable and through IDispatch. No
/// member sets PreserveSig, so a failing HRESULT from the native side is thrown as an exception,
/// and each non-void return is the method's retval out parameter. The Guid is the interface ID the
/// runtime requests through QueryInterface and must match the native definition. Declaration order
/// sets the vtable slots, so reordering or inserting members sends calls to the wrong native
/// method.
/// </summary>
[System.Runtime.InteropServices.TypeLibTypeAttribute((System.Int16)(4160))]
[System.Runtime.InteropServices.GuidAttribute("EE58B3CA-57DE-11D2-8AE3-0060B067A57C")]
[System.Runtime.InteropServices.ComImport()]
public interface IAgtPortSelector
{
    /// <summary>
    /// Count and ModuleNumbers both go in and come back out. After the call, read the returned
    /// Count and the returned array reference rather than assuming the array passed in was filled
    /// in place, because the callee may hand back a different array.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListModules(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array ModuleNumbers);

    /// <summary>
    /// Takes no input, and its int arrives as the COM retval, so there is no status code to check
    /// beyond the exception a failed call raises.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetLastModule();

    /// <summary>
    /// The marshaler converts the returned BSTR to a managed string and releases the native copy,
    /// so callers receive an ordinary string and have nothing to free.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743811)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetModuleName(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// The result is an int rather than a bool. The interface does not say which values mean yes,
    /// so callers must interpret the number themselves.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743812)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int IsModuleSynchronized(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// Same int-instead-of-bool shape as IsModuleSynchronized, keyed by the same module number.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743813)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int IsChassisBlade(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// The int returned here is the same kind of value GetChassisUpstreamLock and
    /// GetChassisDownstreamLock accept as ChassisNumber.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743814)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetChassisNumber(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// Together with GetChassisNumber, this places a module number at a chassis and a slot within
    /// it, using two separate calls on the same ModuleNumber.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743815)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetChassisSlotNumber(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// Takes the same module and port number pair as AddPort and FindPortHandle. The returned label
    /// string is the kind of value FindPortHandleFromLabel takes.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743817)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetPortLabel(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        int PortNumber);

    /// <summary>
    /// Has exactly the same signature as GetPortLabel, so only the DispId and vtable slot tell them
    /// apart, and swapping the two declarations would silently exchange the results.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743818)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetPortName(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        int PortNumber);

    /// <summary>
    /// Count and ModuleTypes follow the in/out pair pattern of ListModules, but the call is scoped
    /// to the single ModuleNumber passed first.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743819)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListModuleTypes(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array ModuleTypes);

    /// <summary>
    /// Like GetLastModule, it takes no input and returns one int as the retval.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743821)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetModuleLimit();

    /// <summary>
    /// Returns an int flag for one module, with no meaning for its values given in the interface.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743822)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int IsModuleSupported(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// Identical in shape to ListModuleTypes. The distinct DispId and slot are the only link to the
    /// right native routine.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743823)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListSessionModuleTypes(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array ModuleTypes);

    /// <summary>
    /// Returns an int per module. Compare with the chassis-level lock queries below, which take a
    /// chassis number instead.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743825)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetModuleLock(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// Takes a ChassisNumber rather than a ModuleNumber. Passing a module number here would compile
    /// but ask about the wrong entity.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743826)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetChassisUpstreamLock(
        [System.Runtime.InteropServices.InAttribute()]
        int ChassisNumber);

    /// <summary>
    /// Mirrors GetChassisUpstreamLock with the same ChassisNumber input and an int result.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743827)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetChassisDownstreamLock(
        [System.Runtime.InteropServices.InAttribute()]
        int ChassisNumber);

    /// <summary>
    /// Uses the same Count plus ModuleNumbers in/out pair as ListModules, so the same rule applies:
    /// read back the returned count and array.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743828)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void GetLockedModuleList(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array ModuleNumbers);

    /// <summary>
    /// Both ints are ref, so C# requires them to be assigned before the call even though the native
    /// side writes them back. For example, callers can pass 0 and read both values afterwards.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743829)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void GetLockedModules(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int pFirstModule,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int pLastModule);

    /// <summary>
    /// SelectedModules is marked In only, so changes the native side makes to it are not copied
    /// back. SelectedCount travels separately from the array and is not checked against its length
    /// on the managed side.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743830)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListRequiredModules(
        [System.Runtime.InteropServices.InAttribute()]
        int SelectedCount,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array SelectedModules,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int RequiredCount,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array RequiredModules);

    /// <summary>
    /// Same input shape as ListRequiredModules. The answer comes back in the UnavailableCount and
    /// UnavailableModules pair.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743831)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListUnavailableModules(
        [System.Runtime.InteropServices.InAttribute()]
        int SelectedCount,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array SelectedModules,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int UnavailableCount,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array UnavailableModules);

    /// <summary>
    /// The returned int has the same type as the PortHandle that RemovePort, GetPortDetails and the
    /// other handle-based calls take.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743832)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int AddPort(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        int PortNumber);

    /// <summary>
    /// PortLabels goes in with LabelCount beside it. The resulting handles come back through
    /// pHandleCount and PortHandles, which are in/out, so read the returned count rather than
    /// assuming it equals LabelCount.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743833)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void AddPorts(
        [System.Runtime.InteropServices.InAttribute()]
        int LabelCount,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array PortLabels,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int pHandleCount,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array PortHandles);

    /// <summary>
    /// Both names travel as BSTRs, and the result is an int handle like the one AddPort returns.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743834)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int AddNamedPort(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ModuleName,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string PortName);

    /// <summary>
    /// Extends AddPorts with a second input pair, ModuleCount and ModuleNumbers. Each count
    /// accompanies its own array and neither is checked against the other here.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743835)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void AddPortsWithLock(
        [System.Runtime.InteropServices.InAttribute()]
        int LabelCount,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array PortLabels,
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleCount,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array ModuleNumbers,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int pHandleCount,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array PortHandles);

    /// <summary>
    /// Takes one handle from AddPort, AddPorts or a lookup call and returns nothing, so any failure
    /// arrives only as an exception.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743836)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void RemovePort(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle);

    /// <summary>
    /// Batch form of RemovePort. PortHandles is In only, so the caller's array is not updated.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743837)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void RemovePorts(
        [System.Runtime.InteropServices.InAttribute()]
        int PortCount,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array PortHandles);

    /// <summary>
    /// Returns the current handles through the same in/out count and array pattern used by the
    /// module listings.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743838)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListPorts(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array PortHandles);

    /// <summary>
    /// Maps a module and port number pair to a handle, which is the reverse direction of
    /// GetPortDetails.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743839)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int FindPortHandle(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        int PortNumber);

    /// <summary>
    /// Looks up a handle by the label string, such as one returned by GetPortLabel or
    /// GetPortLabelFromHandle.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743840)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int FindPortHandleFromLabel(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string portLabel);

    /// <summary>
    /// The two outputs are plain out parameters with no In attribute. Nothing is sent to the native
    /// side for them, and callers need not initialise them.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743841)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void GetPortDetails(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle,
        out int pModuleNumber,
        out int pPortNumber);

    /// <summary>
    /// Handle-based counterpart of GetPortLabel, returning the label as a managed string converted
    /// from a BSTR.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743842)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetPortLabelFromHandle(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle);

    /// <summary>
    /// Returns an int flag for one handle. The meaning of its values is not defined by this
    /// interface.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743843)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int IsDummyPort(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle);

    /// <summary>
    /// Returns a single int per handle. Unlike GetDPacketServerAddress, it is signed.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743844)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int GetTcpPort(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle);

    /// <summary>
    /// All three outputs are unsigned. Values above int.MaxValue are kept as they are, and casting
    /// them to int would wrap to negative numbers.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743845)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void GetDPacketServerAddress(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle,
        out uint pIpAddress,
        out uint pPortNumber,
        out uint pPortIndex);

    /// <summary>
    /// The comment goes in as a BSTR and can be read back with GetPortComment using the same
    /// handle.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743846)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void SetPortComment(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string portComment);

    /// <summary>
    /// Returns the comment set by SetPortComment for this handle, converted from a BSTR.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743847)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string GetPortComment(
        [System.Runtime.InteropServices.InAttribute()]
        int PortHandle);

    /// <summary>
    /// Builds a group from Count handles in PortHandles, an In-only array, and returns an int group
    /// handle for RemoveGroup and ListPortsInGroup.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743848)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    int AddGroup(
        [System.Runtime.InteropServices.InAttribute()]
        int Count,
        [System.Runtime.InteropServices.InAttribute()]
        ref System.Array PortHandles);

    /// <summary>
    /// Takes the group handle returned by AddGroup. It is a different value from a port handle,
    /// though both are int.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743849)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void RemoveGroup(
        [System.Runtime.InteropServices.InAttribute()]
        int GroupHandle);

    /// <summary>
    /// Lists group handles with the same in/out count and array convention as ListPorts.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743850)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListGroups(
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array GroupHandles);

    /// <summary>
    /// Returns the port handles in one group through the in/out Count and PortHandles pair.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743851)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListPortsInGroup(
        [System.Runtime.InteropServices.InAttribute()]
        int GroupHandle,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array PortHandles);

    /// <summary>
    /// Keyed by ModuleNumber rather than by a port handle, unlike RemovePort and RemovePorts.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743853)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void RemoveModule(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber);

    /// <summary>
    /// Lists the port handles for one module number, using the same in/out count and array pattern
    /// as the other listing calls.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1610743854)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void ListPortsInModule(
        [System.Runtime.InteropServices.InAttribute()]
        int ModuleNumber,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref int Count,
        [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        ref System.Array PortHandles);
}
}
#pragma warning restore CS1591

/*
 * Declares the managed view of a COM session-control component so .NET code can call it directly.
 * ISessionControl adds session, save/restore and port queries on top of IInterfaceRegistry's name
 * lookup, and TestSessionControl is the creatable class whose extern members the runtime forwards
 * to the wrapped COM object. Each method's DispId is the same in the class and in the interface,
 * so vtable calls and late-bound IDispatch calls reach the same member. List-style methods return
 * their results through a ref count and a ref Array rather than a return value. ITestSessionEvents
 * and the two hidden delegates describe calls that run the other way, into a sink.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Security;

/// <summary>
/// Derives only from IUnknown, so the component reaches these two methods by vtable slot in
/// declared order; a sink that implements this interface must keep both the order and the
/// signatures, or calls land in the wrong slot.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
[Guid("91E5942A-63BE-11D2-8031-0060B067166F")]
public interface ITestSessionEvents
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	void TestParametersChanged();

	[MethodImpl(MethodImplOptions.InternalCall)]
	void TestIntervalChanged([In] int NewInterval);
}

/// <summary>
/// Creating this class with new asks COM to create the object registered under the Guid
/// (FCanCreate) and wraps it. ClassInterfaceType.None means no extra class interface is generated,
/// so callers work through ISessionControl and the other listed interfaces. The ComSourceInterfaces
/// string names the outgoing event interfaces, each ended by a null character, with one more null
/// closing the list.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("WelleZa.ITallalorTestSessionEvents\0WelleZa.ITallalorSaveRestoreEvents\0\0")]
[Guid("3F11317C-4BEA-11D2-8AE1-0060B067A57C")]
public class TestSessionControl : ISessionControl, g, ConnectionSinkBase, d
{
	/// <summary>
	/// These extern members have no managed body: InternalCall on a ComImport class has the runtime
	/// dispatch each call to the matching member of the wrapped COM object. Each signature and
	/// DispId must stay identical to its ISessionControl counterpart.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743808)]
	[return: MarshalAs(UnmanagedType.IUnknown)]
	public virtual extern object GetInterfaceByName([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName);

	/// <summary>
	/// Count and the array are both in/out: the caller passes starting values and then reads back
	/// the count and names the component writes, so the array reference itself may be replaced
	/// during the call.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743809)]
	public virtual extern void ListInterfaces([In][Out] ref int Count, [In][Out] ref Array pInterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809345)]
	public virtual extern void CloseSession();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809346)]
	public virtual extern void CloseSessionForce();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809347)]
	public virtual extern int GetHandle();

	/// <summary>
	/// Returns a string from the component and hides Object.GetType on this class. Code that needs
	/// the System.Type of the wrapper must call GetType through an object-typed reference, because
	/// Object.GetType is non-virtual and is not overridden here.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809348)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetType();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809350)]
	public virtual extern int GetListeningPort();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809352)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetSessionLabel([In] int SessionHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809353)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetErrorMessage([In] int ErrorCode);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809354)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetLastErrorMessage([In] int ErrorCode);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809355)]
	public virtual extern void ListSaveableInterfaces([In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809356)]
	public virtual extern void ListDependencies([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName, [In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809357)]
	public virtual extern void ListAllDependencies([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName, [In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	/// <summary>
	/// pDescription is in/out, so the string passed in goes to the component as a BSTR and is
	/// replaced by whatever string it writes back.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809358)]
	public virtual extern void GetSaveableInterfaceDescription([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pDescription);

	/// <summary>
	/// InterfaceNames is passed by reference but marked only [In], so changes the component makes
	/// to the array are not marshaled back. Count travels separately from the array's own length,
	/// so the caller keeps the two consistent.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809359)]
	public virtual extern void SaveInterfaces([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809360)]
	public virtual extern void SaveSession([In][MarshalAs(UnmanagedType.BStr)] string Filename);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809361)]
	public virtual extern void RestoreSession([In][MarshalAs(UnmanagedType.BStr)] string Filename);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809362)]
	public virtual extern void ListSavedInterfaces([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809363)]
	public virtual extern void RestoreInterfaces([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809364)]
	public virtual extern void ResetSession();

	/// <summary>
	/// Uses the same inward-only count-and-array pair as SaveInterfaces and RestoreInterfaces.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809365)]
	public virtual extern void ResetInterfaces([In] int Count, [In] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809366)]
	public virtual extern int IsPluginEnabled([In][MarshalAs(UnmanagedType.BStr)] string PluginType);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809367)]
	public virtual extern int GetNumPorts();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809368)]
	public virtual extern void GetSavedPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int Count, [In][Out] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809369)]
	public virtual extern void RestoreSessionOnPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array PortNames);

	/// <summary>
	/// The three ListSavedPort methods share one shape: a file name goes in, and a count and an
	/// array come back through in/out references. Whether their arrays line up index by index is up
	/// to the component, not these declarations.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809370)]
	public virtual extern void ListSavedPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortLabels);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809371)]
	public virtual extern void ListSavedPortTypes([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortTypes);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809372)]
	public virtual extern void ListSavedPortComments([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortComments);

	/// <summary>
	/// Both strings go in by value as BSTRs, and the returned BSTR is turned into a managed string
	/// by the marshaler.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809373)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetSavedPortType([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][MarshalAs(UnmanagedType.BStr)] string portLabel);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809374)]
	[return: MarshalAs(UnmanagedType.BStr)]
	public virtual extern string GetSavedPortComment([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][MarshalAs(UnmanagedType.BStr)] string portLabel);
}

/// <summary>
/// ComVisible(false) keeps this delegate out of COM-facing type information, and FHidden marks it
/// hidden in the type library. InterfaceName is marshaled as a BSTR whenever the delegate crosses
/// into native code.
/// </summary>
[ComVisible(false)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public delegate void InterfaceNameEventHandler([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName);

/// <summary>
/// Has the same signature as InterfaceNameEventHandler, but as a distinct delegate type it cannot
/// be assigned to or from that one without wrapping.
/// </summary>
[ComVisible(false)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public delegate void InterfaceNameNotifyHandler([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName);

/// <summary>
/// Dual interface, so callers can bind through the vtable or through IDispatch by DispId. COM
/// interop does not carry inherited members into a derived interface's vtable, so the two
/// IInterfaceRegistry methods are redeclared here with new and placed first, matching the
/// component's slot order. Removing or reordering them would shift every later slot.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("07DACDD2-ABA5-11D5-867C-0010B5484553")]
public interface ISessionControl : IInterfaceRegistry
{
	/// <summary>
	/// Marked new because it restates the IInterfaceRegistry member with the same DispId. It is not
	/// a separate operation.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743808)]
	[return: MarshalAs(UnmanagedType.IUnknown)]
	new object GetInterfaceByName([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743809)]
	new void ListInterfaces([In][Out] ref int Count, [In][Out] ref Array pInterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809345)]
	void CloseSession();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809346)]
	void CloseSessionForce();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809347)]
	int GetHandle();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809348)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetType();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809350)]
	int GetListeningPort();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809352)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSessionLabel([In] int SessionHandle);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809353)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetErrorMessage([In] int ErrorCode);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809354)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetLastErrorMessage([In] int ErrorCode);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809355)]
	void ListSaveableInterfaces([In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809356)]
	void ListDependencies([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName, [In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809357)]
	void ListAllDependencies([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName, [In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809358)]
	void GetSaveableInterfaceDescription([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pDescription);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809359)]
	void SaveInterfaces([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809360)]
	void SaveSession([In][MarshalAs(UnmanagedType.BStr)] string Filename);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809361)]
	void RestoreSession([In][MarshalAs(UnmanagedType.BStr)] string Filename);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809362)]
	void ListSavedInterfaces([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int Count, [In][Out] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809363)]
	void RestoreInterfaces([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809364)]
	void ResetSession();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809365)]
	void ResetInterfaces([In] int Count, [In] ref Array InterfaceNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809366)]
	int IsPluginEnabled([In][MarshalAs(UnmanagedType.BStr)] string PluginType);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809367)]
	int GetNumPorts();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809368)]
	void GetSavedPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int Count, [In][Out] ref Array PortHandles);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809369)]
	void RestoreSessionOnPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array PortNames);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809370)]
	void ListSavedPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortLabels);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809371)]
	void ListSavedPortTypes([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortTypes);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809372)]
	void ListSavedPortComments([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortComments);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809373)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSavedPortType([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][MarshalAs(UnmanagedType.BStr)] string portLabel);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809374)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSavedPortComment([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][MarshalAs(UnmanagedType.BStr)] string portLabel);
}

/// <summary>
/// GetInterfaceByName hands back a raw IUnknown as object. The caller casts it to the managed
/// interface it wants, and that cast runs a QueryInterface that throws InvalidCastException if the
/// component does not support it.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("5D5A90F5-D75D-11D2-AD57-0060B0EB18B4")]
public interface IInterfaceRegistry
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743808)]
	[return: MarshalAs(UnmanagedType.IUnknown)]
	object GetInterfaceByName([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName);

	/// <summary>
	/// Follows the same in/out count-and-array pattern as the list methods on ISessionControl.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743809)]
	void ListInterfaces([In][Out] ref int Count, [In][Out] ref Array pInterfaceNames);
}

/*
 * Declares a dual COM interface, implemented by a native object, for controlling one test session:
 * closing or resetting it, reading its handle, type, port and error texts, and saving or restoring
 * the whole session, or chosen interfaces and ports, to and from a file. Each method is an
 * InternalCall stub, so the runtime forwards every call to the COM object behind the reference.
 * Lists come back through a ref count and ref Array pair that the object fills in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TaldeTec
{
	/// <summary>
	/// Because the interface is dual, members are reached both by DispId and by vtable slot in
	/// declaration order, so inserting, removing or reordering members shifts later slots and sends
	/// calls to the wrong native method.
	/// </summary>
	[Guid("07DACDD2-ABA5-11D5-867C-0010B5484553")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IAgtTestSession : IInterfaceCatalog
	{
		/// <summary>
		/// These first two members repeat the inherited IInterfaceCatalog members, because a
		/// ComImport interface does not place its base members in its own vtable and they must fill
		/// the leading slots.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetInterfaceByName([In][MarshalAs(UnmanagedType.BStr)] string InterfaceName);

		/// <summary>
		/// Count and the array are both in/out: the caller passes variables that the object
		/// overwrites with the number of names and the names themselves.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		void ListInterfaces([In][Out] ref int Count, [In][Out] ref Array pInterfaceNames);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		void CloseSession();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		void CloseSessionForce();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		int GetHandle();

		/// <summary>
		/// Through an IAgtTestSession reference this member hides Object.GetType, so such a call
		/// returns the session's type string rather than a System.Type.
		/// </summary>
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

		/// <summary>
		/// Count and InterfaceNames pick the interfaces to write; the array is marked In only, so
		/// it just carries the selection to the object.
		/// </summary>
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

		/// <summary>
		/// The ListSaved methods take the same Filename and return port labels, types and comments,
		/// which a caller can read before choosing the ports to pass here.
		/// </summary>
		[DispId(1610809369)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RestoreSessionOnPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In] int Count, [In] ref Array PortNames);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809370)]
		void ListSavedPorts([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortLabels);

		[DispId(1610809371)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ListSavedPortTypes([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortTypes);

		[DispId(1610809372)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ListSavedPortComments([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Out] ref int pCount, [In][Out] ref Array psaPortComments);

		/// <summary>
		/// Looks up one port by its label within the named file, the single-label counterpart of
		/// ListSavedPortTypes.
		/// </summary>
		[DispId(1610809373)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSavedPortType([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][MarshalAs(UnmanagedType.BStr)] string portLabel);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809374)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSavedPortComment([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][MarshalAs(UnmanagedType.BStr)] string portLabel);
	}
}

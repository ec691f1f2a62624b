/*
 * Declares a COM callback interface, based only on IUnknown, that a managed class implements to
 * receive notifications about sessions opening, closing, relabelling or dying, connections, GUI
 * connection limits and the manager's destruction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TaldeTec
{
	/// <summary>
	/// Without dispatch support, calls arrive only by vtable slot, so member order must stay as
	/// declared.
	/// </summary>
	[Guid("A7DEF21B-51A1-11D2-8AE2-0060B067A57C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	[ComImport]
	public interface ISessionManagerEvents2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SessionOpened(int Handle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SessionClosed(int Handle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SessionLabelChanged(int Handle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SessionManagerBeingDestroyed();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Connection(int Handle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SessionDying([In] int SessionHandle, [In][MarshalAs(UnmanagedType.BStr)] string Message);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void MaxGuiConnectionsChanged([In][MarshalAs(UnmanagedType.BStr)] string GuiType, [In] int MaxGuiConnections);
	}
}

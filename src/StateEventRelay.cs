/*
 * Relays module and system state changes to optional delegate fields, dropping each notification
 * whose field is null; Cookie starts at zero and is not otherwise touched here.
 */
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed class StateEventRelay : StateNotifierBase
{
	internal StateEventRelay()
	{
		this.ModuleStateChangedHandler = null;
		this.SystemStateChangedHandler = null;
		Cookie = 0;
	}

	public void ModuleStateChanged(string moduleName, ModuleState state)
	{
		if (this.ModuleStateChangedHandler != null)
		{
			this.ModuleStateChangedHandler(moduleName, state);
		}
	}

	public void SystemStateChanged(SystemState state)
	{
		if (this.SystemStateChangedHandler != null)
		{
			this.SystemStateChangedHandler(state);
		}
	}

	public int Cookie;
}

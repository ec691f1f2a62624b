/*
 * Receives application notifications from a COM source and forwards each one to the matching
 * public delegate field. A callback whose delegate is null is dropped without error. The instance
 * itself is the object handed to the connection point, and Cookie keeps the value needed to
 * disconnect it later.
 */
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed partial class ApplicationEventSink : IApplicationEvents
{
    // Fields
    public StartupMessageHandler StartupSink;
    public PortHandleCallback PortRemovedSink;
    public PortHandleHandler PortAddedSink;
    /// <summary>
    /// Cookie is set to zero here; the Advise cookie is stored in it by ApplicationEventSink2.
    /// </summary>
    public int Cookie;

    // Methods
    public void ApplicationStartup(string StartupMessage)
    {
        if (this.StartupSink != null)
        {
            this.StartupSink(StartupMessage);
        }
    }

    public void PortRemoved(int handle)
    {
        if (this.PortRemovedSink != null)
        {
            this.PortRemovedSink(handle);
        }
    }

    public void PortAdded(int handle)
    {
        if (this.PortAddedSink != null)
        {
            this.PortAddedSink(handle);
        }
    }

    public void ModuleStateChanged(int handle, ModuleState newState)
    {
        if (this.ModuleStateChangedEvent != null)
        {
            this.ModuleStateChangedEvent(handle, newState);
        }
    }

    public void SystemStateChanged(SystemState state)
    {
        if (this.SystemStateChangedEvent != null)
        {
            this.SystemStateChangedEvent(state);
        }
    }

    /// <summary>
    /// Internal, so sinks are created within this assembly, and each one starts with every handler
    /// null, so events that arrive before wiring are ignored.
    /// </summary>
    internal ApplicationEventSink()
    {
        this.Cookie = 0;
        this.StartupSink = null;
        this.PortRemovedSink = null;
        this.PortAddedSink = null;
        this.ModuleStateChangedEvent = null;
        this.SystemStateChangedEvent = null;
    }
}

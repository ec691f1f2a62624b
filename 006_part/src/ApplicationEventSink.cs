using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed partial class ApplicationEventSink : IApplicationEvents
{
    // Fields
    public StartupMessageHandler StartupSink;
    /// <summary>
    /// A single handle argument identifies the port.
    /// </summary>
    public PortHandleCallback PortRemovedSink;
    public PortHandleHandler PortAddedSink;
    /// <summary>
    /// State is set to zero here and is not read anywhere in this class.
    /// </summary>
    public int State;

    // Methods
    public void ApplicationStartup(string StartupMessage)
    {
        // Startup, port and state notices with no handler attached are dropped.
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
    /// Internal, so only this assembly creates the sink; every handler starts unset and must be
    /// attached before notices arrive.
    /// </summary>
    internal ApplicationEventSink()
    {
        this.State = 0;
        this.StartupSink = null;
        this.PortRemovedSink = null;
        this.PortAddedSink = null;
        this.ModuleStateChangedEvent = null;
        this.SystemStateChangedEvent = null;
    }
}

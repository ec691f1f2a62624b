using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed partial class TestControllerSink : ITestSessionEvents
{
    // Fields
    public TestIntervalChangedHandler IntervalSink;
    /// <summary>
    /// Receives the parameters notice, which carries no arguments, so a handler must read the
    /// values back itself.
    /// </summary>
    public TestParametersChangedHandler ParametersSink;
    /// <summary>
    /// Interval is set to zero here; this class does not update it from TestIntervalChanged.
    /// </summary>
    public int Interval;

    // Methods
    public void TestIntervalChanged(int NewInterval)
    {
        // Notices with no handler attached are dropped.
        if (this.IntervalSink != null)
        {
            this.IntervalSink(NewInterval);
        }
    }

    public void TestParametersChanged()
    {
        if (this.ParametersSink != null)
        {
            this.ParametersSink();
        }
    }

    public void TestStateChanged(TestState NewState)
    {
        if (this.TestStateChangedEvent != null)
        {
            this.TestStateChangedEvent(NewState);
        }
    }

    /// <summary>
    /// Internal construction; all handlers start null and are attached afterward.
    /// </summary>
    internal TestControllerSink()
    {
        this.Interval = 0;
        this.IntervalSink = null;
        this.ParametersSink = null;
        this.TestStateChangedEvent = null;
    }
}

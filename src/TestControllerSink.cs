/*
 * Receives test-session notifications from COM and forwards interval, parameter and state changes
 * to the delegate fields. Any notification whose delegate is null is dropped.
 */
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed partial class TestControllerSink : ITestSessionEvents
{
    // Fields
    public TestIntervalChangedHandler IntervalSink;
    public TestParametersChangedHandler ParametersSink;
    /// <summary>
    /// Cookie is set to zero here; the Advise cookie is stored in it by TestEventSink.
    /// </summary>
    public int Cookie;

    // Methods
    public void TestIntervalChanged(int NewInterval)
    {
        // NewInterval is passed through unchanged, with no range check here.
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
    /// The constructor is internal, so sinks are created within this assembly, and each starts with
    /// no handlers and a zero cookie.
    /// </summary>
    internal TestControllerSink()
    {
        this.Cookie = 0;
        this.IntervalSink = null;
        this.ParametersSink = null;
        this.TestStateChangedEvent = null;
    }
}

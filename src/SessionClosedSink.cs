/*
 * Acts as a COM sink for session-closed notifications. It passes the mode and callback to Handler
 * when one is set, and Cookie keeps its Advise cookie.
 */
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public sealed partial class SessionClosedSink : SessionSinkBase
{
    // Fields
    public int Cookie;

    // Methods
    public void SessionClosed(int currentMode, SessionClosedDelegate callback)
    {
        if (this.Handler != null)
        {
            this.Handler(currentMode, callback);
        }
    }

    internal SessionClosedSink()
    {
        this.Cookie = 0;
        this.Handler = null;
    }
}

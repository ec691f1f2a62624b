/*
 * Delegate type whose handler receives only a port handle.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void TriggerOutStatusChangedHandler([In] int portHandle);

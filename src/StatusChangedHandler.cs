/*
 * Handler shape for an analyzer status change: port handle, status item, value.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void StatusChangedHandler([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerStatus status, [In] int value);

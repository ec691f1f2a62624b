/*
 * Handler shape for an analyzer property change: port handle, property, value.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void AnalyzerPropChangedHandler([In] int portHandle, [In] AgtPCIE.EPCIEAnalyzerProp prop, [In] int value);

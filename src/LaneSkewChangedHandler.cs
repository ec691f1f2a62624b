/*
 * Handler shape for a lane skew change: port handle, lane, value.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void LaneSkewChangedHandler([In] int portHandle, [In] int lane, [In] int value);

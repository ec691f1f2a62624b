/*
 * ComVisible(false) keeps these event delegates out of COM type library export.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void TestIntervalChangedHandler([In] int NewInterval);

[ComVisible(false)]
public delegate void TestParametersChangedHandler();

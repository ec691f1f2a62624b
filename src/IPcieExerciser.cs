using System;
using System.Runtime.InteropServices;

/// <summary>
/// Event interface of the exerciser: one event per method of its source interface
/// IAnalyzerStatusEvents.
/// </summary>
[ComVisible(false)]
public interface IPcieExerciser
{
	event ExerciserErrorHandler ConfigSpaceChanged;

	event LaneSkewChangedHandler LaneSkewChanged;

	event TriggerOutStatusChangedHandler TriggerOutStatusChanged;
}

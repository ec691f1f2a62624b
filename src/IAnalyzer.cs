using System;
using System.Runtime.InteropServices;

/// <summary>
/// Event interface of the analyzer: one event per method of its source interface ITrigSeqEvents.
/// </summary>
[ComVisible(false)]
public interface IAnalyzer
{
	event TrigSeqStateHandler TrigSeqStateChanged;

	event TrigSeqValueHandler TrigSeqChanged;

	event StatusChangedHandler StatusChanged;

	event AnalyzerPropChangedHandler AnalyzerPropChanged;
}

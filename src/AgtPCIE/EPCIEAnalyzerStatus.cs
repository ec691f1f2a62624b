namespace AgtPCIE
{
	/// <summary>
	/// Analyzer status values read through StatusRead and reported by the StatusChanged event.
	/// </summary>
	public enum EPCIEAnalyzerStatus
	{
		PCIE_ANALYZER_HAS_TRIGGERED = 0,
		PCIE_ANALYZER_IS_RUNNING = 1,
		PCIE_ANALYZER_STATUS_LANE_REVERSAL = 2,
		PCIE_ANALYZER_STATUS_LINKWIDTH = 3,
		PCIE_ANALYZER_PERCENT_FULL = 4,
		PCIE_ANALYZER_STATUS_POLARITY = 5,
		PCIE_ANALYZER_STATUS_SCRAMBLE = 6,
		PCIE_ANALYZER_COUNTER1 = 7,
		PCIE_ANALYZER_COUNTER2 = 8,
	}
}

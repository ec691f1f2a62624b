namespace AgtPCIE
{
	/// <summary>
	/// Probe board settings read and written through ProbeBoardRead/ProbeBoardWrite.
	/// </summary>
	public enum EPCIEProbeBoard
	{
		PCIE_PROBE_BOARD_FAST_SYNC_MODE = 0,
	}
}

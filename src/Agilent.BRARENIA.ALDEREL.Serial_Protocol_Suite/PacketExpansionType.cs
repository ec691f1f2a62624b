namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// How packets are expanded when printed: as on screen, all expanded or all collapsed.
	/// </summary>
	public enum PacketExpansionType
	{
		asonscreen,
		expanded,
		collapsed
	}
}

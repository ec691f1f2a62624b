namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// What a packet viewer is used for: the main trace, a trigger pattern, or the exerciser.
	/// </summary>
	public enum PacketViewerMode
	{
		Normal,
		TriggerMode,
		ExerciserMode
	}
}

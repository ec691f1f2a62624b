/*
 * Names two update kinds: repaint only, or full update.
 */
namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public enum UpdateNeededEventType
	{
		RepaintNeeded,
		FullUpdateNeeded
	}
}

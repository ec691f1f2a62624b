/*
 * Declares the callback signature that reports which kind of update is needed.
 */
namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public delegate void UpdateNeededEventHandler(object sender, UpdateNeededEventType eventType);
}

using System;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// One field as found in the current packet: bit position and length, the group it is
	/// shown in, and what is wrong with it.
	/// </summary>
	public class DecodedField
	{
		public PCIExpressField Field;
		/// <summary>
		/// The field's ID with its occurrence in the packet.
		/// </summary>
		public UInt64 ID;
		public int Start;
		public int Length;
		public PCIExpressField Group;
		public string Error = "";

		public DecodedField(PCIExpressField field, int start, int length, PCIExpressField group)
		{
			Field = field;
			ID = field.ID;
			Start = start;
			Length = length;
			Group = group;
		}
	}
}

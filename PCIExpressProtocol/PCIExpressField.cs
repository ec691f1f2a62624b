using System;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// A field (or group) the decoder knows: its ID, usual length and how it is shown and edited.
	/// Pseudo fields (Timestamp, Type, ...) cover no bits of the packet.
	/// </summary>
	public class PCIExpressField
	{
		public string Name;
		public UInt64 ID;
		public uint Length;
		public bool IsGroup;
		public bool IsPseudo;
		public ProtocolInterface.FieldVariability Variability;
		public ProtocolInterface.DisplayTypes DefaultFormat;
		public ProtocolInterface.FieldInformation.KnownValueType[] KnownValues;

		public PCIExpressField(string name, UInt64 id, uint length, ProtocolInterface.FieldVariability variability, ProtocolInterface.DisplayTypes defaultFormat, ProtocolInterface.FieldInformation.KnownValueType[] knownValues)
		{
			Name = name;
			ID = id;
			Length = length;
			Variability = variability;
			DefaultFormat = defaultFormat;
			KnownValues = knownValues == null ? new ProtocolInterface.FieldInformation.KnownValueType[0] : knownValues;
		}

		/// <summary>
		/// The known value with this number, or null.
		/// </summary>
		public ProtocolInterface.FieldInformation.KnownValueType Known(UInt64 number)
		{
			foreach (ProtocolInterface.FieldInformation.KnownValueType kv in KnownValues)
				if (kv.Number == number)
					return kv;
			return null;
		}
	}
}

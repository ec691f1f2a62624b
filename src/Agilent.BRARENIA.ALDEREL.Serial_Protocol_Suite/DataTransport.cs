using System;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// A node of a packet's decode tree. Protocol, Layer and Visualisation only hold children;
	/// a Group is a collapsible row over its children; a Field is one value.
	/// </summary>
	public class DataTransport
	{
		public enum TransportTypes
		{
			Invalid,
			Protocol,
			Layer,
			Group,
			Field,
			Visualisation,
		}

		public TransportTypes TransportType = TransportTypes.Invalid;
		public ArrayList ChildElems = new ArrayList();
		public string Name = "";
		public string Value = "";
		public string ValueDescription = "";
		public string Error = "";
		public byte Layer = 0;
		public UInt64 ID = 0;
		public long PacketNr = 0;
	}
}

using System;
using System.IO;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Shown for a stored packet no loaded plug-in can read: no fields, no bits, never parses.
	/// </summary>
	public class ProtocolUnsupported : ProtocolInterface
	{
		public ProtocolUnsupported()
		{
		}

		public override string ToString()
		{
			return "Unsupported";
		}

		#region packet storage

		/// <summary>
		/// No plug-in has this ID (the low 16 bits of a plug-in's ID are 0).
		/// </summary>
		public override UInt64 ID
		{
			get
			{
				return UInt64.MaxValue;
			}
		}

		public override long PacketNr
		{
			get
			{
				return long.MinValue;
			}
		}

		public override void Save(Stream s, int level)
		{
			// it holds no state of its own to write
		}

		public override bool Load(Stream s, int level)
		{
			return false;
		}

		public override void SetVariables(Hashtable vars, string label, TransactionBuilder tb, long packetIdx, string[] fieldLabels, string[] fieldValues)
		{
			// it never parses, so it takes no variables
		}

		public override void GetVariables(Hashtable vars, out byte[] validTransaction, out byte[] validPacket, out string label)
		{
			validTransaction = new byte[0];
			validPacket = new byte[0];
			label = "";
		}

		public override bool ProcessPacket(byte[] bits, byte[] mask, int offset, Direction dir, long timestamp, long packetNr, bool ignoreDataUnderrun)
		{
			return false;
		}

		#endregion

		#region fields

		public override string[] GetGlobalFieldNames(int level)
		{
			return new string[0];
		}

		public override string[] GetAllFields(int level)
		{
			return new string[0];
		}

		public override DataTransport GetPacket(int level)
		{
			DataTransport packet = new DataTransport();
			packet.TransportType = DataTransport.TransportTypes.Protocol;
			packet.Name = ToString();
			return packet;
		}

		public override string GetError(int level, string fieldName)
		{
			return "";
		}

		public override Direction GetDirection()
		{
			return Direction.DIR_BOTH;
		}

		public override void SetDirection(int level, Direction dir)
		{
			// the unknown record keeps the direction it was stored with
		}

		public override string GetField(string fieldName, int level)
		{
			return "";
		}

		public override string GetField(UInt64 fieldID)
		{
			return "";
		}

		public override string GetField(UInt64 fieldID, DisplayTypes dt)
		{
			return "";
		}

		public override void SetField(string fieldName, byte[] value, byte[] mask, int level)
		{
			// it has no fields to set
		}

		public override void SetField(UInt64 fieldID, byte[] value, byte[] mask)
		{
			// it has no fields to set
		}

		public override int GetPacketType(int level)
		{
			return 0;
		}

		public override string GetPacketTypeName(byte type, int level)
		{
			return "";
		}

		public override FieldInformation GetFieldType(string field, int level)
		{
			return null;
		}

		public override FieldInformation GetFieldType(UInt64 fieldID)
		{
			return null;
		}

		public override UInt64 GetNextID(UInt64 fieldID)
		{
			return UInt64.MaxValue;
		}

		public override UInt64 GetIDforFieldName(string fieldName, int level)
		{
			return UInt64.MaxValue;
		}

		/// <summary>
		/// Nothing matches an unsupported packet.
		/// </summary>
		public override void Search(SearchConditions[] cond, int level)
		{
			foreach (SearchConditions c in cond)
				c.Result = false;
		}

		public override byte[] GetMask(int level, object unused)
		{
			return new byte[0];
		}

		public override byte[] CreateBitStream(int level, object unused)
		{
			return new byte[0];
		}

		public override void SetDisplayFormat(string fieldName, DisplayTypes t, int layer)
		{
			// it has no fields to format
		}

		public override DisplayTypes GetDisplayFormat(string fieldName, int layer)
		{
			return DisplayTypes.INVALID;
		}

		#endregion
	}
}

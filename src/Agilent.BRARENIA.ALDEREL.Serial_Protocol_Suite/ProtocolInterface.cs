using System;
using System.IO;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The base of every protocol decoder plug-in. The wrapper creates the class MyProtocol from
	/// each DLL of its protocol directory, hands it the bits of every packet, stores what the
	/// plug-in saves and asks it for fields, decode trees, searches and statistics.
	/// The low 16 bits of a plug-in's ID are 0: a field ID is the plug-in ID or'ed with the field.
	/// </summary>
	public abstract class ProtocolInterface
	{
		#region nested types

		/// <summary>
		/// One condition of a search or filter on a field's value; the plug-in sets Result.
		/// </summary>
		[Serializable]
		public class SearchConditions : IComparable
		{
			public string FieldName = "";
			public SearchType Type = SearchType.Equal;
			public int ValueID = -1;
			public UInt64 Value = 0;
			/// <summary>
			/// +1: Value is the value searched for; -1: its negative.
			/// </summary>
			public int Sign = 1;
			public bool Negate = false;
			public bool Result = false;

			/// <summary>
			/// 0 when both are the same condition (field, type, value, sign, negation).
			/// </summary>
			public int CompareTo(object obj)
			{
				SearchConditions other = obj as SearchConditions;
				if (other == null)
					return 1;
				int c = String.CompareOrdinal(FieldName, other.FieldName);
				if (c == 0)
					c = Type.CompareTo(other.Type);
				if (c == 0)
					c = Value.CompareTo(other.Value);
				if (c == 0)
					c = Sign.CompareTo(other.Sign);
				if (c == 0)
					c = Negate.CompareTo(other.Negate);
				return c;
			}

			/// <summary>
			/// The searched value as a signed number.
			/// </summary>
			public long SignedValue
			{
				get
				{
					return Sign < 0 ? -(long)Value : (long)Value;
				}
			}
		}

		public enum SearchType
		{
			Equal,
		}

		public enum SearchArgumentLink
		{
			and,
			or,
		}

		public enum Direction
		{
			DIR_UPSTREAM,
			DIR_DOWNSTREAM,
			DIR_BOTH,
		}

		public enum DisplayTypes
		{
			INVALID,
			BINARY,
			HEX,
			DECIMAL,
			STRING,
			USER_DEFINED,
		}

		/// <summary>
		/// INVALID: never edited; HEADER: only completely masked values in patterns;
		/// VARIABLE: any value.
		/// </summary>
		public enum FieldVariability
		{
			INVALID,
			HEADER,
			VARIABLE,
		}

		/// <summary>
		/// Length in bits, how a field may be edited and the named values it knows.
		/// </summary>
		public class FieldInformation
		{
			public uint Length;
			public FieldVariability Variability;
			public KnownValueType[] KnownValues;

			public FieldInformation(uint length, FieldVariability variability, KnownValueType[] knownValues)
			{
				Length = length;
				Variability = variability;
				KnownValues = knownValues == null ? new KnownValueType[0] : knownValues;
			}

			/// <summary>
			/// A value of a field that has a name; ID is its position in KnownValues.
			/// </summary>
			public class KnownValueType
			{
				public int ID;
				public UInt64 Number;
				public string Name;

				public KnownValueType(int id, UInt64 number, string name)
				{
					ID = id;
					Number = number;
					Name = name;
				}

				public override string ToString()
				{
					return Name;
				}
			}
		}

		#endregion

		#region packet storage

		public abstract UInt64 ID { get; }

		public abstract long PacketNr { get; }

		/// <summary>
		/// level -1: the plug-in's global state; 0: the current packet.
		/// </summary>
		public abstract void Save(Stream s, int level);

		public abstract bool Load(Stream s, int level);

		/// <summary>
		/// packetIdx -1 resets before a parse, -2 puts "Statistics" into vars, else it is the
		/// index the next packet gets.
		/// </summary>
		public abstract void SetVariables(Hashtable vars, string label, TransactionBuilder tb, long packetIdx, string[] fieldLabels, string[] fieldValues);

		public abstract void GetVariables(Hashtable vars, out byte[] validTransaction, out byte[] validPacket, out string label);

		/// <summary>
		/// bits: one byte per bit; mask: null or per bit 1 = X, 2 = Y. True if the plug-in claims it.
		/// </summary>
		public abstract bool ProcessPacket(byte[] bits, byte[] mask, int offset, Direction dir, long timestamp, long packetNr, bool ignoreDataUnderrun);

		#endregion

		#region fields

		public abstract string[] GetGlobalFieldNames(int level);

		public abstract string[] GetAllFields(int level);

		/// <summary>
		/// The decode tree of the current packet; never null.
		/// </summary>
		public abstract DataTransport GetPacket(int level);

		public abstract string GetError(int level, string fieldName);

		public abstract Direction GetDirection();

		public abstract void SetDirection(int level, Direction dir);

		public abstract string GetField(string fieldName, int level);

		public abstract string GetField(UInt64 fieldID);

		public abstract string GetField(UInt64 fieldID, DisplayTypes dt);

		public abstract void SetField(string fieldName, byte[] value, byte[] mask, int level);

		public abstract void SetField(UInt64 fieldID, byte[] value, byte[] mask);

		public abstract int GetPacketType(int level);

		public abstract string GetPacketTypeName(byte type, int level);

		public abstract FieldInformation GetFieldType(string field, int level);

		public abstract FieldInformation GetFieldType(UInt64 fieldID);

		public abstract UInt64 GetNextID(UInt64 fieldID);

		public abstract UInt64 GetIDforFieldName(string fieldName, int level);

		/// <summary>
		/// Sets every cond[i].Result for the current packet.
		/// </summary>
		public abstract void Search(SearchConditions[] cond, int level);

		public abstract byte[] GetMask(int level, object unused);

		public abstract byte[] CreateBitStream(int level, object unused);

		public abstract void SetDisplayFormat(string fieldName, DisplayTypes t, int layer);

		public abstract DisplayTypes GetDisplayFormat(string fieldName, int layer);

		#endregion
	}
}

/*
 * Decodes PCI Express packets, given as one byte per bit, into a list of located fields and serves
 * them to the host through the ProtocolInterface overrides. ProcessPacket copies the bits and mask
 * from the offset and calls Decode. Decode uses the start symbol to choose DecodeTLP, DecodeDLLP
 * or DecodeOrderedSet, and each calls Add, which advances the shared cursor Pos and records a
 * DecodedField under the current Group. The accessors (GetField, GetPacket, Search, Show) read
 * Bits through those positions, and SetField writes bits and decodes again. All per-packet state
 * is overwritten by each ProcessPacket or Load, so the answers describe the last packet taken.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The PCI Express decoder plug-in. A packet is one byte per bit, MSB first, starting with its
	/// start symbol: STP for a TLP, SDP for a DLLP, COM for an ordered set (whose other symbols
	/// are 16 bits: 7 zeros, the K flag, 8 data bits). TLPs and DLLPs end with END.
	/// The pseudo field "Type" names the packet as the default pattern terms and quick filters do.
	/// A field ID is the plug-in ID | occurrence of the field in the packet (bits 8-15) | field.
	/// </summary>
	public class MyProtocol : ProtocolInterface
	{
		#region field table

		/// <summary>
		/// The low 16 bits are zero: Define puts the field's table index + 1 in the low byte, and
		/// Add adds 0x100 for each earlier occurrence in the packet.
		/// </summary>
		private const UInt64 PluginID = 0x5043494500010000;
		private const int STP = 0xFB, SDP = 0x5C, COM = 0xBC, END = 0xFD;
		/// <summary>
		/// Kind 0 means an unknown start symbol. Kinds 1 to 3 index KindNames and KindStart as Kind
		/// - 1, and index KindCount directly.
		/// </summary>
		private const int KIND_TLP = 1, KIND_DLLP = 2, KIND_OS = 3;
		private static readonly string[] KindNames = { "TLP", "DLLP", "Ordered Set" };
		/// <summary>
		/// Parallel to KindNames, so entry k is the start symbol of kind k + 1.
		/// </summary>
		private static readonly int[] KindStart = { STP, SDP, COM };

		/// <summary>
		/// The order of registration fixes every ID, and FieldByID indexes this list with the low
		/// byte of an ID.
		/// </summary>
		private static ArrayList Fields = new ArrayList();
		private static Hashtable FieldsByName = new Hashtable();
		private static PCIExpressField TypeField;

		/// <summary>
		/// Moving or inserting a Define here changes the ID of every field registered after it.
		/// </summary>
		static MyProtocol()
		{
			FieldVariability inv = FieldVariability.INVALID, hdr = FieldVariability.HEADER, var = FieldVariability.VARIABLE;
			DisplayTypes bin = DisplayTypes.BINARY, hex = DisplayTypes.HEX, dec = DisplayTypes.DECIMAL, name = DisplayTypes.USER_DEFINED;

			Define("Timestamp", 64, inv, dec, null).IsPseudo = true;
			Define("Transmission time", 32, inv, dec, null).IsPseudo = true;
			Define("Packet No", 64, inv, dec, null).IsPseudo = true;
			// Type codes carry the kind in bits 8-9 (1 TLP, 2 DLLP, 3 ordered set), which
			// Statistics relies on. For a TLP the low byte is Fmt << 5 | type, e.g. Fmt 3, type 0
			// gives 0x160. Known gives each name its position as its ID, which GetPacketType uses.
			TypeField = Define("Type", 10, inv, name, Known(
				0x100, "Memory Read 32b", 0x120, "Memory Read 64b", 0x101, "Memory Read Locked 32b", 0x121, "Memory Read Locked 64b",
				0x140, "Memory Write 32b", 0x160, "Memory Write 64b", 0x102, "I/O Read", 0x142, "I/O Write",
				0x104, "Config Read Type 0", 0x144, "Config Write Type 0", 0x105, "Config Read Type 1", 0x145, "Config Write Type 1",
				0x130, "Message Request", 0x170, "Message Request with data",
				0x10A, "Completion without data", 0x14A, "Completion with data", 0x10B, "Completion Locked without data", 0x14B, "Completion Locked with data",
				0x200, "Ack", 0x210, "Nak", 0x220, "PM_Enter_L1", 0x221, "PM_Enter_L23", 0x223, "PM_Active_State_Request_L1", 0x224, "PM_Request_Ack",
				0x230, "Vendor Specific", 0x240, "InitFC1-P", 0x250, "InitFC1-NP", 0x260, "InitFC1-Cpl", 0x2C0, "InitFC2-P", 0x2D0, "InitFC2-NP", 0x2E0, "InitFC2-Cpl",
				0x280, "UpdateFC-P", 0x290, "UpdateFC-NP", 0x2A0, "UpdateFC-Cpl",
				0x31C, "Skip Ordered Set", 0x37C, "Electrical Idle Ordered Set", 0x33C, "Fast Training Sequence", 0x34A, "TS1", 0x345, "TS2"));
			TypeField.IsPseudo = true;

			// Groups have length 0 and are never added to a packet. GetPacket only uses their
			// names and IDs to make group nodes.
			foreach (string group in new string[] { "Framing", "TLP Header", "Payload", "DLLP", "Ordered Set" })
				Define(group, 0, inv, DisplayTypes.INVALID, null).IsGroup = true;

			Define("Start", 8, inv, hex, Known(STP, "STP", SDP, "SDP", COM, "COM"));
			Define("End", 8, inv, hex, Known(END, "END", 0xFE, "EDB"));
			Define("Reserved", 1, inv, bin, null);
			Define("Sequence Number", 12, var, dec, null);
			Define("LCRC", 32, hdr, hex, null);
			Define("Fmt", 2, var, bin, Known(0, "3DW no data", 1, "4DW no data", 2, "3DW with data", 3, "4DW with data"));
			Define("TLP Type", 5, var, bin, null);
			Define("TC", 3, var, dec, null);
			Define("TD", 1, var, bin, null);
			Define("EP", 1, var, bin, null);
			Define("Attr", 2, var, bin, null);
			Define("Length", 10, var, dec, null);
			Define("Requester Bus", 8, var, hex, null);
			Define("Requester Device", 5, var, hex, null);
			Define("Requester Function", 3, var, hex, null);
			Define("Tag", 8, var, dec, null);
			Define("Last DW BE", 4, var, bin, null);
			Define("First DW BE", 4, var, bin, null);
			Define("Address", 32, var, hex, null);
			Define("Bus Number", 8, var, hex, null);
			Define("Device Number", 5, var, hex, null);
			Define("Function Number", 3, var, hex, null);
			Define("Ext Register Number", 4, var, hex, null);
			Define("Register Number", 6, var, hex, null);
			Define("Message Code", 8, var, hex, null);
			Define("Message Data", 64, var, hex, null);
			Define("Completer Bus", 8, var, hex, null);
			Define("Completer Device", 5, var, hex, null);
			Define("Completer Function", 3, var, hex, null);
			Define("Completion Status", 3, var, bin, Known(0, "SC", 1, "UR", 2, "CRS", 4, "CA"));
			Define("BCM", 1, var, bin, null);
			Define("Byte Count", 12, var, dec, null);
			Define("Lower Address", 7, var, hex, null);
			Define("Header", 32, var, hex, null);
			Define("Data", 32, var, hex, null);
			Define("ECRC", 32, hdr, hex, null);
			Define("DLLP Type", 8, var, hex, null);
			Define("FC Type", 5, var, bin, null);
			Define("VC ID", 3, var, dec, null);
			Define("HdrFC", 8, var, dec, null);
			Define("DataFC", 12, var, dec, null);
			Define("AckNak Seq Num", 12, var, dec, null);
			Define("DLLP Data", 24, var, hex, null);
			Define("DLLP CRC", 16, hdr, hex, null);
			Define("Link Number", 16, var, hex, null);
			Define("Lane Number", 16, var, hex, null);
			Define("N_FTS", 16, var, hex, null);
			Define("Rate ID", 16, var, hex, null);
			Define("Training Control", 16, var, hex, null);
			Define("TS Identifier", 16, var, hex, null);
			Define("Symbol", 16, var, hex, null);
		}

		/// <summary>
		/// The first field gets PluginID + 1. A repeated name would replace the FieldsByName entry
		/// but keep both entries in Fields.
		/// </summary>
		private static PCIExpressField Define(string name, uint length, FieldVariability variability, DisplayTypes format, FieldInformation.KnownValueType[] knownValues)
		{
			PCIExpressField f = new PCIExpressField(name, PluginID + (UInt64)Fields.Count + 1, length, variability, format, knownValues);
			Fields.Add(f);
			FieldsByName[name] = f;
			return f;
		}

		/// <summary>
		/// Known values from pairs of number and name.
		/// </summary>
		private static FieldInformation.KnownValueType[] Known(params object[] pairs)
		{
			// The ID of each pair is its position. An odd trailing element is dropped by the
			// integer division.
			FieldInformation.KnownValueType[] kv = new FieldInformation.KnownValueType[pairs.Length / 2];
			for (int i = 0; i < kv.Length; i++)
				kv[i] = new FieldInformation.KnownValueType(i, Convert.ToUInt64(pairs[2 * i]), (string)pairs[2 * i + 1]);
			return kv;
		}

		/// <summary>
		/// Bits 8-15, the occurrence, are ignored, so every occurrence maps to the same table
		/// entry: ...0203 gives index 2, "Packet No". IDs of other plug-ins give null.
		/// </summary>
		private static PCIExpressField FieldByID(UInt64 id)
		{
			if ((id & 0xFFFFFFFFFFFF0000) != PluginID)
				return null;
			int index = (int)(id & 0xFF) - 1;
			return index >= 0 && index < Fields.Count ? (PCIExpressField)Fields[index] : null;
		}

		#endregion

		#region state

		// the current packet
		private byte[] Bits = new byte[0], Mask = null;
		/// <summary>
		/// long.MinValue until a packet is processed or loaded.
		/// </summary>
		private long Timestamp, Number = long.MinValue;
		private uint XmitTime;
		private Direction Dir = Direction.DIR_BOTH;
		/// <summary>
		/// When true, fields that are cut short or missing are not reported as errors.
		/// </summary>
		private bool UnderrunAllowed;

		// its decode
		private ArrayList Decoded = new ArrayList();
		/// <summary>
		/// Both are set by Decode. TypeCode is the value of the pseudo field "Type".
		/// </summary>
		private int Kind, TypeCode;
		private string PacketError = "";
		/// <summary>
		/// The cursor into Bits. Add moves it forward and the decoders Peek relative to it.
		/// </summary>
		private int Pos;
		/// <summary>
		/// Each field added is tagged with this group, so the decoders switch it before adding the
		/// fields of a new part.
		/// </summary>
		private PCIExpressField Group;

		// parse state and global state
		private Hashtable Vars;
		private TransactionBuilder Transactions;
		/// <summary>
		/// Counts the posted transactions, which get their own numbers. It is reset when
		/// SetVariables gets -1.
		/// </summary>
		private long PostedKey;
		private Hashtable DisplayFormats = new Hashtable();
		/// <summary>
		/// Slot 0 counts packets of unknown kind. Save and Statistics use only slots 1 to 3.
		/// </summary>
		private int[] KindCount = new int[4];
		private Hashtable TypeCount = new Hashtable();

		public MyProtocol()
		{
		}

		public override string ToString()
		{
			return "PCI Express";
		}

		#endregion

		#region packet storage

		public override UInt64 ID
		{
			get
			{
				return PluginID;
			}
		}

		public override long PacketNr
		{
			get
			{
				return Number;
			}
		}

		/// <summary>
		/// Level -1 writes the statistics: the three kind counts, then the number of type entries
		/// and each code with its count. Any other level writes the packet. Load must read the same
		/// fields in the same order.
		/// </summary>
		public override void Save(Stream s, int level)
		{
			BinaryWriter w = new BinaryWriter(s);
			if (level == -1)
			{
				// statistics
				for (int i = 1; i < KindCount.Length; i++)
					w.Write(KindCount[i]);
				w.Write(TypeCount.Count);
				foreach (DictionaryEntry e in TypeCount)
				{
					w.Write((int)e.Key);
					w.Write((int)e.Value);
				}
			}
			else
			{
				w.Write(Timestamp);
				w.Write(Number);
				w.Write(XmitTime);
				w.Write((byte)Dir);
				w.Write((byte)(UnderrunAllowed ? 1 : 0));
				w.Write(Bits.Length);
				// Bits are packed 8 per byte. The mask follows, behind a flag byte, at 2 bits per
				// entry.
				w.Write(Pack(Bits, 1));
				w.Write((byte)(Mask == null ? 0 : 1));
				if (Mask != null)
					w.Write(Pack(Mask, 2));
			}
		}

		public override bool Load(Stream s, int level)
		{
			BinaryReader r = new BinaryReader(s);
			if (level == -1)
			{
				// Counts are rebuilt from the stream, and slot 0 starts again from zero.
				KindCount = new int[4];
				TypeCount.Clear();
				for (int i = 1; i < KindCount.Length; i++)
					KindCount[i] = r.ReadInt32();
				int n = r.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					int code = r.ReadInt32();
					TypeCount[code] = r.ReadInt32();
				}
				return true;
			}
			Timestamp = r.ReadInt64();
			Number = r.ReadInt64();
			XmitTime = r.ReadUInt32();
			Dir = (Direction)r.ReadByte();
			UnderrunAllowed = r.ReadByte() == 1;
			int count = r.ReadInt32();
			Bits = Unpack(r, count, 1);
			Mask = r.ReadByte() == 1 ? Unpack(r, count, 2) : null;
			// The decode itself is not stored, so it is rebuilt from the loaded bits.
			Decode();
			return true;
		}

		/// <summary>
		/// Packs values of width bits each (1 or 2), MSB first.
		/// </summary>
		private static byte[] Pack(byte[] values, int width)
		{
			// Rounds up, e.g. 10 one-bit values take 2 bytes. With width 2 each byte holds 4
			// values, and value 5 lands in byte 1 at shift 8 - 2 * 2 = 4.
			int perByte = 8 / width;
			byte[] packed = new byte[(values.Length + perByte - 1) / perByte];
			for (int i = 0; i < values.Length; i++)
				packed[i / perByte] |= (byte)((values[i] & ((1 << width) - 1)) << (8 - width * (i % perByte + 1)));
			return packed;
		}

		private static byte[] Unpack(BinaryReader r, int count, int width)
		{
			int perByte = 8 / width;
			byte[] packed = r.ReadBytes((count + perByte - 1) / perByte);
			// ReadBytes returns fewer bytes at the end of the stream. A short read ends the load
			// with EndOfStreamException instead of yielding zeros.
			if (packed.Length * perByte < count)
				throw new EndOfStreamException();
			byte[] values = new byte[count];
			for (int i = 0; i < count; i++)
				values[i] = (byte)((packed[i / perByte] >> (8 - width * (i % perByte + 1))) & ((1 << width) - 1));
			return values;
		}

		/// <summary>
		/// -1 starts a new run by resetting the counts and the posted counter, and -2 publishes the
		/// statistics. Any other index keeps the variables and the transaction builder for the next
		/// ProcessPacket.
		/// </summary>
		public override void SetVariables(Hashtable vars, string label, TransactionBuilder tb, long packetIdx, string[] fieldLabels, string[] fieldValues)
		{
			if (packetIdx == -1)
			{
				KindCount = new int[4];
				TypeCount.Clear();
				PostedKey = 0;
			}
			else if (packetIdx == -2)
				vars["Statistics"] = Statistics();
			else
			{
				Vars = vars;
				Transactions = tb;
			}
		}

		public override void GetVariables(Hashtable vars, out byte[] validTransaction, out byte[] validPacket, out string label)
		{
			validTransaction = new byte[0];
			validPacket = new byte[0];
			label = Kind == 0 ? "" : KindNames[Kind - 1];
		}

		/// <summary>
		/// Claims every packet that begins with STP, SDP or COM, when the data source is PCI Express.
		/// </summary>
		public override bool ProcessPacket(byte[] bits, byte[] mask, int offset, Direction dir, long timestamp, long packetNr, bool ignoreDataUnderrun)
		{
			// When the variables name a data source other than this protocol's ToString, the
			// packet is declined.
			if (Vars != null && Vars["DataInputDevice"] != null && (string)Vars["DataInputDevice"] != ToString())
				return false;
			// At least the 8-bit start symbol must be there to be compared.
			if (bits.Length - offset < 8)
				return false;
			int start = (int)Value(bits, offset, 8);
			if (start != STP && start != SDP && start != COM)
				return false;

			// The copy starts at offset, so every field position is relative to the start symbol.
			Bits = new byte[bits.Length - offset];
			Array.Copy(bits, offset, Bits, 0, Bits.Length);
			Mask = null;
			if (mask != null)
			{
				Mask = new byte[Bits.Length];
				// Mask bits past the end of a shorter mask stay 0, meaning unmasked.
				Array.Copy(mask, offset, Mask, 0, Math.Min(Mask.Length, mask.Length - offset));
			}
			Dir = dir;
			Timestamp = timestamp;
			Number = packetNr;
			UnderrunAllowed = ignoreDataUnderrun;
			// Taken only when the variable holds a boxed uint, otherwise 0.
			XmitTime = Vars != null && Vars["Transmission_time"] is uint ? (uint)Vars["Transmission_time"] : 0;
			Decode();

			// Packets are counted even when they have decode errors.
			KindCount[Kind]++;
			TypeCount[TypeCode] = TypeCount.ContainsKey(TypeCode) ? (int)TypeCount[TypeCode] + 1 : 1;
			if (Transactions != null && Kind == KIND_TLP)
				AddToTransaction();
			return true;
		}

		/// <summary>
		/// Non-posted requests wait for their completion (same requester and tag); posted requests
		/// are transactions of their own.
		/// </summary>
		private void AddToTransaction()
		{
			// Only TLPs that decoded a Tag are linked. TLPs decoded as a plain Header field, or
			// cut short before the tag, are left out.
			DecodedField tagField = Find("Tag");
			if (tagField == null)
				return;
			// Requester ID and tag, 24 bits in all. Bus 1, device 2, function 0, tag 5 gives
			// 0x11005. Completions decode the same requester fields, so a completion gets the key
			// of its request.
			long key = (long)((FieldNumber("Requester Bus") << 16) | (FieldNumber("Requester Device") << 11) | (FieldNumber("Requester Function") << 8) | FieldValue(tagField));
			// TypeCode holds the TLP type in bits 0-4 and Fmt in bits 5-6.
			int type = TypeCode & 0x1F, fmt = (TypeCode >> 5) & 3;
			string name = TypeName();
			// Completions, with or without lock, are added under the request's key, then stopped
			// and stored.
			if (type == 0x0A || type == 0x0B)
			{
				Transactions.AddText(name);
				Transactions.SetNr(key);
				Transactions.StopTransaction(Timestamp);
				Transactions.StoreCompletedTransactions();
			}
			else if (type == 0x10 || (type == 0 && (fmt & 2) != 0))
			{
				Transactions.StartTransaction(Timestamp);
				Transactions.AddText(name);
				Transactions.StopTransaction(Timestamp);
				Transactions.SetNr((1L << 40) + PostedKey++);
				Transactions.StoreCompletedTransactions();
			}
			else
			{
				Transactions.StartTransaction(Timestamp);
				Transactions.AddText(name);
				Transactions.SetNr(key);
			}
		}

		/// <summary>
		/// 0 when the field is not in the packet, so a missing part of the key counts as zero.
		/// </summary>
		private ulong FieldNumber(string fieldName)
		{
			DecodedField f = Find(fieldName);
			return f == null ? 0 : FieldValue(f);
		}

		#endregion

		#region decoding

		/// <summary>
		/// MSB first, e.g. bits 1,0,1 give 5. Bits past the end are skipped, which gives a shorter
		/// value. Past 64 bits the earliest bits shift out.
		/// </summary>
		private static ulong Value(byte[] bits, int start, int length)
		{
			ulong v = 0;
			for (int i = start; i < start + length && i < bits.Length; i++)
				v = (v << 1) | bits[i];
			return v;
		}

		private ulong FieldValue(DecodedField f)
		{
			// Fields longer than 64 bits give the value of their first 64 bits only.
			return Value(Bits, f.Start, Math.Min(f.Length, 64));
		}

		/// <summary>
		/// The value of the next bits without taking them.
		/// </summary>
		private int Peek(int offset, int length)
		{
			return (int)Value(Bits, Pos + offset, length);
		}

		private DecodedField Add(string name, int length)
		{
			// A field that runs past the packet's end is cut to the bits left. With 20 bits left,
			// LCRC becomes a 20-bit field with the error "Truncated: 20 of 32 bits".
			int available = Math.Min(length, Bits.Length - Pos);
			if (available <= 0)
			{
				// Only the first missing field is named. Pos does not move and null is returned,
				// so every later Add also returns null.
				if (!UnderrunAllowed && PacketError == "")
					PacketError = "Packet too short: " + name + " missing";
				return null;
			}
			DecodedField f = new DecodedField((PCIExpressField)FieldsByName[name], Pos, available, Group);
			// The occurrence count is added into the ID, e.g. the second "Reserved" gets 0x100
			// more than the first, so lookups by ID can tell repeats apart.
			foreach (DecodedField earlier in Decoded)
				if (earlier.Field == f.Field)
					f.ID += 0x100;
			if (available < length && !UnderrunAllowed)
				f.Error = "Truncated: " + available + " of " + length + " bits";
			Decoded.Add(f);
			Pos += available;
			return f;
		}

		/// <summary>
		/// Resets all decode state first, because Decode runs again after SetBits and Load.
		/// </summary>
		private void Decode()
		{
			Decoded.Clear();
			PacketError = "";
			Pos = 0;
			Kind = 0;
			TypeCode = 0;
			Group = (PCIExpressField)FieldsByName["Framing"];
			int start = Peek(0, 8);
			for (int k = 0; k < KindStart.Length; k++)
				if (start == KindStart[k])
					Kind = k + 1;
			if (Kind == KIND_TLP)
				DecodeTLP();
			else if (Kind == KIND_DLLP)
				DecodeDLLP();
			else if (Kind == KIND_OS)
				DecodeOrderedSet();
			else
				PacketError = "Unknown start symbol";
			// Bits left after the decoder stops replace any earlier packet error.
			if (Kind != 0 && Pos < Bits.Length)
				PacketError = "Packet longer than its header says: " + (Bits.Length - Pos) + " bits left";
			// The unknown-type error is given only when nothing else is wrong.
			if (Kind != 0 && TypeField.Known((ulong)TypeCode) == null && PacketError == "")
				PacketError = "Unknown " + KindNames[Kind - 1] + " type";
		}

		private void DecodeTLP()
		{
			// The framing prefix (start symbol, 4 reserved bits, 12-bit sequence number) takes 24
			// bits, so the header starts at Pos 24.
			Add("Start", 8);
			Add("Reserved", 4);
			Add("Sequence Number", 12);
			Group = (PCIExpressField)FieldsByName["TLP Header"];
			// The offsets follow the layout of the first header DW added below: Fmt after one
			// reserved bit, the type at 3, TD at 1+2+5+1+3+4 = 16, Length at 22.
			int fmt = Peek(1, 2), type = Peek(3, 5), td = Peek(16, 1), length = Peek(22, 10);
			// The message types (10xxx) share one code whatever their routing bits. Fmt 1, type
			// 0x13 gives 0x100 | 0x20 | 0x10 = 0x130, "Message Request".
			TypeCode = 0x100 | (fmt << 5) | ((type & 0x18) == 0x10 ? 0x10 : type);
			Add("Reserved", 1);
			Add("Fmt", 2);
			Add("TLP Type", 5);
			Add("Reserved", 1);
			Add("TC", 3);
			Add("Reserved", 4);
			Add("TD", 1);
			Add("EP", 1);
			Add("Attr", 2);
			Add("Reserved", 2);
			Add("Length", 10);
			// The header after the first DW: 2 DWs for a 3DW header, 3 DWs when Fmt bit 0 is set.
			// headerEnd sizes the last header field.
			int headerBits = (fmt & 1) != 0 ? 96 : 64;
			int headerEnd = Pos + headerBits;
			// The completion layout fills exactly 64 bits: completer ID, status, BCM, byte count,
			// requester ID and tag, reserved bit and lower address.
			if (type == 0x0A || type == 0x0B)
			{
				Add("Completer Bus", 8);
				Add("Completer Device", 5);
				Add("Completer Function", 3);
				Add("Completion Status", 3);
				Add("BCM", 1);
				Add("Byte Count", 12);
				AddRequester();
				Add("Reserved", 1);
				Add("Lower Address", 7);
			}
			else if (type <= 2 || type == 4 || type == 5 || (type & 0x18) == 0x10)
			{
				AddRequester();
				if ((type & 0x18) == 0x10)
				{
					Add("Message Code", 8);
					// After 32 bits of requester, tag and code, 64 bits of message data end a 4DW
					// header.
					Add("Message Data", 64);
				}
				else
				{
					Add("Last DW BE", 4);
					Add("First DW BE", 4);
					if (type == 4 || type == 5)
					{
						// The configuration fields, 8+5+3+4+4+6+2, fill one DW.
						Add("Bus Number", 8);
						Add("Device Number", 5);
						Add("Function Number", 3);
						Add("Reserved", 4);
						Add("Ext Register Number", 4);
						Add("Register Number", 6);
						Add("Reserved", 2);
					}
					else
						Add("Address", type == 2 ? 32 : headerEnd - Pos);
				}
			}
			else
				Add("Header", headerEnd - Pos);
			if ((fmt & 2) != 0)
			{
				Group = (PCIExpressField)FieldsByName["Payload"];
				// Length counts DWs and 0 stands for 1024. Length 2 gives a 64-bit Data field.
				Add("Data", (length == 0 ? 1024 : length) * 32);
			}
			Group = (PCIExpressField)FieldsByName["Framing"];
			// The ECRC is there only when the TD bit is set.
			if (td == 1)
				Add("ECRC", 32);
			Add("LCRC", 32);
			CheckEnd();
		}

		/// <summary>
		/// Always 24 bits of requester ID and then the tag, the fields AddToTransaction reads for
		/// its key.
		/// </summary>
		private void AddRequester()
		{
			Add("Requester Bus", 8);
			Add("Requester Device", 5);
			Add("Requester Function", 3);
			Add("Tag", 8);
		}

		private void CheckEnd()
		{
			DecodedField end = Add("End", 8);
			// Only a full 8-bit End is compared. A truncated End already has its truncation error.
			// Any value other than END, EDB too, is marked.
			if (end != null && end.Length == 8 && FieldValue(end) != END)
				end.Error = "Not an END symbol";
		}

		private void DecodeDLLP()
		{
			Add("Start", 8);
			// Start is added under Framing, and the DLLP body under the DLLP group.
			Group = (PCIExpressField)FieldsByName["DLLP"];
			int type = Peek(0, 8);
			// Flow control DLLPs are the listed high nibbles with bit 3 clear. 0x42 gives nibble
			// 0x40, so TypeCode 0x240 "InitFC1-P". The low bits are dropped so the VC does not
			// split the type.
			bool flowControl = (type & 0x08) == 0 && Array.IndexOf(new int[] { 0x40, 0x50, 0x60, 0xC0, 0xD0, 0xE0, 0x80, 0x90, 0xA0 }, type & 0xF0) >= 0;
			TypeCode = 0x200 | (flowControl ? type & 0xF0 : type);
			if (flowControl)
			{
				// FC Type and VC ID make the first byte, and the reserved bits, HdrFC and DataFC
				// the other 24 bits.
				Add("FC Type", 5);
				Add("VC ID", 3);
				Add("Reserved", 2);
				Add("HdrFC", 8);
				Add("Reserved", 2);
				Add("DataFC", 12);
			}
			else
			{
				Add("DLLP Type", 8);
				// Ack (0x00) and Nak (0x10) carry a 12-bit sequence number. The PM types 0x20 to
				// 0x24 carry only reserved bits.
				if (type == 0x00 || type == 0x10)
				{
					Add("Reserved", 12);
					Add("AckNak Seq Num", 12);
				}
				else if (type >= 0x20 && type <= 0x24)
					Add("Reserved", 24);
				else
					Add("DLLP Data", 24);
			}
			Group = (PCIExpressField)FieldsByName["Framing"];
			Add("DLLP CRC", 16);
			CheckEnd();
		}

		private void DecodeOrderedSet()
		{
			// Unlike TLPs and DLLPs, the start symbol is in the ordered set's own group.
			Group = (PCIExpressField)FieldsByName["Ordered Set"];
			Add("Start", 8);
			// The number of 16-bit symbols after the start symbol, rounded up, e.g. 8 + 64 bits
			// give 4. Since these cover every bit, the leftover check in Decode never applies. A
			// short last symbol is truncated by Add.
			int symbols = (Bits.Length - 8 + 15) / 16;
			// Each symbol's data byte is 8 bits into it. Peek(8, 8) reads symbol 0's data byte,
			// and 5 * 16 + 8 reads symbol 5's data byte, where the TS Identifier starts.
			int first = Peek(8, 8), identifier = Peek(5 * 16 + 8, 8);
			// Any first data byte other than the three listed is taken as a training set, named by
			// its identifier byte. A first byte of 0x1C gives 0x31C, "Skip Ordered Set".
			bool training = first != 0x1C && first != 0x7C && first != 0x3C;
			TypeCode = 0x300 | (training ? identifier : first);
			string[] names = { "Link Number", "Lane Number", "N_FTS", "Rate ID", "Training Control" };
			for (int i = 0; i < symbols; i++)
				Add(!training ? "Symbol" : (i < names.Length ? names[i] : "TS Identifier"), 16);
		}

		/// <summary>
		/// Returns the first occurrence only, so by name a later "Reserved" or "Symbol" cannot be
		/// reached.
		/// </summary>
		private DecodedField Find(string fieldName)
		{
			foreach (DecodedField f in Decoded)
				if (f.Field.Name == fieldName)
					return f;
			return null;
		}

		private DecodedField Find(UInt64 fieldID)
		{
			foreach (DecodedField f in Decoded)
				if (f.ID == fieldID)
					return f;
			return null;
		}

		/// <summary>
		/// "" when the Type is unknown.
		/// </summary>
		private string TypeName()
		{
			FieldInformation.KnownValueType kv = TypeField.Known((ulong)TypeCode);
			return kv == null ? "" : kv.Name;
		}

		#endregion

		#region fields

		public override string[] GetGlobalFieldNames(int level)
		{
			return new string[] { "Timestamp", "Packet No", "Type", "Sequence Number", "Length", "Tag", "Address" };
		}

		/// <summary>
		/// Lists each field once, including the pseudo fields but no groups.
		/// </summary>
		public override string[] GetAllFields(int level)
		{
			ArrayList names = new ArrayList();
			foreach (PCIExpressField f in Fields)
				if (!f.IsGroup)
					names.Add(f.Name);
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// Root (Protocol) with the Type and a Group per part of the packet, each holding its fields.
		/// </summary>
		public override DataTransport GetPacket(int level)
		{
			DataTransport root = new DataTransport();
			root.TransportType = DataTransport.TransportTypes.Protocol;
			root.Name = ToString();
			root.Value = TypeName();
			root.ID = PluginID;
			root.PacketNr = Number;
			root.Error = PacketError;
			root.ChildElems.Add(Leaf(TypeField, FormatPseudo(TypeField, DisplayFormat(TypeField)), ""));
			// A group node is opened whenever the group changes between consecutive fields. A TLP
			// gives Framing, TLP Header, Payload, then a second Framing node for the ECRC, LCRC
			// and End.
			DataTransport group = null;
			foreach (DecodedField f in Decoded)
			{
				if (group == null || group.ID != f.Group.ID)
				{
					group = new DataTransport();
					group.TransportType = DataTransport.TransportTypes.Group;
					group.Name = f.Group.Name;
					group.ID = f.Group.ID;
					group.PacketNr = Number;
					root.ChildElems.Add(group);
				}
				// The leaf takes the ID with its occurrence, so it matches GetField(UInt64) and
				// SetField for repeated fields.
				DataTransport leaf = Leaf(f.Field, Show(f, DisplayFormat(f.Field), true), f.Error);
				leaf.ID = f.ID;
				group.ChildElems.Add(leaf);
			}
			return root;
		}

		private DataTransport Leaf(PCIExpressField field, string value, string error)
		{
			DataTransport leaf = new DataTransport();
			leaf.TransportType = DataTransport.TransportTypes.Field;
			leaf.Name = field.Name;
			leaf.ID = field.ID;
			leaf.Value = value;
			leaf.Error = error;
			leaf.PacketNr = Number;
			return leaf;
		}

		/// <summary>
		/// By name, so only the first occurrence's error is returned.
		/// </summary>
		public override string GetError(int level, string fieldName)
		{
			DecodedField f = Find(fieldName);
			return f == null ? "" : f.Error;
		}

		public override Direction GetDirection()
		{
			return Dir;
		}

		public override void SetDirection(int level, Direction dir)
		{
			Dir = dir;
		}

		public override string GetField(string fieldName, int level)
		{
			PCIExpressField field = (PCIExpressField)FieldsByName[fieldName];
			if (field == null)
				return "";
			// field.ID carries occurrence 0, so this reads the first occurrence.
			return GetField(field.ID, DisplayFormat(field));
		}

		public override string GetField(UInt64 fieldID)
		{
			PCIExpressField field = FieldByID(fieldID);
			return field == null ? "" : GetField(fieldID, DisplayFormat(field));
		}

		/// <summary>
		/// The value in the display type; "" for groups and fields not in the packet. Binary
		/// gives exactly one digit per bit of the field (pseudo fields have none).
		/// </summary>
		public override string GetField(UInt64 fieldID, DisplayTypes dt)
		{
			PCIExpressField field = FieldByID(fieldID);
			if (field == null || field.IsGroup)
				return "";
			if (field.IsPseudo)
				return dt == DisplayTypes.BINARY ? "" : FormatPseudo(field, dt);
			// The exact ID is looked up, so a repeated field needs its occurrence in bits 8-15.
			DecodedField f = Find(fieldID);
			return f == null ? "" : Show(f, dt, false);
		}

		/// <summary>
		/// Timestamp, Transmission time and Packet No ignore the display type. Any other pseudo
		/// field is formatted as the Type.
		/// </summary>
		private string FormatPseudo(PCIExpressField field, DisplayTypes dt)
		{
			switch (field.Name)
			{
				case "Timestamp":
					return Timestamp.ToString();
				case "Transmission time":
					return XmitTime.ToString();
				case "Packet No":
					return Number.ToString();
			}
			string name = TypeName();
			if (dt == DisplayTypes.DECIMAL)
				return TypeCode.ToString();
			if ((dt == DisplayTypes.USER_DEFINED || dt == DisplayTypes.STRING) && name != "")
				return name;
			// Hex with three digits, e.g. 0x14A gives "14A". USER_DEFINED or STRING also end here
			// when the type has no name.
			return TypeCode.ToString("X3");
		}

		/// <summary>
		/// A field's bits in a display type; masked bits show as X (Y for the dynamic mask), a
		/// partly masked hex digit or decimal value as $. With withName, a known value's name follows.
		/// </summary>
		private string Show(DecodedField f, DisplayTypes dt, bool withName)
		{
			// One masked bit is enough to mark the field as masked, and then no known value is
			// looked up.
			bool masked = false;
			for (int i = f.Start; Mask != null && i < f.Start + f.Length; i++)
				masked |= Mask[i] != 0;
			ulong v = FieldValue(f);
			FieldInformation.KnownValueType kv = masked ? null : f.Field.Known(v);
			StringBuilder sb = new StringBuilder();
			switch (dt)
			{
				case DisplayTypes.BINARY:
					for (int i = f.Start; i < f.Start + f.Length; i++)
						sb.Append(MaskChar(i, i + 1) == '\0' ? (char)('0' + Bits[i]) : MaskChar(i, i + 1));
					break;
				case DisplayTypes.DECIMAL:
					// Values over 64 bits are shown in hex, since FieldValue holds only their
					// first 64 bits.
					sb.Append(masked ? "$" : (f.Length <= 64 ? v.ToString() : ToHex(f)));
					break;
				case DisplayTypes.STRING:
					// One character per whole byte. Bits after the last whole byte are not shown.
					for (int i = f.Start; i + 8 <= f.Start + f.Length; i += 8)
						sb.Append((char)Value(Bits, i, 8));
					break;
				case DisplayTypes.USER_DEFINED:
					// A known value shows as its name alone. Otherwise the value falls back to
					// hex.
					if (kv != null)
						return kv.Name;
					sb.Append(ToHex(f));
					break;
				default:
					sb.Append(ToHex(f));
					break;
			}
			if (withName && kv != null && dt != DisplayTypes.STRING)
				sb.Append(" (" + kv.Name + ")");
			return sb.ToString();
		}

		/// <summary>
		/// Hex digits, the first covering the bits left over from whole nibbles.
		/// </summary>
		private string ToHex(DecodedField f)
		{
			StringBuilder sb = new StringBuilder();
			int end = f.Start + f.Length;
			// The first digit covers Length % 4 bits when that is not zero. A 10-bit field with
			// bits 10 1010 0101 gives "2A5".
			for (int i = f.Start, next = f.Start + (f.Length % 4 == 0 ? 4 : f.Length % 4); i < end; i = next, next += 4)
			{
				char m = MaskChar(i, next);
				sb.Append(m != '\0' ? m : "0123456789ABCDEF"[(int)Value(Bits, i, next - i)]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// '\0' when no bit of [from, to) is masked, else X or Y when all are, else $.
		/// </summary>
		private char MaskChar(int from, int to)
		{
			// Mask bit value 2 (the dynamic mask) counts as Y even when bit value 1 is set too.
			if (Mask == null)
				return '\0';
			int x = 0, y = 0;
			for (int i = from; i < to; i++)
			{
				if ((Mask[i] & 2) != 0)
					y++;
				else if ((Mask[i] & 1) != 0)
					x++;
			}
			if (x + y == 0)
				return '\0';
			return y == to - from ? 'Y' : (x == to - from ? 'X' : '$');
		}

		public override void SetField(string fieldName, byte[] value, byte[] mask, int level)
		{
			DecodedField f = Find(fieldName);
			if (f != null)
				SetBits(f, value, mask);
		}

		public override void SetField(UInt64 fieldID, byte[] value, byte[] mask)
		{
			DecodedField f = Find(fieldID);
			if (f != null)
				SetBits(f, value, mask);
		}

		/// <summary>
		/// Writes value (one byte per bit, lined up with the field's last bit) and its mask into the
		/// packet; the wrapper then parses the packet again.
		/// </summary>
		private void SetBits(DecodedField f, byte[] value, byte[] mask)
		{
			// The mask is made on the first masked write, all zeros, so only this field's bits
			// become masked.
			if (mask != null && Mask == null)
				Mask = new byte[Bits.Length];
			for (int i = 0; i < f.Length; i++)
			{
				int src = value.Length - f.Length + i;
				Bits[f.Start + i] = src >= 0 ? value[src] : (byte)0;
				if (Mask != null)
					Mask[f.Start + i] = mask != null && src >= 0 && src < mask.Length ? mask[src] : (byte)0;
			}
			// Decoding again lets a change to Fmt, type or Length move every later field.
			// Statistics are not updated.
			Decode();
		}

		/// <summary>
		/// Colour slot: 1 + the Type's known value, 0 for an unknown type.
		/// </summary>
		public override int GetPacketType(int level)
		{
			FieldInformation.KnownValueType kv = TypeField.Known((ulong)TypeCode);
			// The ID of a known value is its position in the Type table, so slots run from 1 and 0
			// means unknown. GetPacketTypeName takes the same numbers back.
			return kv == null ? 0 : kv.ID + 1;
		}

		public override string GetPacketTypeName(byte type, int level)
		{
			return type >= 1 && type <= TypeField.KnownValues.Length ? TypeField.KnownValues[type - 1].Name : "";
		}

		public override FieldInformation GetFieldType(string field, int level)
		{
			PCIExpressField f = (PCIExpressField)FieldsByName[field];
			// Gives the length from the table, which may differ from the field's length in the
			// current packet.
			return f == null || f.IsGroup ? null : new FieldInformation(f.Length, f.Variability, f.KnownValues);
		}

		/// <summary>
		/// With the length the field has in the current packet, if it is there.
		/// </summary>
		public override FieldInformation GetFieldType(UInt64 fieldID)
		{
			PCIExpressField f = FieldByID(fieldID);
			if (f == null || f.IsGroup)
				return null;
			DecodedField d = Find(fieldID);
			return new FieldInformation(d == null ? f.Length : (uint)d.Length, f.Variability, f.KnownValues);
		}

		public override UInt64 GetNextID(UInt64 fieldID)
		{
			// Clears the occurrence and steps to the next registered field, groups included:
			// ...0203 gives ...0004. After the last field it gives UInt64.MaxValue.
			PCIExpressField f = FieldByID((fieldID & 0xFFFFFFFFFFFF00FF) + 1);
			return f == null ? UInt64.MaxValue : f.ID;
		}

		public override UInt64 GetIDforFieldName(string fieldName, int level)
		{
			PCIExpressField f = (PCIExpressField)FieldsByName[fieldName];
			return f == null ? UInt64.MaxValue : f.ID;
		}

		/// <summary>
		/// A condition holds when the packet has the field and its value equals the searched one.
		/// </summary>
		public override void Search(SearchConditions[] cond, int level)
		{
			foreach (SearchConditions c in cond)
			{
				ulong v;
				// A field the packet lacks fails the condition. Fields looked up by name give
				// their first occurrence. The signed value is compared by its bit pattern as
				// ulong.
				c.Result = Numeric(c.FieldName, out v) && v == (ulong)c.SignedValue;
			}
		}

		private bool Numeric(string fieldName, out ulong v)
		{
			v = 0;
			switch (fieldName)
			{
				case "Timestamp":
					v = (ulong)Timestamp;
					return true;
				case "Transmission time":
					v = XmitTime;
					return true;
				case "Packet No":
					v = (ulong)Number;
					return true;
				case "Type":
					v = (ulong)TypeCode;
					// The Type is only a match when the start symbol was known.
					return Kind != 0;
			}
			DecodedField f = Find(fieldName);
			if (f != null)
				v = FieldValue(f);
			return f != null;
		}

		public override byte[] GetMask(int level, object unused)
		{
			// All zeros, one per bit, when the packet has no mask. The result is a copy, so
			// changing it leaves the packet alone.
			return Mask == null ? new byte[Bits.Length] : (byte[])Mask.Clone();
		}

		public override byte[] CreateBitStream(int level, object unused)
		{
			return (byte[])Bits.Clone();
		}

		public override void SetDisplayFormat(string fieldName, DisplayTypes t, int layer)
		{
			// Names the table does not know are ignored.
			if (FieldsByName.ContainsKey(fieldName))
				DisplayFormats[fieldName] = t;
		}

		public override DisplayTypes GetDisplayFormat(string fieldName, int layer)
		{
			PCIExpressField f = (PCIExpressField)FieldsByName[fieldName];
			return f == null ? DisplayTypes.INVALID : DisplayFormat(f);
		}

		private DisplayTypes DisplayFormat(PCIExpressField f)
		{
			return DisplayFormats.ContainsKey(f.Name) ? (DisplayTypes)DisplayFormats[f.Name] : f.DefaultFormat;
		}

		#endregion

		#region statistics

		/// <summary>
		/// Packets per kind (filter: the start symbol) and per Type (filter: the Type's value).
		/// </summary>
		private ProtocolWrapper.StatisticStruct Statistics()
		{
			ProtocolWrapper.StatisticStruct root = new ProtocolWrapper.StatisticStruct();
			root.Name = ToString();
			root.FilterCond = new SearchConditions[0];
			// One child per kind. Each kind's Type children are the known Type values whose bits
			// 8-9 equal the kind, with a count from TypeCount or 0.
			root.Child = new ProtocolWrapper.StatisticStruct[KindNames.Length];
			for (int k = 0; k < KindNames.Length; k++)
			{
				ProtocolWrapper.StatisticStruct kind = new ProtocolWrapper.StatisticStruct();
				kind.Name = KindNames[k];
				kind.Val = KindCount[k + 1];
				kind.FilterCond = new SearchConditions[] { Condition("Start", (ulong)KindStart[k], -1) };
				ArrayList types = new ArrayList();
				foreach (FieldInformation.KnownValueType kv in TypeField.KnownValues)
				{
					if ((int)(kv.Number >> 8) != k + 1)
						continue;
					ProtocolWrapper.StatisticStruct type = new ProtocolWrapper.StatisticStruct();
					type.Name = kv.Name;
					type.Val = TypeCount.ContainsKey((int)kv.Number) ? (int)TypeCount[(int)kv.Number] : 0;
					type.FilterCond = new SearchConditions[] { Condition("Type", kv.Number, kv.ID) };
					types.Add(type);
				}
				kind.Child = (ProtocolWrapper.StatisticStruct[])types.ToArray(typeof(ProtocolWrapper.StatisticStruct));
				root.Child[k] = kind;
				// The root total adds only the three kinds, so packets of unknown kind are not in
				// it.
				root.Val += kind.Val;
			}
			return root;
		}

		/// <summary>
		/// A statistic's filter takes its packets out ("Filter out"): the main window and the
		/// Traffic Overview join the checked ones with AND.
		/// </summary>
		private static SearchConditions Condition(string fieldName, ulong value, int valueID)
		{
			SearchConditions c = new SearchConditions();
			c.FieldName = fieldName;
			c.Value = value;
			c.ValueID = valueID;
			// Every statistic filter is made with Sign 1 and Negate set, on the field and value
			// given.
			c.Sign = 1;
			c.Negate = true;
			return c;
		}

		#endregion
	}
}

using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

/// <summary>
/// For every area's tests: a ProtocolWrapper that loads this checkout's PCI Express decoder, and a
/// small text trace (as Export writes it) with TLPs, DLLPs and ordered sets of both directions.
/// </summary>
public static class ProtocolTestData
{
	public const string Header = "PCI Express Protocol Data v1.0";

	/// <summary>
	/// bin/Protocols of the checkout these tests were built in.
	/// </summary>
	public static readonly string PluginDirectory = Path.GetFullPath(Path.Combine(
		Path.GetDirectoryName(new Uri(typeof(ProtocolTestData).Assembly.CodeBase).LocalPath), "..", "..", "bin", "Protocols"));

	/// <summary>
	/// The types of Packets, in order.
	/// </summary>
	public static readonly string[] Types = { "Memory Read 32b", "Completion with data", "Ack", "UpdateFC-P", "UpdateFC-NP", "Skip Ordered Set", "TS1" };

	public static readonly string[] Packets =
	{
		Line(1000, 40, 100, 1, Bits(0xFB, 8, 0, 4, 1, 12, 0, 1, 0, 2, 0, 5, 0, 1, 0, 3, 0, 4, 0, 1, 0, 1, 0, 2, 0, 2, 1, 10,
			0, 8, 0, 5, 0, 3, 5, 8, 0, 4, 0xF, 4, 0x1000, 32, 0x12345678, 32, 0xFD, 8)),
		Line(1100, 48, 101, 0, Bits(0xFB, 8, 0, 4, 7, 12, 0, 1, 2, 2, 0x0A, 5, 0, 1, 0, 3, 0, 4, 0, 1, 0, 1, 0, 2, 0, 2, 1, 10,
			1, 8, 0, 5, 0, 3, 0, 3, 0, 1, 4, 12, 0, 8, 0, 5, 0, 3, 5, 8, 0, 1, 0, 7, 0xDEADBEEF, 32, 0x0BADF00D, 32, 0xFD, 8)),
		Line(1200, 16, 102, 0, Bits(0x5C, 8, 0x00, 8, 0, 12, 1, 12, 0xABCD, 16, 0xFD, 8)),
		Line(1300, 16, 103, 1, Bits(0x5C, 8, 0x80, 8, 0, 2, 8, 8, 0, 2, 64, 12, 0x1234, 16, 0xFD, 8)),
		Line(1400, 16, 104, 0, Bits(0x5C, 8, 0x90, 8, 0, 2, 4, 8, 0, 2, 0, 12, 0x4321, 16, 0xFD, 8)),
		Line(1500, 16, 105, 1, Bits(0xBC, 8, 0x11C, 16, 0x11C, 16, 0x11C, 16)),
		Line(1600, 64, 106, 0, Bits(0xBC, 8, 0x1F7, 16, 0x1F7, 16, 0x0FF, 16, 0x002, 16, 0x000, 16,
			0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16, 0x04A, 16)),
	};

	/// <summary>
	/// The whole trace as Export writes it.
	/// </summary>
	public static string Trace
	{
		get
		{
			return Header + "\n" + "SET:Protocol=PCI Express\n\n" + string.Join("\n", Packets) + "\n";
		}
	}

	/// <summary>
	/// Points the ProtocolDirectory setting at this checkout's plug-in, then builds a wrapper.
	/// </summary>
	public static ProtocolWrapper NewWrapper()
	{
		RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\Agilent\\Agilent E2960 Serial Protocol Tester XC");
		rk.SetValue("ProtocolDirectory", PluginDirectory);
		rk.Close();
		return new ProtocolWrapper();
	}

	/// <summary>
	/// Imports a text trace (default: Trace) from a file, as File, Import does.
	/// </summary>
	public static ProtocolWrapper Import(string trace = null)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, trace ?? Trace);
		ProtocolWrapper wrapper = NewWrapper();
		wrapper.Import(file);
		File.Delete(file);
		return wrapper;
	}

	/// <summary>
	/// Binary digits of pairs (value, width).
	/// </summary>
	public static string Bits(params long[] valueWidth)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < valueWidth.Length; i += 2)
			sb.Append(Convert.ToString(valueWidth[i], 2).PadLeft((int)valueWidth[i + 1], '0'));
		return sb.ToString();
	}

	/// <summary>
	/// A BIN line: timestamp, transmission time, packet number, link, direction, bit count, hex.
	/// </summary>
	public static string Line(long timestamp, uint xmitTime, long packetNr, int direction, string bits)
	{
		StringBuilder hex = new StringBuilder();
		string padded = bits.PadRight((bits.Length + 7) / 8 * 8, '0');
		for (int i = 0; i < padded.Length; i += 8)
			hex.Append(Convert.ToByte(padded.Substring(i, 8), 2).ToString("X2"));
		return "BIN:" + timestamp + "," + xmitTime + "," + packetNr + ",0," + direction + "," + bits.Length + "," + hex;
	}
}

using System;
using System.Text;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Conversions between bytes, bit arrays (one byte per bit, MSB first) and the binary, hex and
	/// decimal strings the value editors show. Strings are MSB first; a string shorter than a
	/// bit count lines up with its last (least significant) bits.
	/// </summary>
	public class GlobalFunctions
	{
		/// <summary>
		/// The 8 bits of each byte value, MSB first.
		/// </summary>
		public static readonly byte[][] ByteToBinaryByteArray = new byte[256][];

		/// <summary>
		/// Two upper-case hex digits of each byte value.
		/// </summary>
		public static readonly string[] ByteToHexString = new string[256];

		/// <summary>
		/// The 4 bits of each hex digit, indexed by the character code; null for other characters.
		/// </summary>
		public static readonly byte[][] HexCharToBinaryByteArray = new byte[256][];

		/// <summary>
		/// The 4 binary digits of each hex digit value 0-15.
		/// </summary>
		public static readonly string[] HexDigitToBinaryString = new string[16];

		static GlobalFunctions()
		{
			for (int i = 0; i < 256; i++)
			{
				ByteToBinaryByteArray[i] = new byte[8];
				for (int b = 0; b < 8; b++)
					ByteToBinaryByteArray[i][b] = (byte)((i >> (7 - b)) & 1);
				ByteToHexString[i] = i.ToString("X2");
			}
			for (int i = 0; i < 16; i++)
			{
				byte[] bits = new byte[4];
				for (int b = 0; b < 4; b++)
					bits[b] = (byte)((i >> (3 - b)) & 1);
				HexDigitToBinaryString[i] = Convert.ToString(i, 2).PadLeft(4, '0');
				string digits = i.ToString("X") + i.ToString("x");
				foreach (char c in digits)
					HexCharToBinaryByteArray[c] = bits;
			}
		}

		#region checks

		public static bool ValueIsBin(string value)
		{
			return IsMadeOf(value, "01");
		}

		public static bool ValueIsHex(string value)
		{
			return IsMadeOf(value, "0123456789abcdefABCDEF");
		}

		public static bool ValueIsDec(string value)
		{
			return IsMadeOf(value, "0123456789");
		}

		private static bool IsMadeOf(string value, string digits)
		{
			if (value == null || value.Length == 0)
				return false;
			foreach (char c in value)
				if (digits.IndexOf(c) < 0)
					return false;
			return true;
		}

		#endregion

		#region string conversions

		public static string HexStringToBinaryString(string value)
		{
			StringBuilder sb = new StringBuilder(value.Length * 4);
			foreach (char c in value)
				sb.Append(HexDigitToBinaryString[Convert.ToInt32(c.ToString(), 16)]);
			return sb.ToString();
		}

		public static string BinStringToHexString(string value)
		{
			string bits = SetToBitLength(value, (value.Length + 3) / 4 * 4);
			StringBuilder sb = new StringBuilder(bits.Length / 4);
			for (int i = 0; i < bits.Length; i += 4)
				sb.Append(Convert.ToInt32(bits.Substring(i, 4), 2).ToString("X"));
			return sb.ToString();
		}

		/// <summary>
		/// Binary digits of a decimal number of any length, without leading zeros.
		/// </summary>
		public static string DecStringToBinaryString(string value)
		{
			if (!ValueIsDec(value))
				throw new FormatException("Not a decimal number: " + value);
			int[] digits = new int[value.Length];
			for (int i = 0; i < value.Length; i++)
				digits[i] = value[i] - '0';
			StringBuilder sb = new StringBuilder();
			int start = 0;
			while (start < digits.Length)
			{
				// divide the decimal digits by 2, the remainder is the next bit
				int rest = 0;
				for (int i = start; i < digits.Length; i++)
				{
					int cur = rest * 10 + digits[i];
					digits[i] = cur / 2;
					rest = cur % 2;
				}
				sb.Insert(0, (char)('0' + rest));
				while (start < digits.Length && digits[start] == 0)
					start++;
			}
			string result = sb.ToString().TrimStart('0');
			return result.Length == 0 ? "0" : result;
		}

		/// <summary>
		/// Decimal digits of a binary number of any length, without leading zeros.
		/// </summary>
		public static string BinStringToDecString(string value)
		{
			int[] digits = new int[value.Length / 3 + 2];
			int used = 1;
			foreach (char c in value)
			{
				// multiply by 2 and add the bit, least significant decimal digit first
				int carry = c == '1' ? 1 : 0;
				for (int i = 0; i < used; i++)
				{
					int cur = digits[i] * 2 + carry;
					digits[i] = cur % 10;
					carry = cur / 10;
				}
				if (carry > 0)
					digits[used++] = carry;
			}
			StringBuilder sb = new StringBuilder(used);
			for (int i = used - 1; i >= 0; i--)
				sb.Append((char)('0' + digits[i]));
			return sb.ToString();
		}

		/// <summary>
		/// Pads with leading zeros or drops leading digits to get exactly length digits.
		/// </summary>
		public static string SetToBitLength(string value, int length)
		{
			if (value == null)
				value = "";
			if (value.Length >= length)
				return value.Substring(value.Length - length);
			return value.PadLeft(length, '0');
		}

		public static string BinStringAnd(string a, string b)
		{
			return BinStringOperation(a, b, 0);
		}

		public static string BinStringOr(string a, string b)
		{
			return BinStringOperation(a, b, 1);
		}

		public static string BinStringXOr(string a, string b)
		{
			return BinStringOperation(a, b, 2);
		}

		private static string BinStringOperation(string a, string b, int operation)
		{
			int length = Math.Max(a.Length, b.Length);
			a = SetToBitLength(a, length);
			b = SetToBitLength(b, length);
			char[] result = new char[length];
			for (int i = 0; i < length; i++)
			{
				bool x = a[i] == '1', y = b[i] == '1';
				bool r = operation == 0 ? x && y : (operation == 1 ? x || y : x != y);
				result[i] = r ? '1' : '0';
			}
			return new string(result);
		}

		public static string BinStringNeg(string value)
		{
			char[] result = new char[value.Length];
			for (int i = 0; i < value.Length; i++)
				result[i] = value[i] == '1' ? '0' : '1';
			return new string(result);
		}

		public static string KnownValueToString(ProtocolInterface.FieldInformation.KnownValueType knownValue, ProtocolInterface.DisplayTypes displayType)
		{
			switch (displayType)
			{
				case ProtocolInterface.DisplayTypes.BINARY:
					return Convert.ToString((long)knownValue.Number, 2);
				case ProtocolInterface.DisplayTypes.HEX:
					return knownValue.Number.ToString("X");
				case ProtocolInterface.DisplayTypes.DECIMAL:
					return knownValue.Number.ToString();
				default:
					return knownValue.ToString();
			}
		}

		#endregion

		#region bit and mask arrays

		/// <summary>
		/// One byte (0 or 1) per bit; characters other than '1' give 0.
		/// </summary>
		public static byte[] BinStringToBitArray(string value, int bits)
		{
			string s = SetToBitLength(value, bits);
			byte[] result = new byte[bits];
			for (int i = 0; i < bits; i++)
				result[i] = (byte)(s[i] == '1' ? 1 : 0);
			return result;
		}

		/// <summary>
		/// True for each bit whose binary digit is the mask character (either case).
		/// </summary>
		public static bool[] BinStringToMaskArray(string value, char maskChar, int bits)
		{
			bool[] result = new bool[bits];
			for (int i = 0; i < value.Length; i++)
			{
				int pos = bits - value.Length + i;
				if (pos >= 0 && char.ToUpper(value[i]) == char.ToUpper(maskChar))
					result[pos] = true;
			}
			return result;
		}

		/// <summary>
		/// True for the 4 bits of each hex digit that is the mask character (either case).
		/// </summary>
		public static bool[] HexStringToMaskArray(string value, char maskChar, int bits)
		{
			bool[] result = new bool[bits];
			for (int i = 0; i < value.Length; i++)
			{
				if (char.ToUpper(value[i]) != char.ToUpper(maskChar))
					continue;
				for (int b = 0; b < 4; b++)
				{
					int pos = bits - (value.Length - i) * 4 + b;
					if (pos >= 0)
						result[pos] = true;
				}
			}
			return result;
		}

		public static uint ByteArrayToDWord(byte[] data, int offset, bool bigEndian)
		{
			uint result = 0;
			for (int i = 0; i < 4; i++)
			{
				int shift = bigEndian ? 8 * (3 - i) : 8 * i;
				// bytes past the end of data (the last word of a short buffer) count as 0
				if (offset + i < data.Length)
					result |= (uint)data[offset + i] << shift;
			}
			return result;
		}

		public static byte[] DWordToByteArray(uint value, bool bigEndian)
		{
			byte[] result = new byte[4];
			for (int i = 0; i < 4; i++)
			{
				int shift = bigEndian ? 8 * (3 - i) : 8 * i;
				result[i] = (byte)(value >> shift);
			}
			return result;
		}

		#endregion
	}
}

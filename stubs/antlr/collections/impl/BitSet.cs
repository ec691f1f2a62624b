// Stand-in for the ANTLR 2 C# runtime: the token type sets of the generated lookahead.
namespace antlr.collections.impl
{
	/// <summary>
	/// Bit n of word n / 64 says whether type n is a member.
	/// </summary>
	public class BitSet
	{
		private long[] bits;

		public BitSet(long[] bits)
		{
			this.bits = bits;
		}

		public bool member(int el)
		{
			if (el < 0 || (el >> 6) >= bits.Length)
				return false;
			return (bits[el >> 6] & (1L << (el & 63))) != 0;
		}
	}
}

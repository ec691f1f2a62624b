// Stand-in for the ANTLR 2 C# runtime: the parser's lookahead buffer over a token stream.
using System.Collections.Generic;

namespace antlr
{
	/// <summary>
	/// Reads tokens from the stream only when the parser looks at them.
	/// </summary>
	public class TokenBuffer
	{
		private TokenStream input;
		private List<Token> queue = new List<Token>();

		public TokenBuffer(TokenStream input)
		{
			this.input = input;
		}

		/// <summary>Type of the i-th token ahead (1 = next), not consumed.</summary>
		public int LA(int i)
		{
			return LT(i).Type;
		}

		/// <summary>The i-th token ahead (1 = next), not consumed.</summary>
		public Token LT(int i)
		{
			fill(i);
			return queue[i - 1];
		}

		public void consume()
		{
			fill(1);
			queue.RemoveAt(0);
		}

		private void fill(int amount)
		{
			while (queue.Count < amount)
				queue.Add(input.nextToken());
		}
	}
}

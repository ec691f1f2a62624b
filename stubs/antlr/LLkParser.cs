// Stand-in for the ANTLR 2 C# runtime: base class of a generated recursive-descent parser.
using antlr.collections;

namespace antlr
{
	/// <summary>
	/// Token lookahead and matching for the generated rule methods. Each rule leaves the tree it
	/// built in returnAST; after the top rule getAST() returns it.
	/// </summary>
	public class LLkParser
	{
		protected ParserSharedInputState inputState;
		protected string[] tokenNames;
		protected AST returnAST;
		protected ASTFactory astFactory;

		public LLkParser(TokenBuffer tokenBuf, int k) : this(new ParserSharedInputState(), k)
		{
			inputState.input = tokenBuf;
		}

		public LLkParser(TokenStream lexer, int k) : this(new TokenBuffer(lexer), k)
		{
		}

		public LLkParser(ParserSharedInputState state, int k)
		{
			inputState = state;
		}

		public int LA(int i)
		{
			return inputState.input.LA(i);
		}

		public Token LT(int i)
		{
			return inputState.input.LT(i);
		}

		/// <summary>
		/// Consumes the next token if it has the given type, else throws.
		/// </summary>
		public void match(int ttype)
		{
			if (LA(1) != ttype)
				throw new MismatchedTokenException(tokenNames, LT(1), ttype, getFilename());
			inputState.input.consume();
		}

		public string getFilename()
		{
			return inputState.filename;
		}

		public AST getAST()
		{
			return returnAST;
		}

		public string[] getTokenNames()
		{
			return tokenNames;
		}
	}
}

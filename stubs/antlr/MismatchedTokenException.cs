// Stand-in for the ANTLR 2 C# runtime: the next token / node is not the one the rule expects.
using antlr.collections;

namespace antlr
{
	public class MismatchedTokenException : RecognitionException
	{
		public MismatchedTokenException(string[] tokenNames, Token token, int expecting, string fileName)
			: base("expecting " + typeName(tokenNames, expecting) + ", found "
				+ (token.Type == 1 ? "end of file" : "'" + token.getText() + "'"),
				fileName, token.getLine(), token.getColumn())
		{
		}

		public MismatchedTokenException(string[] tokenNames, AST node, int expecting)
			: base("expecting " + typeName(tokenNames, expecting) + ", found "
				+ (node == null || node == TreeParser.ASTNULL ? "end of subtree" : "'" + node.getText() + "'"))
		{
		}
	}
}

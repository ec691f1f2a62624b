// Stand-in for the ANTLR 2 C# runtime: no rule alternative starts with the next token / node.
using antlr.collections;

namespace antlr
{
	public class NoViableAltException : RecognitionException
	{
		public NoViableAltException(Token token, string fileName)
			: base(token.Type == 1 ? "unexpected end of file" : "unexpected token: " + token.getText(),
				fileName, token.getLine(), token.getColumn())
		{
		}

		public NoViableAltException(AST node)
			: base(node == null || node == TreeParser.ASTNULL ? "unexpected end of subtree" : "unexpected AST node: " + node.getText())
		{
		}
	}
}

// Stand-in for the ANTLR 2 C# runtime: base class of a generated tree walker.
using antlr.collections;

namespace antlr
{
	/// <summary>
	/// The walker's rule methods leave the node after their subtree in retTree_. A missing node is
	/// replaced by ASTNULL (type 3, NULL_TREE_LOOKAHEAD) before the walker switches on its type.
	/// </summary>
	public class TreeParser
	{
		public static readonly AST ASTNULL = new CommonAST(3, "<end of subtree>");

		protected AST retTree_;
		protected string[] tokenNames;

		public TreeParser()
		{
		}

		/// <summary>
		/// Checks the type of the node; does not move on.
		/// </summary>
		protected void match(AST t, int ttype)
		{
			if (t == null || t == ASTNULL || t.Type != ttype)
				throw new MismatchedTokenException(tokenNames, t, ttype);
		}
	}
}

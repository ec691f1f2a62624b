// Stand-in for the ANTLR 2 C# runtime: a node of the syntax tree.
namespace antlr.collections
{
	/// <summary>
	/// A tree node: children are the first child and its sibling chain.
	/// </summary>
	public interface AST
	{
		int Type { get; }
		void setType(int type);
		string getText();
		AST getFirstChild();
		AST getNextSibling();
		void setFirstChild(AST c);
		void setNextSibling(AST n);
		void addChild(AST node);
	}
}

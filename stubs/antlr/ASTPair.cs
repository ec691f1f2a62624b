// Stand-in for the ANTLR 2 C# runtime: the tree a rule is building.
using antlr.collections;

namespace antlr
{
	/// <summary>
	/// The root of the tree a rule builds and the last node added to it.
	/// </summary>
	public class ASTPair
	{
		public AST root;
		public AST child;

		/// <summary>
		/// Moves child to the last node of its sibling chain.
		/// </summary>
		public void advanceChildToEnd()
		{
			if (child == null)
				return;
			while (child.getNextSibling() != null)
				child = child.getNextSibling();
		}
	}
}

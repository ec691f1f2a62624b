// Stand-in for the ANTLR 2 C# runtime: the node list handed to ASTFactory.make.
namespace antlr.collections.impl
{
	/// <summary>
	/// A root and its children in order; entries may be null.
	/// </summary>
	public class ASTArray
	{
		public int size = 0;
		public AST[] array;

		public ASTArray(int capacity)
		{
			array = new AST[capacity];
		}

		public ASTArray add(AST node)
		{
			array[size++] = node;
			return this;
		}
	}
}

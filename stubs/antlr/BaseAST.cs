// Stand-in for the ANTLR 2 C# runtime: tree links shared by all nodes.
using System.Text;
using antlr.collections;

namespace antlr
{
	/// <summary>
	/// A node with a first child and a next sibling. ToString gives the text, or in verbose mode
	/// the text with the token name of the node's type.
	/// </summary>
	public abstract class BaseAST : AST
	{
		private static bool verboseStringConversion = false;
		private static string[] tokenNames = null;

		protected BaseAST down;
		protected BaseAST right;

		public abstract int Type { get; }
		public abstract void setType(int type);
		public abstract string getText();

		public static void setVerboseStringConversion(bool verbose, string[] names)
		{
			verboseStringConversion = verbose;
			tokenNames = names;
		}

		public AST getFirstChild()
		{
			return down;
		}

		public AST getNextSibling()
		{
			return right;
		}

		public void setFirstChild(AST c)
		{
			down = (BaseAST)c;
		}

		public void setNextSibling(AST n)
		{
			right = (BaseAST)n;
		}

		/// <summary>
		/// Appends node (with its siblings) after the last child.
		/// </summary>
		public void addChild(AST node)
		{
			if (node == null)
				return;
			if (down == null)
			{
				down = (BaseAST)node;
				return;
			}
			BaseAST last = down;
			while (last.right != null)
				last = last.right;
			last.right = (BaseAST)node;
		}

		public override string ToString()
		{
			string text = getText();
			if (!verboseStringConversion || tokenNames == null || Type < 0 || Type >= tokenNames.Length)
				return text;
			string name = tokenNames[Type].Trim('"');
			if (name == text)
				return text;
			StringBuilder s = new StringBuilder();
			s.Append('[').Append(text).Append(",<").Append(name).Append(">]");
			return s.ToString();
		}
	}
}

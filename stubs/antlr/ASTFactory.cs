// Stand-in for the ANTLR 2 C# runtime: makes tree nodes and joins them as the generated parser says.
using System;
using antlr.collections;
using antlr.collections.impl;

namespace antlr
{
	/// <summary>
	/// Creates CommonAST nodes and links them into trees.
	/// </summary>
	public class ASTFactory
	{
		private int maxNodeType = int.MaxValue;

		/// <summary>
		/// The highest node type the grammar has; create refuses types above it.
		/// </summary>
		public void setMaxNodeType(int t)
		{
			maxNodeType = t;
		}

		/// <summary>
		/// A node with the token's type and text.
		/// </summary>
		public AST create(Token tok)
		{
			return create(tok.Type, tok.getText());
		}

		public AST create(int type, string text)
		{
			if (type < 0 || type > maxNodeType)
				throw new ArgumentOutOfRangeException("type", type, "node type out of the grammar's range");
			return new CommonAST(type, text);
		}

		/// <summary>
		/// Adds child (with its siblings) as the next child of the tree being built; with no root
		/// yet, it becomes the root.
		/// </summary>
		public void addASTChild(ASTPair currentAST, AST child)
		{
			if (child == null)
				return;
			if (currentAST.root == null)
				currentAST.root = child;
			else if (currentAST.child == null)
				currentAST.root.setFirstChild(child);
			else
				currentAST.child.setNextSibling(child);
			currentAST.child = child;
			currentAST.advanceChildToEnd();
		}

		/// <summary>
		/// Makes root the new root; the tree built so far becomes its (last) child.
		/// </summary>
		public void makeASTRoot(ASTPair currentAST, AST root)
		{
			if (root == null)
				return;
			root.addChild(currentAST.root);
			currentAST.child = currentAST.root;
			currentAST.advanceChildToEnd();
			currentAST.root = root;
		}

		/// <summary>
		/// Builds a tree: the first node is the root, the others (null ones left out) its children
		/// in order; a child's siblings come along.
		/// </summary>
		public AST make(ASTArray nodes)
		{
			AST root = nodes.array[0];
			AST tail = null;
			if (root != null)
				root.setFirstChild(null);
			for (int i = 1; i < nodes.size; i++)
			{
				AST node = nodes.array[i];
				if (node == null)
					continue;
				if (root == null)
					root = node;
				else if (tail == null)
					root.setFirstChild(node);
				else
					tail.setNextSibling(node);
				tail = node;
				while (tail.getNextSibling() != null)
					tail = tail.getNextSibling();
			}
			return root;
		}
	}
}

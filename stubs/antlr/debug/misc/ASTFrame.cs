// Stand-in for the ANTLR 2 C# runtime: a window showing a syntax tree.
using System.Windows.Forms;
using antlr.collections;

namespace antlr.debug.misc
{
	/// <summary>
	/// A form with a tree view of the node, its children and its siblings (node text as
	/// BaseAST.ToString gives it).
	/// </summary>
	public class ASTFrame : Form
	{
		public ASTFrame(string title, AST root)
		{
			Text = title;
			Width = 400;
			Height = 500;
			TreeView tree = new TreeView();
			tree.Dock = DockStyle.Fill;
			addNodes(tree.Nodes, root);
			tree.ExpandAll();
			Controls.Add(tree);
		}

		private static void addNodes(TreeNodeCollection nodes, AST ast)
		{
			for (; ast != null; ast = ast.getNextSibling())
			{
				TreeNode node = nodes.Add(ast.ToString());
				addNodes(node.Nodes, ast.getFirstChild());
			}
		}
	}
}

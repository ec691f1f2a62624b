using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// One node of a TallalorTreeView: a strip across the tree holding the node's control,
	/// indented by its depth, with a plus/minus box left of the control when the node has
	/// children. Clicking the box expands or collapses the node.
	/// </summary>
	public class TallalorTreeViewNode : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Indent per level; the expand box sits in the last indent step before the control.
		/// </summary>
		public const int INDENT = 16;
		private const int BOX_SIZE = 8;

		private Control content = null;
		private ArrayList children = new ArrayList();
		private TallalorTreeView tree = null;
		private int level = 0;
		private bool contentSizing = false;

		/// <summary>
		/// The control the node shows.
		/// </summary>
		public Control Content
		{
			get
			{
				return content;
			}
		}

		public TallalorTreeViewNode[] Nodes
		{
			get
			{
				return (TallalorTreeViewNode[])children.ToArray(typeof(TallalorTreeViewNode));
			}
		}

		private bool expanded = true;
		/// <summary>
		/// Whether the nodes below this one are shown.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return expanded;
			}
			set
			{
				if (expanded != value)
				{
					expanded = value;
					this.Invalidate();
					if (tree != null)
					{
						tree.PerformLayout();
					}
				}
			}
		}

		public TallalorTreeViewNode(Control content)
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.content = content;
			this.MouseDown += new MouseEventHandler(node_MouseDown);
		}

		/// <summary>
		/// Adds a node below this one.
		/// </summary>
		public void Add(TallalorTreeViewNode node)
		{
			children.Add(node);
			if (tree != null)
			{
				if (tree.SortView)
				{
					Sort(children);
				}
				node.Attach(tree, level + 1);
				tree.PerformLayout();
			}
			this.Invalidate();
		}

		/// <summary>
		/// Puts this node and the nodes below it into the tree. The node joins the tree before its
		/// control joins the node, so that a table around the tree is told of the control.
		/// </summary>
		internal void Attach(TallalorTreeView tree, int level)
		{
			this.tree = tree;
			this.level = level;
			if (tree.SortView)
			{
				Sort(children);
			}
			tree.Controls.Add(this);
			if (content != null && content.Parent != this)
			{
				if (content.Dock == DockStyle.None)
				{
					content.Location = new Point(Indent, 0);
				}
				else
				{
					this.DockPadding.Left = Indent;
				}
				fitToContent();
				// Followed before it joins: a table that already has its column widths lays the
				// row out as it joins.
				content.SizeChanged += new EventHandler(content_SizeChanged);
				// Hidden while it joins: a table row repainted before the table has laid it out
				// squeezes its columns to its first height of 1 pixel and keeps them so.
				content.Visible = false;
				this.Controls.Add(content);
				content.Visible = true;
			}
			foreach (TallalorTreeViewNode node in children)
			{
				node.Attach(tree, level + 1);
			}
		}

		/// <summary>
		/// Takes this node and the nodes below it out of the tree and disposes them.
		/// </summary>
		internal void Detach()
		{
			foreach (TallalorTreeViewNode node in children)
			{
				node.Detach();
			}
			// Removed one by one, so that a table around the tree hears of every row leaving;
			// disposing alone takes them out silently.
			if (content != null && content.Parent == this)
			{
				content.SizeChanged -= new EventHandler(content_SizeChanged);
				this.Controls.Remove(content);
				content.Dispose();
			}
			if (tree != null)
			{
				tree.Controls.Remove(this);
				tree = null;
			}
			this.Dispose();
		}

		/// <summary>
		/// Left edge of the node's control: one indent step per level plus the step of the box.
		/// </summary>
		private int Indent
		{
			get
			{
				return (level + 1) * INDENT;
			}
		}

		/// <summary>
		/// Places this node at y and the nodes below it underneath; returns the y after the last
		/// shown node.
		/// </summary>
		internal int Place(int x, int y, bool visible)
		{
			this.Visible = visible;
			if (visible)
			{
				this.Location = new Point(x, y);
				y += this.Height;
			}
			foreach (TallalorTreeViewNode node in children)
			{
				y = node.Place(x, y, visible && expanded);
			}
			return y;
		}

		/// <summary>
		/// Sorts nodes by the text they show.
		/// </summary>
		internal static void Sort(ArrayList nodes)
		{
			nodes.Sort(new TextComparer());
		}

		private class TextComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return String.Compare(textOf(((TallalorTreeViewNode)x).content),
					textOf(((TallalorTreeViewNode)y).content));
			}

			/// <summary>
			/// The control's own text, or else the first text found among its controls (a table
			/// row shows its text in the controls of its columns).
			/// </summary>
			private static string textOf(Control c)
			{
				if (c == null)
				{
					return "";
				}
				if (c.Text != null && c.Text.Length > 0)
				{
					return c.Text;
				}
				foreach (Control child in c.Controls)
				{
					string text = textOf(child);
					if (text.Length > 0)
					{
						return text;
					}
				}
				return "";
			}
		}

		/// <summary>
		/// Makes the node as large as its control plus the indent. A docked control gets the size
		/// it asks for. Resizing the node can make a table row lay itself out to another size
		/// meanwhile (Mono may first report a row at the 1 pixel height it had when it joined):
		/// the node is fitted again until the row keeps its size.
		/// </summary>
		private void fitToContent()
		{
			if (contentSizing)
			{
				return;
			}
			contentSizing = true;
			try
			{
				Size size;
				do
				{
					size = content.Size;
					if (content.Dock != DockStyle.None)
					{
						size = content.PreferredSize;
					}
					this.Size = new Size(Indent + size.Width, Math.Max(size.Height, BOX_SIZE + 2));
				}
				while (content.Dock == DockStyle.None && content.Size != size);
			}
			finally
			{
				contentSizing = false;
			}
		}

		private void content_SizeChanged(object sender, EventArgs e)
		{
			if (content.Dock == DockStyle.None)
			{
				fitToContent();
				if (tree != null)
				{
					tree.PerformLayout();
				}
			}
		}

		/// <summary>
		/// The box to the left of the control; only nodes with children have one.
		/// </summary>
		private Rectangle boxRect
		{
			get
			{
				return new Rectangle(Indent - INDENT + (INDENT - BOX_SIZE) / 2,
					(this.Height - BOX_SIZE) / 2, BOX_SIZE, BOX_SIZE);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (children.Count == 0)
			{
				return;
			}
			Rectangle box = boxRect;
			e.Graphics.FillRectangle(Brushes.White, box);
			e.Graphics.DrawRectangle(Pens.Gray, box);
			int middleY = box.Y + box.Height / 2;
			int middleX = box.X + box.Width / 2;
			e.Graphics.DrawLine(Pens.Black, box.X + 2, middleY, box.Right - 2, middleY);
			if (!expanded)
			{
				e.Graphics.DrawLine(Pens.Black, middleX, box.Y + 2, middleX, box.Bottom - 2);
			}
		}

		private void node_MouseDown(object sender, MouseEventArgs e)
		{
			if (children.Count > 0 && e.Button == MouseButtons.Left
				&& e.X >= Indent - INDENT && e.X < Indent)
			{
				this.Expanded = !expanded;
			}
		}
	}
}

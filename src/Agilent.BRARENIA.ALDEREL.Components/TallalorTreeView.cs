using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// A scrollable tree whose nodes each show a control (a label or a table row). The nodes are
	/// placed one below the other, a child indented under its parent; the nodes of a collapsed
	/// node are hidden. The nodes and their controls are real child controls of the tree, added
	/// only once the tree holds them, so that a TallalorTable around the tree finds its rows.
	/// </summary>
	public class TallalorTreeView : System.Windows.Forms.UserControl
	{
		private ArrayList nodes = new ArrayList();
		private bool inLayout = false;

		private bool sortView = false;
		/// <summary>
		/// When set, the nodes of each level are shown in the order of their text.
		/// </summary>
		public bool SortView
		{
			get
			{
				return sortView;
			}
			set
			{
				sortView = value;
				if (sortView)
				{
					TallalorTreeViewNode.Sort(nodes);
				}
				this.PerformLayout();
			}
		}

		public TallalorTreeViewNode[] Nodes
		{
			get
			{
				return (TallalorTreeViewNode[])nodes.ToArray(typeof(TallalorTreeViewNode));
			}
		}

		public TallalorTreeView()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.Name = "TallalorTreeView";
		}

		/// <summary>
		/// Adds a top-level node, with all the nodes below it.
		/// </summary>
		public void Add(TallalorTreeViewNode node)
		{
			nodes.Add(node);
			if (sortView)
			{
				TallalorTreeViewNode.Sort(nodes);
			}
			node.Attach(this, 0);
			this.PerformLayout();
		}

		/// <summary>
		/// Removes and disposes every node.
		/// </summary>
		public void Clear()
		{
			this.SuspendLayout();
			foreach (TallalorTreeViewNode node in nodes)
			{
				node.Detach();
			}
			nodes.Clear();
			this.ResumeLayout(true);
		}

		/// <summary>
		/// Places the nodes below each other: the nodes under a collapsed node are hidden.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (!inLayout)
			{
				inLayout = true;
				try
				{
					Point origin = this.AutoScrollPosition;
					int y = origin.Y;
					foreach (TallalorTreeViewNode node in nodes)
					{
						y = node.Place(origin.X, y, true);
					}
				}
				finally
				{
					inLayout = false;
				}
			}
			base.OnLayout(levent);
		}
	}
}

/*
 * A folder picker that shows drives and directories as a tree, filled from the file system only as
 * needed. The constructor adds the logical drives as roots, and getSubDirs fills a node together
 * with one level of grandchildren, so folders with subfolders show an expand sign before they are
 * opened. Expanding a node fills the next level the same way. selectDir walks a path down from its
 * drive, filling each level, to select a folder, and SelectedDirectory reads or sets the selection
 * as a path.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class FolderTreeView : UserControl
	{
		private TreeView treeView;
		/// <summary>
		/// Images are used by index: 2 for drive roots, 1 for an expanded folder and 0 otherwise.
		/// </summary>
		private ImageList imageList1;
		private IContainer components;

		public string SelectedDirectory
		{
			get
			{
				if (treeView == null || treeView.SelectedNode == null) return null;
				// A root's text already ends in a separator, so FullPath doubles it after the
				// drive, and GetFullPath folds it into one.
				return System.IO.Path.GetFullPath(treeView.SelectedNode.FullPath);
			}
			set
			{
				if (value != null && value.Length > 0)
				{
					selectDir(value);
				}
				else 
				{
					if (treeView != null)
					{
						treeView.CollapseAll();
						treeView.SelectedNode = null;
					}
				}
			}
		}

		public FolderTreeView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			initializeTree();
		}

		private void initializeTree()
		{
			Cursor oldCursor = null;
			if (Form.ActiveForm != null)
			{
				oldCursor = Form.ActiveForm.Cursor;
				Form.ActiveForm.Cursor = Cursors.WaitCursor;
			}
			try
			{
				string[] drives = System.IO.Directory.GetLogicalDrives();

				//fill in the tree
				treeView.Nodes.Clear();
				foreach (string cs in drives)
				{
					// Each drive has its own catch, so a failing drive is only written to the
					// error stream and the remaining drives are still added; a drive whose root
					// does not exist is left out.
					try
					{
						System.IO.DirectoryInfo root = new System.IO.DirectoryInfo(cs);
						if (root.Exists) 
						{
							TreeNode rootNode = new TreeNode(root.FullName);
							rootNode.ImageIndex = 2;
							rootNode.SelectedImageIndex = 2;
							treeView.Nodes.Add(rootNode);
							getSubDirs(rootNode);
						}
					}
					catch (Exception e)
					{
						System.Console.Error.WriteLine(e);
					}
				}
			}
			finally
			{
				if (Form.ActiveForm != null) Form.ActiveForm.Cursor = oldCursor;
			}
		}

		private void getSubDirs(TreeNode parent)
		{
			Cursor oldCursor = null;
			if (Form.ActiveForm != null)
			{
				oldCursor = Form.ActiveForm.Cursor;
				Form.ActiveForm.Cursor = Cursors.WaitCursor;
			}
			// A listing error of this folder, such as an unreadable folder, ends the fill silently
			// and leaves the node partly filled; an unreadable subfolder is shown without
			// subfolders.
			try
			{
				//get directories in this node, if they don't exist, fill them
				if (parent.Nodes.Count == 0)
				{
					// A node is listed only while it has no children, so calling this again on a
					// filled node lists nothing new; a folder without subfolders is listed again
					// on each call.
					System.IO.DirectoryInfo root = new System.IO.DirectoryInfo(parent.FullPath);
					if (root.Exists)
					{
						foreach (System.IO.DirectoryInfo dir in root.GetDirectories())
						{
							try
							{
								TreeNode tn = new TreeNode(dir.Name);
								tn.ImageIndex = 0;
								tn.SelectedImageIndex = 0;
								parent.Nodes.Add(tn);
							} 
							catch (Exception)
							{
							}
						}
					}
				}
				foreach (TreeNode node in parent.Nodes)
				{
					if (node.Nodes.Count == 0)
					{
						System.IO.DirectoryInfo subDir = new System.IO.DirectoryInfo(node.FullPath);
						if (subDir.Exists)
						{
							foreach (System.IO.DirectoryInfo dir in listSubDirs(subDir))
							{
								try
								{
									TreeNode tn = new TreeNode(dir.Name);
									tn.ImageIndex = 0;
									tn.SelectedImageIndex = 0;
									node.Nodes.Add(tn);
								} 
								catch (Exception)
								{
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (Form.ActiveForm != null) Form.ActiveForm.Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Catching here keeps one unreadable child from stopping the loop over its siblings in
		/// getSubDirs.
		/// </summary>
		private static System.IO.DirectoryInfo[] listSubDirs(System.IO.DirectoryInfo dir)
		{
			try
			{
				return dir.GetDirectories();
			}
			catch (Exception)
			{
				return new System.IO.DirectoryInfo[0];
			}
		}

		private void selectDir(string dirName)
		{
			System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(dirName);
			ArrayList al = new ArrayList();
			TreeNode node = null;
			TreeNodeCollection tnc = treeView.Nodes;
			if (dir.Exists)
			{
				// The chain runs from the folder up to its drive root and is reversed to walk
				// downward, so "C:\Data\Logs" gives C:\, Data, Logs.
				al.Add(dir);
				for (System.IO.DirectoryInfo parentDir = dir.Parent; parentDir != null; parentDir = parentDir.Parent) 
				{
					al.Add(parentDir);
				}
				al.Reverse();
				foreach (System.IO.DirectoryInfo d in al)
				{
					TreeNode tn = null;
					foreach (TreeNode tn3 in tnc)
					{
						// Names are compared without case; a drive's DirectoryInfo name is the
						// drive path itself, which matches the root node's text. When the match is
						// the folder itself it becomes the target and tn stays null, ending the
						// walk; otherwise that node is filled and the walk continues among its
						// children.
						if (tn3.Text.ToUpper() == d.Name.ToUpper()) 
						{
							if (d.FullName.ToUpper() == dirName.ToUpper())
							{
								node = tn3;
							}
							else 
							{
								tn = tn3;
							}
							break;
						}
					}
					if (tn == null) break;
					getSubDirs(tn);
					tnc = tn.Nodes;
				}
				// If a level has no matching node, the walk ends without a target and the tree
				// collapses; a folder that does not exist changes nothing.
				if (node != null)
				{
					System.Console.WriteLine("Selecting Node: " + node);
					treeView.SelectedNode = node;
					treeView.Focus();
				}
				else 
				{
					treeView.CollapseAll();
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderTreeView));
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageList1;
			this.treeView.Name = "treeView";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				 new System.Windows.Forms.TreeNode("Node0", 2, 2)});
			this.treeView.Size = new System.Drawing.Size(150, 150);
			this.treeView.TabIndex = 0;
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// FolderTreeView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.treeView});
			this.Name = "FolderTreeView";
			this.ResumeLayout(false);

		}
		#endregion

		private void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Roots keep image 2 and other folders show image 1 while open; the next level is
			// filled before the node opens.
			if (e.Node.Parent != null)
			{
				e.Node.ImageIndex = 1;
				e.Node.SelectedImageIndex = 1;
			}
			getSubDirs(e.Node);
		}

		private void treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.Parent != null)
			{
				e.Node.ImageIndex = 0;
				e.Node.SelectedImageIndex = 0;
			}
		}
	}
}

/*
 * Lets a user pick an ordered subset of field names using two list boxes: listBox2 holds the
 * available names and listBox1 the chosen ones. SetFieldNames fills the available list. The
 * buttons and double-clicks move selected or all items between the lists, or shift chosen items up
 * and down. CheckedFields reads or replaces the chosen list. Every move removes an item from one
 * list and adds it to the other, so moving never duplicates a name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public partial class FilterFieldsChooser : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Chosen fields, in the order CheckedFields returns them; listBox2 holds the available
		/// ones.
		/// </summary>
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.ListBox listBox2;
		private System.Windows.Forms.Button SelectButton;
		private System.Windows.Forms.Button DeselectButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button SelectAllButton;
		private System.Windows.Forms.Button DeselectAllButton;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public FilterFieldsChooser()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}

		public void SetFieldNames(string[] fieldNames)
		{
			// Names already in listBox1 are kept, so they may also appear here.
			this.listBox2.Items.Clear();
			foreach (string s in fieldNames)
			{
				this.listBox2.Items.Add(s);
			}
		}

		private void SelectButton_Click(object sender, System.EventArgs e)
		{
			// SelectedItems is a live view, so it is copied before the loop removes items.
			ArrayList arr = new ArrayList();
			arr.AddRange(this.listBox2.SelectedItems);
			foreach (object o in arr)
			{
				this.listBox1.Items.Add(o);
				this.listBox2.Items.Remove(o);
			}
		}

		private void DeselectButton_Click(object sender, System.EventArgs e)
		{
			ArrayList arr = new ArrayList();
			arr.AddRange(this.listBox1.SelectedItems);
			foreach (object o in arr)
			{
				this.listBox2.Items.Add(o);
				this.listBox1.Items.Remove(o);
			}
		}

		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			ArrayList arr = new ArrayList();
			// The indices are copied because moving items changes the selection; if any selected
			// item is already at the top, nothing moves.
			arr.AddRange(this.listBox1.SelectedIndices);
			foreach (int i in arr)
			{
				if (i == 0)
				{
					return;
				}
			}
			foreach (int i in arr)
			{
				object o = this.listBox1.Items[i];
				this.listBox1.Items.RemoveAt(i);
				this.listBox1.Items.Insert(i - 1, o);
				this.listBox1.SetSelected(i - 1, true);
			}
		}

		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			ArrayList arr = new ArrayList();
			arr.AddRange(this.listBox1.SelectedIndices);
			object[] objects = new object[arr.Count];
			foreach (int i in arr)
			{
				if (i == this.listBox1.Items.Count - 1)
				{
					return;
				}
			}
			// j counts earlier removals, so i - j is each item's index in the shrunken list: with
			// rows 2 and 4 of six selected, indices 2 then 3 are removed, leaving 0,1,3,5.
			int j = 0;
			foreach (int i in arr)
			{
				objects[j] = this.listBox1.Items[i - j];
				this.listBox1.Items.RemoveAt(i - j);
				j++;
			}
			j = 0;
			// Reinserting in ascending order at i + 1 gives 0,1,3,2,5 and then 0,1,3,2,5,4.
			foreach (int i in arr)
			{
				this.listBox1.Items.Insert(i + 1, objects[j]);
				j++;
				this.listBox1.SetSelected(i + 1, true);
			}
		}

		private void SelectAllButton_Click(object sender, System.EventArgs e)
		{
			ArrayList arr = new ArrayList();
			arr.AddRange(this.listBox2.Items);
			foreach (object o in arr)
			{
				this.listBox1.Items.Add(o);
				this.listBox2.Items.Remove(o);
			}
		}

		private void DeselectAllButton_Click(object sender, System.EventArgs e)
		{
			ArrayList arr = new ArrayList();
			arr.AddRange(this.listBox1.Items);
			foreach (object o in arr)
			{
				this.listBox2.Items.Add(o);
				this.listBox1.Items.Remove(o);
			}
		}

		private void listBox1_DoubleClick(object sender, System.EventArgs e)
		{
			DeselectButton_Click(sender, e);
		}

		private void listBox2_DoubleClick(object sender, System.EventArgs e)
		{
			SelectButton_Click(sender, e);
		}

		public string[] CheckedFields
		{
			get
			{
				// CopyTo into a string array needs every item to be a string.
				string[] ary = new string[this.listBox1.Items.Count];
				this.listBox1.Items.CopyTo(ary, 0);
				return ary;
			}
			set
			{
				listBox1.SuspendLayout();
				listBox2.SuspendLayout();
				// Current choices go back to the available list first; the given names then become
				// the chosen list in the given order and are removed from the available list.
				listBox2.Items.AddRange(listBox1.Items);
				listBox1.Items.Clear();
				listBox1.Items.AddRange(value);
				foreach (string s in value)
				{
					listBox2.Items.Remove(s);
				}
				listBox1.ResumeLayout(false);
				listBox2.ResumeLayout(false);
			}
		}
	}
}

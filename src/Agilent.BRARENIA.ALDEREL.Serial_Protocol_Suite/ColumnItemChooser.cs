namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Control to choose and order the displayed columns.
	/// </summary>
	public partial class ColumnItemChooser : System.Windows.Forms.UserControl
	{
		#region Windows Form Designer generated code

		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.Button buttonDown;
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

		#endregion

		/// <summary>
		/// Constructor 
		/// </summary>
		public ColumnItemChooser()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary>
		/// Release used resources
		/// </summary>
		/// <param name="disposing">true to release managed resources</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// listBox1 holds the chosen columns in display order, listBox2 the unused ones; moved
		/// items are appended at the end.
		/// </summary>
		private void SelectButton_Click(object sender, System.EventArgs e)
		{
			// The selection is copied first because removing items changes SelectedItems during
			// the loop.
			ArrayList list = new ArrayList();
			list.AddRange (listBox2.SelectedItems);
			foreach( Object o in list )
			{
				listBox1.Items.Add(o);
				listBox2.Items.Remove(o);
			}
		}

		private void DeselectButton_Click(object sender, System.EventArgs e)
		{
			ArrayList list = new ArrayList();
			list.AddRange (listBox1.SelectedItems);
			foreach( Object o in list )
			{
				listBox2.Items.Add(o);
				listBox1.Items.Remove(o);
			}
		}

		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			ArrayList indices = new ArrayList();
			indices.AddRange( listBox1.SelectedIndices );
			foreach( int i in indices )
			{
				// If any selected item is already at the top, nothing moves, so the selected block
				// keeps its spacing.
				if( i == 0 )
				{
					return;
				}
			}
			// Indices ascend, so each item passes an unselected or already moved neighbour;
			// SetSelected restores the selection lost by the removal.
			foreach( int i in indices )
			{
				object o = listBox1.Items[i];
				listBox1.Items.RemoveAt( i );
				listBox1.Items.Insert( i-1, o );
				listBox1.SetSelected( i-1, true);
			}
		}

		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			ArrayList indices = new ArrayList();
			indices.AddRange( listBox1.SelectedIndices );
			object[] objs = new object[indices.Count];

			foreach( int i in indices )
			{
				if( i == listBox1.Items.Count-1 )
				{
					return;
				}
			}

			// Each removal shifts later indices down by one, hence i-j. Example: A B C D E with 1
			// and 3 selected leaves A C E.
			int j = 0;
			foreach( int i in indices )
			{
				objs[j] = listBox1.Items[i-j];
				listBox1.Items.RemoveAt( i-j );
				j++;
			}
			j = 0;
			// Ascending inserts at i+1 then give A C B E, and finally A C B E D.
			foreach( int i in indices )
			{
				listBox1.Items.Insert( i+1, objs[j] );
				j++;
				listBox1.SetSelected( i+1, true);
			}
		}

		private void SelectAllButton_Click(object sender, System.EventArgs e)
		{
			ArrayList list = new ArrayList();
			list.AddRange (listBox2.Items);
			foreach( Object o in list )
			{
				listBox1.Items.Add(o);
				listBox2.Items.Remove(o);
			}
		}

		private void DeselectAllButton_Click(object sender, System.EventArgs e)
		{
			ArrayList list = new ArrayList();
			list.AddRange (listBox1.Items);
			foreach( Object o in list )
			{
				listBox2.Items.Add(o);
				listBox1.Items.Remove(o);
			}
		}

		private void listBox1_DoubleClick(object sender, System.EventArgs e)
		{
			DeselectButton_Click (sender, e);
		}

		private void listBox2_DoubleClick(object sender, System.EventArgs e)
		{
			SelectButton_Click (sender, e);
		}

		/// <summary>
		/// Set field names - the user can chose from this fields
		/// </summary>
		/// <param name="fieldNames">Field Names</param>
		public void SetFieldNames(string[] fieldNames)
		{
			// Chosen columns are kept, so a name can end up in both lists.
			listBox2.Items.Clear();
			foreach(string s in fieldNames)
			{
				listBox2.Items.Add(s);
			}
		}

		/// <summary>
		/// Checked Fields - these fields are selected - a get operation returns an array with 
		/// field names that are checked list, a set operation copies field names to verwendet list
		/// </summary>
		public string[] CheckedFields
		{
            get
            {
                // CopyTo into string[] throws unless every item is a string.
                string[] checkedFields = new string[listBox1.Items.Count];
                listBox1.Items.CopyTo(checkedFields, 0);
                return checkedFields;
            }
			// Previously chosen fields return to the end of the unused list; a null value throws
			// after listBox1 has been cleared.
			set
			{
				listBox1.SuspendLayout();
				listBox2.SuspendLayout();
			
				// first deselect all
				listBox2.Items.AddRange( listBox1.Items );
				listBox1.Items.Clear();

				// then select elements given by field names
				listBox1.Items.AddRange( value );

				// and remove selected fields from unused list
				foreach(string s in value)
				{
					// Only the first equal string is removed; names absent from the unused list
					// are still shown as chosen.
					listBox2.Items.Remove( s );
				}

				listBox1.ResumeLayout (false);
				listBox2.ResumeLayout (false);
			}
		}
	}
}

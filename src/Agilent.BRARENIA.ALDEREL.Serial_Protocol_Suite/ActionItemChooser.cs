/*
 * Row control for choosing one transition action from Transition.DefinedActions, with Add and
 * Delete buttons whose clicks are passed on unchanged as AddClickEvent and RemoveClickEvent for
 * the owner to handle. The Action setter stores the action and then selects it in the combo. A
 * selection made by the user updates the stored action and raises UpdateNeededEvent with
 * RepaintNeeded. Focus entering the combo is reported as Enter on the whole row.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// One action row of a transition: a choice of Transition.DefinedActions with Add and Delete
	/// buttons, the action twin of ConditionTermChooser.
	/// </summary>
	public class ActionItemChooser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox cbAction;
		private System.Windows.Forms.Panel pAddRemove;
		private System.Windows.Forms.Button buAdd;
		private System.Windows.Forms.Button buRemove;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		private Transition.Action action = null;

		public event UpdateNeededEventHandler UpdateNeededEvent;
		public event EventHandler AddClickEvent;
		public event EventHandler RemoveClickEvent;

		public ActionItemChooser()
		{
			InitializeComponent();
			// The combo is a drop-down list, so only these items can be picked.
			cbAction.Items.AddRange(Transition.DefinedActions);
		}

		public Transition.Action Action
		{
			get
			{
				return action;
			}
			set
			{
				// The field is set before the combo so that the SelectedIndexChanged this causes
				// finds the same action and returns without raising UpdateNeededEvent.
				action = value;
				cbAction.SelectedItem = value;
			}
		}

		public bool RemoveEnabled
		{
			set
			{
				buRemove.Enabled = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbAction = new System.Windows.Forms.ComboBox();
			this.pAddRemove = new System.Windows.Forms.Panel();
			this.buAdd = new System.Windows.Forms.Button();
			this.buRemove = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pAddRemove.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbAction
			// 
			this.cbAction.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAction.Location = new System.Drawing.Point(0, 0);
			this.cbAction.Name = "cbAction";
			this.cbAction.Size = new System.Drawing.Size(504, 21);
			this.cbAction.TabIndex = 0;
			this.cbAction.SelectedIndexChanged += new System.EventHandler(this.cbAction_SelectedIndexChanged);
			this.cbAction.Enter += new System.EventHandler(this.components_EnterEventHandler);
			// 
			// buAdd
			// 
			this.buAdd.Location = new System.Drawing.Point(2, 0);
			this.buAdd.Name = "buAdd";
			this.buAdd.Size = new System.Drawing.Size(40, 21);
			this.buAdd.TabIndex = 1;
			this.buAdd.Text = "Add";
			this.toolTip1.SetToolTip(this.buAdd, "Add Action");
			this.buAdd.Click += new System.EventHandler(this.buAdd_Click);
			// 
			// buRemove
			// 
			this.buRemove.Location = new System.Drawing.Point(46, 0);
			this.buRemove.Name = "buRemove";
			this.buRemove.Size = new System.Drawing.Size(48, 21);
			this.buRemove.TabIndex = 2;
			this.buRemove.Text = "Delete";
			this.toolTip1.SetToolTip(this.buRemove, "Remove");
			this.buRemove.Click += new System.EventHandler(this.buRemove_Click);
			// 
			// pAddRemove
			// 
			this.pAddRemove.Controls.Add(this.buRemove);
			this.pAddRemove.Controls.Add(this.buAdd);
			this.pAddRemove.Dock = System.Windows.Forms.DockStyle.Right;
			this.pAddRemove.Location = new System.Drawing.Point(504, 0);
			this.pAddRemove.Name = "pAddRemove";
			this.pAddRemove.Size = new System.Drawing.Size(96, 21);
			this.pAddRemove.TabIndex = 3;
			// 
			// ActionItemChooser
			// 
			this.Controls.Add(this.cbAction);
			this.Controls.Add(this.pAddRemove);
			this.Name = "ActionItemChooser";
			this.Size = new System.Drawing.Size(600, 21);
			this.pAddRemove.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void cbAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips an empty or non-action selection and a reselection of the stored action, so
			// only a real change by the user asks for a repaint.
			if (!(cbAction.SelectedItem is Transition.Action) || cbAction.SelectedItem == action)
				return;
			action = (Transition.Action)cbAction.SelectedItem;
			if (UpdateNeededEvent != null)
				UpdateNeededEvent(this, UpdateNeededEventType.RepaintNeeded);
		}

		private void buAdd_Click(object sender, EventArgs e)
		{
			if (AddClickEvent != null)
				AddClickEvent(this, e);
		}

		private void buRemove_Click(object sender, EventArgs e)
		{
			if (RemoveClickEvent != null)
				RemoveClickEvent(this, e);
		}

		/// <summary>
		/// Focus entering the combo or a button is reported as Enter on the whole row.
		/// </summary>
		private void components_EnterEventHandler(object sender, EventArgs e)
		{
			this.OnEnter(new EventArgs());
		}
	}
}

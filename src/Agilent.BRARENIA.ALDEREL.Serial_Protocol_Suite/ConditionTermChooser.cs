/*
 * Edits one condition term of a trigger sequence in a single row: an AND/OR selector, a NOT
 * checkbox, a read-only box that takes dropped term names, and either a direction selector or a
 * counter editor depending on the term's type. The Term setter validates the new term through the
 * TriggerSequencer, moves the change-event subscriptions from the old term to the new one, and
 * raises UpdateNeededEvent so the owner redraws. When the user changes the direction or counter,
 * the value is written back to the shared term, with a warning first if the term is used more than
 * once across all states. Change events from the term push its values back into the editors. Add
 * and Remove clicks are forwarded to the owner through the custom events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class ConditionTermChooser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buAdd;
		private System.EventHandler _AddClickEvent;

		private System.EventHandler _RemoveClickEvent;

		private System.Windows.Forms.Panel pAddRemove;
		private System.Windows.Forms.Panel pCondition;
		private System.Windows.Forms.Button buRemove;
		private System.ComponentModel.IContainer components;

		private UpdateNeededEventHandler _UpdateNeededEvent;
		private System.Windows.Forms.ToolTip toolTip1;

		private System.Windows.Forms.CheckBox chNot;
		private System.Windows.Forms.ComboBox cbAndOr;
		private System.Windows.Forms.TextBox tbCondition;
		private System.Windows.Forms.ComboBox cbChannel;
		private System.Windows.Forms.Label lMatches;
		private System.Windows.Forms.Panel pChannel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel pCounter;
		private Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel nv_CounterValue;
		private System.Windows.Forms.Label lCounter;


		private bool disableEventHandling = false;

		private NewConditionTerm newConditionTerm = new NewConditionTerm();
		/// <summary>
		/// The position of each entry is cast to and from ProtocolInterface.Direction, so the order
		/// must match that enum's numeric values.
		/// </summary>
		private string[] _channelDescriptions = new string[] {"Upstream","Downstream","Any Direction"};

		private ConditionTerm term = null;

		public bool AndOrVisible
		{
			get
			{
				return this.cbAndOr.Visible;
			}
			set
			{
				this.cbAndOr.Visible = value;
			}
		}

		public bool RemoveEnabled
		{
			get
			{
				return this.buRemove.Enabled;
			}
			set
			{
				this.buRemove.Enabled = value;
			}
		}

		public bool AddEnabled
		{
			get
			{
				return this.buAdd.Enabled;
			}
			set
			{
				this.buAdd.Enabled = value;
			}
		}

		/// <summary>
		/// Assigning the term that is already set does nothing. If CheckConditions fails, an error
		/// box is shown and the previous term is restored before any subscriptions, editors or
		/// events are touched.
		/// </summary>
		public ConditionTerm Term
		{
			get
			{
				return this.term;
			}
			set
			{
				if(term!=value)
				{
					ConditionTerm oldTerm = term;
					// The new term is stored before the check, so the sequencer is validated with
					// it already in place.
					term = value;

					string errInfo="";
					if(!triggerSequencer.CheckConditions(ref errInfo))
					{
						string caption	= "Error setting Condition";
						string message	= "The condition \"" + term.TermName + "\" cannot be set:\n\n";
						message += errInfo;
						System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Form.ActiveForm, message, caption,System.Windows.Forms.MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
						term = oldTerm;
						return;
					}

					// The handlers are removed from the old term before they are added to the new
					// one, so only the current term drives the editors. Removing with a freshly
					// created delegate works because delegates compare equal by target and method.
					if(oldTerm is PatternTerm)
					{
						((PatternTerm)oldTerm).DirectionChanged -= new EventHandler(PatternTerm_DirectionChanged);
					}
					else if(oldTerm is CounterTerm)
					{
						((CounterTerm)oldTerm).CountChanged -= new EventHandler(CounterTerm_CountChanged);
					}

					tbCondition.Text = value.TermName;
					if(term is PatternTerm)
					{
						this.pChannel.Visible = true;
						this.pCounter.Visible = false;
						// The combo index changes here, and cbChannel_SelectedIndexChanged returns
						// early because the term's direction already matches.
						cbChannel.SelectedIndex = (int)((PatternTerm)term).Direction;
						((PatternTerm)term).DirectionChanged += new EventHandler(PatternTerm_DirectionChanged);
					}
					else if(term is CounterTerm)
					{
						this.pCounter.Visible = true;
						this.pChannel.Visible = false;
						// If this raises ValueChanged, nv_CounterValue_ValueChanged sees a count
						// equal to the term's and does nothing.
						this.nv_CounterValue.UInt32Value = ((CounterTerm)term).Count;
						((CounterTerm)term).CountChanged+=new EventHandler(CounterTerm_CountChanged);
					}
					else
					{
						this.pChannel.Visible = false;
						this.pCounter.Visible = false;
					}

					if(_UpdateNeededEvent!=null)
					{
						_UpdateNeededEvent(this,UpdateNeededEventType.FullUpdateNeeded);
					}
				}
			}
	}

		/// <summary>
		/// The setter only selects AND when passed true, and false leaves the selection as it is.
		/// With no item selected (index -1), And and Or both read false.
		/// </summary>
		public bool And
		{
			get
			{
				return (this.cbAndOr.SelectedIndex == 0);
			}
			set
			{
				if(value) cbAndOr.SelectedIndex = 0;
			}
		}

		public bool Or
		{
			get
			{
				return (this.cbAndOr.SelectedIndex == 1);
			}
			set
			{
				if(value) cbAndOr.SelectedIndex = 1;
			}
		}

		public bool Not
		{
			get
			{
				return this.chNot.Checked;
			}
			set
			{
				this.chNot.Checked = value;
			}
		}

		private TriggerSequencer triggerSequencer = null;

		public event System.EventHandler AddClickEvent
		{
			add
			{
				_AddClickEvent += value;
			}
			remove
			{
				_AddClickEvent -= value;
			}
		}

		public event System.EventHandler RemoveClickEvent
		{
			add
			{
				_RemoveClickEvent += value;
			}
			remove
			{
				_RemoveClickEvent -= value;
			}
		}

		public event UpdateNeededEventHandler UpdateNeededEvent
		{
			add
			{
				_UpdateNeededEvent += value;
			}
			remove
			{
				_UpdateNeededEvent -= value;
			}
		}

		/// <summary>
		/// The sequencer is dereferenced right away, so it must not be null. It supplies
		/// validation, term lookup, the state list and the edit dialog.
		/// </summary>
		public ConditionTermChooser(TriggerSequencer triggerSequencer)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.triggerSequencer = triggerSequencer;
			this.triggerSequencer.AllConditionTermsChangedEvent += new EventHandler(this.triggerSequencer_AllConditionTermsChanged); 

			cbChannel.Items.AddRange(_channelDescriptions);
			cbChannel.BindingContext = new BindingContext();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				this.nv_CounterValue.Dispose();
				// Unsubscribing lets the sequencer's event stop holding a reference to this
				// disposed control.
				this.triggerSequencer.AllConditionTermsChangedEvent -= new EventHandler(this.triggerSequencer_AllConditionTermsChanged);
				if(term is PatternTerm)
				{
					((PatternTerm)term).DirectionChanged -= new EventHandler(PatternTerm_DirectionChanged);
				}
				else if(term is CounterTerm)
				{
					((CounterTerm)term).CountChanged -= new EventHandler(CounterTerm_CountChanged);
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
			this.buRemove = new System.Windows.Forms.Button();
			this.buAdd = new System.Windows.Forms.Button();
			this.tbCondition = new System.Windows.Forms.TextBox();
			this.cbAndOr = new System.Windows.Forms.ComboBox();
			this.pAddRemove = new System.Windows.Forms.Panel();
			this.pCondition = new System.Windows.Forms.Panel();
			this.pCounter = new System.Windows.Forms.Panel();
			this.nv_CounterValue = new Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel();
			this.lCounter = new System.Windows.Forms.Label();
			this.pChannel = new System.Windows.Forms.Panel();
			this.cbChannel = new System.Windows.Forms.ComboBox();
			this.lMatches = new System.Windows.Forms.Label();
			this.chNot = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pAddRemove.SuspendLayout();
			this.pCondition.SuspendLayout();
			this.pCounter.SuspendLayout();
			this.pChannel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buRemove
			// 
			this.buRemove.ImageIndex = 0;
			this.buRemove.Location = new System.Drawing.Point(46, 0);
			this.buRemove.Name = "buRemove";
			this.buRemove.Size = new System.Drawing.Size(48, 21);
			this.buRemove.TabIndex = 39;
			this.buRemove.Text = "Delete";
			this.toolTip1.SetToolTip(this.buRemove, "Remove");
			this.buRemove.Click += new System.EventHandler(this.buRemove_Click);
			// 
			// buAdd
			// 
			this.buAdd.ImageIndex = 0;
			this.buAdd.Location = new System.Drawing.Point(2, 0);
			this.buAdd.Name = "buAdd";
			this.buAdd.Size = new System.Drawing.Size(40, 21);
			this.buAdd.TabIndex = 38;
			this.buAdd.Text = "Add";
			this.toolTip1.SetToolTip(this.buAdd, "Add Event");
			this.buAdd.Click += new System.EventHandler(this.buAdd_Click);
			// 
			// tbCondition
			// 
			this.tbCondition.AllowDrop = true;
			this.tbCondition.BackColor = System.Drawing.Color.White;
			this.tbCondition.Cursor = System.Windows.Forms.Cursors.Default;
			this.tbCondition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbCondition.Location = new System.Drawing.Point(208, 0);
			this.tbCondition.Name = "tbCondition";
			this.tbCondition.ReadOnly = true;
			this.tbCondition.Size = new System.Drawing.Size(96, 20);
			this.tbCondition.TabIndex = 37;
			this.tbCondition.Text = "";
			this.toolTip1.SetToolTip(this.tbCondition, "Drag and Drop Conditions here");
			this.tbCondition.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbCondition_DragDrop);
			this.tbCondition.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbCondition_DragEnter);
			this.tbCondition.DoubleClick += new System.EventHandler(this.tbCondition_DoubleClick);
			this.tbCondition.Enter += new System.EventHandler(this.components_EnterEventHandler);
			// 
			// cbAndOr
			// 
			this.cbAndOr.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbAndOr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAndOr.Items.AddRange(new object[] {
														 "AND",
														 "OR"});
			this.cbAndOr.Location = new System.Drawing.Point(0, 0);
			this.cbAndOr.Name = "cbAndOr";
			this.cbAndOr.Size = new System.Drawing.Size(48, 21);
			this.cbAndOr.TabIndex = 0;
			this.cbAndOr.SelectedIndexChanged += new System.EventHandler(this.cbAndOr_SelectedIndexChanged);
			this.cbAndOr.Enter += new System.EventHandler(this.components_EnterEventHandler);
			// 
			// pAddRemove
			// 
			this.pAddRemove.Controls.Add(this.buRemove);
			this.pAddRemove.Controls.Add(this.buAdd);
			this.pAddRemove.Dock = System.Windows.Forms.DockStyle.Right;
			this.pAddRemove.Location = new System.Drawing.Point(504, 0);
			this.pAddRemove.Name = "pAddRemove";
			this.pAddRemove.Size = new System.Drawing.Size(96, 21);
			this.pAddRemove.TabIndex = 43;
			// 
			// pCondition
			// 
			this.pCondition.Controls.Add(this.tbCondition);
			this.pCondition.Controls.Add(this.pCounter);
			this.pCondition.Controls.Add(this.pChannel);
			this.pCondition.Controls.Add(this.chNot);
			this.pCondition.Controls.Add(this.panel1);
			this.pCondition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pCondition.Location = new System.Drawing.Point(0, 0);
			this.pCondition.Name = "pCondition";
			this.pCondition.Size = new System.Drawing.Size(504, 21);
			this.pCondition.TabIndex = 44;
			// 
			// pCounter
			// 
			this.pCounter.Controls.Add(this.nv_CounterValue);
			this.pCounter.Controls.Add(this.lCounter);
			this.pCounter.Dock = System.Windows.Forms.DockStyle.Right;
			this.pCounter.Location = new System.Drawing.Point(304, 0);
			this.pCounter.Name = "pCounter";
			this.pCounter.Size = new System.Drawing.Size(200, 21);
			this.pCounter.TabIndex = 43;
			// 
			// nv_CounterValue
			// 
			this.nv_CounterValue.BinaryValue = "00000000000000000000000000000000";
			this.nv_CounterValue.DisplayCoding = Agilent.BRARENIA.ALDEREL.Components.NUMERIC_VALUE_TEXTBOX_CODING.HEX;
			this.nv_CounterValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nv_CounterValue.Location = new System.Drawing.Point(24, 0);
			this.nv_CounterValue.Name = "nv_CounterValue";
			this.nv_CounterValue.SignificantBits = 32;
			this.nv_CounterValue.Size = new System.Drawing.Size(176, 21);
			this.nv_CounterValue.SupportsMaskChars = false;
			this.nv_CounterValue.TabIndex = 4;
			this.nv_CounterValue.Value = "0";
			this.nv_CounterValue.Enter += new System.EventHandler(this.components_EnterEventHandler);
			this.nv_CounterValue.ValueChanged += new System.EventHandler(this.nv_CounterValue_ValueChanged);
			// 
			// lCounter
			// 
			this.lCounter.Dock = System.Windows.Forms.DockStyle.Left;
			this.lCounter.Location = new System.Drawing.Point(0, 0);
			this.lCounter.Name = "lCounter";
			this.lCounter.Size = new System.Drawing.Size(24, 21);
			this.lCounter.TabIndex = 41;
			this.lCounter.Text = ">=";
			this.lCounter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pChannel
			// 
			this.pChannel.Controls.Add(this.cbChannel);
			this.pChannel.Controls.Add(this.lMatches);
			this.pChannel.Dock = System.Windows.Forms.DockStyle.Left;
			this.pChannel.Location = new System.Drawing.Point(103, 0);
			this.pChannel.Name = "pChannel";
			this.pChannel.Size = new System.Drawing.Size(105, 21);
			this.pChannel.TabIndex = 41;
			// 
			// cbChannel
			// 
			this.cbChannel.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChannel.Location = new System.Drawing.Point(0, 0);
			this.cbChannel.Name = "cbChannel";
			this.cbChannel.Size = new System.Drawing.Size(88, 21);
			this.cbChannel.TabIndex = 39;
			this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.cbChannel_SelectedIndexChanged);
			this.cbChannel.Enter += new System.EventHandler(this.components_EnterEventHandler);
			// 
			// lMatches
			// 
			this.lMatches.Dock = System.Windows.Forms.DockStyle.Right;
			this.lMatches.Location = new System.Drawing.Point(89, 0);
			this.lMatches.Name = "lMatches";
			this.lMatches.Size = new System.Drawing.Size(16, 21);
			this.lMatches.TabIndex = 40;
			this.lMatches.Text = "=";
			this.lMatches.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chNot
			// 
			this.chNot.Dock = System.Windows.Forms.DockStyle.Left;
			this.chNot.Location = new System.Drawing.Point(55, 0);
			this.chNot.Name = "chNot";
			this.chNot.Size = new System.Drawing.Size(48, 21);
			this.chNot.TabIndex = 38;
			this.chNot.Text = "NOT";
			this.chNot.Enter += new System.EventHandler(this.components_EnterEventHandler);
			this.chNot.CheckedChanged += new System.EventHandler(this.cbNot_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cbAndOr);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(55, 21);
			this.panel1.TabIndex = 42;
			// 
			// ConditionTermChooser
			// 
			this.Controls.Add(this.pCondition);
			this.Controls.Add(this.pAddRemove);
			this.Name = "ConditionTermChooser";
			this.Size = new System.Drawing.Size(600, 21);
			this.pAddRemove.ResumeLayout(false);
			this.pCondition.ResumeLayout(false);
			this.pCounter.ResumeLayout(false);
			this.pChannel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The result carries a trailing space. For example, with AND/OR visible, OR selected and
		/// NOT checked, it returns "OR NOT ". With the selector hidden and NOT unchecked, it
		/// returns "".
		/// </summary>
		public string GetModifiersString()
		{
			string retVal = "";

			if(this.AndOrVisible)
			{
				if(this.And)
				{
					retVal += "AND ";
				}
				if(this.Or)
				{
					retVal += "OR ";
				}
			}
			if(this.Not)
			{
				retVal += "NOT ";
			}
			return retVal;
		}

		private void buAdd_Click(object sender, System.EventArgs e)
		{
			if(_AddClickEvent!=null)
			{
				_AddClickEvent(this,e);
			}
		}

		private void cbNot_CheckedChanged(object sender, System.EventArgs e)
		{
			if(_UpdateNeededEvent!=null)
			{
				_UpdateNeededEvent(this,UpdateNeededEventType.FullUpdateNeeded);
			}
		}
		private void buRemove_Click(object sender, System.EventArgs e)
		{
			if(_RemoveClickEvent!=null)
			{
				_RemoveClickEvent(this,e);
			}
		}

		/// <summary>
		/// Refreshes the displayed name only when the event comes from this control's own
		/// sequencer, since a term may have been renamed.
		/// </summary>
		private void triggerSequencer_AllConditionTermsChanged(object sender, System.EventArgs e)
		{
			try
			{
				disableEventHandling=true;
				if(sender == triggerSequencer)
				{
					this.tbCondition.Text = this.term.TermName;
				}
			}
			finally
			{
				disableEventHandling=false;
			}
		}

		/// <summary>
		/// Only string data is accepted. tbCondition_DragDrop acts only when the effect set here is
		/// Copy.
		/// </summary>
		private void tbCondition_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(System.String)))
			{
				e.Effect = System.Windows.Forms.DragDropEffects.Copy;
			}
			else
			{
				e.Effect = System.Windows.Forms.DragDropEffects.None;
			}
		}	

		private void tbCondition_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Effect == System.Windows.Forms.DragDropEffects.Copy)
			{
				if(e.Data.GetDataPresent(typeof(System.String)))
				{
					string s = (string)e.Data.GetData(typeof(System.String));
					// The dropped string is looked up as a term name, and unknown names are
					// ignored. This local shadows the field. Assigning through Term runs the full
					// validation and rewiring.
					ConditionTerm term = this.triggerSequencer.GetConditionTerm(s);
					if(term!=null) this.Term = term;
				}
			}
		}

		/// <summary>
		/// Counts how often the term is used across all states. For example, a term used twice in
		/// one state gives overallUsageCount 2 and triggers the warning, while a single use in one
		/// state changes the direction silently.
		/// </summary>
		private void cbChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(term is PatternTerm)
			{
				//only change when direction changes
				if(((PatternTerm)term).Direction == (ProtocolInterface.Direction)cbChannel.SelectedIndex) return;

				//prepare warning when direction change affects other states
				ArrayList statesWithSameEvent = new ArrayList();
				int overallUsageCount = 0;
				foreach(State s in triggerSequencer.AllStates)
				{
					int currentStateUsageCount = s.ConditionTermUsedCount(this.term);
					if(currentStateUsageCount>0)
					{
						statesWithSameEvent.Add(s);
						overallUsageCount += currentStateUsageCount;
					}
				}
				if((statesWithSameEvent.Count>0)&&(overallUsageCount>1))
				{
					string strCaption = "Confirm Direction Change";
					string strMessage = "The condition \"" + term.TermName + "\" is used in state(s):\n\n";
					foreach(State s in statesWithSameEvent)
					{
						strMessage += "- " + s.StateName + "\n";
					}
					strMessage += "\nChanging the direction will change all occurrences of this condition!";
					strMessage += "\n(Please copy the condition to use it with different directions)";
					strMessage += "\n\nAre you sure you want to change the direction?";
					DialogResult dlgRes = MessageBox.Show(System.Windows.Forms.Form.ActiveForm,strMessage, 
						strCaption,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
					if(dlgRes!=DialogResult.OK)
					{
						// Resetting the index re-enters this handler, which then returns early
						// because the direction is unchanged.
						this.cbChannel.SelectedIndex = (int)((PatternTerm)term).Direction;
						return;
					}
				}
				((PatternTerm)term).Direction = (ProtocolInterface.Direction)cbChannel.SelectedIndex;
				if(_UpdateNeededEvent!=null)
				{
					_UpdateNeededEvent(this,UpdateNeededEventType.FullUpdateNeeded);
				}
			}
		}

		/// <summary>
		/// An AND/OR change only asks for a repaint. NOT, direction and term changes ask for a full
		/// update.
		/// </summary>
		private void cbAndOr_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(_UpdateNeededEvent!=null)
			{
				_UpdateNeededEvent(this,UpdateNeededEventType.RepaintNeeded);
			}
		}

		/// <summary>
		/// Opens the sequencer's edit dialog for the current term and disposes it after it closes.
		/// The finally block restores the cursor even if the dialog throws.
		/// </summary>
		private void tbCondition_DoubleClick(object sender, System.EventArgs e)
		{
			if(term!=null)
			{
				Cursor saveCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					ConditionTermDialog editDialog = triggerSequencer.ConditionTermDialog;
					editDialog.CurrentTerm = term;
					editDialog.ShowDialog();
					editDialog.Dispose();
					editDialog = null;
				}
				finally
				{
					this.Cursor = saveCursor;
				}
			}
		}

		/// <summary>
		/// Reads the direction from the field term, not from sender, so it relies on the
		/// subscription being on the current term only.
		/// </summary>
		private void PatternTerm_DirectionChanged(object sender, EventArgs e)
		{
			this.cbChannel.SelectedIndex = (int)((PatternTerm)term).Direction;
		}

		/// <summary>
		/// Pushes the term's count into the editor, which can come back into
		/// nv_CounterValue_ValueChanged. That handler finds the values equal and does nothing.
		/// </summary>
		private void CounterTerm_CountChanged(object sender, EventArgs e)
		{
			nv_CounterValue.UInt32Value = ((CounterTerm)term).Count;
			if(_UpdateNeededEvent!=null)
			{
				_UpdateNeededEvent(this,UpdateNeededEventType.RepaintNeeded);
			}
		}

		/// <summary>
		/// Follows the same multi-use warning pattern as the direction change. Any exception thrown
		/// while reading or writing the value is caught and ignored.
		/// </summary>
		private void nv_CounterValue_ValueChanged(object sender, System.EventArgs e)
		{
			if(term is CounterTerm)
			{
				try
				{
					if(nv_CounterValue.UInt32Value != ((CounterTerm)term).Count)
					{
						//prepare warning when counter value change affects other states
						ArrayList statesWithSameEvent = new ArrayList();
						int overallUsageCount = 0;
						foreach(State s in triggerSequencer.AllStates)
						{
							int currentStateUsageCount = s.ConditionTermUsedCount(this.term);
							if(currentStateUsageCount>0)
							{
								statesWithSameEvent.Add(s);
								overallUsageCount += currentStateUsageCount;
							}
						}
						if((statesWithSameEvent.Count>0)&&(overallUsageCount>1))
						{
							string strCaption = "Confirm Counter Value Change";
							string strMessage = "The condition \"" + term.TermName + "\" is used in state(s):\n\n";
							foreach(State s in statesWithSameEvent)
							{
								strMessage += "- " + s.StateName + "\n";
							}
							strMessage += "\nChanging the counter value will affect all occurrences of this counter!";
							strMessage += "\n\nAre you sure you want to change the counter value?";
							DialogResult dlgRes = MessageBox.Show(System.Windows.Forms.Form.ActiveForm,strMessage, 
								strCaption,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1);
							if(dlgRes!=DialogResult.OK)
							{
								// On cancel, the editor is set back to the term's count, so the
								// editor and the term stay in step.
								nv_CounterValue.UInt32Value = ((CounterTerm)term).Count;
								return;
							}
						}
						((CounterTerm)term).Count = nv_CounterValue.UInt32Value;
					}
				}
				catch(Exception)
				{}
			}
		}

		/// <summary>
		/// Raises this control's own Enter event when focus reaches a child editor, so a parent
		/// listening to this control learns which row became active.
		/// </summary>
		private void components_EnterEventHandler(object sender, System.EventArgs e)
		{
			this.OnEnter(new EventArgs());
		}
		
	}
}

/*
 * A WinForms user control that edits one State of a TriggerSequencer. It stacks the state's IF,
 * ELSE-IF and ELSE Transition controls vertically inside a group box and has Add and Delete
 * buttons beside them. The two-argument constructor stores the sequencer and state, subscribes to
 * the sequencer's UpdateNeededEvent and builds the stack with updateComponents. A full-update
 * event rebuilds the stack, while any other event only repaints. Add creates a new state with
 * default IF and ELSE transitions, Delete removes this panel's state, and focusing any transition
 * marks the state as selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class StateSetupPanel : System.Windows.Forms.UserControl
	{
	    /// <summary>
	    /// Returns the state given to the two-argument constructor. It stays null when only the
	    /// parameterless constructor runs.
	    /// </summary>
	    public State State
	    {
		    get
		    {
			    return _state;
		    }
	    }
        private System.ComponentModel.Container components = null;
        private State _state = null;
        private TriggerSequencer _triggerSequencer = null;
        private System.Windows.Forms.Panel pButtons;
        private System.Windows.Forms.Button buAdd;
        private System.Windows.Forms.Button buRemove;
        /// <summary>
        /// A single delegate instance is kept so that the -= / += pairs in updateComponents detach
        /// the same handler they attach. This means repeated rebuilds never subscribe a transition
        /// twice.
        /// </summary>
        private EventHandler _transition_Enter = null;
        private Agilent.BRARENIA.ALDEREL.Components.AgtGroupBox gbMain;

        public StateSetupPanel()
        {
            InitializeComponent();
        }

        public StateSetupPanel(TriggerSequencer triggerSequencer, State state)
            : this()
        {
            // The container replaces the designer's null. It must exist before updateComponents,
            // which adds every placed transition to it so that Dispose releases them.
            components = new System.ComponentModel.Container();
            this._state = state;
            this._triggerSequencer = triggerSequencer;
            // The panel depends on this subscription: every later layout rebuild or repaint is
            // triggered from the sequencer.
            this._triggerSequencer.UpdateNeededEvent += new UpdateNeededEventHandler(_triggerSequencer_UpdateNeededEvent);
            this._transition_Enter = new EventHandler(transition_Enter);
            updateComponents();
        }

        /// <summary>
        /// Places transitions from the top at x = 10, y = 15, each 20 px narrower than the group
        /// box, with a 5 px gap. Example: with IF 40 high, one ELSE-IF 40 high and ELSE 30 high,
        /// they land at y = 15, 60 and 105, and location.Y ends at 140.
        /// </summary>
        private void updateComponents()
        {
            this.gbMain.Text = _state.StateName;
            try
            {
                SuspendLayout();
                this.gbMain.SuspendLayout();
                // Clearing first ensures a rebuild shows only the state's current transitions.
                this.gbMain.Controls.Clear();
                System.Drawing.Point displacement = new System.Drawing.Point(10, 5);
                System.Drawing.Point location = new System.Drawing.Point(displacement.X, 15);

                // The first transition for which IsTrueTransition() holds stays enabled itself.
                // Every transition placed after it gets Enabled = false.
                bool transitionsEnabled = true;

                if (_state.IfTransition != null)
                {
                    _state.IfTransition.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                    // Point is a struct, so this assignment copies it, and the later location.Y
                    // changes do not move the IF control.
                    _state.IfTransition.Location = location;
                    _state.IfTransition.Width = this.gbMain.Width - 2 * displacement.X;
                    location.Y += _state.IfTransition.Height + displacement.Y;
                    // Only ELSE-IF transitions are marked removable. The ELSE transition is also
                    // the only one with AddEnabled set to false.
                    _state.IfTransition.Removable = false;
                    _state.IfTransition.AddEnabled = true;
                    _state.IfTransition.Enabled = transitionsEnabled;
                    if (_state.IfTransition.IsTrueTransition())
                        transitionsEnabled = false;
                    _state.IfTransition.Enter -= _transition_Enter;
                    _state.IfTransition.Enter += _transition_Enter;
                    this.gbMain.Controls.Add(_state.IfTransition);
                    this.components.Add(_state.IfTransition);
                }

                foreach (Transition transition in _state.ElseIfTransitions)
                {
                    transition.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                    transition.Location = new Point(location.X, location.Y);
                    transition.Width = this.gbMain.Width - 2 * displacement.X;
                    location.Y += transition.Height + displacement.Y;
                    transition.Removable = true;
                    transition.AddEnabled = true;
                    transition.Enabled = transitionsEnabled;
                    if (transition.IsTrueTransition())
                        transitionsEnabled = false;
                    transition.Enter -= _transition_Enter;
                    transition.Enter += _transition_Enter;
                    this.gbMain.Controls.Add(transition);
                    this.components.Add(transition);
                }

                if (_state.ElseTransition != null)
                {
                    _state.ElseTransition.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                    _state.ElseTransition.Location = location;
                    _state.ElseTransition.Width = gbMain.Width - 2 * displacement.X;
                    // The ELSE row hides its condition term, so it shows only its actions.
                    _state.ElseTransition.ShowConditionTerm(false);
                    location.Y += _state.ElseTransition.Height + displacement.Y;
                    _state.ElseTransition.Removable = false;
                    _state.ElseTransition.AddEnabled = false;
                    _state.ElseTransition.Enabled = transitionsEnabled;
                    _state.ElseTransition.Enter -= _transition_Enter;
                    _state.ElseTransition.Enter += _transition_Enter;
                    this.gbMain.Controls.Add(_state.ElseTransition);
                    this.components.Add(_state.ElseTransition);
                }

                // Height = final location.Y minus the trailing 5 px gap plus both borders. In the
                // example above with border width 1, that is 140 - 5 + 2 = 137.
                this.Size = new System.Drawing.Size(this.Size.Width, location.Y - displacement.Y + this.gbMain.BorderWidth * 2);

            }
            finally
            {
                // Enable/Disable Delete button
                if (_state != null)
                {
                    // Delete is disabled for the entry state. Add stays enabled only while the
                    // sequencer holds fewer than MaxStates states. These button states and the
                    // layout resumes run even if placing a transition throws.
                    if (_state.IsEntryState)
                        buRemove.Enabled = false;
                    else
                        buRemove.Enabled = true;
                }

                // Enable/Disable Add button
                buAdd.Enabled = _triggerSequencer.AllStates.Length < TriggerSequencer.MaxStates;
                
                
                this.gbMain.ResumeLayout();
                ResumeLayout();
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the transition controls that updateComponents
            // added to it.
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbMain = new Agilent.BRARENIA.ALDEREL.Components.AgtGroupBox();
            this.pButtons = new System.Windows.Forms.Panel();
            this.buAdd = new System.Windows.Forms.Button();
            this.buRemove = new System.Windows.Forms.Button();
            this.pButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            this.gbMain.BorderColor = System.Drawing.Color.SeaGreen;
            this.gbMain.BorderWidth = 1;
            this.gbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMain.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbMain.Location = new System.Drawing.Point(0, 0);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(584, 248);
            this.gbMain.TabIndex = 0;
            this.gbMain.TabStop = false;
            this.gbMain.Text = "State Name";
            // 
            // pButtons
            // 
            this.pButtons.Controls.Add(this.buAdd);
            this.pButtons.Controls.Add(this.buRemove);
            this.pButtons.Dock = DockStyle.Right;
            this.pButtons.Location = new System.Drawing.Point(584, 0);
            this.pButtons.Name = "pButtons";
            this.pButtons.Size = new System.Drawing.Size(56, 248);
            this.pButtons.TabIndex = 1;
            // 
            // buAdd
            // 
            this.buAdd.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.buAdd.Location = new System.Drawing.Point(8, 7);
            this.buAdd.Name = "buAdd";
            this.buAdd.Size = new System.Drawing.Size(48, 21);
            this.buAdd.TabIndex = 2;
            this.buAdd.Text = "Add";
            this.buAdd.Click += new System.EventHandler(this.buAdd_Click);
            // 
            // buRemove
            // 
            this.buRemove.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.buRemove.Location = new System.Drawing.Point(8, 31);
            this.buRemove.Name = "buRemove";
            this.buRemove.Size = new System.Drawing.Size(48, 21);
            this.buRemove.TabIndex = 3;
            this.buRemove.Text = "Delete";
            this.buRemove.Click += new System.EventHandler(this.buRemove_Click);
            // 
            // StateSetupPanel
            // 
            this.Controls.Add(this.gbMain);
            this.Controls.Add(this.pButtons);
            this.Name = "StateSetupPanel";
            this.Size = new System.Drawing.Size(640, 248);
            this.pButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void buRemove_Click(object sender, System.EventArgs e)
        {
            // This guards against removal even though updateComponents already disables Delete for
            // an entry state. The check compares against the sequencer's EntryState rather than
            // IsEntryState.
            if (_state == _triggerSequencer.EntryState)
            {
                string caption = "Start State cannot be removed!";
                string msg = "The Start state cannot be removed!";
                MessageBox.Show(Form.ActiveForm, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Remove State
            _triggerSequencer.RemoveState(_state);

            // Set flag to regenerate the file on save 
            _triggerSequencer.Changed = true;

            // Update
            updateComponents();

            // Enable Add button
            if (_triggerSequencer.AllStates.Length < TriggerSequencer.MaxStates)
                buAdd.Enabled = true;
        }

        /// <summary>
        /// The suggested name counts existing states; with 3 states the dialog proposes "State4".
        /// If the entered name already belongs to a state, the click does nothing further.
        /// </summary>
        private void buAdd_Click(object sender, System.EventArgs e)
        {
            StateNameDialog _dialog = new StateNameDialog();
            _dialog.tbName.Text = "State" + (_triggerSequencer.AllStates.Length + 1);
            _dialog.ShowDialog();
            if (_dialog.DialogResult == DialogResult.OK)
            {
                State s = _triggerSequencer.GetState(_dialog.tbName.Text);

                // new state name should not already exist
                if (s == null)
                {
                    // This local variable shadows the _state field, so the new state is separate
                    // from the one this panel edits.
                    State _state = new State(_dialog.tbName.Text);
                    // The new state is passed for both state arguments of each Transition.
                    // Together, the IF and ELSE transitions mirror the layout that
                    // updateComponents expects.
                    _state.IfTransition = new Transition(_triggerSequencer, "IF", _state, _state);
                    _state.IfTransition.AddConditionTerm(_triggerSequencer.DefaultConditionTerm, true, false, false);
                    _state.IfTransition.DefaultActions();

                    _state.ElseTransition = new Transition(_triggerSequencer, "ELSE", _state, _state);
                    _state.ElseTransition.DefaultActions();
                    _state.ElseTransition.ShowConditionTerm(false);

                    try
                    {
                        // If AddState throws, a warning is shown. The sequencer is still
                        // invalidated and flagged as changed.
                        _triggerSequencer.AddState(_state);
                    }
                    catch (Exception exp)
                    {
                        string caption = "Error adding state!";
                        string msg = "An error occurred while adding state \"" + _state.StateName + "\"! (" + exp.Message + ")";
                        MessageBox.Show(Form.ActiveForm, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Redraw the screen to show the newly added state
                    _triggerSequencer.Invalidate();

                    // Set flag to regenerate the file on save 
                    _triggerSequencer.Changed = true;
                }
            }
            // The dialog is disposed whether it was confirmed or cancelled.
            _dialog.Dispose();
            _dialog = null;
        }

        private void transition_Enter(Object sender, EventArgs e)
        {
            // Focusing any IF, ELSE-IF or ELSE control routes here through _transition_Enter.
            this.State.Selected = true;
        }

        private void _triggerSequencer_UpdateNeededEvent(object sender, UpdateNeededEventType eventType)
        {
            if (eventType == UpdateNeededEventType.FullUpdateNeeded)
            {
                // Only a full update rebuilds the transition stack and re-evaluates the button
                // states.
                updateComponents();
            }
            else
            {
                // Invalidate followed by Update forces the repaint to happen immediately instead
                // of waiting for the message queue.
                this.Invalidate();
                this.Update();
            }
        }
	}
}

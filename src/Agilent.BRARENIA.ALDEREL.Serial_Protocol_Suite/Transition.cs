/*
 * A WinForms control that edits one transition of a trigger sequencer state: a stack of condition
 * term choosers, a stack of action choosers under THEN, and a GOTO combo box that picks the target
 * state. Terms and actions are added through InsertConditionTerm and AddAction. Each call wires
 * the child chooser's events, calls updateComponents to rebuild the layout top-down, and raises
 * UpdateNeededEvent so listeners refresh. _conditionList, _actionList and conditionTermsVisible
 * are shared by layout, ConditionText and ToStringRepresentation. ToStringRepresentation turns the
 * edited transition into sequence text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Agilent.BRARENIA.ALDEREL.Components;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
    public partial class Transition : UserControl
    {
        /// <summary>
        /// Description of the condition that must be met to execute the transition
        /// </summary>
        private string description;

        /// <summary>
        /// What state comes next if this transition is to be executed
        /// </summary>
        private State _targetState;
        /// <summary>
        /// State that owns this transition; the Add and Delete buttons edit its ElseIfTransitions
        /// list, and Add also uses it as the new transition's target.
        /// </summary>
        private State _originState;

        /// <summary>
        /// ConditionTermChooser controls in display order; updateComponents hides the and/or
        /// selector of index 0 and disables its remove button.
        /// </summary>
        private ArrayList _conditionList;
        /// <summary>
        /// ActionItemChooser controls in display order; updateComponents refills an empty list with
        /// NoAction and drops NoAction once other actions exist.
        /// </summary>
        private ArrayList _actionList;
        
        /// <summary>
        /// When false, term choosers are hidden and ConditionText and ToStringRepresentation leave
        /// the terms out; InsertConditionTerm also copies it onto new choosers.
        /// </summary>
        private bool conditionTermsVisible;

        /// <summary>
        /// Only the two group boxes are toggled; the Add and Delete buttons keep their own state,
        /// and the getter is true only when both boxes are enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (gbCondition.Enabled && gbAction.Enabled);
            }
            set
            {
                gbCondition.Enabled = value;
                gbAction.Enabled = value;
            }
        }

        public bool Removable
        {
            get
            {
                return (buRemove.Enabled);
            }
            set
            {
                buRemove.Enabled = value;
            }
        }

        public bool AddEnabled
        {
            get
            {
                return (buAdd.Enabled);
            }
            set
            {
                buAdd.Enabled = value;
            }
        }

        /// <summary>
        /// Setting also selects the state in cbStates, which raises SelectedIndexChanged and writes
        /// TargetState back; the second write selects the same item, so the index does not change
        /// again.
        /// </summary>
        public State TargetState
        {
            get { return _targetState; }
            set
            {
                _targetState = value;
                this.cbStates.SelectedItem = _targetState;
            }
        }
        public State OriginState
        {
            get { return _originState; }
            set { _originState = value; }
        }

        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        private AgtGroupBox gbCondition;
        private Label lGoto;
        private Button buRemove;
        private Button buAdd;
        private AgtGroupBox gbAction;
        private Panel pGoto;
        private Point _inset;
        private Panel pAddRemove;
        private Label lPlaceHolder;
        private ComboBox cbStates;
        /// <summary>
        /// Table of the actions a chooser can hold: DisplayString is shown to the user and
        /// SequenceString is written out; NoAction's empty SequenceString keeps it out of
        /// ActionSequenceStrings.
        /// </summary>
        public static Transition.Action NoAction = new Transition.Action("No Action", "");
        public static Transition.Action DefaultAction = new Transition.Action("Default Action", "DefaultAction");
        public static Transition.Action TriggerAction = new Transition.Action("Trigger", "Trigger");
        public static Transition.Action ExtTriggerOutAction = new Transition.Action("External Trigger Out", "ExtTriggerOut");
        public static Transition.Action StoreUpstreamAction = new Transition.Action("Store Upstream", "StoreUpstream");
        public static Transition.Action StoreDownstreamAction = new Transition.Action("Store Downstream", "StoreDownstream");
        public static Transition.Action ResetC1Action = new Transition.Action("Reset Counter 1", "ResetC1");
        public static Transition.Action IncC1Action = new Transition.Action("Increment Counter 1", "IncC1");
        public static Transition.Action ResetC2Action = new Transition.Action("Reset Counter 2", "ResetC2");
        public static Transition.Action IncC2Action = new Transition.Action("Increment Counter 2", "IncC2");
        /// <summary>
        /// AddAction(string) searches this array in order and takes the first match.
        /// </summary>
        public static Transition.Action[] DefinedActions = new Transition.Action[] { NoAction, DefaultAction, TriggerAction, ExtTriggerOutAction, StoreUpstreamAction, 
            StoreDownstreamAction, ResetC1Action, IncC1Action, ResetC2Action, IncC2Action };


        /// <summary>
        /// Pairs the text shown in the action chooser with the text emitted in the sequence;
        /// ToString returns the display text so list controls show it.
        /// </summary>
        public class Action
        {
            /// <summary>
            /// Text shown in action combo box choser
            /// </summary>
            public string DisplayString;
            /// <summary>
            /// Sequence Language equivatent of combo box selection
            /// </summary>
            public string SequenceString;
            public override string ToString()
            {
                return DisplayString;
            }
            public Action(string displayString, string sequenceString)
            {
                this.DisplayString = displayString;
                this.SequenceString = sequenceString;
            }
        }

        /// <summary>
        /// Raised with FullUpdateNeeded after terms, actions or sibling transitions change and with
        /// RepaintNeeded after a target change; events from child choosers are passed on with the
        /// child as sender.
        /// </summary>
        private UpdateNeededEventHandler _updateNeededEvent;

        public event UpdateNeededEventHandler UpdateNeededEvent
        {
            add { _updateNeededEvent += value; }
            remove { _updateNeededEvent -= value; }
        }

        TriggerSequencer triggerSequencer;
        /// <summary>
        /// _enter_EventHandler must be assigned before updateComponents runs, because
        /// updateComponents may call AddAction(NoAction), which attaches that handler to the new
        /// chooser's Enter; attaching a null delegate would leave focus from that chooser
        /// unreported.
        /// </summary>
        public Transition(TriggerSequencer triggerSequencer, string description, State originState, State targetState)
            : this()
        {
            this.triggerSequencer = triggerSequencer;
            this.description = description;
            triggerSequencer.AllStatesChangedEvent += new System.EventHandler(triggerSequencer_AllStatesChangedEvent);

            this.gbCondition.Text = this.description;
            cbStates.Items.Clear();
            // The combo is filled before TargetState is assigned so the selection can find the
            // state among its items.
            cbStates.Items.AddRange(triggerSequencer.AllStates);
            cbStates.DisplayMember = "StateName";
            OriginState = originState;
            TargetState = targetState;
            lPlaceHolder.Visible = false;
            _enter_EventHandler = new EventHandler(this.enter_EventHandler);
            updateComponents();
        }

        /// <summary>
        /// Disposes every chooser in both lists and unhooks from the sequencer so its event no
        /// longer refers to this control; removing with a fresh delegate works because delegates
        /// compare equal on target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                foreach (ConditionTermChooser conditionTermChooser in _conditionList)
                {
                    conditionTermChooser.Dispose();
                }
                _conditionList.Clear();
                foreach (ActionItemChooser actionItemChooser in _actionList)
                {
                    actionItemChooser.Dispose();
                }
                _actionList.Clear();
                if (triggerSequencer != null)
                    triggerSequencer.AllStatesChangedEvent -= new System.EventHandler(triggerSequencer_AllStatesChangedEvent);
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Starts with the description and a space, then appends each term's modifier string and
        /// name followed by a space; a term with no Term adds only its modifiers. With terms
        /// hidden, a description of "ELSE IF" yields "ELSE IF ".
        /// </summary>
        public string ConditionText()
        {
            string text = "";
            text += description;
            text += " ";
            if (conditionTermsVisible)
            {
                foreach (ConditionTermChooser conditionTerm in _conditionList)
                {
                    text += conditionTerm.GetModifiersString();
                    if (conditionTerm.Term != null)
                        text += conditionTerm.Term.TermName;
                    text += " ";
                }
            }
            return text;
        }

        /// <summary>
        /// Disposes and clears every current action chooser, then leaves exactly one chooser
        /// holding DefaultAction.
        /// </summary>
        public void DefaultActions()
        {
            foreach (ActionItemChooser actionItemChooser in _actionList)
            {
                actionItemChooser.Dispose();
            }
            this._actionList.Clear();
            AddAction(DefaultAction);
        }
        /// <summary>
        /// Appends the chooser, wires its events and relays out. Starting from [NoAction], adding
        /// TriggerAction gives [NoAction, Trigger], and updateComponents then drops the
        /// placeholder, leaving [Trigger].
        /// </summary>
        public void AddAction(Action newAction)
        {
            ActionItemChooser actionItemChooser = new ActionItemChooser();
            _actionList.Add(actionItemChooser);
            actionItemChooser.Action = newAction;
            actionItemChooser.UpdateNeededEvent += new UpdateNeededEventHandler(this.actionItemChooser_UpdateNeededEvent);
            actionItemChooser.Enter += _enter_EventHandler;
            actionItemChooser.AddClickEvent += new EventHandler(this.actionItemChooser_AddClickEvent);
            actionItemChooser.RemoveClickEvent += new EventHandler(this.actionItemChooser_RemoveClickEvent);
            updateComponents();
            if (_updateNeededEvent != null)
                _updateNeededEvent(this, UpdateNeededEventType.FullUpdateNeeded);
        }
        /// <summary>
        /// Matches either text of each defined action, so "IncC1" and "Increment Counter 1" both
        /// add IncC1Action; a string that matches nothing adds no action.
        /// </summary>
        public void AddAction(string s)
        {
            foreach (Action a in DefinedActions)
            {
                if (a.SequenceString == s || a.DisplayString == s)
                {
                    this.AddAction(a);
                    break;
                }
            }
        }
        /// <summary>
        /// Joins the non-empty sequence strings with ", ": [Trigger, IncC1] gives "Trigger, IncC1",
        /// and [NoAction] gives an empty string.
        /// </summary>
        public string ActionSequenceStrings()
        {
            string text = "";
            if ((_actionList==null) || (_actionList.Count == 0))
                return "";
            foreach (ActionItemChooser actionItemChooser in _actionList)
            {
                if (actionItemChooser.Action.SequenceString.Length>0)
                {
                    if (text.Length>0)
                        text += ", ";
                    text = String.Concat(text, actionItemChooser.Action.SequenceString);
                }
            }
            return text;
        }

        /// <summary>
        /// The flag is kept as well as applied, so choosers inserted later and the text output
        /// follow the same setting.
        /// </summary>
        public void ShowConditionTerm(bool visible)
        {
            this.conditionTermsVisible = visible;
            foreach (ConditionTermChooser conditionTerm in _conditionList)
            {
                conditionTerm.Visible = visible;
            }
        }
        /// <summary>
        /// True as soon as any term is a TrueTerm without NOT, whatever the other terms or their
        /// and/or settings are.
        /// </summary>
        public bool IsTrueTransition()
        {
            foreach (ConditionTermChooser conditionTerm in _conditionList)
            {
                if ((conditionTerm.Term is TrueTerm) && !conditionTerm.Not)
                    return true;
            }
            return false;
        }

        #region InitializeComponent

        /// <summary>
        /// Designer layout nesting pGoto inside gbAction inside gbCondition; updateComponents later
        /// rebuilds the same nesting and overrides these positions and sizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buAdd = new System.Windows.Forms.Button();
            this.buRemove = new System.Windows.Forms.Button();
            this.gbCondition = new Agilent.BRARENIA.ALDEREL.Components.AgtGroupBox();
            this.gbAction = new Agilent.BRARENIA.ALDEREL.Components.AgtGroupBox();
            this.pGoto = new System.Windows.Forms.Panel();
            this.cbStates = new System.Windows.Forms.ComboBox();
            this.lGoto = new System.Windows.Forms.Label();
            this.pAddRemove = new System.Windows.Forms.Panel();
            this.lPlaceHolder = new System.Windows.Forms.Label();
            this.gbCondition.SuspendLayout();
            this.gbAction.SuspendLayout();
            this.pGoto.SuspendLayout();
            this.pAddRemove.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 100;
            this.toolTip.AutoPopDelay = 2000;
            this.toolTip.InitialDelay = 100;
            this.toolTip.ReshowDelay = 20;
            // 
            // buAdd
            // 
            this.buAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buAdd.Location = new System.Drawing.Point(552, 7);
            this.buAdd.Name = "buAdd";
            this.buAdd.Size = new System.Drawing.Size(48, 21);
            this.buAdd.TabIndex = 0;
            this.buAdd.Text = "Add";
            this.toolTip.SetToolTip(this.buAdd, "Insert new ELSE IF below");
            this.buAdd.Click += new System.EventHandler(this.buAdd_Click);
            // 
            // buRemove
            // 
            this.buRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buRemove.Location = new System.Drawing.Point(552, 31);
            this.buRemove.Name = "buRemove";
            this.buRemove.Size = new System.Drawing.Size(48, 21);
            this.buRemove.TabIndex = 1;
            this.buRemove.Text = "Delete";
            this.toolTip.SetToolTip(this.buRemove, "Remove");
            this.buRemove.Click += new System.EventHandler(this.buRemove_Click);
            // 
            // gbCondition
            // 
            this.gbCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCondition.BorderColor = System.Drawing.SystemColors.ControlText;
            this.gbCondition.Controls.Add(this.gbAction);
            this.gbCondition.Location = new System.Drawing.Point(0, 0);
            this.gbCondition.Name = "gbCondition";
            this.gbCondition.Size = new System.Drawing.Size(544, 88);
            this.gbCondition.TabIndex = 31;
            this.gbCondition.TabStop = false;
            this.gbCondition.Text = "ELSE IF";
            // 
            // gbAction
            // 
            this.gbAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAction.BorderColor = System.Drawing.Color.MediumBlue;
            this.gbAction.Controls.Add(this.pGoto);
            this.gbAction.Location = new System.Drawing.Point(32, 16);
            this.gbAction.Name = "gbAction";
            this.gbAction.Size = new System.Drawing.Size(504, 64);
            this.gbAction.TabIndex = 32;
            this.gbAction.TabStop = false;
            this.gbAction.Text = "THEN";
            // 
            // pGoto
            // 
            this.pGoto.Controls.Add(this.cbStates);
            this.pGoto.Controls.Add(this.pAddRemove);
            this.pGoto.Controls.Add(this.lGoto);
            this.pGoto.Location = new System.Drawing.Point(16, 32);
            this.pGoto.Name = "pGoto";
            this.pGoto.Size = new System.Drawing.Size(480, 24);
            this.pGoto.TabIndex = 0;
            // 
            // cbStates
            // 
            this.cbStates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStates.Location = new System.Drawing.Point(48, 0);
            this.cbStates.Name = "cbStates";
            this.cbStates.Size = new System.Drawing.Size(336, 21);
            this.cbStates.TabIndex = 1;
            this.cbStates.SelectedIndexChanged += new System.EventHandler(this.cbStates_SelectedIndexChanged);
            // 
            // lGoto
            // 
            this.lGoto.Dock = System.Windows.Forms.DockStyle.Left;
            this.lGoto.Location = new System.Drawing.Point(0, 0);
            this.lGoto.Name = "lGoto";
            this.lGoto.Size = new System.Drawing.Size(48, 24);
            this.lGoto.TabIndex = 0;
            this.lGoto.Text = "GOTO";
            this.lGoto.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pAddRemove
            // 
            this.pAddRemove.Controls.Add(this.lPlaceHolder);
            this.pAddRemove.Dock = System.Windows.Forms.DockStyle.Right;
            this.pAddRemove.Location = new System.Drawing.Point(384, 0);
            this.pAddRemove.Name = "pAddRemove";
            this.pAddRemove.Size = new System.Drawing.Size(96, 24);
            this.pAddRemove.TabIndex = 44;
            // 
            // lPlaceHolder
            // 
            this.lPlaceHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lPlaceHolder.ForeColor = System.Drawing.Color.Red;
            this.lPlaceHolder.Location = new System.Drawing.Point(0, 0);
            this.lPlaceHolder.Name = "lPlaceHolder";
            this.lPlaceHolder.Size = new System.Drawing.Size(96, 24);
            this.lPlaceHolder.TabIndex = 0;
            this.lPlaceHolder.Text = "placeHolder, invisible when running";
            // 
            // Transition
            // 
            this.Controls.Add(this.gbCondition);
            this.Controls.Add(this.buAdd);
            this.Controls.Add(this.buRemove);
            this.Name = "Transition";
            this.Size = new System.Drawing.Size(600, 88);
            this.gbCondition.ResumeLayout(false);
            this.gbAction.ResumeLayout(false);
            this.pGoto.ResumeLayout(false);
            this.pAddRemove.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Two forms. With visible terms: each term as a space, its modifiers and its quoted name,
        /// then a line break, a THEN line and a GOTO line. Otherwise only the action list in
        /// parentheses and the GOTO line. For actions [Trigger] and target S2 the second form is
        /// tab, tab, "(Trigger)", then tab, tab, GOTO "S2". TargetState and, when terms are
        /// written, each chooser's Term are dereferenced, so they must be set.
        /// </summary>
        public string ToStringRepresentation()
        {
            string text = "";

            if (conditionTermsVisible && _conditionList.Count > 0)
            {
                foreach (ConditionTermChooser conditionTerm in _conditionList)
                {
                    text += " " + conditionTerm.GetModifiersString() + "\"" + conditionTerm.Term.TermName + "\"";
                }
                text += "\r\n";
                text += "\t\tTHEN (" + ActionSequenceStrings() + ")\r\n";
                text += "\t\tGOTO \"" + TargetState.StateName + "\"\r\n";
            }
            else
            {
                text += "\t\t(" + ActionSequenceStrings() + ")\r\n";
                text += "\t\tGOTO \"" + TargetState.StateName + "\"\r\n";
            }
            return text;
        }

        /// <summary>
        /// Appends, because the index passed equals the current count.
        /// </summary>
        public void AddConditionTerm(ConditionTerm term, bool and, bool or, bool not)
        {
            InsertConditionTerm(_conditionList.Count, term, and, or, not);
        }
        /// <summary>
        /// An index past the end is clamped to the end, so the term is appended.
        /// </summary>
        public void InsertConditionTerm(int index, ConditionTerm term, bool and, bool or, bool not)
        {
            if (index > _conditionList.Count)
                index = _conditionList.Count;


            ConditionTermChooser conditionTerm = new ConditionTermChooser(triggerSequencer);
            _conditionList.Insert(index, conditionTerm);
            conditionTerm.UpdateNeededEvent += new UpdateNeededEventHandler(this.conditionTermChooser_UpdateNeeded);
            conditionTerm.AddClickEvent += new EventHandler(this.conditionTermChooser_AddClick);
            conditionTerm.RemoveClickEvent += new EventHandler(this.conditionTermChooser_RemoveClick);
            conditionTerm.Enter += _enter_EventHandler;
            conditionTerm.Visible = conditionTermsVisible;
            // With a null term the chooser stays in the list but is hidden, and the method returns
            // before relayout and notification.
            if (term == null)
            {
                conditionTerm.Visible = false;
                return;
		    }
			conditionTerm.Term = term;
			// With neither AND nor OR set the and/or selector is hidden; updateComponents also
			// hides it for the first term.
			if(!and&&!or)
				conditionTerm.AndOrVisible=false;
			conditionTerm.And = and;
			conditionTerm.Or = or;
			conditionTerm.Not = not;
			updateComponents();
			if(_updateNeededEvent!=null)
				_updateNeededEvent(this,UpdateNeededEventType.FullUpdateNeeded);
        }

        /// <summary>
        /// Rebuilds the whole layout: terms stacked from y = 15 inside gbCondition, then gbAction
        /// below the last term, holding the actions and pGoto, then each container sized to its
        /// content. If _inset.Y were 4 and each term 24 high, terms would land at y = 15, 43 and
        /// 71.
        /// </summary>
        private void updateComponents()
        {
            // Keeps at least one action; the nested AddAction calls updateComponents again, which
            // sees a count of 1 and does not recurse further.
            if (_actionList.Count == 0)
            {
                AddAction(NoAction);
            }

            try
            {   
                this.SuspendLayout();
                gbAction.SuspendLayout();
                gbCondition.SuspendLayout();
                // This also detaches gbAction, which is a child of gbCondition; it is added back
                // after the terms.
                gbCondition.Controls.Clear();

                //position a condition term at the begining of gbCondition container.
                //position each of remaining condition terms under the previous one.
                Point location = new Point(_inset.X, 15);
                for (int h = 0; h < _conditionList.Count; ++h)
                {
                    ConditionTermChooser conditionTerm = (ConditionTermChooser)_conditionList[h];
                    conditionTerm.Location = location;
                    conditionTerm.Size = new System.Drawing.Size(gbCondition.Width - 2 * _inset.X,conditionTerm.Size.Height);
                    // The first term has no preceding term to combine with and cannot be removed,
                    // so the stack never starts with AND or OR.
                    if (h == 0)
                    {
                        conditionTerm.AndOrVisible = false;
                        conditionTerm.RemoveEnabled = false;
                    }
                    location.Y += conditionTerm.Size.Height + _inset.Y;
                    conditionTerm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left;
                    gbCondition.Controls.Add(conditionTerm);
                }


                gbAction.Controls.Clear();

                //position an action item at the begining of gbAction container.
                //position each of remaining action items under the previous one.
                location = new Point(_inset.X, 15);
                for (int h = 0; h < _actionList.Count; ++h)
                {
                    ActionItemChooser actionItemChooser = (ActionItemChooser)_actionList[h];
                    // The NoAction placeholder is dropped once any other action exists.
                    if (actionItemChooser.Action == NoAction && _actionList.Count>1)
                    {
                        _actionList.Remove(actionItemChooser);
                        h--;  //the item was removed from the list, so the index steps back
                    }
                    else
                    {
                        actionItemChooser.Location = location;
                        actionItemChooser.Size = new System.Drawing.Size(gbAction.Width - 2 * _inset.X, actionItemChooser.Size.Height);
                        // The first action chooser cannot be removed through its own button.
                        if (h == 0)
                            actionItemChooser.RemoveEnabled = false;                        
                        location.Y += actionItemChooser.Size.Height + _inset.Y;
                        actionItemChooser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left;
                        gbAction.Controls.Add(actionItemChooser);
                    }
                }

                gbCondition.Controls.Add(this.gbAction);

                // pGoto goes under the last action, at the next stacking position.
                pGoto.Location = location;
                pGoto.Size = new System.Drawing.Size(gbAction.Width - 2 * _inset.X, pGoto.Height);
                pGoto.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left;
                gbAction.Controls.Add(pGoto);

                Rectangle rAction = new Rectangle(pGoto.Location, pGoto.Size);

                // With no terms the rectangle stays at y 0 with height 15, so gbAction is placed
                // at 15 + _inset.Y, below the group box caption.
                Rectangle rCondition = new Rectangle(0,0,0,15);
                if (_conditionList.Count > 0)
                {
                    ConditionTermChooser conditionTerm = (ConditionTermChooser)_conditionList[_conditionList.Count - 1];
                    rCondition.X = conditionTerm.Location.X;
                    rCondition.Y = conditionTerm.Location.Y;
                    rCondition.Width = conditionTerm.Size.Width;
                    rCondition.Height = conditionTerm.Size.Height;
                }

                this.gbCondition.Location = new System.Drawing.Point(0, 0);
                // Sizes cascade outward: gbAction ends below pGoto, gbCondition ends below
                // gbAction, and the control ends below gbCondition, each with an _inset.Y margin.
                this.gbAction.Location = new System.Drawing.Point(_inset.X, rCondition.Location.Y + rCondition.Size.Height + _inset.Y);
                this.gbAction.Size = new System.Drawing.Size(gbCondition.Size.Width - 2 * _inset.X, rAction.Y + rAction.Height + _inset.Y);
                this.gbCondition.Size = new System.Drawing.Size(gbCondition.Size.Width, this.gbAction.Location.Y + this.gbAction.Size.Height + _inset.Y);
                this.Size = new System.Drawing.Size(this.Width, gbCondition.Location.Y + gbCondition.Size.Height + _inset.Y);
            }
            finally
            {
                // Resumed in a finally block so layout is re-enabled even if positioning throws.
                gbCondition.ResumeLayout();
                gbAction.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// A new default term joined with AND goes directly below the clicked term; if the sender
        /// is not found, IndexOf returns -1 and the term goes first.
        /// </summary>
        private void conditionTermChooser_AddClick(object sender, EventArgs e)
        {
            int i = _conditionList.IndexOf(sender);//we are inserting new item below the currently i 
            InsertConditionTerm(i + 1, triggerSequencer.DefaultConditionTerm, true, false, false);
        }
        /// <summary>
        /// Unhooks the shared Enter handler before disposing, then relays out and asks for a full
        /// update.
        /// </summary>
        private void conditionTermChooser_RemoveClick(object sender, EventArgs e)
        {
            if (sender is ConditionTermChooser)
            {
                ConditionTermChooser conditionTerm = (ConditionTermChooser)sender;
                conditionTerm.Enter -= _enter_EventHandler;
                _conditionList.Remove(conditionTerm);
                conditionTerm.Visible = false;
                conditionTerm.Dispose();
                updateComponents();
                if (_updateNeededEvent != null)
                    _updateNeededEvent(this, UpdateNeededEventType.FullUpdateNeeded);
            }
        }
        /// <summary>
        /// Passes the child's event on unchanged, keeping the child as sender.
        /// </summary>
        private void conditionTermChooser_UpdateNeeded(object sender, UpdateNeededEventType eventType)
        {
            if (_updateNeededEvent != null)
                _updateNeededEvent(sender, eventType);
        }
        /// <summary>
        /// Counts the choosers whose Term is the given term, compared with ==.
        /// </summary>
        public int ConditionTermUsedCount(ConditionTerm term)
        {
            int c = 0;
            foreach (ConditionTermChooser conditionTerm in _conditionList)
            {
                if (conditionTerm.Term == term)
                    c++;
            }
            return c;
        }
        public bool ConditionTermUsed(ConditionTerm term)
        {
            foreach (ConditionTermChooser conditionTerm in _conditionList)
            {
                if (conditionTerm.Term == term)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Swaps every matching term in place; no relayout or event is raised.
        /// </summary>
        public void ReplaceConditionTerm(ConditionTerm term1, ConditionTerm term2)
        {
            foreach (ConditionTermChooser conditionTerm in _conditionList)
            {
                if (conditionTerm.Term == term1)
                    conditionTerm.Term = term2;
            }
        }
        
        /// <summary>
        /// Creates a sibling ELSE IF that loops back to the origin state, with one default term and
        /// DefaultAction. It goes right after this transition: at the front of ElseIfTransitions
        /// when this is the IF transition, otherwise after this one's index. If this is in neither,
        /// nothing is inserted, though the full update is still raised.
        /// </summary>
        private void buAdd_Click(object sender, EventArgs e)
        {
            Transition transition = new Transition(triggerSequencer, "ELSE IF", _originState, _originState);
            transition.AddConditionTerm(triggerSequencer.DefaultConditionTerm, true, false, false);
            transition.DefaultActions();

            if (_originState.IfTransition == this)
            {
                _originState.ElseIfTransitions.Insert(0, transition);
            }
            else
            {
                int i = _originState.ElseIfTransitions.IndexOf(this);
                if (i!=-1)
                    _originState.ElseIfTransitions.Insert(i+1, transition);
            }
            if (_updateNeededEvent != null)
            {
                _updateNeededEvent(this, UpdateNeededEventType.FullUpdateNeeded);
            }
        }
        /// <summary>
        /// Only takes this transition out of the origin's list; listeners rebuild the display on
        /// the full update.
        /// </summary>
        private void buRemove_Click(object sender, EventArgs e)
        {
            _originState.ElseIfTransitions.Remove(this);
            if (_updateNeededEvent != null)
                _updateNeededEvent(this, UpdateNeededEventType.FullUpdateNeeded);
        }
        /// <summary>
        /// Refills the combo while keeping the current target; assigning SelectedItem raises
        /// SelectedIndexChanged, which writes the selection back to TargetState.
        /// </summary>
        private void triggerSequencer_AllStatesChangedEvent(object sender, System.EventArgs e)
        {
            State selectedState = this.TargetState;
            cbStates.Items.Clear();
            cbStates.Items.AddRange(triggerSequencer.AllStates);
            cbStates.SelectedItem = selectedState;
        }
        private void actionItemChooser_UpdateNeededEvent(object sender, UpdateNeededEventType eventType)
        {
            if (_updateNeededEvent != null)
                _updateNeededEvent(sender, eventType);
        }        
        /// <summary>
        /// The new DefaultAction is appended at the end, whichever chooser's Add was clicked.
        /// </summary>
        private void actionItemChooser_AddClickEvent(object sender, EventArgs e)
        {
            AddAction(DefaultAction);
        }
        private void actionItemChooser_RemoveClickEvent(object sender, EventArgs e)
        {
            if (sender is ActionItemChooser)
            {
                ActionItemChooser actionItemChooser = (ActionItemChooser)sender;
                actionItemChooser.Enter -= _enter_EventHandler;
                _actionList.Remove(actionItemChooser);
                actionItemChooser.Visible = false;
                actionItemChooser.Dispose();
                updateComponents();
                if (_updateNeededEvent != null)
                    _updateNeededEvent(this, UpdateNeededEventType.FullUpdateNeeded);
            }
        }
        /// <summary>
        /// Only a State selection changes the target; a repaint suffices because the layout does
        /// not change.
        /// </summary>
        private void cbStates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbStates.SelectedItem is State)
            {
                TargetState = (State)cbStates.SelectedItem;
            }
            if (_updateNeededEvent != null)
                _updateNeededEvent(this, UpdateNeededEventType.RepaintNeeded);
        }

        /// <summary>
        /// One shared delegate instance, so the same object can be attached to and later removed
        /// from each chooser's Enter.
        /// </summary>
        private EventHandler _enter_EventHandler;
        /// <summary>
        /// Raises this control's Enter whenever a child chooser gains focus, so a container sees
        /// which transition is active.
        /// </summary>
        private void enter_EventHandler(object sender, EventArgs e)
        {
            OnEnter(new EventArgs());
        }
    }
}

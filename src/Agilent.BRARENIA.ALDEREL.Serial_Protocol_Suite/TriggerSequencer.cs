using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The trigger sequence being edited (states, entry state, condition terms, default actions,
	/// trigger position) and its state diagram, drawn in the Sequence Overview. The predefined
	/// condition terms exist from construction and survive Clear().
	/// </summary>
	public class TriggerSequencer : System.Windows.Forms.UserControl
	{
		public const int MaxStates = 8;
		public const int MaxPatternTermsUsed = 8;
		public const int MaxDynamicPatternTargets = 2;
		public const string FileVersion = "1.0";

		private const int StateHeight = 28;
		private const int StateSpacing = 22;

		private ArrayList states = new ArrayList();
		private ArrayList conditionTerms = new ArrayList();
		private ArrayList predefinedTerms = new ArrayList();
		private ArrayList defaultActions = new ArrayList();
		private ArrayList subscribedTransitions = new ArrayList();
		private State entryState = null;
		private TrueTerm trueTerm = new TrueTerm();
		private bool changed = false;
		private int triggerPosition = 50;
		private string description = "";

		private static string[] availableDefaultActions = new string[] {
			Transition.StoreUpstreamAction.DisplayString + ", " + Transition.StoreDownstreamAction.DisplayString,
			Transition.StoreUpstreamAction.DisplayString,
			Transition.StoreDownstreamAction.DisplayString,
			Transition.NoAction.DisplayString };

		public event EventHandler ChangedEvent;
		public event EventHandler AllStatesChangedEvent;
		public event EventHandler DefaultActionsChanged;
		public event EventHandler AllConditionTermsChangedEvent;
		public event UpdateNeededEventHandler UpdateNeededEvent;

		private UpdateNeededEventHandler transitionUpdateNeeded;
		private EventHandler termContentChanged;

		public TriggerSequencer()
		{
			transitionUpdateNeeded = new UpdateNeededEventHandler(transition_UpdateNeededEvent);
			termContentChanged = new EventHandler(term_ContentChanged);

			predefinedTerms.Add(trueTerm);
			predefinedTerms.Add(new ExtTriggerTerm());
			predefinedTerms.Add(new ProtocolErrorTerm());
			predefinedTerms.Add(new CounterTerm("Counter1", "C1"));
			predefinedTerms.Add(new CounterTerm("Counter2", "C2"));
			foreach (DefaultPatternTerms.PatternTermStorage preset in DefaultPatternTerms.PatternTerms)
			{
				predefinedTerms.Add(new PatternTerm(preset));
			}
			foreach (ConditionTerm ct in predefinedTerms)
			{
				ct.ContentChanged += termContentChanged;
				conditionTerms.Add(ct);
			}
			SetDefaultActionsSilent(availableDefaultActions[0].Split(','));

			this.BackColor = Color.White;
			this.AutoScroll = true;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		#region Properties

		public bool Changed
		{
			get
			{
				return changed;
			}
			set
			{
				changed = value;
				if (ChangedEvent != null)
					ChangedEvent(this, EventArgs.Empty);
			}
		}

		public State EntryState
		{
			get
			{
				return entryState;
			}
			set
			{
				entryState = value;
				Invalidate();
			}
		}

		public State[] AllStates
		{
			get
			{
				return (State[])states.ToArray(typeof(State));
			}
		}

		public ConditionTerm[] AllConditionTerms
		{
			get
			{
				return (ConditionTerm[])conditionTerms.ToArray(typeof(ConditionTerm));
			}
		}

		/// <summary>
		/// The term new condition rows start with.
		/// </summary>
		public ConditionTerm DefaultConditionTerm
		{
			get
			{
				return trueTerm;
			}
		}

		/// <summary>
		/// A new dialog on every call; the caller disposes it.
		/// </summary>
		public ConditionTermDialog ConditionTermDialog
		{
			get
			{
				return new ConditionTermDialog(this);
			}
		}

		public string[] AvailableDefaultActions
		{
			get
			{
				return (string[])availableDefaultActions.Clone();
			}
		}

		/// <summary>
		/// Pre-trigger share of the trace memory in percent (0-100).
		/// </summary>
		public int TriggerPosition
		{
			get
			{
				return triggerPosition;
			}
			set
			{
				triggerPosition = Math.Max(0, Math.Min(100, value));
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = (value == null) ? "" : value;
			}
		}

		#endregion

		#region States

		public State GetState(string name)
		{
			foreach (State s in states)
			{
				if (s.StateName == name)
					return s;
			}
			return null;
		}

		public void AddState(State state)
		{
			if (GetState(state.StateName) != null)
				throw new ArgumentException("A state named \"" + state.StateName + "\" already exists");
			if (states.Count >= MaxStates)
				throw new ArgumentException("A sequence holds at most " + MaxStates + " states");
			state.Owner = this;
			states.Add(state);
			if (entryState == null)
				entryState = state;
			UpdateEventHandlers();
			Changed = true;
			fireAllStatesChanged();
			fireUpdateNeeded(this, UpdateNeededEventType.FullUpdateNeeded);
		}

		/// <summary>
		/// Transitions of the other states that went to the removed state go to their own state
		/// instead.
		/// </summary>
		public void RemoveState(State state)
		{
			if (!states.Contains(state)) return;
			states.Remove(state);
			detachState(state);
			if (entryState == state)
				entryState = (states.Count > 0) ? (State)states[0] : null;
			foreach (State s in states)
			{
				foreach (Transition t in s.AllTransitions)
				{
					if (t.TargetState == state)
						t.TargetState = s;
				}
			}
			UpdateEventHandlers();
			Changed = true;
			fireAllStatesChanged();
			fireUpdateNeeded(this, UpdateNeededEventType.FullUpdateNeeded);
		}

		/// <summary>
		/// Empties the sequence: states, added condition terms, description; the predefined terms
		/// stay with their count reset, default actions go back to their defaults. The trigger
		/// position stays, as the window's bar shows it.
		/// </summary>
		public void Clear()
		{
			foreach (State s in states)
			{
				detachState(s);
				if (s.SetupPanel != null)
				{
					s.SetupPanel.Dispose();
					s.SetupPanel = null;
				}
			}
			states.Clear();
			entryState = null;
			UpdateEventHandlers();
			foreach (ConditionTerm ct in conditionTerms)
			{
				if (!predefinedTerms.Contains(ct))
					ct.ContentChanged -= termContentChanged;
			}
			conditionTerms.Clear();
			conditionTerms.AddRange(predefinedTerms);
			foreach (ConditionTerm ct in predefinedTerms)
			{
				if (ct is CounterTerm)
					((CounterTerm)ct).Count = 0;
				else if (ct is PatternTerm)
					((PatternTerm)ct).ResetToPreset();
			}
			SetDefaultActionsSilent(availableDefaultActions[0].Split(','));
			description = "";
			Changed = true;
			fireAllStatesChanged();
			FireAllConditionTermsChangedEvent();
		}

		/// <summary>
		/// The sequence of File / New: one state, IF True and ELSE both with the default actions
		/// back to itself.
		/// </summary>
		public void CreateDefault()
		{
			State state = new State("State1");
			state.IfTransition = new Transition(this, "IF", state, state);
			state.IfTransition.AddConditionTerm(DefaultConditionTerm, true, false, false);
			state.IfTransition.DefaultActions();
			state.ElseTransition = new Transition(this, "ELSE", state, state);
			state.ElseTransition.DefaultActions();
			state.ElseTransition.ShowConditionTerm(false);
			AddState(state);
			EntryState = state;
			state.Selected = true;
		}

		#endregion

		#region Condition terms

		public ConditionTerm GetConditionTerm(string name)
		{
			foreach (ConditionTerm ct in conditionTerms)
			{
				if (ct.TermName == name)
					return ct;
			}
			return null;
		}

		/// <summary>
		/// A pattern term named like a predefined one (a file that changed the predefined
		/// pattern) gives the predefined term its pattern.
		/// </summary>
		public void AddConditionTerm(ConditionTerm term)
		{
			ConditionTerm existing = GetConditionTerm(term.TermName);
			if (existing is PatternTerm && term is PatternTerm && predefinedTerms.Contains(existing))
			{
				((PatternTerm)existing).Data = ((PatternTerm)term).Data;
				((PatternTerm)existing).LaneZeroPattern = ((PatternTerm)term).LaneZeroPattern;
				return;
			}
			if (existing != null)
				throw new ArgumentException("A condition named \"" + term.TermName + "\" already exists");
			conditionTerms.Add(term);
			term.ContentChanged += termContentChanged;
			Changed = true;
			FireAllConditionTermsChangedEvent();
		}

		/// <summary>
		/// Condition rows that used the term get the default term; dynamic patterns taken from it
		/// become fixed ones.
		/// </summary>
		public void RemoveConditionTerm(ConditionTerm term)
		{
			if (predefinedTerms.Contains(term) || !conditionTerms.Contains(term)) return;
			conditionTerms.Remove(term);
			term.ContentChanged -= termContentChanged;
			foreach (State s in states)
			{
				foreach (Transition t in s.AllTransitions)
				{
					if (t.ConditionTermUsed(term))
						t.ReplaceConditionTerm(term, DefaultConditionTerm);
				}
			}
			foreach (ConditionTerm ct in conditionTerms)
			{
				if (ct is PatternTerm && ((PatternTerm)ct).DynamicPatternSource == term)
					((PatternTerm)ct).DynamicPatternSource = null;
			}
			Changed = true;
			FireAllConditionTermsChangedEvent();
			fireUpdateNeeded(this, UpdateNeededEventType.FullUpdateNeeded);
		}

		public void FireAllConditionTermsChangedEvent()
		{
			if (AllConditionTermsChangedEvent != null)
				AllConditionTermsChangedEvent(this, EventArgs.Empty);
			Invalidate();
		}

		/// <summary>
		/// The hardware compares at most MaxPatternTermsUsed different patterns; errInfo tells
		/// which are in use when there are more.
		/// </summary>
		public bool CheckConditions(ref string errInfo)
		{
			ArrayList used = new ArrayList();
			foreach (ConditionTerm ct in conditionTerms)
			{
				if (!(ct is PatternTerm)) continue;
				foreach (State s in states)
				{
					if (s.ConditionTermUsedCount(ct) > 0)
					{
						used.Add(ct.TermName);
						break;
					}
				}
			}
			if (used.Count <= MaxPatternTermsUsed)
				return true;
			errInfo = "At most " + MaxPatternTermsUsed + " different pattern conditions can be used in a trigger sequence.\n"
				+ "Used now: " + String.Join(", ", (string[])used.ToArray(typeof(string)));
			return false;
		}

		public bool CheckDynamicPatternTargets()
		{
			int targets = 0;
			foreach (ConditionTerm ct in conditionTerms)
			{
				if (ct is PatternTerm && ((PatternTerm)ct).DynamicPatternSource != null)
					targets++;
			}
			return targets <= MaxDynamicPatternTargets;
		}

		#endregion

		#region Default actions

		/// <summary>
		/// Takes action names as the file writes them or as the default action list shows them;
		/// "No Action" and unknown names add nothing.
		/// </summary>
		public void SetDefaultActions(ArrayList actions)
		{
			string before = GetDefaultActionDisplayString();
			SetDefaultActionsSilent((string[])actions.ToArray(typeof(string)));
			if (before == GetDefaultActionDisplayString()) return;
			Changed = true;
			if (DefaultActionsChanged != null)
				DefaultActionsChanged(this, EventArgs.Empty);
			Invalidate();
		}

		public string GetDefaultActionDisplayString()
		{
			if (defaultActions.Count == 0)
				return Transition.NoAction.DisplayString;
			string text = "";
			foreach (Transition.Action a in defaultActions)
			{
				if (text.Length > 0) text += ", ";
				text += a.DisplayString;
			}
			return text;
		}

		private void SetDefaultActionsSilent(string[] names)
		{
			defaultActions.Clear();
			// kept in the order of DefinedActions, so each set shows as one list entry
			foreach (Transition.Action a in Transition.DefinedActions)
			{
				if (a == Transition.NoAction || a == Transition.DefaultAction) continue;
				foreach (string name in names)
				{
					if (name.Trim() == a.SequenceString || name.Trim() == a.DisplayString)
					{
						defaultActions.Add(a);
						break;
					}
				}
			}
		}

		#endregion

		#region File representation

		/// <summary>
		/// The sequence in the trigger sequencer language, in the order the parser reads it:
		/// header, condition terms, default action, trigger position, states, entry state.
		/// </summary>
		public string ToStringRepresentation()
		{
			string text = "TSVersion = \"" + FileVersion + "\"\r\n";
			if (description.Length > 0)
				text += "Description = \"" + description + "\"\r\n";
			text += "\r\n";
			foreach (ConditionTerm ct in conditionTerms)
			{
				text += ct.ToStringRepresentation();
			}
			string actions = "";
			foreach (Transition.Action a in defaultActions)
			{
				if (actions.Length > 0) actions += ", ";
				actions += a.SequenceString;
			}
			text += "\r\nDefaultAction = (" + actions + ");\r\n";
			text += "TriggerPosition = " + triggerPosition + ";\r\n\r\n";
			foreach (State s in states)
			{
				text += s.ToStringRepresentation() + "\r\n";
			}
			if (entryState != null)
				text += "ENTRY \"" + entryState.StateName + "\"\r\n";
			return text;
		}

		#endregion

		#region Events

		/// <summary>
		/// Subscribes to the transitions of all states once each, e.g. after a file was loaded or
		/// a transition was added.
		/// </summary>
		public void UpdateEventHandlers()
		{
			foreach (Transition t in subscribedTransitions)
			{
				t.UpdateNeededEvent -= transitionUpdateNeeded;
			}
			subscribedTransitions.Clear();
			foreach (State s in states)
			{
				foreach (Transition t in s.AllTransitions)
				{
					t.UpdateNeededEvent += transitionUpdateNeeded;
					subscribedTransitions.Add(t);
				}
			}
			Invalidate();
		}

		private void transition_UpdateNeededEvent(object sender, UpdateNeededEventType eventType)
		{
			// an ELSE IF added or removed by a transition's own buttons changes the set
			UpdateEventHandlers();
			Changed = true;
			fireUpdateNeeded(sender, eventType);
		}

		private void term_ContentChanged(object sender, EventArgs e)
		{
			Changed = true;
			fireUpdateNeeded(this, UpdateNeededEventType.RepaintNeeded);
		}

		private void fireUpdateNeeded(object sender, UpdateNeededEventType eventType)
		{
			if (UpdateNeededEvent != null)
				UpdateNeededEvent(sender, eventType);
			Invalidate();
		}

		/// <summary>
		/// A state leaving the sequence takes its panel, transitions and rows off the
		/// sequencer's events, so they no longer redraw or relist.
		/// </summary>
		private void detachState(State state)
		{
			state.Owner = null;
			state.Selected = false;
			UpdateNeededEvent = (UpdateNeededEventHandler)removeHandlersOf(UpdateNeededEvent, state);
			AllStatesChangedEvent = (EventHandler)removeHandlersOf(AllStatesChangedEvent, state);
			AllConditionTermsChangedEvent = (EventHandler)removeHandlersOf(AllConditionTermsChangedEvent, state);
		}

		private static Delegate removeHandlersOf(Delegate handlers, State state)
		{
			if (handlers == null) return null;
			foreach (Delegate d in handlers.GetInvocationList())
			{
				bool ofState = d.Target != null && d.Target == state.SetupPanel;
				foreach (Transition t in state.AllTransitions)
				{
					if (d.Target == t || (d.Target is Control && t.Contains((Control)d.Target)))
						ofState = true;
				}
				if (ofState)
					handlers = Delegate.Remove(handlers, d);
			}
			return handlers;
		}

		private void fireAllStatesChanged()
		{
			if (AllStatesChangedEvent != null)
				AllStatesChangedEvent(this, EventArgs.Empty);
			Invalidate();
		}

		#endregion

		#region State diagram

		private Rectangle stateBounds(int index)
		{
			return new Rectangle(10, 10 + index * (StateHeight + StateSpacing) + AutoScrollPosition.Y,
				Math.Max(60, ClientSize.Width - 20 - 12 * MaxStates), StateHeight);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Size minSize = new Size(0, 20 + states.Count * (StateHeight + StateSpacing));
			if (AutoScrollMinSize != minSize)
				AutoScrollMinSize = minSize;

			StringFormat centered = new StringFormat();
			centered.Alignment = StringAlignment.Center;
			centered.LineAlignment = StringAlignment.Center;

			for (int i = 0; i < states.Count; i++)
			{
				State s = (State)states[i];
				Rectangle r = stateBounds(i);
				using (Brush fill = new SolidBrush(s.Selected ? Color.LightSteelBlue : Color.Honeydew))
				{
					g.FillRectangle(fill, r);
				}
				using (Pen border = new Pen(Color.SeaGreen, s == entryState ? 3 : 1))
				{
					g.DrawRectangle(border, r);
				}
				string caption = s.StateName + (s == entryState ? " (Entry)" : "");
				g.DrawString(caption, Font, Brushes.Black, r, centered);

				// one arrow per transition along the right edge; a loop for "stay"
				int lane = 0;
				foreach (Transition t in s.AllTransitions)
				{
					int target = states.IndexOf(t.TargetState);
					if (target < 0) continue;
					Color color = (t == s.ElseTransition) ? Color.Gray : Color.MediumBlue;
					using (Pen pen = new Pen(color, 1))
					{
						pen.CustomEndCap = new AdjustableArrowCap(3, 3);
						int x = r.Right + 6 + lane * 6;
						int y1 = r.Top + 6 + lane * 3;
						Rectangle tr = stateBounds(target);
						int y2 = tr.Top + tr.Height / 2 + (target == i ? 8 : 0);
						g.DrawLines(pen, new Point[] { new Point(r.Right, y1), new Point(x, y1), new Point(x, y2), new Point(tr.Right, y2) });
					}
					lane++;
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (int i = 0; i < states.Count; i++)
			{
				if (stateBounds(i).Contains(e.X, e.Y))
				{
					State s = (State)states[i];
					s.Selected = true;
					if (s.SetupPanel != null && s.SetupPanel.Parent is ScrollableControl)
						((ScrollableControl)s.SetupPanel.Parent).ScrollControlIntoView(s.SetupPanel);
				}
			}
		}

		#endregion
	}
}

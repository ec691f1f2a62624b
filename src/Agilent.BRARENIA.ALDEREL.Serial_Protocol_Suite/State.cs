using System;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// One state of the trigger sequencer: an IF transition, any number of ELSE IF transitions
	/// and an ELSE transition, checked in that order.
	/// </summary>
	public class State
	{
		private string stateName;
		private Transition ifTransition = null;
		private ArrayList elseIfTransitions = new ArrayList();
		private Transition elseTransition = null;
		private bool selected = false;
		private StateSetupPanel setupPanel = null;

		/// <summary>
		/// The sequencer the state was added to; set by TriggerSequencer.AddState.
		/// </summary>
		internal TriggerSequencer Owner = null;

		public State(string name)
		{
			stateName = name;
		}

		public string StateName
		{
			get
			{
				return stateName;
			}
		}

		public Transition IfTransition
		{
			get
			{
				return ifTransition;
			}
			set
			{
				ifTransition = value;
			}
		}

		public ArrayList ElseIfTransitions
		{
			get
			{
				return elseIfTransitions;
			}
		}

		public Transition ElseTransition
		{
			get
			{
				return elseTransition;
			}
			set
			{
				elseTransition = value;
			}
		}

		/// <summary>
		/// Transitions in the order the hardware checks them: IF, ELSE IFs, ELSE.
		/// </summary>
		public Transition[] AllTransitions
		{
			get
			{
				ArrayList list = new ArrayList();
				if (ifTransition != null) list.Add(ifTransition);
				list.AddRange(elseIfTransitions);
				if (elseTransition != null) list.Add(elseTransition);
				return (Transition[])list.ToArray(typeof(Transition));
			}
		}

		/// <summary>
		/// At most one state of a sequencer is selected; selecting one deselects the others and
		/// redraws the overview.
		/// </summary>
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				if (selected == value) return;
				selected = value;
				if (Owner != null)
				{
					if (value)
					{
						foreach (State s in Owner.AllStates)
						{
							if (s != this) s.selected = false;
						}
					}
					Owner.Invalidate();
				}
			}
		}

		public bool IsEntryState
		{
			get
			{
				return Owner != null && Owner.EntryState == this;
			}
		}

		public StateSetupPanel SetupPanel
		{
			get
			{
				return setupPanel;
			}
			set
			{
				setupPanel = value;
			}
		}

		public int ConditionTermUsedCount(ConditionTerm term)
		{
			int count = 0;
			foreach (Transition t in AllTransitions)
			{
				count += t.ConditionTermUsedCount(term);
			}
			return count;
		}

		public string ToStringRepresentation()
		{
			string text = "State \"" + stateName + "\"\r\n{\r\n";
			text += "\tIF" + ifTransition.ToStringRepresentation();
			foreach (Transition t in elseIfTransitions)
			{
				text += "\tELIF" + t.ToStringRepresentation();
			}
			text += "\tELSE\r\n" + elseTransition.ToStringRepresentation();
			return text + "}\r\n";
		}

		public override string ToString()
		{
			return stateName;
		}
	}
}

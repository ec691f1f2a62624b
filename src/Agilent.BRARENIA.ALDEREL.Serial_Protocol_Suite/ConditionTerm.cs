using System;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// A named condition of the trigger sequencer that condition rows of a transition refer to.
	/// Changed is the edit flag of the condition dialog; ContentChanged tells the sequencer that
	/// something it writes to a file has changed.
	/// </summary>
	public abstract class ConditionTerm
	{
		private string termName = "";
		private bool editable = true;
		private bool changed = false;

		public event EventHandler ChangedEvent;

		internal event EventHandler ContentChanged;

		public string TermName
		{
			get
			{
				return termName;
			}
			set
			{
				if (termName == value) return;
				termName = value;
				OnContentChanged();
			}
		}

		/// <summary>
		/// Node of the conditions tree the term is listed under; "" puts it under the root.
		/// </summary>
		public abstract string Group
		{
			get;
		}

		public bool Editable
		{
			get
			{
				return editable;
			}
			set
			{
				editable = value;
			}
		}

		/// <summary>
		/// Predefined terms stay in every sequence; only terms the user added can be removed.
		/// </summary>
		public virtual bool Removable
		{
			get
			{
				return false;
			}
		}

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

		/// <summary>
		/// The definition written to a sequence file before the states; "" for terms that are not
		/// written.
		/// </summary>
		public virtual string ToStringRepresentation()
		{
			return "";
		}

		protected void OnContentChanged()
		{
			if (ContentChanged != null)
				ContentChanged(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return termName;
		}
	}
}

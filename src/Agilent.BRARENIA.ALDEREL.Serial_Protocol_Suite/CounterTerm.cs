using System;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Predefined condition on one of the two hardware counters: met when the counter compares
	/// with Count by Operator (the hardware only offers ">=").
	/// </summary>
	public class CounterTerm : ConditionTerm
	{
		private string counter;
		private string op = ">=";
		private uint count = 0;

		public event EventHandler CountChanged;

		public CounterTerm(string termName, string counter)
		{
			TermName = termName;
			this.counter = counter;
		}

		public override string Group
		{
			get
			{
				return "Counters";
			}
		}

		public string Counter
		{
			get
			{
				return counter;
			}
			set
			{
				if (counter == value) return;
				counter = value;
				OnContentChanged();
			}
		}

		public string Operator
		{
			get
			{
				return op;
			}
			set
			{
				if (op == value) return;
				op = value;
				OnContentChanged();
			}
		}

		public uint Count
		{
			get
			{
				return count;
			}
			set
			{
				if (count == value) return;
				count = value;
				if (CountChanged != null)
					CountChanged(this, EventArgs.Empty);
				OnContentChanged();
			}
		}

		public override string ToStringRepresentation()
		{
			return "CounterTerm \"" + TermName + "\" { " + counter + " " + op + " " + count + "; }\r\n";
		}
	}
}

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Placeholder term of a condition row that has no term chosen yet; it is never part of a
	/// sequence.
	/// </summary>
	public class NewConditionTerm : ConditionTerm
	{
		public NewConditionTerm()
		{
			TermName = "<New Condition>";
			Editable = false;
		}

		public override string Group
		{
			get
			{
				return "";
			}
		}
	}
}

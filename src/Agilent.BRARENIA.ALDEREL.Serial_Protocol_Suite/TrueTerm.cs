namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Predefined condition that is always met; new IF and ELSE IF rows start with it.
	/// </summary>
	public class TrueTerm : ConditionTerm
	{
		public TrueTerm()
		{
			TermName = "True";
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

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Predefined condition: a disparity error is detected on the link.
	/// </summary>
	public class ProtocolErrorTerm : ConditionTerm
	{
		public ProtocolErrorTerm()
		{
			TermName = "Protocol Error";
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

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Predefined condition: the External Trigger Input pin is asserted.
	/// </summary>
	public class ExtTriggerTerm : ConditionTerm
	{
		public ExtTriggerTerm()
		{
			TermName = "External Trigger In";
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

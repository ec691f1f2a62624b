namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// display coding of a numeric value
	/// </summary>
	public enum NUMERIC_VALUE_TEXTBOX_CODING
	{
		/// <summary>
		/// BIN is the coding the group box's edit panel starts with.
		/// </summary>
		BIN,
		HEX,
		/// <summary>
		/// Chooses which of the parse checks the mask setter applies.
		/// </summary>
		DEC
	};
}

/*
 * Nested struct pairing a text string with its TextCoding; ToString returns only the text,
 * dropping the coding.
 */
using System.Windows.Forms;

partial class CodedTextControl : UserControl
{
	public partial struct CodedText
	{
		public CodedText(string text, TextCoding coding)
		{
			this.text = text;
			this.coding = coding;
		}
		public override string ToString()
		{
			return text;
		}
	}
}

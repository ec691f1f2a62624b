// Stand-in for the ANTLR 2 C# runtime: the token a lexer hands to the parser.
namespace antlr
{
	/// <summary>
	/// One token: its type, its text and where it starts (line and column count from 1).
	/// </summary>
	public class Token
	{
		private int type;
		private string text;
		private int line;
		private int column;

		public Token(int type, string text, int line, int column)
		{
			this.type = type;
			this.text = text;
			this.line = line;
			this.column = column;
		}

		public int Type
		{
			get { return type; }
		}

		public string getText()
		{
			return text;
		}

		public int getLine()
		{
			return line;
		}

		public int getColumn()
		{
			return column;
		}
	}
}

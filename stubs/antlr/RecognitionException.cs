// Stand-in for the ANTLR 2 C# runtime: an input the grammar does not accept.
using System;

namespace antlr
{
	/// <summary>
	/// Message starts with where the error is ("file:line:column: " or "line L:C: ") when known.
	/// </summary>
	public class RecognitionException : Exception
	{
		private string fileName;
		private int line;
		private int column;

		public RecognitionException(string message) : this(message, null, -1, -1)
		{
		}

		public RecognitionException(string message, string fileName, int line, int column) : base(message)
		{
			this.fileName = fileName;
			this.line = line;
			this.column = column;
		}

		public int getLine()
		{
			return line;
		}

		public int getColumn()
		{
			return column;
		}

		public override string Message
		{
			get
			{
				if (line < 1)
					return base.Message;
				string where = (fileName == null ? "line " : fileName + ":") + line;
				if (column > 0)
					where += ":" + column;
				return where + ": " + base.Message;
			}
		}

		/// <summary>
		/// The token name of a type, as the grammar's token name table gives it.
		/// </summary>
		internal static string typeName(string[] tokenNames, int type)
		{
			if (tokenNames != null && type >= 0 && type < tokenNames.Length)
				return tokenNames[type];
			return "<" + type + ">";
		}
	}
}

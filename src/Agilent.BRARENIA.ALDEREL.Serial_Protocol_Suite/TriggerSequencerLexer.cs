using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Lexer of the trigger sequence files (*.trg) for TriggerSequencerParser. Blanks, line ends,
	/// "// ..." and "/* ... */" comments are skipped. Names are IDENT unless they spell a keyword
	/// of the parser's token names (case-sensitive); "quoted text" is STRING_IDENT without its
	/// quotes; digits are INTEGER. Tokens carry their line and column; an input that makes no
	/// token throws a RecognitionException that names its line.
	/// </summary>
	public class TriggerSequencerLexer : antlr.TokenStream
	{
		private static Hashtable literals = createLiterals();

		private TextReader input;
		private int line = 1;
		private int column = 1;

		public TriggerSequencerLexer(Stream input) : this(new StreamReader(input))
		{
		}

		public TriggerSequencerLexer(TextReader input)
		{
			this.input = input;
		}

		/// <summary>
		/// The keywords are the quoted entries of the parser's token names from TSVersion on.
		/// </summary>
		private static Hashtable createLiterals()
		{
			Hashtable table = new Hashtable();
			string[] names = TriggerSequencerParser.tokenNames_;
			for (int type = TriggerSequencerTokenTypes.LITERAL_TSVersion; type < names.Length; type++)
				table[names[type].Trim('"')] = type;
			return table;
		}

		public antlr.Token nextToken()
		{
			for (;;)
			{
				int startLine = line;
				int startColumn = column;
				int c = input.Peek();
				switch (c)
				{
					case -1:
						return new antlr.Token(TriggerSequencerTokenTypes.EOF, "", startLine, startColumn);
					case ' ':
					case '\t':
					case '\r':
					case '\n':
					case '\f':
						read();
						continue;
					case '/':
						skipComment();
						continue;
					case '=':
						return symbol(TriggerSequencerTokenTypes.EQUAL, "=");
					case '!':
						read();
						if (input.Peek() != '=')
							throw error("'=' expected after '!'");
						read();
						return new antlr.Token(TriggerSequencerTokenTypes.NOT_EQUAL, "!=", startLine, startColumn);
					case '<':
					case '>':
						read();
						bool orEqual = input.Peek() == '=';
						if (orEqual)
							read();
						int type = c == '<'
							? (orEqual ? TriggerSequencerTokenTypes.LTE : TriggerSequencerTokenTypes.LTHAN)
							: (orEqual ? TriggerSequencerTokenTypes.GTE : TriggerSequencerTokenTypes.GTHAN);
						return new antlr.Token(type, (char)c + (orEqual ? "=" : ""), startLine, startColumn);
					case '{':
						return symbol(TriggerSequencerTokenTypes.LCURLY, "{");
					case '}':
						return symbol(TriggerSequencerTokenTypes.RCURLY, "}");
					case '(':
						return symbol(TriggerSequencerTokenTypes.LPAREN, "(");
					case ')':
						return symbol(TriggerSequencerTokenTypes.RPAREN, ")");
					case ';':
						return symbol(TriggerSequencerTokenTypes.SEMI, ";");
					case ',':
						return symbol(TriggerSequencerTokenTypes.COMMA, ",");
					case '"':
						return quotedString();
				}
				if (isDigit(c))
				{
					StringBuilder digits = new StringBuilder();
					while (isDigit(input.Peek()))
						digits.Append((char)read());
					return new antlr.Token(TriggerSequencerTokenTypes.INTEGER, digits.ToString(), startLine, startColumn);
				}
				if (isLetter(c))
				{
					StringBuilder name = new StringBuilder();
					while (isLetter(input.Peek()) || isDigit(input.Peek()))
						name.Append((char)read());
					string text = name.ToString();
					object keyword = literals[text];
					int nameType = keyword != null ? (int)keyword : TriggerSequencerTokenTypes.IDENT;
					return new antlr.Token(nameType, text, startLine, startColumn);
				}
				throw error("unexpected char: '" + (char)c + "'");
			}
		}

		private int read()
		{
			int c = input.Read();
			if (c == '\n')
			{
				line++;
				column = 1;
			}
			else if (c != -1)
				column++;
			return c;
		}

		private antlr.Token symbol(int type, string text)
		{
			antlr.Token token = new antlr.Token(type, text, line, column);
			read();
			return token;
		}

		/// <summary>
		/// Text up to the closing quote on the same line; the quotes are not part of the text.
		/// </summary>
		private antlr.Token quotedString()
		{
			int startLine = line;
			int startColumn = column;
			read();
			StringBuilder text = new StringBuilder();
			for (;;)
			{
				int c = input.Peek();
				if (c == -1 || c == '\r' || c == '\n')
					throw new antlr.RecognitionException("unterminated string", null, startLine, startColumn);
				read();
				if (c == '"')
					return new antlr.Token(TriggerSequencerTokenTypes.STRING_IDENT, text.ToString(), startLine, startColumn);
				text.Append((char)c);
			}
		}

		/// <summary>
		/// Skips "// ..." to the line end or "/* ... */".
		/// </summary>
		private void skipComment()
		{
			int startLine = line;
			int startColumn = column;
			read();
			int c = read();
			if (c == '/')
			{
				while (input.Peek() != -1 && input.Peek() != '\n')
					read();
			}
			else if (c == '*')
			{
				int previous = 0;
				for (;;)
				{
					c = read();
					if (c == -1)
						throw new antlr.RecognitionException("unterminated comment", null, startLine, startColumn);
					if (previous == '*' && c == '/')
						return;
					previous = c;
				}
			}
			else
				throw new antlr.RecognitionException("unexpected char: '/'", null, startLine, startColumn);
		}

		private antlr.RecognitionException error(string message)
		{
			return new antlr.RecognitionException(message, null, line, column);
		}

		private static bool isDigit(int c)
		{
			return c >= '0' && c <= '9';
		}

		private static bool isLetter(int c)
		{
			return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '_';
		}
	}
}

/*
 * Runs trigger sequence text through the generated lexer and parser, and compares the resulting
 * AST against an expected string. Dump flattens the tree using the parser's token names. The same
 * path checks that a TemplateVariable marks a file as a template, that the tree walker refuses an
 * undefined ELSE target, and that syntax errors name their line and column.
 */
using System.IO;
using System.Text;
using antlr;
using antlr.collections;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Xunit;

public class TriggerParserTests
{
	// Lines as the editor writes them (Transition: tabs and CRLF), terms, default action, trigger position.
	const string Sequence =
		"TSVersion = \"1.0\" Description = \"Demo\"\n" +
		"// counters and patterns\n" +
		"CounterTerm \"Counter1\" { C1 >= 12; }\n" +
		"PatternTerm \"TLP\" { \"BIN:2,11111011\" }\n" +
		"PatternTerm Ack { DynamicPatternSource = \"TLP\" Lane0Pattern \"BIN:2,0001\"; }\n" +
		"DefaultAction = (StoreUpstream, StoreDownstream);\n" +
		"TriggerPosition = 30\n" +
		"State \"S1\" {\r\n" +
		"IF \"TLP\" AND NOT \"Counter1\"\r\n\t\tTHEN (IncC1)\r\n\t\tGOTO \"S2\"\r\n" +
		"ELIF Ack OR \"TLP\" THEN GOTO S1 /* no actions */\r\n" +
		"ELSE\t\t(DefaultAction)\r\n\t\tGOTO \"S1\"\r\n}\r\n" +
		"State S2 { IF \"Counter1\" THEN (Trigger, ResetC1) GOTO \"S2\" ELSE GOTO \"S1\" }\n" +
		"ENTRY \"S1\"\n";

	/// <summary>
	/// The file rule parses the whole input and builds the tree that getAST returns; a syntax error
	/// surfaces as an exception from here.
	/// </summary>
	static TriggerSequencerParser Parse(TriggerSequencerLexer lexer)
	{
		TriggerSequencerParser parser = new TriggerSequencerParser(lexer);
		parser.file();
		return parser;
	}

	/// <summary>Node type name, "=text" where the text differs, children in brackets; siblings follow.</summary>
	static string Dump(AST t, string[] names)
	{
		StringBuilder s = new StringBuilder();
		for (; t != null; t = t.getNextSibling())
		{
			// Literal tokens have quoted names in the token table, as the quoted ELSE in the error
			// messages shows, so the quotes are trimmed before the name is compared with the text.
			string name = names[t.Type].Trim('"');
			// A token whose text equals its name prints once, as C1 does; otherwise both are
			// shown, as in GTE=>= or STRING_IDENT=Demo.
			s.Append(name).Append(t.getText() == name ? "" : "=" + t.getText());
			if (t.getFirstChild() != null)
				s.Append('[').Append(Dump(t.getFirstChild(), names)).Append(']');
			// Only a following sibling gets a space, so a dump never ends in a blank.
			s.Append(t.getNextSibling() != null ? " " : "");
		}
		return s.ToString();
	}

	/// <summary>
	/// The input mixes LF and CRLF, tabs, line and block comments, and quoted and bare names. The
	/// expected tree drops the comments, gives quoted names STRING_IDENT and bare ones IDENT, and
	/// places AND, OR and NOT as modifiers in front of the condition they join.
	/// </summary>
	[Fact]
	public void SequenceFileParsesIntoTheTreeTheWalkerReads()
	{
		TriggerSequencerParser parser = Parse(new TriggerSequencerLexer(new StringReader(Sequence)));

		// No TemplateVariable appears, so the file is not a template.
		Assert.False(parser.IsTemplateFile);
		Assert.Equal(
			"FILE_HEADER[STRING_IDENT=1.0 STRING_IDENT=Demo] " +
			"COUNTER_TERM[STRING_IDENT=Counter1 CT_BLOCK={[CT_RELATION[C1 GTE=>= INTEGER=12]]] " +
			"PATTERN_TERM[STRING_IDENT=TLP PT_BLOCK={[PT_DEFINITION[STRING_IDENT=BIN:2,11111011]]] " +
			"PATTERN_TERM[IDENT=Ack PT_BLOCK={[SET_DYNAMIC_SOURCE[STRING_IDENT=TLP] LANE_ZERO_PATTERN PT_DEFINITION[STRING_IDENT=BIN:2,0001]]] " +
			"DEFAULT_ACTION[ACTION_LIST=([StoreUpstream StoreDownstream]] " +
			"TRIGGER_POSITION[INTEGER=30] " +
			"STATE[STRING_IDENT=S1 STATE_BLOCK={[" +
				"IF[TRANSITION[CONDITION_LIST[CONDITION_EXPRESSION[CONDITION_TERM_REF=TLP] CONDITION_EXPRESSION[MODIFIER_AND=AND MODIFIER_NOT=NOT CONDITION_TERM_REF=Counter1]] ACTION_LIST=([IncC1] STRING_IDENT=S2]] " +
				"ELIF[TRANSITION[CONDITION_LIST[CONDITION_EXPRESSION[CONDITION_TERM_REF=Ack] CONDITION_EXPRESSION[MODIFIER_OR=OR CONDITION_TERM_REF=TLP]] IDENT=S1]] " +
				"ELSE[ACTION_LIST=([DefaultAction] STRING_IDENT=S1]]] " +
			"STATE[IDENT=S2 STATE_BLOCK={[IF[TRANSITION[CONDITION_LIST[CONDITION_EXPRESSION[CONDITION_TERM_REF=Counter1]] ACTION_LIST=([Trigger ResetC1] STRING_IDENT=S2]] ELSE[STRING_IDENT=S1]]] " +
			"ENTRY_STATE[STRING_IDENT=S1]",
			Dump(parser.getAST(), parser.getTokenNames()));
	}

	[Fact]
	public void TemplateFileReadFromAStreamIsMarkedAsTemplate()
	{
		string text = "TSVersion \"1.0\"\n" +
			"TemplateVariable { Counter \"Number of writes\" \"Counter2\"; }\n" +
			"TemplateVariable { PatternType \"Packet to find\" \"Pattern\" }\n" +
			"PatternTerm \"Pattern\" { \"BIN:2,0\" }\n" +
			"State \"S1\" { IF \"Pattern\" THEN () GOTO \"S1\" ELSE GOTO \"S1\" }\n" +
			"ENTRY \"S1\"";
		// The lexer here reads a Stream rather than a TextReader; an empty () still yields an
		// ACTION_LIST node, just without children.
		TriggerSequencerParser parser = Parse(new TriggerSequencerLexer(new MemoryStream(Encoding.UTF8.GetBytes(text))));

		Assert.True(parser.IsTemplateFile);
		Assert.Equal(
			"FILE_HEADER[STRING_IDENT=1.0] " +
			"TEMPLATE_VARIABLE[Counter STRING_IDENT=Number of writes STRING_IDENT=Counter2] " +
			"TEMPLATE_VARIABLE[PatternType STRING_IDENT=Packet to find STRING_IDENT=Pattern] " +
			"PATTERN_TERM[STRING_IDENT=Pattern PT_BLOCK={[PT_DEFINITION[STRING_IDENT=BIN:2,0]]] " +
			"STATE[STRING_IDENT=S1 STATE_BLOCK={[IF[TRANSITION[CONDITION_LIST[CONDITION_EXPRESSION[CONDITION_TERM_REF=Pattern]] ACTION_LIST=( STRING_IDENT=S1]] ELSE[STRING_IDENT=S1]]] " +
			"ENTRY_STATE[STRING_IDENT=S1]",
			Dump(parser.getAST(), parser.getTokenNames()));
	}

	[Fact]
	public void ElseToAnUndefinedStateIsRefusedAsIfIs()
	{
		TriggerSequencerParser parser = Parse(new TriggerSequencerLexer(new StringReader(
			"TSVersion \"1\"\nState \"S1\" { IF \"True\" THEN () GOTO \"S1\" ELSE GOTO \"Nope\" }\nENTRY \"S1\"")));
		// The walker needs a TriggerSequencer to fill. generateElements runs first so the states
		// exist before generateRelations resolves the GOTO targets.
		TriggerSequencerTreeParser walker = new TriggerSequencerTreeParser();
		walker.TriggerSequencer = new TriggerSequencer();
		walker.generateElements(parser.getAST());
		Assert.Equal("Target State Nope undefined!", Assert.Throws<SemanticException>(() => walker.generateRelations(parser.getAST())).Message);
	}

	/// <summary>
	/// Columns count from 1: in the line State "S1" { IF THEN, the THEN starts at column 17, and in
	/// TSVersion 2 the 2 is at column 11. A TriggerPosition after the states is refused, as is
	/// Lane0Pattern placed before DynamicPatternSource.
	/// </summary>
	[Theory]
	[InlineData("TSVersion \"1\"\nState \"S1\" {\n IF \"A\" THEN GOTO \"S1\"\n}\nENTRY \"S1\"", "line 4:1: expecting \"ELSE\", found '}'")]
	[InlineData("TSVersion \"1\"\nState \"S1\" { IF THEN GOTO \"S1\" ELSE GOTO \"S1\" }\nENTRY \"S1\"", "line 2:17: unexpected token: THEN")]
	[InlineData("TSVersion \"1\"\nState \"S1\" { IF \"A\" THEN GOTO \"S1\" ELSE GOTO \"S1\" }\nTriggerPosition 5\nENTRY \"S1\"", "line 3:1: expecting \"ENTRY\", found 'TriggerPosition'")]
	[InlineData("TSVersion 2\nENTRY \"S1\"", "line 1:11: unexpected token: 2")]
	[InlineData("TSVersion \"1\"\nState \"S1\" { IF \"A\" THEN GOTO \"S1\" ELSE GOTO \"S1\" }\n", "line 3:1: expecting \"ENTRY\", found end of file")]
	[InlineData("TSVersion \"1\"\nPatternTerm \"P\" { Lane0Pattern DynamicPatternSource \"Q\" \"BIN:2,0\" }\nENTRY \"S1\"", "line 2:32: unexpected token: DynamicPatternSource")]
	[InlineData("TSVersion \"1\"\nPatternTerm \"P\" { \"BIN:2,0 }\nENTRY \"S1\"", "line 2:19: unterminated string")]
	[InlineData("TSVersion \"1\"\n\nDefaultAction = (Trigger) # \nENTRY \"S1\"", "line 3:27: unexpected char: '#'")]
	public void SyntaxErrorNamesItsLine(string text, string message)
	{
		// ThrowsAny accepts any RecognitionException subtype, so every case is checked by its
		// message only, whichever subtype it raises.
		RecognitionException e = Assert.ThrowsAny<RecognitionException>(() => Parse(new TriggerSequencerLexer(new StringReader(text))));
		Assert.Equal(message, e.Message);
	}
}

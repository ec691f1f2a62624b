// Stand-in for the ANTLR 2 C# runtime: what a lexer offers the parser.
namespace antlr
{
	/// <summary>
	/// A source of tokens. After the end of the input every call returns a token of type 1 (EOF).
	/// </summary>
	public interface TokenStream
	{
		Token nextToken();
	}
}

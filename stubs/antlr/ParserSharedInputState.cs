// Stand-in for the ANTLR 2 C# runtime: the input state a parser works on.
namespace antlr
{
	/// <summary>
	/// The token buffer, the trial-parse depth (0 = building the tree) and the file name for
	/// error messages (may stay null).
	/// </summary>
	public class ParserSharedInputState
	{
		public TokenBuffer input;
		public int guessing = 0;
		public string filename;
	}
}

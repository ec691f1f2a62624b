// Stand-in for the ANTLR 2 C# runtime: an input that parses but makes no sense.
namespace antlr
{
	public class SemanticException : RecognitionException
	{
		public SemanticException(string message) : base(message)
		{
		}
	}
}

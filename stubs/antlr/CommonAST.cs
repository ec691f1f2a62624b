// Stand-in for the ANTLR 2 C# runtime: the tree node the factory makes.
namespace antlr
{
	/// <summary>
	/// A node holding a type and a text.
	/// </summary>
	public class CommonAST : BaseAST
	{
		private int ttype;
		private string text;

		public CommonAST(int type, string text)
		{
			this.ttype = type;
			this.text = text;
		}

		public override int Type
		{
			get { return ttype; }
		}

		public override void setType(int type)
		{
			ttype = type;
		}

		public override string getText()
		{
			return text;
		}
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A page of a WizardControl; its SubTitle and CaptionTitle show in the header.</summary>
	public class WizardPage : Panel
	{
		private string subTitle = "";
		private string captionTitle = "";

		public string SubTitle
		{
			get { return subTitle; }
			set { subTitle = value ?? ""; }
		}

		public string CaptionTitle
		{
			get { return captionTitle; }
			set { captionTitle = value ?? ""; }
		}
	}
}

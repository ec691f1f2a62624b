/*
 * Builds a fixed-size About dialog whose label shows the program name, with the version and
 * release date from HelperFunctions, and whose single OK button closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The program's name, version and release date.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox()
		{
			this.Text = "About";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(320, 130);

			Label info = new Label();
			// The version and release date are read once, when the dialog is constructed.
			info.Text = "Protocol Analyzer for PCI Express\n\nVersion " + HelperFunctions.VersionGet()
				+ "\nRelease date " + HelperFunctions.ReleaseDateGet();
			info.SetBounds(10, 10, 300, 76);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(122, 94, 76, 26);
			this.Controls.AddRange(new Control[] { info, ok });
			this.AcceptButton = ok;
			// Enter and Escape both press the OK button.
			this.CancelButton = ok;
		}
	}
}

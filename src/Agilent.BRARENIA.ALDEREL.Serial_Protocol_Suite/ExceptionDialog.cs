/*
 * Builds its whole layout in the constructor, without a designer. It shows a message line with the
 * exception's message, a read-only scrolling text box with the three version strings followed by
 * the full exception text, and Continue and Quit buttons. Through AcceptButton and CancelButton,
 * Enter chooses Continue and Escape chooses Quit, so the shown dialog returns OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Shows an unexpected error with the versions of the controller, the client and the FPGAs.
	/// Continue returns OK; Quit returns Cancel, on which the caller ends the program.
	/// </summary>
	public class ExceptionDialog : Form
	{
		private TextBox DetailsBox;
		private Button ContinueButton;
		private Button QuitButton;

		public ExceptionDialog(Exception exception, string controllerFramework, string clientFramework, string fpgaVersions)
		{
			this.Text = "Unexpected error";
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(520, 330);

			Label message = new Label();
			message.Text = "An unexpected error occurred: " + exception.Message + "\nContinue to go on, or Quit to end the program.";
			message.SetBounds(10, 10, 500, 36);
			message.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			DetailsBox = new TextBox();
			DetailsBox.Multiline = true;
			DetailsBox.ReadOnly = true;
			DetailsBox.ScrollBars = ScrollBars.Both;
			DetailsBox.WordWrap = false;
			DetailsBox.SetBounds(10, 50, 500, 230);
			// Anchored on all four sides, the text box takes up any growth when the sizable dialog
			// is resized, while the buttons stay in the bottom right corner.
			DetailsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			DetailsBox.Text = "Controller framework: " + controllerFramework + "\r\n"
				+ "Client framework: " + clientFramework + "\r\n"
				+ "FPGA: " + fpgaVersions + "\r\n\r\n"
				+ exception.ToString().Replace("\n", "\r\n");

			ContinueButton = new Button();
			ContinueButton.Text = "Continue";
			ContinueButton.DialogResult = DialogResult.OK;
			ContinueButton.SetBounds(334, 292, 84, 26);
			ContinueButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			QuitButton = new Button();
			QuitButton.Text = "Quit";
			QuitButton.DialogResult = DialogResult.Cancel;
			QuitButton.SetBounds(426, 292, 84, 26);
			QuitButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.Controls.AddRange(new Control[] { message, DetailsBox, ContinueButton, QuitButton });
			this.AcceptButton = ContinueButton;
			this.CancelButton = QuitButton;
		}
	}
}

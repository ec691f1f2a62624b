/*
 * Shows a fixed-size modal dialog with a two-column list of component names and their version
 * strings, and one OK button that closes it. The constructor sets up the window, adds six rows
 * through AddVersion, then adds the button, so every row depends on VersionList being created
 * first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Lists the versions of the software, its release date, the client and controller
	/// frameworks and the two FPGAs. A version that is not known shows as "Unknown".
	/// </summary>
	public class VersionInfoDialog : Form
	{
		private ListView VersionList;

		public VersionInfoDialog(string softwareVersion, string releaseDate, string clientFramework, string controllerFramework, string fpga0, string fpga1)
		{
			this.Text = "Version Information";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(360, 200);

			VersionList = new ListView();
			VersionList.View = View.Details;
			VersionList.FullRowSelect = true;
			VersionList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			VersionList.SetBounds(10, 10, 340, 146);
			VersionList.Columns.Add("Component", 170, HorizontalAlignment.Left);
			VersionList.Columns.Add("Version", 160, HorizontalAlignment.Left);
			AddVersion("Software version", softwareVersion);
			AddVersion("Release date", releaseDate);
			AddVersion("Client framework", clientFramework);
			AddVersion("Controller framework", controllerFramework);
			AddVersion("FPGA 0", fpga0);
			AddVersion("FPGA 1", fpga1);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			// Centres the button: (360 − 76) / 2 = 142.
			ok.SetBounds(142, 164, 76, 26);
			this.Controls.AddRange(new Control[] { VersionList, ok });
			this.AcceptButton = ok;
			// With the same button as accept and cancel, both Enter and Esc close the dialog with
			// DialogResult.OK.
			this.CancelButton = ok;
		}

		private void AddVersion(string component, string version)
		{
			// A null or empty version shows MainWindow.UNKNOWN_STRING, so no row is ever left
			// blank.
			VersionList.Items.Add(new ListViewItem(new string[] { component, version == null || version.Length == 0 ? MainWindow.UNKNOWN_STRING : version }));
		}
	}
}

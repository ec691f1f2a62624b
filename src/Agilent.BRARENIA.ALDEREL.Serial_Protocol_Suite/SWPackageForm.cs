/*
 * Shows a fixed table of analyzer packages and their state for one port. The constructor stores
 * the port handle and the control object, then fills the list once, so the rows show the state as
 * it was when the dialog opened. Close and the Escape and Enter keys end the dialog. Help opens
 * the help file named by the namespace passed in, at the topic keyword set in InitializeComponent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Lists the analyzer software packages of the module on one port and whether each is
	/// installed, as the module's control object answers SWPackageCheck (0 = not installed).
	/// </summary>
	public class SWPackageForm : System.Windows.Forms.Form
	{
		#region Form definition

		/// <summary>
		/// The analyzer packages; the main window accepts a port whose module has either.
		/// </summary>
		private static readonly string[] AnalyzerPackages = new string[] {"E2961A", "E2948A"};

		private int PortHandle;
		private AgtPCIE.AgtPCIEControl PackageControl;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView PackageList;
		private System.Windows.Forms.ColumnHeader PackageColumn;
		private System.Windows.Forms.ColumnHeader StatusColumn;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.HelpProvider helpProvider1;

		/// <summary>
		/// InitializeComponent must run first, because helpProvider1 and PackageList do not exist
		/// before it does. PortHandle and PackageControl must be set before FillPackageList, which
		/// reads both.
		/// </summary>
		public SWPackageForm(int portHandle, AgtPCIE.AgtPCIEControl control, string helpNamespace)
		{
			InitializeComponent();

			helpProvider1.HelpNamespace = helpNamespace;
			PortHandle = portHandle;
			PackageControl = control;
			FillPackageList();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.PackageList = new System.Windows.Forms.ListView();
			this.PackageColumn = new System.Windows.Forms.ColumnHeader();
			this.StatusColumn = new System.Windows.Forms.ColumnHeader();
			this.CloseButton = new System.Windows.Forms.Button();
			this.helpButton = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(276, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Analyzer software packages of this module";
			// 
			// PackageList
			// 
			this.PackageList.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.PackageList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.PackageColumn,
				this.StatusColumn});
			this.PackageList.FullRowSelect = true;
			this.PackageList.Location = new System.Drawing.Point(8, 28);
			this.PackageList.Name = "PackageList";
			this.PackageList.Size = new System.Drawing.Size(276, 100);
			this.PackageList.TabIndex = 1;
			this.PackageList.View = System.Windows.Forms.View.Details;
			// 
			// PackageColumn
			// 
			this.PackageColumn.Text = "Package";
			this.PackageColumn.Width = 120;
			// 
			// StatusColumn
			// 
			this.StatusColumn.Text = "Status";
			this.StatusColumn.Width = 140;
			// 
			// CloseButton
			// 
			this.CloseButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(128, 138);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.TabIndex = 2;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// helpButton
			// 
			this.helpButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.helpButton.Location = new System.Drawing.Point(208, 138);
			this.helpButton.Name = "helpButton";
			this.helpButton.TabIndex = 3;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.buHelp_Click);
			// 
			// SWPackageForm
			// 
			this.AcceptButton = this.CloseButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(292, 167);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.PackageList);
			this.Controls.Add(this.label1);
			this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Main_Analyzer_Menu.htm");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetShowHelp(this, true);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SWPackageForm";
			this.ShowInTaskbar = false;
			this.Text = "Software packages";
			this.ResumeLayout(false);
		}
		#endregion

		#endregion

		/// <summary>
		/// One row per analyzer package with its installation state on this port.
		/// </summary>
		private void FillPackageList()
		{
			// Clearing first means a second fill does not add duplicate rows.
			PackageList.Items.Clear();
			foreach (string package in AnalyzerPackages)
			{
				// Any nonzero answer counts as installed, so 1 and 2 both give "Installed".
				string status = (PackageControl.SWPackageCheck(PortHandle, package) != 0) ? "Installed" : "Not installed";
				PackageList.Items.Add(new ListViewItem(new string[] {package, status}));
			}
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#region Help
		private void buHelp_Click(object sender, System.EventArgs e)
		{
			// The navigator (Topic) and keyword are read back from the provider, so the Help
			// button and F1 open the same page.
			System.Windows.Forms.Help.ShowHelp(this, this.helpProvider1.HelpNamespace, this.helpProvider1.GetHelpNavigator(this), this.helpProvider1.GetHelpKeyword(this));
		}
		#endregion
	}
}

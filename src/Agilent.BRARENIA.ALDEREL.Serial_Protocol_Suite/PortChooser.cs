/*
 * Builds a modal dialog that lists the module ports not yet in a session and adds the chosen one.
 * The constructor gets the port selector and fills the list before the dialog is shown.
 * FillPortList asks the session manager which ports the session holds, then walks every module's
 * ports through the selector, recording each listed port in two parallel lists. OK and a
 * double-click both run OkButton_Click, which maps the selected index back to a module and port
 * number and adds that port.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Lets the user add a module port to a session through the session's port selector. The
	/// list shows every port of the controller's modules that the session does not hold yet;
	/// OK adds the selected one, so the session manager's ListSessionPorts then returns it.
	/// </summary>
	public class PortChooser : System.Windows.Forms.Form
	{
		#region Form definition

		private string Host;
		private int SessionHandle;
		private AgtSession.IAgtPortSelector PortSelector;
		// Parallel to PortList.Items: list index i is port FoundPorts[i] of module FoundModules[i]
		private ArrayList FoundModules = new ArrayList();
		private ArrayList FoundPorts = new ArrayList();

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox PortList;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button ExitButton;
		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.HelpProvider helpProvider1;

		public PortChooser(string helpNamespace, string host, int session)
		{
			InitializeComponent();

			helpProvider1.HelpNamespace = helpNamespace;
			Host = host;
			SessionHandle = session;
			// The selector must exist before FillPortList runs, because that method uses it both
			// to decode the session's ports and to enumerate modules.
			PortSelector = CreateCOMObjects.GetPortSelector(host, session);
			FillPortList();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.PortList = new System.Windows.Forms.ListBox();
			this.OkButton = new System.Windows.Forms.Button();
			this.ExitButton = new System.Windows.Forms.Button();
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
			this.label1.Text = "Choose the analyzer port for this session";
			// 
			// PortList
			// 
			this.PortList.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.PortList.Location = new System.Drawing.Point(8, 28);
			this.PortList.Name = "PortList";
			this.PortList.Size = new System.Drawing.Size(276, 134);
			this.PortList.TabIndex = 1;
			this.PortList.DoubleClick += new System.EventHandler(this.PortList_DoubleClick);
			// 
			// OkButton
			// 
			this.OkButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.OkButton.Location = new System.Drawing.Point(48, 172);
			this.OkButton.Name = "OkButton";
			this.OkButton.TabIndex = 2;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// ExitButton
			// 
			this.ExitButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ExitButton.Location = new System.Drawing.Point(128, 172);
			this.ExitButton.Name = "ExitButton";
			this.ExitButton.TabIndex = 3;
			this.ExitButton.Text = "Cancel";
			// 
			// helpButton
			// 
			this.helpButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.helpButton.Location = new System.Drawing.Point(208, 172);
			this.helpButton.Name = "helpButton";
			this.helpButton.TabIndex = 4;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.buHelp_Click);
			// 
			// PortChooser
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ExitButton;
			this.ClientSize = new System.Drawing.Size(292, 201);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.ExitButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.PortList);
			this.Controls.Add(this.label1);
			this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Startup.htm");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetShowHelp(this, true);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PortChooser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select port";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the ports of every module as "module/port  module name, port name", leaving out
		/// the ports the session holds already. A module's ports are numbered from 0; the first
		/// number without a name ends its list.
		/// </summary>
		private void FillPortList()
		{
			// Keys have the form "module/port", e.g. module 2 port 1 gives "2/1";
			// ArrayList.Contains compares strings by value, so keys built separately still match.
			ArrayList UsedPorts = new ArrayList();
			TaldeTec.AgtSessionManager SessionMgr = CreateCOMObjects.GetSessionManager(Host);
			int NumPorts = 0;
			Array Ports = null;
			SessionMgr.ListSessionPorts(SessionHandle, ref NumPorts, ref Ports);
			for (int i = 0; i < NumPorts; i++)
			{
				int Module;
				int PortId;
				// The session manager returns port handles; GetPortDetails turns each into a
				// module and port number so its key matches the ones built below.
				PortSelector.GetPortDetails((int)Ports.GetValue(i), out Module, out PortId);
				UsedPorts.Add(Module + "/" + PortId);
			}

			int NumModules = 0;
			Array Modules = null;
			PortSelector.ListModules(ref NumModules, ref Modules);
			for (int i = 0; i < NumModules; i++)
			{
				int Module = (int)Modules.GetValue(i);
				string ModuleName = PortSelector.GetModuleName(Module);
				// This loop has no upper bound and ends only when GetPortName throws a
				// COMException or returns no name.
				for (int PortId = 0; ; PortId++)
				{
					string PortName;
					try
					{
						PortName = PortSelector.GetPortName(Module, PortId);
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						break;
					}
					if (PortName == null || PortName == "")
					{
						break;
					}
					// A port already held is skipped with continue, so the numbering goes on past
					// it.
					if (UsedPorts.Contains(Module + "/" + PortId))
					{
						continue;
					}
					PortList.Items.Add(Module + "/" + PortId + "  " + ModuleName + ", " + PortName);
					FoundModules.Add(Module);
					FoundPorts.Add(PortId);
				}
			}

			// With nothing left to add, OK is disabled and only Cancel or Help remain.
			if (PortList.Items.Count > 0)
			{
				PortList.SelectedIndex = 0;
				OkButton.Enabled = true;
			}
			else
			{
				OkButton.Enabled = false;
			}
		}

		/// <summary>
		/// Adds the selected port to the session. A port another session holds is refused by the
		/// port selector; the dialog then stays open for another choice.
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// A double-click on an empty part of the list can arrive here with no selection.
			if (PortList.SelectedIndex < 0)
			{
				return;
			}
			int Module = (int)FoundModules[PortList.SelectedIndex];
			int PortId = (int)FoundPorts[PortList.SelectedIndex];
			try
			{
				PortSelector.AddPort(Module, PortId);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				System.Windows.Forms.MessageBox.Show(this, "Could not add port " + Module + "/" + PortId + " to the session. Check whether the port is in use by another session.", "Unable to add port");
				return;
			}
			// Setting DialogResult closes the modal dialog; the failure path returns before this
			// line, which keeps the dialog open.
			this.DialogResult = DialogResult.OK;
		}

		private void PortList_DoubleClick(object sender, System.EventArgs e)
		{
			OkButton_Click(sender, e);
		}

		#region Help
		private void buHelp_Click(object sender, System.EventArgs e)
		{
			// Uses the namespace, navigator and keyword already set on the help provider, so the
			// button opens the same topic as F1.
			System.Windows.Forms.Help.ShowHelp(this, this.helpProvider1.HelpNamespace, this.helpProvider1.GetHelpNavigator(this), this.helpProvider1.GetHelpKeyword(this));
		}
		#endregion

		#endregion
	}
}

// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace Crownwood.DotNetMagic.Forms
{
	/// <summary>A form filled by a WizardControl: Finish closes it with OK, Cancel with Cancel.</summary>
	public class WizardDialog : Form
	{
		protected WizardControl wizardControl;

		public WizardDialog()
		{
			wizardControl = new WizardControl();
			wizardControl.Dock = DockStyle.Fill;
			Controls.Add(wizardControl);
			wizardControl.Finished += delegate { DialogResult = DialogResult.OK; Close(); };
			wizardControl.CancelClick += delegate { DialogResult = DialogResult.Cancel; Close(); };
		}
	}
}

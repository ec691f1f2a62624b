using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Modeless progress window of the long jobs: a message, a progress bar (percent, or a
	/// busy bar when indeterminate) and, when cancellable, a Cancel button raising CancelEvent.
	/// </summary>
	public class ProgressForm : Form
	{
		public event EventHandler CancelEvent;

		private Label MessageLabel;
		private ProgressBar Bar;
		private Button CancelButtonControl;

		public ProgressForm(Form owner, string message, bool cancellable, bool indeterminate)
		{
			this.Owner = owner;
			this.Text = message;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
			this.ClientSize = new Size(320, cancellable ? 96 : 64);

			MessageLabel = new Label();
			MessageLabel.Text = message;
			MessageLabel.SetBounds(10, 8, 300, 18);
			Bar = new ProgressBar();
			Bar.SetBounds(10, 30, 300, 20);
			Bar.Minimum = 0;
			Bar.Maximum = 100;
			if (indeterminate)
				Bar.Style = ProgressBarStyle.Marquee;
			this.Controls.Add(MessageLabel);
			this.Controls.Add(Bar);
			if (cancellable)
			{
				CancelButtonControl = new Button();
				CancelButtonControl.Text = "Cancel";
				CancelButtonControl.SetBounds(122, 60, 76, 26);
				CancelButtonControl.Click += new EventHandler(CancelButton_Click);
				this.Controls.Add(CancelButtonControl);
			}
		}

		/// <summary>
		/// Percent done (0..100); may be set from a worker thread.
		/// </summary>
		public int Value
		{
			get { return Bar.Value; }
			set
			{
				if (IsDisposed)
					return;
				if (InvokeRequired)
				{
					try { BeginInvoke(new MethodInvoker(delegate { Value = value; })); }
					catch (InvalidOperationException) { }	// closed meanwhile
					return;
				}
				Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value));
			}
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			CancelButtonControl.Enabled = false;
			if (CancelEvent != null)
				CancelEvent(this, EventArgs.Empty);
		}
	}
}

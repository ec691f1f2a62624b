using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Docked pane of the trigger setup window: holds the trigger sequencer being edited and
	/// shows its state diagram.
	/// </summary>
	public class SequenceOverview : System.Windows.Forms.UserControl
	{
		private TriggerSequencer triggerSequencer;

		public SequenceOverview()
		{
			triggerSequencer = new TriggerSequencer();
			triggerSequencer.Dock = DockStyle.Fill;
			this.Controls.Add(triggerSequencer);
			this.Name = "SequenceOverview";
			this.Size = new System.Drawing.Size(235, 200);
		}

		public TriggerSequencer TriggerSequencer
		{
			get
			{
				return triggerSequencer;
			}
		}
	}
}

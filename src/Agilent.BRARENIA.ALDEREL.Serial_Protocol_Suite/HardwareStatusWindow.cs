/*
 * Shows the analyzer status of one port handle and keeps its labels in step with the hardware. The
 * constructor builds the controls, passes one StatusRead result per status kind through the same
 * handler that StatusChanged later calls, and only then subscribes; Dispose removes that
 * subscription. The handler drops other ports' events, moves the rest to the UI thread, splits the
 * value into low and high bytes and routes it by status kind to its labels. Two static helpers
 * format link widths and inverted-lane masks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Live status of the analyzer module on one port, shown in the main window's "Hardware
	/// status" pane: running, triggered, fill level of the trace memory, and per direction the
	/// link width, lane reversal, polarity and scrambling. The values are read once with
	/// StatusRead and then follow the analyzer's StatusChanged events. Per-direction values hold
	/// upstream in the low byte and downstream in the high byte, as the hardware properties do.
	/// </summary>
	public class HardwareStatusWindow : System.Windows.Forms.UserControl
	{
		#region Control definition

		private AnalyzerCOMWrapper Analyzer;
		private int PortHandle;
		/// <summary>
		/// Kept so that Dispose removes the very delegate that was added; Dispose also sets it to
		/// null to mark it as already removed.
		/// </summary>
		private AnalyzerCOMWrapper.StatusChangedEventHandler StatusHandler;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelUp;
		private System.Windows.Forms.Label labelDown;
		private System.Windows.Forms.Label RunningValue;
		private System.Windows.Forms.Label TriggeredValue;
		private System.Windows.Forms.Label FillValue;
		private System.Windows.Forms.ProgressBar FillBar;
		private System.Windows.Forms.Label LinkWidthUp;
		private System.Windows.Forms.Label LinkWidthDown;
		private System.Windows.Forms.Label LaneReversalUp;
		private System.Windows.Forms.Label LaneReversalDown;
		private System.Windows.Forms.Label PolarityUp;
		private System.Windows.Forms.Label PolarityDown;
		private System.Windows.Forms.Label ScramblingUp;
		private System.Windows.Forms.Label ScramblingDown;

		public HardwareStatusWindow(AnalyzerCOMWrapper analyzer, int portHandle)
		{
			// Must run before the initial reads below, because the handler writes into the labels
			// created here.
			InitializeComponent();

			Analyzer = analyzer;
			PortHandle = portHandle;

			// The handler decodes the initial values too.
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING));
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.HAS_TRIGGERED, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.HAS_TRIGGERED));
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.PERCENT_FULL, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.PERCENT_FULL));
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.LINKWIDTH, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.LINKWIDTH));
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.LANE_REVERSAL, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.LANE_REVERSAL));
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.POLARITY, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.POLARITY));
			StatusChangedHandler(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.SCRAMBLE, Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.SCRAMBLE));

			// The handler is subscribed only after the seven initial reads. It receives events for
			// every port and filters on PortHandle itself.
			StatusHandler = new AnalyzerCOMWrapper.StatusChangedEventHandler(StatusChangedHandler);
			Analyzer.StatusChanged += StatusHandler;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && StatusHandler != null)
			{
				// Without this the analyzer keeps a reference to the control and calls the handler
				// on disposed labels. Nulling the field makes a second Dispose skip the removal.
				Analyzer.StatusChanged -= StatusHandler;
				StatusHandler = null;
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labelUp = new System.Windows.Forms.Label();
			this.labelDown = new System.Windows.Forms.Label();
			this.RunningValue = new System.Windows.Forms.Label();
			this.TriggeredValue = new System.Windows.Forms.Label();
			this.FillValue = new System.Windows.Forms.Label();
			this.FillBar = new System.Windows.Forms.ProgressBar();
			this.LinkWidthUp = new System.Windows.Forms.Label();
			this.LinkWidthDown = new System.Windows.Forms.Label();
			this.LaneReversalUp = new System.Windows.Forms.Label();
			this.LaneReversalDown = new System.Windows.Forms.Label();
			this.PolarityUp = new System.Windows.Forms.Label();
			this.PolarityDown = new System.Windows.Forms.Label();
			this.ScramblingUp = new System.Windows.Forms.Label();
			this.ScramblingDown = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.RunningValue);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.TriggeredValue);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.FillValue);
			this.groupBox1.Controls.Add(this.FillBar);
			this.groupBox1.Location = new System.Drawing.Point(4, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(212, 112);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Capture";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 16);
			this.label1.Text = "Analyzer";
			// 
			// RunningValue
			// 
			this.RunningValue.Location = new System.Drawing.Point(104, 20);
			this.RunningValue.Name = "RunningValue";
			this.RunningValue.Size = new System.Drawing.Size(100, 16);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(90, 16);
			this.label2.Text = "Trigger";
			// 
			// TriggeredValue
			// 
			this.TriggeredValue.Location = new System.Drawing.Point(104, 40);
			this.TriggeredValue.Name = "TriggeredValue";
			this.TriggeredValue.Size = new System.Drawing.Size(100, 16);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 60);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 16);
			this.label3.Text = "Memory filled";
			// 
			// FillValue
			// 
			this.FillValue.Location = new System.Drawing.Point(104, 60);
			this.FillValue.Name = "FillValue";
			this.FillValue.Size = new System.Drawing.Size(100, 16);
			// 
			// FillBar
			// 
			this.FillBar.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.FillBar.Location = new System.Drawing.Point(8, 82);
			this.FillBar.Maximum = 100;
			this.FillBar.Minimum = 0;
			this.FillBar.Name = "FillBar";
			this.FillBar.Size = new System.Drawing.Size(196, 18);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox2.Controls.Add(this.labelUp);
			this.groupBox2.Controls.Add(this.labelDown);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.LinkWidthUp);
			this.groupBox2.Controls.Add(this.LinkWidthDown);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.LaneReversalUp);
			this.groupBox2.Controls.Add(this.LaneReversalDown);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.PolarityUp);
			this.groupBox2.Controls.Add(this.PolarityDown);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.ScramblingUp);
			this.groupBox2.Controls.Add(this.ScramblingDown);
			this.groupBox2.Location = new System.Drawing.Point(4, 122);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(212, 124);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Link";
			// 
			// labelUp
			// 
			this.labelUp.Location = new System.Drawing.Point(100, 18);
			this.labelUp.Name = "labelUp";
			this.labelUp.Size = new System.Drawing.Size(50, 16);
			this.labelUp.Text = "Up";
			// 
			// labelDown
			// 
			this.labelDown.Location = new System.Drawing.Point(152, 18);
			this.labelDown.Name = "labelDown";
			this.labelDown.Size = new System.Drawing.Size(56, 16);
			this.labelDown.Text = "Down";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 38);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(92, 16);
			this.label4.Text = "Link width";
			// 
			// LinkWidthUp
			// 
			this.LinkWidthUp.Location = new System.Drawing.Point(100, 38);
			this.LinkWidthUp.Name = "LinkWidthUp";
			this.LinkWidthUp.Size = new System.Drawing.Size(50, 16);
			// 
			// LinkWidthDown
			// 
			this.LinkWidthDown.Location = new System.Drawing.Point(152, 38);
			this.LinkWidthDown.Name = "LinkWidthDown";
			this.LinkWidthDown.Size = new System.Drawing.Size(56, 16);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 58);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(92, 16);
			this.label5.Text = "Lane reversal";
			// 
			// LaneReversalUp
			// 
			this.LaneReversalUp.Location = new System.Drawing.Point(100, 58);
			this.LaneReversalUp.Name = "LaneReversalUp";
			this.LaneReversalUp.Size = new System.Drawing.Size(50, 16);
			// 
			// LaneReversalDown
			// 
			this.LaneReversalDown.Location = new System.Drawing.Point(152, 58);
			this.LaneReversalDown.Name = "LaneReversalDown";
			this.LaneReversalDown.Size = new System.Drawing.Size(56, 16);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 78);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(92, 16);
			this.label6.Text = "Inverted lanes";
			// 
			// PolarityUp
			// 
			this.PolarityUp.Location = new System.Drawing.Point(100, 78);
			this.PolarityUp.Name = "PolarityUp";
			this.PolarityUp.Size = new System.Drawing.Size(50, 16);
			// 
			// PolarityDown
			// 
			this.PolarityDown.Location = new System.Drawing.Point(152, 78);
			this.PolarityDown.Name = "PolarityDown";
			this.PolarityDown.Size = new System.Drawing.Size(56, 16);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 98);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(92, 16);
			this.label7.Text = "Scrambling";
			// 
			// ScramblingUp
			// 
			this.ScramblingUp.Location = new System.Drawing.Point(100, 98);
			this.ScramblingUp.Name = "ScramblingUp";
			this.ScramblingUp.Size = new System.Drawing.Size(50, 16);
			// 
			// ScramblingDown
			// 
			this.ScramblingDown.Location = new System.Drawing.Point(152, 98);
			this.ScramblingDown.Name = "ScramblingDown";
			this.ScramblingDown.Size = new System.Drawing.Size(56, 16);
			// 
			// HardwareStatusWindow
			// 
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "HardwareStatusWindow";
			this.Size = new System.Drawing.Size(220, 360);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion

		/// <summary>
		/// Shows one status value. Events for other ports are ignored; events from a COM thread
		/// are passed to the UI thread first.
		/// </summary>
		private void StatusChangedHandler(int portHandle, AnalyzerCOMWrapper.AnalyzerStatus prop, int val)
		{
			if (portHandle != PortHandle)
			{
				return;
			}
			// Invoke is synchronous: the calling thread waits until the UI thread has run this
			// handler again with the same arguments. The return keeps the label code below off the
			// calling thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new AnalyzerCOMWrapper.StatusChangedEventHandler(StatusChangedHandler), new object[] {portHandle, prop, val});
				return;
			}
			// Example: LINKWIDTH 0x0804 gives loByte 4 (upstream, "x4") and hiByte 8 (downstream,
			// "x8"). Bits above 15 are dropped.
			int loByte = val & 0xff;
			int hiByte = (val >> 8) & 0xff;
			switch (prop)
			{
				case AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING:
					RunningValue.Text = (val != 0) ? "Running" : "Stopped";
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.HAS_TRIGGERED:
					TriggeredValue.Text = (val != 0) ? "Triggered" : "Not triggered";
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.PERCENT_FULL:
					FillValue.Text = val + " %";
					// ProgressBar.Value throws outside Minimum..Maximum (0..100 here), so the bar
					// gets a clamped value while the text shows the raw one. 120 gives "120 %" and
					// a full bar; -5 gives an empty bar.
					FillBar.Value = Math.Max(FillBar.Minimum, Math.Min(FillBar.Maximum, val));
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.LINKWIDTH:
					LinkWidthUp.Text = LinkWidthText(loByte);
					LinkWidthDown.Text = LinkWidthText(hiByte);
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.LANE_REVERSAL:
					LaneReversalUp.Text = (loByte != 0) ? "On" : "Off";
					LaneReversalDown.Text = (hiByte != 0) ? "On" : "Off";
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.POLARITY:
					PolarityUp.Text = InvertedLanesText(loByte);
					PolarityDown.Text = InvertedLanesText(hiByte);
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.SCRAMBLE:
					ScramblingUp.Text = (loByte != 0) ? "On" : "Off";
					ScramblingDown.Text = (hiByte != 0) ? "On" : "Off";
					break;
			}
		}

		/// <summary>
		/// A lane count as "x4"; no lanes means no link.
		/// </summary>
		private static string LinkWidthText(int lanes)
		{
			// Zero lanes reads as "No link"; any other byte value up to 255 is printed as it is,
			// so 16 gives "x16".
			if (lanes == 0)
			{
				return "No link";
			}
			return "x" + lanes;
		}

		/// <summary>
		/// Bit i set means lane i is inverted; lists those lanes, e.g. "0,3", or "None".
		/// </summary>
		private static string InvertedLanesText(int bits)
		{
			string text = "";
			// Only bits 0 to 7 are tested, matching the byte the caller passes. For 0x05, lane 0
			// adds "0" and lane 2 adds ",2", giving "0,2"; a zero mask leaves the text empty,
			// which becomes "None".
			for (int lane = 0; lane < 8; lane++)
			{
				if ((bits & (1 << lane)) != 0)
				{
					text += (text == "" ? "" : ",") + lane;
				}
			}
			return (text == "") ? "None" : text;
		}
	}
}

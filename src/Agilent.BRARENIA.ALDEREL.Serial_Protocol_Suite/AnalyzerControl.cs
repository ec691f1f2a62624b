using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The contract of the views of a trace (packet list, Traffic Overview, Packet Decode,
	/// transaction list): the main window hands each the wrapper, relays events between them,
	/// keeps their settings and prints through them.
	/// </summary>
	public interface AnalyzerControl
	{
		event AnalyzerControlEventHandler AnalyzerControlEvent;
		Control GetControl();
		void SetWrapper(ProtocolWrapper wrapper);
		void SetSettings(Hashtable settings);
		Hashtable GetSettings();
		void SendEvent(object sender, AnalyzerControlEventArgs e);
		bool Print(Graphics g, int x, int y, int width, int height, PacketExpansionType expansion);
		void SetPrintRange(uint first, uint last);
		float ScaleFactor { get; set; }
	}
}

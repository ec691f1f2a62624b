using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Components;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The Packet Decode pane: the fields of the current packet as a decode tree beside its
	/// bytes in hex. It is a HexEditor whose columns are a PacketDecodeViewer and, with
	/// ShowDataColumn, the byte address and data columns; clicking a field highlights its
	/// bytes. The current packet follows the cursor of the other views (SetCursorToPacketNr).
	/// With Editable the rows take new field values (the trigger sequencer's pattern editor),
	/// with SupportsMaskChars also X and Y mask characters.
	/// </summary>
	public class PacketDecodeWindow : System.Windows.Forms.UserControl, AnalyzerControl
	{
		private HexEditor hexEditor;
		private PacketDecodeViewer decodeViewer;
		private System.ComponentModel.Container components = null;

		private ProtocolWrapper Wrapper;
		private ProtocolWrapper.DataChangedEventHandler WrapperDataChangedHandler;
		private ProtocolWrapper.ParsingCompleteEventHandler WrapperParsingCompleteHandler;
		private int Layer;
		/// <summary>
		/// Index of the packet shown; uint.MaxValue while none is.
		/// </summary>
		private uint PacketIdx = uint.MaxValue;
		private bool showDataColumn = true;
		private bool editable = false;
		private bool supportsMaskChars = false;
		private string[] hiddenFields = null;
		private float scaleFactor = 1;
		private uint FirstPacketToPrint;
		private uint LastPacketToPrint;

		public event AnalyzerControlEventHandler AnalyzerControlEvent;

		public PacketDecodeWindow()
		{
			WrapperDataChangedHandler = new ProtocolWrapper.DataChangedEventHandler(Wrapper_DataChangedEvent);
			WrapperParsingCompleteHandler = new ProtocolWrapper.ParsingCompleteEventHandler(Wrapper_ParsingCompleteEvent);
			InitializeComponent();
			SetColumns();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (Wrapper != null)
				{
					Wrapper.DataChangedEvent -= WrapperDataChangedHandler;
					Wrapper.ParsingCompleteEvent -= WrapperParsingCompleteHandler;
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.hexEditor = new HexEditor();
			this.SuspendLayout();
			//
			// hexEditor
			//
			this.hexEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hexEditor.LineLength = 4;
			this.hexEditor.Name = "hexEditor";
			//
			// PacketDecodeWindow
			//
			this.Controls.Add(this.hexEditor);
			this.Name = "PacketDecodeWindow";
			this.Size = new System.Drawing.Size(350, 200);
			this.ResumeLayout(false);
		}
		#endregion

		#region properties
		/// <summary>
		/// Whether the hex data and address columns are shown beside the decode.
		/// </summary>
		public bool ShowDataColumn
		{
			get { return showDataColumn; }
			set
			{
				if (showDataColumn != value)
				{
					showDataColumn = value;
					SetColumns();
				}
			}
		}

		public bool Editable
		{
			get { return editable; }
			set
			{
				editable = value;
				decodeViewer.Editable = value;
			}
		}

		public bool SupportsMaskChars
		{
			get { return supportsMaskChars; }
			set
			{
				supportsMaskChars = value;
				decodeViewer.SupportsMaskChars = value;
			}
		}

		/// <summary>
		/// Fields left out of the decode (null: none).
		/// </summary>
		public string[] HiddenFields
		{
			get { return hiddenFields; }
			set
			{
				hiddenFields = value;
				decodeViewer.HiddenFields = value;
				Reparse();
			}
		}

		/// <summary>
		/// Zoom of the decode (1 = 100 %); values of 0 or less leave it as it is.
		/// </summary>
		public float ScaleFactor
		{
			get { return scaleFactor; }
			set
			{
				if (value <= 0 || value == scaleFactor)
					return;
				scaleFactor = value;
				decodeViewer.Font = new Font(BaseViewer.DEFAULT_FONT.FontFamily, BaseViewer.DEFAULT_FONT.Size * scaleFactor);
				Reparse();
			}
		}
		#endregion

		/// <summary>
		/// Builds the HexEditor's columns (address and data, then the decode) and gives the
		/// decode viewer this pane's settings.
		/// </summary>
		private void SetColumns()
		{
			ArrayList columns = new ArrayList();
			if (showDataColumn)
			{
				columns.Add(new HexEditor.ColumnSetup("Data", new DataConverter[] {new HexDataConverter(), new BinaryDataConverter()}));
				columns.Add(new HexEditor.ColumnSetup("Address", new DataConverter[] {new ByteAddressDataConverter()}));
			}
			columns.Add(new HexEditor.ColumnSetup("Packet Decode", HexEditor.ColumnSetup.ColumnSetupType.PacketDecodeColumn));
			hexEditor.Columns = (HexEditor.ColumnSetup[])columns.ToArray(typeof(HexEditor.ColumnSetup));
			foreach (BaseViewer viewer in hexEditor.Viewers)
				if (viewer is PacketDecodeViewer)
					decodeViewer = (PacketDecodeViewer)viewer;
			// the decode takes the room the hex columns leave: filled last, after them
			decodeViewer.Dock = DockStyle.Fill;
			decodeViewer.BringToFront();
			decodeViewer.Editable = editable;
			decodeViewer.SupportsMaskChars = supportsMaskChars;
			decodeViewer.HiddenFields = hiddenFields;
			decodeViewer.Layer = Layer;
			if (scaleFactor != 1)
				decodeViewer.Font = new Font(BaseViewer.DEFAULT_FONT.FontFamily, BaseViewer.DEFAULT_FONT.Size * scaleFactor);
			uint shown = PacketIdx;
			PacketIdx = uint.MaxValue;
			if (Wrapper != null)
			{
				decodeViewer.Wrapper = Wrapper;
				ShowPacket(shown);
			}
		}

		/// <summary>
		/// Shows a packet of the wrapper: its decode and its bytes. An index past the trace
		/// clears the pane.
		/// </summary>
		private void ShowPacket(uint packetIdx)
		{
			if (Wrapper == null || packetIdx >= Wrapper.NumberOfPackets(Layer))
			{
				PacketIdx = uint.MaxValue;
				decodeViewer.Clear();
				hexEditor.Data = new byte[0];
				return;
			}
			PacketIdx = packetIdx;
			decodeViewer.PacketIdx = packetIdx;
			hexEditor.Data = decodeViewer.PacketData;
		}

		/// <summary>
		/// Decodes the shown packet again (the viewer skips an index it already shows).
		/// </summary>
		private void Reparse()
		{
			if (Wrapper == null || PacketIdx == uint.MaxValue)
				return;
			uint shown = PacketIdx;
			decodeViewer.Wrapper = Wrapper;
			ShowPacket(shown);
		}

		/// <summary>
		/// An edited field changes the packet's bytes: the hex columns follow. A change of the whole
		/// trace (a filter, its reset, a load) decodes the row shown again, or with none shown row 0:
		/// the cursor of a list that was empty stays there, and asked for its packet too early.
		/// </summary>
		private void Wrapper_DataChangedEvent(object sender, uint packetIdx)
		{
			if (InvokeRequired)
			{
				BeginInvoke(WrapperDataChangedHandler, new object[] {sender, packetIdx});
				return;
			}
			if (packetIdx == uint.MaxValue && PacketIdx == uint.MaxValue && Wrapper.NumberOfPackets(Layer) > 0)
				ShowPacket(0);
			else if (packetIdx == uint.MaxValue)
				Reparse();
			else if (PacketIdx != uint.MaxValue && packetIdx == PacketIdx && PacketIdx < Wrapper.NumberOfPackets(Layer))
				hexEditor.Data = decodeViewer.PacketData;
		}

		/// <summary>
		/// The end of a parse (a capture, Reload) is a change of the whole trace: a row decoded while
		/// the parse ran may not have been complete yet.
		/// </summary>
		private void Wrapper_ParsingCompleteEvent(object sender, EventArgs e)
		{
			Wrapper_DataChangedEvent(sender, uint.MaxValue);
		}

		#region AnalyzerControl
		public Control GetControl()
		{
			return this;
		}

		public void SetWrapper(ProtocolWrapper wrapper)
		{
			if (Wrapper != null)
			{
				Wrapper.DataChangedEvent -= WrapperDataChangedHandler;
				Wrapper.ParsingCompleteEvent -= WrapperParsingCompleteHandler;
			}
			Wrapper = wrapper;
			PacketIdx = uint.MaxValue;
			if (Wrapper == null)
			{
				ShowPacket(uint.MaxValue);
				return;
			}
			Wrapper.DataChangedEvent += WrapperDataChangedHandler;
			Wrapper.ParsingCompleteEvent += WrapperParsingCompleteHandler;
			decodeViewer.Wrapper = Wrapper;
			ShowPacket(0);
		}

		/// <summary>
		/// Follows the cursor (SetCursorToPacketNr: packet number), the layer (SetLayer) and
		/// fields hidden in the packet list (HideField: field name; ConfigurationChanged
		/// "FilterFields": all of them, from the list's settings as at a start).
		/// </summary>
		public void SendEvent(object sender, AnalyzerControlEventArgs e)
		{
			// The packet list passes the cursor on from the import thread: the decode rows are
			// built on the UI thread, or they are never painted.
			if (InvokeRequired)
			{
				BeginInvoke(new AnalyzerControlEventHandler(SendEvent), new object[] {sender, e});
				return;
			}
			switch (e.Type)
			{
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr:
					if (Wrapper != null)
						ShowPacket(Wrapper.GetIndexForPacketNr(Convert.ToInt64(e.Arguments)));
					break;
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer:
					Layer = Convert.ToInt32(e.Arguments);
					decodeViewer.Layer = Layer;
					Reparse();
					break;
				case AnalyzerControlEventArgs.AnalyzerControlEventType.HideField:
				{
					ArrayList fields = new ArrayList();
					if (hiddenFields != null)
						fields.AddRange(hiddenFields);
					if (!fields.Contains(e.Arguments.ToString()))
						fields.Add(e.Arguments.ToString());
					HiddenFields = (string[])fields.ToArray(typeof(string));
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged:
					if (e.Arguments.ToString() == "FilterFields" && sender is AnalyzerControl)
						SetSettings(((AnalyzerControl)sender).GetSettings());
					break;
			}
		}

		/// <summary>
		/// The pane keeps no settings of its own: the hidden fields come from its owner.
		/// </summary>
		public Hashtable GetSettings()
		{
			return new Hashtable();
		}

		public void SetSettings(Hashtable settings)
		{
			if (settings.ContainsKey("FilterFields"))
				HiddenFields = settings["FilterFields"].ToString().Split(',');
		}

		public void SetPrintRange(uint firstPacket, uint lastPacket)
		{
			FirstPacketToPrint = firstPacket;
			LastPacketToPrint = lastPacket;
		}

		/// <summary>
		/// Prints the decode of the packets in the print range as indented "field: value"
		/// lines, as many as fit on the page.
		/// </summary>
		/// <returns>Whether packets are left for another page.</returns>
		public bool Print(Graphics graph, int x, int y, int width, int height, PacketExpansionType pExpansion)
		{
			if (Wrapper == null)
				return false;
			Font font = new Font(FontFamily.GenericMonospace, 8);
			int lineHeight = font.Height;
			int bottom = y + height;
			uint idx = FirstPacketToPrint;
			for (; idx <= LastPacketToPrint && idx < Wrapper.NumberOfPackets(Layer); idx++)
			{
				ArrayList lines = new ArrayList();
				lines.Add("Packet " + Wrapper.GetPacketNr(idx));
				if (pExpansion != PacketExpansionType.collapsed)
					PrintLines(Wrapper.GetPacket(idx, Layer), "  ", lines);
				if (y + lines.Count * lineHeight > bottom && idx != FirstPacketToPrint)
					break;
				foreach (string line in lines)
				{
					graph.DrawString(line, font, Brushes.Black, new RectangleF(x, y, width, lineHeight));
					y += lineHeight;
				}
				y += lineHeight / 2;
			}
			font.Dispose();
			FirstPacketToPrint = idx;
			return idx <= LastPacketToPrint && idx < Wrapper.NumberOfPackets(Layer);
		}

		private void PrintLines(DataTransport data, string indent, ArrayList lines)
		{
			if (data.TransportType == DataTransport.TransportTypes.Invalid)
				return;
			if (hiddenFields != null && Array.IndexOf(hiddenFields, data.Name) >= 0)
				return;
			string childIndent = indent;
			if (data.TransportType == DataTransport.TransportTypes.Field || data.TransportType == DataTransport.TransportTypes.Group)
			{
				lines.Add(indent + data.Name + ": " + data.Value + ((data.Error != null && data.Error != "") ? "  [" + data.Error + "]" : ""));
				childIndent = indent + "  ";
			}
			foreach (DataTransport child in data.ChildElems)
				PrintLines(child, childIndent, lines);
		}
		#endregion
	}
}

/*
 * Shows one packet from a ProtocolWrapper as a tree of table rows and links those rows to byte
 * highlights in a hex editor. Setting PacketIdx triggers parse, which rebuilds the table, header
 * and tree from the packet's DataTransport hierarchy through the recursive
 * createPacketNodeRepresentation. That recursion also records, in _fieldBitPositions, the bit span
 * each node covers, and RowClickHandler turns a clicked row's span into byte indices for hexEdit.
 * Set Wrapper first, because it resets the index, and set Layer before PacketIdx, because Layer
 * alone does not reparse.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components {

	/// <summary>
	/// Summary description for PacketDecodeViewer.
	/// </summary>
	public class PacketDecodeViewer : BaseViewer {
		/// <summary>
		/// One editor instance shared by every viewer made with the parameterless constructor.
		/// </summary>
		private static HexEditor dummyHexEditor = new HexEditor();
		/// <summary>
		/// parse and Clear raise DataChangedEvent with a null array after rebuilding the whole view
		/// rather than naming bytes.
		/// </summary>
		public delegate void DataChangedHandler(object sender, int[] byteNumbers);
		public event DataChangedHandler DataChangedEvent;

		/// <summary>
		/// Keys are DataTransport nodes and values are boxed FieldBitpositionInfo structs; the
		/// table is cleared at the start of each parse, filled during the recursion and read by
		/// RowClickHandler.
		/// </summary>
		private Hashtable _fieldBitPositions = new Hashtable();

		private System.ComponentModel.IContainer components = null;
		ProtocolWrapper wrapper = null;
		public ProtocolWrapper Wrapper {
			set {
				// The old wrapper is unsubscribed before the new one is hooked, so events from a
				// replaced wrapper stop reaching this viewer.
				if (wrapper != null) {
					wrapper.DataChangedEvent
						-= _wrapper_DataChangedEventHandler;
				}
				wrapper = value;
				wrapper.DataChangedEvent
					+= _wrapper_DataChangedEventHandler;
				// Resetting to uint.MaxValue makes the next PacketIdx assignment count as a change
				// and parse, even if it repeats the previous index.
				_packetIdx = uint.MaxValue;
			}
		}

		int _layer = 0;
		public int Layer {
			set {
				_layer = value;
			}
		}

		uint _packetIdx = uint.MaxValue;
		public uint PacketIdx {
			set {
				if (value != _packetIdx) {
					_packetIdx = value;
					parse();
				}
			}
		}

		TallalorTreeView tallalorTreeView = null;
		TallalorTable tallalorTable = null;
		TallalorTableHeaderRow tableHeaderRow = null;
		EventHandler rowClickHandler = null;

		/// <summary>
		/// BitPositionStart is the first bit of a node and BitPositionEnd the first bit after it,
		/// both counted from bit 0 of the packet in the order nodes are visited.
		/// </summary>
		struct FieldBitpositionInfo {
			public int BitPositionStart;
			public int BitPositionEnd;
		}

		/// <summary>
		/// Running bit offset shared by the recursion; parse resets it to 0.
		/// </summary>
		int bitPosition = 0;
		bool _supportsMaskChars = false;

		public override bool Editable {
			get {
				return base.Editable;
			}
			set {
				// Reparses only on a real change so rows pick up the new editable flag; the Format
				// column is decided only when the table is first created.
				if (editable != value) {
					base.Editable = value;
					parse();
				}
			}
		}

		public bool SupportsMaskChars {
			get {
				return _supportsMaskChars;
			}
			set {
				_supportsMaskChars = value;
				// Unlike Editable, every assignment reparses, even with the same value.
				parse();
			}
		}

		/// <summary>
		/// Nodes whose Name matches get no row and their children are not visited, but the node's
		/// own bits are still counted, because bitPosition advances before the hidden check.
		/// </summary>
		string[] _hiddenFields = null;
		public string[] HiddenFields {
			get {
				return _hiddenFields;
			}
			set {
				_hiddenFields = value;
			}
		}

		/// <summary>
		/// Set by HighlightBytes and re-sent to hexEdit on each UpdateData call.
		/// </summary>
		int[] _highlightBytes = null;
		public byte[] PacketData
		{
			get {
				// Each element is treated as one bit with value 0 or 1.
				byte[] packetBitStream
					= wrapper.CreateBitStream(_packetIdx);

				// output needs to be a multiple of 8 bits, so pad with zeros
				byte[] bitstream = new byte[(int)Math.Ceiling(
					(packetBitStream.Length / 8.0)) * 8];
				byte[] packetData = new byte[bitstream.Length / 8];
				// copy packet into byte buffer, then pack bits into 
				// output parameter
				packetBitStream.CopyTo(bitstream, 0);
				int byteIdx = 0;
				int bitIdx = 0;
				while (bitIdx < bitstream.Length) {
					// The first bit of each group of eight becomes the most significant bit; bits
					// 1,0,1,1,0,0,0,0 pack to 0xB0.
					packetData[byteIdx] = (byte)((bitstream[bitIdx] << 7)
						| (bitstream[bitIdx + 1] << 6)
						| (bitstream[bitIdx + 2] << 5)
						| (bitstream[bitIdx + 3] << 4)
						| (bitstream[bitIdx + 4] << 3)
						| (bitstream[bitIdx + 5] << 2)
						| (bitstream[bitIdx + 6] << 1)
						| bitstream[bitIdx + 7]);
					bitIdx += 8;
					byteIdx++;
				}				
				
				
				return packetData;
			}
		}

		ProtocolWrapper.DataChangedEventHandler 
			_wrapper_DataChangedEventHandler = null;

		ProtocolWrapper.DataChangedEventHandler 
			_actual_wrapper_DataChangedEventHandler = null;

		public PacketDecodeViewer() : this("Header", dummyHexEditor) {}
		public PacketDecodeViewer(string header, HexEditor hexEdit) : base(header, hexEdit) {
			// Both handlers are kept in fields so the Wrapper setter removes the same delegate it
			// added and BeginInvoke has a ready delegate to post.
			_wrapper_DataChangedEventHandler = 
				new ProtocolWrapper.DataChangedEventHandler(wrapper_DataChangedEventHandler);
			_actual_wrapper_DataChangedEventHandler = 
				new ProtocolWrapper.DataChangedEventHandler(actual_Wrapper_DataChangedEventHandler);
			stringInset = 1;
			InitializeComponent();
			Width = 200;
			rowClickHandler = new EventHandler(RowClickHandler);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null )
					components.Dispose();
				// The table and tree are created lazily in parse and are removed from and re-added
				// to Controls there, so they are disposed explicitly too.
				if (tallalorTable != null)
					tallalorTable.Dispose();
				if (tallalorTreeView != null)
					tallalorTreeView.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			// 
			// PacketDecodeViewer
			// 
			this.Name = "PacketDecodeViewer";
		}
		#endregion


		protected void fireDataChangedEvent(
			int byteNumber) {
			int[] bytes = 
				new int[] { byteNumber };
			fireDataChangedEvent(bytes);
		}

		protected void fireDataChangedEvent(
			int[] byteNumbers) {
			if (DataChangedEvent != null)
				DataChangedEvent(this, byteNumbers);
		}
		protected override void fireHighlightChanged() {
			if (hexEdit != null) {
				if (!Editable)
				{
					hexEdit.HighlightItemChanged(this, null);
				}
				else
				{
					try
					{
						System.Console.WriteLine(
							"TODO: PacketDecodeViewer.fireHighlightChanged");
					}
					catch (Exception)
					{
					}
				}
			}
		}
		public override void HighlightBytes(int[] byteNumbers) {
			_highlightBytes = byteNumbers;
		}

		public override void MarkBytes(int[] byteNumbers) {
			System.Console.WriteLine("TODO: PacketDecodeViewer.MarkBytes");
		}

		/// <summary>
		/// Both overloads ignore the new data and only re-send the stored highlight; the rows
		/// themselves are rebuilt only by parse.
		/// </summary>
		public override void UpdateData(byte[] newData, int newLineLength, int newOffset) {
			if (_highlightBytes != null)
				hexEdit.HighlightItemChanged(this, _highlightBytes);
		}
		public override void UpdateData(byte[] newData, int[] byteNumbers) {
			if (_highlightBytes != null)
				hexEdit.HighlightItemChanged(this, _highlightBytes);
		}

		private Control createLabel(string labelText)
		{
			Label label = new Label();
			label.Text = labelText;
			label.Font = this.Font;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.AutoSize = true;
			label.Dock = DockStyle.Fill;
			return label;
		}
		/// <summary>
		/// The new modifier hides the base Clear, so a call made through a BaseViewer reference
		/// reaches the base version instead. With no table yet, this only empties Controls and
		/// raises nothing; otherwise the existing table and tree are emptied and re-attached.
		/// </summary>
		new public void Clear() {
			base.Controls.Clear();
			if (tallalorTable != null)
			{
				tallalorTable.Clear();
				base.Controls.Add(tallalorTable);
				if (tallalorTreeView != null)
				{
					tallalorTreeView.Clear();
					tallalorTable.Controls.Add(tallalorTreeView);
				}
				fireDataChangedEvent(null);
			}
		}
		private void parse() {
			// Without a wrapper there is nothing to read, so the view is left as it is.
			if (wrapper == null)
				return;
			try {
				base.Controls.Clear();
				// Layout is suspended while the controls are rebuilt; the finally block resumes it
				// even if building throws.
				base.SuspendLayout();
				if (tallalorTable == null) {
					tallalorTable = new TallalorTable();
					tallalorTable.Location = new System.Drawing.Point(dataRect.X, dataRect.Y);
					tallalorTable.Size = new System.Drawing.Size(dataRect.Width, dataRect.Height);
					tallalorTable.ColumnDescriptions.Add("Field");
					tallalorTable.ColumnDescriptions.Add("Value");
					if (!Editable)
					{
						tallalorTable.ColumnDescriptions.Add("Format");
					}
					tallalorTable.ColumnDescriptions.Add("Length");
					tallalorTable.ColumnDescriptions.Add("Error");
					tallalorTable.ColumnDescriptions.Add("Other");
				}
				else
					tallalorTable.Clear();

				if (tallalorTreeView == null)
				{
					tallalorTreeView = new TallalorTreeView();
					tallalorTreeView.Name = "tallalorTreeView";
					tallalorTreeView.TabIndex = 0;
					tallalorTreeView.BackColor = System.Drawing.Color.White;
					tallalorTreeView.AutoScroll = true;
					tallalorTreeView.Location = new System.Drawing.Point(0, 0);
					tallalorTreeView.Dock = DockStyle.Fill;
				}
				else
					tallalorTreeView.Clear();
				tallalorTable.Controls.Add(tallalorTreeView);

				tableHeaderRow = new TallalorTableHeaderRow();
				tableHeaderRow.Location = new System.Drawing.Point(0, 0);
				tableHeaderRow.BackColor = System.Drawing.Color.White;
				tableHeaderRow.Dock = DockStyle.Top;
				tallalorTable.Controls.Add(tableHeaderRow);

				// initialize all the controls
				tallalorTable.SuspendLayout();
				tallalorTreeView.SuspendLayout();
				tableHeaderRow.SuspendLayout();

				ArrayList nodes = new ArrayList();

				TallalorTreeViewNode packet 
					= new TallalorTreeViewNode(createLabel("Packet Data"));
				nodes.Add(packet);

				// Offsets restart at bit 0 and old spans are dropped before the recursion records
				// new ones.
				bitPosition = 0;
				_fieldBitPositions.Clear();
				TallalorTreeViewNode[] dataNodes = 
					createPacketNodeRepresentation(
						wrapper.GetPacket(_packetIdx,
							_layer));
				foreach (TallalorTreeViewNode node in dataNodes)
					packet.Add(node);

				foreach (TallalorTreeViewNode node in nodes)
					tallalorTreeView.Add(node);
				
				tallalorTable.SetRequiredColumnWidths();
				base.Controls.Add(tallalorTable);

				fireDataChangedEvent(null);
			} finally {
				tallalorTreeView.ResumeLayout(true);
				tallalorTable.ResumeLayout(true);
				base.ResumeLayout(true);
			}
		}

		/// <summary>
		/// Returns the tree nodes for one DataTransport subtree. Protocol, Layer and Visualisation
		/// nodes get no row and pass up their children's nodes flat; a Field gets a leaf row; other
		/// types add nothing.
		/// </summary>
		private TallalorTreeViewNode[] createPacketNodeRepresentation(
			DataTransport data) {
            ArrayList nodes = new ArrayList();
			if (data.TransportType == DataTransport.TransportTypes.Invalid)
				return new TallalorTreeViewNode[0];

			TallalorTreeViewNode fieldNode = null;
			ArrayList representationNodes = null;


			TallalorTableRow tableRow = null;

			// build a hash table with the key being the DataTransport
			// object, and the value being a FieldBitpositionInfo
			// object. This will allow the user to select a checkbox
			// and see the corresponding field in the hex editor.

			FieldBitpositionInfo fieldBitpositionInfo;
			fieldBitpositionInfo = new FieldBitpositionInfo();

			// get string representation of field
			string stringField = wrapper.GetField(
				_packetIdx,
				data.ID,
				ProtocolInterface.DisplayTypes.BINARY).Trim();
			// removes all occurences of " " from string
			if (stringField != null)
			{
				for (int i = 0; i < stringField.Length; )
				{
					// The index stays put after a removal so runs of spaces are all removed; "1010
					// 1100" becomes "10101100", which is 8 bits.
					if (stringField[i] == ' ')
					{
						stringField = stringField.Remove(i, 1);
					}
					else
					{
						i++;
					}
				}

				// field bit positions record the first bit location
				// of field, and the next bit location the field doesn't 
				// include.
				fieldBitpositionInfo.BitPositionStart
					= this.bitPosition;
				this._fieldBitPositions[data]
					= fieldBitpositionInfo;

				this.bitPosition += stringField.Length;
			}

			// Hide the field if it is in the _hiddenFields list
			if (_hiddenFields != null)
				foreach (string hiddenFieldName in _hiddenFields)
					if (data.Name == hiddenFieldName)
						return (TallalorTreeViewNode[])nodes.ToArray(
							typeof(TallalorTreeViewNode));
			
			switch (data.TransportType) {
				case DataTransport.TransportTypes.Protocol:
				case DataTransport.TransportTypes.Layer:
				case DataTransport.TransportTypes.Visualisation:
					// recursivly process the child elements
					foreach(DataTransport childElem in data.ChildElems)
						nodes.AddRange(
							createPacketNodeRepresentation(childElem));
					break;
				// Group rows are never editable and are shown only when at least one child
				// produced a row.
				case DataTransport.TransportTypes.Group:
					tableRow = new TallalorPacketTableRow(
						this.Font, tallalorTable, data,
						wrapper, _packetIdx, false, false);
					tableRow.Click += rowClickHandler;
					fieldNode = new TallalorTreeViewNode(tableRow);

					representationNodes = new ArrayList();

					// recursively process the child elements
					foreach (DataTransport childElem in data.ChildElems)
						representationNodes.AddRange(
							createPacketNodeRepresentation(childElem));

					// Only display if field is supported
					if (representationNodes.Count > 0) {
						foreach (TallalorTreeViewNode representationNode in
							representationNodes)
							fieldNode.Add(representationNode);
						nodes.Add(fieldNode);
					}

					break;
				case DataTransport.TransportTypes.Field:
					tableRow = new TallalorPacketTableRow(
						this.Font, tallalorTable, data,
						wrapper, _packetIdx,
						Editable, _supportsMaskChars);
					tableRow.Click += rowClickHandler;
					nodes.Add(new TallalorTreeViewNode(tableRow));
					break;
				default:
					break;
			}

			// The struct is stored boxed, so unboxing yields a copy; it must be modified and
			// written back for End to stick.
			if (_fieldBitPositions[data] != null)
			{
				fieldBitpositionInfo
					= (FieldBitpositionInfo)_fieldBitPositions[data];
				fieldBitpositionInfo.BitPositionEnd
					= this.bitPosition;
				this._fieldBitPositions[data]
					= fieldBitpositionInfo;
			}

			return (TallalorTreeViewNode[])nodes.ToArray(
				typeof(TallalorTreeViewNode));;
		}

		// Paint is really slow when using a table with TreeViewNodes in it,
		// so we only do an invalidate if absolutely necessary. Without this
		// method, there will exist huge performance issues.
		// Also, the hacked scrollbar causes "Paint" messages to appear
		// randomly, so we are forced to put this here for performance.
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
			if (tallalorTreeView != null)
				tallalorTreeView.Invalidate();
			if (tallalorTable != null)
				tallalorTable.Invalidate();
		}

		protected override void resetImage() {
			base.resetImage ();
			paintBorder();
			if (tallalorTable != null) {
				// parse sets the table bounds only when it creates the table, so they are
				// re-applied from dataRect here.
				tallalorTable.Location = new System.Drawing.Point(dataRect.X, dataRect.Y);
				tallalorTable.Size = new System.Drawing.Size(dataRect.Width, dataRect.Height);
			}
		}

		protected override void viewer_Resize(object sender, EventArgs ea) {
			base.viewer_Resize (sender, ea);
		}

		private void RowClickHandler(object sender, EventArgs ea)
		{
			if (sender is TallalorPacketTableRow)
			{
				TallalorPacketTableRow packetTableRow = (TallalorPacketTableRow)sender;
				if (_fieldBitPositions[packetTableRow.Field] != null)
				{
					FieldBitpositionInfo fieldBitPositionInfo
						= (FieldBitpositionInfo)_fieldBitPositions[
						packetTableRow.Field];
					// Bits convert to byte indices by integer division, using End - 1 as the last
					// bit: a span 12 to 20 gives bytes 1 to 2, and 8 to 16 gives byte 1 only.
					int bytePositionStart
						= fieldBitPositionInfo.BitPositionStart / 8;
					int bytePositionEnd
						= (fieldBitPositionInfo.BitPositionEnd - 1) / 8;
					ArrayList bytePositions = new ArrayList();
					for (int bytePosition = bytePositionStart;
						bytePosition <= bytePositionEnd;
						bytePosition++)
						bytePositions.Add(bytePosition);

					hexEdit.HighlightItemChanged(this,
						(int[])bytePositions.ToArray(typeof(int)));
					return;
				}
			}
		}

		public void wrapper_DataChangedEventHandler(
			object sender, 
			uint packetIdx)
		{
			// When called from a thread other than the control's, the handler is posted with
			// BeginInvoke without waiting; on the control's own thread it runs directly.
			if (this.InvokeRequired) 
			{
				base.BeginInvoke(_actual_wrapper_DataChangedEventHandler,
					new object[] {sender, packetIdx});
			}
			else 
			{
				_actual_wrapper_DataChangedEventHandler(sender, packetIdx);
			}
		}

		public void actual_Wrapper_DataChangedEventHandler(
			object sender, 
			uint packetIdx)
		{
		}
	}
}

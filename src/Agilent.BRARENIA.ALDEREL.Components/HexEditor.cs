using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// A control used for editing raw data
	/// </summary>
	public class HexEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.VScrollBar vScrollBar = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region fields -------------------------------------------------

		/// <summary>
		/// A struct defining a column in the HexEditor control
		/// </summary>
		public struct ColumnSetup
		{
			/// <summary>
			/// Definitions for the kind of a column.
			/// </summary>
			public enum ColumnSetupType
			{ 
				/// <summary>
				/// Standard data convert column with different converters.
				/// </summary>
				DataConverterColumn = 0,
				/// <summary>
				/// Column to decode packet data.
				/// </summary>
				PacketDecodeColumn = 1
			};

			/// <summary>
			/// The kind of the column.
			/// </summary>
			public ColumnSetupType Type;
			/// <summary>
			/// Header text of the column.
			/// </summary>
			public string Header;
			/// <summary>
			/// Data conversion settings for the current instance.
			/// </summary>
			public DataConverter[] Converters;

			/// <summary>
			/// Initialize fields of the class.
			/// </summary>
			/// <param name="Header">Header text of the column</param>
			/// <param name="Converters">Convert to Hex, Binary, UnSigned Integer, etc.</param>
			public ColumnSetup(string Header, DataConverter[] Converters)
			{
				// This constructor always creates a data converter column.
				this.Type = ColumnSetupType.DataConverterColumn;
				this.Header = Header;
				this.Converters = Converters;
			}

			/// <summary>
			/// Initialize fields of the class.
			/// </summary>
			/// <param name="Header">Header text of the column</param>
			/// <param name="type">The kind of the column</param>
			public ColumnSetup(string Header, ColumnSetupType type)
			{
				this.Type = type;
				this.Header = Header;
				this.Converters = null;
			}
		}

		/// <summary>
		/// index of the first visible line
		/// </summary>
		int lineOffset = 0;
		/// <summary>
		/// number of bytes per line
		/// </summary>
		private int lineLength = 8;

		public int LineLength
		{
			get
			{
				return lineLength;
			}
			set
			{
				lineLength = value;
				// Changing the line length keeps lineOffset in lines, so the first byte shown
				// moves with the new length.
				updateStringListViewerData();
			}
		}

		/// <summary>
		/// Bytes in the binary
		/// </summary>
		private byte[] data = null;

		/// <summary>
		/// The data to be displayed
		/// </summary>
		[Category("Data"),DescriptionAttribute("The data to be displayed")]
		public byte[] Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
				// New data always starts at the top.
				lineOffset = 0;
				updateStringListViewerData();
			}
		}

		/// <summary>
		/// The data changed event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="byteNumbers">The byte numbers that has been changed by the user</param>
		public delegate void DataChangedHandler(object sender, int[] byteNumbers);

		/// <summary>
		/// Data changed event handler
		/// </summary>
		public event DataChangedHandler DataChangedEvent;

		/// <summary>
		/// Column settings e.g Headers of the columns and data conversion methods
		/// </summary>
		public ColumnSetup[] Columns
		{
			get
			{
				return columns;
			}
			set
			{
				columns = value;
				updateStringListViewers();
				updateStringListViewerData();
			}
		}

		/// <summary>
		/// The viewers of the columns
		/// </summary>
		public BaseViewer[] Viewers
		{
			get
			{
				return viewers;
			}
		}

		/// <summary>
		/// Column settings e.g Headers of the columns and data conversion methods
		/// </summary>
		private ColumnSetup[] columns = new ColumnSetup[]{
															new ColumnSetup("ASCII",new DataConverter[]
															{
																new ASCIIDataConverter()
															}),
														   new ColumnSetup("Data",new DataConverter[] 
															{
																new LittleEndianDWordDataConverter(),
																new BigEndianDWordDataConverter(),
																new HexDataConverter(),
																new BinaryDataConverter()
															}),
														   new ColumnSetup("Address",new DataConverter[] 
															{
																new ByteAddressDataConverter()
															})
														  };

		/// <summary>
		/// the StringListViewers
		/// </summary>
		private BaseViewer[] viewers = null;

		/// <summary>
		/// The StringListViewer that sends mouse events
		/// </summary>
		private BaseViewer activeViewer = null;
		#endregion

		#region constructors -------------------------------------------

		/// <summary>
		/// Default constructor
		/// </summary>
		public HexEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			updateStringListViewers();
		}
		#endregion

		#region methods -------------------------------------------------

		/// <summary>
		/// Goes to a specified byte number, the first byte number is
		/// index 0.
		/// </summary>
		/// <param name="byteNumber">The byte number to go to</param>
		public void Goto(int byteNumber)
		{
			// Offsets past the end are clamped when the view is refreshed.
			lineOffset = byteNumber / lineLength;
			updateStringListViewerData();
		}

		/// <summary>
		/// Finds a byte array in the data. 
		/// </summary>
		/// <param name="searchArray">The byte array to search for</param>
		/// <param name="startAddress"></param>
		/// <returns>The addresss if found, and -1 otherwise</returns>
		public int Find(byte[] searchArray, int startAddress)
		{
			if(searchArray == null || searchArray.Length <= 0 || 
				data == null || data.Length <= 0)
			{
				return -1;
			}

			int i, j;
			for(i = startAddress; i < data.Length; i++)
			{
				// The inner loop stops at the first mismatch or at the end of the data. j reaching
				// the search length means every byte matched, so a match cut short by the end of
				// the data is never reported.
				for(j = 0; j < searchArray.Length && i + j < data.Length && data[i + j] == searchArray[j]; j++);
				if(j >= searchArray.Length)
				{
					Goto(i);

					if(activeViewer != null)
					{
						int[] byteNumbers = new int[searchArray.Length];

						for(int k = 0; k < byteNumbers.Length; k++)
						{
							// Viewers work on the visible slice only, so absolute positions are
							// turned into positions relative to the first shown byte. This
							// subtraction uses lineOffset after Goto, because Goto may have
							// clamped it.
							byteNumbers[k] = i + k - lineOffset * lineLength;
						}

						activeViewer.MarkBytes(byteNumbers);
					}

					return i;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Initializes the layout of the graph.
		/// </summary>
		private void graphInit()
		{
			SuspendLayout();
			mainPanel.SuspendLayout();
			mainPanel.Controls.Clear();
			DockPadding.All = 2;

			vScrollBar = new System.Windows.Forms.VScrollBar();
			// Controls docked left are laid out in order of addition, so the scroll bar comes
			// first and the viewers follow to its right in column order.
			vScrollBar.Dock					 = System.Windows.Forms.DockStyle.Left;
			vScrollBar.ValueChanged         += new System.EventHandler(this.vScrollBar_ValueChanged);
			mainPanel.Controls.Add(vScrollBar);

			//if theres only one viewer its size must change with the mainpanels size, otherwise it
			//must not
			if(viewers != null)
			foreach(BaseViewer viewer in viewers)
			{
				if(viewer is DataConverterViewer)
				{
					DataConverterViewer dcViewer = (DataConverterViewer) viewer;
					dcViewer.Size = new System.Drawing.Size(1, 1);
					dcViewer.Dock = System.Windows.Forms.DockStyle.Left;
					dcViewer.MouseWheel += new MouseEventHandler(MouseWheelHandler);
					mainPanel.Controls.Add(dcViewer);
				}
				else
				{
					if(viewer is PacketDecodeViewer)
					{
						Splitter splitter = new System.Windows.Forms.Splitter();
						splitter.Dock = System.Windows.Forms.DockStyle.Left;
						mainPanel.Controls.Add(splitter);

						PacketDecodeViewer packetDecodeViewer = (PacketDecodeViewer) viewer;
						packetDecodeViewer.Size = new System.Drawing.Size(600, 1);
						// A single packet viewer fills the panel. With several viewers it is
						// docked left with a fixed width so that the splitter can resize it.
						if(viewers.Length == 1)
						{
							packetDecodeViewer.Dock = 
								System.Windows.Forms.DockStyle.Fill;
						}
						else
						{
							packetDecodeViewer.Dock = 
								System.Windows.Forms.DockStyle.Left;
						}
						packetDecodeViewer.MouseWheel += new MouseEventHandler(MouseWheelHandler);
						mainPanel.Controls.Add(packetDecodeViewer);
					}
				}
			} 

			ResumeLayout();
			mainPanel.ResumeLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Updates the data shown by all viewers.
		/// </summary>
		private void updateStringListViewerData()
		{
			updateStringListViewerData(null);
		}

		private void updateStringListViewerData(int[] byteNumbers)
		{
			if(data == null || viewers == null || viewers.Length == 0)
				return;

			int displayableLines = viewers[0].DisplayableLines;
			byte[] shortData = null;
			// Highest first-visible line that still fills the viewers. Example: 100 bytes, 8 per
			// line and 5 displayable lines give 99/8 - 4 = 8, so lines 8 to 12 are shown and line
			// 12 holds bytes 96 to 99. The value is negative when the data fits on one screen, so
			// it is clamped to zero.
			int maxOffset = (data.Length - 1) / lineLength - (displayableLines - 1);
			if(maxOffset < 0)
				maxOffset = 0;
			if(lineOffset > maxOffset)
				lineOffset = maxOffset;
			if(lineOffset < 0)
				lineOffset = 0;
			// When all the data fits into the visible lines it is passed as it is and no scroll
			// bar is needed. Otherwise only the visible window of lineLength * displayableLines
			// bytes is copied.
			if(data.Length < lineLength * displayableLines)
			{
				shortData = data;
				vScrollBar.Visible = false;
			}
			else
			{
				int dataLength = lineLength * displayableLines;
				int dataStart = lineOffset * lineLength;
				if(dataStart > data.Length)
					dataStart = data.Length;

				if(dataStart + dataLength > data.Length)
					dataLength = data.Length - dataStart;

				if(dataLength < 0)
					dataLength = 0;

				shortData = new byte[dataLength];
				Array.Copy(data, dataStart, shortData, 0, dataLength);

				// The handler is detached while the bar is reconfigured so that setting Value does
				// not call vScrollBar_ValueChanged and re-enter this method.
				vScrollBar.ValueChanged -= new System.EventHandler(vScrollBar_ValueChanged);
				vScrollBar.Visible = true;
				vScrollBar.Minimum = 0;
				// Maximum is the index of the last line, and LargeChange is one page, so the
				// highest value the user can reach by dragging is Maximum - LargeChange + 1, which
				// matches maxOffset.
				vScrollBar.Maximum = (data.Length - 1) / lineLength;
				vScrollBar.SmallChange = 1;
				vScrollBar.LargeChange = displayableLines;
				vScrollBar.Value = lineOffset;
				vScrollBar.ValueChanged += new System.EventHandler(vScrollBar_ValueChanged);
			}

			foreach(BaseViewer viewer in viewers)
			{ 
				// When changed byte numbers are given, the viewers receive only the new slice
				// together with the positions that changed, instead of a full relayout with line
				// length and start address.
				if(byteNumbers != null)
				{
					viewer.UpdateData(shortData, byteNumbers);
				}
				else
				{
					viewer.UpdateData(shortData, lineLength, lineOffset * lineLength);
				}
			} 
		}


		/// <summary>
		/// Generates the StringListViewer array viewers
		/// </summary>
		private void updateStringListViewers()
		{
			try
			{
				if(columns == null)
				{
					viewers = null;
				}
				else
				{
					ArrayList viewersList = new ArrayList();

					foreach(ColumnSetup cs in columns)
					{
						if(cs.Type == ColumnSetup.ColumnSetupType.DataConverterColumn)
						{
							// Converters must not be null for a DataConverterColumn, since the
							// loop would throw otherwise.
							foreach(DataConverter dataConverter in cs.Converters)
							{
								dataConverter.DataChangedEvent += new DataConverter.DataChangedHandler(DataChanged);
							}
							DataConverterViewer viewer = new DataConverterViewer(cs.Header, this, cs.Converters);
							viewer.GotFocus += new EventHandler(viewer_GotFocus);
							viewersList.Add(viewer);
						}
						else
						{
							if(cs.Type == ColumnSetup.ColumnSetupType.PacketDecodeColumn)
							{
								PacketDecodeViewer viewer = new PacketDecodeViewer(cs.Header, this);
								viewer.GotFocus += new EventHandler(viewer_GotFocus);
								viewer.DataChangedEvent += new PacketDecodeViewer.DataChangedHandler(DataChanged);
								viewersList.Add(viewer);
							}
						}
					}
					viewers = (BaseViewer[]) viewersList.ToArray(typeof(BaseViewer));
				}
			}
			finally
			{
				// graphInit runs in a finally block, so the panel is rebuilt even when building
				// the viewers throws. With no columns, viewers is null at this point.
				graphInit();
			}
		}

		/// <summary>
		/// Event handler for data conversion setting changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		public void DataConverterChanged(object sender, EventArgs ea)
		{
			updateStringListViewerData();
		}

		/// <summary>
		/// Listener for highlight item changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="byteNumbers"></param>
		public void HighlightItemChanged(object sender, int[] byteNumbers)
		{
			if(viewers == null)
				return;

			foreach(BaseViewer viewer in viewers)
			{
				viewer.HighlightBytes(byteNumbers);
			}
		}

		/// <summary>
		/// Goes to the first position
		/// </summary>
		public void GotoFirstPos()
		{
			Goto(0);
		}

		/// <summary>
		/// goes to the last position
		/// </summary>
		public void GotoLastPos()
		{
			if(viewers == null)
				return;

			// A negative argument for short data is later clamped to zero by
			// updateStringListViewerData.
			Goto(data.Length - lineLength * viewers[0].DisplayableLines);
		}

		/// <summary>
		/// Moves one page up
		/// </summary>
		public void PageUp()
		{
			try
			{
				// Going below Minimum makes the Value setter throw, and in that case the view
				// jumps to the start instead.
				vScrollBar.Value -= viewers[0].DisplayableLines;
			}
			catch(Exception)
			{
				GotoFirstPos();
			}
		}

		/// <summary>
		/// Moves one page down
		/// </summary>
		public void PageDown()
		{
			try
			{
				// The upper bound is the last offset that still fills a page, which keeps the
				// scroll bar at the same limit as maxOffset.
				vScrollBar.Value = Math.Min(vScrollBar.Value + 
					viewers[0].DisplayableLines,
					vScrollBar.Maximum - viewers[0].DisplayableLines + 1);
			}
			catch(Exception)
			{
				GotoLastPos();
			}
		}

		/// <summary>
		/// Moves one line down
		/// </summary>
		public void LineDown()
		{
			try
			{
				vScrollBar.Value = Math.Min(vScrollBar.Value + 1,
					vScrollBar.Maximum - viewers[0].DisplayableLines + 1);
			}
			catch(Exception)
			{
				GotoLastPos();
			}
		}

		/// <summary>
		/// Moves one line up
		/// </summary>
		public void LineUp()
		{
			if(vScrollBar.Value > 0)
				vScrollBar.Value--;
		}

		/// <summary>
		/// Pastes the clipboard in
		/// </summary>
		/// <param name="byteNumber"></param>
		public void PasteFromClipBoard(int byteNumber)
		{
			IDataObject dao = Clipboard.GetDataObject();
			foreach(string s in dao.GetFormats())
			{
				object o = dao.GetData(s);
				Console.WriteLine(o.GetType());
			}

			if(dao.GetFormats().Length == 0)
			{
				return;
			}

			//take only the first element
			object firstElement = dao.GetData(dao.GetFormats()[0]);

			if(byteNumber > data.Length)
				return;

			if(firstElement is MemoryStream)
			{
				MemoryStream ms = (MemoryStream) firstElement;
				byte[] inData = new byte[ms.Length];
				ms.Read(inData, 0, inData.Length);

				// If the first four bytes, read as a DWord, equal the length of the rest, they are
				// taken as a length prefix and dropped. Example: 10 bytes whose first four encode
				// 6 leave 6 bytes to paste.
				if(GlobalFunctions.ByteArrayToDWord(inData, 0, false) == inData.Length - 4)
				{
					byte[] newInData = new byte[inData.Length - 4];
					Array.Copy(inData, 4, newInData, 0, newInData.Length);
					inData = newInData;
				}

				// The paste is cut off at the end of the data, so it never grows the array.
				int copyLength = Math.Min(inData.Length, data.Length - byteNumber);
				Array.Copy(inData,0,data,byteNumber,copyLength);
				updateStringListViewerData();
			}
			else
			{
				if(firstElement is string)
				{
					string record = (string) firstElement;
					char[] chars = record.ToCharArray();
					int j = byteNumber;
					foreach(char c in chars)
					{
						if(j >= data.Length)
							break;
						// Each character is stored as its low byte only, and characters past the
						// end of the data are dropped.
						data[j] = (byte) c;
						j++;
					}
					updateStringListViewerData();
				}
				else
				{
					if(firstElement is Array)
					{
						try
						{
							// An array that does not fit or has an incompatible element type makes
							// Array.Copy throw. The exception is swallowed, so the paste is
							// silently ignored.
							Array.Copy((Array) firstElement,0,data,byteNumber,((Array) firstElement).Length);
							updateStringListViewerData();
						}
						catch(Exception)
						{
						}
					}
				}


			}
		}

		/// <summary>
		/// Refreshes the data shown by the viewers
		/// </summary>
		public void UpdateData()
		{
			updateStringListViewerData();
		}

		/// <summary>
		/// Changes the selected data converter for a given viewer
		/// </summary>
		/// <param name="viewerIndex">The index of the StringListViewer</param>
		/// <param name="dcIndex">The data converter index</param>
		public void ChangeDataConverter(int viewerIndex, int dcIndex)
		{
			DataConverterViewer dcViewer = null;

			if(viewers.Length <= viewerIndex)
				return;

			if(viewers[viewerIndex] is DataConverterViewer)
			{
				dcViewer = (DataConverterViewer) viewers[viewerIndex];

				if(dcViewer.DataConverters.Length <= dcIndex)
					return;
			
				dcViewer.SelectedDC = dcIndex;
			}
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{ 
			mainPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			mainPanel.AutoScroll = true;
			mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			mainPanel.Name = "mainPanel";
			mainPanel.Size = new System.Drawing.Size(504, 376);
			mainPanel.TabIndex = 0;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {mainPanel});
			this.Name = "HexEditor";
			this.Size = new System.Drawing.Size(504, 376);
			this.Resize += new System.EventHandler(this.HexEditor_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		#region event handlers ------------------------------------------

		/// <summary>
		/// Fires when the control is resized
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HexEditor_Resize(object sender, EventArgs e)
		{
			updateStringListViewerData();
		}

		/// <summary>
		/// Listener for vertical scroll bar changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		private void vScrollBar_ValueChanged(object sender, System.EventArgs ea)
		{
			lineOffset = vScrollBar.Value;
			if(lineOffset < 0)
				lineOffset = 0;
			updateStringListViewerData();
		}

		/// <summary>
		/// Mouse wheel event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="me"></param>
		private void MouseWheelHandler(object sender, MouseEventArgs me)
		{
			if(me.Delta > 0)
			{
				if(vScrollBar.Value > 0)
					vScrollBar.Value--;
			}
			else
			{
				if(vScrollBar.Value < vScrollBar.Maximum)
					vScrollBar.Value++;
			}
		}

		/// <summary>
		/// Listener for DataConverter sendign data changed events
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="byteNumbers"></param>
		private void DataChanged(object sender, int[] byteNumbers)
		{
			if(sender is DataConverter)
			{
				DataConverter dc = (DataConverter) sender;

				int dataStart = lineOffset * lineLength;
				if(dataStart > data.Length)
					return;

				if(byteNumbers == null)
					return;

				lock(data)
				{
					foreach(int byteNumber in byteNumbers)
					{
						// byteNumbers hold absolute positions, while the converter's Data holds
						// only the visible slice starting at dataStart, so each index is shifted
						// back by dataStart.
						data[byteNumber] = dc.Data[byteNumber - dataStart];
					}
				}

				if(DataChangedEvent != null)
					DataChangedEvent(this, byteNumbers);

				updateStringListViewerData(byteNumbers);
			}
			else
			{
				if(sender is PacketDecodeViewer)
				{
					PacketDecodeViewer pdv = (PacketDecodeViewer) sender;
					if(data != null)
					{
						lock(data)
						{
							// The whole array is replaced by the viewer's packet data. The lock
							// only covers the old array.
							data = pdv.PacketData;
						}
					}
					else
					{
						data = pdv.PacketData;
					}
					updateStringListViewerData();
				}
			}
		}
		#endregion

		/// <summary>
		/// Handles the GotFocus event of the viewers and remembers the
		/// viewer that got the focus as the active viewer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		private void viewer_GotFocus(object sender, System.EventArgs ea )
		{
			if(sender is BaseViewer)
			{
				// The active viewer is the one Find marks its matches in.
				activeViewer = (BaseViewer) sender;
			}
		}
	}
}

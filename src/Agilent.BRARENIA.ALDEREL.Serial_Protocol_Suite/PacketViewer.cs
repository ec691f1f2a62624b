/*
 * Draws captured protocol packets as a scrollable, printable table, one row per packet with a
 * direction cell and summary columns, and can expand a row into its field tree. Packets, field
 * values, errors and markers come from a ProtocolWrapper attached with SetWrapper; the viewer
 * subscribes to its change events and repaints when they fire. State that differs per protocol
 * layer is kept in seven-element arrays indexed by Layer: first visible row, expansion bits,
 * column widths, summary columns and colours. Mouse and key handlers move CursorPacket, edit
 * selectedPackets and expansion bits, and report changes through AnalyzerControlEvent. GetSettings
 * and SetSettings save and restore the view setup as a Hashtable.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Menus;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{

	/// <summary>
	/// Summary description for PacketViewer.
	/// </summary>
	public partial class PacketViewer : System.Windows.Forms.UserControl, AnalyzerControl
	{
		/// <summary>
		/// Background colour and display name for one packet type; the constructor creates 256
		/// entries per layer, indexed by the packet type byte.
		/// </summary>
		public struct PacketColorType 
		{
			public Color Background;
			public string Name;
		};
		/// <summary>
		/// Screen rectangle of one drawn field and the packet, group and field it belongs to; click
		/// handlers hit-test the entries of FieldPositions against Position to find the field under
		/// the mouse.
		/// </summary>
		public struct FieldPosition
		{
			public uint PacketIdx;
			/// <summary>
			/// Nonzero marks a group entry; MouseDown toggles bit 1&lt;&lt;GroupNr of the packet's
			/// expansion mask when the group's toggle box is hit.
			/// </summary>
			public short GroupNr;
			public short FieldNr;
			public Rectangle Position;
			public string Error;
			public string Name;
			public int Layer;
			public ulong FieldID;
		};
		public delegate void FieldDisplayEventHandler(object sender, FieldDisplayEventArgs e);
		/// <summary>
		/// Passed to FieldDisplayEvent subscribers, who may rewrite FieldValue or FieldError; the
		/// viewer reads those properties back after the call and displays the rewritten text.
		/// </summary>
		public class FieldDisplayEventArgs : System.EventArgs
		{
			string fieldName;
			string val;
			long packetIdx;
			string error;
			public FieldDisplayEventArgs(string fieldName, string val, string error, long packetIdx)
			{
				this.fieldName = fieldName;
				this.val = val;
				this.packetIdx = packetIdx;
				this.error = error;
			}

			public long PacketIdx
			{
				get
				{
					return packetIdx;
				}
			}

			public string FieldName
			{
				get
				{
					return fieldName;
				}
				set
				{
					fieldName = value;
				}
			}
			public string FieldError
			{
				get
				{
					return error;
				}
				set
				{
					error = value;
				}
			}
			public string FieldValue
			{
				get
				{
					return val;
				}
				set
				{
					val = value;
				}
			}

		};

		/// <summary>
		/// Lets the scroll bar rebuild be marshalled onto the UI thread through Invoke or
		/// BeginInvoke when a wrapper event arrives on another thread.
		/// </summary>
		delegate void setVScrollBarMaxDelegate(int val);
		private System.Windows.Forms.ScrollEventHandler PacketViewerScrollEventHandler;
		setVScrollBarMaxDelegate setVScrollBarMax;
		/// <summary>
		/// Replaces VScrollBar with a fresh instance that has the new Maximum, carrying over
		/// position, size and LargeChange and keeping the old value clamped to val. Example: value
		/// 50 and val 30 leave the new bar at 30; value 20 and val 30 leave it at 20.
		/// </summary>
		void _setVScrollBarMax(int val)
		{
			// These are read before the old bar is disposed below, since the new bar must reappear
			// at the same place and size.
			int currentValue = VScrollBar.Value;
			int oldLargeChange = VScrollBar.LargeChange;
			System.Drawing.Size VScrollSize = VScrollBar.Size;
			System.Drawing.Point VScrollLocation = VScrollBar.Location;

			// Due to a known bug in .net 1.1.4322 all ScrollBars within a control have to be deleted when
			// adding or modifing a ScrollBar.
			// For more information, see http://support.microsoft.com/default.aspx?scid=kb;en-us;812927 ,
			// section "RESOLUTION"
			this.Controls.Remove( VScrollBar );
			// The shared handler is detached so that only the live bar raises
			// PacketViewer_VScroll.
			VScrollBar.Scroll -= this.PacketViewerScrollEventHandler;
			VScrollBar.Dispose();
			VScrollBar = new VScrollBar();

			VScrollBar.Minimum = 0;
			VScrollBar.Name = "VScrollBar";
			VScrollBar.TabIndex = 1;
			VScrollBar.Scroll += this.PacketViewerScrollEventHandler;

			// This has to be called last since the ValueChanged event of VScrollBar is called and
			// can only be handled if the other properties are set correctly.
			VScrollBar.Maximum = val;
			// The old position is kept but never set above the new maximum, so a shrinking packet
			// count leaves the bar at its last row.
			if( currentValue >= 0 )
				VScrollBar.Value = Math.Min(val,currentValue);

			VScrollBar.Location = VScrollLocation;
			VScrollBar.Size = VScrollSize;
			VScrollBar.LargeChange = oldLargeChange;
			
			this.Controls.Add( VScrollBar );
		}

		/// <summary>
		/// Index of the packet holding the keyboard cursor in the current layer; also the anchor
		/// that range selection starts from when Shift changes.
		/// </summary>
		uint cursorPacket = 0;
		private uint CursorPacket
		{
			get {return cursorPacket;}
			// Each assignment, even of the same value, scrolls the row into view, raises
			// SetCursorToPacketNr with the packet number (converted from the index) so linked
			// views follow, repaints and takes the focus.
			set
			{
				ScrollToPacket(value);
				cursorPacket = value;
				if(AnalyzerControlEvent != null)
					AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, Wrapper.GetPacketNr(cursorPacket)));
				Invalidate();
				Focus();
			}
		}

		private PacketViewerMode _viewerMode;

		[Category("Behavior")]
		[Description("The mode of the PacketViewer")]
		public PacketViewerMode ViewerMode
		{
			get
			{
				return _viewerMode;
			}
			set
			{
				_viewerMode = value;
			}
		}

		/// <summary>
		/// Zoom applied to row drawing and to mouse coordinates; most handlers divide screen
		/// positions by it.
		/// </summary>
		float scaleFactor;
		public float ScaleFactor
		{
			get
			{
				return scaleFactor;
			}
			set
			{
				// Clamped to 0.25..2, so 3 becomes 2 and 0.1 becomes 0.25. The scroll bars are
				// moved down under the scaled header and shortened by the same amount, keeping
				// their bottom edge fixed: a top moving from 14 to 28 cuts 14 pixels off the
				// height.
				scaleFactor = value;
				if(scaleFactor < 0.25)
					scaleFactor = 0.25f;
				if(scaleFactor > 2)
					scaleFactor = 2;
				int oldTop = VScrollBar.Top;
				VScrollBar.Top = (int)((HeaderFont.Height + 1 + ClientRectangle.Y) * scaleFactor);
				VScrollBar.Height -= VScrollBar.Top-oldTop;
				VPixelScrollBar.Top = VScrollBar.Top;
				VPixelScrollBar.Height = VScrollBar.Height;
				Invalidate(false);
			}
		}

		public PacketViewer()
		{
			// One-shot one-second timer; SynchronizingObject makes Elapsed run on the UI thread.
			// DataChangedEventHandler restarts it on each change, so a burst of changes gives one
			// repaint a second after the last one.
			InvalidateTimer = new System.Timers.Timer(1000);
			InvalidateTimer.AutoReset = false;
			InvalidateTimer.SynchronizingObject = this;
			InvalidateTimer.Stop();
			InvalidateTimer.Elapsed+=new System.Timers.ElapsedEventHandler(InvalidateTimer_Elapsed);
			// Must be created before InitializeComponent, which attaches this handler to
			// VScrollBar; a null handler there would leave the bar without a scroll callback.
			PacketViewerScrollEventHandler = new System.Windows.Forms.ScrollEventHandler(this.PacketViewer_VScroll);
			setVScrollBarMax = new setVScrollBarMaxDelegate(_setVScrollBarMax);
			
			ControlKeyPressed = false;
			ShiftKeyPressed = false;
	
			hiddenFields = new ArrayList();
			// PreprocessPacket skips fields whose names are in this list, so "Reserved" fields are
			// hidden until unhidden from the menu.
			hiddenFields.Add("Reserved");

			scaleFactor = 1;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// UserPaint with AllPaintingInWmPaint and DoubleBuffer makes the control draw itself
			// into an off-screen buffer, which avoids flicker on the frequent Invalidate calls.
			SetStyle(ControlStyles.UserMouse | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			// Not a focus container: Mono's ContainerControl passes its focus on to the child it last
			// activated, so after a click on a scroll bar the viewer never held the focus (nor saw
			// Shift and Ctrl) again.
			SetStyle(ControlStyles.ContainerControl, false);

			// Bitmaps, not Metafiles: libgdiplus (Mono) records nothing drawn into a Metafile.
			RightArrows = new Image[2];
			LeftArrows = new Image[2];
			RightLeftArrows = new Image[2];

			// A device context of the control is taken and released around each image; the arrows
			// themselves are painted into the bitmaps through Graphics.FromImage.
			Graphics metaGraph = this.CreateGraphics();
			IntPtr metaHdc = metaGraph.GetHdc();
			RightArrows = new Image[2];
			// All arrow images are 27 by 13; index 0 is drawn in black and index 1 in white, and
			// DrawRow picks index 1 when the packet colour is dark. This one is a filled polygon
			// in the right part of the bitmap, x 14 to 26.
			RightArrows[0] = new Bitmap(27, 13);
			
			Graphics g = System.Drawing.Graphics.FromImage(RightArrows[0]);
			Point[] points = {new Point(18, 0),new Point(22, 0),new Point(22,6),new Point(26,6),
								 new Point(20,12),new Point(14,6),new Point(18,6)};
			g.FillPolygon(System.Drawing.Brushes.Black, points);
			g.Dispose();

			metaGraph.ReleaseHdc(metaHdc);
			metaHdc = metaGraph.GetHdc();
			RightArrows[1] = new Bitmap(27, 13);
			
			g = System.Drawing.Graphics.FromImage(RightArrows[1]);
			Point[] points2 = {new Point(18, 0),new Point(22, 0),new Point(22,6),new Point(26,6),
								 new Point(20,12),new Point(14,6),new Point(18,6)};
			g.FillPolygon(System.Drawing.Brushes.White, points2);
			g.Dispose();
			
			metaGraph.ReleaseHdc(metaHdc);
			metaHdc = metaGraph.GetHdc();
			// An outlined arrow in the left part of the bitmap, x 0 to 12, so it does not overlap
			// the filled one.
			LeftArrows[0] = new Bitmap(27, 13);
			g = System.Drawing.Graphics.FromImage(LeftArrows[0]);

			g.DrawLine(Pens.Black,6, 0, 12, 6);
			g.DrawLine(Pens.Black,12, 6, 8, 6);
			g.DrawLine(Pens.Black,8, 6, 8, 12);
			g.DrawLine(Pens.Black,8, 12, 4, 12);
			g.DrawLine(Pens.Black,4, 12, 4, 6);
			g.DrawLine(Pens.Black,4, 6, 0, 6);
			g.DrawLine(Pens.Black,0, 6, 6, 0);
			g.Dispose();
				
			metaGraph.ReleaseHdc(metaHdc);
			metaHdc = metaGraph.GetHdc();
			LeftArrows[1] = new Bitmap(27, 13);
			g = System.Drawing.Graphics.FromImage(LeftArrows[1]);
			
			g.DrawLine(Pens.White,6, 0, 12, 6);
			g.DrawLine(Pens.White,12, 6, 8, 6);
			g.DrawLine(Pens.White,8, 6, 8, 12);
			g.DrawLine(Pens.White,8, 12, 4, 12);
			g.DrawLine(Pens.White,4, 12, 4, 6);
			g.DrawLine(Pens.White,4, 6, 0, 6);
			g.DrawLine(Pens.White,0, 6, 6, 0);
			g.Dispose();
			
			metaGraph.ReleaseHdc(metaHdc);
			metaHdc = metaGraph.GetHdc();
			// Both arrows stacked in one image; DrawRow uses it when the direction is neither
			// downstream nor upstream.
			RightLeftArrows[0] = new Bitmap(27, 13);
			g = System.Drawing.Graphics.FromImage(RightLeftArrows[0]);
			g.DrawImage(this.RightArrows[0],0,0);
			g.DrawImage(this.LeftArrows[0],0,0);
			g.Dispose();
			
			metaGraph.ReleaseHdc(metaHdc);
			metaHdc = metaGraph.GetHdc();
			RightLeftArrows[1] = new Bitmap(27, 13);
			g = System.Drawing.Graphics.FromImage(RightLeftArrows[1]);
			g.DrawImage(this.RightArrows[0],0,0);
			g.DrawImage(this.LeftArrows[0],0,0);
			g.Dispose();
		
			metaGraph.ReleaseHdc(metaHdc);

			// All fonts are 8-point generic sans-serif; their heights are cached because row
			// layout and hit testing use them on every paint and mouse event.
			HeaderFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			FieldFont = new Font(FontFamily.GenericSansSerif, 8);
			NameFont = new Font(FontFamily.GenericSansSerif, 8);
			ValueFont = new Font(FontFamily.GenericSansSerif, 8);
			DescriptionFont = new Font(FontFamily.GenericSansSerif, 8);
			
			HeaderHeight=HeaderFont.Height;
			FieldHeight=FieldFont.Height;
			NameHeight=NameFont.Height;
			// Value and description share a line, so the taller of the two fonts sets the height.
			ValueHeight=Math.Max(DescriptionFont.Height,ValueFont.Height);
						
			FieldPositions = new ArrayList();
			LineFeed = false;

			Wrapper = null;
			Layer = 0;

			FieldDragging = null;
			// Seven slots, one per protocol layer; every per-layer array below uses this count and
			// Layer indexes them.
			MaxPacketWidth=new int[7];
			FirstPacket=new uint[7];
			NumOfDisplayedPackets = new uint[7];
			ColWidths = new SafeHash[7];
			PacketExpansionStatus = new SafeHash[7];
			packetColors=new PacketColorType[7][];
			FieldBrushes=new Brush[7][];
			SummaryFields = new string[7][];

			for(Layer = 0; Layer < 7; Layer++)
			{
				SummaryFields[Layer] = new string[0];
				FirstPacket[Layer] = 0;
				NumOfDisplayedPackets[Layer]=0;
				// One table per layer: column widths keyed by field name, and expansion bit masks
				// keyed by packet index.
				ColWidths[Layer] = new SafeHash(0);
				PacketExpansionStatus[Layer] = new SafeHash((ushort)0);
				// 256 colours per layer, one per packet type byte; entries 0 to 22 are fixed and
				// the rest form a grey ramp of 256-k, so entry 23 is (233,233,233) and entry 255
				// is (1,1,1).
				packetColors[Layer]=new PacketColorType[256];
				packetColors[Layer][0].Background=Color.FromArgb(  0, 133, 213);
				packetColors[Layer][1].Background=Color.FromArgb( 21, 168, 255);
				packetColors[Layer][2].Background=Color.FromArgb(255, 186,   0);
				packetColors[Layer][3].Background=Color.FromArgb(255, 203,  64);
				packetColors[Layer][4].Background=Color.FromArgb(  4, 181, 176);
				packetColors[Layer][5].Background=Color.FromArgb(  4, 223, 218);
				packetColors[Layer][6].Background=Color.FromArgb(226, 236,  45);
				packetColors[Layer][7].Background=Color.FromArgb(126, 172,  40);
				packetColors[Layer][8].Background=Color.FromArgb(177, 152,  33);
				packetColors[Layer][9].Background=Color.White;
				packetColors[Layer][10].Background=Color.FromArgb(244, 136, 244);
				packetColors[Layer][11].Background=Color.FromArgb(248, 175, 248);
				
				packetColors[Layer][12].Background=Color.FromArgb(121, 253, 145);
				packetColors[Layer][13].Background=Color.FromArgb(129, 237, 237);
				packetColors[Layer][14].Background=Color.FromArgb(177, 194, 222);
				packetColors[Layer][15].Background=Color.FromArgb(218, 189,  52);

				packetColors[Layer][16].Background=Color.White;

				packetColors[Layer][17].Background=Color.FromArgb(166, 166, 166);
				packetColors[Layer][18].Background=Color.FromArgb(133, 133, 133);
				packetColors[Layer][19].Background=Color.FromArgb(192, 192, 192);
				packetColors[Layer][20].Background=Color.FromArgb(223, 223, 223);

				packetColors[Layer][21].Background=Color.FromArgb(166, 166, 166);
				packetColors[Layer][22].Background=Color.FromArgb(240, 240, 240);

				for(int k = 23; k < 256; k++)
				{
					packetColors[Layer][k].Background=Color.FromArgb(256-k,256-k,256-k);
				}
				for(int k = 0; k < 256; k++)
				{
					// Names default to the type number; SetWrapper replaces them with the
					// wrapper's packet type names.
					packetColors[Layer][k].Name = k.ToString();
				}
				// This loop runs inside the layer loop, so layers not yet filled are skipped by
				// the null check and filled layers get their brushes rebuilt on each later pass;
				// after the last pass every layer has one SolidBrush per colour.
				for(int k = 0; k < 7; k++)
				{
					if (packetColors[k]!=null)
					{
						FieldBrushes[k]=new Brush[packetColors[k].Length];
						for(int j=0; j<packetColors[k].Length; j++)
						{
							FieldBrushes[k][j]=new SolidBrush(packetColors[k][j].Background);
						}
					}
				}
			}
			// The layer loop used the Layer field as its counter, so it is reset to the first
			// layer here.
			Layer = 0;
			// A single entry, the header bottom, until the first Resize sizes the array for the
			// visible rows.
			FieldStart = new int[]{HeaderFont.Height+3};
			StartX=0;
		}

		/// <summary>
		/// Same setup as the parameterless constructor, then the mode is stored.
		/// </summary>
		public PacketViewer(PacketViewerMode mode) : this()
		{
			ViewerMode = mode;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.KeyDown+=new KeyEventHandler(this.KeyPressHandler);
			this.KeyUp+=new KeyEventHandler(this.KeyPressHandler);

			this.components = new System.ComponentModel.Container();
			this.VScrollBar = new System.Windows.Forms.VScrollBar();
			this.VPixelScrollBar = new System.Windows.Forms.VScrollBar();
			this.HScrollBar = new System.Windows.Forms.HScrollBar();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			popupMenu1 = new PopupMenu();
			popupMenu1.AllowLayered = false;
			this.SuspendLayout();
			//
			// VScrollBar
			//
			this.VScrollBar.LargeChange = 1;
			this.VScrollBar.Maximum = 0;
			this.VScrollBar.Name = "VScrollBar";
			this.VScrollBar.TabIndex = 1;
			this.VScrollBar.Scroll += this.PacketViewerScrollEventHandler;
			//
			// VPixelScrollBar
			//
			this.VPixelScrollBar.LargeChange = 10;
			this.VPixelScrollBar.Maximum = 0;
			this.VPixelScrollBar.Name = "VPixelScrollBar";
			this.VPixelScrollBar.Visible = false;
			this.VPixelScrollBar.Scroll += new ScrollEventHandler(this.PacketViewer_VPixelScroll);
			//
			// HScrollBar
			//
			this.HScrollBar.Cursor = System.Windows.Forms.Cursors.Default;
			this.HScrollBar.Name = "HScrollBar";
			this.HScrollBar.TabIndex = 0;
			this.HScrollBar.Scroll += new ScrollEventHandler(this.PacketViewer_HScroll);
			//
			// PacketViewer
			//
			this.Controls.AddRange(new System.Windows.Forms.Control[] {HScrollBar,VScrollBar,VPixelScrollBar});
			this.Name = "PacketViewer";

			this.toolTip.SetToolTip(this, "");
			this.Resize+=new EventHandler(this.PacketViewer_Resize);
			this.MouseUp+=new MouseEventHandler(this.PacketViewer_MouseUp);
			this.DoubleClick+=new EventHandler(this.PacketViewer_DoubleClick);
			this.MouseMove+=new MouseEventHandler(this.PacketViewer_MouseMove);
			this.MouseWheel+=new MouseEventHandler(this.PacketViewer_MouseWheel);
			this.MouseDown+=new MouseEventHandler(this.PacketViewer_MouseDown);

			this.GotFocus+=new EventHandler(this.PacketViewer_ForceRepaint);
			this.LostFocus+=new EventHandler(this.PacketViewer_LostFocus);
			
			this.ResumeLayout(false);

		}

		#endregion

		public delegate void FieldClickHandler(Object sender, FieldPosition fp);
		public event FieldClickHandler FieldClick;
		public event FieldClickHandler FieldDoubleClick;
		public delegate void DirectionClickHandler(Object sender, uint packetIdx);
		public event DirectionClickHandler DirectionClick;

		/// <summary>
		/// Scrolls only when the packet lies outside the visible window. A packet above it becomes
		/// the top row; a packet at or below the end moves the window so that the top is the packet
		/// minus the visible count, e.g. 20 rows shown from 100 and target 125 gives a top of 105.
		/// Only the downward case records the target in SetCursorsLastPacket.
		/// </summary>
		public void ScrollToPacket(uint firstPacket)
		{
			SetCursorsLastPacket=uint.MaxValue;
			if(Wrapper != null && firstPacket >= 0 && firstPacket < NumberOfPackets)
			{
				if(firstPacket < FirstPacket[Layer])
				{
					FirstPacket[Layer] = firstPacket;
					try
					{
						// Setting Value outside the bar's range throws; the exception is swallowed
						// and FirstPacket already holds the new top.
						VScrollBar.Value = (int)firstPacket;
					}
					catch(Exception e){e=e;}
					Invalidate(false);
				}
				else if(firstPacket >= FirstPacket[Layer]+NumOfDisplayedPackets[Layer])
				{
					SetCursorsLastPacket=firstPacket;
					FirstPacket[Layer] = firstPacket-NumOfDisplayedPackets[Layer];
					try
					{
						VScrollBar.Value = (int)FirstPacket[Layer];
					}
					catch(Exception e){e=e;}
					Invalidate(false);
				}
			}
		}

		/// <summary>
		/// Fetches the packet tree of the given layer from the wrapper and collects every error
		/// text in it.
		/// </summary>
		public virtual string GetAllErrors(uint packetIdx, int level)
		{
			DataTransport Data = Wrapper.GetPacket(packetIdx, level);
			return GetAllErrors(Data, packetIdx);
		}

		/// <summary>
		/// Walks the tree depth-first. Each named node is offered to FieldDisplayEvent first, which
		/// may replace its error, and the result is written back into the node. A node with an
		/// error adds "Name:\nError", and the children's texts follow with no separator. An empty
		/// result means no errors, which SearchNextError, SearchPreviousError and DrawRow rely on.
		/// </summary>
		string GetAllErrors(DataTransport Data, uint packetIdx)
		{
			if(Data == null)
				return "";
			string retVal = "";
			if(FieldDisplayEvent != null && Data.Name != null)
			{
				FieldDisplayEventArgs args = new FieldDisplayEventArgs(Data.Name, Data.Value, Data.Error, packetIdx);
				FieldDisplayEvent(this, args);
				Data.Error = args.FieldError;
			}
			if(Data.Error != "" && Data.Error != null)
			{
				retVal = Data.Name + ":\n" + Data.Error;
			}
			if(Data.ChildElems != null)
			{
				foreach(DataTransport child in Data.ChildElems)
				{
					retVal += GetAllErrors(child, packetIdx);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Scans forward from the row after the cursor; on a hit the cursor moves there and only
		/// that packet is selected, otherwise a message box reports the end. SendEvent runs it on a
		/// worker thread.
		/// </summary>
		public void SearchNextError()
		{
			if(Wrapper == null)
				return;
			uint idx = CursorPacket + 1;
			for(; idx < NumberOfPackets && GetAllErrors(idx, Layer) == ""; idx++)
				;
			
			if(idx < NumberOfPackets)
			{
				CursorPacket = idx;
				selectedPackets.Clear();
				selectedPackets.Add(idx);
			}
			else
				MessageBox.Show(ParentForm, "No more errors found", "Unable to proceed", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public void SearchPreviousError()
		{
			if(Wrapper == null)
				return;
			// From cursor 0 the unsigned subtraction wraps to uint.MaxValue, which skips the scan
			// and shows the message; otherwise the scan stops at a packet with errors or wraps
			// past 0 to uint.MaxValue.
			uint idx = CursorPacket - 1;
			if(idx != uint.MaxValue)
				for(; idx != uint.MaxValue && GetAllErrors(idx, Layer) == "" ; idx--)
					;

			if(idx < uint.MaxValue)
			{
				CursorPacket = idx;
				selectedPackets.Clear();
				selectedPackets.Add(idx);
			}
			else
				MessageBox.Show(ParentForm, "No previous errors found", "Unable to proceed", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The packet ScrollToPacket last brought into view from below, or uint.MaxValue after any
		/// other scroll.
		/// </summary>
		uint SetCursorsLastPacket=uint.MaxValue;
		byte SetCursorsLastPacketDirection=0;

		uint separatorBeforeIdx = uint.MaxValue;

		System.Timers.Timer InvalidateTimer;
		private void InvalidateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			Invalidate(false);
		}

		private void Wrapper_MarkerChangedEvent(object sender, EventArgs e)
		{
			Invalidate(false);
		}

		/// <summary>
		/// Only changes in the visible range, end row included, or the all-packets value
		/// uint.MaxValue cause a repaint; restarting the timer merges a burst of changes into one
		/// delayed repaint.
		/// </summary>
		private void DataChangedEventHandler(object sender, uint packetIdx)
		{
			if((packetIdx >= FirstPacket[Layer] && packetIdx <= FirstPacket[Layer]+NumOfDisplayedPackets[Layer]) || packetIdx == uint.MaxValue)
			{
				InvalidateTimer.Stop();
				InvalidateTimer.Start();
			}
		}

		/// <summary>
		/// Anchor of Shift range selection; KeyPressHandler sets it to the cursor whenever the
		/// Shift state changes.
		/// </summary>
		uint CursorOnShiftPressed = 0;

		/// <summary>
		/// Set by MouseDown when a click changed the selection and cleared on every press.
		/// </summary>
		bool selectionAlreadyHandled = false; 

		bool dragInProgress = false;

		/// <summary>
		/// Attaches a wrapper, or detaches with null. Handlers of the old wrapper are removed with
		/// new delegate instances, which works because delegates compare by target and method.
		/// Every layer then gets a first row of 0, cleared expansion state and the wrapper's packet
		/// type names; layers that already have summary columns, such as ones restored by
		/// SetSettings, keep them. The selection is replaced and the vertical bar resized to the
		/// packet count.
		/// </summary>
		public void SetWrapper(ProtocolWrapper wrapper)
		{
			if (Wrapper != null)
			{
				Wrapper.DataChangedEvent-=new ProtocolWrapper.DataChangedEventHandler(this.DataChangedEventHandler);
				Wrapper.MarkerChangedEvent -= new ProtocolWrapper.MarkerChangedEventHandler(Wrapper_MarkerChangedEvent);
				Wrapper.ParsingCompleteEvent-=new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingCompleteHandler);
				Wrapper.NumberOfPacketsChanged-=new ProtocolWrapper.NumberOfPacketsChangedHandler(this.NumberOfPacketsChangedHandler);
				Wrapper.NewProtocolUsedEvent-=new ProtocolWrapper.NewProtocolUsedEventHandler(this.NewProtocolEvent);
			}
			if (wrapper != null)
			{
				// NumberOfPackets and Wrapper are set before the layer loop because the
				// CursorPacket setter scrolls against them and calls Wrapper.GetPacketNr.
				NumberOfPackets = wrapper.NumberOfPackets(Layer);
				wrapper.DataChangedEvent+=new ProtocolWrapper.DataChangedEventHandler(this.DataChangedEventHandler);
				selectedPackets = new System.Collections.ArrayList();
				Wrapper = wrapper;
				Wrapper.MarkerChangedEvent += new ProtocolWrapper.MarkerChangedEventHandler(Wrapper_MarkerChangedEvent);
				Wrapper.ParsingCompleteEvent+=new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingCompleteHandler);
				Wrapper.NumberOfPacketsChanged+=new ProtocolWrapper.NumberOfPacketsChangedHandler(this.NumberOfPacketsChangedHandler);
				Wrapper.NewProtocolUsedEvent+=new ProtocolWrapper.NewProtocolUsedEventHandler(this.NewProtocolEvent);
				FieldDragging = null;
				for(int j = 0; j < 7; j++)
				{
					FirstPacket[j] = 0;
					CursorPacket = 0;
					if(SummaryFields[j].Length == 0)
					{
						ArrayList tmp = new ArrayList();
						
						tmp.AddRange(SummaryFields[j]);
						// Global field names are appended without duplicates to form the default
						// columns.
						foreach(string fieldName in Wrapper.GetGlobalFieldNames(j))
							if(!tmp.Contains(fieldName))
								tmp.Add(fieldName);
						SummaryFields[j] = new string[tmp.Count];
						tmp.CopyTo(SummaryFields[j]);
						if(AnalyzerControlEvent != null)
							AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+j));
					}
					PacketExpansionStatus[j]=new SafeHash((ushort)0);
					for(int i = 0; i < 256; i++)
						packetColors[j][i].Name = Wrapper.GetPacketTypeName((byte)i, j);
				}
				VScrollBar.Minimum = 0;
				VScrollBar.Value=0;
				// When called off the UI thread, the scroll bar rebuild is posted there without
				// waiting; (int)NumberOfPackets-1 is the last packet index.
				if ( this.InvokeRequired )
					this.BeginInvoke( this.setVScrollBarMax, new object[]{(int)NumberOfPackets-1} );
				else
					this.setVScrollBarMax( (int)NumberOfPackets-1 );
			}
			else
			{
				// detached: back to the state before the first wrapper
				Wrapper = null;
				NumberOfPackets = 0;
				VScrollBar.Minimum = 0;
				if ( this.InvokeRequired )
					this.BeginInvoke( this.setVScrollBarMax, new object[]{0} );
				else
					this.setVScrollBarMax( 0 );
			}
			StartX=0;
			Invalidate(false);
		}

		/// <summary>
		/// With a wrapper, every layer's columns are replaced by the wrapper's global field names,
		/// overwriting any custom columns, and a ConfigurationChanged event is raised per layer;
		/// without one only cursor and first row are reset.
		/// </summary>
		public void Reset()
		{
			for(int j = 0; j < 7; j++)
			{
				if (Wrapper != null)
				{
					FirstPacket[j] = 0;
					CursorPacket = 0;
					SummaryFields[j]=Wrapper.GetGlobalFieldNames(j);
					if(AnalyzerControlEvent != null)
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+j));
				}
				else
				{
					CursorPacket=0;
					FirstPacket[j]=0;
				}
			}
		}
		/// <summary>
		/// Switches the displayed layer, restoring that layer's own scroll position. The bar is
		/// first rebuilt with the saved top row as its maximum so Value can be set to it, then
		/// rebuilt with the real maximum, which keeps that value. Invoke waits for each step, so
		/// the three run in this order.
		/// </summary>
		public void SetLayer(int layer)
		{
			Layer = layer;
			if (Wrapper == null)
				return;
			FieldDragging = null;
			StartX=0;
			VScrollBar.Minimum = 0;
			NumberOfPackets = Wrapper.NumberOfPackets(Layer);
			if( this.InvokeRequired )
			{
				Invoke( setVScrollBarMax, new object[]{(int)FirstPacket[Layer]});
				VScrollBar.Value = (int)FirstPacket[Layer];
				Invoke( setVScrollBarMax, new object[]{(int)NumberOfPackets-1});
			}
			else
			{
				setVScrollBarMax((int)FirstPacket[Layer]);
				VScrollBar.Value = (int)FirstPacket[Layer];
				setVScrollBarMax( (int)NumberOfPackets-1);
			}
			Invalidate(false);
		}

		bool LineFeed;
		
		/// <summary>
		/// Changing the wrap mode resets horizontal scrolling to the left edge and reports
		/// ConfigurationChanged; setting the current value again does nothing.
		/// </summary>
		public bool LineWrap
		{
			get
			{
				return LineFeed;
			}
			set
			{
				if(value != LineFeed)
				{
					LineFeed = value;
					StartX = 0;
					try
					{
						HScrollBar.Value = 0;
					}
					catch(Exception e){e=e;}
					if(AnalyzerControlEvent != null)
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"LineWrap"));
					Invalidate(false);
				}
			}
		}

		/// <summary>
		/// Bit 0 of a packet's expansion mask marks the row as open; higher bits hold group states,
		/// which are kept. CloseAllPackets clears bit 0 with 0xFFFE, so reopened packets show their
		/// groups as they were left.
		/// </summary>
		public void OpenAllPackets()
		{
			for(long i = 0; i < NumberOfPackets; i++)
				PacketExpansionStatus[Layer][i]=(ushort)((ushort)PacketExpansionStatus[Layer][i]|1);

			Invalidate(false);
		}

		/// <summary>
		/// Indices outside 0..NumberOfPackets-1 are ignored.
		/// </summary>
		public void OpenPackets(long[] idxs)
		{
			for(long idx = 0; idx < idxs.Length; idx++)
				if( idxs[idx] >= 0 && idxs[idx] < NumberOfPackets)
					PacketExpansionStatus[Layer][idxs[idx]]=(ushort)((ushort)PacketExpansionStatus[Layer][idxs[idx]]|1);

			Invalidate(false);
		}

		public void CloseAllPackets()
		{
			for(long i = 0; i < NumberOfPackets; i++)
				PacketExpansionStatus[Layer][i]=(ushort)((ushort)PacketExpansionStatus[Layer][i]&0xFFFE);

			Invalidate(false);
		}

		/// <summary>
		/// Fills packetWidths with a width per column: the header title plus 10 pixels, widened to
		/// the widest value among packets firstPacket..lastPacket of the given layer. Columns
		/// already present in packetWidths keep their width and are not measured; "Dir." is set
		/// each time, and is 0 in ExerciserMode where no direction column is drawn.
		/// </summary>
		void CalculateFieldWidths(Graphics g, int layer, uint firstPacket, uint lastPacket, Hashtable packetWidths)
		{
			ArrayList tmpFields = new ArrayList();
			foreach(string Field in SummaryFields[Layer])
			{
				if(!packetWidths.ContainsKey(Field))
					tmpFields.Add(Field);
			}
			if(ViewerMode != PacketViewerMode.ExerciserMode)
				packetWidths["Dir."]=(int)g.MeasureString("Dir.", HeaderFont).Width+10;
			else
				packetWidths["Dir."]=0;
			foreach(string Field in tmpFields)
				packetWidths[Field]=(int)g.MeasureString(Field, HeaderFont).Width+10;

			if(Wrapper != null)
				for(uint idx = firstPacket; idx < Wrapper.NumberOfPackets(layer) && idx <= lastPacket; idx++)
				{
					string[] tmpFieldNames = new string[tmpFields.Count];
					tmpFields.CopyTo(tmpFieldNames);
					// The returned values line up by position with tmpFieldNames, so index i of
					// both belongs to the same column.
					string [] fieldValues = Wrapper.GetFieldValues(idx, layer, tmpFieldNames);
					for(int i = 0; i < tmpFieldNames.Length; i++)
						packetWidths[tmpFieldNames[i]]=System.Math.Max( (int)packetWidths[tmpFieldNames[i]], (int)g.MeasureString(fieldValues[i], FieldFont).Width);
				}
		}
		uint FirstPacketToPrint;
		uint LastPacketToPrint;
		/// <summary>
		/// Print advances FirstPacketToPrint after each page, so this must be called before the
		/// first page.
		/// </summary>
		public void SetPrintRange(uint firstPacket, uint lastPacket)
		{
			FirstPacketToPrint = firstPacket;
			LastPacketToPrint = lastPacket;
		}
		
		/// <summary>
		/// Prints one page and returns true while packets of the range remain, so the caller keeps
		/// requesting pages. Horizontal scrolling is set to 0 during the page and restored after.
		/// The header is drawn unscaled; rows are drawn under a vertical-only scale, so their y
		/// values are divided by scaleFactor first. Example: scale 0.5, startY 100, header 19: y
		/// becomes 119/0.5 = 238, which the transform puts back at 119.
		/// </summary>
		public bool Print(Graphics graph, int x, int startY, int width, int height, PacketExpansionType pExpansion)
		{
			int tmpStartX = StartX;
			StartX = 0;
			if(Wrapper == null)
				return false;
			Hashtable FieldWidths = new Hashtable();

			CalculateFieldWidths(graph, Layer, FirstPacketToPrint, LastPacketToPrint, FieldWidths);

			int headerHeight = this.DrawHeader(graph, FieldWidths, x, x, startY, width, height);
			if(headerHeight == -1)
				return false;
			int y = startY  + headerHeight;
			y = (int)(y/scaleFactor);
			height = (int)(height/scaleFactor);
			startY = (int)(startY/scaleFactor);
			graph.ScaleTransform(1, scaleFactor);
			int oldY = y;
			uint i;
			// Stops at the end of the range, at the last packet, or once a row starts past the
			// page bottom.
			for(i = FirstPacketToPrint; i < NumberOfPackets && i <= LastPacketToPrint && y < height+startY; i++)
			{
				oldY = y;
				y += DrawRow(graph, FieldWidths, x, x, y, width, i, Brushes.White, pExpansion, false, true, false, true); 
			}
			// The last row ran past the bottom: it is painted over in white and i steps back so
			// the next page starts with that row.
			if(y >= height+startY)
			{
				graph.FillRectangle(Brushes.White, 0, oldY-1, width*2, y-oldY + 1);
				i--;
			}

			FirstPacketToPrint = i;
			StartX = tmpStartX;
			return (FirstPacketToPrint <= LastPacketToPrint && FirstPacketToPrint < NumberOfPackets);
		}

		/// <summary>
		/// Draws the column titles left to right, "Dir." first unless in ExerciserMode, with a
		/// vertical line before each column and after the last and a rule under the whole header.
		/// Returns the header height plus a 3-pixel gap divided by the zoom: at scale 0.5 and
		/// height 13 that is 13 + 6 = 19.
		/// </summary>
		int DrawHeader(Graphics Graphic, Hashtable FieldWidths, int startX, int x, int y, int width, int height)
		{
			int tmpx = x;
			int i;
			int tmpidx;
			string [] tmpFields;
			if(ViewerMode != PacketViewerMode.ExerciserMode)
			{
				tmpFields = new string[SummaryFields[Layer].Length+1];
				tmpFields[0]="Dir.";
				tmpidx = 1;
			}
			else
			{
				tmpFields = new string[SummaryFields[Layer].Length];
				tmpidx = 0;
			}
			if(Wrapper != null)
				SummaryFields[Layer].CopyTo(tmpFields, tmpidx);
			else
				for(int j = tmpidx; j < tmpFields.Length; j++)
					tmpFields[j] = "";
			for(i = 0; i < tmpFields.Length; i++)
			{
				Graphic.DrawString(tmpFields[i], HeaderFont, Brushes.Black, new Rectangle(x, y, (int)FieldWidths[tmpFields[i]], HeaderHeight));
				Graphic.DrawLine(Pens.Black, x, y, x, HeaderHeight+y);
				x += (int)FieldWidths[tmpFields[i]];
			}
			Graphic.DrawLine(Pens.Black, x, y, x, HeaderHeight+y);
			Graphic.DrawLine(Pens.Black, startX, HeaderHeight+y, tmpx+width+StartX, HeaderHeight+y);
			
			return (int)(HeaderHeight + 3/scaleFactor);
		}

		/// <summary>
		/// Values of one packet collected before its row is drawn.
		/// </summary>
		struct FieldBuffer
		{
			public string[] FieldValues;
			public int Type;
			public string Error;
			public uint PacketIdx;
			public long PacketNr;
			public ProtocolInterface.Direction Direction;
		};
		/// <summary>
		/// Draws one packet row at y and returns the pixels it used, including a 3-pixel gap. It
		/// colours the row by packet type, picks the background from error and selection state,
		/// draws marker and expand box on screen only, then the direction cell and summary cells,
		/// and if the row is open the field tree below it.
		/// </summary>
		int DrawRow(Graphics graphic, Hashtable FieldWidths, int startX, int x, int y, int width, uint packetIdx, Brush background, PacketExpansionType pExpansion, bool editMode, bool printMode, bool drawSelection, bool lineWrap)
		{
			int xStart=x;
			int yStart = y;

			FieldBuffer fb;
			fb.PacketIdx=packetIdx;
			fb.PacketNr = Wrapper.GetPacketNr(packetIdx);
			fb.Type = Wrapper.GetPacketType(packetIdx, Layer);
			fb.Direction = Wrapper.GetDirection(packetIdx, Layer);
			fb.FieldValues = Wrapper.GetFieldValues(packetIdx, Layer, SummaryFields[Layer]);
			fb.Error=GetAllErrors(packetIdx, Layer);
			// Subscribers may rewrite each summary value before display; the error passed to them
			// is empty.
			if(FieldDisplayEvent != null)
			{
				fb.FieldValues = Wrapper.GetFieldValues(packetIdx, Layer, SummaryFields[Layer]);
				for(int j = 0; j < fb.FieldValues.Length; j++)
				{
					FieldDisplayEventArgs args = new FieldDisplayEventArgs(SummaryFields[Layer][j], fb.FieldValues[j], "", packetIdx);
					FieldDisplayEvent(this, args);
					fb.FieldValues[j] = args.FieldValue;
				}
			}
			// The brush is chosen by packet type modulo 255, so type 300 uses colour 45.
			Brush packetTypeBrush = FieldBrushes[Layer][(fb.Type)%255];
			Brush SummaryFieldText;
			int ArrowIndex = 0;
			SummaryFieldText = Brushes.Black;
			// On packet colours with brightness under 0.5 the text turns white and the white arrow
			// images are used.
			if(packetTypeBrush is SolidBrush)
			{
				if(((SolidBrush)packetTypeBrush).Color.GetBrightness() < 0.5)
				{
					SummaryFieldText = Brushes.White;	
					ArrowIndex = 1;
				}
			}

			// A row with errors gets a fixed error colour; selection overrides it with the
			// highlight colour, or InactiveCaption without focus. A selected row with errors gets
			// its selection colour XORed with the error components, so it differs from both.
			if(fb.Error != "")
				background = new SolidBrush(Color.FromArgb(0xFF, 0x2B, 0x33));
			if(drawSelection && selectedPackets.Contains(fb.PacketIdx))
				if(ContainsFocus)
					background = System.Drawing.SystemBrushes.Highlight;
				else
					background = System.Drawing.SystemBrushes.InactiveCaption;
			if(drawSelection && selectedPackets.Contains(fb.PacketIdx) && fb.Error != "")
				if(ContainsFocus)
					background = new SolidBrush(Color.FromArgb(Color.Blue.R^0xFF, Color.Blue.G^0x2B, Color.Blue.B^0x33));
				else
					background = new SolidBrush(Color.FromArgb(SystemColors.InactiveCaption.R^0xFF, SystemColors.InactiveCaption.G^0x2B, SystemColors.InactiveCaption.B^0x33));
			// The width is divided by scaleFactor so the fill still reaches the right edge after
			// scaling.
			graphic.FillRectangle(background, startX, y, (float)(Width+StartX)/scaleFactor, FieldHeight+4);

			// On screen only: the packet's marker, if any, as a yellow closed curve with its name
			// at the left edge, and the expand box at x 23, drawn as a minus sign; collapsed rows
			// add a vertical stroke below, which turns it into a plus.
			if(!editMode && !printMode)
			{
				int marker = Wrapper.MarkerGet(packetIdx);
				if(marker > -1)
				{ 
					Point[] points1= new Point[8];
					points1[0].X=2;
					points1[0].Y=y+5;
					points1[1].X=5;
					points1[1].Y=y+2;

					points1[2].X=FieldHeight-1;
					points1[2].Y=y+2;
					points1[3].X=FieldHeight+2;
					points1[3].Y=y+5;

					points1[4].X=FieldHeight+2;
					points1[4].Y=y+FieldHeight-1;
					points1[5].X=FieldHeight-1;
					points1[5].Y=y+FieldHeight+2;

					points1[6].X=5;
					points1[6].Y=y+FieldHeight+2;
					points1[7].X=2;
					points1[7].Y=y+FieldHeight-1;

					graphic.FillClosedCurve(Brushes.Yellow, points1);
				
					// A new Font object is created for each marker drawn.
					graphic.DrawString(Wrapper.MarkerPropGetString(marker, ProtocolWrapper.EAgtMarkerPropString.MARKER_NAME),
						new Font(FontFamily.GenericMonospace, 8),
						Brushes.Black, 1, y+2);
				}
				graphic.DrawRectangle(Pens.Black,23, y+3, FieldHeight-3, FieldHeight-3);
				graphic.DrawLine(Pens.Black,25,y+3+((FieldHeight-3)/2),23+FieldHeight-5,y+3+((FieldHeight-3)/2));
			}
			int FieldCount = 0;
			if(ViewerMode != PacketViewerMode.ExerciserMode)
			{
				graphic.FillRectangle(packetTypeBrush, x, y+2, (int)FieldWidths["Dir."]-1, FieldHeight);

				if(fb.Direction==ProtocolInterface.Direction.DIR_DOWNSTREAM)
					graphic.DrawImage(RightArrows[ArrowIndex], x+((int)FieldWidths["Dir."]-LeftArrows[ArrowIndex].Width)/2, y+4, RightLeftArrows[ArrowIndex].Width, FieldHeight-3);
				else if(fb.Direction==ProtocolInterface.Direction.DIR_UPSTREAM)
					graphic.DrawImage(LeftArrows[ArrowIndex], x+((int)FieldWidths["Dir."]-LeftArrows[ArrowIndex].Width)/2, y+4, RightLeftArrows[ArrowIndex].Width, FieldHeight-3);
				else
					graphic.DrawImage(RightLeftArrows[ArrowIndex], x+((int)FieldWidths["Dir."]-RightLeftArrows[ArrowIndex].Width)/2, y+4, RightLeftArrows[ArrowIndex].Width, FieldHeight-3);
				x+=(int)FieldWidths["Dir."];
			}
			
			for(FieldCount=0; FieldCount < fb.FieldValues.Length; FieldCount++)
			{
				graphic.FillRectangle(packetTypeBrush, x, y+2, (int)FieldWidths[SummaryFields[Layer][FieldCount]]-1, FieldHeight);
				graphic.DrawString(fb.FieldValues[FieldCount], FieldFont, SummaryFieldText, new RectangleF(x, y+2, (int)FieldWidths[SummaryFields[Layer][FieldCount]], FieldHeight));
				x+=(int)FieldWidths[SummaryFields[Layer][FieldCount]];
			}

			// Tracks the right end of the widest row drawn on screen; Resize and the Right key use
			// it to size horizontal scrolling.
			if(!printMode)
				MaxPacketWidth[Layer]=System.Math.Max(MaxPacketWidth[Layer], x);

			// The tree is drawn in edit mode, in fully expanded mode, or in on-screen mode when
			// bit 0 of the packet's mask is set.
			if(editMode || ((pExpansion==PacketExpansionType.asonscreen && ((ushort)PacketExpansionStatus[Layer][packetIdx]&1)==1)|| pExpansion==PacketExpansionType.expanded))
			{
				DataTransport Data=Wrapper .GetPacket(packetIdx, Layer);
				// Stores the index, not the packet number, into PacketNr of the fetched tree.
				Data.PacketNr = packetIdx;
				if(Data.Error != "")
					fb.Error = "Layer:\n" + Data.Error;
				y+=FieldHeight+2;
				x=xStart+5;
				y++;
				y+=DrawPacket(Data, packetIdx, background, packetTypeBrush, SummaryFieldText, startX, x, y, width, lineWrap, editMode, printMode, pExpansion, graphic);
			}
			else if(printMode)
				y+=FieldHeight+2;
			else if(!editMode)
			{
				graphic.DrawLine(Pens.Black, 23+((FieldHeight-2)/2),y+5,23+((FieldHeight-2)/2), y+FieldHeight-2);
				y+=FieldHeight;
			}

			return y-yStart+3;
		}
		
		/// <summary>
		/// Flattens a packet tree into DrawablePacket entries. Protocol, layer and visualisation
		/// nodes only pass on their children. A group takes a new number from NextFreeGroupNr,
		/// which this method only increments; when collapsed it yields one entry with that positive
		/// number, when open its children follow with the first one's number negated to mark the
		/// group start. Empty groups and hidden names are left out.
		/// </summary>
		ArrayList PreprocessPacket(DataTransport data, uint packetIdx, PacketExpansionType pExpansion)
		{
			ArrayList retVal = new ArrayList();
			switch(data.TransportType)
			{
				case DataTransport.TransportTypes.Protocol:
				case DataTransport.TransportTypes.Layer:
				case DataTransport.TransportTypes.Visualisation:
					foreach(DataTransport child in data.ChildElems)
						retVal.AddRange(PreprocessPacket(child, packetIdx, pExpansion));
					break;
				case DataTransport.TransportTypes.Group:
					ArrayList children = new ArrayList();
					NextFreeGroupNr++;
					short NewGroupID=NextFreeGroupNr;
					foreach(DataTransport child in data.ChildElems)
						children.AddRange(PreprocessPacket(child, packetIdx, pExpansion));
					if(children.Count>0)
					{
						// In on-screen mode a group is closed when its bit 1<<number is clear in
						// the packet's mask; in collapsed mode every group is closed.
						if(((pExpansion == PacketExpansionType.asonscreen && ((ushort)PacketExpansionStatus[Layer][packetIdx]&(1<<NewGroupID))==0)) || pExpansion == PacketExpansionType.collapsed)
						{
							if(!hiddenFields.Contains(data.Name))
							{
								DrawablePacket child = new DrawablePacket();
								child.Error="";
								child.GroupNr = NewGroupID;
								child.Name = data.Name;
								child.Layer = data.Layer;
								child.Value = data.Value;
								child.ValueDescription = "";
								child.ID = data.ID;
								retVal.Add(child);
							}
						}
						else
						{
							((DrawablePacket)children[0]).GroupNr = (short)(-NewGroupID);
							retVal.AddRange(children);
						}
					}
					break;
				case DataTransport.TransportTypes.Field:
				{
					if(!hiddenFields.Contains(data.Name))
					{
						DrawablePacket child = new DrawablePacket();
						child.Error = data.Error;
						child.GroupNr = 0;
						child.Name = data.Name;
						child.Value = data.Value;
						child.Layer = data.Layer;
						child.ValueDescription = data.ValueDescription;
						child.ID = data.ID;
						retVal.Add(child);
					}
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Position of the last press: X in scaled pixels with the horizontal scroll added, Y with
		/// the pixel scroll added below the header. DoubleClick and ContextMenuHandler use these
		/// values.
		/// </summary>
		int MouseClickedX;
		int MouseClickedY;
		ArrayList FieldPositions;

		/// <summary>
		/// One flattened entry of a packet tree as produced by PreprocessPacket.
		/// </summary>
		private class DrawablePacket
		{
			public string Name;
			public string Value;
			public string ValueDescription;
			public string Error;
			public byte Layer;
			public short GroupNr;
			public ulong ID;
		};

		short NextFreeGroupNr = 0;

		private void PacketViewer_ForceRepaint(object sender, EventArgs e)
		{
			Invalidate(false);
		}

		/// <summary>
		/// Key-up events may go to another control once the focus is lost, so the modifier flags
		/// are cleared here to avoid a stuck Shift or Ctrl.
		/// </summary>
		private void PacketViewer_LostFocus(object sender, EventArgs e)
		{
			ControlKeyPressed = false;
			ShiftKeyPressed = false;
			PacketViewer_ForceRepaint(sender, e);

		}

		private void PacketViewer_VPixelScroll(object sender, ScrollEventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// When raised on another thread the handler re-posts itself to the UI thread and returns;
		/// in the re-posted call InvokeRequired is false, so the bar is resized directly.
		/// </summary>
		private void ParsingCompleteHandler(Object sender, System.EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ProtocolWrapper.ParsingCompleteEventHandler(ParsingCompleteHandler), new object[]{ sender, e });
				return;
			}
			NumberOfPackets = Wrapper.NumberOfPackets(Layer);
			VScrollBar.Minimum = 0;
			if ( this.InvokeRequired )
				this.BeginInvoke( this.setVScrollBarMax, new object[]{ (int)NumberOfPackets-1 } );
			else
				this.setVScrollBarMax( (int)NumberOfPackets-1 );
			Invalidate(false);
		}

		/// <summary>
		/// Handled only for the current layer. The cursor goes to the first visible row, clamped to
		/// the last packet, and the selection is cleared. With 0 packets NumberOfPackets-1 wraps to
		/// uint.MaxValue, so the minimum keeps the first visible row.
		/// </summary>
		private void NumberOfPacketsChangedHandler(System.Object sender, int layer, uint numberOfPackets, long firstPacket)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ProtocolWrapper.NumberOfPacketsChangedHandler(NumberOfPacketsChangedHandler), new object[]{ sender, layer, numberOfPackets, firstPacket });
				return;
			}
			if (Layer == layer)
			{
				NumberOfPackets = numberOfPackets;
				VScrollBar.Minimum = 0;
				if ( this.InvokeRequired )
					this.BeginInvoke( this.setVScrollBarMax, new object[]{ (int)NumberOfPackets-1 } );
				else
					this.setVScrollBarMax( (int)NumberOfPackets-1 );
				CursorPacket = Math.Min(FirstPacket[Layer], NumberOfPackets-1);
				selectedPackets.Clear();
				Invalidate(false);
			}
		}

		/// <summary>
		/// When the height changes, FieldStart is resized to Height/(FieldHeight+5)+10 entries;
		/// Height 400 with FieldHeight 13 gives 400/18+10 = 32. The horizontal bar gets height 0
		/// while the widest row fits, otherwise 16, and the vertical bars are placed under the
		/// scaled header.
		/// </summary>
		private void PacketViewer_Resize(object sender, EventArgs e)
		{
			SuspendLayout();
			int newWidth = VScrollBar.Width + VScrollBar.Location.X;
			int newHeight= HScrollBar.Height + HScrollBar.Location.Y;
			if(Height != newHeight)
			{
				FieldStart = new int[Height/(FieldHeight+5)+10];
				FieldStart[0]=HeaderFont.Height+3;
				Invalidate();
			}
			if(Width != newWidth)
				Invalidate(false);
			if(MaxPacketWidth[Layer] < Width - VScrollBar.Width)
				HScrollBar.Height = 0;
			else
				HScrollBar.Height = 16;
			HScrollBar.Location = new Point(0, ClientRectangle.Height-HScrollBar.Height);
			HScrollBar.Width = Width - VScrollBar.Width;
			VScrollBar.Location = new Point(Width - VScrollBar.Width, (int)((HeaderFont.Height + 1 + ClientRectangle.Y)*scaleFactor));
			VPixelScrollBar.Location = VScrollBar.Location;
			VScrollBar.Height = ClientRectangle.Height - HeaderFont.Height - 1 - HScrollBar.Height - ClientRectangle.Y;
			VPixelScrollBar.Height = VScrollBar.Height;

			// LargeChange stays at least 1 even when the bar has zero width.
			HScrollBar.LargeChange = Math.Max(1, HScrollBar.Width);
			ResumeLayout(false);
		}

		/// <summary>
		/// StartX is the horizontal offset in unscaled pixels used by all drawing and hit testing.
		/// </summary>
		private void PacketViewer_HScroll(object sender, ScrollEventArgs e)
		{
			if(StartX != e.NewValue)
			{
				StartX = e.NewValue;
				Invalidate(true);
			}
		}

		/// <summary>
		/// First maps the press to a row: the first FieldStart entry beyond Y gives row i-1, since
		/// entry 0 is the header bottom. The row becomes the cursor and the selection changes by
		/// modifier. A left press then either toggles the row open in the zone between x 20 and
		/// RowStartX, starts a column resize near a header boundary, reports a direction-cell
		/// click, or toggles a group box or raises FieldClick for the field under the mouse.
		/// </summary>
		private void PacketViewer_MouseDown(object sender, MouseEventArgs e)
		{
			selectionAlreadyHandled = false;
			if (Wrapper == null)
				return;

			MouseClickedX = (int)(e.X+StartX*scaleFactor);
			MouseClickedY = e.Y;

			for(uint i = 0; i < FieldStart.Length; i++)
			{
				if(MouseClickedY < FieldStart[i]*scaleFactor)
				{
					if(i > 0)
					{
						CursorPacket = FirstPacket[Layer]+i-1;
						bool doSomething = false;

						if(ShiftKeyPressed)
						{
							if (!ControlKeyPressed)
								selectedPackets.Clear();
							// Shift selects every row between the anchor and the cursor, both
							// included; with Ctrl too the range is added to the existing
							// selection.
							for(uint j = System.Math.Min(CursorOnShiftPressed, CursorPacket); j <= System.Math.Max(CursorOnShiftPressed, CursorPacket); j++)
								if(!selectedPackets.Contains(j))
									selectedPackets.Add(j);
							doSomething = true;
						}

						else if(ControlKeyPressed)
						{
							// Ctrl adds an unselected row; on a row already selected nothing
							// changes and no event is raised.
							if(!selectedPackets.Contains(FirstPacket[Layer]+i-1))
							{
								doSomething = true;
								selectedPackets.Add(FirstPacket[Layer]+i-1);
							}
						}
						else
						{
							selectedPackets.Clear();
							selectedPackets.Add(FirstPacket[Layer]+i-1);
							doSomething = true;
						}
						if(doSomething == false)
							break;
						selectionAlreadyHandled = true;
						long[] selectedLongPackets;
						if(selectedPackets.Count > 0)
						{
							selectedLongPackets = new long[selectedPackets.Count];
							// Listeners get packet numbers, so each selected index is converted.
							for(int j = 0; j < selectedLongPackets.Length; j++)
								selectedLongPackets[j] = Wrapper.GetPacketNr((uint)selectedPackets[j]);
						}
						else
							selectedLongPackets = new long[0];
						if(AnalyzerControlEvent != null)
							AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, selectedLongPackets));
						Invalidate(false);
					}
					break;
				}
			}
			// Rows can be offset by the pixel scroll bar, so positions below the header are
			// shifted to content coordinates.
			if(MouseClickedY >= FieldStart[0]*scaleFactor)
				MouseClickedY += VPixelScrollBar.Value;

			if(e.Button == MouseButtons.Left)
			{
				
				if(e.X/scaleFactor+StartX < RowStartX && e.X/scaleFactor+StartX > 20) // Expand/Collapse
				{
					if(e.Y < FieldStart[0]*scaleFactor)
						return;
					int idx = 0;
					for(; idx < FieldStart.Length && e.Y > FieldStart[idx]*scaleFactor; idx++)
						;
					if(idx < FieldStart.Length)
					{
						// The loop stops one past the row containing Y, so stepping back gives its
						// display row.
						idx--;
						PacketExpansionStatus[Layer][(idx+FirstPacket[Layer])] = 
							(ushort)(((ushort)PacketExpansionStatus[Layer][(idx+FirstPacket[Layer])])^1);
						Invalidate(false);
						return;
					}
				}
				else // Column sizing
				{
					// Column boundaries are summed from RowStartX plus the direction width; a
					// press within 5 pixels of one starts resizing the column left of it, and
					// MouseMove grows it from FieldDragging_StartX.
					if(e.Y < FieldStart[0]*scaleFactor)
					{
						int FieldX = RowStartX+(int)ColWidths[Layer]["Dir."];
						for(int i = 0; i < SummaryFields[Layer].Length; i++)
						{
							FieldX += (int)ColWidths[Layer][SummaryFields[Layer][i]];
							if(Math.Abs((e.X/scaleFactor-FieldX+StartX)) < 5)
							{
								FieldDragging = SummaryFields[Layer][i];
								FieldDragging_StartX = (int)(e.X/scaleFactor);
								return;
							}
						}
						return;
					}
					else if(MouseClickedX > RowStartX*scaleFactor && MouseClickedX < (RowStartX+((int)ColWidths[Layer]["Dir."]))*scaleFactor)
					{
						uint idx;
						for(idx = 0; idx < FieldStart.Length; idx++)
							if(MouseClickedY >= FieldStart[idx]*scaleFactor && MouseClickedY < (FieldStart[idx] + FieldHeight)*scaleFactor)
							{
								if(DirectionClick != null)
									DirectionClick(this, idx + FirstPacket[Layer]);
								break;
							}
					}
					FieldPosition fpos = new FieldPosition();
					fpos.Name="";
					// The last matching entry wins if rectangles overlap.
					foreach(FieldPosition fp in FieldPositions)
					{
						if(fp.Position.Contains((int)(MouseClickedX/scaleFactor), (int)(MouseClickedY/scaleFactor)))
							fpos = fp;
					}

					if(fpos.Name != "")
					{
						// A group entry has a 10 by 10 toggle box at its right edge; hitting it
						// flips that group's bit instead of raising FieldClick.
						if(fpos.GroupNr != 0 && 
							new Rectangle(fpos.Position.Right-11, fpos.Position.Top+1, 10, 10).Contains(
							(int)(MouseClickedX/scaleFactor), (int)(MouseClickedY/scaleFactor)))
						{
							PacketExpansionStatus[Layer][fpos.PacketIdx] = 
								(ushort)(((ushort)PacketExpansionStatus[Layer][fpos.PacketIdx])^(1<<fpos.GroupNr));
							Invalidate(false);
							return;
						}
						else
							if(FieldClick != null)
								FieldClick(this, fpos);
					}
				}
			}
		}

		/// <summary>
		/// The menu item text is the field name to show again.
		/// </summary>
		private void ContextMenuUnHideFieldHandler(Object sender, EventArgs e)
		{
			hiddenFields.Remove(((MenuCommand)sender).Text);
			if(AnalyzerControlEvent != null)
				AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"FilterFields"));
			Invalidate(false);
		}
		/// <summary>
		/// Adds the chosen column right after the clicked one; if the clicked field is not a
		/// column, IndexOf gives -1 and the column goes first.
		/// </summary>
		private void ContextMenuUnHideColHandler(Object sender, EventArgs e)
		{
			ArrayList summaryFields = new ArrayList();
			summaryFields.AddRange(SummaryFields[Layer]);
			summaryFields.Insert(summaryFields.IndexOf(ClickedField.Name)+1, ((MenuCommand)sender).Text);
			SummaryFields[Layer] = new string[summaryFields.Count];
			summaryFields.CopyTo(SummaryFields[Layer]);
			if(AnalyzerControlEvent != null)
				AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+Layer));
			Invalidate();
		}
		/// <summary>
		/// Dispatches on the menu item's text. Marker items find the row under the last press the
		/// same way as MouseDown; new markers are named "M5". Display formats apply to the last
		/// clicked field. Hiding a field repaints through the delayed timer with the all-packets
		/// value.
		/// </summary>
		private void ContextMenuHandler(Object sender, EventArgs e)
		{
			switch(((MenuCommand)sender).Text)
			{
				case "Marker properties":
					for(int i = 0; i < FieldStart.Length; i++)
						if(MouseClickedY<FieldStart[i]*scaleFactor && i > 0)
						{
							new MarkerPropertiesDialog(Wrapper, Wrapper.MarkerGet(FirstPacket[Layer]+(uint)i-1)).ShowDialog();
							return;
						}
					return;
				case "Set marker":
					for(int i = 0; i < FieldStart.Length; i++)
						if(MouseClickedY<FieldStart[i]*scaleFactor && i > 0)
						{
							Wrapper.MarkerSetTimePosition(Wrapper.MarkerAdd(
																			ProtocolWrapper.EAgtMarkerType.TYPE_GLOBAL, 
																			ProtocolWrapper.EAgtMarkerSubType.SUBTYPE_GENERAL, 
																			"M5"), 
																			FirstPacket[Layer]+(uint)i-1);
							return;
						}
					return;
				case "Delete marker":
					for(int i = 0; i < FieldStart.Length; i++)
						if(MouseClickedY<FieldStart[i]*scaleFactor && i > 0)
						{

							Wrapper.MarkerDelete(Wrapper.MarkerGet(FirstPacket[Layer]+(uint)i-1));
							return;
						}
					return;

				case "Hex":
					Wrapper.SetDisplayFormat(ClickedField.Name, ProtocolInterface.DisplayTypes.HEX, ClickedField.Layer);
					return;
				case "Binary":
					Wrapper.SetDisplayFormat(ClickedField.Name, ProtocolInterface.DisplayTypes.BINARY, ClickedField.Layer);
					return;
				case "Decimal":
					Wrapper.SetDisplayFormat(ClickedField.Name, ProtocolInterface.DisplayTypes.DECIMAL, ClickedField.Layer);
					return;
				case "String":
					Wrapper.SetDisplayFormat(ClickedField.Name, ProtocolInterface.DisplayTypes.STRING, ClickedField.Layer);
					return;
				case "Hide Field":
					hiddenFields.Add(ClickedField.Name);
					
					if(AnalyzerControlEvent != null)
					{
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"FilterFields"));
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.HideField,ClickedField.Name));
					}
					DataChangedEventHandler(this, uint.MaxValue);
					return;
				case "Remove Column":
					ArrayList summaryFields = new ArrayList();
					summaryFields.AddRange(SummaryFields[Layer]);
					summaryFields.Remove(ClickedField.Name);
					SummaryFields[Layer] = new string[summaryFields.Count];
					summaryFields.CopyTo(SummaryFields[Layer]);
					Invalidate();
					if(AnalyzerControlEvent != null)
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+Layer));
					return;
				case "Expand All":
					OpenAllPackets();
					return;
				case "Collapse All":
					CloseAllPackets();
					return;

			}
		}

		/// <summary>
		/// One row per notch of 120: a delta of -240 moves the top row 2 down. A value outside the
		/// bar's range throws, leaving FirstPacket unchanged.
		/// </summary>
		private void PacketViewer_MouseWheel(object sender, MouseEventArgs e)
		{
			int value = -e.Delta/120;
			
			int tmpValue = (int)FirstPacket[Layer];
			try
			{
				VScrollBar.Value = tmpValue+value;
				FirstPacket[Layer] = (uint)VScrollBar.Value;
			}
			catch(Exception e1){e1=e1;}
			Invalidate(false);
		}

		/// <summary>
		/// Name of the column being resized, or null; FieldDragging_StartX is the last mouse X in
		/// unscaled pixels.
		/// </summary>
		string FieldDragging;
		int FieldDragging_StartX;
		
		/// <summary>
		/// Without a resize in progress it shows the split cursor near header boundaries, or sets
		/// the row's tooltip: marker as "name@position: comment" followed by all errors, replaced
		/// by the error of the field under the mouse when the row is open. While resizing, the
		/// column grows by the mouse movement with a floor of 10: width 80 moved by 15 becomes 95,
		/// moved by -100 becomes 10.
		/// </summary>
		private void PacketViewer_MouseMove(object sender, MouseEventArgs e)
		{
			if (Wrapper == null)
				return;

			if (dragInProgress)
				Invalidate();

			if(FieldDragging==null)
			{
				Cursor = Cursors.Default;
				if(e.Y < FieldStart[0]*scaleFactor)
				{
					int FieldX = RowStartX+(int)ColWidths[Layer]["Dir."];
					for(int i = 0; i < SummaryFields[Layer].Length; i++)
					{
						FieldX += (int)ColWidths[Layer][SummaryFields[Layer][i]];
						if(Math.Abs((FieldX-StartX-e.X/scaleFactor)) < 5)
						{
							Cursor = Cursors.VSplit;
							return;
						}
					}
					toolTip.SetToolTip(this, "");
				}
				else
				{
					int i = 1;
					string value="";
					for(; i < FieldStart.Length && e.Y > FieldStart[i]*scaleFactor; i++)
						;
					// The loop leaves i one past the hovered row, so the test allows i to equal
					// the count before stepping back.
					if(i+FirstPacket[Layer] <= NumberOfPackets)
					{
						i--;
						int marker = Wrapper.MarkerGet((uint)(i+FirstPacket[Layer]));
						if(marker != -1)
							value += Wrapper.MarkerPropGetString(marker, ProtocolWrapper.EAgtMarkerPropString.MARKER_NAME) + "@" + Wrapper.MarkerGetTimePosition(marker) + ": " + Wrapper.MarkerPropGetString(marker, ProtocolWrapper.EAgtMarkerPropString.MARKER_COMMENT);
						value+=GetAllErrors((uint)(i+FirstPacket[Layer]), Layer);
						if(((ushort)PacketExpansionStatus[Layer][FirstPacket[Layer]+i]&1)==1)
							foreach(FieldPosition fp in FieldPositions)
								if(fp.Position.Contains((int)(e.X/scaleFactor+StartX), (int)(e.Y/scaleFactor)) && fp.Error != "")
									value = fp.Error;
					}
					if(toolTip.GetToolTip(this) != value)
						toolTip.SetToolTip(this, value);
				}
	
				}
			else
			{
				ColWidths[Layer][FieldDragging] = (int)Math.Max((int)ColWidths[Layer][FieldDragging]+e.X/scaleFactor-FieldDragging_StartX, 10);
				FieldDragging_StartX = (int)(e.X/scaleFactor);
				Invalidate(false);
			}
		}
		/// <summary>
		/// Keyboard navigation. PageUp and PageDown first scroll a page when the cursor already
		/// sits at the window edge, then move the cursor to that edge. Plain keys select only the
		/// cursor row, Shift variants select the range from the anchor, and Ctrl variants move the
		/// cursor without changing the selection. Left and Right scroll one pixel.
		/// </summary>
		protected override bool ProcessDialogKey(Keys KeyData)
		{	
			switch (KeyData)
			{
				case Keys.Control|Keys.A: 
					selectedPackets.Clear();
					for(uint idx = 0; idx < NumberOfPackets; idx++)
						selectedPackets.Add(idx);
					Invalidate();
					return true;
				case (Keys.PageDown):
					// The scroll handler is called directly because setting Value in code raises
					// no Scroll event; Value is then set to match the new top row.
					if(CursorPacket == FirstPacket[Layer]+NumOfDisplayedPackets[Layer]-1)
					{
						PacketViewer_VScroll(this, new ScrollEventArgs(ScrollEventType.LargeIncrement, (int)Math.Min(FirstPacket[Layer]+VScrollBar.LargeChange, VScrollBar.Maximum)));
						try
						{
							VScrollBar.Value = (int)FirstPacket[Layer];
						}
						catch(Exception e){e=e;}
					}
					CursorPacket = FirstPacket[Layer]+NumOfDisplayedPackets[Layer]-1;
					selectedPackets.Clear();
					selectedPackets.Add(CursorPacket);
					return true;
				case (Keys.PageUp):
				case (Keys.PageUp | Keys.Control):
					if(CursorPacket == FirstPacket[Layer])
					{
						PacketViewer_VScroll(this, new ScrollEventArgs(ScrollEventType.LargeDecrement, (int)System.Math.Max(FirstPacket[Layer]-VScrollBar.LargeChange, 0)));
						try
						{
							VScrollBar.Value = (int)FirstPacket[Layer];
						}
						catch(Exception e){e=e;}
					}
					CursorPacket = FirstPacket[Layer];
					return true;
				case (Keys.PageDown | Keys.Control):
					if(CursorPacket == FirstPacket[Layer]+NumOfDisplayedPackets[Layer]-1)
					{
						PacketViewer_VScroll(this, new ScrollEventArgs(ScrollEventType.LargeIncrement, (int)Math.Min(FirstPacket[Layer]+VScrollBar.LargeChange, VScrollBar.Maximum)));
						try
						{
							VScrollBar.Value = (int)FirstPacket[Layer];
						}
						catch(Exception e){e=e;}
					}
					CursorPacket = FirstPacket[Layer]+NumOfDisplayedPackets[Layer]-1;
					return true;
				case (Keys.PageDown | Keys.Shift):
				case (Keys.PageDown | Keys.Shift | Keys.Control):
					if(CursorPacket == FirstPacket[Layer]+NumOfDisplayedPackets[Layer]-1)
					{
						PacketViewer_VScroll(this, new ScrollEventArgs(ScrollEventType.LargeIncrement, (int)Math.Min(FirstPacket[Layer]+VScrollBar.LargeChange, VScrollBar.Maximum)));
						try
						{
							VScrollBar.Value = (int)FirstPacket[Layer];
						}
						catch(Exception e){e=e;}
					}
					CursorPacket = FirstPacket[Layer]+NumOfDisplayedPackets[Layer]-1;
					selectedPackets.Clear();
					for(uint i = System.Math.Min(CursorPacket, CursorOnShiftPressed); i <= System.Math.Max(CursorPacket, CursorOnShiftPressed); i++)
						selectedPackets.Add(i);
					return true;
				case (Keys.PageUp | Keys.Shift):
				case (Keys.PageUp | Keys.Shift | Keys.Control):
					if(CursorPacket == FirstPacket[Layer])
					{
						PacketViewer_VScroll(this, new ScrollEventArgs(ScrollEventType.LargeDecrement, (int)System.Math.Max(FirstPacket[Layer]-VScrollBar.LargeChange, 0)));
						try
						{
							VScrollBar.Value = (int)FirstPacket[Layer];
						}
						catch(Exception e){e=e;}
					}
					CursorPacket = FirstPacket[Layer];
					selectedPackets.Clear();
					for(uint i = System.Math.Min(CursorPacket, CursorOnShiftPressed); i <= System.Math.Max(CursorPacket, CursorOnShiftPressed); i++)
						selectedPackets.Add(i);
					return true;
				case (Keys.Control | Keys.Space):
					if(selectedPackets.Contains(CursorPacket))
						selectedPackets.Remove(CursorPacket);
					else
						selectedPackets.Add(CursorPacket);
					Invalidate();
					return true;
				case (Keys.Up):
					if(CursorPacket <= 0) return true;
					CursorPacket--;
					selectedPackets.Clear();
					selectedPackets.Add(CursorPacket);
					return true;
				case (Keys.Down):
					if(CursorPacket >= NumberOfPackets-1) return true;
					CursorPacket++;
					selectedPackets.Clear();
					selectedPackets.Add(CursorPacket);
					return true;
				case (Keys.Up | Keys.Shift):
				case (Keys.Up | Keys.Shift | Keys.Control):
					if(CursorPacket <= 0) return true;
					CursorPacket--;
					selectedPackets.Clear();
					for(uint i = System.Math.Min(CursorPacket, CursorOnShiftPressed); i <= System.Math.Max(CursorPacket, CursorOnShiftPressed); i++)
						selectedPackets.Add(i);

					return true;
				case (Keys.Down | Keys.Shift):
				case (Keys.Down | Keys.Shift | Keys.Control):
					if(CursorPacket >= NumberOfPackets-1) return true;
					CursorPacket++;
					selectedPackets.Clear();
					for(uint i = System.Math.Min(CursorPacket, CursorOnShiftPressed); i <= System.Math.Max(CursorPacket, CursorOnShiftPressed); i++)
						selectedPackets.Add(i);
					return true;
				case (Keys.Control | Keys.Up): // goto latter packet
					if(CursorPacket <= 0) return true;
					CursorPacket--;
					return true;
				case (Keys.Control | Keys.Down): //goto next packet
					if(CursorPacket >= NumberOfPackets-1) return true;
					CursorPacket++;
					return true;
				case (Keys.Right): //scroll to the Right
					// Right stops once the view's right edge reaches the widest row drawn.
					if(StartX + Width-VScrollBar.Width-1 >= MaxPacketWidth[Layer]) return true;
					StartX++;
					try
					{
						HScrollBar.Value = StartX;
					}
					catch(Exception e){e=e;}
					Invalidate(false);
					return true;
				case (Keys.Left): //Scroll to the Left
					if(StartX <= 0) return true;
					StartX--;
					try
					{
						HScrollBar.Value = StartX;
					}
					catch(Exception e){e=e;}
					Invalidate(false);
					return true;
				case (Keys.Home):
					if(CursorPacket == 0) return true;
					selectedPackets.Clear();
					selectedPackets.Add(0U);
					CursorPacket = 0;
					return true;
				case (Keys.End):
					if(CursorPacket >= NumberOfPackets-1) return true;
					selectedPackets.Clear();
					selectedPackets.Add(NumberOfPackets-1);
					CursorPacket = NumberOfPackets-1;
					return true;
				default:
					return base.ProcessDialogKey(KeyData);	
			}		
		}

		/// <summary>
		/// Uses the press coordinates from MouseDown. A field hit raises FieldDoubleClick; the left
		/// 20 pixels open the row's marker dialog or add an "M5" marker; elsewhere right of
		/// RowStartX, outside TriggerMode, the row is toggled open and only the area from it
		/// downwards is repainted.
		/// </summary>
		private void PacketViewer_DoubleClick(object sender, EventArgs e)
		{
			if(Wrapper == null)
				return;
			if(MouseClickedY >= FieldStart[0]*scaleFactor)
			{
				foreach(FieldPosition fp in FieldPositions)
				{
					if(fp.Position.Contains((int)(MouseClickedX/scaleFactor), (int)(MouseClickedY/scaleFactor)))
					{
						if(FieldDoubleClick != null)
							FieldDoubleClick(this, fp);
						return;
					}
				}
				if(MouseClickedX < 20*scaleFactor) // marker named M5
				{
					int idx = 0;
					for(; idx < FieldStart.Length && MouseClickedY > FieldStart[idx]*scaleFactor; idx++)
						;
					if(idx < FieldStart.Length)
					{
						idx--;
						int marker = Wrapper.MarkerGet((uint)(idx+FirstPacket[Layer]));
						if(marker > -1)
							new MarkerPropertiesDialog(Wrapper, marker).ShowDialog();
						else
							Wrapper.MarkerSetTimePosition(Wrapper.MarkerAdd(
							ProtocolWrapper.EAgtMarkerType.TYPE_GLOBAL,
							ProtocolWrapper.EAgtMarkerSubType.SUBTYPE_GENERAL,
							"M5"), 
							(uint)(idx+FirstPacket[Layer]));
					}
					return;
				}
				if(ViewerMode != PacketViewerMode.TriggerMode && MouseClickedX/scaleFactor >= RowStartX) // Expand/Collapse
				{
					int idx = 0;
					for(; idx < FieldStart.Length && MouseClickedY > FieldStart[idx]*scaleFactor; idx++)
						;
					if(idx < FieldStart.Length)
					{
						idx--;
						PacketExpansionStatus[Layer][(idx+FirstPacket[Layer])] = 
							(ushort)(((ushort)PacketExpansionStatus[Layer][(idx+FirstPacket[Layer])])^1);
						Invalidate(new Rectangle(0, (int)(FieldStart[idx]*scaleFactor), Width-VScrollBar.Width, Height-(int)(FieldStart[idx]*scaleFactor)));
					}
					return;
				}
			}
		}

		/// <summary>
		/// Fills the current layer's columns from the new global field names, without duplicates,
		/// only when that layer has none yet.
		/// </summary>
		void NewProtocolEvent(object sender, int layer, string[] globalFieldNames)
		{
			if (SummaryFields[Layer].Length == 0)
			{
				ArrayList tmp = new ArrayList();
						
				tmp.AddRange(SummaryFields[Layer]);
				foreach(string fieldName in globalFieldNames)
					if(!tmp.Contains(fieldName))
						tmp.Add(fieldName);
				SummaryFields[Layer] = new string[tmp.Count];
				tmp.CopyTo(SummaryFields[Layer]);
				if(AnalyzerControlEvent != null)
					AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+Layer));
			}
		}

		/// <summary>
		/// Colours of layer 0 only; the setter rebuilds that layer's brushes and reports
		/// ConfigurationChanged.
		/// </summary>
		public PacketColorType[] PacketColors
		{
			get
			{
				return packetColors[0];
			}
			set
			{
				packetColors[0] = value;
				if(packetColors[0]!=null)
				{
					FieldBrushes[0]=new Brush[packetColors[0].Length];
					for(int i=0; i<packetColors[0].Length; i++)
					{
						FieldBrushes[0][i]=new SolidBrush(packetColors[0][i].Background);
					}
				}
				if(AnalyzerControlEvent != null)
					AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"PacketColors"));
				Invalidate(false);
			}
		}

		
		/// <summary>
		/// Cancel on the progress form aborts the search thread.
		/// </summary>
		void SubThread_Cancel(object sender, System.EventArgs e)
		{
			SubThread.Abort();
		}


		private System.Threading.Thread SubThread;
		/// <summary>
		/// Handles commands from linked views. The error searches run on a worker thread while this
		/// thread pumps messages every 20 ms, so the progress form stays responsive and Cancel can
		/// abort it; the busy wait only covers the moment before the thread starts.
		/// </summary>
		public void SendEvent(object sender, AnalyzerControlEventArgs e)
		{
			switch(e.Type)
			{
				case AnalyzerControlEventArgs.AnalyzerControlEventType.HideField:
				{
					hiddenFields.Add(e.Arguments.ToString());
					if(AnalyzerControlEvent != null)
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"FilterFields"));
					DataChangedEventHandler(this, uint.MaxValue);
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer:
				{
					SetLayer((int)e.Arguments);
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SearchNextError:
				{
					ProgressForm Progress = new ProgressForm(ParentForm, "Searching...", true, true);
					Progress.CancelEvent += new System.EventHandler(this.SubThread_Cancel);
					Progress.Show();
					SubThread = new System.Threading.Thread(new System.Threading.ThreadStart(SearchNextError));
					SubThread.Name="Search next error thread";
					SubThread.Start();
					while(SubThread.ThreadState == System.Threading.ThreadState.Unstarted) ;
					while(SubThread.IsAlive)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(20);
					}
					Progress.Dispose();
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SearchPrevError:
				{
					ProgressForm Progress = new ProgressForm(ParentForm, "Searching...", true, true);
					Progress.CancelEvent += new System.EventHandler(this.SubThread_Cancel);
					Progress.Show();
					SubThread = new System.Threading.Thread(new System.Threading.ThreadStart(SearchPreviousError));
					SubThread.Name="Search previous error thread";
					SubThread.Start();
					while(SubThread.ThreadState == System.Threading.ThreadState.Unstarted) ;
					while(SubThread.IsAlive)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(20);
					}
					Progress.Dispose();
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr:
				{
					// Incoming events carry packet numbers, which are converted to indices here.
					CursorPacket = Wrapper.GetIndexForPacketNr((long)e.Arguments);
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets:
				{
					if(Wrapper != null)
					{
						selectedPackets.Clear();
						foreach(long idx in (long[])e.Arguments)
							selectedPackets.Add(Wrapper.GetIndexForPacketNr(idx));
						// The cursor follows the first packet of the incoming selection.
						if(((long[])e.Arguments).Length > 0)
							CursorPacket = Wrapper.GetIndexForPacketNr(((long[])e.Arguments)[0]);
						Invalidate(false);
					}
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.ExpandAll:
				{
					OpenAllPackets();
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.CollapseAll:
				{
					CloseAllPackets();
					break;
				}
				case AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged:
				default:
					break;
			}
		}

		public event AnalyzerControlEventHandler AnalyzerControlEvent;

		/// <summary>
		/// Called on both key down and key up; when the Shift state changes the cursor becomes the
		/// anchor, so a range runs from where the cursor was when Shift went down.
		/// </summary>
		private void KeyPressHandler(object sender, KeyEventArgs e)
		{
			ControlKeyPressed = e.Control;
			if(e.Shift != ShiftKeyPressed)
				CursorOnShiftPressed=CursorPacket;
			ShiftKeyPressed = e.Shift;
		}

		/// <summary>
		/// Keys sent to a scroll bar of the viewer: under Mono a click on a scroll bar gives it the
		/// focus until the next click in the list, so Shift and Ctrl are followed here too.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			KeyPressHandler(this, new KeyEventArgs(ModifierKeys));
			return base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// Saves the view setup: wrap mode as "True" or "False", hidden fields joined by commas,
		/// each layer's 256 colours as Int32 ARGB values in a byte array, column widths as
		/// "name,width,name,width" and columns joined by commas. GetBuffer returns the stream's
		/// internal array, which may be longer than the written bytes; SetSettings reads only the
		/// first 256 values.
		/// </summary>
		public Hashtable GetSettings()
		{
			Hashtable retVal = new Hashtable();

			retVal["LineWrap"]=LineFeed.ToString();
			string[] tmpFields = new string[hiddenFields.Count];;
			hiddenFields.CopyTo(tmpFields);
			retVal["FilterFields"]=String.Join(",", tmpFields);
			for (int i=0; i<packetColors.Length;i++)
			{
				System.IO.MemoryStream dest = new System.IO.MemoryStream();
				System.IO.BinaryWriter s = new System.IO.BinaryWriter(dest);
				for(int j=0;j<packetColors[i].Length;j++)
				{
					int tmp = packetColors[i][j].Background.ToArgb();
					s.Write(tmp);
				}
				s.Flush();
				retVal["Colors"+i]=dest.GetBuffer();
				s.Close();
				dest.Close();
			}
			for(int i = 0; i < ColWidths.Length; i++)
			{
				string widthToken = "";
				foreach(string key in ColWidths[i].Keys)
				{
					if(widthToken != "")
						widthToken += ",";
					widthToken += key + "," + ColWidths[i][key].ToString();
				}
				if(widthToken != "")
					retVal["Column_Width"+i]=widthToken;
			}
			for(int i = 0; i < SummaryFields.Length; i++)
				retVal["Columns"+i]=String.Join(",", SummaryFields[i]);
			return retVal;
		}

		/// <summary>
		/// Restores what GetSettings saved; each key is optional. LineWrap is written to the field
		/// directly, so no event is raised and the scroll position is not reset. An empty column
		/// list keeps the current columns. An exception ends the restore at that point, keeping
		/// what was already applied.
		/// </summary>
		public void SetSettings(Hashtable settings)
		{
			try
			{
				if(settings.ContainsKey("LineWrap"))
				{
					LineFeed = bool.Parse(settings["LineWrap"].ToString());
				}
				if(settings.ContainsKey("FilterFields"))
				{
					hiddenFields.Clear();
					hiddenFields.AddRange(System.Text.RegularExpressions.Regex.Split(settings["FilterFields"].ToString(), ","));
					if(AnalyzerControlEvent != null)
						AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"FilterFields"));
				} 
				for(int i = 0; i < packetColors.Length; i++)
				{
					if(settings.ContainsKey("Colors"+i))
					{
						System.IO.MemoryStream source = new System.IO.MemoryStream((byte[])settings["Colors"+i]);
						System.IO.BinaryReader s = new System.IO.BinaryReader(source);
						for(int j=0;j<packetColors[i].Length;j++)
						{
							packetColors[i][j].Background=Color.FromArgb(s.ReadInt32());
							FieldBrushes[i][j]=new SolidBrush(packetColors[i][j].Background);
						}
						s.Close();
						source.Close();
					}
				}
				for(int i = 0; i < SummaryFields.Length; i++)
				{
					if(settings.ContainsKey("Columns"+i) && settings["Columns"+i].ToString() != "")
					{
						SummaryFields[i]=System.Text.RegularExpressions.Regex.Split(settings["Columns"+i].ToString(), ",");
					}
				}
				for(int i = 0; i < ColWidths.Length; i++)
					if(settings.ContainsKey("Column_Width"+i))
					{
						string[] widths = System.Text.RegularExpressions.Regex.Split(settings["Column_Width"+i].ToString(), ",");
						// Width entries are read as name and value pairs, so j steps by 2.
						for(int j = 0; j < widths.Length; j+=2)
							ColWidths[i][widths[j]]=int.Parse(widths[j+1]);
					}
			}
			catch(Exception e){e=e;}
		}

		public string[] GetSummaryFields(int layer)
		{
			return SummaryFields[layer];
		}
		public void SetSummaryFields(int layer, string[] summaryFields)
		{
			SummaryFields[layer]=summaryFields;
			Invalidate();
			if(AnalyzerControlEvent != null)
				AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+layer));
		}
		public event FieldDisplayEventHandler FieldDisplayEvent;
		/// <summary>
		/// Selection as packet numbers; the setter converts numbers back to indices and leaves the
		/// cursor where it is.
		/// </summary>
		public long[] SelectedPackets
		{
			get
			{
				long [] retVal = new long[selectedPackets.Count];
				for(int i = 0; i < selectedPackets.Count; i++)
					retVal[i] = Wrapper.GetPacketNr((uint)selectedPackets[i]);
				return retVal;
			}
			set
			{
				selectedPackets.Clear();
				foreach(long idx in value)
					selectedPackets.Add(Wrapper.GetIndexForPacketNr(idx));
				Invalidate(false);
			}
		}
		/// <summary>
		/// Returns actual packet-indices of selected packets
		/// </summary>
		public uint[] SelectedPacketIndices
		{
			// Copies the indices out, so callers cannot change the selection through the array.
			get
			{
				uint[] retVal = new uint[selectedPackets.Count];
				selectedPackets.CopyTo(retVal);
				return retVal;
			}
		}
		/// <summary>
		/// Merges the given widths into the layer's table; columns not named keep their width.
		/// </summary>
		public void setColWidths(int layer, Hashtable widths)
		{
			foreach(string field in widths.Keys)
				ColWidths[layer][field]=(int)widths[field];
			Invalidate();
			if(AnalyzerControlEvent != null)
				AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Column_Width"+layer));
		}
		public Hashtable getColWidths(int layer)
		{
			Hashtable retVal = new Hashtable(10);
			System.Collections.ICollection Keys = ColWidths[layer].Keys;
			foreach(string key in Keys)
				retVal.Add(key, (int)ColWidths[layer][key]);
			return retVal;
		}
		/// <summary>
		/// Columns of layer 0 only.
		/// </summary>
		public string[] ColumnNames
		{
			get
			{
				return SummaryFields[0];
			}
			set
			{
				SummaryFields[0]=value;
				Invalidate();
				if(AnalyzerControlEvent != null)
					AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"Columns"+0));
			}
		}
		public string[] HiddenFields
		{
			get
			{
				string [] retVal = new string[hiddenFields.Count];
				hiddenFields.CopyTo(retVal);
				return retVal;
			}
			set
			{
				hiddenFields.Clear();
				hiddenFields.AddRange(value);
				if(AnalyzerControlEvent != null)
					AnalyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged,"FilterFields"));
				Invalidate();
			}
		}
		/// <summary>
		/// While true, MouseMove repaints on each move; clearing it repaints once.
		/// </summary>
		public bool DragInProgress
		{
			get
			{
				return dragInProgress;
			}
			set
			{
				dragInProgress = value;
				if(!value)
                    Invalidate(false);
			}
		}
		public uint SeparatorBeforeIdx
		{
			get
			{
				return separatorBeforeIdx;
			}
		}
		/// <summary>
		/// True when the mouse is below the header, right of RowStartX and above the start of a
		/// later row slot.
		/// </summary>
		public bool IsPacketUnderMouse()
		{
			int y = PointToClient(Cursor.Position).Y;
			int x = PointToClient(Cursor.Position).X;
			if(y < FieldStart[0]*scaleFactor)
				return false;
			if(x < RowStartX*scaleFactor)
				return false;

			for(int idx = 1; idx < FieldStart.Length; idx++)
				if(y < FieldStart[idx]*scaleFactor)
					return true;

			return false;
		}
		public Control GetControl()
		{
			return this;
		}
        #region Members
		#region private fields
			/// <summary>
			/// Per layer, column width by field name; ClickedField and DrawHeader callers look
			/// names up here.
			/// </summary>
			SafeHash[] ColWidths;
			ArrayList selectedPackets = new System.Collections.ArrayList();
			/// <summary>
			/// Per layer, packet index to ushort mask: bit 0 opens the row, bit n opens group n.
			/// </summary>
			SafeHash[] PacketExpansionStatus;
			/// <summary>
			/// Top y of each display row in unscaled pixels; entry 0 is the header bottom, so a Y
			/// before entry i lies in row i-1.
			/// </summary>
			int[] FieldStart;
			ProtocolWrapper Wrapper;

			/// <summary>
			/// Per layer, index of the top visible packet and the number of rows that fit.
			/// </summary>
			uint[] FirstPacket;
			uint[] NumOfDisplayedPackets;
                        
			Font HeaderFont;
			int HeaderHeight;
			Font FieldFont;
			int FieldHeight;
			Font NameFont;
			int NameHeight;
			Font DescriptionFont;
			Font ValueFont;
			int ValueHeight;

			VScrollBar VScrollBar;
			VScrollBar VPixelScrollBar;
			HScrollBar HScrollBar;

			Brush[][] FieldBrushes;
			PacketColorType[][] packetColors;

			/// <summary>
			/// Horizontal scroll offset in unscaled pixels.
			/// </summary>
			int StartX;
			int[] MaxPacketWidth;
			/// <summary>
			/// Packet count of the current layer, refreshed on layer switch, parsing completion and
			/// count changes.
			/// </summary>
			uint NumberOfPackets;
			string [][] SummaryFields;

			FieldPosition ClickedField;
			/// <summary>
			/// Field names left out of the expanded tree, shared by all layers.
			/// </summary>
			ArrayList hiddenFields;

			private System.Windows.Forms.ToolTip toolTip;

			Image[] LeftArrows;
			Image[] RightArrows;
			Image[] RightLeftArrows;
			private System.ComponentModel.IContainer components;

			private Crownwood.DotNetMagic.Menus.PopupMenu popupMenu1;

			bool ControlKeyPressed;
			bool ShiftKeyPressed;

			/// <summary>
			/// Current layer, 0 to 6, index into every per-layer array.
			/// </summary>
			private int Layer;
		#endregion
		#endregion
	}
}

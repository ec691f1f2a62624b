/*
 * Owner-draws the transactions of the current layer, one text line each, with its own scrollbars.
 * Every layer keeps its own top row in FirstTransaction, indexed by Layer − 1. A click selects the
 * clicked transaction's packets and raises SelectPackets through AnalyzerControlEvent. SendEvent
 * takes layer changes and packet selections from other controls. Rows that contain any selected
 * packet are highlighted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Summary description for TransactionListBox.
	/// </summary>
	public class TransactionListBox : System.Windows.Forms.UserControl, AnalyzerControl
	{
		private System.Windows.Forms.VScrollBar vScrollBar1;

		private ProtocolWrapper Wrapper;
		/// <summary>
		/// Holds seven entries, for layers 1 to 7.
		/// </summary>
		private uint[] FirstTransaction;
		private ArrayList SelectedPackets;
		private int Layer;
		private Font TextFont;
		private long TextHeight;
		private System.Windows.Forms.HScrollBar hScrollBar1;
		private AnalyzerControlEventHandler analyzerControlEvent;
		private System.ComponentModel.Container components = null;
		public TransactionListBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Double buffering with all painting in WM_PAINT avoids flicker on the frequent
			// Invalidate calls.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			this.TextFont = new Font("Arial", 8);
			// Each row is one font line high.
			this.TextHeight = TextFont.Height;
			this.Layer = 1;
			this.FirstTransaction = new uint[7];
			this.SelectedPackets = new ArrayList();
			vScrollBar1.Minimum = 0;
			vScrollBar1.Maximum = 0;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.SuspendLayout();
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Location = new System.Drawing.Point(104, 32);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.TabIndex = 0;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Location = new System.Drawing.Point(24, 128);
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.TabIndex = 0;
			this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
			// 
			// TransactionListBox
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.hScrollBar1,
																		  this.vScrollBar1});
			this.Name = "TransactionListBox";
			this.Resize += new System.EventHandler(this.TransactionListBox_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TransactionListBox_MouseDown);
			this.GotFocus+=new EventHandler(this.TransactionListBox_ForceRepaint);
			this.LostFocus+=new EventHandler(this.TransactionListBox_ForceRepaint);
			this.ResumeLayout(false);

		}
		#endregion
		private void TransactionListBox_ForceRepaint(object sender, EventArgs e)
		{
			this.Invalidate(false);	
		}

		/// <summary>
		/// Restores the scroll position saved for the new layer.
		/// </summary>
		public void SetLayer(int layer)
		{
			this.Layer = layer;
			this.Invalidate();
			if(Wrapper != null)
			{
				vScrollBar1.Maximum = (int)Wrapper.GetTransactionCount(Layer);
				vScrollBar1.Value = (int)FirstTransaction[layer - 1];
			}
		
		}

		/// <summary>
		/// Puts every layer back at the top for the newly parsed data.
		/// </summary>
		public void ParsingCompleteEvent(object sender, System.EventArgs e)
		{
			this.vScrollBar1.Minimum = 0;
			this.vScrollBar1.Value = 0;
			this.vScrollBar1.Maximum = (int)Wrapper.GetTransactionCount(Layer);
			this.FirstTransaction = new uint[7];
			this.Invalidate();
		}
		/// <summary>
		/// Only the uint.MaxValue index triggers a repaint; any other packet index is ignored.
		/// </summary>
		private void DataChangedEventHandler(object sender, uint packetIdx)
		{
			if(packetIdx == uint.MaxValue)
			{
				this.Invalidate(false);
			}
		}

		public void SetWrapper(ProtocolWrapper wrapper)
		{
			// Unhooks the old wrapper before switching, so it stops driving this control.
			if(this.Wrapper != null)
			{
				this.Wrapper.DataChangedEvent-=new ProtocolWrapper.DataChangedEventHandler(this.DataChangedEventHandler);
				this.Wrapper.ParsingCompleteEvent-=new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingCompleteEvent);
			}
			this.Wrapper = wrapper;
			this.vScrollBar1.Minimum = 0;
			this.vScrollBar1.Value = 0;
			this.FirstTransaction = new uint[7];
			if(wrapper != null)
			{
				Wrapper.DataChangedEvent+=new ProtocolWrapper.DataChangedEventHandler(this.DataChangedEventHandler);
				Wrapper.ParsingCompleteEvent+=new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingCompleteEvent);
				this.vScrollBar1.Maximum = (int)Wrapper.GetTransactionCount(Layer);
			}
			else
				vScrollBar1.Maximum = 0;
			this.Invalidate();
		}

		/// <summary>
		/// Draws rows from the layer's top index until the control's height or the last transaction
		/// is reached. Text is cut to 1000 characters, and the widest drawn line sizes the
		/// horizontal bar. A selected row uses the Highlight color with focus and InactiveCaption
		/// without it.
		/// </summary>
		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			

			long y = 0;
			uint first = this.FirstTransaction[Layer - 1];
			long w = 0, tw;
			if (Wrapper == null)
				return;
			// Shifts the drawing left by the horizontal scroll; the shift is undone before the
			// corner is filled.
			e.Graphics.TranslateTransform(-this.hScrollBar1.Value, 0);
			while (first < Wrapper.GetTransactionCount(Layer) && y < Height)
			{
				bool selected = false;
				Transaction tr = Wrapper.GetTransaction(Layer, first);
				string text = tr.ToString();
				if(text.Length > 1000)
				{
					text = text.Substring(0, 1000);
				}
				foreach(long packet in this.SelectedPackets)
				{
					if(tr.Packets.Contains(packet))
					{
						selected = true;
						break;
					}
				}
				if(selected)
				{
					if(this.ContainsFocus)
						e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, (int)y, vScrollBar1.Left + hScrollBar1.Value, (int)TextHeight);
					else
						e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, 0, (int)y, vScrollBar1.Left + hScrollBar1.Value, (int)TextHeight);
					e.Graphics.DrawString(text, TextFont, SystemBrushes.HighlightText, 0, y);
				}
				else
				{
					e.Graphics.DrawString(text, TextFont, Brushes.Black, 0, y);
				}
				y += TextHeight;
				tw = (long)e.Graphics.MeasureString(text, TextFont).Width;
				w = Math.Max(w, tw);
				first++;
			}
			// The horizontal bar gets a height of 16 only when the widest visible line is wider
			// than the area left of the vertical bar. Otherwise the bar is hidden, and a nonzero
			// offset is reset with a repaint.
			if(w > vScrollBar1.Left)
			{
				hScrollBar1.Maximum = (int)w;
				hScrollBar1.LargeChange = vScrollBar1.Left;
				hScrollBar1.Height = 16;
			}
			else
			{
				hScrollBar1.Height = 0;
				if(hScrollBar1.Value != 0)
				{
					hScrollBar1.Value = 0;
					Invalidate();
				}
			}
			vScrollBar1.Height = Height - hScrollBar1.Height;
			e.Graphics.TranslateTransform(hScrollBar1.Value, 0);
			// Fills the corner square where the two bars meet.
			e.Graphics.FillRectangle(SystemBrushes.Control, hScrollBar1.Width, vScrollBar1.Height, vScrollBar1.Width, hScrollBar1.Height);
		}

		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{	
			if(FirstTransaction[Layer - 1] != e.NewValue)
			{
				FirstTransaction[Layer - 1] = (uint)e.NewValue;
				Invalidate();
			}
		
		}

		/// <summary>
		/// LargeChange is the number of whole visible rows; a height of 300 with 14-pixel rows
		/// gives 21. The horizontal bar starts hidden, and paint decides whether to show it.
		/// </summary>
		private void TransactionListBox_Resize(object sender, System.EventArgs e)
		{
			// Reposition scroll bars
			vScrollBar1.LargeChange = (int)(Height / TextHeight);
			vScrollBar1.Location = new Point(Width - vScrollBar1.Width, 0);
			vScrollBar1.Width = 16; 
			vScrollBar1.Height = Height;
			hScrollBar1.Location = new Point(0, Height - 16);
			hScrollBar1.Height = 0;
			hScrollBar1.Width = vScrollBar1.Left;
			Invalidate();
		}

		private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			Invalidate();
		}

		public event AnalyzerControlEventHandler AnalyzerControlEvent
		{
			add{analyzerControlEvent+=value;}
			remove{analyzerControlEvent-=value;}
		}


		private void TransactionListBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(Wrapper == null)
				return;
			// The clicked row is the top index plus e.Y / TextHeight, using integer division. With
			// top 40, Y 30 and height 14, this gives 42. A click below the last row does nothing.
			if(FirstTransaction[Layer - 1] + e.Y/this.TextHeight < Wrapper.GetTransactionCount(Layer))
			{
				SelectedPackets.Clear();
				SelectedPackets.AddRange(Wrapper.GetTransaction(Layer, (uint)(FirstTransaction[Layer - 1] + e.Y/this.TextHeight)).Packets);
				if(SelectedPackets.Count > 0)
				{
					long[] packets = new long[SelectedPackets.Count];
					SelectedPackets.CopyTo(packets);
					if(analyzerControlEvent != null)
						analyzerControlEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, packets));
				}
				Invalidate();
			}
		}

		public float ScaleFactor
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
		/// <summary>
		/// Arguments must be an int for SetLayer and a long[] for SelectPackets; any other event
		/// type is ignored.
		/// </summary>
		public void SendEvent(object sender, AnalyzerControlEventArgs e)
		{
			switch(e.Type)
			{
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer:
					SetLayer((int)e.Arguments);
					break;
				case AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets:
					this.SelectedPackets.Clear();
					this.SelectedPackets.AddRange((long[])e.Arguments);
					Invalidate(false);
					break;
			}
		}

		/// <summary>
		/// Print, SetPrintRange and the settings members do nothing and return fixed values.
		/// </summary>
		public bool Print(System.Drawing.Graphics graph, int x, int y, int width, int height, PacketExpansionType pExpansion)
		{
			return false;
		}

		public void SetPrintRange(uint firstPacket, uint lastPacket)
		{
			
		}

		public System.Collections.Hashtable GetSettings()
		{
			return new Hashtable();
		}

		public void SetSettings(System.Collections.Hashtable settings)
		{}

		public Control GetControl()
		{
			return this;
		}
	}
}

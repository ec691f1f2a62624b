/*
 * Shows protocol statistics from a ProtocolWrapper as a tree of rows (name, count, filter
 * checkbox) and turns checkbox clicks into packet filters. Each checkbox's Tag holds an
 * InnerTreeStruct that links it to its filter conditions, its parent and its children. Checking a
 * row adds its conditions to the wrapper's applied filter, and unchecking removes them. The filter
 * runs on a worker thread while a progress window pumps the UI. Wrapper events are marshalled to
 * the UI thread to rebuild the tree, sync the checkboxes or update Enabled. SetWrapper must run
 * before any handler that calls EnableHandler, because EnableHandler reads Wrapper.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Timers;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Zusammenfassung für TrafficOverviewWindow.
	/// </summary>
	public class TrafficOverviewWindow : System.Windows.Forms.UserControl, AnalyzerControl
		
		
	{
		/// <summary>
		/// Becomes true after the first rebuild that has top-level entries. That rebuild computes
		/// the column widths, and later rebuilds only update the rows.
		/// </summary>
		private bool AlreadyInitialized = false;
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TrafficOverviewWindow()
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designers
			//
			InitializeComponent();

			// The timer delays re-enabling. SynchronizingObject makes Elapsed run on the UI
			// thread, so it may set Enabled. AutoReset keeps its default, so after each Start the
			// timer fires every 500 ms.
			EnableTimer = new System.Timers.Timer(500);
			EnableTimer.SynchronizingObject = this;
			EnableTimer.Elapsed+=new ElapsedEventHandler(EnableTimer_Elapsed);
			GlobalDisable = false;
			// These handlers are kept in fields so SetWrapper can remove and re-add the same
			// delegate instances.
			this.StatisticDataChangedHandler = new ProtocolWrapper.StatisticDataChangedEventHandler(this.DataChanged);
			this.FilteringCompleteEventHandler = new ProtocolWrapper.FilteringCompleteHandler(this.wrapper_FilterChangedEvent);
			// The root node has no checkbox or conditions; only its Child array is used.
			this.InnerTree = new InnerTreeStruct();
			this.rebuildTree = new RebuildTreeDelegate(this.RebuildTree);
			this.NoAction = false;
		}
		/// <summary>
		/// When true, filter_CheckStateChanged returns at once, so code can set Checked without
		/// starting a filter run.
		/// </summary>
		private bool NoAction;
		/// <summary>
		/// Held true while this control filters or syncs checkboxes, which keeps it disabled
		/// whatever the wrapper's state.
		/// </summary>
		private bool GlobalDisable;
		private System.Timers.Timer EnableTimer;
		/// <summary>
		/// Carries the condition array to Filter_Start, because ThreadStart takes no argument.
		/// </summary>
		private object SubThreadParam;
		private System.Threading.Thread SubThread;
		private ProgressForm ProgressWin;
		private ProtocolWrapper.StatisticDataChangedEventHandler StatisticDataChangedHandler;
		private ProtocolWrapper.FilteringCompleteHandler FilteringCompleteEventHandler;
		private InnerTreeStruct InnerTree;
		private ProtocolWrapper Wrapper;
		private AnalyzerControlEventHandler analyzerControlEvent;
		private Agilent.BRARENIA.ALDEREL.Components.TallalorTable agtTable1;
		private Agilent.BRARENIA.ALDEREL.Components.TallalorTableHeaderRow agtTableHeaderRow1;
		private Agilent.BRARENIA.ALDEREL.Components.TallalorTreeView agtTreeView1;
		public event AnalyzerControlEventHandler AnalyzerControlEvent
		{
			add {analyzerControlEvent+=value;}
			remove {analyzerControlEvent-=value;}
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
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
		
		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.agtTable1 = new Agilent.BRARENIA.ALDEREL.Components.TallalorTable();
			this.agtTableHeaderRow1 = new Agilent.BRARENIA.ALDEREL.Components.TallalorTableHeaderRow();
			this.agtTreeView1 = new Agilent.BRARENIA.ALDEREL.Components.TallalorTreeView();
			this.agtTable1.SuspendLayout();
			this.SuspendLayout();
			// 
			// agtTable1
			// 
			this.agtTable1.AutoScroll = true;
			this.agtTable1.Controls.Add(this.agtTreeView1);
			this.agtTable1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.agtTable1.Location = new System.Drawing.Point(0, 0);
			this.agtTable1.Name = "agtTable1";
			this.agtTable1.Size = new System.Drawing.Size(292, 273);
			this.agtTable1.TabIndex = 0;
			this.agtTable1.Controls.Add(this.agtTableHeaderRow1);
			this.agtTableHeaderRow1.Dock = System.Windows.Forms.DockStyle.Top;
			this.agtTable1.ColumnDescriptions.AddRange(new string[] {
																				 "Type",
																				 "Count",
																				 "Filter out"});
			// 
			// agtTreeView1
			// 
			this.agtTreeView1.AutoScroll = true;
			this.agtTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.agtTreeView1.Location = new System.Drawing.Point(0, 0);
			this.agtTreeView1.Name = "agtTreeView1";
			this.agtTreeView1.Size = new System.Drawing.Size(292, 273);
			this.agtTreeView1.SortView = false;
			this.agtTreeView1.TabIndex = 1;
			// 
			// TrafficOverviewWindow
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.agtTable1);
			this.Name = "TrafficOverviewWindow";
			this.Size = new System.Drawing.Size(292, 273);
			this.agtTable1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void SubThread_Cancel(object sender, EventArgs e)
		{
			SubThread.Abort();
				
		}

		/// <summary>
		/// Checking a row first unchecks its descendants and ancestors, then appends its conditions
		/// to the applied ones. Those uncheckings are not guarded by NoAction, so any box that was
		/// checked re-enters this handler and removes its own conditions. DoEvents lets that happen
		/// before the applied conditions are read.
		/// </summary>
		private void filter_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(this.NoAction)
			{
				return;
			}
			GlobalDisable = true;
			EnableHandler();
			InnerTreeStruct data = (InnerTreeStruct)((CheckBox)sender).Tag;
			ProtocolInterface.SearchConditions[] cond = data.Conds;
			ArrayList sCs = new ArrayList();
			if(((CheckBox)sender).Checked)
			{
				this.UncheckAllClients(data);
				this.UncheckAllParents(data);
				Application.DoEvents();
				sCs.AddRange(this.Wrapper.GetAppliedFilterConditions());
				sCs.AddRange(cond);
			}
			else 
			{
				sCs.AddRange(this.Wrapper.GetAppliedFilterConditions());

				// Removes one CompareTo-equal entry per condition. With applied [A,B,A] and cond
				// [A], the result is [B,A].
				foreach(ProtocolInterface.SearchConditions n in cond)
				{
					for(int i = 0; i < sCs.Count; i++)
					{
						if(n.CompareTo(sCs[i]) == 0)
						{
							sCs.RemoveAt(i);
							break;
						}
					}
				}
				
			}
			ProtocolInterface.SearchConditions[] sc = new ProtocolInterface.SearchConditions[sCs.Count];
			sCs.CopyTo(sc);
			if(this.ProgressWin != null && !this.ProgressWin.IsDisposed)
				this.ProgressWin.Dispose();
			this.ProgressWin = new ProgressForm(this.FindForm(), "Filtering packets", true, false);
			this.ProgressWin.CancelEvent+=new EventHandler(this.SubThread_Cancel);
			this.ProgressWin.Show();
			ProtocolWrapper.processFeedback n2 = new ProtocolWrapper.processFeedback(ProgressHandler);
			Wrapper.ProcessFeedback+=n2;
			this.SubThread = new System.Threading.Thread(new ThreadStart(this.Filter_Start));
			this.SubThreadParam = sc;
			this.SubThread.Start();
			// Waits until the thread has left Unstarted, so the IsAlive loop below cannot end
			// before the thread runs.
			do {}
			while (this.SubThread.ThreadState == System.Threading.ThreadState.Unstarted);
			// Pumps messages while SetFilter runs, so progress updates and the Cancel button,
			// which aborts SubThread, stay responsive.
			while (this.SubThread.IsAlive)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(0); // give way to other threads
			}
			// Unsubscribes the feedback handler before the progress window is disposed.
			Wrapper.ProcessFeedback-=n2;
			this.ProgressWin.Dispose();
			this.ProgressWin = null;
			GlobalDisable = false;
			EnableHandler();

		}

		private void ProgressHandler(object sender, byte percent)
		{
			this.ProgressWin.Value = percent;
		}

		private void Filter_Start()
		{
			Wrapper.SetFilter((ProtocolInterface.SearchConditions[])(SubThreadParam), ProtocolInterface.SearchArgumentLink.and, 0);
		}

		/// <summary>
		/// Top-level entries have a null Parent, so the walk stops before the root, which has no
		/// checkbox.
		/// </summary>
		private void UncheckAllParents(InnerTreeStruct it)
		{
			if(it.Parent != null)
			{
				it.Parent.Elem.Checked = false;
				UncheckAllParents(it.Parent);
			}
		}

		/// <summary>
		/// Depth-first over all descendants. The node's own checkbox is left alone, which lets this
		/// run on the root.
		/// </summary>
		private void UncheckAllClients(InnerTreeStruct it)
		{
			if(it.Child != null)
			{
				foreach(InnerTreeStruct n in it.Child)
				{
					n.Elem.Checked = false;
					this.UncheckAllClients(n);
				}
			}
		}

		/// <summary>
		/// Uses BeginInvoke, so when called off the UI thread the sync happens later and the caller
		/// does not wait.
		/// </summary>
		private void wrapper_FilterChangedEvent(object sender, ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new ProtocolWrapper.FilteringCompleteHandler(realFilterChangedEvent), new object[] {sender, cond, link});
			}
			else
				realFilterChangedEvent(sender, cond, link);
		}

		private void realFilterChangedEvent(object sender, ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link)
		{
			GlobalDisable = true;
			EnableHandler();
			if(this.InnerTree.Child != null)
			{
				// For an AND filter, each checkbox is set to match the conditions. For any other
				// link, every box is cleared. Both paths run with NoAction set.
				if(link == ProtocolInterface.SearchArgumentLink.and)
				{
					foreach(InnerTreeStruct n in this.InnerTree.Child)
					{
						this.CheckFilter(n, cond);
					}
				}
				else 
				{
					NoAction = true;
					this.UncheckAllClients(this.InnerTree);
					NoAction = false;
				}
			}
			GlobalDisable = false;
			EnableHandler();
		}

		/// <summary>
		/// A row is checked only when each of its Conds has a CompareTo-equal entry in cond. Empty
		/// Conds gives false. For example, Conds [A,B] with cond [B,C,A] is checked, while cond [A]
		/// is not. A node with null Conds is skipped with its whole subtree.
		/// </summary>
		private void CheckFilter(InnerTreeStruct it, ProtocolInterface.SearchConditions[] cond)
		{
			if(it.Conds != null)
			{
				bool check = it.Conds.Length > 0;
				for(int i = 0; i < it.Conds.Length && check != false; i++)
				{
					bool tMatch = false;
					foreach(ProtocolInterface.SearchConditions n in cond)
					{
						if(n.CompareTo(it.Conds[i]) == 0)
						{
							tMatch = true;
							break;
						}
					}
					check = check && tMatch;
				}
				NoAction = true;
				it.Elem.Checked = check;
				NoAction = false;
				if(it.Child != null)
				{
					foreach(InnerTreeStruct n in it.Child)
					{
						CheckFilter(n, cond);
					}
				}
			}
		}


		/// <summary>
		/// Both parsing begin and parsing complete arrive here.
		/// </summary>
		private void wrapper_ParsingStateChanged(object sender, EventArgs e)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new EnableDelegate(EnableHandler), new object[0]);
			}
			else
				EnableHandler();
		}



		/// <summary>
		/// Mirrors the displayed tree so a checkbox can reach its conditions and relatives.
		/// </summary>
		private class InnerTreeStruct
		{
			public CheckBox Elem;
			public ProtocolInterface.SearchConditions[] Conds;
			public InnerTreeStruct Parent;
			public InnerTreeStruct[] Child;
			public InnerTreeStruct()
			{
			}
		}

		private void wrapper_FilteringBeginEvent(object sender, System.EventArgs e)
		{
			
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new EnableDelegate(EnableHandler), new object[0]);
			}
			else
				EnableHandler();
		}

		private delegate void EnableDelegate();

		/// <summary>
		/// Disables at once. Enabling is only scheduled: Stop then Start restarts the 500 ms
		/// interval, and Elapsed checks the state again, so a parse or filter that starts in the
		/// meantime keeps the control disabled.
		/// </summary>
		private void EnableHandler()
		{
			if(!Wrapper.ParseInProgress && !Wrapper.FilterInProgress && !this.GlobalDisable)
			{
				this.EnableTimer.Stop();
				this.EnableTimer.Start();
			}
			else
			{
				this.Enabled = false;
			}
		}

		private delegate void RebuildTreeDelegate(ProtocolWrapper p, InnerTreeStruct it);

		public Control GetControl()
		{
			return this;
		}


		private void EnableTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress && !this.GlobalDisable;
		}

		/// <summary>
		/// GetSettings, Print and ScaleFactor return fixed values and ignore their arguments.
		/// </summary>
		public Hashtable GetSettings()
		{
			return new Hashtable();
		}

		public bool Print(System.Drawing.Graphics graph, int x, int startY, int width, int height, PacketExpansionType pExpansion)
		{
			return false;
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
		/// Incoming analyzer events are ignored.
		/// </summary>
		public void SendEvent(object sender, AnalyzerControlEventArgs e)
		{
		}

		public void SetPrintRange(uint firstPacket, uint lastPacket)
		{
		}

		/// <summary>
		/// Removing the handlers before adding them keeps repeated calls with the same
		/// wrapper from subscribing twice. The tree is built from the wrapper before the Wrapper
		/// field is set.
		/// </summary>
		public void SetWrapper(ProtocolWrapper wrapper) 
		{
			wrapper.StatisticDataChangedEvent-=this.StatisticDataChangedHandler;
			wrapper.FilteringCompleteEvent-=this.FilteringCompleteEventHandler;
			wrapper.StatisticDataChangedEvent+=this.StatisticDataChangedHandler;
			wrapper.FilteringCompleteEvent+=this.FilteringCompleteEventHandler;
			RebuildTree(wrapper, this.InnerTree);
			Wrapper = wrapper;
			// Removing through a new delegate works because delegates compare equal by target and
			// method.
			wrapper.ParsingCompleteEvent-=new ProtocolWrapper.ParsingCompleteEventHandler(this.wrapper_ParsingStateChanged);
			wrapper.ParsingBeginEvent-=new ProtocolWrapper.ParsingBeginEventHandler(this.wrapper_ParsingStateChanged);
			wrapper.FilteringBeginEvent-=new ProtocolWrapper.FilteringBeginEventHandler(this.wrapper_FilteringBeginEvent);
			wrapper.ParsingCompleteEvent+=new ProtocolWrapper.ParsingCompleteEventHandler(this.wrapper_ParsingStateChanged);
			wrapper.ParsingBeginEvent+=new ProtocolWrapper.ParsingBeginEventHandler(this.wrapper_ParsingStateChanged);
			wrapper.FilteringBeginEvent+=new ProtocolWrapper.FilteringBeginEventHandler(this.wrapper_FilteringBeginEvent);
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new EnableDelegate(EnableHandler), new object[0]);
			}
			else
				EnableHandler();
		}

		private RebuildTreeDelegate rebuildTree;

		/// <summary>
		/// Replaces the view and the root's Child array with fresh nodes, so every checkbox starts
		/// unchecked until a filter event syncs it. Top-level nodes get no Parent. When the
		/// statistics have no children, the view is cleared but the root's Child array is kept.
		/// </summary>
		private void RebuildTree(ProtocolWrapper p, InnerTreeStruct it)
		{
			this.SuspendLayout();
			this.agtTreeView1.SuspendLayout();
			ProtocolWrapper.StatisticStruct ps = p.GetStatistics();
			this.agtTreeView1.Clear();
			if(ps.Child != null)
			{
				it.Child = new InnerTreeStruct[ps.Child.Length];
				int n = 0;
				foreach(ProtocolWrapper.StatisticStruct sub in ps.Child)
				{
					it.Child[n] = new InnerTreeStruct();
					this.agtTreeView1.Add(this.AddSubtree(sub, it.Child[n]));
					n++;
				}
				if(!AlreadyInitialized)
				{
					this.agtTable1.SetRequiredColumnWidths();
					AlreadyInitialized = true;
				}
				else
					this.agtTable1.UpdateRows();
			}
			this.agtTreeView1.ResumeLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The sender is used as the wrapper to rebuild from.
		/// </summary>
		private void DataChanged(object sender, System.EventArgs e)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(this.rebuildTree, new object[] {sender, this.InnerTree});
			}
			else
				this.rebuildTree((ProtocolWrapper)sender, this.InnerTree);
		}

		/// <summary>
		/// Builds one row: the name label, the count docked right with a trailing space, and a
		/// checkbox whose Tag is the node. The checkbox is disabled when the entry has no
		/// conditions or a zero count. A node is expanded only when its count is positive. Each
		/// child gets its Parent after its own subtree is built.
		/// </summary>
		private Agilent.BRARENIA.ALDEREL.Components.TallalorTreeViewNode AddSubtree(ProtocolWrapper.StatisticStruct s, InnerTreeStruct it)
		{
			Label l = new Label();
			l.Text = s.Name;
			l.AutoSize = true;
			Label c = new Label();
			c.Text = s.Val.ToString() + " ";
			c.AutoSize = true;
			c.Dock = DockStyle.Right;
			CheckBox f = new CheckBox();
			f.Text = " ";
			f.Size = new Size(16, 16);
			f.Tag = it;
			f.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
			f.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			f.CheckStateChanged+=new EventHandler(this.filter_CheckStateChanged);
			if (s.FilterCond.Length == 0 || s.Val == 0)
				f.Enabled = false;
			Agilent.BRARENIA.ALDEREL.Components.TallalorTableRow r = new Agilent.BRARENIA.ALDEREL.Components.TallalorTableRow();
			r.Controls.AddRange(new Control[] {l, c, f});
			it.Elem = f;
			it.Conds = s.FilterCond;
			Agilent.BRARENIA.ALDEREL.Components.TallalorTreeViewNode mn = new Agilent.BRARENIA.ALDEREL.Components.TallalorTreeViewNode(r);
			mn.Expanded = s.Val > 0;
			if(s.Child != null)
			{
				it.Child = new InnerTreeStruct[s.Child.Length];
				int n = 0;
				foreach(ProtocolWrapper.StatisticStruct sub in s.Child)
				{
					it.Child[n] = new InnerTreeStruct();
					mn.Add(this.AddSubtree(sub, it.Child[n]));
					it.Child[n].Parent = it;
					n++;
				}
			}
			return mn;
		}

		public void SetSettings(Hashtable settings)
		{
		}
	}
}

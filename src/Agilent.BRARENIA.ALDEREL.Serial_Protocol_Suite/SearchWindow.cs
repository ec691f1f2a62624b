/*
 * Edits an ordered list of condition groups joined by an AND/OR choice, then either raises search
 * events or applies a filter through the wrapper. Conditions and panel1 hold the same group
 * controls, and every add or remove changes both, then calls ReorderConditions to stack them and
 * resize the form. In search mode Find First raises SearchFirstEvent, Find Next raises
 * SearchNextEvent, and AcceptButton moves between the two. In filter mode Apply Filter runs
 * SetFilter on a worker thread while pumping messages, then closes and disposes the window.
 * SetWrapper must come first, since the groups and ApplyFilter use the wrapper it stores.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class SearchWindow : Form
	{
		/// <summary>
		/// Both events are invoked directly by the button handlers, so a handler must be attached
		/// before the buttons are used.
		/// </summary>
		public SearchEventHandler SearchFirstEvent;
		public SearchEventHandler SearchNextEvent;

		private Button Search_Button;
		private Button Close_Button;
		private Button Next_Button;
		private Button Help_Button;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set once by the constructor; true switches the window to filter mode.
		/// </summary>
		private bool UseForFilter = false;
		private Panel panel1;
		/// <summary>
		/// Ordered SearchConditionGroup controls; this order is both the vertical layout order and
		/// the order of the built conditions.
		/// </summary>
		private ArrayList Conditions;

		private ProtocolWrapper Wrapper;
		private Int32 Layer;
		private HelpProvider helpProvider1;
		private ProgressForm ProgressWin;
		/// <summary>
		/// Kept so the same delegate instances can be removed in SetWrapper and Dispose.
		/// </summary>
		private ProtocolWrapper.FilteringBeginEventHandler FilterBeginHandler;
		private ProtocolWrapper.FilteringCompleteHandler FilterCompleteHandler;
		private SearchConditionGroup searchConditionGroup1;

		private ComboBox linkBox;

		public SearchWindow(bool useForFilter)
		{
			UseForFilter = useForFilter;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Index 0 is "AND", so the link starts as AND.
			linkBox.SelectedIndex = 0;
			helpProvider1.HelpNamespace = HelperFunctions.HelpNamespaceGet();
		
			Conditions = new ArrayList();
			// The designer-made group is the first condition; its ChangedConditionEvent was
			// already hooked in InitializeComponent.
			Conditions.Add(searchConditionGroup1);
			searchConditionGroup1.RemoveConditionEvent += new EventHandler(RemoveCondition);
			searchConditionGroup1.AddConditionEvent += new EventHandler(AddCondition);
			if (UseForFilter)
			{
				// With the Search button gone, the renamed Next button is the only action and
				// becomes the Enter key target.
				Controls.Remove(Search_Button);
				Next_Button.Text = "Apply Filter";
				AcceptButton = Next_Button;
				Text = "Filter";

				helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Filter_Dialog.htm");
				helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
			}

			

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Wrapper is only assigned in SetWrapper, so a window disposed before it has none.
			if (Wrapper != null)
			{
				Wrapper.FilteringBeginEvent -= FilterBeginHandler;
				Wrapper.FilteringCompleteEvent -= FilterCompleteHandler;
			}
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchWindow));
			this.Search_Button = new System.Windows.Forms.Button();
			this.Close_Button = new System.Windows.Forms.Button();
			this.Next_Button = new System.Windows.Forms.Button();
			this.searchConditionGroup1 = new Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.SearchConditionGroup();
			this.Help_Button = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.linkBox = new System.Windows.Forms.ComboBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Search_Button
			// 
			this.Search_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Search_Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Search_Button.Location = new System.Drawing.Point(199, 64);
			this.Search_Button.Name = "Search_Button";
			this.Search_Button.TabIndex = 1;
			this.Search_Button.Text = "Find First";
			this.Search_Button.Click += new System.EventHandler(this.SearchButton_Click);
			// 
			// Close_Button
			// 
			this.Close_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Close_Button.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.Close_Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Close_Button.Location = new System.Drawing.Point(359, 64);
			this.Close_Button.Name = "Close_Button";
			this.Close_Button.TabIndex = 3;
			this.Close_Button.Text = "Close";
			this.Close_Button.Click += new System.EventHandler(this.EndButton_Click);
			// 
			// Next_Button
			// 
			this.Next_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Next_Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Next_Button.Location = new System.Drawing.Point(279, 64);
			this.Next_Button.Name = "Next_Button";
			this.Next_Button.TabIndex = 2;
			this.Next_Button.Text = "Find Next";
			this.Next_Button.Click += new System.EventHandler(this.NextButton_Click);
			// 
			// searchConditionGroup1
			// 
			this.searchConditionGroup1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.searchConditionGroup1.Location = new System.Drawing.Point(0, 0);
			this.searchConditionGroup1.Name = "searchConditionGroup1";
			this.searchConditionGroup1.Size = new System.Drawing.Size(710, 24);
			this.searchConditionGroup1.TabIndex = 0;
			this.searchConditionGroup1.ChangedConditionEvent += new System.EventHandler(this.ResetSearch);
			// 
			// Help_Button
			// 
			this.Help_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Help_Button.Location = new System.Drawing.Point(439, 64);
			this.Help_Button.Name = "Help_Button";
			this.Help_Button.TabIndex = 4;
			this.Help_Button.Text = "Help";
			this.Help_Button.Click += new System.EventHandler(this.Help_Button_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add(this.searchConditionGroup1);
			this.panel1.Location = new System.Drawing.Point(0, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(710, 24);
			this.panel1.TabIndex = 13;
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "";
			// 
			// linkBox
			// 
			this.linkBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.linkBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.linkBox.Items.AddRange(new object[] {
														 "AND",
														 "OR"});
			this.linkBox.Location = new System.Drawing.Point(648, 4);
			this.linkBox.MaxDropDownItems = 2;
			this.linkBox.Name = "linkBox";
			this.linkBox.Size = new System.Drawing.Size(56, 21);
			this.linkBox.TabIndex = 14;
			// 
			// SearchWindow
			// 
			this.AcceptButton = this.Search_Button;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.Close_Button;
			this.ClientSize = new System.Drawing.Size(712, 93);
			this.Controls.Add(this.linkBox);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.Help_Button);
			this.Controls.Add(this.Next_Button);
			this.Controls.Add(this.Close_Button);
			this.Controls.Add(this.Search_Button);
			this.HelpButton = true;
			this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Find_Menu.htm");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(10000, 120);
			this.MinimumSize = new System.Drawing.Size(500, 120);
			this.Name = "SearchWindow";
			this.helpProvider1.SetShowHelp(this, true);
			this.Text = "Find";
			this.VisibleChanged += new System.EventHandler(this.SearchWindow_VisibleChanged);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set the wrapper object and layer to search in. 
		/// </summary>
		public bool SetWrapper(ProtocolWrapper wrapper, Int32 layer)
		{
			Layer = layer;
			// The old wrapper's handlers are removed even when the new wrapper is then rejected
			// for having no packets.
			if (Wrapper != null)
			{
				Wrapper.FilteringBeginEvent -= FilterBeginHandler;
				Wrapper.FilteringCompleteEvent -= FilterCompleteHandler;
			}
			Wrapper = wrapper;
			// Returns false before hooking events or passing the wrapper to any group, but Wrapper
			// has already been replaced.
			if (wrapper.NumberOfPackets(0) == 0)
				return false;

			if (UseForFilter)
			{
				// If a filter is already running, both buttons start disabled until the complete
				// event.
				Search_Button.Enabled = !wrapper.FilterInProgress;
				Next_Button.Enabled = !wrapper.FilterInProgress;
				FilterBeginHandler = new ProtocolWrapper.FilteringBeginEventHandler( Wrapper_FilteringBeginEvent );
				FilterCompleteHandler = new ProtocolWrapper.FilteringCompleteHandler( Wrapper_FilteringCompleteEvent );
				wrapper.FilteringBeginEvent += FilterBeginHandler;
				wrapper.FilteringCompleteEvent += FilterCompleteHandler;

				UpdateConditions();
			}
			// In filter mode searchConditionGroup1 has just been cleared from the panel, yet it
			// still gets the wrapper and supplies the result.
			return searchConditionGroup1.SetWrapper(wrapper, layer);
		}

		/// <summary>
		/// Only in filter mode: replaces every group with one per applied filter condition, or with
		/// one blank group when none is applied.
		/// </summary>
		private void UpdateConditions()
		{
			if (UseForFilter)
			{
				ProtocolInterface.SearchConditions[] pfs = Wrapper.GetAppliedFilterConditions();
				panel1.Controls.Clear();
				Conditions.Clear();
				// For example, two applied conditions give groups at indices 0 and 1, later placed
				// at y 0 and y height+5.
				if (pfs.Length > 0) //use conditions if some exist
				{
					for (int i = 0; i < pfs.Length; i++)
					{
						SearchConditionGroup newSearch = new SearchConditionGroup(Wrapper, Layer, pfs[i]);
						newSearch.ChangedConditionEvent +=new EventHandler(ResetSearch);
						newSearch.AddConditionEvent += new EventHandler(AddCondition);
						newSearch.RemoveConditionEvent += new EventHandler(RemoveCondition);
						newSearch.Anchor = searchConditionGroup1.Anchor;
						newSearch.Size = searchConditionGroup1.Size;
						Conditions.Insert(i, newSearch);
						panel1.Controls.Add(newSearch);
					}
					if (Wrapper.GetAppliedFilterLink() == ProtocolInterface.SearchArgumentLink.and)
						linkBox.SelectedItem = "AND";
					else
						linkBox.SelectedItem = "OR";
				}
				else //make a new default condition
				{
					SearchConditionGroup newSearch = new SearchConditionGroup();
					newSearch.SetWrapper(Wrapper, Layer);
					newSearch.ChangedConditionEvent +=new EventHandler(ResetSearch);
					newSearch.AddConditionEvent += new EventHandler(AddCondition);
					newSearch.RemoveConditionEvent += new EventHandler(RemoveCondition);
					newSearch.Anchor = searchConditionGroup1.Anchor;
					newSearch.Size = searchConditionGroup1.Size;
					Conditions.Insert(0, newSearch);
					panel1.Controls.Add(newSearch);
				}
				// The designer group stays only as the template for Anchor and Size.
				ReorderConditions();
			}
		}

		private void AddCondition(object sender, EventArgs e)
		{
			SuspendLayout();
			if (!UseForFilter)
				AcceptButton = Search_Button;

			SearchConditionGroup newSearch = new SearchConditionGroup();
			newSearch.SetWrapper(Wrapper, Layer);
			newSearch.ChangedConditionEvent +=new EventHandler(ResetSearch);
			newSearch.AddConditionEvent += new EventHandler(AddCondition);
			newSearch.RemoveConditionEvent += new EventHandler(RemoveCondition);
			newSearch.Anchor = searchConditionGroup1.Anchor;
			newSearch.Size = searchConditionGroup1.Size;
			// The new group goes just after the group whose add was pressed; if that sender isn't
			// in the list, IndexOf gives -1 and it goes first.
			Conditions.Insert(Conditions.IndexOf(sender) + 1, newSearch);
			panel1.Controls.Add(newSearch);
			ReorderConditions();
			ResumeLayout();
		}


		private void ReorderConditions()
		{
			// The cap is 29 per condition plus 91, limited to the working area below the form's
			// top; three conditions give 178. A form already at its cap follows the new cap,
			// otherwise only the cap changes.
			if (Size.Height == MaximumSize.Height)
			{
				MaximumSize = new Size(MaximumSize.Width, Math.Min((29 * Conditions.Count) + 91, Screen.GetWorkingArea(this).Height - Top));
				Size = new Size(Size.Width, MaximumSize.Height);
			}
			else MaximumSize = new Size(MaximumSize.Width, Math.Min((29 * Conditions.Count) + 91, Screen.GetWorkingArea(this).Height - Top));
			Int32 l = 0;
			foreach (SearchConditionGroup group in Conditions)
			{
				// Positions are within the scrolling panel, 5 pixels apart.
				group.Location = new Point(0, l);
				l += group.Height + 5;
			}
		}
		private void RemoveCondition(object sender, EventArgs e)
		{
			// The last remaining group can't be removed, so at least one condition always exists.
			if (Conditions.Count > 1)
			{
				if (!UseForFilter)
					AcceptButton = Search_Button;
				SuspendLayout();
				panel1.Controls.Remove((Control)sender);
				Conditions.Remove(sender);
				ReorderConditions();
				ResumeLayout();
			}
		}

		private void EndButton_Click(object sender, EventArgs e)
		{
			Hide();
		}

		private ProtocolInterface.SearchConditions[] BuildConditions()
		{
			// One entry per group, in list order.
			ProtocolInterface.SearchConditions[] conditions = new ProtocolInterface.SearchConditions[Conditions.Count];
			for (int i = 0; i < Conditions.Count; i++)
			{
				conditions[i] = ((SearchConditionGroup)Conditions[i]).GetCondition();
			}
			return conditions;
		}

		private ProtocolInterface.SearchArgumentLink ConditionLink
		{
			get
			{
				// Any selection other than "OR" gives the and link.
				if (linkBox.SelectedItem.ToString() == "OR")
					return ProtocolInterface.SearchArgumentLink.or;
				return ProtocolInterface.SearchArgumentLink.and;
			}
		}

		private void SearchButton_Click(object sender, EventArgs e)
		{
			
			SearchFirstEvent(sender, BuildConditions(), ConditionLink);
			// After a first search, Enter continues with Find Next.
			AcceptButton = Next_Button;
		}

		private void NextButton_Click(object sender, EventArgs e)
		{
			if (UseForFilter)
			{
				ProgressWin = new ProgressForm(this, "Filtering...", true, false);
				ProgressWin.Show();
				Application.DoEvents();
				Thread filterThread = new Thread( new ThreadStart( ApplyFilter ) );
				filterThread.Name = "Apply filter thread";
				filterThread.Start();

				// Waits for the thread to leave Unstarted, since IsAlive is false before start and
				// the next loop would end at once.
				do
				{
				}
				while( filterThread.ThreadState == ThreadState.Unstarted );

				while( filterThread.IsAlive )
				{
					// Pumping messages keeps the progress window painting while the filter runs.
					Application.DoEvents();
				}

				ProgressWin.Dispose();
				// The window disposes itself after filtering, so it can't be shown again.
				DialogResult = DialogResult.OK;
				this.Dispose();
			}
			else
			{
			AcceptButton = Next_Button;
			SearchNextEvent(sender, BuildConditions(), ConditionLink);
			}
		}

		private void FilterProcess( object sender, byte process )
		{
			// Receives the filter's progress byte and shows it in the progress window.
			ProgressWin.Value = process;
		}

		private void ApplyFilter()
		{
			// The handler is added for this run only, as the window is disposed after it.
			Wrapper.ProcessFeedback += new ProtocolWrapper.processFeedback( FilterProcess );
			Wrapper.SetFilter(BuildConditions(), ConditionLink, Layer);
			// Delegates compare by target and method, so this new instance removes the one added
			// above.
			Wrapper.ProcessFeedback -= new ProtocolWrapper.processFeedback( FilterProcess );
		}

		private void ResetSearch(object sender, EventArgs e)
		{
			// Any condition change makes Enter start a fresh search rather than continue.
			if (!UseForFilter)
				AcceptButton = Search_Button;
		}

		private void Help_Button_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpProvider1.HelpNamespace,
				helpProvider1.GetHelpNavigator (this),
				helpProvider1.GetHelpKeyword (this));
		}

		private delegate void UpdateConditionsHandler();
		/// <summary>
		/// UpdateConditions reads the applied conditions from the wrapper rather than from the
		/// event arguments; Invoke runs it on the window's thread when the event is raised on
		/// another.
		/// </summary>
		private void Wrapper_FilteringCompleteEvent( object sender, ProtocolInterface.SearchConditions[] pfs, ProtocolInterface.SearchArgumentLink link )
		{
			//work on thread update conditions
			if (InvokeRequired)
				Invoke( new UpdateConditionsHandler( UpdateConditions ) );
			else
				UpdateConditions();
			Next_Button.Enabled = true;
			Search_Button.Enabled = true;

		}

		private void Wrapper_FilteringBeginEvent(object sender, EventArgs e)
		{
			// Both buttons stay disabled until the complete event re-enables them.
			Next_Button.Enabled = false;
			Search_Button.Enabled = false;
		}

		private void SearchWindow_VisibleChanged(object sender, EventArgs e)
		{
			// Each time the window is shown, groups are reloaded from the applied filter;
			// UpdateConditions does nothing in search mode.
			if (Visible)
			{
				if (InvokeRequired)
					Invoke( new UpdateConditionsHandler( UpdateConditions ) );
				else
					UpdateConditions();
			}
		}

		/// <summary>
		/// Signature shared by both search events: the built conditions and their link.
		/// </summary>
		public delegate void SearchEventHandler(object sender, ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link);
	}
}

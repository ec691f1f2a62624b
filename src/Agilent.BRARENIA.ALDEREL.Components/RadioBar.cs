using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Display Direction
	/// </summary>
	public enum RADIOBAR_Directions
	{
		HORIZONTAL,
		VERTICAL
	};

	/// <summary>
	/// Constants for Checkbox/Radiobottons
	/// </summary>
	public enum RADIOBAR_CheckStyles
	{
		CheckBox, RadioButton
	};

	/// <summary>
	/// Summary description for RadioBar.
	/// </summary>
	public class RadioBar : System.Windows.Forms.UserControl
	{
		public RadioBar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Modification Handling

		/// <summary>
		/// Backing delegate for SelectionChangedEvent; raised only from
		/// checkSelectionChangedEventSend, so it fires once per change batch rather than once per
		/// child box.
		/// </summary>
		private EventHandler selectionChangedEvent;

		[Category("Property Changed"),Description("occures when stored numeric value has changed, see TextChanged if you wanna be called in case if displayed format changed")]
		public event EventHandler SelectionChangedEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stores the handler itself, so a later remove of the same method still
				// matches by target and method.
				selectionChangedEvent+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				selectionChangedEvent-=value;
			}
		}

		#endregion

		#region Members of RadiblBar
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Radio Boxes or CheckBoxes array
		/// </summary>
		private object[] radios=null;



		private int checkdistance=2;
		/// <summary>
		/// distance between boxes and between box and name
		/// </summary>
		[Category("Appearance"),DefaultValue(2),Description("distance between items")]
		public int CheckDistance
		{
			get
			{
				return checkdistance;
			}
			set
			{
				if (value==checkdistance)
					return;

				checkdistance=value;
				redisplay();
			}
		}


		private RADIOBAR_Directions direction=RADIOBAR_Directions.VERTICAL;
		/// <summary>
		/// display direction - horizontal/vertical
		/// </summary>
		[Category("Appearance"),DefaultValue(RADIOBAR_Directions.VERTICAL),Description("gets or sets the direction of the bar")]
		public RADIOBAR_Directions DisplayDirection
		{
			get
			{
				return direction;
			}
			set
			{
				if (value==direction)
					return;

				direction=value;
				redisplay();
			}
		}

		/// <summary>
		/// true if user can uncheck all checkboxes/radiobuttons
		/// </summary>
		private bool selectnullallowed=true;

		/// <summary>
		/// true if user can uncheck all checkboxes/radiobuttons
		/// </summary>
		[Category("Appearance"),DefaultValue(true),Description("allow/deny that none of the items is selected by user")]
		public bool SelectNullAllowed
		{
			get
			{
				return selectnullallowed;
			}
			set
			{
				selectnullallowed=value;
			}
		}

		/// <summary>
		/// true if user can select multiple items
		/// </summary>
		private bool multiselect=true;
		/// <summary>
		/// true if user can select multiple items
		/// </summary>
		[Category("Appearance"),DefaultValue(true),Description("allow/deny select multiple items")]
		public bool MultiSelect
		{
			get
			{
				return multiselect;
			}
			set
			{
				multiselect=value;
				// Switching the mode drops every selection without raising the event, so a
				// single-select bar never keeps several leftover indexes.
				selectedindexes=new ArrayList();
				redisplaySelection();
			}
		}
		/// <summary>
		/// true if checked items are redisplayed now
		/// </summary>
		private bool redisplayingSel=false;
		/// <summary>
		/// true if selection is changed
		/// </summary>
		private bool selectionchanged= false;

		[Category("Appearance"),Description("gets or sets selected indexes")]
		public int[] SelectedIndexes
		{
			get
			{
				int[] list=new int[selectedindexes.Count];
				for (int i=0;i<list.Length;i++)
				{
					list[i]=(int)selectedindexes[i];
				}
				return list;
			}
			set
			{
				// The old selection is discarded first; with MultiSelect off only the last index
				// in the array survives, because each addselect clears the list.
				selectedindexes=new ArrayList();
				for (int i=0;i<value.Length;i++)
				{
					addselect(value[i]);
				}
				// Raise the event before updating the boxes; redisplaySelection sets
				// redisplayingSel, so the child CheckedChanged calls it causes are ignored and
				// cannot re-enter the selection logic.
				checkSelectionChangedEventSend();
				redisplaySelection();
			}
		}

		public bool isItemSelected(int item)
		{
			for (int i=0;i<selectedindexes.Count;i++)
			{
				if (((int)selectedindexes[i])==item)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Out-of-range or otherwise failing calls are swallowed, so callers get no error for a bad
		/// index.
		/// </summary>
		public void selectItem(int item, bool selected)
		{
			try
			{
				if (selected)
					addselect(item);
				else
					removeselect(item);

				checkSelectionChangedEventSend();
				redisplaySelection();
			}
			catch(Exception e)
			{
				
			}
		}

		/// <summary>
		/// selected ndexes, if not multiselect, than only first is used
		/// </summary>
		private ArrayList selectedindexes=new ArrayList();

		/// <summary>
		/// current CheckStyle
		/// </summary>
		private RADIOBAR_CheckStyles checkstyle= RADIOBAR_CheckStyles.CheckBox;

		/// <summary>
		/// CheckStyle - CheckBox or RadioButton
		/// </summary>
		[Category("Appearance"),DefaultValue(RADIOBAR_CheckStyles.CheckBox),Description("CheckBox or RadioButton- Style")]
		public RADIOBAR_CheckStyles Checkstyle
		{
			get
			{
				return checkstyle;
			}
			set
			{
				if (value==checkstyle)
					return;

				checkstyle=value;
				createRadioObjects();
				redisplay();
			}
		}

		/// <summary>
		/// enable/disable one item
		/// </summary>
		/// <param name="item"></param>
		/// <param name="enable"></param>
		public void setEnableItem(int item, bool enable)
		{
			try
			{
				Control c=(Control)radios[item];
				// A child can only be enabled while the bar itself is enabled; enabling the bar
				// later does not re-enable children that were set here.
				c.Enabled=(enable) && (this.Enabled);
			}
			catch(Exception e)
			{
				
			}
		}

		/// <summary>
		/// gets the Enable-Flag
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool getEnableItem(int item)
		{
			try
			{
				Control c=(Control)radios[item];
				return c.Enabled;
			}
			catch(Exception e)
			{
				return false;
			}
		}

		/// <summary>
		/// items
		/// </summary>
		string[] items=null;
		/// <summary>
		/// items
		/// </summary>
		[DefaultValue(null),Description("Items to display"),Category("Appearance")]
		public string[] Items
		{
			get
			{
				return items;
			}
			set
			{
				// Null or empty lists are rejected, so redisplay never lays out a zero-item bar
				// with a negative size.
				if (value==null)
					throw new Exception("incorrect List of Items for RadioBar");
				if (value.Length==0)
					throw new Exception("incorrect count of Items (at least one) for RadioBar");

				items=value;
				createRadioObjects();
				redisplay();
			}
		}


		#endregion

		#region logic for RadioBar

		/// <summary>
		/// creates Checkbuttons oder RadioButtons
		/// </summary>
		private void createRadioObjects()
		{
			// Rebuilding the boxes always resets the selection and any pending change flag; no
			// event is raised for the lost selection.
			selectedindexes=new ArrayList();
			selectionchanged=false;

			if (items==null)
				return;

			radios=new object[items.Length];

			for (int i=0;i<items.Length;i++)
			{
				object c=null;
				RADIOBAR_CheckStyles ch=checkstyle;
				if (ch ==RADIOBAR_CheckStyles.CheckBox)
				{
					c=new CheckBox();
					((CheckBox)c).Text=items[i];
					((CheckBox)c).Checked=false;
					((CheckBox)c).CheckedChanged+=new EventHandler(ChildCheckChanged);
				}else
				{
					c=new RadioButton();
					((RadioButton)c).Text=items[i];
					((RadioButton)c).Checked=false;
					((RadioButton)c).AutoCheck=false;
					((RadioButton)c).Click+=new EventHandler(RadioButtonClicked);
					((RadioButton)c).CheckedChanged+=new EventHandler(ChildCheckChanged);
				}

				radios[i]=c;
			}
		}

		/// <summary>
		/// to force radionbuttons to behave as radiobuttons, for checkboxes dosenot need that
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RadioButtonClicked(object sender, EventArgs e)
		{
			// Toggles on every click, so clicking a checked radio button tries to uncheck it;
			// removeselect may refuse that when SelectNullAllowed is false.
			RadioButton rd=(RadioButton)sender;
			rd.Checked=!rd.Checked;
		}

		/// <summary>
		/// generell child boxes Change handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ChildCheckChanged(object sender, EventArgs e)
		{
			// Ignores the CheckedChanged calls that redisplaySelection itself causes while it
			// writes the check states.
			if (redisplayingSel)
				return;

			for (int i=0;i<radios.Length;i++)
			{
				if (radios[i]==sender)
				{
					bool ischecked=false;
					RADIOBAR_CheckStyles ch=Checkstyle;
					if (ch==RADIOBAR_CheckStyles.CheckBox)
					{
						ischecked=((CheckBox)sender).Checked;
					}else
					{
						ischecked=((RadioButton)sender).Checked;
					}

					if (ischecked)
					{
						addselect(i);
					}
					else
					{
						removeselect(i);
					}
				}
			}

			// Redisplay runs even when nothing changed, because the clicked box may have to be
			// reset to match a refused change, e.g. the last selected item with SelectNullAllowed
			// false.
			redisplaySelection();
			checkSelectionChangedEventSend();
		}

		/// <summary>
		/// check if index is selected
		/// </summary>
		/// <param name="idx"></param>
		/// <returns></returns>
		private bool isselect(int idx)
		{
			return selectedindexes.Contains(idx);
		}

		/// <summary>
		/// select one index
		/// </summary>
		/// <param name="idx"></param>
		private void addselect(int idx)
		{
			// In single-select mode the list holds at most one index, so selecting a new item
			// replaces the old one.
			if (!multiselect)
				selectedindexes.Clear();

			if (!selectedindexes.Contains(idx))
			{
				// The index is boxed into the ArrayList; Contains and Remove still match because
				// boxed ints compare by value.
				selectedindexes.Add(idx);
				selectionchanged=true;
			}
		}

		/// <summary>
		/// unselect one index
		/// </summary>
		/// <param name="idx"></param>
		private void removeselect(int idx)
		{
			// When empty selection is not allowed, the last remaining index is kept; with one
			// selected item removing any index is refused, even one that is not selected.
			if (!selectnullallowed && selectedindexes.Count<=1)
				return;

			if (selectedindexes.Contains(idx))
			{
				selectedindexes.Remove(idx);
				selectionchanged=true;
			}
		}

		/// <summary>
		/// check if event should be sent
		/// </summary>
		private void checkSelectionChangedEventSend()
		{
			if (selectionchanged)
			{
				// Clear the flag before calling handlers so a handler that changes the selection
				// again can raise its own event.
				selectionchanged=false;
				if (selectionChangedEvent!=null)
					selectionChangedEvent(this, new EventArgs());
			}
		}
		/// <summary>
		/// set all check boxes due to selectedindexes
		/// </summary>
		private void redisplaySelection()
		{
			if (radios==null)
				return;

			// Guards ChildCheckChanged against the CheckedChanged events raised by the writes
			// below.
			redisplayingSel=true;
			for (int i=0;i<radios.Length;i++)
			{
				RADIOBAR_CheckStyles ch=Checkstyle;
				if (ch== RADIOBAR_CheckStyles.CheckBox)
				{
					if (isselect(i))
					{
						((CheckBox)(radios[i])).Checked=true;
					}else
					{
						((CheckBox)(radios[i])).Checked=false;
					}
				}else
				{
					if (isselect(i))
					{
						((RadioButton)(radios[i])).Checked=true;
					}else
					{
						((RadioButton)(radios[i])).Checked=false;
					}

				}
			}
			redisplayingSel=false;
		}

		/// <summary>
		/// completely redisplay all check boxes
		/// </summary>
		private void redisplay()
		{
			if (radios==null)
				return;

			this.SuspendLayout();

			this.Controls.Clear();

			for (int i=0;i<radios.Length;i++)
			{
				Panel p=new Panel();
				p.Size=new System.Drawing.Size(16,16);
				Control c=(Control)radios[i];
				// Each item is a 16x16 box inside a 16x16 panel, so text longer than the box is
				// clipped.
				c.Size=new System.Drawing.Size(16,16);
				c.Location=new System.Drawing.Point(0,0);
				c.Text=Items[i];
				p.Controls.Add(c);

				if (DisplayDirection==RADIOBAR_Directions.VERTICAL)
				{
					// Items sit on a 16 + CheckDistance pitch; with the default 2, item 3 is at
					// offset 54.
					p.Location=new System.Drawing.Point(0,i*(16+CheckDistance));
				}else
				{
					p.Location=new System.Drawing.Point(i*(16+CheckDistance),0);
				}

				this.Controls.Add(p);
			}

			if (DisplayDirection==RADIOBAR_Directions.VERTICAL)
			{
				this.Width=16;
				// No gap after the last item: 4 items with distance 2 give 4*16 + 3*2 = 70.
				this.Height=radios.Length*16	+   (radios.Length-1) * CheckDistance;
			}else
			{
				this.Height=16;
				this.Width=radios.Length*16 +  (radios.Length-1) * CheckDistance;
			}

			redisplaySelection();
			this.ResumeLayout(true);
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// RadioBar
			// 
			this.Name = "RadioBar";
			this.Size = new System.Drawing.Size(632, 296);

		}
		#endregion

		#region class RadioBarItem
		/// <summary>
		/// one item for radiobar
		/// </summary>
		public class RadioBarItem
		{
			#region Text-Property
			/// <summary>
			/// Text-Property
			/// </summary>
			private string text="";

			#endregion
			#region "Enable"-Property
			/// <summary>
			/// "Enabled"-Property
			/// </summary>
			private bool enabled=true;
			#endregion

			#region property notification
		
			private EventHandler propertyChangedEvent;


			/// <summary>
			/// Raised by Text and Enabled only when the stored value actually changes.
			/// </summary>
			public event EventHandler PropertyChanged
			{
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					propertyChangedEvent+=value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					propertyChangedEvent-=value;
				}
			}
			#endregion

			#region accessible properties
			public string Text
			{
				get
				{
					return text;
				}
				set
				{
					if (text!=value)
					{
						text=value;

						if (propertyChangedEvent!=null)
							propertyChangedEvent(this, new EventArgs());
					}
				}
			}
			public bool Enabled
			{
				get
				{
					return enabled;
				}
				set
				{
					if (value!=enabled)
					{
						enabled=value;

						if (propertyChangedEvent!=null)
							propertyChangedEvent(this, new EventArgs());
					}
				}
			}
			#endregion
		}

		#endregion

	}
}

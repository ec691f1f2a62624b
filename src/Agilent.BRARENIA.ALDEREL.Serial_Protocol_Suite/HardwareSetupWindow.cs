/*
 * Shows one analyzer port's hardware settings, lets the user edit them, and writes them back to
 * the hardware. The public constructor reads each setting through the analyzer wrapper and passes
 * the packed integer to PropChangedHandler. That handler decodes it into radio buttons and list
 * selections, and it then keeps following the wrapper's PropertyChanged event. The radios exist in
 * three views: a combined one, an Upstream one and a Downstream one. Click handlers copy choices
 * between the views, so Apply can read only the two per-direction views. Apply packs those choices
 * back into integers, sends each to the hardware and saves it under the current user's registry.
 * The private constructor must build the Polarity lookup before any value is loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
    /// <summary>
    /// Settings dialog for one analyzer port. Per-direction hardware values put upstream in the low
    /// byte and downstream in the high byte. The Up/Downstream tab mirrors both directions and
    /// shows no choice where they differ.
    /// </summary>
    public class HardwareSetupWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the General page plus either the combined page or the two per-direction pages.
        /// Removed pages live on in their fields, so AdvancedBox_CheckedChanged can put them back
        /// later.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage BothTabPage;
        private Crownwood.DotNetMagic.Controls.TabPage UpstreamTabPage;
        private Crownwood.DotNetMagic.Controls.TabPage DownstreamTabPage;
        /// <summary>
        /// OK runs Apply_Button_Click and then hides. Cancel only hides.
        /// </summary>
        private System.Windows.Forms.Button OK_Button;
        private System.Windows.Forms.Button Apply_Button;
        private System.Windows.Forms.Button Cancel_Button;
        /// <summary>
        /// Opens the help topic through Help_Button_Click. F1 reaches the same topic through
        /// helpProvider1.
        /// </summary>
        private System.Windows.Forms.Button Help_Button;
        /// <summary>
        /// Indexed [view, lane, state]. View 0 is the Up/Downstream tab, 1 Upstream and 2
        /// Downstream. Lane runs 0 to 7. State 0 is Normal and 1 is Inverted.
        /// </summary>
        private System.Windows.Forms.RadioButton[, ,] Polarity;
        /// <summary>
        /// Controls of the combined Up/Downstream tab. None of their names contains "Up" or "Down",
        /// and the Click handlers rely on that to tell them from per-direction controls.
        /// </summary>
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel DescramblerPanel;
        private System.Windows.Forms.RadioButton DescramblerOn;
        private System.Windows.Forms.RadioButton DescramblerOff;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel LaneReversalPanel;
        private System.Windows.Forms.RadioButton LaneReversalOn;
        private System.Windows.Forms.RadioButton LaneReversalOff;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        /// <summary>
        /// Each lane panel holds one Normal/Inverted pair, so checking one radio in code or by
        /// click unchecks its sibling.
        /// </summary>
        private System.Windows.Forms.Panel PolarityLane1Panel;
        private System.Windows.Forms.Panel PolarityLane2Panel;
        private System.Windows.Forms.Panel PolarityLane3Panel;
        private System.Windows.Forms.Panel PolarityLane4Panel;
        private System.Windows.Forms.Panel PolarityLane5Panel;
        private System.Windows.Forms.Panel PolarityLane6Panel;
        private System.Windows.Forms.Panel PolarityLane7Panel;
        private System.Windows.Forms.Panel PolarityLane8Panel;
        /// <summary>
        /// The field numbered Lane1 sits beside the "Lane 0" label. It is lane index 0 in Polarity
        /// and bit 0 in the packed polarity value, and the other lanes follow the same shift down
        /// by one.
        /// </summary>
        private System.Windows.Forms.RadioButton PolarityLane1Normal;
        private System.Windows.Forms.RadioButton PolarityLane1Inverse;
        private System.Windows.Forms.RadioButton PolarityLane2Normal;
        private System.Windows.Forms.RadioButton PolarityLane2Inverse;
        private System.Windows.Forms.RadioButton PolarityLane3Normal;
        private System.Windows.Forms.RadioButton PolarityLane3Inverse;
        private System.Windows.Forms.RadioButton PolarityLane4Normal;
        private System.Windows.Forms.RadioButton PolarityLane4Inverse;
        private System.Windows.Forms.RadioButton PolarityLane5Normal;
        private System.Windows.Forms.RadioButton PolarityLane5Inverse;
        private System.Windows.Forms.RadioButton PolarityLane6Normal;
        private System.Windows.Forms.RadioButton PolarityLane6Inverse;
        private System.Windows.Forms.RadioButton PolarityLane7Normal;
        private System.Windows.Forms.RadioButton PolarityLane7Inverse;
        private System.Windows.Forms.RadioButton PolarityLane8Normal;
        private System.Windows.Forms.RadioButton PolarityLane8Inverse;
        /// <summary>
        /// Upstream tab controls, view 1 of Polarity. Every name contains "Up", which sends their
        /// clicks into the merge branch of the Click handlers.
        /// </summary>
        private System.Windows.Forms.Label label2Up;
        private System.Windows.Forms.Panel DescramblerPanelUp;
        private System.Windows.Forms.Label label3Up;
        private System.Windows.Forms.Panel LaneReversalPanelUp;
        private System.Windows.Forms.RadioButton LaneReversalOnUp;
        private System.Windows.Forms.RadioButton LaneReversalOffUp;
        private System.Windows.Forms.Label label4Up;
        private System.Windows.Forms.Label label5Up;
        private System.Windows.Forms.Label label6Up;
        private System.Windows.Forms.Label label7Up;
        private System.Windows.Forms.Label label8Up;
        private System.Windows.Forms.Label label9Up;
        private System.Windows.Forms.Label label10Up;
        private System.Windows.Forms.Label label11Up;
        private System.Windows.Forms.Label label12Up;
        private System.Windows.Forms.Panel PolarityLane1PanelUp;
        private System.Windows.Forms.Panel PolarityLane2PanelUp;
        private System.Windows.Forms.Panel PolarityLane3PanelUp;
        private System.Windows.Forms.Panel PolarityLane4PanelUp;
        private System.Windows.Forms.Panel PolarityLane5PanelUp;
        private System.Windows.Forms.Panel PolarityLane6PanelUp;
        private System.Windows.Forms.Panel PolarityLane7PanelUp;
        private System.Windows.Forms.Panel PolarityLane8PanelUp;
        private System.Windows.Forms.RadioButton PolarityLane1NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane1InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane2NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane2InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane3NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane3InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane4NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane4InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane5NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane5InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane6NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane6InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane7NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane7InverseUp;
        private System.Windows.Forms.RadioButton PolarityLane8NormalUp;
        private System.Windows.Forms.RadioButton PolarityLane8InverseUp;
        private System.Windows.Forms.RadioButton DescramblerOnUp;
        private System.Windows.Forms.RadioButton DescramblerOffUp;
        /// <summary>
        /// Downstream tab controls, view 2 of Polarity. Every name contains "Down", with the same
        /// effect on the Click handlers as the Upstream names.
        /// </summary>
        private System.Windows.Forms.Label label2Down;
        private System.Windows.Forms.Panel DescramblerPanelDown;
        private System.Windows.Forms.RadioButton DescramblerOnDown;
        private System.Windows.Forms.RadioButton DescramblerOffDown;
        private System.Windows.Forms.Label label3Down;
        private System.Windows.Forms.Panel LaneReversalPanelDown;
        private System.Windows.Forms.RadioButton LaneReversalOnDown;
        private System.Windows.Forms.RadioButton LaneReversalOffDown;
        private System.Windows.Forms.Label label4Down;
        private System.Windows.Forms.Label label5Down;
        private System.Windows.Forms.Label label6Down;
        private System.Windows.Forms.Label label7Down;
        private System.Windows.Forms.Label label8Down;
        private System.Windows.Forms.Label label9Down;
        private System.Windows.Forms.Label label10Down;
        private System.Windows.Forms.Label label11Down;
        private System.Windows.Forms.Label label12Down;
        private System.Windows.Forms.Panel PolarityLane1PanelDown;
        private System.Windows.Forms.Panel PolarityLane2PanelDown;
        private System.Windows.Forms.Panel PolarityLane3PanelDown;
        private System.Windows.Forms.Panel PolarityLane4PanelDown;
        private System.Windows.Forms.Panel PolarityLane5PanelDown;
        private System.Windows.Forms.Panel PolarityLane6PanelDown;
        private System.Windows.Forms.Panel PolarityLane7PanelDown;
        private System.Windows.Forms.Panel PolarityLane8PanelDown;
        private System.Windows.Forms.RadioButton PolarityLane1NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane1InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane2NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane2InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane3NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane3InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane4NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane4InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane5NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane5InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane6NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane6InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane7NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane7InverseDown;
        private System.Windows.Forms.RadioButton PolarityLane8NormalDown;
        private System.Windows.Forms.RadioButton PolarityLane8InverseDown;

        /// <summary>
        /// Loads the current hardware state into the controls before subscribing to
        /// PropertyChanged, so later hardware changes keep the dialog in step.
        /// </summary>
        public HardwareSetupWindow(AnalyzerCOMWrapper analyzer, int portHandle)
            : this()
        {

            // Set before the first PropChangedHandler call below, because the handler ignores any
            // event whose port handle differs from PortHandle.
            Analyzer = analyzer;
            PortHandle = portHandle;
            
            // Makes the dialog open on the General tab, whichever other tabs are removed further
            // down.
            GeneralPage.Selected = true;
            // Each width is enabled on its own when the licensed maximum reaches it, so the order
            // of these checks does not matter. A maximum of 4 enables x1, x2 and x4. A value below
            // 1 enables none, and Apply then sends no link width to the hardware.
            int info = analyzer.ModuleInfoGet(portHandle, AnalyzerCOMWrapper.ModuleInfo.MAXIMUM_LINKWIDTH_SUPPORTED);
            if (info >= 1)
            {
                // The License boxes are disabled from the designer, so checking one only shows
                // that the width is licensed. The user cannot change it.
                License1x.CheckState = CheckState.Checked;
                // The user can pick only enabled Link radios. A width above the maximum stays
                // disabled, though PropChangedHandler can still check it if the hardware reports
                // that width.
                Link1x.Enabled = true;
            }
            // With a maximum of 8 all four blocks run. With a maximum of 2, only the x1 and x2
            // blocks run.
            if (info >= 8)
            {
                License8x.CheckState = CheckState.Checked;
                Link8x.Enabled = true;
            }
            if (info >= 4)
            {
                License4x.CheckState = CheckState.Checked;
                Link4x.Enabled = true;
            }
            if (info >= 2)
            {
                License2x.CheckState = CheckState.Checked;
                Link2x.Enabled = true;
            }

            // Calling the change handler directly reuses its decoding for the initial values.
            // Trace memory depth is not loaded this way because the list it selects from is only
            // built further down.
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.AUTO_POLARITY_DETECT,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.AUTO_POLARITY_DETECT));
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.LANE_REVERSAL,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.LANE_REVERSAL));
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH));
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.POLARITY,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.POLARITY));
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE));
            // SPEC_REVISION arrives as a list position, and PropChangedHandler assigns it straight
            // to specRevBox.SelectedIndex.
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.SPEC_REVISION,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.SPEC_REVISION));
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE));
            // A DUT_CONNECTIVITY value other than 0 or 1 leaves dutConnectivityBox with no item
            // selected.
            PropChangedHandler(
                PortHandle,
                AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY,
                Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY));
            // Any value other than FastSync shows as Standard.
            int res = Analyzer.ProbeBoardRead(PortHandle, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE);
            // The capture mode comes from the probe board, not from a property, and
            // PropChangedHandler has no case for it. This read is therefore the only time the box
            // follows the hardware.
            if (res == (int)AnalyzerCOMWrapper.CaptureMode.FastSync)
                captureModeBox.SelectedIndex = 1;
            else
                captureModeBox.SelectedIndex = 0;

            // Subscribed only after every initial load, so each later event updates the controls
            // through the same decoding.
            Analyzer.PropertyChanged += new AnalyzerCOMWrapper.PropertyChangedEventHandler(PropChangedHandler);

            // AdvancedBox starts unchecked from the designer, so this normally leaves only the
            // Up/Downstream tab. AdvancedBox_CheckedChanged swaps the tabs later and relies on
            // this starting set.
            if (AdvancedBox.Checked == true)
            {
                tabControl1.TabPages.Remove(BothTabPage);
            }
            else
            {
                // The removal order does not matter here. AdvancedBox_CheckedChanged later adds
                // Upstream before Downstream, and that fixes their order after General.
                tabControl1.TabPages.Remove(DownstreamTabPage);
                tabControl1.TabPages.Remove(UpstreamTabPage);
            }


            // The maximum bounds the list built below, and the current depth picks which entry is
            // selected.
            ulong maxMemoryDepth = (ulong)(Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.MAX_TRACEMEMORY_DEPTH));
                       
            // Compared with each power of two during the loop. A depth between two powers of two
            // matches no entry.
            ulong currentMemDepth = (ulong)(Analyzer.PropertyGet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH));
            
            // Offers every power of two from 1 kB up to the hardware maximum. A maximum of 4194304
            // gives 13 entries, "1 kB" through "4 MB". Apply_Button_Click parses this "number
            // unit" text back and PropChangedHandler matches it, so all three must keep the same
            // format. A maximum below 1024 leaves the list empty.
            for (ulong memDepth = 1024; memDepth <= maxMemoryDepth; memDepth <<= 1)
            {
                // Below 1048576 the entry is in kB, below 1073741824 in MB, otherwise in GB. For
                // example, 524288 gives "512 kB" and 1048576 gives "1 MB".
                if (memDepth < 1024 * 1024)
                    memDepthBox.Items.Add(memDepth / 1024 + " kB");
                else if (memDepth < 1024 * 1024 * 1024)
                    memDepthBox.Items.Add(memDepth / 1024 / 1024 + " MB");
                else
                    memDepthBox.Items.Add(memDepth / 1024 / 1024 / 1024 + " GB");

                // A current depth that is not one of the listed values leaves nothing selected.
                if (memDepth == currentMemDepth)
                    memDepthBox.SelectedIndex = memDepthBox.Items.Count - 1;
            }

        }

        #region CONTROLS

        /// <summary>
        /// Stays null because InitializeComponent never creates it, and Dispose checks for that.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Every read, write and change event goes through this wrapper. Only the public
        /// constructor sets it.
        /// </summary>
        private Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper Analyzer;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private Crownwood.DotNetMagic.Controls.TabPage GeneralPage;
        /// <summary>
        /// Unchecked from the designer. Its CheckedChanged handler swaps between the combined page
        /// and the two per-direction pages.
        /// </summary>
        private System.Windows.Forms.CheckBox AdvancedBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button ResetReceiver;
        /// <summary>
        /// Starts empty. The public constructor fills it from the hardware's maximum depth.
        /// </summary>
        private System.Windows.Forms.ComboBox memDepthBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel LinkWidthPanel;
        /// <summary>
        /// The four width radios share LinkWidthPanel, so at most one of them is checked at a time.
        /// </summary>
        private System.Windows.Forms.RadioButton Link1x;
        private System.Windows.Forms.RadioButton Link2x;
        private System.Windows.Forms.RadioButton Link8x;
        private System.Windows.Forms.RadioButton Link4x;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Manual and Automatic for the combined tab. Only the Manual radios carry a CheckedChanged
        /// handler, and that handler decides whether the lane radios of their view are enabled.
        /// </summary>
        private System.Windows.Forms.RadioButton PolRevManual;
        private System.Windows.Forms.RadioButton PolRevAutomatic;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton PolRevAutoUp;
        private System.Windows.Forms.RadioButton PolRevManualUp;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton PolRevAutoDown;
        private System.Windows.Forms.RadioButton PolRevManualDown;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox License2x;
        private System.Windows.Forms.CheckBox License1x;
        /// <summary>
        /// Its items "1.0" and "1.0a" sit at positions 0 and 1, and that position is the value
        /// written to the hardware.
        /// </summary>
        private System.Windows.Forms.ComboBox specRevBox;
        private System.Windows.Forms.CheckBox License4x;
        private System.Windows.Forms.CheckBox License8x;

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// The two clock radios share panel1. Apply writes 1 for external and 0 otherwise.
        /// </summary>
        private System.Windows.Forms.RadioButton ExternalClockButton;
        private System.Windows.Forms.RadioButton InternalClockButton;
        private System.Windows.Forms.Label label17;
        /// <summary>
        /// The items are "Platform" then "Bench". The code maps them to hardware values by text,
        /// not by position.
        /// </summary>
        private System.Windows.Forms.ComboBox dutConnectivityBox;
        /// <summary>
        /// The items "Standard" and "Fast Sync" sit at positions 0 and 1. The constructor selects
        /// by position, and Apply matches by text.
        /// </summary>
        private System.Windows.Forms.ComboBox captureModeBox;
        private System.Windows.Forms.Label label18;

        /// <summary>
        /// Passed with every analyzer call and compared against the handle of each PropertyChanged
        /// event.
        /// </summary>
        private int PortHandle;
        #endregion

        /// <summary>
        /// Only reached through the public constructor, which supplies the analyzer and port.
        /// </summary>
        private HardwareSetupWindow()
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            // InitializeComponent sets only the help keyword and navigator, so F1 and
            // Help_Button_Click need this namespace to find the help file.
            this.helpProvider1.HelpNamespace = HelperFunctions.HelpNamespaceGet();

            // Must be filled before any PolRevManual_CheckedChanged runs, since that handler
            // indexes this array. The designer checks Manual before attaching that handler, so no
            // call happens during InitializeComponent.
            Polarity = new System.Windows.Forms.RadioButton[3, 8, 2] ;

            // View 0 is the combined tab. Each lane's Normal radio goes to state 0 and its
            // Inverted radio to state 1.
            Polarity[0, 0, 0] = PolarityLane1Normal;
            Polarity[0, 0, 1] = PolarityLane1Inverse;
            Polarity[0, 1, 0] = PolarityLane2Normal;
            Polarity[0, 1, 1] = PolarityLane2Inverse;
            Polarity[0, 2, 0] = PolarityLane3Normal;
            Polarity[0, 2, 1] = PolarityLane3Inverse;
            Polarity[0, 3, 0] = PolarityLane4Normal;
            Polarity[0, 3, 1] = PolarityLane4Inverse;
            Polarity[0, 4, 0] = PolarityLane5Normal;
            Polarity[0, 4, 1] = PolarityLane5Inverse;
            Polarity[0, 5, 0] = PolarityLane6Normal;
            Polarity[0, 5, 1] = PolarityLane6Inverse;
            Polarity[0, 6, 0] = PolarityLane7Normal;
            Polarity[0, 6, 1] = PolarityLane7Inverse;
            Polarity[0, 7, 0] = PolarityLane8Normal;
            Polarity[0, 7, 1] = PolarityLane8Inverse;

            // View 1 is the Upstream tab, in the same lane and state order.
            Polarity[1, 0, 0] = PolarityLane1NormalUp;
            Polarity[1, 0, 1] = PolarityLane1InverseUp;
            Polarity[1, 1, 0] = PolarityLane2NormalUp;
            Polarity[1, 1, 1] = PolarityLane2InverseUp;
            Polarity[1, 2, 0] = PolarityLane3NormalUp;
            Polarity[1, 2, 1] = PolarityLane3InverseUp;
            Polarity[1, 3, 0] = PolarityLane4NormalUp;
            Polarity[1, 3, 1] = PolarityLane4InverseUp;
            Polarity[1, 4, 0] = PolarityLane5NormalUp;
            Polarity[1, 4, 1] = PolarityLane5InverseUp;
            Polarity[1, 5, 0] = PolarityLane6NormalUp;
            Polarity[1, 5, 1] = PolarityLane6InverseUp;
            Polarity[1, 6, 0] = PolarityLane7NormalUp;
            Polarity[1, 6, 1] = PolarityLane7InverseUp;
            Polarity[1, 7, 0] = PolarityLane8NormalUp;
            Polarity[1, 7, 1] = PolarityLane8InverseUp;

            // View 2 is the Downstream tab, in the same order as the other two views.
            Polarity[2, 0, 0] = PolarityLane1NormalDown;
            Polarity[2, 0, 1] = PolarityLane1InverseDown;
            Polarity[2, 1, 0] = PolarityLane2NormalDown;
            Polarity[2, 1, 1] = PolarityLane2InverseDown;
            Polarity[2, 2, 0] = PolarityLane3NormalDown;
            Polarity[2, 2, 1] = PolarityLane3InverseDown;
            Polarity[2, 3, 0] = PolarityLane4NormalDown;
            Polarity[2, 3, 1] = PolarityLane4InverseDown;
            Polarity[2, 4, 0] = PolarityLane5NormalDown;
            Polarity[2, 4, 1] = PolarityLane5InverseDown;
            Polarity[2, 5, 0] = PolarityLane6NormalDown;
            Polarity[2, 5, 1] = PolarityLane6InverseDown;
            Polarity[2, 6, 0] = PolarityLane7NormalDown;
            Polarity[2, 6, 1] = PolarityLane7InverseDown;
            Polarity[2, 7, 0] = PolarityLane8NormalDown;
            Polarity[2, 7, 1] = PolarityLane8InverseDown;

            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The child controls are not listed here. The base Form Dispose call below
                // disposes the controls the form contains.
                if(components != null)
					components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HardwareSetupWindow));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.GeneralPage = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dutConnectivityBox = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ExternalClockButton = new System.Windows.Forms.RadioButton();
            this.InternalClockButton = new System.Windows.Forms.RadioButton();
            this.label16 = new System.Windows.Forms.Label();
            this.specRevBox = new System.Windows.Forms.ComboBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.License8x = new System.Windows.Forms.CheckBox();
            this.License4x = new System.Windows.Forms.CheckBox();
            this.License1x = new System.Windows.Forms.CheckBox();
            this.License2x = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.LinkWidthPanel = new System.Windows.Forms.Panel();
            this.Link1x = new System.Windows.Forms.RadioButton();
            this.Link2x = new System.Windows.Forms.RadioButton();
            this.Link8x = new System.Windows.Forms.RadioButton();
            this.Link4x = new System.Windows.Forms.RadioButton();
            this.memDepthBox = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.AdvancedBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ResetReceiver = new System.Windows.Forms.Button();
            this.BothTabPage = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.PolRevAutomatic = new System.Windows.Forms.RadioButton();
            this.PolRevManual = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.PolarityLane8Panel = new System.Windows.Forms.Panel();
            this.PolarityLane8Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane8Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane7Panel = new System.Windows.Forms.Panel();
            this.PolarityLane7Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane7Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane6Panel = new System.Windows.Forms.Panel();
            this.PolarityLane6Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane6Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane5Panel = new System.Windows.Forms.Panel();
            this.PolarityLane5Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane5Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane4Panel = new System.Windows.Forms.Panel();
            this.PolarityLane4Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane4Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane3Panel = new System.Windows.Forms.Panel();
            this.PolarityLane3Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane3Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane2Panel = new System.Windows.Forms.Panel();
            this.PolarityLane2Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane2Normal = new System.Windows.Forms.RadioButton();
            this.PolarityLane1Panel = new System.Windows.Forms.Panel();
            this.PolarityLane1Inverse = new System.Windows.Forms.RadioButton();
            this.PolarityLane1Normal = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.LaneReversalPanel = new System.Windows.Forms.Panel();
            this.LaneReversalOff = new System.Windows.Forms.RadioButton();
            this.LaneReversalOn = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.DescramblerPanel = new System.Windows.Forms.Panel();
            this.DescramblerOff = new System.Windows.Forms.RadioButton();
            this.DescramblerOn = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.UpstreamTabPage = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.PolarityLane8PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane8InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane8NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane7PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane7InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane7NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane6PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane6InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane6NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane5PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane5InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane5NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane4PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane4InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane4NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane3PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane3InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane3NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane2PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane2InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane2NormalUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane1PanelUp = new System.Windows.Forms.Panel();
            this.PolarityLane1InverseUp = new System.Windows.Forms.RadioButton();
            this.PolarityLane1NormalUp = new System.Windows.Forms.RadioButton();
            this.label12Up = new System.Windows.Forms.Label();
            this.label11Up = new System.Windows.Forms.Label();
            this.label10Up = new System.Windows.Forms.Label();
            this.label9Up = new System.Windows.Forms.Label();
            this.label8Up = new System.Windows.Forms.Label();
            this.label7Up = new System.Windows.Forms.Label();
            this.label6Up = new System.Windows.Forms.Label();
            this.label5Up = new System.Windows.Forms.Label();
            this.label4Up = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.PolRevAutoUp = new System.Windows.Forms.RadioButton();
            this.PolRevManualUp = new System.Windows.Forms.RadioButton();
            this.LaneReversalPanelUp = new System.Windows.Forms.Panel();
            this.LaneReversalOffUp = new System.Windows.Forms.RadioButton();
            this.LaneReversalOnUp = new System.Windows.Forms.RadioButton();
            this.label3Up = new System.Windows.Forms.Label();
            this.DescramblerPanelUp = new System.Windows.Forms.Panel();
            this.DescramblerOffUp = new System.Windows.Forms.RadioButton();
            this.DescramblerOnUp = new System.Windows.Forms.RadioButton();
            this.label2Up = new System.Windows.Forms.Label();
            this.DownstreamTabPage = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.PolRevAutoDown = new System.Windows.Forms.RadioButton();
            this.PolRevManualDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane8PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane8InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane8NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane7PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane7InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane7NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane6PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane6InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane6NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane5PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane5InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane5NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane4PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane4InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane4NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane3PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane3InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane3NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane2PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane2InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane2NormalDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane1PanelDown = new System.Windows.Forms.Panel();
            this.PolarityLane1InverseDown = new System.Windows.Forms.RadioButton();
            this.PolarityLane1NormalDown = new System.Windows.Forms.RadioButton();
            this.label12Down = new System.Windows.Forms.Label();
            this.label11Down = new System.Windows.Forms.Label();
            this.label10Down = new System.Windows.Forms.Label();
            this.label9Down = new System.Windows.Forms.Label();
            this.label8Down = new System.Windows.Forms.Label();
            this.label7Down = new System.Windows.Forms.Label();
            this.label6Down = new System.Windows.Forms.Label();
            this.label5Down = new System.Windows.Forms.Label();
            this.label4Down = new System.Windows.Forms.Label();
            this.LaneReversalPanelDown = new System.Windows.Forms.Panel();
            this.LaneReversalOffDown = new System.Windows.Forms.RadioButton();
            this.LaneReversalOnDown = new System.Windows.Forms.RadioButton();
            this.label3Down = new System.Windows.Forms.Label();
            this.DescramblerPanelDown = new System.Windows.Forms.Panel();
            this.DescramblerOffDown = new System.Windows.Forms.RadioButton();
            this.DescramblerOnDown = new System.Windows.Forms.RadioButton();
            this.label2Down = new System.Windows.Forms.Label();
            this.OK_Button = new System.Windows.Forms.Button();
            this.Apply_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.Help_Button = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.captureModeBox = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.GeneralPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.LinkWidthPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.BothTabPage.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.PolarityLane8Panel.SuspendLayout();
            this.PolarityLane7Panel.SuspendLayout();
            this.PolarityLane6Panel.SuspendLayout();
            this.PolarityLane5Panel.SuspendLayout();
            this.PolarityLane4Panel.SuspendLayout();
            this.PolarityLane3Panel.SuspendLayout();
            this.PolarityLane2Panel.SuspendLayout();
            this.PolarityLane1Panel.SuspendLayout();
            this.LaneReversalPanel.SuspendLayout();
            this.DescramblerPanel.SuspendLayout();
            this.UpstreamTabPage.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.PolarityLane8PanelUp.SuspendLayout();
            this.PolarityLane7PanelUp.SuspendLayout();
            this.PolarityLane6PanelUp.SuspendLayout();
            this.PolarityLane5PanelUp.SuspendLayout();
            this.PolarityLane4PanelUp.SuspendLayout();
            this.PolarityLane3PanelUp.SuspendLayout();
            this.PolarityLane2PanelUp.SuspendLayout();
            this.PolarityLane1PanelUp.SuspendLayout();
            this.panel3.SuspendLayout();
            this.LaneReversalPanelUp.SuspendLayout();
            this.DescramblerPanelUp.SuspendLayout();
            this.DownstreamTabPage.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.PolarityLane8PanelDown.SuspendLayout();
            this.PolarityLane7PanelDown.SuspendLayout();
            this.PolarityLane6PanelDown.SuspendLayout();
            this.PolarityLane5PanelDown.SuspendLayout();
            this.PolarityLane4PanelDown.SuspendLayout();
            this.PolarityLane3PanelDown.SuspendLayout();
            this.PolarityLane2PanelDown.SuspendLayout();
            this.PolarityLane1PanelDown.SuspendLayout();
            this.LaneReversalPanelDown.SuspendLayout();
            this.DescramblerPanelDown.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.HotTrack = true;
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(344, 352);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
                                            this.GeneralPage,
                                            this.BothTabPage,
                                            this.UpstreamTabPage,
                                            this.DownstreamTabPage});
            this.tabControl1.TextTips = true;
            // 
            // GeneralPage
            // 
            this.GeneralPage.Controls.Add(this.groupBox1);
            this.GeneralPage.Controls.Add(this.AdvancedBox);
            this.GeneralPage.Controls.Add(this.groupBox2);
            this.GeneralPage.InactiveBackColor = System.Drawing.Color.Empty;
            this.GeneralPage.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.GeneralPage.InactiveTextColor = System.Drawing.Color.Empty;
            this.GeneralPage.Location = new System.Drawing.Point(2, 25);
            this.GeneralPage.Name = "GeneralPage";
            this.GeneralPage.SelectBackColor = System.Drawing.Color.Empty;
            this.GeneralPage.SelectTextBackColor = System.Drawing.Color.Empty;
            this.GeneralPage.SelectTextColor = System.Drawing.Color.Empty;
            this.GeneralPage.Size = new System.Drawing.Size(340, 325);
            this.GeneralPage.TabIndex = 6;
            this.GeneralPage.Title = "General";
            this.GeneralPage.ToolTip = "Page";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.captureModeBox);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.dutConnectivityBox);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.specRevBox);
            this.groupBox1.Controls.Add(this.panel5);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.LinkWidthPanel);
            this.groupBox1.Controls.Add(this.memDepthBox);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Location = new System.Drawing.Point(8, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(328, 216);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // dutConnectivityBox
            // 
            this.dutConnectivityBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dutConnectivityBox.Items.AddRange(new object[] {
                                                   "Platform",
                                                   "Bench"});
            this.dutConnectivityBox.Location = new System.Drawing.Point(104, 72);
            this.dutConnectivityBox.Name = "dutConnectivityBox";
            this.dutConnectivityBox.TabIndex = 16;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(8, 72);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(94, 21);
            this.label17.TabIndex = 15;
            this.label17.Text = "DUT Connectivity:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ExternalClockButton);
            this.panel1.Controls.Add(this.InternalClockButton);
            this.panel1.Location = new System.Drawing.Point(104, 176);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 24);
            this.panel1.TabIndex = 14;
            // 
            // ExternalClockButton
            // 
            this.ExternalClockButton.Location = new System.Drawing.Point(80, 0);
            this.ExternalClockButton.Name = "ExternalClockButton";
            this.ExternalClockButton.Size = new System.Drawing.Size(65, 24);
            this.ExternalClockButton.TabIndex = 14;
            this.ExternalClockButton.Text = "external";
            // 
            // InternalClockButton
            // 
            this.InternalClockButton.Location = new System.Drawing.Point(0, 0);
            this.InternalClockButton.Name = "InternalClockButton";
            this.InternalClockButton.Size = new System.Drawing.Size(60, 24);
            this.InternalClockButton.TabIndex = 13;
            this.InternalClockButton.Text = "internal";
            // 
            // label16
            // 
            this.label16.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label16.Location = new System.Drawing.Point(8, 176);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(72, 24);
            this.label16.TabIndex = 12;
            this.label16.Text = "Clock source:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // specRevBox
            // 
            this.specRevBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.specRevBox.Items.AddRange(new object[] {
                                               "1.0",
                                               "1.0a"});
            this.specRevBox.Location = new System.Drawing.Point(104, 45);
            this.specRevBox.Name = "specRevBox";
            this.specRevBox.TabIndex = 11;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.License8x);
            this.panel5.Controls.Add(this.License4x);
            this.panel5.Controls.Add(this.License1x);
            this.panel5.Controls.Add(this.License2x);
            this.panel5.Location = new System.Drawing.Point(104, 128);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(200, 24);
            this.panel5.TabIndex = 9;
            // 
            // License8x
            // 
            this.License8x.Enabled = false;
            this.License8x.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.License8x.Location = new System.Drawing.Point(121, 0);
            this.License8x.Name = "License8x";
            this.License8x.Size = new System.Drawing.Size(40, 24);
            this.License8x.TabIndex = 3;
            this.License8x.Text = "x8";
            // 
            // License4x
            // 
            this.License4x.Enabled = false;
            this.License4x.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.License4x.Location = new System.Drawing.Point(81, 0);
            this.License4x.Name = "License4x";
            this.License4x.Size = new System.Drawing.Size(40, 24);
            this.License4x.TabIndex = 2;
            this.License4x.Text = "x4";
            // 
            // License1x
            // 
            this.License1x.Enabled = false;
            this.License1x.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.License1x.Location = new System.Drawing.Point(1, 0);
            this.License1x.Name = "License1x";
            this.License1x.Size = new System.Drawing.Size(40, 24);
            this.License1x.TabIndex = 1;
            this.License1x.Text = "x1";
            // 
            // License2x
            // 
            this.License2x.Enabled = false;
            this.License2x.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.License2x.Location = new System.Drawing.Point(41, 0);
            this.License2x.Name = "License2x";
            this.License2x.Size = new System.Drawing.Size(40, 24);
            this.License2x.TabIndex = 0;
            this.License2x.Text = "x2";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 45);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(88, 21);
            this.label14.TabIndex = 7;
            this.label14.Text = "Spec revision:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 152);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 24);
            this.label1.TabIndex = 6;
            this.label1.Text = "Link Width:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LinkWidthPanel
            // 
            this.LinkWidthPanel.Controls.Add(this.Link1x);
            this.LinkWidthPanel.Controls.Add(this.Link2x);
            this.LinkWidthPanel.Controls.Add(this.Link8x);
            this.LinkWidthPanel.Controls.Add(this.Link4x);
            this.LinkWidthPanel.Location = new System.Drawing.Point(104, 152);
            this.LinkWidthPanel.Name = "LinkWidthPanel";
            this.LinkWidthPanel.Size = new System.Drawing.Size(185, 24);
            this.LinkWidthPanel.TabIndex = 5;
            // 
            // Link1x
            // 
            this.Link1x.Enabled = false;
            this.Link1x.Location = new System.Drawing.Point(0, 0);
            this.Link1x.Name = "Link1x";
            this.Link1x.Size = new System.Drawing.Size(40, 24);
            this.Link1x.TabIndex = 8;
            this.Link1x.Text = "x1";
            // 
            // Link2x
            // 
            this.Link2x.Enabled = false;
            this.Link2x.Location = new System.Drawing.Point(40, 0);
            this.Link2x.Name = "Link2x";
            this.Link2x.Size = new System.Drawing.Size(40, 24);
            this.Link2x.TabIndex = 7;
            this.Link2x.Text = "x2";
            // 
            // Link8x
            // 
            this.Link8x.Enabled = false;
            this.Link8x.Location = new System.Drawing.Point(120, 0);
            this.Link8x.Name = "Link8x";
            this.Link8x.Size = new System.Drawing.Size(40, 24);
            this.Link8x.TabIndex = 6;
            this.Link8x.Text = "x8";
            // 
            // Link4x
            // 
            this.Link4x.Enabled = false;
            this.Link4x.Location = new System.Drawing.Point(80, 0);
            this.Link4x.Name = "Link4x";
            this.Link4x.Size = new System.Drawing.Size(40, 24);
            this.Link4x.TabIndex = 5;
            this.Link4x.Text = "x4";
            // 
            // memDepthBox
            // 
            this.memDepthBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.memDepthBox.Location = new System.Drawing.Point(104, 20);
            this.memDepthBox.Name = "memDepthBox";
            this.memDepthBox.TabIndex = 4;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(80, 21);
            this.label13.TabIndex = 3;
            this.label13.Text = "Memory depth:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 128);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(104, 23);
            this.label15.TabIndex = 10;
            this.label15.Text = "Avail. sw package:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AdvancedBox
            // 
            this.AdvancedBox.Location = new System.Drawing.Point(8, 8);
            this.AdvancedBox.Name = "AdvancedBox";
            this.AdvancedBox.Size = new System.Drawing.Size(328, 24);
            this.AdvancedBox.TabIndex = 0;
            this.AdvancedBox.Text = "Enable advanced setup";
            this.AdvancedBox.CheckedChanged += new System.EventHandler(this.AdvancedBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ResetReceiver);
            this.groupBox2.Location = new System.Drawing.Point(8, 264);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 48);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Actions";
            // 
            // ResetReceiver
            // 
            this.ResetReceiver.Location = new System.Drawing.Point(8, 16);
            this.ResetReceiver.Name = "ResetReceiver";
            this.ResetReceiver.Size = new System.Drawing.Size(312, 23);
            this.ResetReceiver.TabIndex = 8;
            this.ResetReceiver.Text = "Reset Receiver";
            this.ResetReceiver.Click += new System.EventHandler(this.ResetReceiver_Click);
            // 
            // BothTabPage
            // 
            this.BothTabPage.Controls.Add(this.groupBox3);
            this.BothTabPage.Controls.Add(this.LaneReversalPanel);
            this.BothTabPage.Controls.Add(this.label3);
            this.BothTabPage.Controls.Add(this.DescramblerPanel);
            this.BothTabPage.Controls.Add(this.label2);
            this.BothTabPage.InactiveBackColor = System.Drawing.Color.Empty;
            this.BothTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.BothTabPage.InactiveTextColor = System.Drawing.Color.Empty;
            this.BothTabPage.Location = new System.Drawing.Point(2, 25);
            this.BothTabPage.Name = "BothTabPage";
            this.BothTabPage.SelectBackColor = System.Drawing.Color.Empty;
            this.BothTabPage.Selected = false;
            this.BothTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
            this.BothTabPage.SelectTextColor = System.Drawing.Color.Empty;
            this.BothTabPage.Size = new System.Drawing.Size(340, 325);
            this.BothTabPage.TabIndex = 3;
            this.BothTabPage.Title = "Up/Downstream";
            this.BothTabPage.ToolTip = "Page";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel2);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.PolarityLane8Panel);
            this.groupBox3.Controls.Add(this.PolarityLane7Panel);
            this.groupBox3.Controls.Add(this.PolarityLane6Panel);
            this.groupBox3.Controls.Add(this.PolarityLane5Panel);
            this.groupBox3.Controls.Add(this.PolarityLane4Panel);
            this.groupBox3.Controls.Add(this.PolarityLane3Panel);
            this.groupBox3.Controls.Add(this.PolarityLane2Panel);
            this.groupBox3.Controls.Add(this.PolarityLane1Panel);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Location = new System.Drawing.Point(8, 56);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(328, 240);
            this.groupBox3.TabIndex = 26;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Polarity reversal";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.PolRevAutomatic);
            this.panel2.Controls.Add(this.PolRevManual);
            this.panel2.Location = new System.Drawing.Point(72, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(200, 24);
            this.panel2.TabIndex = 25;
            // 
            // PolRevAutomatic
            // 
            this.PolRevAutomatic.Location = new System.Drawing.Point(65, 0);
            this.PolRevAutomatic.Name = "PolRevAutomatic";
            this.PolRevAutomatic.Size = new System.Drawing.Size(75, 24);
            this.PolRevAutomatic.TabIndex = 1;
            this.PolRevAutomatic.Text = "Automatic";
            this.PolRevAutomatic.Click += new System.EventHandler(this.PolRev_Click);
            // 
            // PolRevManual
            // 
            this.PolRevManual.Checked = true;
            this.PolRevManual.Location = new System.Drawing.Point(0, 0);
            this.PolRevManual.Name = "PolRevManual";
            this.PolRevManual.Size = new System.Drawing.Size(65, 24);
            this.PolRevManual.TabIndex = 0;
            this.PolRevManual.TabStop = true;
            this.PolRevManual.Text = "Manual";
            this.PolRevManual.Click += new System.EventHandler(this.PolRev_Click);
            this.PolRevManual.CheckedChanged += new System.EventHandler(this.PolRevManual_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 24);
            this.label4.TabIndex = 7;
            this.label4.Text = "Mode:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PolarityLane8Panel
            // 
            this.PolarityLane8Panel.Controls.Add(this.PolarityLane8Inverse);
            this.PolarityLane8Panel.Controls.Add(this.PolarityLane8Normal);
            this.PolarityLane8Panel.Location = new System.Drawing.Point(72, 208);
            this.PolarityLane8Panel.Name = "PolarityLane8Panel";
            this.PolarityLane8Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane8Panel.TabIndex = 24;
            // 
            // PolarityLane8Inverse
            // 
            this.PolarityLane8Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane8Inverse.Name = "PolarityLane8Inverse";
            this.PolarityLane8Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane8Inverse.TabIndex = 1;
            this.PolarityLane8Inverse.Text = "Inverted";
            this.PolarityLane8Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane8Normal
            // 
            this.PolarityLane8Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane8Normal.Name = "PolarityLane8Normal";
            this.PolarityLane8Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane8Normal.TabIndex = 0;
            this.PolarityLane8Normal.Text = "Normal";
            this.PolarityLane8Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane7Panel
            // 
            this.PolarityLane7Panel.Controls.Add(this.PolarityLane7Inverse);
            this.PolarityLane7Panel.Controls.Add(this.PolarityLane7Normal);
            this.PolarityLane7Panel.Location = new System.Drawing.Point(72, 184);
            this.PolarityLane7Panel.Name = "PolarityLane7Panel";
            this.PolarityLane7Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane7Panel.TabIndex = 23;
            // 
            // PolarityLane7Inverse
            // 
            this.PolarityLane7Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane7Inverse.Name = "PolarityLane7Inverse";
            this.PolarityLane7Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane7Inverse.TabIndex = 1;
            this.PolarityLane7Inverse.Text = "Inverted";
            this.PolarityLane7Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane7Normal
            // 
            this.PolarityLane7Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane7Normal.Name = "PolarityLane7Normal";
            this.PolarityLane7Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane7Normal.TabIndex = 0;
            this.PolarityLane7Normal.Text = "Normal";
            this.PolarityLane7Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane6Panel
            // 
            this.PolarityLane6Panel.Controls.Add(this.PolarityLane6Inverse);
            this.PolarityLane6Panel.Controls.Add(this.PolarityLane6Normal);
            this.PolarityLane6Panel.Location = new System.Drawing.Point(72, 160);
            this.PolarityLane6Panel.Name = "PolarityLane6Panel";
            this.PolarityLane6Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane6Panel.TabIndex = 22;
            // 
            // PolarityLane6Inverse
            // 
            this.PolarityLane6Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane6Inverse.Name = "PolarityLane6Inverse";
            this.PolarityLane6Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane6Inverse.TabIndex = 1;
            this.PolarityLane6Inverse.Text = "Inverted";
            this.PolarityLane6Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane6Normal
            // 
            this.PolarityLane6Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane6Normal.Name = "PolarityLane6Normal";
            this.PolarityLane6Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane6Normal.TabIndex = 0;
            this.PolarityLane6Normal.Text = "Normal";
            this.PolarityLane6Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane5Panel
            // 
            this.PolarityLane5Panel.Controls.Add(this.PolarityLane5Inverse);
            this.PolarityLane5Panel.Controls.Add(this.PolarityLane5Normal);
            this.PolarityLane5Panel.Location = new System.Drawing.Point(72, 136);
            this.PolarityLane5Panel.Name = "PolarityLane5Panel";
            this.PolarityLane5Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane5Panel.TabIndex = 21;
            // 
            // PolarityLane5Inverse
            // 
            this.PolarityLane5Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane5Inverse.Name = "PolarityLane5Inverse";
            this.PolarityLane5Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane5Inverse.TabIndex = 1;
            this.PolarityLane5Inverse.Text = "Inverted";
            this.PolarityLane5Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane5Normal
            // 
            this.PolarityLane5Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane5Normal.Name = "PolarityLane5Normal";
            this.PolarityLane5Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane5Normal.TabIndex = 0;
            this.PolarityLane5Normal.Text = "Normal";
            this.PolarityLane5Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane4Panel
            // 
            this.PolarityLane4Panel.Controls.Add(this.PolarityLane4Inverse);
            this.PolarityLane4Panel.Controls.Add(this.PolarityLane4Normal);
            this.PolarityLane4Panel.Location = new System.Drawing.Point(72, 112);
            this.PolarityLane4Panel.Name = "PolarityLane4Panel";
            this.PolarityLane4Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane4Panel.TabIndex = 20;
            // 
            // PolarityLane4Inverse
            // 
            this.PolarityLane4Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane4Inverse.Name = "PolarityLane4Inverse";
            this.PolarityLane4Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane4Inverse.TabIndex = 1;
            this.PolarityLane4Inverse.Text = "Inverted";
            this.PolarityLane4Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane4Normal
            // 
            this.PolarityLane4Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane4Normal.Name = "PolarityLane4Normal";
            this.PolarityLane4Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane4Normal.TabIndex = 0;
            this.PolarityLane4Normal.Text = "Normal";
            this.PolarityLane4Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane3Panel
            // 
            this.PolarityLane3Panel.Controls.Add(this.PolarityLane3Inverse);
            this.PolarityLane3Panel.Controls.Add(this.PolarityLane3Normal);
            this.PolarityLane3Panel.Location = new System.Drawing.Point(72, 88);
            this.PolarityLane3Panel.Name = "PolarityLane3Panel";
            this.PolarityLane3Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane3Panel.TabIndex = 19;
            // 
            // PolarityLane3Inverse
            // 
            this.PolarityLane3Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane3Inverse.Name = "PolarityLane3Inverse";
            this.PolarityLane3Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane3Inverse.TabIndex = 1;
            this.PolarityLane3Inverse.Text = "Inverted";
            this.PolarityLane3Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane3Normal
            // 
            this.PolarityLane3Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane3Normal.Name = "PolarityLane3Normal";
            this.PolarityLane3Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane3Normal.TabIndex = 0;
            this.PolarityLane3Normal.Text = "Normal";
            this.PolarityLane3Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane2Panel
            // 
            this.PolarityLane2Panel.Controls.Add(this.PolarityLane2Inverse);
            this.PolarityLane2Panel.Controls.Add(this.PolarityLane2Normal);
            this.PolarityLane2Panel.Location = new System.Drawing.Point(72, 64);
            this.PolarityLane2Panel.Name = "PolarityLane2Panel";
            this.PolarityLane2Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane2Panel.TabIndex = 18;
            // 
            // PolarityLane2Inverse
            // 
            this.PolarityLane2Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane2Inverse.Name = "PolarityLane2Inverse";
            this.PolarityLane2Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane2Inverse.TabIndex = 1;
            this.PolarityLane2Inverse.Text = "Inverted";
            this.PolarityLane2Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane2Normal
            // 
            this.PolarityLane2Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane2Normal.Name = "PolarityLane2Normal";
            this.PolarityLane2Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane2Normal.TabIndex = 0;
            this.PolarityLane2Normal.Text = "Normal";
            this.PolarityLane2Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane1Panel
            // 
            this.PolarityLane1Panel.Controls.Add(this.PolarityLane1Inverse);
            this.PolarityLane1Panel.Controls.Add(this.PolarityLane1Normal);
            this.PolarityLane1Panel.Location = new System.Drawing.Point(72, 40);
            this.PolarityLane1Panel.Name = "PolarityLane1Panel";
            this.PolarityLane1Panel.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane1Panel.TabIndex = 17;
            // 
            // PolarityLane1Inverse
            // 
            this.PolarityLane1Inverse.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane1Inverse.Name = "PolarityLane1Inverse";
            this.PolarityLane1Inverse.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane1Inverse.TabIndex = 1;
            this.PolarityLane1Inverse.Text = "Inverted";
            this.PolarityLane1Inverse.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane1Normal
            // 
            this.PolarityLane1Normal.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane1Normal.Name = "PolarityLane1Normal";
            this.PolarityLane1Normal.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane1Normal.TabIndex = 0;
            this.PolarityLane1Normal.Text = "Normal";
            this.PolarityLane1Normal.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 208);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(70, 24);
            this.label12.TabIndex = 15;
            this.label12.Text = "Lane 7:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 184);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(70, 24);
            this.label11.TabIndex = 14;
            this.label11.Text = "Lane 6:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 160);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 24);
            this.label10.TabIndex = 13;
            this.label10.Text = "Lane 5:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 64);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(70, 24);
            this.label9.TabIndex = 12;
            this.label9.Text = "Lane 1:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 112);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 24);
            this.label8.TabIndex = 11;
            this.label8.Text = "Lane 3:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 88);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(70, 24);
            this.label7.TabIndex = 10;
            this.label7.Text = "Lane 2:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 136);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 24);
            this.label6.TabIndex = 9;
            this.label6.Text = "Lane 4:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 24);
            this.label5.TabIndex = 8;
            this.label5.Text = "Lane 0:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LaneReversalPanel
            // 
            this.LaneReversalPanel.Controls.Add(this.LaneReversalOff);
            this.LaneReversalPanel.Controls.Add(this.LaneReversalOn);
            this.LaneReversalPanel.Location = new System.Drawing.Point(112, 32);
            this.LaneReversalPanel.Name = "LaneReversalPanel";
            this.LaneReversalPanel.Size = new System.Drawing.Size(125, 24);
            this.LaneReversalPanel.TabIndex = 6;
            // 
            // LaneReversalOff
            // 
            this.LaneReversalOff.Location = new System.Drawing.Point(35, 0);
            this.LaneReversalOff.Name = "LaneReversalOff";
            this.LaneReversalOff.Size = new System.Drawing.Size(40, 24);
            this.LaneReversalOff.TabIndex = 2;
            this.LaneReversalOff.Text = "Off";
            this.LaneReversalOff.Click += new System.EventHandler(this.LaneReversal_Click);
            // 
            // LaneReversalOn
            // 
            this.LaneReversalOn.Location = new System.Drawing.Point(0, 0);
            this.LaneReversalOn.Name = "LaneReversalOn";
            this.LaneReversalOn.Size = new System.Drawing.Size(40, 24);
            this.LaneReversalOn.TabIndex = 1;
            this.LaneReversalOn.Text = "On";
            this.LaneReversalOn.Click += new System.EventHandler(this.LaneReversal_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 24);
            this.label3.TabIndex = 5;
            this.label3.Text = "Lane reversal:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DescramblerPanel
            // 
            this.DescramblerPanel.Controls.Add(this.DescramblerOff);
            this.DescramblerPanel.Controls.Add(this.DescramblerOn);
            this.DescramblerPanel.Location = new System.Drawing.Point(112, 8);
            this.DescramblerPanel.Name = "DescramblerPanel";
            this.DescramblerPanel.Size = new System.Drawing.Size(175, 24);
            this.DescramblerPanel.TabIndex = 3;
            // 
            // DescramblerOff
            // 
            this.DescramblerOff.Location = new System.Drawing.Point(70, 0);
            this.DescramblerOff.Name = "DescramblerOff";
            this.DescramblerOff.Size = new System.Drawing.Size(65, 24);
            this.DescramblerOff.TabIndex = 1;
            this.DescramblerOff.Text = "Disabled";
            this.DescramblerOff.Click += new System.EventHandler(this.Descrambler_Click);
            // 
            // DescramblerOn
            // 
            this.DescramblerOn.Location = new System.Drawing.Point(0, 0);
            this.DescramblerOn.Name = "DescramblerOn";
            this.DescramblerOn.Size = new System.Drawing.Size(62, 24);
            this.DescramblerOn.TabIndex = 0;
            this.DescramblerOn.Text = "Enabled";
            this.DescramblerOn.Click += new System.EventHandler(this.Descrambler_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 24);
            this.label2.TabIndex = 2;
            this.label2.Text = "Descrambler:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpstreamTabPage
            // 
            this.UpstreamTabPage.Controls.Add(this.groupBox4);
            this.UpstreamTabPage.Controls.Add(this.LaneReversalPanelUp);
            this.UpstreamTabPage.Controls.Add(this.label3Up);
            this.UpstreamTabPage.Controls.Add(this.DescramblerPanelUp);
            this.UpstreamTabPage.Controls.Add(this.label2Up);
            this.UpstreamTabPage.InactiveBackColor = System.Drawing.Color.Empty;
            this.UpstreamTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.UpstreamTabPage.InactiveTextColor = System.Drawing.Color.Empty;
            this.UpstreamTabPage.Location = new System.Drawing.Point(2, 25);
            this.UpstreamTabPage.Name = "UpstreamTabPage";
            this.UpstreamTabPage.SelectBackColor = System.Drawing.Color.Empty;
            this.UpstreamTabPage.Selected = false;
            this.UpstreamTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
            this.UpstreamTabPage.SelectTextColor = System.Drawing.Color.Empty;
            this.UpstreamTabPage.Size = new System.Drawing.Size(340, 325);
            this.UpstreamTabPage.TabIndex = 4;
            this.UpstreamTabPage.Title = "Upstream";
            this.UpstreamTabPage.ToolTip = "Page";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.PolarityLane8PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane7PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane6PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane5PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane4PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane3PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane2PanelUp);
            this.groupBox4.Controls.Add(this.PolarityLane1PanelUp);
            this.groupBox4.Controls.Add(this.label12Up);
            this.groupBox4.Controls.Add(this.label11Up);
            this.groupBox4.Controls.Add(this.label10Up);
            this.groupBox4.Controls.Add(this.label9Up);
            this.groupBox4.Controls.Add(this.label8Up);
            this.groupBox4.Controls.Add(this.label7Up);
            this.groupBox4.Controls.Add(this.label6Up);
            this.groupBox4.Controls.Add(this.label5Up);
            this.groupBox4.Controls.Add(this.label4Up);
            this.groupBox4.Controls.Add(this.panel3);
            this.groupBox4.Location = new System.Drawing.Point(8, 56);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(328, 240);
            this.groupBox4.TabIndex = 27;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Polarity reversal";
            // 
            // PolarityLane8PanelUp
            // 
            this.PolarityLane8PanelUp.Controls.Add(this.PolarityLane8InverseUp);
            this.PolarityLane8PanelUp.Controls.Add(this.PolarityLane8NormalUp);
            this.PolarityLane8PanelUp.Location = new System.Drawing.Point(72, 208);
            this.PolarityLane8PanelUp.Name = "PolarityLane8PanelUp";
            this.PolarityLane8PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane8PanelUp.TabIndex = 24;
            // 
            // PolarityLane8InverseUp
            // 
            this.PolarityLane8InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane8InverseUp.Name = "PolarityLane8InverseUp";
            this.PolarityLane8InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane8InverseUp.TabIndex = 1;
            this.PolarityLane8InverseUp.Text = "Inverted";
            this.PolarityLane8InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane8NormalUp
            // 
            this.PolarityLane8NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane8NormalUp.Name = "PolarityLane8NormalUp";
            this.PolarityLane8NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane8NormalUp.TabIndex = 0;
            this.PolarityLane8NormalUp.Text = "Normal";
            this.PolarityLane8NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane7PanelUp
            // 
            this.PolarityLane7PanelUp.Controls.Add(this.PolarityLane7InverseUp);
            this.PolarityLane7PanelUp.Controls.Add(this.PolarityLane7NormalUp);
            this.PolarityLane7PanelUp.Location = new System.Drawing.Point(72, 184);
            this.PolarityLane7PanelUp.Name = "PolarityLane7PanelUp";
            this.PolarityLane7PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane7PanelUp.TabIndex = 23;
            // 
            // PolarityLane7InverseUp
            // 
            this.PolarityLane7InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane7InverseUp.Name = "PolarityLane7InverseUp";
            this.PolarityLane7InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane7InverseUp.TabIndex = 1;
            this.PolarityLane7InverseUp.Text = "Inverted";
            this.PolarityLane7InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane7NormalUp
            // 
            this.PolarityLane7NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane7NormalUp.Name = "PolarityLane7NormalUp";
            this.PolarityLane7NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane7NormalUp.TabIndex = 0;
            this.PolarityLane7NormalUp.Text = "Normal";
            this.PolarityLane7NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane6PanelUp
            // 
            this.PolarityLane6PanelUp.Controls.Add(this.PolarityLane6InverseUp);
            this.PolarityLane6PanelUp.Controls.Add(this.PolarityLane6NormalUp);
            this.PolarityLane6PanelUp.Location = new System.Drawing.Point(72, 160);
            this.PolarityLane6PanelUp.Name = "PolarityLane6PanelUp";
            this.PolarityLane6PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane6PanelUp.TabIndex = 22;
            // 
            // PolarityLane6InverseUp
            // 
            this.PolarityLane6InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane6InverseUp.Name = "PolarityLane6InverseUp";
            this.PolarityLane6InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane6InverseUp.TabIndex = 1;
            this.PolarityLane6InverseUp.Text = "Inverted";
            this.PolarityLane6InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane6NormalUp
            // 
            this.PolarityLane6NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane6NormalUp.Name = "PolarityLane6NormalUp";
            this.PolarityLane6NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane6NormalUp.TabIndex = 0;
            this.PolarityLane6NormalUp.Text = "Normal";
            this.PolarityLane6NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane5PanelUp
            // 
            this.PolarityLane5PanelUp.Controls.Add(this.PolarityLane5InverseUp);
            this.PolarityLane5PanelUp.Controls.Add(this.PolarityLane5NormalUp);
            this.PolarityLane5PanelUp.Location = new System.Drawing.Point(72, 136);
            this.PolarityLane5PanelUp.Name = "PolarityLane5PanelUp";
            this.PolarityLane5PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane5PanelUp.TabIndex = 21;
            // 
            // PolarityLane5InverseUp
            // 
            this.PolarityLane5InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane5InverseUp.Name = "PolarityLane5InverseUp";
            this.PolarityLane5InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane5InverseUp.TabIndex = 1;
            this.PolarityLane5InverseUp.Text = "Inverted";
            this.PolarityLane5InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane5NormalUp
            // 
            this.PolarityLane5NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane5NormalUp.Name = "PolarityLane5NormalUp";
            this.PolarityLane5NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane5NormalUp.TabIndex = 0;
            this.PolarityLane5NormalUp.Text = "Normal";
            this.PolarityLane5NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane4PanelUp
            // 
            this.PolarityLane4PanelUp.Controls.Add(this.PolarityLane4InverseUp);
            this.PolarityLane4PanelUp.Controls.Add(this.PolarityLane4NormalUp);
            this.PolarityLane4PanelUp.Location = new System.Drawing.Point(72, 112);
            this.PolarityLane4PanelUp.Name = "PolarityLane4PanelUp";
            this.PolarityLane4PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane4PanelUp.TabIndex = 20;
            // 
            // PolarityLane4InverseUp
            // 
            this.PolarityLane4InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane4InverseUp.Name = "PolarityLane4InverseUp";
            this.PolarityLane4InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane4InverseUp.TabIndex = 1;
            this.PolarityLane4InverseUp.Text = "Inverted";
            this.PolarityLane4InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane4NormalUp
            // 
            this.PolarityLane4NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane4NormalUp.Name = "PolarityLane4NormalUp";
            this.PolarityLane4NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane4NormalUp.TabIndex = 0;
            this.PolarityLane4NormalUp.Text = "Normal";
            this.PolarityLane4NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane3PanelUp
            // 
            this.PolarityLane3PanelUp.Controls.Add(this.PolarityLane3InverseUp);
            this.PolarityLane3PanelUp.Controls.Add(this.PolarityLane3NormalUp);
            this.PolarityLane3PanelUp.Location = new System.Drawing.Point(72, 88);
            this.PolarityLane3PanelUp.Name = "PolarityLane3PanelUp";
            this.PolarityLane3PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane3PanelUp.TabIndex = 19;
            // 
            // PolarityLane3InverseUp
            // 
            this.PolarityLane3InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane3InverseUp.Name = "PolarityLane3InverseUp";
            this.PolarityLane3InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane3InverseUp.TabIndex = 1;
            this.PolarityLane3InverseUp.Text = "Inverted";
            this.PolarityLane3InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane3NormalUp
            // 
            this.PolarityLane3NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane3NormalUp.Name = "PolarityLane3NormalUp";
            this.PolarityLane3NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane3NormalUp.TabIndex = 0;
            this.PolarityLane3NormalUp.Text = "Normal";
            this.PolarityLane3NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane2PanelUp
            // 
            this.PolarityLane2PanelUp.Controls.Add(this.PolarityLane2InverseUp);
            this.PolarityLane2PanelUp.Controls.Add(this.PolarityLane2NormalUp);
            this.PolarityLane2PanelUp.Location = new System.Drawing.Point(72, 64);
            this.PolarityLane2PanelUp.Name = "PolarityLane2PanelUp";
            this.PolarityLane2PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane2PanelUp.TabIndex = 18;
            // 
            // PolarityLane2InverseUp
            // 
            this.PolarityLane2InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane2InverseUp.Name = "PolarityLane2InverseUp";
            this.PolarityLane2InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane2InverseUp.TabIndex = 1;
            this.PolarityLane2InverseUp.Text = "Inverted";
            this.PolarityLane2InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane2NormalUp
            // 
            this.PolarityLane2NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane2NormalUp.Name = "PolarityLane2NormalUp";
            this.PolarityLane2NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane2NormalUp.TabIndex = 0;
            this.PolarityLane2NormalUp.Text = "Normal";
            this.PolarityLane2NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane1PanelUp
            // 
            this.PolarityLane1PanelUp.Controls.Add(this.PolarityLane1InverseUp);
            this.PolarityLane1PanelUp.Controls.Add(this.PolarityLane1NormalUp);
            this.PolarityLane1PanelUp.Location = new System.Drawing.Point(72, 40);
            this.PolarityLane1PanelUp.Name = "PolarityLane1PanelUp";
            this.PolarityLane1PanelUp.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane1PanelUp.TabIndex = 17;
            // 
            // PolarityLane1InverseUp
            // 
            this.PolarityLane1InverseUp.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane1InverseUp.Name = "PolarityLane1InverseUp";
            this.PolarityLane1InverseUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane1InverseUp.TabIndex = 1;
            this.PolarityLane1InverseUp.Text = "Inverted";
            this.PolarityLane1InverseUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane1NormalUp
            // 
            this.PolarityLane1NormalUp.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane1NormalUp.Name = "PolarityLane1NormalUp";
            this.PolarityLane1NormalUp.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane1NormalUp.TabIndex = 0;
            this.PolarityLane1NormalUp.Text = "Normal";
            this.PolarityLane1NormalUp.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // label12Up
            // 
            this.label12Up.Location = new System.Drawing.Point(8, 208);
            this.label12Up.Name = "label12Up";
            this.label12Up.Size = new System.Drawing.Size(70, 24);
            this.label12Up.TabIndex = 15;
            this.label12Up.Text = "Lane 7:";
            this.label12Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11Up
            // 
            this.label11Up.Location = new System.Drawing.Point(8, 184);
            this.label11Up.Name = "label11Up";
            this.label11Up.Size = new System.Drawing.Size(70, 24);
            this.label11Up.TabIndex = 14;
            this.label11Up.Text = "Lane 6:";
            this.label11Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10Up
            // 
            this.label10Up.Location = new System.Drawing.Point(8, 160);
            this.label10Up.Name = "label10Up";
            this.label10Up.Size = new System.Drawing.Size(70, 24);
            this.label10Up.TabIndex = 13;
            this.label10Up.Text = "Lane 5:";
            this.label10Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9Up
            // 
            this.label9Up.Location = new System.Drawing.Point(8, 64);
            this.label9Up.Name = "label9Up";
            this.label9Up.Size = new System.Drawing.Size(70, 24);
            this.label9Up.TabIndex = 12;
            this.label9Up.Text = "Lane 1:";
            this.label9Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8Up
            // 
            this.label8Up.Location = new System.Drawing.Point(8, 112);
            this.label8Up.Name = "label8Up";
            this.label8Up.Size = new System.Drawing.Size(70, 24);
            this.label8Up.TabIndex = 11;
            this.label8Up.Text = "Lane 3:";
            this.label8Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7Up
            // 
            this.label7Up.Location = new System.Drawing.Point(8, 88);
            this.label7Up.Name = "label7Up";
            this.label7Up.Size = new System.Drawing.Size(70, 24);
            this.label7Up.TabIndex = 10;
            this.label7Up.Text = "Lane 2:";
            this.label7Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6Up
            // 
            this.label6Up.Location = new System.Drawing.Point(8, 136);
            this.label6Up.Name = "label6Up";
            this.label6Up.Size = new System.Drawing.Size(70, 24);
            this.label6Up.TabIndex = 9;
            this.label6Up.Text = "Lane 4:";
            this.label6Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5Up
            // 
            this.label5Up.Location = new System.Drawing.Point(8, 40);
            this.label5Up.Name = "label5Up";
            this.label5Up.Size = new System.Drawing.Size(70, 24);
            this.label5Up.TabIndex = 8;
            this.label5Up.Text = "Lane 0:";
            this.label5Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4Up
            // 
            this.label4Up.Location = new System.Drawing.Point(8, 16);
            this.label4Up.Name = "label4Up";
            this.label4Up.Size = new System.Drawing.Size(60, 24);
            this.label4Up.TabIndex = 7;
            this.label4Up.Text = "Mode:";
            this.label4Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.PolRevAutoUp);
            this.panel3.Controls.Add(this.PolRevManualUp);
            this.panel3.Location = new System.Drawing.Point(72, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 24);
            this.panel3.TabIndex = 26;
            // 
            // PolRevAutoUp
            // 
            this.PolRevAutoUp.Location = new System.Drawing.Point(65, 0);
            this.PolRevAutoUp.Name = "PolRevAutoUp";
            this.PolRevAutoUp.Size = new System.Drawing.Size(75, 24);
            this.PolRevAutoUp.TabIndex = 1;
            this.PolRevAutoUp.Text = "Automatic";
            this.PolRevAutoUp.Click += new System.EventHandler(this.PolRev_Click);
            // 
            // PolRevManualUp
            // 
            this.PolRevManualUp.Checked = true;
            this.PolRevManualUp.Location = new System.Drawing.Point(0, 0);
            this.PolRevManualUp.Name = "PolRevManualUp";
            this.PolRevManualUp.Size = new System.Drawing.Size(65, 24);
            this.PolRevManualUp.TabIndex = 0;
            this.PolRevManualUp.TabStop = true;
            this.PolRevManualUp.Text = "Manual";
            this.PolRevManualUp.CheckedChanged += new System.EventHandler(this.PolRevManual_CheckedChanged);
            this.PolRevManualUp.Click += new System.EventHandler(this.PolRev_Click);
            // 
            // LaneReversalPanelUp
            // 
            this.LaneReversalPanelUp.Controls.Add(this.LaneReversalOffUp);
            this.LaneReversalPanelUp.Controls.Add(this.LaneReversalOnUp);
            this.LaneReversalPanelUp.Location = new System.Drawing.Point(112, 32);
            this.LaneReversalPanelUp.Name = "LaneReversalPanelUp";
            this.LaneReversalPanelUp.Size = new System.Drawing.Size(125, 24);
            this.LaneReversalPanelUp.TabIndex = 6;
            // 
            // LaneReversalOffUp
            // 
            this.LaneReversalOffUp.Location = new System.Drawing.Point(35, 0);
            this.LaneReversalOffUp.Name = "LaneReversalOffUp";
            this.LaneReversalOffUp.Size = new System.Drawing.Size(40, 24);
            this.LaneReversalOffUp.TabIndex = 2;
            this.LaneReversalOffUp.Text = "Off";
            this.LaneReversalOffUp.Click += new System.EventHandler(this.LaneReversal_Click);
            // 
            // LaneReversalOnUp
            // 
            this.LaneReversalOnUp.Location = new System.Drawing.Point(0, 0);
            this.LaneReversalOnUp.Name = "LaneReversalOnUp";
            this.LaneReversalOnUp.Size = new System.Drawing.Size(40, 24);
            this.LaneReversalOnUp.TabIndex = 1;
            this.LaneReversalOnUp.Text = "On";
            this.LaneReversalOnUp.Click += new System.EventHandler(this.LaneReversal_Click);
            // 
            // label3Up
            // 
            this.label3Up.Location = new System.Drawing.Point(8, 32);
            this.label3Up.Name = "label3Up";
            this.label3Up.Size = new System.Drawing.Size(100, 24);
            this.label3Up.TabIndex = 5;
            this.label3Up.Text = "Lane reversal:";
            this.label3Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DescramblerPanelUp
            // 
            this.DescramblerPanelUp.Controls.Add(this.DescramblerOffUp);
            this.DescramblerPanelUp.Controls.Add(this.DescramblerOnUp);
            this.DescramblerPanelUp.Location = new System.Drawing.Point(112, 8);
            this.DescramblerPanelUp.Name = "DescramblerPanelUp";
            this.DescramblerPanelUp.Size = new System.Drawing.Size(175, 24);
            this.DescramblerPanelUp.TabIndex = 3;
            // 
            // DescramblerOffUp
            // 
            this.DescramblerOffUp.Location = new System.Drawing.Point(70, 0);
            this.DescramblerOffUp.Name = "DescramblerOffUp";
            this.DescramblerOffUp.Size = new System.Drawing.Size(65, 24);
            this.DescramblerOffUp.TabIndex = 1;
            this.DescramblerOffUp.Text = "Disabled";
            this.DescramblerOffUp.Click += new System.EventHandler(this.Descrambler_Click);
            // 
            // DescramblerOnUp
            // 
            this.DescramblerOnUp.Location = new System.Drawing.Point(0, 0);
            this.DescramblerOnUp.Name = "DescramblerOnUp";
            this.DescramblerOnUp.Size = new System.Drawing.Size(62, 24);
            this.DescramblerOnUp.TabIndex = 4;
            this.DescramblerOnUp.Text = "Enabled";
            this.DescramblerOnUp.Click += new System.EventHandler(this.Descrambler_Click);
            // 
            // label2Up
            // 
            this.label2Up.Location = new System.Drawing.Point(8, 8);
            this.label2Up.Name = "label2Up";
            this.label2Up.Size = new System.Drawing.Size(100, 24);
            this.label2Up.TabIndex = 2;
            this.label2Up.Text = "Descrambler:";
            this.label2Up.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DownstreamTabPage
            // 
            this.DownstreamTabPage.Controls.Add(this.groupBox5);
            this.DownstreamTabPage.Controls.Add(this.LaneReversalPanelDown);
            this.DownstreamTabPage.Controls.Add(this.label3Down);
            this.DownstreamTabPage.Controls.Add(this.DescramblerPanelDown);
            this.DownstreamTabPage.Controls.Add(this.label2Down);
            this.DownstreamTabPage.InactiveBackColor = System.Drawing.Color.Empty;
            this.DownstreamTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.DownstreamTabPage.InactiveTextColor = System.Drawing.Color.Empty;
            this.DownstreamTabPage.Location = new System.Drawing.Point(2, 25);
            this.DownstreamTabPage.Name = "DownstreamTabPage";
            this.DownstreamTabPage.SelectBackColor = System.Drawing.Color.Empty;
            this.DownstreamTabPage.Selected = false;
            this.DownstreamTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
            this.DownstreamTabPage.SelectTextColor = System.Drawing.Color.Empty;
            this.DownstreamTabPage.Size = new System.Drawing.Size(340, 325);
            this.DownstreamTabPage.TabIndex = 5;
            this.DownstreamTabPage.Title = "Downstream";
            this.DownstreamTabPage.ToolTip = "Page";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.panel4);
            this.groupBox5.Controls.Add(this.PolarityLane8PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane7PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane6PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane5PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane4PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane3PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane2PanelDown);
            this.groupBox5.Controls.Add(this.PolarityLane1PanelDown);
            this.groupBox5.Controls.Add(this.label12Down);
            this.groupBox5.Controls.Add(this.label11Down);
            this.groupBox5.Controls.Add(this.label10Down);
            this.groupBox5.Controls.Add(this.label9Down);
            this.groupBox5.Controls.Add(this.label8Down);
            this.groupBox5.Controls.Add(this.label7Down);
            this.groupBox5.Controls.Add(this.label6Down);
            this.groupBox5.Controls.Add(this.label5Down);
            this.groupBox5.Controls.Add(this.label4Down);
            this.groupBox5.Location = new System.Drawing.Point(8, 56);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(328, 240);
            this.groupBox5.TabIndex = 28;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polarity reversal";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.PolRevAutoDown);
            this.panel4.Controls.Add(this.PolRevManualDown);
            this.panel4.Location = new System.Drawing.Point(72, 16);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(200, 24);
            this.panel4.TabIndex = 27;
            // 
            // PolRevAutoDown
            // 
            this.PolRevAutoDown.Location = new System.Drawing.Point(65, 0);
            this.PolRevAutoDown.Name = "PolRevAutoDown";
            this.PolRevAutoDown.Size = new System.Drawing.Size(75, 24);
            this.PolRevAutoDown.TabIndex = 1;
            this.PolRevAutoDown.Text = "Automatic";
            this.PolRevAutoDown.Click += new System.EventHandler(this.PolRev_Click);
            // 
            // PolRevManualDown
            // 
            this.PolRevManualDown.Checked = true;
            this.PolRevManualDown.Location = new System.Drawing.Point(0, 0);
            this.PolRevManualDown.Name = "PolRevManualDown";
            this.PolRevManualDown.Size = new System.Drawing.Size(65, 24);
            this.PolRevManualDown.TabIndex = 0;
            this.PolRevManualDown.TabStop = true;
            this.PolRevManualDown.Text = "Manual";
            this.PolRevManualDown.CheckedChanged += new System.EventHandler(this.PolRevManual_CheckedChanged);
            this.PolRevManualDown.Click += new System.EventHandler(this.PolRev_Click);
            // 
            // PolarityLane8PanelDown
            // 
            this.PolarityLane8PanelDown.Controls.Add(this.PolarityLane8InverseDown);
            this.PolarityLane8PanelDown.Controls.Add(this.PolarityLane8NormalDown);
            this.PolarityLane8PanelDown.Location = new System.Drawing.Point(72, 208);
            this.PolarityLane8PanelDown.Name = "PolarityLane8PanelDown";
            this.PolarityLane8PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane8PanelDown.TabIndex = 24;
            // 
            // PolarityLane8InverseDown
            // 
            this.PolarityLane8InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane8InverseDown.Name = "PolarityLane8InverseDown";
            this.PolarityLane8InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane8InverseDown.TabIndex = 1;
            this.PolarityLane8InverseDown.Text = "Inverted";
            this.PolarityLane8InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane8NormalDown
            // 
            this.PolarityLane8NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane8NormalDown.Name = "PolarityLane8NormalDown";
            this.PolarityLane8NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane8NormalDown.TabIndex = 0;
            this.PolarityLane8NormalDown.Text = "Normal";
            this.PolarityLane8NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane7PanelDown
            // 
            this.PolarityLane7PanelDown.Controls.Add(this.PolarityLane7InverseDown);
            this.PolarityLane7PanelDown.Controls.Add(this.PolarityLane7NormalDown);
            this.PolarityLane7PanelDown.Location = new System.Drawing.Point(72, 184);
            this.PolarityLane7PanelDown.Name = "PolarityLane7PanelDown";
            this.PolarityLane7PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane7PanelDown.TabIndex = 23;
            // 
            // PolarityLane7InverseDown
            // 
            this.PolarityLane7InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane7InverseDown.Name = "PolarityLane7InverseDown";
            this.PolarityLane7InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane7InverseDown.TabIndex = 1;
            this.PolarityLane7InverseDown.Text = "Inverted";
            this.PolarityLane7InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane7NormalDown
            // 
            this.PolarityLane7NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane7NormalDown.Name = "PolarityLane7NormalDown";
            this.PolarityLane7NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane7NormalDown.TabIndex = 0;
            this.PolarityLane7NormalDown.Text = "Normal";
            this.PolarityLane7NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane6PanelDown
            // 
            this.PolarityLane6PanelDown.Controls.Add(this.PolarityLane6InverseDown);
            this.PolarityLane6PanelDown.Controls.Add(this.PolarityLane6NormalDown);
            this.PolarityLane6PanelDown.Location = new System.Drawing.Point(72, 160);
            this.PolarityLane6PanelDown.Name = "PolarityLane6PanelDown";
            this.PolarityLane6PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane6PanelDown.TabIndex = 22;
            // 
            // PolarityLane6InverseDown
            // 
            this.PolarityLane6InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane6InverseDown.Name = "PolarityLane6InverseDown";
            this.PolarityLane6InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane6InverseDown.TabIndex = 1;
            this.PolarityLane6InverseDown.Text = "Inverted";
            this.PolarityLane6InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane6NormalDown
            // 
            this.PolarityLane6NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane6NormalDown.Name = "PolarityLane6NormalDown";
            this.PolarityLane6NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane6NormalDown.TabIndex = 0;
            this.PolarityLane6NormalDown.Text = "Normal";
            this.PolarityLane6NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane5PanelDown
            // 
            this.PolarityLane5PanelDown.Controls.Add(this.PolarityLane5InverseDown);
            this.PolarityLane5PanelDown.Controls.Add(this.PolarityLane5NormalDown);
            this.PolarityLane5PanelDown.Location = new System.Drawing.Point(72, 136);
            this.PolarityLane5PanelDown.Name = "PolarityLane5PanelDown";
            this.PolarityLane5PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane5PanelDown.TabIndex = 21;
            // 
            // PolarityLane5InverseDown
            // 
            this.PolarityLane5InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane5InverseDown.Name = "PolarityLane5InverseDown";
            this.PolarityLane5InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane5InverseDown.TabIndex = 1;
            this.PolarityLane5InverseDown.Text = "Inverted";
            this.PolarityLane5InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane5NormalDown
            // 
            this.PolarityLane5NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane5NormalDown.Name = "PolarityLane5NormalDown";
            this.PolarityLane5NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane5NormalDown.TabIndex = 0;
            this.PolarityLane5NormalDown.Text = "Normal";
            this.PolarityLane5NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane4PanelDown
            // 
            this.PolarityLane4PanelDown.Controls.Add(this.PolarityLane4InverseDown);
            this.PolarityLane4PanelDown.Controls.Add(this.PolarityLane4NormalDown);
            this.PolarityLane4PanelDown.Location = new System.Drawing.Point(72, 112);
            this.PolarityLane4PanelDown.Name = "PolarityLane4PanelDown";
            this.PolarityLane4PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane4PanelDown.TabIndex = 20;
            // 
            // PolarityLane4InverseDown
            // 
            this.PolarityLane4InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane4InverseDown.Name = "PolarityLane4InverseDown";
            this.PolarityLane4InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane4InverseDown.TabIndex = 1;
            this.PolarityLane4InverseDown.Text = "Inverted";
            this.PolarityLane4InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane4NormalDown
            // 
            this.PolarityLane4NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane4NormalDown.Name = "PolarityLane4NormalDown";
            this.PolarityLane4NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane4NormalDown.TabIndex = 0;
            this.PolarityLane4NormalDown.Text = "Normal";
            this.PolarityLane4NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane3PanelDown
            // 
            this.PolarityLane3PanelDown.Controls.Add(this.PolarityLane3InverseDown);
            this.PolarityLane3PanelDown.Controls.Add(this.PolarityLane3NormalDown);
            this.PolarityLane3PanelDown.Location = new System.Drawing.Point(72, 88);
            this.PolarityLane3PanelDown.Name = "PolarityLane3PanelDown";
            this.PolarityLane3PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane3PanelDown.TabIndex = 19;
            // 
            // PolarityLane3InverseDown
            // 
            this.PolarityLane3InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane3InverseDown.Name = "PolarityLane3InverseDown";
            this.PolarityLane3InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane3InverseDown.TabIndex = 1;
            this.PolarityLane3InverseDown.Text = "Inverted";
            this.PolarityLane3InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane3NormalDown
            // 
            this.PolarityLane3NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane3NormalDown.Name = "PolarityLane3NormalDown";
            this.PolarityLane3NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane3NormalDown.TabIndex = 0;
            this.PolarityLane3NormalDown.Text = "Normal";
            this.PolarityLane3NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane2PanelDown
            // 
            this.PolarityLane2PanelDown.Controls.Add(this.PolarityLane2InverseDown);
            this.PolarityLane2PanelDown.Controls.Add(this.PolarityLane2NormalDown);
            this.PolarityLane2PanelDown.Location = new System.Drawing.Point(72, 64);
            this.PolarityLane2PanelDown.Name = "PolarityLane2PanelDown";
            this.PolarityLane2PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane2PanelDown.TabIndex = 18;
            // 
            // PolarityLane2InverseDown
            // 
            this.PolarityLane2InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane2InverseDown.Name = "PolarityLane2InverseDown";
            this.PolarityLane2InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane2InverseDown.TabIndex = 1;
            this.PolarityLane2InverseDown.Text = "Inverted";
            this.PolarityLane2InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane2NormalDown
            // 
            this.PolarityLane2NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane2NormalDown.Name = "PolarityLane2NormalDown";
            this.PolarityLane2NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane2NormalDown.TabIndex = 0;
            this.PolarityLane2NormalDown.Text = "Normal";
            this.PolarityLane2NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane1PanelDown
            // 
            this.PolarityLane1PanelDown.Controls.Add(this.PolarityLane1InverseDown);
            this.PolarityLane1PanelDown.Controls.Add(this.PolarityLane1NormalDown);
            this.PolarityLane1PanelDown.Location = new System.Drawing.Point(72, 40);
            this.PolarityLane1PanelDown.Name = "PolarityLane1PanelDown";
            this.PolarityLane1PanelDown.Size = new System.Drawing.Size(200, 24);
            this.PolarityLane1PanelDown.TabIndex = 17;
            // 
            // PolarityLane1InverseDown
            // 
            this.PolarityLane1InverseDown.Location = new System.Drawing.Point(65, 0);
            this.PolarityLane1InverseDown.Name = "PolarityLane1InverseDown";
            this.PolarityLane1InverseDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane1InverseDown.TabIndex = 1;
            this.PolarityLane1InverseDown.Text = "Inverted";
            this.PolarityLane1InverseDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // PolarityLane1NormalDown
            // 
            this.PolarityLane1NormalDown.Location = new System.Drawing.Point(0, 0);
            this.PolarityLane1NormalDown.Name = "PolarityLane1NormalDown";
            this.PolarityLane1NormalDown.Size = new System.Drawing.Size(65, 24);
            this.PolarityLane1NormalDown.TabIndex = 0;
            this.PolarityLane1NormalDown.Text = "Normal";
            this.PolarityLane1NormalDown.Click += new System.EventHandler(this.PolarityReversal_Click);
            // 
            // label12Down
            // 
            this.label12Down.Location = new System.Drawing.Point(8, 208);
            this.label12Down.Name = "label12Down";
            this.label12Down.Size = new System.Drawing.Size(70, 24);
            this.label12Down.TabIndex = 15;
            this.label12Down.Text = "Lane 7:";
            this.label12Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11Down
            // 
            this.label11Down.Location = new System.Drawing.Point(8, 184);
            this.label11Down.Name = "label11Down";
            this.label11Down.Size = new System.Drawing.Size(70, 24);
            this.label11Down.TabIndex = 14;
            this.label11Down.Text = "Lane 6:";
            this.label11Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10Down
            // 
            this.label10Down.Location = new System.Drawing.Point(8, 160);
            this.label10Down.Name = "label10Down";
            this.label10Down.Size = new System.Drawing.Size(70, 24);
            this.label10Down.TabIndex = 13;
            this.label10Down.Text = "Lane 5:";
            this.label10Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9Down
            // 
            this.label9Down.Location = new System.Drawing.Point(8, 64);
            this.label9Down.Name = "label9Down";
            this.label9Down.Size = new System.Drawing.Size(70, 24);
            this.label9Down.TabIndex = 12;
            this.label9Down.Text = "Lane 1:";
            this.label9Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8Down
            // 
            this.label8Down.Location = new System.Drawing.Point(8, 112);
            this.label8Down.Name = "label8Down";
            this.label8Down.Size = new System.Drawing.Size(70, 24);
            this.label8Down.TabIndex = 11;
            this.label8Down.Text = "Lane 3:";
            this.label8Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7Down
            // 
            this.label7Down.Location = new System.Drawing.Point(8, 88);
            this.label7Down.Name = "label7Down";
            this.label7Down.Size = new System.Drawing.Size(70, 24);
            this.label7Down.TabIndex = 10;
            this.label7Down.Text = "Lane 2:";
            this.label7Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6Down
            // 
            this.label6Down.Location = new System.Drawing.Point(8, 136);
            this.label6Down.Name = "label6Down";
            this.label6Down.Size = new System.Drawing.Size(70, 24);
            this.label6Down.TabIndex = 9;
            this.label6Down.Text = "Lane 4:";
            this.label6Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5Down
            // 
            this.label5Down.Location = new System.Drawing.Point(8, 40);
            this.label5Down.Name = "label5Down";
            this.label5Down.Size = new System.Drawing.Size(70, 24);
            this.label5Down.TabIndex = 8;
            this.label5Down.Text = "Lane 0:";
            this.label5Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4Down
            // 
            this.label4Down.Location = new System.Drawing.Point(8, 16);
            this.label4Down.Name = "label4Down";
            this.label4Down.Size = new System.Drawing.Size(60, 24);
            this.label4Down.TabIndex = 7;
            this.label4Down.Text = "Mode:";
            this.label4Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LaneReversalPanelDown
            // 
            this.LaneReversalPanelDown.Controls.Add(this.LaneReversalOffDown);
            this.LaneReversalPanelDown.Controls.Add(this.LaneReversalOnDown);
            this.LaneReversalPanelDown.Location = new System.Drawing.Point(112, 32);
            this.LaneReversalPanelDown.Name = "LaneReversalPanelDown";
            this.LaneReversalPanelDown.Size = new System.Drawing.Size(125, 24);
            this.LaneReversalPanelDown.TabIndex = 6;
            // 
            // LaneReversalOffDown
            // 
            this.LaneReversalOffDown.Location = new System.Drawing.Point(35, 0);
            this.LaneReversalOffDown.Name = "LaneReversalOffDown";
            this.LaneReversalOffDown.Size = new System.Drawing.Size(40, 24);
            this.LaneReversalOffDown.TabIndex = 2;
            this.LaneReversalOffDown.Text = "Off";
            this.LaneReversalOffDown.Click += new System.EventHandler(this.LaneReversal_Click);
            // 
            // LaneReversalOnDown
            // 
            this.LaneReversalOnDown.Location = new System.Drawing.Point(0, 0);
            this.LaneReversalOnDown.Name = "LaneReversalOnDown";
            this.LaneReversalOnDown.Size = new System.Drawing.Size(40, 24);
            this.LaneReversalOnDown.TabIndex = 1;
            this.LaneReversalOnDown.Text = "On";
            this.LaneReversalOnDown.Click += new System.EventHandler(this.LaneReversal_Click);
            // 
            // label3Down
            // 
            this.label3Down.Location = new System.Drawing.Point(8, 32);
            this.label3Down.Name = "label3Down";
            this.label3Down.Size = new System.Drawing.Size(100, 24);
            this.label3Down.TabIndex = 5;
            this.label3Down.Text = "Lane reversal:";
            this.label3Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DescramblerPanelDown
            // 
            this.DescramblerPanelDown.Controls.Add(this.DescramblerOffDown);
            this.DescramblerPanelDown.Controls.Add(this.DescramblerOnDown);
            this.DescramblerPanelDown.Location = new System.Drawing.Point(112, 8);
            this.DescramblerPanelDown.Name = "DescramblerPanelDown";
            this.DescramblerPanelDown.Size = new System.Drawing.Size(175, 24);
            this.DescramblerPanelDown.TabIndex = 3;
            // 
            // DescramblerOffDown
            // 
            this.DescramblerOffDown.Location = new System.Drawing.Point(70, 0);
            this.DescramblerOffDown.Name = "DescramblerOffDown";
            this.DescramblerOffDown.Size = new System.Drawing.Size(65, 24);
            this.DescramblerOffDown.TabIndex = 1;
            this.DescramblerOffDown.Text = "Disabled";
            this.DescramblerOffDown.Click += new System.EventHandler(this.Descrambler_Click);
            // 
            // DescramblerOnDown
            // 
            this.DescramblerOnDown.Location = new System.Drawing.Point(0, 0);
            this.DescramblerOnDown.Name = "DescramblerOnDown";
            this.DescramblerOnDown.Size = new System.Drawing.Size(62, 24);
            this.DescramblerOnDown.TabIndex = 0;
            this.DescramblerOnDown.Text = "Enabled";
            this.DescramblerOnDown.Click += new System.EventHandler(this.Descrambler_Click);
            // 
            // label2Down
            // 
            this.label2Down.Location = new System.Drawing.Point(8, 8);
            this.label2Down.Name = "label2Down";
            this.label2Down.Size = new System.Drawing.Size(100, 24);
            this.label2Down.TabIndex = 2;
            this.label2Down.Text = "Descrambler:";
            this.label2Down.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OK_Button
            // 
            this.OK_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_Button.Location = new System.Drawing.Point(0, 362);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.TabIndex = 2;
            this.OK_Button.Text = "OK";
            this.OK_Button.Click += new System.EventHandler(this.OK_Button_Click);
            // 
            // Apply_Button
            // 
            this.Apply_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Apply_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Apply_Button.Location = new System.Drawing.Point(88, 362);
            this.Apply_Button.Name = "Apply_Button";
            this.Apply_Button.TabIndex = 3;
            this.Apply_Button.Text = "Apply";
            this.Apply_Button.Click += new System.EventHandler(this.Apply_Button_Click);
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(176, 362);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.TabIndex = 4;
            this.Cancel_Button.Text = "Cancel";
            this.Cancel_Button.Click += new System.EventHandler(this.Cancel_Button_Click);
            // 
            // Help_Button
            // 
            this.Help_Button.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Help_Button.Location = new System.Drawing.Point(264, 362);
            this.Help_Button.Name = "Help_Button";
            this.Help_Button.TabIndex = 5;
            this.Help_Button.Text = "Help";
            this.Help_Button.Click += new System.EventHandler(this.Help_Button_Click);
            // 
            // captureModeBox
            // 
            this.captureModeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.captureModeBox.Items.AddRange(new object[] {
                                                   "Standard",
                                                   "Fast Sync"});
            this.captureModeBox.Location = new System.Drawing.Point(104, 98);
            this.captureModeBox.Name = "captureModeBox";
            this.captureModeBox.TabIndex = 18;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(8, 98);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(94, 21);
            this.label18.TabIndex = 17;
            this.label18.Text = "Capture Mode:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HardwareSetupWindow
            // 
            this.AcceptButton = this.OK_Button;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(344, 391);
            this.Controls.Add(this.Help_Button);
            this.Controls.Add(this.Cancel_Button);
            this.Controls.Add(this.Apply_Button);
            this.Controls.Add(this.OK_Button);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Hardware_Setup.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HardwareSetupWindow";
            this.helpProvider1.SetShowHelp(this, true);
            this.Text = "Hardware setup";
            this.tabControl1.ResumeLayout(false);
            this.GeneralPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.LinkWidthPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.BothTabPage.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.PolarityLane8Panel.ResumeLayout(false);
            this.PolarityLane7Panel.ResumeLayout(false);
            this.PolarityLane6Panel.ResumeLayout(false);
            this.PolarityLane5Panel.ResumeLayout(false);
            this.PolarityLane4Panel.ResumeLayout(false);
            this.PolarityLane3Panel.ResumeLayout(false);
            this.PolarityLane2Panel.ResumeLayout(false);
            this.PolarityLane1Panel.ResumeLayout(false);
            this.LaneReversalPanel.ResumeLayout(false);
            this.DescramblerPanel.ResumeLayout(false);
            this.UpstreamTabPage.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.PolarityLane8PanelUp.ResumeLayout(false);
            this.PolarityLane7PanelUp.ResumeLayout(false);
            this.PolarityLane6PanelUp.ResumeLayout(false);
            this.PolarityLane5PanelUp.ResumeLayout(false);
            this.PolarityLane4PanelUp.ResumeLayout(false);
            this.PolarityLane3PanelUp.ResumeLayout(false);
            this.PolarityLane2PanelUp.ResumeLayout(false);
            this.PolarityLane1PanelUp.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.LaneReversalPanelUp.ResumeLayout(false);
            this.DescramblerPanelUp.ResumeLayout(false);
            this.DownstreamTabPage.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.PolarityLane8PanelDown.ResumeLayout(false);
            this.PolarityLane7PanelDown.ResumeLayout(false);
            this.PolarityLane6PanelDown.ResumeLayout(false);
            this.PolarityLane5PanelDown.ResumeLayout(false);
            this.PolarityLane4PanelDown.ResumeLayout(false);
            this.PolarityLane3PanelDown.ResumeLayout(false);
            this.PolarityLane2PanelDown.ResumeLayout(false);
            this.PolarityLane1PanelDown.ResumeLayout(false);
            this.LaneReversalPanelDown.ResumeLayout(false);
            this.DescramblerPanelDown.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Click, not CheckedChanged, drives the syncing. Setting Checked from code does not raise
        /// Click, so the assignments here do not re-enter. Controls are told apart by name: a name
        /// containing "Up" or "Down" is per-direction, and any other name is the combined tab.
        /// </summary>
        private void Descrambler_Click(object sender, System.EventArgs e)
        {
            // Every control wired to this handler is a RadioButton, so the cast holds for all of
            // them.
            string senderName = ((RadioButton)sender).Name;
            // Renaming a combined control so its name contains "Up" or "Down" would send its
            // clicks down the merge branch instead.
            if (senderName.IndexOf("Up") < 0 && senderName.IndexOf("Down") < 0)
            {
                // Copying both radios of the pair keeps each direction matching the combined tab.
                DescramblerOnDown.Checked = DescramblerOn.Checked;
                DescramblerOffDown.Checked = DescramblerOff.Checked;
                // Upstream receives the same values as Downstream, so both directions equal the
                // combined choice after the click.
                DescramblerOnUp.Checked = DescramblerOn.Checked;
                DescramblerOffUp.Checked = DescramblerOff.Checked;
            }
            else
            {
                // The combined tab shows a choice only when both directions agree. If they differ,
                // both combined radios end up cleared.
                DescramblerOn.Checked = DescramblerOnDown.Checked && DescramblerOnUp.Checked;
                DescramblerOff.Checked = DescramblerOffDown.Checked && DescramblerOffUp.Checked;

            }
        }

        /// <summary>
        /// Same naming rule and syncing as Descrambler_Click.
        /// </summary>
        private void LaneReversal_Click(object sender, System.EventArgs e)
        {
            string senderName = ((RadioButton)sender).Name;
            if (senderName.IndexOf("Up") < 0 && senderName.IndexOf("Down") < 0)
            {
                // Assigning true to a radio unchecks its sibling in the same panel, but assigning
                // false does not check the other one. That is why both radios of each pair are
                // copied.
                LaneReversalOffDown.Checked = LaneReversalOff.Checked;
                LaneReversalOnDown.Checked = LaneReversalOn.Checked;
                LaneReversalOffUp.Checked = LaneReversalOff.Checked;
                LaneReversalOnUp.Checked = LaneReversalOn.Checked;
            }
            else
            {
                // Upstream On with Downstream Off leaves both combined radios unchecked until the
                // two directions agree again.
                LaneReversalOn.Checked = LaneReversalOnDown.Checked && LaneReversalOnUp.Checked;
                LaneReversalOff.Checked = LaneReversalOffDown.Checked && LaneReversalOffUp.Checked;

            }
        }

        /// <summary>
        /// Same pattern applied lane by lane. The loops cover all eight lanes whatever the link
        /// width.
        /// </summary>
        private void PolarityReversal_Click(object sender, System.EventArgs e)
        {
            // Every sender is one of the 48 lane radios wired in InitializeComponent, 16 per view.
            string senderName = ((RadioButton)sender).Name;
            if (senderName.IndexOf("Up") < 0 && senderName.IndexOf("Down") < 0)
            {
                // Copies all eight lanes of the combined view into views 1 and 2, not only the
                // lane that was clicked.
                for (int i = 0; i < 8; i++)
                {
                    Polarity[1, i, 0].Checked = Polarity[0, i, 0].Checked;
                    Polarity[1, i, 1].Checked = Polarity[0, i, 1].Checked;
                    Polarity[2, i, 0].Checked = Polarity[0, i, 0].Checked;
                    Polarity[2, i, 1].Checked = Polarity[0, i, 1].Checked;
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    // A combined lane radio is checked only when both directions hold the same
                    // state. Upstream Inverted with Downstream Normal clears both combined radios
                    // of that lane.
                    Polarity[0, i, 0].Checked = Polarity[1, i, 0].Checked && Polarity[2, i, 0].Checked;
                    Polarity[0, i, 1].Checked = Polarity[1, i, 1].Checked && Polarity[2, i, 1].Checked;
                }
            }
        }

        /// <summary>
        /// Hides without writing anything. The form and any unapplied edits stay as they are for
        /// the next time it is shown.
        /// </summary>
        private void Cancel_Button_Click(object sender, System.EventArgs e)
        {
            // The form is hidden rather than closed, so the PropertyChanged subscription keeps
            // updating its controls while it is hidden.
            Hide();
        }

        /// <summary>
        /// Writes each setting to the hardware first, then to the current user's registry. Only the
        /// Upstream and Downstream controls are read; the combined tab reaches the hardware only
        /// through the copies its click handlers make. A COMException stops at the failing setting,
        /// so earlier settings stay applied and later ones are neither sent nor saved.
        /// </summary>
        private void Apply_Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Settings are stored per user, under HKEY_CURRENT_USER.
                Microsoft.Win32.RegistryKey userKey = Microsoft.Win32.Registry.CurrentUser;
                // Opened writable, because the HardwareSettings subkey may have to be created
                // beneath it.
                Microsoft.Win32.RegistryKey swKey = userKey.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
                // The HardwareSettings subkey is created on first use.
                Microsoft.Win32.RegistryKey settingsKey = swKey.OpenSubKey("HardwareSettings", true);
                // The lookup is retried with CreateSubKey only when OpenSubKey finds no subkey.
                if (settingsKey == null)
                    settingsKey = swKey.CreateSubKey("HardwareSettings");

                // The spec revision is written first, so a COMException here leaves every setting
                // unchanged.
                Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.SPEC_REVISION, specRevBox.SelectedIndex);
                settingsKey.SetValue("SpecRevision", specRevBox.SelectedIndex);

                // Bit 0 is upstream and bit 8 downstream, so both directions automatic gives
                // 0x101.
                int autoPol = 0;
                
                // Bit 0 is set with a plain assignment because autoPol is still zero at this
                // point.
                if (PolRevAutoUp.Checked)
                {
                    autoPol = 1;
                }
                if (PolRevAutoDown.Checked)
                {
                    autoPol |= 1 << 8;
                }

                // For every setting the hardware write comes before the registry write, so a value
                // the hardware rejects is never saved.
                Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.AUTO_POLARITY_DETECT, autoPol);
                settingsKey.SetValue("AutoPolarityDetect", autoPol);

                // Each width code repeats the lane count in both bytes; 0x404 holds 4 in the low
                // and 4 in the high byte. The radios share one panel, so at most one branch
                // matches.
                int linkWidth = 0x000;

                if (Link1x.Checked == true)
                {                         
                    // 0x101 holds 1 in both bytes, the code PropChangedHandler maps back to the x1
                    // radio.
                    linkWidth = 0x101;
                }
                if (Link2x.Checked == true)
                {   
                    linkWidth = 0x202;
                }
                if (Link4x.Checked == true)
                {             
                    linkWidth = 0x404;
                }
                if (Link8x.Checked == true)
                {
                    linkWidth = 0x808;
                }

                // With no width chosen the hardware keeps its width, but 0 is still saved to the
                // registry.
                if (linkWidth != 0x000)
                {
                    Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH, linkWidth);
                }
                settingsKey.SetValue("LinkWidth", linkWidth);
                
                int laneReversal = 0;

                // Same byte layout as autoPol: both directions on gives 0x101, and only downstream
                // gives 0x100. PropChangedHandler treats any nonzero byte as On, so these values
                // read back unchanged.
                if (LaneReversalOnUp.Checked)
                {
                    laneReversal = 0x01;
                }
                if (LaneReversalOnDown.Checked)
                {    
                    // OR keeps the upstream bit that may already be set.
                    laneReversal |= 0x100;
                }
                Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.LANE_REVERSAL, laneReversal);
                settingsKey.SetValue("LaneReversal", laneReversal);


                // Bit i is upstream lane i and bit i+8 is downstream lane i; only Inverted sets a
                // bit. Upstream lane 1 plus downstream lane 0 inverted gives 0x0102.
                int polarity = 0;

                // A lane with neither radio checked adds no bit, so it is written as Normal.
                for (int i = 0; i < 8; i++)
                {
                    if (Polarity[1, i, 1].Checked == true)
                        polarity |= 1 << i;
                    // Downstream lane 7 sets bit 15, the top bit of the high byte.
                    if (Polarity[2, i, 1].Checked == true)
                        polarity |= (1 << (i + 8));
                }

                Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.POLARITY, polarity);
                settingsKey.SetValue("Polarity", polarity);

                int scrambling = 0;

                // Each byte ends up 0 or 1, the only byte values PropChangedHandler maps back to
                // the Descrambler radios.
                if (DescramblerOnUp.Checked)
                {
                    scrambling = 0x01;
                }
                if (DescramblerOnDown.Checked)
                {
                    scrambling |= 0x100;
                }
                Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE, scrambling);
                settingsKey.SetValue("Scramble", scrambling);

                // Reverses the list text. "4 MB" splits into "4" and "MB" and gives 4 * 1024 *
                // 1024 = 4194304. With nothing selected (the module's depth is not in the list),
                // the depth is left as it is.
                if (memDepthBox.SelectedItem != null)
                {
                    int memDepth = 0;
                    // Splits on a single space. The two tokens are the count and the unit, as the
                    // constructor built them.
                    string[] tokens = memDepthBox.SelectedItem.ToString().Split(' ');
                    // A unit outside these three leaves memDepth at 0, which is still written
                    // below.
                    switch(tokens[1])
                    {
                        case "kB":
                            // For "512 kB" this gives 512 * 1024 = 524288.
                            memDepth = Int32.Parse(tokens[0]) * 1024;
                            break;
                        case "MB":
                            memDepth = Int32.Parse(tokens[0]) * 1024 * 1024;
                            break;
                        case "GB":
                            // For "1 GB" the product is 1073741824.
                            memDepth = Int32.Parse(tokens[0]) * 1024 * 1024 * 1024;
                            break;

                    }

                    // The parsed byte count goes to both the hardware and the registry.
                    Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH, memDepth);
                    settingsKey.SetValue("TracememoryDepth", memDepth);
                }

                //clocksource
                if (ExternalClockButton.Checked)
                {
                    // External is written as 1, the value PropChangedHandler shows as external.
                    Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE, 1);
                    settingsKey.SetValue("ClockSource", 1);
                }
                else
                {
                    // Internal is written as 0, and so is the case where neither clock radio is
                    // checked.
                    Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE, 0);
                    settingsKey.SetValue("ClockSource", 0);
                }
                // Matched on item text because the list order ("Platform", "Bench") differs from
                // the hardware values, where Bench is 0 and Platform is 1.
                switch (dutConnectivityBox.SelectedItem.ToString())
                {
                    // "Bench" is sent as 0, the value PropChangedHandler turns back into "Bench".
                    case "Bench":
                        Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY, 0);
                        settingsKey.SetValue("DUTConnectivity", 0);
                        break;
                    case "Platform":
                        Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY, 1);
                        settingsKey.SetValue("DUTConnectivity", 1);
                        break;
                    // No case matches only if the list text changes, and then nothing is written
                    // for this setting.
                    default:
                        break;
                }
                // The text must match the items added to captureModeBox in InitializeComponent.
                switch (captureModeBox.SelectedItem.ToString())
                {
                    // Capture mode goes through ProbeBoardWrite, the counterpart of the
                    // constructor's ProbeBoardRead, not through PropertySet.
                    case "Standard":
                        Analyzer.ProbeBoardWrite(PortHandle, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE, (int)AnalyzerCOMWrapper.CaptureMode.Standard);
                        settingsKey.SetValue("CaptureMode", (int)AnalyzerCOMWrapper.CaptureMode.Standard);
                        break;
                    case "Fast Sync":
                        Analyzer.ProbeBoardWrite(PortHandle, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE, (int)AnalyzerCOMWrapper.CaptureMode.FastSync);
                        settingsKey.SetValue("CaptureMode", (int)AnalyzerCOMWrapper.CaptureMode.FastSync);
                        break;
                    // As with DUT connectivity, unmatched text writes nothing.
                    default:
                        break;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                //Analyzer session disposed
                MessageBox.Show(
                    this,
                    "Unable to write settings to hardware. Please check whether session is still alive.",
                    "Unable to write settings");
            }
        }

        /// <summary>
        /// Apply runs first so the settings are written before the dialog is hidden. A failed write
        /// still shows its message and then hides.
        /// </summary>
        private void OK_Button_Click(object sender, System.EventArgs e)
        {
            Apply_Button_Click(sender, e);
            // Hide runs even when Apply showed its error message, so the dialog closes either way.
            Hide();
        }

        /// <summary>
        /// Shared by the constructor's initial load and the analyzer's PropertyChanged event.
        /// Events for other port handles are ignored. For a setting shown on both views, this sets
        /// the matching direction radio and the combined radio, then clears the combined pair when
        /// the directions differ.
        /// </summary>
        private void PropChangedHandler(int portHandle, AnalyzerCOMWrapper.AnalyzerProperty prop, int val)
        {
            // The wrapper raises the event for any port, so this check keeps other ports' values
            // out of the dialog.
            if (portHandle == PortHandle)
            {
               
                // Shared scratch values. Each case that uses them recomputes both bytes from val.
                int loByte, hiByte;
                switch (prop)
                {
                    case AnalyzerCOMWrapper.AnalyzerProperty.LANE_REVERSAL:
                        {
                            // The low byte is upstream and the high byte downstream. Any nonzero
                            // byte counts as On.
                            loByte = val & 0xff;
                            // For example, 0x0100 gives Upstream Off and Downstream On, and the
                            // combined pair ends up unchecked.
                            hiByte = (val >> 8) & 0xff;
                            if (loByte == 0)
                            {
                                // The combined radio is set from each direction in turn. The check
                                // after both directions decides whether it stays checked.
                                LaneReversalOffUp.Checked = true;
                                LaneReversalOff.Checked = true;
                            }
                            else
                            {
                                LaneReversalOnUp.Checked = true;
                                LaneReversalOn.Checked = true;
                            }
                            if (hiByte == 0)
                            {
                                LaneReversalOffDown.Checked = true;
                                // Because this runs after the upstream block, the combined radio
                                // now reflects the downstream value until the mismatch check.
                                LaneReversalOff.Checked = true;
                            }
                            else
                            {
                                LaneReversalOnDown.Checked = true;
                                LaneReversalOn.Checked = true;
                            }
                            // Unchecking both combined radios is how a mixed state shows; the
                            // per-direction radios keep their values.
                            if (hiByte != loByte)
                            {
                                LaneReversalOn.Checked = false;
                                LaneReversalOff.Checked = false;
                            }
                        }
                        break;


                    case AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH:
                        {
                            // A width radio can be checked here even while disabled, for example
                            // when the licensed maximum is below the reported width.
                            Link1x.Checked = false;
                            Link2x.Checked = false;
                            Link4x.Checked = false;
                            Link8x.Checked = false;
                            // A value that is not one of the four codes leaves all four width
                            // radios unchecked.
                            if (val == 0x101)
                                Link1x.Checked = true;
                            // 0x202 is x2, 0x404 is x4 and 0x808 is x8, the same codes Apply
                            // writes.
                            if (val == 0x202)
                                Link2x.Checked = true;
                            if (val == 0x404)
                                Link4x.Checked = true;
                            if (val == 0x808)
                                Link8x.Checked = true;
                        }
                        break;

                    case AnalyzerCOMWrapper.AnalyzerProperty.POLARITY:
                        {
                            loByte = val & 0xff;
                            hiByte = (val >> 8) & 0xff;
                            // Both loops also set the combined radio, so after the downstream loop
                            // it shows the downstream value. The last loop then clears the lanes
                            // whose bits differ. For 0x0102, combined lanes 0 and 1 end up blank.
                            for (int i = 0; i < 8; i++)
                            {
                                // Bit i of the low byte is Upstream lane i, and a set bit means
                                // Inverted.
                                if (((1 << i) & loByte) == 0)
                                {
                                    Polarity[1, i, 0].Checked = true;
                                    // The combined radio starts from the Upstream value here, and
                                    // the Downstream loop may overwrite it.
                                    Polarity[0, i, 0].Checked = true;
                                }
                                else
                                {
                                    Polarity[1, i, 1].Checked = true;
                                    Polarity[0, i, 1].Checked = true;
                                }
                            }
                            for (int i = 0; i < 8; i++)
                            {
                                // Bit i of the high byte is Downstream lane i.
                                if (((1 << i) & hiByte) == 0)
                                {
                                    Polarity[2, i, 0].Checked = true;
                                    Polarity[0, i, 0].Checked = true;
                                }
                                else
                                {
                                    Polarity[2, i, 1].Checked = true;
                                    Polarity[0, i, 1].Checked = true;
                                }
                            }

                            // The bytes are taken from val again and equal the values computed
                            // above.
                            loByte = val & 0xff;
                            hiByte = (val >> 8) & 0xff;
                            for (int i = 0; i < 8; i++)
                            {
                                // Both masks test the same bit position, so only lanes whose two
                                // directions disagree are cleared.
                                if (((1 << i) & loByte) != ((1 << i) & hiByte))
                                {
                                    Polarity[0, i, 0].Checked = false;
                                    Polarity[0, i, 1].Checked = false;
                                }
                            }
                            
                        }
                        break;
                   
                    case AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE:
                        {
                            // For example, 0x0001 gives Upstream Enabled, Downstream Disabled and
                            // no combined choice.
                            loByte = val & 0xff;
                            hiByte = (val >> 8) & 0xff;
                            // Only byte values 0 and 1 are mapped. Any other value leaves that
                            // direction's radios as they were.
                            if (loByte == 0)
                            {
                                DescramblerOffUp.Checked = true;
                                DescramblerOff.Checked = true;
                            }
                            else if (loByte == 1)
                            {
                                DescramblerOnUp.Checked = true;
                                DescramblerOn.Checked = true;
                            }
                            // The downstream byte is handled the same way, independently of the
                            // upstream result.
                            if (hiByte == 0)
                            {
                                DescramblerOffDown.Checked = true;
                                DescramblerOff.Checked = true;
                            }
                            else if (hiByte == 1)
                            {
                                DescramblerOnDown.Checked = true;
                                DescramblerOn.Checked = true;
                            }
                            if (hiByte != loByte)
                            {
                                DescramblerOn.Checked = false;
                                DescramblerOff.Checked = false;
                            }
                        }
                        break;
                    case AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE:
                        // Zero is internal and anything else external, matching the 0 and 1 that
                        // Apply writes.
                        if (val == 0)
                        {
                            InternalClockButton.Checked = true;
                        }
                        else
                        {
                            ExternalClockButton.Checked = true;
                        }
                        break;
                    // An inner switch ensures that only 0 and 1 change the selection.
                    case AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY:
                        switch (val)
                        {
                            case 0:
                                // Selected by text, using the same value mapping as Apply.
                                dutConnectivityBox.SelectedItem = "Bench";
                                break;
                            case 1:
                                dutConnectivityBox.SelectedItem = "Platform";
                                break;
                            default:
                                break;
                        }
                        break;
                    case AnalyzerCOMWrapper.AnalyzerProperty.SPEC_REVISION:
                        // val must be 0 or 1 to index the two revisions. An index outside the list
                        // makes the ComboBox throw.
                        specRevBox.SelectedIndex = val;
                        break;
                    case AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH:
                        // Reached only from PropertyChanged events. The constructor picks the
                        // initial entry while it builds the list.
                        string tmp;
                        // Builds the same text as the constructor's list, so 8388608 gives "8 MB".
                        // A depth not in the list cannot be matched.
                        if (val < 1024 * 1024)
                           tmp = (val / 1024) + " kB";
                        else if (val < 1024 * 1024 * 1024)
                            tmp = (val / 1024 / 1024) + " MB";
                        else 
                            tmp = (val / 1024 / 1024 / 1024) + " GB";
                        // The list lookup compares strings by value, so this newly built text
                        // finds the entry the constructor added.
                        memDepthBox.SelectedItem = tmp;
                        break;
                    case AnalyzerCOMWrapper.AnalyzerProperty.AUTO_POLARITY_DETECT:
                        {
                            loByte = val & 0xff;
                            hiByte = (val >> 8) & 0xff;
                            // For example, 0x0100 gives Upstream Manual and Downstream Automatic,
                            // and neither combined radio stays checked. Each Manual change here
                            // raises PolRevManual_CheckedChanged, which enables or disables that
                            // view's lane radios.
                            if (loByte == 0)
                            {
                                PolRevManualUp.Checked = true;
                            }
                            else
                            {
                                PolRevAutoUp.Checked = true;
                            }
                            if (hiByte == 0)
                            {
                                PolRevManualDown.Checked = true;
                            }
                            else
                            {
                                PolRevAutoDown.Checked = true;
                            }
                            // The combined tab shows Automatic or Manual only when both directions
                            // agree. Otherwise both are cleared, which also disables the combined
                            // lane radios through PolRevManual_CheckedChanged.
                            PolRevAutomatic.Checked = PolRevAutoDown.Checked && PolRevAutoUp.Checked;
                            PolRevManual.Checked = PolRevManualDown.Checked && PolRevManualUp.Checked;
                        }
                        break;
                    

                }
            }
        }

        /// <summary>
        /// A COMException from the write is reported in a message box rather than passed on.
        /// </summary>
        private void ResetReceiver_Click(object sender, System.EventArgs e)
        {
            // Only the write is guarded. After a COMException the message appears and the dialog
            // stays as it was.
            try
            {
                // 0x101 puts 1 in both the low and the high byte. Nothing is saved to the registry
                // for a reset.
                Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.RX_RESET, 0x101);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                //Analyzer session disposed
                MessageBox.Show(
                    this,
                    "Unable to reset receiver. Please check whether session is still alive.");
                
            }

        }

        private void Help_Button_Click(object sender, System.EventArgs e)
        {
            // Opens the same help topic that F1 shows through helpProvider1.
            Help.ShowHelp(this, this.helpProvider1.HelpNamespace, this.helpProvider1.GetHelpNavigator(this), this.helpProvider1.GetHelpKeyword(this));
        }

        /// <summary>
        /// Runs only when the check state changes, so tabs are added and removed in matched pairs,
        /// starting from the set the constructor leaves.
        /// </summary>
        private void AdvancedBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // No values are copied when switching, because the Click handlers already keep the
            // combined and per-direction views in step.
            if (AdvancedBox.Checked == true)
            {
                // Added pages go to the end, so the order becomes General, Upstream, Downstream.
                tabControl1.TabPages.Add(UpstreamTabPage);
                tabControl1.TabPages.Add(DownstreamTabPage);
                tabControl1.TabPages.Remove(BothTabPage);
            }
            else
            {
                // Turning the box off puts the combined page back after General.
                tabControl1.TabPages.Remove(DownstreamTabPage);
                tabControl1.TabPages.Remove(UpstreamTabPage);
                tabControl1.TabPages.Add(BothTabPage);
            }
        }

        /// <summary>
        /// Applies the same naming rule and syncing as Descrambler_Click to the Automatic/Manual
        /// choice.
        /// </summary>
        private void PolRev_Click(object sender, System.EventArgs e)
        {
            string senderName = ((RadioButton)sender).Name;
            // IndexOf here is case-sensitive, so "PolRevAutomatic" does not count as an Up name.
            if (senderName.IndexOf("Up") < 0 && senderName.IndexOf("Down") < 0)
            {
                // Each of these assignments can raise PolRevManual_CheckedChanged on the Up and
                // Down Manual radios, which enables or disables their lane radios to match.
                PolRevManualDown.Checked = PolRevManual.Checked;
                PolRevManualUp.Checked = PolRevManual.Checked;
                PolRevAutoDown.Checked = PolRevAutomatic.Checked;
                PolRevAutoUp.Checked = PolRevAutomatic.Checked;
            }
            else
            {
                // If the directions differ, both combined radios clear, and the unchecked
                // PolRevManual then disables the combined lane radios.
                PolRevManual.Checked = PolRevManualUp.Checked && PolRevManualDown.Checked;
                PolRevAutomatic.Checked = PolRevAutoUp.Checked && PolRevAutoDown.Checked;
            }
        }

        /// <summary>
        /// Enables the lane radios of one view while Manual is checked and disables them under
        /// Automatic. Unlike Click, CheckedChanged also fires for changes made from code, so modes
        /// that are loaded or synced update the lanes too.
        /// </summary>
        private void PolRevManual_CheckedChanged(object sender, System.EventArgs e)
        {
            int lane = 0;
            string senderName = ((RadioButton)sender).Name;

            // Here lane picks the first index of Polarity: 0 combined, 1 Upstream, 2 Downstream. A
            // name without "Up" or "Down" is the combined tab.
            if (senderName.IndexOf("Up") >= 0)
                lane = 1;
            else if (senderName.IndexOf("Down") >= 0)
                lane = 2;

            // All eight lanes of the chosen view are switched together, whatever the link width.
            for (int i = 0; i < 8; i++)
            {
                // Enabled follows the Manual radio's own state, so the lanes turn off under
                // Automatic and also when a mixed load clears the combined Manual radio.
                Polarity[lane, i, 0].Enabled = ((RadioButton)sender).Checked;
                Polarity[lane, i, 1].Enabled = ((RadioButton)sender).Checked;
            }
        }
    }
}

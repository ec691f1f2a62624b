/*
 * Hosts an editor for a trigger sequencer model that is owned by a SequenceOverview control. The
 * editor shows one StateSetupPanel per state in a scrolling panel, and lists condition terms and
 * .trg configuration files in two docked tree views. Every load runs through loadData. That method
 * takes text from a file, from the analyzer on request, or from an analyzer change notification,
 * parses it, and rebuilds the model in two passes. Saving writes the model's string representation
 * to a file or to the analyzer port. The _disableEventHandling flag silences the model's change
 * handlers during bulk rebuilds, and the Changed flag plus the Apply button track pending edits.
 * Window size, maximized state and docking layout are read from the registry at construction and
 * written back in Dispose.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Crownwood.DotNetMagic.Menus;

using antlr;



namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Summary description for TriggerSequencerWindow.
	/// </summary>
	public class TriggerSequencerWindow : System.Windows.Forms.Form
	{

        //
        // Public Constants
        //

        public const string REGISTRY_KEY_NAME                   = @"Software\Agilent\Agilent E2960A Protocol Analyzer for PCI Express\TriggerSetup";

        /// <summary>
        /// These four strings serve as the displayed button captions and are also compared against
        /// buConditionsDelete_Copy.Text to decide whether that button deletes or copies. A caption
        /// must stay identical to the value tested in buConditionsDelete_Copy_Click, or neither
        /// branch runs.
        /// </summary>
        public const string BUTTON_LABEL_COPY = "Copy";
        public const string BUTTON_LABEL_DELETE = "Delete";
        public const string BUTTON_LABEL_EDIT = "Edit...";
        public const string BUTTON_LABEL_SHOW = "Show...";




		/// <summary>
		/// Null means the window is offline. The OK and Apply paths, the load and save helpers and
		/// the unsubscribe code all check for null before touching the analyzer.
		/// </summary>
		private AnalyzerCOMWrapper analyzer = null;
		/// <summary>
		/// Compared with the port number carried by analyzer notifications, so only updates for
		/// this port reload the window.
		/// </summary>
		private int portHandle = -1;

		/// <summary>
		/// Taken from sequenceOverview in the constructor, so the overview control and this window
		/// edit the same model instance. loadData refills this object in place and never replaces
		/// it.
		/// </summary>
		private TriggerSequencer triggerSequencer = null;

        private System.Windows.Forms.Panel pButtons;
        private System.Windows.Forms.Button buOK;
        private System.Windows.Forms.ImageList imageList;
        private Crownwood.DotNetMagic.Menus.MenuCommand miSaveFile;
        private System.Windows.Forms.Button buApply;
        private System.Windows.Forms.Button buClose;
        private System.ComponentModel.IContainer components;
        private Crownwood.DotNetMagic.Menus.MenuCommand miOpenFile;
        private Crownwood.DotNetMagic.Menus.MenuCommand miFile;
        private Crownwood.DotNetMagic.Menus.MenuCommand miHelp;
        private Crownwood.DotNetMagic.Menus.MenuCommand miHelpHelp;
        private Crownwood.DotNetMagic.Controls.ToolControl toolControl1;
        private Crownwood.DotNetMagic.Menus.MenuControl menuControl1;
        private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbbLoad;
        private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbbSave;
        private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbbNew;
		private System.Windows.Forms.HelpProvider helpProvider1;
        private Crownwood.DotNetMagic.Docking.DockingManager dockingManager;
        private SequenceOverview sequenceOverview;
        private Crownwood.DotNetMagic.Docking.Content sequenceOverviewDocking;
        private Crownwood.DotNetMagic.Menus.MenuCommand miView;
        private Crownwood.DotNetMagic.Menus.MenuCommand miViewSequenceOverview;
        private Crownwood.DotNetMagic.Docking.Content conditionsDocking;
        private Crownwood.DotNetMagic.Docking.Content configurationsDocking;
        private System.Windows.Forms.Panel pConfig;
        private System.Windows.Forms.Panel pMain;
		private System.Windows.Forms.GroupBox gbConfigurations;
		private System.Windows.Forms.TreeView tvConfigurations;
        private System.Windows.Forms.ImageList treeImageList;
        private System.Windows.Forms.Panel pConfigurationButtons;
        private System.Windows.Forms.Button buConfigurationSave;
        private System.Windows.Forms.GroupBox gbDefaults;
        private System.Windows.Forms.Panel pSequence;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBox1;
        private Crownwood.DotNetMagic.Menus.MenuCommand miViewConfigurations;
        private System.Windows.Forms.Label lPostTrigger;
        private System.Windows.Forms.Label lPreTrigger;
        private System.Windows.Forms.TrackBar tbTriggerPosition;
        private System.Windows.Forms.Label lTriggerPos;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cbDefaultAction;
        private System.Windows.Forms.Label lDefaultAction;
        /// <summary>
        /// Kept as a field so the exact delegate instance added to analyzer.TriggerSequencerChanged
        /// can be removed again in buOK_Click, the Closing handler and the Closed handler.
        /// </summary>
        private AnalyzerCOMWrapper.TriggerSequencerChangedEventHandler _analyzer_TriggerSequencerChanged;
		private System.Windows.Forms.GroupBox gbConditions;
        private System.Windows.Forms.TreeView tvConditions;
        private Crownwood.DotNetMagic.Menus.MenuCommand miViewConditions;
        private System.Windows.Forms.Panel pConditionsButtons;
        private System.Windows.Forms.Button buConditionsEdit_Show;
        private System.Windows.Forms.Button buConditionsDelete_Copy;
        private Crownwood.DotNetMagic.Menus.MenuCommand miEditCondition;
        private Crownwood.DotNetMagic.Menus.MenuCommand miShowCondtion;
        private Crownwood.DotNetMagic.Menus.MenuCommand miCopyCondition;
        private Crownwood.DotNetMagic.Menus.MenuCommand miDeleteCondition;
        /// <summary>
        /// Created at field initialisation and filled in myInitializeComponents with the same
        /// MenuCommand objects as the Edit menu. Enabling or disabling a command in
        /// tvConditions_AfterSelect therefore affects the popup and the menu together.
        /// </summary>
        private Crownwood.DotNetMagic.Menus.PopupMenu popupMenu_tvConditions = new PopupMenu();
        private Crownwood.DotNetMagic.Menus.MenuCommand miEdit;
        private System.Windows.Forms.Button buConfigurationOpen;
        private System.Windows.Forms.Button buHelp;


        /// <summary>
        /// Points at loadDataDelegate. It is the delegate handed to BeginInvoke when an analyzer
        /// notification arrives off the UI thread.
        /// </summary>
        private LoadDataDelegate loadDataDelegateMethod;

        private Crownwood.DotNetMagic.Menus.MenuCommand miNewFile;
        /// <summary>
        /// Set while the model is cleared and rebuilt in bulk. The ChangedEvent, AllStatesChanged,
        /// DefaultActionsChanged, AllConditionTermsChanged and UpdateNeeded handlers all return
        /// immediately while it is true.
        /// </summary>
        private bool _disableEventHandling = false;


        /// <summary>
        /// Builds the window offline, with analyzer null and portHandle -1. The analyzer
        /// constructor chains to this one, so everything here runs before an analyzer is attached.
        /// </summary>
        public TriggerSequencerWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it moves the designer's group boxes into
			// docking contents and creates sequenceOverview. The next line reads its
			// TriggerSequencer.
			myInitializeComponents();

            triggerSequencer = sequenceOverview.TriggerSequencer;

            helpProvider1.HelpNamespace = HelperFunctions.HelpNamespaceGet();



			// Model events drive the UI from here on. ChangedEvent updates Apply, AllStatesChanged
			// and UpdateNeeded rebuild or repaint the state panels, and the other two refresh the
			// combo box and the conditions tree.
			triggerSequencer.ChangedEvent += new EventHandler(triggerSequencer_ChangedEvent);
            triggerSequencer.AllStatesChangedEvent += new EventHandler(triggerSequencer_AllStatesChangedEvent);
            triggerSequencer.DefaultActionsChanged += new EventHandler(triggerSequencer_DefaultActionsChanged);
            triggerSequencer.AllConditionTermsChangedEvent += new EventHandler(triggerSequencer_AllConditionTermsChangedEvent);
            triggerSequencer.UpdateNeededEvent += new UpdateNeededEventHandler(triggerSequencer_UpdateNeededEvent);

            // Any size change of pSequence triggers a full updateStateInfo, because each panel's
            // width is computed from pSequence's width.
            pSequence.SizeChanged += new EventHandler(pSequence_SizeChanged);

            // Unlike the configurations tree, whose ItemDrag is wired in InitializeComponent, the
            // conditions tree gets its drag handler here.
            tvConditions.ItemDrag += new ItemDragEventHandler(tvConditions_ItemDrag);


            // EntryState can be null when the sequencer has no states, so the selection is only
            // set when one exists.
            if (triggerSequencer.EntryState != null)
            {
                triggerSequencer.EntryState.Selected = true;
            }

            // Created once so that analyzer_TriggerSequencerChanged can pass the same delegate to
            // BeginInvoke on every notification.
            loadDataDelegateMethod = new LoadDataDelegate(this.loadDataDelegate);
            _analyzer_TriggerSequencerChanged = new AnalyzerCOMWrapper.TriggerSequencerChangedEventHandler(analyzer_TriggerSequencerChanged);

            // make sure it is visible in the GUI
            tbTriggerPosition.Value = 0;
            // Assigning 0 first guarantees the second assignment is a real change, so ValueChanged
            // fires and the labels and the sequencer's TriggerPosition are set even though the
            // designer already put 50 there.
            tbTriggerPosition.Value = 50;

            // Replaces the designer's fixed entries with the model's own list. This lets
            // updateStateInfo select an entry by matching GetDefaultActionDisplayString against
            // these items.
            cbDefaultAction.Items.Clear();
            cbDefaultAction.Items.AddRange(triggerSequencer.AvailableDefaultActions);

            // Called directly with null event args to set the initial state of the condition
            // buttons and menu items. The tree has no nodes yet, so SelectedNode is null and every
            // condition action starts disabled.
            tvConditions_AfterSelect(tvConditions, null);

            // Fills both trees and lays out the state panels once the model and its handlers are
            // in place.
            updateConditionsTreeView();
            updateConfigurationTreeView();

            updateStateInfo();
		}


        /// <summary>
        /// Attaches an analyzer port to the offline window that this() has already built. Passing a
        /// null analyzer keeps the window in offline mode with OK disabled.
        /// </summary>
        public TriggerSequencerWindow(AnalyzerCOMWrapper analyzer, int portHandle)
            : this()
        {
            this.analyzer = analyzer;
            this.portHandle = portHandle;




            // Offline windows cannot send anything, so OK is disabled and the title is marked.
            if (analyzer == null)
            {
                buOK.Enabled = false;
                this.Text += " (Offline)";
            }
            else
            {
                buOK.Enabled = true;

                // The current setup is read from the analyzer before subscribing, so this initial
                // load is not answered by a notification handler.
                loadDataFromAnalyzer();

                // From now on, changes reported by the analyzer for this port replace the window's
                // contents; see analyzer_TriggerSequencerChanged.
                analyzer.TriggerSequencerChanged += _analyzer_TriggerSequencerChanged;
            }


            // Set last so a freshly opened window never shows a pending Apply, whatever the
            // earlier steps did to the button.
            buApply.Enabled = false;
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // save window size/position parameters
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                REGISTRY_KEY_NAME,
                true);

            // The key is created on first use, so the SetValue calls below always have a writable
            // key.
            if (key == null)
            {
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                    REGISTRY_KEY_NAME);
            }

            // Only the normal size is stored, so restoring from a maximized session does not use
            // the full-screen size as the normal size.
            if (this.WindowState != FormWindowState.Maximized)
            {
                // An int is written as a registry DWORD, which GetValue returns as an int again.
                // That is what the (int) casts in myInitializeComponents expect.
                key.SetValue("Width", this.Width);
                key.SetValue("Height", this.Height);
            }
            // Written on every dispose. A window closed while maximized therefore keeps the Width
            // and Height stored from the last session in which it was closed at normal size.
            key.SetValue("Maximized", (this.WindowState == FormWindowState.Maximized).ToString());


            // save window docking layout
            byte[] dockingArray = dockingManager.SaveConfigToArray();
            // A byte array is stored as a binary registry value. myInitializeComponents reads it
            // back with a byte[] cast and passes it to LoadConfigFromArray.
            key.SetValue("TriggerSetupWinDocking", dockingArray);


			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Runs after the registry writes, so the window's size, state and docking layout are
			// read while the controls still exist.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TriggerSequencerWindow));
            this.pButtons = new System.Windows.Forms.Panel();
            this.buHelp = new System.Windows.Forms.Button();
            this.buApply = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.buClose = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.miFile = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miNewFile = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miOpenFile = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miSaveFile = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miHelp = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miHelpHelp = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuControl1 = new Crownwood.DotNetMagic.Menus.MenuControl();
            this.miEdit = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miEditCondition = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miShowCondtion = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miCopyCondition = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miDeleteCondition = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miView = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miViewSequenceOverview = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miViewConditions = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.miViewConfigurations = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.toolControl1 = new Crownwood.DotNetMagic.Controls.ToolControl();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.pConfig = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.gbConfigurations = new System.Windows.Forms.GroupBox();
            this.tvConfigurations = new System.Windows.Forms.TreeView();
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.pConfigurationButtons = new System.Windows.Forms.Panel();
            this.buConfigurationOpen = new System.Windows.Forms.Button();
            this.buConfigurationSave = new System.Windows.Forms.Button();
            this.gbConditions = new System.Windows.Forms.GroupBox();
            this.tvConditions = new System.Windows.Forms.TreeView();
            this.pConditionsButtons = new System.Windows.Forms.Panel();
            this.buConditionsEdit_Show = new System.Windows.Forms.Button();
            this.buConditionsDelete_Copy = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.pMain = new System.Windows.Forms.Panel();
            this.pSequence = new System.Windows.Forms.Panel();
            this.gbDefaults = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lPostTrigger = new System.Windows.Forms.Label();
            this.lTriggerPos = new System.Windows.Forms.Label();
            this.tbTriggerPosition = new System.Windows.Forms.TrackBar();
            this.lPreTrigger = new System.Windows.Forms.Label();
            this.lDefaultAction = new System.Windows.Forms.Label();
            this.cbDefaultAction = new System.Windows.Forms.ComboBox();
            this.pButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolControl1)).BeginInit();
            this.pConfig.SuspendLayout();
            this.gbConfigurations.SuspendLayout();
            this.pConfigurationButtons.SuspendLayout();
            this.gbConditions.SuspendLayout();
            this.pConditionsButtons.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pMain.SuspendLayout();
            this.gbDefaults.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTriggerPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // pButtons
            // 
            this.pButtons.Controls.Add(this.buHelp);
            this.pButtons.Controls.Add(this.buApply);
            this.pButtons.Controls.Add(this.buOK);
            this.pButtons.Controls.Add(this.buClose);
            this.pButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pButtons.Location = new System.Drawing.Point(0, 641);
            this.pButtons.Name = "pButtons";
            this.pButtons.Size = new System.Drawing.Size(992, 32);
            this.pButtons.TabIndex = 4;
            // 
            // buHelp
            // 
            this.buHelp.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buHelp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buHelp.Location = new System.Drawing.Point(912, 4);
            this.buHelp.Name = "buHelp";
            this.buHelp.TabIndex = 4;
            this.buHelp.Text = "Help";
            this.buHelp.Click += new System.EventHandler(this.buHelp_Click);
            // 
            // buApply
            // 
            this.buApply.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buApply.Location = new System.Drawing.Point(752, 4);
            this.buApply.Name = "buApply";
            this.buApply.TabIndex = 3;
            this.buApply.Text = "Apply";
            this.buApply.Click += new System.EventHandler(this.buApply_Click);
            // 
            // buOK
            // 
            this.buOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buOK.Location = new System.Drawing.Point(672, 4);
            this.buOK.Name = "buOK";
            this.buOK.TabIndex = 1;
            this.buOK.Text = "Ok";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // buClose
            // 
            this.buClose.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buClose.Location = new System.Drawing.Point(832, 4);
            this.buClose.Name = "buClose";
            this.buClose.TabIndex = 0;
            this.buClose.Text = "Close";
            this.buClose.Click += new System.EventHandler(this.buClose_Click);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // miFile
            // 
            this.miFile.Description = "MenuItem";
            this.miFile.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
            this.miNewFile,
            this.miOpenFile,
            this.miSaveFile});
            this.miFile.Text = "&File";
            // 
            // miNewFile
            // 
            this.miNewFile.Description = "MenuItem";
            this.miNewFile.ImageIndex = 4;
            this.miNewFile.ImageList = this.imageList;
            this.miNewFile.Text = "&New";
            this.miNewFile.Click += new System.EventHandler(this.miNewFile_Click);
            // 
            // miOpenFile
            // 
            this.miOpenFile.Description = "MenuItem";
            this.miOpenFile.ImageIndex = 0;
            this.miOpenFile.ImageList = this.imageList;
            this.miOpenFile.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.miOpenFile.Text = "&Open...";
            this.miOpenFile.Click += new System.EventHandler(this.miOpenFile_Click);
            // 
            // miSaveFile
            // 
            this.miSaveFile.Description = "MenuItem";
            this.miSaveFile.ImageIndex = 1;
            this.miSaveFile.ImageList = this.imageList;
            this.miSaveFile.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.miSaveFile.Text = "&Save...";
            this.miSaveFile.Click += new System.EventHandler(this.miSaveFile_Click);
            // 
            // miHelp
            // 
            this.miHelp.Description = "MenuItem";
            this.miHelp.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
            this.miHelpHelp});
            this.miHelp.Text = "&Help";
            // 
            // miHelpHelp
            // 
            this.miHelpHelp.Description = "MenuItem";
            this.miHelpHelp.ImageIndex = 3;
            this.miHelpHelp.ImageList = this.imageList;
            this.miHelpHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.miHelpHelp.Text = "&Help";
            this.miHelpHelp.Click += new System.EventHandler(this.miHelpHelp_Click);
            // 
            // menuControl1
            // 
            this.menuControl1.AllowLayered = false;
            this.menuControl1.AnimateStyle = Crownwood.DotNetMagic.Menus.Animation.System;
            this.menuControl1.AnimateTime = 100;
            this.menuControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.menuControl1.Direction = Crownwood.DotNetMagic.Common.Direction.Horizontal;
            this.menuControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.menuControl1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
            this.menuControl1.HighlightTextColor = System.Drawing.SystemColors.MenuText;
            this.menuControl1.Location = new System.Drawing.Point(0, 0);
            this.menuControl1.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
            this.miFile,
            this.miEdit,
            this.miView,
            this.miHelp});
            this.menuControl1.Name = "menuControl1";
            this.menuControl1.Size = new System.Drawing.Size(992, 25);
            this.menuControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.menuControl1.TabIndex = 15;
            this.menuControl1.TabStop = false;
            // 
            // miEdit
            // 
            this.miEdit.Description = "MenuItem";
            this.miEdit.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
            this.miEditCondition,
            this.miShowCondtion,
            this.miCopyCondition,
            this.miDeleteCondition});
            this.miEdit.Text = "&Edit";
            // 
            // miEditCondition
            // 
            this.miEditCondition.Description = "MenuItem";
            this.miEditCondition.Text = "Edit Condition";
            this.miEditCondition.Click += new System.EventHandler(this.miEditCondition_Click);
            // 
            // miShowCondtion
            // 
            this.miShowCondtion.Description = "MenuItem";
            this.miShowCondtion.Text = "Show Condition";
            this.miShowCondtion.Click += new System.EventHandler(this.miShowCondtion_Click);
            // 
            // miCopyCondition
            // 
            this.miCopyCondition.Description = "MenuItem";
            this.miCopyCondition.Text = "Copy Condition";
            this.miCopyCondition.Click += new System.EventHandler(this.miCopyCondition_Click);
            // 
            // miDeleteCondition
            // 
            this.miDeleteCondition.Description = "MenuItem";
            this.miDeleteCondition.Text = "Delete Condition";
            this.miDeleteCondition.Click += new System.EventHandler(this.miDeleteCondition_Click);
            // 
            // miView
            // 
            this.miView.Description = "MenuItem";
            this.miView.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
            this.miViewSequenceOverview,
            this.miViewConditions,
            this.miViewConfigurations});
            this.miView.Text = "&View";
            // 
            // miViewSequenceOverview
            // 
            this.miViewSequenceOverview.Description = "MenuItem";
            this.miViewSequenceOverview.Text = "&Sequence Overview";
            this.miViewSequenceOverview.Click += new System.EventHandler(this.miViewSequenceOverview_Click);
            // 
            // miViewConditions
            // 
            this.miViewConditions.Description = "MenuItem";
            this.miViewConditions.Text = "Conditions";
            this.miViewConditions.Click += new System.EventHandler(this.miViewConditions_Click);
            // 
            // miViewConfigurations
            // 
            this.miViewConfigurations.Description = "MenuItem";
            this.miViewConfigurations.Text = "Configurations";
            this.miViewConfigurations.Click += new System.EventHandler(this.miViewConfigurations_Click);
            // 
            // toolControl1
            // 
            this.toolControl1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.toolControl1.Location = new System.Drawing.Point(0, 25);
            this.toolControl1.Name = "toolControl1";
            this.toolControl1.Size = new System.Drawing.Size(992, 4);
            this.toolControl1.TabIndex = 13;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "";
            // 
            // pConfig
            // 
            this.pConfig.Controls.Add(this.splitter1);
            this.pConfig.Controls.Add(this.gbConfigurations);
            this.pConfig.Controls.Add(this.gbConditions);
            this.pConfig.Controls.Add(this.panel1);
            this.pConfig.Dock = System.Windows.Forms.DockStyle.Left;
            this.pConfig.Location = new System.Drawing.Point(0, 0);
            this.pConfig.Name = "pConfig";
            this.pConfig.Size = new System.Drawing.Size(160, 612);
            this.pConfig.TabIndex = 11;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 304);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(160, 3);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // gbConfigurations
            // 
            this.gbConfigurations.Controls.Add(this.tvConfigurations);
            this.gbConfigurations.Controls.Add(this.pConfigurationButtons);
            this.gbConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbConfigurations.Location = new System.Drawing.Point(0, 304);
            this.gbConfigurations.Name = "gbConfigurations";
            this.gbConfigurations.Size = new System.Drawing.Size(160, 308);
            this.gbConfigurations.TabIndex = 1;
            this.gbConfigurations.TabStop = false;
            this.gbConfigurations.Text = "Configurations";
            // 
            // tvConfigurations
            // 
            this.tvConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvConfigurations.HideSelection = false;
            this.tvConfigurations.ImageList = this.treeImageList;
            this.tvConfigurations.Location = new System.Drawing.Point(3, 16);
            this.tvConfigurations.Name = "tvConfigurations";
            this.tvConfigurations.ShowRootLines = false;
            this.tvConfigurations.Size = new System.Drawing.Size(154, 257);
            this.tvConfigurations.TabIndex = 0;
            this.tvConfigurations.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvConfigurations_ItemDrag);
            // 
            // treeImageList
            // 
            this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pConfigurationButtons
            // 
            this.pConfigurationButtons.Controls.Add(this.buConfigurationOpen);
            this.pConfigurationButtons.Controls.Add(this.buConfigurationSave);
            this.pConfigurationButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pConfigurationButtons.Location = new System.Drawing.Point(3, 273);
            this.pConfigurationButtons.Name = "pConfigurationButtons";
            this.pConfigurationButtons.Size = new System.Drawing.Size(154, 32);
            this.pConfigurationButtons.TabIndex = 2;
            // 
            // buConfigurationOpen
            // 
            this.buConfigurationOpen.Location = new System.Drawing.Point(8, 5);
            this.buConfigurationOpen.Name = "buConfigurationOpen";
            this.buConfigurationOpen.Size = new System.Drawing.Size(64, 23);
            this.buConfigurationOpen.TabIndex = 1;
            this.buConfigurationOpen.Text = "Open";
            this.buConfigurationOpen.Click += new System.EventHandler(this.buConfigurationOpen_Click);
            // 
            // buConfigurationSave
            // 
            this.buConfigurationSave.Location = new System.Drawing.Point(80, 5);
            this.buConfigurationSave.Name = "buConfigurationSave";
            this.buConfigurationSave.Size = new System.Drawing.Size(64, 23);
            this.buConfigurationSave.TabIndex = 0;
            this.buConfigurationSave.Text = "Save As...";
            this.buConfigurationSave.Click += new System.EventHandler(this.buConfigurationSave_Click);
            // 
            // gbConditions
            // 
            this.gbConditions.Controls.Add(this.tvConditions);
            this.gbConditions.Controls.Add(this.pConditionsButtons);
            this.gbConditions.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbConditions.Location = new System.Drawing.Point(0, 64);
            this.gbConditions.Name = "gbConditions";
            this.gbConditions.Size = new System.Drawing.Size(160, 240);
            this.gbConditions.TabIndex = 0;
            this.gbConditions.TabStop = false;
            this.gbConditions.Text = "Conditions";
            // 
            // tvConditions
            // 
            this.tvConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvConditions.HideSelection = false;
            this.tvConditions.ImageList = this.treeImageList;
            this.tvConditions.Location = new System.Drawing.Point(3, 16);
            this.tvConditions.Name = "tvConditions";
            this.tvConditions.ShowRootLines = false;
            this.tvConditions.Size = new System.Drawing.Size(154, 189);
            this.tvConditions.TabIndex = 0;
            this.tvConditions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvConditions_MouseUp);
            this.tvConditions.DoubleClick += new System.EventHandler(this.tvConditions_DoubleClick);
            this.tvConditions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvConditions_AfterSelect);
            // 
            // pConditionsButtons
            // 
            this.pConditionsButtons.Controls.Add(this.buConditionsEdit_Show);
            this.pConditionsButtons.Controls.Add(this.buConditionsDelete_Copy);
            this.pConditionsButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pConditionsButtons.Location = new System.Drawing.Point(3, 205);
            this.pConditionsButtons.Name = "pConditionsButtons";
            this.pConditionsButtons.Size = new System.Drawing.Size(154, 32);
            this.pConditionsButtons.TabIndex = 2;
            // 
            // buConditionsEdit_Show
            // 
            this.buConditionsEdit_Show.Enabled = false;
            this.buConditionsEdit_Show.Location = new System.Drawing.Point(80, 5);
            this.buConditionsEdit_Show.Name = "buConditionsEdit_Show";
            this.buConditionsEdit_Show.Size = new System.Drawing.Size(64, 23);
            this.buConditionsEdit_Show.TabIndex = 0;
            this.buConditionsEdit_Show.Text = "Edit/Show";
            this.buConditionsEdit_Show.Click += new System.EventHandler(this.buConditionsEdit_Show_Click);
            // 
            // buConditionsDelete_Copy
            // 
            this.buConditionsDelete_Copy.Enabled = false;
            this.buConditionsDelete_Copy.Location = new System.Drawing.Point(8, 5);
            this.buConditionsDelete_Copy.Name = "buConditionsDelete_Copy";
            this.buConditionsDelete_Copy.Size = new System.Drawing.Size(64, 23);
            this.buConditionsDelete_Copy.TabIndex = 1;
            this.buConditionsDelete_Copy.Text = "Delete/Copy";
            this.buConditionsDelete_Copy.Click += new System.EventHandler(this.buConditionsDelete_Copy_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(160, 64);
            this.panel1.TabIndex = 3;
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.ForeColor = System.Drawing.Color.Red;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(160, 64);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "This Panel is NOT used in running window, the groupboxes/treeviews are put into D" +
                "ockingWindows!!!";
            // 
            // pMain
            // 
            this.pMain.Controls.Add(this.pSequence);
            this.pMain.Controls.Add(this.gbDefaults);
            this.pMain.Controls.Add(this.pConfig);
            this.pMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pMain.Location = new System.Drawing.Point(0, 29);
            this.pMain.Name = "pMain";
            this.pMain.Size = new System.Drawing.Size(992, 612);
            this.pMain.TabIndex = 12;
            // 
            // pSequence
            // 
            this.pSequence.AllowDrop = true;
            this.pSequence.AutoScroll = true;
            this.pSequence.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pSequence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pSequence.Location = new System.Drawing.Point(160, 56);
            this.pSequence.Name = "pSequence";
            this.pSequence.Size = new System.Drawing.Size(832, 556);
            this.pSequence.TabIndex = 15;
            this.pSequence.DragEnter += new System.Windows.Forms.DragEventHandler(this.pSequence_DragEnter);
            this.pSequence.DragDrop += new System.Windows.Forms.DragEventHandler(this.pSequence_DragDrop);
            // 
            // gbDefaults
            // 
            this.gbDefaults.Controls.Add(this.panel2);
            this.gbDefaults.Controls.Add(this.lDefaultAction);
            this.gbDefaults.Controls.Add(this.cbDefaultAction);
            this.gbDefaults.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbDefaults.Location = new System.Drawing.Point(160, 0);
            this.gbDefaults.Name = "gbDefaults";
            this.gbDefaults.Size = new System.Drawing.Size(832, 56);
            this.gbDefaults.TabIndex = 14;
            this.gbDefaults.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lPostTrigger);
            this.panel2.Controls.Add(this.lTriggerPos);
            this.panel2.Controls.Add(this.tbTriggerPosition);
            this.panel2.Controls.Add(this.lPreTrigger);
            this.panel2.Location = new System.Drawing.Point(296, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(288, 40);
            this.panel2.TabIndex = 7;
            // 
            // lPostTrigger
            // 
            this.lPostTrigger.Location = new System.Drawing.Point(248, 8);
            this.lPostTrigger.Name = "lPostTrigger";
            this.lPostTrigger.Size = new System.Drawing.Size(40, 23);
            this.lPostTrigger.TabIndex = 5;
            this.lPostTrigger.Text = "100 %";
            this.lPostTrigger.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lTriggerPos
            // 
            this.lTriggerPos.Location = new System.Drawing.Point(0, 8);
            this.lTriggerPos.Name = "lTriggerPos";
            this.lTriggerPos.Size = new System.Drawing.Size(88, 23);
            this.lTriggerPos.TabIndex = 6;
            this.lTriggerPos.Text = "Trigger Position:";
            this.lTriggerPos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbTriggerPosition
            // 
            this.tbTriggerPosition.LargeChange = 10;
            this.tbTriggerPosition.Location = new System.Drawing.Point(120, 8);
            this.tbTriggerPosition.Maximum = 100;
            this.tbTriggerPosition.Name = "tbTriggerPosition";
            this.tbTriggerPosition.Size = new System.Drawing.Size(136, 42);
            this.tbTriggerPosition.TabIndex = 3;
            this.tbTriggerPosition.TickFrequency = 10;
            this.tbTriggerPosition.Value = 50;
            this.tbTriggerPosition.ValueChanged += new System.EventHandler(this.tbTriggerPosition_ValueChanged);
            // 
            // lPreTrigger
            // 
            this.lPreTrigger.Location = new System.Drawing.Point(88, 8);
            this.lPreTrigger.Name = "lPreTrigger";
            this.lPreTrigger.Size = new System.Drawing.Size(36, 23);
            this.lPreTrigger.TabIndex = 4;
            this.lPreTrigger.Text = "100 %";
            this.lPreTrigger.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lDefaultAction
            // 
            this.lDefaultAction.Location = new System.Drawing.Point(8, 16);
            this.lDefaultAction.Name = "lDefaultAction";
            this.lDefaultAction.Size = new System.Drawing.Size(80, 23);
            this.lDefaultAction.TabIndex = 1;
            this.lDefaultAction.Text = "Default Action:";
            this.lDefaultAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDefaultAction
            // 
            this.cbDefaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDefaultAction.Items.AddRange(new object[] {
            "Don\'t Store",
            "Upstream Only",
            "Downstream Only",
            "Both"});
            this.cbDefaultAction.Location = new System.Drawing.Point(88, 16);
            this.cbDefaultAction.Name = "cbDefaultAction";
            this.cbDefaultAction.Size = new System.Drawing.Size(192, 21);
            this.cbDefaultAction.TabIndex = 0;
            this.cbDefaultAction.SelectedIndexChanged += new System.EventHandler(this.cbDefaultAction_SelectedIndexChanged);
            // 
            // TriggerSequencerWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(992, 673);
            this.Controls.Add(this.pMain);
            this.Controls.Add(this.toolControl1);
            this.Controls.Add(this.menuControl1);
            this.Controls.Add(this.pButtons);
            this.HelpButton = true;
            this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Trigger_Setup_Menu.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TriggerSequencerWindow";
            this.helpProvider1.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trigger Setup";
            this.Closing += new CancelEventHandler(TriggerSequencerWindow_Closing);
            this.Closed += new System.EventHandler(this.triggerSequencerWindow_Closed);
            this.pButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolControl1)).EndInit();
            this.pConfig.ResumeLayout(false);
            this.gbConfigurations.ResumeLayout(false);
            this.pConfigurationButtons.ResumeLayout(false);
            this.gbConditions.ResumeLayout(false);
            this.pConditionsButtons.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pMain.ResumeLayout(false);
            this.gbDefaults.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbTriggerPosition)).EndInit();
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Does the layout work the designer cannot express. It sets up docking, builds the toolbar
        /// commands, moves the condition and configuration group boxes into docking contents,
        /// restores size, position and layout from the registry, and fills the condition popup
        /// menu. The constructor calls it before triggerSequencer is assigned, so nothing here may
        /// touch the model.
        /// </summary>
        private void myInitializeComponents()
        {
            // set up docking
            dockingManager = new Crownwood.DotNetMagic.Docking.DockingManager(this, Crownwood.DotNetMagic.Common.VisualStyle.IDE);
            dockingManager.OuterControl = toolControl1;
            dockingManager.InnerControl = pMain;
            // Both hidden and shown notifications go to one handler, which copies each content's
            // visibility into the matching View menu check mark.
            dockingManager.ContentHidden += new Crownwood.DotNetMagic.Docking.DockingManager.ContentHandler(DockingView_VisibleChanged);
            dockingManager.ContentShown += new Crownwood.DotNetMagic.Docking.DockingManager.ContentHandler(DockingView_VisibleChanged);

            // Load Commands and Link to Buttons on ToolControl
            tbbLoad = new Crownwood.DotNetMagic.Controls.Command.ButtonCommand();
            tbbSave = new Crownwood.DotNetMagic.Controls.Command.ButtonCommand();
            tbbNew = new Crownwood.DotNetMagic.Controls.Command.ButtonCommand();
            // The array order fixes the toolbar order: New, Open, Save.
            toolControl1.Commands.AddRange(new Crownwood.DotNetMagic.Controls.Command.CommandBase[] { tbbNew, tbbLoad, tbbSave });
            // Image indices 0, 1 and 4 match the ImageIndex the designer gives miOpenFile,
            // miSaveFile and miNewFile, so toolbar and menu show the same icons.
            tbbLoad.Image = imageList.Images[0];
            tbbLoad.Tooltip = "Open Trigger Configuration File";
            tbbLoad.Text = "";     // to decrease border size
            // All three toolbar commands share toolControl1_ButtonClick, which tells them apart by
            // comparing the sender with tbbLoad, tbbSave and tbbNew.
            tbbLoad.Click += new EventHandler(toolControl1_ButtonClick);
            tbbSave.Image = imageList.Images[1];
            tbbSave.Tooltip = "Save Trigger Configuration File As...";
            tbbSave.Text = "";     // to decrease border size
            tbbSave.Click += new EventHandler(toolControl1_ButtonClick);
            tbbNew.Image = imageList.Images[4];
            tbbNew.Tooltip = "New Trigger Configuration";
            tbbNew.Text = "";     // to decrease border size
            tbbNew.Click += new EventHandler(toolControl1_ButtonClick);

            // The overview control is created here and owns the TriggerSequencer model that the
            // constructor reads right after this method returns.
            sequenceOverview = new SequenceOverview();
            sequenceOverviewDocking = new Crownwood.DotNetMagic.Docking.Content(dockingManager, sequenceOverview, "Sequence Overview");
            sequenceOverviewDocking.DisplaySize = new Size(235, 200);
            sequenceOverviewDocking.FloatingSize = new Size(235, 200);
            sequenceOverviewDocking.AutoHideSize = new Size(235, 200);
            sequenceOverviewDocking.ImageList = imageList;
            dockingManager.Contents.Add(sequenceOverviewDocking);
            // Docked on the left by default. A layout stored in the registry and loaded further
            // down can override this position.
            dockingManager.AddContentWithState(sequenceOverviewDocking, Crownwood.DotNetMagic.Docking.State.DockLeft);

            // pConfig exists only for the designer. Its group boxes are moved into docking
            // contents below, so the panel itself must not stay in the layout.
            pConfig.Parent.Controls.Remove(pConfig);

            // conditionsDocking is created from pConfig
            conditionsDocking = new Crownwood.DotNetMagic.Docking.Content(dockingManager, gbConditions, gbConditions.Text);
            // The docking content already shows this text as its caption. The caption is taken
            // before this line blanks the group box title.
            gbConditions.Text = "";                         // to avoid double title bar
            conditionsDocking.DisplaySize = new Size(157, 200);
            conditionsDocking.FloatingSize = new Size(157, 200);
            conditionsDocking.AutoHideSize = new Size(157, 200);
            conditionsDocking.ImageList = imageList;
            dockingManager.Contents.Add(conditionsDocking);
            // The returned window is kept because its ParentZone is where the Configurations
            // content is added below.
            Crownwood.DotNetMagic.Docking.WindowContent conditionsWindow = dockingManager.AddContentWithState(conditionsDocking, Crownwood.DotNetMagic.Docking.State.DockBottom);

            // configurationsDocking is created from pConfig
            configurationsDocking = new Crownwood.DotNetMagic.Docking.Content(dockingManager, gbConfigurations, "Configurations");
            // The caption is passed as a literal string and is the same text the designer gives
            // this group box.
            gbConfigurations.Text = "";                     // to avoid double title bar
            configurationsDocking.DisplaySize = new Size(157, 200);
            configurationsDocking.FloatingSize = new Size(157, 200);
            configurationsDocking.AutoHideSize = new Size(157, 200);
            configurationsDocking.ImageList = imageList;
            dockingManager.Contents.Add(configurationsDocking);
            // Index 1 places Configurations after Conditions in the same zone. This needs
            // conditionsWindow, which is returned by the AddContentWithState call above.
            dockingManager.AddContentToZone(configurationsDocking, conditionsWindow.ParentZone, 1);




            // get window size/position parameters
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                REGISTRY_KEY_NAME, 
                true);

            if (key == null)
            {
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                    REGISTRY_KEY_NAME);
            }

            // Every stored value is copied into a table first, so each setting is just a
            // ContainsKey check. Missing values keep the designer size and the default docking.
            Hashtable keyValues = new Hashtable();
            foreach (string name in key.GetValueNames())
            {
                keyValues[name] = key.GetValue(name);
            }



            if (keyValues.ContainsKey("Width"))
            {
                // The registry value is written as an int in Dispose. A value of another type
                // stored under this name makes the cast throw and the constructor fail.
                int width = (int)keyValues["Width"];
                // GetWorkingArea(this) gives the working area of the screen that holds the form.
                Rectangle bounds = Screen.GetWorkingArea(this);
                // Clamped to the working area, so a size saved on a larger screen does not open
                // off-screen.
                this.Width = Math.Min(width, bounds.Width);
            }
            if (keyValues.ContainsKey("Height"))
            {
                int height = (int)keyValues["Height"];
                Rectangle bounds = Screen.GetWorkingArea(this);
                this.Height = Math.Min(height, bounds.Height);
                // Mono's Form scales its size by the auto-scale factor once more before Load is
                // raised; the restored size is set again there so the window comes back as it was
                // closed. Width and Height are always stored together.
                Size restored = this.Size;
                this.Load += delegate { this.Size = restored; };
            }
            if (keyValues.ContainsKey("Maximized"))
            {
                // Dispose stores this value as the string "True" or "False", which is why it is
                // parsed instead of cast.
                if (bool.Parse(keyValues["Maximized"].ToString()))
                {
                    // With Maximized true, the position check in the else branch is skipped.
                    this.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    // Only used when not maximized. If the right or bottom edge falls past the
                    // working area, the window is moved back so it fits.
                    int right = this.Left + this.Width;
                    // Example: Left 900, Width 400 and a working width of 1280 give a right edge
                    // of 1300. The window is moved to Left 880, so 880 + 400 = 1280.
                    if (right > Screen.GetWorkingArea(this).Width)
                    {
                        this.Left = Screen.GetWorkingArea(this).Width - this.Width;
                    }

                    int bottom = this.Top + this.Height;
                    // The same rule applies vertically. Top is moved up by the amount the bottom
                    // edge exceeds the working height.
                    if (bottom > Screen.GetWorkingArea(this).Height)
                    {
                        this.Top = Screen.GetWorkingArea(this).Height - this.Height;
                    }
                }
            }







            // load docking Array
            if (keyValues.ContainsKey("TriggerSetupWinDocking"))
            {
                // The cast runs before the try block, so the catch covers only what
                // LoadConfigFromArray throws.
                byte[] arry = (byte[])keyValues["TriggerSetupWinDocking"];
                try
                {
                    // A stored layout that fails to load is ignored, and the default docking set
                    // up above stays in effect.
                    dockingManager.LoadConfigFromArray(arry);
                }
                catch(Exception e)
                {
                    // Only the stack trace goes to debug output; the user sees no message.
                    Debug.WriteLine(e.StackTrace);
                }
            }


            // set up tvConditions popup menu
            popupMenu_tvConditions.MenuCommands.Clear();
            // Clearing first keeps the list at exactly these four commands. They are the same
            // objects as in the Edit menu.
            popupMenu_tvConditions.MenuCommands.AddRange( new MenuCommand[] {
                                                                                miEditCondition,
                                                                                miShowCondtion,
                                                                                miCopyCondition,
                                                                                miDeleteCondition
                                                                            } );
            

        }

		#endregion

		#region Helper Functions

		/// <summary>
		/// Lets the user pick a .trg file and loads it, starting in the stored template directory.
		/// </summary>
		private void selectFileAndLoad()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.AddExtension = false;
			dlg.Filter = "Trigger Configuration Files (*.trg)|*.trg|All files (*.*)|*.*";

			string tempDir = HelperFunctions.AnalyzerTriggerTemplateDirectoryGet();
			// A null directory leaves the dialog at its default starting folder.
			if (tempDir != null) dlg.InitialDirectory = tempDir;

			DialogResult result = dlg.ShowDialog(this);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
                // The chosen folder is stored before loading, so it is remembered even when the
                // file fails to parse.
                HelperFunctions.AnalyzerTriggerTemplateDirectorySet(Path.GetDirectoryName(dlg.FileName));
                loadDataFromFile(dlg.FileName);
			}

            // Refreshes the configurations tree even when the dialog was cancelled, so the tree
            // reflects the stored directory.
            updateConfigurationTreeView();
		}

        /// <summary>
        /// Loads a trigger file into the model through loadData. It shows a warning and empties the
        /// model on any read or parse error, then sets Changed and Apply according to whether an
        /// analyzer is attached.
        /// </summary>
        private void loadDataFromFile(string fileName)
        {
            FileStream fs = null;
			StreamReader reader = null;
			try
			{
				fs = File.OpenRead(fileName);
				reader = new StreamReader(fs);

				// loadData lets exceptions through, so both parse errors and I/O errors end up in
				// the catch below.
				loadData(reader);
			}
			catch (Exception ex)
			{
				string caption = "Error loading data!";
				string message = "An error occurred while loading data! (" + ex.Message + ")";
                // On failure the model and its panels are emptied, so a half-parsed file never
                // stays on screen.
                MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                triggerSequencer.Clear();
                pSequence.Controls.Clear();
                pSequence.Invalidate();
			}
			finally
			{
				// Both objects are closed because either one may exist without the other when
				// opening or wrapping fails.
				if (fs != null) fs.Close();
				if (reader != null) reader.Close();
				// Rebuilds the state panels after success or failure. After a failure this shows
				// the now-empty model.
				updateStateInfo();
                if (analyzer != null)
                {
                    // Only with an analyzer attached is a file load treated as pending changes
                    // that Apply can send. When offline there is nothing to apply, so Changed is
                    // cleared.
                    triggerSequencer.Changed = true;
                    // Apply follows the same rule as the Changed flag: it is enabled only with an
                    // analyzer attached.
                    buApply.Enabled = true;
                }
                else
                {
                    triggerSequencer.Changed = false;
                    buApply.Enabled = false;
                }
			}
        }

		/// <summary>
		/// Reads the current trigger description string for portHandle from the analyzer and parses
		/// it through the same loadData used for files.
		/// </summary>
		private void loadDataFromAnalyzer()
		{
			// portHandle -1 is the value used when there is no port, as set by the parameterless
			// constructor.
			if (analyzer == null || portHandle == -1) return;

			StringReader reader = null;
			try
			{
				// Any exception from the analyzer call is handled by the same catch as parse
				// errors.
				String s = analyzer.TriggerSequencerGet(portHandle);

                reader = new StringReader(s);
				loadData(reader);
			}
			catch (Exception ex)
			{
				string caption = "Error loading data!";
                string message = "An error occurred while loading data! (" + ex.Message + ")";
                MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			    // As with file loading, a failure leaves an empty model rather than a partially
			    // built one.
			    triggerSequencer.Clear();
                pSequence.Controls.Clear();
                pSequence.Invalidate();
			}
			finally
			{
				if (reader != null) reader.Close();
				// Unlike loadDataFromFile, this leaves Changed and Apply as loadData set them, so
				// content fresh from the analyzer does not count as pending.
				updateStateInfo();
			}
		}

		/// <summary>
		/// Parses text into the model and rebuilds the UI. Exceptions are not caught here; each
		/// caller shows its own message and clears the model. The wait cursor is always restored in
		/// the finally block.
		/// </summary>
		private void loadData(System.IO.TextReader reader)
		{
            Cursor prevCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // initialize scanner and parser
                TriggerSequencerLexer scanner = new TriggerSequencerLexer(reader);
                TriggerSequencerParser parser = new TriggerSequencerParser(scanner);
                // The whole input is parsed before the model is cleared. The caller's catch still
                // clears the model if this throws.
                parser.file();

                // parse Abstract Syntax Tree and build trigger sequencerence List
                TriggerSequencerTreeParser treeWalker = new TriggerSequencerTreeParser();
                // Suppresses the sequencer change handlers while the model is torn down and
                // rebuilt, so they do not rebuild the panel or tree view for every element the
                // tree walker creates. The finally block always clears it, even when parsing
                // throws.
                _disableEventHandling = true;
                triggerSequencer.Clear();
                pSequence.Controls.Clear();
                triggerSequencer.SuspendLayout();
                pSequence.SuspendLayout();
                // The walker fills the existing triggerSequencer instance, so sequenceOverview
                // keeps showing the same object.
                treeWalker.TriggerSequencer = triggerSequencer;
                // Elements must all exist before generateRelations runs, because relations refer
                // to elements by what the first pass created.
                treeWalker.generateElements(parser.getAST());
                treeWalker.generateRelations(parser.getAST());

                // For template files a modal wizard opens with the walker before the trigger
                // position is copied to the track bar.
                if (parser.IsTemplateFile)
                {
                    TriggerSequencerTemplateWizard wizard = new TriggerSequencerTemplateWizard(treeWalker);
                    wizard.ShowDialog(ActiveForm);
                }

                // Setting the track bar raises ValueChanged, which marks the sequencer Changed;
                // the next line resets Changed so a fresh load does not count as an unsaved edit.
                tbTriggerPosition.Value = triggerSequencer.TriggerPosition;
                triggerSequencer.Changed = false;
                // Runs after the load so that handlers are attached to the newly built states and
                // terms.
                triggerSequencer.UpdateEventHandlers();
            }
            finally
            {
                _disableEventHandling = false;
                // Paired with the SuspendLayout calls above. Passing false defers layout to the
                // later updateStateInfo call.
                triggerSequencer.ResumeLayout(false);
                pSequence.ResumeLayout(false);
                // Runs after _disableEventHandling is cleared, so this one rebuild replaces all
                // the rebuilds the suppressed events would have caused. The callers' finally
                // blocks rebuild again.
                updateStateInfo();
                // update conditions treeView
                updateConditionsTreeView();
                this.Cursor = prevCursor;

            }

		}

		/// <summary>
		/// Save without a preselected file, so the dialog proposes "Trigger1" in the stored
		/// directory.
		/// </summary>
		private void selectFileAndSave()
		{
            selectFileAndSave(null);
		}

		/// <summary>
		/// Asks for a target file and writes the model to it. An existing file passed in is
		/// preselected in the dialog.
		/// </summary>
		private void selectFileAndSave(string selectedFile)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = "Trigger1";
			dlg.Filter = "Trigger Configuration Files (*.trg)|*.trg|All files (*.*)|*.*";

            // Only a file that still exists is preselected. A stale path falls back to the stored
            // template directory.
            if ( selectedFile != null && File.Exists(selectedFile) )
            {
                dlg.FileName = selectedFile;
                // The user picked this file in the tree, so saving over it asks for no
                // confirmation.
                dlg.OverwritePrompt = false;
            }
            else
            {
			    string tempDir = HelperFunctions.AnalyzerTriggerTemplateDirectoryGet();
			    if (tempDir != null) dlg.InitialDirectory = tempDir;
            }


			DialogResult result = dlg.ShowDialog(this);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
                // The target folder becomes the stored template directory, which
                // updateConfigurationTreeView then lists.
                HelperFunctions.AnalyzerTriggerTemplateDirectorySet(Path.GetDirectoryName(dlg.FileName));
                saveDataToFile(dlg.FileName);
			}

            updateConfigurationTreeView();
		}

        /// <summary>
        /// Overwrites fileName with the model's text form, the same format loadData parses.
        /// </summary>
        private void saveDataToFile(string fileName)
        {
			StreamWriter writer = null;
			try
			{
                // With append set to false, an existing file is truncated and replaced.
                writer = new StreamWriter(fileName, false);

                String s = triggerSequencer.ToStringRepresentation();
                writer.Write(s);
                // Cleared only once Write has returned without throwing. After a failure the edits
                // still count as unsaved in the Closing check.
                triggerSequencer.Changed = false;
			}
			catch (Exception ex)
			{
				string	caption = "Error saving data!";
                string message = "An error occurred while saving data! (" + ex.Message + ")";
				MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				if (writer != null)
				{
					// Flushed before closing, so buffered text reaches the file even when the
					// write path ended in the catch.
					writer.Flush();
					writer.Close();
				}
			}
        
        }
		/// <summary>
		/// Sends the model's text form to the analyzer port. Does nothing while offline or without
		/// a port.
		/// </summary>
		private void saveDataToAnalyzer()
		{
			if (analyzer == null || portHandle == -1) return;

			try
			{




                String s = triggerSequencer.ToStringRepresentation();
                analyzer.TriggerSequencerSet(portHandle, s);
                // Changed is cleared only after TriggerSequencerSet returns; if it throws, the
                // edits stay pending.
                triggerSequencer.Changed = false;

			}
			catch (Exception ex)
			{
                // A failed set is checked against the run status so that the common case of a
                // trace that is running gets its own message.
                if ( analyzer.StatusRead(portHandle, AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING) != 0 )
                {
                    string caption = "Error applying Trigger Setup!";
                    string message = "Trigger Setup cannot be applied while a trace is running!";
                    MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }
                else
                {
                    string	caption = "Error applying Trigger Setup!";
                    string message = "An error occurred while applying Trigger Setup! (" + ex.Message + ")";
                    MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
			}

		}



		/// <summary>
		/// Lays out all state panels again from scratch. Each state's panel is created once and
		/// cached on the state; each call removes all panels from pSequence and re-adds them in
		/// AllStates order with widths computed from pSequence.
		/// </summary>
		private void updateStateInfo()
		{
            try
            {
                this.SuspendLayout();

                pSequence.SuspendLayout();
                // The panels are not disposed. They stay referenced by their states and are added
                // back in the loop below.
                this.pSequence.Controls.Clear();

                Point defaultLoc = new Point(5, 5);
                int scrollBarSize = 15;

                // The start point is offset by the current scroll position, which is zero or
                // negative, so panels keep their place when the panel is scrolled. Later rows use
                // the unscrolled X on purpose, because only Y accumulates.
                Point loc = new Point(defaultLoc.X + this.pSequence.AutoScrollPosition.X, defaultLoc.Y + this.pSequence.AutoScrollPosition.Y);
                foreach ( State state in triggerSequencer.AllStates )
                {
                    // Every state is deselected on each rebuild, which also clears the EntryState
                    // selection that the constructor set.
                    state.Selected = false;

                    // Created lazily, so a state gets its panel on the first rebuild after it
                    // appears in the model.
                    if (state.SetupPanel == null)
                    {
                        state.SetupPanel = new StateSetupPanel(triggerSequencer, state);
                    }

                    StateSetupPanel ssp = state.SetupPanel;
                    // Detaching before the Location and Size assignments keeps ssp_SizeChanged
                    // from re-entering updateStateInfo while this loop is still laying out panels.
                    // Removing first also ensures the handler is attached only once when this
                    // method runs again.
                    ssp.SizeChanged -= new EventHandler(ssp_SizeChanged);

                    ssp.Location = loc;
                    // The width leaves a 5-pixel margin on each side plus 15 for the vertical
                    // scroll bar. For example, an 832-wide pSequence gives 832 - 10 - 15 = 807.
                    ssp.Size = new Size(this.pSequence.Size.Width - 2 * defaultLoc.X - scrollBarSize, ssp.Size.Height);
                    // Anchoring to top and left only means the width is set only here, which is
                    // why pSequence size changes call this method again.
                    ssp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    this.pSequence.Controls.Add(ssp);

                    ssp.SizeChanged += new EventHandler(ssp_SizeChanged);

                    // The next panel starts 5 pixels below the bottom of this one, so the states
                    // stack vertically in the order of AllStates.
                    loc = new Point(defaultLoc.X, ssp.Location.Y + ssp.Size.Height + defaultLoc.Y);
                }
                // Selects the combo entry whose text matches the model's default action. A changed
                // selection raises SelectedIndexChanged, which sends the actions back through
                // SetDefaultActions.
                this.cbDefaultAction.SelectedItem = triggerSequencer.GetDefaultActionDisplayString();

            }
            finally
            {
                // Passing true performs the layout that was suspended at the start.
                this.pSequence.ResumeLayout(true);
                this.ResumeLayout(true);

                // Asks the model to repaint its views, including the overview control that shares
                // it.
                triggerSequencer.Invalidate();
            }
		}

		#endregion
		#region Event handlers
		/// <summary>
		/// Sends the model to the analyzer when one is attached, then closes. The Closing handler
		/// still runs and can stop the close.
		/// </summary>
		private void buOK_Click(object sender, System.EventArgs e)
		{
            if ( analyzer != null )
            {
                // Unsubscribing before the save keeps the analyzer's change notification, raised
                // by this window's own apply, from reloading into a window that is closing.
                analyzer.TriggerSequencerChanged -= _analyzer_TriggerSequencerChanged;
            }

            // A failed send shows its message and leaves Changed true. The following Close
            // therefore still prompts about unapplied changes.
            if (analyzer != null) saveDataToAnalyzer();
            Close();
		}

		private void buClose_Click(object sender, System.EventArgs e)
		{
            // Close raises the Closing handler, which prompts if edits are pending.
            Close();
        }

		private void miOpenFile_Click(object sender, System.EventArgs e)
		{
            selectFileAndLoad();
		}

		private void miSaveFile_Click(object sender, System.EventArgs e)
		{
            selectFileAndSave();
		}

		/// <summary>
		/// Keeps the Apply button in step with the model's Changed flag. Apply is only ever enabled
		/// while an analyzer is attached.
		/// </summary>
		private void triggerSequencer_ChangedEvent(object sender, EventArgs e)
		{

            if (_disableEventHandling) return;

			// Only events whose sender is the sequencer itself change Apply.
			if (sender == triggerSequencer)
			{
                if (analyzer != null)
                {
				    buApply.Enabled = triggerSequencer.Changed;
                }
                else
                {
                    buApply.Enabled = false;
                }
			}

		}

		private void buApply_Click(object sender, System.EventArgs e)
		{
			// Apply leaves the window open and relies on saveDataToAnalyzer clearing Changed on
			// success.
			if (analyzer != null) saveDataToAnalyzer();
		}

		private void miLoad_Click(object sender, System.EventArgs e)
		{
            // Replaces the current model with the analyzer's setup. Nothing is done while offline.
            loadDataFromAnalyzer();
		}

		private void miStore_Click(object sender, System.EventArgs e)
		{
			// Same action as Apply, guarded for the offline case.
			if (analyzer != null) saveDataToAnalyzer();
		}

		/// <summary>
		/// Handles a setup change reported by the analyzer. The new description is wrapped in a
		/// reader and loaded on the UI thread.
		/// </summary>
		private void analyzer_TriggerSequencerChanged(int portHandle, string triggerSequencerDescription)
		{
			// Notifications for other ports are ignored.
			if (portHandle != this.portHandle) return;

			StringReader reader = null;
			try
			{
				reader = new StringReader(triggerSequencerDescription);
                // Analyzer events can arrive on a non-UI thread, so the load is marshalled to the
                // UI thread. BeginInvoke returns at once, so the reader is closed later by
                // loadDataDelegate and not here.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(loadDataDelegateMethod, new Object[] {reader});
                }
                else
                {
					// On the UI thread the load runs at once. loadDataDelegate still closes the
					// reader afterwards.
					loadDataDelegateMethod(reader);
                }
			}
			catch (Exception ex)
			{
				string caption = "Error loading data!";
				string message = "An error occurred while loading data! (" + ex.Message + ")";
                // Only exceptions raised before the load is handed off arrive here. Failures
                // during a BeginInvoke load are handled inside loadDataDelegate.
                MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                triggerSequencer.Clear();
                pSequence.Controls.Clear();
                pSequence.Invalidate();
            }
        }

        /// <summary>
        /// The signature matches loadDataDelegate, so BeginInvoke can pass the reader as its single
        /// argument.
        /// </summary>
        private delegate void LoadDataDelegate(TextReader reader);
        /// <summary>
        /// Runs the load with its own error handling. When called through BeginInvoke, the caller's
        /// catch has already returned, so failures must be reported here. It also owns closing the
        /// reader.
        /// </summary>
        private void loadDataDelegate(TextReader reader)
        {
			try
			{
				loadData(reader);
			}
			catch (Exception ex)
			{
				string caption = "Error loading data!";
				string message = "An error occurred while loading data! (" + ex.Message + ")";
                MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                triggerSequencer.Clear();
                pSequence.Controls.Clear();
                pSequence.Invalidate();
			}
			finally
			{
				if (reader != null) reader.Close();
				// Rebuilds the panels after success or failure, as the other load paths do.
				updateStateInfo();
			}
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its dialogs and drag and drop.
        /// </summary>
        [STAThread]
		static void Main(string[] args) 
		{
			// Starts the window with the parameterless constructor, so it runs offline with no
			// analyzer or port.
			System.Windows.Forms.Application.Run(new TriggerSequencerWindow());
		}

        private void toolControl1_ButtonClick(object sender, EventArgs e)
        {
            // The three commands share this handler, so the sender decides the action. Load and
            // Save open the same dialogs as the File menu.
            if (sender == tbbLoad)
            {
                selectFileAndLoad();
            }
            else if (sender == tbbSave)
            {
                selectFileAndSave();
            }
            else if (sender == tbbNew)
            {
                // simulate "File" / "New"
                miNewFile_Click(miNewFile, new EventArgs());
            }
        }

        private void miHelpHelp_Click(object sender, EventArgs e)
        {
            // Opens the help file from HelpNamespace at the topic that InitializeComponent
            // registered for this form.
            Help.ShowHelp(this, helpProvider1.HelpNamespace, helpProvider1.GetHelpNavigator(this), helpProvider1.GetHelpKeyword(this));
        }

        private void triggerSequencerWindow_Closed(object sender, EventArgs e)
        {
            if ( analyzer != null )
            {
                // Removing a delegate that is no longer subscribed has no effect, so this is
                // harmless after the Closing handler or buOK_Click already removed it.
                analyzer.TriggerSequencerChanged -= _analyzer_TriggerSequencerChanged;
            }
        }

        /// <summary>
        /// Copies a docking content's new visibility into the check mark of the matching View menu
        /// item. The menu click handlers below rely on that check mark to decide between showing
        /// and hiding.
        /// </summary>
        private void DockingView_VisibleChanged(Crownwood.DotNetMagic.Docking.Content sender, EventArgs e)
        {
            if (sender == sequenceOverviewDocking)
            {
                miViewSequenceOverview.Checked = sequenceOverviewDocking.Visible;

            }
            else if (sender == conditionsDocking)
            {
                miViewConditions.Checked = conditionsDocking.Visible;
            }
            else if (sender == configurationsDocking)
            {
                miViewConfigurations.Checked = configurationsDocking.Visible;
            }
        }

        private void miViewSequenceOverview_Click(object sender, EventArgs e)
        {
            // The check mark mirrors the current visibility, so a checked item hides the content
            // and an unchecked item shows it.
            if (miViewSequenceOverview.Checked)
            {
                dockingManager.HideContent(sequenceOverviewDocking);
            }
            else
            {
                dockingManager.ShowContent(sequenceOverviewDocking);
            }
        }

        private void triggerSequencer_AllStatesChangedEvent(object sender, EventArgs e)
        {

            // During bulk loads the rebuild happens once at the end of loadData instead.
            if (_disableEventHandling) return;

            if (sender == triggerSequencer)
            {
                // A change to the set of states needs a full relayout, because panels are added or
                // removed and the stacking positions shift.
                updateStateInfo();
            }
        }

        private void miViewConditions_Click(object sender, EventArgs e)
        {
            if (miViewConditions.Checked)
            {
                // Same toggle rule as the sequence overview item, applied to the conditions
                // content.
                dockingManager.HideContent(conditionsDocking);
            }
            else
            {
                dockingManager.ShowContent(conditionsDocking);
            }
        }

        private void miViewConfigurations_Click(object sender, EventArgs e)
        {
            if (miViewConfigurations.Checked)
            {
                // Same toggle rule, applied to the configurations content.
                dockingManager.HideContent(configurationsDocking);
            }
            else
            {
                dockingManager.ShowContent(configurationsDocking);
            }
        }

        private void tvConditions_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only nodes with no children start a drag. This includes an empty Pattern group node,
            // whose text is then dragged like a term name.
            if (e.Item is TreeNode)
            {
                TreeNode node = (TreeNode)e.Item;

                // only child nodes can be dragged
                if ( node.Nodes.Count == 0 )
                {
                    // select node
                    tvConditions.SelectedNode = node;

                    // fetch text for drop operation
                    String dragText = node.Text;

                    // initiate drag'n'drop
                    base.DoDragDrop(dragText, DragDropEffects.Copy);
                }
            }
        }

        private void tbTriggerPosition_ValueChanged(object sender, EventArgs e)
        {
            // Runs for programmatic assignments too, such as the constructor's 0 then 50 and the
            // assignment in loadData. Each one marks the model Changed.
            int value = tbTriggerPosition.Value;
            // Assumes the range is a multiple of 100; with Minimum 0 and Maximum 100 the divisor
            // is 1, so Value 37 gives 37 % pre-trigger and 63 % post-trigger. A range under 100
            // makes the divisor 0 and this line throws.
            value = value / ((tbTriggerPosition.Maximum - tbTriggerPosition.Minimum) / 100);
            lPreTrigger.Text = value + " %";
            lPostTrigger.Text = (100 - value) + " %";

            triggerSequencer.TriggerPosition = value;
            // Any movement of the track bar counts as an edit, which Apply and the Closing check
            // both see.
            triggerSequencer.Changed = true;
        }

        private void triggerSequencer_DefaultActionsChanged(object sender, EventArgs e)
        {
            // Ignored during bulk loads; updateStateInfo selects the right entry afterwards.
            if (_disableEventHandling) return;

            // The comparison avoids setting SelectedItem to the value it already holds, so
            // SelectedIndexChanged does not call SetDefaultActions back into the sequencer.
            if ( cbDefaultAction.SelectedItem.ToString() != triggerSequencer.GetDefaultActionDisplayString() ) 
            {
                cbDefaultAction.SelectedItem = triggerSequencer.GetDefaultActionDisplayString();
            }
        }

        /// <summary>
        /// Turns the selected combo text into the list of action names that SetDefaultActions
        /// expects. For example, an item "A, B" becomes the two entries "A" and "B".
        /// </summary>
        private void cbDefaultAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            ArrayList defaultActions = new ArrayList();
            String comboBoxItem = cbDefaultAction.SelectedItem.ToString();
            // A combo item may list several actions separated by commas; each one is trimmed and
            // passed on as a separate entry.
            String[] actions = comboBoxItem.Split(',');

            foreach (String action in actions)
            {
                defaultActions.Add(action.Trim());
            }

            triggerSequencer.SetDefaultActions(defaultActions);
        }

        // recursive method to build expanded node list
        private ArrayList getExpandedNodeList(TreeNode node)
        {
            // A collapsed node adds nothing and its children are not visited, even if they are
            // expanded. For a tree with root "PCI Express" expanded, group "X" expanded and a leaf
            // under it, the result is "PCI Express" and "X". Leaves are never expanded, so they
            // never appear. Entries are node texts, so nodes sharing a text share one entry.
            ArrayList nodeList = new ArrayList();

            if ( node.IsExpanded )
            {
                nodeList.Add(node.Text);

                foreach ( TreeNode childNode in node.Nodes )
                {
                    nodeList.AddRange( getExpandedNodeList(childNode) );
                }
            }

            return nodeList;
        }

        // recursive method to find node
        private TreeNode findNode(TreeNodeCollection nodeList, String nodeText )
        {
            // Depth-first search that returns the first node, in display order, whose text equals
            // nodeText. A node's children are searched only when the node itself does not match.
            // Returns null when nothing matches.
            TreeNode retNode = null;
            foreach ( TreeNode node in nodeList )
            {
                if ( node.Text == nodeText )
                {
                    retNode = node;
                    break;
                }
                else if ( (node.Nodes != null) && (node.Nodes.Count > 0) )
                {
                    retNode = findNode(node.Nodes, nodeText);
                    if ( retNode != null ) break;
                }
            }

            return retNode;
        }

        /// <summary>
        /// Rebuilds the conditions tree from the model's terms. Expansion and selection are
        /// restored by matching node text, because the old nodes are discarded.
        /// </summary>
        private void updateConditionsTreeView()
        {
            ArrayList expandedTreeNodes = new ArrayList();

            // compute list of expanded tree nodes
            foreach (TreeNode node in tvConditions.Nodes)
            {
                expandedTreeNodes.AddRange( getExpandedNodeList(node) );
            }

            // remember selected node
            string selectedNode = null;
            if ( tvConditions.SelectedNode != null )
            {
                selectedNode = tvConditions.SelectedNode.Text;
            }

            // Clearing drops the old nodes, which is why expansion and selection were captured by
            // text beforehand.
            tvConditions.Nodes.Clear();
            TreeNode root = new TreeNode("PCI Express");
            ArrayList groups = new ArrayList();
            TreeNode foundNode = null;

            // add all terms
            foreach (ConditionTerm ct in triggerSequencer.AllConditionTerms)
            {
                // Terms with an empty group go directly under the root; the others are put under
                // one node per distinct group name, created when that name first appears.
                if (ct.Group.Length == 0)
                {
                    TreeNode node = new TreeNode(ct.TermName);
                    // Image 2 marks a term. Group nodes use image 0, and image 1 when selected.
                    node.ImageIndex = 2;
                    node.SelectedImageIndex = 2;
                    if (expandedTreeNodes.Contains(node.Text))
                    {
                        node.Expand();
                    }
                    // Selection is matched by text. If a group and a term share a name, whichever
                    // node is created later becomes the one reselected.
                    if (node.Text == selectedNode)
                    {
                        foundNode = node;
                    }
                    root.Nodes.Add(node);
                }
                else
                {
                    // lookup group
                    TreeNode groupNode = null;
                    // Linear lookup among the groups created so far. Groups appear in the order
                    // their first term occurs in AllConditionTerms.
                    foreach (TreeNode grpNode in groups)
                    {
                        if (grpNode.Text == ct.Group)
                        {
                            groupNode = grpNode;
                            break;
                        }
                    }

                    // create group node if it doesn't already exist 
                    if (groupNode == null)
                    {
                        groupNode = new TreeNode(ct.Group);
                        groupNode.ImageIndex = 0;
                        groupNode.SelectedImageIndex = 1;
                        if (expandedTreeNodes.Contains(groupNode.Text))
                        {
                            groupNode.Expand();
                        }
                        if (groupNode.Text == selectedNode)
                        {
                            foundNode = groupNode;
                        }
                        groups.Add(groupNode);
                        root.Nodes.Add(groupNode);
                    }

                    TreeNode node = new TreeNode(ct.TermName);
                    node.ImageIndex = 2;
                    node.SelectedImageIndex = 2;
                    if (expandedTreeNodes.Contains(node.Text))
                    {
                        node.Expand();
                    }
                    if (node.Text == selectedNode)
                    {
                        foundNode = node;
                    }
                    groupNode.Nodes.Add(node);

                }
            }
            // make sure "Pattern" node exists
            bool foundPatternNode = false;
            // A throwaway PatternTerm supplies the group name used for pattern terms, so the name
            // is not repeated here.
            String patternGroup = (new PatternTerm()).Group;
            foreach (TreeNode node in groups)
            {
                if (node.Text == patternGroup)
                {
                    foundPatternNode = true;
                    node.Expand();
                }
            }

            // The pattern group node is always shown, even with no pattern terms, so there is a
            // visible place for them.
            if (!foundPatternNode)
            {
                // This placeholder has no children and no image settings. It counts as a leaf for
                // dragging and selection, and AfterSelect disables every action for it unless a
                // term shares its name.
                root.Nodes.Add(new TreeNode(patternGroup));
            }

            tvConditions.Nodes.Add(root);
            root.Expand();

            // reselect node
            if ( foundNode != null )
            {
                // Assigning SelectedNode raises AfterSelect, which updates the condition buttons
                // and menu items for the restored node.
                tvConditions.SelectedNode = foundNode;
            }

        }

        /// <summary>
        /// Lists the .trg files of the stored template directory under a "PCI Express" root,
        /// keeping each file's FileInfo in the node Tag. Expansion and selection are restored by
        /// node text.
        /// </summary>
        private void updateConfigurationTreeView()
        {
            ArrayList expandedTreeNodes = new ArrayList();

            // compute list of expanded tree nodes
            foreach (TreeNode node in tvConfigurations.Nodes)
            {
                expandedTreeNodes.AddRange( getExpandedNodeList(node) );
            }

            // remember selected node
            string selectedNode = null;
            if ( tvConfigurations.SelectedNode != null )
            {
                selectedNode = tvConfigurations.SelectedNode.Text;
            }

            tvConfigurations.Nodes.Clear();

            TreeNode root = new TreeNode("PCI Express");

            TreeNode foundNode = null;
            string directory = HelperFunctions.AnalyzerTriggerTemplateDirectoryGet();

            // Root is added to the tree only after the listing succeeds. Any exception leaves
            // tvConfigurations empty and the stored directory unchanged.
            try
            {
                if (directory == null)
                {
                    // Without a stored directory, the tree looks in a TriggerConfigurations folder
                    // next to the executable.
                    FileInfo fileInfo = new FileInfo(Application.ExecutablePath);
                    directory = fileInfo.DirectoryName + "\\TriggerConfigurations";
                }

                if (directory == null) return;
                // Only the top level of the directory is searched, and only files ending in .trg.
                String[] files = Directory.GetFiles(directory, "*.trg");
                // Sorted by full path, which gives alphabetical order within the single directory.
                Array.Sort(files);
                foreach (string fileName in files)
                {
                    FileInfo fi = new FileInfo(fileName);
                    // The node text is the file name without its folder. The FileInfo in Tag
                    // carries the full path for opening, saving and dragging.
                    TreeNode node = new TreeNode(fi.Name);
                    node.Tag = fi;
                    node.ImageIndex = 3;
                    node.SelectedImageIndex = 3;
                    if (expandedTreeNodes.Contains(node.Text))
                    {
                        node.Expand();
                    }
                    if (node.Text == selectedNode)
                    {
                        foundNode = node;
                    }
                    root.Nodes.Add(node);
                }
                // A missing directory throws from GetFiles, and the empty catch below handles it.
                root.Expand();
                tvConfigurations.Nodes.Add(root);

                // reselect node
                if ( foundNode != null )
                {
                    tvConfigurations.SelectedNode = foundNode;
                }
                // Stores the directory that was listed, so the fallback folder becomes the stored
                // template directory once it has been read.
                HelperFunctions.AnalyzerTriggerTemplateDirectorySet(directory);
            }
            catch (Exception)
            {
            }


        }
        
        private void triggerSequencer_AllConditionTermsChangedEvent(object sender, EventArgs e)
        {
            // Ignored during bulk loads; loadData and miNewFile_Click refresh the tree themselves
            // afterwards.
            if (_disableEventHandling) return;

            updateConditionsTreeView();
        }

        private void tvConditions_DoubleClick(object sender, EventArgs e)
        {
            // Double clicking a group node has no further effect, because AfterSelect clears
            // AcceptButton for groups.
            if ( sender == tvConditions )
            {
                // A double click acts as the current default button, which AfterSelect sets only
                // for a leaf that has a known term.
                if ( (this.AcceptButton == buConditionsDelete_Copy) || (this.AcceptButton == buConditionsEdit_Show) )
                {
                    this.AcceptButton.PerformClick();
                }
            }
        }

        /// <summary>
        /// Opens the sequencer's condition term dialog for the selected leaf term. Edit and Show
        /// both use this method. Afterwards the tree and the state panels are refreshed, whatever
        /// the dialog result.
        /// </summary>
        private void buConditionsEdit_Show_Click(object sender, EventArgs e)
        {
            Cursor prevCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                TreeNode node = tvConditions.SelectedNode;
                if ( node == null ) return;
                // Group nodes have children and do not stand for a term.
                if ( node.Nodes.Count > 0 ) return;

                // Terms are looked up by node text, so a term's name is what links a tree node to
                // the model.
                ConditionTerm ct = triggerSequencer.GetConditionTerm(node.Text);
                if ( ct != null )
                {
                    ConditionTermDialog ctd = triggerSequencer.ConditionTermDialog;
                    ctd.CurrentTerm = ct;
                    // Shown modally, so the refresh below runs only after the dialog closes.
                    ctd.ShowDialog();

                    updateConditionsTreeView();
                    updateStateInfo();
                    ctd.Dispose();
                    ctd = null;
                }
            }
            finally
            {
                this.Cursor = prevCursor;
            }
        }

        private void buConditionsDelete_Copy_Click(object sender, EventArgs e)
        {
            Cursor prevCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The action follows the caption AfterSelect put on the button. The menu handlers
                // call this method with the button, so they take the same path.
                if (buConditionsDelete_Copy.Text == BUTTON_LABEL_DELETE)
                {
                    TreeNode node = tvConditions.SelectedNode;
                    if (node == null) return;
                    if (node.Nodes.Count > 0) return;

                    ConditionTerm ct = triggerSequencer.GetConditionTerm(node.Text);
                    // Deleting needs both Editable and Removable, which matches the buttons
                    // AfterSelect enables.
                    if (ct != null && ct.Editable && ct.Removable)
                    {
                        string caption = "Confirm Condition Delete";
                        string message = "Are you sure you want to delete condition '" + ct.TermName + "'?";
                        // Yes is the default button, so pressing Enter confirms the delete.
                        DialogResult result = MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.Yes)
                        {
                            triggerSequencer.RemoveConditionTerm(ct);
                        }
                    }

                    // Runs whether or not the user confirmed, so the tree and panels always
                    // reflect the current model.
                    updateConditionsTreeView();
                    updateStateInfo();
                }
                else if (buConditionsDelete_Copy.Text == BUTTON_LABEL_COPY)
                {
                    TreeNode node = tvConditions.SelectedNode;
                    if (node == null) return;
                    if (node.Nodes.Count > 0) return;

                    ConditionTerm ct = triggerSequencer.GetConditionTerm(node.Text);
                    if ( ct != null )
                    {
                        // The Copy label is set only for non-editable PatternTerms, so this cast
                        // holds when the request comes from the button or the menu.
                        PatternTerm pt =(PatternTerm)ct;
                        PatternTerm newTerm = new PatternTerm();
                        // Only these three fields and the new name are carried over. Everything
                        // else keeps the value the PatternTerm constructor gives it.
                        newTerm.LaneZeroPattern = pt.LaneZeroPattern;
                        newTerm.Data = pt.Data;
                        newTerm.Direction = pt.Direction;

                        // figure out unique number
                        int count = 2;
                        // The smallest free suffix from 2 upward is chosen. Copying "P" while
                        // "P_2" exists gives "P_3". The base is always the source term's own name.
                        while ( triggerSequencer.GetConditionTerm(pt.TermName + "_" + count) != null )
                        {
                            count++;
                        }
                        newTerm.TermName = pt.TermName + "_" + count;

                        // Adding the term may raise AllConditionTermsChanged, and the tree is
                        // refreshed explicitly right after anyway.
                        triggerSequencer.AddConditionTerm(newTerm);

                        updateConditionsTreeView();
                        updateStateInfo();
                        // Lets the rebuilt tree finish processing before the new node is looked up
                        // and selected.
                        Application.DoEvents();

                        // select new node
                        tvConditions.SelectedNode = findNode(tvConditions.Nodes, newTerm.TermName );
                    }
                }
             }
            finally
            {
                this.Cursor = prevCursor;
            }
        }

        /// <summary>
        /// Saves to the file selected in the configurations tree, or asks for a new name when a
        /// group, the root, or nothing is selected.
        /// </summary>
        private void buConfigurationSave_Click(object sender, EventArgs e)
        {
            Cursor prevCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                TreeNode node = tvConfigurations.SelectedNode;
                // The root counts as a group only while it has children. An empty root is a leaf
                // with a null Tag, which falls through to the final else.
                if (node == null) selectFileAndSave();
                else if (node.Nodes.Count > 0) selectFileAndSave();
                else if (node.Tag != null && node.Tag is FileInfo)
                {
                    selectFileAndSave(((FileInfo)node.Tag).FullName);
                }
                else selectFileAndSave();
            }
            finally
            {
                // Refreshes again after selectFileAndSave's own refresh, so the tree is current
                // even if saving threw.
                updateConfigurationTreeView();
                this.Cursor = prevCursor;
            }
        }

        /// <summary>
        /// Loads the file selected in the configurations tree directly, with no dialog. Otherwise
        /// it opens the file dialog.
        /// </summary>
        private void buConfigurationOpen_Click(object sender, EventArgs e)
        {
            Cursor prevCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                TreeNode node = tvConfigurations.SelectedNode;
                if (node == null) selectFileAndLoad();
                else if (node.Nodes.Count > 0) selectFileAndLoad();
                else if (node.Tag != null && node.Tag is FileInfo)
                {
                    // A file picked from the tree loads at once, with loadDataFromFile's Changed
                    // and Apply rules.
                    loadDataFromFile(((FileInfo)node.Tag).FullName);
                }
                else selectFileAndLoad();
            }
            finally
            {
                updateConfigurationTreeView();
                this.Cursor = prevCursor;
            }
        }

        private void triggerSequencer_UpdateNeededEvent(object sender, UpdateNeededEventType eventType)
        {
            if (_disableEventHandling) return;

            // A full update rebuilds every panel. Anything else only repaints the existing panels.
            if (eventType == UpdateNeededEventType.FullUpdateNeeded)
            {
                updateStateInfo();
            }
            else
            {
                // Invalidate(true) includes the child panels, and Update paints them before
                // returning.
                pSequence.Invalidate(true);
                pSequence.Update();
            }
        }

        private void pSequence_SizeChanged(object sender, EventArgs e)
        {
            // A new width changes every panel's width, so the full layout is recomputed.
            updateStateInfo();
        }

        /// <summary>
        /// Sets the condition buttons, their captions, AcceptButton and the Edit menu commands for
        /// the selected node. An editable PatternTerm offers Delete and Edit. A non-editable
        /// PatternTerm offers Copy and Show. Any other term offers Delete and Edit or Show, with
        /// Delete only when Removable. Copy is offered only for non-editable PatternTerms.
        /// </summary>
        private void tvConditions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (sender == this.tvConditions)
            {
                try
                {
                    this.pConditionsButtons.SuspendLayout();

                    TreeNode node = tvConditions.SelectedNode;
                    if (node == null || node.Nodes.Count > 0)
                    {
                        // Group nodes and empty selections disable every action and clear
                        // AcceptButton, so a double click does nothing.
                        this.buConditionsDelete_Copy.Text = BUTTON_LABEL_DELETE;
                        this.buConditionsDelete_Copy.Enabled = false;
                        this.buConditionsEdit_Show.Text = BUTTON_LABEL_EDIT;
                        this.buConditionsEdit_Show.Enabled = false;
                        this.AcceptButton = null;
                        this.miEditCondition.Enabled = false;
                        this.miShowCondtion.Enabled = false;
                        this.miCopyCondition.Enabled = false;
                        this.miDeleteCondition.Enabled = false;
                        return;
                    }

                    ConditionTerm ct = triggerSequencer.GetConditionTerm(node.Text);
                    // A leaf whose text matches no term disables everything, the same as a group
                    // node.
                    if (ct == null)
                    {
                        this.buConditionsDelete_Copy.Text = BUTTON_LABEL_DELETE;
                        this.buConditionsDelete_Copy.Enabled = false;
                        this.buConditionsEdit_Show.Text = BUTTON_LABEL_EDIT;
                        this.buConditionsEdit_Show.Enabled = false;
                        this.AcceptButton = null;
                        this.miEditCondition.Enabled = false;
                        this.miShowCondtion.Enabled = false;
                        this.miCopyCondition.Enabled = false;
                        this.miDeleteCondition.Enabled = false;
                    }
                    else if (ct is PatternTerm)
                    {
                        if (ct.Editable)
                        {
                            this.buConditionsDelete_Copy.Text = BUTTON_LABEL_DELETE;
                            this.buConditionsDelete_Copy.Enabled = ct.Removable;
                            this.buConditionsEdit_Show.Text = BUTTON_LABEL_EDIT;
                            this.buConditionsEdit_Show.Enabled = true;
                            this.AcceptButton = this.buConditionsEdit_Show;
                            this.miEditCondition.Enabled = true;
                            this.miShowCondtion.Enabled = false;
                            this.miCopyCondition.Enabled = false;
                            this.miDeleteCondition.Enabled = ct.Removable;
                        }
                        else
                        {
                            this.buConditionsDelete_Copy.Text = BUTTON_LABEL_COPY;
                            this.buConditionsDelete_Copy.Enabled = true;
                            this.buConditionsEdit_Show.Text = BUTTON_LABEL_SHOW;
                            this.buConditionsEdit_Show.Enabled = true;
                            this.AcceptButton = this.buConditionsEdit_Show;
                            this.miEditCondition.Enabled = false;
                            this.miShowCondtion.Enabled = true;
                            this.miCopyCondition.Enabled = true;
                            this.miDeleteCondition.Enabled = false;
                        }
                    }
                    else
                    {
                        this.buConditionsDelete_Copy.Text = BUTTON_LABEL_DELETE;
                        this.buConditionsDelete_Copy.Enabled = ct.Removable;
                        // Non-pattern terms are never copyable. Only the Edit/Show caption changes
                        // with Editable.
                        this.buConditionsEdit_Show.Text = ct.Editable ? BUTTON_LABEL_EDIT : BUTTON_LABEL_SHOW;
                        this.buConditionsEdit_Show.Enabled = true;
                        this.AcceptButton = this.buConditionsEdit_Show;
                        this.miEditCondition.Enabled = ct.Editable;
                        this.miShowCondtion.Enabled = !ct.Editable;
                        this.miCopyCondition.Enabled = false;
                        this.miDeleteCondition.Enabled = ct.Removable;
                    }
                }
                finally
                {
                    this.pConditionsButtons.ResumeLayout();
                    // Focus returns to the tree because the button text and enabled state change
                    // while it is selected.
                    this.tvConditions.Focus();
                }
            }
        }

        /// <summary>
        /// On a right click, the popup opens only over a leaf that names an existing term.
        /// </summary>
        private void tvConditions_MouseUp(object sender, MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Right)
            {
                TreeNode node = tvConditions.GetNodeAt(e.X, e.Y);
                if ( node == null ) return;
                // A right click selects the node under the cursor first, so the popup commands act
                // on that node.
                tvConditions.SelectedNode = node;

                TreeNode selectedNode = tvConditions.SelectedNode;
                // Group nodes get no popup.
                if ( selectedNode == null || selectedNode.Nodes.Count > 0 ) return;

                ConditionTerm ct = triggerSequencer.GetConditionTerm(selectedNode.Text);
                if ( ct == null ) return;

                // Opens at the screen position of the mouse, with commands already enabled by
                // AfterSelect for this node.
                popupMenu_tvConditions.TrackPopup(System.Windows.Forms.Cursor.Position);
            }
        }

        private void miEditCondition_Click(object sender, EventArgs e)
        {
            // The Edit menu command and the Edit/Show button share one handler.
            buConditionsEdit_Show_Click(this.buConditionsEdit_Show, e);
        }

        private void miShowCondtion_Click(object sender, EventArgs e)
        {
            // Show uses the same handler as Edit. The dialog opens the same way for both.
            buConditionsEdit_Show_Click(this.buConditionsEdit_Show, e);
        }

        private void miCopyCondition_Click(object sender, EventArgs e)
        {
            // Copy routes through the Delete/Copy button. The button caption, not this menu item,
            // decides the action, and AfterSelect enables this item only when the caption is Copy.
            buConditionsDelete_Copy_Click(this.buConditionsDelete_Copy, e);
        }

        private void miDeleteCondition_Click(object sender, EventArgs e)
        {
            // Delete uses the same routing, and AfterSelect enables it only while the caption is
            // Delete.
            buConditionsDelete_Copy_Click(this.buConditionsDelete_Copy, e);
        }

        /// <summary>
        /// Starts a drag of a file node's FileInfo, which pSequence_DragEnter accepts and
        /// pSequence_DragDrop loads.
        /// </summary>
        private void tvConfigurations_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is TreeNode)
            {
                TreeNode node = (TreeNode)e.Item;

                // only child nodes can be dragged
                if ( node.Nodes.Count == 0 )
                {
                    // select node
                    tvConfigurations.SelectedNode = node;

                    // fetch object for drop operation
                    Object dragObject = node.Tag;

                    // initiate drag'n'drop
                    base.DoDragDrop(dragObject, DragDropEffects.Copy);
                }
            }
        }

        private void pSequence_DragDrop(object sender, DragEventArgs e)
        {
            // Only FileInfo objects dragged from the configurations tree are accepted; dropped
            // text is refused in DragEnter.
            if (e.Effect == DragDropEffects.Copy && e.Data.GetDataPresent(typeof(FileInfo)))
            {
                FileInfo fi = (FileInfo)e.Data.GetData(typeof(FileInfo));
                // The dropped file is loaded exactly as if it had been opened from the tree.
                loadDataFromFile(fi.FullName);
            }
        }

        private void pSequence_DragEnter(object sender, DragEventArgs e)
        {
            // Only a FileInfo payload gets the Copy effect. DragDrop checks for that effect again
            // before loading.
            if (e.Data.GetDataPresent(typeof(FileInfo)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void buHelp_Click(object sender, EventArgs e)
        {
            // Same help call as the Help menu item.
            Help.ShowHelp(this, helpProvider1.HelpNamespace, helpProvider1.GetHelpNavigator(this), helpProvider1.GetHelpKeyword(this));
        }

        /// <summary>
        /// Replaces the model with the sequencer's default content. The Changed flag and the Apply
        /// button are left as they are.
        /// </summary>
        private void miNewFile_Click(object sender, EventArgs e)
        {
            // simulate "File" / "New"

            if ( _disableEventHandling ) return;
            // Clear and CreateDefault run with the model handlers silenced, so the UI is rebuilt
            // once below instead of once per event.
            _disableEventHandling = true;

            triggerSequencer.Clear();
            triggerSequencer.CreateDefault();

            _disableEventHandling = false;

            updateStateInfo();
            updateConditionsTreeView();
        }

        /// <summary>
        /// Asks for confirmation when edits are unsaved or unapplied. Cancelling keeps the window
        /// open.
        /// </summary>
        private void TriggerSequencerWindow_Closing(object sender, CancelEventArgs e)
        {
            // Either flag counts as unsaved work. The Apply button can stay enabled after a file
            // save clears Changed.
            if ( buApply.Enabled || triggerSequencer.Changed )
            {
                string	caption = "Changes not saved/applied!";
                string message = "The changes you made have not been saved or applied!\nYour changes will be lost, if you close now!\n\nDo you really want to close?";
                // OK continues the close, and Cancel aborts it.
                DialogResult result = MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if ( result == DialogResult.Cancel )
                {
                    e.Cancel = true;
                    return;
                }
            }


            // The analyzer is unsubscribed only after the close is confirmed; a cancelled close
            // keeps receiving updates.
            if ( analyzer != null )
            {
                analyzer.TriggerSequencerChanged -= _analyzer_TriggerSequencerChanged;
            }
        }

        private void ssp_SizeChanged(object sender, EventArgs e)
        {
            // A state panel that changes its own height shifts every panel below it, so the whole
            // stack is laid out again.
            updateStateInfo();
        }


		#endregion

    }
}

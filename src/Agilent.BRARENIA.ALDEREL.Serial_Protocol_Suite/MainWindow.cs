/*
 * Hosts the main window of a packet analyzer GUI: it builds the menus, toolbar, status bar and
 * docked views, restores window and display settings from the current user's registry key, and
 * either binds to a hardware session over COM or stays offline. One ProtocolWrapper holds the
 * trace; the three AnalyzerControl views share it through SetWrapper and reach each other through
 * AnalyzerEventHandler, which relays each event to the other views. Whenever the wrapper is
 * replaced (Close, Start, Reload, Import), its event handlers are subscribed again and every view
 * is re-pointed at it. Parsing, import, export, search and filtering run on worker threads while
 * the UI thread pumps messages behind a progress display. Closing leaves the session and writes
 * size, docking layout, view settings and per-layer display formats back to the registry.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Controls; 
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Common;
using static Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.ProtocolInterface;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Crownwood.DotNetMagic.Controls.Command;
using System.Reflection;
using System.Drawing.Imaging;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Zusammenfassung für MainWindow.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		#region private members
		/// <summary>
		/// Filled by ConnectToSession and shown in the version and exception dialogs.
		/// UNKNOWN_STRING is a const, so using it before its declaration still yields "Unknown"
		/// when these static fields are initialised.
		/// </summary>
		public static string DetectedFrameworkVersion_Controller = UNKNOWN_STRING;
		public static string DetectedFrameworkVersion_Client = UNKNOWN_STRING;
		/// <summary>
		/// Set in ConnectToSession as "major.minor " with a trailing space; stays "Unknown" when
		/// offline or when reading the FPGA info fails.
		/// </summary>
		public static string DetectedFPGA0Version = UNKNOWN_STRING;
		public static string DetectedFPGA1Version = UNKNOWN_STRING;
		public const string UNKNOWN_STRING = "Unknown";
		/// <summary>
		/// Compared after packing into one ulong, so it must have exactly four dot-separated
		/// numeric parts, each no larger than 65535.
		/// </summary>
		private const string RequiredFrameworkVersion = "2.0.3.1";
		/// <summary>
		/// Root of the quick-filter tree. Only its Child array is set, by
		/// Wrapper_StatisticDataChangedEvent; its own Elem and Conds stay null, so code walking the
		/// tree starts at Child.
		/// </summary>
		private MainWindow.InnerFilterTreeStruct InnerFilterTree;
		private ProgressForm ProgressWin;
		/// <summary>
		/// Docking layout bytes read from the "HardwareStatusWin" value; applied only at the end of
		/// the constructor, after the hardware status content may have been created.
		/// </summary>
		private byte[] HardwareStatArray;
		/// <summary>
		/// Last search conditions and link, kept for Find Next; null until the first search, in
		/// which case F3 opens the Find window instead.
		/// </summary>
		private SearchConditions[] LastSearchCond;
		private SearchArgumentLink LastSearchLink;
		/// <summary>
		/// Index into the wrapper's packet stream, not a packet number; uint.MaxValue stands for
		/// "no packet". GetPacketNr and GetIndexForPacketNr convert between the two.
		/// </summary>
		private uint currentPacket = uint.MaxValue;
		/// <summary>
		/// Thrown by the constructor when the connection chooser is cancelled; Main catches it so
		/// the program ends without showing the main window.
		/// </summary>
		public class UserWillNetException : Exception
		{
			public UserWillNetException() : base("ich will hier raus!") {}
		}

		/// <summary>
		/// Each assignment, even of the unchanged value, recomputes the enabled state of Set
		/// Marker, Delete Marker and Marker Properties from the wrapper's marker at that index.
		/// </summary>
		private uint CurrentPacket 
		{
			set
			{
				// A non-negative marker id means a marker sits on this packet. Setting a marker
				// needs a real packet, not the uint.MaxValue "none" value.
				if (Wrapper.MarkerGet(value) > -1)
				{
					menuMarkerProperties.Enabled = true;
					menuSetMarker.Enabled = false;
					menuDeleteMarker.Enabled = true;
				}
				else
				{
					menuMarkerProperties.Enabled = false;
					menuSetMarker.Enabled = (value != uint.MaxValue);
					menuDeleteMarker.Enabled = false;
				}
				currentPacket = value;
			}
			get
			{
				return currentPacket;
			}
		}
		/// <summary>
		/// Initialised to 0 and not reassigned in this class; passed as the layer to search, filter
		/// and reset-filter calls and sent to the views by the SetLayer event.
		/// </summary>
		private int Layer = 0;
		/// <summary>
		/// Worker thread of the job started last (search, import, export, filter); SubThread_Cancel
		/// aborts it. Each starter blocks in a DoEvents loop until the thread ends.
		/// </summary>
		private Thread SubThread;
		/// <summary>
		/// Argument for the worker thread, since ThreadStart takes none: a file name for import and
		/// export, a SearchConditions array for filtering. It must be set before Start.
		/// </summary>
		private object SubParam;
		private string Host;
		/// <summary>
		/// First port of the session, chosen in ConnectToSession and used for every hardware call
		/// and for the hardware setup and status windows.
		/// </summary>
		private int PortHandle;
		/// <summary>
		/// Session number given on the command line or by the chooser; reset to 0 when the port
		/// choice is cancelled.
		/// </summary>
		private int SessionHandle;
		/// <summary>
		/// Null when offline or when binding to the session failed; the hardware menus are disabled
		/// in those cases.
		/// </summary>
		private	AnalyzerCOMWrapper Analyzer;
		private HardwareSetupWindow HardwareSetup;
		private PreferencesWindow Preferences;
		private Crownwood.DotNetMagic.Docking.Content HardwareStat;
		private Crownwood.DotNetMagic.Docking.Content TrafficOverview;
		private Crownwood.DotNetMagic.Docking.Content PacketDecodeView;
		/// <summary>
		/// True once the hardware status content has been placed, by a saved layout or by the first
		/// Hardware Status click; decides between ShowContent and adding it floating.
		/// </summary>
		private bool HardwareStatInitialized=false;
		private PrintDialog PrintDlg;
		private Crownwood.DotNetMagic.Controls.StatusPanel IsTriggeredPanel;
		private Crownwood.DotNetMagic.Controls.StatusPanel IsRunningPanel;
		private Crownwood.DotNetMagic.Controls.StatusPanel IsOnlinePanel;
		private Crownwood.DotNetMagic.Controls.StatusPanel TriggerStatePanel;
		private Crownwood.DotNetMagic.Controls.StatusPanel HardwareProgressPanel;
		private Crownwood.DotNetMagic.Controls.StatusPanel ParsingPanel;
		private Crownwood.DotNetMagic.Controls.StatusPanel CounterStatusPanel;
		/// <summary>
		/// Kept in a field so the same delegate is added to and removed from the wrapper around
		/// each parse, and reused by BeginInvoke to re-enter ProcessProtocolFeedback on the UI
		/// thread.
		/// </summary>
		private ProtocolWrapper.processFeedback ParsingProgressFeedbackHandler;
		private System.Windows.Forms.Label HardwareProgressLabel;
		private Crownwood.DotNetMagic.Docking.DockingManager dockingManager;
		private System.Windows.Forms.ProgressBar HardwareProgressBar;
		private Crownwood.DotNetMagic.Controls.ButtonWithStyle ParsingCancelButton;
		private System.Drawing.Printing.PageSettings PrintPageSetup;
		private System.Drawing.Printing.PrintDocument Document;
		/// <summary>
		/// Thread running StartParsing; aborted by ParsingCancelEvent and by Dispose.
		/// </summary>
		private System.Threading.Thread ParserThread = null;
		/// <summary>
		/// Index 0 is the packet viewer shown in the main panel, 1 the traffic overview, 2 the
		/// packet decode view. Printing, drag and drop, copy and preferences cast or use index 0
		/// directly, so this order matters.
		/// </summary>
		private AnalyzerControl[] analyzerControls;
		private ProtocolWrapper Wrapper;
		private System.Windows.Forms.ImageList imageList1;
		private Crownwood.DotNetMagic.Controls.StatusBarControl statusBar1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar ParsingProgressBar;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private SearchWindow FindWin;
		private SearchWindow FilterWin;
		private Crownwood.DotNetMagic.Controls.ToolControl toolControl1;
		private TriggerSequencerWindow triggerSequencerWindow = null;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbRun;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbStop;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbReload;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbTriggerSetup;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbLoad;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbSave;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbPrint;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbPrintPreview;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbFind;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbPrevError;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbNextError;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbPrevMarker;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbNextMarker;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbGotoTrigger;
		private Crownwood.DotNetMagic.Controls.Command.DropDownCommand tbFilter;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbFilterSkip;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbFilterUpdateFC;
		private Crownwood.DotNetMagic.Controls.Command.ButtonCommand tbResetFilter;
		private Crownwood.DotNetMagic.Menus.MenuControl menuControl1;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFile;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuImport;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuClose;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuExport;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuOpen;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuSave;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFileSeperator1;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPageSetup;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPrintPreview;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPrint;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuExit;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuEdit;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuView;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCapture;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHelp;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFind;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFindNext;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFilter;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFilterCustom;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFilterSeparator1;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuResetFilter;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuViewSeperator1;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuGoto;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuExpandAll;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCollapseAll;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuViewSeperator2;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPreferences;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuTrigger;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuNextError;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPrevError;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPacketNo;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom25;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom50;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom75;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom100;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom125;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom150;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom175;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuZoom200;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuStart;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuStop;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuReload;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuTriggerSetup;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCaptureSeperator1;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHardwareSetup;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHardwareStatus;
		private Crownwood.DotNetMagic.Controls.Command.DropDownCommand tbZoom;
		/// <summary>
		/// Stream indices of the first and last packet to print, set by Print or Print Preview and
		/// handed to each view in BeginPrint.
		/// </summary>
		private uint FirstPacketToPrint=0;
		private uint LastPacketToPrint;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuVieSeparator3;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuViewTrafficOverview;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuViewPacketDecode;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHelpVersionInfo;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuNextMarker;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuPreviousMarker;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCopy;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuEditSeparator;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHelpSessionInfo;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHelpSeparator2;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuEditSeparator2;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuSetMarker;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuDeleteMarker;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuMarkerProperties;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuRestoreFilter;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHelpTopics;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuHelpSeperator1;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuAbout;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFileSeperator3;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuFileSeparator2;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuSWPackage;
		#endregion


		/// <summary>
		/// Builds the window in a fixed order: designer controls, toolbar commands that reuse the
		/// menu handlers, docking manager, status bar, wrapper and views, printing, registry
		/// settings, then the session connection or offline mode, and last the saved docking
		/// layout. Throws UserWillNetException when the connection chooser is cancelled.
		/// </summary>
		public MainWindow(string[] args, SplashScreen sp)
		{
			// Makes sure the per-user settings key exists, because the constructor reopens it
			// later and calls GetValueNames on the result.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
			if (rk == null)
				rk = Registry.CurrentUser.CreateSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express");
			// Created before anything can raise wrapper events, so Wrapper_FilterChangedEvent can
			// test its Child even before any statistics were built.
			InnerFilterTree = new MainWindow.InnerFilterTreeStruct();
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designer
			InitializeComponent();
			FirstPacketToPrint = 0;
			LastPacketToPrint = 0;
			PrintDlg = new PrintDialog();
			tbRun=new ButtonCommand();
			tbStop=new ButtonCommand();
			tbReload=new ButtonCommand();
			tbTriggerSetup = new ButtonCommand();
			tbLoad = new ButtonCommand();
			tbSave = new ButtonCommand();
			tbPrint = new ButtonCommand();
			tbPrintPreview = new ButtonCommand();
			tbFind = new ButtonCommand();
			tbPrevError = new ButtonCommand();
			tbNextError = new ButtonCommand();
			tbPrevMarker = new ButtonCommand();
			tbNextMarker = new ButtonCommand();
			tbGotoTrigger = new ButtonCommand();
			// DropDownCommand takes the tool control in its constructor, so this must come after
			// InitializeComponent has created toolControl1.
			tbFilter = new DropDownCommand(toolControl1);
			tbFilterSkip = new ButtonCommand();
			tbFilterUpdateFC = new ButtonCommand();
			tbResetFilter = new ButtonCommand();
			tbZoom = new DropDownCommand(toolControl1);
			// The zoom drop-down holds the same MenuCommand objects as the Zoom menu, so a check
			// mark set in menuZoom_Click shows in both places.
			foreach (Crownwood.DotNetMagic.Menus.MenuCommand c in menuZoom.MenuCommands)
				tbZoom.MenuItems.Add(c);
			tbZoom.Text = "100%";
			tbZoom.Image = imageList1.Images[12];
			tbZoom.Tooltip = "Zoom factor for packet view";

			// Run starts disabled; ConnectToSession enables it only when the hardware reports that
			// no capture is running.
			tbRun.ButtonStyle = ButtonStyle.Normal;
			tbRun.Enabled =false;
			// Toolbar buttons reuse the menu click handlers. Start, Stop and Reload handlers test
			// the menu item's Enabled state, so the toolbar obeys the same rules as the menu.
			tbRun.Click += new System.EventHandler(this.menuStart_Click);
			tbRun.Image = imageList1.Images[0];
			tbRun.Text="";
			tbRun.Tooltip="Start hardware capturing";

			tbStop.ButtonStyle = ButtonStyle.Normal;
			tbStop.Click += new System.EventHandler(this.menuStop_Click);
			tbStop.Image = imageList1.Images[1];
			tbStop.Text="";
			tbStop.Enabled =false;
			tbStop.Tooltip="Stop hardware capturing";

			tbReload.ButtonStyle = ButtonStyle.Normal;
			tbReload.Click += new System.EventHandler(this.menuReload_Click);
			tbReload.Image = imageList1.Images[2];
			tbReload.Text="";
			tbReload.Enabled =false;
			tbReload.Tooltip="Reload packets from hardware";

			tbTriggerSetup.ButtonStyle = ButtonStyle.Normal;
			tbTriggerSetup.Click += new System.EventHandler(this.menuTrigger_Click);
			tbTriggerSetup.Image = imageList1.Images[3];
			tbTriggerSetup.Text="";
			tbTriggerSetup.Tooltip="Show trigger setup";
			// Separator commands are only used as dividers in the toolbar list below.
			SeparatorCommand seperatorCommand1=new SeparatorCommand();

			tbLoad.ButtonStyle = ButtonStyle.Normal;
			tbLoad.Click += new System.EventHandler(this.menuOpen_Click);
			tbLoad.Image = imageList1.Images[4];
			tbLoad.Text="";
			tbLoad.Tooltip="Open trace file";

			tbSave.ButtonStyle = ButtonStyle.Normal;
			tbSave.Click += new System.EventHandler(this.menuSave_Click);
			tbSave.Image = imageList1.Images[5];
			tbSave.Text="";
			tbSave.Tooltip="Save trace to file";

			tbPrint.ButtonStyle = ButtonStyle.Normal;
			tbPrint.Click += new System.EventHandler(this.menuPrint_Click);
			tbPrint.Image = imageList1.Images[6];
			tbPrint.Text="";
			tbPrint.Tooltip="Print";

			tbPrintPreview.ButtonStyle = ButtonStyle.Normal;
			tbPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
			tbPrintPreview.Image = imageList1.Images[7];
			tbPrintPreview.Text="";
			tbPrintPreview.Tooltip="Print preview";

			SeparatorCommand seperatorCommand2=new SeparatorCommand();

			tbFind.ButtonStyle = ButtonStyle.Normal;
			tbFind.Click += new System.EventHandler(this.menuFind_Click);
			tbFind.Image = imageList1.Images[8];
			tbFind.Text="";
			tbFind.Tooltip="Find packets";

			tbNextError.ButtonStyle = ButtonStyle.Normal;
			tbNextError.Click += new System.EventHandler(this.menuNextError_Click);
			tbNextError.Image = imageList1.Images[10];
			tbNextError.Text="";
			tbNextError.Tooltip="Goto next error";

			tbPrevError.ButtonStyle = ButtonStyle.Normal;
			tbPrevError.Click += new System.EventHandler(this.menuPrevError_Click);
			tbPrevError.Image = imageList1.Images[9];
			tbPrevError.Text="";
			tbPrevError.Tooltip="Goto previous error";

			tbNextMarker.ButtonStyle = ButtonStyle.Normal;
			tbNextMarker.Click += new System.EventHandler(this.menuNextMarker_Click);
			tbNextMarker.Image = imageList1.Images[20];
			tbNextMarker.Text = "";
			tbNextMarker.Tooltip = "Goto next marker";

			tbPrevMarker.ButtonStyle = ButtonStyle.Normal;
			tbPrevMarker.Click += new System.EventHandler(this.menuPreviousMarker_Click);
			tbPrevMarker.Image = imageList1.Images[19];
			tbPrevMarker.Text = "";
			tbPrevMarker.Tooltip = "Goto previous marker";

			tbGotoTrigger.ButtonStyle = ButtonStyle.Normal;
			tbGotoTrigger.Click += new System.EventHandler(this.menuViewTrigger_Click);
			tbGotoTrigger.Image = imageList1.Images[11];
			tbGotoTrigger.Text="";
			tbGotoTrigger.Tooltip="Goto trigger";

			tbFilter.Image=imageList1.Images[13];
			tbFilter.Text="";
			tbFilter.Tooltip="Filter packet display";

			// The filter drop-down shares the Filter menu's items;
			// Wrapper_StatisticDataChangedEvent later clears and refills both lists together.
			foreach (Crownwood.DotNetMagic.Menus.MenuCommand c in menuFilter.MenuCommands)
				tbFilter.MenuItems.Add(c);

			tbFilterSkip.ButtonStyle = ButtonStyle.Normal;
			tbFilterSkip.Click += new System.EventHandler(this.menuFilterSkip_Click);
			tbFilterSkip.Image = imageList1.Images[14];
			tbFilterSkip.Text="";
			tbFilterSkip.Tooltip="Filter all Skip Ordered Sets";

			tbFilterUpdateFC.ButtonStyle = ButtonStyle.Normal;
			tbFilterUpdateFC.Click += new System.EventHandler(this.menuFilterUpdateFC_Click);
			tbFilterUpdateFC.Image = imageList1.Images[15];
			tbFilterUpdateFC.Text="";
			tbFilterUpdateFC.Tooltip="Filter all Update Flowcontrol packets";

			tbResetFilter.ButtonStyle = ButtonStyle.Normal;
			tbResetFilter.Click += new System.EventHandler(this.menuResetFilter_Click);
			tbResetFilter.Image = imageList1.Images[16];
			tbResetFilter.Text="";
			tbResetFilter.Tooltip="Disable all packet filters";

			SeparatorCommand zoomseperator =new SeparatorCommand();


			// The array order is the left-to-right order of the toolbar.
			toolControl1.Commands.AddRange(new CommandBase[]
				{tbRun,
				 tbStop,
				 tbReload,
				 tbTriggerSetup,
				 seperatorCommand1,
				 tbLoad,
				 tbSave,
				 tbPrint,
				 tbPrintPreview,
				 seperatorCommand2,
				 tbFind,
				 tbPrevError,
				 tbNextError,
				 tbPrevMarker,
				 tbNextMarker,
				 tbGotoTrigger,
				 tbFilter,
				 tbFilterSkip,
				 tbFilterUpdateFC,
				 tbResetFilter,
				 zoomseperator,
				 tbZoom});

			ParsingProgressFeedbackHandler = new ProtocolWrapper.processFeedback(ProcessProtocolFeedback);

			/***************************************************docking manager*************************************************/
			dockingManager = new DockingManager(this, Crownwood.DotNetMagic.Common.VisualStyle.IDE);
			// Marks the toolbar and panel1 as the limits for docked windows, so docked views sit
			// below the toolbar and around the packet viewer's panel.
			dockingManager.OuterControl = toolControl1;
			dockingManager.InnerControl = panel1;
			// Hide and show both go to one handler that keeps the View menu check marks in step
			// with content visibility.
			dockingManager.ContentHidden += new Crownwood.DotNetMagic.Docking.DockingManager.ContentHandler(this.DockingView_VisibleChanged);
			dockingManager.ContentShown += new Crownwood.DotNetMagic.Docking.DockingManager.ContentHandler(this.DockingView_VisibleChanged);

			/****************************************************status bar*****************************************************/
			IsRunningPanel = new StatusPanel();
			IsRunningPanel.RequestedWidth = 50;
			IsRunningPanel.AutoSize = StatusBarPanelAutoSize.Contents;
			IsRunningPanel.Text = "Running";

			IsOnlinePanel = new StatusPanel();
			IsOnlinePanel.AutoSize = StatusBarPanelAutoSize.Spring;
			IsOnlinePanel.Text = "Online";

			// Hidden until a capture runs; its text is replaced in ConnectToSession and on counter
			// status changes.
			CounterStatusPanel = new StatusPanel();
			CounterStatusPanel.AutoSize = StatusBarPanelAutoSize.Spring;
			CounterStatusPanel.Text = "C1: 0, C2: 0";
			CounterStatusPanel.Visible = false;

			IsTriggeredPanel = new StatusPanel();
			IsTriggeredPanel.RequestedWidth = 55;
			IsTriggeredPanel.AutoSize = StatusBarPanelAutoSize.Contents;
			IsTriggeredPanel.Text = "Triggered";

			// Hidden until IS_RUNNING reports a running capture; its text is set in
			// ConnectToSession and on trigger sequencer state changes.
			TriggerStatePanel = new StatusPanel();
			TriggerStatePanel.AutoSize = StatusBarPanelAutoSize.Spring;
			TriggerStatePanel.Text = "Bla1";
			TriggerStatePanel.Visible = false;

			StatusPanel seperator;
			seperator = new StatusPanel();
			seperator.AutoSize = StatusBarPanelAutoSize.None;
			seperator.Text = "";

			/************************************hardware progress bar***********************************/
			HardwareProgressLabel = new Label();
			HardwareProgressLabel.Dock = DockStyle.Left; HardwareProgressLabel.Text = "Memory fill level"; HardwareProgressLabel.TextAlign = ContentAlignment.MiddleLeft;
			HardwareProgressLabel.Width = 85;

			HardwareProgressBar = new ProgressBar();
			// Range 0..100; HardwareStatusChangedHandler writes raw status values into it.
			HardwareProgressBar.Minimum = 0; HardwareProgressBar.Maximum = 100;
			HardwareProgressBar.Dock = DockStyle.Fill;
			HardwareProgressBar.Width = 85;

			HardwareProgressPanel = new StatusPanel();
			HardwareProgressPanel.AutoSize = StatusBarPanelAutoSize.Contents;
			HardwareProgressPanel.Text = "Bla2";
			HardwareProgressPanel.Visible = false;
			// Requested width is the two child controls side by side: 85 + 85 = 170.
			HardwareProgressPanel.RequestedWidth = HardwareProgressBar.Width + HardwareProgressLabel.Width;
			HardwareProgressPanel.Controls.AddRange(new System.Windows.Forms.Control[] {HardwareProgressLabel, HardwareProgressBar});

			// Clicking this button runs ParsingCancelEvent; it is set pushed again before each
			// parse starts.
			ParsingCancelButton = new ButtonWithStyle();
			ParsingCancelButton.ButtonStyle = ButtonStyle.ToggleHighlight;
			ParsingCancelButton.Pushed = true;
			ParsingCancelButton.Text = "Stop parsing";
			ParsingCancelButton.Dock = DockStyle.Left;
			ParsingCancelButton.Click += new EventHandler(this.ParsingCancelEvent);
			ParsingCancelButton.Width = 80;
			ButtonWithStyle b;
			b = new ButtonWithStyle();

			ParsingProgressBar = new ProgressBar();
			// A range of 0..255 covers every value of the byte passed to ProcessProtocolFeedback,
			// so setting Value never falls outside the range.
			ParsingProgressBar.Minimum = 0; ParsingProgressBar.Maximum = 255;
			ParsingProgressBar.Dock = DockStyle.Left;
			ParsingProgressBar.Width = 100;

			ParsingPanel = new StatusPanel();
			ParsingPanel.AutoSize = StatusBarPanelAutoSize.None;
			ParsingPanel.Controls.Add(ParsingCancelButton);
			ParsingPanel.Controls.Add(ParsingProgressBar);
			ParsingPanel.Visible = false;
			// 80 + 100 = 180, the width of the button and bar placed next to each other.
			ParsingPanel.RequestedWidth = ParsingCancelButton.Width + ParsingProgressBar.Width;

			// The status bar panel order. ShowHideHandler removes and re-adds every panel from a
			// given one onward, so it depends on this list.
			statusBar1.StatusPanels.AddRange(new StatusPanel[] {ParsingPanel, seperator,
									  HardwareProgressPanel, CounterStatusPanel, TriggerStatePanel,
									  IsTriggeredPanel, IsRunningPanel, IsOnlinePanel});

			/*************************************Packet Viewer********************************************************/
			Wrapper = new ProtocolWrapper();
			// The same four subscriptions are repeated in menuClose_Click and menuImport_Click
			// whenever the wrapper is replaced; a new wrapper event handled here must be
			// subscribed there as well.
			Wrapper.MarkerChangedEvent += new ProtocolWrapper.MarkerChangedEventHandler(this.Wrapper_MarkerChangedEvent);
			Wrapper.StatisticDataChangedEvent += new ProtocolWrapper.StatisticDataChangedEventHandler(Wrapper_StatisticDataChangedEvent);
			Wrapper.FilteringCompleteEvent += new ProtocolWrapper.FilteringCompleteHandler(Wrapper_FilterChangedEvent);
			Wrapper.FilteringBeginEvent += new ProtocolWrapper.FilteringBeginEventHandler(Wrapper_FilteringBeginEvent);
			helpProvider1.HelpNamespace = HelperFunctions.HelpNamespaceGet();
			analyzerControls=new AnalyzerControl[3];

			analyzerControls[0]=new PacketViewer(PacketViewerMode.Normal);
			analyzerControls[1]=new TrafficOverviewWindow();
			analyzerControls[2]=new PacketDecodeWindow();


			((PacketViewer)analyzerControls[0]).AllowDrop = true;
			((PacketViewer)analyzerControls[0]).MouseDown += new System.Windows.Forms.MouseEventHandler(this.packetviewer_MouseDown);
			((PacketViewer)analyzerControls[0]).MouseMove += new System.Windows.Forms.MouseEventHandler(this.packetviewer_MouseMove);
			((PacketViewer)analyzerControls[0]).MouseUp += new System.Windows.Forms.MouseEventHandler(this.packetviewer_MouseUp);
			((PacketViewer)analyzerControls[0]).DragEnter += new System.Windows.Forms.DragEventHandler(this.packetviewer_DragEnter);
			((PacketViewer)analyzerControls[0]).DragOver += new System.Windows.Forms.DragEventHandler(this.packetviewer_DragOver);

			// Each view fills its host, forwards its events to AnalyzerEventHandler and shares the
			// one wrapper.
			foreach (AnalyzerControl c in analyzerControls)
			{
				c.GetControl().Dock=DockStyle.Fill;
				c.AnalyzerControlEvent += new AnalyzerControlEventHandler(AnalyzerEventHandler);
				c.SetWrapper(Wrapper);
			}

			// Only the packet viewer lives in the main panel; the other two views are hosted in
			// docking contents.
			panel1.Controls.Add((System.Windows.Forms.Control)analyzerControls[0]);
         
			TrafficOverview = new Crownwood.DotNetMagic.Docking.Content(dockingManager, analyzerControls[1].GetControl(), "Traffic Overview");
			TrafficOverview.DisplaySize = new Size(350, 200);
			TrafficOverview.FloatingSize = new Size(350, 200);
			TrafficOverview.AutoHideSize = new Size(350, 200);

			PacketDecodeView = new Crownwood.DotNetMagic.Docking.Content(dockingManager, analyzerControls[2].GetControl(), "Packet Decode");
			PacketDecodeView.DisplaySize = new Size(350, 200);
			PacketDecodeView.FloatingSize = new Size(350, 200);
			PacketDecodeView.AutoHideSize = new Size(350, 200);
			PacketDecodeView.ImageList = imageList1;

			// Both contents are registered with the manager and then docked on the left, packet
			// decode first.
			dockingManager.Contents.Add(TrafficOverview);
			dockingManager.Contents.Add(PacketDecodeView);

			dockingManager.AddContentWithState(PacketDecodeView, Crownwood.DotNetMagic.Docking.State.DockLeft);
			dockingManager.AddContentWithState(TrafficOverview, Crownwood.DotNetMagic.Docking.State.DockLeft);

			/***************************************Printer*****************************************************/
			PrintPageSetup = new System.Drawing.Printing.PageSettings();

			/*************************************Print document************************************************/
			Document = new System.Drawing.Printing.PrintDocument();
			// The document and the page setup dialog share this PageSettings object, so page setup
			// changes apply to later printing.
			Document.DefaultPageSettings = PrintPageSetup;
			// Print and preview both drive these handlers: BeginPrint gives each view its range,
			// PrintPageEvent lets the packet viewer draw pages until it reports no more, EndPrint
			// pops the filtered stream for the All range.
			Document.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.BeginPrint);
			Document.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.EndPrint);
			Document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintPageEvent);
			Document.DocumentName = "PCI Express Protocol Summary";

			// All values are copied into a hashtable so missing names can be tested with
			// ContainsKey; GetValue would return null for them.
			rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
			Hashtable settings = new Hashtable();
			foreach (string s in rk.GetValueNames())
				settings[s] = rk.GetValue(s);

			if (settings.ContainsKey("Width"))
			{
				// The saved size is clamped to the working area. "Height" and "Maximized" are
				// assumed present whenever "Width" is, since all three are written together in
				// Dispose.
				Width = Math.Min((int)settings["Width"], Screen.GetWorkingArea(this).Width);
				Height = Math.Min((int)settings["Height"], Screen.GetWorkingArea(this).Height);
				// Mono's Form scales its size by the auto-scale factor once more before Load is raised;
				// the restored size is set again there so the window comes back as it was closed.
				Size restored = Size;
				Load += delegate { Size = restored; };
				if (bool.Parse(settings["Maximized"].ToString()))
				{
					WindowState = FormWindowState.Maximized;
				}
				else
				{
					// Moves the window back onto the screen when the saved size would push it past
					// the right or bottom edge.
					if (Left + Width > Screen.GetWorkingArea(this).Width)
						Left = Screen.GetWorkingArea(this).Width - Width;
					if (Top + Height > Screen.GetWorkingArea(this).Height)
						Top = Screen.GetWorkingArea(this).Height - Height;
				}
			}
			else
				WindowState = FormWindowState.Maximized;

			// The layout is only kept here; applying it waits until after ConnectToSession.
			if (settings.ContainsKey("HardwareStatusWin"))
			{
				HardwareStatArray = (byte[])settings["HardwareStatusWin"];
			}
			else
				HardwareStatArray = null;
			
			// Each view reads its own names from the same hashtable; Dispose writes what
			// GetSettings returns back into the same key.
			foreach (AnalyzerControl c in analyzerControls)
				c.SetSettings(settings);

			// CreateSubKey opens an existing key or creates an empty one, so on a first run the
			// loop finds no values and the wrapper keeps its default formats.
			RegistryKey sub = rk.CreateSubKey("base");
			// Only its type matters, as the enum type for Enum.Parse; its value is never used.
			DisplayTypes type = DisplayTypes.BINARY;
			// Display formats are restored per layer from subkeys "0".."6" under "base". Each
			// value name is a field and its data a DisplayTypes name, parsed case-insensitively.
			for (int i=0;i<7;++i)
			{
				RegistryKey layer = sub.CreateSubKey(i.ToString());
				foreach (string s in layer.GetValueNames())
					Wrapper.SetDisplayFormat(s, (DisplayTypes)Enum.Parse(type.GetType(), layer.GetValue(s).ToString(), true), i);
			}



			// The splash screen is hidden before any chooser or message box can appear.
			if (sp != null)
				sp.Hide();

			// Arguments are either "/offline" or a host followed by a session number. A single
			// non-offline argument fails at args[1].
			if (args.Length == 0 || args[0].ToLower() != "/offline")
			{
				if (args.Length > 0)
				{
					// The session number must parse as an int; otherwise int.Parse throws
					// FormatException out of the constructor.
					ConnectToSession(args[0], int.Parse(args[1]));
				}
				else
				{
					// The chooser's OK result leads to one of three modes: offline, a new session
					// with saved hardware settings, or an existing session as it is.
					ConnectionChooser connectionChooser = new ConnectionChooser(ConnectionChooser.SESSION_REQUESTOR.PCIEAnalyzer);
					if (connectionChooser.ShowDialog(Form.ActiveForm) == System.Windows.Forms.DialogResult.OK)
					{
						switch (connectionChooser.OnlineType)
						{
							case ConnectionChooser.OnlineTypes.Offline:
								IsRunningPanel.Text="";
								IsOnlinePanel.Text="Offline";
								menuHelpSessionInfo.Enabled = false;
								IsTriggeredPanel.Text="";
								break;
							// Only a newly created session gets the saved hardware settings from
							// the "HardwareSettings" subkey; an existing session keeps its current
							// setup.
							case ConnectionChooser.OnlineTypes.New:
								ConnectToSession(connectionChooser.ServerName, connectionChooser.SessionNumber);
								RegistryKey HardwareSettings = rk.OpenSubKey("HardwareSettings");
								if (HardwareSettings != null)
								{
									// A missing value makes GetValue return null and ToString
									// throw NullReferenceException, which the empty catch
									// swallows: settings before the missing one stay applied,
									// later ones are skipped. When ConnectToSession fell back to
									// offline, Analyzer is null and the first call lands here too.
									try
									{
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.AUTO_POLARITY_DETECT, int.Parse(HardwareSettings.GetValue("AutoPolarityDetect").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE, int.Parse(HardwareSettings.GetValue("ClockSource").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY, int.Parse(HardwareSettings.GetValue("DUTConnectivity").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.LANE_REVERSAL, int.Parse(HardwareSettings.GetValue("LaneReversal").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH, int.Parse(HardwareSettings.GetValue("LinkWidth").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.POLARITY, int.Parse(HardwareSettings.GetValue("Polarity").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE, int.Parse(HardwareSettings.GetValue("Scramble").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.SPEC_REVISION, int.Parse(HardwareSettings.GetValue("SpecRevision").ToString()));
										Analyzer.PropertySet(PortHandle, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH, int.Parse(HardwareSettings.GetValue("TracememoryDepth").ToString()));
										Analyzer.ProbeBoardWrite(PortHandle, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE, int.Parse(HardwareSettings.GetValue("CaptureMode").ToString()));
									}
									catch (System.NullReferenceException)
									{
									}
								}
                                break;
							case ConnectionChooser.OnlineTypes.Existing:
								ConnectToSession(connectionChooser.ServerName, connectionChooser.SessionNumber);
								break;
						}
					}
					else throw new UserWillNetException();
				}
			}
			else
			{
				// "/offline" on the command line skips the chooser and sets the same offline
				// status texts as choosing offline.
				IsRunningPanel.Text="";
				IsOnlinePanel.Text="Offline";
				menuHelpSessionInfo.Enabled = false;
				IsTriggeredPanel.Text="";
			}
			// Docking layout is restored only after ConnectToSession, because that call creates
			// the hardware status content the saved layout may refer to.
			if (HardwareStatArray != null)  //Moved the command after ConnectToSession!
			{
				try 
				{
					// A layout that fails to load is ignored, keeping the default docking set up
					// above.
					dockingManager.LoadConfigFromArray(HardwareStatArray);
				} 
				catch (Exception) 
				{
				}
				// Set even when loading threw, so the next Hardware Status click calls ShowContent
				// instead of adding the content floating.
				HardwareStatInitialized = true;
				// Reapplied because restoring the docking layout can change the window state.
				if (bool.Parse(rk.GetValue("Maximized").ToString()))
				{
					WindowState = FormWindowState.Maximized;
				}
			}
		}

		//to get content for the clip board from the packet viewer
		private string getPVContentForClipBoard()
		{
			uint[] indexes = ((PacketViewer)analyzerControls[0]).SelectedPacketIndices;
			if (indexes.Length == 0) return null;
			// The export call takes index pairs, so each selected packet becomes the range [i, i].
			// Example: {4, 9} becomes {4, 4, 9, 9}.
			uint[] packetRanges = new uint[indexes.Length*2];
			for(int i = 0; i<indexes.Length; ++i)
			{
				packetRanges[2*i] = indexes[i];
				packetRanges[2*i + 1] = indexes[i];
			}
			return Wrapper.ExportToString(packetRanges);
		}

		/// <summary>
		/// -1 in Mouse_Down_X means no press is pending; only X serves as the marker, Y is only
		/// compared to detect movement.
		/// </summary>
		private int Mouse_Down_X = -1;
		private int Mouse_Down_Y = -1;
		private void packetviewer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only the left button arms a drag.
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			Mouse_Down_X = e.X;
			Mouse_Down_Y = e.Y;
		}

		/// <summary>
		/// Releasing the button cancels a drag that has not started yet.
		/// </summary>
		private void packetviewer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Mouse_Down_X = -1;
		}

		private void packetviewer_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PacketViewer pv = (PacketViewer)sender;
			// A drag starts only after the pointer moved on both axes since the left-button press.
			// Resetting the X position to -1 ends the gesture so one press starts at most one
			// drag.
			if (Mouse_Down_X != -1 && Mouse_Down_X != e.X && Mouse_Down_Y != e.Y) //start drag and drop
			{
				// A drag needs a selection and a selected packet under the pointer, so dragging
				// from an empty area does nothing.
				if (pv.SelectedPacketIndices.Length > 0 && pv.IsPacketUnderMouse())//there is some selected packet under the mouse pointer...
				{
					string content = getPVContentForClipBoard();
					// The selection's export text is offered as a copy; DoDragDrop returns only
					// when the drag ends.
					if (content != null) pv.DoDragDrop(content, DragDropEffects.Copy);
				}
				Mouse_Down_X = -1;
			}
		}

		private void packetviewer_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			//disallow dragging into the packet viewer
			e.Effect = DragDropEffects.None;
		}

		private void packetviewer_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			//disallow dragging into the packet viewer
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Binds the window to a hardware session: checks versions, labels the session, makes sure
		/// a usable port exists, connects the GUI, reads FPGA versions, creates the hardware status
		/// content, subscribes to status events and sets Start, Stop and Reload from the current
		/// hardware state. A cancelled port choice, a refused GUI connection or a later COM error
		/// each leave Analyzer null and switch the status bar to offline.
		/// </summary>
		public void ConnectToSession(string host, int sessionNumber)
		{
			Host = host;

			int nuOfPorts = 0;
			Array ports = null;

			// The host manager is only needed for its version string and is released right after.
			TaldeTec.AgtHostManager hostManager=CreateCOMObjects.GetHostManager(host);
			string hostver;
			hostManager.GetVersion(out hostver);
			DetectedFrameworkVersion_Controller = hostver;
			if (Marshal.IsComObject(hostManager)) Marshal.ReleaseComObject(hostManager);
			string controllerVersion = DetectedFrameworkVersion_Controller;
			string [] stringParts;
			char [] stringSeparators = new char[1]{'.'};
			stringParts = controllerVersion.Split(stringSeparators);
			ulong controllerVersionNumber = (((ulong.Parse(stringParts[0])) << 48) | ((ulong.Parse(stringParts[1])) << 32) | ((ulong.Parse(stringParts[2])) << 16) | (ulong.Parse(stringParts[3])));
			// The local version comes from a fixed key under HKEY_LOCAL_MACHINE; if the key or its
			// "Version" value is missing, the following call throws NullReferenceException.
			RegistryKey rk_RouterTester = Registry.LocalMachine.OpenSubKey("Software\\Agilent\\RouterTester", false);
			string version_RouterTester = rk_RouterTester.GetValue("Version").ToString();
			DetectedFrameworkVersion_Client = version_RouterTester;
			string client = version_RouterTester;
			stringSeparators = new char[1]{'.'};
			stringParts = client.Split(stringSeparators);
			ulong clientVersionNumber = (((ulong.Parse(stringParts[0])) << 48) | ((ulong.Parse(stringParts[1])) << 32) | ((ulong.Parse(stringParts[2])) << 16) | (ulong.Parse(stringParts[3])));
			string Required = RequiredFrameworkVersion;
			stringSeparators = new char[1]{'.'};
			stringParts = Required.Split(stringSeparators);
			ulong requiredVersionNumber = (((ulong.Parse(stringParts[0])) << 48) | ((ulong.Parse(stringParts[1])) << 32) | ((ulong.Parse(stringParts[2])) << 16) | (ulong.Parse(stringParts[3])));
			// Both checks only warn; the connection continues even when a version is below the
			// required one.
			if (controllerVersionNumber < requiredVersionNumber)
			{
				System.Windows.Forms.MessageBox.Show(this,"The software version on the Controller PC is " + hostver + ". Please upgrade to " + RequiredFrameworkVersion + " or higher.", "Wrong version", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
			if (clientVersionNumber < requiredVersionNumber)
			{
				System.Windows.Forms.MessageBox.Show(this,"The software version on your local system is " + version_RouterTester + ". Please upgrade to " + RequiredFrameworkVersion + " or higher.", "Wrong version", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}

			TaldeTec.AgtSessionManager sessionManager=CreateCOMObjects.GetSessionManager(host);
			// The session is labelled and its number kept as the handle used for every later
			// session call.
			sessionManager.SetSessionLabel(sessionNumber, "Analyzer GUI");
			SessionHandle = sessionNumber;
			TaldeTec.IAgtTestSession session = sessionManager.GetSessionInterface(SessionHandle);
			// Fills nuOfPorts and ports; the port loop below runs only when the session has no
			// port yet.
			sessionManager.ListSessionPorts(SessionHandle, ref nuOfPorts, ref ports);

			Analyzer = new PCIEAnalyzerCOMWrapper(host, SessionHandle);

			// Loops until the session has a port whose module has one of the two software
			// packages. A port without either is removed from the session and the chooser is shown
			// again. Cancelling, or ending with no ports, switches to offline mode and returns
			// early.
			while (nuOfPorts == 0)
			{	
				PortChooser portChooser = new PortChooser(HelperFunctions.HelpNamespaceGet(), host, SessionHandle);
				DialogResult dr = portChooser.ShowDialog(Form.ActiveForm);
				sessionManager.ListSessionPorts(SessionHandle, ref nuOfPorts, ref ports);
				if (dr != DialogResult.OK || nuOfPorts == 0)
				{
					SessionHandle = 0;
					Analyzer = null;
					menuHardwareSetup.Enabled = false;
					menuHardwareStatus.Enabled = false;
					IsRunningPanel.Text="";
					IsOnlinePanel.Text="Offline";
					menuHelpSessionInfo.Enabled = false;
					IsTriggeredPanel.Text="";

					if (System.Runtime.InteropServices.Marshal.IsComObject(session)) System.Runtime.InteropServices.Marshal.ReleaseComObject(session);
					if (System.Runtime.InteropServices.Marshal.IsComObject(sessionManager)) System.Runtime.InteropServices.Marshal.ReleaseComObject(sessionManager);
					return;
				}

				// Only the first port of the session is used.
				PortHandle = (int)ports.GetValue(0);

			    // The port is rejected only when both package checks return 0; either package
			    // alone is enough.
			    if (Analyzer.SWPackageCheck(PortHandle, "E2961A") == 0)
				    if (Analyzer.SWPackageCheck(PortHandle, "E2948A") == 0)
				    {
					    System.Windows.Forms.MessageBox.Show(this, "No analyzer software package available for this module. Please choose another port or switch to offline mode", "No software package available");
					    // Removing the port from the session means the next chooser pass no longer
					    // lists it, and nuOfPorts = 0 keeps the loop going.
					    AgtSession.IAgtPortSelector portSelector = CreateCOMObjects.GetPortSelector(host, SessionHandle);
					    portSelector.RemovePort(PortHandle);
					    nuOfPorts=0;
				    }
			}

			// Re-read after the loop, because the loop body may be skipped when the session
			// already had ports.
			PortHandle = (int)ports.GetValue(0);

			try
			{
				// Registers this GUI with the session; Dispose undoes it with DisconnectGui and
				// counts the remaining connections.
				sessionManager.ConnectGui(SessionHandle, "PCIEAnalyzer");
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				System.Windows.Forms.MessageBox.Show(this, "Unable to bind to session. The maximum number of GUIs is already connected, please disconnect another one. Switching to offline mode", "Unable to bind to session");
				Analyzer = null;
				menuHardwareSetup.Enabled = false;
				menuHardwareStatus.Enabled = false;
				IsOnlinePanel.Text="Offline";
				menuHelpSessionInfo.Enabled = false;
				IsRunningPanel.Text="";
				IsTriggeredPanel.Text="";
				return;
			}

			try
			{
				try
				{
					int tmpinfo;
					int tmpinfo_major;
					int tmpinfo_minor;
					tmpinfo = Analyzer.FPGAInfoGet(PortHandle, 0, AnalyzerCOMWrapper.FPGAInfo.FPGA_VERSION_NUM);
					// Bits 8..23 hold the major number and bits 0..7 the minor. Example: 0x000102
					// 03 gives 258.3; 0x00010203 gives major 0x0102 = 258, minor 3.
					tmpinfo_major = ((tmpinfo & 0x00ffff00) >> 8);
					tmpinfo_minor = (tmpinfo & 0x000000ff);
					// The text is "major.minor " with a trailing space, for example "258.3 ".
					DetectedFPGA0Version = "" + tmpinfo_major + "." + tmpinfo_minor + " ";
					tmpinfo = Analyzer.FPGAInfoGet(PortHandle, 1, AnalyzerCOMWrapper.FPGAInfo.FPGA_VERSION_NUM);
					tmpinfo_major = ((tmpinfo & 0x00ffff00) >> 8);
					tmpinfo_minor = (tmpinfo & 0x000000ff);
					DetectedFPGA1Version = "" + tmpinfo_major + "." + tmpinfo_minor + " ";
				}
				catch {}
				// The content is registered but not shown; a saved layout or the first Hardware
				// Status click places it.
				HardwareStat = new Crownwood.DotNetMagic.Docking.Content(dockingManager, new HardwareStatusWindow(Analyzer, PortHandle), "Hardware status");
				HardwareStat.DisplaySize = new Size(220, 360);
				HardwareStat.FloatingSize = new Size(240, 368);
				HardwareStat.AutoHideSize = new Size(232, 360);
				dockingManager.Contents.Add(HardwareStat);

				menuHardwareSetup.Enabled = true;
				menuHardwareStatus.Enabled = true;
				// Both events may arrive on another thread; their handlers marshal onto the UI
				// thread themselves.
				Analyzer.StatusChanged += new AnalyzerCOMWrapper.StatusChangedEventHandler(this.HardwareStatusChangedHandler);
				Analyzer.TriggerSequencerStateChanged += new AnalyzerCOMWrapper.TriggerSequencerStateChangedEventHandler(this.TriggerStateChangedHandler);
				TriggerStatePanel.Text = "TriggerSequencer: " + Analyzer.TriggerSequencerStateGet(PortHandle);
				CounterStatusPanel.Text = "C1: " + Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.COUNTER1) + ", C2: " + Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.COUNTER2);
				// The running state read here does not pass through HardwareStatusChangedHandler,
				// so connecting to a running capture starts no parse; a later stop event does,
				// because Stop is then enabled.
				if (Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING) != 0)
				{
					IsRunningPanel.Text="Running";
					menuStop.Enabled = true;
					tbStop.Enabled = true;
					menuStart.Enabled = false;
					tbRun.Enabled = false;
					menuReload.Enabled = false;
					tbReload.Enabled = false;
				}
				else
				{
					IsRunningPanel.Text="Stopped";
					menuStop.Enabled = false;
					tbStop.Enabled = false;
					menuStart.Enabled = true;
					tbRun.Enabled = true;
					menuReload.Enabled = true;
					tbReload.Enabled = true;
				}
				if (Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.HAS_TRIGGERED) != 0)
				{
					IsTriggeredPanel.Text="Triggered";
				}
				else
				{
					IsTriggeredPanel.Text="";
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				System.Windows.Forms.MessageBox.Show(this, "Unable to bind to session. Please check your setup and DCOM-permissions. Switching to offline mode", "Unable to bind to session");
				// DisconnectGui undoes the successful ConnectGui above before going offline.
				sessionManager.DisconnectGui(SessionHandle, "PCIEAnalyzer");
				Analyzer = null;
				menuHardwareSetup.Enabled = false;
				menuHardwareStatus.Enabled = false;
				IsOnlinePanel.Text="Offline";
				menuHelpSessionInfo.Enabled = false;
				IsRunningPanel.Text="";
				IsTriggeredPanel.Text="";
			}
		}

		private void TriggerStateChangedHandler(int portHandle, string state)
		{
			if (this.InvokeRequired)
			{
				// BeginInvoke posts the update without making the event source wait for the UI
				// thread.
				this.BeginInvoke(new AnalyzerCOMWrapper.TriggerSequencerStateChangedEventHandler(TriggerStateChangedHandler), new object[] {portHandle, state});
				return;
			}
			TriggerStatePanel.Text = "TriggerSequencer: " + state;
		}

		private void HardwareStatusChangedHandler(int portHandle, AnalyzerCOMWrapper.AnalyzerStatus prop, int val)
		{
            // Hardware events may arrive on a COM thread; the handler marshals itself onto the UI
            // thread before touching controls.
            if (this.InvokeRequired)
            {
                AnalyzerCOMWrapper.StatusChangedEventHandler del = new AnalyzerCOMWrapper.StatusChangedEventHandler(HardwareStatusChangedHandler);
                // Invoke blocks the calling thread until the UI thread has run this handler with
                // the same arguments.
                this.Invoke(del, new object[] {portHandle, prop, val});
                return;
            }
            switch (prop)
			{
				case AnalyzerCOMWrapper.AnalyzerStatus.COUNTER1:
				case AnalyzerCOMWrapper.AnalyzerStatus.COUNTER2:
					// Both counters are read again instead of using val, so the text shows both
					// values after either one changes.
					CounterStatusPanel.Text = "C1: " + Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.COUNTER1) + ", C2: " + Analyzer.StatusRead(PortHandle, AnalyzerCOMWrapper.AnalyzerStatus.COUNTER2);
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.HAS_TRIGGERED:
					if (val != 0)
						IsTriggeredPanel.Text="Triggered";
					else
						IsTriggeredPanel.Text="";
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.IS_RUNNING:
					// Stopping is recognised only when Stop was enabled, i.e. on a
					// running-to-stopped transition seen by this window. The whole capture is then
					// parsed on a separate thread. Start and Reload stay disabled until
					// ParsingComplete re-enables them.
					if (val == 0 && menuStop.Enabled)
					{
						// Aborts any parser still running from an earlier run before a new one is
						// started.
						ParsingCancelEvent(this,null); // falls noch Parser laeuft
						menuStop.Enabled = false;
						tbStop.Enabled = false;
						menuStart.Enabled = false;
						tbRun.Enabled = false;
						menuReload.Enabled = false;
						tbReload.Enabled = false;

						if (ParsingProgressBar.InvokeRequired)
						{
							ParsingProgressBar.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{ParsingPanel, true});
						}
						else
						{
							ParsingPanel.Visible=true;
						}
						// The cancel button is reset to pushed before the new parse starts.
						ParsingCancelButton.Pushed=true;
						// Feedback and completion handlers are attached to the current wrapper
						// before the parser thread starts, so no progress report is missed.
						Wrapper.ProcessFeedback += ParsingProgressFeedbackHandler;
						Wrapper.ParsingCompleteEvent += new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingComplete);

						foreach (AnalyzerControl c in analyzerControls)
						{
							// Errors from a view while re-pointing are ignored so one failing view
							// does not stop the parse.
							try
							{
								c.SetWrapper(Wrapper);
							}
							catch (Exception)
							{
							}
						}

						ParserThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartParsing));
						ParserThread.Name = "Protocol Parsing Thread";
						ParserThread.Start();
					}

					// A non-zero value means a capture is running: the fill level, trigger state
					// and counter panels are shown and only Stop stays usable.
					if (val != 0)
					{
						if (HardwareProgressPanel.InvokeRequired)
						{
							HardwareProgressPanel.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{HardwareProgressPanel, true});
						}
						else
						{
							HardwareProgressPanel.Visible=true;
						}
						if (TriggerStatePanel.InvokeRequired)
						{
							TriggerStatePanel.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{TriggerStatePanel, true});
						}
						else
						{
							TriggerStatePanel.Visible=true;
						}
						if (CounterStatusPanel.InvokeRequired)
						{
							CounterStatusPanel.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{CounterStatusPanel, true});
						}
						else
						{
							CounterStatusPanel.Visible=true;
						}
						menuStop.Enabled = true;
						tbStop.Enabled = true;
						menuStart.Enabled = false;
						tbRun.Enabled = false;
						menuReload.Enabled = false;
						tbReload.Enabled = false;
						IsRunningPanel.Text = "Running";
					}
					else
					{
						if (HardwareProgressPanel.InvokeRequired)
						{
							HardwareProgressPanel.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{HardwareProgressPanel, false});
						}
						else
						{
							HardwareProgressPanel.Visible=false;
						}
						if (TriggerStatePanel.InvokeRequired)
						{
							TriggerStatePanel.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{TriggerStatePanel, false});
						}
						else
						{
							TriggerStatePanel.Visible=false;
						}
						if (CounterStatusPanel.InvokeRequired)
						{
							CounterStatusPanel.Invoke (new MainWindow.ShowHideDelegate (ShowHideHandler), new object[]{CounterStatusPanel, false});
						}
						else
						{
							CounterStatusPanel.Visible=false;
						}
						IsRunningPanel.Text="Stopped";
					}
					break;
				case AnalyzerCOMWrapper.AnalyzerStatus.PERCENT_FULL:
				case AnalyzerCOMWrapper.AnalyzerStatus.BufferSize:
				case AnalyzerCOMWrapper.AnalyzerStatus.BufferIndex:
				case AnalyzerCOMWrapper.AnalyzerStatus.BufferError:
					// All four status kinds drive the same bar, whose range is 0..100; a value
					// outside that range makes ProgressBar throw.
					HardwareProgressBar.Value = val;
					break;
			}
		}

		/// <summary>
		/// Runs on the parser thread, yet it sets menu and toolbar state directly. Parsing uses its
		/// own COM wrapper instance rather than the shared Analyzer.
		/// </summary>
		private void StartParsing()
		{
			menuStart.Enabled = false;
			tbRun.Enabled = false;
			menuStop.Enabled = false;
			tbStop.Enabled = false;
			menuReload.Enabled = false;
			tbReload.Enabled = false;
			// Filtering is disabled for the whole parse; ParsingCompleteRealHandlerTry turns it
			// back on.
			tbFilter.Enabled = false;
			menuFilter.Enabled = false;
			tbFilterSkip.Enabled = false;
			tbFilterUpdateFC.Enabled = false;
			tbResetFilter.Enabled = false;

			AnalyzerCOMWrapper analyzerComWrapper = new PCIEAnalyzerCOMWrapper(Host, SessionHandle);
			// Parse blocks this thread until the trace has been read; progress and completion
			// reach the window through the wrapper's events.
			Wrapper.Parse(analyzerComWrapper, PortHandle);
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Cleans up in three stages: leaves the session, stops a parser still running, then,
			// only when disposing, saves settings to the registry. menuExit_Click calls it
			// directly.
			if (Analyzer != null)
			{
				try
				{
                    // A new session manager is fetched from the host rather than reusing one from
                    // ConnectToSession.
                    TaldeTec.AgtSessionManager sesmgr = CreateCOMObjects.GetSessionManager(Host);
                    if (sesmgr != null)
                    {
                        sesmgr.DisconnectGui(SessionHandle, "PCIEAnalyzer");
                        // The user is asked to close the session only when no other analyzer GUI
                        // remains connected to it.
                        if ((sesmgr.GetNumGuiConnections(SessionHandle, "PCIEAnalyzer") == 0) && (System.Windows.Forms.MessageBox.Show(this, "The session is still open. Should I close it now?", "Session still open", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
                        {
                            sesmgr.CloseSession(SessionHandle);
                        }
                    }
				}
				catch (System.Runtime.InteropServices.COMException)
				{
				}
			}

			// Aborts a parser that may still be running so it does not outlive the form.
			if (ParserThread != null)
				ParserThread.Abort();

			// Settings are written only on the disposing path, while the controls and wrapper are
			// still usable.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Width and height are saved only in the Normal state, so a maximised or minimised
				// size never overwrites the restored size.
				RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
				if (this.WindowState == FormWindowState.Normal)
				{
					rk.SetValue("Width", this.Width);
					rk.SetValue("Height", this.Height);
				}
				// Stored as "True" or "False", which the constructor reads back with bool.Parse.
				rk.SetValue("Maximized", (this.WindowState == FormWindowState.Maximized).ToString());
				// The docking layout bytes go under "HardwareStatusWin", the name the constructor
				// reads back into HardwareStatArray.
				rk.SetValue("HardwareStatusWin", dockingManager.SaveConfigToArray());
				foreach (AnalyzerControl c in analyzerControls)
				{
					Hashtable config = c.GetSettings();
					// View settings are written as flat values in the same key, so their names
					// share it with Width, Height, Maximized, HardwareStatusWin and DataPath.
					foreach (string key in config.Keys)
						rk.SetValue(key, config[key]);
				}

				RegistryKey sub = rk.CreateSubKey("base");
				// Layers 0..6 must match the seven layers read back in the constructor.
				for (int i=0;i<7;++i)
				{
					RegistryKey layer = sub.CreateSubKey(i.ToString());
					foreach (string s in Wrapper.GetAllPossibleFieldNames(i))
						layer.SetValue(s, Wrapper.GetDisplayFormat(s, i).ToString());
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWindow));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.statusBar1 = new Crownwood.DotNetMagic.Controls.StatusBarControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolControl1 = new Crownwood.DotNetMagic.Controls.ToolControl();
            this.menuControl1 = new Crownwood.DotNetMagic.Menus.MenuControl();
            this.menuFile = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuOpen = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuSave = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuClose = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuImport = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuExport = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFileSeperator1 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPageSetup = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPrintPreview = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPrint = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFileSeperator3 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuExit = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuEdit = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCopy = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuEditSeparator = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFind = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFindNext = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuEditSeparator2 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuSetMarker = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuDeleteMarker = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuMarkerProperties = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuView = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFilter = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFilterCustom = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuRestoreFilter = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuResetFilter = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFilterSeparator1 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuViewSeperator1 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuGoto = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuTrigger = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPrevError = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuNextError = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPreviousMarker = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuNextMarker = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPacketNo = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom25 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom50 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom75 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom100 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom125 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom150 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom175 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuZoom200 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuExpandAll = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCollapseAll = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuViewSeperator2 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuViewTrafficOverview = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuViewPacketDecode = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHardwareStatus = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuVieSeparator3 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuPreferences = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCapture = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuStart = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuStop = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuReload = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCaptureSeperator1 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuTriggerSetup = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHardwareSetup = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHelp = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHelpTopics = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHelpSeperator1 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHelpSessionInfo = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHelpVersionInfo = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuHelpSeparator2 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuAbout = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuFileSeparator2 = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuSWPackage = new Crownwood.DotNetMagic.Menus.MenuCommand();
            ((System.ComponentModel.ISupportInitialize)(this.toolControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192)));
            // 
            // statusBar1
            // 
            this.statusBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.statusBar1.Location = new System.Drawing.Point(0, 431);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(632, 22);
            this.statusBar1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 29);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(632, 402);
            this.panel1.TabIndex = 6;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "";
            // 
            // toolControl1
            // 
            this.toolControl1.Location = new System.Drawing.Point(0, 25);
            this.toolControl1.Name = "toolControl1";
            this.toolControl1.Size = new System.Drawing.Size(632, 4);
            this.toolControl1.TabIndex = 7;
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
                                                                                                      this.menuFile,
                                                                                                      this.menuEdit,
                                                                                                      this.menuView,
                                                                                                      this.menuCapture,
                                                                                                      this.menuHelp});
            this.menuControl1.Name = "menuControl1";
            this.menuControl1.Size = new System.Drawing.Size(632, 25);
            this.menuControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.menuControl1.TabIndex = 8;
            this.menuControl1.TabStop = false;
            this.menuControl1.Text = "menuControl1";
            // 
            // menuFile
            // 
            this.menuFile.Description = "File operations";
            this.menuFile.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                   this.menuOpen,
                                                                                                   this.menuSave,
                                                                                                   this.menuClose,
                                                                                                   this.menuImport,
                                                                                                   this.menuExport,
                                                                                                   this.menuFileSeperator1,
                                                                                                   this.menuPageSetup,
                                                                                                   this.menuPrintPreview,
                                                                                                   this.menuPrint,
                                                                                                   this.menuFileSeparator2,
                                                                                                   this.menuSWPackage,
                                                                                                   this.menuFileSeperator3,
                                                                                                   this.menuExit});
            this.menuFile.Text = "&File";
            // 
            // menuOpen
            // 
            this.menuOpen.Description = "Opens a trace from file";
            this.menuOpen.ImageIndex = 4;
            this.menuOpen.ImageList = this.imageList1;
            this.menuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuOpen.Text = "&Open...";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuSave
            // 
            this.menuSave.Description = "Saves a trace to file";
            this.menuSave.ImageIndex = 5;
            this.menuSave.ImageList = this.imageList1;
            this.menuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuSave.Text = "&Save as...";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuClose
            // 
            this.menuClose.Description = "Closes the current trace";
            this.menuClose.Text = "C&lose";
            this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
            // 
            // menuImport
            // 
            this.menuImport.Description = "Imports a trace from file";
            this.menuImport.Text = "&Import...";
            this.menuImport.Click += new System.EventHandler(this.menuImport_Click);
            // 
            // menuExport
            // 
            this.menuExport.Description = "Exports the current trace to file";
            this.menuExport.Text = "E&xport...";
            this.menuExport.Click += new System.EventHandler(this.menuExport_Click);
            // 
            // menuFileSeperator1
            // 
            this.menuFileSeperator1.Description = "MenuItem";
            this.menuFileSeperator1.Text = "-";
            // 
            // menuPageSetup
            // 
            this.menuPageSetup.Description = "Defines the page settings for printing";
            this.menuPageSetup.Text = "P&age Setup...";
            this.menuPageSetup.Click += new System.EventHandler(this.menuPageSetup_Click);
            // 
            // menuPrintPreview
            // 
            this.menuPrintPreview.Description = "Shows a print preview on the screen";
            this.menuPrintPreview.ImageIndex = 7;
            this.menuPrintPreview.ImageList = this.imageList1;
            this.menuPrintPreview.Text = "P&rint Preview...";
            this.menuPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
            // 
            // menuPrint
            // 
            this.menuPrint.Description = "Prints the current trace";
            this.menuPrint.ImageIndex = 6;
            this.menuPrint.ImageList = this.imageList1;
            this.menuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.menuPrint.Text = "&Print...";
            this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // menuFileSeperator3
            // 
            this.menuFileSeperator3.Description = "MenuItem";
            this.menuFileSeperator3.Text = "-";
            // 
            // menuExit
            // 
            this.menuExit.Description = "Exits the program";
            this.menuExit.Text = "&Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuEdit
            // 
            this.menuEdit.Description = "MenuItem";
            this.menuEdit.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                   this.menuCopy,
                                                                                                   this.menuEditSeparator,
                                                                                                   this.menuFind,
                                                                                                   this.menuFindNext,
                                                                                                   this.menuEditSeparator2,
                                                                                                   this.menuSetMarker,
                                                                                                   this.menuDeleteMarker,
                                                                                                   this.menuMarkerProperties});
            this.menuEdit.Text = "&Edit";
            // 
            // menuCopy
            // 
            this.menuCopy.Description = "&Copy";
            this.menuCopy.ImageIndex = 21;
            this.menuCopy.ImageList = this.imageList1;
            this.menuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.menuCopy.Text = "&Copy";
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuEditSeparator
            // 
            this.menuEditSeparator.Description = "MenuItem";
            this.menuEditSeparator.Text = "-";
            // 
            // menuFind
            // 
            this.menuFind.Description = "MenuItem";
            this.menuFind.ImageIndex = 8;
            this.menuFind.ImageList = this.imageList1;
            this.menuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.menuFind.Text = "F&ind...";
            this.menuFind.Click += new System.EventHandler(this.menuFind_Click);
            // 
            // menuFindNext
            // 
            this.menuFindNext.Description = "MenuItem";
            this.menuFindNext.Shortcut = System.Windows.Forms.Shortcut.F3;
            this.menuFindNext.Text = "Find &Next";
            this.menuFindNext.Click += new System.EventHandler(this.menuFindNext_Click);
            // 
            // menuEditSeparator2
            // 
            this.menuEditSeparator2.Description = "MenuItem";
            this.menuEditSeparator2.Text = "-";
            // 
            // menuSetMarker
            // 
            this.menuSetMarker.Description = "MenuItem";
            this.menuSetMarker.Enabled = false;
            this.menuSetMarker.Text = "Set Marker";
            this.menuSetMarker.Click += new System.EventHandler(this.menuSetMarker_Click);
            // 
            // menuDeleteMarker
            // 
            this.menuDeleteMarker.Description = "MenuItem";
            this.menuDeleteMarker.Enabled = false;
            this.menuDeleteMarker.Text = "Delete marker";
            this.menuDeleteMarker.Click += new System.EventHandler(this.menuDeleteMarker_Click);
            // 
            // menuMarkerProperties
            // 
            this.menuMarkerProperties.Description = "MenuItem";
            this.menuMarkerProperties.Enabled = false;
            this.menuMarkerProperties.Text = "Marker Properties";
            this.menuMarkerProperties.Click += new System.EventHandler(this.menuMarkerProperties_Click);
            // 
            // menuView
            // 
            this.menuView.Description = "MenuItem";
            this.menuView.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                   this.menuFilter,
                                                                                                   this.menuViewSeperator1,
                                                                                                   this.menuGoto,
                                                                                                   this.menuZoom,
                                                                                                   this.menuExpandAll,
                                                                                                   this.menuCollapseAll,
                                                                                                   this.menuViewSeperator2,
                                                                                                   this.menuViewTrafficOverview,
                                                                                                   this.menuViewPacketDecode,
                                                                                                   this.menuHardwareStatus,
                                                                                                   this.menuVieSeparator3,
                                                                                                   this.menuPreferences});
            this.menuView.Text = "&View";
            // 
            // menuFilter
            // 
            this.menuFilter.Description = "MenuItem";
            this.menuFilter.ImageIndex = 13;
            this.menuFilter.ImageList = this.imageList1;
            this.menuFilter.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                     this.menuFilterCustom,
                                                                                                     this.menuRestoreFilter,
                                                                                                     this.menuResetFilter,
                                                                                                     this.menuFilterSeparator1});
            this.menuFilter.Text = "F&ilter";
            // 
            // menuFilterCustom
            // 
            this.menuFilterCustom.Description = "MenuItem";
            this.menuFilterCustom.Text = "Custom...";
            this.menuFilterCustom.Click += new System.EventHandler(this.menuFilterCustom_Click);
            // 
            // menuRestoreFilter
            // 
            this.menuRestoreFilter.Description = "MenuItem";
            this.menuRestoreFilter.Text = "R&estore Filter";
            this.menuRestoreFilter.Click += new System.EventHandler(this.menuRestoreFilter_Click);
            // 
            // menuResetFilter
            // 
            this.menuResetFilter.Description = "MenuItem";
            this.menuResetFilter.ImageIndex = 16;
            this.menuResetFilter.ImageList = this.imageList1;
            this.menuResetFilter.Text = "&Reset Filter";
            this.menuResetFilter.Click += new System.EventHandler(this.menuResetFilter_Click);
            // 
            // menuFilterSeparator1
            // 
            this.menuFilterSeparator1.Description = "MenuItem";
            this.menuFilterSeparator1.Text = "-";
            // 
            // menuViewSeperator1
            // 
            this.menuViewSeperator1.Description = "MenuItem";
            this.menuViewSeperator1.Text = "-";
            // 
            // menuGoto
            // 
            this.menuGoto.Description = "MenuItem";
            this.menuGoto.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                   this.menuTrigger,
                                                                                                   this.menuPrevError,
                                                                                                   this.menuNextError,
                                                                                                   this.menuPreviousMarker,
                                                                                                   this.menuNextMarker,
                                                                                                   this.menuPacketNo});
            this.menuGoto.Text = "&Goto";
            // 
            // menuTrigger
            // 
            this.menuTrigger.Description = "MenuItem";
            this.menuTrigger.ImageIndex = 11;
            this.menuTrigger.ImageList = this.imageList1;
            this.menuTrigger.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
            this.menuTrigger.Text = "&Trigger";
            this.menuTrigger.Click += new System.EventHandler(this.menuViewTrigger_Click);
            // 
            // menuPrevError
            // 
            this.menuPrevError.Description = "MenuItem";
            this.menuPrevError.ImageIndex = 9;
            this.menuPrevError.ImageList = this.imageList1;
            this.menuPrevError.Text = "&Previous Error";
            this.menuPrevError.Click += new System.EventHandler(this.menuPrevError_Click);
            // 
            // menuNextError
            // 
            this.menuNextError.Description = "MenuItem";
            this.menuNextError.ImageIndex = 10;
            this.menuNextError.ImageList = this.imageList1;
            this.menuNextError.Text = "&Next Error";
            this.menuNextError.Click += new System.EventHandler(this.menuNextError_Click);
            // 
            // menuPreviousMarker
            // 
            this.menuPreviousMarker.Description = "MenuItem";
            this.menuPreviousMarker.ImageIndex = 19;
            this.menuPreviousMarker.ImageList = this.imageList1;
            this.menuPreviousMarker.Text = "P&revious Marker";
            this.menuPreviousMarker.Click += new System.EventHandler(this.menuPreviousMarker_Click);
            // 
            // menuNextMarker
            // 
            this.menuNextMarker.Description = "MenuItem";
            this.menuNextMarker.ImageIndex = 20;
            this.menuNextMarker.ImageList = this.imageList1;
            this.menuNextMarker.Text = "N&ext Marker";
            this.menuNextMarker.Click += new System.EventHandler(this.menuNextMarker_Click);
            // 
            // menuPacketNo
            // 
            this.menuPacketNo.Description = "MenuItem";
            this.menuPacketNo.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
            this.menuPacketNo.Text = "P&acket No...";
            this.menuPacketNo.Click += new System.EventHandler(this.menuGotoPacket_Click);
            // 
            // menuZoom
            // 
            this.menuZoom.Description = "MenuItem";
            this.menuZoom.ImageIndex = 12;
            this.menuZoom.ImageList = this.imageList1;
            this.menuZoom.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                   this.menuZoom25,
                                                                                                   this.menuZoom50,
                                                                                                   this.menuZoom75,
                                                                                                   this.menuZoom100,
                                                                                                   this.menuZoom125,
                                                                                                   this.menuZoom150,
                                                                                                   this.menuZoom175,
                                                                                                   this.menuZoom200});
            this.menuZoom.Text = "&Zoom";
            // 
            // menuZoom25
            // 
            this.menuZoom25.Description = "MenuItem";
            this.menuZoom25.Text = "25%";
            this.menuZoom25.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom50
            // 
            this.menuZoom50.Description = "MenuItem";
            this.menuZoom50.Text = "50%";
            this.menuZoom50.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom75
            // 
            this.menuZoom75.Description = "MenuItem";
            this.menuZoom75.Text = "75%";
            this.menuZoom75.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom100
            // 
            this.menuZoom100.Checked = true;
            this.menuZoom100.Description = "MenuItem";
            this.menuZoom100.Text = "100%";
            this.menuZoom100.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom125
            // 
            this.menuZoom125.Description = "MenuItem";
            this.menuZoom125.Text = "125%";
            this.menuZoom125.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom150
            // 
            this.menuZoom150.Description = "MenuItem";
            this.menuZoom150.Text = "150%";
            this.menuZoom150.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom175
            // 
            this.menuZoom175.Description = "MenuItem";
            this.menuZoom175.Text = "175%";
            this.menuZoom175.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuZoom200
            // 
            this.menuZoom200.Description = "MenuItem";
            this.menuZoom200.Text = "200%";
            this.menuZoom200.Click += new System.EventHandler(this.menuZoom_Click);
            // 
            // menuExpandAll
            // 
            this.menuExpandAll.Description = "MenuItem";
            this.menuExpandAll.Text = "E&xpand All Packets";
            this.menuExpandAll.Click += new System.EventHandler(this.menuExpandAll_Click);
            // 
            // menuCollapseAll
            // 
            this.menuCollapseAll.Description = "MenuItem";
            this.menuCollapseAll.Text = "C&ollapse All Packets";
            this.menuCollapseAll.Click += new System.EventHandler(this.menuCollapseAll_Click);
            // 
            // menuViewSeperator2
            // 
            this.menuViewSeperator2.Description = "MenuItem";
            this.menuViewSeperator2.Text = "-";
            // 
            // menuViewTrafficOverview
            // 
            this.menuViewTrafficOverview.Description = "MenuItem";
            this.menuViewTrafficOverview.Text = "Traffic Overview";
            this.menuViewTrafficOverview.Click += new System.EventHandler(this.menuViewTrafficOverview_Click);
            // 
            // menuViewPacketDecode
            // 
            this.menuViewPacketDecode.Description = "MenuItem";
            this.menuViewPacketDecode.Text = "Packet Decode View";
            this.menuViewPacketDecode.Click += new System.EventHandler(this.menuViewPacketDecode_Click);
            // 
            // menuHardwareStatus
            // 
            this.menuHardwareStatus.Description = "MenuItem";
            this.menuHardwareStatus.Enabled = false;
            this.menuHardwareStatus.Text = "Har&dware Status";
            this.menuHardwareStatus.Click += new System.EventHandler(this.menuHardwareStatus_Click);
            // 
            // menuVieSeparator3
            // 
            this.menuVieSeparator3.Description = "MenuItem";
            this.menuVieSeparator3.Text = "-";
            // 
            // menuPreferences
            // 
            this.menuPreferences.Description = "MenuItem";
            this.menuPreferences.Text = "&Preferences";
            this.menuPreferences.Click += new System.EventHandler(this.menuPreferences_Click);
            // 
            // menuCapture
            // 
            this.menuCapture.Description = "MenuItem";
            this.menuCapture.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                      this.menuStart,
                                                                                                      this.menuStop,
                                                                                                      this.menuReload,
                                                                                                      this.menuCaptureSeperator1,
                                                                                                      this.menuTriggerSetup,
                                                                                                      this.menuHardwareSetup});
            this.menuCapture.Text = "&Capture";
            // 
            // menuStart
            // 
            this.menuStart.Description = "MenuItem";
            this.menuStart.Enabled = false;
            this.menuStart.ImageIndex = 0;
            this.menuStart.ImageList = this.imageList1;
            this.menuStart.Shortcut = System.Windows.Forms.Shortcut.F9;
            this.menuStart.Text = "&Start";
            this.menuStart.Click += new System.EventHandler(this.menuStart_Click);
            // 
            // menuStop
            // 
            this.menuStop.Description = "MenuItem";
            this.menuStop.Enabled = false;
            this.menuStop.ImageIndex = 1;
            this.menuStop.ImageList = this.imageList1;
            this.menuStop.Shortcut = System.Windows.Forms.Shortcut.ShiftF5;
            this.menuStop.Text = "S&top";
            this.menuStop.Click += new System.EventHandler(this.menuStop_Click);
            // 
            // menuReload
            // 
            this.menuReload.Description = "MenuItem";
            this.menuReload.Enabled = false;
            this.menuReload.ImageIndex = 2;
            this.menuReload.ImageList = this.imageList1;
            this.menuReload.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuReload.Text = "&Reload";
            this.menuReload.Click += new System.EventHandler(this.menuReload_Click);
            // 
            // menuCaptureSeperator1
            // 
            this.menuCaptureSeperator1.Description = "MenuItem";
            this.menuCaptureSeperator1.Text = "-";
            // 
            // menuTriggerSetup
            // 
            this.menuTriggerSetup.Description = "MenuItem";
            this.menuTriggerSetup.ImageIndex = 3;
            this.menuTriggerSetup.ImageList = this.imageList1;
            this.menuTriggerSetup.Text = "Tri&gger Setup...";
            this.menuTriggerSetup.Click += new System.EventHandler(this.menuTrigger_Click);
            // 
            // menuHardwareSetup
            // 
            this.menuHardwareSetup.Description = "MenuItem";
            this.menuHardwareSetup.Enabled = false;
            this.menuHardwareSetup.Text = "H&ardware Setup...";
            this.menuHardwareSetup.Click += new System.EventHandler(this.menuHardwareSetup_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Description = "MenuItem";
            this.menuHelp.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                   this.menuHelpTopics,
                                                                                                   this.menuHelpSeperator1,
                                                                                                   this.menuHelpSessionInfo,
                                                                                                   this.menuHelpVersionInfo,
                                                                                                   this.menuHelpSeparator2,
                                                                                                   this.menuAbout});
            this.menuHelp.Text = "&Help";
            // 
            // menuHelpTopics
            // 
            this.menuHelpTopics.Description = "MenuItem";
            this.menuHelpTopics.ImageIndex = 17;
            this.menuHelpTopics.ImageList = this.imageList1;
            this.menuHelpTopics.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.menuHelpTopics.Text = "Help &Topics...";
            this.menuHelpTopics.Click += new System.EventHandler(this.menuHelpTopics_Click);
            // 
            // menuHelpSeperator1
            // 
            this.menuHelpSeperator1.Description = "MenuItem";
            this.menuHelpSeperator1.Text = "-";
            // 
            // menuHelpSessionInfo
            // 
            this.menuHelpSessionInfo.Description = "MenuItem";
            this.menuHelpSessionInfo.Text = "Session Information";
            this.menuHelpSessionInfo.Click += new System.EventHandler(this.menuHelpSessionInfo_Click);
            // 
            // menuHelpVersionInfo
            // 
            this.menuHelpVersionInfo.Description = "Version Info";
            this.menuHelpVersionInfo.Text = "Version &Information";
            this.menuHelpVersionInfo.Click += new System.EventHandler(this.menuHelpVersionInfo_Click);
            // 
            // menuHelpSeparator2
            // 
            this.menuHelpSeparator2.Description = "MenuItem";
            this.menuHelpSeparator2.Text = "-";
            // 
            // menuAbout
            // 
            this.menuAbout.Description = "MenuItem";
            this.menuAbout.Text = "&About...";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuFileSeparator2
            // 
            this.menuFileSeparator2.Description = "MenuItem";
            this.menuFileSeparator2.Text = "-";
            // 
            // menuSWPackage
            // 
            this.menuSWPackage.Description = "MenuItem";
            this.menuSWPackage.Text = "Software Packages";
            this.menuSWPackage.Click += new System.EventHandler(this.menuSWPackage_Click);
            // 
            // MainWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolControl1);
            this.Controls.Add(this.menuControl1);
            this.Controls.Add(this.statusBar1);
            this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Main_Analyzer_Menu.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainWindow";
            this.helpProvider1.SetShowHelp(this, true);
            this.Text = "Agilent E2960A Protocol Analyzer for PCI Express";
            this.Resize += new System.EventHandler(this.MainWindow_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.toolControl1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		public void ProcessProtocolFeedback(object sender, byte percent)
		{
			// Called from the parsing thread; BeginInvoke reposts the call with the stored
			// delegate so the bar is updated on the UI thread.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(ParsingProgressFeedbackHandler, new object[] {sender, percent});
				return;
			}
			this.ParsingProgressBar.Value=percent;
		}
		/// <summary>
		/// Runs from the Stop parsing button and from HardwareStatusChangedHandler before a new
		/// parse; it ends with the same UI reset as a normal finish.
		/// </summary>
		private void ParsingCancelEvent(object sender, System.EventArgs e)
		{
			// Waits for the wrapper to report the parse finished so the UI is not re-enabled while
			// the aborted parser is still unwinding.
			if(ParserThread != null) ParserThread.Abort();
			while(Wrapper.ParseInProgress) Thread.Sleep(100);
			ParsingPanel.Visible = false;
			Wrapper.ProcessFeedback -= ParsingProgressFeedbackHandler;
			ParsingComplete(this, new System.EventArgs());
		}

        /// <summary>
        /// Parameterless delegate so ParsingCompleteRealHandlerTry can be passed to Invoke.
        /// </summary>
        private delegate void ParsingCompleteInvoker();

		/// <summary>
		/// Restores controls after a parse, a cancel, a failed Run or a failed Stop. Capture
		/// buttons return only while the status bar does not read "Offline"; the filter controls
		/// return in every case.
		/// </summary>
		private void ParsingCompleteRealHandlerTry()
		{
			ParsingPanel.Visible = false;
			Wrapper.ProcessFeedback -= ParsingProgressFeedbackHandler;
	
			if (IsOnlinePanel.Text != "Offline")
			{
				menuStart.Enabled = true;
				tbRun.Enabled = true;
				menuStop.Enabled = false;
				tbStop.Enabled = false;
				menuReload.Enabled = true;
				tbReload.Enabled = true;
			}
			tbFilter.Enabled = true;
			menuFilter.Enabled = true;
			tbFilterSkip.Enabled = true;
			tbFilterUpdateFC.Enabled = true;
			tbResetFilter.Enabled = true;
		}
		private void ParsingComplete(object sender, System.EventArgs e)
		{
			// The completion event can come from the parsing thread; Invoke runs the reset on the
			// UI thread and waits until it has finished.
			if (ParsingCancelButton.InvokeRequired)
			{
				ParsingCancelButton.Invoke(new MainWindow.ParsingCompleteInvoker(this.ParsingCompleteRealHandlerTry));
			}
			else
			{
				ParsingCompleteRealHandlerTry();
			}
		}

		private void menuStart_Click(object sender, System.EventArgs e)
		{
			// Also guards the F9 shortcut and toolbar button, which call this handler while
			// capture is already running.
			if (!menuStart.Enabled) return;
			menuStart.Enabled = false;
			tbRun.Enabled = false;
            menuReload.Enabled = false;
            tbReload.Enabled = false;
			// Clears the shown trace by installing a fresh wrapper before the new capture starts.
			menuClose_Click(sender, e);

			// Only the hardware start runs on this thread; parsing starts later in
			// HardwareStatusChangedHandler when the hardware reports the capture stopped.
			System.Threading.Thread analyzerThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
            analyzerThread.Name = "Run Button Thread";
			analyzerThread.Start();
		}

		private void Run()
		{
			try
			{
				// Runs on its own thread so a slow hardware start does not freeze the UI. On
				// failure the UI state is restored through ParsingComplete.
				Analyzer.Run(PortHandle);
			}
			catch (System.Runtime.InteropServices.COMException ex) 
			{
				// This HRESULT is the one reported as a missing software package for the
				// configured link width.
				if (ex.ErrorCode == unchecked((int)0x80040418))
				{
							System.Windows.Forms.MessageBox.Show(this,"ERROR: You do not have a valid software package to use the analyzer with the current settings. Please check that the configured link width matches your software package. See Capture/Hardware Setup/General for the available link widths.", "Invalid software package",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Error occured during Run() (Missing Analyzer SW package ?)\n","Error",
						System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
				}
			                                 
				// Only on failure; after a successful Run, Start stays disabled until the capture
				// stops and its parse completes.
				ParsingComplete(this, new System.EventArgs());
			}
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			// Dispose leaves the session, saves settings and closes the form.
			Dispose();
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFile = new OpenFileDialog();
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
			// CreateSubKey opens the existing key or creates it, so rk is never null for the
			// DataPath read and write below.
			rk = Registry.CurrentUser.CreateSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express");
			// The last used path is the starting folder; without one, the Samples folder next to
			// the executable is used.
			if (rk.GetValue("DataPath") != null)
				openFile.InitialDirectory = rk.GetValue("DataPath").ToString();
			else
				openFile.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath) + "\\Samples";
			openFile.AddExtension = true;
			openFile.CheckFileExists = true;
			openFile.DefaultExt = ".dat";
			openFile.Filter = "Protocol Data|*.dat";
			if (openFile.ShowDialog(Form.ActiveForm) == DialogResult.OK)
			{
				// The full path of the chosen file is stored under "DataPath".
				rk.SetValue("DataPath", Path.GetFullPath(openFile.FileName));
				// Load fills the current wrapper; the views are re-pointed at it first.
				foreach (AnalyzerControl b in analyzerControls)
				{
					b.SetWrapper(Wrapper);
				}
				Wrapper.Load(openFile.FileName);
			}
		}

		private void menuSave_Click(object sender, System.EventArgs e)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
			rk = Registry.CurrentUser.CreateSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express");
			SaveFileDialog saveFile = new SaveFileDialog();
			if (rk.GetValue("DataPath") != null)
				saveFile.InitialDirectory = rk.GetValue("DataPath").ToString();
			else
				saveFile.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath) + "\\Samples";
			saveFile.AddExtension = true;
			saveFile.DefaultExt = ".dat";
			saveFile.Filter="Protocol Data|*.dat";
			if (saveFile.ShowDialog(Form.ActiveForm) == DialogResult.OK)
			{
				rk.SetValue("DataPath", Path.GetFullPath(saveFile.FileName));
				// The range dialog is bounded by the first and last packet numbers of the trace.
				RangeChooser rc=new RangeChooser(Wrapper.GetFirstPacket(), Wrapper.GetLastPacket());
				if (rc.ShowDialog(this)==DialogResult.OK)
				{
					switch(rc.RangeType)
					{
						case (RangeSelection.All):
							// "All" means the unfiltered stream. The filtered view is pushed aside
							// for the save and popped afterward, but only when a filter is active,
							// so push and pop stay paired.
							if (Wrapper.GetAppliedFilterConditions().Length>0)
									Wrapper.PushFilteredStream();
							Wrapper.Save(saveFile.FileName, 0, Wrapper.NumberOfPackets(0));
							if (Wrapper.GetAppliedFilterConditions().Length>0)
								Wrapper.PopFilteredStream();
							break;
						// Displayed saves the current, possibly filtered, stream; Range converts
						// the chosen packet numbers to stream indices first.
						case (RangeSelection.Displayed):
							Wrapper.Save(saveFile.FileName, 0, Wrapper.NumberOfPackets(0));
							break;
						case (RangeSelection.Range):
							Wrapper.Save(saveFile.FileName, Wrapper.GetIndexForPacketNr(rc.FromPacket), Wrapper.GetIndexForPacketNr(rc.ToPacket));
							break;
					}
				}
			}
		}

		private void layerfield_ValueChanged(object sender, System.EventArgs e)
		{
			// Sends the current Layer to every view as a SetLayer event.
			foreach (AnalyzerControl b in analyzerControls)
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer, Layer));
		}

		private void menuColorChoose_Click(object sender, System.EventArgs e)
		{
			foreach (AnalyzerControl b in analyzerControls)
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ShowColorChooser,null));
		}

		private void menuTrigger_Click(object sender, System.EventArgs e)
		{
			// Only one trigger sequencer window exists at a time; its Closed handler clears the
			// field so the next click creates a new one.
			if (triggerSequencerWindow != null && triggerSequencerWindow.Visible)
			{
				triggerSequencerWindow.BringToFront();
			}
			else
			{
				AnalyzerCOMWrapper win7400 = null;
				// When offline the window is created with a null analyzer.
				if (Analyzer != null)
					win7400 = Analyzer;
                this.triggerSequencerWindow = new TriggerSequencerWindow(win7400, PortHandle);
                this.triggerSequencerWindow.Show();
                this.triggerSequencerWindow.Closed += new EventHandler(triggerSequencerWindow_Closed);
			}
		}

        private void triggerSequencerWindow_Closed(object sender, EventArgs e)
        {
            // Clearing the reference lets the next Trigger Setup click open a new window; the main
            // window is brought back to front.
            this.triggerSequencerWindow = null;
            this.BringToFront();
        }

		private void menuFilterField_Click(object sender, System.EventArgs e)
		{
			foreach (AnalyzerControl b in analyzerControls)
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ShowHideChooser, null));
		}

		private void SearchFirstHandler(object sender, SearchConditions[] search,SearchArgumentLink link)
		{
			// 0xfffffffe plus one wraps to uint.MaxValue... no: 0xfffffffe + 1 is 0xffffffff, so
			// the first search starts at index uint.MaxValue as passed by Search_Start; the search
			// then begins from the wrapped start the wrapper defines for that value.
			CurrentPacket=0xfffffffe;
			// Progress display, threading and the wait all happen in SearchNextHandler.
			SearchNextHandler(sender,search,link);
		}

		private void SearchNextHandler(object sender, SearchConditions[] search,SearchArgumentLink link)
		{
			// Stored so Find Next can repeat the same search later.
			LastSearchCond = search;
			LastSearchLink = link;
			ProgressWin=new ProgressForm(this,"Searching...",true,false);
			ProgressWin.CancelEvent += new EventHandler(SubThread_Cancel);
			ProgressWin.Show();
			Application.DoEvents();
			ProtocolWrapper.processFeedback del=new ProtocolWrapper.processFeedback(ProcessHandler);
			Wrapper.ProcessFeedback+=del;

			SubThread=new Thread(new ThreadStart(Search_Start));
			SubThread.Name = "Search Next Thread";
			SubThread.Start();
			// Spins until the worker thread has started, then pumps messages every 200 ms so the
			// progress form and its Cancel button stay responsive while this handler waits.
			while(SubThread.ThreadState == ThreadState.Unstarted){}
			while(SubThread.IsAlive)
			{
				Application.DoEvents();
				Thread.Sleep(200);
			}
			// The progress handler is removed and the form disposed once the thread has ended,
			// including after a cancel abort.
			Wrapper.ProcessFeedback-=del;
			ProgressWin.Dispose();
		}

		private void Search_Start()
		{
			// CurrentPacket is a uint, so 0xffffffff + 1 wraps to 0. After a "not found" result
			// the next search starts again at the first packet. The setter also refreshes the
			// marker menu entries for the new position.
			CurrentPacket=Wrapper.Search(CurrentPacket + 1, LastSearchCond, LastSearchLink, Layer);

			// 0xffffffff (uint.MaxValue) is the value Search returns when nothing matched.
			if (CurrentPacket!=0xffffffff)
			{
				foreach (AnalyzerControl b in analyzerControls)
				{
					// Views receive the packet number, not the stream index, so GetPacketNr
					// converts first.
					b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, Wrapper.GetPacketNr(CurrentPacket)));
					b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, new long[1]{Wrapper.GetPacketNr(CurrentPacket)}));
				}
			}
			else
			{
				// The message box is parented to the Find window while it is visible, so it shows
				// over that window.
				if (FindWin.Visible)
					System.Windows.Forms.MessageBox.Show(FindWin,"No more packets found matching search criterias","Not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				else System.Windows.Forms.MessageBox.Show(this,"No more packets found matching search criterias","Not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			}
		}

		private void menuFind_Click(object sender, System.EventArgs e)
		{
			// A closed Find window is disposed and replaced by a new one in search mode.
			if (FindWin == null || FindWin.IsDisposed) FindWin = new SearchWindow(false);
			// SetWrapper returning false means no data is available; the window is then hidden
			// again.
			if (FindWin.SetWrapper(Wrapper, Layer))
			{
				// Removing before adding leaves exactly one subscription of each handler, however
				// often Find is clicked, because delegates with the same target and method compare
				// equal.
				FindWin.SearchFirstEvent -= new SearchWindow.SearchEventHandler(SearchFirstHandler);
				FindWin.SearchNextEvent -= new SearchWindow.SearchEventHandler(SearchNextHandler);
				FindWin.SearchFirstEvent += new SearchWindow.SearchEventHandler(SearchFirstHandler);
				FindWin.SearchNextEvent += new SearchWindow.SearchEventHandler(SearchNextHandler);
				FindWin.Show();
				FindWin.BringToFront();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this,"ERROR: Filter and Search can only be used if data is available", "No data available");
				FindWin.Hide();
			}
		}

		private void menuColumnChoose_Click(object sender, System.EventArgs e)
		{
			AnalyzerEventHandler(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ShowColumnChooser, null));
		}

		/// <summary>
		/// Relays the event to every view except the sender; when the main window itself is the
		/// sender, all views receive it.
		/// </summary>
		private void AnalyzerEventHandler(object sender, AnalyzerControlEventArgs e)
		{
			foreach (AnalyzerControl b in analyzerControls)
				if (b!=sender)
					b.SendEvent(sender, e);

			switch (e.Type)
			{
        case AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr:
  				// The packet number from the event is converted to a stream index, and the setter
  				// refreshes the marker menu entries.
  				CurrentPacket = Wrapper.GetIndexForPacketNr((long)e.Arguments);
          break;
        case AnalyzerControlEventArgs.AnalyzerControlEventType.ConfigurationChanged:
          // Configuration changes are passed to the preferences window only while it is open.
          if (Preferences != null && !Preferences.IsDisposed)
            Preferences.SettingsChanged(e.Arguments.ToString());
          break;
			}
		}

		private void PrintPageEvent(object sender, PrintPageEventArgs e)
		{
			// Only the packet viewer prints; it draws inside the page margins and returns whether
			// more pages follow.
			e.HasMorePages = analyzerControls[0].Print(e.Graphics, e.MarginBounds.X, 
				e.MarginBounds.Y, e.MarginBounds.Width, e.MarginBounds.Height, 
				PrintDlg.PrintExpansionType);
		}

		private void menuPrint_Click(object sender, System.EventArgs e)
		{
			PrintDlg.Document = Document;
			// The dialog's packet range is bounded by the trace's first and last packet numbers.
			PrintDlg.MinPacket = Wrapper.GetFirstPacket();
			PrintDlg.MaxPacket = Wrapper.GetLastPacket();
			
			if (PrintDlg.ShowDialog(Form.ActiveForm) == 
				DialogResult.OK)
			{
				switch (PrintDlg.PrintRange)
				{
					case(RangeSelection.All):
						// Pushed here and popped in EndPrint, which checks the same range type;
						// the two must stay paired.
						Wrapper.PushFilteredStream();
						FirstPacketToPrint = 0;
						// With no packets, NumberOfPackets(0) - 1 wraps to uint.MaxValue because
						// the field is unsigned.
						LastPacketToPrint = Wrapper.NumberOfPackets(0)-1;
						break;
					case(RangeSelection.Displayed):
						FirstPacketToPrint = 0;
						LastPacketToPrint = Wrapper.NumberOfPackets(0)-1;
						break;
					case(RangeSelection.Range):
						FirstPacketToPrint = Wrapper.GetIndexForPacketNr(PrintDlg.FirstPacket);
						LastPacketToPrint = Wrapper.GetIndexForPacketNr(PrintDlg.LastPacket);
						break;
				}
				try
				{
					Document.Print();
					// When the Print() method is called, BeginPrint, PrintPage and EndPrint events in user code are respectively 
					// called in the middle of the Document.Print() statement because this overloaded version of Print() is synchronous,
					// meaning that code execution waits until the print operation has been completed before exiting the method.
				}
				catch (System.ComponentModel.Win32Exception)
				{
					// thrown if no printer installed
				}
			}
		}

		private void BeginPrint(object sender, PrintEventArgs e)
		{
			// Every view gets the range, though only the packet viewer prints pages.
			foreach (AnalyzerControl b in analyzerControls)
				b.SetPrintRange(FirstPacketToPrint, LastPacketToPrint);
		}

		private void EndPrint(object sender, PrintEventArgs e)
		{
			// Also runs after a preview of the All range, because the preview dialog raises the
			// document's print events too.
			if (PrintDlg.PrintRange == RangeSelection.All)
				Wrapper.PopFilteredStream();
		}

		private void menuPageSetup_Click(object sender, System.EventArgs e)
		{
			try
			{
				PageSetupDialog pageDialog = new PageSetupDialog();
				pageDialog.AllowMargins = true;
				pageDialog.AllowOrientation = true;
				pageDialog.AllowPaper = true;
				pageDialog.AllowPrinter = true;
				// The dialog edits PrintPageSetup, the object already set as the document's
				// default page settings.
				pageDialog.Document = Document;
				pageDialog.PageSettings = PrintPageSetup;
				pageDialog.ShowNetwork = true;
				pageDialog.ShowDialog(Form.ActiveForm);
			}
			catch (InvalidPrinterException ex)
			{
				System.Windows.Forms.MessageBox.Show(this,"Error:\n" + ex.Message, "Error while printing");
			}
		}

		private void menuPrintPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Uses the range last chosen in the print dialog; the preview dialog itself offers
				// no range choice.
				switch (PrintDlg.PrintRange)
				{
					case(RangeSelection.All):
						Wrapper.PushFilteredStream();
						FirstPacketToPrint = 0;
						LastPacketToPrint = Wrapper.NumberOfPackets(0)-1;
						break;
					case(RangeSelection.Displayed):
						FirstPacketToPrint = 0;
						LastPacketToPrint = Wrapper.NumberOfPackets(0)-1;
						break;
					case(RangeSelection.Range):
						FirstPacketToPrint = Wrapper.GetIndexForPacketNr(PrintDlg.FirstPacket);
						LastPacketToPrint = Wrapper.GetIndexForPacketNr(PrintDlg.LastPacket);
						break;
				}
				// The preview dialog renders the pages by raising the same BeginPrint, PrintPage
				// and EndPrint events as printing.
				PrintPreviewDialog printDialog = new PrintPreviewDialog();
				printDialog.Document = Document;
				printDialog.ShowDialog(Form.ActiveForm);
			}
			catch (InvalidPrinterException ex)
			{
				System.Windows.Forms.MessageBox.Show(this, "Error:\n" + ex.Message, "Error in creating print-preview");
			}
		}

		private void menuImport_Click(object sender, System.EventArgs e)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
			rk = Registry.CurrentUser.CreateSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express");
			OpenFileDialog openFile = new OpenFileDialog();
			if (rk.GetValue("DataPath") != null)
				openFile.InitialDirectory = rk.GetValue("DataPath").ToString();
			else
				openFile.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath) + "\\Samples";
			openFile.AddExtension = true;
			openFile.CheckFileExists = true;
			openFile.DefaultExt = ".txt";
			openFile.Filter = "ASCII Protocol Data|*.txt";
			openFile.Title = "Import";
			if (openFile.ShowDialog(Form.ActiveForm) == DialogResult.OK)
			{
				// The progress form appears before the wrapper is replaced and the import thread
				// starts.
				this.ProgressWin = new ProgressForm(this, "Importing protocol data", true, false);
				this.ProgressWin.CancelEvent += new System.EventHandler(this.SubThread_Cancel);
				this.ProgressWin.Show();
				Application.DoEvents();
				// Import replaces the wrapper and re-subscribes every handler. Every analyzer
				// control must be re-pointed at it before the import thread starts filling it.
				Wrapper = new ProtocolWrapper();
				Wrapper.MarkerChangedEvent += new ProtocolWrapper.MarkerChangedEventHandler(this.Wrapper_MarkerChangedEvent);
				Wrapper.StatisticDataChangedEvent += new ProtocolWrapper.StatisticDataChangedEventHandler(Wrapper_StatisticDataChangedEvent);
				Wrapper.FilteringCompleteEvent += new ProtocolWrapper.FilteringCompleteHandler(Wrapper_FilterChangedEvent);
				Wrapper.FilteringBeginEvent += new ProtocolWrapper.FilteringBeginEventHandler(Wrapper_FilteringBeginEvent);
				Wrapper.ParsingCompleteEvent += new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingComplete);
				foreach (AnalyzerControl b in analyzerControls)
				{
					b.SetWrapper(Wrapper);
				}
				ProtocolWrapper.processFeedback del = new ProtocolWrapper.processFeedback(this.ProcessHandler);
				Wrapper.ProcessFeedback += del;
				this.SubThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Import_Start));
				// SubParam is set before Start because Import_Start reads it on the new thread.
				this.SubParam = openFile.FileName;
				this.SubThread.Name = "Import protocol data thread";
				this.SubThread.Start();
				rk.SetValue("DataPath", Path.GetFullPath(openFile.FileName));
				// The same wait as in the other worker starters: spin until the thread runs, then
				// pump messages every 200 ms until it ends.
				while (this.SubThread.ThreadState == ThreadState.Unstarted)
				{
				}
				while (this.SubThread.IsAlive)
				{
					Application.DoEvents();
					Thread.Sleep(200);
				}
				Wrapper.ProcessFeedback -= del;
				ProgressWin.Dispose();
			}
		}

		private void SubThread_Cancel(object sender, System.EventArgs e)
		{
			// Cancel aborts whichever worker thread was started last, since all progress forms
			// share SubThread.
			SubThread.Abort();
		}

		private void Import_Start()
		{
			// Runs on the import thread and fills the wrapper created in menuImport_Click.
			Wrapper.Import((string) SubParam);
		}

		private void ProcessHandler(object sender, byte percent)
		{
			// Shared by search, import and export to move whichever progress form is current.
			ProgressWin.Value=percent;
		}

		private void menuExport_Click(object sender, System.EventArgs e)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express", true);
			rk = Registry.CurrentUser.CreateSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express");
			SaveFileDialog saveFile = new SaveFileDialog();
			if (rk.GetValue("DataPath") != null)
				saveFile.InitialDirectory = rk.GetValue("DataPath").ToString();
			else
				saveFile.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath) + "\\Samples";
			saveFile.AddExtension = true;
			saveFile.DefaultExt = ".txt";
			saveFile.Filter="ASCII Protocol Data|*.txt";
			saveFile.Title = "Export";
			if (saveFile.ShowDialog(Form.ActiveForm) == DialogResult.OK)
			{
				rk.SetValue("DataPath", Path.GetFullPath(saveFile.FileName));
				ProgressWin = new ProgressForm(this, "Exporting protocol data", true, false);
				ProtocolWrapper.processFeedback del=new ProtocolWrapper.processFeedback(ProcessHandler);
				Wrapper.ProcessFeedback+=del;
				ProgressWin.CancelEvent += new EventHandler(SubThread_Cancel);
				ProgressWin.Show();
				Application.DoEvents();
				// SubParam is set before Start, so Export_Start reads the chosen file name.
				SubThread=new Thread(new ThreadStart(Export_Start));
				SubParam = saveFile.FileName;
				SubThread.Name = "Export protocol data thread";
				SubThread.Start();
				while(SubThread.ThreadState == ThreadState.Unstarted){}
				while(SubThread.IsAlive)
				{
					Application.DoEvents();
					Thread.Sleep(200);
				}
				Wrapper.ProcessFeedback-=del;
				ProgressWin.Dispose();
			}
		}

		private void Export_Start()
		{
			// Runs on the export worker thread; the range dialog is shown on the UI thread, which
			// handles messages while the export runs.
			RangeChooser rc = null;
			DialogResult result = DialogResult.Cancel;
			Invoke((MethodInvoker)delegate
			{
				rc=new RangeChooser(Wrapper.GetFirstPacket(), Wrapper.GetLastPacket());
				result = rc.ShowDialog(this);
			});
			// On Cancel nothing is exported; the thread ends and the waiting handler closes the
			// progress form.
			if (result == DialogResult.OK)
			{
				switch(rc.RangeType)
				{
					case (RangeSelection.All):
						Wrapper.PushFilteredStream();
						Wrapper.Export(SubParam.ToString(), 0, Wrapper.NumberOfPackets(0));
						Wrapper.PopFilteredStream();
						break;
					case (RangeSelection.Displayed):
						Wrapper.Export(SubParam.ToString(), 0, Wrapper.NumberOfPackets(0));
						break;
					case (RangeSelection.Range):
						Wrapper.Export(SubParam.ToString(), Wrapper.GetIndexForPacketNr(rc.FromPacket), Wrapper.GetIndexForPacketNr(rc.ToPacket));
						break;
				}
			}
		}

		private void menuFilterCustom_Click(object sender, System.EventArgs e)
		{
			// The filter window is a SearchWindow in filter mode, reused until it is disposed.
			if (FilterWin == null || FilterWin.IsDisposed) FilterWin = new SearchWindow(true);
			if (FilterWin.SetWrapper(Wrapper, Layer))
			{
				FilterWin.Show();
				FilterWin.BringToFront();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this,"ERROR: Filter and Search can only be used if data is available", "No data available");
				FilterWin.Hide();
			}
		}

		private void menuResetFilter_Click(object sender, System.EventArgs e)
		{
			// Resets the filters for the current Layer; the wrapper's filtering events update the
			// menus afterwards.
			Wrapper.ResetFilter(Layer);
		}

		private void menuExpandAll_Click(object sender, System.EventArgs e)
		{
			// Routed through AnalyzerEventHandler with the window as sender, so every view
			// receives it.
			AnalyzerEventHandler(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.ExpandAll, null));
		}

		private void menuCollapseAll_Click(object sender, System.EventArgs e)
		{
			AnalyzerEventHandler(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.CollapseAll, null));
		}

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main(string[] Args)
		{
			// COM is initialised before any form or COM object is created.
			CreateCOMObjects.InitializeCOM();
			// STAThread sets the apartment before any form is created; setting it again on the
			// running thread throws under Mono.
			SplashScreen sp=null;
			sp = new SplashScreen();
			Assembly asm = Assembly.GetAssembly(typeof(MainWindow));
			// The splash image is read from an embedded resource; the stream must exist, or Bitmap
			// throws.
			Stream strm = asm.GetManifestResourceStream("Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.Images.E2960A_splash_screen.png");
			Bitmap bmp = new Bitmap(strm);
			sp.SetImage(bmp);
			sp.Show();
			Application.DoEvents();
			// Keeps the splash screen up for two seconds before the main window is built.
			Thread.Sleep(2000);

			// Registered before Application.Run, so unhandled exceptions on the UI thread go to
			// the exception dialog.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(MainWindow.Application_ThreadException);

			try
			{
                System.Threading.Thread.CurrentThread.Name = "Main-Thread";
                Application.DoEvents();
				// The window is built inside this try, so UserWillNetException from the
				// constructor is caught here and the program ends quietly.
				Application.Run(new MainWindow(Args, sp));
			}
			catch (UserWillNetException)
			{
			}
		}

		private void menuClose_Click(object sender, System.EventArgs e)
		{
			// Closing replaces the wrapper with an empty one; Start and Reload call this too, to
			// begin with an empty trace. Parsing events are not subscribed here; those callers add
			// them afterwards.
			Wrapper = new ProtocolWrapper();
			Wrapper.MarkerChangedEvent += new ProtocolWrapper.MarkerChangedEventHandler(this.Wrapper_MarkerChangedEvent);
			Wrapper.StatisticDataChangedEvent += new ProtocolWrapper.StatisticDataChangedEventHandler(Wrapper_StatisticDataChangedEvent);
			Wrapper.FilteringCompleteEvent += new ProtocolWrapper.FilteringCompleteHandler(Wrapper_FilterChangedEvent);
			Wrapper.FilteringBeginEvent += new ProtocolWrapper.FilteringBeginEventHandler(Wrapper_FilteringBeginEvent);

			foreach (AnalyzerControl b in analyzerControls)
			{
				b.SetWrapper(Wrapper);
			}
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			// Shown modally over the active form.
			new AboutBox().ShowDialog(Form.ActiveForm);
		}

		private void menuStop_Click(object sender, System.EventArgs e)
		{
			// Stop only asks the hardware to stop; parsing starts when the resulting IS_RUNNING
			// status event reaches HardwareStatusChangedHandler.
			if (menuStop.Enabled)
			{
                try
                {
                    Analyzer.Stop(PortHandle);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // When stopping fails, the controls are reset as after a parse.
                    this.ParsingCompleteRealHandlerTry();
                }
			}
		}

		private void menuReload_Click(object sender, System.EventArgs e)
		{
			// Reload parses the capture already in the hardware again, without a new run, into a
			// fresh wrapper.
			if (menuReload.Enabled)
			{
				menuStart.Enabled = false;
				tbRun.Enabled = false;
				menuReload.Enabled = false;
				tbReload.Enabled = false;
				menuClose_Click(sender, e);
				// The bar is reset to 0 here before the panel is shown.
				ParsingProgressBar.Value = 0;
				ParsingPanel.Visible = true;
				ParsingCancelButton.Pushed = true;
				Wrapper.ProcessFeedback += ParsingProgressFeedbackHandler;
				Wrapper.ParsingCompleteEvent += new ProtocolWrapper.ParsingCompleteEventHandler(this.ParsingComplete);

				foreach (AnalyzerControl c in analyzerControls)
				{
					c.SetWrapper(Wrapper);
				}
				ParserThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartParsing));
				ParserThread.Name = "Reload protocol data thread";
				ParserThread.Start();
			}
		}

		private void menuViewTrigger_Click(object sender, System.EventArgs e)
		{
			// Goto Trigger moves each view's cursor to packet number 0 and selects it. The number
			// is passed as 0L because AnalyzerEventHandler unboxes this event's argument with
			// (long), which a boxed int would not pass.
			foreach (AnalyzerControl b in analyzerControls)
			{
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, 0L));
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, new long[1]{0}));
			}
		}

		private void menuNextError_Click(object sender, System.EventArgs e)
		{
			// Error navigation is left to the views; each receives the same SearchNextError event.
			foreach (AnalyzerControl b in analyzerControls)
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SearchNextError,null));
		}

		private void menuPrevError_Click(object sender, System.EventArgs e)
		{
			foreach (AnalyzerControl b in analyzerControls)
				b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SearchPrevError,null));
		}

		private void menuGotoPacket_Click(object sender, System.EventArgs e)
		{
			// The dialog is bounded by the trace's packet numbers and starts at the current
			// packet's number.
			GotoPacketNrWindow gp=new GotoPacketNrWindow();
			gp.SetPacketRange(Wrapper.GetFirstPacket(), Wrapper.GetLastPacket());
			gp.PacketNr = Wrapper.GetPacketNr(CurrentPacket);
			if (gp.ShowDialog(Form.ActiveForm) == DialogResult.OK)
			{
				// One pair of event objects is built and sent to every view.
				AnalyzerControlEventArgs setCursorEvent = new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, gp.PacketNr);
				AnalyzerControlEventArgs selectPacketsEvent = new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, new long[]{gp.PacketNr});
				foreach (AnalyzerControl c in analyzerControls)
				{
					c.SendEvent(this, setCursorEvent);
					c.SendEvent(this, selectPacketsEvent);
				}
			}
		}

		private void ProgressHandler(object sender, byte percent)
		{
			// Used by the filter operations; does the same as ProcessHandler.
			ProgressWin.Value=percent;
		}

		private void menuZoom_Click(object sender, System.EventArgs e) // Copy of ZoomBox_SelectedIndexChanged but adapted for this new GUI
		{
  		Crownwood.DotNetMagic.Menus.MenuCommand mit = (Crownwood.DotNetMagic.Menus.MenuCommand)sender;

			// The zoom text must be numeric before "%"; "125%" gives 1.25.
			float f = float.Parse(Regex.Split(mit.Text, "%")[0]);
			f /= 100;
			foreach (AnalyzerControl c in analyzerControls)
				c.ScaleFactor = f;

			// Check marks compare by text, so only the clicked entry ends up checked, in the menu
			// and in the toolbar drop-down that shares these items.
			foreach (Crownwood.DotNetMagic.Menus.MenuCommand m in menuZoom.MenuCommands)
			{
				m.Checked = mit.Text == m.Text;
			}
			tbZoom.Text = mit.Text;
		}

		private void menuFindNext_Click(object sender, System.EventArgs e)
		{
			// Repeats the last search from the current packet; without a previous search the Find
			// window opens instead.
			if (LastSearchCond != null)
				SearchNextHandler(this, LastSearchCond, LastSearchLink);
			else
				menuFind_Click(sender, e);
		}

		private void menuFilterSkip_Click(object sender, System.EventArgs e)
		{
  			tbFilterSkip.Enabled = false;
  			tbFilterUpdateFC.Enabled = false;
				tbFilter.Enabled = false;
				menuFilter.Enabled = false;
				tbResetFilter.Enabled = false;

				menuResetFilter.Enabled = false;

				// The new negated condition is placed first and the already applied filters are
				// kept behind it, so filters accumulate. If no known value is named "Skip Ordered
				// Set", the condition keeps its default value.
				SearchConditions[] Con = new SearchConditions[Wrapper.GetAppliedFilterConditions().Length + 1];
				Con[0] = new SearchConditions();
				Con[0].FieldName = "Type";
				Con[0].Type = SearchType.Equal;
				ProtocolInterface.FieldInformation field=Wrapper.GetFieldType("Type", 0);

				// Without a "Type" field no filter runs, and the controls are simply enabled
				// again.
				if (field!=null)
				{
					foreach (ProtocolInterface.FieldInformation.KnownValueType knownValue in field.KnownValues)
					{
						if (knownValue.ToString()=="Skip Ordered Set")
						{
							Con[0].ValueID=knownValue.ID;
							Con[0].Value = Convert.ToUInt64(knownValue.Number);
						}
					}

					Con[0].Sign = 1;
					Con[0].Negate = true;
					// Existing conditions are copied after the new one, starting at index 1.
					Wrapper.GetAppliedFilterConditions().CopyTo(Con, 1);
				
					ProtocolWrapper.processFeedback proc = new ProtocolWrapper.processFeedback(ProgressHandler);
					Wrapper.ProcessFeedback += proc;
					ProgressWin = new ProgressForm(this, "Filtering SKIP Ordered sets", true, false);
					ProgressWin.CancelEvent += new EventHandler(SubThread_Cancel);
					ProgressWin.Show();			
					Application.DoEvents();
					SubThread = new Thread(new ThreadStart(Filter_Start));
					SubParam = Con;
					SubThread.Start();
					while(SubThread.ThreadState == ThreadState.Unstarted){}
					while(SubThread.IsAlive)
					{
						Application.DoEvents();
						Thread.Sleep(200);
					}
					Wrapper.ProcessFeedback -= proc;
					ProgressWin.Dispose();
				}
				tbFilterSkip.Enabled = true;
				tbFilterUpdateFC.Enabled = true;
				tbFilter.Enabled = true;
				menuFilter.Enabled = true;
				tbResetFilter.Enabled = true;
				menuResetFilter.Enabled = true;
		}

		private void menuFilterUpdateFC_Click(object sender, System.EventArgs e)
		{
				// Filter controls stay disabled until this filter pass has finished.
				tbFilterSkip.Enabled = false;
				tbFilterUpdateFC.Enabled = false;
				tbFilter.Enabled = false;
				menuFilter.Enabled = false;
				tbResetFilter.Enabled = false;

				menuResetFilter.Enabled = false;
				
				// Three negated conditions for the three UpdateFC kinds come first, followed by
				// the existing filters. A kind missing from the known values keeps its default
				// value.
				SearchConditions[] Con = new SearchConditions[Wrapper.GetAppliedFilterConditions().Length + 3];
				Con[0] = new SearchConditions();
				Con[0].FieldName = "Type";
				Con[0].Type = SearchType.Equal;
				Con[1] = new SearchConditions();
				Con[1].FieldName = "Type";
				Con[1].Type = SearchType.Equal;
				Con[2] = new SearchConditions();
				Con[2].FieldName = "Type";
				Con[2].Type = SearchType.Equal;

				ProtocolInterface.FieldInformation field=Wrapper.GetFieldType("Type", 0);

				if (field!=null)
				{
					foreach (ProtocolInterface.FieldInformation.KnownValueType knownValue in field.KnownValues)
					{
						switch (knownValue.ToString())
						{
							case "UpdateFC-P":
								Con[0].ValueID=knownValue.ID;
								Con[0].Value = Convert.ToUInt64(knownValue.Number);
								break;
							case "UpdateFC-NP":
								Con[1].ValueID=knownValue.ID;
								Con[1].Value = Convert.ToUInt64(knownValue.Number);
								break;
							case "UpdateFC-Cpl":
								Con[2].ValueID=knownValue.ID;
								Con[2].Value = Convert.ToUInt64(knownValue.Number);
								break;
						}
					}

					Con[0].Sign = 1;
					Con[1].Sign = 1;
					Con[2].Sign = 1;
					Con[0].Negate = true;
					Con[1].Negate = true;
					Con[2].Negate = true;
					// The applied conditions start at index 3, right after the three new ones.
					Wrapper.GetAppliedFilterConditions().CopyTo(Con, 3);

					ProtocolWrapper.processFeedback proc = new ProtocolWrapper.processFeedback(ProgressHandler);
					Wrapper.ProcessFeedback += proc;
					ProgressWin = new ProgressForm(this, "Filtering UpdateFC packets", true, false);
					ProgressWin.CancelEvent += new EventHandler(SubThread_Cancel);
					ProgressWin.Show();			
					Application.DoEvents();
					SubThread = new Thread(new ThreadStart(Filter_Start));
					SubParam = Con;
					SubThread.Start();
					while(SubThread.ThreadState == ThreadState.Unstarted){}
					while(SubThread.IsAlive)
					{
						Application.DoEvents();
						Thread.Sleep(200);
					}
					Wrapper.ProcessFeedback -= proc;
					ProgressWin.Dispose();
				}
				tbFilterSkip.Enabled = true;
				tbFilterUpdateFC.Enabled = true;
				tbFilter.Enabled = true;
				menuFilter.Enabled = true;
				tbResetFilter.Enabled = true;
				menuResetFilter.Enabled = true;
		}

		private void Filter_Start()
		{
			// Runs on SubThread and applies the condition array from SubParam to stream 0 at the
			// current Layer.
			Wrapper.SetFilter((SearchConditions[])SubParam, 0, Layer);
		}

		private void Filter_Restore()
		{
			// Runs on SubThread; with no packets, the message box is shown from that thread and no
			// restore happens.
			if (Wrapper.NumberOfPackets(0) > 0)
			{
				Wrapper.RestoreFilter();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this,"ERROR: Filter and Search can only be used if data is available", "No data available");
			}
		}

		private void ZoomBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The zoom text is fixed at "100%", so the range check here never fails.
			string s = "100%";
			try
			{
				float f = float.Parse(Regex.Split(s, "%")[0]);
				// The accepted range is 10..400 percent; anything else is reported as invalid.
				if (f < 10 || f > 400)
					throw new FormatException();
				f /= 100;
				foreach (AnalyzerControl c in analyzerControls)
					c.ScaleFactor = f;
				foreach (Crownwood.DotNetMagic.Menus.MenuCommand mit in menuZoom.MenuCommands)
				{
					mit.Checked = s == mit.Text;
				}
			}
			catch (FormatException)
			{
				System.Windows.Forms.MessageBox.Show(this, "Invalid value. Please enter a numeric value between 10 and 400%", "Invalid value");
			}
		}

		private void menuHelpTopics_Click(object sender, System.EventArgs e)
		{
			
			// Uses the help file, navigator and keyword attached to the form.
			Help.ShowHelp(this, helpProvider1.HelpNamespace, 
				helpProvider1.GetHelpNavigator(this), 
				helpProvider1.GetHelpKeyword(this));
		}

		private void menuHardwareSetup_Click(object sender, System.EventArgs e)
		{
			// One hardware setup window is reused until it is disposed; the menu is only enabled
			// while connected.
			if (HardwareSetup == null || HardwareSetup.IsDisposed) HardwareSetup = new HardwareSetupWindow(Analyzer, PortHandle);
			this.HardwareSetup.Show();
			this.HardwareSetup.BringToFront();
		}

		private void menuHardwareStatus_Click(object sender, System.EventArgs e)
		{
			// The checked state mirrors visibility through DockingView_VisibleChanged. The first
			// show adds the content floating if no saved layout placed it.
			if (menuHardwareStatus.Checked)
				dockingManager.HideContent(HardwareStat);
			else 
				if (HardwareStatInitialized) dockingManager.ShowContent(HardwareStat);
			else 
			{
				dockingManager.AddContentWithState(HardwareStat, Crownwood.DotNetMagic.Docking.State.Floating);
				HardwareStatInitialized = true;
			}
		}

		private void DockingView_VisibleChanged(Crownwood.DotNetMagic.Docking.Content sender, System.EventArgs e)
		{
			// Checked by reference; when offline HardwareStat is null, and only the other two
			// comparisons can match.
			if (sender == HardwareStat) menuHardwareStatus.Checked = HardwareStat.Visible;
			if (sender == TrafficOverview) menuViewTrafficOverview.Checked = TrafficOverview.Visible;
			if (sender == PacketDecodeView) menuViewPacketDecode.Checked = PacketDecodeView.Visible;
		}


		private void menuPreferences_Click(object sender, System.EventArgs e)
		{
			// The preferences window is created once per lifetime with the current wrapper and the
			// packet viewer, and reused until disposed.
			if (Preferences == null || Preferences.IsDisposed) Preferences = new PreferencesWindow(Wrapper, (PacketViewer)analyzerControls[0]);
			this.Preferences.Show();
		}

		private void menuViewTrafficOverview_Click(object sender, System.EventArgs e)
		{
			// The check mark, kept by DockingView_VisibleChanged, decides whether the click hides
			// or shows the view.
			if (menuViewTrafficOverview.Checked)
				dockingManager.HideContent(TrafficOverview);
			else
				dockingManager.ShowContent(TrafficOverview);
		}

		private void Wrapper_StatisticDataChangedEvent(object sender, System.EventArgs e)
		{
			//remove all filters from the menu, add them new since the filter list may have changed
			menuFilter.MenuCommands.Clear();
			tbFilter.MenuItems.Clear();
			// The four fixed entries are re-added in their designer order, to both the menu and
			// the toolbar drop-down.
			menuFilter.MenuCommands.Add(menuFilterCustom);
			tbFilter.MenuItems.Add(menuFilterCustom);
			menuFilter.MenuCommands.Add(menuRestoreFilter);
			tbFilter.MenuItems.Add(menuRestoreFilter);
			menuFilter.MenuCommands.Add(menuResetFilter);
			tbFilter.MenuItems.Add(menuResetFilter);
			menuFilter.MenuCommands.Add(menuFilterSeparator1);		
			tbFilter.MenuItems.Add(menuFilterSeparator1);

			// The statistics tree supplies one quick-filter entry per node that has conditions or
			// entries below it.
			ProtocolWrapper.StatisticStruct st=Wrapper.GetStatistics();

			if (st.Child!=null)
			{
				int i=0;

				ArrayList list = new ArrayList();
				foreach (ProtocolWrapper.StatisticStruct stt in st.Child)
				{
					InnerFilterTreeStruct temp = new InnerFilterTreeStruct();
					Crownwood.DotNetMagic.Menus.MenuCommand item = AddQuickFilter(stt, temp);
					if (item != null)
					{
						menuFilter.MenuCommands.Add(item);
						tbFilter.MenuItems.Add(item);
						list.Add(temp);
					}
					i++;
				}
				// Only top-level entries that produced a menu item are stored, keeping the tree
				// aligned with the menu.
				InnerFilterTree.Child = new InnerFilterTreeStruct[list.Count];
				list.CopyTo(InnerFilterTree.Child);
			}

		}

		/// <summary>
		/// Builds the menu item for one statistics node and fills the tree node "it" with the item,
		/// its conditions and its children, recursing into child nodes. Example: a node with two
		/// children, one without conditions or children, gets "All", a separator and one child
		/// item, and it.Child has length 1.
		/// </summary>
		private Crownwood.DotNetMagic.Menus.MenuCommand AddQuickFilter(ProtocolWrapper.StatisticStruct s, InnerFilterTreeStruct it)
		{
			Crownwood.DotNetMagic.Menus.MenuCommand i=new Crownwood.DotNetMagic.Menus.MenuCommand(s.Name, new EventHandler(this.menuQuickFilter_Click));
			it.Elem = i;
			it.Conds = s.FilterCond;
			i.Tag = it;
			if (s.Child!=null)
			{
				// A node with children gets an "All" entry first. It takes over Elem, so the
				// tree's checked state is tracked on "All" rather than on the submenu header.
				Crownwood.DotNetMagic.Menus.MenuCommand j=new Crownwood.DotNetMagic.Menus.MenuCommand("All", new EventHandler(this.menuQuickFilter_Click));
				j.Tag = it;
				// "All" is enabled only when the node has a non-zero count.
				j.Enabled = s.Val>0;
				it.Elem = j;
				i.MenuCommands.Add(j);
				i.MenuCommands.Add(new Crownwood.DotNetMagic.Menus.MenuCommand("-"));
				int m=0;

				ArrayList list = new ArrayList();
				foreach (ProtocolWrapper.StatisticStruct k in s.Child)
				{
					InnerFilterTreeStruct temp = new InnerFilterTreeStruct();
					Crownwood.DotNetMagic.Menus.MenuCommand item = AddQuickFilter(k, temp);
					if (item != null)
					{
						i.MenuCommands.Add(item);
						// Parent links are set only for children that produced a menu item, the
						// same ones stored in Child.
						temp.Parent = it;
						list.Add(temp);
					}
						
					m++;
				}
				it.Child = new InnerFilterTreeStruct[list.Count];
				list.CopyTo(it.Child);
			}
			// An entry is enabled only with a non-zero count and at least one condition of its
			// own.
			i.Enabled = s.Val>0 && s.FilterCond.Length>0;
			// Returns null, so no menu entry is created, for a node with neither its own
			// conditions nor any visible child.
			if ((it.Child == null || it.Child.Length == 0) && s.FilterCond.Length == 0)
				return null;
			else
				return i;
		}

		/// <summary>
		/// Toggles one quick filter: unchecking removes its conditions from the applied set,
		/// checking adds them after clearing related entries, and then the whole resulting set is
		/// applied on a worker thread. UncheckAllParents and UncheckAllClients call this handler
		/// with a null EventArgs.
		/// </summary>
		private void menuQuickFilter_Click(object sender, System.EventArgs e)
		{
			Crownwood.DotNetMagic.Menus.MenuCommand send=(Crownwood.DotNetMagic.Menus.MenuCommand)sender;
			// The conditions are read from the Tag before switching to "All"; both items share the
			// same tree node.
			ProtocolInterface.SearchConditions[] cond = ((InnerFilterTreeStruct)send.Tag).Conds;
			ArrayList c=new ArrayList();
			// Clicking a submenu header acts on its first entry, the "All" item.
			if (send.MenuCommands.Count>0) send = send.MenuCommands[0];
			if (send.Checked)
			{
				send.Checked = false;
	 
				c.AddRange(Wrapper.GetAppliedFilterConditions());
				// Removes each of this node's conditions once from the applied list. Duplicates in
				// the applied list stay after the first match.
				for (int i=0; i<cond.Length; ++i)
				{
					for (int j=0; j<c.Count; ++j)
						if (cond[i].CompareTo((SearchConditions)c[j]) == 0)
						{
							c.RemoveAt(j);
							break;
						}
				}

			}
			else
			{
				send.Checked = true;
				// Checking a node first clears checked descendants and ancestors, so overlapping
				// conditions are not applied twice. Each clear runs its own filter pass.
				UncheckAllClients((InnerFilterTreeStruct)(send.Tag));
				UncheckAllParents((InnerFilterTreeStruct)send.Tag);
				c.AddRange(Wrapper.GetAppliedFilterConditions());
				c.AddRange(cond);
			}
			// The new filter is the full applied set with this node's conditions removed or added.
			ProtocolInterface.SearchConditions[] use = new SearchConditions[c.Count];
			c.CopyTo(use);

			ProtocolWrapper.processFeedback proc = new ProtocolWrapper.processFeedback(ProgressHandler);
			Wrapper.ProcessFeedback += proc;
			// Nested clicks from UncheckAll* create progress forms here, so an existing one is
			// disposed first.
			if (ProgressWin != null && !ProgressWin.IsDisposed) ProgressWin.Dispose();
			ProgressWin = new ProgressForm(this, "Filtering packets", true, false);
			ProgressWin.CancelEvent += new EventHandler(SubThread_Cancel);
			ProgressWin.Show();
			Application.DoEvents();
			SubThread = new Thread(new ThreadStart(Filter_Start));
			SubParam = use;
			SubThread.Start();
			while(SubThread.ThreadState == ThreadState.Unstarted){}
			while(SubThread.IsAlive)
			{
				Application.DoEvents();
				Thread.Sleep(200);
			}
			Wrapper.ProcessFeedback -= proc;
			ProgressWin.Dispose();
		}

		private void UncheckAllParents(InnerFilterTreeStruct it)
		{
			// Walks from the node to the root and turns off each checked ancestor by calling the
			// click handler for it.
			if (it.Parent != null)
			{
				if (it.Parent.Elem.Checked)
				{
					menuQuickFilter_Click(it.Parent.Elem, null);
				}
				UncheckAllParents(it.Parent);
			}
		}

		private void UncheckAllClients(InnerFilterTreeStruct it)
		{
			// Walks all descendants depth first and turns off each checked one through the click
			// handler.
			if (it.Child != null)
			{
				foreach(InnerFilterTreeStruct itt in it.Child)
				{
					if (itt.Elem.Checked)
						menuQuickFilter_Click(itt.Elem, null);
					UncheckAllClients(itt);
				}
			}
		}

		private void Wrapper_FilterChangedEvent(object sender, ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link)
		{
			if (InnerFilterTree.Child != null)
			{
				// Menu check marks are rebuilt from the applied conditions only for AND-linked
				// filters; any other link clears them all.
				if (link == SearchArgumentLink.and)
				{
					foreach (InnerFilterTreeStruct itt in InnerFilterTree.Child)
					{
						CheckFilter(itt, cond);
					}
				}
				else
				{
					UncheckAllClients(InnerFilterTree);
				}
			}

			// Filter controls are usable only while the wrapper is neither parsing nor filtering.
			menuFilter.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbFilterSkip.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbFilterUpdateFC.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbFilter.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbResetFilter.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
		}

		private void CheckFilter(InnerFilterTreeStruct it, ProtocolInterface.SearchConditions[] cond)
		{
			// A node counts as active only when it has conditions and every one of them is among
			// the applied conditions; an empty set is never active.
			bool activated = it.Conds.Length > 0;
			for (int i = 0; i < it.Conds.Length && activated != false; i++)
			{
				bool match = false;
				// Example: a node with conditions {A, B} while {A, C} is applied finds no match
				// for B, so it stays unchecked.
				foreach (ProtocolInterface.SearchConditions sc in cond)
					if (sc.CompareTo(it.Conds[i]) == 0)
					{
						match = true;
						break;
					}
				activated &= match;
			}
			// The check mark is set for every node, so entries whose conditions are no longer
			// applied lose it.
			it.Elem.Checked = activated;
			if (it.Child != null)
			{
				foreach (InnerFilterTreeStruct itt in it.Child)
				{
					CheckFilter(itt, cond);
				}
			}
		}

		private void menuViewPacketDecode_Click(object sender, System.EventArgs e)
		{
			// The check mark decides whether the click hides or shows the packet decode view.
			if (menuViewPacketDecode.Checked)
				dockingManager.HideContent(PacketDecodeView);
			else
				dockingManager.ShowContent(PacketDecodeView);
		}

		private void menuHelpVersionInfo_Click(object sender, System.EventArgs e)
		{
			// Shows the versions detected by ConnectToSession; offline they remain "Unknown".
			new VersionInfoDialog(HelperFunctions.VersionGet(), HelperFunctions.ReleaseDateGet(), DetectedFrameworkVersion_Client, DetectedFrameworkVersion_Controller, DetectedFPGA0Version, DetectedFPGA1Version).ShowDialog(this);
		}

		private void Wrapper_FilteringBeginEvent(object sender, System.EventArgs e)
		{ // Update all filter menu items
			// Called as filtering starts, so the controls turn off while FilterInProgress is set.
			menuFilter.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbFilterSkip.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbFilterUpdateFC.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbFilter.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
			tbResetFilter.Enabled = !Wrapper.ParseInProgress && !Wrapper.FilterInProgress;
		}

		private void MainWindow_Resize(object sender, System.EventArgs e)
		{
			// The sizing grip is shown only when the window is not maximised.
			this.statusBar1.SizingGrip = (WindowState != FormWindowState.Maximized);
		}

		/// <summary>
		/// Lets the status handlers pass a panel and its new visibility to Invoke.
		/// </summary>
		private delegate void ShowHideDelegate(Crownwood.DotNetMagic.Controls.StatusPanel c, bool visible);

		private void ShowHideHandler(Crownwood.DotNetMagic.Controls.StatusPanel c, bool visible)
		{
			// Status panels are removed from this panel onward and re-added after the visibility
			// change, so the bar relays out the tail. Panels before the index keep their place.
			// The index must be valid; IndexOf returns -1 for a panel not in the bar, which would
			// make the array one longer than the panel count.
			int index = statusBar1.StatusPanels.IndexOf(c);
			// Example: with 8 panels and HardwareProgressPanel at index 2, the array takes 8 - 2 =
			// 6 panels, removed one by one from index 2.
			Crownwood.DotNetMagic.Controls.StatusPanel[] temp = new Crownwood.DotNetMagic.Controls.StatusPanel[(statusBar1.StatusPanels.Count - index)];
			for ( int i = 0; i < temp.Length; i++)
			{
				temp[i] = statusBar1.StatusPanels[index];
				statusBar1.StatusPanels.RemoveAt(index);
			}
			c.Visible = visible;
			statusBar1.StatusPanels.AddRange(temp);
		}

		private void menuNextMarker_Click(object sender, System.EventArgs e)
		{
			// uint.MaxValue signals that no marker lies after the current packet.
			uint start = Wrapper.MarkerSearchNext(CurrentPacket);
			if (start != uint.MaxValue)
			{
				foreach (AnalyzerControl b in analyzerControls)
				{
					b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, Wrapper.GetPacketNr(start)));
					b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, new long[1]{Wrapper.GetPacketNr(start)}));
				}
			}
			else 
				System.Windows.Forms.MessageBox.Show(this,"No next marker found","Unable to proceed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		private void menuPreviousMarker_Click(object sender, System.EventArgs e)
		{
			// uint.MaxValue signals that no marker lies before the current packet.
			uint start = Wrapper.MarkerSearchPrev(CurrentPacket);
			if (start != uint.MaxValue)
			{
				foreach (AnalyzerControl b in analyzerControls)
				{
					b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, Wrapper.GetPacketNr(start)));
					b.SendEvent(this,new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SelectPackets, new long[1]{Wrapper.GetPacketNr(start)}));
				}
			}
			else
				System.Windows.Forms.MessageBox.Show(this,"No previous marker found","Unable to proceed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		private void menuCopy_Click(object sender, System.EventArgs e)
		{
			// Copy puts the same export text on the clipboard that dragging from the packet viewer
			// offers; nothing is copied without a selection.
			string content = getPVContentForClipBoard();
			if (content != null)
				Clipboard.SetDataObject(content);
		}

		private void menuHelpSessionInfo_Click(object sender, System.EventArgs e)
		{
			string MessageText;
			// Only the session's first port, the one in PortHandle, is listed; the menu entry is
			// disabled when offline.
			MessageText = "Connected to server: " + Host + "\nSession-ID: " + SessionHandle + "\nUsed Ports:\n";
			AgtSession.IAgtPortSelector portSelector = CreateCOMObjects.GetPortSelector(Host, SessionHandle);
			int Slot, Port;
			portSelector.GetPortDetails(PortHandle, out Slot, out Port);
			MessageText += Slot + "/" + Port + " (id:" + PortHandle + ")\n";
			System.Windows.Forms.MessageBox.Show(this, MessageText, "Session Information");
		}

		private void menuSetMarker_Click(object sender, System.EventArgs e)
		{
			// Adds a global marker with the fixed label "M5" and places it at the current packet;
			// the MarkerChangedEvent that follows refreshes the marker menu entries.
			Wrapper.MarkerSetTimePosition(Wrapper.MarkerAdd(ProtocolWrapper.EAgtMarkerType.TYPE_GLOBAL, ProtocolWrapper.EAgtMarkerSubType.SUBTYPE_GENERAL, "M5"), CurrentPacket);
		}

		private void menuDeleteMarker_Click(object sender, System.EventArgs e)
		{
			// Deletes the marker found at the current packet; the menu entry is enabled only when
			// one exists there.
			Wrapper.MarkerDelete(Wrapper.MarkerGet(CurrentPacket));
		}

		private void menuMarkerProperties_Click(object sender, System.EventArgs e)
		{
			// Opened modally for the marker at the current packet.
			MarkerPropertiesDialog d = new MarkerPropertiesDialog(Wrapper, Wrapper.MarkerGet(CurrentPacket));
			d.ShowDialog();
		}

		private void Wrapper_MarkerChangedEvent(object sender, System.EventArgs e)
		{
			// Re-assigning through the setter refreshes the marker menu entries after markers
			// change.
			CurrentPacket = currentPacket;
		}

		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			try
			{
				// Cancel in the error dialog ends the process. If the dialog itself fails,
				// diagnostics are written to the console and the process is killed.
				if (new ExceptionDialog(e.Exception, DetectedFrameworkVersion_Controller, DetectedFrameworkVersion_Client, "0: "+DetectedFPGA0Version+", 1: "+DetectedFPGA1Version).ShowDialog(Form.ActiveForm)
					== DialogResult.Cancel)
					System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
			catch (System.Exception)
			{
				System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();

				Console.WriteLine ("Number of handles: " + currentProcess.HandleCount);
				Console.WriteLine ("Nonpaged system memory size: " + currentProcess.NonpagedSystemMemorySize);
				Console.WriteLine ("Paged memory size: " + currentProcess.PagedMemorySize);
				Console.WriteLine ("Paged system memory size: " + currentProcess.PagedSystemMemorySize);
				Console.WriteLine ("Peak paged memory size: " + currentProcess.PeakPagedMemorySize);
				Console.WriteLine ("Peak virtual memory size: " + currentProcess.PeakVirtualMemorySize);
				Console.WriteLine ("Peak working set: " + currentProcess.PeakWorkingSet);
				Console.WriteLine ("Private memory size: " + currentProcess.PrivateMemorySize);
				Console.WriteLine ("Virtual memory size: " + currentProcess.VirtualMemorySize);
				Console.WriteLine ("Working set: " + currentProcess.WorkingSet);
				Console.WriteLine (e.Exception.ToString());
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
		}

		private void menuRestoreFilter_Click(object sender, System.EventArgs e)
		{
  			// Same pattern as the quick filters: disable the filter controls, run Filter_Restore
  			// on SubThread behind a progress form, then enable the controls again.
  			tbFilterSkip.Enabled = false;
  			tbFilterUpdateFC.Enabled = false;
				tbFilter.Enabled = false;
				menuFilter.Enabled = false;
				tbResetFilter.Enabled = false;

				menuResetFilter.Enabled = false;

				ProtocolWrapper.processFeedback proc = new ProtocolWrapper.processFeedback(ProgressHandler);
				Wrapper.ProcessFeedback += proc;
				ProgressWin = new ProgressForm(this, "Restoring last filter", true, false);
				ProgressWin.CancelEvent += new EventHandler(SubThread_Cancel);
				ProgressWin.Show();
				Application.DoEvents();
				// Filter_Restore takes no argument, so SubParam is left as it is.
				SubThread = new Thread(new ThreadStart(this.Filter_Restore));
				SubThread.Start();
				while(SubThread.ThreadState == ThreadState.Unstarted){}
				while(SubThread.IsAlive)
				{
					Application.DoEvents();
					Thread.Sleep(200);
				}
				Wrapper.ProcessFeedback -= proc;
				ProgressWin.Dispose();
				tbFilterSkip.Enabled = true;
				tbFilterUpdateFC.Enabled = true;
				tbFilter.Enabled = true;
				menuFilter.Enabled = true;
				tbResetFilter.Enabled = true;
				menuResetFilter.Enabled = true;
		}

		private void menuSWPackage_Click(object sender, System.EventArgs e)
		{
			// Only offered while connected; the form gets the port and a control object from the
			// session.
			if (Analyzer != null)
			{
				SWPackageForm d = new SWPackageForm(PortHandle, CreateCOMObjects.GetControl(Host, SessionHandle), HelperFunctions.HelpNamespaceGet());
				d.Show();
			}
		}

		/// <summary>
		/// Mirrors the quick-filter menu. Elem is the item whose Checked state tracks the node,
		/// Conds the node's conditions, and Parent/Child the menu nesting.
		/// </summary>
		private class InnerFilterTreeStruct
		{
			public Crownwood.DotNetMagic.Menus.MenuCommand Elem;
			public ProtocolInterface.SearchConditions[] Conds;
			public MainWindow.InnerFilterTreeStruct Parent;
			public MainWindow.InnerFilterTreeStruct[] Child;
		}
	}
}

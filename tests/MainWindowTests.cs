using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Crownwood.DotNetMagic.Menus;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The main window started with /offline, its menu commands clicked as a user clicks them
/// (jobs without a modal file dialog), on a text trace imported through its own import thread.
/// </summary>
[Collection("Stored filter")]
public class MainWindowTests : IDisposable
{
	private MainWindow Window;

	public MainWindowTests()
	{
		ProtocolTestData.NewWrapper();	// points ProtocolDirectory at this checkout's plug-in
		Registry.CurrentUser.DeleteSubKeyTree(HelperFunctions.RegKeyName, false);	// a first start
		// Mono's file dialog falls back to the desktop folder when the program's Samples folder is
		// missing, and on a new home without one it stops at a message box the Import answer below
		// does not expect.
		Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
		Window = new MainWindow(new string[] { "/offline" }, new SplashScreen());
		Window.Show();
		Application.DoEvents();
	}

	public void Dispose()
	{
		if (!Window.IsDisposed)
			Window.Dispose();
	}

	private object Get(string name)
	{
		return typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window);
	}

	private MenuCommand Menu(string name)
	{
		return (MenuCommand)Get(name);
	}

	private uint CurrentPacket
	{
		get { return (uint)typeof(MainWindow).GetProperty("CurrentPacket", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window); }
	}

	private ProtocolWrapper Wrapper
	{
		get { return (ProtocolWrapper)Get("Wrapper"); }
	}

	/// <summary>
	/// Clicks a menu command; a modal dialog of type T it opens is answered with result.
	/// </summary>
	private T Click<T>(string menu, DialogResult result, Action<T> before = null) where T : Form
	{
		T seen = null;
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
				if (f is T && f.Visible)
					seen = (T)f;
			if (seen != null)
			{
				timer.Stop();
				if (before != null)
					before(seen);
				seen.DialogResult = result;
			}
		};
		timer.Start();
		Menu(menu).PerformClick();
		timer.Stop();
		Application.DoEvents();
		return seen;
	}

	/// <summary>
	/// File, Import: the file dialog gets the trace's name typed in and Open pressed.
	/// </summary>
	private void Import()
	{
		string file = Path.GetTempFileName() + ".txt";
		File.WriteAllText(file, ProtocolTestData.Trace);
		AnswerFileDialog("Import", file, "Open");
		Menu("menuImport").PerformClick();
		Application.DoEvents();
		File.Delete(file);
	}

	/// <summary>
	/// The next file dialog with this title gets the file name typed in and its button pressed.
	/// </summary>
	private void AnswerFileDialog(string title, string file, string button)
	{
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			Form dialog = null;
			foreach (Form f in Application.OpenForms)
				if (f.Text == title && f.Visible)
					dialog = f;
			if (dialog == null)
				return;
			timer.Stop();
			foreach (Control c in dialog.Controls)
				if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
					c.Text = file;
			Find<Button>(dialog, button).PerformClick();
		};
		timer.Start();
	}

	[Fact]
	public void ExportWritesAllPacketsAsText()
	{
		Import();
		string file = Path.GetTempFileName() + ".txt";
		AnswerFileDialog("Export", file, "Save");
		// the range dialog, shown while the export runs, is answered with All
		Assert.NotNull(Click<RangeChooser>("menuExport", DialogResult.OK));
		Assert.Equal(ProtocolTestData.Trace, File.ReadAllText(file));
		File.Delete(file);
	}

	private static T Find<T>(Control parent, string text) where T : Control
	{
		foreach (Control c in parent.Controls)
		{
			if (c is T && (text == null || c.Text.Contains(text)))
				return (T)c;
			T inner = Find<T>(c, text);
			if (inner != null)
				return inner;
		}
		return null;
	}

	[Fact]
	public void StartsOfflineWithListAndBothPanesShown()
	{
		Assert.True(Window.Visible);
		Assert.Equal("Offline", ((Control)Get("IsOnlinePanel")).Text);
		Assert.True(Menu("menuViewTrafficOverview").Checked);
		Assert.True(Menu("menuViewPacketDecode").Checked);
		Assert.False(Menu("menuStart").Enabled);
		// Mono gives a clicked scroll bar of the list the focus; the list's Focus() (on each click
		// in it) takes it back, so its KeyDown/KeyUp follow Shift and Ctrl
		Control list = ((AnalyzerControl[])Get("analyzerControls"))[0].GetControl();
		Find<HScrollBar>(list, null).Select();
		list.Focus();
		Assert.True(list.Focused);
	}

	[Fact]
	public void PanesHideAndShowWithTheirCheckMarks()
	{
		Menu("menuViewTrafficOverview").PerformClick();
		Assert.False(Menu("menuViewTrafficOverview").Checked);
		Menu("menuViewTrafficOverview").PerformClick();
		Assert.True(Menu("menuViewTrafficOverview").Checked);
		Menu("menuViewPacketDecode").PerformClick();
		Assert.False(Menu("menuViewPacketDecode").Checked);
	}

	[Fact]
	public void MarkersAreSetFoundAndDeleted()
	{
		Import();
		// the decode of the first packet was built on the UI thread, not the import thread
		Control tree = Find<Agilent.BRARENIA.ALDEREL.Components.TallalorTreeView>(((AnalyzerControl[])Get("analyzerControls"))[2].GetControl(), null);
		Assert.False(tree.InvokeRequired);
		Menu("menuTrigger").PerformClick();	// packet nr 0 is not in the trace: cursor stays
		Menu("menuZoom150").PerformClick();
		Assert.True(Menu("menuZoom150").Checked);
		Assert.False(Menu("menuZoom100").Checked);

		typeof(MainWindow).GetProperty("CurrentPacket", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Window, 2u);
		Assert.True(Menu("menuSetMarker").Enabled);
		Menu("menuSetMarker").PerformClick();
		Assert.NotEqual(-1, Wrapper.MarkerGet(2));
		typeof(MainWindow).GetProperty("CurrentPacket", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Window, 5u);
		Menu("menuPreviousMarker").PerformClick();
		Assert.Equal(2u, CurrentPacket);
		// Go to Packet No opens at the cursor's packet number (the trace's run from 100)
		Assert.Equal(102, Click<GotoPacketNrWindow>("menuPacketNo", DialogResult.Cancel).PacketNr);
		// a number past the last packet, then a cleared box, each confirmed before the box checks it
		Click<GotoPacketNrWindow>("menuPacketNo", DialogResult.OK, gp => Find<TextBox>(gp, null).Text = "900");
		Assert.Equal(6u, CurrentPacket);
		Click<GotoPacketNrWindow>("menuPacketNo", DialogResult.OK, gp => Find<TextBox>(gp, null).Text = "");
		Assert.Equal(6u, CurrentPacket);
		typeof(MainWindow).GetProperty("CurrentPacket", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Window, 2u);
		Assert.True(Menu("menuDeleteMarker").Enabled);
		Menu("menuDeleteMarker").PerformClick();
		Assert.Equal(-1, Wrapper.MarkerGet(2));
	}

	[Fact]
	public void FiltersTakeOutTheirPacketsAndResetBringsThemBack()
	{
		Import();
		int all = (int)Wrapper.NumberOfPackets(0);
		((Crownwood.DotNetMagic.Controls.Command.ButtonCommand)Get("tbFilterSkip")).PerformClick();
		Assert.Equal(all - 1, (int)Wrapper.NumberOfPackets(0));
		Menu("menuResetFilter").PerformClick();
		Assert.Equal(all, (int)Wrapper.NumberOfPackets(0));

		// quick filters from the statistics: each checked type is taken out, and they add up
		FindMenu(Menu("menuFilter"), "Ack").PerformClick();
		FindMenu(Menu("menuFilter"), "TS1").PerformClick();
		Assert.Equal(all - 2, (int)Wrapper.NumberOfPackets(0));
		Assert.True(FindMenu(Menu("menuFilter"), "Ack").Checked);
	}

	private static MenuCommand FindMenu(MenuCommand parent, string text)
	{
		foreach (MenuCommand c in parent.MenuCommands)
		{
			if (c.Text == text)
				return c;
			MenuCommand inner = FindMenu(c, text);
			if (inner != null)
				return inner;
		}
		return null;
	}

	[Fact]
	public void HelpDialogsShowAndClose()
	{
		Assert.NotNull(Click<VersionInfoDialog>("menuHelpVersionInfo", DialogResult.OK));
		Assert.NotNull(Click<AboutBox>("menuAbout", DialogResult.OK));
	}

	/// <summary>
	/// Online as the start goes (port chooser answered, package check passed through the
	/// controller stand-in's test switch), then Capture Start / Stop twice with packets put into
	/// the trace memory, Close and Reload: each parse lists the packets.
	/// </summary>
	[Fact]
	public void CaptureAndReloadListTheTraceMemory()
	{
		TaldeTec.AgtSessionManager manager = CreateCOMObjects.GetSessionManager("localhost");
		int session = manager.OpenSession("PCIEAnalyzer", TaldeTec.EAgtSessionMode.eAgtOpenNormal);
		lock (AgtComServers.ControllerServer.Lock)
			AgtComServers.ControllerServer.InstalledPackages.Add("1/0 E2961A");
		try
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is PortChooser && f.Visible)
					{
						timer.Stop();
						ListBox list = (ListBox)typeof(PortChooser).GetField("PortList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
						list.SelectedIndex = list.FindString("1/0");
						typeof(PortChooser).GetMethod("OkButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
						break;
					}
			};
			timer.Start();
			// started with "localhost <session>": the constructor goes online through ConnectToSession
			Window.Dispose();
			Window = new MainWindow(new string[] { "localhost", session.ToString() }, new SplashScreen());
			Window.Show();
			timer.Stop();
			Assert.Equal("Online", ((Control)Get("IsOnlinePanel")).Text);
			// a second GUI on the session is refused by the controller: that window opens offline
			MainWindow second = null;
			Assert.StartsWith("Unable to bind to session. The maximum", OnlineScreensTests.CloseMessageBox(() => second = new MainWindow(new string[] { "localhost", session.ToString() }, new SplashScreen())));
			Assert.Equal("Offline", ((Control)typeof(MainWindow).GetField("IsOnlinePanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(second)).Text);
			second.Dispose();
			int port = (int)Get("PortHandle");
			AgtComServers.PCIEAnalyzer module = ((AgtComServers.TestSession)CreateCOMObjects.ConnectSession("localhost", session)).Analyzer;

			for (int run = 0; run < 2; run++)
			{
				Menu("menuStart").PerformClick();
				WaitFor("menuStop");
				ComTests.AddTrace(module, port);
				Menu("menuStop").PerformClick();
				WaitFor("menuStart");
				AssertListed();
				Assert.Equal("C1: 7, C2: 0", ((Control)Get("CounterStatusPanel")).Text);
			}
			Menu("menuClose").PerformClick();
			Assert.Equal(0u, Wrapper.NumberOfPackets(0));
			Menu("menuReload").PerformClick();
			WaitFor("menuStart");
			AssertListed();
		}
		finally
		{
			lock (AgtComServers.ControllerServer.Lock)
				AgtComServers.ControllerServer.InstalledPackages.Clear();
			manager.CloseSession(session);
		}
	}

	private void WaitFor(string menu)
	{
		// messages handled as they come, as the program's own loop does while a parse runs
		for (int i = 0; i < 3000 && !Menu(menu).Enabled; i++)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(5);
		}
		Assert.True(Menu(menu).Enabled, menu);
	}

	private void AssertListed()
	{
		Assert.Equal((uint)ProtocolTestData.Types.Length, Wrapper.NumberOfPackets(0));
		for (uint i = 0; i < ProtocolTestData.Types.Length; i++)
			Assert.Equal(ProtocolTestData.Types[i], Wrapper.GetField(i, 0, "Type"));
		// the Packet Decode pane shows the cursor's row 0, decoded once the parse is done
		Assert.NotNull(Find<Control>(((AnalyzerControl[])Get("analyzerControls"))[2].GetControl(), ProtocolTestData.Types[0]));
	}

	[Fact]
	public void ExitSavesTheWindowSize()
	{
		Window.WindowState = FormWindowState.Normal;
		Window.Size = new System.Drawing.Size(700, 500);
		Menu("menuExit").PerformClick();
		RegistryKey key = Registry.CurrentUser.OpenSubKey(HelperFunctions.RegKeyName);
		Assert.Equal(700, (int)key.GetValue("Width"));
		Assert.Equal("False", key.GetValue("Maximized"));
		// the next start comes back at that size, not auto-scaled once more
		Window = new MainWindow(new string[] { "/offline" }, new SplashScreen());
		Window.Show();
		Application.DoEvents();
		Assert.Equal(700, Window.Width);
	}
}

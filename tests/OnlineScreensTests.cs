/*
 * Drives the online dialogs against the controller on localhost by building each form directly and
 * reaching into it through reflection: Get reads a private field, and Call invokes a private click
 * handler with the form as sender. CloseMessageBox wraps any call that may show a message box, so
 * the test closes that box instead of blocking, and gets its text to assert on. Each test that
 * opens a session closes it in a finally block, so ports added to it are released for the next
 * test. SetServer writes the server name into the program's registry key, which the connection
 * chooser reads and writes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The online screens on the stand-in controller (localhost), behind the software-package check:
/// connection chooser, port chooser, hardware setup, hardware status, software packages. They use
/// module 2 (ComTests uses module 1). The test collections run one after another
/// (xunit.runner.json): the chooser's new session raises the controller's GUI connection limit,
/// which ComTests counts on, and Mono's Windows Forms crashes now and then under parallel forms.
/// </summary>
public class OnlineScreensTests
{
	/// <summary>
	/// GetField and GetMethod return null for a name that is not a private instance member, and the
	/// next call then throws NullReferenceException.
	/// </summary>
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// The lookup uses the runtime type, and NonPublic lookups do not search private members of
	/// base classes, so the field must be declared on the form's own class.
	/// </summary>
	static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, Private).GetValue(o);
	}

	/// <summary>
	/// The handler runs as if raised by the form itself, with EventArgs.Empty. An exception it
	/// throws comes back wrapped in TargetInvocationException.
	/// </summary>
	static void Call(object o, string method)
	{
		o.GetType().GetMethod(method, Private).Invoke(o, new object[] { o, EventArgs.Empty });
	}

	/// <summary>Runs action; a message box it opens is closed, and its text returned ("" if none).</summary>
	internal static string CloseMessageBox(Action action)
	{
		// Stays "" when the action shows no message box, so callers can assert "" to mean the
		// action succeeded without a message.
		string text = "";
		// A Windows Forms timer ticks on the UI thread while messages are pumped, so it fires
		// inside the message box's own modal loop that the action enters.
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
				if (f.GetType().Name == "MessageBoxForm")
				{
					text = (string)f.GetType().GetField("msgbox_text", Private).GetValue(f);
					// Closing ends the box's modal loop and the action resumes. The timer keeps
					// running, so a second box shown by the same action is closed too, and text
					// then holds the last one.
					f.Close();
					return;
				}
		};
		timer.Start();
		// Disposing in finally stops the timer even when the action throws, so no later tick
		// closes a box shown by another test.
		try { action(); }
		finally { timer.Dispose(); }
		return text;
	}

	/// <summary>
	/// Each call opens a new normal-mode session, which the caller must close.
	/// </summary>
	static int OpenSession()
	{
		return CreateCOMObjects.GetSessionManager("localhost").OpenSession("PCIEAnalyzer", TaldeTec.EAgtSessionMode.eAgtOpenNormal);
	}

	static int[] SessionPorts(int session)
	{
		int count = 0;
		Array ports = null;
		CreateCOMObjects.GetSessionManager("localhost").ListSessionPorts(session, ref count, ref ports);
		// With no ports, the returned array may not be filled, so count decides, and an empty
		// session gives an empty array.
		return count == 0 ? new int[0] : (int[])ports;
	}

	static void SetServer(string server)
	{
		Registry.CurrentUser.CreateSubKey(HelperFunctions.RegKeyName).SetValue("Server", server);
	}

	[Fact]
	public void ConnectionChooserListsSessionsWithPortsAttachesAndStartsNew()
	{
		int session = OpenSession();
		int newSession = 0;
		try
		{
			// Module 2, port 0 joins the session. With session 5, the chooser lists it as "5(PCIE
			// Analyzer)(2/0)".
			int port = CreateCOMObjects.GetPortSelector("localhost", session).AddPort(2, 0);
			SetServer("localhost");
			using (ConnectionChooser chooser = new ConnectionChooser(ConnectionChooser.SESSION_REQUESTOR.PCIEAnalyzer))
			{
				ListBox list = Get<ListBox>(chooser, "SessionList");
				int index = list.Items.IndexOf(session + "(PCIE Analyzer)(2/0)");
				Assert.True(index >= 0);
				// A listed session makes the chooser start on Existing. The second chooser, with
				// no server name stored, starts on Offline.
				Assert.Equal(ConnectionChooser.OnlineTypes.Existing, chooser.OnlineType);
				list.SelectedIndex = index;
				Call(chooser, "StartButton_Click");
				Assert.Equal(DialogResult.OK, chooser.DialogResult);
				Assert.Equal(session, chooser.SessionNumber);
				Assert.Equal("localhost", chooser.ServerName);
			}

			// An empty server name asks localhost
			SetServer("");
			using (ConnectionChooser chooser = new ConnectionChooser(ConnectionChooser.SESSION_REQUESTOR.PCIEAnalyzer))
			{
				Assert.Equal(ConnectionChooser.OnlineTypes.Offline, chooser.OnlineType);
				Get<RadioButton>(chooser, "ConnectExisting").Checked = true;
				// "" means no message box appeared, so the list was fetched from localhost.
				Assert.Equal("", CloseMessageBox(() => Call(chooser, "GetSessionListButton_Click")));
				Assert.Equal("localhost", chooser.ServerName);
				Assert.Contains(session + "(PCIE Analyzer)(2/0)", Get<ListBox>(chooser, "SessionList").Items.Cast<object>());

				Get<RadioButton>(chooser, "ConnectNew").Checked = true;
				Call(chooser, "StartButton_Click");
				Assert.Equal(DialogResult.OK, chooser.DialogResult);
				Assert.Equal(ConnectionChooser.OnlineTypes.New, chooser.OnlineType);
				newSession = chooser.SessionNumber;
			}
			int count = 0;
			Array sessions = null;
			CreateCOMObjects.GetSessionManager("localhost").ListOpenSessionsByType("PCIEAnalyzer", ref count, ref sessions);
			Assert.Contains(newSession, (int[])sessions);
			Assert.NotEqual(session, newSession);
			// The chooser stored the server it used, localhost, in place of the empty name.
			Assert.Equal("localhost", Registry.CurrentUser.OpenSubKey(HelperFunctions.RegKeyName).GetValue("Server"));
		}
		finally
		{
			TaldeTec.AgtSessionManager manager = CreateCOMObjects.GetSessionManager("localhost");
			// Put back to 1 so that a later second GUI on one session is refused again.
			manager.SetMaxGuiConnections("PCIEAnalyzer", 1);
			manager.CloseSession(session);
			if (newSession != 0)
				manager.CloseSession(newSession);
		}
	}

	/// <summary>
	/// Without a controller to reach (no server DLL where activation looks), the session list
	/// ends in the chooser's own message; run in an application domain of its own.
	/// </summary>
	[Fact]
	public void ConnectionChooserAnswersAnUnreachableServer()
	{
		// A fresh folder for each run, so leftovers from an earlier run cannot supply the missing
		// DLL.
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-controller-" + Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(dir);
		string bin = System.IO.Path.GetDirectoryName(typeof(OnlineScreensTests).Assembly.Location);
		// Every file but AgtComServers.dll is copied, so activation in the new domain finds no
		// controller server.
		foreach (string file in System.IO.Directory.GetFiles(bin))
			if (System.IO.Path.GetFileName(file) != "AgtComServers.dll")
				System.IO.File.Copy(file, System.IO.Path.Combine(dir, System.IO.Path.GetFileName(file)));
		AppDomainSetup setup = new AppDomainSetup();
		setup.ApplicationBase = dir;
		// left loaded: unloading aborts the domain's timer thread, which Mono does not survive
		AppDomain domain = AppDomain.CreateDomain("no controller", null, setup);
		// UnreachableServer derives from MarshalByRefObject, so the call runs inside the new
		// domain and only the message string crosses back.
		UnreachableServer probe = (UnreachableServer)domain.CreateInstanceAndUnwrap(typeof(UnreachableServer).Assembly.FullName, typeof(UnreachableServer).FullName);
		Assert.Equal("Unable to connect to server. Please check server is running and platform-software is installed correctly.", probe.SessionListMessage("controller"));
		System.IO.Directory.Delete(dir, true);
	}

	/// <summary>
	/// Runs inside the domain without the server DLL. Its registry write still goes to the same
	/// user key as the other tests.
	/// </summary>
	public class UnreachableServer : MarshalByRefObject
	{
		public string SessionListMessage(string server)
		{
			SetServer("");
			using (ConnectionChooser chooser = new ConnectionChooser(ConnectionChooser.SESSION_REQUESTOR.PCIEAnalyzer))
			{
				// Set after construction, so the list request goes to this name.
				chooser.ServerName = server;
				return CloseMessageBox(() => Call(chooser, "GetSessionListButton_Click"));
			}
		}
	}

	[Fact]
	public void PortChooserAddsThePortTheSessionThenLists()
	{
		int session = OpenSession();
		int other = OpenSession();
		try
		{
			// The other session takes 2/1 first, so the chooser's request for it must be refused.
			CreateCOMObjects.GetPortSelector("localhost", other).AddPort(2, 1);
			using (PortChooser chooser = new PortChooser(null, "localhost", session))
			{
				ListBox list = Get<ListBox>(chooser, "PortList");
				// FindString matches the first item that starts with the text and returns -1 when
				// none does.
				list.SelectedIndex = list.FindString("2/1");
				// held by the other session: refused, the dialog stays open
				string message = CloseMessageBox(() => Call(chooser, "OkButton_Click"));
				Assert.Contains("2/1", message);
				Assert.Equal(DialogResult.None, chooser.DialogResult);
				// A refused port is not added to the session.
				Assert.Empty(SessionPorts(session));

				list.SelectedIndex = list.FindString("2/0");
				Call(chooser, "OkButton_Click");
				Assert.Equal(DialogResult.OK, chooser.DialogResult);
			}
			int[] ports = SessionPorts(session);
			Assert.Single(ports);
			int module, portNo;
			// Maps the port handle back to its module and port number.
			CreateCOMObjects.GetPortSelector("localhost", session).GetPortDetails(ports[0], out module, out portNo);
			Assert.Equal("2/0", module + "/" + portNo);
			// a port already in the session is not offered again
			using (PortChooser chooser = new PortChooser(null, "localhost", session))
				Assert.Equal(-1, Get<ListBox>(chooser, "PortList").FindString("2/0"));
		}
		finally
		{
			CreateCOMObjects.GetSessionManager("localhost").CloseSession(session);
			CreateCOMObjects.GetSessionManager("localhost").CloseSession(other);
		}
	}

	[Fact]
	public void HardwareSetupShowsTheModuleSettingsAndApplyWritesThem()
	{
		int session = OpenSession();
		try
		{
			int port = CreateCOMObjects.GetPortSelector("localhost", session).AddPort(2, 0);
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH, 0x404);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.POLARITY, 0x0102);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE, 0x001);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.AUTO_POLARITY_DETECT, 0x000);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.SPEC_REVISION, 1);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.DUT_CONNECTIVITY, 0);
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE, 1);
			// 2 * 1024 * 1024 = 2097152 bytes, which the dialog shows as "2 MB".
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH, 2 * 1024 * 1024);
			Registry.CurrentUser.CreateSubKey(HelperFunctions.RegKeyName);

			using (HardwareSetupWindow setup = new HardwareSetupWindow(analyzer, port))
			{
				Assert.True(Get<RadioButton>(setup, "Link4x").Checked);
				Assert.True(Get<RadioButton>(setup, "Link8x").Enabled);
				Assert.True(Get<RadioButton>(setup, "PolarityLane2InverseUp").Checked);
				Assert.True(Get<RadioButton>(setup, "PolarityLane1InverseDown").Checked);
				Assert.True(Get<RadioButton>(setup, "PolarityLane1NormalUp").Checked);
				Assert.True(Get<RadioButton>(setup, "DescramblerOnUp").Checked);
				Assert.True(Get<RadioButton>(setup, "DescramblerOffDown").Checked);
				Assert.False(Get<RadioButton>(setup, "DescramblerOn").Checked || Get<RadioButton>(setup, "DescramblerOff").Checked);
				Assert.Equal("2 MB", Get<ComboBox>(setup, "memDepthBox").SelectedItem);
				Assert.Equal(1, Get<ComboBox>(setup, "specRevBox").SelectedIndex);
				Assert.Equal("Bench", Get<ComboBox>(setup, "dutConnectivityBox").SelectedItem);
				Assert.True(Get<RadioButton>(setup, "ExternalClockButton").Checked);
				Assert.Equal("Standard", Get<ComboBox>(setup, "captureModeBox").SelectedItem);

				// the module's changes follow into the dialog
				analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH, 0x808);
				// Link width 0x808 selects Link8x, as 0x404 selected Link4x.
				Assert.True(Get<RadioButton>(setup, "Link8x").Checked);

				Get<RadioButton>(setup, "Link2x").Checked = true;
				Get<ComboBox>(setup, "memDepthBox").SelectedItem = "1 MB";
				Get<ComboBox>(setup, "captureModeBox").SelectedItem = "Fast Sync";
				Get<RadioButton>(setup, "DescramblerOnDown").Checked = true;
				// Writes link width 0x202 (2x), 1 MB depth and Fast Sync. Turning on the down
				// descrambler takes Scramble from 0x001 to 0x101.
				Call(setup, "Apply_Button_Click");
				// a module depth the list does not hold leaves none selected: Apply keeps the depth
				Get<ComboBox>(setup, "memDepthBox").SelectedIndex = -1;
				Call(setup, "Apply_Button_Click");

				List<string> changes = new List<string>();
				// Subscribed after both Apply calls, so only the receiver reset's change is
				// recorded. 257 is 0x101.
				analyzer.PropertyChanged += (p, prop, value) => changes.Add(prop + "=" + value);
				Call(setup, "ResetReceiver_Click");
				Assert.Equal(new[] { "RX_RESET=257" }, changes.ToArray());
			}
			Assert.Equal(0x202, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.LINKWIDTH));
			Assert.Equal(1024 * 1024, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.TRACEMEMORY_DEPTH));
			Assert.Equal(0x101, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.SCRAMBLE));
			Assert.Equal(0x0102, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.POLARITY));
			Assert.Equal(1, analyzer.PropertyGet(port, AnalyzerCOMWrapper.AnalyzerProperty.CLOCK_SOURCE));
			// Capture mode is checked through a probe board read, not through a property.
			Assert.Equal((int)AnalyzerCOMWrapper.CaptureMode.FastSync, analyzer.ProbeBoardRead(port, AnalyzerCOMWrapper.ProbeBoard.FAST_SYNC_MODE));

			// Apply also stores each setting under the HardwareSettings subkey. Fast Sync is
			// stored as CaptureMode 1.
			RegistryKey saved = Registry.CurrentUser.OpenSubKey(HelperFunctions.RegKeyName + "\\HardwareSettings");
			Assert.Equal(0x202, saved.GetValue("LinkWidth"));
			Assert.Equal(1024 * 1024, saved.GetValue("TracememoryDepth"));
			Assert.Equal(0x101, saved.GetValue("Scramble"));
			Assert.Equal(0x0102, saved.GetValue("Polarity"));
			Assert.Equal(1, saved.GetValue("SpecRevision"));
			Assert.Equal(0, saved.GetValue("DUTConnectivity"));
			Assert.Equal(1, saved.GetValue("CaptureMode"));
		}
		finally
		{
			CreateCOMObjects.GetSessionManager("localhost").CloseSession(session);
		}
	}

	[Fact]
	public void HardwareStatusFollowsRunAndStop()
	{
		int session = OpenSession();
		try
		{
			int port = CreateCOMObjects.GetPortSelector("localhost", session).AddPort(2, 1);
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			// Lane reversal 0x100 shows as On for the down direction and Off for the up direction.
			analyzer.PropertySet(port, AnalyzerCOMWrapper.AnalyzerProperty.LANE_REVERSAL, 0x100);
			using (HardwareStatusWindow status = new HardwareStatusWindow(analyzer, port))
			{
				Assert.Equal("Stopped", Get<Label>(status, "RunningValue").Text);
				Assert.Equal("x8", Get<Label>(status, "LinkWidthDown").Text);
				Assert.Equal("Off", Get<Label>(status, "LaneReversalUp").Text);
				Assert.Equal("On", Get<Label>(status, "LaneReversalDown").Text);
				// The label is checked right after Run, with no message pumping, so the window
				// updates during the call.
				analyzer.Run(port);
				Assert.Equal("Running", Get<Label>(status, "RunningValue").Text);
				analyzer.Stop(port);
				Assert.Equal("Stopped", Get<Label>(status, "RunningValue").Text);
			}
		}
		finally
		{
			CreateCOMObjects.GetSessionManager("localhost").CloseSession(session);
		}
	}

	[Fact]
	public void SoftwarePackagesAreListedAsNotInstalled()
	{
		int session = OpenSession();
		try
		{
			int port = CreateCOMObjects.GetPortSelector("localhost", session).AddPort(2, 0);
			using (SWPackageForm form = new SWPackageForm(port, CreateCOMObjects.GetControl("localhost", session), null))
			{
				List<string> rows = new List<string>();
				foreach (ListViewItem item in Get<ListView>(form, "PackageList").Items)
					rows.Add(item.Text + ": " + item.SubItems[1].Text);
				// Both packages are listed in this order, each marked Not installed.
				Assert.Equal(new[] { "E2961A: Not installed", "E2948A: Not installed" }, rows.ToArray());
			}
		}
		finally
		{
			CreateCOMObjects.GetSessionManager("localhost").CloseSession(session);
		}
	}
}

/*
 * Drives the trigger setup window and its dialogs in-process. Private handlers and fields are
 * reached by reflection, clicks run the _Click methods directly, and modal dialogs are answered by
 * a timer registered before the call that opens them. Sequences go in and out as .trg text in a
 * per-test temporary directory and are compared as strings. The online test applies sequences
 * through PCIEAnalyzerCOMWrapper on a session that ComTests opens.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Xunit;

// Windows Forms under Mono crashes when two test collections drive controls on two threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The trigger setup window as the user drives it: files in and out, the template wizard, the
/// state panels and their rows, the condition dialog, Apply to the analyzer.
/// </summary>
[Collection("TriggerWindow")]
public class TriggerSequencerTests : IDisposable
{
	/// <summary>
	/// Written as the editor saves it, with tabs and CRLF, so a load followed by a save reproduces
	/// these lines exactly. Read uses a dynamic pattern source and the Lane0Pattern flag. Protocol
	/// Error and True are used without being declared here.
	/// </summary>
	const string Sequence =
		"TSVersion = \"1.0\"\r\nDescription = \"Two states\"\r\n" +
		"CounterTerm \"Counter1\" { C1 >= 12; }\r\n" +
		"PatternTerm \"Write\" { \"BIN:0,11111011\" }\r\n" +
		"PatternTerm \"Read\" { DynamicPatternSource = \"Write\" Lane0Pattern \"BIN:1,1111101122\" }\r\n" +
		"DefaultAction = (StoreUpstream);\r\nTriggerPosition = 30;\r\n" +
		"State \"Start\"\r\n{\r\n" +
		"\tIF \"Write\" AND NOT \"Read\"\r\n\t\tTHEN (IncC1, StoreDownstream)\r\n\t\tGOTO \"Wait\"\r\n" +
		"\tELIF \"Counter1\" OR \"Protocol Error\"\r\n\t\tTHEN (Trigger)\r\n\t\tGOTO \"Start\"\r\n" +
		"\tELSE (DefaultAction)\r\n\t\tGOTO \"Start\"\r\n}\r\n" +
		"State \"Wait\" { IF \"True\" THEN () GOTO \"Start\" ELSE GOTO \"Wait\" }\r\n" +
		"ENTRY \"Start\"\r\n";

	/// <summary>
	/// xUnit builds a new instance for each test, so each test writes into its own directory.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "trgtest" + Guid.NewGuid().ToString("N"));

	public TriggerSequencerTests()
	{
		Directory.CreateDirectory(dir);
		// each window starts without the size and docking layout an earlier one stored
		Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(TriggerSequencerWindow.REGISTRY_KEY_NAME, false);
	}

	public void Dispose()
	{
		// The delete is recursive, so the .trg files saved during the test are removed along with
		// the directory.
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Finds the method by name among both public and non-public instance members. The inner
	/// exception is rethrown so that a failing handler reports its own exception rather than
	/// TargetInvocationException.
	/// </summary>
	static object Call(object o, string name, params object[] args)
	{
		try
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	/// <summary>The button's Click handler, as a click on it runs it.</summary>
	static void Click(object o, string button)
	{
		// Handlers are invoked with a null sender and EventArgs.Empty.
		Call(o, button + "_Click", null, EventArgs.Empty);
	}

	/// <summary>Runs act on the next form of type T that opens (a modal dialog), from its own message loop.</summary>
	static void WhenOpen<T>(Action<T> act) where T : Form
	{
		WhenOpen(f => f is T, f => act((T)f));
	}

	/// <summary>Runs act on the next message box (a form of Windows Forms' own) that opens.</summary>
	static void WhenMessageBox(Action<Form> act)
	{
		WhenOpen(f => f.GetType().Assembly == typeof(Form).Assembly, act);
	}

	/// <summary>
	/// Must be called before the call that shows the dialog, because ShowDialog blocks. The Windows
	/// Forms Timer ticks on the UI thread, so the dialog's own modal loop runs this check every 50
	/// ms. The timer is stopped and disposed before act runs, so act fires only once even if it
	/// pumps messages itself. If no form ever matches, the timer keeps polling.
	/// </summary>
	static void WhenOpen(Func<Form, bool> match, Action<Form> act)
	{
		Timer timer = new Timer();
		timer.Interval = 50;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f.Visible && match(f))
				{
					timer.Stop();
					timer.Dispose();
					act(f);
					return;
				}
			}
		};
		timer.Start();
	}

	/// <summary>Clicks the button with this text inside c, as the user does.</summary>
	static void Press(Control c, string text)
	{
		// Searches depth first and clicks every matching button, not just the first; a button's
		// own children are not searched.
		foreach (Control b in c.Controls)
		{
			if (b is Button && b.Text == text)
				((Button)b).PerformClick();
			else
				Press(b, text);
		}
	}

	string Write(string name, string text)
	{
		string path = Path.Combine(dir, name);
		File.WriteAllText(path, text);
		return path;
	}

	static TriggerSequencer Seq(TriggerSequencerWindow w)
	{
		return Field<TriggerSequencer>(w, "triggerSequencer");
	}

	string Save(TriggerSequencerWindow w, string name)
	{
		string path = Path.Combine(dir, name);
		// saveDataToFile is private; the file text is returned so that tests can compare whole
		// outputs.
		Call(w, "saveDataToFile", path);
		return File.ReadAllText(path);
	}

	/// <summary>An offline window on screen: rows write AND/OR only while their selector is visible.</summary>
	static TriggerSequencerWindow Shown()
	{
		TriggerSequencerWindow w = new TriggerSequencerWindow(null, -1);
		w.Show();
		return w;
	}

	static TriggerSequencerWindow Open(string path)
	{
		TriggerSequencerWindow w = Shown();
		Call(w, "loadDataFromFile", path);
		return w;
	}

	[Fact]
	public void TrgFileLoadsIntoTheWindowAndSavesBackToTheSameSequence()
	{
		using (TriggerSequencerWindow w = Open(Write("in.trg", Sequence)))
		{
			TriggerSequencer seq = Seq(w);
			Assert.Equal(new[] { "Start", "Wait" }, Array.ConvertAll(seq.AllStates, s => s.StateName));
			State start = seq.GetState("Start");
			Assert.Same(start, seq.EntryState);
			// ConditionText drops the quotes and ends with a space.
			Assert.Equal("IF Write AND NOT Read ", start.IfTransition.ConditionText());
			Assert.Equal("IncC1, StoreDownstream", start.IfTransition.ActionSequenceStrings());
			Assert.Same(seq.GetState("Wait"), start.IfTransition.TargetState);
			Transition elif = (Transition)Assert.Single(start.ElseIfTransitions);
			Assert.Equal("ELSE IF Counter1 OR Protocol Error ", elif.ConditionText());
			Assert.Equal("DefaultAction", start.ElseTransition.ActionSequenceStrings());
			Assert.Equal(12u, ((CounterTerm)seq.GetConditionTerm("Counter1")).Count);
			// The ELSE IF's first condition row also shows the counter's value, in its numeric
			// editor.
			object counterRow = Field<System.Collections.ArrayList>(elif, "_conditionList")[0];
			Assert.Equal(12u, Field<Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel>(counterRow, "nv_CounterValue").UInt32Value);
			PatternTerm read = (PatternTerm)seq.GetConditionTerm("Read");
			Assert.True(read.LaneZeroPattern);
			Assert.Same(seq.GetConditionTerm("Write"), read.DynamicPatternSource);
			Assert.Equal(ProtocolInterface.Direction.DIR_DOWNSTREAM, read.Direction);
			// The combo box shows the display text Store Upstream for the StoreUpstream token in
			// the file.
			Assert.Equal("Store Upstream", Field<ComboBox>(w, "cbDefaultAction").SelectedItem);
			Assert.Equal(30, Field<TrackBar>(w, "tbTriggerPosition").Value);
			// There is one setup panel per state.
			Assert.Equal(2, Field<Panel>(w, "pSequence").Controls.Count);
			Assert.False(seq.Changed);

			string saved = Save(w, "out.trg");
			Assert.Contains("\tIF \"Write\" AND NOT \"Read\"\r\n\t\tTHEN (IncC1, StoreDownstream)\r\n\t\tGOTO \"Wait\"\r\n", saved);
			Assert.Contains("PatternTerm \"Read\" { DynamicPatternSource = \"Write\" Lane0Pattern \"BIN:1,1111101122\"; }", saved);
			using (TriggerSequencerWindow w2 = Open(Path.Combine(dir, "out.trg")))
			{
				// A second save of the reloaded file must equal the first, so the output stays
				// stable across round trips.
				Assert.Equal(saved, Save(w2, "again.trg"));
				w2.Width = 900;
			}
			// File / New keeps the bar's trigger position, and the saved file says the same
			Call(w, "miNewFile_Click", null, EventArgs.Empty);
			Assert.Contains("TriggerPosition = " + Field<TrackBar>(w, "tbTriggerPosition").Value + ";", Save(w, "new.trg"));
			// w2 stored its size on closing: the next window opens at it, not auto-scaled once more
			using (TriggerSequencerWindow w3 = Shown())
				Assert.Equal(900, w3.Width);
		}
	}

	[Fact]
	public void TemplateFileRunsTheWizardAndItsValuesLandInTheTerms()
	{
		// Inserts two TemplateVariable lines after the description, one for each wizard page.
		string template = Sequence.Replace("Description = \"Two states\"\r\n",
			"Description = \"Count writes\"\r\nTemplateVariable { Counter \"Number of writes\" \"Counter1\"; }\r\n" +
			"TemplateVariable { PatternType \"Packet to look for\" \"Write\"; }\r\n");
		DefaultPatternTerms.PatternTermStorage preset = (DefaultPatternTerms.PatternTermStorage)DefaultPatternTerms.PatternTerms[3];
		string title = null;
		// Registered before Open, because loading the template shows the wizard modally and Open
		// returns only after Finish.
		WhenOpen<TriggerSequencerTemplateWizard>(wizard =>
		{
			title = wizard.Text;
			Crownwood.DotNetMagic.Controls.WizardControl control = Field<Crownwood.DotNetMagic.Controls.WizardControl>(wizard, "wizardControl");
			Assert.Equal(2, control.WizardPages.Count);
			// The page order follows the TemplateVariable lines: the counter first, then the
			// pattern type.
			Field<NumericUpDown>(control.WizardPages[0].Controls[0], "nudValue").Value = 77;
			Field<ComboBox>(control.WizardPages[1].Controls[0], "cobPacketType").SelectedItem = preset;
			Press(control, "Next >");
			Press(control, "Finish");
		});
		using (TriggerSequencerWindow w = Open(Write("template.trg", template)))
		{
			TriggerSequencer seq = Seq(w);
			Assert.NotNull(title);
			Assert.Equal(77u, ((CounterTerm)seq.GetConditionTerm("Counter1")).Count);
			Assert.Equal(preset.Data, ((PatternTerm)seq.GetConditionTerm("Write")).Data);
			string saved = Save(w, "filled.trg");
			Assert.Contains("CounterTerm \"Counter1\" { C1 >= 77; }", saved);
			// The filled-in sequence is saved as a plain one, without its template lines.
			Assert.DoesNotContain("TemplateVariable", saved);
		}

		// a count above the field's maximum is left as it is when the wizard finishes
		TriggerSequencer large = new TriggerSequencer();
		((CounterTerm)large.GetConditionTerm("Counter1")).Count = 100000;
		using (TriggerSequencerTemplateWizardCounterPanel panel = new TriggerSequencerTemplateWizardCounterPanel(new TriggerSequencerTreeParser.TemplateVariable("Counter", "Number of writes", "Counter1"), large))
			panel.ApplyValue();
		Assert.Equal(100000u, ((CounterTerm)large.GetConditionTerm("Counter1")).Count);
	}

	[Fact]
	public void EditingStatesRowsTargetsAndDefaultActionChangesTheSavedFile()
	{
		using (TriggerSequencerWindow w = Shown())
		{
			Call(w, "miNewFile_Click", null, EventArgs.Empty);
			TriggerSequencer seq = Seq(w);
			State first = seq.EntryState;
			StateSetupPanel panel = first.SetupPanel;
			// File / New leaves a single state, the entry state, and it cannot be removed.
			Assert.False(Field<Button>(panel, "buRemove").Enabled);

			// states 2..8 through the name dialog; the eighth disables Add
			for (int i = 2; i <= 8; i++)
			{
				// The dialog proposes State followed by the next count, for example State2 when
				// one state exists.
				WhenOpen<StateNameDialog>(d => { Assert.Equal("State" + (seq.AllStates.Length + 1), d.tbName.Text); Field<Button>(d, "buOK").PerformClick(); });
				Click(panel, "buAdd");
			}
			Assert.Equal(8, seq.AllStates.Length);
			// At eight states, Add is disabled on the new panel; after two removals, State6's Add
			// is enabled again.
			Assert.False(Field<Button>(seq.GetState("State8").SetupPanel, "buAdd").Enabled);
			Click(seq.GetState("State8").SetupPanel, "buRemove");
			Click(seq.GetState("State7").SetupPanel, "buRemove");
			Assert.Equal(6, seq.AllStates.Length);
			Assert.True(Field<Button>(seq.GetState("State6").SetupPanel, "buAdd").Enabled);

			// ELSE IF below IF; a condition row and an action row in it; GOTO State2
			Transition ifTransition = first.IfTransition;
			// The IF's Add inserts an ELSE IF. As the saved text shows, it starts with a True
			// condition row and a DefaultAction action row.
			Click(ifTransition, "buAdd");
			Transition elif = (Transition)Assert.Single(first.ElseIfTransitions);
			ConditionTermChooser row = (ConditionTermChooser)Field<System.Collections.ArrayList>(elif, "_conditionList")[0];
			Click(row, "buAdd");
			ConditionTermChooser row2 = (ConditionTermChooser)Field<System.Collections.ArrayList>(elif, "_conditionList")[1];
			// Index 1 selects OR, as the saved ELIF line shows.
			Field<ComboBox>(row2, "cbAndOr").SelectedIndex = 1;
			Field<CheckBox>(row2, "chNot").Checked = true;
			row2.Term = seq.GetConditionTerm("External Trigger In");
			ActionItemChooser action = (ActionItemChooser)Field<System.Collections.ArrayList>(elif, "_actionList")[0];
			Click(action, "buAdd");
			ActionItemChooser action2 = (ActionItemChooser)Field<System.Collections.ArrayList>(elif, "_actionList")[1];
			Field<ComboBox>(action2, "cbAction").SelectedItem = Transition.TriggerAction;
			Field<ComboBox>(elif, "cbStates").SelectedItem = seq.GetState("State2");
			Field<ComboBox>(w, "cbDefaultAction").SelectedItem = "Store Downstream";
			// The edits above set Changed.
			Assert.True(seq.Changed);

			// a predefined pattern is copied from the conditions tree into an editable one
			TreeView tree = Field<TreeView>(w, "tvConditions");
			// findNode is private; here it picks the predefined Memory Write pattern under TLP
			// Patterns.
			tree.SelectedNode = (TreeNode)Call(w, "findNode", tree.Nodes, "Memory Write");
			Assert.Equal("TLP Patterns", tree.SelectedNode.Parent.Text);
			Assert.Equal("Copy", Field<Button>(w, "buConditionsDelete_Copy").Text);
			Click(w, "buConditionsDelete_Copy");
			// The copy is named with a _2 suffix and can be edited and removed; only the copy is
			// written to the file.
			PatternTerm copy = (PatternTerm)seq.GetConditionTerm("Memory Write_2");
			Assert.True(copy.Editable && copy.Removable);

			string saved = Save(w, "edited.trg");
			Assert.Contains("PatternTerm \"Memory Write_2\" { \"BIN:2,", saved);
			Assert.DoesNotContain("PatternTerm \"Memory Write\"", saved);
			Assert.Contains("\tELIF \"True\" OR NOT \"External Trigger In\"\r\n\t\tTHEN (DefaultAction, Trigger)\r\n\t\tGOTO \"State2\"\r\n", saved);
			Assert.Contains("DefaultAction = (StoreDownstream);", saved);
			Assert.Contains("State \"State6\"", saved);
			Assert.DoesNotContain("State \"State7\"", saved);
			// Saving clears Changed.
			Assert.False(seq.Changed);

			// the row's Delete, then the ELSE IF's Delete take them out of the file again
			Click(row2, "buRemove");
			// With row2 gone, the ELIF keeps only its True condition.
			Assert.Contains("\tELIF \"True\"\r\n", Save(w, "edited2.trg"));
			Click(elif, "buRemove");
			// edited2.trg was saved before the ELSE IF was removed, and it still loads with six
			// states.
			using (TriggerSequencerWindow w2 = Open(Path.Combine(dir, "edited2.trg")))
			{
				Assert.Equal(6, Seq(w2).AllStates.Length);
			}
			Assert.DoesNotContain("ELIF", Save(w, "edited3.trg"));
		}
	}

	[Fact]
	public void OnlineApplySendsTheSequenceAndASequenceTheAnalyzerReportsIsLoaded()
	{
		int port;
		int session = ComTests.OpenSessionWithPort(1, out port);
		try
		{
			PCIEAnalyzerCOMWrapper analyzer = new PCIEAnalyzerCOMWrapper("localhost", session);
			// The sequence is set on the analyzer before the window opens, and the window reads it
			// from there.
			analyzer.TriggerSequencerSet(port, Sequence);
			using (TriggerSequencerWindow w = new TriggerSequencerWindow(analyzer, port))
			{
				w.Show();
				TriggerSequencer seq = Seq(w);
				Assert.Equal(2, seq.AllStates.Length);
				Assert.True(Field<Button>(w, "buOK").Enabled);
				// Apply is enabled only by a change, while OK is available at once.
				Assert.False(Field<Button>(w, "buApply").Enabled);

				Field<ComboBox>(w, "cbDefaultAction").SelectedItem = "Store Downstream";
				Assert.True(Field<Button>(w, "buApply").Enabled);
				Click(w, "buApply");
				Assert.Contains("DefaultAction = (StoreDownstream);", analyzer.TriggerSequencerGet(port));
				// A successful apply clears Changed, and the analyzer returns the new default
				// action.
				Assert.False(seq.Changed);

				// another client's sequence arrives through TriggerSequencerChanged
				analyzer.TriggerSequencerSet(port, Sequence.Replace("\"Wait\"", "\"Hold\""));
				// The window's sequence is replaced with no user action: Wait is gone and Hold is
				// there.
				Assert.NotNull(seq.GetState("Hold"));
				Assert.Null(seq.GetState("Wait"));

				// the module refuses a sequence while it runs: the user is told why
				analyzer.Run(port);
				string caption = null;
				// Registered before the click, since the error message box is modal.
				WhenMessageBox(f => { caption = f.Text; f.Close(); });
				Field<ComboBox>(w, "cbDefaultAction").SelectedItem = "Store Upstream, Store Downstream";
				Click(w, "buApply");
				Assert.Equal("Error applying Trigger Setup!", caption);
				// A refused apply leaves Changed set, so the edit is not lost.
				Assert.True(seq.Changed);
				analyzer.Stop(port);
			}
		}
		finally
		{
			// The session is closed even when an assertion fails.
			ComTests.CloseSession(session);
		}
	}

	[Fact]
	public void ConditionDialogAddsRenamesEditsAndRemovesAPatternAndSetsACounter()
	{
		TriggerSequencer seq = new TriggerSequencer();
		using (ConditionTermDialog d = seq.ConditionTermDialog)
		{
			d.Show();
			// The name dialog is modal, so its handler is set first; the new term, Ack, becomes
			// the dialog's current term.
			WhenOpen<ConditionTermNameDialog>(n => { n.tbName.Text = "Ack"; Field<Button>(n, "buOK").PerformClick(); });
			Assert.Equal(DialogResult.OK, d.showConditionTermNameDialog("Memory Write"));
			PatternTerm ack = (PatternTerm)seq.GetConditionTerm("Ack");
			Assert.Same(ack, d.CurrentTerm);
			Assert.True(Field<Button>(d, "buRemove").Enabled);

			// a name already taken is refused (with a message), the rest of the edit applies
			WhenOpen<ConditionTermNameDialog>(n => { n.tbName.Text = "Other"; Field<Button>(n, "buOK").PerformClick(); });
			// A second term, Other, is created so that its name can be tried as one already taken.
			d.showConditionTermNameDialog(null);
			d.CurrentTerm = ack;
			string message = null;
			WhenMessageBox(f => { message = f.Text; f.Close(); });
			// A taken name is refused with a message box and the term keeps its name; a free name
			// then renames the same object.
			Field<TextBox>(d, "tbConditionName").Text = "Other";
			Click(d, "buApply");
			Assert.Equal("Cannot change Condition Name!", message);
			Assert.Equal("Ack", ack.TermName);
			Field<TextBox>(d, "tbConditionName").Text = "Ack2";
			Click(d, "buApply");
			Assert.Same(ack, seq.GetConditionTerm("Ack2"));

			// the pattern edited in the packet editor lands in Data, direction included
			ProtocolWrapper wrapper = Field<ProtocolWrapper>(d, "currentWrapper");
			// currentWrapper backs the packet editor. Changing packet 0's direction there and
			// applying copies both the direction and the exported pattern into the term.
			wrapper.SetDirection(0, 0, ProtocolInterface.Direction.DIR_UPSTREAM);
			Click(d, "buApply");
			Assert.Equal(ProtocolInterface.Direction.DIR_UPSTREAM, ack.Direction);
			Assert.Equal(wrapper.ExportPatternTerm(0), ack.Data);

			// Counter2 exists in a new TriggerSequencer without being declared.
			d.CurrentTerm = seq.GetConditionTerm("Counter2");
			Field<Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel>(d, "nv_CounterValue").UInt32Value = 300;
			Click(d, "buApply");
			Assert.Equal(300u, ((CounterTerm)seq.GetConditionTerm("Counter2")).Count);

			d.CurrentTerm = ack;
			// Removing the current term leaves the other pattern in place, both in the sequence
			// and in its serialized text.
			Click(d, "buRemove");
			Assert.Null(seq.GetConditionTerm("Ack2"));
			Assert.NotNull(seq.GetConditionTerm("Other"));
			Assert.Contains("PatternTerm \"Other\"", seq.ToStringRepresentation());
		}
	}
}

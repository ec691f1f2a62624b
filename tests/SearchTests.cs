/*
 * Drives the Find and Filter dialogs (SearchWindow) through their private controls, read by
 * reflection, on the seven-packet trace from ProtocolTestData.Import. Finder joins the Find
 * dialog's SearchFirstEvent and SearchNextEvent to ProtocolWrapper.Search and keeps the last
 * result in CurrentPacket, so each click's answer can be read back. The filter test applies
 * conditions, reopens the dialog to check that it rebuilds its rows from the applied filter, then
 * resets and restores that filter on the wrapper.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Xunit;

// Find and filter through SearchWindow and its SearchConditionGroup rows, on a trace imported through the plug-in.
public class SearchTests
{
	/// <summary>
	/// Looks up a non-public instance field on the object's runtime type; a wrong name makes
	/// GetField return null and the call throw NullReferenceException.
	/// </summary>
	private static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>
	/// Conditions holds the dialog's rows in screen order, so index 0 is the top row and a row
	/// added with "+" sits after the one clicked.
	/// </summary>
	private static SearchConditionGroup Row(SearchWindow window, int i)
	{
		return (SearchConditionGroup)Get<ArrayList>(window, "Conditions")[i];
	}

	/// <summary>Sets a row as the user does: field, then the value typed or picked, and NOT.</summary>
	private static void SetRow(SearchConditionGroup row, string field, string value, bool not = false)
	{
		Get<ComboBox>(row, "FieldBox").SelectedItem = field;
		Get<ComboBox>(row, "ValueBox").Text = value;
		Get<CheckBox>(row, "NotBox").Checked = not;
	}

	private static void Click(object o, string button)
	{
		Get<Button>(o, button).PerformClick();
	}

	/// <summary>The Find dialog as the main window joins it (SearchFirstHandler, SearchNextHandler, Search_Start).</summary>
	private class Finder
	{
		public uint CurrentPacket;
		public readonly SearchWindow Window = new SearchWindow(false);

		public Finder(ProtocolWrapper wrapper)
		{
			Assert.True(Window.SetWrapper(wrapper, 0));
			Window.Show();	// buttons click only when shown
			// Search First sets CurrentPacket to 0xfffffffe so that Next searches from
			// uint.MaxValue; after a miss Search returns uint.MaxValue, and the + 1 in Next wraps
			// to 0 in unchecked arithmetic, so the next Find Next starts again at the first
			// packet.
			Window.SearchFirstEvent += delegate(object s, ProtocolInterface.SearchConditions[] c, ProtocolInterface.SearchArgumentLink l) { CurrentPacket = 0xfffffffe; Next(wrapper, c, l); };
			Window.SearchNextEvent += delegate(object s, ProtocolInterface.SearchConditions[] c, ProtocolInterface.SearchArgumentLink l) { Next(wrapper, c, l); };
		}

		private void Next(ProtocolWrapper wrapper, ProtocolInterface.SearchConditions[] c, ProtocolInterface.SearchArgumentLink l)
		{
			// Starting one past the last result keeps Find Next from returning the same packet
			// twice.
			CurrentPacket = wrapper.Search(CurrentPacket + 1, c, l, 0);
		}

		public uint Find(string button)
		{
			Click(Window, button);
			return CurrentPacket;
		}
	}

	[Fact]
	public void FindWithConditionsJoinedByAndOrNotAndFindNextPastTheLastMatch()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		Finder f = new Finder(w);
		SetRow(Row(f.Window, 0), "Type", "Ack");
		// Types[2] is "Ack", so the first match is index 2.
		Assert.Equal(2u, f.Find("Search_Button"));
		Assert.Equal(uint.MaxValue, f.Find("Next_Button"));	// past the last match
		Assert.Equal(2u, f.Find("Next_Button"));	// and round again from the start

		// With NOT, every packet but index 0 matches, and the first of them is index 1.
		SetRow(Row(f.Window, 0), "Type", "Memory Read 32b", true);	// NOT
		Assert.Equal(1u, f.Find("Search_Button"));

		Click(Row(f.Window, 0), "AddButton");	// "+" adds a row after it
		SetRow(Row(f.Window, 0), "Type", "UpdateFC-P");
		SetRow(Row(f.Window, 1), "Packet No", "104");
		Get<ComboBox>(f.Window, "linkBox").SelectedItem = "AND";
		// UpdateFC-P is index 3, whose packet number is 103, so AND with 104 matches nothing.
		Assert.Equal(uint.MaxValue, f.Find("Search_Button"));
		SetRow(Row(f.Window, 1), "Packet No", "103");
		Assert.Equal(3u, f.Find("Search_Button"));
		Get<ComboBox>(f.Window, "linkBox").SelectedItem = "OR";
		SetRow(Row(f.Window, 1), "Type", "Completion with data");
		// OR of UpdateFC-P and Completion with data matches indices 1 and 3, found in that order.
		Assert.Equal(1u, f.Find("Search_Button"));
		Assert.Equal(3u, f.Find("Next_Button"));

		Click(Row(f.Window, 1), "RemoveButton");
		Assert.Single(Get<ArrayList>(f.Window, "Conditions"));
		f.Window.Dispose();
		new SearchWindow(false).Dispose();	// closed before it got a trace
	}

	[Fact]
	public void ValueInTheWrongFormIsRefused()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		Finder f = new Finder(w);
		SearchConditionGroup row = Row(f.Window, 0);
		SetRow(row, "Packet No", "103");	// a decimal field
		Assert.Equal(3u, f.Find("Search_Button"));
		// "10A" is not a decimal number; the row keeps 103, as the next two asserts show.
		Get<ComboBox>(row, "ValueBox").Text = "10A";
		Assert.Equal(3u, f.Find("Search_Button"));	// still searches for 103
		Assert.Equal("103", Get<ComboBox>(row, "ValueBox").Text);
		f.Window.Dispose();
	}

	[Fact]
	public void FilterDialogAppliesShowsAgainResetsAndRestores()
	{
		ProtocolWrapper w = ProtocolTestData.Import();
		SearchWindow filter = new SearchWindow(true);
		Assert.True(filter.SetWrapper(w, 0));
		filter.Show();
		Click(Row(filter, 0), "AddButton");
		SetRow(Row(filter, 0), "Type", "Ack");
		SetRow(Row(filter, 1), "Type", "TS1");
		// Ack OR TS1 keeps indices 2 and 6, giving the filtered count of 2.
		Get<ComboBox>(filter, "linkBox").SelectedItem = "OR";
		Click(filter, "Next_Button");	// "Apply Filter"
		Assert.True(filter.IsDisposed);
		// the disposed dialog's progress handler is gone from the trace
		Assert.Null(typeof(ProtocolWrapper).GetField("ProcessFeedback", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w));
		Assert.Equal(2u, w.NumberOfPackets(0));
		Assert.Equal("Ack", w.GetField(0, 0, "Type"));
		Assert.Equal("TS1", w.GetField(1, 0, "Type"));

		SearchWindow again = new SearchWindow(true);	// reopened, as the main window does
		Assert.True(again.SetWrapper(w, 0));
		again.Show();
		ArrayList rows = Get<ArrayList>(again, "Conditions");
		Assert.Equal(2, rows.Count);
		Assert.Equal("Ack", Get<ComboBox>((SearchConditionGroup)rows[0], "ValueBox").Text);
		Assert.Equal(0, ((SearchConditionGroup)rows[1]).GetCondition().CompareTo(w.GetAppliedFilterConditions()[1]));
		Assert.Equal("OR", Get<ComboBox>(again, "linkBox").SelectedItem);
		again.Dispose();

		w.ResetFilter(0);
		Assert.Equal(7u, w.NumberOfPackets(0));
		// RestoreFilter brings back the stored conditions and their OR link after the reset.
		w.RestoreFilter();
		Assert.Equal(2u, w.NumberOfPackets(0));
		Assert.Equal(ProtocolInterface.SearchArgumentLink.or, w.GetAppliedFilterLink());
	}
}

/*
 * Two xUnit tests drive the DotNetMagic toolbar and docking classes inside a shown Form. The first
 * paints a toolbar so a drop-down command records where it is drawn. While the command is pressed,
 * a timer waits for the popup strip, records where it opened and clicks its second item. The
 * second test hooks one handler to both ContentHidden and ContentShown so two menu check marks
 * follow the contents' Visible. It checks the marks across hiding, showing, saving and reloading a
 * layout, and loading bad bytes.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Controls.Command;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Menus;
using Xunit;

// The toolbar drop-down and the docking calls the way MainWindow makes them, on the DotNetMagic stand-in.
public class CrownwoodTests
{
	[Fact]
	public void DropDownCommandOpensItsMenuUnderTheButtonAndRaisesTheChosenClick()
	{
		using (Form form = new Form())
		{
			ToolControl toolbar = new ToolControl();
			DropDownCommand zoom = new DropDownCommand(toolbar);
			zoom.Text = "100%";
			toolbar.Commands.AddRange(new CommandBase[] { new ButtonCommand(), new SeparatorCommand(), zoom });
			MenuCommand z50 = new MenuCommand("50%"), z200 = new MenuCommand("200%");
			object clicked = null;
			z200.Click += delegate(object sender, EventArgs e) { clicked = sender; };
			zoom.MenuItems.Add(z50);
			zoom.MenuItems.Add(z200);
			form.Controls.Add(toolbar);
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(10, 10);
			form.Show();
			toolbar.Refresh();	// paints the commands, so the drop-down knows where it is drawn

			// ScreenPosition is non-public, so it is read by reflection; a positive Left and
			// Height show that the Refresh paint set it.
			Rectangle drawn = (Rectangle)typeof(DropDownCommand).GetField("ScreenPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zoom);
			Assert.True(drawn.Left > 0 && drawn.Height > 0);
			PopupMenu popup = (PopupMenu)typeof(DropDownCommand).GetField("Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zoom);
			Point opened = Point.Empty;
			// Ticks run while zoom.Pressed below is handling messages; each tick returns until the
			// popup's strip exists and is visible.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				ContextMenuStrip strip = (ContextMenuStrip)typeof(PopupMenu).GetField("strip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
				if (strip == null || !strip.Visible)
					return;
				// Stopping first keeps a later tick from clicking a second time.
				timer.Stop();
				opened = strip.Location;
				// Items[1] is z200, the second item added, so its Click handler sets clicked to
				// z200.
				strip.Items[1].PerformClick();
			};
			timer.Start();
			zoom.Pressed();	// what the toolbar calls on a click
			timer.Dispose();

			Assert.Same(z200, clicked);
			// The menu must open at the drawn rectangle's bottom-left corner in screen
			// coordinates, just under the button.
			Assert.Equal(toolbar.PointToScreen(new Point(drawn.Left, drawn.Bottom)), opened);
		}
	}

	[Fact]
	public void HidingAndShowingContentsRaiseTheEventsTheViewMenuChecksFollow()
	{
		using (Form form = new Form())
		{
			Panel panel1 = new Panel { Dock = DockStyle.Fill };
			ToolControl toolControl1 = new ToolControl();
			form.ClientSize = new Size(800, 600);
			form.Controls.Add(panel1);
			form.Controls.Add(toolControl1);
			DockingManager dockingManager = new DockingManager(form, Crownwood.DotNetMagic.Common.VisualStyle.IDE);
			dockingManager.OuterControl = toolControl1;
			dockingManager.InnerControl = panel1;
			MenuCommand menuViewTrafficOverview = new MenuCommand("Traffic Overview"), menuViewPacketDecode = new MenuCommand("Packet Decode");
			Content trafficOverview = new Content(dockingManager, new TreeView(), "Traffic Overview");
			Content packetDecodeView = new Content(dockingManager, new TreeView(), "Packet Decode");
			// One handler serves both events: sender picks the check mark, and the mark copies
			// Visible rather than the event kind.
			Crownwood.DotNetMagic.Docking.DockingManager.ContentHandler visibleChanged = delegate(Content sender, EventArgs e)
			{
				// as MainWindow.DockingView_VisibleChanged
				if (sender == trafficOverview) menuViewTrafficOverview.Checked = trafficOverview.Visible;
				if (sender == packetDecodeView) menuViewPacketDecode.Checked = packetDecodeView.Visible;
			};
			dockingManager.ContentHidden += visibleChanged;
			dockingManager.ContentShown += visibleChanged;
			trafficOverview.DisplaySize = packetDecodeView.DisplaySize = new Size(350, 200);
			dockingManager.Contents.Add(trafficOverview);
			dockingManager.Contents.Add(packetDecodeView);
			dockingManager.AddContentWithState(packetDecodeView, Crownwood.DotNetMagic.Docking.State.DockLeft);
			dockingManager.AddContentWithState(trafficOverview, Crownwood.DotNetMagic.Docking.State.DockLeft);
			form.Show();
			Assert.True(menuViewTrafficOverview.Checked && menuViewPacketDecode.Checked);
			// Parent.Parent is the docking zone around the content's control; its width of 350
			// comes from DisplaySize.
			Control zone = trafficOverview.Control.Parent.Parent;
			Assert.True(zone.Left == 0 && zone.Width == 350 && panel1.Left >= 350 && zone.Top == toolControl1.Bottom);	// left of the inner panel, under the toolbar

			dockingManager.HideContent(trafficOverview);	// menuViewTrafficOverview_Click while checked
			Assert.False(menuViewTrafficOverview.Checked);
			// The saved layout has trafficOverview hidden, so loading it later hides that content
			// again and clears its check.
			byte[] saved = dockingManager.SaveConfigToArray();
			dockingManager.ShowContent(trafficOverview);
			Assert.True(menuViewTrafficOverview.Checked);

			dockingManager.LoadConfigFromArray(saved);	// the saved layout had it hidden
			Assert.False(menuViewTrafficOverview.Checked);
			Assert.True(menuViewPacketDecode.Checked);
			// Bytes that are no valid layout must throw, and the check marks keep the state from
			// the last good load.
			Assert.ThrowsAny<Exception>(() => dockingManager.LoadConfigFromArray(new byte[] { 1, 2, 3 }));
			Assert.False(menuViewTrafficOverview.Checked);
		}
	}
}

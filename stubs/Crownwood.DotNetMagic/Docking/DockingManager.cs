// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>
	/// Places Contents of a host form in panes docked at its edges (between OuterControl and
	/// InnerControl) or in floating windows, shows and hides them, and saves/restores the layout.
	/// </summary>
	public class DockingManager
	{
		public delegate void ContentHandler(Content c, EventArgs e);

		/// <summary>
		/// The layout is tab-separated text under this header here, whereas the library saves XML,
		/// so arrays saved by one do not load in the other.
		/// </summary>
		private const string ConfigHeader = "DockingLayout 1";

		private readonly ContainerControl host;
		/// <summary>
		/// Kept only: this stub draws every style the same way, while the library draws panes
		/// according to the VisualStyle.
		/// </summary>
		private readonly VisualStyle style;
		private readonly ContentCollection contents = new ContentCollection();
		private readonly Dictionary<State, Zone> zones = new Dictionary<State, Zone>();
		private readonly Dictionary<Content, Form> floatingForms = new Dictionary<Content, Form>();
		private Control outerControl;
		private Control innerControl;

		public event ContentHandler ContentShown;
		public event ContentHandler ContentHidden;

		public DockingManager(ContainerControl host, VisualStyle style)
		{
			this.host = host;
			this.style = style;
		}

		public Control OuterControl
		{
			get { return outerControl; }
			set { outerControl = value; }
		}

		public Control InnerControl
		{
			get { return innerControl; }
			set { innerControl = value; }
		}

		public ContentCollection Contents
		{
			get { return contents; }
		}

		public WindowContent AddContentWithState(Content c, State state)
		{
			if (state == State.Floating)
				return Place(c, state, null, -1);
			return Place(c, state, GetZone(state), -1);
		}

		public WindowContent AddContentToZone(Content c, Zone zone, int index)
		{
			if (zone == null)
				return Place(c, State.Floating, null, -1);
			return Place(c, zone.State, zone, index);
		}

		public void ShowContent(Content c)
		{
			if (c.visible)
				return;
			if (c.window == null || (c.state != State.Floating && c.window.zone == null))
			{
				AddContentWithState(c, c.hasState ? c.state : State.Floating);
				return;
			}
			c.visible = true;
			if (c.state == State.Floating)
				FloatingForm(c).Show();
			else if (c.window.zone != null)
				c.window.zone.Relayout();
			OnContentShown(c);
		}

		public void HideContent(Content c)
		{
			if (!c.visible)
				return;
			c.visible = false;
			Form form;
			if (floatingForms.TryGetValue(c, out form) && form.Visible)
			{
				c.floatingLocation = form.Location;
				c.FloatingSize = form.Size;
				form.Hide();
			}
			if (c.window != null && c.window.zone != null)
				c.window.zone.Relayout();
			OnContentHidden(c);
		}

		/// <summary>The layout (per content: place, visibility, sizes) as bytes; never null.</summary>
		public byte[] SaveConfigToArray()
		{
			StringBuilder text = new StringBuilder(ConfigHeader + "\n");
			try
			{
				List<Content> ordered = new List<Content>();
				foreach (Zone zone in zones.Values)
					foreach (WindowContent window in zone.Windows)
						ordered.Add(window.Content);
				foreach (Content c in contents)
					if (!ordered.Contains(c))
						ordered.Add(c);
				foreach (Content c in ordered)
				{
					if (!c.hasState)
						continue;
					Form form;
					if (c.visible && floatingForms.TryGetValue(c, out form) && !form.IsDisposed && form.Visible)
					{
						c.floatingLocation = form.Location;
						c.FloatingSize = form.Size;
					}
					Size display = c.DisplaySize;
					if (c.window != null && c.window.zone != null && !c.window.zone.IsDisposed && c.window.zone.Visible)
						display = c.window.zone.Size;
					text.Append(string.Join("\t", new string[] {
						c.Title.Replace('\t', ' ').Replace('\n', ' '), c.state.ToString(), c.visible ? "1" : "0",
						Num(display.Width), Num(display.Height),
						Num(c.floatingLocation.X), Num(c.floatingLocation.Y), Num(c.FloatingSize.Width), Num(c.FloatingSize.Height) }));
					text.Append('\n');
				}
			}
			catch (Exception)
			{
				// a layout read while the host is being torn down keeps the contents read so far
			}
			return Encoding.UTF8.GetBytes(text.ToString());
		}

		/// <summary>
		/// Restores a layout saved by SaveConfigToArray, by content title; unknown titles are
		/// skipped. Data of another form throws before anything is changed.
		/// </summary>
		public void LoadConfigFromArray(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			string[] lines = Encoding.UTF8.GetString(data).Split('\n');
			if (lines.Length == 0 || lines[0] != ConfigHeader)
				throw new InvalidDataException("not a docking layout");
			List<KeyValuePair<Content, string[]>> entries = new List<KeyValuePair<Content, string[]>>();
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
					continue;
				string[] fields = lines[i].Split('\t');
				if (fields.Length != 9)
					throw new InvalidDataException("bad docking layout line " + i);
				Enum.Parse(typeof(State), fields[1]);
				for (int f = 3; f < 9; f++)
					int.Parse(fields[f], CultureInfo.InvariantCulture);
				Content c = FindByTitle(fields[0]);
				if (c != null)
					entries.Add(new KeyValuePair<Content, string[]>(c, fields));
			}
			foreach (KeyValuePair<Content, string[]> entry in entries)
			{
				Content c = entry.Key;
				string[] f = entry.Value;
				State state = (State)Enum.Parse(typeof(State), f[1]);
				c.DisplaySize = new Size(ParseNum(f[3]), ParseNum(f[4]));
				c.floatingLocation = new Point(ParseNum(f[5]), ParseNum(f[6]));
				c.FloatingSize = new Size(ParseNum(f[7]), ParseNum(f[8]));
				if (f[2] == "1")
				{
					AddContentWithState(c, state);
					if (state != State.Floating)
						SetZoneSize(c.window.zone, c.DisplaySize);
				}
				else
				{
					HideContent(c);
					if (c.window != null && c.state != state)
						Detach(c);
					c.state = state;
					c.hasState = true;
				}
			}
		}

		private static string Num(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private static int ParseNum(string text)
		{
			return int.Parse(text, CultureInfo.InvariantCulture);
		}

		private Content FindByTitle(string title)
		{
			foreach (Content c in contents)
				if (c.Title.Replace('\t', ' ').Replace('\n', ' ') == title)
					return c;
			return null;
		}

		private WindowContent Place(Content c, State state, Zone zone, int index)
		{
			if (!contents.Contains(c))
				contents.Add(c);
			Detach(c);
			if (c.window == null)
				c.window = new WindowContent(c, delegate { HideContent(c); });
			c.state = state;
			c.hasState = true;
			c.visible = true;
			if (state == State.Floating)
			{
				Form form = FloatingForm(c);
				c.window.Dock = DockStyle.Fill;
				form.Controls.Add(c.window);
				c.window.Visible = true;
				form.Show();
			}
			else
			{
				zone.Insert(c.window, index);
				if (zone.Windows.Count == 1)
					SetZoneSize(zone, c.DisplaySize);
			}
			OnContentShown(c);
			return c.window;
		}

		/// <summary>Takes a content's pane out of its zone or floating window.</summary>
		private void Detach(Content c)
		{
			if (c.window == null)
				return;
			if (c.window.zone != null)
				c.window.zone.Remove(c.window);
			Form form;
			if (floatingForms.TryGetValue(c, out form))
			{
				if (form.Visible)
				{
					c.floatingLocation = form.Location;
					c.FloatingSize = form.Size;
				}
				form.Controls.Remove(c.window);
				form.Hide();
			}
		}

		private Zone GetZone(State state)
		{
			Zone zone;
			if (zones.TryGetValue(state, out zone) && !zone.IsDisposed)
				return zone;
			zone = new Zone(state);
			zones[state] = zone;
			host.Controls.Add(zone);
			host.Controls.Add(zone.Splitter);
			// Docking runs from the back of the z-order to the front: the zone goes just in front
			// of OuterControl (docked after it), its splitter just in front of the zone.
			if (outerControl != null && outerControl.Parent == host)
				host.Controls.SetChildIndex(zone, host.Controls.GetChildIndex(outerControl));
			host.Controls.SetChildIndex(zone.Splitter, host.Controls.GetChildIndex(zone));
			return zone;
		}

		private void SetZoneSize(Zone zone, Size size)
		{
			if (zone == null)
				return;
			if (zone.Dock == DockStyle.Left || zone.Dock == DockStyle.Right)
				zone.Width = size.Width;
			else
				zone.Height = size.Height;
		}

		private Form FloatingForm(Content c)
		{
			Form form;
			if (floatingForms.TryGetValue(c, out form) && !form.IsDisposed)
				return form;
			form = new Form();
			form.Text = c.Title;
			form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.Manual;
			form.Size = c.FloatingSize;
			Form owner = host.FindForm();
			if (c.floatingLocation != Point.Empty)
				form.Location = c.floatingLocation;
			else if (owner != null)
				form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2, owner.Top + (owner.Height - form.Height) / 2);
			if (owner != null && owner != form)
				form.Owner = owner;
			form.FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					HideContent(c);
				}
			};
			floatingForms[c] = form;
			return form;
		}

		private void OnContentShown(Content c)
		{
			if (ContentShown != null)
				ContentShown(c, EventArgs.Empty);
		}

		private void OnContentHidden(Content c)
		{
			if (ContentHidden != null)
				ContentHidden(c, EventArgs.Empty);
		}

		/// <summary>The contents a DockingManager knows.</summary>
		public class ContentCollection : Collection<Content>
		{
		}
	}
}

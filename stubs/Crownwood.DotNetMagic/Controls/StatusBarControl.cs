// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>
	/// A status bar: its panels are child controls laid out left to right; Spring panels share the
	/// width the others leave; hidden panels take no space.
	/// </summary>
	public class StatusBarControl : Control
	{
		private const int GripWidth = 16;

		private readonly StatusPanelCollection statusPanels;
		private bool sizingGrip = true;

		public StatusBarControl()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			statusPanels = new StatusPanelCollection(this);
			Dock = DockStyle.Bottom;
			Height = 22;
		}

		public StatusPanelCollection StatusPanels
		{
			get { return statusPanels; }
		}

		public bool SizingGrip
		{
			get { return sizingGrip; }
			set { sizingGrip = value; PerformLayout(); Invalidate(); }
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			List<StatusPanel> shown = new List<StatusPanel>();
			foreach (StatusPanel panel in statusPanels)
				if (panel.OwnVisible)
					shown.Add(panel);
			int[] widths = new int[shown.Count];
			int used = 0, springs = 0;
			for (int i = 0; i < shown.Count; i++)
			{
				widths[i] = shown[i].PreferredPanelWidth();
				if (shown[i].AutoSize == StatusBarPanelAutoSize.Spring)
					springs++;
				used += widths[i];
			}
			int available = ClientSize.Width - (sizingGrip ? GripWidth : 0);
			int leftover = Math.Max(0, available - used);
			int x = 0;
			for (int i = 0; i < shown.Count; i++)
			{
				int width = widths[i];
				if (shown[i].AutoSize == StatusBarPanelAutoSize.Spring && springs > 0)
				{
					int share = leftover / springs;
					width += share;
					leftover -= share;
					springs--;
				}
				shown[i].SetBounds(x, 2, width, Math.Max(0, ClientSize.Height - 2));
				x += width;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (sizingGrip)
				ControlPaint.DrawSizeGrip(e.Graphics, BackColor, new Rectangle(ClientSize.Width - GripWidth, ClientSize.Height - GripWidth, GripWidth, GripWidth));
		}

		/// <summary>The panels of a status bar, left to right.</summary>
		public class StatusPanelCollection : Collection<StatusPanel>
		{
			private readonly StatusBarControl owner;

			internal StatusPanelCollection(StatusBarControl owner)
			{
				this.owner = owner;
			}

			public void AddRange(StatusPanel[] values)
			{
				foreach (StatusPanel value in values)
				{
					Items.Add(value);
					owner.Controls.Add(value);
				}
				owner.PerformLayout();
			}

			protected override void InsertItem(int index, StatusPanel item)
			{
				base.InsertItem(index, item);
				owner.Controls.Add(item);
				owner.PerformLayout();
			}

			protected override void RemoveItem(int index)
			{
				StatusPanel item = this[index];
				base.RemoveItem(index);
				owner.Controls.Remove(item);
				owner.PerformLayout();
			}

			protected override void SetItem(int index, StatusPanel item)
			{
				owner.Controls.Remove(this[index]);
				base.SetItem(index, item);
				owner.Controls.Add(item);
				owner.PerformLayout();
			}

			protected override void ClearItems()
			{
				foreach (StatusPanel item in this)
					owner.Controls.Remove(item);
				base.ClearItems();
				owner.PerformLayout();
			}
		}
	}
}

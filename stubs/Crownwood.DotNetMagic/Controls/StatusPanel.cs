// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A panel of a StatusBarControl: shows its text, or hosts child controls.</summary>
	public class StatusPanel : Control
	{
		private const int TextPadding = 8;

		private StatusBarPanelAutoSize autoSize = StatusBarPanelAutoSize.None;
		private int requestedWidth = 100;
		private bool ownVisible = true;

		public StatusPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public new StatusBarPanelAutoSize AutoSize
		{
			get { return autoSize; }
			set { autoSize = value; RelayoutParent(); }
		}

		public int RequestedWidth
		{
			get { return requestedWidth; }
			set { requestedWidth = value; RelayoutParent(); }
		}

		/// <summary>The panel's own Visible setting, whatever its parent's visibility.</summary>
		internal bool OwnVisible
		{
			get { return ownVisible; }
		}

		internal int PreferredPanelWidth()
		{
			switch (autoSize)
			{
				case StatusBarPanelAutoSize.Contents:
					return Math.Max(requestedWidth, TextRenderer.MeasureText(Text ?? "", Font).Width + TextPadding);
				case StatusBarPanelAutoSize.Spring:
					return 0;
				default:
					return requestedWidth;
			}
		}

		protected override void SetVisibleCore(bool value)
		{
			ownVisible = value;
			base.SetVisibleCore(value);
			RelayoutParent();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
			if (autoSize == StatusBarPanelAutoSize.Contents)
				RelayoutParent();
		}

		private void RelayoutParent()
		{
			if (Parent != null)
				Parent.PerformLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
			if (Controls.Count == 0 && !string.IsNullOrEmpty(Text))
			{
				Rectangle textRect = new Rectangle(2, 0, Math.Max(0, ClientSize.Width - 4), ClientSize.Height);
				TextRenderer.DrawText(e.Graphics, Text, Font, textRect, ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			}
		}
	}
}

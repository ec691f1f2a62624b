// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls.Command
{
	/// <summary>A toolbar command with text, image, tooltip, Enabled and Click.</summary>
	public class CommandBaseCommon : CommandBase
	{
		private const int Padding = 4;
		private const int ImageTextGap = 3;

		private string text = "";
		private string tooltip;
		private bool enabled = true;
		private bool fixedVert;
		private bool fixedHorz;
		private readonly CommandImage commandImage = new CommandImage();

		public event EventHandler Click;
		public event EventHandler Update;

		public CommandBaseCommon()
		{
		}

		public CommandBaseCommon(bool fixedVert, bool fixedHorz)
		{
			this.fixedVert = fixedVert;
			this.fixedHorz = fixedHorz;
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; OnChanged(); }
		}

		public Image Image
		{
			get { return commandImage.Image; }
			set { commandImage.Image = value; OnChanged(); }
		}

		public CommandImage CommandImage
		{
			get { return commandImage; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { if (enabled != value) { enabled = value; OnChanged(); } }
		}

		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		/// <summary>Called by the toolbar when the user clicks the command.</summary>
		public virtual void Pressed()
		{
			PerformClick();
		}

		public void PerformClick()
		{
			if (enabled)
				OnClick();
		}

		protected virtual void OnClick()
		{
			if (Click != null)
				Click(this, EventArgs.Empty);
		}

		public override Size CalculateDrawSize(Graphics g, ICommandDetails details, bool topLevel)
		{
			Size image = (commandImage.Image != null) ? commandImage.Image.Size : Size.Empty;
			Size textSize = Size.Empty;
			if (text.Length > 0)
				textSize = Size.Ceiling(g.MeasureString(text, details.Font));
			int width = image.Width + textSize.Width + ((image.Width > 0 && textSize.Width > 0) ? ImageTextGap : 0);
			int height = Math.Max(Math.Max(image.Height, textSize.Height), 16);
			return new Size(Math.Max(width, 16) + 2 * Padding, height + 2 * Padding);
		}

		public override void Draw(Graphics g, ICommandDetails details, Rectangle drawRect, State state, bool topLevel)
		{
			CommandDraw.DrawButtonCommandBack(g, details.Style, details.Direction, drawRect, state, details.BaseColor,
				details.TrackBaseColor, details.TrackLightColor, details.TrackLightLightColor, details.TrackDarkColor,
				ButtonStyle.Normal, false);
			CommandDraw.DrawButtonCommandInside(g, details.Style, details.Direction, drawRect, state, enabled,
				details.TextEdge, details.Font, details.TextColor, details.BaseColor, text, commandImage);
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Start-up picture: shows the image it is given, centred on the screen, without a frame,
	/// until it is hidden.
	/// </summary>
	public class SplashScreen : Form
	{
		private PictureBox Picture;

		public SplashScreen()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			Picture = new PictureBox();
			Picture.Dock = DockStyle.Fill;
			Picture.SizeMode = PictureBoxSizeMode.Normal;
			this.Controls.Add(Picture);
		}

		public void SetImage(Bitmap image)
		{
			Picture.Image = image;
			this.ClientSize = image.Size;
		}
	}
}

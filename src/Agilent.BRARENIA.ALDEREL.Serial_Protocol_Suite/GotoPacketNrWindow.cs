using System;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Components;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Summary description for GotoPacketNrWindows.
	/// </summary>
	public class GotoPacketNrWindow : Form
	{
        #region Designer variables
        private Button OK_button;
        private Button Cancel_button;
        private Label PacketNrLabel;
        private AgtNumericUpDown PacketNrBox;
        private HelpProvider helpProvider1;
        private System.ComponentModel.Container components = null;

        #endregion

        #region Main Window
        /// <summary>
        /// helpProvider1 exists only after InitializeComponent, so the help namespace is set
        /// afterwards.
        /// </summary>
        public GotoPacketNrWindow()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            // Set help namespace
            //
            helpProvider1.HelpNamespace = HelperFunctions.HelpNamespaceGet();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			PacketNrLabel = new System.Windows.Forms.Label();
			PacketNrBox = new Agilent.BRARENIA.ALDEREL.Components.AgtNumericUpDown();
			OK_button = new System.Windows.Forms.Button();
			Cancel_button = new System.Windows.Forms.Button();
			helpProvider1 = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(PacketNrBox)).BeginInit();
			SuspendLayout();
			// 
			// PacketNrLabel
			// 
			PacketNrLabel.AutoSize = true;
			PacketNrLabel.Location = new System.Drawing.Point(8, 8);
			PacketNrLabel.Name = "PacketNrLabel";
			PacketNrLabel.Size = new System.Drawing.Size(83, 13);
			PacketNrLabel.TabIndex = 0;
			PacketNrLabel.Text = "Packet No (1-1)";
			// 
			// PacketNrBox
			// 
			PacketNrBox.Location = new System.Drawing.Point(8, 24);
			PacketNrBox.Name = "PacketNrBox";
			PacketNrBox.Size = new System.Drawing.Size(184, 20);
			PacketNrBox.TabIndex = 1;
			// 
			// OK_button
			// 
			OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
			OK_button.Location = new System.Drawing.Point(8, 48);
			OK_button.Name = "OK_button";
			OK_button.TabIndex = 2;
			OK_button.Text = "OK";
			// 
			// Cancel_button
			// 
			Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Cancel_button.Location = new System.Drawing.Point(120, 48);
			Cancel_button.Name = "Cancel_button";
			Cancel_button.TabIndex = 3;
			Cancel_button.Text = "Cancel";
			// 
			// GotoPacketNrWindow
			// 
			AcceptButton = OK_button;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = Cancel_button;
			ClientSize = new System.Drawing.Size(202, 74);
            Controls.AddRange(new System.Windows.Forms.Control[] {
																	  this.Cancel_button,
																	  this.OK_button,
																	  this.PacketNrBox,
																	  this.PacketNrLabel});
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/View_Menu.htm");
			helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			Name = "GotoPacketNrWindow";
			helpProvider1.SetShowHelp(this, true);
			ShowInTaskbar = false;
			Text = "Go to Packet No";
			((System.ComponentModel.ISupportInitialize)(PacketNrBox)).EndInit();
			ResumeLayout(false);

		}
        #endregion Designer generated code

        #endregion Main Window

        /// <summary>
        /// Sets the range, i.e. the lowest/first valid packet number, and the highest/last valid 
        /// packet number.
        /// </summary>
        /// <param name="firstPacket"></param>
        /// <param name="lastPacket"></param>
        public void SetPacketRange(long firstPacket, long lastPacket)
        {
            // Replaces the designer placeholder; for example, 1 and 500 give "Packet No (1 -
            // 500)".
            PacketNrLabel.Text = "Packet No (" + firstPacket + " - " + lastPacket + ")";
            PacketNrBox.Minimum = firstPacket;
            PacketNrBox.Maximum = lastPacket;
        }

        public long PacketNr
        {
            set
            {
                // Writing Text rather than Value leaves any clamping to the box's own validation,
                // so the getter returns what was written.
                PacketNrBox.Text = value.ToString();
                // Selects the whole entry so that typing replaces the number instead of appending
                // to it.
                PacketNrBox.Select(0, Int32.MaxValue);
            }
            get
            {
                // The typed text is read directly: the box may not have taken it into Value yet.
                // An empty or non-numeric entry keeps the box's value, and a number outside the
                // packet range is clamped to it.
                long packetNr;
                if (!long.TryParse(PacketNrBox.Text, out packetNr))
                    return (long)PacketNrBox.Value;
                return (long)Math.Min(Math.Max(packetNr, PacketNrBox.Minimum), PacketNrBox.Maximum);
            }
        }
    } //end class GotoPacketNrWindow
} //end namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite

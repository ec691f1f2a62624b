/*
 * Shows a fixed-size dialog for choosing which packets to use: all, filtered, or an inclusive
 * numbered range held within the bounds given to the constructor. Entering either box selects the
 * range option and fills it with a bound. Leaving a box parses the text, clamps it to the bounds
 * and adjusts the other box so From never exceeds To. Callers read RangeType, FromPacket and
 * ToPacket after the dialog closes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

#endregion

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Ok and Cancel carry DialogResult values and are the form's Accept and Cancel buttons, so
	/// ShowDialog returns OK or Cancel without click handlers.
	/// </summary>
	public class RangeChooser : Form
	{
        private System.Windows.Forms.RadioButton allButton;
		private System.Windows.Forms.RadioButton displayedButton;
		private System.Windows.Forms.RadioButton rangeButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox fromBox;
		private System.Windows.Forms.TextBox toBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.HelpProvider helpProvider1;
		/// <summary>
		/// Inclusive limits set once in the constructor. If minPacket exceeds maxPacket, every
		/// clamp ends at maxPacket because the upper check runs last.
		/// </summary>
		private long minPacket, maxPacket;
        /// <summary>
        /// Chains to bounds 0..0, under which every clamp produces 0.
        /// </summary>
        private RangeChooser() : this(0, 0)
		{
		}

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The two indices are the inclusive limits that typed values are clamped to.
		/// </summary>
		public RangeChooser(long fromIndex, long toIndex)
		{
			InitializeComponent();
			minPacket = fromIndex;
			maxPacket = toIndex;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.allButton = new System.Windows.Forms.RadioButton();
            this.displayedButton = new System.Windows.Forms.RadioButton();
            this.rangeButton = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.fromBox = new System.Windows.Forms.TextBox();
            this.toBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            //
            // allButton
            //
            this.allButton.Checked = true;
            this.allButton.Location = new System.Drawing.Point(8, 8);
            this.allButton.Name = "allButton";
            this.allButton.TabIndex = 0;
            this.allButton.TabStop = true;
            this.allButton.Text = "All packets";
            //
            // displayedButton
            //
            this.displayedButton.Location = new System.Drawing.Point(8, 32);
            this.displayedButton.Name = "displayedButton";
            this.displayedButton.Size = new System.Drawing.Size(120, 24);
            this.displayedButton.TabIndex = 1;
            this.displayedButton.Text = "Filtered packets";
            this.displayedButton.CheckedChanged += new System.EventHandler(this.displayedButton_CheckedChanged);
            //
            // rangeButton
            //
            this.rangeButton.Location = new System.Drawing.Point(8, 56);
            this.rangeButton.Name = "rangeButton";
            this.rangeButton.TabIndex = 2;
            this.rangeButton.Text = "Packets from";
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(160, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 24);
            this.label2.TabIndex = 4;
            this.label2.Text = "to";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // fromBox
            //
            this.fromBox.Location = new System.Drawing.Point(96, 58);
            this.fromBox.Name = "fromBox";
            this.fromBox.Size = new System.Drawing.Size(48, 20);
            this.fromBox.TabIndex = 5;
            this.fromBox.Text = "";
            this.fromBox.Leave += new System.EventHandler(this.fromBox_Leave);
            this.fromBox.Enter += new System.EventHandler(this.fromBox_Enter);
            //
            // toBox
            //
            this.toBox.Location = new System.Drawing.Point(176, 58);
            this.toBox.Name = "toBox";
            this.toBox.Size = new System.Drawing.Size(48, 20);
            this.toBox.TabIndex = 6;
            this.toBox.Text = "";
            this.toBox.Leave += new System.EventHandler(this.toBox_Leave);
            this.toBox.Enter += new System.EventHandler(this.toBox_Enter);
            //
            // okButton
            //
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(24, 96);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 7;
            this.okButton.Text = "Ok";
            //
            // cancelButton
            //
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(120, 96);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            //
            // RangeChooser
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(232, 125);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.toBox);
            this.Controls.Add(this.fromBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rangeButton);
            this.Controls.Add(this.displayedButton);
            this.Controls.Add(this.allButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/User_Interface_Reference.htm");
            helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RangeChooser";
            helpProvider1.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Select packet range";
            this.ResumeLayout(false);

        }

        private void fromBox_Enter( object sender, System.EventArgs e )
		{
			// Focusing a box selects the range option and seeds it with the lower bound.
			rangeButton.Checked = true;
			if ( this.fromBox.Text.Length == 0 )
				this.fromBox.Text = this.minPacket.ToString();
		}

		private void fromBox_Leave( object sender, System.EventArgs e )
		{
            // A blank or unparsable entry stays at long.MinValue, so the clamp below turns it into
            // minPacket.
            long from = long.MinValue;
			// Any exception from Parse is swallowed, leaving from at its fallback.
			try
			{
				from = long.Parse( this.fromBox.Text );
			}
			catch
			{}
			if ( from < this.minPacket )
			{
				this.fromBox.Text = this.minPacket.ToString();
				from = this.minPacket;
			}
			if ( from > this.maxPacket )
			{
				this.fromBox.Text = this.maxPacket.ToString();
				from = this.maxPacket;
			}
			try
			{
				// Keeps from no greater than to. With bounds 1..500, typing 900 here gives 500 and
				// raises To to 500.
				if ( from > long.Parse( this.toBox.Text ) )
					this.toBox.Text = from.ToString();
			}
			catch( System.FormatException )
			{
				// A To box holding no number is overwritten with from, so both boxes hold numbers
				// once From is left.
				this.toBox.Text = from.ToString();
			}
		}

		private void displayedButton_CheckedChanged( object sender, System.EventArgs e)
		{
			// Also runs when Filtered is unchecked, so moving to the range option fills empty
			// boxes with the bounds.
			if ( this.rangeButton.Checked )
			{
				if ( this.fromBox.Text.Length == 0 )
					this.fromBox.Text = this.minPacket.ToString();
				if ( this.toBox.Text.Length == 0 )
					this.toBox.Text = this.maxPacket.ToString();
			}
		}

		/// <summary>
		/// Mirrors fromBox_Enter but seeds the box with the upper bound.
		/// </summary>
		private void toBox_Enter( object sender, System.EventArgs e )
		{
			rangeButton.Checked = true;
			if ( this.toBox.Text.Length == 0 )
				this.toBox.Text = this.maxPacket.ToString();
		}

		private void toBox_Leave( object sender, System.EventArgs e )
		{
            // A blank or unparsable entry stays at long.MaxValue, so the clamp below turns it into
            // maxPacket.
            long to = long.MaxValue;
			try
			{
				to = long.Parse( this.toBox.Text );
			}
			catch
			{}
			if ( to < this.minPacket )
			{
				this.toBox.Text = this.minPacket.ToString();
				to = this.minPacket;
			}
            // With bounds 1..500, typing 0 gives 1 and 700 gives 500.
            if ( to > this.maxPacket )
			{
				this.toBox.Text = this.maxPacket.ToString();
				to = this.maxPacket;
			}
			try
			{
				// Keeps to no less than from by lowering From to match.
				if ( to < long.Parse( this.fromBox.Text ) )
					this.fromBox.Text = to.ToString();
			}
			catch( System.FormatException )
			{
				// A From box holding no number takes the clamped To value, so both boxes end up
				// equal.
				this.fromBox.Text = to.ToString();
			}
		}

		public long FromPacket
		{
			get
			{
				// Falls back to minPacket while the text does not parse. A number typed outside
				// the range and confirmed before the box is left is clamped here.
				long from = this.minPacket;
				try
				{
					from = long.Parse( this.fromBox.Text );
				}
				catch( System.Exception )
				{}
				return Math.Min( Math.Max( from, this.minPacket ), this.maxPacket );
			}
		}

		/// <summary>
		/// Same scheme as FromPacket with maxPacket as the fallback: with bounds 1..500, "abc"
		/// yields 500 and "-3" yields 1. This clamp does not compare against FromPacket; only the
		/// Leave handlers keep To at or above From.
		/// </summary>
		public long ToPacket
		{
			get
			{
				long to = this.maxPacket;
				try
				{
					to = long.Parse( this.toBox.Text );
				}
				catch( System.Exception )
				{}
				return Math.Min( Math.Max( to, this.minPacket ), this.maxPacket );
			}
		}

		public RangeSelection RangeType
		{
			get
			{
				// The range option is tested first, so it decides the result whenever it is
				// checked.
				if ( this.rangeButton.Checked )
					return RangeSelection.Range;
				else if ( this.displayedButton.Checked )
					return RangeSelection.Displayed;
				else if ( this.allButton.Checked )
					return RangeSelection.All;
                // If no option is checked, the choice counts as All.
                return RangeSelection.All;
			}
		}
	}
}

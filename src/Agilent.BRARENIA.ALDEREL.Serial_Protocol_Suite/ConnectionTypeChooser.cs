/*
 * Modal dialog that asks which kind of session to create and exposes the answer through Type. A
 * ConnectionTypeChooserPanel raises an event when one of its buttons is pressed. The handler maps
 * that choice to a ConnectionChooser.SESSION_TYPES value, sets DialogResult to OK and closes the
 * form, so a caller should read Type only after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class ConnectionTypeChooser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button b_down;
		private System.Windows.Forms.Button b_up;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button b_exit;

		/// <summary>
		/// Meant to be read after the dialog closes; until a panel button is pressed it holds the
		/// enum's default value.
		/// </summary>
		public ConnectionChooser.SESSION_TYPES Type
		{
			get
			{
				return this.type;
			}
		}

		private ConnectionTypeChooserPanel typeChooserPanel;

		private ConnectionChooser.SESSION_TYPES type;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConnectionTypeChooser()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Subscribed after InitializeComponent because the panel is created there; without
			// this handler a panel choice would not close the dialog.
			this.typeChooserPanel.ConnectionTypeButtonPressed += new ConnectionTypeChooserPanel.ConnectionTypeButtonPressedHandler(type_button_pressed);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConnectionTypeChooser));
			this.b_down = new System.Windows.Forms.Button();
			this.b_up = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.b_exit = new System.Windows.Forms.Button();
			this.typeChooserPanel = new Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.ConnectionTypeChooserPanel();
			this.SuspendLayout();
			// 
			// b_down
			// 
			this.b_down.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.b_down.Location = new System.Drawing.Point(-48, 8);
			this.b_down.Name = "b_down";
			this.b_down.Size = new System.Drawing.Size(96, 24);
			this.b_down.TabIndex = 2;
			this.b_down.Text = "To Downstream";
			this.b_down.Visible = false;
			this.b_down.Click += new System.EventHandler(this.b_down_Click);
			// 
			// b_up
			// 
			this.b_up.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.b_up.Location = new System.Drawing.Point(288, 8);
			this.b_up.Name = "b_up";
			this.b_up.Size = new System.Drawing.Size(96, 24);
			this.b_up.TabIndex = 1;
			this.b_up.Text = "To Upstream";
			this.b_up.Visible = false;
			this.b_up.Click += new System.EventHandler(this.b_up_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(40, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 32);
			this.label1.TabIndex = 3;
			this.label1.Text = "What type of session to create !";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// b_exit
			// 
			this.b_exit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.b_exit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.b_exit.Location = new System.Drawing.Point(8, 304);
			this.b_exit.Name = "b_exit";
			this.b_exit.Size = new System.Drawing.Size(304, 23);
			this.b_exit.TabIndex = 7;
			this.b_exit.Text = "Cancel";
			this.b_exit.Click += new System.EventHandler(this.b_exit_Click);
			// 
			// typeChooserPanel
			// 
			this.typeChooserPanel.Location = new System.Drawing.Point(8, 32);
			this.typeChooserPanel.Name = "typeChooserPanel";
			this.typeChooserPanel.Size = new System.Drawing.Size(304, 272);
			this.typeChooserPanel.TabIndex = 8;
			// 
			// ConnectionTypeChooser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 335);
			this.Controls.Add(this.typeChooserPanel);
			this.Controls.Add(this.b_exit);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.b_up);
			this.Controls.Add(this.b_down);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionTypeChooser";
			this.ShowInTaskbar = false;
			this.Text = "Choose a Sessiontype";
			this.ResumeLayout(false);

		}
		#endregion

		private void type_button_pressed(object sender, ConnectionTypeChooserPanel.CONNECTIONTYPES ctype)
		{
			// Only DOWNSTREAM maps to the downstream session; any other panel value falls through
			// to upstream.
			if (ctype == ConnectionTypeChooserPanel.CONNECTIONTYPES.DOWNSTREAM)
				this.type = ConnectionChooser.SESSION_TYPES.PCIEExerciserToDownstream;
			else
				this.type = ConnectionChooser.SESSION_TYPES.PCIEExerciserToUpstream;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void b_up_Click(object sender, System.EventArgs e)
		{
			this.type = ConnectionChooser.SESSION_TYPES.PCIEExerciserToUpstream;
		}

		private void b_down_Click(object sender, System.EventArgs e)
		{
			this.type = ConnectionChooser.SESSION_TYPES.PCIEExerciserToDownstream;
		}

		private void b_exit_Click(object sender, System.EventArgs e)
		{
			// Button.OnClick has already set the form's result to the button's Cancel before
			// raising Click, so this overrides it and the caller sees Abort.
			this.DialogResult = DialogResult.Abort;
		}
	}
}

/*
 * Shows two stacked picture buttons, one for a downstream and one for an upstream connection, and
 * reports which one the user clicks. A click only raises ConnectionTypeButtonPressed with the
 * matching CONNECTIONTYPES value and leaves the highlight unchanged. To show a choice, the
 * listener or other caller calls selectType, which paints the chosen button blue and resets the
 * other to the system control color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
    /// <summary>
    /// This UserControl Panel allows the user to specify a connection type:
    /// to Downstream or to Upstream.
    /// The panel methods can be used to pick which button is highlighted.
    /// The events allow for notification when the user presses one of
    /// the buttons.
    /// </summary>
    public class ConnectionTypeChooserPanel : UserControl
    {
        #region MEMBER VARIABLE DEFINITIONS

        private Components.PictureButton pb_todownstream;
        private Components.PictureButton pb_toupstream;
        private System.ComponentModel.IContainer components;

        public enum CONNECTIONTYPES { DOWNSTREAM, UPSTREAM};

        public delegate void ConnectionTypeButtonPressedHandler(Object sender, CONNECTIONTYPES type);
        /// <summary>
        /// Backing delegate for ConnectionTypeButtonPressed. It stays null until a handler
        /// subscribes, which is why both click handlers check it before invoking.
        /// </summary>
        private ConnectionTypeButtonPressedHandler connectionTypeButtonPressedHandler;

        public event ConnectionTypeButtonPressedHandler ConnectionTypeButtonPressed
        {
            // Synchronized locks this panel instance while a handler is combined in, so concurrent
            // subscribers cannot overwrite each other's update to the shared delegate field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                connectionTypeButtonPressedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                connectionTypeButtonPressedHandler -= value;
            }
        }
        #endregion
    
        /// <summary>
        /// Default class constructor
        /// </summary>
        public ConnectionTypeChooserPanel()
        {
            InitializeComponent();
        }

        #region Component Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this methodu with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConnectionTypeChooserPanel));
            this.pb_todownstream = new Agilent.BRARENIA.ALDEREL.Components.PictureButton();
            this.pb_toupstream = new Agilent.BRARENIA.ALDEREL.Components.PictureButton();
            this.SuspendLayout();
            // 
            // pb_todownstream
            // 
            this.pb_todownstream.ArrowDirection = Agilent.BRARENIA.ALDEREL.Components.PictureButton_ArrowDirection.Right;
            this.pb_todownstream.Font2 = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pb_todownstream.Image = ((System.Drawing.Image)(resources.GetObject("pb_todownstream.Image")));
            this.pb_todownstream.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pb_todownstream.ImageIndex = 0;
            this.pb_todownstream.Location = new System.Drawing.Point(0, 0);
            this.pb_todownstream.Name = "pb_todownstream";
            this.pb_todownstream.Size = new System.Drawing.Size(312, 120);
            this.pb_todownstream.TabIndex = 0;
            this.pb_todownstream.Text = "To Downstream";
            this.pb_todownstream.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pb_todownstream.Click += new System.EventHandler(this.pb_todownstream_Click);
            // 
            // pb_toupstream
            // 
            this.pb_toupstream.ArrowDirection = Agilent.BRARENIA.ALDEREL.Components.PictureButton_ArrowDirection.Right;
            this.pb_toupstream.Font2 = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pb_toupstream.Image = ((System.Drawing.Image)(resources.GetObject("pb_toupstream.Image")));
            this.pb_toupstream.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pb_toupstream.ImageIndex = 1;
            this.pb_toupstream.Location = new System.Drawing.Point(0, 128);
            this.pb_toupstream.Name = "pb_toupstream";
            this.pb_toupstream.Size = new System.Drawing.Size(312, 120);
            this.pb_toupstream.TabIndex = 0;
            this.pb_toupstream.Text = "To Upstream";
            this.pb_toupstream.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pb_toupstream.Click += new System.EventHandler(this.pb_toupstream_Click);
            // 
            // ConnectionTypeChooserPanel
            // 
            this.Controls.Add(this.pb_todownstream);
            this.Controls.Add(this.pb_toupstream);
            this.Name = "ConnectionTypeChooserPanel";
            this.Size = new System.Drawing.Size(312, 248);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Begin METHODS
        /// </summary>
        public void selectType(CONNECTIONTYPES type)
        {
            // Any value other than DOWNSTREAM takes the else branch and highlights the upstream
            // button, including an out-of-range value cast to the enum.
            if(type == CONNECTIONTYPES.DOWNSTREAM)
            {
                pb_todownstream.BackColor = Color.Blue;
                pb_toupstream.BackColor = System.Drawing.SystemColors.Control;
            }else
            {
                pb_toupstream.BackColor = Color.Blue;
                pb_todownstream.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        private void pb_todownstream_Click(object sender, EventArgs e)
        {
            // With no subscribers the delegate is null, and invoking it would throw, so the click
            // is silently ignored instead.
            if(connectionTypeButtonPressedHandler != null)
            {
                connectionTypeButtonPressedHandler(this, CONNECTIONTYPES.DOWNSTREAM);
            }
        }

        private void pb_toupstream_Click(object sender, EventArgs e)
        {
            // Mirrors the downstream handler but reports UPSTREAM, with this panel rather than the
            // clicked button as the sender.
            if (connectionTypeButtonPressedHandler != null)
            {
                connectionTypeButtonPressedHandler(this, CONNECTIONTYPES.UPSTREAM);
            }
        }
    }
}

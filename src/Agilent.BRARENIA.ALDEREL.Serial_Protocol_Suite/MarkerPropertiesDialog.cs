/*
 * Edits the three text properties of the marker behind the given handle. The constructor fills the
 * boxes from MarkerPropGetString and shows the time position read-only. okButton_Click writes the
 * three boxes back with MarkerPropSetString. Because okButton carries DialogResult.OK, the form
 * closes after that handler returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Edits one marker of a trace: name, short name and comment, through the marker
	/// calls of the protocol wrapper. OK writes the values back; Cancel leaves the marker as it
	/// was.
	/// </summary>
	public class MarkerPropertiesDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.Label labelShortName;
		private System.Windows.Forms.TextBox shortNameBox;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.TextBox commentBox;
		private System.Windows.Forms.Label labelPosition;
		private System.Windows.Forms.Label positionLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		private ProtocolWrapper Wrapper;
		private int MarkerHandle;

		public MarkerPropertiesDialog(ProtocolWrapper wrapper, int markerHandle)
		{
			InitializeComponent();
			Wrapper = wrapper;
			MarkerHandle = markerHandle;

			nameBox.Text = Wrapper.MarkerPropGetString(MarkerHandle, ProtocolWrapper.EAgtMarkerPropString.MARKER_NAME);
			shortNameBox.Text = Wrapper.MarkerPropGetString(MarkerHandle, ProtocolWrapper.EAgtMarkerPropString.SHORT_MARKER_NAME);
			commentBox.Text = Wrapper.MarkerPropGetString(MarkerHandle, ProtocolWrapper.EAgtMarkerPropString.MARKER_COMMENT);
			// The timestamp is for display only: it has no text box, and okButton_Click never
			// writes it back.
			positionLabel.Text = Wrapper.MarkerGetTimePosition(MarkerHandle).ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.labelName = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.labelShortName = new System.Windows.Forms.Label();
			this.shortNameBox = new System.Windows.Forms.TextBox();
			this.labelComment = new System.Windows.Forms.Label();
			this.commentBox = new System.Windows.Forms.TextBox();
			this.labelPosition = new System.Windows.Forms.Label();
			this.positionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// labelName
			//
			this.labelName.Location = new System.Drawing.Point(8, 11);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(80, 16);
			this.labelName.Text = "Name:";
			//
			// nameBox
			//
			this.nameBox.Location = new System.Drawing.Point(96, 8);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(192, 20);
			this.nameBox.TabIndex = 0;
			//
			// labelShortName
			//
			this.labelShortName.Location = new System.Drawing.Point(8, 39);
			this.labelShortName.Name = "labelShortName";
			this.labelShortName.Size = new System.Drawing.Size(80, 16);
			this.labelShortName.Text = "Short name:";
			//
			// shortNameBox
			//
			this.shortNameBox.Location = new System.Drawing.Point(96, 36);
			this.shortNameBox.MaxLength = 4;
			this.shortNameBox.Name = "shortNameBox";
			this.shortNameBox.Size = new System.Drawing.Size(56, 20);
			this.shortNameBox.TabIndex = 1;
			//
			// labelComment
			//
			this.labelComment.Location = new System.Drawing.Point(8, 67);
			this.labelComment.Name = "labelComment";
			this.labelComment.Size = new System.Drawing.Size(80, 16);
			this.labelComment.Text = "Comment:";
			//
			// commentBox
			//
			this.commentBox.Location = new System.Drawing.Point(96, 64);
			this.commentBox.Multiline = true;
			this.commentBox.Name = "commentBox";
			this.commentBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.commentBox.Size = new System.Drawing.Size(192, 64);
			this.commentBox.TabIndex = 2;
			//
			// labelPosition
			//
			this.labelPosition.Location = new System.Drawing.Point(8, 139);
			this.labelPosition.Name = "labelPosition";
			this.labelPosition.Size = new System.Drawing.Size(80, 16);
			this.labelPosition.Text = "Timestamp:";
			//
			// positionLabel
			//
			this.positionLabel.Location = new System.Drawing.Point(96, 139);
			this.positionLabel.Name = "positionLabel";
			this.positionLabel.Size = new System.Drawing.Size(192, 16);
			//
			// okButton
			//
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(132, 164);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(213, 164);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			//
			// MarkerPropertiesDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(296, 196);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelName, this.nameBox, this.labelShortName, this.shortNameBox,
				this.labelComment, this.commentBox, this.labelPosition, this.positionLabel,
				this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MarkerPropertiesDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Marker Properties";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// All three values are written on every OK, whether changed or not. Cancel and closing the
		/// window run no code here, so the marker keeps its values.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			Wrapper.MarkerPropSetString(MarkerHandle, ProtocolWrapper.EAgtMarkerPropString.MARKER_NAME, nameBox.Text);
			// MaxLength 4 limits only what is typed. A longer short name loaded in the constructor
			// is written back unchanged unless the user edits it.
			Wrapper.MarkerPropSetString(MarkerHandle, ProtocolWrapper.EAgtMarkerPropString.SHORT_MARKER_NAME, shortNameBox.Text);
			Wrapper.MarkerPropSetString(MarkerHandle, ProtocolWrapper.EAgtMarkerPropString.MARKER_COMMENT, commentBox.Text);
		}
	}
}

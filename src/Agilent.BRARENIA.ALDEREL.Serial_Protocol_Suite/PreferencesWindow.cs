/*
 * Edits the packet list's display settings on four tab pages and writes them back to a
 * PacketViewer. The constructor fills every page by calling SettingsChanged once per key, and the
 * same method refreshes a single page when the owner reports a changed key. Colours are edited in
 * a private array, shown in an owner-drawn list and changed through a colour dialog. Apply reads
 * all pages and sets them on the viewer; OK applies and closes, Cancel only closes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The preferences of the packet list: its columns, the fields hidden in expanded packets,
	/// the colours of the packet types and line wrap. The pages show the packet list's current
	/// settings; Apply and OK hand the edited ones back to it, and SettingsChanged refreshes a
	/// page when the list's settings change elsewhere (the list's own context menu).
	/// </summary>
	public class PreferencesWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage columnsPage;
		private System.Windows.Forms.TabPage hiddenFieldsPage;
		private System.Windows.Forms.TabPage colorsPage;
		private System.Windows.Forms.TabPage displayPage;
		private ColumnItemChooser columnChooser;
		private FilterFieldsChooser hiddenFieldsChooser;
		private System.Windows.Forms.ListBox colorList;
		private System.Windows.Forms.Button colorButton;
		private System.Windows.Forms.CheckBox lineWrapBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Wrapper only supplies names to FieldNames; Viewer is read by SettingsChanged and written
		/// by Apply.
		/// </summary>
		private ProtocolWrapper Wrapper;
		private PacketViewer Viewer;
		/// <summary>
		/// The colours being edited, a copy of the packet list's table until Apply.
		/// </summary>
		private PacketViewer.PacketColorType[] Colors;

		public PreferencesWindow(ProtocolWrapper wrapper, PacketViewer viewer)
		{
			InitializeComponent();
			Wrapper = wrapper;
			Viewer = viewer;
			// Wrapper and Viewer are assigned first because each of these calls reads them.
			SettingsChanged("Columns0");
			SettingsChanged("FilterFields");
			SettingsChanged("PacketColors");
			SettingsChanged("LineWrap");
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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.columnsPage = new System.Windows.Forms.TabPage();
			this.hiddenFieldsPage = new System.Windows.Forms.TabPage();
			this.colorsPage = new System.Windows.Forms.TabPage();
			this.displayPage = new System.Windows.Forms.TabPage();
			this.columnChooser = new ColumnItemChooser();
			this.hiddenFieldsChooser = new FilterFieldsChooser();
			this.colorList = new System.Windows.Forms.ListBox();
			this.colorButton = new System.Windows.Forms.Button();
			this.lineWrapBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			//
			// tabControl
			//
			this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			// the tab control and its pages are sized before controls are added: anchored
			// controls keep the distances they have when added
			this.tabControl.Size = new System.Drawing.Size(472, 296);
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.columnsPage, this.hiddenFieldsPage, this.colorsPage, this.displayPage});
			this.tabControl.TabIndex = 0;
			//
			// columnsPage
			//
			this.columnsPage.Size = new System.Drawing.Size(464, 270);
			this.columnsPage.Controls.Add(this.columnChooser);
			this.columnsPage.Name = "columnsPage";
			this.columnsPage.Text = "Columns";
			//
			// columnChooser
			//
			this.columnChooser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.columnChooser.Name = "columnChooser";
			//
			// hiddenFieldsPage
			//
			this.hiddenFieldsPage.Size = new System.Drawing.Size(464, 270);
			this.hiddenFieldsPage.Controls.Add(this.hiddenFieldsChooser);
			this.hiddenFieldsPage.Name = "hiddenFieldsPage";
			this.hiddenFieldsPage.Text = "Hidden fields";
			//
			// hiddenFieldsChooser
			//
			this.hiddenFieldsChooser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hiddenFieldsChooser.Name = "hiddenFieldsChooser";
			//
			// colorsPage
			//
			this.colorsPage.Size = new System.Drawing.Size(464, 270);
			this.colorsPage.Controls.AddRange(new System.Windows.Forms.Control[] {this.colorList, this.colorButton});
			this.colorsPage.Name = "colorsPage";
			this.colorsPage.Text = "Packet colours";
			//
			// colorList
			//
			this.colorList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.colorList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.colorList.ItemHeight = 18;
			this.colorList.Location = new System.Drawing.Point(8, 8);
			this.colorList.Name = "colorList";
			this.colorList.Size = new System.Drawing.Size(336, 238);
			this.colorList.TabIndex = 0;
			this.colorList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorList_DrawItem);
			this.colorList.DoubleClick += new System.EventHandler(this.colorButton_Click);
			//
			// colorButton
			//
			this.colorButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.colorButton.Location = new System.Drawing.Point(352, 8);
			this.colorButton.Name = "colorButton";
			this.colorButton.Size = new System.Drawing.Size(96, 23);
			this.colorButton.TabIndex = 1;
			this.colorButton.Text = "Change...";
			this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
			//
			// displayPage
			//
			this.displayPage.Size = new System.Drawing.Size(464, 270);
			this.displayPage.Controls.Add(this.lineWrapBox);
			this.displayPage.Name = "displayPage";
			this.displayPage.Text = "Display";
			//
			// lineWrapBox
			//
			this.lineWrapBox.Location = new System.Drawing.Point(8, 8);
			this.lineWrapBox.Name = "lineWrapBox";
			this.lineWrapBox.Size = new System.Drawing.Size(320, 24);
			this.lineWrapBox.TabIndex = 0;
			this.lineWrapBox.Text = "Wrap the fields of expanded packets at the window edge";
			//
			// okButton
			//
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Location = new System.Drawing.Point(244, 312);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			//
			// applyButton
			//
			this.applyButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.applyButton.Location = new System.Drawing.Point(324, 312);
			this.applyButton.Name = "applyButton";
			this.applyButton.TabIndex = 2;
			this.applyButton.Text = "Apply";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(404, 312);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			//
			// PreferencesWindow
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(488, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabControl, this.okButton, this.applyButton, this.cancelButton});
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(496, 300);
			this.Name = "PreferencesWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preferences";
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Refreshes the page of a packet list setting that changed (the key the list reports
		/// in its ConfigurationChanged event).
		/// </summary>
		public void SettingsChanged(string key)
		{
			if (key == "Columns0")
			{
				// The checked set is emptied before the name list is replaced and set again last,
				// so the list's current columns are checked against the new names.
				columnChooser.CheckedFields = new string[0];
				columnChooser.SetFieldNames(FieldNames());
				columnChooser.CheckedFields = Viewer.GetSummaryFields(0);
			}
			else if (key == "FilterFields")
			{
				hiddenFieldsChooser.CheckedFields = new string[0];
				hiddenFieldsChooser.SetFieldNames(FieldNames());
				hiddenFieldsChooser.CheckedFields = Viewer.HiddenFields;
			}
			else if (key == "PacketColors")
			{
				// Each item of colorList is a packet-type index into Colors, not a colour; a type
				// is listed when its name differs from its own number, so a type 3 named "3" is
				// skipped but one named "Data" is listed.
				Colors = (PacketViewer.PacketColorType[])Viewer.PacketColors.Clone();
				colorList.Items.Clear();
				for (int i = 0; i < Colors.Length; i++)
					if (Colors[i].Name != i.ToString())
						colorList.Items.Add(i);
				// No plug-in names the types: the types with colours of their own
				if (colorList.Items.Count == 0)
					for (int i = 0; i < 23; i++)
						colorList.Items.Add(i);
			}
			else if (key == "LineWrap")
				lineWrapBox.Checked = Viewer.LineWrap;
		}

		/// <summary>
		/// Every field name the list can show: those of the protocols in the trace, then the
		/// others the plug-ins know.
		/// </summary>
		private string[] FieldNames()
		{
			ArrayList names = new ArrayList();
			// Trace protocols come first, each name kept once in first-seen order, and the
			// placeholder "-" is never listed.
			foreach (string name in Wrapper.GetAllFieldNames(0))
				if (name != "-" && !names.Contains(name))
					names.Add(name);
			foreach (string name in Wrapper.GetAllPossibleFieldNames(0))
				if (name != "-" && !names.Contains(name))
					names.Add(name);
			return (string[])names.ToArray(typeof(string));
		}

		private void colorList_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			// A negative index comes with an empty list; only the background is painted then.
			if (e.Index < 0)
				return;
			int type = (int)colorList.Items[e.Index];
			// The swatch is 32 pixels wide and inset 2 pixels, so with ItemHeight 18 it is 14
			// pixels high; the name starts at 40, past it.
			Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 32, e.Bounds.Height - 4);
			using (Brush brush = new SolidBrush(Colors[type].Background))
				e.Graphics.FillRectangle(brush, swatch);
			e.Graphics.DrawRectangle(Pens.Black, swatch);
			using (Brush text = new SolidBrush(e.ForeColor))
				e.Graphics.DrawString(Colors[type].Name, e.Font, text, e.Bounds.X + 40, e.Bounds.Y + 2);
			e.DrawFocusRectangle();
		}

		private void colorButton_Click(object sender, System.EventArgs e)
		{
			// Also runs on a double-click in the list; with nothing selected there is no type to
			// edit.
			if (colorList.SelectedIndex < 0)
				return;
			int type = (int)colorList.SelectedItem;
			ColorDialog dialog = new ColorDialog();
			dialog.Color = Colors[type].Background;
			// The edited colour stays in Colors until Apply; Invalidate repaints the swatch with
			// it.
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				Colors[type].Background = dialog.Color;
				colorList.Invalidate();
			}
			dialog.Dispose();
		}

		/// <summary>
		/// Hands the pages' settings to the packet list (each raises the list's
		/// ConfigurationChanged, so the main window stores them).
		/// </summary>
		private void Apply()
		{
			// All four values are read before any is handed over, so a page refresh caused by one
			// setter cannot change a value still to be applied; the colours go over as a clone of
			// the array this window keeps editing.
			string[] columns = columnChooser.CheckedFields;
			string[] hidden = hiddenFieldsChooser.CheckedFields;
			PacketViewer.PacketColorType[] colors = (PacketViewer.PacketColorType[])Colors.Clone();
			bool lineWrap = lineWrapBox.Checked;
			Viewer.SetSummaryFields(0, columns);
			Viewer.HiddenFields = hidden;
			Viewer.PacketColors = colors;
			Viewer.LineWrap = lineWrap;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			Apply();
			Close();
		}

		private void applyButton_Click(object sender, System.EventArgs e)
		{
			Apply();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Settings already sent with Apply stay in the packet list.
			Close();
		}
	}
}

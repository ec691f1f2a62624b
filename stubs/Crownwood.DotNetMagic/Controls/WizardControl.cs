// Stand-in for the Crownwood DotNetMagic UI library: written from the program's callers on plain Windows Forms.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>
	/// Shows its pages one at a time under a header (title, the page's sub-title) with Back, Next,
	/// Finish and Cancel in the trailer.
	/// </summary>
	public class WizardControl : Control
	{
		private readonly Panel headerPanel = new Panel();
		private readonly Panel trailerPanel = new Panel();
		private readonly Panel pagePanel = new Panel();
		private readonly Label titleLabel = new Label();
		private readonly Label subTitleLabel = new Label();
		private readonly Button backButton = new Button();
		private readonly Button nextButton = new Button();
		private readonly Button finishButton = new Button();
		private readonly Button cancelButton = new Button();
		private readonly WizardPageCollection wizardPages;
		private int selectedIndex = -1;
		private string title = "";

		public event EventHandler FinishClick;
		public event EventHandler CancelClick;

		/// <summary>Raised after every FinishClick handler has run.</summary>
		internal event EventHandler Finished;

		public WizardControl()
		{
			wizardPages = new WizardPageCollection(this);

			headerPanel.Dock = DockStyle.Top;
			headerPanel.Height = 80;
			headerPanel.BackColor = SystemColors.Window;
			titleLabel.Font = new Font(Font, FontStyle.Bold);
			titleLabel.SetBounds(8, 8, 380, 20);
			titleLabel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			subTitleLabel.SetBounds(24, 32, 364, 40);
			subTitleLabel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			headerPanel.Controls.Add(titleLabel);
			headerPanel.Controls.Add(subTitleLabel);

			trailerPanel.Dock = DockStyle.Bottom;
			trailerPanel.Height = 48;
			Button[] buttons = { cancelButton, finishButton, nextButton, backButton };
			string[] texts = { "Cancel", "Finish", "Next >", "< Back" };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Text = texts[i];
				buttons[i].Size = new Size(75, 23);
				buttons[i].Location = new Point(trailerPanel.Width - (i + 1) * 83, 12);
				buttons[i].Anchor = AnchorStyles.Right | AnchorStyles.Top;
				trailerPanel.Controls.Add(buttons[i]);
			}
			backButton.Click += delegate { SelectPage(selectedIndex - 1); };
			nextButton.Click += delegate { SelectPage(selectedIndex + 1); };
			finishButton.Click += delegate { OnFinish(); };
			cancelButton.Click += delegate { if (CancelClick != null) CancelClick(this, EventArgs.Empty); };

			pagePanel.Dock = DockStyle.Fill;
			Controls.Add(pagePanel);
			Controls.Add(headerPanel);
			Controls.Add(trailerPanel);
			UpdateView();
		}

		public string Title
		{
			get { return title; }
			set { title = value ?? ""; UpdateView(); }
		}

		public Panel HeaderPanel
		{
			get { return headerPanel; }
		}

		public Panel TrailerPanel
		{
			get { return trailerPanel; }
		}

		public WizardPageCollection WizardPages
		{
			get { return wizardPages; }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { SelectPage(value); }
		}

		private void SelectPage(int index)
		{
			if (index < 0 || index >= wizardPages.Count)
				return;
			selectedIndex = index;
			UpdateView();
		}

		internal void PagesChanged()
		{
			if (selectedIndex >= wizardPages.Count)
				selectedIndex = wizardPages.Count - 1;
			if (selectedIndex < 0 && wizardPages.Count > 0)
				selectedIndex = 0;
			UpdateView();
		}

		private void UpdateView()
		{
			WizardPage page = (selectedIndex >= 0) ? wizardPages[selectedIndex] : null;
			pagePanel.SuspendLayout();
			foreach (Control child in pagePanel.Controls)
				if (child != page)
					child.Visible = false;
			if (page != null)
			{
				if (page.Parent != pagePanel)
				{
					page.Dock = DockStyle.Fill;
					pagePanel.Controls.Add(page);
				}
				page.Visible = true;
			}
			pagePanel.ResumeLayout();
			titleLabel.Text = title;
			subTitleLabel.Text = (page == null) ? "" : (page.CaptionTitle.Length > 0 ? page.CaptionTitle + "\n" : "") + page.SubTitle;
			backButton.Enabled = selectedIndex > 0;
			nextButton.Enabled = selectedIndex < wizardPages.Count - 1;
			finishButton.Enabled = selectedIndex == wizardPages.Count - 1;
		}

		private void OnFinish()
		{
			if (FinishClick != null)
				FinishClick(this, EventArgs.Empty);
			if (Finished != null)
				Finished(this, EventArgs.Empty);
		}

		/// <summary>The pages of a wizard in the order they are shown.</summary>
		public class WizardPageCollection : Collection<WizardPage>
		{
			private readonly WizardControl owner;

			internal WizardPageCollection(WizardControl owner)
			{
				this.owner = owner;
			}

			protected override void InsertItem(int index, WizardPage item)
			{
				base.InsertItem(index, item);
				owner.PagesChanged();
			}

			protected override void RemoveItem(int index)
			{
				WizardPage item = this[index];
				base.RemoveItem(index);
				owner.pagePanel.Controls.Remove(item);
				owner.PagesChanged();
			}

			protected override void SetItem(int index, WizardPage item)
			{
				owner.pagePanel.Controls.Remove(this[index]);
				base.SetItem(index, item);
				owner.PagesChanged();
			}

			protected override void ClearItems()
			{
				foreach (WizardPage item in this)
					owner.pagePanel.Controls.Remove(item);
				base.ClearItems();
				owner.selectedIndex = -1;
				owner.PagesChanged();
			}
		}
	}
}

/*
 * Edits the condition terms held by a TriggerSequencer: a list box shows every term, and selecting
 * one loads it into one of five panels (pattern, counter, always-true, external trigger, protocol
 * error), chosen by the term's runtime type. Edits only mark the term as Changed. applyChanges
 * writes the control values back into the term, and leaving a term or closing with pending changes
 * asks whether to apply them first. Pattern terms are edited as a ProtocolWrapper decoded from the
 * term's Data string and shown in a PacketDecodeWindow. The dynamic-pattern checkbox rewrites flag
 * characters in that string and offers other pattern terms as sources, while the sequencer's
 * change event rebuilds the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Dialog for editing or viewing a ConditionTerm.
	/// </summary>
	public class ConditionTermDialog : System.Windows.Forms.Form
	{
        #region --- private constants --------------------------------------
        private const string UNCONSUMED_DATA_STRING = "Unconsumed data";
        #endregion

        private System.Windows.Forms.Button buOk;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel pPacketView;
		protected System.Windows.Forms.Panel pButton;

		public System.Windows.Forms.ComboBox cobOperator;
		public System.Windows.Forms.ComboBox cobCounter;
		private System.Windows.Forms.Button buApply;
		private System.Windows.Forms.Button buReset;
		private System.Windows.Forms.Button buClose;
		
		private System.Windows.Forms.ListBox lbConditions;
		protected System.Windows.Forms.Panel pConditionList;
		private System.Windows.Forms.Panel pConditionEdit;
		private System.Windows.Forms.Panel pPacket;
		private System.Windows.Forms.Panel pCounter;
		private System.Windows.Forms.Button buAdd;
		private System.Windows.Forms.Button buRemove;
		private System.Windows.Forms.Panel pTrue;
		private System.Windows.Forms.Label lTrue;
		private System.Windows.Forms.GroupBox gbDynPatternSetup;
		private System.Windows.Forms.ComboBox cobDynPatternSource;
		private System.Windows.Forms.CheckBox cbDynPatternTarget;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buHelp;
        private System.Windows.Forms.HelpProvider helpProvider1;

        /// <summary>
        /// Set only while triggerSequencer_AllConditionTermsChanged rebuilds lbConditions, so that
        /// the Clear, AddRange and SelectedItem calls there do not run the selection handler's
        /// apply prompt and reload.
        /// </summary>
        private bool disableEventHandling = false;
        private System.Windows.Forms.GroupBox gbConditionName;
        private System.Windows.Forms.Label lConditionName;
        private System.Windows.Forms.TextBox tbConditionName;
        private System.Windows.Forms.Label lConditions;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Referenz auf das ProtocolWrapper Objekt der Condition die angezeigt wird
		/// </summary>
		private ProtocolWrapper currentWrapper = null;
		
        /// <summary>
        /// Term shown in the editor; it is assigned only in lbConditions_SelectedIndexChanged,
        /// which moves the single ChangedEvent subscription from the old term to the new one.
        /// </summary>
        private ConditionTerm currentTerm = null;
        private PacketDecodeWindow packetEditor;
        private Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel nv_CounterValue;
        private System.Windows.Forms.Panel pExtTriggerIn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pProtocolError;
        /// <summary>
        /// Source of all terms, used for listing, name lookups, adding, removing and checking
        /// dynamic-pattern targets.
        /// </summary>
        private TriggerSequencer triggerSequencer = null;
        /// <summary>
        /// Forwards the layer and cursor events sent after each SetWrapper to packetEditor, which
        /// the constructor registers with it.
        /// </summary>
        private AnalyzerControlEventDispatcher _analyzerControlEventDispatcher = new AnalyzerControlEventDispatcher();



        public ConditionTermDialog(TriggerSequencer triggerSequencer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // These override the designer values (ShowDataColumn true, SupportsMaskChars false),
            // so they must stay after InitializeComponent.
            packetEditor.ShowDataColumn = false;
			packetEditor.Editable = true;
			packetEditor.SupportsMaskChars = true;
            _analyzerControlEventDispatcher.Add(packetEditor);

            helpProvider1.HelpNamespace = HelperFunctions.HelpNamespaceGet();

            this.triggerSequencer = triggerSequencer;
			
			// With a null sequencer the list stays empty and no event is subscribed; Dispose
			// checks the same field before unsubscribing.
			if (triggerSequencer != null)
			{
				triggerSequencer.AllConditionTermsChangedEvent += new EventHandler(triggerSequencer_AllConditionTermsChanged);  
				lbConditions.Items.AddRange(triggerSequencer.AllConditionTerms);
                lbConditions.DisplayMember = "TermName";
				// Selecting index 0 fires lbConditions_SelectedIndexChanged, which loads the first
				// term into the editor; this expects AllConditionTerms to hold at least one term.
				lbConditions.SelectedIndex = 0;
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // A new delegate for the same target and method compares equal to the stored one,
                // so this removes the handler added in the constructor and the sequencer no longer
                // calls into the disposed form.
                if (triggerSequencer != null)
                    triggerSequencer.AllConditionTermsChangedEvent -= new EventHandler(triggerSequencer_AllConditionTermsChanged);
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Writes the editor controls back into currentTerm according to its type, clears its
        /// Changed flag and disables Apply. With reload true it then reloads the term, so the
        /// controls show what was actually stored, including a refused name or a refused
        /// dynamic-target setting.
        /// </summary>
        private void applyChanges(bool reload)
		{


			if (currentTerm is CounterTerm)
			{
				CounterTerm counterTerm = (CounterTerm)currentTerm;
				//aktuelle Einstellungen lesen und übernehmen
				counterTerm.Counter = cobCounter.SelectedItem.ToString();            
				counterTerm.Operator = cobOperator.SelectedItem.ToString();
				counterTerm.Count = nv_CounterValue.UInt32Value;
			}
			else if (currentTerm is PatternTerm)
			{
				PatternTerm patternTerm = (PatternTerm)currentTerm;


				// Data is rebuilt from the wrapper being edited, so it stores both packet edits
				// and the flag rewrites done by the Target checkbox.
				if (currentWrapper != null)
				{
					patternTerm.Data = PatternTerm.CreateStringFromProtocolWrapper(currentWrapper);

                    //if currentTerm's TermName has changed
                    if (currentTerm.TermName != tbConditionName.Text)
                    {
                        // A rename is refused when another term already has the new name; the term
                        // keeps its old name, and the text box shows it again on the next reload.
                        if (triggerSequencer.GetConditionTerm(tbConditionName.Text) != null)
                        {
                            string caption = "Cannot change Condition Name!";
                            string message = "Another Condition with this name already exists,\nthe new name will not be set!";

                            MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                        }
                        else
                        {
                            currentTerm.TermName = tbConditionName.Text;
                            // Raising the sequencer event rebuilds lbConditions so that the list
                            // shows the new name.
                            triggerSequencer.FireAllConditionTermsChangedEvent();
                        }
                    }

				}
				
				// A source is stored only when the box is checked and a source is selected;
				// otherwise the else branch leaves the term without one.
				if (cbDynPatternTarget.Checked && cobDynPatternSource.SelectedItem != null)
				{
					ConditionTerm dynPatternSource = triggerSequencer.GetConditionTerm(cobDynPatternSource.SelectedItem.ToString());
					patternTerm.DynamicPatternSource = dynPatternSource;
					
					// The sequencer validates the target count after the assignment. On failure
					// the source is cleared and the box is unchecked, and the uncheck's handler
					// rewrites the flag characters back, which is why Data is rebuilt from
					// currentWrapper again.
					if (!triggerSequencer.CheckDynamicPatternTargets())
					{
						string caption = "Cannot set Dynamic Pattern Target!";
						string message = "This Pattern Term cannot be set as a Dynamic Pattern Target,\nmaximum number of Dynamic Pattern Targets reached!";

						MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
						cbDynPatternTarget.Checked = false;
						patternTerm.DynamicPatternSource = null;
						if (currentWrapper != null)
							patternTerm.Data = PatternTerm.CreateStringFromProtocolWrapper(currentWrapper);
					}
				}
				else
				{
					patternTerm.DynamicPatternSource = null;
				}
			}

			// Runs for every term type, so even terms with nothing editable leave this method
			// marked unchanged.
			if (currentTerm != null)
				currentTerm.Changed = false;
			buApply.Enabled = false;



			
			if (reload)
				loadCurrentConditionTerm();
		}

		/// <summary>
		/// Shows currentTerm: hides all five panels, then docks and shows the one that matches its
		/// type and fills its controls. Control changes made while loading raise handlers that set
		/// Changed, so Changed is cleared and Apply is disabled at the end.
		/// </summary>
		private void loadCurrentConditionTerm()
		{
            try 
            {
                // Layout is suspended for the whole load so that showing, hiding and docking
                // panels does not relayout after each step; the finally block resumes it even when
                // a step throws.
                SuspendLayout();
                pPacket.SuspendLayout();
                pCounter.SuspendLayout();
                pTrue.SuspendLayout();
                pExtTriggerIn.SuspendLayout();
                pProtocolError.SuspendLayout();
                pPacketView.SuspendLayout();
                packetEditor.SuspendLayout();                
                pPacket.SuspendLayout();

                pCounter.Visible = false;
                pPacket.Visible = false;
                pTrue.Visible = false;
                pExtTriggerIn.Visible = false;
                pProtocolError.Visible = false;


                // Clearing first makes the later Checked = true, for a term with a source, always
                // a real change, so cbDynPatternTarget_CheckedChanged runs.
                cbDynPatternTarget.Checked = false;


                // Cleared so that a non-pattern term never applies a wrapper left over from a
                // previously shown pattern term.
                currentWrapper = null;
                AcceptButton = null;

                if (currentTerm is PatternTerm)
                {
                    PatternTerm patternTerm = (PatternTerm)currentTerm;

                    pPacket.Dock = DockStyle.Fill;
                    tbConditionName.Text = patternTerm.TermName;

                    // A null result means the Data string could not be decoded and leads to the
                    // error branch below.
                    currentWrapper = PatternTerm.CreateProtocolWrapperFromString(patternTerm.Data);

                    if (patternTerm.DynamicPatternSource != null)
                    {
                        // This runs the CheckedChanged handler, which replaces currentWrapper with
                        // a copy whose flag characters are rewritten and enables the source box,
                        // whose EnabledChanged handler fills it; fillDynPatternSources is then
                        // called again here.
                        cbDynPatternTarget.Checked = true;
                        fillDynPatternSources();
                    }
                    else
                    {
                        cbDynPatternTarget.Checked = false;
                        cobDynPatternSource.Items.Clear();
                    }

                    if (currentWrapper != null)
                    {
                        currentWrapper.DataChangedEvent += new ProtocolWrapper.DataChangedEventHandler(currentWrapper_DataChangedEvent);


                        packetEditor.SetWrapper(currentWrapper);					

                        // Each newly set wrapper is followed by these two events, which put the
                        // editor on layer 0 and the cursor on packet 0.
                        _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer, 0));	
                        _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, 0L));

                        packetEditor.Visible = true;

                        // The term's Editable flag governs the packet editor, the name box and the
                        // dynamic-pattern group together.
                        packetEditor.Editable = patternTerm.Editable;
                        tbConditionName.Enabled = patternTerm.Editable;
                        gbDynPatternSetup.Enabled = patternTerm.Editable;
                    }
                    else
                    {
                        string caption = "Error Showing Pattern Term!";
                        string message = "An error occurred showing the Pattern Term";
                        
                        MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                        // An empty wrapper replaces the previous one in the editor, so the old
                        // packet data is not kept while the editor is hidden.
                        packetEditor.SetWrapper(new ProtocolWrapper());
                        _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer, 0));	
                        _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, 0L));
                        packetEditor.Visible = false;
                    }

                    pPacket.Visible = true;
                }
                else if (currentTerm is CounterTerm)
                {
                    CounterTerm counterTerm = (CounterTerm)currentTerm;

                    pCounter.Dock = DockStyle.Fill;
                    pCounter.Visible = true;

                    cobCounter.SelectedItem = counterTerm.Counter;
                    cobOperator.SelectedItem = counterTerm.Operator;
                    nv_CounterValue.UInt32Value = counterTerm.Count;
                }
                else if (currentTerm is TrueTerm)
                {
                    pTrue.Dock = DockStyle.Fill;
                    pTrue.Visible = true;
                }
                else if (currentTerm is ExtTriggerTerm)
                {
                    pExtTriggerIn.Dock = DockStyle.Fill;
                    pExtTriggerIn.Visible = true;
                }
                else if (currentTerm is ProtocolErrorTerm)
                {
                    pProtocolError.Dock = DockStyle.Fill;
                    pProtocolError.Visible = true;
                }

                // Clears the Changed flag that the text box, checkbox and packet handlers set
                // while the controls were being filled.
                currentTerm.Changed = false;
                buApply.Enabled = false;
                // Remove is offered only for terms that report themselves Removable;
                // buRemove_Click checks the same flag again.
                buRemove.Enabled = currentTerm.Removable;
            }
            finally
            {
                // resume layout
                pPacket.ResumeLayout(true);
                pCounter.ResumeLayout(true);
                pTrue.ResumeLayout(true);
                pExtTriggerIn.ResumeLayout(true);
                pProtocolError.ResumeLayout(true);
                pPacketView.ResumeLayout(true);
                packetEditor.ResumeLayout(true);
                pPacket.ResumeLayout(true);
              
                // Resuming the form last, with performLayout true, lays out the newly docked panel
                // at once.
                ResumeLayout(true);
            }

        }
		
		
		/// <summary>
		/// Fills the source combo box with the names of every other pattern term whose direction is
		/// compatible with the edited packet. It then selects the stored source, or the first entry
		/// if that source is absent or none is stored.
		/// </summary>
		private void fillDynPatternSources()
		{
			try
			{
				cobDynPatternSource.SuspendLayout();				
				cobDynPatternSource.Items.Clear();
				
				PatternTerm current = null;
				
				// Returning inside try still runs the finally block, which leaves the box empty
				// but with layout resumed.
				if (currentWrapper == null)
					return;
				
				
				ProtocolInterface.Direction currentDirection, termDirection;
				
				foreach (ConditionTerm term in triggerSequencer.AllConditionTerms)
				{
					if ((term is PatternTerm) && (term != currentTerm))
					{
						current = (PatternTerm)term;

						// The edited term's direction is read from the wrapper, while the other
						// terms give theirs through Direction.
						currentDirection = currentWrapper.GetDirection(0, 1);
						termDirection = current.Direction;
			
						// A term qualifies when either side is DIR_BOTH or the two directions
						// differ; two terms with the same single direction are left out.
						if ((currentDirection == ProtocolInterface.Direction.DIR_BOTH) ||
							(termDirection == ProtocolInterface.Direction.DIR_BOTH))
						{
							cobDynPatternSource.Items.Add(current.TermName);
							
						}
						else
						{
							if (currentDirection != termDirection)
								cobDynPatternSource.Items.Add(current.TermName);
						}
					}
				}
			
				// select item
				if (currentTerm is PatternTerm)
				{
					ConditionTerm source = ((PatternTerm)currentTerm).DynamicPatternSource;

					if (source == null)
					{
						if (cobDynPatternSource.Items.Count > 0)
							cobDynPatternSource.SelectedIndex = 0;
					}
					else
					{
						if (cobDynPatternSource.Items.Contains(source.TermName))
							cobDynPatternSource.SelectedItem = source.TermName;
						else if (cobDynPatternSource.Items.Count > 0)
							cobDynPatternSource.SelectedIndex = 0;
					}
				}
			}
			finally
			{
				cobDynPatternSource.ResumeLayout(true);
			}
		}
		
		
		/// <summary>
		/// Asks for a name and a default pattern. It then either selects an existing term of that
		/// name, or creates a PatternTerm from the chosen pattern's Data and LaneZeroPattern and
		/// adds it to the sequencer. Returns the name dialog's result, or Cancel when no pattern
		/// was chosen; errors while adding are shown in a message box.
		/// </summary>
		public DialogResult showConditionTermNameDialog(string defaultPattern)
		{
			ConditionTermNameDialog nameDialog = new ConditionTermNameDialog();
			DialogResult d = DialogResult.Cancel;
			
			PatternTerm pTerm = new PatternTerm();

			try
			{
                nameDialog.PatternTerms = DefaultPatternTerms.PatternTerms;
				// Suggests a name one past the term count; for example, with 4 terms it proposes
				// "Term5". The user may still enter a name already in use, which is handled below.
				nameDialog.tbName.Text = "Term" + (triggerSequencer.AllConditionTerms.Length + 1).ToString();
				
				if (defaultPattern != null)
				{
                    // Every entry is compared, so if several share the description the last match
                    // is preselected; with no match the dialog keeps its own selection.
                    foreach (DefaultPatternTerms.PatternTermStorage sit in DefaultPatternTerms.PatternTerms) 
					{
						if (sit.Description == defaultPattern)
						{
							nameDialog.SelectedPatternTerm = sit;
						}
					}
				}
			
                d = nameDialog.ShowDialog(Form.ActiveForm);
                
				if (d == DialogResult.OK)
				{
					// Check if a ConditionTerm with this name already exists
					ConditionTerm termExists = triggerSequencer.GetConditionTerm(nameDialog.tbName.Text);

					// An existing name is not duplicated: that term is selected, which loads it
					// through the selection handler, and nothing is added.
					if (termExists != null)
					{
						// activate term in list and show it
						lbConditions.SelectedItem = termExists;
					}
					else
					{
                        DefaultPatternTerms.PatternTermStorage pattern = nameDialog.SelectedPatternTerm;

                        // The early return still runs the finally block, so the name dialog is
                        // disposed.
                        if (pattern == null)
                            return DialogResult.Cancel;

						pTerm.TermName = nameDialog.tbName.Text;
						pTerm.Data = String.Copy(pattern.Data);
						pTerm.LaneZeroPattern = pattern.LaneZeroPattern;
                      

						// add the term to TriggerSequencer
						triggerSequencer.AddConditionTerm(pTerm);
                        // Selecting the new term, once the list holds it, runs
                        // lbConditions_SelectedIndexChanged, which may first prompt about
                        // unapplied changes on the term being left and then loads the new one.
                        lbConditions.SelectedItem = pTerm;
					}
				}
			}
			catch (Exception exc)
			{
                string caption = "Error adding Pattern Term!";
                // The message shows whatever name had been set on pTerm before the failure.
                string message = "An error occurred while adding Pattern Term \""+pTerm.TermName+"\"! ("+exc.Message+")";

                MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
			}
			finally
			{
				nameDialog.Dispose();
				nameDialog = null;				
			}
			
			return d;
		}
		
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConditionTermDialog));
            this.pPacketView = new System.Windows.Forms.Panel();
            this.packetEditor = new Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.PacketDecodeWindow();
            this.pConditionList = new System.Windows.Forms.Panel();
            this.buRemove = new System.Windows.Forms.Button();
            this.buAdd = new System.Windows.Forms.Button();
            this.lbConditions = new System.Windows.Forms.ListBox();
            this.lConditions = new System.Windows.Forms.Label();
            this.pButton = new System.Windows.Forms.Panel();
            this.buHelp = new System.Windows.Forms.Button();
            this.buClose = new System.Windows.Forms.Button();
            this.buReset = new System.Windows.Forms.Button();
            this.buApply = new System.Windows.Forms.Button();
            this.buOk = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.cobOperator = new System.Windows.Forms.ComboBox();
            this.cobCounter = new System.Windows.Forms.ComboBox();
            this.pConditionEdit = new System.Windows.Forms.Panel();
            this.pCounter = new System.Windows.Forms.Panel();
            this.nv_CounterValue = new Agilent.BRARENIA.ALDEREL.Components.NumericValueEditPanel();
            this.pTrue = new System.Windows.Forms.Panel();
            this.lTrue = new System.Windows.Forms.Label();
            this.pProtocolError = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.pExtTriggerIn = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.pPacket = new System.Windows.Forms.Panel();
            this.gbConditionName = new System.Windows.Forms.GroupBox();
            this.tbConditionName = new System.Windows.Forms.TextBox();
            this.lConditionName = new System.Windows.Forms.Label();
            this.gbDynPatternSetup = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbDynPatternTarget = new System.Windows.Forms.CheckBox();
            this.cobDynPatternSource = new System.Windows.Forms.ComboBox();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.pPacketView.SuspendLayout();
            this.pConditionList.SuspendLayout();
            this.pButton.SuspendLayout();
            this.pConditionEdit.SuspendLayout();
            this.pCounter.SuspendLayout();
            this.pTrue.SuspendLayout();
            this.pProtocolError.SuspendLayout();
            this.pExtTriggerIn.SuspendLayout();
            this.pPacket.SuspendLayout();
            this.gbConditionName.SuspendLayout();
            this.gbDynPatternSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // pPacketView
            // 
            this.pPacketView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pPacketView.Controls.Add(this.packetEditor);
            this.pPacketView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPacketView.Location = new System.Drawing.Point(0, 48);
            this.pPacketView.Name = "pPacketView";
            this.pPacketView.Size = new System.Drawing.Size(544, 256);
            this.pPacketView.TabIndex = 5;
            // 
            // packetEditor
            // 
            this.packetEditor.AutoScroll = true;
            this.packetEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.packetEditor.HiddenFields = null;
            this.packetEditor.Location = new System.Drawing.Point(0, 0);
            this.packetEditor.Name = "packetEditor";
            this.packetEditor.ScaleFactor = 0F;
            this.packetEditor.ShowDataColumn = true;
            this.packetEditor.Size = new System.Drawing.Size(540, 252);
            this.packetEditor.SupportsMaskChars = false;
            this.packetEditor.TabIndex = 0;
            // 
            // pConditionList
            // 
            this.pConditionList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pConditionList.Controls.Add(this.buRemove);
            this.pConditionList.Controls.Add(this.buAdd);
            this.pConditionList.Controls.Add(this.lbConditions);
            this.pConditionList.Controls.Add(this.lConditions);
            this.pConditionList.Dock = System.Windows.Forms.DockStyle.Left;
            this.pConditionList.Location = new System.Drawing.Point(0, 0);
            this.pConditionList.Name = "pConditionList";
            this.pConditionList.Size = new System.Drawing.Size(144, 418);
            this.pConditionList.TabIndex = 1;
            this.pConditionList.Visible = false;
            // 
            // buRemove
            // 
            this.buRemove.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.buRemove.Enabled = false;
            this.buRemove.Location = new System.Drawing.Point(72, 384);
            this.buRemove.Name = "buRemove";
            this.buRemove.Size = new System.Drawing.Size(64, 23);
            this.buRemove.TabIndex = 7;
            this.buRemove.Text = "Remove";
            this.buRemove.Click += new System.EventHandler(this.buRemove_Click);
            // 
            // buAdd
            // 
            this.buAdd.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.buAdd.Location = new System.Drawing.Point(8, 384);
            this.buAdd.Name = "buAdd";
            this.buAdd.Size = new System.Drawing.Size(56, 23);
            this.buAdd.TabIndex = 6;
            this.buAdd.Text = "Add...";
            this.buAdd.Click += new System.EventHandler(this.buAdd_Click);
            // 
            // lbConditions
            // 
            this.lbConditions.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lbConditions.Location = new System.Drawing.Point(6, 32);
            this.lbConditions.Name = "lbConditions";
            this.lbConditions.Size = new System.Drawing.Size(128, 329);
            this.lbConditions.TabIndex = 5;
            this.lbConditions.SelectedIndexChanged += new System.EventHandler(this.lbConditions_SelectedIndexChanged);
            // 
            // lConditions
            // 
            this.lConditions.Location = new System.Drawing.Point(8, 8);
            this.lConditions.Name = "lConditions";
            this.lConditions.Size = new System.Drawing.Size(96, 16);
            this.lConditions.TabIndex = 3;
            this.lConditions.Text = "Conditions:";
            this.lConditions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pButton
            // 
            this.pButton.Controls.Add(this.buHelp);
            this.pButton.Controls.Add(this.buClose);
            this.pButton.Controls.Add(this.buReset);
            this.pButton.Controls.Add(this.buApply);
            this.pButton.Controls.Add(this.buOk);
            this.pButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pButton.Location = new System.Drawing.Point(0, 421);
            this.pButton.Name = "pButton";
            this.pButton.Size = new System.Drawing.Size(632, 32);
            this.pButton.TabIndex = 2;
            // 
            // buHelp
            // 
            this.buHelp.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buHelp.Location = new System.Drawing.Point(552, 5);
            this.buHelp.Name = "buHelp";
            this.buHelp.Size = new System.Drawing.Size(72, 23);
            this.buHelp.TabIndex = 4;
            this.buHelp.Text = "Help";
            this.buHelp.Click += new System.EventHandler(this.buHelp_Click);
            // 
            // buClose
            // 
            this.buClose.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buClose.Location = new System.Drawing.Point(472, 5);
            this.buClose.Name = "buClose";
            this.buClose.Size = new System.Drawing.Size(72, 23);
            this.buClose.TabIndex = 3;
            this.buClose.Text = "Close";
            this.buClose.Click += new System.EventHandler(this.buClose_Click);
            // 
            // buReset
            // 
            this.buReset.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buReset.Location = new System.Drawing.Point(392, 5);
            this.buReset.Name = "buReset";
            this.buReset.Size = new System.Drawing.Size(72, 23);
            this.buReset.TabIndex = 2;
            this.buReset.Text = "Reset";
            this.buReset.Click += new System.EventHandler(this.buReset_Click);
            // 
            // buApply
            // 
            this.buApply.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buApply.Location = new System.Drawing.Point(312, 5);
            this.buApply.Name = "buApply";
            this.buApply.Size = new System.Drawing.Size(72, 23);
            this.buApply.TabIndex = 1;
            this.buApply.Text = "Apply";
            this.buApply.Click += new System.EventHandler(this.buApply_Click);
            // 
            // buOk
            // 
            this.buOk.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buOk.Location = new System.Drawing.Point(232, 4);
            this.buOk.Name = "buOk";
            this.buOk.Size = new System.Drawing.Size(72, 24);
            this.buOk.TabIndex = 0;
            this.buOk.Text = "OK";
            this.buOk.Click += new System.EventHandler(this.buOk_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(144, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 418);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 418);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(632, 3);
            this.splitter2.TabIndex = 4;
            this.splitter2.TabStop = false;
            // 
            // cobOperator
            // 
            this.cobOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobOperator.Enabled = false;
            this.cobOperator.Items.AddRange(new object[] {
            ">="});
            this.cobOperator.Location = new System.Drawing.Point(144, 31);
            this.cobOperator.Name = "cobOperator";
            this.cobOperator.Size = new System.Drawing.Size(48, 21);
            this.cobOperator.TabIndex = 1;
            // 
            // cobCounter
            // 
            this.cobCounter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobCounter.Enabled = false;
            this.cobCounter.Items.AddRange(new object[] {
            "C1",
            "C2"});
            this.cobCounter.Location = new System.Drawing.Point(8, 31);
            this.cobCounter.Name = "cobCounter";
            this.cobCounter.Size = new System.Drawing.Size(121, 21);
            this.cobCounter.TabIndex = 0;
            // 
            // pConditionEdit
            // 
            this.pConditionEdit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pConditionEdit.Controls.Add(this.pCounter);
            this.pConditionEdit.Controls.Add(this.pTrue);
            this.pConditionEdit.Controls.Add(this.pProtocolError);
            this.pConditionEdit.Controls.Add(this.pExtTriggerIn);
            this.pConditionEdit.Controls.Add(this.pPacket);
            this.pConditionEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pConditionEdit.Location = new System.Drawing.Point(147, 0);
            this.pConditionEdit.Name = "pConditionEdit";
            this.pConditionEdit.Size = new System.Drawing.Size(485, 418);
            this.pConditionEdit.TabIndex = 8;
            // 
            // pCounter
            // 
            this.pCounter.Controls.Add(this.nv_CounterValue);
            this.pCounter.Controls.Add(this.cobCounter);
            this.pCounter.Controls.Add(this.cobOperator);
            this.pCounter.Location = new System.Drawing.Point(48, 216);
            this.pCounter.Name = "pCounter";
            this.pCounter.Size = new System.Drawing.Size(400, 100);
            this.pCounter.TabIndex = 9;
            // 
            // nv_CounterValue
            // 
            this.nv_CounterValue.BinaryValue = "00000000000000000000000000000000";
            this.nv_CounterValue.DisplayCoding = Agilent.BRARENIA.ALDEREL.Components.NUMERIC_VALUE_TEXTBOX_CODING.HEX;
            this.nv_CounterValue.Location = new System.Drawing.Point(216, 32);
            this.nv_CounterValue.Name = "nv_CounterValue";
            this.nv_CounterValue.SignificantBits = 32;
            this.nv_CounterValue.Size = new System.Drawing.Size(169, 20);
            this.nv_CounterValue.SupportsMaskChars = false;
            this.nv_CounterValue.TabIndex = 2;
            this.nv_CounterValue.Value = "0";
            this.nv_CounterValue.ValueChanged += new System.EventHandler(this.nv_CounterValue_ValueChanged);
            // 
            // pTrue
            // 
            this.pTrue.Controls.Add(this.lTrue);
            this.pTrue.Location = new System.Drawing.Point(-104, 128);
            this.pTrue.Name = "pTrue";
            this.pTrue.Size = new System.Drawing.Size(352, 100);
            this.pTrue.TabIndex = 10;
            // 
            // lTrue
            // 
            this.lTrue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lTrue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTrue.Location = new System.Drawing.Point(40, 24);
            this.lTrue.Name = "lTrue";
            this.lTrue.Size = new System.Drawing.Size(264, 48);
            this.lTrue.TabIndex = 0;
            this.lTrue.Text = "This Condition Term will always evaluate to true!";
            // 
            // pProtocolError
            // 
            this.pProtocolError.Controls.Add(this.label4);
            this.pProtocolError.Location = new System.Drawing.Point(264, 104);
            this.pProtocolError.Name = "pProtocolError";
            this.pProtocolError.Size = new System.Drawing.Size(352, 100);
            this.pProtocolError.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(40, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(264, 48);
            this.label4.TabIndex = 0;
            this.label4.Text = "This Condition is true if a disparity error is detected on the link";
            // 
            // pExtTriggerIn
            // 
            this.pExtTriggerIn.Controls.Add(this.label3);
            this.pExtTriggerIn.Location = new System.Drawing.Point(312, 168);
            this.pExtTriggerIn.Name = "pExtTriggerIn";
            this.pExtTriggerIn.Size = new System.Drawing.Size(376, 100);
            this.pExtTriggerIn.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(40, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(288, 48);
            this.label3.TabIndex = 0;
            this.label3.Text = "This Condition is true, if the External Trigger Input Pin is asserted";
            // 
            // pPacket
            // 
            this.pPacket.Controls.Add(this.pPacketView);
            this.pPacket.Controls.Add(this.gbConditionName);
            this.pPacket.Controls.Add(this.gbDynPatternSetup);
            this.pPacket.Location = new System.Drawing.Point(16, 8);
            this.pPacket.Name = "pPacket";
            this.pPacket.Size = new System.Drawing.Size(544, 352);
            this.pPacket.TabIndex = 8;
            // 
            // gbConditionName
            // 
            this.gbConditionName.Controls.Add(this.tbConditionName);
            this.gbConditionName.Controls.Add(this.lConditionName);
            this.gbConditionName.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbConditionName.Location = new System.Drawing.Point(0, 0);
            this.gbConditionName.Name = "gbConditionName";
            this.gbConditionName.Size = new System.Drawing.Size(544, 48);
            this.gbConditionName.TabIndex = 12;
            this.gbConditionName.TabStop = false;
            // 
            // tbConditionName
            // 
            this.tbConditionName.Location = new System.Drawing.Point(112, 16);
            this.tbConditionName.Name = "tbConditionName";
            this.tbConditionName.Size = new System.Drawing.Size(208, 20);
            this.tbConditionName.TabIndex = 1;
            this.tbConditionName.Text = "";
            this.tbConditionName.TextChanged += new System.EventHandler(this.tbConditionName_TextChanged);
            // 
            // lConditionName
            // 
            this.lConditionName.Location = new System.Drawing.Point(8, 16);
            this.lConditionName.Name = "lConditionName";
            this.lConditionName.TabIndex = 0;
            this.lConditionName.Text = "Condition Name:";
            this.lConditionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbDynPatternSetup
            // 
            this.gbDynPatternSetup.Controls.Add(this.label2);
            this.gbDynPatternSetup.Controls.Add(this.label1);
            this.gbDynPatternSetup.Controls.Add(this.cbDynPatternTarget);
            this.gbDynPatternSetup.Controls.Add(this.cobDynPatternSource);
            this.gbDynPatternSetup.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbDynPatternSetup.Location = new System.Drawing.Point(0, 304);
            this.gbDynPatternSetup.Name = "gbDynPatternSetup";
            this.gbDynPatternSetup.Size = new System.Drawing.Size(544, 48);
            this.gbDynPatternSetup.TabIndex = 11;
            this.gbDynPatternSetup.TabStop = false;
            this.gbDynPatternSetup.Text = "Dynamic Trigger Pattern";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label2.Location = new System.Drawing.Point(432, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 24);
            this.label2.TabIndex = 11;
            this.label2.Text = "as Source";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(80, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 24);
            this.label1.TabIndex = 10;
            this.label1.Text = "Use";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbDynPatternTarget
            // 
            this.cbDynPatternTarget.Location = new System.Drawing.Point(8, 16);
            this.cbDynPatternTarget.Name = "cbDynPatternTarget";
            this.cbDynPatternTarget.Size = new System.Drawing.Size(64, 24);
            this.cbDynPatternTarget.TabIndex = 9;
            this.cbDynPatternTarget.Text = "Target";
            this.cbDynPatternTarget.CheckedChanged += new System.EventHandler(this.cbDynPatternTarget_CheckedChanged);
            // 
            // cobDynPatternSource
            // 
            this.cobDynPatternSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.cobDynPatternSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobDynPatternSource.Enabled = false;
            this.cobDynPatternSource.Location = new System.Drawing.Point(120, 16);
            this.cobDynPatternSource.Name = "cobDynPatternSource";
            this.cobDynPatternSource.Size = new System.Drawing.Size(304, 21);
            this.cobDynPatternSource.TabIndex = 7;
            this.cobDynPatternSource.EnabledChanged += new System.EventHandler(this.cobDynPatternSource_EnabledChanged);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "help";
            // 
            // ConditionTermDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.pConditionEdit);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pConditionList);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.pButton);
            this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Edit_Condition.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConditionTermDialog";
            this.helpProvider1.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.pPacketView.ResumeLayout(false);
            this.pConditionList.ResumeLayout(false);
            this.pButton.ResumeLayout(false);
            this.pConditionEdit.ResumeLayout(false);
            this.pCounter.ResumeLayout(false);
            this.pTrue.ResumeLayout(false);
            this.pProtocolError.ResumeLayout(false);
            this.pExtTriggerIn.ResumeLayout(false);
            this.pPacket.ResumeLayout(false);
            this.gbConditionName.ResumeLayout(false);
            this.gbDynPatternSetup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Applies without reloading, since the form closes right after; the OK result is set
		/// before Close.
		/// </summary>
		private void buOk_Click(object sender, System.EventArgs e)
		{
			applyChanges(false);
			DialogResult = DialogResult.OK;
			Close();
		}

		private void lbConditions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Ignored while the sequencer handler rebuilds the list, so the rebuild neither
            // prompts nor reloads.
            if (disableEventHandling)
                return;

            // Selecting the term already shown neither prompts nor discards edits by reloading.
            if (currentTerm == lbConditions.SelectedItem)
                return;
			
            if (currentTerm != null)
			{
			
				// Pending edits are detected when either Apply is enabled or the term's Changed
				// flag is set. The prompt has no Cancel, so answering No drops the edits and the
				// switch still happens.
				if (buApply.Enabled ||currentTerm.Changed)
				{
                    string caption = "Changes not applied!";
                    string message = "The changes you made have not been applied!\n\nDo you want to apply your changes now?";

                    DialogResult pressed = MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    
					if (pressed == DialogResult.Yes)
						applyChanges(false);
				}
				
				// Moving the handler from the old term to the new one means
				// currentTerm_ChangedEvent hears from the shown term.
				currentTerm.ChangedEvent -= new EventHandler(currentTerm_ChangedEvent);
			}
			
			currentTerm = (ConditionTerm)lbConditions.SelectedItem;

            if (currentTerm != null)
                currentTerm.ChangedEvent += new EventHandler(currentTerm_ChangedEvent);
			
			loadCurrentConditionTerm();				
		}

		private void buClose_Click(object sender, System.EventArgs e)
		{
			// Uses the same pending-edit test as the selection handler, but adds Cancel, which
			// keeps the dialog open.
			if (buApply.Enabled || ((currentTerm != null) && currentTerm.Changed))
			{
                string caption = "Changes not applied!";
                string message = "The changes you made have not been applied!\n\nDo you want to apply your changes now?";

                DialogResult pressed = MessageBox.Show(Form.ActiveForm, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			
				if (pressed == DialogResult.Yes)
					applyChanges(false);
				else if (pressed == DialogResult.Cancel)
					return;
			}
			
			Close();
		}

		private void buApply_Click(object sender, System.EventArgs e)
		{
			// Reloading after apply shows the stored values, for example the old name when a
			// rename was refused.
			applyChanges(true);
		}

		private void buAdd_Click(object sender, System.EventArgs e)
		{
			showConditionTermNameDialog(null);
		}

		private void buReset_Click(object sender, System.EventArgs e)
		{
			// Reloading from the term discards control edits not yet applied, because applyChanges
			// is the only place they are written back.
			loadCurrentConditionTerm();
		}

		/// <summary>
		/// Rewrites up to 16 characters of the serialized pattern, starting 96 characters after its
		/// last comma, and rebuilds the editor from the result. Checking maps '0', '2' and '6' to
		/// '4', and '1', '3' and '7' to '5'. Unchecking maps '4' and '6' to '2', and '5' and '7' to
		/// '3'. For example, "0137" becomes "4555" when checked, and unchecking gives "2333".
		/// </summary>
		private void cbDynPatternTarget_CheckedChanged(object sender, System.EventArgs e)
		{
			gbDynPatternSetup.SuspendLayout();
			PatternTerm p = null;

			if (currentTerm is PatternTerm)
			{
				p = (PatternTerm)currentTerm;
				p.Changed = true;
			}
			else
			{
				// For a non-pattern term the data and the source box are left untouched.
				gbDynPatternSetup.ResumeLayout(false);
				return;
			}
			
            if (cbDynPatternTarget.Checked)
            {
                string strData = PatternTerm.CreateStringFromProtocolWrapper(currentWrapper);
                // With no comma, LastIndexOf gives -1, so the scan starts at index 96 of the
                // string.
                int i = strData.LastIndexOf(",") + 1;
                i += 96; // jump to flag byte

                char[] data = strData.ToCharArray();
                // The loop stops after 16 characters or at the end of the string, whichever comes
                // first; other characters pass unchanged.
                for (int c = 0; (c < 16) && (i < data.Length); ++i, c++)
                {
                    switch (data[i])
                    {
                        case '0':
                            data[i] = '4';
                            break;
                        case '1':
                            data[i] = '5';
                            break;
                        case '2':
                            data[i] = '4';
                            break;
                        case '3':
                            data[i] = '5';
                            break;
                        case '6':
                            data[i] = '4';
                            break;
                        case '7':
                            data[i] = '5';
                            break;
                    }
                }

                // currentWrapper now refers to this new object, and applyChanges serializes it, so
                // the new flags are what gets stored.
                currentWrapper = PatternTerm.CreateProtocolWrapperFromString(new string(data));

                if (currentWrapper != null)
                {
                    currentWrapper.DataChangedEvent +=new ProtocolWrapper.DataChangedEventHandler(currentWrapper_DataChangedEvent);
                    packetEditor.SetWrapper(currentWrapper);	

                    _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer, 0));	
                    _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, 0L));

                    packetEditor.Visible = true; 
                }
            }
			else
			{
                string strData = PatternTerm.CreateStringFromProtocolWrapper(currentWrapper);
                int i = strData.LastIndexOf(",") + 1;
                i += 96; // jump to flag byte

                char[] data = strData.ToCharArray();
                for (int c = 0; (c < 16) && (i < data.Length); ++i, c++)
                {
                    switch (data[i])
                    {
                        case '4':
                            data[i] = '2';
                            break;
                        case '5':
                            data[i] = '3';
                            break;
                        case '6':
                            data[i] = '2';
                            break;
                        case '7':
                            data[i] = '3';
                            break;
                        case '0':
                            break;
                        case '1':
                            break;
                        case '2':
                            break;
                        case '3':
                            break;
                    }
                }

				currentWrapper = PatternTerm.CreateProtocolWrapperFromString(new string(data));

                if (currentWrapper != null)
                {
                    currentWrapper.DataChangedEvent +=new ProtocolWrapper.DataChangedEventHandler(currentWrapper_DataChangedEvent);
                    packetEditor.SetWrapper(currentWrapper);	

                    _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetLayer, 0));	
                    _analyzerControlEventDispatcher.SendEvent(this, new AnalyzerControlEventArgs(AnalyzerControlEventArgs.AnalyzerControlEventType.SetCursorToPacketNr, 0L));

                    packetEditor.Visible = true; 
                }
			}
			
			// Enabling the source box fires cobDynPatternSource_EnabledChanged, which fills it;
			// disabling clears it, so an unchecked target never keeps a list of sources.
			cobDynPatternSource.Enabled = cbDynPatternTarget.Checked;
			label1.Enabled = cbDynPatternTarget.Checked;
			label2.Enabled = cbDynPatternTarget.Checked;
			
			gbDynPatternSetup.ResumeLayout(true);
		}

		private void cobDynPatternSource_EnabledChanged(object sender, System.EventArgs e)
		{
			if (cobDynPatternSource.Enabled)
			{
				fillDynPatternSources();
			}
			else 
				cobDynPatternSource.Items.Clear();
		}

		
		/// <summary>
		/// After removal the previous entry is selected: removing index 3 selects index 2, while
		/// removing index 0 selects the new first entry. The selection change loads that term.
		/// </summary>
		private void buRemove_Click(object sender, System.EventArgs e)
		{
			if (currentTerm != null)
			{
				if (currentTerm.Removable)
				{
					// removing the term refreshes the list box,
					// so the selection is lost and has to be restored
                    int index = lbConditions.SelectedIndex;
					
					triggerSequencer.RemoveConditionTerm(currentTerm);
					
					if (index > 0)
						index--;
					else
						index = 0;

                    lbConditions.SelectedIndex = index;
				}
			}
		}

        /// <summary>
        /// Setting selects the term in the list, which loads it through the selection handler, and
        /// titles the window Edit or Show depending on the term's Editable flag.
        /// </summary>
        public ConditionTerm CurrentTerm
        {
            get
            {
                return currentTerm;
            }
            set
            {
                lbConditions.SelectedItem = value;

                if (value.Editable)
                    Text = "Edit Condition: " + value.TermName;
                else
                    Text = "Show Condition: " + value.TermName;
            }
        }

        private void currentTerm_ChangedEvent(object sender, EventArgs e)
        {
            if (sender == currentTerm)
            {
                // Only events from the shown term update Apply, which follows that term's Changed
                // flag.
                buApply.Enabled =  currentTerm.Changed;
            }
        }

        /// <summary>
        /// The main entry point for the application. Used for testing purposes
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Marks all default terms editable, so every editor panel can be used.
            TriggerSequencer trgSeq = new TriggerSequencer();
            
            foreach (ConditionTerm ct in trgSeq.AllConditionTerms)
                ct.Editable = true;

            Application.Run(new ConditionTermDialog(trgSeq));
        }

        private void buHelp_Click(object sender, System.EventArgs e)
        {
            // Opens the same help topic that the HelpProvider assigns to the form, using the
            // namespace set in the constructor.
            Help.ShowHelp(this, helpProvider1.HelpNamespace, helpProvider1.GetHelpNavigator(this), helpProvider1.GetHelpKeyword(this));
        }

        private void triggerSequencer_AllConditionTermsChanged(object sender, EventArgs e)
        {
            // Rebuilds the list after the sequencer reports a change to its terms, then reselects
            // the shown term. The flag keeps the selection handler quiet during the rebuild, and
            // the finally block always clears it.
            try
            {
                disableEventHandling = true;

                // Events from any other sender are ignored.
                if (sender == triggerSequencer)
                {
                    lbConditions.Items.Clear();	
                    lbConditions.Items.AddRange(triggerSequencer.AllConditionTerms);
                    lbConditions.DisplayMember = "TermName";
                    lbConditions.SelectedItem = currentTerm;
                }
            }
            finally
            {
                disableEventHandling = false;
            }
        }

        private void tbConditionName_TextChanged(object sender, System.EventArgs e)
        {
            // Any name edit marks the term changed; the new name is checked for duplicates only in
            // applyChanges.
            if (currentTerm != null)
                currentTerm.Changed = true;
        }

        private void nv_CounterValue_ValueChanged(object sender, EventArgs e)
        {
            // Counter value edits mark the term changed, just like name and packet edits.
            if (currentTerm != null)
                currentTerm.Changed = true;
        }

        private void currentWrapper_DataChangedEvent(object sender, uint packetNr)
        {
            // Packet edits in the editor mark the term changed; the packet number is not used.
            if (currentTerm != null)
                currentTerm.Changed = true;
        }

	}
}

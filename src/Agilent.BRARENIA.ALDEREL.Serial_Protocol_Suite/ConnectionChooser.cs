using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;


namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Dialog box used to determine session connection path
	/// Offline 
	/// Existing session
	/// New session - Emulator
	/// New session - Protocol Analyzer
	/// </summary>
	public class ConnectionChooser : System.Windows.Forms.Form
	{
		#region Form definition

		public enum SESSION_TYPES {PCIEExerciserToUpstream, PCIEExerciserToDownstream, PCIEAnalyzer};

        private TaldeTec.EAgtSessionMode ConnectionType;
        private int sessionNumber;
		private SESSION_TYPES sessionType;
        private ArrayList FoundSessionsType = new ArrayList();
        private ArrayList FoundSessionsNumbers = new ArrayList();
        private ArrayList FoundSessionsText = new ArrayList();
        public enum OnlineTypes { Offline, Existing, New };
		public enum SESSION_REQUESTOR {PCIEAnalyzer, PCIEExerciser}; // Recognised session requestors
		private SESSION_REQUESTOR SessionRequestor;
		String SubThreadErrors; // Used to pass errors out of child thread
		String SubThreadServerName; // Server name read on the UI thread for the child thread
		private Thread ChildThread;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton ConnectOffline;
		private System.Windows.Forms.RadioButton ConnectNew;
		private System.Windows.Forms.RadioButton ConnectExisting;
		private System.Windows.Forms.GroupBox SessionSettings;
		private System.Windows.Forms.Button StartButton;
		private System.Windows.Forms.ListBox SessionList;
		private System.Windows.Forms.Button ExitButton;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox ServerNameBox;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button helpButton;
		private System.ComponentModel.Container components = null;

		public ConnectionChooser(SESSION_REQUESTOR session_requestor)
		{
			this.ConnectionType = TaldeTec.EAgtSessionMode.eAgtOpenNormal;
			this.SessionRequestor = session_requestor;

			InitializeComponent();

			helpProvider1.HelpNamespace	= HelperFunctions.HelpNamespaceGet();

			ConnectOffline.Checked = true;
			ChildThread = null;
			// The form is shown so the progress dialog has an owner and DoEvents can pump messages
			// during the startup session fetch. It is hidden again at the end of the constructor.
			this.Show(); // We need a window to exist for the child thread to talk to
			Application.DoEvents();


			// The key is opened writable and created if missing, so the registry read here and the
			// write in StartButton_Click have a key to use.
			RegistryKey PathSettings = Registry.CurrentUser.OpenSubKey(HelperFunctions.RegKeyName, true);
			if(PathSettings == null)
			{
				PathSettings = Registry.CurrentUser.CreateSubKey(HelperFunctions.RegKeyName);
			}
			// An empty saved server means the last run was offline, so no session list is fetched
			// and Offline stays checked.
			string ServerName = PathSettings.GetValue("Server","").ToString();
			if(ServerName != "")
			{
				ServerNameBox.Text = ServerName;
				// The handler is called directly with null arguments, which it does not use.
				GetSessionListButton_Click(this,null);
				// If the saved server has no joinable sessions, start in New mode; otherwise start
				// in Existing mode.
				if(SessionList.Items.Count == 0)
				{
					ConnectNew.Checked = true;
				}
				else
				{
					ConnectExisting.Checked = true;
				}
			}
			this.Hide();
			// Under Mono a form shown and hidden again comes up disabled in ShowDialog; a new
			// window for the dialog avoids that.
			this.DestroyHandle();
		}

		// Handle mode click
		private void ModeClick(object sender, System.EventArgs e)
		{
			this.ConnectionType = TaldeTec.EAgtSessionMode.eAgtOpenNormal;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConnectionChooser));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ConnectOffline = new System.Windows.Forms.RadioButton();
            this.ConnectNew = new System.Windows.Forms.RadioButton();
            this.ConnectExisting = new System.Windows.Forms.RadioButton();
            this.SessionSettings = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SessionList = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ServerNameBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.StartButton = new System.Windows.Forms.Button();
            this.ExitButton = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.helpButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SessionSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.groupBox1.Controls.Add(this.ConnectOffline);
            this.groupBox1.Controls.Add(this.ConnectNew);
            this.groupBox1.Controls.Add(this.ConnectExisting);
            this.groupBox1.Location = new System.Drawing.Point(6, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 88);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Connection type";
            // 
            // ConnectOffline
            // 
            this.ConnectOffline.Location = new System.Drawing.Point(4, 62);
            this.ConnectOffline.Name = "ConnectOffline";
            this.ConnectOffline.Size = new System.Drawing.Size(160, 24);
            this.ConnectOffline.TabIndex = 5;
            this.ConnectOffline.TabStop = true;
            this.ConnectOffline.Text = "&Offline mode";
            this.ConnectOffline.CheckedChanged += new System.EventHandler(this.ConnectOffline_CheckedChanged);
            // 
            // ConnectNew
            // 
            this.ConnectNew.Location = new System.Drawing.Point(4, 38);
            this.ConnectNew.Name = "ConnectNew";
            this.ConnectNew.Size = new System.Drawing.Size(192, 24);
            this.ConnectNew.TabIndex = 4;
            this.ConnectNew.Text = "Connect to &new session";
            this.ConnectNew.CheckedChanged += new System.EventHandler(this.ConnectNew_CheckedChanged);
            // 
            // ConnectExisting
            // 
            this.ConnectExisting.Location = new System.Drawing.Point(4, 14);
            this.ConnectExisting.Name = "ConnectExisting";
            this.ConnectExisting.Size = new System.Drawing.Size(168, 24);
            this.ConnectExisting.TabIndex = 3;
            this.ConnectExisting.Text = "Connect to &existing session";
            this.ConnectExisting.CheckedChanged += new System.EventHandler(this.ConnectExisting_CheckedChanged);
            // 
            // SessionSettings
            // 
            this.SessionSettings.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.SessionSettings.Controls.Add(this.button1);
            this.SessionSettings.Controls.Add(this.SessionList);
            this.SessionSettings.Controls.Add(this.label2);
            this.SessionSettings.Controls.Add(this.ServerNameBox);
            this.SessionSettings.Controls.Add(this.label1);
            this.SessionSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SessionSettings.Location = new System.Drawing.Point(6, 96);
            this.SessionSettings.Name = "SessionSettings";
            this.SessionSettings.Size = new System.Drawing.Size(280, 140);
            this.SessionSettings.TabIndex = 4;
            this.SessionSettings.TabStop = false;
            this.SessionSettings.Text = "Session setting";
            // 
            // button1
            // 
            this.button1.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.button1.Location = new System.Drawing.Point(176, 15);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "Get session list";
            this.button1.Click += new System.EventHandler(this.GetSessionListButton_Click);
            // 
            // SessionList
            // 
            this.SessionList.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.SessionList.Location = new System.Drawing.Point(8, 64);
            this.SessionList.Name = "SessionList";
            this.SessionList.Size = new System.Drawing.Size(264, 69);
            this.SessionList.TabIndex = 3;
            this.SessionList.DoubleClick += new System.EventHandler(this.SessionList_DoubleClick);
            this.SessionList.SelectedIndexChanged += new System.EventHandler(this.SessionList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Session list";
            // 
            // ServerNameBox
            // 
            this.ServerNameBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ServerNameBox.AutoSize = false;
            this.ServerNameBox.Location = new System.Drawing.Point(48, 16);
            this.ServerNameBox.Name = "ServerNameBox";
            this.ServerNameBox.Size = new System.Drawing.Size(120, 20);
            this.ServerNameBox.TabIndex = 6;
            this.ServerNameBox.Text = "";
            this.ServerNameBox.TextChanged += new System.EventHandler(this.ServerNameBox_TextChanged);
            this.ServerNameBox.Enter += new System.EventHandler(this.ServerNameBox_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server";
            // 
            // StartButton
            // 
            this.StartButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom 
                | System.Windows.Forms.AnchorStyles.Right);
            this.StartButton.Location = new System.Drawing.Point(48, 248);
            this.StartButton.Name = "StartButton";
            this.StartButton.TabIndex = 5;
            this.StartButton.Text = "Start";
            this.StartButton.Click += new System.EventHandler(this.StartButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.Location = new System.Drawing.Point(128, 248);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.TabIndex = 6;
            this.ExitButton.Text = "Exit";
            // 
            // helpButton
            // 
            this.helpButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom 
                | System.Windows.Forms.AnchorStyles.Right);
            this.helpButton.Location = new System.Drawing.Point(208, 248);
            this.helpButton.Name = "helpButton";
            this.helpButton.TabIndex = 7;
            this.helpButton.Text = "Help";
            this.helpButton.Click += new System.EventHandler(this.buHelp_Click);
            // 
            // ConnectionChooser
            // 
            this.AcceptButton = this.StartButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ExitButton;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.StartButton);
            this.Controls.Add(this.SessionSettings);
            this.Controls.Add(this.groupBox1);
            this.helpProvider1.SetHelpKeyword(this, "PCIEAnalyzerGUI.chm::/Topics/Startup.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConnectionChooser";
            this.helpProvider1.SetShowHelp(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Select type of connection";
            this.groupBox1.ResumeLayout(false);
            this.SessionSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion	

		/// <summary>
		/// User has selected connect to existing session radio button
		/// </summary>
		private void ConnectExisting_CheckedChanged(object sender, System.EventArgs e)
		{
			SessionSettings.Enabled = true;
			SessionList.Enabled     = true;

			SessionList.BackColor = System.Drawing.SystemColors.Window;

			// Existing mode can start only when a session is listed to join.
			if(SessionList.Items.Count > 0)
			{
				StartButton.Enabled = true;
				StartButton.Select();
			}
			else
			{
				StartButton.Enabled = false;
				ServerNameBox.Select();
			}
		}

		/// <summary>
		/// User has selected connect to new session radio button
		/// </summary>
		private void ConnectNew_CheckedChanged(object sender, System.EventArgs e)
		{
			SessionSettings.Enabled = true;
			SessionList.Enabled     = false;

			SessionList.BackColor   = System.Drawing.SystemColors.Control;

			if(ServerNameBox.Text != "")
			{
				StartButton.Select();
			}
			else
			{
				ServerNameBox.Select();
			}

			// New mode needs only a server name, not a session from the list.
			StartButton.Enabled = true;
		}

		/// <summary>
		/// User has selected connect to offline mode radio button
		/// </summary>
		private void ConnectOffline_CheckedChanged(object sender, System.EventArgs e)
		{
			// Offline mode disables the whole server and list group.
			SessionSettings.Enabled = false;
			SessionList.BackColor   = System.Drawing.SystemColors.Control;
			StartButton.Enabled     = true;
			StartButton.Select();
		}		

		/// <summary>
		/// Take session type and return user string
		/// </summary>
		private string SessionTypeToUserString(SESSION_TYPES type)
		{
			switch(type)
			{
				case SESSION_TYPES.PCIEExerciserToDownstream:
					return("PCIE Exerciser To Downstream");
				case SESSION_TYPES.PCIEExerciserToUpstream:
					return("PCIE Exerciser To Upstream");
				default:
					return("PCIE Analyzer");
			}            
		}

		/// <summary>
		/// Take session type and return string for COM calls
		/// </summary>
		private string SessionTypeToCOMString(SESSION_TYPES type)
		{
			switch(type)
			{
				case SESSION_TYPES.PCIEExerciserToDownstream:
					return("PCIEExerciserToDownstream");
				case SESSION_TYPES.PCIEExerciserToUpstream:
					return("PCIEExerciserToUpstream");
				default:
					return("PCIEAnalyzer");
			}
		}

		/// <summary>
		/// Get list of open sessions from server
		/// </summary>
		private void GetSessionList()
		{
			Int32 NumSessions = 0;
			Array FoundSessions = null;

			TaldeTec.AgtSessionManager SessionMgr = CreateCOMObjects.GetSessionManager(SubThreadServerName);
			if(SessionMgr != null)
			{
				SESSION_TYPES[] SessionTypes = null;
				switch(this.SessionRequestor)
				{
					case SESSION_REQUESTOR.PCIEAnalyzer:
						SessionTypes = new SESSION_TYPES[1]{SESSION_TYPES.PCIEAnalyzer};
						break;
					case SESSION_REQUESTOR.PCIEExerciser:
						SessionTypes = new SESSION_TYPES[2]{SESSION_TYPES.PCIEExerciserToDownstream, SESSION_TYPES.PCIEExerciserToUpstream};
						break;
					default:
						SessionTypes = new SESSION_TYPES[1]{SESSION_TYPES.PCIEAnalyzer};
						break;
				}

				this.FoundSessionsText.Clear();
				this.FoundSessionsType.Clear();
				this.FoundSessionsNumbers.Clear();

				// Loop over all session types we care about
				foreach(SESSION_TYPES type in SessionTypes)
				{
					// type.ToString() is passed here while other calls use SessionTypeToCOMString;
					// the two agree because each enum name equals its COM string.
					SessionMgr.ListOpenSessionsByType(type.ToString(), ref NumSessions, ref FoundSessions );
					// Filter results so they only contain the session types we care about
					if(NumSessions > 0)
					{
						foreach(int Number in FoundSessions)
						{
							// Only sessions with a free GUI connection slot are listed; full
							// sessions are silently left out.
							if(SessionMgr.GetMaxGuiConnections(this.SessionTypeToCOMString(type)) > SessionMgr.GetNumGuiConnections(Number, this.SessionTypeToCOMString(type)))
							{
								ArrayList SessionInfo = new ArrayList();
								// Display sesionID and ports so we can choose correct analyzer
								TaldeTec.IAgtTestSession Session = CreateCOMObjects.ConnectSession(SessionMgr, Number);
								AgtSession.IAgtPortSelector PortSelect = CreateCOMObjects.GetPortSelector(Session);
								int NumPorts = 0;
								Array Ports = null;
								SessionMgr.ListSessionPorts(Number, ref NumPorts, ref Ports);
								if(NumPorts > 0)
								{
									foreach(int port in Ports)
									{
										int FamilyGroup;
										int PortId;
										PortSelect.GetPortDetails(port, out FamilyGroup, out PortId);
										SessionInfo.Add (FamilyGroup + "/" + PortId);
									}
									string[] PortList = new string[SessionInfo.Count];
									SessionInfo.CopyTo(PortList);

									// Each entry reads as the number, the user type string and the
									// ports, e.g. "3(PCIE Analyzer)(1/0,1/1)".
									this.FoundSessionsText.Add(Number.ToString() + "(" + this.SessionTypeToUserString(type) + ")(" + String.Join(",", PortList) + ")");
								}
								else
								{
									this.FoundSessionsText.Add(Number.ToString() + "(" + this.SessionTypeToUserString(type) + ")(No ports)");
								}
								// These two lists stay parallel to SessionList.Items, so list
								// index i maps to FoundSessionsNumbers[i] and
								// FoundSessionsType[i]. Both lists and the items must be added and
								// cleared together, because SessionList_SelectedIndexChanged
								// indexes them with the list's index.
								this.FoundSessionsType.Add(type);
								this.FoundSessionsNumbers.Add(Number);
							}
						}
					}
				}

				// A null SubThreadErrors tells the waiting UI thread that the fetch succeeded; any
				// text is shown to the user as an error.
				SubThreadErrors = null;
			}
			else
			{
				SubThreadErrors = "Unable to connect to server. Please check server is running and platform-software is installed correctly.";
			}
		}

		/// <summary>
		/// Default and read the server name - run on the UI thread
		/// </summary>
		private void PrepareServerName()
		{
			if(ServerNameBox.Text == "")
			{
				ServerNameBox.Text = "localhost";
			}
			SubThreadServerName = ServerNameBox.Text;
		}

		/// <summary>
		/// Prepare the form for a session list fetch - run on the UI thread
		/// </summary>
		private void PrepareSessionList()
		{
			this.AcceptButton = StartButton;
			PrepareServerName();
		}

		/// <summary>
		/// Show the fetched session list - run on the UI thread
		/// </summary>
		private void ShowSessionList()
		{
			SessionList.Items.Clear();
			SessionList.Items.AddRange(this.FoundSessionsText.ToArray());
			if(this.FoundSessionsNumbers.Count > 0)
			{
				// Selecting the first item raises SelectedIndexChanged, which fills
				// sessionNumber and sessionType.
				SessionList.SelectedIndex = 0;
				StartButton.Enabled = true;
				this.AcceptButton = StartButton;
			}
			else
			{
				// If connecting to existing session establish server is running but has no sessions from us
				if(this.ConnectExisting.Checked == true)
				{
					StartButton.Enabled = false;
					// In Existing mode with nothing listed, Enter re-runs the fetch instead of
					// pressing a disabled Start.
					this.AcceptButton = this.button1;
				}
			}
		}

		/// <summary>
		/// User selected pressed the "Get session list button"
		/// </summary>
		private void GetSessionListButton_Click(object sender, EventArgs e)
		{
			// Show dialog telling user we are searching
			ProgressForm ProgressForm1 = new ProgressForm(this, "Getting list of open sessions from " + this.ServerNameBox.Text, false, true);
			ProgressForm1.Show();
			PrepareSessionList();
			ChildThread = new System.Threading.Thread(new ThreadStart(GetSessionList) );

			ChildThread.Name = "Get session list thread";
			ChildThread.Start();

			// We want to remove the dialog box once the session connect thread exits, but by blocking on the child thread
			// we stop the dialog box painting itself, so we use a while loop
			int BailOut = 100;
			// BailOut is checked before it is decremented, so the loop gives up after 101 failed
			// one-second joins, about 101 seconds.
			while(false == ChildThread.Join(1000))
			{
				// Give up after about a hundred seconds
				if(BailOut-- == 0)
				{
					SubThreadErrors = "Timeout getting session list";
					break;
				}
					// This keeps the progress dialog painting while the worker runs. It also
					// processes other pending input on this form.
					Application.DoEvents(); // Allow dialog to repaint
			}

			ProgressForm1.Dispose();

			if(SubThreadErrors != null)
			{
				System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Form.ActiveForm, SubThreadErrors, "Error getting session list");
				// After an error, Enter retries the session list.
				this.AcceptButton = this.button1;
			}
			else
			{
				ShowSessionList();
			}
		}

		/// <summary>
		/// User has pressed the start button
		/// </summary>
		private void StartButton_Click(object sender, System.EventArgs e)
		{
			RegistryKey PathSettings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(HelperFunctions.RegKeyName, true);
			// Online modes remember the server; Offline stores an empty name, so the next startup
			// stays offline.
			if(this.ConnectOffline.Checked == false)
			{
				PathSettings.SetValue("Server", this.ServerNameBox.Text);
			}
			else
			{
				PathSettings.SetValue("Server","");
			}

			if(this.ConnectNew.Checked == true)
			{
				// If we are an exerciser we may ned to choose type
				this.sessionType = SESSION_TYPES.PCIEAnalyzer;
				if(this.SessionRequestor == SESSION_REQUESTOR.PCIEExerciser)
				{
					ConnectionTypeChooser theChooser = new ConnectionTypeChooser();
					if(theChooser.ShowDialog() == DialogResult.OK)
					{
						this.sessionType = theChooser.Type;
					}
					else // User cancelled  connection type dialog
					{
						// Cancelling the type chooser leaves DialogResult unset, so this dialog
						// stays open. The server name has already been saved at this point.
						return;
					}
				}
				// Show dialog telling user we are creating a session
				ProgressForm ProgressForm1 = new ProgressForm(this, "Connecting to server, please wait", false, true);
				ProgressForm1.Show();

				// Start child thread to connect to server
				SubThreadErrors = null;
				// An empty server name means localhost, as for the session list.
				PrepareServerName();
				ChildThread = new System.Threading.Thread(new ThreadStart(ConnectToServer) );
				ChildThread.Name = "Connect to server thread";
				ChildThread.Start();

				// We want to remove the dialog box once the session connect thread exits, but by blocking on the child thread
				// we stop the dialog box painting itself, so we use a while loop
				int BailOut = 100;
				// With 100 ms joins and the same countdown, this gives up after 101 failed joins,
				// about 10 seconds.
				while(false == ChildThread.Join(100))
				{
					// Give up after ten seconds
					if(BailOut-- == 0)
					{
						SubThreadErrors = "Timeout connecting to server";
						break;
					}
					Application.DoEvents(); // Allow dialog to repaint
				}

				ProgressForm1.Dispose();

				if(SubThreadErrors != null)
				{
					System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Form.ActiveForm, SubThreadErrors, "Error creating new session");
					return;
				}
			}

			// Setting DialogResult closes the modal dialog. Existing and Offline modes reach this
			// point without any server work.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		///  Create a new session and connect - run in seperate thread
		/// </summary>
		private void ConnectToServer()
		{
			TaldeTec.AgtSessionManager SessionMgr = CreateCOMObjects.GetSessionManager(SubThreadServerName);
			if(SessionMgr != null)
			{
				try
				{
					// The new session number is kept for the caller through SessionNumber.
					sessionNumber = SessionMgr.OpenSession(this.SessionTypeToCOMString(sessionType), ConnectionType );
				}
				catch(System.Runtime.InteropServices.COMException)
				{
					SubThreadErrors = "ERROR: Could not open new session. Please check sessionmanager is running and permissions are correct";
					return;
				}


				// Set maximum number of clients else we have to display popup
				// Have to do it this way since interface does not support setting max to infinity
				SessionMgr.SetMaxGuiConnections(SessionTypeToCOMString(sessionType), Int32.MaxValue);

				// Connect to the new session
				try
				{
					CreateCOMObjects.ConnectSession(SessionMgr, sessionNumber );
				}
				catch(System.Runtime.InteropServices.COMException)
				{
					SubThreadErrors = "ERROR: Could not add port to session. Check whether port is in use by another session";
				}
			}
			else
			{
				SubThreadErrors = "Unable to connect to server. Please check server is running and platform-software is installed correctly.";
			}
		}

		/// <summary>
		/// User has changed the item selected in the session list
		/// </summary>
		private void SessionList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.sessionNumber = (int)this.FoundSessionsNumbers[SessionList.SelectedIndex];
			this.sessionType  =  (SESSION_TYPES)this.FoundSessionsType[SessionList.SelectedIndex];
			StartButton.Enabled = true;
		}

		/// <summary>
		/// User has changed the name of the session list
		/// </summary>
		private void ServerNameBox_TextChanged(object sender, System.EventArgs e)
		{
			// A new server name makes the listed sessions stale. In Existing mode, Start stays
			// disabled until the list is fetched again.
			SessionList.Items.Clear();
			if(this.ConnectExisting.Checked == true)
			{
				StartButton.Enabled = false;
			}
		}

		/// <summary>
		/// The server name box has been entered
		/// </summary>
		private void ServerNameBox_Enter(object sender, System.EventArgs e)
		{
			// In Existing mode, Enter in the server box fetches the list; in other modes, it
			// starts.
			if(this.ConnectExisting.Checked == true)
			{
				this.AcceptButton = this.button1;
			}
			else
			{
				this.AcceptButton = this.StartButton;
			}
		}

		private void SessionList_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click starts only when Start itself would be allowed.
			if(StartButton.Enabled == true)
			{
				StartButton_Click(sender, e);
			}
		}

		#region Help
		/// <summary>
		/// The help button has been pressed
		/// </summary>
		private void buHelp_Click(object sender, System.EventArgs e)
		{
			// This opens the same help topic as F1 on the form.
			System.Windows.Forms.Help.ShowHelp(this, this.helpProvider1.HelpNamespace, this.helpProvider1.GetHelpNavigator(this), this.helpProvider1.GetHelpKeyword(this));
		}
		#endregion

		/// <summary>
		/// User has requested server name
		/// </summary>
		public string ServerName
		{ 
			get
			{
				return(this.ServerNameBox.Text);
			}
			set
			{
				this.ServerNameBox.Text = value;
			}
		}

		/// <summary>
		/// User has request session type
		/// </summary>
		public string SessionType
		{
			get
			{
				// This returns the COM string form, not the user string form.
				return(this.SessionTypeToCOMString(sessionType));
			}
		}

		/// <summary>
		/// User has requested session number
		/// </summary>
		public int SessionNumber
		{  
			get
			{
				return(sessionNumber);
			}
		}

		/// <summary>
		/// User has requested mode
		/// </summary>
		public OnlineTypes OnlineType
		{  
			get
			{
				// The first checked radio button wins, and Offline is the fallback.
				if(ConnectExisting.Checked == true)
				{
					return(OnlineTypes.Existing);
				}
				else if(ConnectNew.Checked == true)
				{
					return(OnlineTypes.New);
				}
				else
				{
					return(OnlineTypes.Offline);
				}
			}
		}

		#endregion
	}
}

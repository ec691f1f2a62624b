namespace Agilent.BRARENIA.ALDEREL.Components
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	using Agilent.BRARENIA.ALDEREL;
	using Agilent.BRARENIA.ALDEREL.Components;
	using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

	/// <summary>
	/// Diese Klasse stellt einen Popup-Dialog bereit, der es gestattet, mittels eines numerischen
	/// Tastenfeldes an binären Zahlen zu arbeiten. Der Nutzer hat die Möglichkeit, im Hexadezimal-, sowie im
	/// Dezimal-Modus Eingaben vorzunehmen. Für den erweiterten Modus, der auch die Maskierung von Bits ermöglicht,
	/// steht die Buchstaben-Taste "X" zur Verfügung, die das gerade rechte Bit bzw. den Ziffernblock als maskiert markiert.
	/// In diesem Modus ist die Anzeige des Taschenrechners schreibgeschützt, da eine Fortsetzung der Eingabe
	/// (durch Pfeiltasten möglich) den Zustand des maskierten Bits oder Ziffernblocks verändern würde (4 bit werden
	/// geschoben, statt nur eins). Ferner steht im erweiterten Modus noch die Taste "Y" zur Verfügung, die eine
	/// zu "X" komplementäre Bedeutung hat.
	/// Zudem steht im erweiterten Modus noch ein rudimentärer Stapelspeicher zur Verfügung, der mittels der
	/// logischen Operatoren AND, OR und XOR aktualisiert werden kann und zusätzlich über die "NEG"-Taste negiert
	/// werden kann.
	/// </summary>
	public class NumericValueTextBoxPopup : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button b_1;
		private System.Windows.Forms.Button b_set;
		private System.Windows.Forms.Button b_neg;
		private System.Windows.Forms.Button b_or;
		private System.Windows.Forms.Button b_and;
		private System.Windows.Forms.Button b_2;
		private System.Windows.Forms.Button b_3;
		private System.Windows.Forms.Button b_7;
		private System.Windows.Forms.Button b_8;
		private System.Windows.Forms.Button b_9;
		private System.Windows.Forms.Button b_4;
		private System.Windows.Forms.Button b_5;
		private System.Windows.Forms.Button b_6;
		private System.Windows.Forms.Button b_0;
		private System.Windows.Forms.Button b_a;
		private System.Windows.Forms.Button b_b;
		private System.Windows.Forms.Button b_c;
		private System.Windows.Forms.Button b_d;
		private System.Windows.Forms.Button b_e;
		private System.Windows.Forms.Button b_f;
		private System.Windows.Forms.Button b_CA;
		private System.Windows.Forms.Button b_ce;
		private System.Windows.Forms.Button b_back;
		private System.Windows.Forms.Button b_compl;
		private System.Windows.Forms.Button b_esc;
		private System.Windows.Forms.Label label_sign_bits;
		private System.Windows.Forms.TextBox tb_stack;
		private System.Windows.Forms.Button b_xor;
		private System.Windows.Forms.ToolTip toolTip1;
		private Agilent.BRARENIA.ALDEREL.Components.DropDownPictureButton ddb_Coding;
		private System.Windows.Forms.Label label_Coding;
		private System.Windows.Forms.Button b_x;
		private System.Windows.Forms.Button b_y;

		/// <summary>
		/// Aktueller Wert der Eingabe (binär)
		/// </summary>
		private string _resultvalue;

		/// <summary>
		/// Aktueller Wert des Calculate-Stapelspeichers (binär)
		/// </summary>
		private string _calcValue;

		/// <summary>
		/// Aktueller Zustand des Taschenrechners
		/// </summary>
		private STATES _state;

		/// <summary>
		/// Aufzählung der Zustände in denen Calculate sich befindet (z.B. "OR")
		/// </summary>
		private enum STATES {READY, INPUT, AND, OR, XOR};
		
		/// <summary>
		/// Instanzverweis auf das Nutzfeld innerhalb der GUI
		/// </summary>
		private NumericValueTextBox parent = null;

		/// <summary>
		/// Maskier-Array des Calculate-Stapelspeichers
		/// </summary>
		private bool[] _calcNormalMaskArray = null;
		
		/// <summary>
		/// Bit-Wert-Array des Calculate-Stapelspeichers
		/// </summary>
		private bool[] _calcDynamicMaskArray = null;

		/// <summary>
		/// Maskier-Array der aktuellen Eingabe
		/// </summary>
		private bool[] _normalMaskArray = null;

		/// <summary>
		/// Bit-Wert-Array der aktuellen Eingabe
		/// </summary>
		private bool[] _dynamicMaskArray = null;
		
		/// <summary>
		/// Wurde die Zahl popup_value übernommen, ist das Flag gesetzt, ansonsten wird beim schließen
		/// der ehemalige Wert wieder zuweisen werden.
		/// </summary>
		private bool saveback = false;	
		
		/// <summary>
		/// Konstruktor;
		/// Erwartet einen Verweis auf den "Besitzer" des Popup um Werte ändern zu können (siehe [parent]).
		/// </summary>
		/// <param name="parent">"Besitzer" des Popup</param>
		public NumericValueTextBoxPopup(NumericValueTextBox parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must not be null; the constructor reads the parent's masks right away, and every
			// other member reads its properties.
			this.parent = parent;
			//
			//register Events
			//
			Deactivate += new EventHandler(this_deactivate);
			// All three focus-loss events close the popup. Edits are kept only if OK set saveback
			// beforehand.
			Leave += new EventHandler(this_leave);
			LostFocus += new EventHandler(this_lost_focus);
			//
			//fill DropDownButton
			//
			ddb_Coding.MenuItems.AddRange (NumericValueEditPanel.DropDownItems);
			ddb_Coding.SelectedIndexChanged += new EventHandler(ddb_Coding_SelectedIndexChanged);
			//
			//store contender Values
			//
			_normalMaskArray = parent.NormalMaskArray;
			// storeResultValue loads these again on every Show.
			_dynamicMaskArray = parent.DynamicMaskArray;			
		}

		/// <summary>
		/// Bereinigt alle verwendeten Ressourcen.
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NumericValueTextBoxPopup));
			this.panel1 = new System.Windows.Forms.Panel();
			this.b_x = new System.Windows.Forms.Button();
			this.label_Coding = new System.Windows.Forms.Label();
			this.ddb_Coding = new Agilent.BRARENIA.ALDEREL.Components.DropDownPictureButton();
			this.b_xor = new System.Windows.Forms.Button();
			this.tb_stack = new System.Windows.Forms.TextBox();
			this.label_sign_bits = new System.Windows.Forms.Label();
			this.b_back = new System.Windows.Forms.Button();
			this.b_ce = new System.Windows.Forms.Button();
			this.b_CA = new System.Windows.Forms.Button();
			this.b_compl = new System.Windows.Forms.Button();
			this.b_neg = new System.Windows.Forms.Button();
			this.b_or = new System.Windows.Forms.Button();
			this.b_and = new System.Windows.Forms.Button();
			this.b_2 = new System.Windows.Forms.Button();
			this.b_3 = new System.Windows.Forms.Button();
			this.b_7 = new System.Windows.Forms.Button();
			this.b_8 = new System.Windows.Forms.Button();
			this.b_9 = new System.Windows.Forms.Button();
			this.b_4 = new System.Windows.Forms.Button();
			this.b_5 = new System.Windows.Forms.Button();
			this.b_6 = new System.Windows.Forms.Button();
			this.b_0 = new System.Windows.Forms.Button();
			this.b_a = new System.Windows.Forms.Button();
			this.b_b = new System.Windows.Forms.Button();
			this.b_c = new System.Windows.Forms.Button();
			this.b_d = new System.Windows.Forms.Button();
			this.b_e = new System.Windows.Forms.Button();
			this.b_f = new System.Windows.Forms.Button();
			this.b_1 = new System.Windows.Forms.Button();
			this.b_esc = new System.Windows.Forms.Button();
			this.b_set = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.b_y = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.b_y);
			this.panel1.Controls.Add(this.b_x);
			this.panel1.Controls.Add(this.label_Coding);
			this.panel1.Controls.Add(this.ddb_Coding);
			this.panel1.Controls.Add(this.b_xor);
			this.panel1.Controls.Add(this.tb_stack);
			this.panel1.Controls.Add(this.label_sign_bits);
			this.panel1.Controls.Add(this.b_back);
			this.panel1.Controls.Add(this.b_ce);
			this.panel1.Controls.Add(this.b_CA);
			this.panel1.Controls.Add(this.b_compl);
			this.panel1.Controls.Add(this.b_neg);
			this.panel1.Controls.Add(this.b_or);
			this.panel1.Controls.Add(this.b_and);
			this.panel1.Controls.Add(this.b_2);
			this.panel1.Controls.Add(this.b_3);
			this.panel1.Controls.Add(this.b_7);
			this.panel1.Controls.Add(this.b_8);
			this.panel1.Controls.Add(this.b_9);
			this.panel1.Controls.Add(this.b_4);
			this.panel1.Controls.Add(this.b_5);
			this.panel1.Controls.Add(this.b_6);
			this.panel1.Controls.Add(this.b_0);
			this.panel1.Controls.Add(this.b_a);
			this.panel1.Controls.Add(this.b_b);
			this.panel1.Controls.Add(this.b_c);
			this.panel1.Controls.Add(this.b_d);
			this.panel1.Controls.Add(this.b_e);
			this.panel1.Controls.Add(this.b_f);
			this.panel1.Controls.Add(this.b_1);
			this.panel1.Controls.Add(this.b_esc);
			this.panel1.Controls.Add(this.b_set);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(314, 226);
			this.panel1.TabIndex = 0;
			// 
			// b_x
			// 
			this.b_x.ForeColor = System.Drawing.Color.Blue;
			this.b_x.Location = new System.Drawing.Point(96, 192);
			this.b_x.Name = "b_x";
			this.b_x.Size = new System.Drawing.Size(24, 23);
			this.b_x.TabIndex = 36;
			this.b_x.Text = "X";
			this.b_x.Click += new System.EventHandler(this.b_x_Click);
			// 
			// label_Coding
			// 
			this.label_Coding.Location = new System.Drawing.Point(8, 88);
			this.label_Coding.Name = "label_Coding";
			this.label_Coding.Size = new System.Drawing.Size(88, 23);
			this.label_Coding.TabIndex = 35;
			this.label_Coding.Text = "Number Format:";
			this.label_Coding.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ddb_Coding
			// 
			this.ddb_Coding.ArrowDirection = Agilent.BRARENIA.ALDEREL.Components.PictureButton_ArrowDirection.Down;
			this.ddb_Coding.Font2 = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ddb_Coding.Image = null;
			this.ddb_Coding.ImageIndex = 0;
			this.ddb_Coding.Location = new System.Drawing.Point(96, 88);
			this.ddb_Coding.Name = "ddb_Coding";
			this.ddb_Coding.SelectedIndex = -1;
			this.ddb_Coding.ShowArrow = true;
			this.ddb_Coding.Size = new System.Drawing.Size(48, 23);
			this.ddb_Coding.TabIndex = 34;
			this.ddb_Coding.Text = "Hex";
			// 
			// b_xor
			// 
			this.b_xor.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_xor.Location = new System.Drawing.Point(168, 152);
			this.b_xor.Name = "b_xor";
			this.b_xor.Size = new System.Drawing.Size(40, 23);
			this.b_xor.TabIndex = 31;
			this.b_xor.Text = "XOR";
			this.b_xor.Click += new System.EventHandler(this.b_xor_Click);
			// 
			// tb_stack
			// 
			this.tb_stack.Location = new System.Drawing.Point(8, 8);
			this.tb_stack.Multiline = true;
			this.tb_stack.Name = "tb_stack";
			this.tb_stack.ReadOnly = true;
			this.tb_stack.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.tb_stack.Size = new System.Drawing.Size(296, 56);
			this.tb_stack.TabIndex = 30;
			this.tb_stack.Text = "";
			this.tb_stack.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_stack.WordWrap = false;
			// 
			// label_sign_bits
			// 
			this.label_sign_bits.AutoSize = true;
			this.label_sign_bits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_sign_bits.Location = new System.Drawing.Point(8, 70);
			this.label_sign_bits.Name = "label_sign_bits";
			this.label_sign_bits.Size = new System.Drawing.Size(79, 16);
			this.label_sign_bits.TabIndex = 29;
			this.label_sign_bits.Text = "Significant Bits:";
			// 
			// b_back
			// 
			this.b_back.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_back.Location = new System.Drawing.Point(168, 89);
			this.b_back.Name = "b_back";
			this.b_back.Size = new System.Drawing.Size(40, 23);
			this.b_back.TabIndex = 18;
			this.b_back.Text = "Back";
			this.toolTip1.SetToolTip(this.b_back, "Clear Last Digit");
			this.b_back.Click += new System.EventHandler(this.b_back_Click);
			// 
			// b_ce
			// 
			this.b_ce.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_ce.Location = new System.Drawing.Point(216, 89);
			this.b_ce.Name = "b_ce";
			this.b_ce.Size = new System.Drawing.Size(40, 23);
			this.b_ce.TabIndex = 16;
			this.b_ce.Text = "CE";
			this.toolTip1.SetToolTip(this.b_ce, "Reset Last Input");
			this.b_ce.Click += new System.EventHandler(this.b_ce_Click);
			// 
			// b_CA
			// 
			this.b_CA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_CA.Location = new System.Drawing.Point(264, 89);
			this.b_CA.Name = "b_CA";
			this.b_CA.Size = new System.Drawing.Size(40, 23);
			this.b_CA.TabIndex = 17;
			this.b_CA.Text = "C";
			this.toolTip1.SetToolTip(this.b_CA, "Reset Value");
			this.b_CA.Click += new System.EventHandler(this.b_CA_Click);
			// 
			// b_compl
			// 
			this.b_compl.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_compl.Location = new System.Drawing.Point(264, 152);
			this.b_compl.Name = "b_compl";
			this.b_compl.Size = new System.Drawing.Size(40, 23);
			this.b_compl.TabIndex = 22;
			this.b_compl.Text = "=";
			this.toolTip1.SetToolTip(this.b_compl, "Complete Calculation");
			this.b_compl.Click += new System.EventHandler(this.b_compl_Click);
			// 
			// b_neg
			// 
			this.b_neg.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_neg.Location = new System.Drawing.Point(216, 152);
			this.b_neg.Name = "b_neg";
			this.b_neg.Size = new System.Drawing.Size(40, 23);
			this.b_neg.TabIndex = 21;
			this.b_neg.Text = "NEG";
			this.b_neg.Click += new System.EventHandler(this.b_neg_Click);
			// 
			// b_or
			// 
			this.b_or.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_or.Location = new System.Drawing.Point(216, 128);
			this.b_or.Name = "b_or";
			this.b_or.Size = new System.Drawing.Size(40, 23);
			this.b_or.TabIndex = 20;
			this.b_or.Text = "OR";
			this.b_or.Click += new System.EventHandler(this.b_or_Click);
			// 
			// b_and
			// 
			this.b_and.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b_and.Location = new System.Drawing.Point(168, 128);
			this.b_and.Name = "b_and";
			this.b_and.Size = new System.Drawing.Size(40, 23);
			this.b_and.TabIndex = 19;
			this.b_and.Text = "AND";
			this.b_and.Click += new System.EventHandler(this.b_and_Click);
			// 
			// b_2
			// 
			this.b_2.ForeColor = System.Drawing.Color.Blue;
			this.b_2.Location = new System.Drawing.Point(32, 168);
			this.b_2.Name = "b_2";
			this.b_2.Size = new System.Drawing.Size(24, 23);
			this.b_2.TabIndex = 2;
			this.b_2.Text = "2";
			this.b_2.Click += new System.EventHandler(this.b_2_Click);
			// 
			// b_3
			// 
			this.b_3.ForeColor = System.Drawing.Color.Blue;
			this.b_3.Location = new System.Drawing.Point(56, 168);
			this.b_3.Name = "b_3";
			this.b_3.Size = new System.Drawing.Size(24, 23);
			this.b_3.TabIndex = 3;
			this.b_3.Text = "3";
			this.b_3.Click += new System.EventHandler(this.b_3_Click);
			// 
			// b_7
			// 
			this.b_7.ForeColor = System.Drawing.Color.Blue;
			this.b_7.Location = new System.Drawing.Point(8, 120);
			this.b_7.Name = "b_7";
			this.b_7.Size = new System.Drawing.Size(24, 23);
			this.b_7.TabIndex = 7;
			this.b_7.Text = "7";
			this.b_7.Click += new System.EventHandler(this.b_7_Click);
			// 
			// b_8
			// 
			this.b_8.ForeColor = System.Drawing.Color.Blue;
			this.b_8.Location = new System.Drawing.Point(32, 120);
			this.b_8.Name = "b_8";
			this.b_8.Size = new System.Drawing.Size(24, 23);
			this.b_8.TabIndex = 8;
			this.b_8.Text = "8";
			this.b_8.Click += new System.EventHandler(this.b_8_Click);
			// 
			// b_9
			// 
			this.b_9.ForeColor = System.Drawing.Color.Blue;
			this.b_9.Location = new System.Drawing.Point(56, 120);
			this.b_9.Name = "b_9";
			this.b_9.Size = new System.Drawing.Size(24, 23);
			this.b_9.TabIndex = 9;
			this.b_9.Text = "9";
			this.b_9.Click += new System.EventHandler(this.b_9_Click);
			// 
			// b_4
			// 
			this.b_4.ForeColor = System.Drawing.Color.Blue;
			this.b_4.Location = new System.Drawing.Point(8, 144);
			this.b_4.Name = "b_4";
			this.b_4.Size = new System.Drawing.Size(24, 23);
			this.b_4.TabIndex = 4;
			this.b_4.Text = "4";
			this.b_4.Click += new System.EventHandler(this.b_4_Click);
			// 
			// b_5
			// 
			this.b_5.ForeColor = System.Drawing.Color.Blue;
			this.b_5.Location = new System.Drawing.Point(32, 144);
			this.b_5.Name = "b_5";
			this.b_5.Size = new System.Drawing.Size(24, 23);
			this.b_5.TabIndex = 5;
			this.b_5.Text = "5";
			this.b_5.Click += new System.EventHandler(this.b_5_Click);
			// 
			// b_6
			// 
			this.b_6.ForeColor = System.Drawing.Color.Blue;
			this.b_6.Location = new System.Drawing.Point(56, 144);
			this.b_6.Name = "b_6";
			this.b_6.Size = new System.Drawing.Size(24, 23);
			this.b_6.TabIndex = 6;
			this.b_6.Text = "6";
			this.b_6.Click += new System.EventHandler(this.b_6_Click);
			// 
			// b_0
			// 
			this.b_0.ForeColor = System.Drawing.Color.Blue;
			this.b_0.Location = new System.Drawing.Point(8, 192);
			this.b_0.Name = "b_0";
			this.b_0.Size = new System.Drawing.Size(24, 23);
			this.b_0.TabIndex = 0;
			this.b_0.Text = "0";
			this.b_0.Click += new System.EventHandler(this.b_0_Click);
			// 
			// b_a
			// 
			this.b_a.ForeColor = System.Drawing.Color.Blue;
			this.b_a.Location = new System.Drawing.Point(96, 120);
			this.b_a.Name = "b_a";
			this.b_a.Size = new System.Drawing.Size(24, 23);
			this.b_a.TabIndex = 10;
			this.b_a.Text = "A";
			this.b_a.Click += new System.EventHandler(this.b_a_Click);
			// 
			// b_b
			// 
			this.b_b.ForeColor = System.Drawing.Color.Blue;
			this.b_b.Location = new System.Drawing.Point(120, 120);
			this.b_b.Name = "b_b";
			this.b_b.Size = new System.Drawing.Size(24, 23);
			this.b_b.TabIndex = 11;
			this.b_b.Text = "B";
			this.b_b.Click += new System.EventHandler(this.b_b_Click);
			// 
			// b_c
			// 
			this.b_c.ForeColor = System.Drawing.Color.Blue;
			this.b_c.Location = new System.Drawing.Point(96, 144);
			this.b_c.Name = "b_c";
			this.b_c.Size = new System.Drawing.Size(24, 23);
			this.b_c.TabIndex = 12;
			this.b_c.Text = "C";
			this.b_c.Click += new System.EventHandler(this.b_c_Click);
			// 
			// b_d
			// 
			this.b_d.ForeColor = System.Drawing.Color.Blue;
			this.b_d.Location = new System.Drawing.Point(120, 144);
			this.b_d.Name = "b_d";
			this.b_d.Size = new System.Drawing.Size(24, 23);
			this.b_d.TabIndex = 13;
			this.b_d.Text = "D";
			this.b_d.Click += new System.EventHandler(this.b_d_Click);
			// 
			// b_e
			// 
			this.b_e.ForeColor = System.Drawing.Color.Blue;
			this.b_e.Location = new System.Drawing.Point(96, 168);
			this.b_e.Name = "b_e";
			this.b_e.Size = new System.Drawing.Size(24, 23);
			this.b_e.TabIndex = 14;
			this.b_e.Text = "E";
			this.b_e.Click += new System.EventHandler(this.b_e_Click);
			// 
			// b_f
			// 
			this.b_f.ForeColor = System.Drawing.Color.Blue;
			this.b_f.Location = new System.Drawing.Point(120, 168);
			this.b_f.Name = "b_f";
			this.b_f.Size = new System.Drawing.Size(24, 23);
			this.b_f.TabIndex = 15;
			this.b_f.Text = "F";
			this.b_f.Click += new System.EventHandler(this.b_f_Click);
			// 
			// b_1
			// 
			this.b_1.ForeColor = System.Drawing.Color.Blue;
			this.b_1.Location = new System.Drawing.Point(8, 168);
			this.b_1.Name = "b_1";
			this.b_1.Size = new System.Drawing.Size(24, 23);
			this.b_1.TabIndex = 1;
			this.b_1.Text = "1";
			this.b_1.Click += new System.EventHandler(this.b_1_Click);
			// 
			// b_esc
			// 
			this.b_esc.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.b_esc.ImageIndex = 1;
			this.b_esc.Location = new System.Drawing.Point(216, 192);
			this.b_esc.Name = "b_esc";
			this.b_esc.Size = new System.Drawing.Size(88, 24);
			this.b_esc.TabIndex = 23;
			this.b_esc.Text = "Cancel";
			this.toolTip1.SetToolTip(this.b_esc, "Loose Changes and Close Window");
			this.b_esc.Click += new System.EventHandler(this.b_esc_Click);
			// 
			// b_set
			// 
			this.b_set.ImageIndex = 0;
			this.b_set.Location = new System.Drawing.Point(168, 192);
			this.b_set.Name = "b_set";
			this.b_set.Size = new System.Drawing.Size(40, 24);
			this.b_set.TabIndex = 24;
			this.b_set.Text = "OK";
			this.toolTip1.SetToolTip(this.b_set, "Apply Changes and Close Window");
			this.b_set.Click += new System.EventHandler(this.b_set_Click);
			// 
			// b_y
			// 
			this.b_y.ForeColor = System.Drawing.Color.Blue;
			this.b_y.Location = new System.Drawing.Point(120, 192);
			this.b_y.Name = "b_y";
			this.b_y.Size = new System.Drawing.Size(24, 23);
			this.b_y.TabIndex = 37;
			this.b_y.Text = "Y";
			this.b_y.Click += new System.EventHandler(this.b_y_Click);
			// 
			// NumericValueTextBoxPopup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(314, 226);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NumericValueTextBoxPopup";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Input Assistant";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.this_key_pressed);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Übernimmt die Werte der übergeordneten NumericValueTextBox und zeigt das Fenster an
		/// </summary>
		public new void Show()
		{
			// Cleared on every show, so closing by losing focus or by Cancel discards the edits.
			saveback = false;
			label_sign_bits.Text = "Significant Bits: " + parent.SignificantBits;
			//
			//set coding
			//
			DisplayCoding = parent.DisplayCoding;
			//
			//load value
			//
			storeResultValue();
			//
			// show popup
			//
			base.Show();
			b_set.Focus();
		}
		
		/// <summary>
		/// Zugriff auf die Eigenschaft der Übergeordneten NumericValueTextBox;
		/// Aktualisiert zudem die Aktivierung der Taschenrechner-Knöpfe abhängig von der Eingabe.
		/// </summary>
		private NUMERIC_VALUE_TEXTBOX_CODING DisplayCoding
		{
			get
			{
				return parent.DisplayCoding;
			}
			set
			{
				// The coding is written to the parent at once, so a change of coding stays even
				// when the popup is cancelled.
				parent.DisplayCoding = value;
				// If no item matches, the dropdown keeps its previous selection.
				for(int index = 0; index < NumericValueEditPanel.DropDownItems.Length; index++)
				{
					NumericValueEditPanel.DropDownItem i = NumericValueEditPanel.DropDownItems[index];
					if(i.Coding == parent.DisplayCoding)
					{
						ddb_Coding.SelectedIndex = index;
						break;
					}
				}
				// The 0 and 1 buttons are never disabled, so only the other digits are toggled.
				if(parent.DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.BIN)
				{
					b_x.Visible = parent.SupportsMaskChars;
					// Y stays hidden in every coding, and b_y_Click requires Visible.
					b_y.Visible = false;
					b_1.Enabled = true;
					b_2.Enabled = b_3.Enabled = b_4.Enabled = b_5.Enabled = b_6.Enabled = b_7.Enabled = b_8.Enabled = b_9.Enabled = false;
					b_a.Enabled = b_b.Enabled = b_c.Enabled = b_d.Enabled = b_e.Enabled = b_f.Enabled = false;
				}else if(parent.DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				{
					b_x.Visible = parent.SupportsMaskChars;
					b_y.Visible = false;
					b_a.Enabled = b_b.Enabled = b_c.Enabled = b_d.Enabled = b_e.Enabled = b_f.Enabled = true;
					b_2.Enabled = b_3.Enabled = b_4.Enabled = b_5.Enabled = b_6.Enabled = b_7.Enabled = b_8.Enabled = b_9.Enabled = true;
				}else if(parent.DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				{
					// X is hidden in decimal mode because a decimal digit does not map onto a
					// fixed group of bits.
					b_x.Visible = false;
					b_y.Visible = false;
					b_a.Enabled = b_b.Enabled = b_c.Enabled = b_d.Enabled = b_e.Enabled = b_f.Enabled = false;
					b_1.Enabled = b_2.Enabled = b_3.Enabled = b_4.Enabled = b_5.Enabled = b_6.Enabled = b_7.Enabled = b_8.Enabled = b_9.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Aktueller Wert der Eingabe (binär, auf die signifikanten Bits gekürzt);
		/// Das Setzen aktualisiert die Anzeige.
		/// </summary>
		public string ResultValue
		{
			get
			{
				return _resultvalue;
			}
			set
			{
				_resultvalue = GlobalFunctions.SetToBitLength(value, parent.SignificantBits);
				displayValue();
			}
		}

		/// <summary>
		/// Aktueller Wert des Calculate-Stapelspeichers (binär, auf die signifikanten Bits gekürzt);
		/// Das Setzen aktualisiert die Anzeige.
		/// </summary>
		public string CalcValue
		{
			get
			{
				return _calcValue;
			}
			set
			{
				_calcValue = GlobalFunctions.SetToBitLength(value, parent.SignificantBits);
				displayValue();
			}
		}

		/// <summary>
		/// Zustand des Taschenrechners; während einer Verknüpfung sind die Masken-Tasten deaktiviert.
		/// </summary>
		private STATES state
		{
			get
			{
				return _state;
			}
			set
			{
				// Setting the state does not redraw, so callers assign ResultValue or CalcValue
				// afterwards to show the operator line.
				_state = value;
				switch(_state)
				{
					case STATES.AND:
					case STATES.OR:
					case STATES.XOR:
						// During AND, OR and XOR the operand is entered without X or Y. The
						// keyboard path is blocked too, because b_x_Click checks Enabled.
						b_x.Enabled = false;
						b_y.Enabled = false;
						break;
					default:
						b_x.Enabled = true;
						b_y.Enabled = true;
						break;
				}
			}
		}
		
		/// <summary>
		/// Bei Verlust des Fokus wird das Fenster geschlossen ([popvalue] geht verloren).
		/// </summary>
		private void this_lost_focus(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Bei Verlust des Fokus wird das Fenster geschlossen ([popvalue] geht verloren).
		/// </summary>		
		private void this_deactivate(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Bei Verlust des Fokus wird das Fenster geschlossen ([popvalue] geht verloren).
		/// </summary>		
		private void this_leave(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Wird das Fenster aufgrund einer Änderung geschlossen, so wird dies durch [saveback]true
		/// markiert. Ist das Flag nicht gesetzt, wird beim schließen nichts zugewiesen.
		/// </summary>		
		private void storeBackValue()
		{
			//
			//transmit calculations back
			//
			parent.NormalMaskArray = _normalMaskArray;
			parent.DynamicMaskArray = _dynamicMaskArray;
			parent.BinText = ResultValue;
			//
			// call validation method
			//
			parent.ValidateValue();
		}

		/// <summary>
		/// Schließt das Fenster; je nach Flag "saveback" werden auch übergebene Informationen abgegriffen.
		/// </summary>		
		public new void Close()
		{
			// The value is written back only after the window has closed. The flag is cleared
			// afterwards, so a later Close from a focus-loss handler writes nothing.
			base.Close();
			if(saveback)
			{
				storeBackValue();
			}
			// Reset so that a second Close, from Deactivate, Leave or LostFocus, cannot store the
			// value again.
			saveback = false;
			//
			//activate parent
			//
			parent.Enabled = true;
		}

		/// <summary>
		/// Erweitert den aktuellen Zahlen-Stack um einen entsprechenden Wert abhängig vom
		/// aktuellen Zustand (siehe [states]).
		/// Bei Gültigkeit des hinzugefügten Zeichens ist nichts zu beachten. Bei Ungültigkeit
		/// müssen je nach Codierung verschiedene Methoden zur Bestimmung der Ungültigkeit angewandt
		/// werden. Maskierungen haben entsprechend durch die Veränderung der Bit-Position einen
		/// Einfluss auf die Zeichenfolge.
		/// </summary>
		/// <param name="c">hinzuzufügendes Zeichen (keine Auswahl, sondern Behandlung innerhalb der Routine)</param>
		private void addCharToCurrentValue(char c)
		{
			//
			//serach relevant contender
			//
			string currentvalue = null;
			bool[] newnormalmask = null;
			bool[] newdynamicmask = null;
			// The state picks the edit target. READY starts from 0 with empty masks, INPUT
			// continues ResultValue, and AND, OR and XOR edit the second operand in CalcValue.
			switch(state)
			{
				case STATES.READY:
					currentvalue = "0";
					// Both mask arrays always get SignificantBits entries. The shift code below
					// indexes one array by the other's length, so the two lengths must match.
					newnormalmask = new bool[parent.SignificantBits];
					newdynamicmask = new bool[parent.SignificantBits];
					// The state changes before the final switch, so the new value lands in
					// ResultValue.
					state = STATES.INPUT;
					break;
				case STATES.INPUT:
					currentvalue = ResultValue;
					newnormalmask = _normalMaskArray;
					// These are the same array instances as the fields, and the shifts below
					// change them in place, not copies of them.
					newdynamicmask = _dynamicMaskArray;
					break;
				case STATES.XOR:
				case STATES.OR:
				case STATES.AND:
					currentvalue = CalcValue;
					newnormalmask = _calcNormalMaskArray;
					newdynamicmask = _calcDynamicMaskArray;
					break;			
			}
			// Kept so the decimal trimming can fall back to the value from before this keystroke.
			string sbackup = currentvalue;
			//
			// in binary mode
			//
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.BIN)
			{
				if(c == 8)
				{
					// At least one digit always remains; deleting the last digit leaves "0" and
					// empty masks.
					if(currentvalue.Length > 1)
					{
						currentvalue = currentvalue.Substring(0,currentvalue.Length-1);
						if(parent.SupportsMaskChars)
						{
							// The mask arrays are right-aligned, so the last index belongs to the
							// last typed digit. Removing a digit shifts them one step toward the
							// higher index and clears index 0. Example with 4 bits: [F,F,T,F]
							// becomes [F,F,F,T].
							Array.Copy(newnormalmask,0,newnormalmask,1,newnormalmask.Length-1);
							newnormalmask[0] = false;
							Array.Copy(newdynamicmask,0,newdynamicmask,1,newdynamicmask.Length-1);
							newdynamicmask[0] = false;
						}
					}else{
						currentvalue = "0";
						if(parent.SupportsMaskChars)
						{
							newnormalmask = new bool[parent.SignificantBits];
							newdynamicmask = new bool[parent.SignificantBits];
						}
					}
				}else
				if(c == 'X')
				{
					// X and Y append a 0 value bit. The meaning of the new bit lives only in the
					// masks: X sets it in the normal mask, Y sets it in the dynamic mask.
					currentvalue = currentvalue + "0";
					if(parent.SupportsMaskChars)
					{
						Array.Copy(newnormalmask,1,newnormalmask,0,newnormalmask.Length-1);
						newnormalmask[newnormalmask.Length-1] = true;  //X-Maskierung auf dynamischem Wert
						Array.Copy(newdynamicmask,1,newdynamicmask,0,newdynamicmask.Length-1);
						newdynamicmask[newdynamicmask.Length-1] = false;
					}
				}else
				if(c == 'Y')
				{
					currentvalue = currentvalue + "0";
					if(parent.SupportsMaskChars)
					{
						Array.Copy(newnormalmask,1,newnormalmask,0,newnormalmask.Length-1);
						newnormalmask[newnormalmask.Length-1] = false;
						Array.Copy(newdynamicmask,1,newdynamicmask,0,newdynamicmask.Length-1);
						newdynamicmask[newdynamicmask.Length-1] = true;	//Y-Maskierung auf nicht-dynamischem Wert
					}
				}else
				{
					currentvalue = currentvalue + c;
					if(parent.SupportsMaskChars)
					{
						Array.Copy(newnormalmask,1,newnormalmask,0,newnormalmask.Length-1);
						newnormalmask[newdynamicmask.Length-1] = false;
						Array.Copy(newdynamicmask,1,newdynamicmask,0,newdynamicmask.Length-1);
						newdynamicmask[newdynamicmask.Length-1] = false;
					}
				}
			}

			//
			// in decimal mode
			//
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
			{
				// Decimal editing works on digits of the decimal string and converts back to
				// binary afterwards, so backspace removes a decimal digit, not a bit.
				currentvalue = GlobalFunctions.BinStringToDecString(currentvalue);
				if(c == 8)
				{
					if(currentvalue.Length > 1)
					{
						currentvalue = currentvalue.Substring(0,currentvalue.Length-1);
					}else
					{
						currentvalue = "0";
						if(parent.SupportsMaskChars)
						{
							newnormalmask = new bool[parent.SignificantBits];
							newdynamicmask = new bool[parent.SignificantBits];
						}
					}
				}else
				{
					//
					// start a new input if masked chars are present
					//
					if(parent.SupportsMaskChars)
					{
						bool containsmaskedchars = false;
						if(newnormalmask != null)
						{
							bool[] temp = (bool[])newnormalmask.Clone();
							foreach(bool b in temp)
								containsmaskedchars |= b;
						}
						if(newdynamicmask != null)
						{
							bool[] temp = (bool[])newdynamicmask.Clone();
							foreach(bool b in temp)
								containsmaskedchars |= b;
						}
						//
						// mask
						//
						if(containsmaskedchars)
						{
							currentvalue = new string(c,1);
						}else
						{
							currentvalue = currentvalue + c;
						}
						//
						// mask array (overwrite in any case)
						//
						newnormalmask = new bool[parent.SignificantBits];
						newdynamicmask = new bool[parent.SignificantBits];
					}else
					{
						currentvalue = currentvalue + c;
					}
				}
				currentvalue = GlobalFunctions.DecStringToBinaryString(currentvalue);
			}

			//
			// in hexadecimal mode
			//
			else
			{
				currentvalue = GlobalFunctions.BinStringToHexString(currentvalue);
				if(c == 8)
				{
					if(currentvalue.Length > 1)
					{
						currentvalue = currentvalue.Substring(0,currentvalue.Length-1);
						if(parent.SupportsMaskChars)
						{
							// A hex digit covers four bits, so backspace shifts the masks by four
							// and clears the four lowest indices. This needs at least four
							// entries, otherwise the length passed to Array.Copy is negative.
							Array.Copy(newnormalmask,0,newnormalmask,4,newnormalmask.Length-4);
							newnormalmask[0] = false;
							newnormalmask[1] = false;
							newnormalmask[2] = false;
							newnormalmask[3] = false;
							Array.Copy(newdynamicmask,0,newdynamicmask,4,newdynamicmask.Length-4);
							newdynamicmask[0] = false;
							newdynamicmask[1] = false;
							newdynamicmask[2] = false;
							newdynamicmask[3] = false;
						}
					}else
					{
						currentvalue = "0";
						if(parent.SupportsMaskChars)
						{
							newnormalmask = new bool[parent.SignificantBits];
							newdynamicmask = new bool[parent.SignificantBits];
						}
					}
				}else
				if(c == 'X')
				{
					currentvalue = currentvalue + "0";
					if(parent.SupportsMaskChars)
					{
						// X in hex marks all four bits of the new digit as don't care, after
						// shifting the older digits four places toward index 0.
						Array.Copy(newnormalmask,4,newnormalmask,0,newnormalmask.Length-4);
						newnormalmask[newnormalmask.Length-1] = true;
						newnormalmask[newnormalmask.Length-2] = true;
						newnormalmask[newnormalmask.Length-3] = true;
						newnormalmask[newnormalmask.Length-4] = true;
						Array.Copy(newdynamicmask,4,newdynamicmask,0,newdynamicmask.Length-4);
						newdynamicmask[newdynamicmask.Length-1] = false;
						newdynamicmask[newdynamicmask.Length-2] = false;
						newdynamicmask[newdynamicmask.Length-3] = false;
						newdynamicmask[newdynamicmask.Length-4] = false;
					}
				}else
				if(c == 'Y')
				{
					currentvalue = currentvalue + "0";
					if(parent.SupportsMaskChars)
					{
						Array.Copy(newnormalmask,4,newnormalmask,0,newnormalmask.Length-4);
						newnormalmask[newnormalmask.Length-1] = false;
						newnormalmask[newnormalmask.Length-2] = false;
						newnormalmask[newnormalmask.Length-3] = false;
						newnormalmask[newnormalmask.Length-4] = false;
						Array.Copy(newdynamicmask,4,newdynamicmask,0,newdynamicmask.Length-4);
						newdynamicmask[newdynamicmask.Length-1] = true;
						newdynamicmask[newdynamicmask.Length-2] = true;
						newdynamicmask[newdynamicmask.Length-3] = true;
						newdynamicmask[newdynamicmask.Length-4] = true;
					}
				}else
				{
					currentvalue = currentvalue + c;
					if(parent.SupportsMaskChars)
					{
						Array.Copy(newnormalmask,4,newnormalmask,0,newnormalmask.Length-4);
						newnormalmask[newnormalmask.Length-1] = false;
						newnormalmask[newnormalmask.Length-2] = false;
						newnormalmask[newnormalmask.Length-3] = false;
						newnormalmask[newnormalmask.Length-4] = false;
						Array.Copy(newdynamicmask,4,newdynamicmask,0,newdynamicmask.Length-4);
						newdynamicmask[newdynamicmask.Length-1] = false;
						newdynamicmask[newdynamicmask.Length-2] = false;
						newdynamicmask[newdynamicmask.Length-3] = false;
						newdynamicmask[newdynamicmask.Length-4] = false;
					}
				}
				
				currentvalue = GlobalFunctions.HexStringToBinaryString(currentvalue);
			}
			//
			// check significant bits
			//
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
			{
				try
				{
					// Drops the leading decimal digit until the value fits. Example with 8
					// significant bits: 999 is 1111100111 (10 bits), which becomes 99, i.e.
					// 1100011 (7 bits), so the loop stops after one pass.
					while(currentvalue.Length > parent.SignificantBits)
					{
						try
						{
							currentvalue = GlobalFunctions.DecStringToBinaryString(GlobalFunctions.BinStringToDecString(currentvalue).Substring(1));
						}catch(Exception)
						{
							// If the conversion fails, the value from before this keystroke is
							// restored.
							currentvalue = sbackup;
						}
						if(parent.SupportsMaskChars)
						{
							newnormalmask = new bool[parent.SignificantBits];
							newdynamicmask = new bool[parent.SignificantBits];
						}
						Font f = label_sign_bits.Font;
						label_sign_bits.Font = new Font(f.FontFamily,f.Size,FontStyle.Bold);
						// Invalidate plus Update paints the bold label at once; without them the
						// paint would wait until after the sleep and the font reset, and nothing
						// would show.
						label_sign_bits.Invalidate(false);
						label_sign_bits.Update();
						Sound.PlayExclamation();
						// Blocks the UI thread for half a second on every pass, so the bold label
						// and the beep act as the only feedback while the form stops responding.
						System.Threading.Thread.Sleep(500);
						label_sign_bits.Font = f;
					}
				}catch(Exception)
				{}
			}
			//
			//refresh values for resultvalue or calcvalue (screen changes are generated by these methods)
			//
			switch(state)
			{
				// READY has no case because the READY branch above has already switched the state
				// to INPUT.
				case STATES.INPUT:
					if(parent.SupportsMaskChars)
					{
						// Without mask support, the mask arrays are left as they were and only the
						// value string changes.
						_normalMaskArray = newnormalmask;
						_dynamicMaskArray = newdynamicmask;
					}
					ResultValue = currentvalue;
					break;
				case STATES.XOR:
				case STATES.OR:
				case STATES.AND:
					if(parent.SupportsMaskChars)
					{
						_calcNormalMaskArray = newnormalmask;
						_calcDynamicMaskArray = newdynamicmask;
					}
					CalcValue = currentvalue;
					break;
			}
		}

		/// <summary>
		/// Beinhaltet die Tastatur-Ereignisse innerhalb des Popup;
		/// Im Wesentlichen werden hier auf verschiedene Tasten Ebenen aufgerufen.
		/// </summary>
		private void this_key_pressed(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// KeyPreview routes every key here first. Handlers get null sender and arguments, so
			// they must not use them. Y has no key mapping.
			switch(e.KeyChar)
			{
				case '0':
					b_0_Click(null,null);
					break;
				case '1':
					b_1_Click(null,null);
					break;
				case '2':
					b_2_Click(null,null);
					break;
				case '3':
					b_3_Click(null,null);
					break;
				case '4':
					b_4_Click(null,null);
					break;
				case '5':
					b_5_Click(null,null);
					break;
				case '6':
					b_6_Click(null,null);
					break;
				case '7':
					b_7_Click(null,null);
					break;
				case '8':
					b_8_Click(null,null);
					break;
				case '9':
					b_9_Click(null,null);
					break;
				case 'A':
				case 'a':
					b_a_Click(null,null);
					break;
				case 'B':
				case 'b':
					b_b_Click(null,null);
					break;
				case 'C':
				case 'c':
					b_c_Click(null,null);
					break;
				case 'D':
				case 'd':
					b_d_Click(null,null);
					break;
				case 'E':
				case 'e':
					b_e_Click(null,null);
					break;
				case 'F':
				case 'f':
					b_f_Click(null,null);
					break;
				case 'X':
				case 'x':
					b_x_Click(null,null);
					break;
				// This control character acts like the = button: in READY it applies and closes,
				// otherwise it completes the pending operation.
				case (char)0x13:
					if(state == STATES.READY)
						b_set_Click(null,null);
					else
						b_compl_Click(null,null);
					break;
				case (char)27: //escape
					b_esc_Click(null,null);
					break;
				case (char)0x08: //back
					b_back_Click(null,null);
					break;
				default:
					Console.Out.WriteLine("pressed: " + (byte)e.KeyChar);
					break;				
			}
		}

		/// <summary>
		/// OK-Knopfdruck; Zurückweisung aller Änderungen auf der Basis der neuen Werte;
		/// Schließen des Fensters.
		/// </summary>
		private void b_set_Click(object sender, System.EventArgs e)
		{
			// Any pending AND, OR or XOR is folded into ResultValue before the value is marked for
			// write-back.
			completeCalculation();
			saveback = true;
			Close();
		}

		/// <summary>
		/// Zur Aktualisierung der Anzeige im Taschenrechner-Modus.
		/// </summary>
		private void displayValue()
		{
			// The coding is set in Show before storeResultValue loads a value, and the dropdown
			// handler redraws, so this runs while ResultValue is still null.
			if(ResultValue == null)
				return;
			//
			// initialize (length of array affects array-lenght of tb_stack)
			//
			string[] str = new string[3];
			//
			// not in calculation state
			//
			if(state == STATES.READY || state == STATES.INPUT)
			{
				// Three lines are always assigned. Outside a calculation the value stays on the
				// bottom line, and the right alignment keeps it in place when the operator and
				// operand lines appear.
				str[0] = "";
				str[1] = "";		
				str[2] = NumericValueTextBox.GetDisplayString(ResultValue,_normalMaskArray, _dynamicMaskArray, parent.SupportsMaskChars, parent.DisplayCoding, parent.SignificantBits);
			}else
			{
				str[0] = NumericValueTextBox.GetDisplayString(ResultValue,_normalMaskArray, _dynamicMaskArray, parent.SupportsMaskChars, parent.DisplayCoding, parent.SignificantBits);
				str[2] = NumericValueTextBox.GetDisplayString(CalcValue,_calcNormalMaskArray, _calcDynamicMaskArray, parent.SupportsMaskChars, parent.DisplayCoding, parent.SignificantBits);
				switch(state)
				{
					case STATES.AND:
						str[1] = "AND";
						break;
					case STATES.OR:
						str[1] = "OR";
						break;
					case STATES.XOR:
						str[1] = "XOR";
						break;
				}
			}
			tb_stack.Lines = str;
		}

		/// <summary>
		/// Hole aktuell ausgewählte Zahl aus der [NumericValueTextBox] ab;
		/// Erstmaliger Abgriff der Zahl, Maskierungs-Arrays.
		/// </summary>
		private void storeResultValue()
		{
			//
			// default: input stream
			//
			String currentvalue = String.Copy(parent.BinaryValue);
			_normalMaskArray = parent.NormalMaskArray;
			_dynamicMaskArray = parent.DynamicMaskArray;
			//
			// check code of input stream
			//
			if(NumericValueTextBox.DecodeNumericValue(parent.Value,parent.SupportsMaskChars,parent.DisplayCoding,parent.SignificantBits,ref currentvalue,ref _normalMaskArray,ref _dynamicMaskArray))
			{
				ResultValue = currentvalue;
				state = STATES.INPUT;
				resetCalcValue();
			}
			
		}

		/// <summary>
		/// Abschließen eines Rechenvorgangs;
		/// Zustand wird zu READY, das Ergebnis der Verknüpfung wird übernommen
		/// </summary>
		private void completeCalculation()
		{
			// Only the value strings are combined; the mask arrays of the current input stay as
			// they were.
			switch(state)
			{
				case STATES.READY:
					break;
				case STATES.INPUT:
					state = STATES.READY;
					break;
				case STATES.AND:
					// The state becomes READY before the assignment, so the redraw triggered by
					// ResultValue shows only the result line.
					state = STATES.READY;
					ResultValue = GlobalFunctions.BinStringAnd(ResultValue,CalcValue);
					break;
				case STATES.OR:
					state = STATES.READY;
					ResultValue = GlobalFunctions.BinStringOr(ResultValue,CalcValue);
					break;
				case STATES.XOR:
					state = STATES.READY;
					ResultValue = GlobalFunctions.BinStringXOr(ResultValue,CalcValue);
					break;
			}
		}

		/// <summary>
		/// Initialisiert den CalcValue auf 0 mit leer-maskiertem Inhalt.
		/// </summary>
		private void resetCalcValue()
		{
			_calcNormalMaskArray = new bool[parent.SignificantBits];
			_calcDynamicMaskArray = new bool[parent.SignificantBits];
			CalcValue = "0";
		}

		/// <summary>
		/// AND-Operator wird angewandt;
		/// Ggf. vorher die aktuelle Rechnung abschließen;
		/// Initialisieren des Rechen-Stacks.
		/// </summary>		
		private void b_and_Click(object sender, System.EventArgs e)
		{
			completeCalculation();
			// The state is set before resetCalcValue, whose CalcValue assignment then draws the
			// AND line.
			state = STATES.AND;
			resetCalcValue();			
		}

		/// <summary>
		/// NEG wird auf den aktuellen Wert angewandt; Die Maskierung wird gelöscht.
		/// </summary>		
		private void b_neg_Click(object sender, System.EventArgs e)
		{
			completeCalculation();
			String s = ResultValue;
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				s = GlobalFunctions.HexStringToBinaryString(GlobalFunctions.BinStringToHexString(s));
			else
				if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
					s = GlobalFunctions.DecStringToBinaryString(GlobalFunctions.BinStringToDecString(s));
			ResultValue = GlobalFunctions.BinStringNeg(s);
		}

		/// <summary>
		/// Initialisierung des Rechenwertes auf 0 mit der Maskierung "Nichts" 
		/// (keine Änderung des Entsprechenden Wertes)
		/// </summary>		
		private void b_CA_Click(object sender, System.EventArgs e)
		{
			// After C the next digit starts a fresh value from 0, because the READY branch ignores
			// the old ResultValue.
			state = STATES.READY;
			CalcValue = "0";
			_normalMaskArray = new bool[parent.SignificantBits];
			_dynamicMaskArray = new bool[parent.SignificantBits];
			resetCalcValue();
		}

		/// <summary>
		/// Löschung des bisher eingegebenen Wertes; Maskierung "Nichts" wird gesetzt
		/// (keine Änderung des Entsprechenden Wertes)
		/// </summary>		
		private void b_ce_Click(object sender, System.EventArgs e)
		{
			// Only the operand is reset; the state and ResultValue stay as they are.
			resetCalcValue();
		}

		/// <summary>
		/// Taschenrechner-Funktion aktuelle Berechnung berechnen
		/// (nicht zu verwechseln mit dem Übernehmen des Berechneten Wertes; bspw Bit 0-7 -> 0, 0x40|0x20 = 0x60)
		/// </summary>		
		private void b_compl_Click(object sender, System.EventArgs e)
		{
			// In READY there is nothing to complete, so = acts as OK and closes the popup.
			if(state == STATES.READY)
				b_set_Click(null,null);
			else
				completeCalculation();
		}

		/// <summary>
		/// Rücktaste (letztes Zeichen löschen)
		/// </summary>		
		private void b_back_Click(object sender, System.EventArgs e)
		{
			addCharToCurrentValue((char)0x08);
		}

		/// <summary>
		///  Wert wird nicht angenommen! -> Abbruch
		/// </summary>		
		private void b_esc_Click(object sender, System.EventArgs e)
		{
			saveback = false;
			Close();
		}

		/// <summary>
		/// 2 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_2_Click(object sender, System.EventArgs e)
		{
			// Keyboard input reaches these handlers regardless of whether the button is enabled,
			// so this check is what ignores 2 to 9 in binary mode.
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('2');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('2');
		}

		/// <summary>
		/// 1 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_1_Click(object sender, System.EventArgs e)
		{
			// 0 and 1 are valid in every coding, so no check is needed.
			addCharToCurrentValue('1');			
		}

		/// <summary>
		/// 3 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_3_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('3');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('3');
		}

		/// <summary>
		/// 4 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_4_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('4');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('4');
		}

		/// <summary>
		/// 5 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_5_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('5');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('5');
		}

		/// <summary>
		/// 6 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_6_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('6');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('6');
		}

		/// <summary>
		/// 7 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_7_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('7');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('7');
		}

		/// <summary>
		/// 8 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_8_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('8');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('8');
		}

		/// <summary>
		/// 9 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_9_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('9');
			else if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.DEC)
				addCharToCurrentValue('9');
		}

		/// <summary>
		/// 0 (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_0_Click(object sender, System.EventArgs e)
		{
			addCharToCurrentValue('0');
		}

		/// <summary>
		/// A (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_a_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('A');
		}

		/// <summary>
		/// B (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_b_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('B');
		}

		/// <summary>
		/// C (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_c_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('C');
		}

		/// <summary>
		/// D (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_d_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('D');
		}

		/// <summary>
		/// E (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_e_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('E');
		}

		/// <summary>
		/// F (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_f_Click(object sender, System.EventArgs e)
		{
			if(DisplayCoding == NUMERIC_VALUE_TEXTBOX_CODING.HEX)
				addCharToCurrentValue('F');
		}

		/// <summary>
		/// X (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_x_Click(object sender, System.EventArgs e)
		{
			// Enabled and Visible are checked here because keyboard input calls this handler
			// directly and bypasses the button state.
			if(parent.SupportsMaskChars && b_x.Enabled && b_x.Visible)
				addCharToCurrentValue('X');
		}

		/// <summary>
		/// Y (abhängig vom Modus) zur Eingabe hinzufügen
		/// </summary>		
		private void b_y_Click(object sender, System.EventArgs e)
		{
			if(parent.SupportsMaskChars && b_y.Enabled && b_y.Visible)
				addCharToCurrentValue('Y');
		}

		/// <summary>
		/// OR-Operator wird angewandt;
		/// Ggf. vorher die aktuelle Rechnung abschließen;
		/// Initialisieren des Rechen-Stacks.
		/// </summary>		
		private void b_or_Click(object sender, System.EventArgs e)
		{
			completeCalculation();
			state = STATES.OR;
			// Assigned after the state change, so the redraw shows the operator line.
			CalcValue = "0";
		}

		/// <summary>
		/// XOR-Operator wird angewandt;
		/// Ggf. vorher die aktuelle Rechnung abschließen;
		/// Initialisieren des Rechen-Stacks.
		/// </summary>		
		private void b_xor_Click(object sender, System.EventArgs e)
		{
			completeCalculation();
			state = STATES.XOR;
			CalcValue = "0";
		}

		/// <summary>
		/// Auswahl des Rechenmodus
		/// </summary>		
		private void ddb_Coding_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Entries that are not DropDownItems leave the coding unchanged, but the display is
			// still refreshed.
			if(ddb_Coding.MenuItems[ddb_Coding.SelectedIndex] is NumericValueEditPanel.DropDownItem)
			{
				NumericValueEditPanel.DropDownItem cdi = (NumericValueEditPanel.DropDownItem)ddb_Coding.MenuItems[ddb_Coding.SelectedIndex];
				DisplayCoding = cdi.Coding;
			}
			//
			//refresh screen (calculation mode might be affected)
			//
			displayValue();
		}
	}
}

/*
 * Collects a licensee's identity and two keys, checks the text locally, and then rebuilds the
 * expected first key from the typed fields and the values decoded from the second key, comparing
 * the two. Control runs from buttonOK_Click through verifValidInfo into verifLicence, which ends
 * in exactly one of validLicence, failLicence or failDateLicence. Each of these sets label4, the
 * limit labels and the edit colours, and raises PasswordOK or BadPassword. The OK button's caption
 * holds the panel's state between clicks, and the demo button resets that state and fills in a
 * sample identity. Every caption and message comes from lg by numeric code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using LorbeRiaLicence; 

namespace WiCL_STAR_Licence
{
	/// <summary>
	/// Licence entry panel. It checks the entered details against the two keys and reports the
	/// result through PasswordOK or BadPassword.
	/// </summary>
	public class WiCLSTARLicence : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Stored licence values used to pre-fill the panel in the second constructor.
		/// </summary>
		public class AlicenceValue
		{
			/// <summary>
			/// Only categorie, module and version are read as numbers, by the second constructor.
			/// Name, email and machine are copied into text boxes, and clef is split by recupClefs.
			/// No method of this class reads number or dtDateLimit.
			/// </summary>
			public int categorie;
			public int module;
			public int version;
			public string name;
			public string email;
			public string machine;
			public int number;
			public DateTime dtDateLimit;
			public string clef;
		}

		/// <summary>
		/// Raised only from validLicence, with an infoLicence built from the typed keys and fields
		/// before they are overwritten.
		/// </summary>
		public event PasswordOKEventHandler PasswordOK;

		/// <summary>
		/// Raised by failLicence and failDateLicence with only the sender, so a wrong key and an
		/// expired date look the same to a handler.
		/// </summary>
		public event BadPasswordEventHandler BadPassword;

		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxEMail;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxClef1;
		private System.Windows.Forms.TextBox textBoxClef2;
		private System.Windows.Forms.Label labelMachine;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelClef1;
		private System.Windows.Forms.Label labelMail;
		private System.Windows.Forms.Label labelClef2;
		private System.Windows.Forms.TextBox textBoxMachine;
		private System.Windows.Forms.TextBox textBoxCategorie;
		private System.Windows.Forms.TextBox textBoxModule;
		private System.Windows.Forms.TextBox textBoxVersion;
		private System.Windows.Forms.Label labelNbmachine;
		private System.Windows.Forms.Label labelDateLimit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox pictureClef;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.Label labelCategorie;
		private System.Windows.Forms.Label labelModule;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelWarning;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelIPMax;
		/// <summary>
		/// Looked up for every caption and message, so both constructors assign it before
		/// InitializeLanguage reads it.
		/// </summary>
		protected French lg;
		private System.Windows.Forms.Label labelHost;
		private SteepValley.Windows.Forms.XPGradientPanel xpGradientPanel1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by the second constructor; the first leaves it null, and no method of this
		/// class reads it after construction.
		/// </summary>
		protected AlicenceValue aln = null;
		/// <summary>
		/// Holds the split stored key from the second constructor; it stays null after the first.
		/// </summary>
		protected recupClefs rc = null;

		/// <summary>
		/// Blank entry panel; the user types the category, module and version.
		/// </summary>
		public WiCLSTARLicence(French lg, string labelMax)
		{
			this.lg = lg;
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
			InitializeLanguage();
			// Only this constructor hides the key picture and the title; the second leaves both as
			// the designer set them.
			pictureClef.Visible = false;
			this.labelTitre.Visible = false;
			// An empty labelMax falls back to the caption for code 50007.
			if (labelMax != "")
				this.labelIPMax.Text = labelMax + " :";
			else
				this.labelIPMax.Text = lg.CodeDefinition(50007) + " :";
			// Besides making the boxes writable, this gives the category, module and version boxes
			// a border, which the designer left borderless.
			modeSaisie();


		}
		/// <summary>
		/// Panel pre-filled from a stored licence, with the product fields hidden and the remaining
		/// demo uses shown.
		/// </summary>
		public WiCLSTARLicence(French lg, AlicenceValue aln, string labelMax)
		{
			this.lg = lg;
			this.aln = aln;
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
			InitializeLanguage();
			// The hidden fields are still filled below, because verifValidInfo requires them and
			// verifLicence parses them.
			this.labelCategorie.Visible = false;
			this.textBoxCategorie.Visible = false;
			this.labelModule.Visible = false;
			this.textBoxModule.Visible = false;
			this.labelVersion.Visible = false;
			this.textBoxVersion.Visible = false;
			this.labelHost.Visible = false;
			this.textBoxCategorie.Text = aln.categorie.ToString();
			this.textBoxModule.Text = aln.module.ToString();
			this.textBoxVersion.Text = aln.version.ToString();
			this.textBoxName.Text = aln.name;
			this.textBoxEMail.Text = aln.email;
			this.textBoxMachine.Text = aln.machine;
			// The stored key is split into the two key boxes and kept in rc.
			recupClefs cl = new recupClefs(aln.clef);
			this.textBoxClef1.Text = cl.getClef1;
			this.textBoxClef2.Text = cl.getClef2;
			this.rc = cl;
			if (labelMax != "")
				this.labelIPMax.Text = labelMax + " :";
			else
				this.labelIPMax.Text = lg.CodeDefinition(50007) + " :";

			LicenceClass lc = new LicenceClass();
			int vl;
			// 9999 hides the counter; -1 and 0 both show zero demo uses left; -2, -3 and -4 each
			// have their own message.
			vl = lc.verifDemoNumberUse(aln.categorie.ToString(), aln.name, aln.email, false);
			switch (vl)
			{
				case -3: this.label1.Text = lg.CodeDefinition(50061);break;
				case -2: this.label1.Text = lg.CodeDefinition(50062);break;
				case -4: this.label1.Text = lg.CodeDefinition(50063);break;
				case 9999: this.label1.Text = "";break;
				case -1:
				case 0: this.label1.Text = lg.CodeDefinition(50065) + "0";break;
				// For example, a return of 7 shows the caption for 50065 followed by 7, while -1
				// shows the same caption followed by 0.
				default: this.label1.Text = lg.CodeDefinition(50065) + vl.ToString();break;
			}
			modeSaisie();

		}
		/// <summary>
		/// Edit mode: every one of the eight boxes gets a single border, a white background and
		/// write access. It runs at construction, after every failure and on reset, so the user can
		/// retype.
		/// </summary>
		private void modeSaisie()
		{
			textBoxCategorie.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxModule.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxEMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxMachine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxClef1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxClef2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxCategorie.BackColor = System.Drawing.Color.White;
			textBoxModule.BackColor = System.Drawing.Color.White;
			textBoxVersion.BackColor = System.Drawing.Color.White;
			textBoxName.BackColor = System.Drawing.Color.White;
			textBoxEMail.BackColor = System.Drawing.Color.White;
			textBoxMachine.BackColor = System.Drawing.Color.White;
			textBoxClef1.BackColor = System.Drawing.Color.White;
			textBoxClef2.BackColor = System.Drawing.Color.White;
			textBoxCategorie.ReadOnly = false;
			textBoxModule.ReadOnly = false;
			textBoxVersion.ReadOnly = false;
			textBoxName.ReadOnly = false;
			textBoxEMail.ReadOnly = false;
			textBoxMachine.ReadOnly = false;
			textBoxClef1.ReadOnly = false;
			textBoxClef2.ReadOnly = false;
		}
		/// <summary>
		/// Shown after a valid licence. It sets the same borders and ReadOnly flags as modeSaisie,
		/// so the only visible difference is the control-coloured background.
		/// </summary>
		private void modeLecture()
		{
			textBoxCategorie.BackColor = System.Drawing.SystemColors.Control;
			textBoxModule.BackColor = System.Drawing.SystemColors.Control;
			textBoxVersion.BackColor = System.Drawing.SystemColors.Control;
			textBoxName.BackColor = System.Drawing.SystemColors.Control;
			textBoxEMail.BackColor = System.Drawing.SystemColors.Control;
			textBoxMachine.BackColor = System.Drawing.SystemColors.Control;
			textBoxClef1.BackColor = System.Drawing.SystemColors.Control;
			textBoxClef2.BackColor = System.Drawing.SystemColors.Control;
			textBoxCategorie.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxModule.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxEMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxMachine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxClef1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxClef2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBoxCategorie.ReadOnly = false;
			textBoxModule.ReadOnly = false;
			textBoxVersion.ReadOnly = false;
			textBoxName.ReadOnly = false;
			textBoxEMail.ReadOnly = false;
			textBoxMachine.ReadOnly = false;
			textBoxClef1.ReadOnly = false;
			textBoxClef2.ReadOnly = false;
		}
		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here; child controls are disposed by
			// base.Dispose.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Code généré par le Concepteur de composants
		/// <summary>
		/// labelHost is hidden by the second constructor, so the host name is visible only on the
		/// blank panel.
		/// </summary>
		private void UserControl1_Load(object sender, System.EventArgs e)
		{
			// The host name is read when the panel loads, not in the constructors.
			this.labelHost.Text = System.Net.Dns.GetHostName();
		}
		/// <summary>
		/// Runs after InitializeComponent in both constructors, replacing the designer's
		/// placeholder captions with the lg texts.
		/// </summary>
		private void InitializeLanguage()
		{
			setNames();
			this.labelWarning.Text = lg.CodeDefinition(50016);
		}
		/// <summary>
		/// labelIPMax is not set here; each constructor captions it from labelMax or from code
		/// 50007.
		/// </summary>
		private void setNames()
		{
			this.labelTitre.Text =lg.CodeDefinition(50001);
			
			this.labelName.Text = lg.CodeDefinition(50002) + " :";
			this.labelMail.Text = lg.CodeDefinition(50003) + " :";
			this.labelMachine.Text = lg.CodeDefinition(50004)+ " :";
			this.labelClef1.Text = lg.CodeDefinition(50005)+ " :";
			this.labelClef2.Text = lg.CodeDefinition(50006)+ " :";

			
			this.labelDate.Text = lg.CodeDefinition(50008)+ " :";
			this.groupBox1.Text = lg.CodeDefinition(50012);
			this.groupBox2.Text = lg.CodeDefinition(50011);
			this.groupBox3.Text = lg.CodeDefinition(50010);
			this.buttonOK.Text = lg.CodeDefinition(50009);
		}
		/// <summary>
		/// All controls sit on xpGradientPanel1, which fills the 480 by 336 control. The key boxes
		/// accept up to 64 characters and the name, e-mail and machine boxes up to 50; the
		/// category, module and version boxes have no limit.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WiCLSTARLicence));
			this.labelName = new System.Windows.Forms.Label();
			this.labelClef1 = new System.Windows.Forms.Label();
			this.labelMail = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.textBoxClef1 = new System.Windows.Forms.TextBox();
			this.textBoxEMail = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelMachine = new System.Windows.Forms.Label();
			this.labelHost = new System.Windows.Forms.Label();
			this.labelNbmachine = new System.Windows.Forms.Label();
			this.labelDateLimit = new System.Windows.Forms.Label();
			this.labelClef2 = new System.Windows.Forms.Label();
			this.textBoxClef2 = new System.Windows.Forms.TextBox();
			this.textBoxMachine = new System.Windows.Forms.TextBox();
			this.labelCategorie = new System.Windows.Forms.Label();
			this.textBoxCategorie = new System.Windows.Forms.TextBox();
			this.textBoxModule = new System.Windows.Forms.TextBox();
			this.labelModule = new System.Windows.Forms.Label();
			this.textBoxVersion = new System.Windows.Forms.TextBox();
			this.labelVersion = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.labelDate = new System.Windows.Forms.Label();
			this.labelIPMax = new System.Windows.Forms.Label();
			this.pictureClef = new System.Windows.Forms.PictureBox();
			this.labelTitre = new System.Windows.Forms.Label();
			this.labelWarning = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.xpGradientPanel1 = new SteepValley.Windows.Forms.XPGradientPanel();
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.xpGradientPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(9, 17);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(100, 20);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelClef1
			// 
			this.labelClef1.Location = new System.Drawing.Point(8, 24);
			this.labelClef1.Name = "labelClef1";
			this.labelClef1.Size = new System.Drawing.Size(100, 16);
			this.labelClef1.TabIndex = 1;
			this.labelClef1.Text = "Clef 1 :";
			this.labelClef1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelMail
			// 
			this.labelMail.Location = new System.Drawing.Point(9, 38);
			this.labelMail.Name = "labelMail";
			this.labelMail.Size = new System.Drawing.Size(100, 21);
			this.labelMail.TabIndex = 2;
			this.labelMail.Text = "EMail";
			this.labelMail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxName
			// 
			this.textBoxName.BackColor = System.Drawing.Color.Gainsboro;
			this.textBoxName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxName.Location = new System.Drawing.Point(112, 17);
			this.textBoxName.MaxLength = 50;
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(176, 20);
			this.textBoxName.TabIndex = 3;
			this.textBoxName.Text = "";
			// 
			// textBoxClef1
			// 
			this.textBoxClef1.BackColor = System.Drawing.Color.Gainsboro;
			this.textBoxClef1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxClef1.Location = new System.Drawing.Point(112, 22);
			this.textBoxClef1.MaxLength = 64;
			this.textBoxClef1.Name = "textBoxClef1";
			this.textBoxClef1.Size = new System.Drawing.Size(344, 20);
			this.textBoxClef1.TabIndex = 4;
			this.textBoxClef1.Text = "";
			// 
			// textBoxEMail
			// 
			this.textBoxEMail.BackColor = System.Drawing.Color.Gainsboro;
			this.textBoxEMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxEMail.Location = new System.Drawing.Point(112, 39);
			this.textBoxEMail.MaxLength = 50;
			this.textBoxEMail.Name = "textBoxEMail";
			this.textBoxEMail.Size = new System.Drawing.Size(176, 20);
			this.textBoxEMail.TabIndex = 5;
			this.textBoxEMail.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.Transparent;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(315, 213);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(96, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelMachine
			// 
			this.labelMachine.Location = new System.Drawing.Point(9, 61);
			this.labelMachine.Name = "labelMachine";
			this.labelMachine.Size = new System.Drawing.Size(100, 20);
			this.labelMachine.TabIndex = 8;
			this.labelMachine.Text = "Machine";
			this.labelMachine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelHost
			// 
			this.labelHost.Location = new System.Drawing.Point(288, 63);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(176, 16);
			this.labelHost.TabIndex = 9;
			this.labelHost.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelNbmachine
			// 
			this.labelNbmachine.Location = new System.Drawing.Point(112, 19);
			this.labelNbmachine.Name = "labelNbmachine";
			this.labelNbmachine.Size = new System.Drawing.Size(136, 16);
			this.labelNbmachine.TabIndex = 10;
			this.labelNbmachine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelDateLimit
			// 
			this.labelDateLimit.Location = new System.Drawing.Point(112, 39);
			this.labelDateLimit.Name = "labelDateLimit";
			this.labelDateLimit.Size = new System.Drawing.Size(136, 16);
			this.labelDateLimit.TabIndex = 11;
			this.labelDateLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelClef2
			// 
			this.labelClef2.Location = new System.Drawing.Point(8, 46);
			this.labelClef2.Name = "labelClef2";
			this.labelClef2.Size = new System.Drawing.Size(100, 16);
			this.labelClef2.TabIndex = 12;
			this.labelClef2.Text = "Clef 2 :";
			this.labelClef2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxClef2
			// 
			this.textBoxClef2.BackColor = System.Drawing.Color.Gainsboro;
			this.textBoxClef2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxClef2.Location = new System.Drawing.Point(112, 44);
			this.textBoxClef2.MaxLength = 64;
			this.textBoxClef2.Name = "textBoxClef2";
			this.textBoxClef2.Size = new System.Drawing.Size(344, 20);
			this.textBoxClef2.TabIndex = 13;
			this.textBoxClef2.Text = "";
			// 
			// textBoxMachine
			// 
			this.textBoxMachine.BackColor = System.Drawing.Color.Gainsboro;
			this.textBoxMachine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxMachine.Location = new System.Drawing.Point(112, 61);
			this.textBoxMachine.MaxLength = 50;
			this.textBoxMachine.Name = "textBoxMachine";
			this.textBoxMachine.Size = new System.Drawing.Size(176, 20);
			this.textBoxMachine.TabIndex = 14;
			this.textBoxMachine.Text = "";
			// 
			// labelCategorie
			// 
			this.labelCategorie.Location = new System.Drawing.Point(8, 8);
			this.labelCategorie.Name = "labelCategorie";
			this.labelCategorie.Size = new System.Drawing.Size(72, 16);
			this.labelCategorie.TabIndex = 15;
			this.labelCategorie.Text = "Categorie";
			this.labelCategorie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxCategorie
			// 
			this.textBoxCategorie.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxCategorie.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxCategorie.Location = new System.Drawing.Point(80, 8);
			this.textBoxCategorie.Name = "textBoxCategorie";
			this.textBoxCategorie.Size = new System.Drawing.Size(48, 13);
			this.textBoxCategorie.TabIndex = 16;
			this.textBoxCategorie.Text = "";
			// 
			// textBoxModule
			// 
			this.textBoxModule.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxModule.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxModule.Location = new System.Drawing.Point(208, 8);
			this.textBoxModule.Name = "textBoxModule";
			this.textBoxModule.Size = new System.Drawing.Size(48, 13);
			this.textBoxModule.TabIndex = 18;
			this.textBoxModule.Text = "";
			// 
			// labelModule
			// 
			this.labelModule.Location = new System.Drawing.Point(160, 8);
			this.labelModule.Name = "labelModule";
			this.labelModule.Size = new System.Drawing.Size(56, 15);
			this.labelModule.TabIndex = 17;
			this.labelModule.Text = "Module";
			this.labelModule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxVersion
			// 
			this.textBoxVersion.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxVersion.Location = new System.Drawing.Point(312, 8);
			this.textBoxVersion.Name = "textBoxVersion";
			this.textBoxVersion.Size = new System.Drawing.Size(32, 13);
			this.textBoxVersion.TabIndex = 20;
			this.textBoxVersion.Text = "";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(264, 8);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(56, 14);
			this.labelVersion.TabIndex = 19;
			this.labelVersion.Text = "Version";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(288, 237);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(152, 16);
			this.label4.TabIndex = 21;
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelDate
			// 
			this.labelDate.Location = new System.Drawing.Point(8, 39);
			this.labelDate.Name = "labelDate";
			this.labelDate.Size = new System.Drawing.Size(100, 16);
			this.labelDate.TabIndex = 23;
			this.labelDate.Text = "Date Limite";
			this.labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelIPMax
			// 
			this.labelIPMax.Location = new System.Drawing.Point(8, 19);
			this.labelIPMax.Name = "labelIPMax";
			this.labelIPMax.Size = new System.Drawing.Size(104, 16);
			this.labelIPMax.TabIndex = 22;
			this.labelIPMax.Text = "IP Max :";
			this.labelIPMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureClef
			// 
			this.pictureClef.BackColor = System.Drawing.Color.Transparent;
			this.pictureClef.Image = ((System.Drawing.Image)(resources.GetObject("pictureClef.Image")));
			this.pictureClef.Location = new System.Drawing.Point(432, 1);
			this.pictureClef.Name = "pictureClef";
			this.pictureClef.Size = new System.Drawing.Size(48, 51);
			this.pictureClef.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureClef.TabIndex = 28;
			this.pictureClef.TabStop = false;
			// 
			// labelTitre
			// 
			this.labelTitre.BackColor = System.Drawing.Color.Transparent;
			this.labelTitre.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitre.ForeColor = System.Drawing.Color.Brown;
			this.labelTitre.Location = new System.Drawing.Point(0, 8);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(402, 24);
			this.labelTitre.TabIndex = 29;
			this.labelTitre.Text = "LICENCE";
			// 
			// labelWarning
			// 
			this.labelWarning.BackColor = System.Drawing.Color.Transparent;
			this.labelWarning.Location = new System.Drawing.Point(0, 280);
			this.labelWarning.Name = "labelWarning";
			this.labelWarning.Size = new System.Drawing.Size(480, 56);
			this.labelWarning.TabIndex = 30;
			this.labelWarning.Text = "WARNING - COPYRIGHT SAMPLE SOFTWARE 2004-2006";
			this.labelWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.labelDateLimit);
			this.groupBox1.Controls.Add(this.labelNbmachine);
			this.groupBox1.Controls.Add(this.labelDate);
			this.groupBox1.Controls.Add(this.labelIPMax);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(5, 207);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(264, 58);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Product Details";
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Controls.Add(this.textBoxClef1);
			this.groupBox2.Controls.Add(this.labelClef1);
			this.groupBox2.Controls.Add(this.textBoxClef2);
			this.groupBox2.Controls.Add(this.labelClef2);
			this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(5, 135);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(467, 69);
			this.groupBox2.TabIndex = 32;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Licence";
			// 
			// groupBox3
			// 
			this.groupBox3.BackColor = System.Drawing.Color.Transparent;
			this.groupBox3.Controls.Add(this.textBoxEMail);
			this.groupBox3.Controls.Add(this.textBoxName);
			this.groupBox3.Controls.Add(this.labelMail);
			this.groupBox3.Controls.Add(this.labelName);
			this.groupBox3.Controls.Add(this.textBoxMachine);
			this.groupBox3.Controls.Add(this.labelMachine);
			this.groupBox3.Controls.Add(this.labelHost);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox3.Location = new System.Drawing.Point(5, 50);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(467, 85);
			this.groupBox3.TabIndex = 33;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "This product is licensed to";
			// 
			// groupBox4
			// 
			this.groupBox4.BackColor = System.Drawing.Color.Transparent;
			this.groupBox4.Location = new System.Drawing.Point(0, 272);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(480, 8);
			this.groupBox4.TabIndex = 34;
			this.groupBox4.TabStop = false;
			// 
			// xpGradientPanel1
			// 
			this.xpGradientPanel1.Controls.Add(this.label1);
			this.xpGradientPanel1.Controls.Add(this.button1);
			this.xpGradientPanel1.Controls.Add(this.labelTitre);
			this.xpGradientPanel1.Controls.Add(this.labelCategorie);
			this.xpGradientPanel1.Controls.Add(this.textBoxCategorie);
			this.xpGradientPanel1.Controls.Add(this.labelModule);
			this.xpGradientPanel1.Controls.Add(this.textBoxModule);
			this.xpGradientPanel1.Controls.Add(this.labelVersion);
			this.xpGradientPanel1.Controls.Add(this.textBoxVersion);
			this.xpGradientPanel1.Controls.Add(this.pictureClef);
			this.xpGradientPanel1.Controls.Add(this.groupBox3);
			this.xpGradientPanel1.Controls.Add(this.groupBox2);
			this.xpGradientPanel1.Controls.Add(this.groupBox1);
			this.xpGradientPanel1.Controls.Add(this.buttonOK);
			this.xpGradientPanel1.Controls.Add(this.label4);
			this.xpGradientPanel1.Controls.Add(this.labelWarning);
			this.xpGradientPanel1.Controls.Add(this.groupBox4);
			this.xpGradientPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xpGradientPanel1.EndColor = System.Drawing.Color.Blue;
			this.xpGradientPanel1.Location = new System.Drawing.Point(0, 0);
			this.xpGradientPanel1.Name = "xpGradientPanel1";
			this.xpGradientPanel1.Size = new System.Drawing.Size(480, 336);
			this.xpGradientPanel1.StartColor = System.Drawing.Color.White;
			this.xpGradientPanel1.TabIndex = 35;
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.PaleGoldenrod;
			this.button1.ForeColor = System.Drawing.Color.Red;
			this.button1.Location = new System.Drawing.Point(430, 213);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(48, 23);
			this.button1.TabIndex = 35;
			this.button1.Text = "Demo";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.DarkRed;
			this.label1.Location = new System.Drawing.Point(272, 254);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 24);
			this.label1.TabIndex = 36;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// WiCLSTARLicence
			// 
			this.Controls.Add(this.xpGradientPanel1);
			this.Name = "WiCLSTARLicence";
			this.Size = new System.Drawing.Size(480, 336);
			this.Load += new System.EventHandler(this.UserControl1_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.xpGradientPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Returns 0 when the input passes, otherwise the message code of the first problem found.
		/// </summary>
		private int verifValidInfo()
		{
			// charsN is the same set without '@', so only the e-mail may contain it.
			char[] chars = ":;,?!§%$£@\\/[])(&\"\'|`\\^¨<>".ToCharArray();
			// The checks run in a fixed order: empty fields 50013, then name 50020, e-mail 50021,
			// first key 50022, second key 50023 and machine 50024.
			char[] charsN = ":;,?!§%$£\\/[])(&\"\'|`\\^¨<>".ToCharArray();
			// Machine is not required here, so it may be empty; the demo button relies on that.
			if (this.textBoxCategorie.Text == "" ||
				this.textBoxModule.Text == "" ||
				this.textBoxVersion.Text == "" ||
				this.textBoxName.Text == "" ||
				this.textBoxClef1.Text == "" ||
				this.textBoxClef2.Text == "" ||
				this.textBoxEMail.Text == "")
				return(50013);
			// For example, a name of "A;B" returns 50020 even when the e-mail is also invalid,
			// because the first hit returns.
			if (this.textBoxName.Text.IndexOfAny(chars) > -1)
				return(50020);
			if (this.textBoxEMail.Text.IndexOfAny(charsN) > -1)
				return(50021);
			if (this.textBoxClef1.Text.IndexOfAny(chars) > -1)
				return(50022);
			if (this.textBoxClef2.Text.IndexOfAny(chars) > -1)
				return(50023);
			if (this.textBoxMachine.Text.IndexOfAny(chars) > -1)
				return(50024);
			// Category, module and version get no character check; non-numeric text there is
			// caught later, when verifLicence parses it.
			return(0);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The button caption doubles as the panel's mode: code 50009 means "check the keys",
			// code 50018 (set after a valid licence) means "start a new entry". The two captions
			// must stay distinct, or the second branch is never reached.
			if (this.buttonOK.Text == lg.CodeDefinition(50009))
			{
				int iErrNo;
				iErrNo = verifValidInfo();
				// A positive result is itself a message code and is shown as is; the licence is
				// then not checked at all.
				if (iErrNo > 0)
				{
					MessageBox.Show(lg.CodeDefinition(iErrNo));
					return;
				}
				// The boolean result is dropped here, so the outcome reaches the host only through
				// the events.
				verifLicence(this.textBoxCategorie.Text, 
					this.textBoxModule.Text, 
					this.textBoxVersion.Text, 
					this.textBoxName.Text, 
					this.textBoxEMail.Text); 
				return;
			}
			// If the caption matches neither code, the click does nothing.
			if (this.buttonOK.Text == lg.CodeDefinition(50018))
			{
				updateLicence();
			}
		}
		private void updateLicence()
		{
			// Name, e-mail, machine, category, module and version keep their values, so only the
			// keys need retyping.
			modeSaisie();
			// Both keys are cleared and the check caption is restored, so the next click validates
			// a new entry.
			this.textBoxClef1.Text = this.textBoxClef2.Text = "";
			this.buttonOK.Text = lg.CodeDefinition(50009);
		}
		/// <summary>
		/// Reads the keys, name, e-mail, machine, category, module and version from the text boxes.
		/// It returns true only through validLicence, and it can be called by a host without a
		/// click.
		/// </summary>
		public bool verifLicence(string categorie,
								string module,
								string version,
								string name,
								string mail)
		{
			bool ok;
			LicenceClass lc = new LicenceClass();
			// The second key alone supplies the machine count and limit date, and both are shown
			// before either key is compared.
			LicenceClass.AlicenceParameters lcp = lc.GetLicenceParameters(this.textBoxClef2.Text);
			
			// A machine count of 0 shows message 50025 instead of a number.
			if (lcp.nbMachine == 0)
				this.labelNbmachine.Text = lg.CodeDefinition(50025);
			else
				this.labelNbmachine.Text = lcp.nbMachine.ToString();
			this.labelDateLimit.Text = lcp.dtDateLimit.ToShortDateString();
			
			LicenceClass lc2;
			try
			{
				// A non-numeric category, module or version makes int.Parse throw, and the catch
				// below reports it as a bad licence. GetLicenceParameters sits above the try, so
				// anything it throws is not caught here.
				lc2 = new LicenceClass(int.Parse(textBoxVersion.Text),
					0,
					textBoxName.Text,
					textBoxEMail.Text,
					textBoxMachine.Text,
					lcp.nbMachine,
					int.Parse(textBoxCategorie.Text),
					int.Parse(textBoxModule.Text),
					lcp.dtDateLimit);

				// The expected first key must equal the typed one exactly, as an ordinal string
				// comparison, so case and dashes must match.
				string clef1 = lc2.GenerateClef1();
				// The second key is always tested, but its result counts only when the first key
				// matches.
				bool clef2 = lc2.IsClef2Valid(clef1);
				if (clef1 == textBoxClef1.Text)
				{	
					if (clef2)
					{
						// A licence that ends within the next 24 hours is treated as expired. For
						// example, checked at 10:00 with a limit of 09:00 the next day, it is
						// refused.
						if (lcp.dtDateLimit < DateTime.Now.AddDays(1))
						{
							ok = failDateLicence();
						}
						else
						{
							ok = validLicence();
						}
					}
					else
						ok = failLicence();
				}
				else
					ok = failLicence();
			}
			catch
			{
				// Any exception lands here, including one from GenerateClef1 or IsClef2Valid, not
				// only a parse failure.
				ok = failLicence();
			}
			return(ok);
		}

		/// <summary>
		/// On success, message 50014 is shown in green and the caption becomes 50018, so the next
		/// OK click resets the entry instead of re-checking.
		/// </summary>
		private bool validLicence()
		{
			label4.Text = lg.CodeDefinition(50014);
			label4.ForeColor = System.Drawing.Color.Green;
			this.labelDateLimit.ForeColor = System.Drawing.Color.Black;
			buttonOK.Text = lg.CodeDefinition(50018);
			// The event receives the typed keys, so it must fire before the next line replaces
			// both key boxes with message 50017.
			OnPasswordOK(new infoLicence(this.textBoxClef1.Text,
										this.textBoxClef2.Text,
										this.textBoxName.Text,
										this.textBoxEMail.Text,
										this.textBoxMachine.Text,
										int.Parse(textBoxCategorie.Text),
										int.Parse(textBoxModule.Text),
										int.Parse(textBoxVersion.Text)));
			this.textBoxClef2.Text = this.textBoxClef1.Text = lg.CodeDefinition(50017);
			// This runs after the keys are replaced, so the boxes show message 50017 on the
			// control-coloured background.
			modeLecture();
			return(true);
		}
		/// <summary>
		/// Shared outcome for a wrong key, a rejected second key or any exception. The typed keys
		/// stay in their boxes for correction.
		/// </summary>
		private bool failLicence()
		{
			label4.Text = lg.CodeDefinition(50015);
			label4.ForeColor = System.Drawing.Color.Red;
			this.labelDateLimit.ForeColor = System.Drawing.Color.Black;
			// This clears the machine count and date that verifLicence showed before the keys were
			// checked, so a failed attempt shows no licence details.
			this.labelNbmachine.Text = "-";
			this.labelDateLimit.Text = "-";
			// The event fires after the details are cleared, so a handler that reads the panel
			// already sees the dashes.
			OnBadPassword();
			modeSaisie();
			return(false);
		}
		/// <summary>
		/// Unlike failLicence, this keeps the decoded machine count and limit date visible, with
		/// the date shown in red.
		/// </summary>
		private bool failDateLicence()
		{
			// Both key boxes get the expiry message, so the user must type the keys again before
			// retrying.
			this.textBoxClef2.Text = this.textBoxClef1.Text = this.label4.Text = lg.CodeDefinition(50019);
			this.labelDateLimit.ForeColor = this.label4.ForeColor = System.Drawing.Color.Red;
			OnBadPassword();
			modeSaisie();
			return(false);
		}
		
		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		protected virtual void OnPasswordOK(infoLicence e)
		{
			if (PasswordOK != null)
				PasswordOK(this, e);
		}

		/// <summary>
		/// Same null check as OnPasswordOK, but no details are passed.
		/// </summary>
		protected virtual void OnBadPassword()
		{
			if (BadPassword != null)
				BadPassword(this);
		}
		
		/// <summary>
		/// Fills in the demo identity and puts the panel back in check mode. Keys are filled only
		/// for the listed categories; any other category leaves the key boxes as they were.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			// Restoring the check caption first means a click after a valid licence still leads to
			// a fresh check.
			buttonOK.Text = lg.CodeDefinition(50009);
			modeSaisie();
			this.textBoxName.Text = "Demo";
			this.textBoxEMail.Text = "demo@vendor.example";
			this.textBoxMachine.Text = "";
			// The match is on the category text as typed, so " 14" or "014" matches no case and
			// the keys are left unchanged.
			switch (this.textBoxCategorie.Text)
			{
				case "14":
					this.textBoxClef1.Text = "F3F2-B530-4A91-7746-A029-B9E0-118C-31AD";
					this.textBoxClef2.Text = "1634-F3F8-47FC-CD35-5DDE-BD68-194D-A4D0";
					break;
				case "21":
					this.textBoxClef1.Text = "DFA5-C4EF-D063-E128-E107-5549-D8A1-4195";
					this.textBoxClef2.Text = "BC43-81F9-43C5-6493-52FA-9CD5-CDAC-0E6D";
					break;
				case "22":
					this.textBoxClef1.Text = "C474-FA44-FF1F-2A41-19C0-6C8B-921A-50A4";
					this.textBoxClef2.Text = "4141-6D34-B548-9A5B-4408-7238-24B3-6BCA";
					break;
				case "23":
					this.textBoxClef1.Text = "0596-187D-D6BB-8417-DF12-D2CD-BFD0-D466";
					this.textBoxClef2.Text = "0895-A2DE-86B7-35CB-AE9C-BB3C-A156-C02A";
					break;
				case "24":
					this.textBoxClef1.Text = "463C-010A-F22A-5452-7489-987C-9434-D9ED";
					this.textBoxClef2.Text = "DA8B-7DE6-E5F2-8C03-4078-D5DF-81D5-FC29";
					break;
				case "25":
					this.textBoxClef1.Text = "FE7A-8151-DA24-6E64-2D5B-7F67-36F6-2EE9";
					this.textBoxClef2.Text = "93B2-9C43-F1E6-AB2D-D55F-91B1-9DEF-4E1C";
					break;
			}
		}
	}
}

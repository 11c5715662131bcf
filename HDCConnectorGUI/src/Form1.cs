/*
 * Shows the start window that asks for the folder holding the .ini files, then hands that folder
 * to ParserForm and hides itself. The constructor picks the interface language from the registry
 * or from the current culture and may show the tip-of-the-day dialog. Form1_Load then fills the
 * folder box from the stored "directory" value and checks the stored licence. The checks run in a
 * fixed order: key, then category/module/version, then expiry date. The first failure shows its
 * message and opens FormLicence. The registry paths differ only in letter case, and Windows
 * registry key names are not case-sensitive, so they all address the same key.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SteepValley.Windows.Forms;
using SteepValley.Windows.Forms.ThemedControls;
using System.IO;
using Microsoft.Win32;
using System.Globalization;
using WiCL_STAR_Licence;
using HDCConnectorGUILangage;

namespace HDCConnectorGUI
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Message provider later handed to ParserForm and FormLicence; selectLanguage replaces it,
        /// and fixLanguage replaces it again during construction.
        /// </summary>
        public LorbeRia.French lg = new LorbeRia.French();
		public LorbeRiaLicence.French lgLicence = null;
        private FormLicence formLicence;
        /// <summary>
        /// Supplies the interface strings for this form and the tip dialog; set by initLang through
        /// loadLanguage, which runs before the tip block that calls getString on it.
        /// </summary>
        HDCConnectorGUILangage.Langage lang;

        #region parserForm
        /// <summary>
        /// Created on each successful OK click, receiving the chosen folder, this form and both
        /// language objects.
        /// </summary>
        private ParserForm parserForm;
        #endregion
        #region components
        private SteepValley.Windows.Forms.ThemedControls.XPSoftBarrier xpSoftBarrier1;
        private SteepValley.Windows.Forms.XPTextBox xpTextBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        #endregion

        #region construct
        public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            RegistryKey RK;
            // Defaults to 1. A missing key or value skips the parse, and a non-numeric value such
            // as a culture name makes int.Parse throw into the empty catch; both leave 1.
            int iLangue=1;
            try
            {
                RK = Registry.LocalMachine.OpenSubKey(@"Software\Dranodor\HDC\Connector" );
                iLangue = 1;
                try
                {
                    if (RK != null && RK.GetValue("Language") != null)
                    {
                        iLangue = int.Parse(RK.GetValue("Language").ToString());
                        RK.Close();
                    }
                   
                }
                catch { }
                if (RK != null)
                    RK.Close();
                // Maps 1 and 2 to French and English and anything else to French; loadLanguage
                // below then reassigns lg and lgLicence from the culture string.
                selectLanguage(iLangue); 

                
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(),"HDC Connector GUI" );
            }
            loadLanguage(); 
            bool tip = true;
            int tipIndex = 0;
            // CreateSubKey opens the key for writing and creates it if absent, so the defaults
            // below can be written back.
            RegistryKey kt=Registry.LocalMachine.CreateSubKey("Software\\dranodor\\hdc\\connector");
            try
            {
                // A missing value makes ToString throw on null, and text other than "True" or
                // "False" makes bool.Parse throw; either way True is stored and the tip is shown.
                tip = bool.Parse(kt.GetValue("tipOfTheDay").ToString());
            }
            catch (Exception)
            {
                kt.SetValue("tipOfTheDay", bool.TrueString);
                tip = true;
            }

            try
            {
                tipIndex = int.Parse(kt.GetValue("tipOfTheDayNumero").ToString());
            }
            catch (Exception)
            {
                // A missing or non-numeric index is reset to "0", and this also forces the tip
                // dialog on even when tipOfTheDay was stored as False.
                kt.SetValue("tipOfTheDayNumero", "0");
                tip = true;
            }
            kt.Close();

            if (tip)
            {
                //start tip of the day 
                string closeText;
                string previousText;
                string nextText;
                string header;
                string showOnStartUpText;


                // String ids for the close, previous and next labels, the header and the start-up
                // option text, in the language chosen by loadLanguage.
                closeText = lang.getString(62085);
                previousText = lang.getString(62086);
                nextText = lang.getString(62087);
                header = lang.getString(62088);
                showOnStartUpText = lang.getString(62089);


                // tipIndex is the stored tip index, which is 0 after a reset.
                TipOfTheDayForm tForm = new TipOfTheDayForm(closeText, nextText, previousText, header, null, tip, lang.getTips(), imageList1, showOnStartUpText, tipIndex);
                // ShowDialog blocks the constructor, so the main window appears only after the tip
                // dialog is closed.
                tForm.ShowDialog();
                //end start tip                 
            }

			init ();
		}

        #endregion
        #region disposed
        /// <summary>
        /// An SEHException raised while releasing the components or the base form is shown in a
        /// message box instead of propagating.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (System.Runtime.InteropServices.SEHException seh)
            {
                MessageBox.Show(seh.Message,"HDC Connector GUI");
            }
        }
        #endregion

        #region componentsInitialization
        /// <summary>
        /// Designer layout: a fixed 464x308 client area filled by the themed panel, with OK as the
        /// accept button so Enter runs button1_Click. The header and label texts set here are
        /// replaced by initLang.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.xpSoftBarrier1 = new SteepValley.Windows.Forms.ThemedControls.XPSoftBarrier();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.xpTextBox1 = new SteepValley.Windows.Forms.XPTextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.xpSoftBarrier1.SuspendLayout();
            this.SuspendLayout();
            // 
            // xpSoftBarrier1
            // 
            this.xpSoftBarrier1.BackColor = System.Drawing.Color.Transparent;
            this.xpSoftBarrier1.Controls.Add(this.button2);
            this.xpSoftBarrier1.Controls.Add(this.button1);
            this.xpSoftBarrier1.Controls.Add(this.pictureBox1);
            this.xpSoftBarrier1.Controls.Add(this.label1);
            this.xpSoftBarrier1.Controls.Add(this.xpTextBox1);
            this.xpSoftBarrier1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xpSoftBarrier1.DockPadding.Top = 48;
            this.xpSoftBarrier1.HeaderText = "Spécifiez le répertoire contenant les .ini";
            this.xpSoftBarrier1.Location = new System.Drawing.Point(0, 0);
            this.xpSoftBarrier1.Name = "xpSoftBarrier1";
            this.xpSoftBarrier1.ShowHeader = true;
            this.xpSoftBarrier1.Size = new System.Drawing.Size(464, 308);
            this.xpSoftBarrier1.TabIndex = 0;
            this.xpSoftBarrier1.ThemeFormat.BottomBodyColor = System.Drawing.Color.FromArgb(((System.Byte)(90)), ((System.Byte)(126)), ((System.Byte)(220)));
            this.xpSoftBarrier1.ThemeFormat.HeaderHeight = 48;
            this.xpSoftBarrier1.ThemeFormat.HeaderTextColor = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(245)));
            this.xpSoftBarrier1.ThemeFormat.HeaderTextFont = new System.Drawing.Font("Franklin Gothic Medium", 14.25F, System.Drawing.FontStyle.Bold);
            this.xpSoftBarrier1.ThemeFormat.LeftHeaderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
            this.xpSoftBarrier1.ThemeFormat.RightHeaderColor = System.Drawing.Color.FromArgb(((System.Byte)(40)), ((System.Byte)(91)), ((System.Byte)(197)));
            this.xpSoftBarrier1.ThemeFormat.TopBodyColor = System.Drawing.Color.FromArgb(((System.Byte)(85)), ((System.Byte)(130)), ((System.Byte)(210)));
            // 
            // button2
            // 
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button2.Location = new System.Drawing.Point(48, 168);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(296, 16);
            this.button2.TabIndex = 4;
            this.button2.Text = "...";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.button1.Location = new System.Drawing.Point(344, 144);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(32, 24);
            this.button1.TabIndex = 3;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(8, 128);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(48, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Répertoire :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // xpTextBox1
            // 
            this.xpTextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.xpTextBox1.Location = new System.Drawing.Point(48, 144);
            this.xpTextBox1.Name = "xpTextBox1";
            this.xpTextBox1.PasswortChar = '\0';
            this.xpTextBox1.Size = new System.Drawing.Size(296, 23);
            this.xpTextBox1.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(176, 176);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // Form1
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(464, 308);
            this.Controls.Add(this.xpSoftBarrier1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(472, 336);
            this.MinimumSize = new System.Drawing.Size(472, 336);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HDC Connector GUI";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.xpSoftBarrier1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Language
        /// <summary>
        /// Keeps the language object for later getString calls and relabels the header, the folder
        /// label and the OK button; the browse button keeps its "..." text.
        /// </summary>
        private void initLang(HDCConnectorGUILangage.Langage lang)
        {
            this.lang = lang;
            this.xpSoftBarrier1.HeaderText = lang.getString(62020);
            label1.Text=lang.getString(62021);
            button1.Text=lang.getString(62022);

        }

        /// <summary>
        /// select the language in fonction of the iLangue variable.
        /// </summary>
        /// <param name="iLangue">
        /// 1 : french
        /// 2 : english
        /// </param>
        private void selectLanguage(int iLangue)
        {
            switch(iLangue)
            {
                case 1:
                {
                    //french
                    lg = new LorbeRia.French();
                    lgLicence = new LorbeRiaLicence.French();
                    break;
                }
                case 2:
                {
                    //english
                    lg = new LorbeRia.English();
                    lgLicence = new LorbeRiaLicence.English();
                    break;
                }
                // Any other code, such as 0 or 7, falls back to French and is normalised to 1
                // before it is written below.
                default:
                    //french by default.
                {
                    lg = new LorbeRia.French();
                    lgLicence = new LorbeRiaLicence.French();
                    iLangue = 1;
                    break;
                }
            }
            // The chained assignment gives both language objects the same code.
            lg.codeLanguage = lgLicence.codeLanguage=iLangue;


        }

        /// <summary>
        /// Stores the current culture name, for example "fr-FR", as the Language value and returns
        /// it; a failed write is ignored and the name is still returned.
        /// </summary>
        private string fixLanguageRegistry()
        {
            try
            {
                RegistryKey RK1;
                RK1 = Registry.LocalMachine.CreateSubKey(@"Software\Dranodor\HDC\Connector");
                RK1.SetValue("Language", CultureInfo.CurrentCulture.Name);
                RK1.Close();
            }
            catch { } // very bad!
            return CultureInfo.CurrentCulture.Name;
        }

        /// <summary>
        /// allow to set the language according to locale.
        /// </summary>
        private void loadLanguage()
        {
            string lang="en-EN";
            try
            {
                RegistryKey RK;
                RK = Registry.LocalMachine.OpenSubKey(@"Software\Dranodor\HDC\Connector");
                // A missing key leaves RK null, so this line throws; a DWORD value makes the
                // string cast throw. Both go to the catch, which rewrites Language with the
                // culture name. A missing value gives null instead and is handled just below.
                lang = (string)RK.GetValue("Language");
                RK.Close();
                if (lang == null)
                {
                    // weird should not never happen.
                    lang = fixLanguageRegistry();
                }
            }
            catch
            {
                lang = fixLanguageRegistry();
            }
            fixLanguage(lang);
        }

        /// <summary>
        /// force the language (for the moment, it must be takes through locale).
        /// </summary>
        private void fixLanguage(string la)
        {
            // Only the exact name "fr-FR" selects French; "fr-CA", "en-US" or any other string
            // selects English.
            if (la == "fr-FR")
            {
                lg = new LorbeRia.French();
                lg.codeLanguage = 1;
                lgLicence = new LorbeRiaLicence.French();
                lgLicence.codeLanguage = 1;
                initLang(new HDCCGLFrancais());
            }
            else
            {
                lg = new LorbeRia.English();
                lg.codeLanguage = 2;
                lgLicence = new LorbeRiaLicence.English();
                lgLicence.codeLanguage = 2;
                initLang(new HDCCGLEnglish());
            }
        }
        #endregion 

        #region init
        private void init()
		{
		}
        #endregion
        #region Main
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			
            // The whole constructor, including the modal tip dialog, runs before the message loop
            // starts.
            Application.Run(new Form1() );
		}
        #endregion

        #region button1
        /// <summary>
        /// Accepts the typed folder if it exists, or if the user agrees to create it. It then saves
        /// the folder as the "directory" value that Form1_Load reads back, opens ParserForm and
        /// hides this window.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            string reps = xpTextBox1.Text;
            // Drops one trailing separator, so "C:\ini\" becomes "C:\ini", which is also the form
            // stored in the registry; a drive root such as "C:\" keeps it.
            if (reps.EndsWith("\\") && !reps.EndsWith(":\\"))
                reps = reps.Substring(0, reps.Length - 1);
            // Directory.Exists returns false for an empty string, so an empty box leads to the
            // create prompt.
            if (Directory.Exists(reps))
            {
                RegistryKey RK = Registry.LocalMachine.CreateSubKey("Software\\dranodor\\hdc\\connector");
                RK.SetValue("directory", reps);
                RK.Close();
                parserForm = new ParserForm(reps, this,lg,lgLicence);
                this.Hide();
                parserForm.Show();
            }
            else
            {
                DialogResult dr;
                // The prompt is the path followed by the localized question text; only Yes goes
                // on.
                dr = System.Windows.Forms.MessageBox.Show(this, reps  + lang.getString(62060), lang.getString(62061), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.Yes)
                {
                    try
                    {
                        // CreateDirectory also creates any missing parent folders.
                        Directory.CreateDirectory(reps);
                    }
                    catch (Exception ex)
                    {
                        // An empty or invalid path leaves this window open for another try.
                        System.Windows.Forms.MessageBox.Show(this, ex.Message, "HDC Connector GUI");
                        return;
                    }
                    parserForm = new ParserForm(reps, this,lg,lgLicence);
                    this.Hide();
                    RegistryKey RK = Registry.LocalMachine.CreateSubKey("Software\\dranodor\\hdc\\connector");
                    RK.SetValue("directory", reps);
                    RK.Close();
                    parserForm.Show();

                }
            }
            
        }
        #endregion
        #region button2
        /// <summary>
        /// Only an OK result replaces the box text; cancelling keeps what was typed.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.xpTextBox1.Text = folderBrowserDialog1.SelectedPath;
            }

        }
        #endregion


        /// <summary>
        /// Restores the last saved folder, then runs the licence checks; the first failing check
        /// opens the licence dialog and the later checks are skipped.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            RegistryKey RK;
            try
            {
                // A missing "directory" value makes GetValue return null and ToString throw; the
                // empty catch swallows this and the box stays empty.
                using (RK = Registry.LocalMachine.CreateSubKey("Software\\dranodor\\hdc\\connector"))
                    xpTextBox1.Text = RK.GetValue("directory").ToString();

            }
            catch (Exception )
            {
            }

            // Read once and shared by all three checks below.
            WiCLSTARLicence.AlicenceValue alnm = recupParametersLicence();
            if (!isLicenceKeyValid(alnm))
            {
                MessageBox.Show(InvalidLicenceKeyMessage(), "HDC Connector");
                openLicence();
            }
            else if (!isLicenceValid(alnm))
            {
                MessageBox.Show(InvalidLicenceMessage(), "HDC Connector");
                openLicence();
            }
            else if (!isLicenceDateValid(alnm))
            {
                MessageBox.Show(InvalidLicenceDateMessage(), "HDC Connector");
                openLicence();
            }

        }

        /// <summary>
        /// Opens the licence dialog modally only when FormLicence.Start accepts the stored
        /// category, module and version. Cancel exits the application; any other result rereads the
        /// stored licence. Any exception in these steps is swallowed.
        /// </summary>
        private void openLicence()
        {
            try
            {
                formLicence = new FormLicence();
                bool ok1 = formLicence.Start(lg, lgLicence);
                if (ok1)
                {
                    // ok le dail est modal.
                    if (formLicence.ShowDialog() == DialogResult.Cancel)
                    {
                        // on quitte
                        formLicence.Close();
                        Application.Exit();
                    }
                    recupParametersLicence();
                }
                else
                {
                    formLicence.Close();
                }

            }
            catch
            {
            }

        }

        #region licence
        /// <summary>
        /// licence functions
        /// </summary>
        public WiCL_STAR_Licence.WiCLSTARLicence.AlicenceValue recupParametersLicence()
        {
            // Defaults used when a registry value cannot be read are category 24, module 0,
            // version 1 and empty texts, so a machine with no stored licence key fails
            // isLicenceKeyValid.
            InfoLicence infLicence = new InfoLicence("Software\\Dranodor\\HDC\\Connector", 24, 0, 1, "", "", "", "");
            WiCLSTARLicence.AlicenceValue alnm = infLicence.loadInfoLicence();
            return alnm;
        }
        public bool isLicenceValid(WiCLSTARLicence.AlicenceValue aln)
        {
            // Passes only for the triple 24, 0, 1, the same values used as defaults, so it fails
            // only when the registry holds different numbers.
            if (aln.categorie != 24 || aln.module != 0 || aln.version != 1)
                return false;
            return true;
        }

        public bool isLicenceKeyValid(WiCLSTARLicence.AlicenceValue aln)
        {
            // Name, email and key must each be non-null and non-empty.
            if (aln.name == null || aln.email == null || aln.clef == null || aln.name == "" || aln.email == "" || aln.clef == "")
                return false;
            return true;
        }

        /// <summary>
        /// Machine count decoded from the key; isLicenceNumberValid treats 0 as no limit.
        /// </summary>
        private int nbMachineMax(WiCLSTARLicence.AlicenceValue aln)
        {
            WiCL_STAR_Licence.LicenceClass.AlicenceParameters alp = recupParameters(aln);
            return alp.nbMachine;

        }

        /// <summary>
        /// Decodes the key once, then runs the date check before the count check.
        /// </summary>
        public bool isLicenceDateAndNumberValid(WiCLSTARLicence.AlicenceValue aln, int actualNumber)
        {
            WiCL_STAR_Licence.LicenceClass.AlicenceParameters alp = recupParameters(aln);
            if (!isLicenceDateValid(alp))
                return false;
            if (!isLicenceNumberValid(alp, actualNumber))
                return false;
            return true;
        }
        /// <summary>
        /// Decodes the key and delegates to the private overload, which is picked because
        /// recupParameters returns AlicenceParameters.
        /// </summary>
        public bool isLicenceDateValid(WiCLSTARLicence.AlicenceValue aln)
        {
            WiCL_STAR_Licence.LicenceClass.AlicenceParameters alp = recupParameters(aln);
            if (!isLicenceDateValid(alp))
                return false;
            return true;
        }

        public bool isLicenceNumberValid(WiCLSTARLicence.AlicenceValue aln, int actualNumber)
        {
            WiCL_STAR_Licence.LicenceClass.AlicenceParameters alp = recupParameters(aln);
            if (!isLicenceNumberValid(alp, actualNumber))
                return false;
            return true;
        }

        /// <summary>
        /// Builds recupClefs from the stored key and passes its getClef2 part to
        /// LicenceClass.GetLicenceParameters, which yields the limit date and the machine count.
        /// </summary>
        private WiCL_STAR_Licence.LicenceClass.AlicenceParameters recupParameters(WiCLSTARLicence.AlicenceValue aln)
        {
            WiCL_STAR_Licence.recupClefs rlc = new WiCL_STAR_Licence.recupClefs(aln.clef);
            LicenceClass LC = new LicenceClass();
            WiCL_STAR_Licence.LicenceClass.AlicenceParameters alp = LC.GetLicenceParameters(rlc.getClef2);
            return alp;
        }

        private bool isLicenceDateValid(WiCL_STAR_Licence.LicenceClass.AlicenceParameters ALP)
        {

            // A limit earlier than the current local time fails; a limit equal to or later than
            // now passes.
            if (ALP.dtDateLimit < DateTime.Now)
            {
                return false;
            }
            return true;
        }
        private bool isLicenceNumberValid(WiCL_STAR_Licence.LicenceClass.AlicenceParameters ALP, int actualNumber)
        {
            // nbMachine 0 means no limit. Otherwise the limit is inclusive: with a limit of 5, 5
            // passes and 6 fails.
            if (ALP.nbMachine != 0 && actualNumber > ALP.nbMachine)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The message texts come from lg, so they follow the language chosen at construction.
        /// </summary>
        public string InvalidLicenceKeyMessage()
        {

            return lg.CodeDefinition(55030);
        }

        public string InvalidLicenceMessage()
        {

            return lg.CodeDefinition(55031);
        }

        public string InvalidLicenceDateMessage()
        {

            return lg.CodeDefinition(55032);
        }

        public string InvalidLicenceNumberMessage()
        {
            return lg.CodeDefinition(55033);
        }



        #endregion
    }
}

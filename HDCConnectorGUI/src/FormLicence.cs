/*
 * Hosts the licence-entry control in a fixed dialog and stores an accepted licence in the
 * registry. Start must be called before ShowDialog. It reads the stored licence and returns false
 * without building anything when category, module or version differ from 24, 0 and 1. Otherwise it
 * sets the title, builds the control, wires its events and calls verifLicence with the stored
 * values. When the control raises PasswordOK with matching values, the handler writes them to the
 * key that InfoLicence reads back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WiCL_STAR_Licence;
using Microsoft.Win32;
using LorbeRia;
using LorbeRiaLicence;

namespace HDCConnectorGUI
{
    /// <summary>
    /// Description résumée de Licence.
    /// </summary>
    public class FormLicence : System.Windows.Forms.Form
    {
        private WiCLSTARLicence wiCLSTARLicence1;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by Start; the PasswordOK handler takes its error message from it.
        /// </summary>
        LorbeRia.French lg = null;
        
        #region constructeur

        public FormLicence()
        {
            //
            // Requis pour la prise en charge du concepteur Windows Forms
            //
            InitializeComponent();
        }

        #endregion

        #region Start

        /// <summary>
        /// Démarrage de la boite 
        /// </summary>
        public bool Start(LorbeRia.French lg, LorbeRiaLicence.French lgLicence)
        {
            this.lg = lg;
            // When the registry key is absent, these "Demo" texts reach the control instead of
            // empty ones.
            InfoLicence infLicence = new InfoLicence("Software\\Dranodor\\HDC\\Connector", 24, 0, 1, "Demo", "Demo", "Demo", "Demo");
            WiCLSTARLicence.AlicenceValue alnm = infLicence.loadInfoLicence();
            if (alnm.categorie != 24 || alnm.module != 0 || alnm.version != 1)
            {
                System.Windows.Forms.MessageBox.Show(lg.CodeDefinition(55111), "HDC Connector GUI");
                return false;
            }
            else
            {
                this.Text = this.lg.CodeDefinition(55110);
                wiCLSTARLicence1 = new WiCLSTARLicence(lgLicence, alnm, "Version");
                loadParamStandard();
                wiCLSTARLicence1.verifLicence(alnm.categorie.ToString(), alnm.module.ToString(), alnm.version.ToString(), alnm.name, alnm.email);

                return true;
            }
        }

        #endregion

        #region loadParamStandard

        /// <summary>
        /// Places the control at the form's origin, subscribes both events and adds it to the form
        /// before Start calls verifLicence.
        /// </summary>
        private void loadParamStandard()
        {
            wiCLSTARLicence1.Location = new System.Drawing.Point(0, 0);
            wiCLSTARLicence1.Name = "wiCLSTARLicence1";
            wiCLSTARLicence1.Size = new System.Drawing.Size(512, 396);
            wiCLSTARLicence1.TabIndex = 0;
            wiCLSTARLicence1.BadPassword += new BadPasswordEventHandler(wiCLSTARLicence1_BadPassword);
            wiCLSTARLicence1.PasswordOK += new PasswordOKEventHandler(wiCLSTARLicence1_PasswordOK);
            this.Controls.Add(this.wiCLSTARLicence1);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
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

        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormLicence));
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(480, 341);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicence";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About Licence ...";
        }

        #endregion

        private void wiCLSTARLicence1_PasswordOK(object sender, infoLicence e)
        {
            // Accepts only category 24, module 0 and a version whose first character is "1"; for
            // example 1 and 12 pass, while 2 and 21 fail.
            if (e.getCategorie != 24 || e.getModule != 0 || e.getVersion.ToString()[0].ToString() != "1")
            {
                System.Windows.Forms.MessageBox.Show(lg.CodeDefinition(55112), "HDC Connector GUI");
                return;
            }


            // Opened writable; CreateSubKey covers the case where the key does not exist yet.
            RegistryKey RK7 = Registry.LocalMachine.OpenSubKey(@"Software\Dranodor\HDC\Connector", true);
            if (RK7 == null)
            {
                RK7 = Registry.LocalMachine.CreateSubKey(@"Software\Dranodor\HDC\Connector");
            }

            // Category, module and version are written as the fixed 24, 0 and 1, not taken from
            // the event; the licence key is stored under "Key" for InfoLicence to read.
            RK7.SetValue("Categorie", 24);
            RK7.SetValue("Module", 0);
            RK7.SetValue("VersionAgent", 1);
            RK7.SetValue("Name", e.getName);
            RK7.SetValue("Email", e.getMail);
            RK7.SetValue("InstallOn", e.getMachine);
            RK7.SetValue("Key", e.getTotal);
            RK7.Close();
        }

        private void wiCLSTARLicence1_BadPassword(object sender)
        {
        }


    }
}

/*
 * Reads the stored licence fields from a registry key into an AlicenceValue, starting from
 * defaults given to the constructor. Each value is read in its own try, so one unreadable value
 * keeps its default without touching the others. If the key itself is missing, every read throws
 * and all defaults are returned. Version keeps only the first character of the stored text, so
 * "12" gives 1.
 */
using WiCL_STAR_Licence;
using Microsoft.Win32;

namespace HDCConnectorGUI
{
    /// <summary>
    /// Description résumée de infoLicence.
    /// </summary>
    public class InfoLicence
    {
        /// <summary>
        /// Subkey path under HKEY_LOCAL_MACHINE.
        /// </summary>
        string regEntry;

        int category;
        int module;
        int version;
        string name;
        string email;
        string machine;
        string clef;

        /// <summary>
        /// The defaults become the current field values. Each loadInfoLicence call updates these
        /// same fields, so a second call starts from what the first one read.
        /// </summary>
        public InfoLicence(string regEntry, int categoryBydefault, int moduleBydefault, int versionBydefault, string nameBydefault, string emailBydefault, string machineBydefault, string clefBydefault)
        {
            this.regEntry = regEntry;
            category = categoryBydefault;
            module = moduleBydefault;
            version = versionBydefault;
            name = nameBydefault;
            email = emailBydefault;
            machine = machineBydefault;
            clef = clefBydefault;
        }

        public WiCLSTARLicence.AlicenceValue loadInfoLicence()
        {
            RegistryKey RK7;
            try
            {
                RK7 = Registry.LocalMachine.OpenSubKey(regEntry);

                try
                {
                    category = int.Parse(RK7.GetValue("Categorie").ToString());
                }
                catch
                {
                }
                try
                {
                    module = int.Parse(RK7.GetValue("Module").ToString());
                }
                catch
                {
                }
                try
                {
                    // An empty stored string makes the index throw, which keeps the default
                    // version.
                    version = int.Parse(RK7.GetValue("VersionAgent").ToString()[0].ToString());
                }
                catch
                {
                }
                try
                {
                    // A missing value returns null and the cast keeps it, which replaces the
                    // default with null; a non-string value makes the cast throw and keeps the
                    // default.
                    name = (string)RK7.GetValue("Name");
                }
                catch
                { }
                try
                {
                    email = (string)RK7.GetValue("Email");
                }
                catch
                { }
                try
                {
                    machine = (string)RK7.GetValue("InstallOn");
                }
                catch
                {
                }
                try
                {
                    clef = (string)RK7.GetValue("Key");
                }
                catch
                {
                }
                RK7.Close();
            }
            catch
            {
            }

            WiCLSTARLicence.AlicenceValue alnm = new WiCLSTARLicence.AlicenceValue();
            alnm.categorie = category;
            alnm.module = module;
            alnm.version = version;
            alnm.name = name;
            alnm.email = email;
            alnm.machine = machine;
            alnm.clef = clef;
            return alnm;
        }
    }
}

/*
 * Generates licence keys, unpacks their parameters, and keeps an encrypted demo usage counter.
 * LicenceClass holds the licence fields. Licence() turns them into a table of key pairs: Clef1 is
 * a dash-grouped MD5 of the fields, and Clef2 is an encrypted string packing version, machine
 * count, expiry and a row index, which GetLicenceParameters decrypts and reads back by position.
 * infoLicence and recupClefs wrap and unwrap a "clef1*host*clef2" string through the same
 * WP1Crypto.CryptoInit encryptor. verifDemoNumberUse creates or decrements a counter in a registry
 * value and cross-checks it against two marker files.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.IO;

using System.Net;


namespace WiCL_STAR_Licence
{
    /// <summary>
    /// Event payload carrying licence details plus Total, an encrypted string joining both keys
    /// with the local host name.
    /// </summary>
    public class infoLicence : EventArgs
    {
	    private string Name;
	    private string Mail;
	    private string Machine;
	    private string Total;
	    private int Categorie;
	    private int Module;
	    private int Version;

	    public string getName
	    {
		    get
		    {
			    return Name;
		    }
	    }
	    public string getMail
	    {
		    get
		    {
			    return Mail;
		    }
	    }
	    public string getMachine
	    {
		    get
		    {
			    return Machine;
		    }
	    }
	    public int getCategorie
	    {
		    get
		    {
			    return Categorie;
		    }
	    }
	    public int getModule
	    {
		    get
		    {
			    return Module;
		    }
	    }
	    public int getVersion
	    {
		    get
		    {
			    return Version;
		    }
	    }
	    public string getTotal
	    {
		    get
		    {
			    return Total;
		    }
	    }

	    /// <summary>
	    /// Total uses Dns.GetHostName() rather than the Machine argument, so it is tied to the
	    /// machine building the object; Machine is only stored.
	    /// </summary>
	    public infoLicence(string clef1,string clef2,string Name,string Mail,string Machine,int Categorie,int Module,int Version)
	    {
							
		    string nomCourt = Dns.GetHostName();
		    WP1Crypto.CryptoInit Crypter = new WP1Crypto.CryptoInit();

		    this.Name = Name;
		    this.Mail = Mail;
		    this.Machine = Machine;
		    this.Categorie = Categorie;
		    this.Module = Module;
		    this.Version = Version;
		    // The '*' separators are what recupClefs splits on, so neither key may contain '*' or
		    // the split lands in the wrong place.
		    this.Total = Crypter.EncryptToString(clef1 + "*" + nomCourt + "*" + clef2);
	    }
	
    }

    /// <summary>
    /// Reverses infoLicence.Total: decrypts the string and splits it into key 1, host name and key
    /// 2.
    /// </summary>
    public class recupClefs : EventArgs
    {
	    private string Clef1;
	    private string Clef2;
	    private string Machine;

	    public string getClef1
	    {
		    get
		    {
			    return Clef1;
		    }
	    }
	    public string getClef2
	    {
		    get
		    {
			    return Clef2;
		    }
	    }
	    public string getMachine
	    {
		    get
		    {
			    return Machine;
		    }
	    }	
    
	    public recupClefs(string clef)
	    {
				
		    WP1Crypto.CryptoInit Crypter = new WP1Crypto.CryptoInit();
		    // Decryption sits outside the try, so a failure inside DecryptToString propagates to
		    // the caller instead of producing empty keys.
		    string nomressource = Crypter.DecryptToString(clef);
		
		    try
		    {
			    // Clef1 is the text before the first '*', and Clef2 is the text after the last
			    // '*'.
			    Clef1 = nomressource.Substring(0,nomressource.IndexOf("*"));
			    Clef2 = nomressource.Substring(nomressource.LastIndexOf("*") + 1);
			    // With a single '*' the computed length is -1 and Substring throws; Clef1 and
			    // Clef2 are already assigned by then, so the catch must reset all three.
			    Machine = nomressource.Substring(nomressource.IndexOf("*") + 1,nomressource.LastIndexOf("*") - nomressource.IndexOf("*") - 1);
		    }
		    catch
		    {
			    // No '*' at all (IndexOf returns -1) or a null decryption result also lands here,
			    // leaving every field empty.
			    Clef1 = "";
			    Clef2 = "";
			    Machine = "";
		    }
	    }
    }

    public class LicenceClass
    {
	    #region attributs

	    protected Int32 version;
	    protected Int32 qty;
	    protected String name;
	    protected String mail;
	    protected String machine;
	    protected Int32 nbMachine;
	    protected Int32 category;
	    protected Int32 module;
	    /// <summary>
	    /// Only the day, month and last two digits of the year are encoded into Clef2.
	    /// </summary>
	    protected DateTime dateLimit;

	    #endregion

	    public LicenceClass()
	    {

	    }

	    public LicenceClass(Int32 version,Int32 qty,String name,String mail,String machine,Int32 nbMachine,Int32 category,Int32 module,DateTime dateLimit)
	    {
		    this.version = version;
		    this.qty = qty;
		    this.name = name;
		    this.mail = mail;
		    this.machine = machine;
		    this.nbMachine = nbMachine;
		    this.category = category;
		    this.module = module;
		    this.dateLimit = dateLimit;
	    }

        /// <summary>
        /// Builds a DataSet with one table of qty rows, each holding a Clef1/Clef2 pair; qty of
        /// zero or less yields an empty table.
        /// </summary>
        public Alicence Licence()
	    {

		    Alicence l = new Alicence();

		    String[] t = new String[2];
		    DataTable wattmanTable = new DataTable();


		    DataColumn columnLabel;
		    columnLabel = new DataColumn("Clef1");
		    columnLabel.DataType = System.Type.GetType("System.String");

		    wattmanTable.Columns.Add(columnLabel);

		    DataColumn columnCode;
		    columnCode = new DataColumn("Clef2");
		    columnCode.DataType = System.Type.GetType("System.String");

		    wattmanTable.Columns.Add(columnCode);


		    DataSet d = new DataSet();
		    d.Tables.Add(wattmanTable);

		    for (int i = 0; i < qty; i++)
		    {
			    // Clef1 depends only on the fields, so every row gets the same Clef1; rows differ
			    // only through the index i passed to Clef2.
			    t[0] = GenerateClef1();
			    t[1] = GenerateClef2(t[0], i);
			    // The shared array t is reused each iteration; the row takes its values at Add, so
			    // later writes to t do not alter earlier rows.
			    d.Tables[0].Rows.Add(t);
		    }

		    l.Clefs = d;

		    return l;
	    }	

        /// <summary>
        /// Hashes the licence fields with MD5 over their ASCII bytes and returns 32 hex characters
        /// grouped as eight dash-separated blocks of four.
        /// </summary>
        public String GenerateClef1()
	    {
		    // The digits 0 to 4 act as separators, so fields that shift text between neighbours
		    // still give a different hash input.
		    String s1 = version.ToString() + "0" + name + "1" + mail + "2" + machine + "3" + category.ToString() + "4" + module.ToString();

		    MD5 md5 = new MD5CryptoServiceProvider();
		    byte[] hashMe = System.Text.Encoding.ASCII.GetBytes(s1);
		    byte[] tabRtn = md5.ComputeHash(hashMe);

		    string rMD5 = toString(tabRtn);
		    rMD5 = formatKey(rMD5);

		    return rMD5;
	    }

	    /// <summary>
	    /// Produces the packed Clef2 text for row iAleatoire, encrypts it, and dash-groups the
	    /// result.
	    /// </summary>
	    String GenerateClef2(String clef1, Int32 iAleatoire)
	    {
            String s2 = CalculStringClef2(clef1,iAleatoire);

            return cryptDESClef(s2);
        }

	    /// <summary>
	    /// Packs the fields into plain text. For example, version 3, clef1 "7...", name "N...",
	    /// nbMachine 5, index 12 and mail "ax..." give "37N05" + dd + "12" + MM + yy + "x".
	    /// </summary>
	    String CalculStringClef2(String clef1, Int32 iAleatoire)
	    {

            Int32 iDay = int.Parse(dateLimit.Day.ToString());
            Int32 iMonth = int.Parse(dateLimit.Month.ToString());
            // Keeps the characters after the first two of the year string, which is two digits for
            // four-digit years.
            Int32 iYear = int.Parse(dateLimit.Year.ToString().Substring(2));

		    string sMachine = nbMachine.ToString();
		    // Pads to two characters so GetLicenceParameters can read the count at a fixed offset;
		    // values of 100 or more give three characters and shift every later fixed field.
		    if (sMachine.Length == 1)
			    sMachine = "0" + sMachine;

		    string sDTPday = iDay.ToString();
		    string sDTPmonth = iMonth.ToString();
		    string sDTPyear = iYear.ToString();
		    if (iDay < 10) sDTPday = "0" + sDTPday;
		    if (iMonth < 10) sDTPmonth = "0" + sDTPmonth;
		    if (iYear < 10) sDTPyear = "0" + sDTPyear;

		    // The index sits between day and month with no fixed width, so the reader takes the
		    // month and year from the end of the string, not by offset.
		    return version.ToString() + clef1[0] + name[0] + sMachine + sDTPday + iAleatoire + sDTPmonth + sDTPyear + mail[1];
	    }

	    /// <summary>
	    /// Encrypts the packed Clef2 text and inserts a dash before every fourth character, which
	    /// delFormatKey removes again before decryption.
	    /// </summary>
	    String cryptDESClef(String sClef2notCrypted)
	    {
		    String sClef2;
            WP1Crypto.CryptoInit Crypter = new WP1Crypto.CryptoInit();

		    sClef2 = Crypter.EncryptToString(sClef2notCrypted);

		    String rMD5 = formatKey(sClef2);

		    return rMD5;
	    }


	    /// <summary>
	    /// Rebuilds Clef2 text from this object's own fields with index 0; only clef1's first
	    /// character is used.
	    /// </summary>
	    public Boolean IsClef2Valid(String clef1)
	    {
		    try
		    {
			    // An empty name, a mail shorter than two characters or an empty clef1 throws here
			    // and is reported as false by the catch.
			    String clefTest = CalculStringClef2(clef1, 0);

			    String s = version.ToString() + clef1[0] + name[0];
			    if (!clefTest.StartsWith(s))
				    return false;

			    if (clefTest[clefTest.Length - 1] != mail[1])
				    return false;

			    clefTest = clefTest.Replace(s, "");
			    // After the prefix is removed, the next two characters are the machine count; a
			    // negative count such as "-5", or text that does not parse, makes the key invalid.
			    if (Int32.Parse(clefTest.Substring(0, 2)) < 0)
				    return false;
		    }
		    catch
		    {
			    return false;
		    }
		return true;
	    }

        /// <summary>
        /// Converts each byte to two uppercase hex digits: Uri.HexEscape gives "%AB", and the '%'
        /// signs are stripped, so 16 MD5 bytes become 32 characters.
        /// </summary>
        String toString(Byte[] bb)
	    {
		    String s2 = "";		    
		    foreach (Byte b in bb)
		    {
			    s2 += Uri.HexEscape((char)b);
		    }
            return s2.Replace("%", "");
	    }

        /// <summary>
        /// Inserts a dash before positions 4, 8, 12 and so on; "ABCDEFGH" becomes "ABCD-EFGH", and
        /// 32 characters become 39.
        /// </summary>
        String formatKey(String rMD5)
	    {
		    String s = "";
		    for (int i = 0; i < rMD5.Length; i++)
		    {
			    if (i % 4 == 0 && i != 0)
			    {
				    s += "-";
			    }
			    s += rMD5[i];
		    }
		    return s;
	    }

        String delFormatKey(String str)
	    {
		    return str.Replace("-", "");
	    }

	    /// <summary>
	    /// Decrypts a dash-grouped Clef2 and extracts version, machine count and expiry date, using
	    /// the layout written by CalculStringClef2.
	    /// </summary>
	    public AlicenceParameters GetLicenceParameters(String sClef2)
	    {
		    sClef2 = delFormatKey(sClef2);

            WP1Crypto.CryptoInit Crypter = new WP1Crypto.CryptoInit();
		    AlicenceParameters LP = new AlicenceParameters();

		    // A decryption failure is not caught here and propagates.
		    String clefDecrypt = Crypter.DecryptToString(sClef2);

		    try
		    {
			    // Only the first character is taken, which matches the layout only for
			    // single-digit versions.
			    String sVersion = clefDecrypt[0].ToString();
			    // Offset 3 skips version, the Clef1 character and the name character. For a
			    // 14-character text, the month is read at index 9 and the year at index 11.
			    String sMachineUse = clefDecrypt.Substring(3,2);
			    String sDuJour = clefDecrypt.Substring(5,2);
			    String sDuMois = clefDecrypt.Substring(clefDecrypt.Length - 5, 2);
			    String sDuAn = clefDecrypt.Substring(clefDecrypt.Length - 3, 2);

			    // An unparsable count yields -1 rather than aborting the whole read.
			    Int32 nb = -1;
			    try
			    {
                    nb = Int32.Parse(sMachineUse);
			    }
			    catch
			    { }

                // Each date part that fails to parse falls back separately to today's value.
                Int32 jour = DateTime.Now.Day; 
                Int32 mois = DateTime.Now.Month; 
                Int32 annee = DateTime.Now.Year;
			    try
			    {
                    jour = Int32.Parse(sDuJour);
			    }
			    catch
			    { }
			    try
			    {
                    mois  = Int32.Parse(sDuMois);
			    }
			    catch
			    { }
			    try
			    {
                    annee = Int32.Parse(sDuAn);
			    }
			    catch
			    { }
                // An impossible combination such as day 31 in month 2 throws here and is caught
                // below.
                DateTime d = new DateTime(2000 + annee, mois, jour);

			    LP.sVersion = sVersion;
			    LP.nbMachine = nb;
			    LP.dtDateLimit = d;
		    }
		    catch
		    {
			    // Sentinel result: version "-1", count -1 and today's date mark an unreadable key.
			    LP.sVersion = "-1";
			    LP.nbMachine = -1;
			    LP.dtDateLimit = DateTime.Now;
		    }

		    return LP;
        }

        /// <summary>
        /// Returns the remaining demo uses for a category and, when calcul is true, consumes one.
        /// Other results: 9999 for a non-demo name/mail, -4 for an unknown category, -1 for
        /// marker-file or content mismatches, -3 for a negative count, and -2 for a corrupt
        /// counter.
        /// </summary>
        public Int32 verifDemoNumberUse(String categorie, String name, String mail, bool calcul)
        {
            if (name == "Demo" && mail == "demo@dranodor-ingenierie.com")
            {
                RegistryKey root = null;
                String text = "";
                // CreateSubKey opens the key or creates it, so a missing key is treated as a first
                // run, not as an error.
                switch (categorie)
                {
                    //Dans cette fonction, on recupere l'etat du compteur de la categorie donnée.
                    case "14": root = Registry.LocalMachine.CreateSubKey("Software\\Dranodor\\HDC\\Console"); break;
                    case "21": root = Registry.LocalMachine.CreateSubKey("Software\\Dranodor\\HDC\\Agents\\Syslog"); break;
                    case "22": root = Registry.LocalMachine.CreateSubKey("Software\\Dranodor\\HDC\\Agents\\EventLog"); break;
                    case "23": root = Registry.LocalMachine.CreateSubKey("Software\\Dranodor\\HDC\\Agents\\Pop"); break;
                    case "24": root = Registry.LocalMachine.CreateSubKey("Software\\Dranodor\\HDC\\Connector"); break;
                    case "25": root = Registry.LocalMachine.CreateSubKey("Software\\Dranodor\\HDC\\Agents\\Monitoring"); break;
                    default: return -4;
                }
                try
                {
                    // A missing value makes GetValue return null; ToString then throws and text
                    // stays empty, which selects the initialisation branch.
                    text = root.GetValue("PassX").ToString();
                }
                catch
                {
                }

                WP1Crypto.CryptoInit Crypter = new WP1Crypto.CryptoInit();
                if (text != "")
                {
                    if (!(new FileInfo(".\\..\\cil" + categorie + ".hdc")).Exists)
                    {
                        return -1;
                    }
                    // The second marker file is named after the category minus one, so category
                    // "21" checks "c:\c20i.txt".
                    Int32 cats = Int32.Parse(categorie) - 1;
                    if (!(new FileInfo("c:\\c" + cats.ToString() + "i.txt")).Exists)
                    {
                        return -1;
                    }
                    StreamReader file1 = System.IO.File.OpenText(".\\..\\cil" + categorie + ".hdc");
                    String cryptDateD = file1.ReadLine();
                    String decryptDate = Crypter.DecryptToString(cryptDateD);
                    file1.Close();

                    StreamReader file = System.IO.File.OpenText("c:\\c" + cats.ToString() + "i.txt");
                    String cryptDateB = file.ReadLine();
                    String decryptDateB = Crypter.DecryptToString(cryptDateB);
                    file.Close();

                    try
                    {
                        String clefDecrypt = Crypter.DecryptToString(text);
                        // Decrypted counter layout is ddMMnnyyyyCC: day, month, two-digit
                        // remaining count, four-digit year and category. The marker files hold
                        // ddMMyyyyCC.
                        String loginUse = clefDecrypt.Substring(4, 2);

                        // Day, month and year must match the first marker file, and the category
                        // must match too, so copying a counter between categories fails.
                        if (clefDecrypt.Substring(0, 2) != decryptDate.Substring(0, 2))
                        {
                            return -1;
                        }
                        if (clefDecrypt.Substring(2, 2) != decryptDate.Substring(2, 2))
                        {
                            return -1;
                        }
                        if (clefDecrypt.Substring(6, 4) != decryptDate.Substring(4, 4))
                        {
                            return -1;
                        }
                        if (clefDecrypt.Substring(10, 2) != decryptDate.Substring(8, 2))
                        {
                            return -1;
                        }

                        // The second file repeats the date and stores category minus one, checked
                        // against cats.
                        if (clefDecrypt.Substring(0, 2) != decryptDateB.Substring(0, 2))
                        {
                            return -1;
                        }
                        if (clefDecrypt.Substring(2, 2) != decryptDateB.Substring(2, 2))
                        {
                            return -1;
                        }
                        if (clefDecrypt.Substring(6, 4) != decryptDateB.Substring(4, 4))
                        {
                            return -1;
                        }
                        if (cats.ToString() != decryptDateB.Substring(8, 2))
                        {
                            return -1;
                        }

                        Int32 nb = Int32.Parse(loginUse);
                        if (nb < 0)
                        {
                            // vu'il reste 0 essai, on ne peut pas licencier cette categorie avec ce programme
                            return -3;
                        }
                        // Query mode reports the count without writing anything back.
                        if (!calcul)
                        {
                            return nb;
                        }
                        // Single-digit results are re-padded so the count keeps its two-character
                        // slot.
                        nb--;
                        if (nb < 10)
                        {
                            loginUse = "0" + nb.ToString();
                        }
                        else
                        {
                            loginUse = nb.ToString();
                        }
                        // Only the count slot (characters 4 and 5) changes; the date and category
                        // are kept as they were.
                        String replaceValue = clefDecrypt.Substring(0, 4) + loginUse + clefDecrypt.Substring(6);
                        replaceValue = Crypter.EncryptToString(replaceValue);
                        root.SetValue("PassX", replaceValue);
                        root.Close();
                        return nb;
                    }
                    catch
                    {
                        root.Close();
                        // Any parsing or substring failure on the decrypted strings ends here,
                        // closing the key before returning -2.
                        return -2;
                    }
                }
                else
                {
                    // No registry value but an existing marker file means the counter was removed
                    // after initialisation, so the call is refused.
                    if ((new FileInfo(".\\..\\cil" + categorie + ".hdc")).Exists)
                    {
                         return -1;
                    }
                    Int32 cats = Int32.Parse(categorie) - 1;
                    if ((new FileInfo("c:\\c" + cats.ToString() + "i.txt")).Exists)
                    {
                        return -1;
                    }

                    // Initial number of demo uses; it is also the value returned after
                    // initialisation.
                    String nbUseBase = "20";

                    Int32 day = DateTime.Now.Day;
                    String dayS = "";
                    if (day < 10)
                    {
                        dayS = "0" + day.ToString();
                    }
                    else
                    {
                        dayS = day.ToString();
                    }

                    Int32 month = DateTime.Now.Month;
                    String monthS = "";
                    if (month < 10)
                    {
                        monthS = "0" + month.ToString();
                    }
                    else
                    {
                        monthS = month.ToString();
                    }

                    Int32 year = DateTime.Now.Year;
                    String yearS = year.ToString();

                    // For category "21" this gives dd + MM + "20" + yyyy + "21", matching the
                    // layout checked in the other branch.
                    String clefToCrypt = dayS + monthS + nbUseBase + yearS + categorie;
                    clefToCrypt = Crypter.EncryptToString(clefToCrypt);
                    root.SetValue("PassX", clefToCrypt);
                    StreamWriter file = new StreamWriter(".\\..\\cil" + categorie + ".hdc");
                    clefToCrypt = Crypter.EncryptToString(dayS + monthS + yearS + categorie);
                    file.WriteLine(clefToCrypt);
                    file.Close();
                    cats = Int32.Parse(categorie) - 1;
                    file = new StreamWriter("c:\\c" + cats.ToString() + "i.txt");
                    // Uses cats, not categorie, so the later check against cats.ToString()
                    // succeeds.
                    clefToCrypt = Crypter.EncryptToString(dayS + monthS + yearS + cats.ToString());
                    file.WriteLine(clefToCrypt);
                    file.Close();
                    root.Close();
                    Int32 retour = Int32.Parse(nbUseBase);
                    return retour;
                }
            }
            else
            {
                // Non-demo credentials are not counted.
                return 9999;
            }
        }

        /// <summary>
        /// Result of Licence(): a DataSet whose first table has string columns Clef1 and Clef2.
        /// </summary>
        public class Alicence
        {
            public DataSet Clefs;
        }

        /// <summary>
        /// Values unpacked from a Clef2 key; sVersion "-1" with nbMachine -1 marks a key that could
        /// not be read.
        /// </summary>
        public class AlicenceParameters
        {
            public Int32 nbMachine;
            public DateTime dtDateLimit;
            public String sVersion;
        }

    
    }

}

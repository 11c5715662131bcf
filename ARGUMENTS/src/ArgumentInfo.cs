/*
 * Parses command-line switches into public fields, fills in defaults for the source folder, date
 * formats, date and time, and then checks those fields against a template file read line by line.
 * Template lines such as "%From%" or "%Date%" act as placeholders: validity reports whether every
 * placeholder found has a value, ErrorMsg turns the same placeholders into a usage message shown
 * in a message box, and Valorisation returns the value for one placeholder. The constructor must
 * run first, because all the other methods read the fields it fills. Exceptions from parsing or
 * from reading the template are caught and written to the event log through ToolString.EvLogPut.
 */
using System;
using System.Text;
using System.Diagnostics;


using TOOL_STRING;

namespace ARGUMENTS
{
    public class ArgumentInfo
    {
        public string EmailTo;
        public string EmailFrom;
        public string Filename;
        public string Subject;
        public string Date;
        public string Time;
        public bool Debug;
        /// <summary>
        /// Date formats. Both default to "JJ/MM/AAAA" when no switch is given. formatdatein also
        /// shapes the default Date, while this class uses formatdateout only in Show.
        /// </summary>
        public string formatdatein;
        public string formatdateout;
        public string Log;
        /// <summary>
        /// Folder path. It falls back to the current directory when it is empty or does not exist.
        /// </summary>
        public string Source;


        //Destructeur 
        ~ArgumentInfo()
        { }

        //Constructeur
        public ArgumentInfo(string[] arg)
        {
            // Every string starts as "" so that the emptiness checks in finally, validity and
            // Valorisation never meet null.
            EmailTo = "";
            EmailFrom = "";
            Filename = "";
            Subject = "";
            Time = "";
            Date = "";
            formatdatein = "";
            formatdateout = "";
            Debug = false;
            Log = "";
            Source = "";


            try
            {
                int a;
                // Switches match by prefix, so "-filename" counts as "-file". A matched switch
                // advances a onto its value, and the tests after it in the same pass check that
                // value. For example, with {"-to","x","-debug"}, a goes 0→1 and sets EmailTo="x",
                // then the loop increment moves to 2 and sets Debug.
                for (a = 0; a < arg.Length; a++)
                {
                    if (arg[a].StartsWith("-debug"))
                        Debug = true;


                    if (arg[a].StartsWith("-file"))
                        if ((a = a + 1) < arg.Length)
                            Filename = arg[a];

                    if (arg[a].StartsWith("-subject"))
                        if ((a = a + 1) < arg.Length)
                            Subject = arg[a];

                    if (arg[a].StartsWith("-to"))
                        if ((a = a + 1) < arg.Length)
                            EmailTo = arg[a];

                    if (arg[a].StartsWith("-from"))
                        if ((a = a + 1) < arg.Length)
                            EmailFrom = arg[a];

                    if (arg[a].StartsWith("-date"))
                        if ((a = a + 1) < arg.Length)
                            Date = arg[a];

                    if (arg[a].StartsWith("-fdin"))
                        if ((a = a + 1) < arg.Length)
                            formatdatein = arg[a];

                    if (arg[a].StartsWith("-fdout"))
                        if ((a = a + 1) < arg.Length)
                            formatdateout = arg[a];

                    if (arg[a].StartsWith("-time"))
                        if ((a = a + 1) < arg.Length)
                            Time = arg[a];

                    if (arg[a].StartsWith("-log"))
                        if ((a = a + 1) < arg.Length)
                            Log = arg[a];

                    if (arg[a].StartsWith("-source"))
                        if ((a = a + 1) < arg.Length)
                            Source = arg[a];

                }

            }
            catch (Exception e)
            {
                string message;
                message = "Problem occurs with parameters\n" + e.Message;
                ToolString.EvLogPut((int)EventLogEntryType.Error, message, "PELTATIA Connector", "Application");
            }
            finally
            {
                // finally runs even after a caught exception, so the defaults below are applied
                // whatever happened during parsing.
                if ((Source == "") || (!System.IO.Directory.Exists(Source)))
                    Source = System.Environment.CurrentDirectory;

                if (formatdatein == "") formatdatein = "JJ/MM/AAAA";
                if (formatdateout == "") formatdateout = "JJ/MM/AAAA";

                // The default Date is built from formatdatein, so a format passed with -fdin
                // changes how the current date is written.
                if (Date == "") Date = ToolString.DisplayDate(formatdatein);
                if (Time == "") Time = ToolString.DisplayTime();

            }
        }

        /// <summary>
        /// Builds one "Label : value" line per field. Debug is not included.
        /// </summary>
        public string Show()
        {
            string message;
            message = "From : " + EmailFrom + "\n";
            message = message + "To : " + EmailTo + "\n";
            message = message + "Filename : " + Filename + "\n";
            message = message + "Subject : " + Subject + "\n";
            message = message + "Date : " + Date + "\n";
            message = message + "date in format : " + formatdatein + "\n";
            message = message + "date out format : " + formatdateout + "\n";
            message = message + "Time : " + Time + "\n";
            message = message + "Log : " + Log + "\n";
            message = message + "Source : " + Source + "\n";
            return message;
        }


        /// <summary>
        /// name is put at the start of the command line. Each placeholder line of the template file
        /// adds its switch to the usage text, and bracketed switches mark the optional ones.
        /// </summary>
        public void ErrorMsg(string name, string file)
        {
            System.IO.StreamReader LireFichier = null;
            String ligne = "";
            string message;
            message = "Erreur : Nombre d'arguments incomplets\n";
            try
            {
                // Lines are compared whole and case-sensitively, so a placeholder must stand alone
                // on its line to be recognised. FileShare.Read lets other readers open the file at
                // the same time.
                LireFichier = new System.IO.StreamReader(new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read), Encoding.Default);
                ligne = LireFichier.ReadLine();
                message = message + "\ncommand : \n";
                message = message + "\t\"" + name + "\"";
                while (ligne != null)
                {
                    switch (ligne)
                    {
                        case "%Filename%":
                            message = message + " -file \"chemin message\"";
                            break;
                        case "%From%":
                            message = message + " -from \"source\"";
                            break;
                        case "%Date%":
                            message = message + " [-date jj/mm/aaaa]";
                            break;
                        case "%Time%":
                            message = message + " [-time hh:mm:ss]";
                            break;
                        case "%Subject%":
                            message = message + " -subject \"chaine de caractere\"";
                            break;
                        case "%To%":
                            message = message + " -to \"destination\"";
                            break;
                    }
                    ligne = LireFichier.ReadLine();
                }
                // Reached only if the whole template was read without an exception. Otherwise the
                // box shows the message without this suffix.
                message = message + " [-debug]\n";
            }
            catch (Exception e)
            {
                string messageerr;
                messageerr = "Problem occurs with file : " + file + "\n" + e.Message;
                ToolString.EvLogPut((int)EventLogEntryType.Error, messageerr, "PELTATIA Connector", "Application");
            }
            finally
            {
                try
                {
                    // If the file never opened, LireFichier is still null. The exception this
                    // raises is swallowed by the empty catch, so the message box below is still
                    // shown.
                    LireFichier.Close();
                }
                catch { }
                System.Windows.Forms.MessageBox.Show(message, "Erreur nombre d'arguments");
            }

        }

        /// <summary>
        /// Returns true only when the template was read in full, contained at least one placeholder
        /// line, and every placeholder found has a non-empty field. Example: template lines "%To%"
        /// and "%Date%" with EmailTo empty give false. Date and Time are never empty after the
        /// constructor, so they fail here only if a caller clears these public fields.
        /// </summary>
        public bool validity(string file)
        {
            // allGiven turns false for good at the first missing value. placeholderSeen records
            // whether any placeholder was seen at all.
            bool allGiven = true, placeholderSeen = false;
            System.IO.StreamReader LireFichier = null;
            String ligne = "";
            try
            {
                LireFichier = new System.IO.StreamReader(new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read), Encoding.Default);
                ligne = LireFichier.ReadLine();
                while (ligne != null)
                {
                    switch (ligne)
                    {
                        case "%From%":
                            placeholderSeen = true;
                            if (EmailFrom == "")
                                allGiven = false;
                            break;
                        case "%To%":
                            placeholderSeen = true;
                            if (EmailTo == "")
                                allGiven = false;
                            break;
                        case "%Subject%":
                             placeholderSeen = true;
                            if (Subject == "")
                                allGiven = false;
                            break;
                        case "%Date%":
                            placeholderSeen = true;
                            if (Date == "")
                                allGiven = false;
                            break;
                        case "%Time%":
                            placeholderSeen = true;
                            if (Time == "")
                                allGiven = false;
                            break;
                        case "%Filename%":
                            placeholderSeen = true;
                            if (Filename == "")
                                allGiven = false;
                            break;
                    }
                    ligne = LireFichier.ReadLine();
                }
            }
            catch (Exception e)
            {
                string message;
                message = "Problem occurs with file : " + file + "\n" + e.Message;
                ToolString.EvLogPut((int)EventLogEntryType.Error, message, "PELTATIA Connector", "Application");
                // A read error forces the result to false, even if placeholders seen earlier had
                // all been filled.
                placeholderSeen = false;
            }
            finally
            {
                try
                {
                    LireFichier.Close();
                }
                catch { }

            }
            // Returning allGiven only when a placeholder was seen keeps a template with no
            // placeholders from passing.
            if (placeholderSeen)
                return allGiven;
            else
                return placeholderSeen;
        }

        /// <summary>
        /// Maps a whole placeholder token to its field, for example "%Subject%" → Subject. Any
        /// other string, including one of the template lines validity skips, returns "".
        /// </summary>
        public string Valorisation(string variable)
        {
            string value="";

            
            switch (variable)
            {
                case "%From%":
                    value = EmailFrom;
                    break;
                case "%To%":
                    value = EmailTo;
                    break;
                case "%Date%":
                    value = Date;
                    break;
                case "%Time%":
                    value = Time;
                    break;
                case "%Filename%":
                    value = Filename;
                    break;
                case "%Subject%":
                    value = Subject;
                    break;
            }
            return value;
        }

    }
}

/*
 * Builds and sends one email: the constructor takes the body and reads server, sender, recipient
 * and subject from a settings file of Key=value lines, and Send passes them to System.Web.Mail.
 * Fields start empty, so a missing file or absent key leaves them empty. Read errors go to the
 * event log; send errors appear in a message box.
 */
using System;
using System.IO;
using System.Web.Mail;
using System.Windows.Forms;
using TOOL_STRING; 



namespace PROT_SMTP
{
	public class email
	{
		/// <summary>
		/// Public and settable, so callers may change them between construction and Send.
		/// </summary>
		public string server,from,to,subject,msg;
		public email(string chemin,string m)
		{
            server = "";
            from = "";
            to = "";
            subject = "";
            msg = m;
            TextReader f = null;
            string l = "";
            // on essaye d'ouvrir le fichier
            if(File.Exists(chemin))
            {
                try
                {
                    f = new StreamReader(
                        new FileStream(chemin,System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.Read,System.IO.FileShare.Read),
                        System.Text.Encoding.Default
                        );
                    l = f.ReadLine();
                    while(l != null)
                    {
                        // Lines starting with '#' are skipped; empty lines reach the else branch
                        // and match no key.
                        if(l.Length > 0 && l.Substring(0,1) == "#") l = f.ReadLine();
                        else
                        {
                            // The value is the text after the first '='.
                            string[] s = l.Split(new char[] {'='}, 2);
                            // Keys match case-sensitively; unknown keys are ignored, and a
                            // repeated key keeps its last value.
                            switch(s[0])
                            {
                                case "Server": server = s[1]; break;
                                case "From": from = s[1]; break;
                                case "To": to = s[1]; break;
                                case "Subject": subject = s[1]; break;
                            }
                            l = f.ReadLine();
                        }
                    }
                }
                catch(Exception e) 
                {
                    string m1; m1 = "Problem occurs with file : " + chemin + "\n" + e.Message;
                    ToolString.EvLogPut(1,m1,"PELTATIA Connector","Application");	
                }
                finally{try{f.Close();}catch{}} 
            }
		}

		public void Send()
		{
			try
			{
				// SmtpServer is static and shared by every caller, so it is set just before each
				// send.
				SmtpMail.SmtpServer = server;
				SmtpMail.Send(from,to,subject,msg);
			}
			catch(Exception e) 
			{
				MessageBox.Show(e.ToString());
			}
		}
	}
}

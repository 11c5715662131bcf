/*
 * Reads a line-based settings file whose path is given to the constructor, and records which
 * output actions are switched on and the text that goes with each. Any error while reading is
 * written to the event log through ToolString.EvLogPut, and reading stops there. ShowStringAction
 * formats every field as text, and ShowAction shows that text in a message box.
 */
using System.IO;

using System.Windows.Forms;
using System;
using TOOL_STRING;

namespace LANGUAGE_PARSER
{
	public class Action
	{
		public string file;

		public bool sql;
		public string sqlfile;

		public bool xml;
		public string xmlfolder;

		public string log;

		public bool syslog;
		public string syslogfile;

		public bool event_log;

		public bool smtp;
		public string smtpfile;

		public Action(string chemin)
		{
			this.sql = false;
			this.xml = false;
			this.syslog = false;

			this.file = chemin;
			this.log = "";
			this.sqlfile = "";
			this.xmlfolder = "";
			this.syslogfile = "";
			this.event_log = false;
			this.smtp = false;
			this.smtpfile = "";

			string [] tab;

			TextReader fichier = null;
			string ligne="";

			// If the file does not exist, every flag stays false and every string except file
			// stays empty.
			if (File.Exists (chemin))
			{
				try
				{
					fichier = File.OpenText (chemin);//flux ouvert en lecture.

				    	ligne=fichier.ReadLine();
				    	while (ligne!=null)
				    	{
				    		// Empty lines and lines that start with '#' are skipped.
				    		if (ligne.Length == 0 || ligne.Substring (0,1)=="#")
				    		{
				    			ligne=fichier.ReadLine();
				    		}
				    		else
				    		{
				    			// Only the first ten characters pick the case. For example,
				    			// "SQL-Action=db.sql" sets sql and sets sqlfile to "db.sql". Lines
				    			// shorter than ten characters, or with an unknown prefix, are
				    			// ignored.
				    			switch ( ligne.Length >= 10 ? ligne.Substring (0, 10) : "" )
				    			{
				    				case "SQL-Action":
				    					this.sql=true;
					      					tab=ligne.Split (new char[] {'='}, 2);
					      					// The value is the text after the first '='. A line
					      					// without '=' throws here, which ends
					      					// reading, but settings already read are kept.
					      					this.sqlfile = tab [1];
				    					break;

				    				case "XML-Action":
				    					this.xml = true;
					      					tab=ligne.Split (new char[] {'='}, 2);
					      					this.xmlfolder = tab [1];
				    					break;

				    				case "LOG-Action":
					    					// LOG-Action only stores its text and has no flag of
					    					// its own.
					    					tab=ligne.Split (new char[] {'='}, 2);
					      					this.log = tab [1];
				    					break;

				    				case "SYS-Action":
				    					this.syslog=true;
					      					tab=ligne.Split (new char[] {'='}, 2);
					      					this.syslogfile = tab [1];
				    					break;

				    				case "EVT-Action":
				    					// No '=' is needed here, and any text after the prefix is
				    					// ignored.
				    					this.event_log = true;

				    					break;

				    				case "EML-Action":
				    					this.smtp = true;
					      					tab=ligne.Split (new char[] {'='}, 2);
					      					this.smtpfile = tab [1];
				    					break;
				    			}

				    			ligne=fichier.ReadLine();
				    		}
				    	}
				}

				catch (Exception Ex)
				{
					// The message names the file and the exception.
					string Message = "Problem occurs with file : " + chemin + "\n" + Ex.Message;
					ToolString.EvLogPut (1, Message, "HDC Connector", "Application");
				}
				finally
				{
					// fichier is still null when OpenText threw, and this inner catch swallows the
					// exception that Close then raises.
					try
					{
						fichier.Close();
					}
					catch{}
				}
			}
		}
		~ Action ()
		{
		}
		public void ShowAction ()
		{
			MessageBox.Show (this.ShowStringAction());
		}
		public string ShowStringAction ()
		{
			return "Action file : " + this.file +
				  "\nAction sql : " + this.sql + " " + this.sqlfile+
				  "\nAction xml : " + this.xml + " " + this.xmlfolder+
				  "\nLog : " + this.log +
				  "\nSyslog : " + this.syslog + " " + this.syslogfile +
				  "\nEventLog : " + this.event_log +
				  "\nSmtp : " + this.smtp + " " + this.smtpfile;
		}
	}
}

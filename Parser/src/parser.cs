/*
 * Reads an event text, matches it against rule files in a source folder, and runs the configured
 * actions for each match. Argument parsing yields the folder, and FileInfo builds the rule-file
 * paths from it. A first Filter over filterevent.ini picks the event lists to search. Each event
 * found is then matched against filter.ini, and each rule that holds builds an InfObj from its
 * table. That InfObj then feeds, in a fixed order, the SQL, XML, syslog, event log, trace log and
 * email actions. In debug mode every action waits for a Yes/No answer; otherwise it runs directly.
 */
using System.IO;
using ARGUMENTS;
using LANGUAGE_PARSER;
using INFORMATION;
using INFO_EVENTS;
using TOOL_STRING;
using System.Windows.Forms;
using LANGUAGE_MODIFY;
using SQL_INFO;
using PROT_SYSLOG;
using PROT_SMTP;

/// <summary>
/// Holds the paths of the rule files, all placed in the folder given by the arguments.
/// </summary>
public class FileInfo
{
	public string Program;
	public string ModifyFile;
	public string Validity;
	public string Filter;
	public string Filterevent;


	~FileInfo()
	{}

	public FileInfo(ArgumentInfo Info)
	{
	  string Source = Info.Source;
	  // The folder is given a trailing backslash when it lacks one, so "C:\cfg" becomes "C:\cfg\"
	  // while "C:\cfg\" is left unchanged.
	  if(Source.Substring(Source.Length-1,1)!="\\") Source = Source + "\\";
	  
	  // Environment.CommandLine is the whole command line, arguments included, not only the
	  // executable path.
	  Program=System.Environment.CommandLine;
	  ModifyFile = Source + "replace.ini";
	  Validity = Source + "validity.ini";
	  Filter = Source + "filter.ini";
	  Filterevent = Source + "filterevent.ini";
	}
	
	/// <summary>
	/// Only the replace, validity and filter files are required; filterevent.ini is not checked.
	/// </summary>
	public bool validity ()
	{
		if(File.Exists(ModifyFile)&&File.Exists(Validity)&&File.Exists(Filter)) return true;
		else return false;
	}

	public void Show()
	{
		MessageBox.Show("executable : " + Program + "\nmodify file : " + ModifyFile + "\nvalidity file : " +Validity + "\nfilter file : " + Filter + "\nfilterevent file : " + Filterevent);
	}
}

public class Parser
{
  /// <summary>
  /// Returns 0 when it runs to the end; missing rule files exit with 2, and a failed argument check
  /// or an unusable filter rule exits with 1.
  /// </summary>
  private static int Main( string[] arg )
  {
	ArgumentInfo info = new ArgumentInfo(arg);
	FileInfo fic = new FileInfo(info);
	// Two filter stages are kept apart: fltr reads filterevent.ini against the raw text, and flt
	// reads filter.ini against one found event.
	Filter fltr = null;
	Filter flt = null;
	Delimiter fileEvt = null;
	InfObj InformObj = null;
	// Stays empty when no readable event file is given, and the filters then run on an empty
	// string.
	string EventString = "";
	Delimiter_ListEvents list;
	Event evt;
	string MyString = "";
	string MyStringType = "";
	// The same Yes/No button set is used by every confirmation prompt below.
	MessageBoxButtons boutton = MessageBoxButtons.YesNo;
	
	if(info.Debug)
	{
	  MessageBox.Show(info.Show());
	  fic.Show();
	}

	if(!(fic.validity()))
	{	
		MessageBox.Show("One file (validity.ini, replace.ini or filter.ini) does not exist.\nfilterevent.ini is optional.");
		System.Environment.Exit(2);
	}
	
	// Runs only after the file check, because it reads validity.ini.
	if(!(info.validity(fic.Validity))) 
	{
		info.ErrorMsg(fic.Program, fic.Validity);
		System.Environment.Exit(1);
	}
	
	ReplaceTable TableReplace = new ReplaceTable(fic.ModifyFile);
	if(info.Debug) TableReplace.Show();
	
	// Each of the three mail fields goes through the replace table under its own placeholder tag
	// before any later use.
	info.EmailFrom = ReplaceTable.ModifyString(TableReplace,info.EmailFrom,"%From%");
	info.EmailTo = ReplaceTable.ModifyString(TableReplace,info.EmailTo,"%To%");
	info.Subject = ReplaceTable.ModifyString(TableReplace,info.Subject,"%Subject%");
	
	// The else below binds to the inner File.Exists test, so an empty Filename shows nothing,
	// while a named but missing file shows a message in debug mode only.
	if(info.Filename!="")
	if(File.Exists(info.Filename))
	{
	  EventString = ToolString.read_file(info.Filename);
	  EventString = ReplaceTable.ModifyString(TableReplace,EventString,"%Message%");
	  if(info.Debug) MessageBox.Show(EventString);
	}
	else if(info.Debug) MessageBox.Show("Le fichier de la variable %Filename% (" + info.Filename + ") est absent ou vide");
	
	fltr = new Filter(info,fic.Filterevent,EventString);
	if(info.Debug){
		MessageBox.Show("list filterevent.ini");
		fltr.Show();
	}
	if(fltr.valeur!=null){
		// The filters form a linked list through next; only entries whose condition is true are
		// processed.
		for (Filtering F_fltr = fltr.valeur; F_fltr!=null; F_fltr=F_fltr.next)
		if(F_fltr.condition) {
			list = new Delimiter_ListEvents(F_fltr.evt,info,EventString);
			if(info.Debug) list.Show();
			
			// Event.Search returns the head of a linked list of events, walked by next below.
			evt = Event.Search(list,info,EventString);
			if(info.Debug) Event.ShowAll(evt);
			
			for (Event E_evt = evt; E_evt!=null; E_evt=E_evt.next) 
			{
			if(info.Debug) 
			{
			System.Console.WriteLine("Event Treatment\n");
			E_evt.ShowUnit();
			}
			
			// A new filter.ini filter is built for each event, so the rule conditions are
			// evaluated against that event.
			flt = new Filter(E_evt,fic.Filter,info.Debug);
			if(info.Debug) flt.Show();

			if(flt.valeur!=null) {
				for (Filtering F_flt = flt.valeur; F_flt!=null; F_flt=F_flt.next) 
				if(F_flt.condition) {
				
				// Each matched rule names its own file, which is split into the fields used to
				// fill the InfObj.
				fileEvt = new Delimiter(F_flt.File);

				if(F_flt.table!="")
				{
				 // InformObj is replaced for each matched rule, and every action below reads this
				 // one object.
				 InformObj = new InfObj(F_flt.table);
				 InformObj.modify_Event(fileEvt.valeur,E_evt,TableReplace,info.Debug);
				 
				 if(info.Debug) fileEvt.Show();
				 if(info.Debug) InformObj.Show();
				
				//---------------------------------------------------------------sql

				 if(info.Debug) 
				 {
				 if(info.Log!="" && File.Exists(info.Log)) 
				 {
				 MyString = "Do you want to Log the Entry parameters ?";
				 MyStringType = "LOG";
				 DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,boutton,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				 if(MyReturnValue == DialogResult.Yes) 
				 {
				  ToolString.write_append_file(info.Log,TOOL_STRING.ToolString.DisplayDate() + " " + TOOL_STRING.ToolString.DisplayTime() + "\n" + info.Show());
				 }
				 }
				  
				 // Each action runs only when the rule has an action block, the action is switched
				 // on, and its settings file or folder exists.
				 if(F_flt.action!=null && F_flt.action.sql && F_flt.action.sqlfile!="" && File.Exists(F_flt.action.sqlfile))	 
				 {
				 MyString = "Do you want to Send the SQL Request ?";
				 MyStringType = "SQL Action";
				 SqlObj MySql = new SqlObj(F_flt.action.sqlfile);
				 
				 DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,boutton,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				
				 if(MyReturnValue == DialogResult.Yes) 
				 {
					MySql.Show();
					if(MySql.validity())
					{
						// The query text is shown first so it can be checked before SQLSend runs
						// it.
						string MyRequest = InformObj.QueryString();
						MessageBox.Show("Query : " + MyRequest);
						SqlObj.SQLSend(MySql.ConnexionString(),MyRequest);
						// Files are copied only when the SQL settings name a share folder.
						if(MySql.ShareFolder !="")  InformObj.Copy_Files(MySql.ShareFolder);
					}
					else MessageBox.Show("Verifier le fichier action.ini");
				 }
				 
				 }
				 }
				 
				 else
				 {
				 if(info.Log!="" && File.Exists(info.Log)) {ToolString.write_append_file(info.Log,TOOL_STRING.ToolString.DisplayDate() + " " + TOOL_STRING.ToolString.DisplayTime() + "\n" + info.Show());}
				
				if(F_flt.action!=null && F_flt.action.sql && F_flt.action.sqlfile!="" && File.Exists(F_flt.action.sqlfile))	 
				{ 
					SqlObj MySql = new SqlObj(F_flt.action.sqlfile);
					if(MySql.validity())
					{
						SqlObj.SQLSend(MySql.ConnexionString(),InformObj.QueryString());
						if(MySql.ShareFolder !="")  InformObj.Copy_Files(MySql.ShareFolder);
					 }
				  }
				 
				}
				 //---------------------------------------------------------------xml
				 if(info.Debug)
				 {
				  if(F_flt.action!=null && F_flt.action.xml && F_flt.action.xmlfolder!="" && Directory.Exists(F_flt.action.xmlfolder))	 
				  {
				   MyString = "Do you want to create the XML file ?";
				   MyStringType = "XML Action";

				   DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,boutton,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);

				   if(MyReturnValue == DialogResult.Yes) 
				   {
				     // The XML document is built by hand: a date and time element wrap the InfObj
				     // XML, declared as ISO-8859-1.
				     string MystrXML = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><event>\n<date>" + ToolString.DisplayDate() + "</date>\n<time>" + ToolString.DisplayTime() + "</time>\n" + InformObj.ShowXmlString() + "</event>";
				     ToolString.join_file(MystrXML,F_flt.action.xmlfolder,".xml");
				   }
				   }
				  }
				  
				  else
				  {
				   if(F_flt.action!=null && F_flt.action.xml && F_flt.action.xmlfolder!="" && Directory.Exists(F_flt.action.xmlfolder))	 
				   {
				   string MystrXML = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><event>\n<date>" + ToolString.DisplayDate() + "</date>\n<time>" + ToolString.DisplayTime() + "</time>\n" + InformObj.ShowXmlString() + "</event>";
				   ToolString.join_file(MystrXML,F_flt.action.xmlfolder,".xml");
				   }
				  }
				//--------------------------------------------------------------syslog
				if(info.Debug) {
				if(F_flt.action!=null && F_flt.action.syslog && F_flt.action.syslogfile!="" && File.Exists(F_flt.action.syslogfile))	 
				{
				MyString = "Do you want to send syslog event ?";
				MyStringType = "SYSLOG Action";

				DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,
							boutton,
							MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button1);

				if(MyReturnValue == DialogResult.Yes) {
				  // The syslog message is the InfObj text joined with an empty separator.
				  syslog MySyslog = new syslog(F_flt.action.syslogfile,InformObj.ShowString(""));
				  MySyslog.SendSyslogMessage();
				 }
				 }}
				 else
				 {
				if(F_flt.action!=null && F_flt.action.syslog && F_flt.action.syslogfile!="" && File.Exists(F_flt.action.syslogfile))	 
				{
				  syslog MySyslog = new syslog(F_flt.action.syslogfile,InformObj.ShowString(""));
				  MySyslog.SendSyslogMessage();
				 }
				 }
				 //------------------------------------------------------------eventlog
				 if(info.Debug) {
				 if(F_flt.action!=null && F_flt.action.event_log)	 
				 {
				 MyString = "Do you want to send event in Application eventlog ?";
 				 MyStringType = "Eventlog";

				 DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,
							boutton,
							MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button1);

				if(MyReturnValue == DialogResult.Yes) {
				// Writes to the Application event log under a fixed source name, prefixed with the
				// date and time.
				TOOL_STRING.ToolString.EvLogPut(0,TOOL_STRING.ToolString.DisplayDate() + " " + TOOL_STRING.ToolString.DisplayTime() + "\n" + InformObj.ShowString(""),"HDC Connector","Application");
				}
				}}
				else
				{
				if(F_flt.action!=null && F_flt.action.event_log)	 
				TOOL_STRING.ToolString.EvLogPut(0,TOOL_STRING.ToolString.DisplayDate() + " " + TOOL_STRING.ToolString.DisplayTime() + "\n" + InformObj.ShowString(""),"HDC Connector","Application");
				}
				//--------------------------------------------------------------tracelog				 
				 if(info.Debug) {
				if(F_flt.action!=null && F_flt.action.log!="" && File.Exists(F_flt.action.log)) {
				MyString = "Do you want to Log the results found ?";
				MyStringType = "LOG";

				DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,
							boutton,
							MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button1);

				if(MyReturnValue == DialogResult.Yes) {
					// The trace log joins the results with newlines, one field per line.
					ToolString.write_append_file(F_flt.action.log,TOOL_STRING.ToolString.DisplayDate() + " " + TOOL_STRING.ToolString.DisplayTime() + "\n" + InformObj.ShowString("\n"));
				}
				}}
				else
				{
					if(F_flt.action!=null && F_flt.action.log!="" && File.Exists(F_flt.action.log)) {ToolString.write_append_file(F_flt.action.log,TOOL_STRING.ToolString.DisplayDate() + " " + TOOL_STRING.ToolString.DisplayTime() + "\n" + InformObj.ShowString("\n"));}
				}				 //----------------------------------------------------------------mail
				 if(info.Debug) {
				 if(F_flt.action!=null && F_flt.action.smtp && F_flt.action.smtpfile!="" && File.Exists(F_flt.action.smtpfile))	 
				 {
				 MyString = "Do you want to send the email ?";
				 MyStringType = "EMAIL Action";

				 DialogResult MyReturnValue = MessageBox.Show(MyString,MyStringType,
							boutton,
							MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button1);

				 if(MyReturnValue == DialogResult.Yes) {
					// The mail body uses CRLF separators, the line ending used by SMTP.
					email MyEmail = new email(F_flt.action.smtpfile,InformObj.ShowString("\r\n"));
					MyEmail.Send();
				}
				}}
				 else
				 {
				if(F_flt.action!=null && F_flt.action.smtp && F_flt.action.smtpfile!="" && File.Exists(F_flt.action.smtpfile))	 
				{
					email MyEmail = new email(F_flt.action.smtpfile,InformObj.ShowString("\r\n"));
					MyEmail.Send();
				}
				}
				}
				 else
				 {
					// A matched rule without a table stops the whole run, so later rules and
					// events are not processed.
					MessageBox.Show("La commande \"Table(nom de fichier)\" est absente dans le fichier : " + fic.Filter);
					System.Environment.Exit(1);
				}
				}
			}
			else
			{
			    // An empty filter.ini result stops the run at the first event that meets it.
			    MessageBox.Show("Le fichier de filtre (" + fic.Filter + ") est absent ou vide");
				System.Environment.Exit(1);
			}
			}
		}
	}
	
	return 0;
	}
}

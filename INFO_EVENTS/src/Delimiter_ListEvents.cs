/*
 * Reads a delimiter configuration file into four linked lists of DelimiterEvents (recipient,
 * sender, message body and subject) and reports how many of those lists contain an entry flagged
 * for event parsing. The constructor scans the file line by line. An Event( or Events( line names
 * the target field, and each line inside the following brace block becomes one entry built from
 * its Parse or Parsevents, Begin, End, Occurence and Inclusion parts. Placeholders in Begin and
 * End are replaced by values from the ArgumentInfo or the message text. The query methods and Show
 * only read the lists, and a missing file leaves all four lists null.
 */
using System;
using System.IO;
using ARGUMENTS;
using TOOL_STRING;
using System.Windows.Forms;

namespace INFO_EVENTS {
    public class Delimiter_ListEvents {		        
        /// <summary>
        /// Heads of the four entry chains. Each is null until an entry for its field is read, and
        /// the constructor replaces a head with whatever DelimiterEvents.Concat returns.
        /// </summary>
        public DelimiterEvents EmailTo;
        public DelimiterEvents EmailFrom;
        public DelimiterEvents Message;
        public DelimiterEvents Subject;

        /// <summary>
        /// Walks the chain through next and returns true as soon as a node has parsevents set. A
        /// null head, or a chain with no flagged node, gives false.
        /// </summary>
        public bool parseEvents(DelimiterEvents v)
        {
            while (v != null)
            {
                if (v.parsevents == true) return true;
                v = v.next;
            }
            return false;
        }

        /// <summary>
        /// True when at least two of the four lists hold a flagged entry, because it rules out both
        /// the zero case and the exactly-one case. For example, flagged entries in EmailTo and
        /// Message make No_parseEvents false and Unique_parseEvents false, so the result is true.
        /// </summary>
        public bool Multi_parseEvents()
        {
            if(No_parseEvents())return false;
            if(Unique_parseEvents())return false;
            return true;
        }

        /// <summary>
        /// True only when exactly one of the four lists holds a flagged entry. The four tests cover
        /// each single-list case, and every other combination, including none, falls through to
        /// false.
        /// </summary>
        public bool Unique_parseEvents()
        { 	
            bool T=parseEvents(EmailTo);
            bool F=parseEvents(EmailFrom);
            bool M=parseEvents(Message);
            bool S=parseEvents(Subject);
            if (T && ! F && ! M && ! S) return true;
            if (! T && F && ! M && ! S) return true;
            if (! T && ! F && M && ! S) return true;
            if (! T && ! F && ! M && S) return true;
            return false;
        }

        /// <summary>
        /// True when none of the four lists holds a flagged entry, which also holds when all four
        /// are null.
        /// </summary>
        public bool No_parseEvents()
        { 		
            if (! parseEvents(EmailTo) && ! parseEvents(EmailFrom) && ! parseEvents(Message) && ! parseEvents(Subject)) return true; else return false;
        }

        /// <summary>
        /// chemin is the path of the configuration file, info supplies the values for the
        /// placeholders, and Texte is the message text substituted for %Message%.
        /// </summary>
        public Delimiter_ListEvents(string chemin, ArgumentInfo info, string Texte)
        {
            TextReader monTexte = null;
            String Text = ""; 
            String suitetext = ""; 
            String Buffer = ""; 

            // The lists start empty, so a missing or unreadable file leaves every query reporting
            // no flagged entry.
            EmailTo = null;
            EmailFrom = null;
            Message = null;
            Subject = null;
            
            String[] tabT;
            int pos;
            string cut;
            // eventField holds the target field named by the last Event( or Events( line. The
            // remaining locals describe the entry being built from the current block line and are
            // reset after each stored entry.
            string eventField = "";
            string Begin = "";
            string Occurence = "";
            Boolean BeginIncl = false;
            string End = "";
            string endOccurence = "";
            Boolean EndIncl = false;
            string parsing="";
            Boolean parsedata=false;
            int parseevents=0;

            if (File.Exists(chemin))
            {
                try
                {
                    monTexte = File.OpenText(chemin);
                     Text = monTexte.ReadLine();
                    while (Text != null)
                    {
                        // Lines starting with # outside a block are comments and are skipped.
                        if (Text.StartsWith("#") == true)
                        {
                            Text = monTexte.ReadLine();
                        }
                        else
                        {
                            if (Text.StartsWith("Events(") == true)
                            {
                                // The field name is the text between the opening keyword and the
                                // first closing parenthesis, so Event(%Subject%) gives %Subject%.
                                tabT = ToolString.Stringsplit(Text, "Events(");
                                tabT = ToolString.Stringsplit(tabT[1], ")");
                                eventField = tabT[0];
                                Text = monTexte.ReadLine();
                            }
                            if (Text.StartsWith("Event(") == true)
                            {
                                tabT = ToolString.Stringsplit(Text, "Event(");
                                tabT = ToolString.Stringsplit(tabT[1], ")");
                                eventField = tabT[0];
                                Text = monTexte.ReadLine();
                            }
                            // Each line after the opening brace is one entry, and the loop stops
                            // once a line it has just processed starts with }.
                            if (Text.StartsWith("{") == true)
                            {
                                do
                                {
                                    Text = monTexte.ReadLine();
                                    if (Text.StartsWith("#") == false)
                                    {
                                        // The line is cut at the position returned by
                                        // position_connecteur. The part before stays in Text and
                                        // supplies the begin side; the part after goes to
                                        // suitetext and supplies the end side.
                                        pos = ToolString.position_connecteur(Text);
                                        if (pos != -1)
                                        {
                                            cut = Text.Substring((pos + 1));
                                            Text = Text.Substring(0, pos);
                                            suitetext = cut;
                                        }

                                        // The offset 6 is the length of "Parse(". Parse(%New%)
                                        // marks the entry for parsing with a count of 1, and any
                                        // other Parse value leaves parsedata false.
                                        int retval=ToolString.find_position_string(Text,"Parse(");
                                        if(retval>-1){
                                            Buffer=Text.Substring((retval+6));
                                            retval=ToolString.position_parenthese_fermante(Buffer);
                                            if(retval>-1) parsing=Buffer.Substring(0,retval);

                                            parsedata=false;
                                            if(parsing=="%New%"){ parsedata=true; parseevents=1;}
                                        }else{
                                            // The offset 11 is the length of "Parsevents(". With a
                                            // comma the second value is the count, e.g.
                                            // "Parsevents(%Body%,3)" gives parsing "%Body%" and
                                            // parseevents 3; without a comma the count is 1.
                                            // int.Parse throws on a non-numeric count, and the
                                            // exception stops the whole file.
                                            retval=ToolString.find_position_string(Text,"Parsevents(");
                                            // A line with neither keyword is skipped. The continue
                                            // goes straight to the loop test, so a line that is
                                            // just } ends the block.
                                            if(retval>-1){
                                                Buffer=Text.Substring((retval+11));
                                                retval=ToolString.position_parenthese_fermante(Buffer);
                                                if(retval>-1){
                                                    Buffer=Buffer.Substring(0,retval);
                                                    retval=Buffer.IndexOf(",");
                                                    if(retval>-1){
                                                        tabT=Buffer.Split(',');
                                                        parsing= tabT[0];
                                                        if(parsing=="%New%") parseevents=1;
                                                        else parseevents=int.Parse(tabT[1]);
                                                    }else{
                                                        parsing=Buffer;
                                                        parseevents=1;
                                                    }
                                                }
                                                // %String% turns parsing off and forces the count to
                                                // 0, whatever count was read.
                                                if(parsing!="%String%")   parsedata=true;
                                                else{ parsedata=false; parseevents=0;}
                                            }else continue;
                                        }
						
                                        // A %New% entry carries no delimiters: empty Begin and
                                        // End, occurrences of 1 and no inclusion.
                                        if(parsing=="%New%" ){
                                            Begin=""; Occurence="1"; BeginIncl=false; End=""; endOccurence="1"; EndIncl=false;
                                        }else{
                                        // les parenthese ne sont pas geréèes dans le texte de Begin et  end
                                           int imp= Text.IndexOf("Begin(");
                                           // Begin is the text up to the closing parenthesis found
                                           // by position_parenthese_fermante; if none is found,
                                           // Begin is empty.
                                           if(imp!=-1){
                                                   tabT = ToolString.Stringsplit(Text, "Begin(");
                                                   int retpos=ToolString.position_parenthese_fermante(tabT[1]);
                                                   if(retpos>-1){
                                                       Begin=tabT[1].Substring(0,retpos);
                                                       // Surrounding double quotes are removed only when
                                                       // both ends have one, so "\"abc\"" becomes abc.
                                                       if (Begin != "" && Begin.Substring(0, 1) == "\"" && Begin.Substring((Begin.Length - 1), 1) == "\"") Begin = Begin.Substring(1, (Begin.Length - 2));				
                                                   }else {Begin="";}
                                           }
                                           else Begin = ""; 
                                           // A %String% entry keeps only its Begin text. The
                                           // occurrences, inclusion flags and End are set to
                                           // defaults, and suitetext is not read at all.
                                           if(parsing=="%String%") {// cas particulier 
                                               Occurence = "1";
                                               BeginIncl=false;
                                               End="";
                                               endOccurence="1";
                                               EndIncl=false;
                                           }
                                           else{ 
                                                   // The begin occurrence is the text inside Occurence(
                                                   // on the begin side, kept as a string and defaulting
                                                   // to "1". The word Inclusion anywhere on that side
                                                   // sets BeginIncl.
                                                   imp= Text.IndexOf("Occurence(");
                                                   if (imp != -1)
                                                   {
                                                       tabT = ToolString.Stringsplit(Text, "Occurence(");
                                                       tabT = ToolString.Stringsplit(tabT[1], ")"); 
                                                       Occurence = tabT[0];
                                                   }
                                                   else Occurence = "1"; 

                                                   imp = Text.IndexOf("Inclusion");
                                                   if(imp!=-1) BeginIncl = true; else BeginIncl = false;
                                                   // End, its occurrence and EndIncl are read only from
                                                   // suitetext, using the same parsing and defaults as
                                                   // the begin side.
                                                   imp = suitetext.IndexOf("End(");
                                                   if (imp != -1)
                                                   {
                                                       tabT = ToolString.Stringsplit(suitetext, "End(");
                                                       int retpos=ToolString.position_parenthese_fermante(tabT[1]);
                                                          if(retpos>-1){
                                                               End=tabT[1].Substring(0,retpos);
                                                               // Same quote removal as for Begin.
                                                               if (End != "" && End.Substring(0, 1) == "\"" && End.Substring((End.Length - 1), 1) == "\"") End = End.Substring(1, (End.Length - 2));				
                                                           }else { End="";}
                                                   }
                                                   else End = "";

                                                   imp = suitetext.IndexOf("Occurence(");
                                                   if (imp != -1)
                                                   {
                                                       tabT = ToolString.Stringsplit(suitetext, "Occurence(");
                                                       tabT = ToolString.Stringsplit(tabT[1], ")");
                                                       endOccurence = tabT[0];
                                                   }
                                                   else endOccurence = "1";

                                                   imp = suitetext.IndexOf("Inclusion");
                                                   if (imp!=-1) EndIncl =true; else EndIncl = false;					
                                           }   // champs de la fin d'un bloc

                                           // Placeholders are resolved only when both a parsing
                                           // mode and a target field are known. A Begin that
                                           // exactly matches a placeholder such as %To% is
                                           // replaced by the corresponding value, and any other
                                           // text is kept literally.
                                           if (parsing != "" && eventField != "")
                                           {
                                           switch (Begin)
                                           {
                                               case "%Subject%":Begin=info.Subject; break;
                                               case "%To%": Begin=info.EmailTo; break;
                                               case "%From%": Begin=info.EmailFrom; break;
                                               case "%Time%":Begin = info.Time; break; 
                                               case "%Date%": Begin = info.Date; break;
                                               case "%Filename%": Begin = info.Filename; break;
                                               case "%Message%": Begin =Texte; break; 
                                               default : break;
                                           }
                                           	// The same substitution is applied to End, and the two
                                           	// switches handle the same seven placeholders.
                                           	switch (End)
						    {
							    case "%Subject%":End=info.Subject; break;
							    case "%To%": End=info.EmailTo; break;
							    case "%From%": End=info.EmailFrom; break;
                                                            case "%Date%": End = info.Date; break;
                                                            case "%Time%": End=info.Time; break; 
                                                            case "%Filename%": End = info.Filename; break;  
                                                            case "%Message%": End =Texte; break; 
							    default : break;
						    }
                                               
                                           }

					    // The entry is built even when eventField names none of the four fields; such an
					    // entry is simply not attached anywhere.
					    DelimiterEvents data = new DelimiterEvents(parsing,Begin,Occurence,BeginIncl,End,endOccurence,EndIncl,eventField,parsedata,parseevents); 	
					    // The new entry is attached to the list of the field named by the
					    // enclosing Event( line, and the head returned by Concat is stored back in
					    // that field.
					    switch(eventField)
						    {
							    case "%Message%": Message = DelimiterEvents.Concat(Message,data);break;		
							    case "%Subject%": Subject = DelimiterEvents.Concat(Subject,data);break;
							    case "%To%": EmailTo=DelimiterEvents.Concat(EmailTo,data);break;
							    case "%From%": EmailFrom = DelimiterEvents.Concat(EmailFrom,data);break;
							    default : break;
						    }
					    // Everything is cleared so the next block line does not inherit values.
					    // Clearing Text also keeps the loop test from ending the block on this
					    // line.
					    Begin = ""; Occurence = ""; BeginIncl =false; End = ""; endOccurence = ""; EndIncl=false; parsedata=false; parsing=""; parseevents=0; Text =""; suitetext="";	
                                   }  // texte non vide du corps du texte %New%
                                        }
					
                                } while (! Text.StartsWith("}") );
                                // eventField is cleared at the closing brace, so a block not preceded
                                // by Event( or Events( has no field and its lines are never stored.
                                eventField = "";
                            }
                              // Moves past the closing brace, or any other non-comment line,
                              // before the next pass.
                              Text = monTexte.ReadLine();
                        }
                    }
                }
                catch (Exception Ex)
                {
                    // Any exception, including a non-numeric Parsevents count, ends the reading.
                    // It is logged through EvLogPut, and the lists keep the entries stored so far.
                    string message = "Problem occurs with file : " + chemin + "\n" + Ex.Message;
                    ToolString.EvLogPut(1, message, "HDC Connector", "Application");
                }
                finally
                {
                    try
                    {
                        // monTexte is null if OpenText failed, and the empty catch absorbs
                        // whatever Close throws so the constructor still returns.
                        monTexte.Close();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Displays each list in turn in message boxes, with a header box before each and a notice
        /// box when the list is null. The node details come from DelimiterEvents.ShowAll.
        /// </summary>
        public void Show()
        {
            MessageBox.Show("To");
            if (EmailTo != null)
                INFO_EVENTS.DelimiterEvents.ShowAll(EmailTo);
            else MessageBox.Show("To : vide");
            MessageBox.Show("From");
            if (EmailFrom != null)
                INFO_EVENTS.DelimiterEvents.ShowAll(EmailFrom);
            else MessageBox.Show("From : vide");
            MessageBox.Show("Message");
            if (Message != null)
                INFO_EVENTS.DelimiterEvents.ShowAll(Message);
            else MessageBox.Show("Message : vide");
            MessageBox.Show("Subject");
            if (Subject != null)
                INFO_EVENTS.DelimiterEvents.ShowAll(Subject);
            else MessageBox.Show("Subjet : vide");
        }
    }
}

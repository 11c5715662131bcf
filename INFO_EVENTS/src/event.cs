/*
 * Turns the fields of one incoming message (an ArgumentInfo plus the body text) into one or more
 * Event records by applying chains of DelimiterEvents rules. Search is the entry point: it
 * converts the date, then copies fields straight across, builds a single Event with find for each
 * field, or fills a template Event and hands one field's chain to find_events. find_events cuts
 * the source text once per selected occurrence and clones the template for each piece, joining
 * batches with concat. find and find_one extract text for a whole chain or a single rule, and the
 * remaining members build, join and print Event lists.
 */
using System;
using System.Windows.Forms;
using ARGUMENTS;
using TOOL_STRING;

namespace INFO_EVENTS
{
    
    /// <summary>
    /// One extracted record plus a link to the next one. Lists here are extended at the tail, so
    /// walking from the head visits events in creation order.
    /// </summary>
    public class Event
    {
        public string EmailTo;
        public string EmailFrom;   
        public string Subject;
        public string Date;
        public string Time;
        public string Filename;
        public string Message;
        
        /// <summary>
        /// Null on every newly built Event; it is set only when another event is appended after
        /// this one.
        /// </summary>
        public Event next;
        
        public Event (string to, string from, string subject, string filename, string date, string time, string msg)
        {
            EmailTo=to;
            EmailFrom=from;
            Subject=subject;
            Filename=filename;
            Date=date;
            Time=time;
            Message=msg;
            next=null;
        }
        /// <summary>
        /// Maps a placeholder such as %Subject% to the matching field. The match is exact and
        /// case-sensitive, and any other name yields the empty string.
        /// </summary>
        public string Valorisation(string variable)
        {
            string value="";
            switch (variable)
            {
                case "%From%" : value=EmailFrom; 
                                break;
                case "%To%"   : value=EmailTo;
                                break;
                case "%Date%"   : value=Date;
                                break;
                case "%Time%"   : value=Time;
                                break;
                case "%Filename%"   : value=Filename;
                                break;
                case "%Subject%"   : value=Subject;
                                break;
                case "%Message%"   : value=Message;
                                break;
            }
            return value;
        }
        
        // parsevent : find more than one event in source
        public static Event find_events(Event evt, string source, DelimiterEvents d,ArgumentInfo info, string Texte)
        {

            // evtmp heads the batch of events made since the last flush and evt_res is that
            // batch's tail, so new events are appended without walking the list. result collects
            // finished batches.
            Event evtmp=null;
            Event result=null;
            Event evt_res=evtmp;
            Event tmp;
            // found gathers the text from plain rules until a repeating rule or a %New% rule uses
            // it up.
            string found="";
            string tocut="";
            string val="";

            int nbfound;
            int num;
            // fin is true while the current batch came from a repeating rule. It decides whether
            // leftover found text still needs an event of its own, and whether a new repeating
            // rule must first move the batch into result.
            bool fin=false;


            while (d!=null)
            {
                // A %New% rule closes a group. If plain rules gathered text that no repeating rule
                // used, that text becomes one event. The batch then joins result and the state
                // resets for the next group.
                if (d.parsing=="%New%")
                {
                    if (found!="" && !fin)
                    {
                        // Only the field named by source receives found; the other fields are
                        // copied from the template evt. A source other than these four names
                        // creates no event. The same pattern repeats in each switch on source
                        // below.
                        switch(source)
                        {
                            case "%Message%" : {
                                                if (evtmp==null) 
                                                    { evtmp=new Event(evt.EmailTo,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,found);
                                                    evt_res=evtmp;}
                                                else 
                                                { evt_res.next=new Event(evt.EmailTo,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,found);
                                                    evt_res=evt_res.next;}
                                                break;
                                              }
                            case "%Subject%" : {
                                                if (evtmp==null) 
                                                    { evtmp=new Event(evt.EmailTo,evt.EmailFrom,found,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                    evt_res=evtmp; }
                                                else 
                                                { evt_res.next=new Event(evt.EmailTo,evt.EmailFrom,found,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                    evt_res=evt_res.next;}
                                                break;
                                              }
                            case "%To%"     : {
                                                if (evtmp==null) 
                                                    { evtmp=new Event(found,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                    evt_res=evtmp; }
                                                else
                                                { evt_res.next=new Event(found,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                    evt_res=evt_res.next;}
                                                break;
                                              }
                            case "%From%"   : { if (evtmp==null) 
                                                    { evtmp=new Event(evt.EmailTo,found,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                    evt_res=evtmp; }
                                                    else
                                                    { evt_res.next=new Event(evt.EmailTo,found,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                    evt_res=evt_res.next;}
                                                break;
                                               }
                        }
                    }
                    // concat with a null evtmp returns result unchanged, so an empty group adds
                    // nothing.
                    result=concat(result,evtmp);
                    evtmp=null;
                    fin=false;
                    found="";
                }
                else
                {
                    if (!d.parsevents)
                    {
                        
                        // tmp walks every event of the current batch. Right after a %New% rule, or
                        // before any repeating rule, the batch is empty and the text goes only
                        // into found.
                        tmp=evtmp;
                        val=find_one(d,source,info,Texte);
                        found+=val;
                        // Only this rule's piece goes to the events; found keeps the whole text.
                        while(tmp!=null)
                        {
                            switch (source)
                            {
                                case "%Message%" : tmp.Message+=val;
                                                    break;
                                case "%Subject%" : tmp.Subject+=val;
                                                    break;
                                case "%To%"      : tmp.EmailTo+=val;
                                                    break;
                                case "%From%"    : tmp.EmailFrom+=val;
                                                    break;
                            }
                            tmp=tmp.next;
                        }
                    }
                    else
                    {

                        // A repeating rule cuts the variable it names. %String% is not among the
                        // choices, so such a rule, like an unknown name or an empty field, takes
                        // the default, has empty text and is skipped.
                        switch(d.parsing)
                        {
                            case "%Message%" : tocut=Texte;
                                                break;
                            case "%Subject%" : tocut=info.Subject;
                                                break;
                            case "%To%"      : tocut=info.EmailTo;
                                                break;
                            case "%From%"    : tocut=info.EmailFrom;
                                                break;
                            case "%Date%"    : tocut=info.Date;
                                                break;
                            case "%Time%"    : tocut=info.Time;
                                                break;
                            case "%Filename%": tocut=info.Filename;
                                                break;
                            default          : tocut="";
                                                break;
                        }
                        if (tocut!="")
                        {
                        // A second repeating rule in the same group starts a new batch, so the
                        // events of the previous batch are moved into result first and are no
                        // longer extended by later plain rules.
                        if (fin)
                        {
                            result=concat(result,evtmp);
                            evtmp=null;
                            fin=false;
                        }
                        // nbfound, the number of start-delimiter occurrences counted by
                        // OccurenceNumber, bounds the loop; num starts at the rule's
                        // startoccurence.
                        nbfound=ToolString.OccurenceNumber(tocut,d.start);
                        num=d.startoccurence;
                        
                        // The body runs at least once, even when nbfound is 0, and each pass takes
                        // occurrence num. Example: startoccurence 1, iteration 2 and nbfound 5
                        // give occurrences 1, 3 and 5, so three events.
                        do { 
                            fin=true;
                            val=ToolString.FormatComplexe(tocut,d.start,num,d.startinclude,d.end,d.endoccurence,d.endinclude);
                            // Each piece is prefixed with the text that plain rules gathered
                            // earlier in this group, so leading literal or extracted text appears
                            // in every event of the batch.
                            switch(source)
                                {
                                    case "%Message%" : {
                                                        if (evtmp==null) 
                                                        {   evtmp=new Event(evt.EmailTo,evt.EmailFrom,
                                                                evt.Subject,evt.Filename,evt.Date,evt.Time,found+val);
                                                            evt_res=evtmp; 
                                                        }
                                                        else 
                                                        { evt_res.next=new Event(evt.EmailTo,evt.EmailFrom,
                                                            evt.Subject,evt.Filename,evt.Date,evt.Time,found+val);
                                                            evt_res=evt_res.next;}
                                                            break;
                                                        }
                                    case "%Subject%" : {
                                                        if (evtmp==null) 
                                                            { evtmp=new Event(evt.EmailTo,evt.EmailFrom,
                                                                found+val,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                                evt_res=evtmp; }
                                                        else 
                                                        { evt_res.next=new Event(evt.EmailTo,evt.EmailFrom,
                                                                found+val,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                                evt_res=evt_res.next;}
                                                                break;
                                                        }
                                    case "%To%"      : {
                                                        if (evtmp==null) 
                                                            { evtmp=new Event(found+val,evt.EmailFrom,
                                                                    evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                                    evt_res=evtmp; }
                                                        else { 
                                                            evt_res.next=new Event(found+val,evt.EmailFrom,
                                                                evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                                evt_res=evt_res.next;}
                                                                break;
                                                        }
                                    case "%From%"   : { 
                                                        if (evtmp==null) 
                                                            { evtmp=new Event(evt.EmailTo,found+val,evt.Subject,
                                                                evt.Filename,evt.Date,evt.Time,evt.Message);
                                                                evt_res=evtmp; }
                                                        else 
                                                        { evt_res.next=new Event(evt.EmailTo,found+val,
                                                                evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                                                evt_res=evt_res.next;}
                                                                break;
                                                        }
                                }
                            num+=d.iteration;
                            }while (num<=nbfound);
                            // The prefix is used up by this batch. Later plain rules reach these
                            // events through the loop over tmp instead.
                            found="";
                    }
                }
}
                d=d.next;
            }
            // Text from plain rules after the last repeating rule or %New% rule that nothing
            // consumed still becomes one final event, built exactly as in the %New% branch.
            if (found!="" && !fin)
            {
                switch(source)
                {
                    case "%Message%" : {
                                if (evtmp==null) 
                                    { evtmp=new Event(evt.EmailTo,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,found);
                                    evt_res=evtmp;}
                                else 
                                { evt_res.next=new Event(evt.EmailTo,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,found);
                                    evt_res=evt_res.next;}
                                break;
                              }
                    case "%Subject%" : {
                                if (evtmp==null) 
                                    { evtmp=new Event(evt.EmailTo,evt.EmailFrom,found,evt.Filename,evt.Date,evt.Time,evt.Message);
                                    evt_res=evtmp; }
                                else 
                                { evt_res.next=new Event(evt.EmailTo,evt.EmailFrom,found,evt.Filename,evt.Date,evt.Time,evt.Message);
                                    evt_res=evt_res.next;}
                                break;
                              }
                    case "%To%"     : {
                                if (evtmp==null) 
                                    { evtmp=new Event(found,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                    evt_res=evtmp; }
                                else
                                { evt_res.next=new Event(found,evt.EmailFrom,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                    evt_res=evt_res.next;}
                                break;
                              }
                    case "%From%"   : { if (evtmp==null) 
                                            { evtmp=new Event(evt.EmailTo,found,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                            evt_res=evtmp; }
                                            else
                                            { evt_res.next=new Event(evt.EmailTo,found,evt.Subject,evt.Filename,evt.Date,evt.Time,evt.Message);
                                            evt_res=evt_res.next;}
                                        break;
                                       }
                }
            }
            // Appends the last open batch. The result is null when no rule produced an event.
            return concat(result,evtmp);
        }

        /// <summary>
        /// Appends list after the last node of final and returns the head. Either side may be null,
        /// in which case the other is returned as is.
        /// </summary>
        public static Event concat (Event final, Event list)
        {
            Event tmp;

            if (list == null) return final;
            if (final == null) return list;
            tmp=final;
            while(tmp.next!=null) tmp=tmp.next;

            tmp.next=list;
            return final;
        }

        /// <summary>
        /// Joins the results of the chain's rules in order and stops at the first repeating rule,
        /// so rules after it are ignored here. With no chain it returns the raw field named by
        /// source; %Date%, %Time% and %Filename% are not among those choices and give the empty
        /// string.
        /// </summary>
        public static string find (DelimiterEvents d, string source, ArgumentInfo info, string Texte)
        {
            string final="";
            string tocut="";

            if (d==null) 
            switch(source)
                    {

                        case "%Message%" : final=Texte;
                                            break;
                        case "%Subject%" : final=info.Subject;
                                            break;
                        case "%To%"      : final=info.EmailTo;
                                            break;
                        case "%From%"    : final=info.EmailFrom;
                                            break;
                        default          : final="";
                                            break;
                    }
            else
            {
                while(d!=null)
                {
                    if (!d.parsevents)
                    {
                    switch(d.parsing)
                    {

                        case "%Message%" : tocut=Texte;
                                            break;
                        case "%Subject%" : tocut=info.Subject;
                                            break;
                        case "%To%"      : tocut=info.EmailTo;
                                            break;
                        case "%From%"    : tocut=info.EmailFrom;
                                            break;
                        // For %String%, the rule's start text is taken as a literal rather than as
                        // a delimiter, and it is appended as is below.
                        case "%String%"  : tocut=d.start;
                                            break;
                        case "%Date%"    : tocut=info.Date;
                                            break;
                        case "%Time%"    : tocut=info.Time;
                                            break;
                        case "%Filename%": tocut=info.Filename;
                                            break;
                        default          : tocut="";
                                            break;
                    }
                    // A rule whose source field is empty or unknown adds nothing, so the rules
                    // after it still apply.
                    if (tocut!="")
                    {
                        if (d.parsing!="%String%") final+=ToolString.FormatComplexe(tocut,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);
                        else final+=tocut;
                    }
                    }
                    else break;
                    d=d.next;
                }
            }
            return final;
        }
        // return first result
        public static string find_one (DelimiterEvents d, string source, ArgumentInfo info, string Texte)
        {
            string final="";
            string tocut="";

            if (d==null) 
            switch(source)
                    {

                        case "%Message%" : final=Texte;
                                            break;
                        case "%Subject%" : final=info.Subject;
                                            break;
                        case "%To%"      : final=info.EmailTo;
                                            break;
                        case "%From%"    : final=info.EmailFrom;
                                            break;
                        default          : final="";
                                            break;
                    }
            else
            {
                if ((d!=null) &&(!d.parsevents))
                {
                    switch(d.parsing)
                    {

                        case "%Message%" : tocut=Texte;
                                            break;
                        case "%Subject%" : tocut=info.Subject;
                                            break;
                        case "%To%"      : tocut=info.EmailTo;
                                            break;
                        case "%From%"    : tocut=info.EmailFrom;
                                            break;
                        case "%String%"  : tocut=d.start;
                                            break;
                        case "%Date%"    : tocut=info.Date;
                                            break;
                        case "%Time%"    : tocut=info.Time;
                                            break;
                        case "%Filename%": tocut=info.Filename;
                                            break;
                        default          : tocut="";
                                            break;
                    }
                    // Returns early, so an empty source never reaches FormatComplexe.
                    if (tocut=="") return "";
                    if (d.parsing!="%String%") final+=ToolString.FormatComplexe(tocut,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);
                    else final+=tocut;
                }
            }
            return final;
        }

        /// <summary>
        /// Builds the Event list for one message. Date conversion runs only when the input and
        /// output formats differ; otherwise info.Date is used as is.
        /// </summary>
        public static Event Search(Delimiter_ListEvents devt, ArgumentInfo info, string Texte)
        {

            Event save;
            string date="",to="",from="",message="",subject="";

            if (info.formatdatein!=info.formatdateout) date=ToolString.ConvertDate(info.Date, info.formatdatein,info.formatdateout);
            else date=info.Date;
            // With no rules, every field is copied straight from info and the body text becomes
            // Message.
            if (devt==null) {
                return new Event(info.EmailTo,info.EmailFrom,
                                info.Subject,info.Filename,
                                date,info.Time,Texte);
            }
            // When No_parseEvents holds, a single Event is built from the joined rule results per
            // field; Filename and Time always come straight from info.
            if (devt.No_parseEvents())
            {
                to=find(devt.EmailTo,"%To%",info,Texte);
                from = find(devt.EmailFrom,"%From%",info,Texte);
                subject = find(devt.Subject,"%Subject%",info,Texte);
                message = find(devt.Message,"%Message%",info,Texte);
                save = new Event(  to,from,
                                subject,info.Filename,
                                date, info.Time,message);
                return (save);
            }
            // The four chains are checked in the order To, From, Message, Subject, and only the
            // first one that passes parseEvents is expanded. Its slot in the template is left
            // empty because find_events fills it for each event, while the other three fields come
            // from find and are shared by every event.
            if (devt.Unique_parseEvents())
            {
                if (devt.parseEvents(devt.EmailTo))
                    {
                        from = find(devt.EmailFrom,"%From%",info,Texte);
                        subject = find(devt.Subject,"%Subject%",info,Texte);
                        message = find(devt.Message,"%Message%",info,Texte);
                        save = new Event(  "",from,
                                        subject,info.Filename,
                                        date, info.Time,message);

                    return find_events(save,"%To%",devt.EmailTo,info,Texte);

                    }
                if (devt.parseEvents(devt.EmailFrom))
                {
                        to = find(devt.EmailTo,"%To%",info,Texte);
                        subject = find(devt.Subject,"%Subject%",info,Texte);
                        message = find(devt.Message,"%Message%",info,Texte);
                        save = new Event(  to, "",
                                        subject,info.Filename,
                                        date, info.Time,message);

                    return find_events(save,"%From%",devt.EmailFrom,info,Texte);

                }
                if (devt.parseEvents(devt.Message))
                {
                        to = find(devt.EmailTo,"%To%",info,Texte);
                        from = find(devt.EmailFrom,"%From%",info,Texte);
                        subject = find(devt.Subject,"%Subject%",info,Texte);
                        save = new Event(  to,from,
                                        subject,info.Filename,
                                        date, info.Time,"");

                    return find_events(save,"%Message%",devt.Message,info,Texte);

                }
                if (devt.parseEvents(devt.Subject))
                {
                        to = find(devt.EmailTo,"%To%",info,Texte);
                        from = find(devt.EmailFrom,"%From%",info,Texte);
                        message = find(devt.Message,"%Message%",info,Texte);
                        save = new Event(  to,from,
                                        "",info.Filename,
                                        date, info.Time,message);

                    return find_events(save,"%Subject%",devt.Subject,info,Texte);

                }
            }
            // Multi_parseEvents shows a message box and returns null. Null is also returned when
            // no branch applies, so callers must handle null.
            if (devt.Multi_parseEvents())
                {
                    MessageBox.Show("Parsevents instruction or Parse(%New%) only in one Events!");
                    return null;
                }

            return null;
        }

        /// <summary>
        /// evt must not be null, since evt.events is read first. An events name other than the four
        /// listed shows a message box, but construction continues. The stored fields are the
        /// arguments as given, with Message set to the empty string.
        /// </summary>
        public Event (DelimiterEvents evt,string to, string from, string subject,
            string filename, string date, string time, string msg)
        {
            string events="";
            string tocut="";

            switch (evt.events)
            {
                case "%To%"      : events=to;
                                    break;
                case "%From%"    : events=from;
                                    break;
                case "%Subject%" : events=subject;
                                    break;
                case "%Message%" : events=msg;
                                    break;
                default          : MessageBox.Show("The variable "+evt.events+" does not exists");
                                    break;
            }
            if (evt.parsing=="%String%") events+=evt.start;
            else
            {

                switch(evt.parsing)
                {
                    case "%Subject%" : tocut=subject;
                                    break;
                    case "%Message%" : tocut=msg;
                                        break;
                    case "%To%"      : tocut=to;
                                        break;
                    case "%From%"    : tocut=from;
                                        break;
                    case "%String%"  : tocut=evt.start;
                                        break;
                    case "%Date%"    : tocut=date;
                                        break;
                    case "%Time%"    : tocut=time;
                                        break;
                    case "%Filename%": tocut=filename;
                                        break;
                }
                // For a repeating rule, only the four message variables are cut; %Date%, %Time%
                // and %Filename% keep their full text.
                if (evt.parsevents)
                {
                    if (evt.parsing=="%Message%" || 
                        evt.parsing=="%Subject%" || 
                        evt.parsing=="%To%" || 
                        evt.parsing=="%From%")
                    tocut=TOOL_STRING.ToolString.FormatComplexe(tocut,evt.start,evt.startoccurence,evt.startinclude,evt.end,evt.endoccurence,evt.endinclude);
                }
                else 
                    if (evt.parsing!="%String%") tocut=TOOL_STRING.ToolString.FormatComplexe(tocut,evt.start,evt.startoccurence,evt.startinclude,evt.end,evt.endoccurence,evt.endinclude);
            }
            EmailTo=to;
            EmailFrom=from;
            Subject=subject;
            Filename=filename;
            Date=date;
            Time=time;
            Message="";
            next=null;
        }

        /// <summary>
        /// Overwrites next, so any nodes already after this one are detached.
        /// </summary>
        public void Add(Event d)
        {
            next=d;
        }

        /// <summary>
        /// Same joining as concat: it walks begin to its tail and returns begin, or returns
        /// whichever side is non-null.
        /// </summary>
        public static Event Concat(Event begin, Event d)
        {
            Event tmp=begin;

            if (tmp==null) return d;
            if (d==null) return tmp;
            while(tmp.next!=null)
                tmp=tmp.next;
            tmp.Add(d);
            return begin;
        }

        public void ShowUnit()
        {
            System.Console.WriteLine("Event\n"+
                    " To : "+EmailTo+
                    "\nFrom : "+EmailFrom+
                    "\nSubject : "+Subject+
                    "\nFilename : "+Filename+
                    "\nMessage : "+Message+
                    "\nDate : "+Date+
                    "\nTime : "+Time+
                    "\n");
        }
        
        /// <summary>
        /// Prints each event in list order, numbered from 0.
        /// </summary>
        public static void ShowAll(Event d)
        {
            int i=0;

            System.Console.WriteLine("Event List");
            while(d!=null)
            {
                System.Console.WriteLine("Event Number : "+i);
                d.ShowUnit();
                d=d.next;
                i++;
            }

        }
    }
}

/*
 * Describes one text-extraction rule as a node in a singly linked list. A rule has a start
 * delimiter and an end delimiter, which occurrence of each to use, and whether each delimiter is
 * kept in the result. It also names the variable it reads (parsing) and the variable it fills
 * (events). Rules are chained through next with Concat, which walks to the tail, and ShowAll
 * prints a chain in order. The parsevents flag and the iteration step mark a rule that
 * Event.find_events applies repeatedly, taking every iteration-th occurrence to produce several
 * results.
 */
using System;

namespace INFO_EVENTS
{

    // what is in events part
    public class DelimiterEvents
    {
        public string start;
        public int startoccurence;
        public bool startinclude;
        
        public string end;
        public bool endinclude;
        public int endoccurence;
        
        public string events;
        
        public DelimiterEvents next;
        
        public string parsing;
        public bool parsevents;
        public int iteration;


        /// <summary>
        /// Builds a rule with defaults: the first occurrence of both delimiters, both delimiters
        /// left out of the result, an empty source variable, not repeating, and an iteration step
        /// of 0.
        /// </summary>
        public DelimiterEvents (string beginstring, string endstring, string val)
        {
            start=TOOL_STRING.ToolString.specialcaractere(beginstring);
            startinclude = false;
            startoccurence=1;
            end = TOOL_STRING.ToolString.specialcaractere(endstring);
            endinclude = false;
            endoccurence=1;
            events = val;
            next = null;
            parsing="";
            parsevents=false;
            iteration=0;
        }
        
        
        /// <summary>
        /// Occurrence counts arrive as text and go through Int32.Parse, so an empty or non-numeric
        /// value throws FormatException. The delimiter strings get the same specialcaractere
        /// treatment as in the short constructor.
        /// </summary>
        public DelimiterEvents (string parse,string beginstring,string beginoccurence, bool begininclude, 
                                string endstring,string endoccurence, bool endinclude,
                                string evt, bool parsevents, int iteration)
        {
            start = TOOL_STRING.ToolString.specialcaractere(beginstring);
            startinclude= begininclude;
            startoccurence = Int32.Parse(beginoccurence);
            end = TOOL_STRING.ToolString.specialcaractere(endstring);
            this.endoccurence = Int32.Parse(endoccurence);
            this.endinclude=endinclude;
            events=evt;
            next=null;        
            this.parsing=parse;
            this.parsevents=parsevents;
            this.iteration=iteration;

        }

        /// <summary>
        /// Overwrites next outright, so any nodes already after this one are detached; Concat calls
        /// it only on the tail, where next is null.
        /// </summary>
        public void Add(DelimiterEvents d)
        {
            next=d;
        }

        /// <summary>
        /// Returns the head of the joined chain. If begin is null, d is returned; if d is null,
        /// begin is returned unchanged. Otherwise it walks one step per node of begin to reach the
        /// tail.
        /// </summary>
        public static DelimiterEvents Concat(DelimiterEvents begin, DelimiterEvents d)
        {
            DelimiterEvents tmp=begin;

            if (tmp==null) return d;
            if (d==null) return tmp;
            while(tmp.next!=null)
                tmp=tmp.next;
            tmp.Add(d);
            return begin;
        }

        public void ShowUnit()
        {
            string file;

            // Newline, tab and carriage-return characters in the delimiters are printed as the
            // escapes \n, \t and \r, so each delimiter shows on a single line between its quotes.
            file="parsing : "+parsing+
               "\nstart : \""+start.Replace("\n","\\n").Replace("\t","\\t").Replace("\r","\\r")+
               "\"\nOccurence("+startoccurence+")"+
               "\ninclusion : "+startinclude+
               "\nend : \""+end.Replace("\n","\\n").Replace("\t","\\t").Replace("\r","\\r")+
              "\"\nOccurence("+endoccurence+")"+
               "\ninclusion : "+endinclude+
                "\nevents : "+events+
                "\niteration : "+iteration+
                "\nparsevents :"+parsevents+
                "\n";

            System.Console.WriteLine("DelimiterEvents\n"+file);
        }
        
        public static void ShowAll(DelimiterEvents d)
        {
            System.Console.WriteLine("DelimiterEvents List");
            while(d!=null)
            {
                d.ShowUnit();
                d=d.next;
            }

        }

    }
}

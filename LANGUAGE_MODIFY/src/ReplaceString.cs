/*
 * Keeps text substitutions as a singly linked list of search/replacement pairs, both passed
 * through ToolString.specialcaractere on construction; Concat builds the list, ShowAll prints it
 * and Modify applies every pair in list order.
 */
using System;
using TOOL_STRING;

namespace LANGUAGE_MODIFY
{
    public class ReplaceString
    {
        public string replace;
        public string by;
        public ReplaceString next;

        public ReplaceString(string replace, string by)
        {
            this.replace = ToolString.specialcaractere (replace);
            this.by = ToolString.specialcaractere (by);
            this.next = null;
        }


        public void Add(ReplaceString d) => this.next = d;
        /// <summary>
        /// Returns the head of the joined list: the other argument when either is null, else begin
        /// with d hung off its last node, the only node Add is called on here, since Add overwrites
        /// next.
        /// </summary>
        public static ReplaceString Concat(ReplaceString begin, ReplaceString d)
        {
            ReplaceString ds = begin;
            if (begin == null) 
		return d ;
	else if (d == null) 
		return begin ;
	else
	{	
        	while (ds.next != null) 
			ds = ds.next ;
        	ds.Add(d);
        	return begin;
	}
        }
        public void ShowUnit()
        {
		string replaceString ;
		string byString ;
		    // Markers make invisible and quoting characters visible; none of the markers contains
		    // a quote or space, so the later Replace calls leave them intact.
		    replaceString = this.replace.Replace("\t",    "<TAB>").Replace("\n",   "<NEWLINE>").Replace("\r",  "<CARRIAGE_RETURN>");
		    replaceString = replaceString.Replace("'",  "<QUOTE>");
		    replaceString = replaceString.Replace("\"", "<DOUBLEQUOTE>");
		    replaceString = replaceString.Replace(" ",  "<SPACE>");
		    byString  = this.by.Replace("\t",   "<TAB>").Replace("\n",  "<NEWLINE>").Replace("\r",  "<CARRIAGE_RETURN>");
		    byString  = byString.Replace("'",   "<QUOTE>");
		    byString  = byString.Replace("\"",  "<DOUBLEQUOTE>");
		    byString  = byString.Replace(" ",   "<SPACE>");
		    System.Console.WriteLine("replace : \"" + replaceString + "\"" + " ----> " + "by : \"" + byString + "\"") ;
        }
        public static void ShowAll(ReplaceString d)
        {	    
		    if (d == null)
			System.Console.WriteLine("Empty List");
		    while (d != null)
		    {
		        d.ShowUnit() ;
		        d = d.next ;
		    }
	}

        public string Modify(string valeur)
        {
            ReplaceString e = this;
            string v = valeur;

            // Each pair works on the previous pair's output, so with pairs a→b then b→c the value
            // "a" ends as "c".
            while (e != null)
            {
                v=v.Replace (e.replace, e.by);
                e = e.next;
            }
            return v;
        }
    }
}

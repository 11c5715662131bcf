/*
 * Node of a singly linked list that describes one delimited value: its begin and end strings,
 * which occurrence of each to use, whether each delimiter is included, the field name and the
 * parse mode. Concat appends at the tail, and ShowAll walks from a node through next.
 */
using System;
using System.Windows.Forms;
using INFO_EVENTS;
using TOOL_STRING;

namespace LANGUAGE_PARSER
{
	public class DelimiterString
	{
		public string start;
		public int startoccurence;
		public bool startinclude;
		public string end;
		public bool endinclude;
		public int endoccurence;
		public string champ;
		public DelimiterString next;
		public string parsing;
		public DelimiterString(string beginstring,string endstring,string val)
		{
			start=ToolString.specialcaractere(beginstring);
			startinclude=false;
			startoccurence=1;
			end=ToolString.specialcaractere(endstring);
			endinclude=false;
			endoccurence=1;
			champ=val;
			next=null;
			parsing="";
		}
		public DelimiterString(string parse,string beginstring,string beginoccurence,bool begininclude,string endstring,string endoccurence,bool endinclude,string val)
		{
			start=ToolString.specialcaractere(beginstring);
			// The occurrence strings must be numeric, because Convert.ToInt32 throws
			// FormatException on empty or non-numeric text.
			startoccurence=Convert.ToInt32(beginoccurence);
			startinclude=begininclude;
			end=ToolString.specialcaractere(endstring);
			this.endoccurence=Convert.ToInt32(endoccurence);
			this.endinclude=endinclude;
			champ=val;
			next=null;
			parsing=parse;
		}
		/// <summary>
		/// Add overwrites next, so calling it on a node that already has a successor cuts off the
		/// rest of the list.
		/// </summary>
		public void Add(DelimiterString d)
		{
			next=d;
		}
		/// <summary>
		/// Walks to the last node before linking d, so each append is a full pass. Returning the
		/// head lets an empty list start with d.
		/// </summary>
		public static DelimiterString Concat(DelimiterString begin, DelimiterString d)
		{
			DelimiterString tmp=begin;
			if(tmp==null)
				return d;
			else if(d==null)
				return tmp;
			else
			{
				for(; tmp.next!=null; tmp=tmp.next);
				tmp.Add(d); 
				return begin;
			}
		}
		public void ShowUnit()
		{
			string aff;
			// Newline, tab and carriage-return characters are shown as escape sequences, so
			// delimiters made of them stay visible.
			aff="parsing : "+parsing+"\nstart : \""+ start.Replace("\n","\\n").Replace("\t","\\t").Replace("\r","\\r")+
				"\"\nOccurence("+startoccurence+")\ninclusion : "+startinclude+"\n"+
				"end : \""+end.Replace("\n","\\n").Replace("\t","\\t").Replace("\r","\\r")+
				"\"\nOccurence("+endoccurence+")\ninclusion : "+endinclude+"\nvalue : "+champ;
			MessageBox.Show(aff);
		}
		public static void ShowAll(DelimiterString d)
		{
			while(d!=null)
			{
				d.ShowUnit();
				d=d.next;
			}
		}
	}
}

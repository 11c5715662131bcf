/*
 * Builds a linked list of DelimiterString entries from a text definition file, one entry per
 * accepted line inside each "Field(name)" block. Lines starting with "#" are skipped. Each block
 * line is split at a connector into a begin part and an end part, and the Parse, Begin, End,
 * Occurence and Inclusion settings are read from those parts. Entries are appended in file order
 * through DelimiterString.Concat, and Show displays them.
 */
using System;
using System.IO;
using INFO_EVENTS;
using TOOL_STRING;

namespace LANGUAGE_PARSER
{
	public class Delimiter
	{
		/// <summary>
		/// Head of the parsed list; null when the file does not exist or no line produced an entry.
		/// </summary>
		public DelimiterString valeur;
		public Delimiter(string chemin)
		{
			TextReader r=null;
			string chaine="";string suitetext="";
			string champ="";
			string[] s;
			string Buffer;
			int pos;
			string start="";string occurence_s="";bool inclusion_s=false;
			string end="";string occurence_e="";bool inclusion_e=false;
			string parse="";
			if(File.Exists(chemin)==true)
			{
			try 
			{
				r=File.OpenText(chemin);
				chaine=r.ReadLine();
				while(chaine!=null)
				{
					if(chaine.StartsWith("#"))
					{chaine=r.ReadLine();continue;}
					if(chaine.StartsWith("Field"))
					{
						s=ToolString.Stringsplit(chaine,"Field(");
						s=ToolString.Stringsplit(s[1],")");
						champ=s[0];
						chaine=r.ReadLine();
					}
					// A line starting with a brace opens the entry block for the current field
					// name, and lines are read until one starting with "}" closes it.
					if(chaine.StartsWith("{"))
					{
						while(!chaine.StartsWith("}"))
						{
							chaine=r.ReadLine();
							if(chaine.StartsWith("#"))
								continue;
							// Text before the connector keeps the Begin settings, and the text
							// after it, held in suitetext, carries the End settings.
							pos=ToolString.position_connecteur(chaine);
							if(pos!=-1)
							{
								suitetext=chaine.Substring(pos+1);
								chaine=chaine.Substring(0,pos);
							}
							// A line without Parse(...) is skipped, so every entry needs a Parse
							// value.
							pos=ToolString.find_position_string(chaine,"Parse(");
							if(pos>-1)
							{
								Buffer=chaine.Substring(pos+6);
								pos=ToolString.position_parenthese_fermante(Buffer);
								if(pos>-1)
									parse=Buffer.Substring(0,pos);
							}
							else
								continue;
							pos=chaine.IndexOf("Begin(");
							if(pos!=-1)
							{
								s=ToolString.Stringsplit(chaine,"Begin(");
								pos=ToolString.position_parenthese_fermante(s[1]);
								if(pos>-1)
								{
									start=s[1].Substring(0,pos);
									// Surrounding double quotes are removed only when the value
									// both starts and ends with one, so Begin("abc") yields abc.
									if((start!="")&&(start.Substring(0,1)=="\"")&&(start.Substring(start.Length-1,1)=="\""))
										start=start.Substring(1,start.Length-2);
								}
								else
									start="";
							}
							else
								start="";
							// A "%String%" parse forces both occurrences to "1", turns inclusion
							// off and leaves no end delimiter, so any End, Occurence or Inclusion
							// on the line is ignored.
							if(parse=="%String%")
							{
								occurence_s="1";inclusion_s=false;end=""; occurence_e="1"; inclusion_e=false;
							}
							else
							{
								pos=chaine.IndexOf("Occurence(");
								if(pos!=-1)
								{
									s=ToolString.Stringsplit(chaine,"Occurence(");
									s=ToolString.Stringsplit(s[1],")");
									occurence_s=s[0];
								}
								else
									occurence_s="1";
								pos=chaine.IndexOf("Inclusion");
								if(pos!=-1)
									inclusion_s=true;
								else
									inclusion_s=false;
								pos=suitetext.IndexOf("End(");
								if(pos!=-1)
								{
									s=ToolString.Stringsplit(suitetext,"End(");
									pos=ToolString.position_parenthese_fermante(s[1]);
									if(pos>-1)
									{
										end=s[1].Substring(0,pos);
										if((end!="")&&(end.Substring(0,1)=="\"")&&(end.Substring(end.Length-1,1)=="\""))
											end=end.Substring(1,end.Length-2);
									}
									else
										end="";
								}
								else
									end="";
								pos=suitetext.IndexOf("Occurence(");
								if(pos!=-1)
								{
									s=ToolString.Stringsplit(suitetext,"Occurence(");
									s=ToolString.Stringsplit(s[1],")");
									occurence_e=s[0];
								}
								else
									occurence_e="1";
								pos=suitetext.IndexOf("Inclusion");
								if(pos!=-1)
									inclusion_e=true;
								else
									inclusion_e=false;
							}
							// An entry is kept only when both the parse value and the field name
							// are non-empty. Setting chaine to "" keeps the inner loop running
							// because "" does not start with "}".
							if((parse!="") && (champ!=""))
							{
								valeur=DelimiterString.Concat(valeur,new DelimiterString(parse,start,occurence_s,inclusion_s,end,occurence_e,inclusion_e,champ));
								start="";occurence_s="";inclusion_s=false;end="";occurence_e="";inclusion_e=false;
								parse="";chaine="";suitetext="";
							}
						}
						// Because the field name is cleared, the next block needs its own Field
						// line before its entries are accepted.
						champ="";
					}
					chaine=r.ReadLine();
				}
			}
			catch(Exception e)
			{
				// Any exception, including a non-numeric Occurence that DelimiterString passes to
				// Convert.ToInt32, stops reading and is written to the event log. Entries appended
				// before the failure stay in valeur.
				string ch="Problem occurs with file : "+chemin+"\n"+e.Message;
				ToolString.EvLogPut(1,ch,"HDC Connector","Application");
			}
			finally
			{
				try
				{
					r.Close();
				}
				catch{}
			}
			}
			else 
				valeur=null;
		}
		public void Show()
		{
			DelimiterString.ShowAll(valeur);
		}
		}
}

/*
 * Reads a rules file line by line and turns every line, blank or not, into a Filtering node
 * appended in file order to valeur. The two constructors differ only in the context each rule is
 * evaluated with. Read errors are logged, and nodes built before the error are kept.
 */
using System;
using System.IO;
using INFO_EVENTS;
using TOOL_STRING;
using ARGUMENTS;

namespace LANGUAGE_PARSER
{
	public class Filter
	{
		public Filtering valeur;
		public Filter(ArgumentInfo info,string chemin,string Texte)
		{
			TextReader r=null;
			string chaine="";
			valeur=null;
			if(File.Exists(chemin)==true)
			{
			try 
			{
				r=File.OpenText(chemin);
				chaine=r.ReadLine();
				while(chaine!=null)
				{
					valeur=Filtering.Concat(valeur,new Filtering(info,chaine,Texte));
					chaine=r.ReadLine();
				}
			}
			catch(Exception e)
			{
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
			// A missing or empty file leaves a single default rule whose condition is true.
			if(valeur==null)
				valeur=new Filtering();
		}
		/// <summary>
		/// Unlike the constructor above, this one leaves valeur null when the file is missing or
		/// empty.
		/// </summary>
		public Filter(Event info,string chemin,bool debug)
		{
			TextReader r=null;
			string chaine="";
			valeur=null;
			if(File.Exists(chemin)==true)
			{
			try 
			{
				r=File.OpenText(chemin);
				chaine=r.ReadLine();
				while(chaine!=null)
				{
					valeur=Filtering.Concat(valeur,new Filtering(info,chaine,debug));
					chaine=r.ReadLine();
				}
			}
			catch(Exception e)
			{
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
		}
		public void Show()
		{
			Filtering.ShowAll(valeur);
		}
	}
}

/*
 * Builds a list of typed, size-limited fields from a key=value settings file, fills their values
 * from an incoming Event and from delimiter rules, then renders them as a text listing, an XML
 * fragment or an SQL INSERT/UPDATE statement. FieldString nodes form a singly linked list headed
 * by InfObj.Value, and each method walks it from that head. Reads of a field by name take the
 * first match. The expected order is: construct from the file, call modify_Event (which first runs
 * SetValue_Event), optionally call Copy_Files, then call one of the Show methods or QueryString. A
 * taille of -1 means no limit; otherwise the renderers cut each value to that many characters.
 */
using TOOL_STRING;
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Security;
using INFO_EVENTS;
using LANGUAGE_PARSER;
using LANGUAGE_MODIFY;
using System.Windows.Forms;

namespace INFORMATION
{
	/// <summary>
	/// One node of the field list: a name, a type tag (the file parser sets string, int or file), a
	/// text value and a maximum length, linked through next.
	/// </summary>
	public class FieldString 
	{
		public string field;
		public string type;
		public string valor;
		/// <summary>
		/// Maximum number of characters the renderers keep from valor; -1 means unlimited.
		/// </summary>
		public int taille;
		public FieldString next;
		
		/// <summary>
		/// An empty taille gives -1; any other text goes through int.Parse, so a non-numeric size
		/// throws FormatException to the caller.
		/// </summary>
		public FieldString(string field, string type, string valor, string taille)
		{
			this.field=field;
			this.type=type;
			this.valor=valor;
			if (taille=="")
				this.taille=-1;
			else
				this.taille=int.Parse(taille);
			this.next=null;
		}
		/// <summary>
		/// Overwrites next rather than appending, so any nodes already after this one are detached;
		/// Concat therefore calls it only on the tail.
		/// </summary>
		public void Add(FieldString d)
		{
			this.next=d;
		}
		
		/// <summary>
		/// Appends list d after the last node of begin and returns the head, so callers must
		/// reassign their head to the result. If either side is null, the other one is returned.
		/// Each call walks the whole list, so building n fields takes O(n²) steps.
		/// </summary>
		static public FieldString Concat(FieldString begin, FieldString d)
		{
			FieldString tmp=begin;
			if (begin==null)
				return d;
			else if (d==null)
				return begin;
			else
			{
				while (tmp.next!=null)
				{
					tmp=tmp.next;
				}
				tmp.Add(d);
				return begin;
			}
		}
		/// <summary>
		/// Prints one line such as string[20], a tab, then name="x", with "unlimited" in place of
		/// the size when taille is -1.
		/// </summary>
		public void ShowUnit()
		{
			if (taille!=-1)
				Console.WriteLine(type+"["+taille+"]\t"+field+"=\""+valor+"\"");
			else
				Console.WriteLine(type+"[unlimited]\t"+field+"=\""+valor+"\"");
		}
	
		static public void ShowAll(FieldString d)
		{
			Console.WriteLine("\nTable de Champs parsés :");
			if (d==null)	Console.WriteLine("\nListe vide");
			while(d!=null)
			{
				d.ShowUnit();
				d=d.next;
			}
		}
	}
	
	/// <summary>
	/// Holds the field list together with the target table name, the SQL command text, and a folder
	/// and extension used for file fields.
	/// </summary>
	public class InfObj
	{
		public FieldString Value;
		public string Table;
		public string Command;
		public string Folder;
		public string Ext;
		/// <summary>
		/// Creates a one-field object; the type argument is used as both the field's name and its
		/// type tag, and Folder and Ext stay empty.
		/// </summary>
		public InfObj(string table,string command, string type, string val, string taille)
		{
			this.Table=table;
			this.Command=command;
			this.Folder="";
			this.Ext="";
			Value=new FieldString(type,type,val,taille);
		}
		public void Show()
		{
			FieldString.ShowAll(Value);
		}
		/// <summary>
		/// Reads the settings file at chemin. If the file does not exist, every string stays empty
		/// and Value stays null, with nothing logged.
		/// </summary>
		public InfObj(string chemin)
		{
			Table="";
			Command="";
			Folder="";
			Ext="";
			Value=null;
			TextReader file=null;
			if (File.Exists(chemin))
			{
				try
				{
					// Opens the file read-only with read sharing, so other readers can keep it
					// open, and decodes it with the system's default code page.
					file =   new StreamReader(  new FileStream (chemin,System.IO.FileMode.Open, System.IO.FileAccess.Read,System.IO.FileShare.Read) 
																  ,Encoding.Default);
					string s;
					while((s=file.ReadLine())!=null)
					{
						// Blank lines and lines starting with # are skipped.
						if (s!="" && s.Substring(0,1)!="#")
						{
						// Splits at the first '=' only, so values may themselves contain '='. A
						// non-blank line with no '=' makes s2[1] throw; control then leaves the
						// loop for the catch below, and only the fields read so far are kept.
						string[] s2=s.Split(new char[] {'='}, 2);
						switch(s2[0])
						{
							case "Table" : Table=s2[1];break;
							case "Command" : Command=s2[1];break;
							case "Folder" : Folder=s2[1];break;
							case "Extension" : Ext=s2[1];break;
							default : break;
						}
						// Each line is matched twice: once as a plain setting key, and once as a
						// field declaration whose key carries the size in brackets.
						string data=s2[1];
						s2=ToolString.Stringsplit(s2[0],"[");
						switch (s2[0])
							{
							// Declares a field from a line like Field-string[20]=name,default. The
							// closing bracket is cut from the size text, giving 20, and an empty
							// bracket gives unlimited size. Only an exact name,default pair sets a
							// starting value; otherwise the value starts empty.
							case "Field-string" :
								string[] s3=ToolString.Stringsplit(data,",");
								if (s3.Length==2)
								Value= FieldString.Concat( Value, new FieldString(	s3[0], "string", s3[1], s2[1].Substring(0,s2[1].Length-1)));
								else
								Value= FieldString.Concat( Value, new FieldString(	s3[0], "string", "", s2[1].Substring(0,s2[1].Length-1)));
								break;
							case "Field-int" :
								s3=ToolString.Stringsplit(data,",");
								if (s3.Length==2)
								Value= FieldString.Concat( Value, new FieldString(	s3[0], "int", s3[1], s2[1].Substring(0,s2[1].Length-1)));
								else
								Value= FieldString.Concat( Value, new FieldString(	s3[0], "int", "", s2[1].Substring(0,s2[1].Length-1)));
								break;
							// File fields take the whole data text as their name and always start
							// with an empty value.
							case "Field-file" :
								Value= FieldString.Concat( Value, new FieldString(	data, "file", "", s2[1].Substring(0,s2[1].Length-1)));
								break;
							default :
								break;
							}
						}
					}
				}
				catch (Exception exc)
				{
					string st="Problem occurs with file : "+chemin+"\n"+exc.Message;
					// Errors are reported through the event log and not rethrown, so a broken file
					// yields a partly filled object.
					ToolString.EvLogPut(1,st,"PELTATIA Connector","Application");
				}
				finally
				{
					// file is still null when opening the stream failed, so Close is guarded.
					try
					{
						file.Close();
					}
					catch{}
				}
			}
		}
		/// <summary>
		/// Substitutes the From, To, Subject, Filename, Date, Time and Message placeholders in
		/// every field value, in that order. A placeholder that arrives inside an earlier
		/// substitution's text is therefore expanded by a later one.
		/// </summary>
		public void SetValue_Event(Event info)
		{
			FieldString tmp=Value;
			while(tmp!=null)
			{
					tmp.valor=tmp.valor.Replace("%From%",info.EmailFrom);
					tmp.valor=tmp.valor.Replace("%To%",info.EmailTo);
					tmp.valor=tmp.valor.Replace("%Subject%",info.Subject);
					tmp.valor=tmp.valor.Replace("%Filename%",info.Filename);
					tmp.valor=tmp.valor.Replace("%Date%",info.Date);
					tmp.valor=tmp.valor.Replace("%Time%",info.Time);
					tmp.valor=tmp.valor.Replace("%Message%",info.Message);
					tmp=tmp.next;
			}
		}
		
		
		/// <summary>
		/// Applies each delimiter rule in the chain d in turn. For each rule it resolves the start
		/// and end bounds, picks the source text named by parsing, cuts the part between the bounds
		/// with ToolString.FormatComplexe, and writes the result into the field named by champ.
		/// Rules run in list order, so each rule sees field values written by earlier ones.
		/// </summary>
		public void modify_Event(DelimiterString d, Event info, ReplaceTable repl, bool debug)
		{
			FieldString tmp=Value;
			string str="";
			bool found=false;
			
			string parsing="";
			bool equal=false;
			// Placeholders in field values are expanded first, because field values are used below
			// as bounds and sources.
			SetValue_Event(info);
			while(d!=null)
			{
				// A leading '=' in parsing marks a rule that overwrites the target field; without
				// it, the result is appended.
				if (d.parsing.Substring(0,1)=="=")
				{
					equal=true;
					parsing=d.parsing.Substring(1);
				}
				else
				{
					parsing=d.parsing;
					equal=false;
				}
				



				// A bound naming an event placeholder or a field is replaced by that value; any
				// other text stays literal. The replacement is written back into d, so the
				// caller's chain keeps the resolved bounds after this call.
				switch(d.start)
				{
					case "%Message%":
					{
						d.start=info.Message;break;
					}
					case "%Date%":{d.start=info.Date;break;}
					case "%Time%":{d.start=info.Time;break;}
					case "%From%":{d.start=info.EmailFrom;break;}
					case "%To%":{d.start=info.EmailTo;break;}
					case "%Subject%":{d.start=info.Subject;break;}
					case "%Filename%":{d.start=info.Filename;break;}
					default : 
						while (tmp!=null)
						{
							if (tmp.field==d.start)
							{
								d.start=tmp.valor;
								break;
							}
							tmp=tmp.next;
						}
						// The search leaves tmp on the match or at null, so it is reset to the
						// head for the next lookup.
						tmp=Value;
						;break;
				}
				switch(d.end)
				{
					case "%Message%":
					{
						d.end=info.Message;break;
					}
					case "%Date%":{d.end=info.Date;break;}
					case "%Time%":{d.end=info.Time;break;}
					case "%From%":{d.end=info.EmailFrom;break;}
					case "%To%":{d.end=info.EmailTo;break;}
					case "%Subject%":{d.end=info.Subject;break;}
					case "%Filename%":{d.end=info.Filename;break;}
					default : 
						while (tmp!=null)
						{
							if (tmp.field==d.end)
							{
								d.end=tmp.valor;
								break;
							}
							tmp=tmp.next;
						}
						tmp=Value;
						;break;
				}
				// %String% takes the start bound itself as the result, without cutting; a field
				// name cuts from that field's current value.
				switch(parsing)
				{
					case "%Message%":
					{
						str=ToolString.FormatComplexe(info.Message,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%Date%":
					{
						str=ToolString.FormatComplexe(info.Date,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%Time%":
					{
						str=ToolString.FormatComplexe(info.Time,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%From%":
					{
						str=ToolString.FormatComplexe(info.EmailFrom,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%To%":
					{
						str=ToolString.FormatComplexe(info.EmailTo,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%Subject%":
					{
						str=ToolString.FormatComplexe(info.Subject,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%Filename%":
					{
						str=ToolString.FormatComplexe(info.Filename,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);break;
					}
					case "%String%" :
					{
						str=d.start;
						break;
					}
					default : 
						while (tmp!=null)
						{
							if (tmp.field==parsing)
							{
								str=ToolString.FormatComplexe(tmp.valor,d.start,d.startoccurence,d.startinclude,d.end,d.endoccurence,d.endinclude);
								found=true;
								break;
							}
							tmp=tmp.next;
						}
						// An unknown source gives an empty result, reported in a message box only
						// when debug is set; found is then cleared for the next rule.
						if (!found)
						{
							if (debug)
								MessageBox.Show("The variable "+d.parsing+" is not authorized in file .ini");
							str="";
						}
						found=false;
						;break;
				}
				// Every field named champ receives the result, not just the first, after the
				// replace table and whitespace cleanup have run on it.
				tmp=Value;
				while (tmp!=null)
				{
					if (d.champ == tmp.field)
					{
						str=ReplaceTable.ModifyString(repl,str,"%Field%");
						str=ToolString.whitecaractersdelete(str);
						// File fields whose Folder exists get the join_file text appended instead,
						// whether or not the rule is marked to overwrite.
						if (tmp.type=="file" && Folder!="" && Directory.Exists(Folder)) 
							tmp.valor+=ToolString.join_file(str,Folder,Ext);
						else if (!equal)
						{
							// Appends with a single space separator: value "A" and result "B" give
							// "A B". An empty value takes "B" alone, and an empty result leaves
							// "A" unchanged.
							if (tmp.valor =="")
								tmp.valor+=str;
							else if (str!="")
								tmp.valor+=" "+str;
						}
						else
							tmp.valor=str;
					}
					tmp=tmp.next;
				}
				d=d.next;
				tmp=Value;
				equal=false;
				parsing="";
			}
		}
		/// <summary>
		/// Copies the file named by each non-empty file field from source to destination, skipping
		/// names not found under source.
		/// </summary>
		public void Copy_Files(string source, string destination)
		{
			FieldString tmp=Value;
			while (tmp!=null)
			{
				if ((tmp.type=="file") && (tmp.valor !="")) 
					if (File.Exists(source+"\\"+tmp.valor))
						ToolString.copy_file(tmp.valor,source,destination);
				tmp=tmp.next;
			}
		}
		/// <summary>
		/// Same as the two-argument overload, but uses the Folder setting as the source directory.
		/// </summary>
		public void Copy_Files(string destination)
		{
			FieldString tmp=Value;
			while (tmp!=null)
			{
				if ((tmp.type=="file") && (tmp.valor !="")) 
					if (File.Exists(Folder+"\\"+tmp.valor))
						ToolString.copy_file(tmp.valor,Folder,destination);
				tmp=tmp.next;
			}
		}
		
		/// <summary>
		/// Renders each field as name='value' followed by the separator str, including after the
		/// last field; int values are unquoted. A taille of 3 turns "abcdef" into 'abc'.
		/// </summary>
		public string ShowString(string str)
		{
			string result="";
			
			FieldString begin=Value;
			if (begin==null) return "";
			while(begin!=null)
			{
				result=result+begin.field+"=";
				switch(begin.type)
				{
					case "string" : {
						if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							result=result+"'" + begin.valor+ "'";
						else
							result=result+"'" + begin.valor.Substring(0,begin.taille)+ "'";
						break;
					}
					case "file" : {
						if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							result=result+"'" + begin.valor+ "'";
						else
							result=result+"'" + begin.valor.Substring(0,begin.taille)+ "'";
						break;
					}
					case "int" : {
							if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							result+=begin.valor;
						else
							result+=begin.valor.Substring(0,begin.taille);
						}
						break;
					default : break;
					}
				result+=str;
				begin=begin.next;
			}
			return result;
		}
				/// <summary>
		/// 	Add XML tag to the datas
		/// </summary>
		/// <returns>
		/// 	the string with XML tag
		/// </returns>
		public string ShowXmlString()
		{
			// Each value is cut to taille before SecurityElement.Escape runs, so an escape
			// sequence is never split. String and file values are also wrapped in double quotes
			// inside the element.
			string result="";
			FieldString begin=Value;
			if (begin==null) return "";
			while(begin!=null)
			{
				result=result+"<"+begin.field+">";
				switch(begin.type)
				{
					case "string" : {
						if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							result=result+"\"" + SecurityElement.Escape(begin.valor)+ "\"";
						else
							result=result+"\"" + SecurityElement.Escape(begin.valor.Substring(0,begin.taille))+ "\"";
						break;
					}
					case "file" : {
						if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							result=result+"\"" + SecurityElement.Escape(begin.valor)+ "\"";
						else
							result=result+"\"" + SecurityElement.Escape(begin.valor.Substring(0,begin.taille))+ "\"";
						break;
					}
					case "int" : {
							if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							result+=SecurityElement.Escape(begin.valor);
						else
							result+=SecurityElement.Escape(begin.valor.Substring(0,begin.taille));
						}
						break;
					default : break;
					}
				result+="</"+begin.field+">\n";
				begin=begin.next;
			}
			return result;
		}
		/// <summary>
		/// Doubles single quotes for use inside a quoted SQL literal: O'Brien becomes O''Brien.
		/// </summary>
		private static string sql_escape(string s)
		{
			return s.Replace("'","''");
		}
		/// <summary>
		/// Text that parses as a decimal in invariant culture is returned unchanged, so 12.5 or
		/// -3e2 go in as numbers. Anything else, such as 12,5, is emitted as a quoted, escaped
		/// string.
		/// </summary>
		private static string sql_number(string s)
		{
			decimal d;
			if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return s;
			return "'" + sql_escape(s) + "'";
		}
		/// <summary>
		/// A Command beginning with UPDATE yields UPDATE Table SET (columns) = (values) WHERE
		/// followed by the condition. A Command of exactly INSERT INTO, in any letter case, yields
		/// INSERT INTO Table(columns) VALUES (values). Returns an empty string when there are no
		/// fields or when an UPDATE has no condition words.
		/// </summary>
		public string QueryString()
		{
			string sql="";
			string querytype="";
			string tmp_command="";
			FieldString begin=Value;
			String[] command_split=null;
			if (begin==null) return "";
			
			/// Open the query is UPDATE
			if (Command.ToUpper().StartsWith("UPDATE"))
			{
				querytype="UPDATE";
				try
				{
					// The text after the six letters of UPDATE holds the WHERE terms: field names,
					// optionally prefixed with ~, and the words AND, OR, ( and ).
					tmp_command=ToolString.whitecaractersdelete(Command.Substring(6));
					command_split=tmp_command.Split((" ").ToCharArray());
				}
				catch
				{
					tmp_command="";
				}
				if (tmp_command=="")
					return "";
				sql=querytype+" "+Table+" SET (";
			}
			
			/// insert into query
			if (Command.ToUpper()=="INSERT INTO")
			{
				querytype="INSERT INTO";
				sql=querytype+" "+Table+"(";
			}
			// Int fields with an empty value are left out of the column list, and the value loop
			// below skips the same fields, so columns and values stay aligned. With fields a='x',
			// n='' (int) and b='5' (int), INSERT INTO T gives INSERT INTO T(a,b) VALUES ('x',5).
			while (begin!=null)
			{
				if ((begin.type == "int")&&(begin.valor==""))
					begin=begin.next;
				else
				{
					sql+=begin.field;
					begin=begin.next;
					if (begin!=null)
					sql+=",";
				}
			}
			// An empty int left last must not leave its comma behind.
			sql=sql.TrimEnd(',');
			if (querytype == "UPDATE")
				sql+=") = (";
			if (querytype == "INSERT INTO")
				sql+=") VALUES (";
			begin=Value;
			//To fill the query with the appropriate value
			while (begin!=null)
			{
				switch(begin.type)
				{
					case "string" : {
						if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							sql+="'" + sql_escape(begin.valor)+ "'";
						else
							sql+="'" + sql_escape(begin.valor.Substring(0,begin.taille))+ "'";
						break;
					}
					case "file" : {
						if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							sql+="'" + sql_escape(begin.valor)+ "'";
						else
							sql+="'" + sql_escape(begin.valor.Substring(0,begin.taille))+ "'";
						break;
					}
					case "int" : {
							if (begin.valor!="")
							if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
							sql+=sql_number(begin.valor);
						else
							sql+=sql_number(begin.valor.Substring(0,begin.taille));
							
						else
						{
							begin=begin.next;
							// Also skips the comma, matching the column left out above.
							continue;
						}
						
						}
						break;
					default : break;
					}
				begin=begin.next;
				if (begin!=null)
					sql+=",";
			}
			// Removes the comma left behind when the final field was a skipped empty int.
			sql=sql.TrimEnd(',');
			sql+=")";
			
			/// Continue to fill the query when UPDATE
			if (querytype=="UPDATE")
			{
				sql+=" WHERE ";
				// Empty tokens from repeated spaces are ignored, and connective words are copied
				// with spaces around them. For UPDATE id AND ~status, the condition reads id='7'
				// AND status<>'done', using the fields' current values.
				for(int k=0;k<command_split.Length;k++)
				{
					if (command_split[k]!="")
					{
					if ((command_split[k]!="OR") && (command_split[k]!="AND") && (command_split[k]!="(") && (command_split[k]!=")"))
					{
						
						begin=Value;
						// The "~" is taken off at the first field, so the symbol must outlive the loop.
						string symbol="=";
						while (begin!=null)
						{
							if (command_split[k].Substring(0,1)=="~")
							{
								command_split[k]=command_split[k].Substring(1);
								symbol="<>";
							}
							// A token that names no field adds nothing to the condition.
							if (begin.field==command_split[k])
							{
								switch(begin.type)
								{
									case "string" : {
										if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
											sql=sql+begin.field+symbol+"'" + sql_escape(begin.valor)+ "'";
										else
											sql=sql+begin.field+symbol+"'" + sql_escape(begin.valor.Substring(0,begin.taille))+ "'";
										break;
									}
									case "file" : {
										if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
											sql=sql+begin.field+symbol+"'" + sql_escape(begin.valor)+ "'";
										else
											sql=sql+begin.field+symbol+"'" + sql_escape(begin.valor.Substring(0,begin.taille))+ "'";
										break;
									}
									// An empty int value compares as IS NULL, or as IS NOT NULL
									// when the token had ~.
									case "int" : {
											if (begin.valor!="")
											if ((begin.taille==-1)|| (begin.valor.Length<=begin.taille))
											sql=sql+begin.field+symbol+sql_number(begin.valor);
										else
											sql=sql+begin.field+symbol+sql_number(begin.valor.Substring(0,begin.taille));
										else
											sql=sql+begin.field+(symbol=="="?" IS NULL":" IS NOT NULL");
										}
										break;
									default : break;
									}
								break;
							}
							begin=begin.next;
						}
					}
					else
						sql+=" "+command_split[k]+" ";
					}
				
				}
			}
			return sql;
		}
	}
}

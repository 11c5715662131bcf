/*
 * Builds and applies per-variable substitution lists read from a text file. The constructor skips
 * lines starting with "#", and on a line starting with "Modify" extracts a variable name such as
 * %Subject%; for a known name, insert consumes the following brace block and turns each
 * Replace(...)By(...) line into a ReplaceString node. Modify and ModifyString later pick the list
 * for a name and run its pairs over a value.
 */
using System;
using System.IO;
using System.Text;  
using TOOL_STRING;

namespace LANGUAGE_MODIFY
{
    public class ReplaceTable
    {
        public ReplaceString Subject;
        public ReplaceString EmailFrom;
        public ReplaceString EmailTo;
        public ReplaceString Message;
        public ReplaceString Field;

	public ReplaceTable() {
			Subject=null;
			EmailFrom=null;
			EmailTo=null;
			Message=null;
			Field=null;
	}

	public ReplaceTable(string filename)
        {
            	TextReader f = null;
            	string line = "" ;
            	Subject = null ;
            	EmailFrom = null ;
            	EmailTo = null ;
            	Message = null ;
            	Field = null ;

            // A missing file leaves every list null and logs nothing.
            if (System.IO.File.Exists(filename))
            {
				try {
			                                  
                    	f = new System.IO.StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read , FileShare.Read), Encoding.Default);
            		line = f.ReadLine() ;

           		while (line != null)
            		{
                		if (is_comment(line))
                    			line = f.ReadLine();
                		else
                		{
                    			if (is_modif(line))
                    			{
                        			String which_change ;

                        		// Names are matched exactly, case and percent signs included; an
                        		// unknown name skips insert, so its block lines are then read by
                        		// this loop and ignored, as none of them starts with Modify.
                        		if ((which_change=this.modif_extract(line)) != null)
                        		{
                            			switch (which_change) {
                         			   // A second Modify block for the same variable replaces the
                         			   // earlier list rather than extending it.
                         			   case "%Subject%"  : Subject = insert(f); break;
                        			   case "%From%"	: EmailFrom = insert(f); break;
                        			   case "%To%" 	: EmailTo = insert(f); break;
                       				   case "%Message%"	: Message = insert(f); break;
                        			   case "%Field%"	: Field = insert(f); break;
                            			}
                        		}
                    		}
                  		// insert has already consumed the block up to its closing brace, so this
                  		// read moves to the line after it.
                  		line = f.ReadLine();
                		}
			}
			}

			catch (System.Exception e) {
				string message ;
				// Any read or parse failure stops loading; lists filled before the failure are
				// kept.
				message = "Problem occurs with file : " + filename + "\n" + e.Message ;
				ToolString.EvLogPut(1,message,"HDC Connector","Application");
			}
			finally {
				// f is still null when the file could not be opened, so Close sits in its own
				// catch.
				try {
					f.Close();
				}
				catch {}
			}
            	}
        }

        public string modif_extract(string line)
        {
            // The second element of splitting the line on "Modify", passed through
            // whitecaractersdelete, becomes the name compared in the constructor's switch.
            string[] table = ToolString.Stringsplit (line, "Modify");
		
		return ToolString.whitecaractersdelete(table[1]) ;
        }

        public ReplaceString replace_by_extract(string line)
        {
	    // The line is split on the closing quote and parenthesis first; the first piece is then
	    // split on Replace(" for the search text and the second on By(" for the replacement, each
	    // taken at index 1.
	    string[] table =ToolString.Stringsplit (line, "\")");
            string[] begin = ToolString.Stringsplit (table[0], "Replace(\"");
            string[] end = ToolString.Stringsplit (table[1], "By(\"");

            ReplaceString m = new ReplaceString (begin[1], end[1]);
            return m;
        }
        public static string ModifyString (ReplaceTable r, string v, string type)
        {
            // Static counterpart of the instance Modify: same name mapping, and an unknown name or
            // missing list returns v unchanged.
            ReplaceString e ;

            switch (type) {
               case "%Subject%"  : e = r.Subject; break;
               case "%From%"  	: e = r.EmailFrom; break;
               case "%To%" 	: e = r.EmailTo; break;
               case "%Message%" 	: e = r.Message; break;
               case "%Field%" 	: e = r.Field; break;
 		default: e = null ; break;
            }

            while ( e != null)
            {
                v=v.Replace (e.replace, e.by);
                e = e.next;
            }
            return v;
        }

	public bool is_comment (string line)
	{
		line = ToolString.whitecaractersdelete(line) ;
		if (line.StartsWith("#")) 
			return true ; 
		return false ;
	}


	public bool is_modif(string line)
        {
		line = ToolString.whitecaractersdelete(line) ;
		  if (line.StartsWith("Modify")) 
		  	return true ;
		return false ;
        }

	public bool is_begin(string line)
        {
		line = ToolString.whitecaractersdelete(line) ;
		  if (line.StartsWith("{")) 
			return true ;
		return false ;
        }
	
	public bool is_replace_by(string line)
        {
		line = ToolString.whitecaractersdelete(line) ;
		  // Both markers must be present; a line inside a block that fails this test is skipped
		  // without logging.
		  if (line.StartsWith("Replace(\""))
			if (line.IndexOf("By(\"") != -1)
		  		return true ;
			else
				return false;
		return false ;
        }
	
	public bool is_end(string line)
        {
		line = ToolString.whitecaractersdelete(line) ;
		  if (line.StartsWith("}")) 
		  	return true ;
		return false ;
        }


	 /// <summary>
	 /// Expects f to sit just before the block: if the next line is not "{", nothing more is read
	 /// and null is returned, that line being consumed. Otherwise every line up to the first "}" is
	 /// read, and matching lines are appended in file order, the order Modify later applies them.
	 /// </summary>
	 public ReplaceString insert (TextReader f)
        {
            ReplaceString head=null ;
            string line ="";
	    try {
            line = f.ReadLine() ;
            if (is_begin(line))
            {
                line = f.ReadLine() ;
                while (!is_end(line))
                {
                    if (is_replace_by(line))
                        if (head == null)
                            head =  replace_by_extract(line) ;
                        else
                            head = ReplaceString.Concat(head, replace_by_extract(line)) ;
                    line = f.ReadLine() ;
                }
            }
	} catch (System.Exception e) {
		// An error mid-block is logged and the pairs read so far are still returned.
		string message ="problem occurs while replacing string\n" + e.Message ;
                ToolString.EvLogPut(1,message,"HDC Connector","Application");
	}
            return head ;
        }
        public void Show()
        {
            // Each list is printed under its own header in a fixed order; an empty one prints
            // "Empty List".
            System.Console.WriteLine("Table de modification de la variable %Subject% [Action: Avant Parsing] :");
            ReplaceString.ShowAll(this.Subject);
            System.Console.WriteLine("\nTable de modification de la variable %From% [Action: Avant Parsing] :");
            ReplaceString.ShowAll(this.EmailFrom);
            System.Console.WriteLine("\nTable de modification de la variable %To% [Action: Avant Parsing] :");
            ReplaceString.ShowAll(this.EmailTo);
            System.Console.WriteLine("\nTable de modification de la variable %Message% [Action: Avant Parsing] :");
            ReplaceString.ShowAll(this.Message);
            System.Console.WriteLine("\nTable de modification de la variable %Field% (pour tous les champs) [Action: Après Parsing] :");
            ReplaceString.ShowAll(this.Field );
        }
        /// <summary>
        /// Like ModifyString, a field with no block in the file returns valeur unchanged.
        /// </summary>
        public string Modify(string type , string valeur)
        {
            string which_change_result ;
            // Delegates to ReplaceString.Modify on the chosen list; an unrecognised type falls to
            // default and returns valeur untouched.
            switch (type) {
               case "%Subject%"  : which_change_result= this.Subject?.Modify(valeur) ?? valeur; break;
               case "%From%"  	: which_change_result = this.EmailFrom?.Modify(valeur) ?? valeur; break;
               case "%To%" 	: which_change_result = this.EmailTo?.Modify(valeur) ?? valeur; break;
               case "%Message%" 	: which_change_result = this.Message?.Modify(valeur) ?? valeur; break;
               case "%Field%" 	: which_change_result = this.Field?.Modify(valeur) ?? valeur; break;
              default : which_change_result = valeur ; break;
            }
	    return which_change_result ;
        }
    }
}

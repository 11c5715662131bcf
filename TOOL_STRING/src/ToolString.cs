/*
 * Static helpers for splitting and cutting strings, building date and time stamps, reading and
 * writing files, and scanning expression-like text. Stringsplit, a literal split, underlies the
 * substring tools, which rebuild or trim pieces from its result. The file helpers catch their own
 * exceptions and pass the message to EvLogPut, so callers get an empty string or no effect instead
 * of an exception. The scanners share one pattern: a single pass that tracks double-quoted text,
 * its backslash escapes, %-delimited spans and parenthesis depth, and acts only on characters
 * outside all three. No state is kept between calls.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace TOOL_STRING
{
  public class ToolString
  {

   /// <summary>
   /// Splits Message on every literal occurrence of chaine1; an empty separator yields a
   /// one-element array holding Message. Adjacent or trailing separators give empty pieces, so
   /// "a,,b," split on "," gives "a", "", "b", "".
   /// </summary>
   public static string[] Stringsplit(string Message, string chaine1)
    {

      // Escaping makes regex metacharacters such as "." or "|" match themselves.
      Regex maRegex = new Regex(Regex.Escape(chaine1));
      string[] chain = new string[1];
      if (chaine1 == "")
      {
        chain[0] = Message;
        return chain;
      }
      return maRegex.Split(Message);

    }

    /// <summary>
    /// Counts non-overlapping occurrences as pieces minus one: "a,b,c" with "," splits into three
    /// pieces, giving 2. No match or an empty separator gives 0.
    /// </summary>
    public static int OccurenceNumber(string Message, string chaine1)
    {
      string[] chain;
      chain = Stringsplit(Message, chaine1);
      if (chain.Length >= 2) return chain.Length - 1;
      return 0;
    }

    public static string whitecaractersdelete(string val)
    {
      return val.Trim();
    }

    /// <summary>
    /// Returns the text between the first chaine1 and the next chaine2, or "" when chaine1 is
    /// absent. Example: "key=val;x" with "=" and ";" gives "val". Because only the second piece is
    /// used, a second chaine1 also ends the result: "a=b=c;" gives "b".
    /// </summary>
    public static string FormatSimple(string Message, string chaine1, string chaine2)
    {
      string[] chain;
      chain = Stringsplit(Message, chaine1);
      if (chain.Length >= 2)
      {
        string[] chain1;
        // When chaine2 is absent or empty, the whole piece comes back.
        chain1 = Stringsplit(chain[1], chaine2);
        return chain1[0];
      }

      return "";
    }

    /// <summary>
    /// Keeps the text after the occur1-th chaine1, then cuts it before the occur2-th chaine2.
    /// include1 and include2 put the cut separator back at the start or end, and an empty separator
    /// skips its cut. Example: "a.b.c|d|e" with ".", 2 and "|", 1 splits on "." into "a", "b",
    /// "c|d|e" and rejoins from piece 2 to get "c|d|e". It then splits on "|" and keeps piece 0,
    /// giving "c".
    /// </summary>
    public static string FormatComplexe(string Message, string chaine1, int occur1, bool include1, string chaine2, int occur2, bool include2)
    {
     
      string[] chain, chain1;
      string Resultat = "";
      if ((chaine1 == "") && (chaine2 == "")) Resultat = Message;
      if ((chaine1 == "") && (chaine2 != ""))
      {
        chain1 = Stringsplit(Message, chaine2);
        // At least occur2 separators are needed; otherwise the message is returned whole. With
        // occur2 = 0 the loop adds nothing, so the result is "" or just chaine2.
        if (chain1.Length >= (occur2 + 1))
        {
          for (int j = 0; j < occur2; j++)
          {
            Resultat += chain1[j];
            // Separators go only between kept pieces, so the cut separator itself is dropped
            // unless include2 adds it back.
            if (j != (occur2 - 1)) Resultat += chaine2;
          }
          if (include2) Resultat += chaine2;
        }
        else Resultat = Message;
      }

      if ((chaine1 != "") && (chaine2 == ""))
      {
        chain = Stringsplit(Message, chaine1);
        // Fewer than occur1 separators makes the result "". Rejoining pieces from occur1 onward
        // restores any later chaine1 occurrences, and occur1 = 0 rebuilds Message.
        if (chain.Length >= (occur1 + 1))
        {
          for (int i = occur1; i < chain.Length; i++)
          {
            Resultat += chain[i];
            if (i != (chain.Length - 1)) Resultat += chaine1;
          }

          if (include1) Resultat = chaine1 + Resultat;
        }

        else Resultat = "";
      }

      if ((chaine1 != "") && (chaine2 != ""))
      {
        chain = Stringsplit(Message, chaine1);
        if (chain.Length >= (occur1 + 1))
        {
          for (int i = occur1; i < chain.Length; i++)
          {
            Resultat += chain[i];
            if (i != (chain.Length - 1)) Resultat += chaine1;
          }

          if (include1) Resultat = chaine1 + Resultat;

          // The chaine2 cut works on the text already trimmed by chaine1, including any prefix
          // added by include1. With too few chaine2 occurrences, that text is returned as is.
          chain1 = Stringsplit(Resultat, chaine2);
          if (chain1.Length >= (occur2 + 1))
          {
            Resultat = "";
            for (int j = 0; j < occur2; j++)
            {
              Resultat += chain1[j];
              if (j != (occur2 - 1)) Resultat += chaine2;
            }

            if (include2) Resultat += chaine2;
          }
        }
        else Resultat = "";
      }

      return Resultat;
    }

    /// <summary>
    /// Removes every literal occurrence of chaine2 from chaine1 by joining the split pieces with
    /// nothing; "a-b-c" minus "-" gives "abc".
    /// </summary>
    public static string suppression(string chaine1, string chaine2)
    {
      string[] chain;
      chain = Stringsplit(chaine1, chaine2);
      string chaine = "";
      for (int j = 0; j < chain.Length; j++) chaine += chain[j];
      return chaine;
    }

    /// <summary>
    /// Creates or overwrites the file with Latin-1 text. Failures to open, write or close are
    /// logged, not thrown.
    /// </summary>
    public static void write_file(string chemin, string str)
    {
      string mess = "";
      TextWriter tw = null;

      try
      {
        tw = new StreamWriter(chemin, false, Encoding.GetEncoding("ISO-8859-1"));
        tw.Write(str);
      }
      catch (Exception e)
      {
        mess = "The file " + chemin + " cannot be created :\n" + e.Message;
        EvLogPut(1, mess, "HDC Connector", "Application");
      }
      finally
      {
        try { tw.Close(); }
        catch (Exception e) { mess = "The file " + chemin + " " + e.Message; EvLogPut(1, mess, "HDC Connector", "Application"); }
      }
    }

    /// <summary>
    /// Appends str plus a line break in UTF-8, creating the file if needed. The write share lets
    /// other writers keep the file open. Open and write errors are logged; close errors are
    /// ignored.
    /// </summary>
    public static void write_append_file(string chemin, string str)
    {
      string mess = "";
      StreamWriter sw = null;

      try
      {
        sw = new StreamWriter(new FileStream(chemin, FileMode.Append, FileAccess.Write, FileShare.Write), System.Text.Encoding.UTF8);
        sw.WriteLine(str);
      }
      catch (Exception e)
      {
        mess = "The file " + chemin + " is not accessible:\n" + e.Message;
        EvLogPut(1, mess, "HDC Connector", "Application");
      }
      finally
      { try { sw.Close(); } catch { } }
    }

    /// <summary>
    /// Copies file between two folders, joining names with a backslash. A missing folder or source
    /// file makes it do nothing. File.Copy does not overwrite, so an existing target raises an
    /// exception, which is logged.
    /// </summary>
    public static void copy_file(string file, string sfold, string dfold)
    {
      string mess = "";

      try
      {
        if (Directory.Exists(sfold))
          if (Directory.Exists(dfold))
            if (File.Exists(sfold + "\\" + file)) File.Copy(sfold + "\\" + file, dfold + "\\" + file);
      }


      catch (Exception e)
      {
        mess = "The file " + sfold+"\\"+file + " cannot be copied to the folder "+ dfold+":\n" + e.Message;
        EvLogPut(1, mess, "HDC Connector", "Application");
      }

    }

    /// <summary>
    /// Removes a leading car, also when a single space, tab or newline comes before it; the first
    /// check compares only one character. Example: " ,x" with "," gives "x", but "  ,x" is returned
    /// unchanged.
    /// </summary>
    public static string debutsupp(string str, string car)
    {
      if (str != "")
      {
        string tmp = str.Substring(0, 1);
        if (tmp == car) return str.Substring(1);

        if (str.Length >= 2)
        {
          tmp = str.Substring(0, 2);
          if ((tmp == " " + car) || (tmp == "\t" + car) || (tmp == "\n" + car)) return str.Substring(2);
        }
      }
      return str;
    }

    /// <summary>
    /// Replaces every occurrence of match, or appends replace when there is none: "file.txt" with
    /// "txt" and "csv" gives "file.csv", while "file" gives "filecsv".
    /// </summary>
    public static string ModifyName(string name, string match, string replace)
    {
      int ind = name.IndexOf(match);
      string nameout = "";
      if (ind != -1) nameout = name.Replace(match, replace);
      else nameout = name + replace;
      return nameout;
    }

    /// <summary>
    /// Reorders a slash-separated date by token names. Each output token is looked up among the
    /// input tokens, and the date part at that index is copied. Example: parts d/m/y read as
    /// "JJ/MM/AAAA" and written as "AAAA/MM/JJ" give y/m/d. An output token with no input match
    /// adds nothing, not even its slash.
    /// </summary>
    public static string ConvertDate(string date, string fdin, string fdout)
    {
      string dateout = "";
      string[] fdinvect = fdin.Split('/');
      string[] datevect = date.Split('/');
      string[] fdoutvect = fdout.Split('/');
      for (int i = 0; i < fdoutvect.Length; i++)
        for (int j = 0; j < fdinvect.Length; j++)
        {
          if (fdinvect[j] == fdoutvect[i])
          {
            dateout += datevect[j];
            if (i < (fdoutvect.Length - 1)) dateout += "/";
            break;
          }
          else
          {
            if ((fdoutvect[i] == "AAAA") && (fdinvect[j] == "AA"))
            {
              // A two-digit year is taken in this century, as DisplayDate's "AA" gives it.
              dateout += "20" + datevect[j];
              if (i < (fdoutvect.Length - 1)) dateout += "/";
              break;
            }
            else
              if ((fdoutvect[i] == "AA") && (fdinvect[j] == "AAAA"))
              {
                // A four-digit year keeps only its last two digits.
                dateout += datevect[j].Substring(2);
                if (i < (fdoutvect.Length - 1)) dateout += "/";
                break;
              }
          }
        }

      return dateout;
    }

    public static string DisplayDate()
    {
      return DisplayDate("");
    }

    /// <summary>
    /// Builds today's date from the slash-separated tokens JJ, MM, AAAA and AA, padding day and
    /// month to two digits; other tokens add nothing. An empty type gives day/month/year, each
    /// padded, in that order.
    /// </summary>
    public static string DisplayDate(string type)
    {

      // The clock is read once, so day, month and year belong to the same instant.
      DateTime now = DateTime.Now;
      int day = now.Day;
      int month = now.Month;
      int year = now.Year;
      String strDate = "";

      if (type != "")
      {
        string[] tabform = type.Split('/');
        for (int k = 0; k < tabform.Length; k++)
          switch (tabform[k])
          {
            case "JJ":
              if (day < 10) strDate += "0" + day; else strDate += day; if (k < tabform.Length - 1) strDate += "/";
              break;
            case "MM":
              if (month < 10) strDate += "0" + month; else strDate += month; if (k < tabform.Length - 1) strDate += "/";
              break;
            case "AAAA":
              strDate += year; if (k < tabform.Length - 1) strDate += "/";
              break;
            case "AA":
              // Takes the digits after the first two of the year.
              strDate += ("" + year).Substring(2); if (k < tabform.Length - 1) strDate += "/";
              break;

          }
      }

      else
      {
        if (day < 10) strDate += "0" + day + "/"; else strDate += day + "/";
        if (month < 10) strDate += "0" + month + "/"; else strDate += month + "/";
        strDate += year;
      }

      return strDate;
    }

    /// <summary>
    /// Gives the current local time as 24-hour hours:minutes:seconds, each part padded to two
    /// digits, such as "09:05:07".
    /// </summary>
    public static string DisplayTime()
    {
      DateTime now = DateTime.Now;
      string strTime = "";
      int i;

      i = now.Hour;
      if (i < 10) strTime += "0" + i + ":"; else strTime += i + ":";
      i = now.Minute;
      if (i < 10) strTime += "0" + i + ":"; else strTime += i + ":";
      i = now.Second;
      if (i < 10) strTime += "0" + i; else strTime += i;

      return strTime;
    }

    /// <summary>
    /// Wraps txt in a minimal HTML page inside a PRE block, so its line breaks and spacing show as
    /// written.
    /// </summary>
    public static string htmlfile(string txt)
    {
      return "<HTML>\n<BODY>\n<PRE>" + txt + "</PRE>\n</BODY>\n</HTML>";
    }


    /// <summary>
    /// Gives today as eight digits: the year, then the month and day, each padded to two digits.
    /// </summary>
    public static string FileDate()
    {
      DateTime now = DateTime.Now;
      int i;
      String res = "";

      res += now.Year;
      i = now.Month;
      if (i < 10) res += "0" + i; else res += i;
      i = now.Day;
      if (i < 10)  res += "0" + i; else res += i;

      return res;
    }

    /// <summary>
    /// Gives the current time as nine digits: hours, minutes and seconds padded to two, then
    /// milliseconds padded to three. For example, 9:05:07 with 42 ms gives "090507042".
    /// </summary>
    public static string FileTime()
    {

      DateTime now = DateTime.Now;
      string res = ""; int i;
      i = now.Hour;
      if (i < 10) res += "0" + i; else res += i;
      i = now.Minute;
      if (i < 10) res += "0" + i; else res += i;
      i = now.Second;
      if (i < 10) res += "0" + i; else res += i;
      i = now.Millisecond;
      // Milliseconds run from 0 to 999, so 7 becomes "007" and 42 becomes "042".
      if (i < 10) res += "00" + i; else if (i < 100) res += "0" + i; else res += i;


      return res;
    }


    /// <summary>
    /// Writes Txt to a new file in fold, named "f" plus the date and time stamps plus ext, and
    /// returns that bare name. No dot is added before ext. If fold does not exist, nothing is
    /// written and "" comes back.
    /// </summary>
    public static string join_file(string Txt, string fold, string ext)
    {
      string name = "";
      if (Directory.Exists(fold))
      {
        name = "f" + FileDate() + FileTime() + ext;
        write_file(fold + "\\" + name, Txt);
      }
      return name;
    }

    //Method that read a file and put 
    //the content in a string
    //chemin = Path
    public static string read_file(string chemin)
    {
      // Returns the whole file as text decoded with the system default encoding, or "" when the
      // file is missing or unreadable; both cases are logged. Other readers may share the file,
      // but writers may not.
      string mess = "";
      string chaine = "";
      TextReader tr = null;

      if (File.Exists(chemin))
      {
        try
        {
          tr = new StreamReader(new FileStream(chemin, FileMode.Open, FileAccess.Read, FileShare.Read), System.Text.Encoding.Default);
          chaine = tr.ReadToEnd();
        }
        catch (Exception e)
        {
          mess = "The file " + chemin + "cannot be readable:\n" + e.Message;
          EvLogPut(1, mess, "HDC Connector", "Application");
        }
        finally
        {
          try { tr.Close(); }
          catch (Exception e) { mess = "The file " + chemin + "\n" + e.Message; EvLogPut(1, mess, "HDC Connector", "Application"); }
        }

      }
      else
      {
        mess = "The file " + chemin + "does not exists";
        EvLogPut(1, mess, "HDC Connector", "Application");
      }
      return chaine;
    }

    // remplissage des caracteres spéciaux

    public static string specialcaractere(string str)
    {
      // Turns two-character escape sequences written in text, such as a backslash followed by n,
      // into the control characters they name. Each Replace runs on the output of the one before,
      // from left to right.
      return str.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\r", "\r").Replace("\\\"", "\"").Replace("\\'", "'").Replace("\\v", "\v").Replace("\\f", "\f").Replace("\\0", "\0").Replace("\\b", "\b").Replace("\\a", "\a");

    }

    /// <summary>
    /// Returns the index of the first ")" that closes a parenthesis opened before str begins, or
    /// -1. Pairs opened inside str are counted and matched first, and brackets inside double quotes
    /// or between % signs are ignored. Example: "a(b)c)d" gives 5, since the ")" at 3 closes the
    /// "(" at 1.
    /// </summary>
    public static int position_parenthese_fermante(string str)
    {
      string memostr = ""; string sustr = "";
      int memoparenthese = 0;
      bool chaininterdite = false; bool startchaine = false;
      int result = -1;
      for (int i = 0; i < str.Length; i++)
      {
        memostr = str.Substring(i, 1);
        switch (memostr)
        {
          case "(":
            if ((!chaininterdite) && (!startchaine)) memoparenthese++; break;
          case ")":
            if ((!chaininterdite) && (!startchaine))
            {
              if (memoparenthese == 0)
              {
                return i;
              }
              else memoparenthese--;
            }
            break;

          case "\\":
            // A backslash as the last character of str has no character after it.
            sustr = str.Substring(i, Math.Min(2, str.Length - i));
            // Skipping the escape's second character keeps an escaped quote from ending the
            // literal.
            if ((startchaine) && ((sustr == "\\r") || (sustr == "\\t") || (sustr == "\\n") || (sustr == "\\\"")))
              i++;
            break;

          case "\"":
            if (startchaine) startchaine = false;
            else startchaine = true;
            break;

          case "%":
            // % toggles its span only outside quotes, so a % inside a literal is plain text.
            if (!startchaine) if (chaininterdite) chaininterdite = false; else chaininterdite = true;
            break;
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the index of the last "&amp;" at depth zero outside quotes and % spans, or -1.
    /// Example: "a&amp;(b&amp;c)&amp;d" gives 7. The "&amp;" at 4 is inside parentheses, and the
    /// match at 1 is replaced by the later one.
    /// </summary>
    public static int position_connecteur(string str)
    {
      string memostr = ""; string sustr = "";
      int memoparenthese = 0;
      bool chaininterdite = false; bool startchaine = false;
      int result = -1;
      for (int i = 0; i < str.Length; i++)
      {
        memostr = str.Substring(i, 1);
        switch (memostr)
        {
          case "(":
            if ((!chaininterdite) && (!startchaine)) memoparenthese++; break;
          case ")":
            if ((!chaininterdite) && (!startchaine)) memoparenthese--;
            break;

          case "\\":
            sustr = str.Substring(i, Math.Min(2, str.Length - i));
            if ((startchaine) && ((sustr == "\\r") || (sustr == "\\t") || (sustr == "\\n") || (sustr == "\\\"")))
              i++;
            break;

          case "\"":
            if (startchaine) startchaine = false;
            else startchaine = true;
            break;

          case "%":
            if (!startchaine) if (chaininterdite) chaininterdite = false; else chaininterdite = true;
            break;

          case "&":
            if ((!chaininterdite) && (!startchaine))
            {
              if (memoparenthese == 0)
              {
                // This break leaves only the switch, so scanning goes on and a later match
                // replaces the result.
                result = i;
                break;
              }
            }
            break;
        }
      }
      return result;
    }

    /// <summary>
    /// Removes spaces and tabs outside double-quoted literals and keeps everything else, so a = "b
    /// c" becomes a="b c". Other whitespace such as newlines is kept, and % spans do not protect
    /// spaces.
    /// </summary>
    public static string supprime_blanc_condition(string str)
    {
      string memostr = "";
      bool chaininterdite = false; bool startchaine = false;
      string result = "";
      string sustr = "";
      for (int i = 0; i < str.Length; i++)
      {
        memostr = str.Substring(i, 1);
        switch (memostr)
        {
          case " ":
            if (startchaine) result += memostr;
            break;
          case "\t":
            if (startchaine) result += memostr;
            break;

          case "\\":
            sustr = str.Substring(i, Math.Min(2, str.Length - i));
            // Inside quotes an escape such as \n is kept whole, so its quote does not end the literal.
            if ((startchaine) && ((sustr == "\\r") || (sustr == "\\t") || (sustr == "\\n") || (sustr == "\\\"")))
            { result += sustr; i++; }
            else result += memostr;
            break;

          case "\"":
            if (startchaine) startchaine = false;
            else startchaine = true;
            result += memostr;
            break;

          case "%":
            if (chaininterdite) chaininterdite = false; else chaininterdite = true;
            result += memostr;
            break;

          default:
            result += memostr;
            break;

        }
      }
      return result;
    }

    /// <summary>
    /// Returns the start of the last occurrence of match whose first character is at depth zero and
    /// outside quotes and % spans, or -1; an empty match gives -1. Only characters that reach the
    /// default branch can start a match, so a match beginning with a quote, backslash, % or
    /// parenthesis is never found. Example: "a|(b|c)|d" with "|" gives 7.
    /// </summary>
    public static int find_position_string(string str, string match)
    {
      string memostr = "";
      bool chaininterdite = false; bool startchaine = false;
      int memoparenthese = 0;
      string sustr = "";
      string firstchar = "";
      int result = -1;

      if (match != "") firstchar = match.Substring(0, 1);
      else return result;

      for (int i = 0; i < str.Length; i++)
      {
        memostr = str.Substring(i, 1);
        switch (memostr)
        {
          case "\"":
            if (startchaine) startchaine = false;
            else startchaine = true;
            break;
          case "\\":
            sustr = str.Substring(i, Math.Min(2, str.Length - i));
            if ((startchaine) && ((sustr == "\\r") || (sustr == "\\t") || (sustr == "\\n") || (sustr == "\\\"")))
              i++;
            break;

          case "%":
            if (!startchaine) if (chaininterdite) chaininterdite = false; else chaininterdite = true;
            break;

          case "(":
            if ((!chaininterdite) && (!startchaine)) memoparenthese++;
            break;
          case ")":
            if ((!chaininterdite) && (!startchaine)) memoparenthese--;
            break;

          default:
            if ((!chaininterdite) && (!startchaine))
              if ((firstchar == memostr) && (memoparenthese == 0))
              {
                // The length check stops Substring from reading past the end when match would
                // overrun str.
                if ((i + match.Length <= str.Length) && (match == str.Substring(i, match.Length)))
                  result = i;
              }
            break;

        }
      }
      if (result == str.Length) result = -1;
      return result;
    }

    /// <summary>
    /// Writes str to the named event log under source, registering the source first if it does not
    /// exist. num 0 gives an information entry, 1 an error and 3 a warning; any other number writes
    /// nothing. Every exception is swallowed, so logging never breaks the caller.
    /// </summary>
    public static void EvLogPut(int num, string str, string source, string eventlog)
    {
      EventLog hEventLog = null;

      try
      {
        hEventLog = new EventLog();
        if (!EventLog.SourceExists(source)) EventLog.CreateEventSource(source, eventlog);
        hEventLog.Source = source;

        switch (num)
        {
          case 0:
            hEventLog.WriteEntry(str, EventLogEntryType.Information);
            break;
          case 1:
            hEventLog.WriteEntry(str, EventLogEntryType.Error);
            break;
          case 3:
            hEventLog.WriteEntry(str, EventLogEntryType.Warning);
            break;
        }
      }
      catch { }
      finally
      { try { hEventLog.Close(); } catch { } }
    }
  }
}

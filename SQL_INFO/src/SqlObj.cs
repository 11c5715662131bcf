/*
 * Reads a line-based KEY=value configuration file into public fields that describe a SQL Server
 * connection. It builds an ODBC connection string from those fields and checks whether enough of
 * them are set to connect. The constructor is the only code that fills the fields;
 * ConnexionString, validity, Chaine and Show only read them. SQLSend is static and does not use
 * the fields, so a string from ConnexionString can be passed to it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.Odbc ;

using TOOL_STRING ;


namespace SQL_INFO
{
	/// <summary>
	/// charge le fichier de conf de SQL et cree les
	/// var correspondantes
	/// </summary>
	public class SqlObj
	{
        ~SqlObj()
        {
        }
        public string Ip;
        public string User;
        public string Password;
        public string Dsn;
        public string DataBase;
        public string ShareFolder;
        public bool   Sspi;
        /// <summary>
        /// Every field starts as "" rather than null, so a missing file or an absent key leaves
        /// values that validity and ConnexionString can compare against "".
        /// </summary>
        public SqlObj(string chemin)
        {
            this.Ip= "";
            this.User= "";
            this.Password= "" ;
            this.Dsn= "";
            this.DataBase = "";
            this.ShareFolder= "";
            this.Sspi = false;
            string ligne;
            string[] Values;
            string s = "";
            string[] buff = null;


            if (System.IO.File.Exists(chemin)) 
            {

                buff= ToolString.Stringsplit(ToolString.read_file(chemin),"\r\n");
               #region traite champ 
                if(buff!=null)
                {
                    for(int i=0;i<buff.Length;i++) 
                    {
                        ligne= buff[i] ;
                        // Empty lines are skipped here because Substring(0,1) would throw on a
                        // zero-length string.
                        if(ligne=="") continue ;
                        if(ligne.Substring(0,1) !="#" ) 
                        {
                            // Any line that begins with SSPI turns on integrated security,
                            // whatever follows it, so "SSPI=no" also sets Sspi to true.
                            if (ligne.StartsWith("SSPI"))
                            {
                                this.Sspi = true;
                            }
                            else
                            {
                                // The limit of 2 keeps later '=' characters in the value, so
                                // "PASSWORD=a=b" gives the key "PASSWORD" and the value "a=b".
                                Values = ligne.Split(new char[] {'='}, 2);
 
                    // Keys match exactly and are case-sensitive, so "SERVER = x" yields the key
                    // "SERVER " and goes to the default branch.
                    switch(Values[0]) 
                    {
                        case "SERVER" :
                            this.Ip =Values[1] ; 
                            break;
                        case "USER" :
                            this.User =Values[1] ; 
                            break;
                        case "PASSWORD" :
                            this.Password =Values[1] ; 
                            break;
                        case "DSN" :
                            this.Dsn =Values[1] ; 
                            break;
                        case "DATABASE" :
                            this.DataBase =Values[1] ; 
                            break;
                        case "SHAREFOLDER" :
                            this.ShareFolder=Values[1] ; 
                            break;
                        default :
                            // An unknown key shows a dialog, and parsing then continues with the
                            // next line.
                            MessageBox.Show("fichier : "+chemin+" : Le champs "+Values[0] + " n'éxiste pas");
                            break;
                        
                                } // switch 
                            } // if sspi
                        } // si 
                    } // for
                }

                #endregion
            }

            else
            {
                // A missing file throws no exception: the fields stay empty and an event log entry
                // is written instead.
                s = "SQL-Action : The file \""+ chemin + "\" does not exist";

                ToolString.EvLogPut(1 ,s,"PELTATIA Connector","Application");

            }


        }  // constructeur

        public void Show()
        {
            MessageBox.Show(this.Chaine(),"SQL Information");
        }

        public string Chaine()
        {
            string s  ="SQL Server : " + this.Ip + 
                "\nUser : " + this.User +
                "\nPassword : " + this.Password +
                "\nSSPI : "  + this.Sspi +
                "\nDataBase : " + this.DataBase +
                "\nDSN : " + this.Dsn +
                "\nShareFolder : " + this.ShareFolder  ;

            return s;
        }


        /// <summary>
        /// Empty arguments return without doing anything, and execution errors are written to
        /// standard error rather than passed to the caller.
        /// </summary>
        public static void SQLSend(string connexion,string query)
        {
            if (connexion=="" || query=="") 
            {
                return ;

            }

            OdbcConnection conn = null;
            OdbcCommand cmd = null;

            try 
            {
                conn = new OdbcConnection(connexion);
                cmd = new OdbcCommand(query);
                cmd.Connection = conn;


                // open the connection
                conn.Open();

                cmd.ExecuteNonQuery() ;

                }

                catch (Exception ex)
                {

                    Console.Error.WriteLine(ex.Message);

                }	
                finally
                {
                    // Closing is wrapped in its own try, so any failure while closing is also
                    // swallowed.
                    try 
                    {	cmd.Connection.Close();		} 
                    catch (Exception)
                    {}
                }

        }


        public string ConnexionString()
        {

            string ConnectionString;
            // A DSN takes precedence: when it is set, Ip, User, Password and Sspi are ignored and
            // a trusted connection is requested.
            if (this.Dsn=="") 
            {
                if (this.Sspi) ConnectionString = "DRIVER={SQL Server};SERVER=" + this.Ip+ ";Integrated Security=SSPI;DATABASE=" + this.DataBase;
                else ConnectionString = "DRIVER={SQL Server};SERVER=" + this.Ip+ ";UID="+ this.User + ";PWD=" + this.Password +
                          ";DATABASE=" + this.DataBase;
            }


            else
            {
                ConnectionString = "DSN=" + this.Dsn +";DATABASE=" +  this.DataBase +";Trusted_Connection=yes";
            }

            return ConnectionString;
        }

        /// <summary>
        /// Returns true when one of three field sets is complete: DSN and database, server with
        /// user, password and database, or server with SSPI and database.
        /// </summary>
        public bool validity()
        {
            if (this.Dsn!="" && this.DataBase!="")  return true ;
            if (this.Ip!="" && this.User!="" && this.Password!="" && this.DataBase!="")  return true ;
            if (this.Ip!="" && this.Sspi == true && this.DataBase!="")  return true ;
            return false;
        }

	} // class
} // namespace

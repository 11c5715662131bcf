/*
 * Parses one rule line of the form If <condition> Then <targets> and evaluates the condition while
 * the rule is built, storing the boolean in condition. Conditions follow a prefix-driven recursive
 * grammar: parentheses, Not, Or, And, string tests on a value, and True and False. The Event
 * variant also supports the Ping, Tcp and Udp reachability checks. The ArgumentInfo variant
 * extracts only an Event name, while the Event variant extracts the Open, Table and Action
 * targets. Rules are chained through next by Concat and displayed by ShowAll.
 */
using System;
using System.Net;
using System.Windows.Forms;
using PROT_ICMP;
using Port_Connect;
using ARGUMENTS;
using TOOL_STRING;
using INFO_EVENTS;

namespace LANGUAGE_PARSER
{
	public class Filtering
	{
		/// <summary>
		/// Result of the rule's condition, computed once in the constructor; false when the line
		/// does not start with If.
		/// </summary>
		public bool condition;
		public string File;
		public string table;
		public Action action;
		public string evt;
		public Filtering next;
		/// <summary>
		/// Default rule used by Filter when its file yields nothing: the condition is true and
		/// there are no targets.
		/// </summary>
		public Filtering()
		{
			condition=true;
			table="";action=null;File="";evt="";
			next=null;
		}
		public Filtering(ArgumentInfo info,string line,string Texte)
		{
			File="";table="";action=null;condition=false;evt="";
			next=null;
			int position;
			string chaine1="";string chaine2="";
			line=ToolString.whitecaractersdelete(line);
			if(info.Debug==true)
				MessageBox.Show(line);
			// The condition is the text between the two-character "If" and "Then", and the target
			// search then runs only on what follows Then. Without Then, condition stays false and
			// the whole line is searched for Event(.
			if(line.StartsWith("If"))
			{
				position=ToolString.find_position_string(line,"Then");
				if(position>-1)
				{
					chaine2=line.Substring(2,position-2);
					condition=Valorisation(info,ToolString.supprime_blanc_condition(chaine2),Texte);
					line=line.Substring((position+4));
				}
				position=ToolString.find_position_string(line,"Event(");
				if(position>-1)
				{
					chaine1=line.Substring(position+6);
					position=ToolString.position_parenthese_fermante(chaine1);
					// Drops the first and last characters inside the parentheses, normally the
					// quotes, so Event("alert") gives alert.
					if(position>-1)
						evt=chaine1.Substring(1,position-2);
				}
			}
			else
				condition=false;
		}
		public Filtering(Event info,string line,bool debug)
		{
			File="";table="";action=null;condition=false;evt="";
			next=null;
			int position;
			string chaine1="";string chaine2="";
			line=ToolString.whitecaractersdelete(line);
			if(debug==true)
				MessageBox.Show(line);
			if(line.StartsWith("If"))
			{
				position=ToolString.find_position_string(line,"Then");
				if(position>-1)
				{
					chaine2=line.Substring(2,position-2);
					condition=Valorisation(info,ToolString.supprime_blanc_condition(chaine2),debug);
					line=line.Substring((position+4));
				}
						// Open, Table and Action are each looked up on their own, so a rule can
						// carry any combination of them.
						position=ToolString.find_position_string(line,"Open(");
						if(position>-1)
						{
							chaine1=line.Substring(position+5);
							position=ToolString.position_parenthese_fermante(chaine1);
							if(position>-1)
								File=chaine1.Substring(1,position-2);
						}
						position=ToolString.find_position_string(line,"Table(");
						if(position>-1)
						{
							chaine1=line.Substring(position+6);
							position=ToolString.position_parenthese_fermante(chaine1);
							if(position>-1)
								table=chaine1.Substring(1,position-2);
						}
						position=ToolString.find_position_string(line,"Action(");
						if(position>-1)
						{
							chaine1=line.Substring(position+7);
							position=ToolString.position_parenthese_fermante(chaine1);
							if(position>-1)
								action=new Action(chaine1.Substring(1,position-2));
						}
			}
			else
				condition=false;
		}
		public void Add(Filtering d)
		{
			next=d;
		}
		/// <summary>
		/// Same tail append as DelimiterString.Concat: walks to the last node, links d and returns
		/// the head, or returns d when the list is empty.
		/// </summary>
		public static Filtering Concat(Filtering begin, Filtering d)
		{
			Filtering tmp=begin;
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
		/// <summary>
		/// Evaluates a condition by its leading keyword and recurses into sub-conditions; any
		/// unrecognised text evaluates to false. Prefixes are tested with StartsWith, so "True" or
		/// "False" followed by other text still matches.
		/// </summary>
		public bool Valorisation(ArgumentInfo info,string stringcondition,string Texte)
		{
			string chaine="";string[] s;
			bool condition1; bool condition2;
			int position=0;string chaine1="";string chaine2="";
			if(stringcondition.StartsWith("("))
			{
				// position is measured from just after the opening parenthesis, so it also serves
				// as the length of the inner text taken by Substring.
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(1));
				if(position>-1)
					chaine=stringcondition.Substring(1,position);
				else
					return false;
				if(info.Debug==true)
					MessageBox.Show("() :\n"+chaine);
				return Valorisation(info,chaine,Texte);
			}
			else if(stringcondition.StartsWith("Not("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(4));
				chaine=stringcondition.Substring(4,position);
				if(info.Debug==true)
					MessageBox.Show(chaine);
				return (!Valorisation(info,chaine,Texte));
			}
			else if(stringcondition.StartsWith("Or("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(3));
				chaine=stringcondition.Substring(3,position);
				// position_connecteur splits the two operands of Or/And at the "&" between them.
				position=ToolString.position_connecteur(chaine);
				chaine1=chaine.Substring(0,position);
				chaine2=chaine.Substring(position+1);
				if(info.Debug==true)
					MessageBox.Show("OR :\n1 :"+chaine1+"\n2 :"+chaine2);
				// Both operands are evaluated before they are combined, so neither Or nor And
				// short-circuits.
				condition1=Valorisation(info,chaine1,Texte);
				condition2=Valorisation(info,chaine2,Texte);
				return (condition1 || condition2);
			}
			else if(stringcondition.StartsWith("And("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(4));
				chaine=stringcondition.Substring(4,position);
				position=ToolString.position_connecteur(chaine);
				chaine1=chaine.Substring(0,position);
				chaine2=chaine.Substring(position+1);
				if(info.Debug==true)
					MessageBox.Show("AND :\n1 :"+chaine1+"\n2 :"+chaine2);
				condition1=Valorisation(info,chaine1,Texte);
				condition2=Valorisation(info,chaine2,Texte);
				return (condition1 && condition2);
			}
			else if(stringcondition.StartsWith("BeginsWith("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(11));
				chaine=stringcondition.Substring(11,position);
				// Splitting with a limit of two keeps commas inside the literal, e.g.
				// Contains(%Message%,"a,b") gives %Message% and "a,b".
				s=chaine.Split(",".ToCharArray(),2);
				// %Message% selects the text passed to the constructor, and any other first
				// argument is resolved through info.Valorisation.
				if(ToolString.whitecaractersdelete(s[0])=="%Message%")
					chaine=Texte;
				else
					chaine=info.Valorisation(s[0]);
				// The literal's first and last characters, normally its quotes, are dropped before
				// the comparison.
				return chaine.StartsWith(s[1].Substring(1,s[1].Length-2));
			}
			else if(stringcondition.StartsWith("EndsWith("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(9));
				chaine=stringcondition.Substring(9,position);
				s=chaine.Split(",".ToCharArray(),2);
				if(ToolString.whitecaractersdelete(s[0])=="%Message%")
					chaine=Texte;
				else
					chaine=info.Valorisation(s[0]);
				return chaine.EndsWith(s[1].Substring(1,s[1].Length-2));
			}
			else if(stringcondition.StartsWith("True"))
			{
				return true;
			}
			else if(stringcondition.StartsWith("False"))
			{
				return false;
			}
			else if(stringcondition.StartsWith("Contains("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(9));
				chaine=stringcondition.Substring(9,position);
				s=chaine.Split(",".ToCharArray(),2);
				if(ToolString.whitecaractersdelete(s[0])=="%Message%")
					chaine=Texte;
				else
					chaine=info.Valorisation(s[0]);
				if(chaine.IndexOf((s[1].Substring(1,s[1].Length-2)))!=-1)
					return true;
				else return false;
			}
			else
				return false;
		}
		/// <summary>
		/// Same grammar as the overload above, except that each string test resolves its first
		/// argument through info.Valorisation, with no %Message% case, and the Ping, Tcp and Udp
		/// network checks are added. Both operands of Or and And are still evaluated.
		/// </summary>
		public bool Valorisation(Event info,string stringcondition,bool debug)
		{
			string chaine="";string[] s;
			bool condition1; bool condition2;
			int position=0;string chaine1="";string chaine2="";
			int nb;int timeout; int port;
			if(stringcondition.StartsWith("("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(1));
				if(position>-1)
					chaine=stringcondition.Substring(1,position);
				else
					return false;
				if(debug==true)
					MessageBox.Show("() :\n"+chaine);
				return Valorisation(info,chaine,debug);
			}
			else if(stringcondition.StartsWith("Not("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(4));
				chaine=stringcondition.Substring(4,position);
				if(debug==true)
					MessageBox.Show(chaine);
				return (!Valorisation(info,chaine,debug));
			}
			else if(stringcondition.StartsWith("Or("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(3));
				chaine=stringcondition.Substring(3,position);
				position=ToolString.position_connecteur(chaine);
				chaine1=chaine.Substring(0,position);
				chaine2=chaine.Substring(position+1);
				if(debug==true)
					MessageBox.Show("OR :\n1 :"+chaine1+"\n2 :"+chaine2);
				condition1=Valorisation(info,chaine1,debug);
				condition2=Valorisation(info,chaine2,debug);
				return (condition1 || condition2);
			}
			else if(stringcondition.StartsWith("And("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(4));
				chaine=stringcondition.Substring(4,position);
				position=ToolString.position_connecteur(chaine);
				chaine1=chaine.Substring(0,position);
				chaine2=chaine.Substring(position+1);
				if(debug==true)
					MessageBox.Show("AND :\n1 :"+chaine1+"\n2 :"+chaine2);
				condition1=Valorisation(info,chaine1,debug);
				condition2=Valorisation(info,chaine2,debug);
				return (condition1 && condition2);
			}
			else if(stringcondition.StartsWith("BeginsWith("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(11));
				chaine=stringcondition.Substring(11,position);
				s=chaine.Split(",".ToCharArray(),2);
				chaine=info.Valorisation(s[0]);
				return chaine.StartsWith(s[1].Substring(1,s[1].Length-2));
			}
			else if(stringcondition.StartsWith("EndsWith("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(9));
				chaine=stringcondition.Substring(9,position);
				s=chaine.Split(",".ToCharArray(),2);
				chaine=info.Valorisation(s[0]);
				return chaine.EndsWith(s[1].Substring(1,s[1].Length-2));
			}
			else if(stringcondition.StartsWith("True"))
			{
				return true;
			}
			else if(stringcondition.StartsWith("False"))
			{
				return false;
			}
			else if(stringcondition.StartsWith("Contains("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(9));
				chaine=stringcondition.Substring(9,position);
				s=chaine.Split(",".ToCharArray(),2);
				chaine=info.Valorisation(s[0]);
				if(chaine.IndexOf((s[1].Substring(1,s[1].Length-2)))!=-1)
					return true;
				else return false;
			}
			else if(stringcondition.StartsWith("Ping("))
			{
				// Defaults of five attempts with a 5000 ms timeout, kept whenever the extra
				// arguments are absent, malformed or ambiguous.
				nb=5;timeout=5000;
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(5));
				chaine=stringcondition.Substring(5,position);
				if(chaine.IndexOf(",")>-1)
				{
					try
					{
						s=chaine.Split(",".ToCharArray());
						if(s[0]=="")
							return false;
						else 
							chaine=s[0];
						switch(s.Length)
						{
							// A single extra argument ending in ms is a timeout in milliseconds,
							// one ending in s is in seconds (3s gives 3000), and anything else is
							// the attempt count.
							case 2:
								if(s[1].EndsWith("ms"))
									timeout=Convert.ToInt32(s[1].Substring(0,s[1].Length-2));
								else if(s[1].Substring(s[1].Length-1)=="s")
									timeout=Convert.ToInt32(s[1].Substring(0,s[1].Length-1))*1000;
								else
									nb=Convert.ToInt32(s[1]);
								break;
							case 3:
								// With two extra arguments exactly one must end in s, so one is a
								// timeout and the other a count: Ping(host,3,2s) gives three
								// attempts of 2000 ms, while Ping(host,2s,500ms) falls back to the
								// defaults.
								if(((s[1].Substring(s[1].Length-1)=="s")&&(s[2].Substring(s[2].Length-1)!="s")) ||
									(s[1].Substring(s[1].Length-1)!="s")&&(s[2].Substring(s[2].Length-1)=="s"))
								{
									if(s[1].EndsWith("ms"))
										timeout=Convert.ToInt32(s[1].Substring(0,s[1].Length-2));
									else if(s[1].Substring(s[1].Length-1)=="s")
										timeout=Convert.ToInt32(s[1].Substring(0,s[1].Length-1))*1000;
									else
										nb=Convert.ToInt32(s[1]);
									if(s[2].EndsWith("ms"))
										timeout=Convert.ToInt32(s[2].Substring(0,s[2].Length-2));
									else if(s[2].Substring(s[2].Length-1)=="s")
										timeout=Convert.ToInt32(s[2].Substring(0,s[2].Length-1))*1000;
									else
										nb=Convert.ToInt32(s[2]);
								}
								else
								{
									nb=5;timeout=5000;
								}	
								break;
							default:
								nb=5;timeout=5000;
								break;
						}
					}
					catch
					{
						// Any conversion failure restores both defaults instead of failing the
						// condition.
						nb=5;timeout=5000;
					}
				}
				else
				{
					nb=5;timeout=5000;
				}
				// Quotes around the host are removed, then %From%, %To% and %Subject% are replaced
				// by event values; any other text is used directly as the host.
				if(chaine.Substring(0,1)=="\""&&chaine.Substring(chaine.Length-1)=="\"")
					chaine=chaine.Substring(1,chaine.Length-2);
				switch(chaine)
				{
					case "%From%":
						chaine=info.Valorisation(chaine);
						break;
					case "%To%":
						chaine=info.Valorisation(chaine);
						break;
					case "%Subject%":
						chaine=info.Valorisation(chaine);
						break;
				}
				return testping(chaine,nb,timeout);
			}
			else if(stringcondition.StartsWith("Tcp("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(4));
				chaine=stringcondition.Substring(4,position);
				// A comma is required and cannot be the first character, so an empty host or a
				// missing port makes the test false.
				if(chaine.IndexOf(",")<=0)
					return false;
				else
				{
					s=chaine.Split(",".ToCharArray());
					if(s[0].Substring(0,1)=="\""&&s[0].Substring(s[0].Length-1)=="\"")
						s[0]=s[0].Substring(1,s[0].Length-2);
					switch(s[0])
					{
						case "%From%":
							chaine=info.Valorisation(s[0]);
							break;
						case "%To%":
							chaine=info.Valorisation(s[0]);
							break;
						case "%Subject%":
							chaine=info.Valorisation(s[0]);
							break;
						default:
							chaine=s[0];
							break;
					}
					try
					{
						// A non-numeric port makes the condition false, and any arguments after
						// the port are ignored.
						port=Convert.ToInt32(s[1]);
					}
					catch
					{
						return false;
					}
					return testport(chaine,port,"tcp");
				}
			}
			else if(stringcondition.StartsWith("Udp("))
			{
				position=ToolString.position_parenthese_fermante(stringcondition.Substring(4));
				chaine=stringcondition.Substring(4,position);
				if(chaine.IndexOf(",")<=0)
					return false;
				else
				{
					s=chaine.Split(",".ToCharArray());
					if(s[0].Substring(0,1)=="\""&&s[0].Substring(s[0].Length-1)=="\"")
						s[0]=s[0].Substring(1,s[0].Length-2);
					switch(s[0])
					{
						case "%From%":
							chaine=info.Valorisation(s[0]);
							break;
						case "%To%":
							chaine=info.Valorisation(s[0]);
							break;
						case "%Subject%":
							chaine=info.Valorisation(s[0]);
							break;
						default:
							chaine=s[0];
							break;
					}
					try
					{
						port=Convert.ToInt32(s[1]);
					}
					catch
					{
						return false;
					}
					return testport(chaine,port,"udp");
				}
			}
			else
				return false;
		}
		/// <summary>
		/// Sends one ICMP echo and treats a reply time of TimeSpan.MaxValue as no answer. Errors
		/// are written to standard error and count as failure.
		/// </summary>
		private bool PingTest(IPAddress hostIP, int timeout)
		{	// check well by using Ping. 
			try 
			{
				Icmp ping = new Icmp(hostIP);
				TimeSpan pingTime = ping.Ping(timeout);
				if (pingTime.Equals(TimeSpan.MaxValue)) 
					return false;

				return true;
			}
			catch (Exception x) 
			{
				Console.Error.WriteLine(x.Message);
				return false;
			}
		}
		public bool testping(string ip,int nb,int timeout)
		{
			IPAddress address;
			try
			{
				// Only the first address returned by DNS is tried, and a resolution failure makes
				// the test false.
				address= Dns.Resolve(ip).AddressList[0];
			}
			catch
			{
				return false;
			}
			// Stops at the first reply, so nb is a maximum number of attempts; an nb of zero or
			// less gives false.
			for(int i=0;i<nb;i++)
				if(PingTest(address,timeout)==true)
					return true;
			return false;
		}
		/// <summary>
		/// Builds a port_test for the host, port and protocol and returns its connected flag after
		/// test(). Any exception is written to standard error and gives false.
		/// </summary>
		public bool testport(string ip,int port,string type)
		{
			port_test pt;
			try
			{
				pt=new port_test(ip,port,type);
				pt.test();
				return pt.connected;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Server : "+ip+"\n"+ex.Message);
				return false;
			}
		}
		public void ShowUnit()
		{
			// Only targets that are set are added to the message.
			string aff="condition : "+condition;
			if(evt!="")
				aff=aff+"\nevent :"+evt;
			if(File!="")
				aff=aff+"\nfile : "+File;
			if(table!="")
				aff=aff+"\ntable : "+table;
			if(action!=null)
				aff=aff+"\nAction : "+action.ShowStringAction();
			MessageBox.Show(aff);
		}
		public static void ShowAll(Filtering d)
		{
			while(d!=null)
			{
				d.ShowUnit();
				d=d.next;
			}
		}	
	}
}

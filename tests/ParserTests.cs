using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Xunit;

namespace Tests
{
	public class ParserTests
	{
		/// <summary>
		/// The subject's "foo" becomes "alarm"; "disk" becomes "DISK" in fields.
		/// </summary>
		const string Replace = "Modify %Subject%\n{\nReplace(\"foo\") By(\"alarm\")\n}\nModify %Field%\n{\nReplace(\"disk\") By(\"DISK\")\n}\n";
		const string Delim = "Field(name)\n{\nParse(%Subject%) Begin(\"[\") & End(\"]\")\n}\nField(num)\n{\nParse(%Message%) Begin(\"code=\") & End(\";\")\n}\n"
			+ "Field(body)\n{\nParse(%Message%) Begin(\"body:\")\n}\nField(title)\n{\nParse(=%Subject%) Begin(\"[\") & End(\"]\")\n}\n";
		/// <summary>
		/// With -from me and subject "foo [srv1]", name comes out as 'from me srv1'.
		/// </summary>
		const string Table = "Table=events\nCommand=INSERT INTO\nFolder={D}/files\nExtension=.txt\nField-string[50]=name,from %From%\nField-int[10]=num\n"
			+ "Field-file[100]=body\nField-string[]=title,old\nField-string[]=day,%Date%\n";
		const string Rule = " Open(\"{D}/delim.ini\") Table(\"{D}/table.ini\") Action(\"{D}/action.ini\")";

		/// <summary>
		/// A folder with validity.ini (%Subject%), replace.ini, the delimiter, table and action
		/// files, and a message file; more files are added or replace those.
		/// </summary>
		public static string Config(string filter, params string[] more)
		{
			// Entries are name/content pairs. A name ending in '/' is a folder, as xml/ and files/
			// are used below.
			string[] files = { "validity.ini", "%Subject%\n", "replace.ini", Replace, "filter.ini", filter, "delim.ini", Delim,
				"table.ini", Table, "action.ini", "XML-Action={D}/xml\nLOG-Action={D}/trace.log\n", "xml/", "", "files/", "",
				"trace.log", "", "msg.txt", "code=42; body:disk full\n" };
			return Tools.Folder(files.Concat(more).ToArray());
		}

		static string Args(string d) => "-source " + d + " -subject \"foo [srv1]\" -from me -file " + d + "/msg.txt";

		static string Log(string d, string name) => File.ReadAllText(Path.Combine(d, name));

		[Fact]
		public void Run_CutsTheFieldsIntoOneXmlFile()
		{
			string d = Config("If(True)Then" + Rule);
			// The subject gets characters XML must escape plus a non-ASCII one. -fdout turns
			// 12/05/2024 into 2024/05/12.
			Assert.Equal(0, Tools.Parser(Args(d).Replace("srv1", "srvé & <b>") + " -date 12/05/2024 -fdout AAAA/MM/JJ"));
			var xml = new XmlDocument();
			xml.Load(Directory.GetFiles(d + "/xml").Single());
			string Text(string name) => xml.SelectSingleNode("/event/" + name).InnerText;
			Assert.Equal("\"from me srvé & <b>\"", Text("name"));
			Assert.Equal("42", Text("num"));
			Assert.Equal("\"srvé & <b>\"", Text("title"));
			Assert.Equal("\"2024/05/12\"", Text("day"));
			string body = Directory.GetFiles(d + "/files").Single();
			Assert.Equal("\"" + Path.GetFileName(body) + "\"", Text("body"));
			Assert.Equal("DISK full", File.ReadAllText(body));
		}

		[Fact]
		public void Run_AppendsFieldsToTraceLogAndEntryToLog()
		{
			string d = Config("If(True)Then" + Rule, "entry.log", "old\n", "trace.log", "old\n");
			// -fdin JJ/MM/AA reads 12/05/24 as day 12, month 05, year 24, logged as 12/05/2024.
			Assert.Equal(0, Tools.Parser(Args(d) + " -log " + d + "/entry.log -date 12/05/24 -fdin JJ/MM/AA"));
			// Earlier log content is kept; new lines are appended.
			Assert.StartsWith("old\n", Log(d, "trace.log"));
			Assert.Contains("name='from me srv1'\nnum=42\n", Log(d, "trace.log"));
			Assert.Contains("\nday='12/05/2024'\n", Log(d, "trace.log"));
			Assert.Contains("Subject : alarm [srv1]\n", Log(d, "entry.log"));
		}

		[Fact]
		public void Replace_RewritesSubjectBeforeFilteringAndFieldsAfterCutting()
		{
			// The "foo" rule must not run: replace.ini has already turned the subject into "alarm
			// [srv1]" before filtering, so only the second rule matches.
			string d = Config("If(Contains(%Subject%,\"foo\"))Then Table(\"{D}/table.ini\") Action(\"{D}/a.ini\")\nIf(Contains(%Subject%,\"alarm\"))Then" + Rule,
				"a.ini", "LOG-Action={D}/a.log\n", "a.log", "");
			Assert.Equal(0, Tools.Parser(Args(d)));
			Assert.Equal("", Log(d, "a.log"));
			// "disk" in the body became "DISK" only after the field was cut.
			Assert.Equal("DISK full", File.ReadAllText(Directory.GetFiles(d + "/files").Single()));
		}

		[Fact]
		public void FilterEvent_CutsOneMessageIntoEventsRunEachThroughFilter()
		{
			// events.ini cuts "ERR:fan; ERR:disk; ERR:power;" into fan, disk and power, each
			// getting "-A-B" appended. The filter drops the one holding "disk".
			string d = Config("If(Not(Contains(%Message%,\"disk\")))Then Open(\"{D}/m.ini\") Table(\"{D}/m.tab\") Action(\"{D}/action.ini\")",
				"filterevent.ini", "If(True)Then Event(\"{D}/events.ini\")\n",
				"events.ini", "Event(%Message%)\n{\nParsevents(%Message%,1) Begin(\"ERR:\") & End(\";\")\nParse(%String%) Begin()\n"
					+ "Parse(%String%) Begin(\"-A\")\nParse(%String%) Begin(\"-B\")\n}\n",
				"m.ini", "Field(m)\n{\nParse(%Message%) Begin() & End()\n}\n", "m.tab", "Field-string[]=m\n", "msg.txt", "ERR:fan; ERR:disk; ERR:power;");
			Assert.Equal(0, Tools.Parser(Args(d)));
			Assert.Contains("\nm='fan-A-B'\n", Log(d, "trace.log"));
			Assert.Contains("\nm='power-A-B'\n", Log(d, "trace.log"));
			Assert.DoesNotContain("disk", Log(d, "trace.log"));
		}

		[Fact]
		public void Filter_ConditionsChooseTheRules()
		{
			string[] conditions = { "BeginsWith(%Subject%,\"alarm\")", "EndsWith(%Subject%,\"]\")", "And(Contains(%Subject%,\"srv1\")&Not(Contains(%Subject%,\"srv2\")))",
				"Or(BeginsWith(%Subject%,\"x\")&EndsWith(%Subject%,\"]\"))", "Not(Contains(%Subject%,\"alarm\"))", "And(True&False)",
				"Contains(%Subject%,\"x,y\")", "Not(Contains(%Subject%,\"%\"))", "Contains(%Subject%,\"\\\"\")" };
			// The subject here is "alarm [srv1]". The comma inside quotes, the absent '%' and the
			// escaped quote give the last three digits 0, 1, 0.
			Assert.Equal("111100010", RunRules(conditions));
		}

		[Fact]
		public void Filter_TcpAndPingTestTheNetwork()
		{
			var open = new TcpListener(IPAddress.Loopback, 0);
			// Started and stopped only to get a port known to have no listener; udpClosed serves
			// the same purpose.
			var closed = new TcpListener(IPAddress.Loopback, 0);
			var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			var udpClosed = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			open.Start(); closed.Start();
			int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port, udpClosedPort = ((IPEndPoint)udpClosed.Client.LocalEndPoint).Port;
			closed.Stop(); udpClosed.Close();
			try
			{
				// A name under .invalid never resolves, so that ping always fails.
				Assert.Equal("101010", RunRules(new[] { "Tcp(\"127.0.0.1\"," + ((IPEndPoint)open.LocalEndpoint).Port + ")", "Tcp(\"127.0.0.1\"," + closedPort + ")",
					"Ping(\"localhost\")", "Ping(\"no-such-host.invalid\")",
					"Udp(\"127.0.0.1\"," + ((IPEndPoint)udp.Client.LocalEndPoint).Port + ")", "Udp(\"127.0.0.1\"," + udpClosedPort + ")" }));
			}
			finally { open.Stop(); udp.Close(); }
		}

		/// <summary>
		/// One rule per condition, each logging to its own file; "1" for each rule that ran.
		/// </summary>
		static string RunRules(string[] conditions)
		{
			string filter = "";
			var files = new System.Collections.Generic.List<string>();
			for (int i = 0; i < conditions.Length; i++)
			{
				// Each rule logs to its own file, so which rules ran can be told apart.
				filter += "If(" + conditions[i] + ")Then Table(\"{D}/table.ini\") Action(\"{D}/a" + i + ".ini\")\n";
				files.AddRange(new[] { "a" + i + ".ini", "LOG-Action={D}/" + i + ".log\n", i + ".log", "" });
			}
			string d = Config(filter, files.ToArray());
			Assert.Equal(0, Tools.Parser(Args(d)));
			// An empty log means the rule did not run: "0".
			return string.Concat(conditions.Select((c, i) => Log(d, i + ".log") == "" ? "0" : "1"));
		}

		[Fact]
		public void Run_MissingFilterIniShowsBoxAndExits2()
		{
			string d = Config("");
			File.Delete(d + "/filter.ini");
			Assert.Equal(2, Tools.Parser(Args(d), "^OK$"));
		}

		[Fact]
		public void Run_MissingRequiredArgumentShowsUsageAndExits1()
		{
			string d = Config("If(True)Then" + Rule);
			// With only -source the run stops at exit code 1 before writing any XML.
			Assert.Equal(1, Tools.Parser("-source " + d, "Erreur nombre"));
			Assert.Empty(Directory.GetFiles(d + "/xml"));
		}

		[Fact]
		public void Run_MatchingRuleWithoutTableShowsBoxAndExits1()
		{
			string d = Config("If(True)Then Action(\"{D}/action.ini\")");
			// A matching rule with no Table stops the run with 1 before any action logs.
			Assert.Equal(1, Tools.Parser(Args(d), "^OK$"));
			Assert.Equal("", Log(d, "trace.log"));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The actions that reach other programs; the peers run on this machine (PostgreSQL as .ci/run
	/// starts it, the others played by the test).
	/// </summary>
	public class ActionTests
	{
		const string Rule = "If(True)Then Open(\"{D}/delim.ini\") Table(\"{D}/table.ini\") Action(\"{D}/action.ini\")";
		const string Args = " -subject \"foo [srv1]\" -from me -file ";
		/// <summary>
		/// This is the start of the field lines every action writes: name built from "from %From%"
		/// and the bracketed subject part, and num from msg.txt. Only the opening of body is
		/// matched.
		/// </summary>
		const string Fields = "name='from me srv1'num=42body='f";

		static string Run(string action, params string[] more)
		{
			string d = ParserTests.Config(Rule, new[] { "action.ini", action }.Concat(more).ToArray());
			// A non-zero exit code means the parser failed. The event log test reads its entries
			// under d/evt.
			Assert.Equal(0, Tools.Parser("-source " + d + Args + d + "/msg.txt", null, d + "/evt"));
			return d;
		}

		[Fact]
		public void Sql_InsertsThenUpdatesTheRowAndCopiesFilesToShare()
		{
			// A fresh table name per run keeps runs from meeting each other's rows.
			string table = "t" + Guid.NewGuid().ToString("N");
			string cs = "DRIVER={SQL Server};SERVER=localhost;UID=hdc;PWD=hdc;DATABASE=hdc";
			using (var c = new OdbcConnection(cs))
			{
				c.Open();
				new OdbcCommand("CREATE TABLE " + table + "(name text, num int, body text)", c).ExecuteNonQuery();
				string tab = "Table=" + table + "\nCommand=INSERT INTO\nFolder={D}/files\nExtension=.txt\nField-string[50]=name,from %From%\nField-int[10]=num\nField-file[100]=body\nField-int[10]=none\n";
				string sql = "SERVER=localhost\r\nUSER=hdc\r\nPASSWORD=hdc\r\nDATABASE=hdc\r\nSHAREFOLDER={D}/sh=are\r\n";
				// The share folder's own name holds '='. The copy is found there below, so the
				// value survives past its first '='.
				string d = Run("SQL-Action={D}/sql.ini\n", "sql.ini", sql, "sh=are/", "", "table.ini", tab);
				// The second run sends code=7 and a new body under UPDATE. A single row with num 7
				// shows the first run's row was updated, not duplicated.
				d = Run("SQL-Action={D}/sql.ini\n", "sql.ini", sql, "sh=are/", "", "table.ini", tab.Replace("INSERT INTO", "UPDATE name AND ~num"), "msg.txt", "code=7; body:fan");
				var rows = new List<string>();
				using (var r = new OdbcCommand("SELECT name, num, body FROM " + table, c).ExecuteReader())
					while (r.Read()) rows.Add(r.GetString(0) + "|" + r.GetInt32(1) + "|" + r.GetString(2));
				// Dropped before the asserts so a failing assertion leaves no table behind.
				new OdbcCommand("DROP TABLE " + table, c).ExecuteNonQuery();
				string body = Path.GetFileName(Directory.GetFiles(d + "/files").Single());
				Assert.Equal(new[] { "from me srv1|7|" + body }, rows);
				Assert.Equal("fan", File.ReadAllText(d + "/sh=are/" + body));
			}
		}

		[Fact]
		public void Syslog_SendsOneDatagramWithPriorityTagAndFields()
		{
			using (var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				// Receive throws after 30 s instead of hanging when no datagram comes.
				u.Client.ReceiveTimeout = 30000;
				int port = ((IPEndPoint)u.Client.LocalEndPoint).Port;
				Run("SYS-Action={D}/syslog.ini\n", "syslog.ini", "Destination=127.0.0.1\nPort=" + port + "\nSeverity=3\nFacility=4\nSource=host1\nApplication=hdc\n");
				IPEndPoint from = null;
				string text = System.Text.Encoding.ASCII.GetString(u.Receive(ref from));
				// The syslog priority is facility * 8 + severity: 4 * 8 + 3 = 35.
				Assert.StartsWith("<35> ", text);
				Assert.Contains(" host1 hdc " + Fields, text);
			}
		}

		[Fact]
		public void EventLog_WritesAnInformationEntryWithTheFields()
		{
			string d = Run("EVT-Action\n");
			string entry = File.ReadAllText(Directory.GetFiles(d + "/evt/Application").Single());
			// 4 is EventLogEntryType.Information.
			Assert.Contains("EntryType: 4\n", entry);
			Assert.Contains("Source: HDC Connector\n", entry);
			Assert.Contains(Fields, entry);
		}

		[Fact]
		public void Email_SpeaksSmtpToTheServerOfTheSettings()
		{
			// mail.ini names no port, so the peer takes the SMTP port 25. Start throws if the port
			// is taken.
			var listener = new TcpListener(IPAddress.Loopback, 25);
			listener.Start();
			Task<string> session = Task.Run(() => Smtp(listener));
			try
			{
				Run("EML-Action={D}/mail.ini\n", "mail.ini", "Server=127.0.0.1\nFrom=a@example.org\nTo=b@example.org\nSubject=Alert\n");
				// Waits for the client's QUIT, which ends the session, before the listener is
				// stopped.
				Assert.True(session.Wait(30000));
			}
			finally { listener.Stop(); }
			string s = session.Result;
			Assert.Contains("MAIL FROM: <a@example.org>\n", s);
			Assert.Contains("RCPT TO: <b@example.org>\n", s);
			Assert.Contains("\nSubject: Alert\n", s);
			// The blank line separates headers from body; the fields follow one per line.
			Assert.Contains("\n\nname='from me srv1'\nnum=42\nbody='f", s);
		}

		/// <summary>
		/// Plays the SMTP peer for one session and returns the lines the client sent.
		/// </summary>
		static string Smtp(TcpListener listener)
		{
			using (TcpClient c = listener.AcceptTcpClient())
			using (var r = new StreamReader(c.GetStream()))
			using (var w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
			{
				string all = "", line;
				bool data = false;
				w.WriteLine("220 test");
				while ((line = r.ReadLine()) != null)
				{
					// ReadLine strips the CRLF, so the transcript is joined with \n, which is what
					// the asserts expect.
					all += line + "\n";
					// Inside DATA, lines get no reply until the lone "." that ends the message.
					if (data) { if (line == ".") { data = false; w.WriteLine("250 ok"); } continue; }
					if (line.StartsWith("DATA")) { data = true; w.WriteLine("354 go"); }
					else if (line.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
					else w.WriteLine("250 ok");
				}
				return all;
			}
		}
	}
}

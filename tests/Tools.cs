using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Writes configuration folders, runs the built parser exe as its users do, and answers modal
	/// boxes from outside with xdotool.
	/// </summary>
	static class Tools
	{
		/// <summary>
		/// A new folder holding the given files (name, text, ...); a name ending in "/" is a
		/// folder, and "{D}" in a text stands for the folder's path.
		/// </summary>
		public static string Folder(params string[] nameAndText)
		{
			string d = Path.Combine(Path.GetTempPath(), "hdc" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			for (int i = 0; i < nameAndText.Length; i += 2)
			{
				string f = Path.Combine(d, nameAndText[i]);
				if (f.EndsWith("/")) Directory.CreateDirectory(f);
				else File.WriteAllText(f, nameAndText[i + 1].Replace("{D}", d));
			}
			return d;
		}

		/// <summary>
		/// Exit code of one run; box is the title of a box to answer, eventLog the folder that
		/// stands for the event log.
		/// </summary>
		public static int Parser(string args, string box = null, string eventLog = null)
		{
			var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "parser.exe") + "\" " + args);
			psi.UseShellExecute = false;
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			if (eventLog != null) psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + eventLog;
			using (Process p = Process.Start(psi))
			{
				if (box != null) Assert.True(Answer(box), "no box " + box);
				if (!p.WaitForExit(90000)) { p.Kill(); throw new TimeoutException(args); }
				return p.ExitCode;
			}
		}

		/// <summary>
		/// Waits up to 30 s for a visible window whose title matches the pattern, then presses the
		/// key; false when no such window came.
		/// </summary>
		public static bool Answer(string title, string key = "Return")
		{
			using (Process p = Process.Start("sh", "-c \"w=$(timeout 30 xdotool search --sync --onlyvisible --name '" + title + "' | head -1) && sleep 0.5 && xdotool windowfocus $w key " + key + " && sleep 0.5\""))
			{
				p.WaitForExit();
				return p.ExitCode == 0;
			}
		}
	}
}

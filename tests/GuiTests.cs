using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using HDCConnectorGUI;
using HDCConnectorGUILangage;
using LANGUAGE_MODIFY;
using Microsoft.Win32;
using WiCL_STAR_Licence;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The GUI through its own classes, behind the licence check; each test puts back the
	/// registry values it found.
	/// </summary>
	public class GuiTests : IDisposable
	{
		/// <summary>
		/// Under HKLM, so these tests need write access to the local machine hive.
		/// </summary>
		const string Key = "Software\\Dranodor\\HDC\\Connector";
		readonly Dictionary<string, object> saved = new Dictionary<string, object>();

		public GuiTests()
		{
			// Snapshot taken before any change; Dispose writes it back.
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Key))
				foreach (string n in k.GetValueNames()) saved[n] = k.GetValue(n);
			// With the tip off, Form1's constructor does not stop on the tip dialog, the wait
			// OpenTip relies on. en-US gives the English texts.
			Set("tipOfTheDay", "False", "tipOfTheDayNumero", "0", "Language", "en-US");
		}

		public void Dispose()
		{
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Key))
			{
				// Clearing every value first also removes the ones a test added.
				foreach (string n in k.GetValueNames()) k.DeleteValue(n);
				foreach (var v in saved) k.SetValue(v.Key, v.Value);
			}
			// Form1 is hidden rather than closed, so forms left open are disposed here.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
		}

		static void Set(params string[] nameAndValue)
		{
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Key))
				for (int i = 0; i < nameAndValue.Length; i += 2) k.SetValue(nameAndValue[i], nameAndValue[i + 1]);
		}

		static string Get(string name)
		{
			using (RegistryKey k = Registry.LocalMachine.OpenSubKey(Key)) return (string)k.GetValue(name);
		}

		/// <summary>
		/// Private fields and methods are reached by name, so renaming them in the forms breaks
		/// these tests only when they run.
		/// </summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

		static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

		[Fact]
		public void Language_FrFrGivesTheFrenchTextsAnyOtherTheEnglish()
		{
			// fr-CA gives English: only fr-FR selects French.
			foreach (var c in new[] { Tuple.Create("fr-FR", (Langage)new HDCCGLFrancais()), Tuple.Create("fr-CA", (Langage)new HDCCGLEnglish()) })
			{
				Set("Language", c.Item1);
				var f = new Form1();
				Assert.Equal(c.Item2.getString(62020), Field<SteepValley.Windows.Forms.ThemedControls.XPSoftBarrier>(f, "xpSoftBarrier1").HeaderText);
				Assert.Equal(c.Item2.getString(62021), Field<Label>(f, "label1").Text);
				Assert.Equal(c.Item2.getString(62022), Field<Button>(f, "button1").Text);
			}
		}

		/// <summary>
		/// Constructs Form1 and, while its tip dialog is open, runs act on the tip control.
		/// </summary>
		static bool OpenTip(Action<Control> act)
		{
			bool shown = false;
			// A Windows Forms timer ticks on the UI thread, so it fires inside the modal loop of
			// the dialog that Form1's constructor opens.
			var t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				var form = Application.OpenForms.OfType<TipOfTheDayForm>().FirstOrDefault(x => x.Visible);
				if (form == null) return;
				// Stopped before act runs, so closing the dialog from act cannot trigger it twice.
				t.Stop();
				shown = true;
				act(form.Controls[0]);
			};
			t.Start();
			// Returns only once the dialog has closed. When no dialog opens, the timer never fires
			// and shown stays false.
			new Form1();
			t.Dispose();
			return shown;
		}

		static void Click(Control tip, string button) => ((Button)tip.Controls.Find(button, true)[0]).PerformClick();

		[Fact]
		public void TipOfTheDay_MovesThroughTipsAndCloseStoresWhereTheNextStartBegins()
		{
			string[] tips = new HDCCGLEnglish().getTips();
			var seen = new List<string>();
			Set("tipOfTheDay", "True", "tipOfTheDayNumero", "3");
			Assert.True(OpenTip(tip =>
			{
				Label text = (Label)tip.Controls.Find("labelTip", true)[0];
				seen.Add(text.Text);
				Click(tip, "buttonNext"); seen.Add(text.Text);
				Click(tip, "buttonNext"); Click(tip, "buttonPrevious"); seen.Add(text.Text);
				Click(tip, "buttonClose");
			}));
			// Starts at tip 3 from tipOfTheDayNumero. Next gives 4; Next then Previous comes back
			// to 4.
			Assert.Equal(new[] { tips[3], tips[4], tips[4] }, seen);
			Assert.Equal("True", Get("tipOfTheDay"));
			// The stored number is the tip shown at close, and the next start begins there.
			Assert.Equal("4", Get("tipOfTheDayNumero"));
			Assert.True(OpenTip(tip =>
			{
				seen.Add(tip.Controls.Find("labelTip", true)[0].Text);
				((CheckBox)tip.Controls.Find("checkBoxShow", true)[0]).Checked = false;
				Click(tip, "buttonClose");
			}));
			Assert.Equal(tips[4], seen.Last());
			Assert.Equal("False", Get("tipOfTheDay"));
			// With the box unchecked at close, no dialog opens at the next start.
			Assert.False(OpenTip(tip => { }));
		}

		[Fact]
		public void Licence_MissingInRegistryReportsTheKeyMessage()
		{
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Key))
				foreach (string n in new[] { "Name", "Email", "Key" }) k.DeleteValue(n, false);
			var f = new Form1();
			Assert.False(f.isLicenceKeyValid(f.recupParametersLicence()));
			Assert.Equal(f.lg.CodeDefinition(55030), f.InvalidLicenceKeyMessage());
		}

		[Fact]
		public void LicencePanel_RefusesEmptyFieldsForbiddenCharactersAndWrongKeys()
		{
			var panel = new WiCLSTARLicence(new LorbeRiaLicence.English(), "Version");
			bool ok = false, bad = false;
			panel.PasswordOK += (s, e) => ok = true;
			panel.BadPassword += s => bad = true;
			// 50013 for empty boxes, 50020 for the ';' in the name, 0 once every box is
			// acceptable.
			Assert.Equal(50013, Call(panel, "verifValidInfo"));
			string[] boxes = { "textBoxCategorie", "24", "textBoxModule", "0", "textBoxVersion", "1", "textBoxName", "Dupont;",
				"textBoxEMail", "a@example.org", "textBoxClef1", "0123-4567", "textBoxClef2", "89AB-CDEF" };
			for (int i = 0; i < boxes.Length; i += 2) Field<TextBox>(panel, boxes[i]).Text = boxes[i + 1];
			Assert.Equal(50020, Call(panel, "verifValidInfo"));
			Field<TextBox>(panel, "textBoxName").Text = "Dupont";
			Assert.Equal(0, Call(panel, "verifValidInfo"));
			// A wrong key raises BadPassword and never PasswordOK.
			Assert.False(panel.verifLicence("24", "0", "1", "Dupont", "a@example.org"));
			Assert.Equal("Incorrect license", Field<Label>(panel, "label4").Text);
			Assert.True(bad);
			Assert.False(ok);
		}

		/// <summary>
		/// Form1's OK button on the folder typed in its box; returns the window it opened.
		/// </summary>
		static ParserForm Choose(string folder, Form1 f)
		{
			Field<SteepValley.Windows.Forms.XPTextBox>(f, "xpTextBox1").Text = folder;
			// The handler is invoked directly; the message boxes it shows block, which is why
			// answers run on other tasks.
			Call(f, "button1_Click", null, EventArgs.Empty);
			return Application.OpenForms.OfType<ParserForm>().Single(x => x.Visible);
		}

		[Fact]
		public void FolderChoice_OkStoresTheFolderAndShowsItsFilesInParserForm()
		{
			string d = Tools.Folder("validity.ini", "", "replace.ini", "", "filter.ini", "", "filterevent.ini", "", "delim.ini", "");
			var f = new Form1();
			ParserForm p = Choose(d, f);
			Assert.Equal(d, Get("directory"));
			Assert.False(f.Visible);
			// Order: the three required files, filterevent.ini, then the other .ini files sorted.
			Assert.Equal(new[] { "validity.ini", "replace.ini", "filter.ini", "filterevent.ini", "delim.ini" },
				Field<TreeView>(p, "treeView1").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
		}

		[Fact]
		public void FolderChoice_MissingFolderAndFilesAreCreatedOnYes()
		{
			var f = new Form1();
			Field<SteepValley.Windows.Forms.XPTextBox>(f, "xpTextBox1").Text = "";
			Task<bool> refused = Task.Run(() => Tools.Answer("^The directory doesn.*$") && Tools.Answer("^HDC Connector GUI$"));
			Call(f, "button1_Click", null, EventArgs.Empty);
			Assert.True(refused.Wait(60000) && refused.Result);
			Assert.DoesNotContain(Application.OpenForms.OfType<ParserForm>(), x => x.Visible);
			string d = Path.Combine(Path.GetTempPath(), "hdc" + Guid.NewGuid().ToString("N"));
			// Five boxes: the folder question, the three questions for required files, and the
			// filterevent.ini notice.
			Task<bool> answers = Task.Run(() => Enumerable.Range(0, 5).All(i => Tools.Answer("^(HDC Connector GUI|The directory doesn.*)$")));
			Choose(d, f);
			Assert.True(answers.Wait(60000) && answers.Result);
			Assert.Equal(new[] { "", "", "" }, new[] { "validity.ini", "replace.ini", "filter.ini" }.Select(n => File.ReadAllText(Path.Combine(d, n))));
			// filterevent.ini is only reported at load, never created there.
			Assert.False(File.Exists(Path.Combine(d, "filterevent.ini")));
		}

		[Fact]
		public void Editor_SaveWritesARuleReplaceTableReadsAndCancelReloads()
		{
			string d = Tools.Folder("validity.ini", "", "replace.ini", "# rules\n", "filter.ini", "", "filterevent.ini", "");
			ParserForm p = Choose(d, new Form1());
			TreeView tree = Field<TreeView>(p, "treeView1");
			// Nodes[1] is replace.ini, the second required file.
			tree.SelectedNode = tree.Nodes[0].Nodes[1];
			// Raises DoubleClick through the protected OnDoubleClick, since TreeView has no public
			// way to do it.
			typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty });
			TextBox text = Field<TextBox>(p, "textBox1");
			// The file's single line comes back without its trailing newline.
			Assert.Equal("# rules", text.Text);
			text.Text = "Modify %Subject%\n{\nReplace(\"foo\") By(\"bar\")\n}";
			Task<bool> answer = Task.Run(() => Tools.Answer("^HDC Connector GUI$"));
			Field<Button>(p, "button1").PerformClick();
			Assert.True(answer.Result);
			// Lines typed with \n are written with CRLF, the last one included.
			Assert.Equal("Modify %Subject%\r\n{\r\nReplace(\"foo\") By(\"bar\")\r\n}\r\n", File.ReadAllText(d + "/replace.ini"));
			// Reading the saved file through ReplaceTable shows it parses as a rule.
			Assert.Equal("bar", ReplaceTable.ModifyString(new ReplaceTable(d + "/replace.ini"), "foo", "%Subject%"));
			text.Text = "lost";
			Field<Button>(p, "button2").PerformClick();
			// Cancel reloads from disk and discards the unsaved text.
			Assert.Equal(new[] { "Modify %Subject%", "{", "Replace(\"foo\") By(\"bar\")", "}" }, text.Lines);
		}
	}
}

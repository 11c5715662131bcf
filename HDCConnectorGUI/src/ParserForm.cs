using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using HDCConnectorGUILangage;

namespace HDCConnectorGUI
{
	/// <summary>
	/// Configuration window: a tree of the .ini files of the chosen folder, and an editor for the
	/// file double-clicked in it.
	/// </summary>
	public class ParserForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The files parser.cs reads from the folder; filterevent.ini is optional.
		/// </summary>
		private static readonly string[] required = { "validity.ini", "replace.ini", "filter.ini" };
		private const string optional = "filterevent.ini";

		private string directory;
		private string file = null;
		private Form1 parent;
		private LorbeRia.French lg;
		private LorbeRiaLicence.French lgLicence;
		private Langage lang;

		#region components
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		#endregion

		#region construct
		public ParserForm(string directory, Form1 parent, LorbeRia.French lg, LorbeRiaLicence.French lgLicence)
		{
			this.directory = directory;
			this.parent = parent;
			this.lg = lg;
			this.lgLicence = lgLicence;
			// Only codeLanguage 1 selects French; any other value gives English.
			if (lg.codeLanguage == 1)
				lang = new HDCCGLFrancais();
			else
				lang = new HDCCGLEnglish();
			InitializeComponent();
			this.Text = lang.getString(62014) + " : " + directory;
			button1.Text = lang.getString(62000);
			button2.Text = lang.getString(62001);
		}
		#endregion

		#region componentsInitialization
		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(200, 400);
			this.treeView1.TabIndex = 0;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Font = new System.Drawing.Font("Courier New", 9F);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.TabIndex = 1;
			this.textBox1.WordWrap = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.button2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(600, 40);
			this.panel1.TabIndex = 2;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(208, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 24);
			this.button1.TabIndex = 0;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(312, 8);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(96, 24);
			this.button2.TabIndex = 1;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// ParserForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 440);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.panel1);
			this.Name = "ParserForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.ParserForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParserForm_FormClosing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region tree
		/// <summary>
		/// Offers to create each missing required file, reports a missing filterevent.ini, then
		/// fills the tree.
		/// </summary>
		private void ParserForm_Load(object sender, System.EventArgs e)
		{
			// Each index of required pairs with message 62053 + i, so reordering the array changes
			// which question goes with which file. Answering No leaves the file absent, but its
			// node is still listed.
			for (int i = 0; i < required.Length; i++)
				if (!File.Exists(Path.Combine(directory, required[i])))
					if (MessageBox.Show(this, lang.getString(62053 + i), "HDC Connector GUI", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						File.WriteAllText(Path.Combine(directory, required[i]), "");
			// filterevent.ini is only reported here. A click on its node in the tree creates it.
			if (!File.Exists(Path.Combine(directory, optional)))
				MessageBox.Show(this, lang.getString(62056), "HDC Connector GUI");
			loadTree();
		}

		/// <summary>
		/// The files parser.cs reads first, then the folder's other .ini files; a node's Tag is its
		/// file's path.
		/// </summary>
		private void loadTree()
		{
			treeView1.Nodes.Clear();
			// The root node has no Tag, so double-clicking it does nothing.
			TreeNode root = treeView1.Nodes.Add(directory);
			foreach (string name in required)
				root.Nodes.Add(name).Tag = Path.Combine(directory, name);
			// The fixed nodes are added whether or not their files exist. Double-clicking a node
			// whose file is absent does nothing.
			root.Nodes.Add(optional).Tag = Path.Combine(directory, optional);
			// These are sorted by full path, which puts them in name order because all share one
			// folder.
			string[] others = Directory.GetFiles(directory, "*.ini");
			Array.Sort(others);
			foreach (string f in others)
				if (Array.IndexOf(required, Path.GetFileName(f)) < 0 && Path.GetFileName(f) != optional)
					root.Nodes.Add(Path.GetFileName(f)).Tag = f;
			root.Expand();
		}

		/// <summary>
		/// A click on the node of a missing filterevent.ini creates the file.
		/// </summary>
		private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Node.Text == optional && !File.Exists((string)e.Node.Tag))
				File.WriteAllText((string)e.Node.Tag, "");
		}
		#endregion

		#region editor
		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			// If nothing opens, file keeps the previously loaded path, so Save and Cancel still
			// act on that file.
			if (treeView1.SelectedNode == null || treeView1.SelectedNode.Tag == null || !File.Exists((string)treeView1.SelectedNode.Tag))
				return;
			file = (string)treeView1.SelectedNode.Tag;
			loadFile();
		}

		private void loadFile()
		{
			// Encoding.Default is used both here and on save, so a file round-trips in the same
			// code page.
			textBox1.Lines = File.ReadAllLines(file, Encoding.Default);
		}

		/// <summary>
		/// OK / Save: writes the lines back, each ended by CRLF.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			if (file == null)
				return;
			try
			{
				StringBuilder text = new StringBuilder();
				foreach (string line in textBox1.Lines)
					text.Append(line + "\r\n");
				File.WriteAllText(file, text.ToString(), Encoding.Default);
				MessageBox.Show(this, lang.getString(62076), "HDC Connector GUI");
			}
			catch
			{
				MessageBox.Show(this, lang.getString(62077), "HDC Connector GUI");
			}
		}

		/// <summary>
		/// Cancel: shows the file's text again.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			// Before any file is opened, Cancel does nothing.
			if (file != null)
				loadFile();
		}
		#endregion

		#region close
		/// <summary>
		/// Form1 is only hidden, so quitting here ends the application.
		/// </summary>
		private void ParserForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Application.Exit raises FormClosing again with this reason; returning here stops the
			// question from being asked a second time.
			if (e.CloseReason == CloseReason.ApplicationExitCall)
				return;
			if (MessageBox.Show(this, lang.getString(62082), "HDC Connector GUI", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				Application.Exit();
			else
				e.Cancel = true;
		}
		#endregion
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace TipOfTheDay
{
	/// <summary>
	/// Tip of the day panel: a header, the tip at INDEX with its image when TIPSIMAGES has one,
	/// Previous and Next buttons that move through TIPS, the show-on-startup check box, and a
	/// Close button that raises Closing.
	/// </summary>
	public class TipOfTheDay : System.Windows.Forms.UserControl
	{
		public delegate void ClosingEventHandler(object sender, EventArgs e);
		public event ClosingEventHandler Closing;

		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.Label labelTip;
		private System.Windows.Forms.PictureBox pictureTip;
		private System.Windows.Forms.CheckBox checkBoxShow;
		private System.Windows.Forms.Button buttonPrevious;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonClose;
		private string[] tips = new string[0];
		private ImageList images = null;
		private int index = 0;

		public TipOfTheDay()
		{
			InitializeComponent();
		}

		#region Properties
		public string HEADERTEXT { get { return labelHeader.Text; } set { labelHeader.Text = value; } }
		public Font HEADERFONT { get { return labelHeader.Font; } set { labelHeader.Font = value; } }
		public string CLOSEBUTTONTEXT { get { return buttonClose.Text; } set { buttonClose.Text = value; } }
		public string PREVIOUSBUTTONTEXT { get { return buttonPrevious.Text; } set { buttonPrevious.Text = value; } }
		public string NEXTBUTTONTEXT { get { return buttonNext.Text; } set { buttonNext.Text = value; } }
		public string SHOWONSTARTUPTEXT { get { return checkBoxShow.Text; } set { checkBoxShow.Text = value; } }
		public bool SHOWONSTARTUP { get { return checkBoxShow.Checked; } set { checkBoxShow.Checked = value; } }
		/// <summary>
		/// Re-shows the current index, wrapped into the new array's length.
		/// </summary>
		public string[] TIPS { get { return tips; } set { tips = value; loadTip(index); } }
		public ImageList TIPSIMAGES { get { return images; } set { images = value; loadTip(index); } }
		public int INDEX { get { return index; } }
		#endregion

		/// <summary>
		/// Shows tip i; past either end it wraps round to the other end.
		/// </summary>
		public void loadTip(int i)
		{
			// The double modulo wraps negatives too. With 5 tips, -1 gives 4 and 5 gives 0. With
			// no tips the index stays 0.
			index = tips.Length == 0 ? 0 : ((i % tips.Length) + tips.Length) % tips.Length;
			labelTip.Text = tips.Length == 0 ? "" : tips[index];
			// Images are matched to tips by position. A tip past the end of the image list shows
			// no image.
			pictureTip.Image = (images != null && index < images.Images.Count) ? images.Images[index] : null;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.labelHeader = new System.Windows.Forms.Label();
			this.labelTip = new System.Windows.Forms.Label();
			this.pictureTip = new System.Windows.Forms.PictureBox();
			this.checkBoxShow = new System.Windows.Forms.CheckBox();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelHeader
			// 
			this.labelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(458, 56);
			this.labelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureTip
			// 
			this.pictureTip.Location = new System.Drawing.Point(8, 64);
			this.pictureTip.Name = "pictureTip";
			this.pictureTip.Size = new System.Drawing.Size(176, 176);
			this.pictureTip.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// labelTip
			// 
			this.labelTip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelTip.BackColor = System.Drawing.Color.White;
			this.labelTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelTip.Location = new System.Drawing.Point(192, 64);
			this.labelTip.Name = "labelTip";
			this.labelTip.Size = new System.Drawing.Size(258, 216);
			// 
			// checkBoxShow
			// 
			this.checkBoxShow.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.checkBoxShow.Location = new System.Drawing.Point(8, 296);
			this.checkBoxShow.Name = "checkBoxShow";
			this.checkBoxShow.Size = new System.Drawing.Size(176, 24);
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonPrevious.Location = new System.Drawing.Point(192, 296);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(84, 24);
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonNext.Location = new System.Drawing.Point(280, 296);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(84, 24);
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonClose.Location = new System.Drawing.Point(368, 296);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(84, 24);
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// TipOfTheDay
			// 
			this.Controls.Add(this.labelTip);
			this.Controls.Add(this.pictureTip);
			this.Controls.Add(this.checkBoxShow);
			this.Controls.Add(this.buttonPrevious);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.labelHeader);
			this.Name = "TipOfTheDay";
			this.Size = new System.Drawing.Size(458, 330);
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			loadTip(index - 1);
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			loadTip(index + 1);
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// With no handler attached, Close does nothing; the control never hides itself.
			if (Closing != null)
				Closing(this, e);
		}
	}
}

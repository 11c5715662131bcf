// Stand-in for the third-party SteepValley.Windows.Forms control library, which no registry
// serves. It holds only the members that Form1 and WiCLSTARLicence use, written from those
// callers: a text box passing PasswortChar on, a gradient panel, and a panel with a header.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SteepValley.Windows.Forms
{
	public class XPTextBox : TextBox
	{
		public char PasswortChar
		{
			get { return PasswordChar; }
			set { PasswordChar = value; }
		}
	}

	/// <summary>
	/// A panel painted with a vertical gradient from StartColor to EndColor.
	/// </summary>
	public class XPGradientPanel : Panel
	{
		public Color StartColor = Color.White;
		public Color EndColor = Color.Blue;

		public XPGradientPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (Width <= 0 || Height <= 0) return;
			using (Brush b = new LinearGradientBrush(ClientRectangle, StartColor, EndColor, LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(b, ClientRectangle);
		}
	}
}

namespace SteepValley.Windows.Forms.ThemedControls
{
	/// <summary>
	/// Colours and font of an XPSoftBarrier.
	/// </summary>
	public class XPSoftBarrierFormat
	{
		public Color TopBodyColor = Color.White;
		public Color BottomBodyColor = Color.LightSteelBlue;
		public Color LeftHeaderColor = Color.Navy;
		public Color RightHeaderColor = Color.RoyalBlue;
		public Color HeaderTextColor = Color.White;
		public Font HeaderTextFont = SystemFonts.CaptionFont;
		public int HeaderHeight = 32;
	}

	/// <summary>
	/// A panel with a header band (left to right gradient, HeaderText) above a body painted with a
	/// top to bottom gradient.
	/// </summary>
	public class XPSoftBarrier : Panel
	{
		private string headerText = "";
		public bool ShowHeader = true;
		public readonly XPSoftBarrierFormat ThemeFormat = new XPSoftBarrierFormat();

		public XPSoftBarrier()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public string HeaderText
		{
			get { return headerText; }
			set { headerText = value; Invalidate(); }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (Width <= 0 || Height <= 0) return;
			int header = ShowHeader ? System.Math.Min(ThemeFormat.HeaderHeight, Height) : 0;
			Rectangle body = new Rectangle(0, header, Width, Height - header);
			if (body.Height > 0)
				using (Brush b = new LinearGradientBrush(body, ThemeFormat.TopBodyColor, ThemeFormat.BottomBodyColor, LinearGradientMode.Vertical))
					e.Graphics.FillRectangle(b, body);
			if (header > 0)
			{
				Rectangle top = new Rectangle(0, 0, Width, header);
				using (Brush b = new LinearGradientBrush(top, ThemeFormat.LeftHeaderColor, ThemeFormat.RightHeaderColor, LinearGradientMode.Horizontal))
					e.Graphics.FillRectangle(b, top);
				TextRenderer.DrawText(e.Graphics, headerText, ThemeFormat.HeaderTextFont, top, ThemeFormat.HeaderTextColor,
					TextFormatFlags.Left | TextFormatFlags.WordBreak);
			}
		}
	}
}

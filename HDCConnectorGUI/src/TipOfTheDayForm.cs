/*
 * Shows a TipOfTheDay control in a fixed-size dialog and applies any non-null caller settings over
 * the designer defaults before loading the requested tip. When the control raises Closing, the
 * form saves the show-on-startup flag and the current tip index under HKEY_LOCAL_MACHINE, then
 * disposes itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TipOfTheDay;
using Microsoft.Win32;

namespace HDCConnectorGUI
{
	public class TipOfTheDayForm:System.Windows.Forms.Form
	{
		private TipOfTheDay.TipOfTheDay tipOfTheDay1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A null argument keeps the default set in InitializeComponent, while showonstartup and
		/// index are always applied. loadTip runs last so that it sees the tips and images assigned
		/// above.
		/// </summary>
		public TipOfTheDayForm(string close,string next,string previous,string header,Font headerFont,bool showonstartup,string[] tips,ImageList images,string showOnStartUpText, int index)
		{
			InitializeComponent();
			if(close != null)
				this.tipOfTheDay1.CLOSEBUTTONTEXT=close;
			if(previous != null)
				this.tipOfTheDay1.PREVIOUSBUTTONTEXT=previous;
			if(next != null)
				this.tipOfTheDay1.NEXTBUTTONTEXT=next;
			if(headerFont != null)
				this.tipOfTheDay1.HEADERFONT=headerFont;
			if(header != null)
				this.tipOfTheDay1.HEADERTEXT=header;
			this.tipOfTheDay1.SHOWONSTARTUP=showonstartup;
			if(showOnStartUpText != null)
				this.tipOfTheDay1.SHOWONSTARTUPTEXT=showOnStartUpText;
			if(tips != null)
				this.tipOfTheDay1.TIPS=tips;
			if(images != null)
				this.tipOfTheDay1.TIPSIMAGES=images;
			this.tipOfTheDay1.loadTip(index);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.tipOfTheDay1 = new TipOfTheDay.TipOfTheDay();
			this.SuspendLayout();
			// 
			// tipOfTheDay1
			// 
			this.tipOfTheDay1.CLOSEBUTTONTEXT = "Close";
			this.tipOfTheDay1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tipOfTheDay1.HEADERFONT = new System.Drawing.Font("Arial Black", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tipOfTheDay1.HEADERTEXT = "Tif Of The Day";
			this.tipOfTheDay1.Location = new System.Drawing.Point(0, 0);
			this.tipOfTheDay1.Name = "tipOfTheDay1";
			this.tipOfTheDay1.NEXTBUTTONTEXT = "Next";
			this.tipOfTheDay1.PREVIOUSBUTTONTEXT = "Previous";
			this.tipOfTheDay1.SHOWONSTARTUP = true;
			this.tipOfTheDay1.SHOWONSTARTUPTEXT = "Show On Start Up";
			this.tipOfTheDay1.Size = new System.Drawing.Size(458, 330);
			this.tipOfTheDay1.TabIndex = 0;
			this.tipOfTheDay1.TIPS = new string[0];
			this.tipOfTheDay1.Closing += new TipOfTheDay.TipOfTheDay.ClosingEventHandler(this.tipOfTheDay1_Closing);
			// 
			// TipOfTheDayForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 330);
			this.ControlBox = false;
			this.Controls.Add(this.tipOfTheDay1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(464, 336);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(464, 336);
			this.Name = "TipOfTheDayForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TipOfTheDayForm";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both values are stored as strings, such as "True" and "3". CreateSubKey opens the key if
		/// it already exists.
		/// </summary>
		private void tipOfTheDay1_Closing(object sender, System.EventArgs e)
		{
			RegistryKey myKey=Registry.LocalMachine.CreateSubKey("Software\\dranodor\\hdc\\connector");
			myKey.SetValue("tipOfTheDay",tipOfTheDay1.SHOWONSTARTUP.ToString());
			myKey.SetValue("tipOfTheDayNumero",tipOfTheDay1.INDEX.ToString());
			myKey.Close();
			this.Dispose();
		}
	}
}

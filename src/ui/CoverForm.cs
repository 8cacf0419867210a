/*
 * Shows a cover screen that stretches a randomly chosen picture over the whole form and can show a
 * verse in a read-only text box near the bottom. The constructor's flag sets the mode. When it is
 * false, the constructor fills the verse from todayverses.dat and the Close button stays hidden.
 * When it is true, the verse comes only through setScript and the Close button is shown. On load,
 * the picture count comes from UILang.xml.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

namespace pelvovio.ui
{
	/// <summary>
	/// Summary description for CoverForm.
	/// </summary>
	public class CoverForm : System.Windows.Forms.Form
	{
		bool _isTodayVerse = false;
		private System.Windows.Forms.TextBox scripture;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.PictureBox coverImage;

		public CoverForm(bool isTodayVerse)
		{
			_isTodayVerse = isTodayVerse;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			try
			{
				// If this font cannot be created, the Tahoma font set in InitializeComponent
				// stays.
				scripture.Font = new Font("mingliu", 11.25f, FontStyle.Regular);
			}
			catch 
			{
			}

			if (!_isTodayVerse)
			{
			    XmlTextReader reader = null;
				string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			    try
			    {
			        if (File.Exists(exeDir + @"\todayverses.dat"))
			        {
			            reader = new XmlTextReader(exeDir + @"\todayverses.dat");
			            reader.XmlResolver = null;
			            // The element name is "d" followed by the day of the month as
			            // UICommon.int2string formats it with width 2.
			            string elementName = "d" + UICommon.int2string(DateTime.Today.Day, 2);
			            while (reader.Read())
			            {
			                // Only the first matching element is used, and the break ends the scan
			                // there.
			                if (reader.Name == elementName)
			                {
			                    scripture.Text = reader.ReadInnerXml();
			                    scripture.Visible = true;
			                    break;
			                }
			            }
			        }
			    }
                catch 
                { 
                }
				finally
				{
					if (reader != null)
						reader.Close();
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			// The picture box does not dispose the picture that cover_Load read from its file.
			if (disposing && coverImage.Image != null)
				coverImage.Image.Dispose();
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.coverImage = new System.Windows.Forms.PictureBox();
            this.scripture = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // coverImage
            // 
            this.coverImage.Location = new System.Drawing.Point(0, 0);
            this.coverImage.Name = "coverImage";
            this.coverImage.Size = new System.Drawing.Size(240, 240);
            this.coverImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // scripture
            // 
            this.scripture.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.scripture.Location = new System.Drawing.Point(0, 152);
            this.scripture.Multiline = true;
            this.scripture.Name = "scripture";
            this.scripture.ReadOnly = true;
            this.scripture.Size = new System.Drawing.Size(240, 88);
            this.scripture.TabIndex = 1;
            this.scripture.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 22);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CoverForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.scripture);
            this.Controls.Add(this.coverImage);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CoverForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.cover_Load);
            this.Resize += new System.EventHandler(this.CoverForm_Resize);
            this.ResumeLayout(false);
        }

		private void cover_Load(object sender, System.EventArgs e)
		{
			Random random = new Random((int)(DateTime.Now.Ticks));
		    // Next(n) returns 0 to n-1, so adding one gives 1 to n; with the default of 6 the
		    // files tried are cover1.jpg to cover6.jpg.
		    int imageIndex = random.Next(getImageNumber()) + 1;
		    Bitmap bitmap = null;
			string imageFile;
			try
			{
				// Path.Combine: the picture is read by GDI+, which takes no backslash paths on this
				// host.
				imageFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "cover" + imageIndex + ".jpg");
                // A missing file leaves the picture box empty and raises no error.
                if (File.Exists(imageFile))
                {
                    bitmap = new Bitmap(imageFile);
                    this.coverImage.Image = bitmap;
                }
			} 
			catch (System.IO.IOException) 
			{
			}

			this.coverImage.Location = new Point(0,0);
			this.coverImage.Size = new Size(this.Width, this.Height);

			if (!_isTodayVerse)
			{
				this.btnClose.Visible = false;
			}
			else
			{
				this.btnClose.Visible = true;
			}
		}

		private delegate void FlushClient();

		private void CrossThreadFlush()
		{

		}

		public void bone_closed()
		{
			Close();
		}

		private void CoverForm_Resize(object sender, System.EventArgs e)
		{
			// The picture always fills the form; for a 240 by 320 form the verse box is 220 wide,
			// 80 high and starts at y 200.
			coverImage.Size = new Size(Width, Height);
			scripture.Size = new Size(Width - 20, 80);
			scripture.Location = new Point(10, Height - 120);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public void setScript(string words)
		{
			// An empty string leaves the current text and visibility as they are.
			if (words.Length > 0)
			{
				scripture.Text = words;
				scripture.Visible = true;
			}
		}

		private int getImageNumber()
		{
			// default number 6
			int number = 6;
			string langFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\UILang.xml";
			XmlTextReader reader = null;
			if (File.Exists(langFile))
			{
				try
				{
					reader = new XmlTextReader(langFile);
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
						    // The scan goes on to the end of the file, so a later bgcount element
						    // overrides an earlier one.
						    if (reader.Name == "bgcount")
						    {
						        // If parsing fails, the catch keeps the last value that parsed, or
						        // 6.
						        number = Int32.Parse(reader.ReadInnerXml());
						    }
						}
					}
				}
				catch {}
				finally
				{
					if (reader != null) reader.Close();
				}
			}
			return number;
		}
	}
}

/*
 * A header bar with a book and chapter picker plus a go button for each of two windows (ID 0 on
 * the left, ID 1 on the right), and a sync toggle icon. The owner fills the pickers through
 * updateBookList and updateChapterList and sets book names through the W1BookName and W2BookName
 * properties. Book changes and go clicks are reported back through BCVBookEvent and BCVGoEvent
 * with the window ID. The sync icon flips bone.SIF2.IsSync and raises SyncEvent. All control sizes
 * are scaled from a 240x320 layout using the screen size captured in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace pelvovio.ui
{
	/// <summary>
	/// Summary description for HeaderPanel.
	/// </summary>
	public class HeaderPanel : System.Windows.Forms.Panel, IWindow
	{
        private BibleOne bone;
        /// <summary>
        /// Width and height scale every layout value: base * intScreenWidth / 240 horizontally and
        /// base * intScreenHeight / 320 vertically.
        /// </summary>
        public int intScreenWidth, intScreenHeight = 0, intPercent = 20;

        #region ---Delegate---
        /// <summary>
        /// Raised with window ID 0 or 1 and the book combo's SelectedIndex, which can be -1 when
        /// nothing is selected.
        /// </summary>
        public delegate void BCVBookDelegate(short winID, int book);
        private BCVBookDelegate bcvBookHandler;
        /// <summary>
        /// Explicit add and remove accessors keep subscribers in a private delegate field, which
        /// the class invokes directly after a null check.
        /// </summary>
        public event BCVBookDelegate BCVBookEvent
        {
            add
            {
                bcvBookHandler += value;
            }

            remove
            {
                bcvBookHandler -= value;
            }
        }

        /// <summary>
        /// The book and chapter values are zero-based combo indexes, so chapter 1 is sent as 0.
        /// </summary>
        public delegate void BCVGoDelegate(short winID, int book, int chapter);
        private BCVGoDelegate bcvGoHandler;
        public event BCVGoDelegate BCVGoEvent
        {
            add
            {
                bcvGoHandler += value;
            }

            remove
            {
                bcvGoHandler -= value;
            }
        }

        /// <summary>
        /// Carries the sync state after the toggle has been applied.
        /// </summary>
        public delegate void SyncDelegate(bool update);
        private SyncDelegate syncHandler;
        public event SyncDelegate SyncEvent
        {
            add
            {
                syncHandler += value;
            }

            remove
            {
                syncHandler -= value;
            }
        }

        #endregion

        private System.Windows.Forms.Panel separator;
		private System.Windows.Forms.ComboBox cmbW1Book;
		private System.Windows.Forms.ComboBox cmbW2Book;
		private System.Windows.Forms.PictureBox pcbW1Go;
		private System.Windows.Forms.PictureBox pcbW2Go;
		private System.Windows.Forms.ComboBox cmbW1Chapter;
		private System.Windows.Forms.ComboBox cmbW2Chapter;
		private System.Windows.Forms.PictureBox picSync;
		private System.Windows.Forms.ImageList imlIcons;

		public HeaderPanel(BibleOne bone)
		{
            this.bone = bone;
            intPercent = bone.ratio;
            // Example: ClientSize 240x268 and Width 240 give a height of 268 + 52 = 320, so the
            // panel becomes 240x20 and the designer base sizes apply unchanged.
            intScreenHeight = bone.ClientSize.Height + 52 * bone.Width / 240;
            intScreenWidth = bone.ClientSize.Width;
			// InitializeComponent reads both screen fields to set ClientSize, so they must be
			// assigned first.
			InitializeComponent();

			// Image slots: 0 and 1 are the window 1 go button (normal and pressed), 2 and 3 are
			// the window 2 go button, 4 and 5 are sync on, 6 and 7 are sync off.
			if (this.bone.SIF2.IsSync)
			{
				picSync.Image = imlIcons.Images[4];
			}
			else
			{
				picSync.Image = imlIcons.Images[6];
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HeaderPanel));
            this.imlIcons = new System.Windows.Forms.ImageList();
            this.pcbW1Go = new System.Windows.Forms.PictureBox();
            this.pcbW2Go = new System.Windows.Forms.PictureBox();
            this.separator = new System.Windows.Forms.Panel();
            this.cmbW1Book = new System.Windows.Forms.ComboBox();
            this.cmbW2Book = new System.Windows.Forms.ComboBox();
            this.cmbW1Chapter = new System.Windows.Forms.ComboBox();
            this.cmbW2Chapter = new System.Windows.Forms.ComboBox();
            this.picSync = new System.Windows.Forms.PictureBox();
            // 
            // imlIcons
            // 
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.imlIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // pcbW1Go
            // 
            this.pcbW1Go.Image = ((System.Drawing.Image)(resources.GetObject("pcbW1Go.Image")));
            this.pcbW1Go.Location = new System.Drawing.Point(90, 0);
            this.pcbW1Go.Size = new System.Drawing.Size(20, 18);
            this.pcbW1Go.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pcbW1Go.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pcbW1Go_MouseUp);
            this.pcbW1Go.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pcbW1Go_MouseDown);
            // 
            // pcbW2Go
            // 
            this.pcbW2Go.Image = ((System.Drawing.Image)(resources.GetObject("pcbW2Go.Image")));
            this.pcbW2Go.Location = new System.Drawing.Point(220, 0);
            this.pcbW2Go.Size = new System.Drawing.Size(20, 18);
            this.pcbW2Go.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pcbW2Go.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pcbW2Go_MouseUp);
            this.pcbW2Go.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pcbW2Go_MouseDown);
            // 
            // separator
            // 
            this.separator.BackColor = System.Drawing.Color.White;
            this.separator.Location = new System.Drawing.Point(110, 0);
            this.separator.Size = new System.Drawing.Size(4, 18);
            // 
            // cmbW1Book
            // 
            this.cmbW1Book.Size = new System.Drawing.Size(50, 20);
            this.cmbW1Book.SelectedIndexChanged += new System.EventHandler(this.cmbW1Book_SelectedIndexChanged);
            // 
            // cmbW2Book
            // 
            this.cmbW2Book.Location = new System.Drawing.Point(130, 0);
            this.cmbW2Book.Size = new System.Drawing.Size(50, 20);
            this.cmbW2Book.SelectedIndexChanged += new System.EventHandler(this.cmbW2Book_SelectedIndexChanged);
            // 
            // cmbW1Chapter
            // 
            this.cmbW1Chapter.Location = new System.Drawing.Point(48, 0);
            this.cmbW1Chapter.Size = new System.Drawing.Size(42, 20);
            // 
            // cmbW2Chapter
            // 
            this.cmbW2Chapter.Location = new System.Drawing.Point(178, 0);
            this.cmbW2Chapter.Size = new System.Drawing.Size(42, 20);
            // 
            // picSync
            // 
            this.picSync.Image = ((System.Drawing.Image)(resources.GetObject("picSync.Image")));
            this.picSync.Location = new System.Drawing.Point(110, 0);
            this.picSync.Size = new System.Drawing.Size(16, 20);
            this.picSync.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSync.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSync_MouseUp);
            this.picSync.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSync_MouseDown);
            // 
            // HeaderPanel
            // 
            this.ClientSize = new System.Drawing.Size(240 * this.intScreenWidth / 240,  20 * this.intScreenHeight / 320);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picSync);
            this.Controls.Add(this.cmbW2Chapter);
            this.Controls.Add(this.cmbW1Chapter);
            this.Controls.Add(this.separator);
            this.Controls.Add(this.pcbW2Go);
            this.Controls.Add(this.pcbW1Go);
            this.Controls.Add(this.cmbW1Book);
            this.Controls.Add(this.cmbW2Book);
            this.Resize += new System.EventHandler(this.HeaderPanel_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.HeaderPanel_Paint);
        }
		#endregion

		public string W1BookName
		{
			get { return cmbW1Book.Text; }
			set 
			{
				// The setter only acts when the text changes or the value is empty. An empty name
				// hides the window 0 group. Any other name raises the book event with the
				// resulting index and shows the group.
				if (cmbW1Book.Text != value || value == "")
				{
					cmbW1Book.Text = value;
					if (value.Length > 0)
					{
						if (bcvBookHandler != null)
						{
							bcvBookHandler(0, cmbW1Book.SelectedIndex);
						}
						setVisible(0, true);
					}
					else
					{
						setVisible(0, false);
					}
					this.Refresh();
				}
			}
		}
		public string W1Chapter
		{
			get { return cmbW1Chapter.Text; }
			set 
			{
				// Chapter setters only set the text and repaint; they raise no event.
				cmbW1Chapter.Text = value;
				this.Refresh();
			}
		}

		public string W2BookName
		{
			get { return cmbW2Book.Text; }
			set 
			{
				// The extra !Visible test lets the same name, assigned again, show a hidden window
				// 2 group and raise the book event again.
				if (cmbW2Book.Text != value || value == "" || !cmbW2Book.Visible)
				{
					cmbW2Book.Text = value;
					if (value.Length > 0)
					{
						if (bcvBookHandler != null)
						{
							bcvBookHandler(1, cmbW2Book.SelectedIndex);
						}
						setVisible(1, true);
					}
					else
					{
						setVisible(1, false);
					}
					this.Refresh();
				}
			}
		}
		public string W2Chapter
		{
			get { return cmbW2Chapter.Text; }
			set 
			{
				cmbW2Chapter.Text = value;
				this.Refresh();
			}
		}
		
		/// <summary>
		/// Sizes are set before positions because each Left is computed from the widths. Window 1
		/// packs left to right and window 2 packs right to left from the screen edge. At width 240
		/// window 1 spans 0 to 112 and window 2 spans 128 to 240; the separator fills 112 to 128,
		/// and sync sits at (240 - 16) / 2 = 112, drawn over the separator because it was added to
		/// Controls first.
		/// </summary>
		private void HeaderPanel_Resize(object sender, System.EventArgs e)
		{
            pcbW1Go.Size = new System.Drawing.Size(20 * intScreenWidth / 240, 18 * intScreenHeight / 320);
            pcbW1Go.SizeMode = PictureBoxSizeMode.StretchImage;
            pcbW2Go.Size = new System.Drawing.Size(20 * intScreenWidth / 240, 18 * intScreenHeight / 320);
            pcbW2Go.SizeMode = PictureBoxSizeMode.StretchImage;
            separator.Size = new System.Drawing.Size(4 * intScreenWidth / 240, 18 * intScreenHeight / 320);
            cmbW1Book.Size = new System.Drawing.Size(50 * intScreenWidth / 240, 20 * intScreenHeight / 320);
            cmbW2Book.Size = new System.Drawing.Size(50 * intScreenWidth / 240, 20 * intScreenHeight / 320);
            cmbW1Chapter.Size = new System.Drawing.Size(42 * intScreenWidth / 240, 20 * intScreenHeight / 320);
            cmbW2Chapter.Size = new System.Drawing.Size(42 * intScreenWidth / 240, 20 * intScreenHeight / 320);
            picSync.Size = new System.Drawing.Size(16 * intScreenWidth / 240, 20 * intScreenHeight / 320);
            picSync.SizeMode = PictureBoxSizeMode.StretchImage;

			cmbW1Book.Left = 0;
			cmbW1Chapter.Left = cmbW1Book.Left + cmbW1Book.Width;
			pcbW1Go.Left = cmbW1Chapter.Left + cmbW1Chapter.Width;

			pcbW2Go.Left = intScreenWidth - pcbW2Go.Width;
			cmbW2Chapter.Left = pcbW2Go.Left - cmbW2Chapter.Width;
			cmbW2Book.Left = cmbW2Chapter.Left - cmbW2Book.Width;

			separator.Left = pcbW1Go.Left + pcbW1Go.Width;
			separator.Width = cmbW2Book.Left - separator.Left;
			
			picSync.Left = (intScreenWidth - picSync.Width) / 2;
		}

		private void HeaderPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			using (SolidBrush brush = new SolidBrush(Color.White))
				e.Graphics.FillRectangle(brush, new Rectangle(0,0,this.Width,this.Height)); 
		}

		/// <summary>
		/// The pressed image is shown on mouse down; mouse up restores the normal image.
		/// </summary>
		private void pcbW1Go_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pcbW1Go.Image = imlIcons.Images[1];
		}

		private void pcbW1Go_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pcbW1Go.Image = imlIcons.Images[0];
			// The go event fires only when both a book and a chapter are selected.
			if (cmbW1Book.SelectedIndex >= 0 && cmbW1Chapter.SelectedIndex >= 0)
			{
				if (bcvGoHandler != null)
				{
					bcvGoHandler(0, cmbW1Book.SelectedIndex, cmbW1Chapter.SelectedIndex);
				}
			}
		}

		private void pcbW2Go_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pcbW2Go.Image = imlIcons.Images[3];
		}

		private void pcbW2Go_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pcbW2Go.Image = imlIcons.Images[2];
			if (cmbW2Book.SelectedIndex >= 0 && cmbW2Chapter.SelectedIndex >= 0)
			{
				if (bcvGoHandler != null)
				{
					bcvGoHandler(1, cmbW2Book.SelectedIndex, cmbW2Chapter.SelectedIndex);
				}
			}
		}

		private void cmbW1Book_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bcvBookHandler != null)
			{
				bcvBookHandler(0, cmbW1Book.SelectedIndex);
			}
		}

		private void cmbW2Book_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bcvBookHandler != null)
			{
				bcvBookHandler(1, cmbW2Book.SelectedIndex);
			}
		}

		/// <summary>
		/// The pressed image shows the current state, before the toggle on mouse up.
		/// </summary>
		private void picSync_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bone.SIF2.IsSync)
			{
				picSync.Image = imlIcons.Images[5];
			}
			else
			{
				picSync.Image = imlIcons.Images[7];
			}
		}

		private void picSync_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The shared SIF2 state is flipped first, so the icon and SyncEvent subscribers both
			// see the new value.
			bool isSync = !bone.SIF2.IsSync;
			bone.SIF2.IsSync = isSync;
			if (isSync)
			{
				picSync.Image = imlIcons.Images[4];
			}
			else
			{
				picSync.Image = imlIcons.Images[6];
			}

			if (syncHandler != null)
			{
				syncHandler(isSync);
			}
		}

		#region --IWindow---
		/// <summary>
		/// Only the font name is taken; the combo keeps its own size and uses a regular style. A
		/// null font leaves that combo unchanged.
		/// </summary>
		public void updateUI(Font font1, Font font2)
		{
			if(font1 != null)
			{
				cmbW1Book.Font = new System.Drawing.Font(font1.Name, cmbW1Book.Font.Size, FontStyle.Regular);
			}
			if(font2 != null)
			{
				cmbW2Book.Font = new System.Drawing.Font(font2.Name, cmbW2Book.Font.Size, FontStyle.Regular);
			}
		}

		/// <summary>
		/// The chapter list is cleared along with the books because its chapters belong to the old
		/// list. A null array hides the group, and any winID other than 0 targets window 2.
		/// </summary>
		public void updateBookList(short winID, string[] names)
		{
			int ii;
			if (winID == 0)
			{
				cmbW1Book.Items.Clear();
				cmbW1Chapter.Items.Clear();
				if (names != null)
				{
					for(ii = 0; ii < names.Length; ii++)
					{
						cmbW1Book.Items.Add(names[ii]);
					}
					setVisible(winID, true);
				}
				else
				{
					setVisible(winID, false);
				}
			}
			else
			{
				cmbW2Book.Items.Clear();
				cmbW2Chapter.Items.Clear();
				if (names != null)
				{
					for(ii = 0; ii < names.Length; ii++)
					{
						cmbW2Book.Items.Add(names[ii]);
					}
					setVisible(winID, true);
				}
				else
				{
					setVisible(winID, false);				
				}
			}
		}

		public void setVisible(short winID, bool isVisible)
		{
			if(winID == 0)
			{
				cmbW1Book.Visible = isVisible;
				cmbW1Chapter.Visible = isVisible;
				pcbW1Go.Visible = isVisible;
			}
			else
			{
				cmbW2Book.Visible = isVisible;
				cmbW2Chapter.Visible = isVisible;
				pcbW2Go.Visible = isVisible;
			}
		}

		/// <summary>
		/// Adds the strings "1" to maxChapter and selects the first one. When maxChapter is 0 or
		/// less the list stays empty, which blocks the go button.
		/// </summary>
		public void updateChapterList(short winID, int maxChapter)
		{
			int ii;
			if (winID == 0)
			{
				cmbW1Chapter.Items.Clear();
				for(ii = 1; ii <= maxChapter; ii++ ) 
				{
					cmbW1Chapter.Items.Add(ii.ToString());
				}
				if (cmbW1Chapter.Items.Count > 0)
				{
					cmbW1Chapter.SelectedIndex = 0;
				}
			}
			else
			{
				cmbW2Chapter.Items.Clear();
				for(ii = 1; ii <= maxChapter; ii++ ) 
				{
					cmbW2Chapter.Items.Add(ii.ToString());
				}
				if (cmbW2Chapter.Items.Count > 0)
				{
					cmbW2Chapter.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Re-reads IsSync so the icon matches after the state is changed somewhere other than this
		/// panel's own toggle.
		/// </summary>
		public void updateSyncDisplay()
		{
			if (bone.SIF2.IsSync)
			{
				picSync.Image = imlIcons.Images[4];
			}
			else
			{
				picSync.Image = imlIcons.Images[6];
			}
		}

		/// <summary>
		/// These remaining IWindow members are empty for this panel.
		/// </summary>
		public void updateUISetting(bool isDefault, bool isLoading)
		{

		}

		public void enableDict(bool isEnable)
		{

		}
		public void keyPressEvent(Keys key)
		{}

		public void keySelected(bool isSelected)
		{}
		#endregion
	}
}

/*
 * Shows a horizontal toolbar of square picture-box buttons and reports which one the user clicked.
 * The constructor derives a button side length from the screen height and the panel width. The
 * resize handler lays the buttons out left to right at that size. Each button shows a pressed
 * image from imlIcons on mouse down, restores its normal image on mouse up, and then raises
 * PressControlEvent with its ICON value. The boolean properties let the host hide buttons, and for
 * GoTo and Dict also disable them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace pelvovio.ui
{
	public partial class ToolbarPanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Overwritten by the constructor; imagesHW is computed only there, so changing these
		/// fields later does not resize the buttons.
		/// </summary>
		public int intScreenHeight = 0;
		public int intPercent=20;
		/// <summary>
		/// Ids passed to PressControlEvent handlers. A button whose id is k uses imlIcons image 2k
		/// as its normal image and 2k+1 as its pressed image, so GOTO uses 0/1 and READING uses
		/// 24/25.
		/// </summary>
		public enum ICON
		{
			GOTO=0,
			TITLEBAR,
			BMLIST,
			INTRO,
			COMMENT,
			PERSON,
			TABLES,
			ARTICLES,
			MAP,
			MMLJ,
			DICT,
			EXTRA,
			READING
		}
		
		public delegate void PressControlDelegate(int id);
		/// <summary>
		/// Backing store for PressControlEvent; it is null while no handler is subscribed.
		/// </summary>
		private PressControlDelegate pressControlHandler;


		/// <summary>
		/// Explicit accessors combine subscribers into pressControlHandler, and every subscriber is
		/// called in turn when a button is released.
		/// </summary>
		public event PressControlDelegate PressControlEvent
		{
			add
			{
				this.pressControlHandler = (PressControlDelegate) Delegate.Combine(this.pressControlHandler, value);
			}
			remove
			{
				this.pressControlHandler = (PressControlDelegate) Delegate.Remove(this.pressControlHandler, value);
			}
		}

		/// <summary>
		/// Side length in pixels of every square button, fixed at construction.
		/// </summary>
		public int imagesHW;
		/// <summary>
		/// The ratio is used as a divisor, so a ratio of zero throws DivideByZeroException.
		/// </summary>
		public ToolbarPanel(int height,int width, int ratio)
		{
			this.intPercent = ratio;
			this.intScreenHeight = height;
			this.imagesHW = this.intScreenHeight / this.intPercent;
			// Caps the side so that each button plus its 2-pixel gap fits in a thirteenth of the
			// width. For example, height 800 and ratio 20 give 40; width 480 gives 480/13 = 36,
			// which is less than 42, so the side becomes 34.
			if(((width/13)<(this.imagesHW+2))) this.imagesHW=((width/13)-2);
			
			this.InitializeComponent();
			// The height is the side plus 2 because the resize layout places buttons at y = 1,
			// which leaves one pixel above and below.
			this.Size = new Size(width, this.imagesHW+2);
			
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		/// <summary>
		/// Unlike most of the other flags, this one also sets Enabled, so a hidden GoTo button
		/// cannot take clicks.
		/// </summary>
		public bool GoToEnable
		{			
			set
			{
				this.ptbGoto.Enabled = value;
				this.ptbGoto.Visible = value;				 
			}
		}
		public bool BMEnable
		{
			set
			{
				
				this.ptbBMList.Visible = value;
			}
		}
		public bool IntroEnable
		{
			set
			{
				
				this.ptbIntro.Visible = value;
			}
		}
		public bool CommentEnable
		{
			set
			{
				
				this.ptbComment.Visible = value;
			}
		}
		public bool PersonEnable
		{
			set
			{
				
				this.ptbPerson.Visible = value;
			}
		}
		public bool TableEnable
		{
			set
			{
				
				this.ptbTables.Visible = value;
			}
		}
		public bool ArticleEnable
		{
			set
			{
				
				this.ptbArticle.Visible = value;
			}
		}
		public bool MapEnable
		{
			set
			{
				
				this.ptbMap.Visible = value;
			}
		}
		public bool MiscEnable
		{
			set
			{
				
				this.ptbMMLJ.Visible = value;
			}
		}
		/// <summary>
		/// The getter reports Enabled rather than Visible; the setter keeps the two in step.
		/// </summary>
		public bool DictEnable
		{
			get
			{
				return (this.ptbDict.Enabled);
			}
			set
			{
				
				this.ptbDict.Enabled = value;
				this.ptbDict.Visible = value;
			}
		}
		public bool ExtraEnable
		{
			set
			{
				
				this.ptbExtra.Visible = value;
			}
		}
		/// <summary>
		/// Controls ptbLogo, the button that raises ICON.READING.
		/// </summary>
		public bool LogoEnable
		{
			set
			{
				
				this.ptbLogo.Visible = value;
			}
		}
		/// <summary>
		/// Restores the normal image before notifying, so the button looks released while handlers
		/// run.
		/// </summary>
		private void ptbGoto_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbGoto.Image = this.imlIcons.Images[0];
			// With no subscribers the click is dropped, but the image has still been reset.
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.GOTO);
			}
		}

		/// <summary>
		/// Shows the pressed image; the matching MouseUp restores it.
		/// </summary>
		private void ptbGoto_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbGoto.Image = this.imlIcons.Images[1];
		}

		private void ptbTitleBar_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbTitleBar.Image = this.imlIcons.Images[2];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.TITLEBAR);
			}
		}

		private void ptbTitleBar_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbTitleBar.Image = this.imlIcons.Images[3];
		}

		private void ptbBMList_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbBMList.Image = this.imlIcons.Images[4];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.BMLIST);
			}
		}

		private void ptbBMList_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbBMList.Image = this.imlIcons.Images[5];
		}

		private void ptbIntro_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbIntro.Image = this.imlIcons.Images[6];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.INTRO);
			}
		}

		private void ptbIntro_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbIntro.Image = this.imlIcons.Images[7];
		}

		private void ptbComment_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbComment.Image = this.imlIcons.Images[8];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.COMMENT);
			}
		}

		private void ptbComment_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbComment.Image = this.imlIcons.Images[9];
		}

		private void ptbPerson_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbPerson.Image = this.imlIcons.Images[10];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.PERSON);
			}
		}

		private void ptbPerson_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbPerson.Image = this.imlIcons.Images[11];
		}

		private void ptbTables_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbTables.Image = this.imlIcons.Images[12];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.TABLES);
			}
		}

		private void ptbTables_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbTables.Image = this.imlIcons.Images[13];
		}

		private void ptbArticle_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbArticle.Image = this.imlIcons.Images[14];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.ARTICLES);
			}
		}

		private void ptbArticle_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbArticle.Image = this.imlIcons.Images[15];
		}

		private void ptbMap_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbMap.Image = this.imlIcons.Images[16];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.MAP);
			}
		}

		private void ptbMap_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbMap.Image = this.imlIcons.Images[17];
		}

		private void ptbMMLJ_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbMMLJ.Image = this.imlIcons.Images[18];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.MMLJ);
			}
		}

		private void ptbMMLJ_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbMMLJ.Image = this.imlIcons.Images[19];
		}

		

		private void ptbDict_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbDict.Image = this.imlIcons.Images[20];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.DICT);
			}
		}

		private void ptbDict_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbDict.Image = this.imlIcons.Images[21];
		}

		private void ptbExtra_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbExtra.Image = this.imlIcons.Images[22];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.EXTRA);
			}
		}

		private void ptbExtra_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbExtra.Image = this.imlIcons.Images[23];
		}

		/// <summary>
		/// The logo button follows the same image pairing but reports READING, not a LOGO id.
		/// </summary>
		private void ptbLogo_MouseUp(object sender, MouseEventArgs e)
		{
			this.ptbLogo.Image = this.imlIcons.Images[24];
			if (this.pressControlHandler != null)
			{
				this.pressControlHandler((int)ICON.READING);
			}
		}

		private void ptbLogo_MouseDown(object sender, MouseEventArgs e)
		{
			this.ptbLogo.Image = this.imlIcons.Images[25];
		}
		/// <summary>
		/// Recomputes positions from scratch whenever it runs. Hidden buttons still keep their
		/// slots, because offset always advances.
		/// </summary>
		private void ToolbarPanel_Resize(object sender, EventArgs e)
		{
			// Left margin of 4 pixels before the first button.
			int offset=4;
			this.ptbGoto.Location = new System.Drawing.Point(offset,1);
			this.ptbGoto.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbGoto.SizeMode = PictureBoxSizeMode.StretchImage;
			// Advances by the side length plus a 2-pixel gap. With imagesHW = 34, the second
			// button starts at x = 40 and the third at x = 76.
			offset+=(this.imagesHW+2);


			this.ptbTitleBar.Location = new System.Drawing.Point(offset,1);
			this.ptbTitleBar.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbTitleBar.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);


			this.ptbBMList.Location = new System.Drawing.Point(offset,1);
			this.ptbBMList.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbBMList.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbIntro.Location = new System.Drawing.Point(offset,1);
			this.ptbIntro.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbIntro.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbComment.Location = new System.Drawing.Point(offset,1);
			this.ptbComment.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbComment.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbPerson.Location = new System.Drawing.Point(offset,1);
			this.ptbPerson.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbPerson.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbTables.Location = new System.Drawing.Point(offset,1);
			this.ptbTables.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbTables.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbArticle.Location = new System.Drawing.Point(offset,1);
			this.ptbArticle.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbArticle.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbMap.Location = new System.Drawing.Point(offset,1);
			this.ptbMap.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbMap.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);
			
			this.ptbMMLJ.Location = new System.Drawing.Point(offset, 1);
			this.ptbMMLJ.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbMMLJ.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			this.ptbDict.Location = new System.Drawing.Point(offset,1);
			this.ptbDict.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbDict.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);


			// The logo is placed before Extra, so the on-screen order differs from the ICON order
			// near the end.
			this.ptbLogo.Location = new System.Drawing.Point(offset,1);
			this.ptbLogo.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbLogo.SizeMode = PictureBoxSizeMode.StretchImage;
			offset+=(this.imagesHW+2);

			// Last button, so offset is not advanced after it.
			this.ptbExtra.Location = new System.Drawing.Point(offset, 1);
			this.ptbExtra.Size = new System.Drawing.Size(this.imagesHW, this.imagesHW);
			this.ptbExtra.SizeMode = PictureBoxSizeMode.StretchImage;
		}
	}
}

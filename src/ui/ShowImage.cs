/*
 * Shows one picture inside a black panel, either fitted to the panel or at a fixed 25, 50, 75 or
 * 100 percent scale, and lets the user pan it by dragging or with the arrow keys. Every scale
 * choice, new image and resize goes through setImage or stretchImage, which size and centre the
 * inner picture box. The `mode` field remembers the last choice so it can be applied again. At 100
 * percent the panel's own Paint handler also draws the image itself at the offset kept in
 * imgX/imgY. The right-click menu is rebuilt on each popup, with an optional submenu of content
 * names whose pick is passed out through SelectContentEvent. A static helper turns an encoded
 * image file into an in-memory Bitmap by way of a temporary file.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace pelvovio.ui
{
    /// <summary>
    /// The panel hosts one PictureBox and also serves as an IWindow, though most of that interface
    /// is implemented as empty methods.
    /// </summary>
    public class ShowImage : System.Windows.Forms.Panel, IWindow
    {
        /// <summary>
        /// The order matters: mode is stored as an int, and the switches compare it against these
        /// values cast to int.
        /// </summary>
        public enum MODE
        {
            P25 = 0, P50, P75, P100, STRETCH
        };
        /// <summary>
        /// Raised from mi_Click with the text of the chosen content entry.
        /// </summary>
        public delegate void SelectContentDelegate(string selectedContent);
        public event SelectContentDelegate SelectContentEvent
        {
            add
            {
                selectContentHandler += value;
            }
            remove
            {
                selectContentHandler -= value;
            }
        }
        /// <summary>
        /// Backing delegate for the explicit event accessors; it is null while nobody is
        /// subscribed, so callers test it before invoking.
        /// </summary>
        private SelectContentDelegate selectContentHandler;

        /// <summary>
        /// Only read in selectMode_Popup and mi_Click, through its SIF2 member.
        /// </summary>
        private BibleOne bone; //just a referrence
        /// <summary>
        /// Holds a MODE value as an int; it starts as STRETCH in the constructor and is changed
        /// only by the menu click handlers.
        /// </summary>
        private int mode;
        private System.Windows.Forms.ContextMenu selectMode;
        private System.Windows.Forms.MenuItem menuNormal;
        private System.Windows.Forms.MenuItem menuStretch;

        private System.Windows.Forms.PictureBox displayedImg;
        /// <summary>
        /// Same image as displayedImg.Image, kept separately so drawImage and the panel mouse
        /// handler can check for a picture without touching the box.
        /// </summary>
        private Image img;
        /// <summary>
        /// Set on every Paint and used only by drawImage within that paint.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Pan offset shared by both drag paths: processImageMoving treats it as the image's offset
        /// inside the box, processBoxMoving as the box's position in the panel.
        /// </summary>
        private int imgX, imgY;
        /// <summary>
        /// The four down/up coordinates describe one gesture; resetVariables sets all of them back
        /// to -1 once each gesture has been handled.
        /// </summary>
        private int downX;
        private int downY;
        private int upX;
        private int upY;
        private int displayedWidth;
        private int displayedHeight;
        private System.Windows.Forms.MenuItem menuQuad;
        private System.Windows.Forms.MenuItem menu3Quad;
        private System.Windows.Forms.MenuItem menuHalf;
        private System.Windows.Forms.MenuItem menuContent;

        /// <summary>
        /// Last size handled by ShowImage_Resize; both start at 0, so the first resize to a
        /// non-zero size is always processed.
        /// </summary>
        private int prevWidth;
        private int prevHeight;
        /// <summary>
        /// List of content names for the popup submenu, plus the SIF2.Content constant that picks
        /// which stored value is shown as checked.
        /// </summary>
        private ArrayList _availableContent;
        private short _selectType;

        /// <summary>
        /// InitializeComponent must run first, because the lines after it use displayedImg; the box
        /// starts at the panel's size at construction time.
        /// </summary>
        public ShowImage(BibleOne bone)
        {
            this.bone = bone;

            InitializeComponent();
            mode = (int)MODE.STRETCH;
            displayedWidth = this.Width;
            displayedHeight = this.Height;
            displayedImg.Left = 0;
            displayedImg.Top = 0;
            displayedImg.Width = displayedWidth;
            displayedImg.Height = displayedHeight;
            // The box covers most of the panel, so it needs its own mouse and key handlers; both
            // the box and the panel send arrow keys to the same handler.
            displayedImg.MouseDown += new MouseEventHandler(this.displayedImg_MouseDown);
            displayedImg.MouseUp += new MouseEventHandler(this.displayedImg_MouseUp);
            displayedImg.KeyDown += new KeyEventHandler(this.ShowImage_KeyDown);
            this.KeyDown += new KeyEventHandler(this.ShowImage_KeyDown);
            this.Resize += new EventHandler(this.ShowImage_Resize);
            resetVariables();
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.displayedImg = new System.Windows.Forms.PictureBox();
            this.selectMode = new ContextMenu();
            this.menuNormal = new MenuItem();
            this.menuQuad = new MenuItem();
            this.menuHalf = new MenuItem();
            this.menu3Quad = new MenuItem();
            this.menuStretch = new MenuItem();
            this.menuContent = new MenuItem();
            // 
            // displayedImg
            // 
            this.displayedImg.ContextMenu = this.selectMode;
            this.displayedImg.Size = new System.Drawing.Size(240, 270);
            this.displayedImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // selectMode
            //
            this.selectMode.Popup += new System.EventHandler(this.selectMode_Popup);            
            //
            // menuNormal
            //
            this.menuNormal.Text = "100%";
            this.menuNormal.Click += new EventHandler(menuNormal_Click);
            //
            // menuQuad
            //
            this.menuQuad.Text = "25%";
            this.menuQuad.Click += new EventHandler(menuQuad_Click);
            //
            // menuHalf
            //
            this.menuHalf.Text = "50%";
            this.menuHalf.Click += new EventHandler(menuHalf_Click);
            //
            // menu3Quad
            //
            this.menu3Quad.Text = "75%";
            this.menu3Quad.Click += new EventHandler(menu3Quad_Click);
            //
            // menuStretch
            //
            this.menuStretch.Checked = true;
            this.menuStretch.Text = "Stretch";
            this.menuStretch.Click += new EventHandler(menuStretch_Click);
            // 
            // ShowImage
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ContextMenu = this.selectMode;
            this.Controls.Add(this.displayedImg);
            this.Text = "BTD";

            this.MouseDown += new MouseEventHandler(ShowImage_MouseDown);
            this.MouseUp += new MouseEventHandler(ShowImage_MouseUp);
            this.Paint += new PaintEventHandler(ShowImage_Paint);
        }

        /// <summary>
        /// Each scale handler sets mode before calling setImage, so with no image loaded the choice
        /// is still kept and used by the next DisplayedImage assignment.
        /// </summary>
        private void menuNormal_Click(object sender, EventArgs e)
        {
            mode = (int)MODE.P100;
            setImage(100);
        }
        private void menuQuad_Click(object sender, EventArgs e)
        {
            mode = (int)MODE.P25;
            setImage(25);
        }
        private void menuHalf_Click(object sender, EventArgs e)
        {
            mode = (int)MODE.P50;
            setImage(50);
        }
        private void menu3Quad_Click(object sender, EventArgs e)
        {
            mode = (int)MODE.P75;
            setImage(75);
        }
        /// <summary>
        /// Sizes the box to ratio percent of the image and centres it on each axis where it is
        /// smaller than the panel area. Example: a 400x300 image at 50 becomes 200x150; in a
        /// 240x270 area that gives Left 20 and Top 60.
        /// </summary>
        private void setImage(int ratio)
        {
            // Returns before the check marks change, so with no image the menu keeps showing the
            // previous choice.
            if (displayedImg.Image == null)
            {
                return;
            }
            menuNormal.Checked = false;
            menuQuad.Checked = false;
            menuHalf.Checked = false;
            menu3Quad.Checked = false;
            menuStretch.Checked = false;
            switch (ratio)
            {
                case 25:
                    menuQuad.Checked = true;
                    break;
                case 50:
                    menuHalf.Checked = true;
                    break;
                case 75:
                    menu3Quad.Checked = true;
                    break;
                case 100:
                    menuNormal.Checked = true;
                    break;
            }
            // Integer arithmetic rounds down, so a 3-pixel-wide image at 25 percent gives a box 0
            // pixels wide.
            displayedImg.Width = displayedImg.Image.Width * ratio / 100;
            displayedImg.Height = displayedImg.Image.Height * ratio / 100;
            // If the box is at least as large as the area it is pinned at 0, and panning is left
            // to the mouse and key handlers.
            if (displayedImg.Width < displayedWidth)
            {
                displayedImg.Left = (displayedWidth - displayedImg.Width) / 2;
            }
            else
            {
                displayedImg.Left = 0;
            }
            if (displayedImg.Height < displayedHeight)
            {
                displayedImg.Top = (displayedHeight - displayedImg.Height) / 2;
            }
            else
            {
                displayedImg.Top = 0;
            }
            displayedImg.SizeMode = PictureBoxSizeMode.StretchImage;
            displayedImg.Visible = true;
            this.Refresh();
        }
        private void menuStretch_Click(object sender, EventArgs e)
        {
            mode = (int)MODE.STRETCH;
            stretchImage();
        }
        /// <summary>
        /// Fits the whole image into the panel area while keeping its aspect ratio, then centres
        /// it. Unlike setImage, it updates the check marks before testing for an image.
        /// </summary>
        private void stretchImage()
        {
            menuQuad.Checked = false;
            menuHalf.Checked = false;
            menu3Quad.Checked = false;
            menuNormal.Checked = false;
            menuStretch.Checked = true;
            if (displayedImg.Image == null)
            {
                return;
            }
            int w = displayedImg.Image.Width;
            int h = displayedImg.Image.Height;

            // Compares the image's height with the height it would have at full panel width.
            // Example: 400x300 in 240x270 gives 300 > 450, which is false, so the box becomes 240
            // x 180 and Top becomes 45.
            if ((h > w * displayedHeight / displayedWidth)) //need height
            {
                displayedImg.Width = displayedHeight * w / h;
                displayedImg.Height = displayedHeight;
            }
            else
            {
                displayedImg.Width = displayedWidth;
                displayedImg.Height = displayedWidth * h / w;
            }
            if (displayedImg.Width < displayedWidth)
            {
                displayedImg.Left = (displayedWidth - displayedImg.Width) / 2;
            }
            else
            {
                displayedImg.Left = 0;
            }
            if (displayedImg.Height < displayedHeight)
            {
                displayedImg.Top = (displayedHeight - displayedImg.Height) / 2;
            }
            else
            {
                displayedImg.Top = 0;
            }
            displayedImg.Visible = true;
            displayedImg.SizeMode = PictureBoxSizeMode.StretchImage;
            // Forces a garbage collection after each refit; drawImage does the same after every
            // draw.
            GC.Collect();
            this.Refresh();
        }
        /// <summary>
        /// Runs at the end of every gesture and key press, so each drag is measured only from its
        /// own mouse-down.
        /// </summary>
        private void resetVariables()
        {
            downX = -1;
            downY = -1;
            upX = -1;
            upY = -1;
        }
        /// <summary>
        /// Pans the image inside a box that is smaller than it by keeping imgX in the range from
        /// (box width - image width) to 0, and likewise for Y. Example: a 400-wide image in a
        /// 240-wide box allows -160 to 0; a drag of +150 from -100 is clamped to 0.
        /// </summary>
        private void processImageMoving()
        {
            if (displayedImg.Image == null)
            {
                return;
            }

            // A positive x means the pointer moved right, which moves the image right toward
            // offset 0.
            int x = upX - downX;
            int y = upY - downY;

            //image larger than container
            if(displayedImg.Image.Width > displayedImg.Width)
            {
                if(x > 0)
                {
                    if(imgX+x <= 0)
                    {
                        imgX += x;
                    }
                    else
                    {
                        imgX = 0;
                    }
                }
                else
                {
                    if(imgX+x >= displayedImg.Width-displayedImg.Image.Width)
                    {
                        imgX += x;
                    }
                    else
                    {
                        imgX = displayedImg.Width - displayedImg.Image.Width;
                    }
                }
            }
           
            if(displayedImg.Image.Height > displayedImg.Height)
            {
                if(y > 0)
                {
                    if(imgY+y <= 0)
                    {
                        imgY += y;
                    }
                    else
                    {
                        imgY = 0;
                    }
                }
                else
                {
                    if(imgY+y >= displayedImg.Height - displayedImg.Image.Height)
                    {
                        imgY += y;
                    }
                    else
                    {
                        imgY = displayedImg.Height - displayedImg.Image.Height;
                    }
                }
            }

            this.Refresh();
        }
        /// <summary>
        /// Moves the box itself within the panel. On an axis where the box is larger than the
        /// panel, the offset is clamped between (panel size - box size) and 0; otherwise the box is
        /// centred on that axis. It changes Left and Top only and does not call Refresh.
        /// </summary>
        private void processBoxMoving()
        {
            int x = upX - downX;
            int y = upY - downY;

            //image larger than container
            if(displayedImg.Width > this.Width)
            {
                if(x > 0)
                {
                    if(imgX+x <= 0)
                    {
                        imgX += x;
                    }
                    else
                    {
                        imgX = 0;
                    }
                }
                else
                {
                    if(imgX+x >= this.Width-displayedImg.Width)
                    {
                        imgX += x;
                    }
                    else
                    {
                        imgX = this.Width - displayedImg.Width;
                    }
                }
            }
            else
            {
                // Centring here overwrites any offset left in imgX by processImageMoving.
                imgX = (this.Width - displayedImg.Width)/2;
            }
            if(displayedImg.Height > this.Height)
            {
                if(y > 0)
                {
                    if(imgY+y <= 0)
                    {
                        imgY += y;
                    }
                    else
                    {
                        imgY = 0;
                    }
                }
                else
                {
                    if(imgY+y >= this.Height - displayedImg.Height)
                    {
                        imgY += y;
                    }
                    else
                    {
                        imgY = this.Height - displayedImg.Height;
                    }
                }
            }
            else
            {
                imgY = (this.Height - displayedImg.Height)/2;
            }
            displayedImg.Left = imgX;
            displayedImg.Top = imgY;
        }
        /// <summary>
        /// Used only while 100% is checked; clears the box area and draws the picture at the panned
        /// offset through the Graphics of the current paint.
        /// </summary>
        private void drawImage()
        {
            if (img == null || g == null)
            {
                return;
            }
            try
            {
                g.FillRectangle(new SolidBrush(Color.Black), displayedImg.Bounds);
                g.DrawImage(img, imgX + displayedImg.Left, imgY + displayedImg.Top);
            }
            catch (Exception e)
            {
                MessageBox.Show("[E] SI DI: " + e.Message);
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Panel-level mouse events are those outside the box; the drag is measured between the
        /// down and up positions.
        /// </summary>
        private void ShowImage_MouseDown(object sender, MouseEventArgs e)
        {
            downX = e.X;
            downY = e.Y;
        }
        /// <summary>
        /// The drag is applied only when an image has been set; the coordinates are reset in either
        /// case.
        /// </summary>
        private void ShowImage_MouseUp(object sender, MouseEventArgs e)
        {
            upX = e.X;
            upY = e.Y;
            
            if(img != null)
            {
                processImageMoving();
            }
            resetVariables();
            
        }

        private void ShowImage_Paint(object sender, PaintEventArgs e)
        {
            // The Graphics is the one of this paint, disposed when the paint ends, and its clip is
            // the box bounds of this moment.
            g = e.Graphics;
            g.Clip = new Region(displayedImg.Bounds);
            // Only the 100 percent mode has drawImage paint the image at the panned offset; in the
            // other modes the PictureBox shows it stretched to the box size.
            if (menuNormal.Checked)
            {
                this.drawImage();
            }
        }
        /// <summary>
        /// Assigning an image stores it in both the box and img, then applies the current mode
        /// again. Assigning null clears the picture but keeps the box at its last size and
        /// position.
        /// </summary>
        public Image DisplayedImage 
        { 
            get
            {
                return displayedImg.Image;
            }
            set 
            {
                displayedImg.Image = value;
                img = value;
                if(displayedImg.Image != null)
                {
                    switch(mode)
                    {
                        case (int) MODE.P25:
                            this.setImage(25);
                            break;
                        case (int) MODE.P50:
                            this.setImage(50);
                            break;
                        case (int) MODE.P75:
                            this.setImage(75);
                            break;
                        case (int) MODE.P100:
                            this.setImage(100);
                            break;
                        case (int) MODE.STRETCH:
                            this.stretchImage();
                            break;
                    }
                }
                // Resets the cursor on every assignment, including null.
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Shows the image at 100 percent without changing mode, so the next resize or image
        /// assignment goes back to the previous mode.
        /// </summary>
        public void showNormal()
        {
            this.setImage(100);
        }

        private void displayedImg_MouseDown(object sender, MouseEventArgs e)
        {
            downX = e.X;
            downY = e.Y;
        }

        /// <summary>
        /// Box-level coordinates are relative to the box, so the difference between up and down is
        /// the drag distance, which processBoxMoving uses to shift the box.
        /// </summary>
        private void displayedImg_MouseUp(object sender, MouseEventArgs e)
        {
            upX = e.X;
            upY = e.Y;

            this.processBoxMoving();
            resetVariables();
        }

        /// <summary>
        /// Each arrow key builds a 10-pixel gesture and runs it through processBoxMoving. For Down,
        /// downY is 10 and upY is 0, so y is -10 and the box moves up, showing more of the
        /// picture's lower part; Right likewise moves the box left.
        /// </summary>
        private void ShowImage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up
                || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                if (e.KeyCode == Keys.Down)
                {
                    downX = 0;
                    downY = 10;
                    upX = 0;
                    upY = 0;
                } 
                else if (e.KeyCode == Keys.Up)
                {
                    downX = 0;
                    downY = 0;
                    upX = 0;
                    upY = 10;
                }
                else if (e.KeyCode == Keys.Right)
                {
                    downX = 10;
                    downY = 0;
                    upX = 0;
                    upY = 0;
                }
                else if (e.KeyCode == Keys.Left)
                {
                    downX = 0;
                    downY = 0;
                    upX = 10;
                    upY = 0;
                }
                this.processBoxMoving();
                resetVariables();
            }
        }

         /// <summary>
        /// From an source - local file path(or URL)
        /// to a source - in memory bitmap.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap getBitmap(string source)
        {
            // Relative path, so the file is created in the process's current directory; delTemp
            // must use the same name to remove it.
            string tempfile = @"t1p13ad3b43c.jpg";
            Bitmap tempBitmap = null;
            BinaryReader freader = null;
            BinaryWriter fwriter = null;
            bool copied = false;
            try
            {
                // Both streams are opened inside the try, so a missing source or an unwritable
                // temporary file leaves copied false and the method returns null.
                freader = new BinaryReader(new System.IO.StreamReader(source).BaseStream);
                fwriter = new BinaryWriter(new System.IO.StreamWriter(tempfile).BaseStream);
                /*
                 * The first 100 bytes of the source are stored in reverse order;
                 * they are restored before the rest is copied unchanged.
                 */
                byte[] imgInfo = freader.ReadBytes(100);
                fwriter.Write(reverseBytes(imgInfo));
                int bytesRead = 0;
                // The same buffer is reused for the plain copy, and each write is limited to
                // bytesRead so a short final read does not repeat stale bytes from the previous
                // block.
                bytesRead = freader.Read(imgInfo, 0, 100);
                while (bytesRead > 0)
                {
                    fwriter.Write(imgInfo, 0, bytesRead);
                    bytesRead = freader.Read(imgInfo, 0, 100);
                }
                copied = true;
            }
            catch { }
            finally
            {
                if (freader != null)
                {
                    freader.Close();
                }
                if (fwriter != null)
                {
                    fwriter.Close();
                }
                //do not load image directly from source; a failed copy gives no picture, and the
                //picture is read from memory so that it holds no lock on the temporary file
                if (copied)
                    tempBitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(tempfile)));
            }

            // Null when the copy failed. Because the Bitmap is built in the finally block outside
            // the catch, an exception while decoding the copied bytes reaches the caller.
            return tempBitmap;
        }
        /// <summary>
        /// Returns a new array in reverse order and leaves the input unchanged. Example: {1,2,3},
        /// where i=2 takes in[0], gives {3,2,1}. An empty array gives an empty array.
        /// </summary>
        private static byte[] reverseBytes(byte[] inBytes)
        {
            byte[] retBytes = new byte[inBytes.Length];
            for (int i = retBytes.Length - 1; i >= 0; i--)
            {
                retBytes[i] = inBytes[retBytes.Length - i - 1];
            }
            return retBytes;
        }
        /// <summary>
        /// Removes the temporary file written by getBitmap; a failed delete is ignored, so the file
        /// can stay behind.
        /// </summary>
        public static void delTemp()
        {
            string tempfile = @"t1p13ad3b43c.jpg";
            if (File.Exists(tempfile))
            {
                try
                {
                    File.Delete(tempfile);
                }
                catch { }
            }
        }

        /// <summary>
        /// Matches both the box and the area bounds to the new panel size, then fits the image
        /// again with the current mode so that centring uses the new dimensions.
        /// </summary>
        private void ShowImage_Resize(object sender, EventArgs e)
        {
            if (this.Width != prevWidth || this.Height != prevHeight)
            {
                prevHeight = this.Height;
                prevWidth = this.Width;
                displayedImg.Size = new System.Drawing.Size(this.Width, this.Height);
                displayedWidth = this.Width;
                displayedHeight = this.Height;
                if (displayedImg.Image != null)
                {
                    switch (mode)
                    {
                        case (int)MODE.P25:
                            this.setImage(25);
                            break;
                        case (int)MODE.P50:
                            this.setImage(50);
                            break;
                        case (int)MODE.P75:
                            this.setImage(75);
                            break;
                        case (int)MODE.P100:
                            this.setImage(100);
                            break;
                        case (int)MODE.STRETCH:
                            this.stretchImage();
                            break;
                    }
                }
            }
        }

        #region IWindow Members

        /// <summary>
        /// Only the Stretch and content items take localized text from entries 1 and 2 of
        /// UICommon.IMGTXT_FORM; the percentage items keep their fixed labels.
        /// </summary>
        public void setUILanguage()
        {
            menuStretch.Text = UICommon.IMGTXT_FORM[1];
            menuContent.Text = UICommon.IMGTXT_FORM[2];
        }

        public void updateUISetting(bool isDefault, bool isLoading) {}

        public void enableDict(bool isEnable){}

        public void keyPressEvent(Keys key)
        {
        }

        public void keySelected(bool isSelected)
        {
        }

        #endregion
        /// <summary>
        /// Only stores the list and type; the submenu is built from them the next time the menu
        /// opens.
        /// </summary>
        public void setAvailableContent(short selectType, ArrayList col)
        {
            this._availableContent = col;
            this._selectType = selectType;
        }


        /// <summary>
        /// Rebuilds the menu on every popup so that the content submenu matches the latest list set
        /// by setAvailableContent.
        /// </summary>
        private void selectMode_Popup(System.Object sender, System.EventArgs e)
        {
            this.selectMode.MenuItems.Clear();
            this.selectMode.MenuItems.Add(this.menuQuad);
            this.selectMode.MenuItems.Add(this.menuHalf);
            this.selectMode.MenuItems.Add(this.menu3Quad);
            this.selectMode.MenuItems.Add(this.menuNormal);
            this.selectMode.MenuItems.Add(this.menuStretch);            
            // With no list, or an empty one, the menu has only the five scale items.
            if (_availableContent != null && _availableContent.Count>0) {
                string selectValue = "";
                // Picks which stored SIF2 value should appear checked; any other type reads no
                // stored value.
                switch (this._selectType) {
                    case pelvovio.model.SIF2.Content.DIAGRAM_INTRO:
                        selectValue = bone.SIF2.IntroValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_ARTICLES:
                        selectValue = bone.SIF2.ArticlesValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_PERSON:
                        selectValue = bone.SIF2.PersonValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_TABLE:
                        selectValue = bone.SIF2.TablesValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_MAP:
                        selectValue = bone.SIF2.MapValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_OTHER:
                        selectValue = bone.SIF2.OthersValue;
                        break;
                    default:
                        //no image
                        break;
                }
                try
                {
                    // Any exception from adding the item is caught and ignored, and the submenu is
                    // still rebuilt below.
                    this.selectMode.MenuItems.Add(this.menuContent);
                }
                catch { }
                
                // Old entries are cleared and new MenuItems are created on each popup, so the
                // click handler is attached to each new entry.
                this.menuContent.MenuItems.Clear();
                for (int i=0; i<_availableContent.Count;i++) {
                    MenuItem mi = new MenuItem();
                    mi.Click +=new System.EventHandler(this.mi_Click);
                    mi.Text = _availableContent[i].ToString();
                    this.menuContent.MenuItems.Add(mi);
                    // Entries are matched by ToString text, so several entries with the same text
                    // are all checked.
                    if (_availableContent[i].ToString() == selectValue) {
                        this.menuContent.MenuItems[this.menuContent.MenuItems.Count-1].Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the clicked entry by comparing texts, checks it and unchecks the others. With
        /// duplicate texts the last match sets selectedIndex, and every match is checked.
        /// </summary>
        private void mi_Click(object sender, System.EventArgs e)
        {
            IEnumerator ie = this.menuContent.MenuItems.GetEnumerator();
            MenuItem selectedItem = null;
            MenuItem iterateItem = null;
            selectedItem = (MenuItem)sender;
            int selectedIndex = 0, count = -1;

            while (ie.MoveNext())
            {
                count++;
                iterateItem = (MenuItem)ie.Current;
                if (iterateItem.Text == selectedItem.Text)
                {
                    selectedIndex = count;
                    iterateItem.Checked = true;
                } else {
                    iterateItem.Checked = false;
                }
            }
            
            // The index is used to read the stored list, so the submenu must still be in the same
            // order as _availableContent; the cast expects the entries to be strings.
            String selectedValue = (String)this._availableContent[selectedIndex];
                // Runs before the subscribers are notified, and runs even when nobody is
                // subscribed.
                bone.SIF2.storeSysConfigData();
                if (this.selectContentHandler != null) {
                    this.selectContentHandler(selectedValue);
                }
           
        }


    }
}

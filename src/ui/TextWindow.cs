/*
 * Wraps tagged text into display lines, draws the visible part into an off-screen bitmap, and
 * turns clicks and drags on it into link events, image events and clipboard copies. Setting
 * Contents runs updateUI: processTextByWord fills dispWords with each line's markup and wordSpace
 * with its cumulative token widths, createXML joins the lines, and createDisplayBuffer parses the
 * result, drawing lines from activeLine on and recording hit rectangles. Nothing is drawn before
 * the first Paint stores bufferGraphic. dispWords and wordSpace must stay index-aligned, one entry
 * per display line, since the mouse, highlight and copy code read both by line number.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;


using pelvovio.lib;
using pelvovio.db;

namespace pelvovio.ui
{
	/// <summary>
	/// Summary description for TextWindow.
	/// </summary>
	public class TextWindow : System.Windows.Forms.Panel, IWindow
	{
        public delegate void RefDelegate(int refID);
        /// <summary>
        /// Raised from raiseLinkEvent with the high, middle and low bytes of a clicked link's
        /// packed value, in that order; each byte holds a number parsed from the markup less one,
        /// so the three values are zero-based.
        /// </summary>
        public delegate void BibleDelegate(int b, int c, int v);
        public delegate void ImageDelegate(Image img);
        public delegate void SelectContentDelegate(string selectedContent);

        /// <summary>
        /// Raised with the integer parsed from the attribute of the REF element whose drawn text
        /// was clicked.
        /// </summary>
        public event RefDelegate RefEvent;
        public event BibleDelegate BibleEvent;
        /// <summary>
        /// Receives a new Bitmap decoded from the bytes the data source returns for the clicked
        /// image's id, not the image already shown in the inline PictureBox.
        /// </summary>
        public event ImageDelegate ImageEvent;
        /// <summary>
        /// Raised from mi_Click with the value of the submenu entry the user picked, after the
        /// settings have been stored.
        /// </summary>
        public event SelectContentDelegate SelectContentEvent;

        /// <summary>
        /// Number of display lines an inline picture occupies. Wrapping reserves this many blank
        /// entries per image, the PictureBox is this many font heights tall, and the drawing pass
        /// advances its line counter by the same amount, so all three must agree.
        /// </summary>
        const int LINES_FOR_IMAGE = 8;

        /// <summary>
        /// Source of the settings object SIF2 (scroll type, screen adjust, fonts, brushes, selected
        /// content values) and of PrimaryBible, which must be non-null for BB links to be parsed.
        /// </summary>
        private BibleOne _bone;
        // data source
        /// <summary>
        /// encapsulation of database
        /// </summary>
        private IData _iData;
        /// <summary>
        /// contents to be displayed
        /// </summary>
        private ArrayList contents;

        /// <summary>
        /// Hit rectangles for the links, references and images handled in the latest
        /// createDisplayBuffer pass, in window pixel coordinates; each pass clears them, so they
        /// describe only the last pass.
        /// </summary>
        private ArrayList bblinkCollection;
        private ArrayList refCollection;
        private ArrayList imgCollection;

        // size ===========================
        /// <summary>
        /// width of window at last update
        /// </summary>
        private int prevAvaliableWidth = 0;
        /// <summary>
        /// available width of window for text
        /// </summary>
        private int avaliableWidth = 0;
        /// <summary>
        /// available height of window for text
        /// </summary>
        private int avaliableHeight = 0;
        /// <summary>
        /// height of one line of text
        /// </summary>
        private int fontHeight = 0;
        /// <summary>
        /// Whole lines that fit in the window: avaliableHeight divided by fontHeight with the
        /// remainder dropped, so 268 pixels at 19 per line gives 14.
        /// </summary>
        private int _noOfLines = 0;
        /// <summary>
        /// used to store width of ascii encoding character, should make use of cache of font
        /// </summary>
        private byte[] asciiWidth;
        /// <summary>
        /// width of Chinese character
        /// </summary>
        private byte utf8Width = 0;
        // ===================================

        // text window ======================
        /// <summary>
        /// type of this text window
        ///     1 : normal widnwo
        ///     2 : window for introduction of Bible
        /// </summary>
        private int contentType = 1;
        /// <summary>
        /// Used only as a list and never shown. Item i is a comma-terminated string of cumulative
        /// pixel widths, one number per text token on display line i, such as "7,14,21,"; it is
        /// empty for the blank lines reserved for images.
        /// </summary>
        private ListBox wordSpace;
        /// <summary>
        /// contents displayed by line
        /// </summary>
        private ListBox dispWords;

        /// <summary>
        /// Holds the Graphics of the first Paint event. createDisplayBuffer returns at once while
        /// it is null, and beyond that it is only used to measure the line height when fontHeight
        /// is zero.
        /// </summary>
        private Graphics bufferGraphic;
        /// <summary>
        /// Off-screen image of the visible text, avaliableWidth by avaliableHeight, redrawn by
        /// createDisplayBuffer and copied to the screen in TextWindow_Paint.
        /// </summary>
        private Bitmap doubleBuffer;
        
        /// <summary>
        /// normal font size
        /// </summary>
        private int fontSize;
        /// <summary>
        /// normal font
        /// </summary>
        private Font font;
        /// <summary>
        /// underline font
        /// </summary>
        private Font ulFont;
        /// <summary>
        /// italic font
        /// </summary>
        private Font iFont;
        /// <summary>
        /// bold font
        /// </summary>
        private Font boldFont;

        /// <summary>
        /// Brushes are assigned only in updateUISetting, from the settings or from built-in
        /// defaults; with settings, capBrush reuses the content brush and ulBrush the link brush.
        /// </summary>
        private Brush contentBrush;
        private Brush topicBrush;
        private Brush capBrush;
        private Brush linkBrush;
        private Brush ulBrush;
        private Brush BGBrush;
        private Brush activeHLBrush;
        private Bitmap BGImage;

        //==============
        // vars for active highlight
        private int downX = 0;
        private int upX = 0;
        /// <summary>
        /// Press end of the selection: downL is an absolute display line index with activeLine
        /// already added, downC a count of text tokens and downCPixel a cumulative width from
        /// wordSpace where the highlight starts. downL and downC at -1 mean the press found no
        /// text, which disables dragging and copying.
        /// </summary>
        private int downL = -1,  downCPixel = 0;
        private int downC = -1;
        /// <summary>
        /// Drag end of the selection in the same units as the press fields; -1 means no drag end
        /// has been set since the last release.
        /// </summary>
        private int upL = -1,    upCPixel = 0;
        private int upC = 0;
        /// <summary>
        /// the number of lines shown on current window
        /// active line is the first line
        /// </summary>
        private short activeLine = 0;

        /// <summary>
        /// indicating key is pressed, preventing the same keypress action from being executed
        /// </summary>
        private bool isKeyPressed = false;
        /// <summary>
        /// the ticks of last key pressing action
        /// </summary>
        private long keyPressedTime;

        // vars for popup menu
        private ArrayList _availableContent;
        /// <summary>
        /// Selects which SIF2 content value is checked when the popup submenu opens; set together
        /// with the list in setAvailableContent.
        /// </summary>
        private short _selectType;
        // ====================
        //  text window

        private StringBuilder XMLBuffer = null;

        /// <summary>
        /// The menu is rebuilt on every opening by popupMenu_Popup: Copy always, mnuContent only
        /// when setAvailableContent supplied a non-empty list.
        /// </summary>
        private System.Windows.Forms.ContextMenu popupMenu;
        private System.Windows.Forms.MenuItem mnuCopy;
        private System.Windows.Forms.MenuItem mnuContent;

        /// <summary>
        /// Ids of images already loaded, in document order. The drawing pass compares its image
        /// counter with this count to decide between loading an image and reusing the PictureBox at
        /// the same index of inlineImage.
        /// </summary>
        private ArrayList lastImagePtr = null;
        /// <summary>
        /// PictureBoxes added to Controls for inline images, indexed like lastImagePtr; the
        /// Contents setter removes them from the panel when new content arrives.
        /// </summary>
        private ArrayList inlineImage = null;
        private VScrollBar vsbScrolling;

        /// <summary>
        /// Fields are stored first, then InitializeComponent builds the scrollbar and menus, and
        /// init measures the font and resets the selection; colours and the display font arrive
        /// later through updateUISetting.
        /// </summary>
        public TextWindow(BibleOne bone,IData iData)
        {
            _bone = bone;
            _iData = iData;

            //
            // Required for Windows CE Pocket PC Designer
            //
            InitializeComponent();

            // init non-UI variables
            this.init();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose(disposing);
		}


		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.vsbScrolling = new VScrollBar();
            this.popupMenu = new ContextMenu();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuContent = new System.Windows.Forms.MenuItem();
            // 
            // vsbScrolling
            // 
            this.vsbScrolling.Location = new System.Drawing.Point(224, 0);
            this.vsbScrolling.Maximum = 91;
            this.vsbScrolling.Size = new System.Drawing.Size(18, 268);
            this.vsbScrolling.ValueChanged += new System.EventHandler(this.vsbScrolling_ValueChanged);
            // 
            // popupMenu
            // 
            this.popupMenu.Popup+=new EventHandler(popupMenu_Popup);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Text = "Copy";
            this.mnuCopy.Click+=new EventHandler(mnuCopy_Click);
            //    
            // TextWindow
            //
            this.ContextMenu = popupMenu;
            this.Controls.Add(this.vsbScrolling);
            this.Text = "TextWindow";
            this.Resize += new System.EventHandler(this.TextWindow_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TextWindow_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TextWindow_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TextWindow_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextWindow_MouseUp);
            this.KeyPress+=new KeyPressEventHandler(TextWindow_KeyPress);
        }
		#endregion

        /// <summary>
        /// Keeps the scrollbar flush with the right edge at full height before recomputing the text
        /// area, because updateAvaliableSize subtracts the scrollbar's width when it is visible.
        /// </summary>
        private void TextWindow_Resize(object sender, System.EventArgs e)
        {       
            this.vsbScrolling.Height = this.Height;
            this.vsbScrolling.Location = new Point(this.Width - this.vsbScrolling.Width, 0);
            this.updateAvaliableSize();
        }

        /// <summary>
        /// initialize non-UI component
        /// </summary>
        private void init()
        {
            // Also runs from the first Paint, so it must leave state that updateUI can rebuild
            // from: empty image lists, no selection and measured character widths.
            inlineImage = new System.Collections.ArrayList();
            lastImagePtr = new System.Collections.ArrayList();

            // set to normal text window
            contentType = 1;
            
            // set to default
            downL = -1;
            downC = -1;

            upL = -1;
            upC = -1;

            // Measures character widths for wrapping; with no font assigned yet, changeFont
            // creates a default one first.
            this.changeFont();
        }

        public void updateSetting()
        {
        }

        /// <summary>
        /// indicate whether scrolling is visible
        /// </summary>
        public bool IsScrolling
        {
            get
            {
                return this.vsbScrolling.Visible;
            }
            set
            {
                // Visibility changes avaliableWidth, so the size is recomputed, which rewraps the
                // text whenever the width differs from the one used for the last wrap.
                this.vsbScrolling.Visible = value;
                this.updateAvaliableSize();
            }
        }

        /// <summary>
        /// handle key press
        /// </summary>
        /// <param name="key"></param>
        public void keyPressEvent( Keys key ) 
        {
            switch( key )
            {
                case Keys.Up :
                    break;
                case Keys.Down :
                    break;

                case Keys.Left :
                    break;
                case Keys.Right :
                    break;
            }
        }
        
        /// <summary>
        /// Each item is cast to String and wrapped into display lines; markup inside it is kept for
        /// the drawing pass.
        /// </summary>
        public ArrayList Contents
        {
            get
            {
                return contents;
            }

            set
            {
                if (this.lastImagePtr == null)
                {
                    this.lastImagePtr = new System.Collections.ArrayList();
                    this.inlineImage = new System.Collections.ArrayList();
                }
                else
                {
                    // Pictures of the old content are removed from the panel and both image lists
                    // emptied, so the drawing pass loads images for the new content starting again
                    // from counter 0.
                    foreach (PictureBox pbx in this.inlineImage)
                    {
                        this.Controls.Remove(pbx);
                    }
                    lastImagePtr.Clear();
                    inlineImage.Clear();
                }
                contents = value;

                // Forces a full rewrap and returns the view to the first line.
                updateUI(true);
            }
        }

        private void imageText_ImageLoadedEvent(Bitmap bmp)
        {
            
        }

		/// <summary>
		/// this function should be called while resizing window
		/// </summary>
		private void updateAvaliableSize()
        {
            // check whether scrolling is visible
            if (this.vsbScrolling.Visible)
                avaliableWidth = this.Width - this.vsbScrolling.Width;
            else
                avaliableWidth = this.Width;
            
            // set heigth
            avaliableHeight = this.Height;

            // A Bitmap needs positive dimensions, so a zero or negative size is clamped to 1
            // pixel.
            if (avaliableHeight <= 0)
                avaliableHeight = 1;

            if (avaliableWidth <= 0)
                avaliableWidth = 1;

            try
            {
                // After the new bitmap is filled, updateUI(false) rewraps only if the width
                // changed since the last wrap; createDisplayBuffer then redraws even when only the
                // height changed, which updates the visible line count and scroll range.
                doubleBuffer = new Bitmap(avaliableWidth, avaliableHeight);
                Graphics g = Graphics.FromImage(doubleBuffer);
                g.FillRectangle(new SolidBrush(Color.Blue), 0, 0, this.Width, this.Height);

                this.updateUI(false);
                this.createDisplayBuffer();
            }
            catch (OutOfMemoryException ex)
            {
                // Only an out-of-memory error while allocating or drawing is caught here, and it
                // is reported in a message box.
                MessageBox.Show("[E] TW UA: " + ex.Message);
            }
        }

        // update ui to reflect new contents
        private void updateUI(bool isClearBuffer)
        {
            // Nothing is built or drawn while Contents is null.
            if (contents != null)
            {
                // The ListBoxes serve as plain lists: created on first use and never added to
                // Controls.
                if (wordSpace == null)
                    wordSpace = new ListBox();
                if (dispWords == null)
                    dispWords = new ListBox();

                // Wrapping depends only on the content and the width, so a height-only resize
                // skips it; isClearBuffer forces it after new content, a settings load or the
                // first paint.
                if (isClearBuffer || avaliableWidth != prevAvaliableWidth)
                {
                    wordSpace.Items.Clear();
                    dispWords.Items.Clear();
                    
                    // The old top line may not exist among the rewrapped lines, so the view
                    // returns to the start; processTextByWord sets it to 0 again when any line
                    // results.
                    this.activeLine = 0;
                    this.processTextByWord();

                    // Built after wrapping because it is the concatenation of dispWords.
                    this.createXML();

                    prevAvaliableWidth = this.avaliableWidth;

                    try
                    {
                        doubleBuffer = new Bitmap(avaliableWidth, avaliableHeight);
                    }
                    catch (OutOfMemoryException ex)
                    {
                        MessageBox.Show("[E] TW UUI: " + ex.Message);
                    }
                }

                // Redraws in every case, so a height change still updates the visible line count
                // and the scrollbar.
                this.createDisplayBuffer();
            }
        }

        /// <summary>
        /// Wraps character by character, so a break may fall inside a word, keeping the same line
        /// and width bookkeeping as processTextByWord but reserving no blank lines for images. The
        /// wrap width shrinks by UICommon.SCREEN_ADJUST_WIDTH when the IsScreenAdjust setting is
        /// on.
        /// </summary>
        private void processText()
        {
            if (contents == null)
            {
            }
            else
            {
                StringBuilder curLineBuffer = new StringBuilder();
                StringBuilder filteredLineBuffer = new StringBuilder();
                StringBuilder contentBuffer = new StringBuilder();

                int tIndex = 0;
                int cIndex = 0;

                int cPixel = avaliableWidth;
                if (this._bone.SIF2.IsScreenAdjust)
                    cPixel -= UICommon.SCREEN_ADJUST_WIDTH;

                short nWidth;
                short cWidth;

                String lineBreakTag = "<BR/>";
                char[] letters;
                bool isInTag = false;

                StringBuilder tagBuffer = new StringBuilder();

                activeLine = -1;

                for (tIndex = 0; tIndex < contents.Count; tIndex++)
                {
                    letters = ((String)contents[tIndex]).ToCharArray();

                    curLineBuffer.Remove(0, curLineBuffer.Length);
                    filteredLineBuffer.Remove(0, filteredLineBuffer.Length);
                    
                    nWidth = 0;
                    cWidth = 0;
                    cIndex = 0;
                    
                    for (cIndex = 0; cIndex < letters.Length; cIndex++)
                    {
                        // deal with tag
                        if (letters[cIndex] == '<')
                        {
                            filteredLineBuffer.Append(letters[cIndex]);
                            isInTag = true;

                            tagBuffer.Append(letters[cIndex]);
                        }
                        else if (letters[cIndex] == '>')
                        {
                            filteredLineBuffer.Append(letters[cIndex]);
                            isInTag = false;

                            if (tagBuffer.ToString().Equals("<BR/"))
                            {
                                dispWords.Items.Add(filteredLineBuffer.ToString());
                                filteredLineBuffer.Remove(0, filteredLineBuffer.Length);

                                wordSpace.Items.Add(curLineBuffer.ToString());
                                curLineBuffer.Remove(0, curLineBuffer.Length);

                                cWidth = 0;
                            }
                            
                            tagBuffer.Remove(0, tagBuffer.Length);
                        }
                        else if (isInTag)
                        {
                            filteredLineBuffer.Append(letters[cIndex]);

                            tagBuffer.Append(letters[cIndex]);
                        }
                        // deal with normal letter
                        else
                        {
                            // Characters below 128 take their width from the measured table; every
                            // other character counts as the width measured for a Chinese
                            // character.
                            if (letters[cIndex] < 128)
                                nWidth = this.asciiWidth[letters[cIndex]];
                            else
                                nWidth = utf8Width;

                            cWidth += nWidth;

                            // The same wrap rule as in processTextByWord, but measured per char,
                            // which can split words.
                            if (cWidth >= cPixel)
                            {
                                dispWords.Items.Add(filteredLineBuffer.ToString() + lineBreakTag);
                                filteredLineBuffer.Remove(0, filteredLineBuffer.Length);
                                // adjust cWidth, because next word/letter will be on next line
                                cWidth -= nWidth;

                                wordSpace.Items.Add(curLineBuffer.ToString());
                                curLineBuffer.Remove(0, curLineBuffer.Length);

                                // adjust cWidth, cos cWidth was adjusted
                                cWidth = nWidth;
                            }

                            filteredLineBuffer.Append(letters[cIndex]);

                            curLineBuffer.Append(cWidth.ToString() + ",");
                        }
                        
                    }

                    // handle reset line
                    if (filteredLineBuffer.Length > 0)
                    {
                        dispWords.Items.Add(filteredLineBuffer.ToString() + lineBreakTag);
                        wordSpace.Items.Add(curLineBuffer.ToString());
                        filteredLineBuffer.Remove(0, filteredLineBuffer.Length);

                        cWidth = 0;
                    }
                }

                if (dispWords.Items.Count > 0 && activeLine < 0)
                    activeLine = 0;
            }
        }

        /// <summary>
        /// Same per-character wrapping as processText, but always over the full available width,
        /// without the screen adjustment.
        /// </summary>
        private void processTextFullWidth()
        {
            if (contents == null)
            {
            }
            else
            {
                StringBuilder curLineBuffer = new StringBuilder();
                StringBuilder filteredLineBuffer = new StringBuilder();
                StringBuilder contentBuffer = new StringBuilder();

                int tIndex = 0;
                int cIndex = 0;

                int cPixel = avaliableWidth;
                
                short nWidth;
                short cWidth;

                String lineBreakTag = "<BR/>";
                char[] letters;
                bool isInTag = false;

                StringBuilder tagBuffer = new StringBuilder();

                activeLine = -1;

                for (tIndex = 0; tIndex < contents.Count; tIndex++)
                {
                    letters = ((String)contents[tIndex]).ToCharArray();

                    curLineBuffer.Remove(0, curLineBuffer.Length);
                    filteredLineBuffer.Remove(0, filteredLineBuffer.Length);
                    
                    nWidth = 0;
                    cWidth = 0;
                    cIndex = 0;
                    
                    for (cIndex = 0; cIndex < letters.Length; cIndex++)
                    {
                        // deal with tag
                        if (letters[cIndex] == '<')
                        {
                            filteredLineBuffer.Append(letters[cIndex]);
                            isInTag = true;

                            tagBuffer.Append(letters[cIndex]);
                        }
                        else if (letters[cIndex] == '>')
                        {
                            filteredLineBuffer.Append(letters[cIndex]);
                            isInTag = false;

                            if (tagBuffer.ToString().Equals("<BR/"))
                            {
                                dispWords.Items.Add(filteredLineBuffer.ToString());
                                filteredLineBuffer.Remove(0, filteredLineBuffer.Length);

                                wordSpace.Items.Add(curLineBuffer.ToString());
                                curLineBuffer.Remove(0, curLineBuffer.Length);

                                cWidth = 0;
                            }
                            
                            tagBuffer.Remove(0, tagBuffer.Length);
                        }
                        else if (isInTag)
                        {
                            filteredLineBuffer.Append(letters[cIndex]);

                            tagBuffer.Append(letters[cIndex]);
                        }
                        // deal with normal letter
                        else
                        {
                            if (letters[cIndex] < 128)
                                nWidth = this.asciiWidth[letters[cIndex]];
                            else
                                nWidth = utf8Width;

                            cWidth += nWidth;

                            if (cWidth >= cPixel)
                            {
                                dispWords.Items.Add(filteredLineBuffer.ToString() + lineBreakTag);
                                filteredLineBuffer.Remove(0, filteredLineBuffer.Length);
                                // adjust cWidth, because next word/letter will be on next line
                                cWidth -= nWidth;

                                wordSpace.Items.Add(curLineBuffer.ToString());
                                curLineBuffer.Remove(0, curLineBuffer.Length);

                                // adjust cWidth, cos cWidth was adjusted
                                cWidth = nWidth;
                            }

                            filteredLineBuffer.Append(letters[cIndex]);

                            curLineBuffer.Append(cWidth.ToString() + ",");
                        }
                        
                    }

                    // handle reset line
                    if (filteredLineBuffer.Length > 0)
                    {
                        dispWords.Items.Add(filteredLineBuffer.ToString() + lineBreakTag);
                        wordSpace.Items.Add(curLineBuffer.ToString());
                        filteredLineBuffer.Remove(0, filteredLineBuffer.Length);

                        cWidth = 0;
                    }
                }

                if (dispWords.Items.Count > 0 && activeLine < 0)
                    activeLine = 0;
            }
        }
            
        /// <summary>
        /// Splits each content string into tokens with divideString and fills dispWords and
        /// wordSpace in step: tag tokens go into the line markup without width, text tokens add
        /// their width, and a line ends at an uppercase &lt;BR/&gt;, at the width limit or at the
        /// end of the string, so every content string starts a new display line. The tag state and
        /// tagBuffer are declared outside the string loop, so a tag left open at the end of one
        /// string carries over into the next.
        /// </summary>
        private void processTextByWord()
        {
            if (contents == null)
            {
            }
            else
            {
                StringBuilder curLineBuffer = new StringBuilder();
                StringBuilder filteredLineBuffer = new StringBuilder();
                StringBuilder contentBuffer = new StringBuilder();

                int tIndex = 0;
                int cIndex = 0;

                // A line ends when the running width reaches this limit, not only when it passes
                // it.
                int cPixel = avaliableWidth;

                int nWidth;
                int cWidth;

                String lineBreakTag = "<BR/>";
                String[] letters;
                bool isInTag = false;

                StringBuilder tagBuffer = new StringBuilder();

                // Stays -1 if nothing is produced, which keeps createDisplayBuffer from drawing.
                activeLine = -1;

                for (tIndex = 0; tIndex < contents.Count; tIndex++)
                {
                    letters = divideString(((String)contents[tIndex]));

                    curLineBuffer.Remove(0, curLineBuffer.Length);
                    filteredLineBuffer.Remove(0, filteredLineBuffer.Length);
                    
                    nWidth = 0;
                    cWidth = 0;
                    cIndex = 0;
                    
                    for (cIndex = 0; cIndex < letters.Length; cIndex++)
                    {
                        // deal with tag
                        if (letters[cIndex] == "<")
                        {
                            filteredLineBuffer.Append(letters[cIndex]);
                            isInTag = true;

                            tagBuffer.Append(letters[cIndex]);
                        }
                        else if (letters[cIndex] == ">")
                        {
                            filteredLineBuffer.Append(letters[cIndex]);
                            isInTag = false;

                            // tagBuffer never holds the closing '>', so a line-break tag reads
                            // "<BR/" here, and the comparison is case-sensitive. The tag is
                            // already in the line buffer, so the line is emitted without adding
                            // another break tag.
                            if (tagBuffer.ToString().Equals("<BR/"))
                            {
                                dispWords.Items.Add(filteredLineBuffer.ToString());
                                filteredLineBuffer.Remove(0, filteredLineBuffer.Length);

                                wordSpace.Items.Add(curLineBuffer.ToString());
                                curLineBuffer.Remove(0, curLineBuffer.Length);

                                cWidth = 0;
                            }
                            else if (tagBuffer.ToString().IndexOf("<IMG") >= 0)
                            {
                                // These empty entries add no text to the XML, so the drawing pass
                                // advances firstline by LINES_FOR_IMAGE itself when the image tag
                                // closes. wordSpace gets them too, so both lists keep one entry
                                // per display line.
                                for (int i = 0; i < LINES_FOR_IMAGE; i++)
                                {
                                    dispWords.Items.Add("");
                                    wordSpace.Items.Add("");
                                }
                            }
                            
                            tagBuffer.Remove(0, tagBuffer.Length);
                        }
                        else if (isInTag)
                        {
                            filteredLineBuffer.Append(letters[cIndex]);

                            tagBuffer.Append(letters[cIndex]);
                        }
                        // deal with normal letter
                        else
                        {
                            // With a 100-pixel limit and tokens 40, 40 and 30 wide, the running
                            // width goes 40, 80, then 110, which reaches the limit: the first two
                            // tokens become a line whose wordSpace entry is "40,80,", and the
                            // third starts the next line at 30. A single token wider than the
                            // limit still gets a line of its own, since it is appended after the
                            // break.
                            nWidth = this.getStringWidth(letters[cIndex]);
                            cWidth += nWidth;

                            if (cWidth >= cPixel)
                            {
                                dispWords.Items.Add(filteredLineBuffer.ToString() + lineBreakTag);
                                filteredLineBuffer.Remove(0, filteredLineBuffer.Length);
                                // adjust cWidth, because next word/letter will be on next line
                                cWidth -= nWidth;

                                wordSpace.Items.Add(curLineBuffer.ToString());
                                curLineBuffer.Remove(0, curLineBuffer.Length);

                                // adjust cWidth, cos cWidth was adjusted
                                cWidth = nWidth;
                            }

                            filteredLineBuffer.Append(letters[cIndex]);

                            // Records the right edge of this token; the mouse handlers search
                            // these numbers to turn an x position into a token count.
                            curLineBuffer.Append(cWidth.ToString() + ",");
                        }
                        
                    }

                    // handle left letter in reset line
                    if (filteredLineBuffer.Length > 0)
                    {
                        // Flushes the remaining text of the string with a break tag appended; a
                        // string that ends in <BR/> leaves nothing here and adds no extra line.
                        dispWords.Items.Add(filteredLineBuffer.ToString() + lineBreakTag);
                        wordSpace.Items.Add(curLineBuffer.ToString());
                        filteredLineBuffer.Remove(0, filteredLineBuffer.Length);

                        cWidth = 0;
                    }
                }

                if (dispWords.Items.Count > 0 && activeLine < 0)
                    activeLine = 0;
            }
        }

        /// <summary>
        /// Cuts a string into tokens. Each run of ASCII letters is one token, '&amp;' and ';' can
        /// join a run and ';' ends it, so entities such as "&amp;amp;" stay whole; every other
        /// character, including digits, spaces, tag punctuation and each non-ASCII character, is a
        /// token by itself. For example "&lt;BR/&gt;" gives "&lt;", "BR", "/", "&gt;" and "ab cd"
        /// gives "ab", " ", "cd".
        /// </summary>
        private String[] divideString( String inString)
        {
            StringBuilder word = new StringBuilder();
            ArrayList letters = new ArrayList();

            char[] outChars = inString.ToCharArray();

            for (int i = 0; i < outChars.Length; i++)
            {
                if (word.Length > 0)
                {
                    // A character that cannot continue a run closes the pending word before it is
                    // added.
                    if (outChars[i] != '&' && outChars[i] != ';' && 
                        ((outChars[i] < 'A' || outChars[i] > 'Z') && (outChars[i] < 'a' || outChars[i] > 'z')))
                    {
                        letters.Add(word.ToString());
                        word.Remove(0, word.Length);
                    }
                }
                
                word.Append(outChars[i]);

                // Anything other than a letter or '&' closes the token right after it, so ';' ends
                // an entity and a space or a Chinese character stands alone.
                if (outChars[i] != '&' && ((outChars[i] < 'A' || outChars[i] > 'Z') && (outChars[i] < 'a' || outChars[i] > 'z')))
                {
                    letters.Add(word.ToString());
                    word.Remove(0, word.Length);
                }
            }

            if (word.Length > 0)
            {
                letters.Add(word.ToString());
                word.Remove(0, word.Length);
            }

            String[] output = new string[letters.Count];

            for (int i = 0; i < output.Length; i++)
            {
                output[i] = (String)letters[i];
            }

            return output;                    
        }

        /// <summary>
        /// Sums the measured widths of a token's characters. Only 32 to 126 have non-zero entries
        /// in the 256-entry table, so control characters and 127 to 255 count as zero, and
        /// characters from 256 up count as the Chinese-character width.
        /// </summary>
        private int getStringWidth(String inString)
        {
            int width = 0;

            char[] letters = inString.ToCharArray();

            for (int i = 0; i < letters.Length; i++)
            {
                if (letters[i] < asciiWidth.Length)
                    width += asciiWidth[letters[i]];
                else
                    width += utf8Width;
            }

            return width;
        }

        private void changeFont()
        {
			// caclutate width of encoding character that will be used later
			asciiWidth = new byte[256];
			
			// make a copy of current font
			if (this.font == null)
				this.font = new System.Drawing.Font(FontFamily.GenericSerif, 12, FontStyle.Bold);
			// Widths come from a copy of the normal font only, so bold and italic text is wrapped
			// by normal-font widths; a scratch 1 by 1 bitmap supplies the Graphics for measuring.
			Font tmpFont = new Font(this.font.Name, this.font.Size, this.font.Style);

			Bitmap tmpBMP = new Bitmap( 1, 1 ) ;
			Graphics tmpGraph = Graphics.FromImage( tmpBMP ) ;
        
			// measure width of English character
        		int index; 
			for (index = 0; index < asciiWidth.Length; index++)
			{
				// formal English character set starts from 32 and ends with 126
				if (index >= 32 && index <= 126)
				{
					String tmpString = "" + (char)index;
					// MeasureString returns a float, and the cast to byte drops the fraction.
					this.asciiWidth[index] = (byte) tmpGraph.MeasureString(tmpString, tmpFont).Width;
				}
				else
					asciiWidth[index] = 0;
			}

			// measure width of Chinese character
			SizeF tmpSize = tmpGraph.MeasureString("一", tmpFont);
        		// If the font reports no width for the Chinese character, the size of "W" is used
        		// for both the width and the line height.
        		if (tmpSize.Width <= 0)
                		tmpSize = tmpGraph.MeasureString("W", tmpFont);

			this.utf8Width = (byte)tmpSize.Width;
        		// The line height used for drawing, hit testing and the visible line count comes
        		// from this same measurement.
        		this.fontHeight = (byte)tmpSize.Height;
        }

        /// <summary>
        /// Joins all display lines into one document under a &lt;chp&gt; root. One document is
        /// needed because a style tag opened on one display line may close on a later one; each
        /// &lt;BR/&gt; then marks a line end during drawing. With no lines the buffer stays empty.
        /// </summary>
        private void createXML()
        {
            if (this.XMLBuffer == null)
                XMLBuffer = new System.Text.StringBuilder();

            XMLBuffer.Remove(0, this.XMLBuffer.Length);

            if (this.dispWords != null && this.dispWords.Items.Count > 0)
            {
                this.XMLBuffer.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                this.XMLBuffer.Append("<chp>");
                for (int i = 0; i < this.dispWords.Items.Count; i++)
                    this.XMLBuffer.Append((String) this.dispWords.Items[i]);
                this.XMLBuffer.Append("</chp>");
            }
        }

        /// <summary>
        /// The first paint supplies the Graphics that enables drawing, so it re-runs init and a
        /// full rebuild before copying the buffer; later paints only copy it.
        /// </summary>
        private void TextWindow_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (bufferGraphic == null)
            {
                bufferGraphic = e.Graphics;

                this.init();
                this.updateUI(true);
            }

            if (doubleBuffer != null)
                e.Graphics.DrawImage(doubleBuffer, 0, 0);
            else
                e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 0, 0, this.Width, this.Height);
        }

        /// <summary>
        /// The background is left unpainted, since the buffer image or the yellow fill covers the
        /// area in every paint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Reads the whole XML from the start on every redraw, counting &lt;BR/&gt; elements in
        /// firstline to know which display line each node is on, and draws only text on lines
        /// activeLine to activeLine + _noOfLines - 1. It also rebuilds the hit rectangles, creates
        /// or repositions inline pictures, updates the scroll range and refreshes the window.
        /// </summary>
        private void createDisplayBuffer()
        {
            // Draws nothing until there are lines, a valid top line and the Graphics from the
            // first paint.
            if (dispWords != null && dispWords.Items.Count > 0 && activeLine >= 0 && bufferGraphic != null)
            {
                if (doubleBuffer == null)
                    doubleBuffer = new Bitmap(avaliableWidth, avaliableHeight);

                // Falls back to measuring the Chinese character with the current font when
                // changeFont left no height.
                if (this.fontHeight <= 0)
                    this.fontHeight = (byte)bufferGraphic.MeasureString("一", this.font).Height;

                this._noOfLines = avaliableHeight / this.fontHeight;

                int maxRange = 0;
                if (this.dispWords != null)
                {
                    // Content shorter than a page has its last valid top line at 0.
                    maxRange = Math.Max(0, this.dispWords.Items.Count - this._noOfLines);
                    if (this.vsbScrolling.Maximum != maxRange)
                    {
                        // In ScrollType LINE each scrollbar step is one line, and Maximum is the last
                        // valid top line. For example, 100 lines with 14 visible gives Maximum 86.
                        if (this._bone.SIF2.ScrollType == (short)SettingInfo.SCROLLING_TYPE.LINE)
                        {
                            this.vsbScrolling.Maximum = maxRange;
                            this.vsbScrolling.LargeChange = 1;
                        }
                        else
                        {
                            // In page mode Maximum is raised by a page less one and LargeChange is
                            // one page, so the highest value the scrollbar itself reaches, Maximum
                            // - LargeChange + 1, is still the last valid top line: with 100 lines
                            // and 14 visible, Maximum is 99 and the top value 86. Maximum then
                            // differs from maxRange whenever more than one line is visible, so
                            // this branch runs on every redraw.
                            this.vsbScrolling.Maximum = maxRange + this._noOfLines - 1;
                            this.vsbScrolling.LargeChange = this._noOfLines;
                        }
                    }
                }
                else
                    this.vsbScrolling.Maximum = 0;

                // string of one line
                String oneLine = "";
                // the line of the window the next text will be drawn on
                int lineCount = 0;
                // book, chapter and verse of the current link
                int bcv = -1;

                // the line number the first line will be drawn around
                int firstline = 0;
                int fPixel = 0;

                // start constructing display bufferr
                Graphics tGraph = Graphics.FromImage(doubleBuffer);
                // The background fill comes first, then the part of BGImage at this control's Left
                // and Top offset, so the image is placed as if it covered the parent at this
                // control's position.
                tGraph.FillRectangle(BGBrush, 0, 0, avaliableWidth, avaliableHeight);
                if (this.BGImage != null)
                    tGraph.DrawImage(this.BGImage, new Rectangle(0, 0, this.Width, this.Height),
                        new Rectangle(this.Left, this.Top, this.Width, this.Height), GraphicsUnit.Pixel);

                // new area collections
                if (this.bblinkCollection == null)
                    this.bblinkCollection = new ArrayList();
                // Cleared each pass so the rectangles describe only what this pass handles.
                this.bblinkCollection.Clear();

                if (this.refCollection == null)
                    this.refCollection = new ArrayList();
                this.refCollection.Clear();

                if (this.imgCollection == null)
                    this.imgCollection = new ArrayList();
                this.imgCollection.Clear();

                // draw active highlight part
                this.drawActiveHighlight(tGraph);

                // paint content in XMLDocument
                XmlTextReader xmlDocument = null;
                StringBuilder nodeValue = new StringBuilder();

                bool isContent = false;

                bool isBCT = false;

                bool isBold = false;

                bool isBB = false;

                bool isRef = false;

                bool isImage = false;

                bool isWBText = false;

                bool isUnderline = false;

                // All inline pictures start hidden; the image handling below shows again those
                // near the visible lines, and any box it creates starts visible.
                foreach (PictureBox inlinePbx in this.inlineImage)
                    inlinePbx.Visible = false;

                try
                {
                    bool isEndReading = false;
                    // Counts image end tags in document order; it indexes inlineImage and is
                    // compared with the count of lastImagePtr.
                    short curImageCounter = 0;

                    xmlDocument = new XmlTextReader(new StringReader(this.XMLBuffer.ToString()));

                    // Reading stops at the end of the XML or once text past the visible lines is
                    // reached, so images far below the view are not loaded until scrolling brings
                    // them near.
                    while (xmlDocument.Read() && !isEndReading)
                    {
                        switch (xmlDocument.NodeType)
                        {
                            case XmlNodeType.Element :

                                switch (xmlDocument.Name.ToUpper())
                                {
                                    case "B" :
                                        isBold = !isBold;
                                        break;

                                    case "BR" :
                                        // A line break returns x to the left edge; the drawing row
                                        // advances only when the line just ended was visible,
                                        // while firstline always advances.
                                        fPixel = 0;

                                        if (firstline >= this.activeLine && firstline < this.activeLine + this._noOfLines)
                                            lineCount++;

                                        firstline++;
                                        break;

                                    case "C" :
                                        isBCT = true;
                                        break;
                                    
                                    case "IMG" :
                                        // The image id is the value of the element's last
                                        // attribute, kept in oneLine until the end tag places the
                                        // picture.
                                        isImage = true;
                                        if (isImage)
                                        {
                                            int imgTIndex = 0;
                                            while (imgTIndex < xmlDocument.AttributeCount)
                                            {
                                                xmlDocument.MoveToAttribute(imgTIndex);

                                                oneLine = xmlDocument.GetAttribute(imgTIndex);

                                                imgTIndex++;
                                            }
                                        }
                                        else
                                            oneLine = "";
                                        break;
                                    case "T" :
                                        // T marks a link like BB but separates the book with ':'
                                        // instead of a space, as in "3:16:5". bcv packs book,
                                        // chapter and verse, each less one, into bits 16 to 23, 8
                                        // to 15 and 0 to 7.
                                        isBB = true;
                                        if (isBB)
                                        {
                                            int tempIndex = 0;
                                            while (tempIndex < xmlDocument.AttributeCount)
                                            {
                                                xmlDocument.MoveToAttribute(tempIndex);
                                                oneLine = xmlDocument.GetAttribute(tempIndex);

                                                // should check 跨章
                                                int sepIndex1 = oneLine.IndexOf(":");
                                                int sepIndex2 = 0,
                                                    sepIndex3 = 0;

                                                if (sepIndex1 >= 0)
                                                {
                                                    bcv = int.Parse(oneLine.Substring(0, sepIndex1)) - 1;

                                                    sepIndex2 = oneLine.IndexOf(":", sepIndex1 + 1);
                                                    sepIndex3 = oneLine.IndexOf("-", sepIndex2 + 1);
                                                    // When a second ':' follows, the text between the
                                                    // separators is the chapter and the rest, up to a
                                                    // '-' or the end, is the verse.
                                                    if (sepIndex2 >= 0)
                                                    {
                                                        bcv = ((bcv << 8) & 0xff00) | (int.Parse(oneLine.Substring(sepIndex1 + 1, sepIndex2 - sepIndex1 - 1)) - 1);

                                                        if (sepIndex3 >= 0)
                                                            bcv = ((bcv << 8) & 0xffff00) | (int.Parse(oneLine.Substring(sepIndex2 + 1, sepIndex3 - sepIndex2 - 1)) - 1);
                                                        else
                                                            bcv = ((bcv << 8) & 0xffff00) | (int.Parse(oneLine.Substring(sepIndex2 + 1)) - 1);
                                                    }
                                                    else
                                                    {
                                                        if (sepIndex3 >= 0)
                                                            bcv = ((bcv << 8) & 0xff00) | (int.Parse(oneLine.Substring(sepIndex1 + 1, sepIndex3 - sepIndex1 - 1)) - 1);
                                                        else
                                                            bcv = ((bcv << 8) & 0xff00) | (int.Parse(oneLine.Substring(sepIndex1 + 1)) - 1);
                                                        // A value without a verse, such as "3:16", shifts
                                                        // the chapter up into its byte and leaves the verse
                                                        // byte 0, giving 0x020F00.
                                                        bcv = (bcv << 8) & 0xffff00;
                                                    }
                                                }
                                                else
                                                    bcv = ((int.Parse(oneLine) - 1) << 16) & 0xff0000;

                                                tempIndex++;
                                            }
                                        }
                                        else
                                            oneLine = "";
                                        break;
                                    case "BB" :
                                        isBB = !isBB;

                                        // BB links are parsed only when a primary Bible is loaded;
                                        // otherwise oneLine is cleared and bcv keeps its previous
                                        // value. For "3 16:5" bcv goes 2, then 0x020F after the
                                        // chapter and 0x020F04 after the verse, which
                                        // raiseLinkEvent unpacks to 2, 15 and 4. In "3 16:5-9" the
                                        // verse stops at '-', so the end of the range is not kept.
                                        if (isBB && _bone.PrimaryBible != null)
                                        {
                                            int index = 0;

                                            // With several attributes each is parsed in turn and
                                            // only the last result remains in bcv and oneLine.
                                            while (index < xmlDocument.AttributeCount)
                                            {
                                                xmlDocument.MoveToAttribute(index);
                                                oneLine = xmlDocument.GetAttribute(index);

                                                // should check 跨章
                                                int sepIndex1 = oneLine.IndexOf(" ");
                                                int sepIndex2 = 0, sepIndex3 = 0;
                                                if (sepIndex1 >= 0)
                                                {
                                                    bcv = int.Parse(oneLine.Substring(0, sepIndex1)) - 1;

                                                    // A book number of 0 gives -1 here, which skips the
                                                    // chapter and verse parsing and leaves bcv at -1.
                                                    if (bcv >= 0)
                                                    {
                                                        sepIndex2 = oneLine.IndexOf(":", sepIndex1 + 1);
                                                        sepIndex3 = oneLine.IndexOf("-", sepIndex2 + 1);
                                                        if (sepIndex2 >= 0)
                                                        {
                                                            bcv = ((bcv << 8) & 0xff00) | (int.Parse(oneLine.Substring(sepIndex1 + 1, sepIndex2 - sepIndex1 - 1)) - 1);

                                                            if (sepIndex3 >= 0)
                                                                bcv = ((bcv << 8) & 0xffff00) | (int.Parse(oneLine.Substring(sepIndex2 + 1, sepIndex3 - sepIndex2 - 1)) - 1);
                                                            else
                                                                bcv = ((bcv << 8) & 0xffff00) | (int.Parse(oneLine.Substring(sepIndex2 + 1)) - 1);
                                                        }
                                                        else
                                                        {
                                                            if (sepIndex3 >= 0)
                                                                bcv = ((bcv << 8) & 0xff00) | (int.Parse(oneLine.Substring(sepIndex1 + 1, sepIndex3 - sepIndex1 - 1)) - 1);
                                                            else
                                                                bcv = ((bcv << 8) & 0xff00) | (int.Parse(oneLine.Substring(sepIndex1 + 1)) - 1);
                                                            bcv = (bcv << 8) & 0xffff00;
                                                        }
                                                    }
                                                }
                                                else
                                                    bcv = ((int.Parse(oneLine) - 1) << 16) & 0xff0000;

                                                index++;
                                            }
                                        }
                                        else
                                            oneLine = "";
                                        break;

                                    case "REF" :
                                        isRef = !isRef;
                                        // The reference id is the last attribute value; the text
                                        // drawn inside the element parses it with int.Parse to
                                        // build its hit rectangle.
                                        if (isRef)
                                        {
                                            int index = 0;
                                            while (index < xmlDocument.AttributeCount)
                                            {
                                                xmlDocument.MoveToAttribute(index);
                                                oneLine = xmlDocument.GetAttribute(index);
                                                index++;
                                            }
                                        }
                                        break;

                                    case "TOPIC" :
                                        // Text is drawn with the topic brush until the matching
                                        // end tag.
                                        isContent = true;
                                        break;
                                    case "I":
                                        // The isUnderline flag set here selects the italic font
                                        // when text is drawn.
                                        isUnderline = !isUnderline;
                                        break;
                                }

                                break;

                            case XmlNodeType.EndElement :

                                switch (xmlDocument.Name.ToUpper())
                                {
                                    case "IMG" :
                                        try
                                        {
                                            // The picture's top row is one below the row of the
                                            // display line that holds the tag: with activeLine 10
                                            // and firstline 12 it starts on row 3.
                                            lineCount = firstline - this.activeLine + 1;

                                            // get size of image and draw PictureBox
                                            string uid = oneLine;

                                            // The counter reaching the loaded count means this
                                            // image has not been loaded yet, so its bytes are
                                            // fetched and a new PictureBox is created even when it
                                            // lies outside the visible lines.
                                            if (curImageCounter >= this.lastImagePtr.Count)
                                            {
                                                // The wait cursor shows while the bytes are fetched
                                                // and decoded and is reset afterwards, also on
                                                // failure.
                                                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                                                byte[] fileBuffer = this._iData.getImageData(uid);

                                                if (fileBuffer != null)
                                                {
                                                    this.lastImagePtr.Add(uid);

                                                    MemoryStream stream = new MemoryStream(fileBuffer);
					                                Bitmap bmp = new System.Drawing.Bitmap(new BinaryReader(stream).BaseStream);

                                                    // Width over height, with a zero height taken as 1;
                                                    // the box is LINES_FOR_IMAGE lines tall, as wide as
                                                    // that ratio gives, and centred across the whole
                                                    // control width.
                                                    float imgRate = (((float)bmp.Width) / ((((float)(bmp.Height == 0 ? 1 : bmp.Height)))));

                                                    PictureBox pbx = new PictureBox();
                                                    pbx.MouseUp += new MouseEventHandler(pbx_MouseUp);
                                                    // set position and size of picturebox
                                                    pbx.Height = LINES_FOR_IMAGE * this.fontHeight;
                                                    pbx.Width = (int)(((float)pbx.Height) * imgRate);
                                                    pbx.Top = lineCount * this.fontHeight;
                                                    pbx.Left = (this.Width - pbx.Width) / 2;
                                                    pbx.SizeMode = PictureBoxSizeMode.StretchImage;
                                                    pbx.Image = bmp;
                                                    pbx.Visible = true;

                                                    this.Controls.Add(pbx);
                                                    this.inlineImage.Add(pbx);
                                                                            
                                                    // The rectangle matches the PictureBox's bounds, so
                                                    // clicks that pbx_MouseUp forwards in window
                                                    // coordinates fall inside it.
                                                    LinkedArea area = new LinkedArea((byte)2, -1, oneLine, pbx.Left, lineCount * this.fontHeight,
                                                        pbx.Width, pbx.Height);
                                                    imgCollection.Add(area);

                                                    // Leaves lineCount on the picture's last row, so
                                                    // text after the tag continues from there.
                                                    lineCount += LINES_FOR_IMAGE - 1;
                                                    firstline += LINES_FOR_IMAGE;
                                                }

                                                System.Windows.Forms.Cursor.Current = Cursors.Default;
                                            }
                                            else if ((firstline >= this.activeLine && firstline < this.activeLine + this._noOfLines) ||
                                                ((firstline + LINES_FOR_IMAGE) >= this.activeLine && (firstline + LINES_FOR_IMAGE) < this.activeLine + this._noOfLines))
                                            {
                                                // Already loaded: the box is moved and shown when
                                                // its first line or the line LINES_FOR_IMAGE below
                                                // lies in the visible range; otherwise it stays
                                                // hidden and only the counters advance.
                                                PictureBox pbx = (PictureBox)this.inlineImage[curImageCounter];

                                                pbx.Top = lineCount * this.fontHeight;
                                                pbx.Left = (this.Width - pbx.Width) / 2;
                                                pbx.Visible = true;
                                                
                                                LinkedArea area = new LinkedArea((byte)2, -1, oneLine, pbx.Left, lineCount * this.fontHeight,
                                                    pbx.Width, pbx.Height);
                                                imgCollection.Add(area);

                                                lineCount += LINES_FOR_IMAGE - 1;
                                                firstline += LINES_FOR_IMAGE;
                                            }
                                            else
                                            {
                                                lineCount += LINES_FOR_IMAGE - 1;
                                                firstline += LINES_FOR_IMAGE;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed load or decode is reported and the cursor
                                            // restored; the image counter still advances below.
                                            MessageBox.Show("[E] TW CD: " + ex.Message);
                                            System.Windows.Forms.Cursor.Current = Cursors.Default;
                                        }

                                        // A picture that ends above the top leaves the next visible
                                        // line on row 0, since hidden line breaks do not advance
                                        // lineCount.
                                        if (lineCount < 0)
                                            lineCount = 0;

                                        isImage = false;
                                        curImageCounter++;
                                        break;
                                    case "TOPIC" :
                                        isContent = false;
                                        break;

                                    case "BR" :
                                        break;

                                    case "C" :
                                        isBCT = false;
                                        break;

                                    case "T" :
                                        isBB = false;
                                        break;
                                }

                                break;

                            case XmlNodeType.Text :
                            
                                // Only text on visible lines is drawn. Style precedence is topic
                                // or bold, then italic, then a BB or T link, a reference, image
                                // text, C text and finally plain content.
                                if (firstline >= this.activeLine && firstline < this.activeLine + this._noOfLines)
                                {
                                    nodeValue.Remove(0, nodeValue.Length);
                                    nodeValue.Append(xmlDocument.Value);

                                    if (nodeValue.Length > 0)
                                    {
                                        if (isContent ||
                                            isBold)
                                            tGraph.DrawString(nodeValue.ToString(), this.font, this.topicBrush, fPixel, lineCount * this.fontHeight);
                                        else if (isUnderline)
                                            tGraph.DrawString(nodeValue.ToString(), this.iFont, this.topicBrush, fPixel, lineCount * this.fontHeight);
                                        else if (isBB)
                                        {
                                            tGraph.DrawString(nodeValue.ToString(), this.font, this.linkBrush, fPixel, lineCount * this.fontHeight);
                                            // area collection
                                            int width = (int)tGraph.MeasureString(nodeValue.ToString(), this.font).Width;
                                            // The hit rectangle spans the measured text on this
                                            // row and carries bcv, so a click can unpack book,
                                            // chapter and verse.
                                            LinkedArea area = new LinkedArea(bcv, oneLine, fPixel, lineCount * this.fontHeight, width, this.fontHeight);
                                            this.bblinkCollection.Add(area);
                                        }
                                        else if (isRef)
                                        {
                                            tGraph.DrawString(nodeValue.ToString(), this.font, this.linkBrush, fPixel, lineCount * this.fontHeight);
                                            // area collection
                                            int width = (int)tGraph.MeasureString(nodeValue.ToString(), this.font).Width;
                                            // The reference value must parse as an integer; a
                                            // failure ends the drawing pass through the outer
                                            // catch, which reports it.
                                            LinkedArea area = new LinkedArea(int.Parse(oneLine), fPixel, lineCount * this.fontHeight, width, this.fontHeight);
                                            this.refCollection.Add(area);
                                        }
                                        else if (isImage)
                                        {
                                            // Text inside an image element is drawn with ulBrush
                                            // and gets an image hit rectangle with the same id as
                                            // the picture.
                                            tGraph.DrawString(nodeValue.ToString(), this.font, this.ulBrush, fPixel, lineCount * this.fontHeight);
                                            // area collection
                                            int width = (int)tGraph.MeasureString(nodeValue.ToString(), this.font).Width;
                                            LinkedArea area = new LinkedArea((byte)2, -1, oneLine, fPixel, lineCount * this.fontHeight, width, this.fontHeight);
                                            this.imgCollection.Add(area);
                                        }
                                        else if (isBCT)
                                            tGraph.DrawString(nodeValue.ToString(), this.font, this.capBrush, fPixel, lineCount * this.fontHeight);
                                        else
                                            tGraph.DrawString(nodeValue.ToString(), this.font, this.contentBrush, fPixel, lineCount * this.fontHeight);

                                        // adjust fPixel for next string in same tag
                                        fPixel += (int) tGraph.MeasureString(nodeValue.ToString(), this.font).Width;
                                    }
                                }
                                else if (firstline > this.activeLine + this._noOfLines)
                                {
                                    // Once firstline has passed the visible lines nothing later
                                    // can show, so the loop ends. Malformed markup also ends
                                    // reading through the catch below, leaving whatever was drawn
                                    // so far.
                                    isEndReading = true;
                                }
                                break;
                            case XmlNodeType.Whitespace :
                                break;
                            default :
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("[E] TW CDB: " + ex.Message);
                }
                finally
                {
                    if (xmlDocument != null)
                        xmlDocument.Close();
                    // A full garbage collection runs after every redraw, whether or not parsing
                    // failed.
                    GC.Collect();
                }

                // Setting the scrollbar to a different value raises ValueChanged, which calls this
                // method again for the same top line; Refresh then repaints at once from the new
                // buffer.
                this.vsbScrolling.Value = this.activeLine;

                this.Refresh();
            }
        }

        /// <summary>
        /// Returns the last number of a comma-terminated width list, the x where a display line's
        /// text ends: "7,14,21," gives 21. An empty list or one without a comma gives -1.
        /// </summary>
        private int getLastPixel(String locate) 
        {
            int sepIndex = 0;

            int index = -1;

            while (true) 
            {
                if (index < locate.Length - 1)
                {
                    sepIndex = locate.IndexOf(",", index + 1);

                    // Only the comma in the final position is parsed; earlier commas just move the
                    // start of the next number.
                    if (sepIndex >= locate.Length - 1)
                        return int.Parse(locate.Substring(index + 1, sepIndex - index - 1));

                    if (sepIndex < 0)
                        break;
                }
                else
                    break;

                index = sepIndex;
            }

            return -1;
        }

        private void vsbScrolling_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.vsbScrolling.Value >= 0)
            {
                // The scrollbar value is the top display line in both scroll modes, so negative
                // values aside it is copied straight into activeLine and the view is redrawn.
                this.activeLine = (short) this.vsbScrolling.Value;
                this.createDisplayBuffer();
            }
        }

        /// <summary>
        /// Paints the selection before the text on each visible line between the press and drag
        /// ends. The ends are first ordered by line, then pixel; the first line is filled from its
        /// start pixel to the line's text end, middle lines fully, the last line from the left edge
        /// to its end pixel, and a one-line selection between the two pixels.
        /// </summary>
        private void drawActiveHighlight(Graphics g)
        {
            int alLine = 0;
                     
            int ssL = downL,    ssLPixel = downCPixel;
            int seL = upL,      seLPixel = upCPixel;

            // large one should be placed in active
            if ((ssL > seL) || (ssL == seL && ssLPixel > seLPixel))
            {
                int tempL = ssL;
                ssL = seL;
                seL = tempL;

                int tempLPixel = ssLPixel;
                ssLPixel = seLPixel;
                seLPixel = tempLPixel;
            }
            
            for (int i = this.activeLine; i < (this.activeLine + this._noOfLines); i++)
            {
                if (ssL >= 0 && seL >= 0)
                {
                    if (i == ssL && i == seL)
                        g.FillRectangle(this.activeHLBrush, ssLPixel,
                            alLine * this.fontHeight, (seLPixel - ssLPixel), this.fontHeight);
                    else if (i == ssL && i < seL)
                        g.FillRectangle(this.activeHLBrush, ssLPixel,
                            alLine * this.fontHeight,
                            (this.getLastPixel(((String)wordSpace.Items[i])) - ssLPixel), this.fontHeight);
                    else if (i > ssL && i == seL)
                        g.FillRectangle(this.activeHLBrush, 0,
                            alLine * this.fontHeight, seLPixel, this.fontHeight);
                    else if (i > ssL && i < seL)
                        g.FillRectangle(this.activeHLBrush, 0,
                            alLine * this.fontHeight, this.getLastPixel(((String)wordSpace.Items[i])), this.fontHeight);

                    // The drawing row advances only while a selection exists; without one nothing
                    // is drawn anyway.
                    alLine++;
                }
            }
        }

        private void TextWindow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.wordSpace == null || this.dispWords == null)
                return;

            // Presses outside the text area are ignored and leave the selection fields as they
            // were.
            if (this.fontHeight > 0 && e.X < this.avaliableWidth && e.Y < this.avaliableHeight)
            {
                this.downX = e.X;
                this.downL = (int) Math.Floor((double)(e.Y / this.fontHeight)) + this.activeLine;
                if (this.downL < 0)
                    this.downL = 0;
                else if (this.downL >= this.wordSpace.Items.Count)
                    this.downL = this.wordSpace.Items.Count - 1;

                // Clamping against an empty list gives -1, so this check after it leaves downL at
                // -1.
                if (this.wordSpace.Items.Count <= 0)
                    return;

                int pixel = e.X;
                int lastPixel = 0;
                int curChar = 0;
                String lineWidths = (String) this.wordSpace.Items[this.downL];
                int sepIndex = 0;
                int index = -1;

                lastPixel = -1;

                // Counts the tokens lying wholly left of x: for "7,14,21," and x 16 it stops at
                // 21, giving downC 2 and downCPixel 14. A press beyond the last width runs off the
                // list, so lastPixel becomes -1 and the press selects nothing.
                while (true)
                {
                    sepIndex = lineWidths.IndexOf(",", index + 1);
                
                    if (sepIndex < 0)
                    {
                        lastPixel = -1;
                        break;
                    }

                    lastPixel = int.Parse(lineWidths.Substring(index + 1, sepIndex - index - 1));

                    // find postion
                    if (lastPixel > pixel)
                        break;

                    this.downCPixel = lastPixel;
                    curChar++;

                    index = sepIndex;
                }

                if (lastPixel < 0)
                {
                    // A press past the end of a line's text, or on a blank image line, cancels the
                    // selection, so the release is treated as a click.
                    this.downL = -1;
                    this.downC = -1;
                }
                else
                {
                    this.downC = curChar;
                }
            }
        }

        private void TextWindow_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Tracks the drag only after a press found text; MouseUp sets the press fields back to
            // -1, so moves without a press do nothing.
            if (this.fontHeight > 0 && e.X < this.avaliableWidth && e.Y < this.avaliableHeight &&
                this.downC >= 0 && this.downL >= 0)
            {
                this.upX = e.X;
                this.upL = (int) Math.Floor((double)(e.Y / this.fontHeight)) + this.activeLine;
                if (this.upL < 0)
                    this.upL = 0;
                else if (this.upL >= this.wordSpace.Items.Count)
                    this.upL = this.wordSpace.Items.Count - 1;
                String lineWidths = (String) this.wordSpace.Items[this.upL];

                int lastPixel = 0;
                int pixel = e.X;
                int sepIndex = 0;
                int curChar = 0;
                int index = -1;
                lastPixel = 0;

                this.upCPixel = -1;

                // Unlike the press search, this counts the token under the pointer too: for
                // "7,14,21," and x 10 it stops on 14 with upC 2, and for x 16 it reaches the end
                // with upCPixel 21 and upC 3. Past the end of the text the whole line is included.
                while (true)
                {
                    if (index < lineWidths.Length - 1)
                    {
                        sepIndex = lineWidths.IndexOf(",", index + 1);
                
                        if (sepIndex < 0)
                            break;

                        if (lastPixel > pixel)
                        {
                            this.upCPixel = lastPixel;
                            break;
                        }

                        lastPixel = int.Parse(lineWidths.Substring(index + 1, sepIndex - index - 1));
                    }
                    else
                        break;
                    curChar++;

                    index = sepIndex;
                }

                if (this.upCPixel < 0)
                    this.upCPixel = lastPixel;

                this.upC = curChar;

                // Redraws on every move so the highlight follows the pointer.
                this.createDisplayBuffer();
            }
        }

        private void TextWindow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A drag that set both ends opens the menu with Copy; otherwise the release is a click
            // and the areas from the last drawing pass are searched. A release below the text area
            // is still checked as a click.
            if (this.fontHeight > 0 && e.X < this.avaliableWidth && e.Y < this.avaliableHeight &&
                (this.downC >= 0 && this.downL >= 0) && (this.upC >= 0 && this.upL >= 0))
            {
                popupMenu.Show(this,new Point(e.X,e.Y));
            }
            else if (this.fontHeight > 0 && e.X < this.avaliableWidth)
                this.raiseLinkEvent(e.X, e.Y);

            // All selection fields return to -1 so the next press starts fresh and the redraw
            // removes the highlight.
            this.downL = -1;
            this.downC = -1;
            this.downCPixel = -1;
            this.downX = -1;

            this.upL = -1;
            this.upC = -1;
            this.upCPixel = -1;
            this.upX = -1;

            this.createDisplayBuffer();
        }
     
        private void mnuCopy_Click(object sender, System.EventArgs e)
        {
            copyText();
        }

        /// <summary>
        /// Hit-tests x and y, in window pixels, against the rectangles of the last drawing pass
        /// with edges included: Bible links first, then images, then references.
        /// </summary>
        private void raiseLinkEvent(int x, int y)
        {
            if (this.bblinkCollection != null)
            {
                bool isFound = false;

                for (int i = 0; i < this.bblinkCollection.Count; i++)
                {
                    LinkedArea area = (LinkedArea) this.bblinkCollection[i];
                    if (area.Left <= x && x <= (area.Left + area.Width) &&
                        area.Top <= y && y <= (area.Top + area.Height))
                    {
                        if (this.BibleEvent != null)
                        {
                            // Unpacks the three bytes of the packed value: 0x020F04 gives 2, 15
                            // and 4, still zero-based as parsed.
                            int b = (area.BCV >> 16) & 0xff;
                            int c = (area.BCV >> 8) & 0xff;
                            int v = area.BCV & 0xff;
                            this.BibleEvent(b, c, v);
                            isFound = true;
                            break;
                        }
                    }
                }

                if (!isFound)
                {
                    for (int i = 0; i < this.imgCollection.Count; i++)
                    {
                        LinkedArea area = (LinkedArea) this.imgCollection[i];
                        if (area.Left <= x && x <= (area.Left + area.Width) &&
                            area.Top <= y && y <= (area.Top + area.Height))
                        {
                            if (this.ImageEvent != null)
                            {
                                String uid = area.RefValue;

                                // fetch image bytes from db
                                byte[] fileBuffer = this._iData.getImageData(uid);
                                if (fileBuffer != null) {
                                    MemoryStream stream =
                                        new MemoryStream(fileBuffer);

					                Bitmap bmp = new System.Drawing.Bitmap(new BinaryReader(stream).BaseStream);
                                
                                    this.ImageEvent(bmp);
                                }
                                break;
                            }
                        }
                    }
                }
                
                if (!isFound)
                {
                    for (int i = 0; i < this.refCollection.Count; i++)
                    {
                        LinkedArea area = (LinkedArea) this.refCollection[i];
                        if (area.Left <= x && x <= (area.Left + area.Width) &&
                            area.Top <= y && y <= (area.Top + area.Height))
                        {
                            if (this.RefEvent != null)
                            {
                                this.RefEvent(area.BCV);
                            }

                            isFound = true;
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// copy text
        /// </summary>
        private void copyText()
        {
            // Copies only when both press and drag ends exist; a press that found no text leaves
            // downL at -1.
            if (dispWords != null && downL >= 0 && upL >= 0)
            {
                int ssL = downL,    ssC = downC;
                int seL = upL,      seC = upC;
                
                // make the smaller one located at preceding position
                if (ssL > seL || (ssL == seL && ssC > seC))
                {
                    int tempL = ssL;
                    ssL = seL;
                    seL = tempL;

                    int tempC = ssC;
                    ssC = seC;
                    seC = tempC;
                }

                StringBuilder contentBuffer = new StringBuilder();

                // Selection columns are token counts from the mouse handlers, as filterString takes
                // them.
                if (ssL == seL)
                {
                    // On one line, downC counts tokens before the press and upC tokens through the
                    // pointer, so pressing at x 16 and dragging to x 30 over "7,14,21," copies the
                    // third token alone: start 2, count 1.
                    contentBuffer.Append(
                        filterString((String) dispWords.Items[ssL], ssC, (seC - ssC)));
                }
                else
                {
                    // Lines are joined with no separator; neither a wrap nor an explicit break
                    // adds a newline to the copied text.
                    for (int i = ssL; i <= seL; i++)
                    {
                        if (i == ssL)
                        {
                            contentBuffer.Append(
                                filterString((String) dispWords.Items[i], ssC, -1));
                        }
                        else if (i == seL)
                        {
                            contentBuffer.Append(
                                filterString((String) dispWords.Items[i], 0, seC));
                        }
                        else
                        {
                            contentBuffer.Append(
                                filterString((String) dispWords.Items[i], 0, -1));                                
                        }
                    }
                }

                // An empty result leaves the clipboard unchanged.
                if (contentBuffer.ToString().Length > 0)
                {
                    pelvovio.lib.Clipboard.SetData(contentBuffer.ToString());
                }            
            }
        }

        /// <summary>
        /// The text of a display line without its tags, from token start on, count tokens long:
        /// the selection counts the tokens of divideString. A count of 0 or less, or a range past
        /// the end, takes everything from start onward. A start past the end throws.
        /// </summary>
        private String filterString(String inString, int start, int count)
        {
            ArrayList tokens = new ArrayList();
            bool isInTag = false;

            // Re-dividing a display line gives the same text tokens that were measured for it,
            // because wrapping breaks only between tokens and never inside a tag; tag tokens,
            // including the appended <BR/>, are dropped. Entities such as "&amp;" are returned as
            // written.
            foreach (String token in divideString(inString))
            {
                if (token == "<")
                    isInTag = true;
                else if (token == ">")
                    isInTag = false;
                else if (!isInTag)
                    tokens.Add(token);
            }

            if (count <= 0 || (count + start) > tokens.Count)
                count = tokens.Count - start;

            return String.Concat((String[])tokens.GetRange(start, count).ToArray(typeof(String)));
        }

        public int ContentType
        {
            set
            {
                this.contentType = value;
            }
        }

        private void TextWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        /// <summary>
        /// Scrolls by one line or one page, following the scroll type setting, by changing the
        /// scrollbar value, whose ValueChanged handler redraws. DateTime ticks are 100 nanoseconds,
        /// so a second call within 100 ticks, 10 microseconds, of the last one is ignored.
        /// </summary>
        public void keyPressed(bool isUP)
        {
            long curTime = System.DateTime.Now.Ticks;

            if ((curTime - this.keyPressedTime) > 100)
                this.isKeyPressed = false;

            if (this.isKeyPressed)
                return;

            if (isUP)
            {
                // In line mode one call moves the top line by one, within Minimum and Maximum.
                if (this._bone.SIF2.ScrollType == (short)SettingInfo.SCROLLING_TYPE.LINE)
                {
                    if (this.vsbScrolling.Value > this.vsbScrolling.Minimum)
                        this.vsbScrolling.Value--;
                }
                else
                {
                    // Page up moves by a page less one line, keeping one line of overlap, and
                    // stops at Minimum: with 14 visible lines, value 30 becomes 17.
                    if (this.vsbScrolling.Value > this.vsbScrolling.Minimum + this._noOfLines - 1)
                        this.vsbScrolling.Value -= (this._noOfLines - 1);
                    else
                        this.vsbScrolling.Value = this.vsbScrolling.Minimum;
                }
            }
            else
            {
                if (this._bone.SIF2.ScrollType == (short)SettingInfo.SCROLLING_TYPE.LINE)
                {
                    if (this.vsbScrolling.Value < this.vsbScrolling.Maximum)
                        this.vsbScrolling.Value++;
                }
                else
                {
                    // Page down stops at the last valid top line, which in page mode is Maximum less
                    // a page plus one.
                    if (this.vsbScrolling.Value < this.vsbScrolling.Maximum - this._noOfLines + 1)
                        this.vsbScrolling.Value = Math.Min(this.vsbScrolling.Value + this._noOfLines - 1, this.vsbScrolling.Maximum - this._noOfLines + 1);
                    else
                        this.vsbScrolling.Value = this.vsbScrolling.Maximum - this._noOfLines + 1;
                }
            }

            // Stored after scrolling, so a call arriving within the interval is ignored.
            this.keyPressedTime = curTime;
            this.isKeyPressed = true;
        }

        public void setUILanguage()
        {
            SettingInfo sInfo = this._bone.SIF2;
            this.mnuCopy.Text = UICommon.IMGTXT_FORM[0];
            this.mnuContent.Text = UICommon.IMGTXT_FORM[2];
        }

        public void updateUISetting(bool isDefault, bool isLoading)
        {
            if (this._bone != null)
            {
                SettingInfo sInfo = this._bone.SIF2;

                // isDefault selects built-in colours and an 11-point font instead of the settings
                // values.
                if (!isDefault)
                {
                    this.fontSize = sInfo.FontSize2;
                    this.font = sInfo.Font2;
                    this.contentBrush = sInfo.ContentBrush2;
                    this.capBrush = sInfo.ContentBrush2;
                    this.topicBrush = sInfo.TopicBrush2;
                    this.linkBrush = sInfo.LinkBrush2;
                    this.ulBrush = sInfo.LinkBrush2;
                    this.BGBrush = sInfo.BGBrush2;
                    this.BGImage = sInfo.BGImage;
                    this.activeHLBrush = sInfo.ActiveHLBrush2;
                }
                else
                {
                    this.fontSize = 11;
                    this.font = new System.Drawing.Font("Tahoma", this.fontSize, System.Drawing.FontStyle.Regular);
                    this.contentBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Blue));
                    this.capBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Black));
                    this.topicBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Brown));
                    this.linkBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Red));
                    this.ulBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Green));
                    this.BGBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Yellow));
                    this.BGImage = null;
                    this.activeHLBrush = new System.Drawing.SolidBrush((System.Drawing.Color.Violet));
                }
            }
            // Bold, italic and underline variants are rebuilt from the current font name and
            // fontSize; changeFont then remeasures, which must come before any rewrap because
            // wrapping reads the width table.
            this.boldFont = new System.Drawing.Font(this.font.Name, this.fontSize, System.Drawing.FontStyle.Bold);
            this.iFont = new System.Drawing.Font(this.font.Name, this.fontSize, System.Drawing.FontStyle.Italic);
            this.ulFont = new System.Drawing.Font(this.font.Name, this.fontSize, System.Drawing.FontStyle.Underline);

            this.changeFont();

            // Without isLoading the new widths take effect at the next rewrap, after new content
            // or a width change.
            if (isLoading)
                updateUI(true);
        }

        private void pbx_MouseUp(object sender, MouseEventArgs e)
        {
            PictureBox curPbx = null;
            // Only a sender of exactly the PictureBox type is handled. Its Left and Top are added
            // to turn box coordinates into window coordinates, matching the image rectangle
            // recorded for the box.
            if (sender.GetType().FullName.Equals("System.Windows.Forms.PictureBox"))
            {
                curPbx = (PictureBox)sender;
                this.raiseLinkEvent(e.X + curPbx.Left, e.Y + curPbx.Top);
            }
        }
 
        public void enableDict(bool isEnable)
        {
        }

        public void keySelected(bool isSelected)
        {
        }

        public void setAvailableContent(short selectType, ArrayList col)
        {
            // Stored for popupMenu_Popup, which reads both each time the menu opens.
            this._availableContent = col;
            this._selectType = selectType;
        }
        
        private void popupMenu_Popup(object sender, System.EventArgs e)
        {
            // Rebuilds the menu on every opening so Copy always comes first and the submenu
            // reflects the latest list.
            this.popupMenu.MenuItems.Clear();
            this.popupMenu.MenuItems.Add(this.mnuCopy);

            if (this._availableContent != null && this._availableContent.Count > 0)
            {
                String curSelectedContent = "";
                // The selected value for the current select type is read from the settings; a type
                // with no case leaves it empty.
                switch (this._selectType)
                {
                    case pelvovio.model.SIF2.Content.DIAGRAM_INTRO:
                        curSelectedContent = this._bone.SIF2.IntroValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_ARTICLES:
                        curSelectedContent = this._bone.SIF2.ArticlesValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_PERSON:
                        curSelectedContent = this._bone.SIF2.PersonValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_TABLE:
                        curSelectedContent = this._bone.SIF2.TablesValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_MAP:
                        curSelectedContent = this._bone.SIF2.MapValue;
                        break;
                    case pelvovio.model.SIF2.Content.DIAGRAM_OTHER:
                        curSelectedContent = this._bone.SIF2.OthersValue;
                        break;
                }

                // add sub menu
                try{
                    this.popupMenu.MenuItems.Add(this.mnuContent);
                }catch{
                }
                this.mnuContent.MenuItems.Clear();
                // Submenu items follow the order of _availableContent, which mi_Click relies on to
                // turn a menu position back into a list value.
                for (int i = 0; i < this._availableContent.Count; i++)
                {
                    MenuItem item = new MenuItem();
                    item.Click+=new EventHandler(mi_Click);
                    item.Text = this._availableContent[i].ToString();
                    this.mnuContent.MenuItems.Add(item);

                    // if content equals to current selected content
                    if (this._availableContent[i].ToString() == curSelectedContent)
                    {
                        this.mnuContent.MenuItems[this.mnuContent.MenuItems.Count - 1].Checked = true;
                    }
                }
            }
        }

        private void mi_Click(object sender, System.EventArgs e)
        {
            // Finds the clicked item's position by comparing captions, checks it and unchecks the
            // rest; with duplicate captions the last match wins, and with no match position 0 is
            // used.
            System.Collections.IEnumerator ie = this.mnuContent.MenuItems.GetEnumerator();
            MenuItem mi = null;
            MenuItem item = null;

            mi = (MenuItem) sender;
            int selectedIndex = 0;
            int index = -1;
            while (ie.MoveNext())
            {
                index++;
                item = (MenuItem) ie.Current;
                if (item.Text == mi.Text)
                {
                    selectedIndex = index;
                    item.Checked = true;
                }
                else
                    item.Checked=false;
            }

            // The position indexes _availableContent because the submenu was built in the same
            // order.
            String selectedValue = (String) this._availableContent[selectedIndex];

            // The settings are stored before listeners hear of the new selection.
            this._bone.SIF2.storeSysConfigData();

            if (this.SelectContentEvent != null)
                this.SelectContentEvent(selectedValue);
        }
	}
}

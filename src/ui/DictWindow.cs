/*
 * Hosts a dictionary lookup on three tabs: search, result text and image. A word chosen in the
 * search panel, or a cross-reference clicked in the text window, is turned into one marked-up
 * string by createDispBTD and shown on the result tab. An image clicked in the text is shown on
 * the image tab. Tab switching uses SelectedIndex 0, 1 and 2, which follow the order the pages are
 * added in InitializeComponent. Verse links and dictionary choices are not handled here; they are
 * raised again through BibleEvent and SelectDictEvent for the owner.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Text;

namespace pelvovio.ui
{
    public class DictWindow : Panel, IWindow
    {
        /// <summary>
        /// Raised with the book, chapter and verse that the text window reported.
        /// </summary>
        public delegate void BibleDelegate(int b, int c, int v);
        public event BibleDelegate BibleEvent;

        public delegate void SelectDictDelegate(string dictVersion);
        public event SelectDictDelegate SelectDictEvent;


        /// <summary>
        /// Markers read by the text window: B_TAG surrounds the head word and BR_TAG ends each
        /// line.
        /// </summary>
        static string BR_TAG = "<BR/>";
        static string B_TAG = "<B/>";

        private SearchPanel _searchPanel;
        private TextWindow _tw;
        private ShowImage _si;
        private BibleOne _bone;

        private System.Windows.Forms.TabControl tbcDict;
        private System.Windows.Forms.TabPage tbpSearch;
        private System.Windows.Forms.TabPage tbpImage;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.TabPage tbpResult;


        public DictWindow(BibleOne bone, pelvovio.db.Dict dict)
        {
            _bone = bone;

            // Must run before the child controls are built, because they are added to the tab
            // pages it creates.
            InitializeComponent();

            _searchPanel = new SearchPanel(_bone);
            _searchPanel.Left = 0;
            _searchPanel.Top = 0;
            _searchPanel.Width = this.Width;
            // These first sizes leave room for the tab strip; DictWindow_Resize sets the later
            // ones.
            _searchPanel.Height = this.Height - 16;
            _searchPanel.DictHandler = dict;
            
            _searchPanel.SelectionEvent += new SearchPanel.SelectionDelegate(searchPanel_SelectionEvent);
            _searchPanel.GotFocusEvent += new SearchPanel.GotFocusDelegate(searchPanel_GotFocusEvent);
            _searchPanel.SelectDictEvent +=new SearchPanel.SelectDictDelegate(_searchPanel_SelectDictEvent);
            this.tbpSearch.Controls.Add(_searchPanel);
            //
            _tw = new TextWindow(_bone, _bone.Dictionary);
            _tw.Location = new System.Drawing.Point(0, 0);
            _tw.Size = new System.Drawing.Size(this.Width,this.Height -16);
            _tw.Visible = true;

            _tw.ImageEvent +=new TextWindow.ImageDelegate(tw_ImageEvent);
            _tw.BibleEvent +=new TextWindow.BibleDelegate(tw_BibleEvent);
            _tw.RefEvent +=new TextWindow.RefDelegate(tw_RefEvent);
            this.tbpResult.Controls.Add(_tw);
            //

            _si = new ShowImage(_bone);
            _si.Location = new System.Drawing.Point(0, 0);
            _si.Size = new System.Drawing.Size(this.Width, this.Height - 16);
            _si.Visible = true;
            this.tbpImage.Controls.Add(_si);
        }



        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Design Generated Code
        private void InitializeComponent()
        {
            this.tbcDict = new System.Windows.Forms.TabControl();
            this.tbpSearch = new System.Windows.Forms.TabPage();
            this.tbpResult = new System.Windows.Forms.TabPage();
            this.tbpImage = new System.Windows.Forms.TabPage();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            // 
            // tbcDict
            // 
            this.tbcDict.Controls.Add(this.tbpSearch);
            this.tbcDict.Controls.Add(this.tbpResult);
            this.tbcDict.Controls.Add(this.tbpImage);
            this.tbcDict.SelectedIndex = 0;
            this.tbcDict.Size = new System.Drawing.Size(240, 128);
            // 
            // tbpSearch
            // 
            this.tbpSearch.Location = new System.Drawing.Point(4, 4);
            this.tbpSearch.Size = new System.Drawing.Size(232, 103);
            this.tbpSearch.Text = "Search";
            // 
            // tbpResult
            // 
            this.tbpResult.Location = new System.Drawing.Point(4, 4);
            this.tbpResult.Size = new System.Drawing.Size(232, 103);
            this.tbpResult.Text = "Result";
            // 
            // tbpImage
            // 
            this.tbpImage.Location = new System.Drawing.Point(4, 4);
            this.tbpImage.Size = new System.Drawing.Size(232, 103);
            this.tbpImage.Text = "Image";
            // 
            // DictWindow
            // 
            this.Controls.Add(this.tbcDict);
            this.Resize += new System.EventHandler(this.DictWindow_Resize);

        }
        #endregion

        private void DictWindow_Resize(object sender, EventArgs e)
        {
            this.tbcDict.Size = new System.Drawing.Size(this.Width, this.Height);


            // The search panel is set 20 pixels shorter than the panel, while the other two pages
            // use the tab control's page area.
            this._searchPanel.Size = new System.Drawing.Size(this.Width, this.Height-20);
            // The text and the picture take the tab control's page area, which leaves room for the
            // tabs and the page borders, so the text window's scroll bar stays in sight.
            this._tw.Size = this.tbcDict.DisplayRectangle.Size;
            this._si.Size = this.tbcDict.DisplayRectangle.Size;

        }

        private void searchPanel_SelectionEvent(String[] words)
        {
            // An empty selection leaves the result tab as it was.
            if (words.Length > 0)
            {
                String dispBTD = createDispBTD(words);
                ArrayList disList = new ArrayList();
                disList.Add(dispBTD);
                // Contents takes a list, so the whole entry is passed as its only string.
                _tw.Contents = disList;
                tbcDict.SelectedIndex = 1;
            }
        }


        /// <summary>
        /// The first word is placed between B_TAG markers and followed by BR_TAG, and every later
        /// word is followed by BR_TAG. For example, {"lamb","n.","young sheep"} gives
        /// "&lt;B/&gt;lamb&lt;B/&gt;&lt;BR/&gt;n.&lt;BR/&gt;young sheep&lt;BR/&gt;". The checks for
        /// two, three and four words and the loop from index 4 together append each word after the
        /// first once, in order.
        /// </summary>
        private String createDispBTD(String[] words)
        {
            StringBuilder sb = new StringBuilder();
            sb.Remove(0, sb.Length);
            // Null gives an empty string; an empty array fails on words[0] inside the try, so
            // callers pass at least one word.
            if (words == null)
            {
                return "";
            }
            else {
                StringBuilder imgPath = new StringBuilder();

                try
                {
                    sb.Append(B_TAG);
                    sb.Append(words[0]);
                    sb.Append(B_TAG);
                    sb.Append(BR_TAG);
                    if (words.Length >= 2)
                    {
                        sb.Append(words[1]);
                        sb.Append(BR_TAG);
                    }
                    if (words.Length >= 3)
                    {
                        sb.Append(words[2]);
                        sb.Append(BR_TAG);
                    }
                    if (words.Length >= 4)
                    {
                        sb.Append(words[3]);
                        sb.Append(BR_TAG);
                    }

                    if (words.Length > 4)
                    {
                        for (int i = 4; i < words.Length; i++)
                        {
                            sb.Append(words[i]);
                            sb.Append(BR_TAG);
                        }
                    }

                }
                catch (Exception e)
                {
                    // After the message, the text built so far is still returned.
                    MessageBox.Show("[E] DW CDB: " + e.Message);
                }
                return sb.ToString();
            }
        }
        void tw_ImageEvent(Image img)
        {
            Cursor.Current = Cursors.WaitCursor;
            this._si.DisplayedImage = img;
            this.tbcDict.SelectedIndex = 2;
            Cursor.Current = Cursors.Default;
        }

        void searchPanel_GotFocusEvent(bool isTrue)
        {
            if (isTrue)
            {
                // Shows the soft input panel while the search panel has focus and hides it
                // otherwise.
                this.inputPanel1.Enabled = true;
            }
            else {
                this.inputPanel1.Enabled = false;
            }
        }

        void _searchPanel_SelectDictEvent(string dictVersion) {
            // The event is null when no handler is subscribed.
            if (SelectDictEvent != null) {
                SelectDictEvent(dictVersion);
            }
        }

        void tw_BibleEvent(int b, int c, int v) {
            if(BibleEvent != null){
                BibleEvent(b, c, v);
            }
        }

        void tw_RefEvent(int refID)
        {
            // The dictionary is read from _bone at each call, so a reference follows whichever
            // dictionary it holds now; when there is none, nothing happens.
            pelvovio.db.Dict dict = _bone.Dictionary;
            if (dict != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                pelvovio.db.DictContent content = dict.getContent(refID);
                // Four fixed entries: word, catalog, translation and explanation; createDispBTD
                // makes the first one bold.
                String[] words = new String[4];
                words[0] = content.Word;
                words[1] = content.Catalog;
                words[2] = content.Translation;
                words[3] = content.Explanation;

                ArrayList images = dict.getImagePath(content.ID);
                if (images != null && images.Count > 0)
                {
                    // Images are appended after the four text fields, each as an IMG element with
                    // the file name in attribute v and the subject as its text; for example, two
                    // images give six entries.
                    String[] allWords = new String[words.Length + images.Count];
                    for (int i = 0; i < words.Length; i++)
                    {
                        allWords[i] = words[i];
                    }
                    for (int i = 0; i < images.Count; i++)
                    {
                        pelvovio.db.GfxItemUnit unit = (pelvovio.db.GfxItemUnit)images[i];
                        allWords[i + words.Length] = "<IMG v='" + unit.FileName + "'>" + unit.Subject + "</IMG>";
                    }
                    words = allWords;
                }

                String dispBTD = createDispBTD(words);
                ArrayList disList = new ArrayList();
                disList.Add(dispBTD);
                _tw.Contents = disList;
                tbcDict.SelectedIndex = 1;
                // The cursor is reset only on the path that set it to wait.
                Cursor.Current = Cursors.Default;
            }
        }

        #region IWindow Members
        public void updateUI()
        {
            // Tab captions come from DICT_UI entries 4, 5 and 6, in the same order as the tabs.
            tbpSearch.Text = UICommon.DICT_UI[4];
            tbpResult.Text = UICommon.DICT_UI[5];
            tbpImage.Text = UICommon.DICT_UI[6];

            _searchPanel.setUILanguage();
            _tw.setUILanguage();
        }
        public void searching(String word)
        {
            // An empty word is ignored.
            if (word.Length > 0)
            {
                _searchPanel.searching(word);
            }
        }

        public void updateUISetting(bool isDefault, bool isLoading)
        {
            _tw.updateUISetting(isDefault, isLoading);
        }

        public void enableDict(bool isEnable)
        {

        }

        public void retrieveAvaliableDict(ArrayList registeredDB)
        {
            _searchPanel.retrieveAvaliableDict(registeredDB);
        }

        public void updateDictVersion(pelvovio.db.Dict dict)
        {
            _searchPanel.DictHandler = dict;
            // we need to clear the result tab.
            _tw.Contents = new ArrayList();
            // The image tab is emptied too, so nothing from the previous dictionary stays on
            // screen.
            _si.DisplayedImage =null ;
        }
        public void keyPressEvent(Keys key)
        {
        }
        public void keySelected(bool isSelected)
        {
        }
        #endregion



        /// <summary>
        /// Write-only; the value is passed on to the text window and ignored before that window
        /// exists.
        /// </summary>
        public bool IsScrolling
        {
            set { if(_tw != null){ _tw.IsScrolling = value;} }
        }


    }
}

namespace pelvovio.ui
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using pelvovio.db;
    using pelvovio.lib;

    /// <summary>
    /// Search panel to handle search requests.
    /// We do NOT support "logic search" in search panel.
    /// </summary>
    public class SearchPanel : Panel, IWindow
    {
        /// <summary>
        /// Sets the dictionary.
        /// </summary>
        public Dict DictHandler
        {
            /// <summary>
            /// init dictionary and clear some fields
            /// </summary>
            /// <value>The dict handler.</value>
            set
            {
                // Clearing the results and input on every assignment keeps old searchedIndex ids
                // from being looked up in the new dictionary.
                dict = value;
                lsbResult.Items.Clear();
                txtInput.Text = string.Empty;
            }
        }

        /// <summary>
        /// constructor with BibleOne parent
        /// </summary>
        /// <param name="bone">BibleOne object</param>
        public SearchPanel(BibleOne bone)
        {
            this.bone = bone;
            this.InitializeComponent();
            this.initControls();
            // _dictVersion is created after initControls, so nothing in the layout code may touch
            // it.
            this._dictVersion = new ArrayList();
        }

        /// <summary>
        /// keep the searched result index to array
        /// </summary>
        private int[] searchedIndex;

        /// <summary>
        /// Selection Delegate
        /// </summary>
        /// <param name="words">some text presented in string array</param>
        public delegate void SelectionDelegate(string[] words);

        /// <summary>
        /// Got Focus Delegate
        /// </summary>
        /// <param name="isTrue">true or false</param>
        public delegate void GotFocusDelegate(bool isTrue);

        /// <summary>
        /// Select Dictionary Delegate Version 2
        /// </summary>
        /// <param name="dictVersion">the loaded dictionary version</param>
        public delegate void SelectDictDelegate(string dictVersion);

        /// <summary>
        /// Selection Event
        /// </summary>
        public event SelectionDelegate SelectionEvent;

        /// <summary>
        /// Got focus event
        /// </summary>
        public event GotFocusDelegate GotFocusEvent;

        /// <summary>
        /// Select dictionary event
        /// </summary>
        public event SelectDictDelegate SelectDictEvent;

        private BibleOne bone;

        private Label lblInput;

        private TextBox txtInput;

        private ListBox lsbResult;

        private ComboBox cmbRange;

        private CheckBox chkContent;

        private Button btnSearch;

        /// <summary>
        /// available dictionary version
        /// </summary>
        private ArrayList _dictVersion;

        /// <summary>
        /// dictionary, use public set function to receive this handle
        /// </summary>
        private Dict dict = null;

        private Button btnPaste;

        private ContextMenu ctmInput;

        private MenuItem mniPaste;

        private ContextMenu contextMenu;

        private MenuItem mnuSelectDict;

        /// <summary>
        /// <para>Dispose Override method</para><br/>
        /// released unmanaged objects
        /// </summary>
        /// <param name="disposing">Disposing or not</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initial Component
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInput = new Label();
            this.txtInput = new TextBox();
            this.ctmInput = new ContextMenu();
            this.mniPaste = new MenuItem();
            this.lsbResult = new ListBox();
            this.btnSearch = new Button();
            this.cmbRange = new ComboBox();
            this.chkContent = new CheckBox();
            this.btnPaste = new Button();
            this.contextMenu = new ContextMenu();
            this.mnuSelectDict = new MenuItem();

            // lblInput
            this.lblInput.Location = new Point(10, 6);
            this.lblInput.Size = new Size(50, 22);
            this.lblInput.Text = "Input:";
            
            // txtInput
            this.txtInput.ContextMenu = this.ctmInput;
            this.txtInput.Location = new Point(62, 6);
            this.txtInput.Size = new Size(128, 22);
            this.txtInput.Text = string.Empty;
            this.txtInput.LostFocus += new EventHandler(this.txtInput_LostFocus);
            this.txtInput.GotFocus += new EventHandler(this.txtInput_GotFocus);

            // ctmInput
            this.ctmInput.MenuItems.Add(this.mniPaste);

            // mniPaste
            this.mniPaste.Text = "Paste";
            this.mniPaste.Click +=new EventHandler(this.mniPaste_Click);
            
            // lsbResult
            this.lsbResult.Location = new Point(10, 30);
            this.lsbResult.Size = new Size(220, 74);
            this.lsbResult.SelectedIndexChanged +=new EventHandler(this.lsbResult_SelectedIndexChanged);

            // btnSearch
            this.btnSearch.Location = new Point(200, 108);
            this.btnSearch.Size = new Size(30, 20);
            this.btnSearch.Text = "Go";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);

            // cmbRange
            this.cmbRange.Location = new Point(10, 108);
            this.cmbRange.Size = new Size(120, 20);

            // chkContent
            this.chkContent.Location = new Point(132, 108);
            this.chkContent.Size = new Size(66, 20);
            this.chkContent.Text = "in content";

            // btnPaste
            this.btnPaste.Location = new Point(190, 6);
            this.btnPaste.Size = new Size(40, 22);
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new EventHandler(this.mniPaste_Click);
            
            // contextMenu
            this.contextMenu.MenuItems.Add(this.mnuSelectDict);

            // mnuSelectDict
            this.mnuSelectDict.Text = "Select Dictionary";
            
            // SearchPanel
            this.ContextMenu = this.contextMenu;
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.chkContent);
            this.Controls.Add(this.cmbRange);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lsbResult);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblInput);
            this.Text = "Search";
            this.Resize += new EventHandler(this.SearchPanel_Resize);
        }

        /// <summary>
        /// init all controls
        /// </summary>
        private void initControls()
        {
            int GapSpace = 4;
            this.lblInput.Left = GapSpace;
            this.lblInput.Top = GapSpace;
            this.lblInput.Width = 50;
            this.lblInput.Height = 22;
            
            this.txtInput.Left = this.lblInput.Left + this.lblInput.Width;
            this.txtInput.Top = this.lblInput.Top;
            // Layout is recomputed from the panel size on every Resize, so fixed positions set in
            // InitializeComponent get replaced.
            this.txtInput.Width = this.Width - this.lblInput.Width - this.btnPaste.Width- GapSpace * 2;
            this.txtInput.Height = this.lblInput.Height;
            
            this.btnPaste.Left = this.Width - this.btnPaste.Width - GapSpace;
            this.btnPaste.Top = this.lblInput.Top;

            this.cmbRange.Left = this.lblInput.Left;
            this.cmbRange.Top = this.Height - 20 - 6;
            this.cmbRange.Width = 100;
            this.cmbRange.Height = 20;
            // The range list is cleared and refilled on each resize; the chosen range is kept,
            // and "All" is chosen the first time.
            int range = this.cmbRange.SelectedIndex;
            this.cmbRange.Items.Clear();
            this.cmbRange.Items.Add("All");
            for (int i = 0; i < 26; i++)
            {
                this.cmbRange.Items.Add("" + (char)(0x41 + i));
            }

            this.cmbRange.SelectedIndex = Math.Max(0, range);

            this.chkContent.Left = this.cmbRange.Left + this.cmbRange.Width + 20;
            this.chkContent.Top = this.cmbRange.Top;
            // The width leaves 30 pixels plus the gap on the right for btnSearch, which is placed
            // straight after the check box.
            this.chkContent.Width = this.Width - this.chkContent.Left - GapSpace - 30;
            this.chkContent.Height = this.cmbRange.Height;
            
            this.btnSearch.Top = this.chkContent.Top;
            this.btnSearch.Left = this.chkContent.Left + this.chkContent.Width;
            this.btnSearch.Size = new Size(30, this.chkContent.Height);
            
            this.lsbResult.Left = this.lblInput.Left;
            this.lsbResult.Top = this.lblInput.Top + this.lblInput.Height + 6;
            this.lsbResult.Width = this.Width - GapSpace * 2;
            // The 12 covers the 6-pixel gap above the list and the 6-pixel margin under the combo
            // box.
            this.lsbResult.Height = this.Height - this.lblInput.Top - this.lblInput.Height - this.cmbRange.Height - 12;
        }

        /// <summary>
        /// when search button clicked
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Event Argument</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            this.processing();
        }

        /// <summary>
        /// processing when search button clicked.
        /// 
        /// this module keeps all building-one by one, not simplify it
        /// because I check it 'Step-by-step' in debug mode
        /// </summary>
        private void processing()
        {
            bool isDemo = false;

            if (dict != null) { isDemo = dict.IsDemo; }

            // Combo index 0 is "All" and 1..26 are A..Z, so index 23 is the only letter a demo
            // dictionary may search; any other choice, including "All", stops here with a message.
            if (this.cmbRange.SelectedIndex != 23 && isDemo)
            {
                MessageBox.Show(UICommon.SL_UI[0]);
                return;
            }

            // The wait cursor is restored at the end of the method on every path except the demo
            // return above, which exits before it is set.
            Cursor.Current = Cursors.WaitCursor;
            if (this.txtInput.Text.Length > 0 && this.cmbRange.SelectedIndex >= 0 && dict != null)
            {
                // Combo index minus one gives -1 for "All" and 0..25 for A..Z; the letter case
                // adds 4, so "C" (combo index 3) becomes job id 6, and "All" stays -1.
                int idx = this.cmbRange.SelectedIndex - 1;
                
                if (idx >= 0)
                {
                    idx += 4; // skip jobID=0,1,2,3
                }

                string searchStr = this.txtInput.Text;
                bool isSearchedCatalog = false;

                // if user just types catalog name 
                if (searchStr.Substring(0, 1) == "[" 
                    && searchStr.Substring(searchStr.Length - 1, 1) == "]" 
                    && searchStr.Length >= 3)
                {
                    // A bracketed input counts as a catalog search only when it equals an entry of
                    // Dict.CATALOG_NAME exactly; it is then searched as typed, without the {} or
                    // ^^ wrapping below.
                    for (int i = 0; i < Dict.CATALOG_NAME.Length; i++)
                    {
                        if (searchStr.Equals(Dict.CATALOG_NAME[i]))
                        {
                            isSearchedCatalog = true;
                            break;
                        }
                    }
                }
                else if (searchStr.Length <= 3)
                {
                    // Short unbracketed input that equals a catalog name is wrapped: braces when
                    // "in content" is checked, carets otherwise. Either way it goes to
                    // searchWordsInContent, because isSearchedCatalog is now true.
                    for (int i = 0; i < Dict.CATALOG_NAME.Length; i++)
                    {
                        if (searchStr.Equals(Dict.CATALOG_NAME[i]))
                        {
                            isSearchedCatalog = true;
                            
                            if (this.chkContent.Checked)
                            {
                                searchStr = "{" + searchStr + "}";
                            }
                            else
                            {
                                searchStr = "^" + searchStr + "^";
                            }

                            break;
                        }
                    }
                }

                ArrayList results;

                // A catalog match forces the content search even when "in content" is unchecked.
                if (this.chkContent.Checked || isSearchedCatalog)
                {
                    results = dict.searchWordsInContent(idx, searchStr);
                }
                else
                {
                    results = dict.searchWords(idx, searchStr);
                }

                // Clearing the list can raise SelectedIndexChanged; that handler does nothing
                // while SelectedIndex is negative.
                this.lsbResult.Items.Clear();
                // searchedIndex is rebuilt in step with the list box, so list row i always maps to
                // entry id searchedIndex[i]; lsbResult_SelectedIndexChanged relies on this
                // pairing.
                this.searchedIndex = new int[results.Count];

                int length = results.Count;
                if (length > 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        string value = (string)results[i];
                        // Each result string has the form "id:text", for example "12:word" gives
                        // id 12 and row text "word"; the split is at the first colon, so later
                        // colons stay in the text.
                        this.searchedIndex[i] = Convert.ToInt32(value.Substring(0, value.IndexOf(":")));
                        this.lsbResult.Items.Add(this.removeTag(value.Substring(value.IndexOf(":") + 1)));
                    }
                }
                else
                {
                    MessageBox.Show("Not found!");
                }
            }
            else if (this.txtInput.Text.Length == 0 && this.cmbRange.SelectedIndex > 0 && dict != null)
            {
                // SelectedIndex is at least 1 here, so idx is always letter position plus 4.
                int idx = this.cmbRange.SelectedIndex - 1;
                if (idx >= 0)
                {
                    idx += 4; // skip jobID=0,1,2,3
                }

                string matchString = (string)this.cmbRange.SelectedItem;
                ArrayList results;

                if (this.chkContent.Checked)
                {
                    results = dict.searchWordsInContent(idx, matchString);
                }
                else
                {
                    results = dict.searchWords(idx, matchString);
                }

                // No "Not found!" message in this branch; an empty result only leaves the list
                // empty.
                this.lsbResult.Items.Clear();
                this.searchedIndex = new int[results.Count];
                for (int i = 0; i < results.Count; i++)
                {
                    string value = (string)results[i];
                    this.searchedIndex[i] = Convert.ToInt32(value.Substring(0, value.IndexOf(":")));
                    this.lsbResult.Items.Add(this.removeTag(value.Substring(value.IndexOf(":") + 1)));
                }
            }
            else
            {
                if (dict == null)
                {
                    MessageBox.Show("No dictionary installed.");
                }
                else
                {
                    MessageBox.Show("Please input text for searching.");
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// when result list box selected index changed
        /// get the dict content, and pass the parsed string array to BibleOne
        /// </summary>
        /// <param name="sender">the object</param>
        /// <param name="e">Event Argument</param>
        private void lsbResult_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lsbResult.SelectedIndex >= 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                int index = this.lsbResult.SelectedIndex;
                // dict is not checked for null here; rows only exist after processing ran with a
                // non-null dict, but a DictHandler change clears the rows as well.
                DictContent content = dict.getContent(this.searchedIndex[index]);
                
                // const value
                string[] words = new string[4];
                
                words[0] = content.Word;
                words[1] = content.Catalog;
                words[2] = content.Translation;
                words[3] = content.Explanation;
                
                ArrayList list = dict.getImagePath(content.ID);
                if (list != null && list.Count > 0)
                {
                    // The four text fields always come first, and image entries follow from index
                    // 4, so receivers can read words[0..3] by position.
                    string[] temp = new string[words.Length + list.Count];
                    for (index = 0; index < words.Length; index++)
                    {
                        temp[index] = words[index];
                    }

                    for (index = 0; index < list.Count; index++)
                    {
                        GfxItemUnit gUnit = (GfxItemUnit)list[index];
                        // Each picture is passed as an <IMG v='file'>subject</IMG> string, for
                        // example file "a.jpg" and subject "Map" give "<IMG v='a.jpg'>Map</IMG>".
                        temp[index + words.Length] = "<IMG v='" + gUnit.FileName + "'>" + gUnit.Subject + "</IMG>";
                    }

                    words = temp;
                }

                if (this.SelectionEvent != null)
                {
                    this.SelectionEvent(words);
                }

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// when panel has been resized
        /// </summary>
        private void SearchPanel_Resize(object sender, EventArgs e)
        {
            this.initControls();
        }

        /// <summary>
        /// remove tag italic (<i/>) and underline (<u/>)
        /// </summary>
        /// <param name="str">Content String</param>
        /// <returns>parsed string</returns>
        private string removeTag(string str)
        {
            return str.Replace("<i/>", string.Empty).Replace("<u/>", string.Empty);
        }

        /// <summary>
        /// Got Focus Event
        /// KeyEvent only in BibleOne and received by any one of sub windows
        /// See Also: BibleOne_KeyDown
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">Event Argument</param>
        private void txtInput_GotFocus(object sender, EventArgs e)
        {
            if (this.GotFocusEvent != null)
            {
                this.GotFocusEvent(true);
            }
        }

        /// <summary>
        /// set user interface text to current selected language
        /// </summary>
        public void setUILanguage()
        {
            this.lblInput.Text = UICommon.DICT_UI[0];
            this.chkContent.Text = UICommon.DICT_UI[1];
            this.btnPaste.Text = UICommon.DICT_UI[2];
            this.mniPaste.Text = UICommon.DICT_UI[2];
            this.btnSearch.Text = UICommon.DICT_UI[3];
            this.mnuSelectDict.Text = UICommon.DICT_UI[7];

            // Sync. Font
            this.txtInput.Font = new Font(this.bone.SIF2.Font1.Name, SettingInfo.DEFAULT_FS, FontStyle.Regular);
            this.lsbResult.Font = this.txtInput.Font;
            this.cmbRange.Font = this.txtInput.Font;
        }

        /// <summary>
        /// Paste Implement
        /// Insert clipboard data to current cursor/caret
        /// </summary>
        /// <param name="sender">The Object</param>
        /// <param name="e">Event Argument</param>
        /// 2006/11/03
        private void mniPaste_Click(object sender, EventArgs e)
        {
            if (pelvovio.lib.Clipboard.IsDataAvailable)
            {
                if (this.txtInput.SelectionLength > 0)
                {
                    int start = this.txtInput.SelectionStart;
                    int length = this.txtInput.SelectionLength;
                    string textBefore = this.txtInput.Text.Substring(0, start);
                    string textAfter = this.txtInput.Text.Substring(start + length);
                    // Pasting replaces the selected text; with no selection the clipboard text is
                    // appended at the end, not at the caret.
                    this.txtInput.Text = textBefore + pelvovio.lib.Clipboard.GetData() + textAfter;
                }
                else
                {
                    this.txtInput.Text += pelvovio.lib.Clipboard.GetData();
                }
            }
        }

        /// <summary>
        /// Lost Focus Event
        /// KeyEvent only in BibleOne and received by any one of sub windows
        /// See Also: txtInput_GotFocus, BibleOne_KeyDown
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">Event Argument</param>
        private void txtInput_LostFocus(object sender, EventArgs e)
        {
            if (this.GotFocusEvent != null)
            {
                this.GotFocusEvent(false);
            }
        }

        /// <summary>
        /// <para> call-back function: searching</para><br></br>
        /// when you pressed a word-button, it will triggered this method to search
        /// that word. e.g. a, or, and...
        /// </summary>
        /// <param name="word">The searching word</param>
        public void searching(string word)
        {
            if (word.Length > 0 && this.cmbRange.Items.Count > 0)
            {
                this.txtInput.Text = word;
                // Resetting the range to "All" makes a word search cover every letter; on a demo
                // dictionary this means processing shows the demo message.
                this.cmbRange.SelectedIndex = 0;
                this.processing();
            }
        }

        /// <summary>
        /// refresh UI settings (such as font, language...)
        /// </summary>
        /// <param name="isDefault">is using default color</param>
        public void updateUISetting(bool isDefault, bool isLoading)
        {
            // do nothing in SearchPanel
        }

        /// <summary>
        /// enable or disable this panel
        /// </summary>
        /// <param name="isEnable">is enable?</param>
        /// DG2006/10/17
        public void enableDict(bool isEnable)
        {
            // do nothing in SearchPanel
        }

        /// <summary>
        /// Click Event for context menu item: Search' select dict
        /// 2007/11/08
        /// </summary>
        /// <param name="sender">The Context Menu Item</param>
        /// <param name="e">Event Argument</param>
        private void mi_Click(object sender, EventArgs e)
        {
            IEnumerator ie = this.mnuSelectDict.MenuItems.GetEnumerator();
            MenuItem mi = null;
            MenuItem item = null;

            mi = (MenuItem)sender;                    
            int iSelected = 0;
            int i = -1;

            // The clicked item is matched by its text, and its menu position picks the same index
            // in _dictVersion, because both lists are filled in the same order.
            while (ie.MoveNext())
            {
                i++;
                item = (MenuItem)ie.Current;

                if (item.Text == mi.Text)
                {
                    iSelected = i;
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
                    
            // If no text matches, iSelected stays 0 and the first dictionary is sent.
            string strItemText = (string)this._dictVersion[iSelected];

            if (this.SelectDictEvent != null)
            {
                this.SelectDictEvent(strItemText);
            }
        }

        /// <summary>
        /// Only need dictionary DB
        /// </summary>
        /// <param name="registeredDB">Registered DB Items</param>
        public void retrieveAvaliableDict(ArrayList registeredDB)
        {
            if (registeredDB != null)
            {
                this._dictVersion.Clear();
                
                foreach (DBItem dbItem in registeredDB)
                {
                    // foreach already casts each element to DBItem, so this test only filters out
                    // null entries.
                    if (dbItem is DBItem)
                    {
                        switch (dbItem.Type)
                        {
                            // Only dictionaries end up in the menu.
                            case (short)SettingInfo.CONTENT_TYPE.DICT:
                                this._dictVersion.Add(dbItem.DBName);
                                break;
                            default:
                                break;
                        }
                    }
                }

                if (this._dictVersion != null && this._dictVersion.Count > 0)
                {
                    string strSaved = this.bone.SIF2.DictValue;
                        
                    // The menu item may already be in the context menu from InitializeComponent or
                    // an earlier call; adding it again can throw, and that error is ignored.
                    try
                    {
                        // Dictionary Menu
                        this.contextMenu.MenuItems.Add(this.mnuSelectDict);
                    }
                    catch
                    {
                    }

                    // Submenu items are rebuilt on each call so the list matches the current
                    // registered databases.
                    this.mnuSelectDict.MenuItems.Clear();

                    for (int i = 0; i < this._dictVersion.Count; i++)
                    {
                        MenuItem menuItem = new MenuItem();
                        menuItem.Click += new EventHandler(this.mi_Click);
                        menuItem.Text = this._dictVersion[i].ToString();
                        this.mnuSelectDict.MenuItems.Add(menuItem);

                        // The saved dictionary name from the settings marks which item starts out
                        // checked; the item just added is the last one.
                        if (this._dictVersion[i].ToString() == strSaved)
                        {
                            // make last menu item to be checked
                            this.mnuSelectDict.MenuItems[this.mnuSelectDict.MenuItems.Count - 1].Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Key pressed
        /// 2006/12/19, 2007/07/09
        /// </summary>
        /// <param name="key">The key</param>
        public void keyPressEvent(System.Windows.Forms.Keys key)
        {
            // Nothing
        }

        /// <summary>
        /// Key selected
        /// 2006/12/19
        /// </summary>
        /// <param name="isSelected">Bool: selected or not</param>
        public void keySelected(bool isSelected)
        {
            // Nothing
        }
    }
}

/*
 * Shows verse search results in a list and keeps past searches as quick-find entries, saved to
 * qs.xml beside the executable. search orders the range, reloads the saved entries, lets the user
 * replace a duplicate, then starts the search on the Bible and waits for its completion event.
 * bible_SearchCompleteEvent fills the list, records the word with its references and saves. Each
 * reference is one int with book, chapter and verse in bits 16-23, 8-15 and 0-7. The lists rowRefs
 * and qsCollection must stay index-aligned with the list rows and with the quick-find combo box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Xml;
using pelvovio.db;
using pelvovio.lib;

namespace pelvovio.ui
{
    public class SearchResult : Panel, IWindow
    {
        public delegate void SearchCompleteDelegate(Bible bible);
        public delegate void BCVLoadedDelegate(int b, int c, int v);
        public delegate void SearchResultCancel();

        /// <summary>
        /// Raised with the zero-based book, chapter and verse unpacked from the selected row's
        /// reference.
        /// </summary>
        public event BCVLoadedDelegate BCVLoadedEvent;
        public event SearchCompleteDelegate SearchCompleteEvent;
        public event SearchResultCancel SearchResultCancelEvent;

        private BibleOne bone;
        private ListBox lsbResult;
        private Label lblQuickFind;
        private ComboBox cmbQuickSearch;
        /// <summary>
        /// Holds the names of saved searches whose prefix differs from the current Bible's,
        /// index-aligned with oqsCollection; it is not added to Controls, so it only keeps the
        /// names for saveQS.
        /// </summary>
        private ComboBox cmbOQuickSearch;
        private string searchedWord;
        private Bible bible;
        /// <summary>
        /// One ArrayList of packed references per saved search of the current Bible, at the same
        /// index as its name in cmbQuickSearch.
        /// </summary>
        private ArrayList qsCollection;
        private ArrayList oqsCollection;
        /// <summary>
        /// The prefixes of the entries of oqsCollection, in the same order.
        /// </summary>
        private ArrayList oqsPrefix;
        /// <summary>
        /// Packed references for the rows now in lsbResult, one per row in the same order.
        /// </summary>
        private ArrayList rowRefs;
        private Label lblCount;
        private ContextMenu contextMenu1;
        private MenuItem mnuDelete;
        private MainMenu mainMenu1;
        private MenuItem mniCancel;
        private ContextMenu ctnNote;

        public SearchResult(BibleOne bone)
        {
            this.bone = bone;
            InitializeComponent();
            // Completion events are ignored until search sets this flag.
            isStarted = false;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lsbResult = new ListBox();
            this.lblQuickFind = new Label();
            this.cmbQuickSearch = new ComboBox();
            this.contextMenu1 = new ContextMenu();
            this.mnuDelete = new MenuItem();
            this.cmbOQuickSearch = new ComboBox();
            this.lblCount = new Label();
            this.mainMenu1 = new MainMenu();
            this.mniCancel = new MenuItem();
            this.ctnNote = new ContextMenu();
            this.SuspendLayout();
            // 
            // lsbResult
            // 
            this.lsbResult.Location = new System.Drawing.Point(4, 26);
            this.lsbResult.Name = "lsbResult";
            this.lsbResult.Size = new System.Drawing.Size(230, 72);
            this.lsbResult.TabIndex = 3;
            this.lsbResult.SelectedIndexChanged += new System.EventHandler(this.lsbResult_SelectedIndexChanged);

            this.lblQuickFind.Location = new System.Drawing.Point(6, 4);
            this.lblQuickFind.Name = "lblQuickFind";
            this.lblQuickFind.Size = new System.Drawing.Size(64, 20);
            this.lblQuickFind.Text = "Quick Find:";

            this.cmbQuickSearch.ContextMenu = this.contextMenu1;
            this.cmbQuickSearch.Location = new System.Drawing.Point(70, 4);
            this.cmbQuickSearch.Name = "cmbQuickSearch";
            this.cmbQuickSearch.Size = new System.Drawing.Size(106, 22);
            this.cmbQuickSearch.TabIndex = 2;
            this.cmbQuickSearch.SelectedIndexChanged += new System.EventHandler(this.cmbQuickSearch_SelectedIndexChanged);

            //
            // contextMenu1
            //
            this.contextMenu1.MenuItems.Add(this.mnuDelete);
            //
            // mnuDelete
            // 
            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // cmbOQuickSearch
            // 
            this.cmbOQuickSearch.Location = new System.Drawing.Point(70, 4);
            this.cmbOQuickSearch.Name = "cmbOQuickSearch";
            this.cmbOQuickSearch.Size = new System.Drawing.Size(106, 22);
            this.cmbOQuickSearch.TabIndex = 0;
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(178, 6);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(56, 16);
            // 
            // ctnNote
            // 
            this.ctnNote.MenuItems.Add(this.mniCancel);
            // 
            // mniCancel
            // 
            this.mniCancel.Text = "Cancel";
            this.mniCancel.Click += new System.EventHandler(this.mniCancel_Click);
            // 
            // SearchResult
            // 
            this.ContextMenu = this.ctnNote;
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblQuickFind);
            this.Controls.Add(this.cmbQuickSearch);
            this.Controls.Add(this.lsbResult);
            this.Resize += new System.EventHandler(this.SearchResult_Resize);
            this.ResumeLayout(false);
        }

        private void mniCancel_Click(object sender, EventArgs e)
        {
            if (SearchResultCancelEvent != null)
            {
                SearchResultCancelEvent();
            }
        }

        private void SearchResult_Resize(object sender, EventArgs e)
        {
            // Pins the count label 4 px from the right edge and lets the combo box fill the gap
            // after the label; at width 240 the count sits at 240-56-4=180 and the combo box gets
            // 180-6-64=110.
            this.lblCount.Left = this.Width - this.lblCount.Width - 4;
            
            this.cmbQuickSearch.Width = this.lblCount.Left - this.lblQuickFind.Left - this.lblQuickFind.Width;
            

            this.lsbResult.Location = new Point(4, this.cmbQuickSearch.Top + this.cmbQuickSearch.Height);
            // The list sits under the combo box with a 4 px margin on each side, so at width 240
            // it is 232 wide.
            this.lsbResult.Size = new System.Drawing.Size(this.Width - 8, this.Height - 8 - this.cmbQuickSearch.Height);
        }

        void lsbResult_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when nothing is selected, and nothing is raised then.
            if (lsbResult.SelectedIndex >= 0 && BCVLoadedEvent != null)
            {
                int c = (int)rowRefs[lsbResult.SelectedIndex];
                // For reference 0x00020304 this raises (2, 3, 4); the values stay zero-based,
                // unlike the list text, which adds one to chapter and verse.
                BCVLoadedEvent((c >> 16) & 0xFF, (c >> 8) & 0xFF, c & 0xFF);
            }
        }

        // search verse and reset list
        // this is called when user want to start searching
        public void search(Bible bible, string partial, int sb, int sc, int sv, int eb, int ec, int ev, bool isNew)
        {
            if (bible != null)
            {              
                // Compares start and end by book, then chapter, then verse: start 3:2:9 with end
                // 3:2:1 is reversed, while 2:9:9 to 3:0:0 is not. A reversed range is swapped as a
                // whole triple.
                bool isReversed = false;
                if (sb > eb)
                {
                    isReversed = true;
                }
                else if (sb == eb)
                {
                    if (sc > ec)
                    {
                        isReversed = true;
                    }
                    else if (sc == ec)
                    {
                        if (sv > ev)
                        {
                            isReversed = true;
                        }
                    }
                }

                int tmp;

                if (isReversed)
                {
                    tmp = eb;
                    eb = sb;
                    sb = tmp;

                    tmp = ec;
                    ec = sc;
                    sc = tmp;

                    tmp = ev;
                    ev = sv;
                    sv = tmp;
                }

                // An empty word leaves the old results on screen; the saved entries are still
                // reloaded below.
                if (partial.Length > 0)
                {
                    lsbResult.Items.Clear();
                    lblCount.Text = "";
                }
                
                this.bible = bible;
                this.searchedWord = partial;
                // bible must be set before loadQS, which compares each file prefix against it. The
                // reload also lets the duplicate check see the saved entries.
                loadQS();

                // For a repeated word the user decides: Yes drops the stored entry at the same
                // index in both lists and saves, so the new result is appended later; No cancels
                // the search.
                int id = isDuplicate();

                if (id >= 0)
                {
                    DialogResult dr = MessageBox.Show(searchedWord + UICommon.FF_TEXT[17], "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        this.qsCollection.RemoveAt(id);
                        this.cmbQuickSearch.Items.RemoveAt(id);
                        saveQS();
                    }
                    else
                    {
                        return;
                    }
                }

                // A handler is attached on each search that gets here; bible_SearchCompleteEvent
                // acts only while isStarted is true and clears it, so one completion is processed
                // once.
                bible.SearchCompleteEvent += new Bible.SearchCompleteDelegate(bible_SearchCompleteEvent);
                isStarted = true;
                // Bibles of ASCII type get the word lowercased; other types receive it unchanged.
                bible.startSearch(bible.Type == (int)Bible.BIBLE_TYPE.ASCII ? partial.ToLower() : partial, sb, sc, sv, eb, ec, ev);
            }
        }

        /// <summary>
        /// Returns the index of the first quick-find entry equal to the searched word by ordinal
        /// comparison, or -1; an empty word never matches.
        /// </summary>
        private int isDuplicate()
        {
            if (searchedWord.Length > 0)
            {
                for (int i = 0; i < cmbQuickSearch.Items.Count; i++)
                {
                    if (searchedWord == (string)cmbQuickSearch.Items[i])
                    {
                        return i;
                    }
                }
            } 
            return -1;
        }

        bool isStarted;
        
        /// <summary>
        /// Reads only the first collectionCount entries of collection.
        /// </summary>
        private void bible_SearchCompleteEvent(int book, int chapter, int verse, int[] collection, int collectionCount)
        {
            if (!isStarted)
            {
                // no action taken
                return;
            }

            isStarted = false;
            Cursor.Current = Cursors.WaitCursor;
            System.Threading.Thread.Sleep(300);
            // With zero hits the list keeps what search left there, which is empty when the word
            // was non-empty, and no quick-find entry is recorded.
            if (collectionCount > 0)
            {
                rowRefs = new ArrayList();
                lsbResult.Items.Clear();
                lblCount.Text = "";

                for (int i = 0; i < collectionCount; i++)
                {
                    rowRefs.Add(collection[i]);
                    // Reference 0x00020304 shows as the name at book index 2 followed by 4:5, with
                    // chapter and verse made one-based.
                    lsbResult.Items.Add(
                        bible._fullBookName[(collection[i] >> 16) & 0xFF] + " " +
                        (((collection[i] >> 8) & 0xFF) + 1) + ":" +
                        ((collection[i] & 0xFF) + 1));
                }

                // The name and the reference list are added together so that cmbQuickSearch and
                // qsCollection keep matching indexes.
                if (rowRefs.Count > 0)
                {
                    cmbQuickSearch.Items.Add(searchedWord);
                    qsCollection.Add(rowRefs);
                    
                }

            }
            lblCount.Text = collectionCount + "";    

            // The message chosen depends on the row count: none, 10000 or more, or anything
            // between.
            if (lsbResult.Items.Count <= 0)
            {
                MessageBox.Show(UICommon.FF_TEXT[16]);
            }
            else if (lsbResult.Items.Count >= 10000)
            {
                MessageBox.Show(UICommon.FF_TEXT[20]);
            }
            else
            {
                MessageBox.Show(UICommon.FF_TEXT[19]);
            }
            // The file is saved after every completion, also when nothing was found.
            saveQS();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rewrites qs.xml as a whole: first the entries of other prefixes, each under its own
        /// prefix from oqsPrefix, then the current Bible's entries under bible.Prefix. loadQS must
        /// have run first so the lists exist; a null list or any write error ends in the message
        /// box, and the writer is closed in every case.
        /// </summary>
        public void saveQS()
        {
            XmlTextWriter tw = null;
            try
            {
                //get the current location of app.
                String currDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                tw = new XmlTextWriter(currDir + "\\qs.xml", System.Text.Encoding.UTF8);
                tw.Formatting = Formatting.Indented;
                tw.Indentation = 4;
                tw.WriteStartDocument();
                // loadQS does not check this root name; it matches only the child element names
                // written below.
                tw.WriteStartElement("QickSearch");

                int i, j = 0;
                
                if (oqsCollection.Count > 0)
                {
                    IEnumerator lists;
                    i = 0;
                    j = 0;
                    lists = oqsCollection.GetEnumerator();
                    while (lists.MoveNext())
                    {
                        ArrayList rs = (ArrayList)lists.Current;
                        IEnumerator refs = rs.GetEnumerator();
                        int count = rs.Count;
                        // Each reference becomes four bytes, most significant first: 0x00020304
                        // gives 00 02 03 04, which loadQS joins back with the same shifts.
                        byte[] rbyte = new byte[count * 4];
                        i = 0;
                        while (refs.MoveNext())
                        {
                            int t = (int)refs.Current;
                            rbyte[i * 4] = (byte)((t >> 24) & 0xFF);
                            rbyte[i * 4 + 1] = (byte)((t >> 16) & 0xFF);
                            rbyte[i * 4 + 2] = (byte)((t >> 8) & 0xFF);
                            rbyte[i * 4 + 3] = (byte)(t & 0xFF);
                            i++;
                        }


                        tw.WriteStartElement("item");

                        tw.WriteStartElement("prefix");
                        // j walks oqsPrefix and cmbOQuickSearch alongside the enumerator, so all
                        // three must hold their entries in the same order.
                        tw.WriteString((string)oqsPrefix[j]);
                        tw.WriteEndElement();

                        tw.WriteStartElement("name");
                        tw.WriteString((string)cmbOQuickSearch.Items[j]);
                        j++;
                        tw.WriteEndElement();

                        tw.WriteStartElement("size");
                        tw.WriteString(count.ToString());
                        tw.WriteEndElement();

                        tw.WriteStartElement("result");
                        // An empty reference list writes an empty result element, and its size of
                        // 0 makes loadQS read no bytes.
                        if (rbyte.Length > 0)
                        {
                            tw.WriteBinHex(rbyte, 0, rbyte.Length);
                        }

                        tw.WriteEndElement();

                        tw.WriteEndElement();

                    }
                }
                

                if (qsCollection.Count > 0)
                {
                    IEnumerator lists;
                    i = 0;
                    j = 0;
                    lists = qsCollection.GetEnumerator();
                    while (lists.MoveNext())
                    {
                        ArrayList rs = (ArrayList)lists.Current;
                        IEnumerator refs = rs.GetEnumerator();
                        int count = rs.Count;
                        byte[] rbyte = new byte[count * 4];
                        i = 0;
                        while (refs.MoveNext())
                        {
                            int t = (int)refs.Current;
                            rbyte[i * 4] = (byte)((t >> 24) & 0xFF);
                            rbyte[i * 4 + 1] = (byte)((t >> 16) & 0xFF);
                            rbyte[i * 4 + 2] = (byte)((t >> 8) & 0xFF);
                            rbyte[i * 4 + 3] = (byte)(t & 0xFF);
                            i++;
                        }


                        tw.WriteStartElement("item");

                        tw.WriteStartElement("prefix");
                        // Every current entry is stamped with the current Bible's prefix, so bible
                        // must be set.
                        tw.WriteString(this.bible.Prefix);
                        tw.WriteEndElement();

                        tw.WriteStartElement("name");
                        // Names come from the visible combo box at the same index as the reference
                        // list.
                        tw.WriteString((string)cmbQuickSearch.Items[j]);
                        j++;
                        tw.WriteEndElement();

                        tw.WriteStartElement("size");
                        tw.WriteString(count.ToString());
                        tw.WriteEndElement();

                        tw.WriteStartElement("result");
                        if (rbyte.Length > 0)
                        {
                            tw.WriteBinHex(rbyte, 0, rbyte.Length);
                        }

                        tw.WriteEndElement();

                        tw.WriteEndElement();

                    }
                }

                tw.WriteEndElement();
                tw.WriteEndDocument();
                tw.Flush();
            }
            catch (Exception e) 
            {
                MessageBox.Show("[E] SRF SQ: " + e.Message);
            }
            finally
            {
                if (tw != null)
                    tw.Close();
            }
        }

        /// <summary>
        /// Replaces the three lists with new empty ones and, if qs.xml exists, refills them and
        /// both combo boxes from it; a missing file is created empty instead, ignoring any creation
        /// error. Parsing relies on each item giving prefix, name, size and result in that order,
        /// as saveQS writes them. Any read error is swallowed, keeping whatever was loaded up to
        /// that point.
        /// </summary>
        private void loadQS()
        {
            XmlTextReader tr = null;
            try 
            {
                qsCollection = new ArrayList();
                oqsCollection = new ArrayList();
                oqsPrefix = new ArrayList();
                String currDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (!File.Exists(currDir + "\\qs.xml"))
                {
                    try
                    {
                        File.Create(currDir + "\\qs.xml").Close();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    tr = new XmlTextReader(currDir + "\\qs.xml");   
                    // A document type declaration in the file makes the reader throw, and the
                    // outer catch ends loading there.
                    tr.DtdProcessing = DtdProcessing.Prohibit;
                
                    int len = 0;
                    String prefix = "";
                    // Starts as true, so entries before any prefix element count as the current
                    // Bible's.
                    bool isCurrentBible = true;
                    cmbQuickSearch.Items.Clear();
                    cmbOQuickSearch.Items.Clear();
                    while (tr.Read())
                    {                    
                        if (tr.Name == "prefix")
                        {
                            // The prefix decides which combo box and which list receive the name
                            // and result that follow.
                            prefix = tr.ReadInnerXml();
                            if (prefix == bible.Prefix)
                            {
                                isCurrentBible = true;
                            }
                            else
                            {
                                isCurrentBible = false;
                            }
                        }
                        else if (tr.Name == "name")
                        {
                            if (isCurrentBible)
                            {
                                cmbQuickSearch.Items.Add(tr.ReadInnerXml());
                            }
                            else
                            {
                                cmbOQuickSearch.Items.Add(tr.ReadInnerXml());
                            }
                        }
                        else if (tr.Name == "size")
                        {
                            // The size must come before the result; a value Int32.Parse cannot
                            // read throws and ends loading through the outer catch.
                            len = Int32.Parse(tr.ReadInnerXml());
                        }
                        else if (tr.Name == "result")
                        {
                            int k;
                            int reference;
                            int size = len * 4;
                            byte[] bytes = new byte[size];
                            // Reads len*4 bytes from the hex text, so a size of 3 needs 12 bytes,
                            // or 24 hex digits.
                            tr.ReadBinHex(bytes, 0, size);

                            ArrayList refs = new ArrayList();
                            for (k = 0; k < len; k++)
                            {
                                // Rebuilds each int with the most significant byte first, the
                                // reverse of saveQS.
                                reference = ((int)bytes[k * 4]) << 24;
                                reference = reference | (((int)bytes[k * 4 + 1]) << 16);
                                reference = reference | (((int)bytes[k * 4 + 2]) << 8);
                                reference = reference | ((int)bytes[k * 4 + 3]);
                                refs.Add(reference);
                            }

                            if (isCurrentBible)
                            {
                                qsCollection.Add(refs);
                            }
                            else
                            {
                                oqsCollection.Add(refs);
                                oqsPrefix.Add(prefix);
                            }
                            
                        }
                    
                    }


                }

            }
            catch
            {
            }
            finally
            {
                if (tr != null)
                    tr.Close();
            }
        }

        /// <summary>
        /// Reopens a saved search: the enumerator is advanced to the selected index and that
        /// reference list replaces the shown rows. For index 2 the loop steps twice, and the next
        /// MoveNext lands on the third list.
        /// </summary>
        private void cmbQuickSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbQuickSearch.SelectedIndex >= 0)
            {
                string cs = (string)cmbQuickSearch.SelectedItem;
                // Picking the word just searched leaves the list as it is.
                if (cs != searchedWord)
                {
                    int id = cmbQuickSearch.SelectedIndex;
                    if (id >= 0)
                    {
                        IEnumerator lists;
                        lists = qsCollection.GetEnumerator();
                        while (id > 0)
                        {
                            lists.MoveNext();
                            id--;
                        }
                        if (lists.MoveNext())
                        {
                            // rowRefs is replaced so later row clicks map into the reopened results.
                            rowRefs = (ArrayList)lists.Current;
                        }

                        if (rowRefs != null)
                        {
                            if (rowRefs.Count > 0)
                            {
                                IEnumerator refs = rowRefs.GetEnumerator();
                                lsbResult.Items.Clear();
                                lblCount.Text = "";
                                while (refs.MoveNext())
                                {
                                    int c = (int)refs.Current;
                                    lsbResult.Items.Add(
                                    bible._fullBookName[(c >> 16) & 0xFF] + " " +
                                    (((c >> 8) & 0xFF) + 1) + ":" +
                                    ((c & 0xFF) + 1));
                                }
                                // The count shows the number of rows drawn from the reopened list.
                                lblCount.Text = lsbResult.Items.Count + "";
                            }
                        }
                        
                    }

                }
            }
        }

        /// <summary>
        /// Called when the Bible changes; loadQS runs after bible is replaced because the new
        /// prefix decides which saved entries count as current.
        /// </summary>
        public void updateSetting(Bible bible)
        {
            this.bible = bible;
            setUILanguage();
           
            loadQS();
        }

        private void setUILanguage()
        {
            SettingInfo sif = bone.SIF2;
            
            this.lblQuickFind.Text = UICommon.FF_TEXT[14];
            mnuDelete.Text = UICommon.FF_TEXT[21];
            mniCancel.Text = UICommon.NF_TEXT[3] ;
            // The result list uses the second font name from the settings at the default size.
            this.lsbResult.Font = new Font(sif.FontName2, SettingInfo.DEFAULT_FS, FontStyle.Regular);
        }

        /// <summary>
        /// Removes the selected entry from the combo box and from qsCollection at the same index,
        /// keeping them aligned, then rewrites the file. The selection handler ignores the -1 set
        /// afterwards.
        /// </summary>
        private void mnuDelete_Click(object sender, EventArgs e)
        {
            if (cmbQuickSearch.SelectedIndex >= 0)
            {
                int i = cmbQuickSearch.SelectedIndex;

                cmbQuickSearch.Items.RemoveAt(i);
                qsCollection.RemoveAt(i);
                saveQS(); 

                cmbQuickSearch.SelectedIndex = -1;
                lsbResult.Items.Clear();
            }
        }

        /// <summary>
        /// These IWindow members take no action in this panel.
        /// </summary>
        public void updateUISetting(bool isDefault, bool isLoading)
        {
            
        }

        public void enableDict(bool isEnable)
        {
            
        }

        public void keyPressEvent(Keys key)
        {
         
        }

        public void keySelected(bool isSelected)
        {
            
        }


    }

}

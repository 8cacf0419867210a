/*
 * Shows and edits the bookmarks stored in bookmark.xml beside the running assembly, listing only
 * entries whose bracketed prefix matches the current bible's Prefix and keeping every other entry
 * as a raw string so a save writes it back unchanged. BMActivated reloads the file, applies the UI
 * texts and disables Save. Delete and Delete All edit bmCollection and the list box together and
 * enable Save. Picking an entry decodes its packed location and raises BibleEvent, and a
 * successful save rewrites the whole file and raises DeleteEvent. Because selection and deletion
 * use the list box index as an index into bmCollection, the two must stay in the same order and
 * length.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using pelvovio.db;

// control class of bookmark manager window
// the class need input :
//      1. bibleOne class
//      2. bible db class
namespace pelvovio.ui
{
    public class BookMarkWindow : Panel, IWindow
    {
        #region define delegates
        // Delegates
        public delegate void BibleDelegate(int b, int c, int v);
        /// <summary>
        /// Raised with zero-based book, chapter and verse when a list entry is selected.
        /// </summary>
        private BibleDelegate bibleEvent;
        public event BibleDelegate BibleEvent
        {
            // Synchronized locks on this instance, so concurrent subscribers cannot lose an add or
            // remove.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.bibleEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.bibleEvent -= value;
            }
        }
        public delegate void DeleteDelegate();
        /// <summary>
        /// Raised after each successful save.
        /// </summary>
        private DeleteDelegate deleteEvent;
        public event DeleteDelegate DeleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.deleteEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.deleteEvent -= value;
            }
        }
        #endregion

        #region define variable
        // constructor
        public BookMarkWindow(BibleOne bone, Bible bible)
        {
            this.bone = bone;
            this.bible = bible;
            this.InitializeComponent();
        }
        // bookmark arrayList
        private System.Collections.ArrayList bmCollection = null;
        // plain arrayList
        private System.Collections.ArrayList cbmCollection = null;
        // bone 
        private BibleOne bone = null;
        // bible(one version bible1)
        private Bible bible = null;
        // bookmark goto or remove operation
        private bool isGoto = false;
        // bookmark location
        private int bcv1 = 0;
        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region layout part
        // description:  layout
        private System.Windows.Forms.ListBox lsbBookmark;
        private System.Windows.Forms.Label lblBookmark;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDeleteAll;
        private System.Windows.Forms.Button btnDelete;

        // description:  InitializeComponent
        private void InitializeComponent()
        {
            this.lsbBookmark = new System.Windows.Forms.ListBox();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lblBookmark = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();

            // 
            // lsbBookmark
            // 
            this.lsbBookmark.Location = new System.Drawing.Point(4, 24);
            this.lsbBookmark.Size = new System.Drawing.Size(224, 74);
            this.lsbBookmark.SelectedIndexChanged += new System.EventHandler(this.lsbBookmark_SelectedIndexChanged);

            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Location = new System.Drawing.Point(48, 100);
            this.btnDeleteAll.Size = new System.Drawing.Size(60, 24);
            this.btnDeleteAll.Text = "Delete All";
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);

            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(108, 100);
            this.btnDelete.Size = new System.Drawing.Size(60, 24);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);

            //
            // lblBookmark
            //
            this.lblBookmark.Location = new System.Drawing.Point(6, 6);
            this.lblBookmark.Size = new System.Drawing.Size(92, 14);
            
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(168, 100);
            this.btnSave.Size = new System.Drawing.Size(60, 24);
            this.btnSave.Text = "Save";
            this.btnSave.Enabled = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

            // 
            // BookMarkWindow
            // 
            this.ClientSize = new System.Drawing.Size(234, 128);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblBookmark);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnDeleteAll);
            this.Controls.Add(this.lsbBookmark);
            this.Text = "Bookmark Manager";
            this.Resize += new System.EventHandler(this.BookMarkWindow_Resize);

        }
        #endregion

        #region public function
        // description:  IsGoto(bool) get
        public bool IsGoto
        {
            get { return isGoto; }
        }

        // description:  BCV(int) get
        public int BCV
        {
            get { return bcv1; }
        }
        #endregion

        #region event handle
        // description:  delete the selectedItem fro bookmakr
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Index -1 means nothing is selected, so nothing is removed and Save stays as it was.
            if (lsbBookmark.SelectedIndex >= 0)
            {
                // bookmakr
                bmCollection.Remove(bmCollection[lsbBookmark.SelectedIndex]);
                // listbox
                lsbBookmark.Items.Remove(lsbBookmark.SelectedItem);
                // indicate saveComfirm
                this.btnSave.Enabled = true;
            }
        }
        
        /// <summary>
        /// Clearing the selection fires SelectedIndexChanged, but its index check skips the event;
        /// bcv1 = -1 and isGoto = false then reach callers through BCV and IsGoto.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            lsbBookmark.SelectedIndex = -1;
            this.bcv1 = -1;
            this.isGoto = false;
            this.btnSave.Enabled = true;
        }

        // description:  Delete all bookmark
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // Cached entries of other versions are untouched, so a later save keeps them and drops
            // only this version's bookmarks.
            bmCollection.Clear();
            lsbBookmark.Items.Clear();
            this.btnSave.Enabled = true;
        }

        // description:  bookmakr form activate event handle 
        public void BMActivated()
        {
            // load bookmark data
            this.loadBookmark();
            // set UIMode
            this.setUILanguage();
            // save
            this.btnSave.Enabled = false;
        }

        /// <summary>
        /// BMF_TEXT slots 0 to 4 map to the title, Save, Delete, Delete All and the label; the list
        /// font takes bone.SIF2.FontName1 but keeps its current size and style.
        /// </summary>
        public void setUILanguage()
        {
            // set text
            this.Text = UICommon.BMF_TEXT[0];
            this.btnSave.Text = UICommon.BMF_TEXT[1];
            this.btnDelete.Text = UICommon.BMF_TEXT[2];
            this.btnDeleteAll.Text = UICommon.BMF_TEXT[3];
            this.lblBookmark.Text = UICommon.BMF_TEXT[4];
            // set font
            this.lsbBookmark.Font = new Font(bone.SIF2.FontName1, this.lsbBookmark.Font.Size, this.lsbBookmark.Font.Style);
        }

        // description:  load bookmark
        private void loadBookmark()
        {
            // A reload discards unsaved deletions, which is why BMActivated disables Save
            // afterwards.
            XmlTextReader reader = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                if (bmCollection == null)
                {
                    this.bmCollection = new System.Collections.ArrayList();
                }
                if (cbmCollection == null)
                {
                    this.cbmCollection = new System.Collections.ArrayList();
                }
                bmCollection.Clear();
                cbmCollection.Clear();
                lsbBookmark.Items.Clear();

                // get bible working directory
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                
                int endPos = 0;
                int startPos = 0;
                int bk = 0;
                int ch = 0;
                int v = 0;
                bcvItem item = null;

                if (System.IO.File.Exists(path + "\\bookmark.xml"))
                {
                    reader = new XmlTextReader(path + "\\bookmark.xml");
                    // A null resolver stops the reader from fetching external resources such as
                    // DTDs referenced by the file.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.Name == "item")
                        {
                            // Each entry is "[prefix]book chapter:verse" with an optional
                            // ":topic". For example "[P]001 002:003:Note" with Prefix "P" gives bk
                            // = 1, ch = 2, BCV1 = 258, v = 3, Topic "Note", and lists as book 1's
                            // full name with "3:4".
                            sb.Remove(0, sb.Length);
                            sb.Append(reader.ReadInnerXml());

                            // find book prefix
                            endPos = sb.ToString().IndexOf("]", 0);
                            // An empty item skips the prefix test through the short-circuit and is
                            // kept in the cache as an empty string, so it is written back on save.
                            if (sb.Length > 0 && sb.ToString().Substring(1, endPos-1).Equals(bible.Prefix) == true)
                            {
                                 // bookmarks in this book
                                startPos = endPos;
                                endPos = sb.ToString().IndexOf(" ", startPos + 1);
                                bk = int.Parse(sb.ToString().Substring(startPos + 1, endPos - startPos - 1));
                                startPos = endPos;
                                endPos = sb.ToString().IndexOf(":", startPos + 1);
                                ch = int.Parse(sb.ToString().Substring(startPos + 1, endPos - startPos - 1));
                                // build item
                                item = new bcvItem();
                                // prefix
                                item.Prefix = bible.Prefix;
                                // bcv1
                                item.BCV1 = (bk<<8)&0xFF00 | (ch&0xFF);
                                // bcv2
                                startPos = endPos;
                                endPos = sb.ToString().IndexOf(":", startPos + 1);
                                // With no second colon there is no topic and the rest of the
                                // string is the verse.
                                if (endPos < 0)
                                {
                                    // Dashes in the verse become zeros before parsing, so "---"
                                    // reads as verse 0.
                                    v = int.Parse(sb.ToString().Substring(startPos + 1).Replace("-", "0"));
                                    item.BCV2 = v;
                                }
                                else
                                {
                                    v = int.Parse(sb.ToString().Substring(startPos + 1, endPos - startPos - 1).Replace("-", "0"));
                                    item.BCV2 = v;
                                    item.Topic = sb.ToString().Substring(endPos + 1);
                                }
                                // add this item
                                bmCollection.Add(item);
                                // to listbox
                                this.lsbBookmark.Items.Add(bible._fullBookName[bk] + " " + (ch + 1) + ":" + (v + 1));
                            }
                            else
                            {
                                // store the bookmark into cache if it is't belong to this version
                                cbmCollection.Add(sb.ToString());
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A parse failure stops the loop; entries read before it stay listed and later
                // ones are not loaded.
                System.Windows.Forms.MessageBox.Show("[E] BMF LB: " + ex.Message);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

        }

        // description:  save bookmark, true when the file was written
        private bool saveBookmark()
        {
            if (bmCollection == null)
            {
                this.bmCollection = new System.Collections.ArrayList();
            }
            if (cbmCollection == null)
            {
                this.cbmCollection = new System.Collections.ArrayList();
            }
            XmlTextWriter writer = null;
            try
            {
                // get bible working directory
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string bookmark = "";
                // Cached entries from other versions are written first, then this version's, so
                // saving reorders the file by version.
                System.Collections.ArrayList tmpCollection=new System.Collections.ArrayList();
                bcvItem item = null;
                int i = 0;
                // Copying into a new list leaves cbmCollection unchanged, so repeated saves do not
                // duplicate this version's entries.
                for (i = 0; i < cbmCollection.Count; i++)
                {
                    tmpCollection.Add(cbmCollection[i]);
                }
                // add exists bookmark
                for (i = 0; i < bmCollection.Count; i++)
                {
                    // Unpacks book and chapter from BCV1 the same way SelectedIndexChanged does;
                    // 258 gives 001 and 002.
                    item = (bcvItem)bmCollection[i];
                    // This writes the same "[prefix]book chapter:verse" layout that loadBookmark
                    // parses, with each number padded by UICommon.int2string to width 3, and the
                    // ":topic" read at load time when there is one.
                    bookmark = "[" + bible.Prefix + "]" + UICommon.int2string((item.BCV1>>8)&0xFF, 3) + " " + UICommon.int2string((item.BCV1)&0xFF, 3) + ":" + UICommon.int2string(item.BCV2, 3);
                    if (item.Topic.Length > 0)
                    {
                        bookmark += ":" + item.Topic;
                    }
                    tmpCollection.Add(bookmark);
                }

                // Both the reader and the writer locate bookmark.xml in the folder of the running
                // assembly's Location.
                writer = new XmlTextWriter(path + "\\bookmark.xml", System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 4;

                writer.WriteStartDocument();
                writer.WriteStartElement("Bookmark");
                for (i = 0; i < tmpCollection.Count; i++)
                {
                    writer.WriteStartElement("item");
                    writer.WriteString((string)tmpCollection[i]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();

                if (writer != null) writer.Close();
                return true;
            }
            catch (System.Exception ex)
            {
                // Out-of-memory failures pass without a message; any other failure while writing
                // is shown to the user.
                if (!(ex is OutOfMemoryException))
                {
                    System.Windows.Forms.MessageBox.Show("[E] BMF SB: " + ex.Message);
                }
                return false;
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        // description: btnSave_Click
        //				1. saveBookmark
        //				2. disbale btnSave
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // A failed save keeps Save enabled and raises no DeleteEvent.
            if (!this.saveBookmark())
            {
                return;
            }
            // Save stays disabled until another Delete or Delete All.
            this.btnSave.Enabled = false;
            // DeleteEvent fires after every successful save, whether or not any item was deleted.
            if (this.deleteEvent != null)
            {
                this.deleteEvent();
            }
        }
        #endregion

        #region layout Resize event
        private void BookMarkWindow_Resize(object sender, EventArgs e)
        {
            // Buttons sit right to left along the bottom edge with 4-pixel gaps, and the list
            // fills the space between the label and the buttons. At 234 by 128 this gives Save x =
            // 170, Delete x = 106, Delete All x = 42, all at y = 100, and a list 72 high at y =
            // 24.
            this.btnSave.Location = new System.Drawing.Point(this.Width - this.btnSave.Width - 4, this.Height - this.btnSave.Height - 4);
            this.btnDelete.Location = new System.Drawing.Point(this.btnSave.Location.X - this.btnDelete.Width - 4, this.Height - this.btnSave.Height - 4);
            this.btnDeleteAll.Location = new System.Drawing.Point(this.btnDelete.Location.X - this.btnDeleteAll.Width - 4, this.Height - this.btnDeleteAll.Height - 4);
            this.lsbBookmark.Size = new System.Drawing.Size(this.Width - 8, this.btnDelete.Top - this.lblBookmark.Top - this.lblBookmark.Height - 8);
            this.lsbBookmark.Location = new System.Drawing.Point(4, this.Height - this.lsbBookmark.Height - this.btnDelete.Height - 8);
        }
        #endregion

        #region bookmark selected index changed function
        // description:  lsbBookmark_SelectedIndexChanged
        //                      => BibleEvent
        private void lsbBookmark_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselection (index -1) raises nothing.
            if (lsbBookmark.SelectedIndex >= 0)
            {
                // get the selected location
                pelvovio.db.bcvItem selectedItem = (pelvovio.db.bcvItem)bmCollection[lsbBookmark.SelectedIndex];
                int bcv1_sel = selectedItem.BCV1;
                // For BCV1 = 258 this gives book 1 and chapter 2, still zero-based; the list text
                // adds 1 only for display.
                int b_sel = (bcv1_sel >> 8) & 0x00FF;
                int c_sel = bcv1_sel & 0x00FF;
                int v_sel = selectedItem.BCV2;
                // trigger bibleEvent
                if (bibleEvent != null)
                {
                    bibleEvent(b_sel, c_sel, v_sel);
                }
            }
        }
        #endregion

        #region common virtual function for host
        /// <summary>
        /// IWindow requires these members; each is empty here, so calls to them have no effect on
        /// this window.
        /// </summary>
        public void keyPressEvent(System.Windows.Forms.Keys key)
        {
        }

        public void updateUISetting(bool isDefault, bool isLoading)
        {
        }

        public void enableDict(bool isEnable)
        {
        }

        public void keySelected(bool isSelected)
        {
        }
        #endregion
    }
}

/*
 * Lays out a top index combo, optional stacked sub-level combos, an image view and a text view
 * split by a draggable separator, and drives loading through one ImageText instance. Its index
 * event fills the combos from a flat list of names with depths; choosing a row cascades through
 * addList into deeper combos until an entry without children is reached, whose data loadData then
 * requests. The data and image events fill the two views and move the separator so a missing part
 * gets no room. The separator's Y is shared by the mouse handlers, showUI and resizing, which size
 * both views around it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using pelvovio.lib;
using pelvovio.db;

namespace pelvovio.ui
{
    public class ImageTextWindow : Panel, IWindow
    {
        public delegate void BibleDelegate(int b, int c, int v);
        public event BibleDelegate BibleEvent;
        public delegate void IndexChangedDelegate(int index);
        public event IndexChangedDelegate IndexChanged;

        private BibleOne bone;
        private ImageText imgText;
        /// <summary>
        /// Strip between the image view above and the text view below; its Y decides how the space
        /// under the combos is split, and it is the only thing this panel paints.
        /// </summary>
        private Rectangle separator;
        /// <summary>
        /// Point where a press landed inside the separator; -1 in both means no drag, which
        /// MouseMove checks before moving anything.
        /// </summary>
        private int md_x = -1, md_y = -1;
        /// <summary>
        /// Row of cmbIndex whose data was last requested, or -1 when none;
        /// cmbIndex_SelectedIndexChanged compares against it to skip a repeated selection.
        /// </summary>
        private int lastSelectedIndex;
        /// <summary>
        /// Set true around initDB and setSrcPath and false after them; callers can also set it
        /// through IsFirstEvent.
        /// </summary>
        private bool _isFirstEvent;

        /// <summary>
        /// Flat list of index entry names; layers holds each entry's depth at the same position, 0
        /// being the top level, and a child follows its parent directly.
        /// </summary>
        private ArrayList names;
        private ArrayList layers;
        /// <summary>
        /// One combo per depth below 0, stacked under cmbIndex; null when the index has no deeper
        /// layers.
        /// </summary>
        private ComboBox[] cmbSubIndex;
        /// <summary>
        /// Each entry holds, per sub-level combo item, the position of that item in names and
        /// layers, so a selection maps back to a flat entry id.
        /// </summary>
        private ArrayList[] nameSubIndex; //record the actual order of an item
        /// <summary>
        /// Combined height of the combos shown above the image view; it is the highest position the
        /// separator may take.
        /// </summary>
        private int totalComboHeight;
        /// <summary>
        /// Per-level row positions built by the LastSelectedIndex setter.
        /// </summary>
        private ArrayList _indexes;

        private TextWindow tw;
        private ShowImage si;
        private ComboBox cmbIndex;
        /// <summary>
        /// For each cmbIndex row, the position of that entry in names and layers.
        /// </summary>
        private ArrayList nameIndex;
        /// <summary>
        /// Type passed to retrieveAvaliableContent, repeated when SelectContentEvent is raised.
        /// </summary>
        private short _selectType;
        public delegate void SelectContentDelegate(short selectType, string selectedContent);
        public event SelectContentDelegate SelectContentEvent;
        private static int SEPARATOR_HEIGHT = 6;
        /// <summary>
        /// Integer division makes this 3.
        /// </summary>
        private static int HALF_SEPARATOR_HEIGHT = SEPARATOR_HEIGHT / 2;
        
        /// <summary>
        /// initDB needs cmbIndex, so InitializeComponent must run first.
        /// </summary>
        public ImageTextWindow(BibleOne bone, string srcPath)
        {
            this.bone = bone;
            InitializeComponent();
            _indexes = new ArrayList();
            _isFirstEvent = true;
            initDB(srcPath);
            _isFirstEvent = false;
        }
        protected override void Dispose(bool disposing) { base.Dispose (disposing); }
 
        /// <summary>
        /// Only cmbIndex is created here; the image and text views are built in initDB.
        /// </summary>
        void InitializeComponent()
        {
            this.cmbIndex = new System.Windows.Forms.ComboBox();
            this.cmbIndex.Size = new System.Drawing.Size(242, 20);
            this.cmbIndex.SelectedIndexChanged += new System.EventHandler(this.cmbIndex_SelectedIndexChanged);
            this.Controls.Add(this.cmbIndex);

              this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImageTextWindow_KeyDown);
              this.Resize += new System.EventHandler(ImageTextWindow_Resize);
              this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageTextWindow_MouseDown);
              this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageTextWindow_MouseUp);
              this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageTextWindow_Paint);
              this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageTextWindow_MouseMove);
        }

        /// <summary>
        /// Gives the image and text views half each of the space under the combo. For example, with
        /// Height 206 and a combo height of 20, each gets (206 - 20 - 6) / 2 = 93, the separator
        /// sits at 113 and the text view starts at 119.
        /// </summary>
        void initDB(string srcPath)
        {
            nameIndex = new ArrayList();
            lastSelectedIndex = -1;

            si = new ShowImage(bone);
            si.Location = new Point(0, cmbIndex.Height);
            si.Size = new Size(Width, (Height - cmbIndex.Height - SEPARATOR_HEIGHT) / 2);
            si.Visible = true;
            si.SelectContentEvent += new ShowImage.SelectContentDelegate(si_SelectContentEvent);

            totalComboHeight = cmbIndex.Height;
            // On the first call the separator is still empty, so it is placed directly under the
            // image view.
            if (separator == Rectangle.Empty)
                separator = new Rectangle(0, cmbIndex.Height + si.Height, Width, SEPARATOR_HEIGHT);

            // The handlers are attached before SrcPath is assigned, so any event raised while the
            // path is loaded reaches them.
            imgText = new ImageText("", false);
            imgText.DataLoadedEvent += new ImageText.DataLoadedDelegate(imgText_DataLoadedEvent);
            imgText.ImageLoadedEvent += new ImageText.ImageLoadedDelegate(imgText_ImageLoadedEvent);
            imgText.IndexLoadedEvent += new ImageText.IndexLoadedDelegate(imgText_IndexLoadedEvent);
            imgText.SrcPath = srcPath;

            tw = new TextWindow(bone, imgText);
            tw.Location = new Point(0, cmbIndex.Height + separator.Height + si.Height);
            tw.Size = new Size(Width, (Height - cmbIndex.Height - SEPARATOR_HEIGHT) / 2);
            tw.Visible = true;
            tw.BibleEvent += new TextWindow.BibleDelegate(tw_BibleEvent);
            tw.ImageEvent += new TextWindow.ImageDelegate(tw_ImageEvent);
            tw.SelectContentEvent += new TextWindow.SelectContentDelegate(tw_SelectContentEvent);

            this.Controls.Add(si);
            this.Controls.Add(tw);

            // Items exist here only if the index arrived while SrcPath was set; selecting row 0
            // then runs cmbIndex_SelectedIndexChanged, which loads the first entry.
            if (cmbIndex.Items.Count > 0)
                cmbIndex.SelectedIndex = 0;
        }

        /// <summary>
        /// Removes the sub-level combos, empties the top combo and resets the selection and combo
        /// height before the new path is set, then lays the views out again.
        /// </summary>
        public void setSrcPath(string srcPath)
        {
            _isFirstEvent = true;
            if (cmbSubIndex != null)
            {
                for (int i = 0; i < cmbSubIndex.Length; i++)
                {
                    cmbSubIndex[i].Dispose();
                    cmbSubIndex[i] = null;
                }
                cmbSubIndex = null;
            }

            if (cmbIndex != null)
            {
                cmbIndex.Items.Clear();
                // Reset so the next selection is not mistaken for a repeat.
                lastSelectedIndex = -1;
                totalComboHeight = cmbIndex.Height;
            }

            if (imgText == null)
            {
                imgText = new ImageText("", false);
                imgText.DataLoadedEvent += new ImageText.DataLoadedDelegate(imgText_DataLoadedEvent);
                imgText.ImageLoadedEvent += new ImageText.ImageLoadedDelegate(imgText_ImageLoadedEvent);
                imgText.IndexLoadedEvent += new ImageText.IndexLoadedDelegate(imgText_IndexLoadedEvent);
            }
            imgText.SrcPath = srcPath;

            resizing();

            _isFirstEvent = false;
        }

        /// <summary>
        /// The text arrives as one string wrapped in a one-element list. Without an image, the
        /// separator moves up to the combos so the image view gets no height. If either view was
        /// hidden, the image takes two thirds: with Height 323 and totalComboHeight 20, d = (323 -
        /// 20 - 3) / 3 = 100 and the separator goes to 220.
        /// </summary>
        void imgText_DataLoadedEvent(string contents)
        {
            ArrayList list = new ArrayList();
            list.Add(contents);
            tw.Contents = list;

            if (si.DisplayedImage == null)
            {//there is no image
                separator.Y = totalComboHeight;
                si.Visible = false;
                showUI(-1, false);
            }
            else if (!si.Visible || !tw.Visible)
            {
                int d = (Height - totalComboHeight - HALF_SEPARATOR_HEIGHT) / 3;
                separator.Y = d * 2 + totalComboHeight;
                si.Visible = true;
                showUI(-1, false);
            }
            tw.Visible = true;
        }

        /// <summary>
        /// Mirrors imgText_DataLoadedEvent: with no text, the separator moves to Height - 3 so the
        /// text view gets no room; if a view was hidden, the image gets two thirds of the space.
        /// </summary>
        void imgText_ImageLoadedEvent(Bitmap bmp)
        {
            si.DisplayedImage = bmp;

            if (tw.Contents == null || tw.Contents.Count <= 0)
            {
                separator.Y = Height - HALF_SEPARATOR_HEIGHT;
                tw.Visible = false;
                showUI(-1, false);
            }
            else if (!tw.Visible || !si.Visible)
            {
                int d = (Height - totalComboHeight - HALF_SEPARATOR_HEIGHT) / 3;
                separator.Y = d * 2 + totalComboHeight;
                
                tw.Visible = true;
                showUI(-1, false);
            }
            si.Visible = true;
        }

        /// <summary>
        /// A null or empty name list leaves the combos as they are. One sub-combo is created per
        /// level up to maxLayer, each one combo height below the previous, and only depth-0 entries
        /// go into cmbIndex. For example, layers [0,1,1,0] gives cmbIndex the entries 0 and 3 and
        /// nameIndex [0,3].
        /// </summary>
        void imgText_IndexLoadedEvent(ArrayList names, ArrayList layers, int maxLayer)
        {
            if (names != null && names.Count > 0)
            {
                this.names = names;
                this.layers = layers;

                cmbIndex.Items.Clear();
                nameIndex.Clear();
                
                if (maxLayer > 0)
                {
                    cmbSubIndex = new ComboBox[maxLayer];
                    nameSubIndex = new ArrayList[maxLayer];

                    for (int i = 0; i < cmbSubIndex.Length; i++)
                    {
                        nameSubIndex[i] = new ArrayList();

                        cmbSubIndex[i] = new ComboBox();
                        cmbSubIndex[i].Font = cmbIndex.Font;
                        cmbSubIndex[i].Location = new Point(cmbIndex.Location.X, cmbIndex.Top + cmbIndex.Height * (i + 1));
                        cmbSubIndex[i].Size = new Size(cmbIndex.Width, cmbIndex.Height);
                        cmbSubIndex[i].SelectedIndexChanged += new System.EventHandler(this.cmbSubIndex_SelectedIndexChanged);

                        this.Controls.Add(cmbSubIndex[i]);
                    }
                }
                else cmbSubIndex = null;

                for (int i = 0; i < names.Count; i++)
                {
                    // Unboxed as int, so layers must hold boxed ints.
                    if ((int)this.layers[i] == 0)
                    {
                        cmbIndex.Items.Add(names[i]);
                        nameIndex.Add(i);
                    }
                }
            }
        }

        private void cmbIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Row 0 is handled even when it matches lastSelectedIndex, so the first entry can load
            // again after a reset.
            if (cmbIndex.SelectedIndex >= 0 && (cmbIndex.SelectedIndex != lastSelectedIndex || cmbIndex.SelectedIndex == 0))
            {
                if (cmbSubIndex != null)
                {
                    // Every level is cleared, as a shallower branch refills only some of them.
                    for (int i = 0; i < cmbSubIndex.Length; i++)
                    {
                        cmbSubIndex[i].Items.Clear();
                        nameSubIndex[i].Clear();
                    }
                }

                int id = (int)nameIndex[cmbIndex.SelectedIndex];
                
                // An entry is a leaf when it is the last one or the next entry is back at depth 0;
                // only then is data requested and IndexChanged raised with the flat entry id.
                // Otherwise its children fill the first sub-combo. With layers [0,1,2,1,0],
                // selecting entry 0 sees layers[1] = 1 and calls addList(0, 1, 1), listing entries
                // 1 and 3.
                if (id == layers.Count - 1 || (int)layers[id + 1] == 0)
                {
                    si.DisplayedImage = null;
                    tw.Contents = null;
                    loadData(id);
                    if(IndexChanged != null)
                    {
                        IndexChanged(id);
                    }
                }
                else
                {
                    addList(0, (short)(id + 1), (int)layers[id + 1]);
                }
            }
            // Focus returns to the panel so arrow keys keep reaching ImageTextWindow_KeyDown.
            Focus();
            Refresh();
        }

        /// <summary>
        /// Adds entry id and following siblings at the same layer to the given combo; deeper
        /// children between them are skipped, and recursion stops at the list end or at a
        /// shallower entry. Selecting row 0 then cascades the next level.
        /// </summary>
        void addList(short controlID, short id, int layer)
        {
           // Ids are stored as boxed shorts, which is why cmbSubIndex_SelectedIndexChanged unboxes
           // them as short. Trace with layers [0,1,2,1,0] and addList(0, 1, 1): entry 1 is added,
           // next skips entry 2 at depth 2, entry 3 at depth 1 recurses and is added, then entry 4
           // at depth 0 stops it.
           cmbSubIndex[controlID].Items.Add(names[id]);
           nameSubIndex[controlID].Add(id);

            short next = (short)(id + 1);
            while (next < layers.Count && (int)layers[next] > layer)
                next++;
            if (next < layers.Count && (int)layers[next] == layer)
                addList(controlID, next, layer);
            // The innermost call sets row 0 only after every sibling is listed; outer calls set
            // the same row again.
            if (cmbSubIndex[controlID].Items.Count > 0)
                cmbSubIndex[controlID].SelectedIndex = 0;
        }

        /// <summary>
        /// The text and image are emptied before the request, so old content is not shown while the
        /// new entry's data and image events are pending.
        /// </summary>
        void loadData(int id)
        {
            lastSelectedIndex = cmbIndex.SelectedIndex;
            if(tw != null)
                tw.Contents = new ArrayList();

            if (si != null)
                si.DisplayedImage = null;
            
            imgText.requestData(id);
        }

        private void ImageTextWindow_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Any exception from filling is swallowed so painting carries on.
                e.Graphics.FillRectangle(new SolidBrush(Color.RosyBrown), separator);
            }
            catch { }
        }

        private void ImageTextWindow_MouseDown(object sender, MouseEventArgs e)
        {
            // The bounds are strict, so a press on the separator's edge pixels starts no drag.
            if (e.X > separator.X && e.X < separator.X + separator.Width && e.Y > separator.Y && e.Y < separator.Y + separator.Height)
            {
                md_x = e.X;
                md_y = e.Y;
            }
            else resetMD();
        }

        void resetMD()
        {
            md_x = -1;
            md_y = -1;
        }

        private void ImageTextWindow_MouseMove(object sender, MouseEventArgs e)
        {
            // The separator follows the pointer's Y, kept between totalComboHeight and Height - 6;
            // with Height 300, a pointer at 298 puts it at 294.
            if (md_x >= 0 && md_y >= 0)
            {
                separator.Y = e.Y;
                if (separator.Y > Height - separator.Height)
                    separator.Y = Height - separator.Height;
                else if (separator.Y < totalComboHeight)
                    separator.Y = totalComboHeight;
                showUI(-1, false);
            }
        }

        private void ImageTextWindow_MouseUp(object sender, MouseEventArgs e)
        {
            resetMD();
        }

        /// <summary>
        /// The image view runs from the combos down to the separator and the text view from just
        /// below it to the bottom. With Height 300, totalComboHeight 20 and separator.Y 200, the
        /// image is 180 high at 20 and the text is 94 high at 206. Both views are recreated if they
        /// are null.
        /// </summary>
        void showUI(int type, bool isDefault)
        {
            int imgHeight, contentHeight, offsetContent, height;

            imgHeight = Height - SEPARATOR_HEIGHT - totalComboHeight;
            contentHeight = Width;
            offsetContent = totalComboHeight;
            height = Height;

            if (tw == null)
            {
                tw = new TextWindow(bone, imgText);
                tw.BibleEvent += new TextWindow.BibleDelegate(tw_BibleEvent);
                Controls.Add(tw);
            }

            if (si == null)
            {
                si = new ShowImage(bone);
                Controls.Add(si);
            }

            if (si != null)
            {
                si.Height = separator.Y - offsetContent;
                si.Top = offsetContent;
                offsetContent += si.Height;
            }


            tw.Height = Height - separator.Y - SEPARATOR_HEIGHT;
            tw.Top = separator.Y + SEPARATOR_HEIGHT;

            cmbIndex.Width = Width;
            if (cmbSubIndex != null)
            {
                foreach (ComboBox cmb in cmbSubIndex)
                    cmb.Width = Width;
            }

            Focus();
            Refresh();
        }

        void ImageTextWindow_Resize(object sender, EventArgs e)
        {
            resizing();
        }

        /// <summary>
        /// Sizes the image view from the combos down to the separator and the text view from below
        /// it to the bottom. Without sub-combos the top is cmbIndex.Height; with them,
        /// totalComboHeight is recomputed from every combo.
        /// </summary>
        void resizing()
        {
            cmbIndex.Width = Width;
            separator.Width = Width;

            if (cmbSubIndex == null)
            {
                // A missing image pins the separator under the combos, and missing text pins it to
                // the bottom.
                if (si.DisplayedImage == null)
                    separator = new Rectangle(separator.Left, totalComboHeight, separator.Width, separator.Height);
                else if (tw.Contents == null || tw.Contents.Count == 0)
                    separator = new Rectangle(separator.Left, Height - separator.Height, separator.Width, separator.Height);

                int h = separator.Top + separator.Height;
                // A separator below the window is centred in the space under the combo. With
                // Height 100, separator.Top 150 and a combo height of 20, h = 156 exceeds 100, so
                // Top becomes (100 - 20 - 6) / 2 = 37.
                if (Height < h)
                    separator.Location = new Point(separator.Left, (Height - cmbIndex.Height - separator.Height) / 2);

                h = separator.Top + separator.Height;
                si.Location = new Point(0, cmbIndex.Height);
                si.Size = new Size(Width, separator.Top - cmbIndex.Height);
                tw.Location = new Point(0, h);
                tw.Size = new Size(Width, Height - h);
            }
            else
            {
                totalComboHeight = cmbIndex.Height;
                for (int i = 0; i < cmbSubIndex.Length; i++)
                    totalComboHeight += cmbSubIndex[i].Height;

                // Y 0 is lifted to totalComboHeight by the check below unless the window is
                // shorter than the separator's bottom.
                if (si.DisplayedImage == null)
                    separator = new Rectangle(separator.Left, 0, separator.Width, separator.Height);
                else if (tw.Contents == null || tw.Contents.Count == 0)
                    separator = new Rectangle(separator.Left, Height - separator.Height, separator.Width, separator.Height);

                int h = separator.Top + separator.Height;
                if (Height < h)
                    separator.Location = new Point(separator.Left, (Height - totalComboHeight - separator.Height) / 2);
                else if (separator.Top < totalComboHeight)
                    separator.Location = new Point(separator.Left, totalComboHeight);

                h = separator.Top + separator.Height;
                si.Location = new Point(0, totalComboHeight);
                si.Size = new Size(Width, separator.Top - totalComboHeight);

                tw.Location = new Point(0, h);
                tw.Size = new Size(Width, Height - h);

                foreach (ComboBox cmb in cmbSubIndex)
                    cmb.Width = Width;
            }
        }

        void tw_BibleEvent(int b, int c, int v)
        {
            if (BibleEvent != null)
                BibleEvent(b, c, v);
        }


        /// <summary>
        /// The setter takes a flat entry id and rebuilds the combo path to it. Walking backwards,
        /// it counts earlier siblings at the current depth and stores the count each time a
        /// shallower ancestor is met. With layers [0,1,2,1,2,2] and value 5, _indexes becomes
        /// [1,1,0], so cmbIndex gets row 0, the first sub-combo row 1 (entry 3) and the second
        /// sub-combo row 1 (entry 5).
        /// </summary>
        public int LastSelectedIndex
        {
            get { return lastSelectedIndex; }
            set
            {
                _indexes.Clear();

                // Values outside names only clear _indexes.
                if (value >= 0 && value < names.Count)
                {
                    lastSelectedIndex = value;
                    int maxLayer = imgText.MaxLayer;
                    int index = 0;
                    for (int layer = (int)layers[value], i = value - 1; i >= 0; i--)
                    {
                        if ((int)layers[i] < layer)
                        {
                            layer = (int)layers[i];
                            _indexes.Add(index);
                            index = 0;
                        }
                        else if ((int)layers[i] == layer)
                            index++;
                    }
                    // The last count covers the top layer, which is applied to cmbIndex; the
                    // others, deepest first, to the sub-combos that the selection fills.
                    _indexes.Add(index);

                    if (_indexes.Count > 0)
                        cmbIndex.SelectedIndex = (int)_indexes[_indexes.Count - 1];
                    // cmbIndex is set first, so its handler fills the sub-combos before their rows
                    // are chosen, shallowest first.
                    for (int i = _indexes.Count - 2; i >= 0; i--)
                        cmbSubIndex[_indexes.Count - 2 - i].SelectedIndex = (int)_indexes[i];
                    // The combos' handlers store their rows in lastSelectedIndex.
                    loadData(value);
                }
                
            }
        }

        /// <summary>
        /// Only the language of both views is refreshed.
        /// </summary>
        public void update(byte type)
        {
            tw.setUILanguage();
            si.setUILanguage();
        }

        void ImageTextWindow_KeyDown(object sender, KeyEventArgs e)
        {
            keyPressEvent(e.KeyCode);
        }

        /// <summary>
        /// Changing the row runs cmbIndex_SelectedIndexChanged, which does the loading; only
        /// top-level entries are stepped through.
        /// </summary>
        void loadPreviousPage()
        {
            if (cmbIndex.SelectedIndex > 0)
                cmbIndex.SelectedIndex--;
        }

        void loadNextPage()
        {
            if (cmbIndex.SelectedIndex < cmbIndex.Items.Count - 1)
                cmbIndex.SelectedIndex++;
        }

        void changePage(bool isNext)
        {
            if (isNext)
            {

            }
            else
            {
                
            }
        }

        public TextWindow TW
        {
            get
            {
                return tw;
            }
        }

        /// <summary>
        /// The combo that raised the event is found by scanning; if none matches, i ends at Length
        /// and nothing happens.
        /// </summary>
        void cmbSubIndex_SelectedIndexChanged(object sender, EventArgs e)//combo box index change here
        {
            int i = 0;
            for (i = 0; i < cmbSubIndex.Length; i++)
            {
                if (sender.Equals(cmbSubIndex[i]))
                    break;
            }

            if (i < cmbSubIndex.Length && cmbSubIndex[i].SelectedIndex >= 0)
            {
                ArrayList list = nameSubIndex[i];
                // Unboxed as short because addList stores short ids.
                short id = (short)list[cmbSubIndex[i].SelectedIndex];
            
                // The deeper levels are cleared before the next one is refilled; addList then
                // selects its first row, which cascades further.
                for (int k = i + 1; k < cmbSubIndex.Length; k++)
                {
                    cmbSubIndex[k].Items.Clear();
                    nameSubIndex[k].Clear();
                }

                // Combo i lists entries at depth i + 1, so an entry is a leaf when the next one is
                // not deeper. With layers [0,1,2,1,0], selecting entry 1 in combo 0 sees depth 2
                // and fills combo 1 through addList(1, 2, 2), while entry 3 sees depth 0 and
                // loads.
                if (id == layers.Count - 1 || (int)layers[id + 1] <= i + 1)
                {
                    si.DisplayedImage = null;
                    tw.Contents = null;
                    loadData(id);
                    if (IndexChanged != null)
                    {
                        IndexChanged(id);
                    }
                }
                else
                {
                    addList((short)(i + 1), (short)(id + 1), (int)layers[id + 1]);
                }
            }
        }

        public void updateUISetting(bool isDefault, bool isLoading)
        {
            tw.updateUISetting(isDefault, isLoading);

            // The combos take the face and style of this font but always the DEFAULT_FS size.
            Font ft = bone.SIF2.Font1;
            cmbIndex.Font = new Font(ft.Name, (float)SettingInfo.DEFAULT_FS, ft.Style);
            if (cmbSubIndex != null)
            {
                for (int i = 0; i < cmbSubIndex.Length; i++)
                    cmbSubIndex[i].Font = new Font(ft.Name, (float)SettingInfo.DEFAULT_FS, ft.Style);
            }
        }

        void tw_ImageEvent(Image img)
        {
            // ShowDialog blocks until the dialog is closed.
            ImageDialog dialog = new ImageDialog(bone, img);
            dialog.ShowDialog();
        }
        
        public void enableDict(bool isEnable) { }

        /// <summary>
        /// Up and Down go to the text view, with true meaning Up; Left and Right step cmbIndex.
        /// Nothing happens while tw is null.
        /// </summary>
        public void keyPressEvent(Keys key)
        {
            if (tw != null)
            {
                switch (key)
                {
                    case Keys.Up:
                        tw.keyPressed(true);
                        break;
                    case Keys.Down:
                        tw.keyPressed(false);
                        break;
                    case Keys.Left:
                        loadPreviousPage();
                        break;
                    case Keys.Right:
                        loadNextPage();
                        break;
                }
            }
        }
        public void keySelected(bool isSelected) { }

        public bool IsFirstEvent
        {
            get { return _isFirstEvent; }
            set { _isFirstEvent = value; }
        }

        /// <summary>
        /// Keeps only the registered names whose Type equals selectType and hands them to both
        /// views. A null list does nothing and keeps the previous _selectType.
        /// </summary>
        public void retrieveAvaliableContent(short selectType, ArrayList registeredDB)
        {
            if (registeredDB != null)
            {
                _selectType = selectType;

                ArrayList dbs = new ArrayList();
                dbs.Clear();
                foreach (DBItem item in registeredDB)
                {
                    if (selectType == item.Type)
                        dbs.Add(item.DBName);
                }
                tw.setAvailableContent(selectType, dbs);
                si.setAvailableContent(selectType, dbs);
            }
        }

        void tw_SelectContentEvent(string selectedContent)
        {
            updateContent(selectedContent);
        }

        void si_SelectContentEvent(string selectedContent)
        {
            updateContent(selectedContent);
        }

        /// <summary>
        /// Selections from both views come here and are raised with the type stored by
        /// retrieveAvaliableContent.
        /// </summary>
        void updateContent(string selectedContent)
        {
            if (SelectContentEvent != null)
                SelectContentEvent(_selectType, selectedContent);
        }

        /// <summary>
        /// Write-only; the value goes only to the text view, and only while it exists.
        /// </summary>
        public bool IsScrolling
        {
            set
            {
                if (tw != null)
                    tw.IsScrolling = value;
            }
        }
    }
}

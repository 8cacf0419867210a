using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using pelvovio.db;
using pelvovio.lib;

namespace pelvovio.ui
{
	/// <summary>
	/// The reading pane: shows the current chapter of a Bible with verse numbers, wrapped to the
	/// pane's width, and keeps the bookmarks, notes and highlights of the verses shown.
	/// </summary>
	public class BibleWindow : System.Windows.Forms.Panel, IWindow
	{
		public delegate void BCVLoadedDelegate(short winID, int book, int chapter, int verse);
		public delegate void NoteDelegate(short winID, bcvItem BCVI, bool isUpdate);
		public delegate void SelectBibleDelegate(short winID, string bibleVersion);
		public delegate void ActivatedDelegate(short winID);
		public delegate void BMUpdateDelegate(short winID, bool isAdd, int downL, int upL, int downC, int upC);
		public delegate void HLUpdateDelegate(short winID, bool isAdd, int upVerse, bcvItem bcvi);
		public delegate void DictSearchDelegate(string word);

		/// <summary>
		/// Book, chapter and verse are one-based.
		/// </summary>
		public event BCVLoadedDelegate BCVLoadedEvent;
		public event NoteDelegate NoteEvent;
		public event SelectBibleDelegate SelectBibleEvent;
		public event ActivatedDelegate ActivatedEvent;
		/// <summary>
		/// downL/upL are the first and last verse (zero-based) and downC/upC the word offsets in
		/// them. bookmark.xml is saved before the event is raised.
		/// </summary>
		public event BMUpdateDelegate BMUpdateEvent;
		public event HLUpdateDelegate HLUpdateEvent;
		public event DictSearchDelegate DictSearchEvent;

		private const string BOOKMARK_FILE = "bookmark.xml";
		private const string NOTE_FILE = "notes.xml";
		/// <summary>
		/// Pixels left free at the left edge, so the frame of the selected pane does not cover
		/// the verse numbers.
		/// </summary>
		private const int MARGIN = 4;
		/// <summary>
		/// Token of a piece that is a verse number; a heading piece is HEADING_TOKEN. Pieces of the
		/// verse text count from 0, in the order divideString gives them.
		/// </summary>
		private const int NUMBER_TOKEN = -1;
		private const int HEADING_TOKEN = -2;

		/// <summary>
		/// One display line. Every line belongs to one verse, since each verse starts a new line.
		/// </summary>
		private class DispLine
		{
			public int Verse;
			public ArrayList Words = new ArrayList();
			/// <summary>
			/// Pixel offset of the end of each piece on the line.
			/// </summary>
			public ArrayList Ends = new ArrayList();
			public ArrayList Tokens = new ArrayList();

			public DispLine(int verse)
			{
				Verse = verse;
			}
		}

		private BibleOne _bone;
		private short _winID;
		private Bible _b1;
		private Bible.DataLoadedDelegate _dataLoadedHandler;
		private Bible.VerseUpdateDelegate _verseUpdateHandler;
		private Bible.DemoDelegate _demoHandler;

		// contents ==========================
		private string[] _words;
		private ArrayList _lines;
		/// <summary>
		/// First display line of each verse (its heading, if it has one).
		/// </summary>
		private int[] _verseStartLine;

		// annotations of the current chapter
		private ArrayList _bmVerses;
		private ArrayList _notes;
		private ArrayList _hlItems;
		private Highlight _highlight;
		private ArrayList _noteAreas;

		// size ==============================
		private int _prevWidth = -1;
		private int _prevHeight = -1;
		private int _prevAvaliableWidth = -1;
		private int _avaliableWidth;
		private int _avaliableHeight;
		private int _fontHeight;
		private int _noOfLines = 1;
		private byte[] _asciiWidth;
		private byte _utf8Width;
		private bool _isScrolling;
		private bool _isSettingScroll;
		private int _activeLine;

		// drawing ===========================
		private Bitmap _doubleBuffer;
		private bool _keySelected;
		private bool _isDictSearch;
		private System.Drawing.Font _font;
		private System.Drawing.Font _boldFont;
		private Brush _verseBrush;
		private Brush _contentBrush;
		private Brush _topicBrush;
		private Brush _activeHLBrush;
		private Brush _HLBrush;
		private Brush _BMBrush;
		private Brush _noteBrush;
		private Brush _BGBrush;
		private Bitmap _BGImage;

		// selection: display line and piece of both ends
		private int _downL = -1;
		private int _downC = -1;
		private int _upL = -1;
		private int _upC = -1;
		private int _tapVerse = -1;
		private bool _isDragMenu;
		// the verses and words the popup menu works on
		private int _selSV = -1;
		private int _selSW;
		private int _selEV;
		private int _selEW;
		private string _selText = "";

		private ArrayList _bibleVersion;

		private ContextMenu popupMenu;
		private MenuItem mnuCopy;
		private MenuItem mnuAddBookmark;
		private MenuItem mnuDelBookmark;
		private MenuItem mnuNote;
		private MenuItem mnuHighlight;
		private MenuItem mnuDelHighlight;
		private MenuItem mnuBibleVersion;
		private MenuItem mnuDictSearch;
		private VScrollBar vsbScrolling;

		/// <summary>
		/// B1 is set later; loadData shows it.
		/// </summary>
		public BibleWindow(BibleOne bone, short winID)
		{
			_bone = bone;
			_winID = winID;
			InitializeComponent();

			_lines = new ArrayList();
			_bmVerses = new ArrayList();
			_notes = new ArrayList();
			_hlItems = new ArrayList();
			_noteAreas = new ArrayList();
			_bibleVersion = new ArrayList();
			_dataLoadedHandler = new Bible.DataLoadedDelegate(b1_DataLoadedEvent);
			_verseUpdateHandler = new Bible.VerseUpdateDelegate(b1_VerseUpdateEvent);
			_demoHandler = new Bible.DemoDelegate(b1_DemoEvent);
			_isScrolling = _bone.SIF2.IsScrollBar;
			this.vsbScrolling.Visible = _isScrolling;
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.B1 = null;
				if (_doubleBuffer != null)
				{
					_doubleBuffer.Dispose();
					_doubleBuffer = null;
				}
			}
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
			this.mnuCopy = new MenuItem();
			this.mnuAddBookmark = new MenuItem();
			this.mnuDelBookmark = new MenuItem();
			this.mnuNote = new MenuItem();
			this.mnuHighlight = new MenuItem();
			this.mnuDelHighlight = new MenuItem();
			this.mnuBibleVersion = new MenuItem();
			this.mnuDictSearch = new MenuItem();
			// 
			// vsbScrolling
			// 
			this.vsbScrolling.Location = new System.Drawing.Point(224, 0);
			this.vsbScrolling.Minimum = 0;
			this.vsbScrolling.Maximum = 0;
			this.vsbScrolling.Size = new System.Drawing.Size(18, 268);
			this.vsbScrolling.ValueChanged += new System.EventHandler(this.vsbScrolling_ValueChanged);
			// 
			// popupMenu
			// 
			this.popupMenu.Popup += new System.EventHandler(this.popupMenu_Popup);
			this.mnuCopy.Text = "Copy";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			this.mnuAddBookmark.Text = "Add Bookmark";
			this.mnuAddBookmark.Click += new System.EventHandler(this.mnuAddBookmark_Click);
			this.mnuDelBookmark.Text = "Remove Bookmark";
			this.mnuDelBookmark.Click += new System.EventHandler(this.mnuDelBookmark_Click);
			this.mnuNote.Text = "Note";
			this.mnuNote.Click += new System.EventHandler(this.mnuNote_Click);
			this.mnuHighlight.Text = "Highlight";
			this.mnuHighlight.Click += new System.EventHandler(this.mnuHighlight_Click);
			this.mnuDelHighlight.Text = "Remove Highlight";
			this.mnuDelHighlight.Click += new System.EventHandler(this.mnuDelHighlight_Click);
			this.mnuBibleVersion.Text = "Bible Version";
			this.mnuDictSearch.Text = "Dict Search";
			this.mnuDictSearch.Click += new System.EventHandler(this.mnuDictSearch_Click);
			// 
			// BibleWindow
			// 
			this.ContextMenu = this.popupMenu;
			this.Controls.Add(this.vsbScrolling);
			this.Text = "BibleWindow";
			this.Resize += new System.EventHandler(this.BibleWindow_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.BibleWindow_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BibleWindow_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BibleWindow_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BibleWindow_MouseUp);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The Bible shown. The handlers move from the previous Bible to the new one; loadData
		/// shows it.
		/// </summary>
		public Bible B1
		{
			get
			{
				return _b1;
			}
			set
			{
				if (_b1 != null)
				{
					_b1.DataLoadedEvent -= _dataLoadedHandler;
					_b1.VerseUpdateEvent -= _verseUpdateHandler;
					_b1.DemoEvent -= _demoHandler;
				}
				_b1 = value;
				if (_b1 != null)
				{
					_b1.DataLoadedEvent += _dataLoadedHandler;
					_b1.VerseUpdateEvent += _verseUpdateHandler;
					_b1.DemoEvent += _demoHandler;
				}
			}
		}

		/// <summary>
		/// indicate whether scrolling is visible
		/// </summary>
		public bool IsScrolling
		{
			get
			{
				return _isScrolling;
			}
			// Showing or hiding the scrollbar changes the text width, which forces a rewrap.
			set
			{
				_isScrolling = value;
				this.vsbScrolling.Visible = value;
				this.updateAvaliableSize();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Shows the current chapter of B1 at its current verse. It raises no BCVLoadedEvent.
		/// </summary>
		public void loadData()
		{
			if (_b1 == null)
			{
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			_words = _b1.Words;
			loadAnnotations();
			updateUI(true);
			updateHeader();
			Cursor.Current = Cursors.Default;
		}

		public void setUILanguage()
		{
			this.mnuCopy.Text = UICommon.BW_TEXT[0];
			this.mnuAddBookmark.Text = UICommon.BW_TEXT[1];
			this.mnuDelBookmark.Text = UICommon.BW_TEXT[2];
			this.mnuNote.Text = UICommon.BW_TEXT[3];
			this.mnuHighlight.Text = UICommon.BW_TEXT[4];
			this.mnuDelHighlight.Text = UICommon.BW_TEXT[5];
			this.mnuBibleVersion.Text = UICommon.BW_TEXT[6];
			this.mnuDictSearch.Text = UICommon.BW_TEXT[7];
			updateHeader();
		}

		/// <summary>
		/// Builds the Bible version submenu from the registered Bibles, with "N/A" to close the
		/// pane.
		/// </summary>
		public void retrieveAvaliableBible(ArrayList registeredDB)
		{
			if (registeredDB == null)
			{
				return;
			}
			_bibleVersion.Clear();
			foreach (DBItem rdb in registeredDB)
			{
				// Type 0 is a Bible.
				if (rdb.Type == 0)
				{
					_bibleVersion.Add(rdb.DBName);
				}
			}
			_bibleVersion.Add("N/A");
			string bibleValue = (_winID == 0) ? _bone.SIF2.BibleValue1 : _bone.SIF2.BibleValue2;
			this.mnuBibleVersion.MenuItems.Clear();
			for (int i = 0; i < _bibleVersion.Count; i++)
			{
				MenuItem menuItem = new MenuItem();
				menuItem.Text = (string)_bibleVersion[i];
				menuItem.Checked = menuItem.Text == bibleValue;
				menuItem.Click += new EventHandler(this.mi_Click);
				this.mnuBibleVersion.MenuItems.Add(menuItem);
			}
		}

		/// <summary>
		/// The one-based number of the first verse that starts on screen, or else of the verse at
		/// the top line.
		/// </summary>
		public int getNextVerse()
		{
			if (_verseStartLine == null || _lines.Count == 0)
			{
				return 1;
			}
			for (int v = 0; v < _verseStartLine.Length; v++)
			{
				if (_verseStartLine[v] >= _activeLine)
				{
					return v + 1;
				}
			}
			return ((DispLine)_lines[Math.Min(_activeLine, _lines.Count - 1)]).Verse + 1;
		}

		public void enableDict(bool isEnable)
		{
			_isDictSearch = isEnable;
		}

		/// <summary>
		/// Relayouts only when the size changed, so the many calls from the main form cost
		/// nothing.
		/// </summary>
		public void updateSize()
		{
			if (_prevWidth != this.Width || _prevHeight != this.Height)
			{
				_prevWidth = this.Width;
				_prevHeight = this.Height;
				this.vsbScrolling.Height = this.Height;
				this.vsbScrolling.Location = new Point(this.Width - this.vsbScrolling.Width, 0);
				updateAvaliableSize();
			}
		}

		/// <summary>
		/// The bookmark list changed the file: show its bookmarks again.
		/// </summary>
		public void delBookmark()
		{
			loadAnnotations();
			createDisplayBuffer(false);
		}

		/// <summary>
		/// Saves (isSave) or deletes the note of BCVI's verse in notes.xml, then shows it. Both
		/// panes may run it for the same note.
		/// </summary>
		public void updateNote(bcvItem BCVI, bool isSave)
		{
			if (BCVI == null)
			{
				return;
			}
			ArrayList items = readItems(NOTE_FILE);
			string prefix;
			int b, c, v;
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (parseRef((string)items[i], out prefix, out b, out c, out v) &&
				    prefix == BCVI.Prefix && ((b << 8) | c) == BCVI.BCV1 && v == BCVI.BCV2)
				{
					items.RemoveAt(i);
				}
			}
			if (isSave)
			{
				string note = "[" + BCVI.Prefix + "]" + ((BCVI.BCV1 >> 8) & 0xFF) + " " + (BCVI.BCV1 & 0xFF) + ":" + BCVI.BCV2 + "#" + BCVI.Note;
				if (BCVI.Topic.Length > 0)
				{
					note += "^" + BCVI.Topic;
				}
				items.Add(note);
			}
			writeItems(NOTE_FILE, "Notes", items);
			loadAnnotations();
			createDisplayBuffer(false);
		}

		/// <summary>
		/// The other pane saved a bookmark; the main form redraws afterwards.
		/// </summary>
		public void addBookmarkEX(int downL, int upL, int downC, int upC)
		{
			loadAnnotations();
		}

		public void delBookmarkEX(int downL, int upL, int downC, int upC)
		{
			loadAnnotations();
		}

		/// <summary>
		/// The other pane saved this highlight of the same version.
		/// </summary>
		public void addHighlightEX(int upVerse, bcvItem bcvi)
		{
			if (_highlight != null && _b1 != null && bcvi.Prefix == _b1.Prefix)
			{
				_highlight.remove(hlRecord(bcvi));
				_highlight.add(hlRecord(bcvi));
				_hlItems = _highlight.getCollection(_b1.Book, _b1.Chapter);
			}
		}

		public void delHighlightEX(int upVerse, bcvItem bcvi)
		{
			if (_highlight != null && _b1 != null && bcvi.Prefix == _b1.Prefix)
			{
				_highlight.remove(hlRecord(bcvi));
				_hlItems = _highlight.getCollection(_b1.Book, _b1.Chapter);
			}
		}

		/// <summary>
		/// Draws the page into the back buffer. isRewrap first rebuilds the display lines.
		/// </summary>
		public void createDisplayBuffer(bool isRewrap)
		{
			if (_doubleBuffer == null || _fontHeight <= 0 || _BGBrush == null)
			{
				return;
			}
			if (isRewrap)
			{
				processText();
			}
			Graphics graphic = null;
			try
			{
				graphic = Graphics.FromImage(_doubleBuffer);
				updateScrollBar();
				graphic.FillRectangle(_BGBrush, 0, 0, _avaliableWidth, _avaliableHeight);
				if (_BGImage != null)
				{
					graphic.DrawImage(_BGImage, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(this.Left, this.Top, this.Width, this.Height), GraphicsUnit.Pixel);
				}
				if (_keySelected)
				{
					Brush gold = new SolidBrush(Color.Gold);
					graphic.FillRectangle(gold, 0, 0, _avaliableWidth, 4);
					graphic.FillRectangle(gold, 0, 0, 4, _avaliableHeight);
					graphic.FillRectangle(gold, 0, _avaliableHeight - 4, _avaliableWidth, 4);
					graphic.FillRectangle(gold, _avaliableWidth - 4, 0, 4, _avaliableHeight);
					gold.Dispose();
				}
				_noteAreas.Clear();
				long selStart = -1, selEnd = -1;
				if (_downL >= 0 && _upL >= 0)
				{
					selStart = Math.Min(linePiece(_downL, _downC), linePiece(_upL, _upC));
					selEnd = Math.Max(linePiece(_downL, _downC), linePiece(_upL, _upC));
				}
				// One line past the page is drawn, so a partly visible bottom line is not empty.
				for (int i = _activeLine; i < _lines.Count && i <= _activeLine + _noOfLines; i++)
				{
					DispLine line = (DispLine)_lines[i];
					int y = (i - _activeLine) * _fontHeight;
					int x = MARGIN;
					for (int j = 0; j < line.Words.Count; j++)
					{
						string word = (string)line.Words[j];
						int token = (int)line.Tokens[j];
						int width = MARGIN + (int)line.Ends[j] - x;
						System.Drawing.Font font = _font;
						Brush brush = _contentBrush;
						if (token == HEADING_TOKEN)
						{
							font = _boldFont;
							brush = _topicBrush;
						}
						else if (token == NUMBER_TOKEN)
						{
							brush = _verseBrush;
							if (_bmVerses.Contains(line.Verse))
							{
								graphic.FillRectangle(_BMBrush, x, y, width, _fontHeight);
							}
							if (findNote(line.Verse) != null)
							{
								brush = _noteBrush;
								_noteAreas.Add(new LinkedArea(line.Verse, "", x, y, width, _fontHeight));
							}
						}
						else if (isHighlighted(line.Verse, token))
						{
							graphic.FillRectangle(_HLBrush, x, y, width, _fontHeight);
						}
						long current = linePiece(i, j);
						if (current >= selStart && current <= selEnd)
						{
							graphic.FillRectangle(_activeHLBrush, x, y, width, _fontHeight);
						}
						graphic.DrawString(word, font, brush, (float)x, (float)y);
						x += width;
					}
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show("[E] BW CDB: " + exception.Message);
			}
			finally
			{
				if (graphic != null)
				{
					graphic.Dispose();
				}
			}
			this.Refresh();
		}
		#endregion

		#region IWindow
		public void updateUISetting(bool isDefault, bool isLoading)
		{
			SettingInfo sif = _bone.SIF2;
			// Pane 0 takes the settings of window 1, pane 1 those of window 2. The brushes are
			// read again on every call, as the settings dispose the ones they replace.
			if (isDefault)
			{
				_font = new System.Drawing.Font("Tahoma", 11f, FontStyle.Regular);
				_verseBrush = new SolidBrush(Color.Red);
				_contentBrush = new SolidBrush(Color.Blue);
				_topicBrush = new SolidBrush(Color.Brown);
				_activeHLBrush = new SolidBrush(Color.Violet);
				_HLBrush = new SolidBrush(Color.Yellow);
				_BMBrush = new SolidBrush(Color.LightGreen);
				_noteBrush = new SolidBrush(Color.Green);
				_BGBrush = new SolidBrush(Color.White);
				_BGImage = null;
			}
			else if (_winID == 0)
			{
				_font = sif.Font1;
				_verseBrush = sif.VerseBrush1;
				_contentBrush = sif.ContentBrush1;
				_topicBrush = sif.TopicBrush1;
				_activeHLBrush = sif.ActiveHLBrush1;
				_HLBrush = sif.HLBrush1;
				_BMBrush = sif.BMBrush1;
				_noteBrush = sif.NoteBrush1;
				_BGBrush = sif.BGBrush1;
				_BGImage = sif.BGImage;
			}
			else
			{
				_font = sif.Font2;
				_verseBrush = sif.VerseBrush2;
				_contentBrush = sif.ContentBrush2;
				_topicBrush = sif.TopicBrush2;
				_activeHLBrush = sif.ActiveHLBrush2;
				_HLBrush = sif.HLBrush2;
				_BMBrush = sif.BMBrush2;
				_noteBrush = sif.NoteBrush2;
				_BGBrush = sif.BGBrush2;
				_BGImage = sif.BGImage;
			}
			_boldFont = new System.Drawing.Font(_font.Name, _font.Size, FontStyle.Bold);
			changeFont();
			if (isLoading)
			{
				// The new widths change where lines break.
				_prevAvaliableWidth = -1;
				updateAvaliableSize();
				updateHeader();
			}
		}

		/// <summary>
		/// Up and Down scroll by line or page and, at either end, go to the previous or next
		/// chapter; Left and Right go to the previous or next chapter.
		/// </summary>
		public void keyPressEvent(Keys key)
		{
			if (_b1 == null)
			{
				return;
			}
			int step = (_bone.SIF2.ScrollType == 1) ? 1 : Math.Max(1, _noOfLines - 1);
			switch (key)
			{
				case Keys.Up:
					if (_activeLine <= 0)
					{
						_b1.loadPrevChapter(true);
					}
					else
					{
						setActiveLine(_activeLine - step);
					}
					break;
				case Keys.Down:
					if (_activeLine >= getMaxLine())
					{
						_b1.loadNextChapter(false);
					}
					else
					{
						setActiveLine(_activeLine + step);
					}
					break;
				case Keys.Left:
					_b1.loadPrevChapter(false);
					break;
				case Keys.Right:
					_b1.loadNextChapter(false);
					break;
			}
		}

		public void keySelected(bool isSelected)
		{
			_keySelected = isSelected;
			createDisplayBuffer(false);
		}
		#endregion

		#region Bible events
		private void b1_DataLoadedEvent(string[] data)
		{
			Cursor.Current = Cursors.WaitCursor;
			_words = data;
			loadAnnotations();
			updateUI(true);
			updateHeader();
			Cursor.Current = Cursors.Default;
			raiseBCVLoaded(_b1.Verse);
		}

		private void b1_VerseUpdateEvent(int verse)
		{
			scrollToVerse(verse);
			createDisplayBuffer(false);
			raiseBCVLoaded(verse);
		}

		private void b1_DemoEvent()
		{
			MessageBox.Show(UICommon.SL_UI[0]);
		}

		private void raiseBCVLoaded(int verse)
		{
			if (BCVLoadedEvent != null)
			{
				BCVLoadedEvent(_winID, _b1.Book + 1, _b1.Chapter + 1, verse + 1);
			}
		}

		private void updateHeader()
		{
			if (_b1 != null && _b1._shortBookName != null)
			{
				_bone.setBCV(_winID, _b1._shortBookName[_b1.Book], (_b1.Chapter + 1).ToString());
			}
		}
		#endregion

		#region Layout and wrapping
		private void BibleWindow_Resize(object sender, EventArgs e)
		{
			updateSize();
		}

		private void updateAvaliableSize()
		{
			if (this.Width <= this.vsbScrolling.Width || this.Height <= 0)
			{
				return;
			}
			_avaliableWidth = _isScrolling ? this.Width - this.vsbScrolling.Width : this.Width;
			_avaliableHeight = this.Height;
			_noOfLines = (_fontHeight > 0) ? Math.Max(1, _avaliableHeight / _fontHeight) : 1;
			if (_doubleBuffer != null)
			{
				_doubleBuffer.Dispose();
			}
			_doubleBuffer = new Bitmap(_avaliableWidth, _avaliableHeight);
			if (_avaliableWidth != _prevAvaliableWidth)
			{
				updateUI(false);
			}
			else
			{
				createDisplayBuffer(false);
			}
		}

		/// <summary>
		/// Rewraps and scrolls to B1's verse (isToVerse) or back to the verse at the top.
		/// </summary>
		private void updateUI(bool isToVerse)
		{
			if (_doubleBuffer == null || _asciiWidth == null)
			{
				return;
			}
			int verse = -1;
			if (!isToVerse && _activeLine < _lines.Count)
			{
				verse = ((DispLine)_lines[_activeLine]).Verse;
			}
			else if (_b1 != null)
			{
				verse = _b1.Verse;
			}
			processText();
			_prevAvaliableWidth = _avaliableWidth;
			scrollToVerse(verse);
			createDisplayBuffer(false);
		}

		/// <summary>
		/// Splits every verse into pieces and wraps them into display lines; each verse starts a
		/// new line with its number.
		/// </summary>
		private void processText()
		{
			_lines.Clear();
			if (_words == null)
			{
				_verseStartLine = null;
				return;
			}
			int maxWidth = _avaliableWidth - 2 * MARGIN;
			if (_bone.SIF2.IsScreenAdjust)
			{
				maxWidth -= UICommon.SCREEN_ADJUST_WIDTH;
			}
			_verseStartLine = new int[_words.Length];
			for (int v = 0; v < _words.Length; v++)
			{
				string text = (_words[v] == null) ? "" : _words[v];
				string heading = "";
				// A heading is written as "<hd...>" with its text inside the tag.
				int hdStart = text.IndexOf("<hd");
				int hdEnd = (hdStart >= 0) ? text.IndexOf(">", hdStart) : -1;
				if (hdEnd > hdStart)
				{
					heading = text.Substring(hdStart + 3, hdEnd - hdStart - 3).Trim();
					text = text.Remove(hdStart, hdEnd - hdStart + 1);
				}
				_verseStartLine[v] = _lines.Count;
				DispLine line;
				if (heading.Length > 0)
				{
					line = new DispLine(v);
					_lines.Add(line);
					string[] headWords = divideString(heading);
					for (int j = 0; j < headWords.Length; j++)
					{
						line = addPiece(line, headWords[j], HEADING_TOKEN, maxWidth);
					}
				}
				line = new DispLine(v);
				_lines.Add(line);
				line = addPiece(line, (v + 1) + " ", NUMBER_TOKEN, maxWidth);
				string[] words = divideString(text.Trim());
				for (int j = 0; j < words.Length; j++)
				{
					line = addPiece(line, words[j], j, maxWidth);
				}
			}
		}

		/// <summary>
		/// Adds a piece to the line. When it would pass maxWidth, the pieces since the last place
		/// a line may break (after a space, or at a non-ASCII character) move with it to a new
		/// line, so a word keeps its punctuation. A space never starts a line.
		/// </summary>
		private DispLine addPiece(DispLine line, string word, int token, int maxWidth)
		{
			int width = getStringWidth(word);
			int lineWidth = (line.Ends.Count > 0) ? (int)line.Ends[line.Ends.Count - 1] : 0;
			if (line.Words.Count > 0 && lineWidth + width > maxWidth && word != " ")
			{
				int breakAt = line.Words.Count;
				string next = word;
				while (breakAt > 0)
				{
					string prev = (string)line.Words[breakAt - 1];
					if (prev.EndsWith(" ") || prev[0] >= 128 || next[0] >= 128)
					{
						break;
					}
					next = prev;
					breakAt--;
				}
				if (breakAt == 0)
				{
					breakAt = line.Words.Count;
				}
				DispLine newLine = new DispLine(line.Verse);
				int moved = (int)line.Ends[breakAt - 1];
				for (int i = breakAt; i < line.Words.Count; i++)
				{
					newLine.Words.Add(line.Words[i]);
					newLine.Ends.Add((int)line.Ends[i] - moved);
					newLine.Tokens.Add(line.Tokens[i]);
				}
				int count = line.Words.Count - breakAt;
				line.Words.RemoveRange(breakAt, count);
				line.Ends.RemoveRange(breakAt, count);
				line.Tokens.RemoveRange(breakAt, count);
				line = newLine;
				_lines.Add(line);
				lineWidth -= moved;
			}
			line.Words.Add(word);
			line.Ends.Add(lineWidth + width);
			line.Tokens.Add(token);
			return line;
		}

		private string[] divideString(string inString)
		{
			StringBuilder stringBuilder = new StringBuilder();
			ArrayList parts = new ArrayList();
			char[] chars = inString.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				// A run of letters, '&' and ';' builds up in one piece; any other character is a
				// piece of its own.
				bool isLetter = chars[i] >= 'A' && chars[i] <= 'Z' || chars[i] >= 'a' && chars[i] <= 'z';
				if (stringBuilder.Length > 0 && !isLetter && chars[i] != '&' && chars[i] != ';')
				{
					parts.Add(stringBuilder.ToString());
					stringBuilder.Remove(0, stringBuilder.Length);
				}
				stringBuilder.Append(chars[i]);
				if (!isLetter && chars[i] != '&')
				{
					parts.Add(stringBuilder.ToString());
					stringBuilder.Remove(0, stringBuilder.Length);
				}
			}
			if (stringBuilder.Length > 0)
			{
				parts.Add(stringBuilder.ToString());
			}
			return (string[])parts.ToArray(typeof(string));
		}

		private void changeFont()
		{
			_asciiWidth = new byte[256];
			Bitmap bitmap = new Bitmap(1, 1);
			Graphics graphics = null;
			try
			{
				graphics = Graphics.FromImage(bitmap);
				for (int i = 32; i < 127; i++)
				{
					_asciiWidth[i] = (byte)graphics.MeasureString(((char)i).ToString(), _font).Width;
				}
				// One CJK character gives the width of all other characters and the line height.
				SizeF sizeF = graphics.MeasureString("一", _font);
				_utf8Width = (byte)sizeF.Width;
				_fontHeight = (byte)sizeF.Height;
			}
			catch
			{
			}
			finally
			{
				if (graphics != null)
				{
					graphics.Dispose();
				}
				bitmap.Dispose();
			}
		}

		private int getStringWidth(string inString)
		{
			int width = 0;
			for (int i = 0; i < inString.Length; i++)
			{
				if (inString[i] >= _asciiWidth.Length)
				{
					width += _utf8Width;
				}
				else
				{
					width += _asciiWidth[inString[i]];
				}
			}
			return width;
		}
		#endregion

		#region Scrolling
		private int getMaxLine()
		{
			return Math.Max(0, _lines.Count - _noOfLines);
		}

		/// <summary>
		/// Puts the verse on the top line, short of leaving an empty page at the chapter's end.
		/// </summary>
		private void scrollToVerse(int verse)
		{
			_activeLine = 0;
			if (_verseStartLine != null && verse >= 0 && verse < _verseStartLine.Length)
			{
				_activeLine = Math.Min(_verseStartLine[verse], getMaxLine());
			}
		}

		private void setActiveLine(int line)
		{
			_activeLine = Math.Max(0, Math.Min(line, getMaxLine()));
			createDisplayBuffer(false);
		}

		/// <summary>
		/// ScrollType 1 moves one line per step. Otherwise the scrollbar works by pages, with
		/// Maximum raised so the highest Value is still the last top line.
		/// </summary>
		private void updateScrollBar()
		{
			_isSettingScroll = true;
			int maxLine = getMaxLine();
			if (_bone.SIF2.ScrollType == 1)
			{
				this.vsbScrolling.LargeChange = 1;
				this.vsbScrolling.Maximum = maxLine;
			}
			else
			{
				this.vsbScrolling.LargeChange = _noOfLines;
				this.vsbScrolling.Maximum = maxLine + _noOfLines - 1;
			}
			this.vsbScrolling.Value = _activeLine;
			_isSettingScroll = false;
		}

		private void vsbScrolling_ValueChanged(object sender, EventArgs e)
		{
			if (!_isSettingScroll && this.vsbScrolling.Value != _activeLine)
			{
				setActiveLine(this.vsbScrolling.Value);
			}
		}
		#endregion

		#region Painting and mouse
		private void BibleWindow_Paint(object sender, PaintEventArgs e)
		{
			if (_doubleBuffer != null)
			{
				e.Graphics.DrawImage(_doubleBuffer, 0, 0);
			}
			else if (_BGBrush != null)
			{
				e.Graphics.FillRectangle(_BGBrush, 0, 0, this.Width, this.Height);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Finds the display line and the piece under a point; false when nothing is shown.
		/// </summary>
		private bool hitTest(int x, int y, out int line, out int piece)
		{
			line = -1;
			piece = -1;
			if (_fontHeight <= 0 || _lines.Count == 0)
			{
				return false;
			}
			line = Math.Max(0, Math.Min(y / _fontHeight + _activeLine, _lines.Count - 1));
			ArrayList ends = ((DispLine)_lines[line]).Ends;
			piece = ends.Count - 1;
			for (int i = 0; i < ends.Count; i++)
			{
				if (MARGIN + (int)ends[i] > x)
				{
					piece = i;
					break;
				}
			}
			return true;
		}

		private long linePiece(int line, int piece)
		{
			return ((long)line << 16) | (long)piece;
		}

		private void BibleWindow_MouseDown(object sender, MouseEventArgs e)
		{
			int line, piece;
			_downL = -1;
			_upL = -1;
			_tapVerse = -1;
			if (hitTest(e.X, e.Y, out line, out piece))
			{
				_tapVerse = ((DispLine)_lines[line]).Verse;
				if (e.Button == MouseButtons.Left)
				{
					_downL = line;
					_downC = piece;
				}
			}
		}

		private void BibleWindow_MouseMove(object sender, MouseEventArgs e)
		{
			int line, piece;
			if (_downL >= 0 && e.Button == MouseButtons.Left && hitTest(e.X, e.Y, out line, out piece) &&
			    (_upL >= 0 || line != _downL || piece != _downC))
			{
				_upL = line;
				_upC = piece;
				createDisplayBuffer(false);
			}
		}

		/// <summary>
		/// A drag opens the menu on the selected words. A tap opens the note of a marked verse
		/// number, or else makes the tapped verse the current one.
		/// </summary>
		private void BibleWindow_MouseUp(object sender, MouseEventArgs e)
		{
			if (_downL >= 0 && _upL >= 0)
			{
				captureSelection(_downL, _downC, _upL, _upC);
				_isDragMenu = true;
				this.popupMenu.Show(this, new Point(e.X, e.Y));
			}
			else if (_downL >= 0 && _b1 != null)
			{
				LinkedArea area = null;
				foreach (LinkedArea noteArea in _noteAreas)
				{
					if (noteArea.Left <= e.X && e.X <= noteArea.Left + noteArea.Width &&
					    noteArea.Top <= e.Y && e.Y <= noteArea.Top + noteArea.Height)
					{
						area = noteArea;
					}
				}
				int verse = ((DispLine)_lines[_downL]).Verse;
				_downL = -1;
				_b1.Verse = verse;
				if (area != null)
				{
					if (NoteEvent != null)
					{
						NoteEvent(_winID, findNote(area.BCV), true);
					}
				}
				else
				{
					raiseBCVLoaded(verse);
				}
				if (ActivatedEvent != null)
				{
					ActivatedEvent(_winID);
				}
			}
			if (this.IsDisposed)
			{
				return;
			}
			_downL = -1;
			_upL = -1;
			createDisplayBuffer(false);
		}
		#endregion

		#region Popup menu
		/// <summary>
		/// Keeps the verses, words and text between two line/piece points for the menu. Verse
		/// numbers and headings are not part of the text.
		/// </summary>
		private void captureSelection(int downL, int downC, int upL, int upC)
		{
			long start = Math.Min(linePiece(downL, downC), linePiece(upL, upC));
			long end = Math.Max(linePiece(downL, downC), linePiece(upL, upC));
			StringBuilder text = new StringBuilder();
			_selSV = -1;
			for (int i = (int)(start >> 16); i <= (int)(end >> 16); i++)
			{
				DispLine line = (DispLine)_lines[i];
				for (int j = 0; j < line.Words.Count; j++)
				{
					long current = linePiece(i, j);
					int token = (int)line.Tokens[j];
					if (current < start || current > end || token < 0)
					{
						continue;
					}
					if (_selSV < 0)
					{
						_selSV = line.Verse;
						_selSW = token;
					}
					else if (_selEV != line.Verse)
					{
						text.Append(' ');
					}
					_selEV = line.Verse;
					_selEW = token;
					text.Append((string)line.Words[j]);
				}
			}
			if (_selSV < 0)
			{
				// Only numbers or headings were selected: the menu works on the verse.
				selectVerse(((DispLine)_lines[(int)(start >> 16)]).Verse);
				return;
			}
			_selText = text.ToString().Trim();
		}

		private void selectVerse(int verse)
		{
			_selSV = -1;
			_selText = "";
			if (_verseStartLine == null || verse < 0 || verse >= _verseStartLine.Length)
			{
				return;
			}
			int last = _verseStartLine[verse];
			while (last + 1 < _lines.Count && ((DispLine)_lines[last + 1]).Verse == verse)
			{
				last++;
			}
			DispLine lastLine = (DispLine)_lines[last];
			captureSelection(_verseStartLine[verse], 0, last, lastLine.Words.Count - 1);
			if (_selSV < 0)
			{
				// A verse with no text: its number stands for it.
				_selSV = verse;
				_selSW = 0;
				_selEV = verse;
				_selEW = 0;
			}
		}

		/// <summary>
		/// The menu is built for the selection: a drag, or else the verse pressed or the current
		/// one.
		/// </summary>
		private void popupMenu_Popup(object sender, EventArgs e)
		{
			if (!_isDragMenu)
			{
				selectVerse((_tapVerse >= 0 || _b1 == null) ? _tapVerse : _b1.Verse);
			}
			_isDragMenu = false;
			this.popupMenu.MenuItems.Clear();
			if (_selSV >= 0)
			{
				this.popupMenu.MenuItems.Add(this.mnuCopy);
				this.popupMenu.MenuItems.Add(_bmVerses.Contains(_selSV) ? this.mnuDelBookmark : this.mnuAddBookmark);
				this.popupMenu.MenuItems.Add(this.mnuNote);
				this.popupMenu.MenuItems.Add(this.mnuHighlight);
				if (getSelectedHighlights().Count > 0)
				{
					this.popupMenu.MenuItems.Add(this.mnuDelHighlight);
				}
				if (_isDictSearch)
				{
					this.popupMenu.MenuItems.Add(this.mnuDictSearch);
				}
			}
			if (this.mnuBibleVersion.MenuItems.Count > 0)
			{
				this.popupMenu.MenuItems.Add(this.mnuBibleVersion);
			}
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
			if (_selText.Length > 0)
			{
				pelvovio.lib.Clipboard.SetData(_selText);
			}
		}

		private void mnuDictSearch_Click(object sender, EventArgs e)
		{
			mnuCopy_Click(sender, e);
			if (pelvovio.lib.Clipboard.IsDataAvailable && DictSearchEvent != null)
			{
				DictSearchEvent(pelvovio.lib.Clipboard.GetData());
			}
		}

		private void mnuAddBookmark_Click(object sender, EventArgs e)
		{
			updateBookmark(true);
		}

		private void mnuDelBookmark_Click(object sender, EventArgs e)
		{
			updateBookmark(false);
		}

		/// <summary>
		/// Adds or removes the bookmark of the first selected verse in bookmark.xml, in the form
		/// the bookmark list reads: "[prefix]BBB CCC:VVV", zero-based.
		/// </summary>
		private void updateBookmark(bool isAdd)
		{
			ArrayList items = readItems(BOOKMARK_FILE);
			string prefix;
			int b, c, v;
			bool isFound = false;
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (parseRef((string)items[i], out prefix, out b, out c, out v) &&
				    prefix == _b1.Prefix && b == _b1.Book && c == _b1.Chapter && v == _selSV)
				{
					isFound = true;
					if (!isAdd)
					{
						items.RemoveAt(i);
					}
				}
			}
			if (isAdd && !isFound)
			{
				items.Add("[" + _b1.Prefix + "]" + UICommon.int2string(_b1.Book, 3) + " " + UICommon.int2string(_b1.Chapter, 3) + ":" + UICommon.int2string(_selSV, 3));
			}
			writeItems(BOOKMARK_FILE, "Bookmark", items);
			loadAnnotations();
			createDisplayBuffer(false);
			if (BMUpdateEvent != null)
			{
				BMUpdateEvent(_winID, isAdd, _selSV, _selEV, _selSW, _selEW);
			}
		}

		private void mnuNote_Click(object sender, EventArgs e)
		{
			bcvItem note = findNote(_selSV);
			bool isUpdate = note != null;
			if (note == null)
			{
				note = new bcvItem();
				note.Prefix = _b1.Prefix;
				note.BCV1 = (_b1.Book << 8) | _b1.Chapter;
				note.BCV2 = _selSV;
			}
			if (NoteEvent != null)
			{
				NoteEvent(_winID, note, isUpdate);
			}
		}

		private void mnuHighlight_Click(object sender, EventArgs e)
		{
			bcvItem item = new bcvItem();
			item.Prefix = _b1.Prefix;
			item.BCV1 = packBCV(_selSV);
			item.StartWC = _selSW;
			item.BCV2 = packBCV(_selEV);
			item.EndWC = _selEW;
			_highlight.load();
			_highlight.add(hlRecord(item));
			_highlight.save();
			_hlItems = _highlight.getCollection(_b1.Book, _b1.Chapter);
			createDisplayBuffer(false);
			if (HLUpdateEvent != null)
			{
				HLUpdateEvent(_winID, true, _selEV, item);
			}
		}

		/// <summary>
		/// Removes every highlight that touches the selection.
		/// </summary>
		private void mnuDelHighlight_Click(object sender, EventArgs e)
		{
			_highlight.load();
			ArrayList removed = getSelectedHighlights();
			foreach (bcvItem item in removed)
			{
				_highlight.remove(hlRecord(item));
			}
			_highlight.save();
			_hlItems = _highlight.getCollection(_b1.Book, _b1.Chapter);
			createDisplayBuffer(false);
			foreach (bcvItem item in removed)
			{
				if (HLUpdateEvent != null)
				{
					HLUpdateEvent(_winID, false, item.BCV2 & 0xFF, item);
				}
			}
		}

		/// <summary>
		/// Switches the pane to the version clicked. The main form may dispose this pane in the
		/// handler, so the event is raised last.
		/// </summary>
		private void mi_Click(object sender, EventArgs e)
		{
			int index = this.mnuBibleVersion.MenuItems.IndexOf((MenuItem)sender);
			foreach (MenuItem menuItem in this.mnuBibleVersion.MenuItems)
			{
				menuItem.Checked = menuItem == sender;
			}
			if (index >= 0 && SelectBibleEvent != null)
			{
				SelectBibleEvent(_winID, (string)_bibleVersion[index]);
			}
		}
		#endregion

		#region Bookmarks, notes and highlights
		/// <summary>
		/// Reads the bookmarks, notes and highlights of the current chapter.
		/// </summary>
		private void loadAnnotations()
		{
			_bmVerses.Clear();
			_notes.Clear();
			_hlItems = new ArrayList();
			if (_b1 == null)
			{
				return;
			}
			string prefix;
			int b, c, v;
			foreach (string item in readItems(BOOKMARK_FILE))
			{
				if (parseRef(item, out prefix, out b, out c, out v) && isCurrent(prefix, b, c))
				{
					_bmVerses.Add(v);
				}
			}
			// A note reads "[prefix]b c:v#note^topic"; "^topic" only when there is a topic.
			foreach (string item in readItems(NOTE_FILE))
			{
				int noteStart = item.IndexOf('#');
				if (noteStart > 0 && parseRef(item, out prefix, out b, out c, out v) && isCurrent(prefix, b, c))
				{
					bcvItem note = new bcvItem();
					note.Prefix = prefix;
					note.BCV1 = (b << 8) | c;
					note.BCV2 = v;
					int topicStart = item.IndexOf('^', noteStart + 1);
					if (topicStart >= 0)
					{
						note.Note = item.Substring(noteStart + 1, topicStart - noteStart - 1);
						note.Topic = item.Substring(topicStart + 1);
					}
					else
					{
						note.Note = item.Substring(noteStart + 1);
					}
					_notes.Add(note);
				}
			}
			_highlight = new Highlight(_b1.Prefix);
			_highlight.load();
			_hlItems = _highlight.getCollection(_b1.Book, _b1.Chapter);
		}

		private bool isCurrent(string prefix, int b, int c)
		{
			return prefix == _b1.Prefix && b == _b1.Book && c == _b1.Chapter;
		}

		private bcvItem findNote(int verse)
		{
			foreach (bcvItem note in _notes)
			{
				if (note.BCV2 == verse)
				{
					return note;
				}
			}
			return null;
		}

		private int packBCV(int verse)
		{
			return (_b1.Book << 16) | (_b1.Chapter << 8) | verse;
		}

		private string hlRecord(bcvItem item)
		{
			return item.Prefix + "," + item.BCV1 + "," + item.StartWC + "," + item.BCV2 + "," + item.EndWC;
		}

		/// <summary>
		/// Start and end of a highlight in this chapter as verse &lt;&lt; 16 | word; a highlight
		/// from an earlier or into a later chapter covers the chapter's start or end.
		/// </summary>
		private void getRange(bcvItem item, out long start, out long end)
		{
			int chapter = (_b1.Book << 8) | _b1.Chapter;
			start = ((item.BCV1 >> 8) < chapter) ? 0 : linePiece(item.BCV1 & 0xFF, item.StartWC);
			end = ((item.BCV2 >> 8) > chapter) ? long.MaxValue : linePiece(item.BCV2 & 0xFF, item.EndWC);
		}

		private bool isHighlighted(int verse, int token)
		{
			long start, end;
			long current = linePiece(verse, token);
			foreach (bcvItem item in _hlItems)
			{
				getRange(item, out start, out end);
				if (current >= start && current <= end)
				{
					return true;
				}
			}
			return false;
		}

		private ArrayList getSelectedHighlights()
		{
			ArrayList found = new ArrayList();
			long start, end;
			foreach (bcvItem item in _hlItems)
			{
				getRange(item, out start, out end);
				if (start <= linePiece(_selEV, _selEW) && end >= linePiece(_selSV, _selSW))
				{
					found.Add(item);
				}
			}
			return found;
		}

		/// <summary>
		/// Parses the "[prefix]book chapter:verse" start of a bookmark or note.
		/// </summary>
		private bool parseRef(string item, out string prefix, out int b, out int c, out int v)
		{
			prefix = "";
			b = c = v = -1;
			try
			{
				int prefixEnd = item.IndexOf(']');
				int space = item.IndexOf(' ', prefixEnd + 1);
				int colon = item.IndexOf(':', space + 1);
				int verseEnd = colon + 1;
				while (verseEnd < item.Length && Char.IsDigit(item[verseEnd]))
				{
					verseEnd++;
				}
				prefix = item.Substring(1, prefixEnd - 1);
				b = int.Parse(item.Substring(prefixEnd + 1, space - prefixEnd - 1));
				c = int.Parse(item.Substring(space + 1, colon - space - 1));
				v = int.Parse(item.Substring(colon + 1, verseEnd - colon - 1));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private string getFilePath(string fileName)
		{
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + fileName;
		}

		/// <summary>
		/// The text of every item in the file, of all versions.
		/// </summary>
		private ArrayList readItems(string fileName)
		{
			ArrayList items = new ArrayList();
			XmlTextReader reader = null;
			try
			{
				if (File.Exists(getFilePath(fileName)))
				{
					reader = new XmlTextReader(getFilePath(fileName));
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element && reader.Name == "item")
						{
							items.Add(reader.ReadString());
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return items;
		}

		private void writeItems(string fileName, string root, ArrayList items)
		{
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(getFilePath(fileName), Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 4;
				writer.WriteStartDocument();
				writer.WriteStartElement(root);
				foreach (string item in items)
				{
					writer.WriteElementString("item", item);
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			catch (Exception ex)
			{
				MessageBox.Show("[E] BW WI: " + ex.Message);
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}
		#endregion
	}
}

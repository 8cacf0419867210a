/*
 * Runs the main reading form. It has two panes, and each shows one panel: a Bible, commentary,
 * dictionary, calendar, image/text content, notes, bookmarks, search results or an empty
 * placeholder. A draggable separator sits between the panes. createWindows opens the databases
 * named in the shared SettingInfo by finding their names in the registration list, and updateW
 * swaps a panel into a pane while keeping the one it replaced so it can be put back. Layout runs
 * in a fixed order: updateAvailableHeight, then updateSeparator, then refreshControls, each using
 * the values the step before it set. Pane 0's Bible is the reference position: navigation moves
 * it, records it in a history of up to 50 entries, and may copy it to pane 1 or reload the
 * commentary from it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using pelvovio.lib;
using pelvovio.db;
using System.Resources;
using pelvovio.ui;

namespace pelvovio
{
	/// <summary>
	/// Main window of the Bible reader.
	/// </summary>
	public partial class BibleOne : Form
	{
        
        /// <summary>
        /// Runs on a background thread so the cover screen can show while the constructor loads
        /// data. The constructor closes the cover once loading is done.
        /// </summary>
        private void run()
        {
            // The cover form is created on this background thread, so its message loop runs here.
            // The constructor later closes it with Invoke from the main thread rather than
            // touching it directly.
            _cover = new CoverForm(false);
            System.Windows.Forms.Application.Run(_cover);
        }
        /// <summary>
        /// Set by run on the background thread. The constructor polls it until the form exists and
        /// is visible before asking it to close.
        /// </summary>
        private CoverForm _cover;

        /// <summary>
        /// Shared settings: the database name chosen for each pane and resource (the text "N/A"
        /// marks one as switched off), layout flags, saved packed positions and content list
        /// indexes. The same object is handed to other forms through SIF2.
        /// </summary>
        private SettingInfo _sif2;
        /// <summary>
        /// The Bible opened for each pane, index 0 or 1, or null when that pane has none. Index 0
        /// is the reference position used by history, bookmarks, study, search and the jump
        /// buttons.
        /// </summary>
        private Bible[] _bible;
        private Comment _comment;
        private Dict _dict;
        private Calendar _calendar;

        /// <summary>
        /// Files for the image/text content kinds. createWindows empties each one first and fills
        /// it only when the configured name is found in the registration list, so an empty path
        /// means that kind cannot be shown.
        /// </summary>
        private String _introPath, _personPath, _articlesPath, _tablePath, _mapPath, _othersPath;
        /// <summary>
        /// _lastId is the ToolbarPanel id of the content kind last opened in pane 1. The other
        /// values are the list index last selected for each content kind, which itf_IndexChanged
        /// keeps in step with the settings.
        /// </summary>
        private Int32 _lastId,_introIdx, _personIdx, _articleIdx, _tableIdx, _mapIdx, _othersIdx;
        
        private ToolbarPanel _tbp;
        private HeaderPanel _hdp;
        /// <summary>
        /// _window holds the panel now in each pane. _prevWindow holds the panel updateW last
        /// replaced there, which restoreWindow puts back. _prevWindowBeforeSearch does the same for
        /// search, kept apart so a note and a search do not overwrite each other's restore target.
        /// </summary>
        private Panel[] _window, _prevWindow, _prevWindowBeforeSearch;
        /// <summary>
        /// A placeholder panel for each pane, used when the pane has nothing to show. A placeholder
        /// in pane 0 also makes updateW disable most menus and the history buttons.
        /// </summary>
        private EmptyWindow[] _bareWindow;
        private BibleWindow[] _bibleWindow;
        /// <summary>
        /// The commentary panel. It is created when a commentary file is opened and placed in pane
        /// 1 while bshowcomm is set.
        /// </summary>
        private CommentWindow _commentWindow;
        private ImageTextWindow _imgTxtWindow;
        private DictWindow _dictWindow;
        private NoteWindow _noteWindow;
        /// <summary>
        /// The search result list. It is made on the first search, kept afterwards, and shown in
        /// pane 1 through updateWOnSearch.
        /// </summary>
        private SearchResult _searchResultWindow;
        private CalendarWindow _calWindow;
        /// <summary>
        /// The bookmark list. It is created on first use with pane 0's Bible at that time and
        /// re-read each time it is shown.
        /// </summary>
        private BookMarkWindow _bookmarkWindow;
        private BibleStudyDialog _bibleStudyDialog;
        private SelectionDialog _selectionDialog;
        private SearchDialog _searchDialog;
        private RegDialog _regDialog;
        private PrefDialog _prefDialog;

        /// <summary>
        /// The bar between the panes, in form coordinates. Its Top (stacked layout) or Left (side
        /// by side) sets the pane sizes in refreshControls, and mouse drags move it.
        /// </summary>
        private Rectangle _separator;

        /// <summary>
        /// The smallest gap between two handled key-downs, compared with DateTime.Now.Ticks, which
        /// count 100-nanosecond units, so 200 ticks is 20 microseconds.
        /// </summary>
        private static Int16 TIME_GAP = 200;
        /// <summary>
        /// The number of panes. Every per-pane array in the form has this length.
        /// </summary>
        private static Int16 NO_OF_WINDOWS = 2;
        /// <summary>
        /// The separator's thickness in pixels. refreshControls also hides any pane narrower or
        /// lower than this.
        /// </summary>
        private static Int32 SEPARATOR_HEIGHT = 6, HALF_SEPARATOR_HEIGHT = SEPARATOR_HEIGHT/2;

        /// <summary>
        /// The pointer position where a separator drag began, or -1 for both when no drag is
        /// active. MouseMove moves the separator only while these are non-negative.
        /// </summary>
        private Int32 _md_x, _md_y;
        /// <summary>
        /// Layout values set by updateAvailableHeight. _startY is the top of the pane area, below
        /// the header. _endY is its bottom, above the ToolbarPanel. _availableHeight is the height
        /// between them, and _Width is the client width, set once at construction.
        /// </summary>
        private Int32 _startX, _startY, _endX, _endY, _availableHeight, _availableWidth, _Height, _Width;
        /// <summary>
        /// Navigation history of packed book/chapter/verse values, oldest first, capped at 50
        /// entries. _curPtr indexes the entry being shown and is moved by the back and forward
        /// buttons.
        /// </summary>
        private Int32[] _fbBCV;
        private Int32 _curPtr;

        /// <summary>
        /// _isKeyPressed and _keyPressedTime debounce key-downs. _isCommentLink is true while the
        /// commentary follows pane 0 and false after a commentary link has moved pane 0.
        /// </summary>
        private Boolean _isKeyPressed, _isCommentLink;
        private Int64 _keyPressedTime;
        /// <summary>
        /// The arrow key being held, which raiseKeyEventToAll passes to the panes. It is 0 when
        /// none is held, and then that method sends nothing.
        /// </summary>
        private Keys _currentKey;

        /// <summary>
        /// The packed position pane 0 had before a commentary, dictionary or calendar link moved
        /// it, or -1 when there is none. cw_BibleBackEvent returns there.
        /// </summary>
        private Int32 _prevBCVlink;

        private CoverForm _cf;

        private Boolean _key4upper;//key for recongized which window is taking the control of up,down,left,right key.
        /// <summary>
        /// Set once Enter (or key code 134) has switched which pane takes the arrow keys, and
        /// cleared on key-up, so holding the key switches only once.
        /// </summary>
        private Boolean _is4Key;

        private System.Windows.Forms.MenuItem mnuSetup;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuView;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBarButton tbbShowHide;
        private System.Windows.Forms.ToolBarButton tbbToOld;
        private System.Windows.Forms.ToolBarButton tbbToNew;
        private System.Windows.Forms.ToolBarButton tbbQuickSave;
        private System.Windows.Forms.ToolBarButton tbbPrevHist;
        private System.Windows.Forms.ToolBarButton tbbNextHist;
        private System.Windows.Forms.ToolBar tbFreqUse;
        private System.Windows.Forms.MenuItem mnuTodayVerse;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuRegistration;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem mnuPreferences;
        private System.Windows.Forms.MenuItem mnuExtra;
        private System.Windows.Forms.MenuItem mnuTM;
        private System.Windows.Forms.MenuItem mnuNM;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuViewDirection;
        private System.Windows.Forms.MenuItem mnuViewDual;
        private System.Windows.Forms.MenuItem mnuViewSearch;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuViewPC;
        private System.Windows.Forms.MenuItem mnuViewNC;
        private System.Windows.Forms.MenuItem mnuFullScreen;
        private System.Windows.Forms.ContextMenu popupMenu;
        private System.Windows.Forms.MenuItem mnuNormal;
        private System.Windows.Forms.MenuItem mnuScrollbar;
        private System.Windows.Forms.MenuItem mnuViewSync;
        private System.Windows.Forms.MenuItem mnuBibleStudy;
        private System.Windows.Forms.MenuItem mnuGospelTool;
        private System.Windows.Forms.MenuItem mnuFullPrimary;
        private System.Windows.Forms.MenuItem mnuFullSecondary;
        private System.Windows.Forms.MenuItem mnuDualScreen;
        private System.Windows.Forms.MenuItem mnuDULoad;
        private System.Windows.Forms.MainMenu mainMenu1;

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public int ratio = 20;
        /// <summary>
        /// True when pane 1 is meant to show the commentary instead of a second Bible.
        /// createWindows clears it when no commentary is set and sets it for the commentary-only
        /// layout. ToolbarPanel id 4 flips it.
        /// </summary>
        public bool bshowcomm = false;
		public BibleOne()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();

            // Starts the cover screen before the slow loading below, so it can be seen meanwhile.
            // As a background thread it does not keep the process running on its own.
            Thread th = new Thread(new ThreadStart(run));
            th.IsBackground = true;
            th.Start();

			// Pane 0 takes the arrow keys first, and no key toggle is in progress.
			_key4upper=true;
            _is4Key = false;

            tbFreqUse.ImageList = imageList1;
            // Icon size follows the form height. For example, a form 300 pixels high with ratio 20
            // gives icons 15 by 15 pixels.
            imageList1.ImageSize = new Size(this.Height/ratio, this.Height/ratio);

			// The client area: on this host the form's Width also holds its borders.
			_Width=this.ClientSize.Width;
			_Height=this.Height;
			
			//updating the DB file list if a new DB is imported
			updateDBList();

			//initializing the user controls
			initControls();

			//loading configuration file
            _sif2 = new SettingInfo();
			
			//loading the Registration dialog and setting data
            _regDialog = new RegDialog();
            // The registration list filled here is what createWindows and the version switches
            // search to turn a database name into a file path.
            _regDialog.setData(_sif2);

			//creating the preference dialog
            _prefDialog = new PrefDialog(this, _regDialog.RegCollection);

			// The header must exist before updateAvailableHeight and updateStatus run, because
			// they read its height and set its fonts.
			_hdp = new HeaderPanel(this);
			_hdp.BCVBookEvent+= new HeaderPanel.BCVBookDelegate(hdp_BCVBookEvent);				
			_hdp.BCVGoEvent+= new HeaderPanel.BCVGoDelegate(hdp_BCVGoEvent);				
            _hdp.SyncEvent += new HeaderPanel.SyncDelegate(hdp_SyncEvent);
			this.Controls.Add(this._hdp);

			// The panel's first argument is worked out from the form's height and width. Its own
			// Height is later subtracted from the pane area while IsToolsBar is on.
			_tbp = new ToolbarPanel(this.ClientSize.Height+52*this.Width/240, this.ClientSize.Width, ratio);
            _tbp.BackColor = Color.Blue;
			_tbp.PressControlEvent += new ToolbarPanel.PressControlDelegate(tbp_PressControlEvent);
            this.Controls.Add(this._tbp);            
			
			// New placeholders replace the ones initControls made. The panes keep the earlier
			// instances until updateW puts another panel in.
			_bareWindow = new EmptyWindow[NO_OF_WINDOWS];
			
			_bible = new Bible[NO_OF_WINDOWS];

            for (int i = 0; i < NO_OF_WINDOWS; i++)
            {
                _bareWindow[i] = new EmptyWindow(this);
            }
			
			//updating the control size
			updateAvailableHeight();

            // updateStatus applies the settings, runs createWindows to open the databases and fill
            // the panes, and computes the separator. refreshControls can then place the panes.
            updateStatus();
					
			refreshControls();

            // The history starts at pane 0's opening position.
            if (_bible[0] != null)
                addHistory(_bible[0].Book, _bible[0].Chapter, _bible[0].Verse);

            // Loading is finished, so the cover screen is closed on its own thread, which then ends.
            while (th.IsAlive && (_cover == null || !_cover.Visible)) Thread.Sleep(10);
            // Invoke runs bone_closed on the cover's own thread, which created the cover.
            if (th.IsAlive) _cover.Invoke(new MethodInvoker(_cover.bone_closed));
		}

		protected override void 
        Dispose( bool disposing )
		{
			// The base Dispose runs first; the settings object is disposed after it.
			base.Dispose( disposing );

            if (_sif2 != null)
            {
                _sif2.Dispose();
            } 
		}

		/// <summary>
		/// Builds the main menu, the icon toolbar docked at the bottom and the popup menu of
		/// full-screen layouts, then hooks the form's load, close, paint, mouse and key events.
		/// Toolbar buttons 0 to 5 use the six images in the order they are added to the image list.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BibleOne));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuSetup = new System.Windows.Forms.MenuItem();
            this.mnuRegistration = new System.Windows.Forms.MenuItem();
            this.mnuPreferences = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuTM = new System.Windows.Forms.MenuItem();
            this.mnuNM = new System.Windows.Forms.MenuItem();
            this.mnuDULoad = new System.Windows.Forms.MenuItem();
            this.mnuExtra = new System.Windows.Forms.MenuItem();
            this.mnuTodayVerse = new System.Windows.Forms.MenuItem();
            this.mnuBibleStudy = new System.Windows.Forms.MenuItem();
            this.mnuGospelTool = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuView = new System.Windows.Forms.MenuItem();
            this.mnuFullScreen = new System.Windows.Forms.MenuItem();
            this.mnuViewDirection = new System.Windows.Forms.MenuItem();
            this.mnuViewDual = new System.Windows.Forms.MenuItem();
            this.mnuScrollbar = new System.Windows.Forms.MenuItem();
            this.mnuViewSync = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuViewSearch = new System.Windows.Forms.MenuItem();
            this.mnuViewPC = new System.Windows.Forms.MenuItem();
            this.mnuViewNC = new System.Windows.Forms.MenuItem();
            this.tbFreqUse = new System.Windows.Forms.ToolBar();
            this.tbbShowHide = new System.Windows.Forms.ToolBarButton();
            this.tbbToOld = new System.Windows.Forms.ToolBarButton();
            this.tbbToNew = new System.Windows.Forms.ToolBarButton();
            this.tbbQuickSave = new System.Windows.Forms.ToolBarButton();
            this.tbbPrevHist = new System.Windows.Forms.ToolBarButton();
            this.tbbNextHist = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.popupMenu = new System.Windows.Forms.ContextMenu();
            this.mnuNormal = new System.Windows.Forms.MenuItem();
            this.mnuFullPrimary = new System.Windows.Forms.MenuItem();
            this.mnuFullSecondary = new System.Windows.Forms.MenuItem();
            this.mnuDualScreen = new System.Windows.Forms.MenuItem();
            base.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuSetup);
            this.mainMenu1.MenuItems.Add(this.mnuView);
            // 
            // mnuSetup
            // 
            this.mnuSetup.MenuItems.Add(this.mnuRegistration);
            this.mnuSetup.MenuItems.Add(this.mnuPreferences);
            this.mnuSetup.MenuItems.Add(this.menuItem2);
            this.mnuSetup.MenuItems.Add(this.mnuTM);
            this.mnuSetup.MenuItems.Add(this.mnuNM);
            this.mnuSetup.MenuItems.Add(this.mnuDULoad);
            this.mnuSetup.MenuItems.Add(this.mnuExtra);
            this.mnuSetup.MenuItems.Add(this.menuItem1);
            this.mnuSetup.MenuItems.Add(this.mnuHelp);
            this.mnuSetup.MenuItems.Add(this.mnuAbout);
            this.mnuSetup.MenuItems.Add(this.mnuExit);
            this.mnuSetup.Text = "Setup";
            this.mnuSetup.Click += new System.EventHandler(this.mnuSetup_Click);
            // 
            // mnuRegistration
            // 
            this.mnuRegistration.Text = "Registration";
            this.mnuRegistration.Click += new System.EventHandler(this.mnuRegistration_Click);
            // 
            // mnuPreferences
            // 
            this.mnuPreferences.Text = "Preferences";
            this.mnuPreferences.Click += new System.EventHandler(this.mnuPreferences_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // mnuTM
            // 
            this.mnuTM.Text = "Topic Manager";
            this.mnuTM.Click += new System.EventHandler(this.mnuTM_Click);
            // 
            // mnuNM
            // 
            this.mnuNM.Text = "Notes Manager";
            this.mnuNM.Click += new System.EventHandler(this.mnuNM_Click);
            // 
            // mnuDULoad
            // 
            this.mnuDULoad.Text = "UpLoad";
            this.mnuDULoad.Click += new System.EventHandler(this.mnuDULoad_Click);
            // 
            // mnuExtra
            // 
            this.mnuExtra.MenuItems.Add(this.mnuTodayVerse);
            this.mnuExtra.MenuItems.Add(this.mnuBibleStudy);
            this.mnuExtra.MenuItems.Add(this.mnuGospelTool);
            this.mnuExtra.Text = "Extra";
            // 
            // mnuTodayVerse
            // 
            this.mnuTodayVerse.Text = "Today\'s Verse";
            this.mnuTodayVerse.Click += new System.EventHandler(this.mnuTodayVerse_Click);
            // 
            // mnuBibleStudy
            // 
            this.mnuBibleStudy.Text = "Bible Study";
            this.mnuBibleStudy.Click += new System.EventHandler(this.mnuBibleStudy_Click);
            // 
            // mnuGospelTool
            // 
            this.mnuGospelTool.Text = "Gospel Tool";
            this.mnuGospelTool.Click += new System.EventHandler(this.mnuGospelTool_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // mnuHelp
            // 
            this.mnuHelp.Text = "Help";
            this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Text = "About";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuView
            // 
            this.mnuView.MenuItems.Add(this.mnuFullScreen);
            this.mnuView.MenuItems.Add(this.mnuViewDirection);
            this.mnuView.MenuItems.Add(this.mnuViewDual);
            this.mnuView.MenuItems.Add(this.mnuScrollbar);
            this.mnuView.MenuItems.Add(this.mnuViewSync);
            this.mnuView.MenuItems.Add(this.menuItem3);
            this.mnuView.MenuItems.Add(this.mnuViewSearch);
            this.mnuView.MenuItems.Add(this.mnuViewPC);
            this.mnuView.MenuItems.Add(this.mnuViewNC);
            this.mnuView.Text = "View";
            // 
            // mnuFullScreen
            // 
            this.mnuFullScreen.Text = "Full Screen";
            this.mnuFullScreen.Click += new System.EventHandler(this.mnuFullScreen_Click);
            // 
            // mnuViewDirection
            // 
            this.mnuViewDirection.Text = "Dual Direction";
            this.mnuViewDirection.Click += new System.EventHandler(this.mnuViewDirection_Click);
            // 
            // mnuViewDual
            // 
            this.mnuViewDual.Text = "Dual Screens";
            this.mnuViewDual.Click += new System.EventHandler(this.mnuViewDual_Click);
            // 
            // mnuScrollbar
            // 
            this.mnuScrollbar.Text = "Enable Scrollbar";
            this.mnuScrollbar.Click += new System.EventHandler(this.mnuScrollbar_Click);
            // 
            // mnuViewSync
            // 
            this.mnuViewSync.Checked = true;
            this.mnuViewSync.Text = "Sync";
            this.mnuViewSync.Click += new System.EventHandler(this.mnuViewSync_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // mnuViewSearch
            // 
            this.mnuViewSearch.Text = "Search";
            this.mnuViewSearch.Click += new System.EventHandler(this.mnuViewSearch_Click);
            // 
            // mnuViewPC
            // 
            this.mnuViewPC.Text = "Previous Chapter";
            this.mnuViewPC.Click += new System.EventHandler(this.mnuViewPC_Click);
            // 
            // mnuViewNC
            // 
            this.mnuViewNC.Text = "Next Chapter";
            this.mnuViewNC.Click += new System.EventHandler(this.mnuViewNC_Click);
            // 
            // tbFreqUse
            // 
            this.tbFreqUse.Buttons.Add(this.tbbShowHide);
            this.tbFreqUse.Buttons.Add(this.tbbToOld);
            this.tbFreqUse.Buttons.Add(this.tbbToNew);
            this.tbFreqUse.Buttons.Add(this.tbbQuickSave);
            this.tbFreqUse.Buttons.Add(this.tbbPrevHist);
            this.tbFreqUse.Buttons.Add(this.tbbNextHist);
            this.tbFreqUse.ImageList = this.imageList1;
            this.tbFreqUse.Name = "tbFreqUse";
            this.tbFreqUse.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbFreqUse.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbFreqUse_ButtonClick);
            // 
            // tbbShowHide
            // 
            this.tbbShowHide.ImageIndex = 0;
            // 
            // tbbToOld
            // 
            this.tbbToOld.ImageIndex = 1;
            // 
            // tbbToNew
            // 
            this.tbbToNew.ImageIndex = 2;
            // 
            // tbbQuickSave
            // 
            this.tbbQuickSave.ImageIndex = 3;
            // 
            // tbbPrevHist
            // 
            this.tbbPrevHist.ImageIndex = 4;
            // 
            // tbbNextHist
            // 
            this.tbbNextHist.ImageIndex = 5;
            // 
            // imageList1
            // 
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((Image)(resources.GetObject("resource2"))));
            this.imageList1.Images.Add(((Image)(resources.GetObject("resource3"))));
            this.imageList1.Images.Add(((Image)(resources.GetObject("resource4"))));
            this.imageList1.Images.Add(((Image)(resources.GetObject("resource5"))));
            // 
            // popupMenu
            // 
            this.popupMenu.MenuItems.Add(this.mnuNormal);
            this.popupMenu.MenuItems.Add(this.mnuFullPrimary);
            this.popupMenu.MenuItems.Add(this.mnuFullSecondary);
            this.popupMenu.MenuItems.Add(this.mnuDualScreen);
            // 
            // mnuNormal
            // 
            this.mnuNormal.Text = "Normal Screen";
            this.mnuNormal.Click += new System.EventHandler(this.mnuNormal_Click);
            // 
            // mnuFullPrimary
            // 
            this.mnuFullPrimary.Text = "Primary only";
            this.mnuFullPrimary.Click += new System.EventHandler(this.mnuFullPrimary_Click);
            // 
            // mnuFullSecondary
            // 
            this.mnuFullSecondary.Text = "Secondary only";
            this.mnuFullSecondary.Click += new System.EventHandler(this.mnuFullSecondary_Click);
            // 
            // mnuDualScreen
            // 
            this.mnuDualScreen.Text = "Dual Screen";
            this.mnuDualScreen.Click += new System.EventHandler(this.mnuDualScreen_Click);
            // 
            // BibleOne
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ContextMenu = this.popupMenu;
            this.Controls.Add(this.tbFreqUse);
            this.Menu = this.mainMenu1;
            this.Name = "BibleOne";
            this.Text = "FENNORIX Bible360";
            this.Load += new System.EventHandler(this.BibleOne_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BibleOne_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BibleOne_Paint);
            this.Closed += new System.EventHandler(this.BibleOne_Closed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BibleOne_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BibleOne_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.BibleOne_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BibleOne_KeyUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BibleOne_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BibleOne_KeyDown);
            base.ResumeLayout(false);
        }


        #endregion

        /// <summary>
        /// Brings the open databases and panels in line with the settings. For each resource whose
        /// setting is not "N/A", the first registered DBItem with that name supplies the file. An
        /// unchanged name keeps the open object, and a changed one closes it before opening the new
        /// file. "N/A" closes the object and disposes its panel. Along the way it sets the
        /// ToolbarPanel enable flags for each resource.
        /// </summary>
        private void createWindows()
        {
            // The wait cursor stays until the end of the method.
            Cursor.Current = Cursors.WaitCursor;

			//creating two bible reading windows.
			if(!_sif2.BibleValue1.Equals("N/A")) 
			{		
				///if the current window1 is empty, or the current name does not match the request , or it is not normal bible , then 
				if (_bible[0]==null || (_bible[0]!=null&&!_bible[0].BibleName.Equals(_sif2.BibleValue1)) ||
					(_bible[0]==null || _bible[0]!= null && !_bible[0].tagtype.Equals(_sif2.CommentType))) 
				{					
					// Pane 0 is reopened when it has no Bible, a different name, or a tag type
					// other than CommentType. The old file is closed before the new one is opened.
					if (_bible[0]!=null)
					{
						_bible[0].closeFile();
						_bible[0]=null;
					}
					string fullPath="";
					// The first registered item with the same name wins. If none matches, fullPath
					// stays empty and no Bible is opened, but the window is still made.
					foreach(DBItem item in _regDialog.RegCollection)
					{
						if (item.DBName.Equals(_sif2.BibleValue1))
						{
							fullPath=item.FullPath;
							break;
						}
					}

					//if there is no window, create new bible window
					if (_bibleWindow[0] == null)
					{
                        // The window is built once and reused across reloads, so its handlers are
                        // attached only here and not again on later reloads.
                        _bibleWindow[0] = new BibleWindow(this, 0);
						_bibleWindow[0].BCVLoadedEvent+=new BibleWindow.BCVLoadedDelegate(bw_BCVLoadedEvent);
						_bibleWindow[0].NoteEvent +=new BibleWindow.NoteDelegate(bw_NoteEvent);
						_bibleWindow[0].SelectBibleEvent+=new BibleWindow.SelectBibleDelegate(bw_SelectBibleEvent);
						_bibleWindow[0].ActivatedEvent+=new BibleWindow.ActivatedDelegate(bw_ActivatedEvent);
						_bibleWindow[0].BMUpdateEvent+=new BibleWindow.BMUpdateDelegate(bw_BMUpdateEvent);
						_bibleWindow[0].HLUpdateEvent+=new BibleWindow.HLUpdateDelegate(bw_HLUpdateEvent);
						_bibleWindow[0].DictSearchEvent +=new BibleWindow.DictSearchDelegate(bw_DictSearchEvent);
					}
					// The settings dispose the fonts and brushes they replace, so the pane takes
					// the new ones before it draws again.
					_bibleWindow[0].updateUISetting(false, false);
					
					//if the path length >0 ,then create the new bible and request the new bible to display.
					if (fullPath.Length>0)
					{
						// The Bible opens at the saved packed position BCV1. The header's book
						// list and the window's data are refreshed from it before the window
						// enters pane 0.
						_bible[0] = new Bible(_sif2.CommentType, 0,fullPath, false, _sif2.BCV1); 		
						_hdp.updateBookList(0, _bible[0]._shortBookName);	
						_bibleWindow[0].B1=_bible[0];
						_bibleWindow[0].loadData();
						_bibleWindow[0].setUILanguage();	
						updateW(0, _bibleWindow[0] );
					}

					//load current version dictionary and name.
					_bibleWindow[0].retrieveAvaliableBible(_prefDialog.RegisteredDB);
				} 
				else if (_bibleWindow[0]!=null)
				{//or else , just request the update properties
					// With the same Bible, only the display settings and the list of available
					// versions are refreshed.
					_bibleWindow[0].updateUISetting(false, false);
					_bibleWindow[0].retrieveAvaliableBible(_prefDialog.RegisteredDB);
				}
				
				// Bookmarks and the logo button act on pane 0's Bible.
				_tbp.BMEnable=true;
				_tbp.LogoEnable=true;
			} 
			else 
			{
				// if value is 'N/A' then destory the window and bible.
				if (_bible[0]!=null) 
				{
					// "N/A" in pane 0 frees the Bible and its window and puts the placeholder in.
					// Through updateW this also disables the menus and history buttons.
					_bible[0].closeFile();
					_bible[0]=null;
				}
				if (_bibleWindow[0]!=null) 
				{
					_bibleWindow[0].Dispose();
					_bibleWindow[0]=null;
				}

				//update the Bible panel settings. 
				updateW(0, _bareWindow[0]);
				_hdp.updateBookList(0, null);
				_tbp.BMEnable=false;
				_tbp.LogoEnable=false;
			}
            // Without a commentary setting pane 1 cannot be in commentary mode, so its Bible
            // setting is handled below.
            if (_sif2 == null || _sif2.CommentValue == null || _sif2.CommentValue.Equals("N/A"))
                bshowcomm = false;
            // While pane 1 shows the commentary, its Bible setting is not applied here.
            if (!bshowcomm)
            {
			    if (_sif2.BibleValue2!="N/A")
                {
				    // Pane 1 reopens under the same tests as pane 0, and also whenever no
				    // commentary is configured.
				    if (_bible[1]==null || (_bible[1]!=null&&!_bible[1].BibleName.Equals(_sif2.BibleValue2)) ||
					    _bible[1]!=null&&!_bible[1].tagtype.Equals(_sif2.CommentType) || _sif2.CommentValue.Equals("N/A")) 
				    {
					    if (_bible[1]!=null)
					    {
						    _bible[1].closeFile();
						    _bible[1]=null;
					    }
					    string fullPath="";
					    foreach(DBItem item in _regDialog.RegCollection)
					    {
						    if (item.DBName.Equals(_sif2.BibleValue2))
						    {
							    fullPath=item.FullPath;
							    break;
						    }
					    }

					    if (_bibleWindow[1]==null)
					    {
                            _bibleWindow[1] = new BibleWindow(this, 1);
						    _bibleWindow[1].BCVLoadedEvent+=new BibleWindow.BCVLoadedDelegate(bw_BCVLoadedEvent);
						    _bibleWindow[1].NoteEvent +=new BibleWindow.NoteDelegate(bw_NoteEvent);
						    _bibleWindow[1].SelectBibleEvent+=new BibleWindow.SelectBibleDelegate(bw_SelectBibleEvent);
						    _bibleWindow[1].ActivatedEvent+=new BibleWindow.ActivatedDelegate(bw_ActivatedEvent);
						    _bibleWindow[1].BMUpdateEvent+=new BibleWindow.BMUpdateDelegate(bw_BMUpdateEvent);
						    _bibleWindow[1].HLUpdateEvent+=new BibleWindow.HLUpdateDelegate(bw_HLUpdateEvent);
						    _bibleWindow[1].DictSearchEvent +=new BibleWindow.DictSearchDelegate(bw_DictSearchEvent);
					    }
					    // The settings dispose the fonts and brushes they replace, so the pane takes
					    // the new ones before it draws again.
					    _bibleWindow[1].updateUISetting(false, false);

					    if (fullPath.Length>0)
					    {
						    // Pane 1's Bible opens at the saved packed position BCV2.
						    _bible[1] = new Bible(_sif2.CommentType, 1, fullPath, false, _sif2.BCV2); 
						    _hdp.updateBookList(1, _bible[1]._shortBookName);
						    _bibleWindow[1].B1=_bible[1];
						    _bibleWindow[1].loadData();			
						    _bibleWindow[1].setUILanguage();	
						    updateW(1, _bibleWindow[1] );
					    }
					    _bibleWindow[1].retrieveAvaliableBible(_prefDialog.RegisteredDB);
				    } 
				    else if (_bibleWindow[1]!=null)
				    {
					    _bibleWindow[1].updateUISetting(false, false);
					    _bibleWindow[1].retrieveAvaliableBible(_prefDialog.RegisteredDB);
				    }
			    } 
			    else 
			    {
				    // "N/A" in pane 1 frees its Bible and window and shows the placeholder. The
				    // menus stay as they are, because only pane 0 controls them.
				    if (_bible[1]!=null) 
				    {
					    _bible[1].closeFile();
					    _bible[1]=null;
				    }
				    if (_bibleWindow[1]!=null) 
				    {
					    _bibleWindow[1].Dispose();
					    _bibleWindow[1]=null;
				    }
				    updateW(1, _bareWindow[1]);
				    _hdp.updateBookList(1, null);
			    }
            }
			
			// The Go-to button needs at least one open Bible.
			if (_bible[0]==null && _bible[1]==null) 
			{
				_tbp.GoToEnable=false;
			} 
			else 
			{
				_tbp.GoToEnable=true;
			}

		//create bible for main or sub screen while setting radio control to comment only mode.
            if (_sif2.BibleValue2.Equals("N/A") && !_sif2.CommentValue.Equals("N/A"))
            {
                //create the bible window for the sub window
                if (_bibleWindow[1] == null)
                {
                    // Commentary-only layout: pane 1 gets a Bible window without a Bible, so its
                    // version selector can still offer the registered Bibles. bshowcomm then keeps
                    // the commentary in pane 1.
                    _bibleWindow[1] = new BibleWindow(this, 1);
				    _bibleWindow[1].updateUISetting(false, false);
				    _bibleWindow[1].BCVLoadedEvent+=new BibleWindow.BCVLoadedDelegate(bw_BCVLoadedEvent);
				    _bibleWindow[1].NoteEvent +=new BibleWindow.NoteDelegate(bw_NoteEvent);
				    _bibleWindow[1].SelectBibleEvent+=new BibleWindow.SelectBibleDelegate(bw_SelectBibleEvent);
				    _bibleWindow[1].ActivatedEvent+=new BibleWindow.ActivatedDelegate(bw_ActivatedEvent);
				    _bibleWindow[1].BMUpdateEvent+=new BibleWindow.BMUpdateDelegate(bw_BMUpdateEvent);
				    _bibleWindow[1].HLUpdateEvent+=new BibleWindow.HLUpdateDelegate(bw_HLUpdateEvent);
				    _bibleWindow[1].DictSearchEvent +=new BibleWindow.DictSearchDelegate(bw_DictSearchEvent);
                }
                _bibleWindow[1].retrieveAvaliableBible(_prefDialog.RegisteredDB);
                bshowcomm = true;
            }

            // The Greek font check runs only while haveShowMes is false.
            if(!_sif2.haveShowMes)
                _sif2.ExistGreekFont();

			//creating comment window and data
			if (!_sif2.CommentValue.Equals("N/A"))
			{
				// A commentary with the same name stays open. Otherwise the old file is closed and
				// a new commentary and window are built.
				if (!(_comment!=null&&_comment.CommentName.Equals(_sif2.CommentValue))) 
				{
					if (_comment!=null)
					{
						_comment.closeFile();
						_comment=null;
					}
					string fullPath="";
					foreach(DBItem item in _regDialog.RegCollection)
					{
						if (item.DBName.Equals(_sif2.CommentValue))
						{
							fullPath=item.FullPath;
							break;
						}
					}
					

					if (fullPath.Length>0)
					{
						_comment = new Comment(fullPath,false);
						// The new window takes pane 1's current size. It goes into pane 1 only in
						// commentary mode, and otherwise waits for ToolbarPanel id 4.
						_commentWindow = new CommentWindow(this, _sif2, _comment);
                        _commentWindow.Width = _window[1].Width;
                        _commentWindow.Height = _window[1].Height;
						_commentWindow.BibleEvent +=new CommentWindow.BibleDelegate(cw_BibleEvent);
						_commentWindow.BibleBackEvent +=new CommentWindow.BibleBackDelegate(cw_BibleBackEvent);
						_commentWindow.updateUISetting(false, false);
						_commentWindow.SelectCommentEvent +=new CommentWindow.SelectCommentDelegate(_commentWindow_SelectCommentEvent);
						this.Load+=new EventHandler(BibleOne_Load);
						_commentWindow.DictSearchEvent +=new CommentWindow.DictSearchDelegate(cw_DictSearchEvent);
						_commentWindow.retrieveAvaliableComment(_prefDialog.RegisteredDB);
                        if (bshowcomm)
                        {
						    updateW(1, _commentWindow );
                            _commentWindow.setUILanguage();
                        }
					}
				} 
				else if (_commentWindow!=null)
				{
					_commentWindow.updateUISetting(false, false);
					// With no Bible in pane 0 (N/A) the commentary keeps its passage.
					if (_bible[0]!=null)
					{
						// Commentary verses are 1-based and the Bible's are 0-based, hence +1. A
						// negative Verse asks pane 0's window for its next verse instead.
						int verse = _bible[0].Verse+1;
						if (_bible[0].Verse<0 && _bibleWindow[0]!=null)
						{
							verse=_bibleWindow[0].getNextVerse();
						}
						// Book and chapter also go from 0-based to 1-based. For example, Book 0,
						// Chapter 2, Verse 4 loads 1, 3, 5.
						_commentWindow.loadComment(_bible[0].Book+1, _bible[0].Chapter+1, verse,true, _sif2.CommentType);
					}
                    if (bshowcomm)
                    {
					    updateW(1, _commentWindow );
                        _commentWindow.setUILanguage();
                    }
				}	
				_tbp.CommentEnable=true;
			}
			else
			{
				if (_comment!=null) 
				{
					_comment.closeFile();
					_comment=null;
				}
				if (_commentWindow!=null) 
				{
					_commentWindow.Dispose();
					_commentWindow=null;
				}
				_tbp.CommentEnable=false;
			}

			//creating dictionary and data
			if (!_sif2.DictValue.Equals("N/A"))
			{
				// A dictionary whose Title equals the setting stays open. Otherwise the old one is
				// closed and a new dictionary and window are built.
				if (!(_dict!=null&&_dict.Title.Equals(_sif2.DictValue))) 
				{
					if (_dict!=null)
					{
						_dict.closeFile();
						_dict=null;
					}
					string fullPath="";
					foreach(DBItem item in _regDialog.RegCollection)
					{
						if (item.DBName.Equals(_sif2.DictValue))
						{
							fullPath=item.FullPath;
							break;
						}
					}
					
					if (fullPath.Length>0)
					{
						_dict = new Dict(fullPath,false);
						_dictWindow = new DictWindow(this,_dict);
						_dictWindow.BibleEvent +=new DictWindow.BibleDelegate(dw_BibleEvent);
						_dictWindow.SelectDictEvent +=new DictWindow.SelectDictDelegate(_dictWindow_SelectDictEvent);
						_dictWindow.retrieveAvaliableDict(_prefDialog.RegisteredDB);
						_dictWindow.updateUISetting(false, false);
						// The dictionary takes pane 1 only when pane 1 holds this placeholder
						// instance.
						if (_window[1] == _bareWindow[1])
						{	
							updateW(1, _dictWindow );
							_dictWindow.updateUI();
						}
					}
				} 
				else if (_dictWindow!=null)
				{
					_dictWindow.updateUISetting(false, false);
				}
				_tbp.DictEnable=true;
			}
			else
			{
				if (_dict!=null) 
				{
					_dict.closeFile();
					_dict=null;
				}
				if (_dictWindow!=null) 
				{
					_dictWindow.Dispose();
					_dictWindow=null;
				}
				_tbp.DictEnable=false;
			}

			//creating intro and data
			_introPath="";
			// For the image/text kinds only the file path and saved list index are kept here;
			// ImageTextWindow opens the file when its ToolbarPanel button is pressed. The button
			// is enabled whenever a name is set, even if the name is unregistered and the path
			// stays empty.
			if (!_sif2.IntroValue.Equals("N/A"))
			{
				string fullPath="";
				foreach(DBItem item in _regDialog.RegCollection)
				{
					if (item.DBName.Equals(_sif2.IntroValue))
					{
						fullPath=item.FullPath;
						break;
					}
				}

				if (fullPath.Length>0)
				{	
					_introPath=fullPath;
					_introIdx=_sif2.IntroIdx;
				}
				_tbp.IntroEnable=true;                   
			}
			else
			{
                _tbp.IntroEnable = false;
			}

			//creating person and data
			_personPath="";
			// Same pattern as the introduction: only the person file path and its saved index are
			// kept.
			if (!_sif2.PersonValue.Equals("N/A"))
			{
				string fullPath="";
				foreach(DBItem item in _regDialog.RegCollection)
				{
					if (item.DBName.Equals(_sif2.PersonValue))
					{
						fullPath=item.FullPath;
						break;
					}
				}

				if (fullPath.Length>0)
				{				
					_personPath=fullPath;
					_personIdx=_sif2.PersonIdx;
				}
				_tbp.PersonEnable=true;                   
			}
			else
			{
                _tbp.PersonEnable = false;
			}

			//creating articles and data
			_articlesPath="";
			// Same pattern: the articles path and saved index.
			if (!_sif2.ArticlesValue.Equals("N/A"))
			{
				string fullPath="";
				foreach(DBItem item in _regDialog.RegCollection)
				{
					if (item.DBName.Equals(_sif2.ArticlesValue))
					{
						fullPath=item.FullPath;
						break;
					}
				}

				if (fullPath.Length>0)
				{					
					_articlesPath=fullPath;
					_articleIdx=_sif2.ArticlesIdx;
				}
				_tbp.ArticleEnable=true;                   
			}
			else
			{
                _tbp.ArticleEnable = false;
			}

			//creating tables and data
			_tablePath="";
			// Same pattern: the tables path and saved index.
			if (!_sif2.TablesValue.Equals("N/A"))
			{
				string fullPath="";
				foreach(DBItem item in _regDialog.RegCollection)
				{
					if (item.DBName.Equals(_sif2.TablesValue))
					{
						fullPath=item.FullPath;
						break;
					}
				}

				if (fullPath.Length>0)
				{				
					_tablePath=fullPath;
					_tableIdx=_sif2.TablesIdx;
				}
				_tbp.TableEnable=true;                   
			}
			else
			{
                _tbp.TableEnable = false;
			}

			//creating map and data
			_mapPath="";
			// Same pattern: the map path and saved index.
			if (!_sif2.MapValue.Equals("N/A"))
			{
				string fullPath="";
				foreach(DBItem item in _regDialog.RegCollection)
				{
					if (item.DBName.Equals(_sif2.MapValue))
					{
						fullPath=item.FullPath;
						break;
					}
				}

				if (fullPath.Length>0)
				{				
					_mapPath=fullPath;
					_mapIdx=_sif2.MapIdx;
				}
				_tbp.MapEnable=true;                   
			}
			else
			{
                _tbp.MapEnable = false;
			}

			//creating others and data
			_othersPath="";
			// Same pattern: the path and saved index for the remaining content kind.
			if (!_sif2.OthersValue.Equals("N/A"))
			{
				string fullPath="";
				foreach(DBItem item in _regDialog.RegCollection)
				{
					if (item.DBName.Equals(_sif2.OthersValue))
					{
						fullPath=item.FullPath;
						break;
					}
				}

				if (fullPath.Length>0)
				{				
					_othersPath=fullPath;
					_othersIdx=_sif2.OthersIdx;
				}
				_tbp.MiscEnable=true;                   
			}
			else
			{
                _tbp.MiscEnable = false;
			}

			//creating calendar and data
			if (!_sif2.CalendarValue.Equals("N/A"))
			{
				// A calendar with the same FileName stays. Otherwise a new calendar and window are
				// made and, if pane 1 holds its placeholder, shown there.
				if (!(_calendar!=null&&_calendar.FileName.Equals(_sif2.CalendarValue)))
				{
					string fullPath="";
					foreach(DBItem item in _regDialog.RegCollection)
					{
						if (item.DBName.Equals(_sif2.CalendarValue))
						{
							fullPath=item.FullPath;
							break;
						}
					}

					if (fullPath.Length>0)
					{
						_calendar = new Calendar(fullPath,false);
						_calWindow = new CalendarWindow(this,_calendar);
						// Calendar links use the dictionary's handler, dw_BibleEvent, so they move
						// pane 0 the same way.
						_calWindow.BibleEvent += new CalendarWindow.BibleDelegate(dw_BibleEvent);
						_calWindow.updateUISetting(false, false);
						if (_window[1] == _bareWindow[1])
						{	
							updateW(1, _calWindow );			
							_calWindow.update();
						}
					}
				} 
				else if (_calWindow!=null)
				{
					_calWindow.updateUISetting(false, false);
				}
				_tbp.ExtraEnable=true;
			}
			else
			{
                // "N/A" drops the calendar and disposes its window.
                _calendar = null;
				if (_calWindow!=null) 
				{
					_calWindow.Dispose();
					_calWindow=null;
				}
				_tbp.ExtraEnable=false;
			}

			//request to update, if the dictionary is enabled / disabled
			if (_bibleWindow[0]!=null)
			{
				// The panes offer dictionary lookups only when a dictionary is configured.
				_bibleWindow[0].enableDict( _tbp.DictEnable);
			}
			if (_bibleWindow[1]!=null)
			{
				_bibleWindow[1].enableDict( _tbp.DictEnable);
			}
			if (_commentWindow!=null)
			{
				_commentWindow.enableDict( _tbp.DictEnable);
			}

            // A garbage collection is requested after files were closed and windows disposed.
            GC.Collect();
			Cursor.Current = Cursors.Default;
        }

        #region Init Controls
        /// <summary>
        /// Creates the per-pane arrays and puts a placeholder in each pane. It takes the initial
        /// area from the form size and starts with no drag and with the commentary following pane
        /// 0. It runs before the settings are loaded and reads none of them.
        /// </summary>
        private void initControls()
        {
            _window = new Panel[NO_OF_WINDOWS];
            _prevWindow = new Panel[NO_OF_WINDOWS];

            _prevWindowBeforeSearch = new Panel[NO_OF_WINDOWS];

            _bareWindow = new EmptyWindow[NO_OF_WINDOWS];

            _bibleWindow = new BibleWindow[NO_OF_WINDOWS];
            
            for (int i = 0; i < NO_OF_WINDOWS; i++)
            {
                _bareWindow[i] = new EmptyWindow(this);
                _window[i] = _bareWindow[i];

                this.Controls.Add(this._prevWindow[i]);
                this.Controls.Add(this._prevWindowBeforeSearch[i]);
            }

			// The initial area is the whole form. updateAvailableHeight replaces it once the
			// header and ToolbarPanel exist.
			_availableHeight=this.Height;
			_availableWidth=this._Width;
			resetMD();
			resetCommentLink();
		}
        #endregion

        /// <summary>
		/// This method change the state of full screen mode
		/// </summary>
		private void setFullScreen() 
		{
			// The menu check holds the full-screen state. It is flipped first, and the branch
			// below applies the new state.
			mnuFullScreen.Checked=!mnuFullScreen.Checked;
			if (mnuFullScreen.Checked)
			{
				// Full screen removes the icon toolbar and main menu, so updateAvailableHeight
				// below gives their space to the panes.
				this.Controls.Remove(this.tbFreqUse);
				this.Menu=null;
                dllWrapper.ShowFullScreen(this.Text);
				// The popup entry then offers the way back, using the caption at index 16.
				mnuNormal.Text=UICommon.CPF_UI[16];//"Normal Screen";
			} 
			else
			{
				this.Controls.Add(this.tbFreqUse);
				this.Menu=this.mainMenu1;
                dllWrapper.ShowScreenNormal(this.Text);
				mnuNormal.Text=UICommon.CPF_UI[17];//"Full Screen";
			}
			// Layout is rebuilt in dependency order: pane area, then separator, then panes.
			updateAvailableHeight();
			updateSeparator();
			refreshControls();
		}

		/// <summary>
		/// This method update the size of all panels according to a number of configuration
		/// </summary>
		private void refreshControls() 
		{
			// Header and ToolbarPanel are stretched to the client width. The ToolbarPanel is
			// placed at _endY, the bottom of the pane area.
			if (_sif2.IsTitleBar)
			{
				_hdp.Width=_Width;
				_hdp.Visible=true;
				_hdp.Refresh();
			}
			else
			{
				_hdp.Visible=false;
			}
			
			if (_sif2.IsToolsBar)
			{
				_tbp.Width=_Width;
				_tbp.Top=_endY;
				_tbp.Visible=true;
				_tbp.Refresh();
			}
			else
			{
				_tbp.Visible=false;
			}

			// A pane without a panel gets its placeholder, so the sizing below always has two
			// panels.
			for (int i=0;i<_window.Length;i++)
			{				
				if (_window[i]==null) 
				{
					_window[i]=_bareWindow[i];
				}
			}

			// Stacked layout: pane 0 runs from _startY to the separator, and pane 1 from below the
			// separator over the rest. For example, with _startY 20, _availableHeight 200 and
			// separator Top 117, pane 0 is 97 high, and pane 1 starts at 123 and is 200-(97+6) =
			// 97 high.
			if (_sif2.Direction==0)
			{
				//one is on the top, other is on the bottom separate by a rectangle
				_window[0].Location=new Point(0, _startY);		
				_window[0].Size=new Size(_Width, _separator.Top-_startY);
				
				int otherheight = _availableHeight-(_window[0].Height+SEPARATOR_HEIGHT);							
				if (otherheight <=0) 
				{
					// A zero height becomes 1.
					otherheight++;
				}
				_window[1].Location=new Point(0, _separator.Top+SEPARATOR_HEIGHT);								
				_window[1].Size=new Size(_Width, otherheight);
			} else {
				//winodow one is at left side, window two is at right side
				_window[0].Location=new Point(0, _startY);		
				// Side by side: pane 0 is as wide as the separator's Left, and pane 1 starts after
				// the separator. For example, with width 240 and the separator at 117, pane 0 is
				// 117 wide, and pane 1 starts at 123 and is 117 wide.
				_window[0].Size=new Size(_separator.Left,_availableHeight);
				
				// _startX is reused here as pane 1's left edge.
				_startX=_separator.Left+_separator.Width;
				int otherWidth=_Width-_startX;
				if (otherWidth<=0) 
				{
					otherWidth++;
				}
				_window[1].Location=new Point(_startX,  _startY);
				_window[1].Size=new Size(otherWidth, _availableHeight);
			}

			// A pane thinner than the separator in either direction is hidden. This is how a
			// separator pushed to an edge shows a single pane.
			if (_window[0].Width<SEPARATOR_HEIGHT || _window[0].Height<SEPARATOR_HEIGHT)
			{
				_window[0].Visible=false;
			} 
			else 
			{
				_window[0].Visible=true;
			}

			if (_window[1].Width<SEPARATOR_HEIGHT || _window[1].Height<SEPARATOR_HEIGHT)
			{
				_window[1].Visible=false;
			} 
			else 
			{
				_window[1].Visible=true;
			}

			for (int i=0;i<_window.Length;i++)
			{
				// A Bible window lays out its text again for its new size.
				if (_window[i].Equals(_bibleWindow[i]))
				{
					_bibleWindow[i].updateSize();
				}
			}

			this.Refresh();
		}

		/// <summary>
		/// This method update the separator rectangle from the current height of the screen
		/// </summary>
		private void updateSeparator() 
		{
			// Stacked layout: the separator is centred when dual and at the bottom of the pane
			// area otherwise. But if pane 0 holds a placeholder and pane 1 does not, it goes to
			// the top so pane 1 gets the whole area. For example, with _startY 20,
			// _availableHeight 200 and dual on, Y = (200-6)/2+20 = 117.
			if (_sif2.Direction==0) 
			{
				if (_sif2.IsDual)
				{
					// Pane types are compared by full type name.
					if(!_window[0].GetType().ToString().Equals("pelvovio.ui.EmptyWindow")||_window[1].GetType().ToString().Equals("pelvovio.ui.EmptyWindow"))
					{
						_separator = new Rectangle(0, (_availableHeight-SEPARATOR_HEIGHT)/2+_startY, _Width, SEPARATOR_HEIGHT);						
					} 
					else 
					{
						_separator = new Rectangle(0, _startY, _Width, SEPARATOR_HEIGHT);
					}
				} else {
					if(!_window[0].GetType().ToString().Equals("pelvovio.ui.EmptyWindow")||_window[1].GetType().ToString().Equals("pelvovio.ui.EmptyWindow"))
					{
						_separator = new Rectangle(0, _availableHeight-SEPARATOR_HEIGHT+_startY, _Width, SEPARATOR_HEIGHT);
					} 
					else 
					{
						_separator = new Rectangle(0, _startY, _Width, SEPARATOR_HEIGHT);
					}
				}
			} else {
				// Side by side: the separator is centred when dual, so width 240 gives X = 117.
				// Otherwise it sits at the right edge, X = 234.
				if (_sif2.IsDual)
				{
					_separator = new Rectangle((_Width-SEPARATOR_HEIGHT)/2, _startY, SEPARATOR_HEIGHT, _availableHeight);
				} else {
					_separator = new Rectangle(_Width-SEPARATOR_HEIGHT, _startY, SEPARATOR_HEIGHT, _availableHeight);
				}
			}
		}

		/// <summary>
		/// This method update the available height with respect to the height of toolbar
		/// </summary>
		private void updateAvailableHeight() 
		{	
			// Works out the pane area. For example, client height 268 with a 24-pixel icon
			// toolbar, a 20-pixel header and a 24-pixel ToolbarPanel gives 268-24 = 244, then
			// _startY 20, _endY 220 and _availableHeight 200.
			_availableWidth=this._Width;
			// The client area without the icon toolbar, which this host docks at its bottom (the
			// device shows it in the menu bar).
			_availableHeight=this.ClientSize.Height-(this.Controls.Contains(this.tbFreqUse)?this.tbFreqUse.Height:0);
			_startX=0;
			_startY=0;
			_endX=_Width;
            _endY = _availableHeight;
            // The header takes space at the top and moves the start of the pane area down.
            if (_sif2.IsTitleBar)
			{
                _availableHeight -= _hdp.Height;
                _startY = _hdp.Height;
			}
			// The ToolbarPanel takes space at the bottom and moves the end of the pane area up.
			if (_sif2.IsToolsBar)
			{
                _availableHeight -= _tbp.Height;
                _endY -= _tbp.Height;
			}
		}

		/// <summary>
		/// This method reset separator of the screen
		/// </summary>
		private void resetMD()
		{
			// -1 marks that no separator drag is in progress.
			_md_x=-1;
			_md_y=-1;
		}

        #region Private Mathod for window controls
        /// <summary>
		/// This method update the main Win or sub Win to be another panel
		/// </summary>
		/// <param name="winID">0 for window 1, 1 for window 2</param>
		/// <param name="panel">The panel to be new display panel</param>
		private void updateW(short winID, Panel panel) 
		{
			// Only pane 0 decides whether the menus and history buttons work. They are off while
			// it shows a placeholder.
			if (winID==0) 
			{
				if (panel.GetType().ToString().Equals("pelvovio.ui.EmptyWindow")) 
				{
					enableControls(false);
				} 
				else 
				{					
					enableControls(true);
				}
			}
                
			// The replaced panel is kept so restoreWindow can return to it. The search path keeps
			// its own copy.
			this._prevWindow[winID] = this._window[winID];
			try 
			{
				// Remove is wrapped so a failure there does not stop the swap.
				this.Controls.Remove(this._window[winID]);
			} 
			catch{}
			// The new panel is added to the form and reads the display settings again.
			this._window[winID] = panel;
			this.Controls.Add(this._window[winID]);
            ((IWindow)this._window[winID]).updateUISetting(false, true);

			// Exactly one pane is marked as taking the arrow keys: pane 0 when _key4upper is true,
			// and pane 1 otherwise.
			if (winID == 0) 
			{
				((IWindow)this._window[winID]).keySelected(_key4upper);
			} 
			else 
			{
				((IWindow)this._window[winID]).keySelected(!_key4upper);
			}
        }

        /// <summary>
        /// Works like updateW, but the replaced panel is saved in _prevWindowBeforeSearch. A note
        /// opened during a search then does not change where cancelling the search returns to, and
        /// the reverse.
        /// </summary>
        private void updateWOnSearch(short winID, Panel panel)
        {
            if (winID == 0)
            {
                if (panel.GetType().ToString().Equals("pelvovio.ui.EmptyWindow"))
                {
                    enableControls(false);
                }
                else
                {
                    enableControls(true);
                }
            }
            this._prevWindowBeforeSearch[winID] = this._window[winID];
            try
            {
                this.Controls.Remove(this._window[winID]);
            }
            catch { }
            this._window[winID] = panel;
            this.Controls.Add(this._window[winID]);
            ((IWindow)this._window[winID]).updateUISetting(false, true);

            if (winID == 0)
            {
                ((IWindow)this._window[winID]).keySelected(_key4upper);
            }
            else
            {
                ((IWindow)this._window[winID]).keySelected(!_key4upper);
            }
        }

		/// <summary>
		/// Enable the menu and toolbar of the system
		/// </summary>
		/// <param name="enable">true if enable, false disable</param>
		private void enableControls(Boolean enable) 
		{
			// Everything that acts on pane 0's Bible: the View menu, the history and
			// quick-position buttons, the topic and notes managers, Extra and upload.
			this.mnuView.Enabled=enable;
			this.tbbPrevHist.Enabled=enable;
			this.tbbNextHist.Enabled=enable;
			this.tbbQuickSave.Enabled=enable;
			this.tbbToNew.Enabled=enable;
			this.tbbToOld.Enabled=enable;
			this.mnuTM.Enabled=enable;
			this.mnuNM.Enabled=enable;
			this.mnuExtra.Enabled=enable;
            this.mnuDULoad.Enabled = enable;
		}

        
		/// <summary>
		/// This method update the header panel data to display
		/// </summary>
		/// <param name="winID">windowID, 0 for first window, 1 for second window</param>
		/// <param name="bookName">The book name</param>
		/// <param name="chapter">The chapter number</param>
		public void setBCV(short winID, String bookName, String chapter) 
		{
			// Header texts are shown only for a pane that holds a Bible window. Pane 1's texts
			// also need dual mode, so a hidden or non-Bible pane shows blanks.
			if (_hdp!=null) 
			{
				if (winID==0) 
				{
                    if (_window[winID] == null || !_window[winID].GetType().ToString().Equals("pelvovio.ui.BibleWindow"))
                    {
                        this._hdp.W1BookName = "";
                        this._hdp.W1Chapter = "";
                    } 
                    else 
                    {
					    this._hdp.W1BookName=bookName;
					    this._hdp.W1Chapter=chapter;
				    }
				} 
                else 
                {
                    if (_window[winID] == null || !_window[winID].GetType().ToString().Equals("pelvovio.ui.BibleWindow") || (!_sif2.IsDual))
                    {
                        this._hdp.W2BookName = "";
                        this._hdp.W2Chapter = "";
                    } 
                    else 
                    {
					    this._hdp.W2BookName=bookName;
					    this._hdp.W2Chapter=chapter;
				    }
                }
			}
		}
        #endregion

        private void resetCommentLink() 
		{
			// Lets the commentary follow pane 0 again and forgets the return point. Refresh
			// repaints the separator, whose colours show this state.
			_isCommentLink = true;
			_prevBCVlink = -1;
			this.Refresh();
		}
        /// <summary>
        /// This method request the comment window to load data
        /// </summary>
        /// <param name="b">The displaying book</param>
        /// <param name="c">The displaying chapter</param>
        /// <param name="v">The displaying verse</param>
        private void loadComment(int b, int c, int v)
        {
            // A negative verse means no verse is selected, so pane 0's window supplies its next
            // verse. Callers pass 1-based numbers.
            if (v < 0 && _bibleWindow[0] != null)
            {
                v = _bibleWindow[0].getNextVerse();
            }

            _commentWindow.loadComment(b, c, v, false, _sif2.CommentType);
        }
        
        /// <summary>
		/// This method raise key up and down event to both window
		/// </summary>
		private void raiseKeyEventToAll() 
		{
			// Key 0 means nothing is held, for example after a key-up.
			if(_currentKey!=0)
			{
				// Pane 0 gets the key when it is the arrow-key pane, and pane 1 when it is. An
				// image/text window in pane 1 gets the key even while pane 0 is selected.
				if (_window[0]!=null && _key4upper)
				{
					((IWindow)_window[0]).keyPressEvent(_currentKey);
				}
				if (_window[1]!=null && (!_key4upper||_window[1].GetType().ToString().Equals("pelvovio.ui.ImageTextWindow")))
				{
					((IWindow)_window[1]).keyPressEvent(_currentKey);
				}
			}
        }

        #region Public Method
        /// <summary>
		/// This method add the history of the path which is visited
		/// </summary>
		/// <param name="b">book</param>
		/// <param name="c">chapter</param>
		/// <param name="v">verse</param>
		public void addHistory(int b,int c,int v) 
		{
			// Packs the position into one int, with the book in bits 16 to 23, the chapter from
			// bit 8 and the verse in the low byte. For example, book 42, chapter 3, verse 15 gives
			// 0x2A030F.
			int bcv=(b<<16)&0xFF0000|(c<<8)|(v)&0xFF;
			if (_fbBCV==null)
			{
				_fbBCV=new int[1];
				_fbBCV[0]=bcv;
			} 
			else 
			{
				// Adding the entry already being shown does nothing, so repeated jumps to one
				// place do not fill the list.
				if (_fbBCV[_curPtr]==bcv) 
				{
					return;
				}
				// Below the cap the list is copied up to and including _curPtr and the new entry
				// is appended, so entries after _curPtr, reached by going back, are dropped. For
				// example, [A,B,C] with _curPtr 1, add D, gives [A,B,D].
				if (_curPtr < 49) 
				{
					int[] temp=new int[_curPtr+2];
					int i;
					for (i=0;i<temp.Length-1;i++) 
					{
						temp[i]=_fbBCV[i];
					}
					temp[i]=bcv;
					_fbBCV=temp;
				} 
				else 
				{
					// At the cap the oldest entry is dropped and the rest shift down, keeping 50
					// entries.
					int[] temp=new int[50];
					int i;
					for (i=0;i<temp.Length-1;i++) 
					{
						temp[i]=_fbBCV[i+1];
					}
					temp[i]=bcv;
					_fbBCV=temp;
				}
			}
			// The newest entry becomes the current one.
			_curPtr=_fbBCV.Length-1;
        }
        #endregion

        #region CommonSettings

        /// <summary>
        /// Update the UI language related with now user selected.
        /// </summary>
        private void updateUILanguage()
        {
            // Each caption comes from UICommon.CPF_UI by a fixed index, so these indexes must
            // match that table's order.
            mnuSetup.Text = UICommon.CPF_UI[0];
            mnuRegistration.Text = UICommon.CPF_UI[1];
            mnuPreferences.Text = UICommon.CPF_UI[2];
            mnuHelp.Text = UICommon.CPF_UI[3];
            mnuAbout.Text = UICommon.CPF_UI[4];
            mnuExit.Text = UICommon.CPF_UI[5];

            mnuView.Text = UICommon.CPF_UI[6];
            mnuViewDirection.Text = UICommon.CPF_UI[7];
            mnuViewDual.Text = UICommon.CPF_UI[8];
            mnuScrollbar.Text = UICommon.CPF_UI[9];
            mnuViewSearch.Text = UICommon.CPF_UI[10];

            mnuTM.Text = UICommon.CPF_UI[11];
            mnuNM.Text = UICommon.CPF_UI[12];

            this.Text = UICommon.CPF_UI[13];

            mnuViewPC.Text = UICommon.CPF_UI[14];   //"Previous Chapter";
            mnuViewNC.Text = UICommon.CPF_UI[15];   //"Next Chapter";

            // Both entries take the text at index 17. setFullScreen later switches mnuNormal
            // between 16 and 17.
            mnuNormal.Text = UICommon.CPF_UI[17];
            mnuFullScreen.Text = UICommon.CPF_UI[17];   //"Normal Screen";

            mnuExtra.Text = UICommon.CPF_UI[18];//	"Extra";
            mnuTodayVerse.Text = UICommon.CPF_UI[19];//	"Today's Verse";

            mnuViewSync.Text = UICommon.CPF_UI[23];
            mnuBibleStudy.Text = UICommon.CPF_UI[24];
            mnuGospelTool.Text = UICommon.CPF_UI[25];

            mnuFullPrimary.Text = UICommon.CPF_UI[26];
            mnuFullSecondary.Text = UICommon.CPF_UI[27];
            mnuDualScreen.Text = UICommon.CPF_UI[8];
            mnuDULoad.Text = DownUpLoad.DLB_TEXT; //"DownLoad";
            // Panels already open re-read their own texts. Panels not yet made are skipped.
            if (_bibleWindow[0] != null)
            {
                _bibleWindow[0].setUILanguage();
            }
            if (_bibleWindow[1] != null)
            {
                _bibleWindow[1].setUILanguage();
            }
            if (_dictWindow != null)
            {
                _dictWindow.updateUI();
            }
            if (_commentWindow != null)
            {
                _commentWindow.setUILanguage();
            }
            if (_imgTxtWindow != null)
            {
                _imgTxtWindow.update(0);
            }
            if (_calWindow != null)
            {
                _calWindow.update();
            }
            if (_noteWindow != null)
            {
                _noteWindow.setUILanguage();
            }
            if (_bookmarkWindow != null)
            {
                _bookmarkWindow.setUILanguage();
            }
        }
        #endregion
		
		#region Private Methods
		/// <summary>
		/// This method update the main Win and sub Win
		/// </summary>
		/// <param name="isBalance"></param>
		private void updateDual(Boolean isBalance) 
		{
			// With isBalance, the separator moves to the centre (dual) or the far edge (single).
			// false keeps a dragged position. For example, stacked and not dual with _endY 220, Y
			// becomes 214, so pane 1 is 1 pixel high and hidden.
			if (isBalance)
			{
				if (_sif2.Direction==0) 
				{
					if (_sif2.IsDual) 
					{
                        _separator.Y = _startY + (_availableHeight - SEPARATOR_HEIGHT) / 2;
					} 
					else 
					{
						_separator.Y=_endY-_separator.Height;
					}
				} 
				else 
				{
					if (_sif2.IsDual) 
					{
                        _separator.X = (_Width - SEPARATOR_HEIGHT) / 2;
					} 
					else 
					{
                        _separator.X = _Width - SEPARATOR_HEIGHT;
					}
				}
			}
			// In dual mode with both Bibles open and pane 1 showing its Bible, pane 1 takes pane
			// 0's position when Sync is on, and its header entry is shown.
			mnuViewDual.Checked=_sif2.IsDual;
			if (_sif2.IsDual)
			{
				if (_hdp!=null&&_window[1]==_bibleWindow[1]&&_bible[0]!=null&&_bible[1]!=null) 
				{
					if (_sif2.IsSync) 
					{
						_bible[1].setBCV(_bible[0].Book,_bible[0].Chapter,_bible[0].Verse,true);
					}
					_hdp.setVisible(1, true);
				}			
			} 
			else 
			{
				if (_hdp!=null) 
				{
					// In single mode pane 1's header texts are blanked.
					setBCV(1, "", "");
				}			
			}			
			refreshControls();        
		}

		/// <summary>
		/// This method animates the changing of the screen when a new control is invoked
		/// </summary>
		private void revUpdateDual() 
		{
			// Moves the separator to the top of the pane area (below a shown header) or to the
			// left edge. Pane 0 is then hidden and pane 1 fills the area. Layout is redone only
			// when the separator actually moves.
			if (_sif2.Direction==0) 
			{
				int y=0;
				if (_sif2.IsTitleBar) 
				{
					y=_hdp.Height;
				}
				if (_separator.Y!=y)
				{
					_separator.Y=y;
					refreshControls();
				}
			} else {
				if (_separator.X!=0)
				{
					_separator.X=0;
					refreshControls();
				}
			}
		}
				
		/// <summary>
		/// This method request the windows to display picture or dictionary or calendar irrespective of dual screen or not
		/// </summary>
		private void loadDict() 
		{
			// Shows the dictionary in pane 1 and gives pane 1 the whole area. Without a dictionary
			// it falls back to pane 1's Bible, synced to pane 0 when Sync is on.
			if (_dict!=null) 
			{
				updateW(1,_dictWindow);
				_dictWindow.updateUI();
				revUpdateDual();
			} 
			else if (_bibleWindow[1]!=null&&_bible[1]!=null) 
			{
				updateW(1, _bibleWindow[1]);					
                _bibleWindow[1].setUILanguage();	
                _bibleWindow[1].IsScrolling = _sif2.IsScrollBar;
				if (_sif2.IsSync&&_bibleWindow[0]!=null&&_bible[0]!=null) 
				{
					_bible[1].setBCV(_bible[0].Book, _bible[0].Chapter, _bible[0].Verse,true);
				}
			}
		}

		/// <summary>
		/// This method return the data stored in the specified location according to the file name given
		/// </summary>
		/// <param name="file">The file name to be find</param>
		/// <returns>FIle Name with path if it is found, else the original file name</returns>
        private string getDataPath(string file)
        {
            string path = file;
            string[] s = Directory.GetDirectories("/");
            for (int i = 0; i < s.Length; i++)
            {
                DirectoryInfo di = new DirectoryInfo(s[i]);
                System.IO.FileAttributes at = di.Attributes;

                if ((int)at == 272 || s[i] == "/Program Files")
                {
                    path = s[i] + "/fennorix/common";

                    try
                    {
                        if (File.Exists(path + "\\" + file))
                        {
                            path = path + "\\" + file;
                            break;
                        }
                        else
                        {
                            path = file;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return path;
        }

		/// <summary>
		/// This method restore previous screen
		/// </summary>
		private void restoreWindow(short id)
		{					
			// id 1 restores pane 0, and any other value restores pane 1 (callers pass 2). Because
			// updateW saves the panel it replaces, a second restore switches back.
			if (id==1) 
			{
				//restore window 1 if not null
				if (this._prevWindow[0]!=null)
				{
					// The saved panel is redrawn before it goes back in.
					this._prevWindow[0].Update();
					updateW(0, this._prevWindow[0]);
				}
			} 
            else 
            {
				//restore window 2 if not null
				if (this._prevWindow[1]!=null)
				{					
					this._prevWindow[1].Update();
					updateW(1, this._prevWindow[1]);
				}
			}
			// The panel put back gets the pane's place and size again.
			refreshControls();
		}

        /// <summary>
        /// This method restore previous screen
        /// </summary>
        private void restoreWindowBeforeSearch(short id)
        {
            if (id == 1)
            {
                //restore window 1 if not null
                if (this._prevWindowBeforeSearch[0] != null)
                {
                    this._prevWindowBeforeSearch[0].Update();
                    updateWOnSearch(0, this._prevWindowBeforeSearch[0]);
                }
            }
            else
            {
                //restore window 2 if not null
                if (this._prevWindowBeforeSearch[1] != null)
                {
                    this._prevWindowBeforeSearch[1].Update();
                    updateWOnSearch(1, this._prevWindowBeforeSearch[1]);
                }
            }
            refreshControls();
        }

		/// <summary>
		/// This method retrieve the path from the file list files, so that all path added by other software will update in main screen.
		/// </summary>
		private void updateDBList() 
		{	
			//flag indicate whether any file is add on the cb
			Boolean isHaveFile=false;  
			// Merges the paths in db.xml in the program folder with those in every root-folder
			// file whose name contains cbidb.xml. It then rewrites db.xml sorted and without
			// duplicates. db.xml is rewritten only when some cbidb.xml file supplied at least one
			// path.
			string currentdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			//load full path from db.xml
			System.Collections.ArrayList arrl =	new System.Collections.ArrayList();			
			arrl.Clear();
			XmlTextReader reader = null;
			try 
			{
				reader = new XmlTextReader(currentdir+ "\\db.xml");
				// Without a resolver the reader fetches no external resources.
				reader.XmlResolver = null;
				while (reader.Read()) 
				{
					// Each element named path adds its inner text. Nothing else in the file is
					// used.
					if(reader.Name == "path")
					{						
						// Paths in db.xml, like those from cbidb.xml, are kept as they are:
						// SettingInfo puts the program folder before each when it reads db.xml.
						arrl.Add(reader.ReadInnerXml());																		
					}
				}				
			} 
			catch{}
			finally
			{
				if( reader != null ) 
				{
					reader.Close();
					reader = null;
				}
			}	

			//load full path for all _db.xml file in memory card,and delete it
			DirectoryInfo d = new DirectoryInfo("\\");
			if (d != null)
			{
				System.IO.FileInfo[] files = d.GetFiles();
				for (int i=0;i<files.Length;i++)
				{
					System.IO.FileInfo current = files[i];	
					// Any file whose name contains the text is taken, including a prefixed name.
					if (current.Name.IndexOf("cbidb.xml") >=0)
					{
						try
						{
							reader = new XmlTextReader(current.FullName);
							reader.XmlResolver = null;
							while (reader.Read()) 
							{
								if(reader.Name == "path")
								{								
									isHaveFile=true;
									arrl.Add(reader.ReadInnerXml());									
								}
							}
						}
						catch{}
						finally
						{
							if( reader != null ) 
							{
								reader.Close();
								reader = null;
							}							
							// The file is deleted in finally, so it is removed even when reading
							// it fails.
							File.Delete(current.FullName);
						}
					}
				}
			}

			//sort the full path files and delete the repeated files								
			XmlTextWriter writer = null;
			try 
			{
				if (isHaveFile)
				{					
					//need to clear db.xml if there is any new file comes up in the cb
					writer = new XmlTextWriter(currentdir + "\\db2780.xml" , System.Text.Encoding.UTF8);
					writer.Indentation = 4;
					writer.Formatting = System.Xml.Formatting.Indented;
					writer.WriteStartDocument(true);
					writer.WriteStartElement( "list" );
					
					//sort and write the current arraylist to xml
					arrl.Sort();
					string current="";
					string prev="";
					for (int i=0;i<arrl.Count;i++)
					{
						Boolean isEqual=false;
						current=(string)arrl[i];
						for (int j=0;j<i;j++)
						{
							if (j!=i&&current.Equals(arrl[j]))
							{
								isEqual=true;
							    break;
							}
						}

						if (isEqual==false)
						{
							writer.WriteStartElement( "path"  );			
							writer.WriteString( current );			
							writer.WriteEndElement();
							prev=current;
						}
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
					File.Copy(currentdir + "\\db2780.xml",currentdir+"\\db.xml",true);
					File.Delete(currentdir + "\\db2780.xml");
				}				
			} catch{}
		}
		#endregion

        #region Events Methods of Controls
		/// <summary>
		/// This method update the book and chapter list cotain in header panel
		/// </summary>
		/// <param name="book">The book of item number to be changed</param>
		/// <param name="chapter">The chapter of item number to be changed</param>
		private void hdp_BCVBookEvent(short winID, int book)
		{
			if (_bible[winID]!=null)
			{
				// The chapter list follows the chosen book's chapter count in that pane's Bible.
				_hdp.updateChapterList(winID, _bible[winID].getMaxChapter(book));
			}
		}

		/// <summary>
		/// This method update the both BCV if the go button of header panel is pressed
		/// </summary>
		/// <param name="book">book number to be updated</param>
		/// <param name="chapter">chapter number to be updated</param>
		private void hdp_BCVGoEvent(short winID, int book, int chapter)
		{
			if (_bible[winID]!=null) 
			{					
				// Go jumps to verse 0 of the chosen chapter and records it in history.
				_bible[winID].setBCV(book, chapter,0,true);	
				addHistory(book, chapter,0);
			}
		}

        private void hdp_SyncEvent(bool update)
        {
            // Turning Sync on copies pane 0's position into pane 1, but only when pane 1 shows its
            // Bible and the positions differ. The View menu check follows the setting either way.
            if (update && _window[1] == _bibleWindow[1]
                && _bible[0] != null && _bible[1] != null)
            {
                int b = _bible[0].Book;
                int c = _bible[0].Chapter;
                int v = _bible[0].Verse;
                if (b != _bible[1].Book || c != _bible[1].Chapter || v != _bible[1].Verse)
                {
                    _bible[1].setBCV(b, c, v, true);
                }
            }
            this.mnuViewSync.Checked = _sif2.IsSync;
        }
        #endregion

        /// <summary>
		/// This method initialize the whole BibleOne after shown on screen
		/// </summary>
		/// <param name="sender">The form window</param>
		/// <param name="e">The event</param>
		private void BibleOne_Load(object sender, EventArgs e)
		{	
            //init the parameter of full screen
            dllWrapper.X = _Width;
            // dllWrapper keeps the size used when switching full screen. The height adds two fixed
            // amounts to the form height.
            dllWrapper.Y = this.Height + 26 + 26; 
            // On this host the icon toolbar has its own height only once the form is laid out, so
            // the panes are placed again.
            updateAvailableHeight();
            // On this host the icon toolbar only has its height once the form is laid out, so the
            // area, separator and panes are computed again in dependency order.
            updateSeparator();
            refreshControls();
		}

		/// <summary>
		/// This method save all configuration data and exit the system
		/// </summary>
		/// <param name="sender">The window of the form</param>
		/// <param name="e">The CancelEvent</param>
        private void BibleOne_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				if (_bible[0]!=null) 
				{
					// The positions are saved packed. For example, book 42, chapter 3, verse 15 is
					// saved as 0x2A030F.
					_sif2.BCV1 = (int)((_bible[0].Book<<16)&0xFFFF0000|(_bible[0].Chapter<<8)&0xFF00|(_bible[0].Verse)&0xFF);
				}
				if (_bible[1]!=null) 
				{
					_sif2.BCV2 = (int)((_bible[1].Book<<16)&0xFFFF0000|(_bible[1].Chapter<<8)&0xFF00|(_bible[1].Verse)&0xFF);
				}
				// Errors while saving are swallowed so the program can still exit.
				_sif2.storeSysConfigData();
			}
			catch(Exception)
			{				
			}
            finally
            {
                // finally closes the form and ends the application whether or not saving worked.
                Close();
                System.Windows.Forms.Application.Exit();
            }
		}

        /// <summary>
        /// This method init all windows and dispose
        /// </summary>
        /// <param name="sender">The window of the form</param>
        /// <param name="e">The Event</param>
        private void BibleOne_Closed(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception)
            {
            }
        }
		
		private void mnuAbout_Click(object sender, EventArgs e)
		{
			new AboutDialog().ShowDialog();
		}

		/// <summary>
		/// This method is listener and handle the click event in the toolbar
		/// </summary>
		/// <param name="sender">The toolbar to be clicked</param>
		/// <param name="e">The clicked button event</param>
		private void tbFreqUse_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Hiding or showing the ToolbarPanel changes the pane area. The three layout steps
			// then run in dependency order.
			if (e.Button.Equals(tbbShowHide)) 
			{
				_sif2.IsToolsBar=!_sif2.IsToolsBar;
				updateAvailableHeight();
				updateSeparator();
				refreshControls();
			} 
            else
            {
			if (e.Button.Equals(tbbToOld)) 
			{
				if (_sif2.OldBCV>=0&&_bible[0]!=null) 
				{
                    // Unpacks a saved position. For example, 0x130207 gives book 19, chapter 2,
                    // verse 7. A negative value means nothing was saved and the button does
                    // nothing.
                    int bcv=_sif2.OldBCV;
					int b=(bcv>>16)&0xFF;
					int c=(bcv>>8)&0xFF;
					int v=(bcv)&0xFF;	
					_bible[0].setBCV(b,c,v,true);
					addHistory(b,c,v);
				}
			} 
            else 
                if (e.Button.Equals(tbbToNew)) 
                {
				    if (_sif2.NewBCV>=0&&_bible[0]!=null) 
				    {
					    int bcv=_sif2.NewBCV;
					    int b=(bcv>>16)&0xFF;
					    int c=(bcv>>8)&0xFF;
					    int v=(bcv)&0xFF;	
					    _bible[0].setBCV(b,c,v,true);
					    addHistory(b,c,v);
				    }				
			    } 
                else 
                    if (e.Button.Equals(tbbQuickSave)) 
                    {
				        if (_bibleWindow[0]!=null && _bible[0]!=null) 
				        {
					        int b=_bible[0].Book;
					        int c=_bible[0].Chapter;
					        int v=_bible[0].Verse;
					        // Book indexes below 39 go to OldBCV and the rest to NewBCV, which are
					        // the targets of the two jump buttons.
					        if (b<39) 
					        {
						        _sif2.OldBCV=((b<<16)&0xFF0000|(c<<8)&0xFF00|(v)&0xFF);
					        } 
					        else 
					        {
						        _sif2.NewBCV=((b<<16)&0xFF0000|(c<<8)&0xFF00|(v)&0xFF);
					        }
				        }					
			        } 
                    else 
                        if (e.Button.Equals(tbbPrevHist)) 
                        {
				            if (_fbBCV!=null&&_bible[0]!=null) 
				            {
					            // Back moves only the pointer and adds no history, so forward can
					            // return.
					            if (_curPtr > 0) 
					            {
						            _curPtr--;						
						            int b=(_fbBCV[_curPtr]>>16)&0xFF;
						            int c=(_fbBCV[_curPtr]>>8)&0xFF;
						            int v=(_fbBCV[_curPtr])&0xFF;						
						            _bible[0].setBCV(b,c,v,true);
					            }
				            }					
			            } 
                        else 
                            if(e.Button.Equals(tbbNextHist)) 
                            {
				                if (_fbBCV!=null&&_bible[0]!=null) 
				                {
					                // Forward works while the pointer is before the last entry.
					                if (_curPtr< _fbBCV.Length-1) 
					                {
						                _curPtr++;						
						                int b=(_fbBCV[_curPtr]>>16)&0xFF;
						                int c=(_fbBCV[_curPtr]>>8)&0xFF;
						                int v=(_fbBCV[_curPtr])&0xFF;						
						                _bible[0].setBCV(b,c,v,true);
					                }
				                }					
			                }
            }
		}

		/// <summary>
		/// Exit the program
		/// </summary>
		/// <param name="sender">The menu item to be clicked</param>
		/// <param name="e">The menu item click event</param>
		private void mnuExit_Click(object sender, EventArgs e)
		{			
            try
            {
			    Close();
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// This method change the screen to full screen mode
		/// </summary>
		/// <param name="sender">The menu item to be clicked</param>
		/// <param name="e">The menu item click event</param>
		private void mnuFullScreen_Click(object sender, EventArgs e)
		{
			setFullScreen();
		}
        
        private void mnuNormal_Click(object sender, EventArgs e)
        {
            setFullScreen();
        }

		/// <summary>
		/// This method change the dual direction mode
		/// </summary>
		/// <param name="sender">The menu item to be clicked</param>
		/// <param name="e">The menu item click event</param>
		private void mnuViewDirection_Click(object sender, EventArgs e)
		{			
			// Toggles between stacked (0) and side by side (1). The separator is computed again,
			// so a dragged position is lost.
			if (_sif2.Direction==0) 
			{
				_sif2.Direction=1;
			} 
			else 
			{
				_sif2.Direction=0;
			}

			mnuViewDual.Checked=_sif2.IsDual;			
			updateSeparator();
			refreshControls();
		}

		/// <summary>
		/// This method change the dual screen mode
		/// </summary>
		/// <param name="sender">The menu item to be clicked</param>
		/// <param name="e">The menu item click event</param>
		private void mnuViewDual_Click(object sender, EventArgs e)
		{						
			// Flips dual mode and moves the separator to the centre or the edge.
			_sif2.IsDual=!_sif2.IsDual;
			updateDual(true);			
		}
		
		#region Events Methods of ToolbarPanel
        /// <summary>
        /// This method deal with the click event in toolbarpanel
        /// </summary>
        /// <param name="id">The clicked id</param>
        private void tbp_PressControlEvent(int id)
        {  
			// Handles ToolbarPanel buttons by id: 0 verse selection, 1 header, 2 bookmarks, 3 and
			// 5 to 9 image/text content, 4 commentary, 10 dictionary, 11 calendar, 12 Bible study.
			// refreshControls runs after every id.
			switch (id) 
			{
                case 1://_sif2.IsTitleBar
					// The header toggle changes the pane area, so area and separator are computed
					// again and the UI settings are stored.
					_sif2.IsTitleBar=!_sif2.IsTitleBar;					
					updateAvailableHeight();
					updateSeparator();
					_sif2.storeUIConfigData();
					break;
                case 0://selection dialog
                    if (_selectionDialog == null)
                    {
                        _selectionDialog = new SelectionDialog(this);
                    }
                   
                    if (_bible[0] != null || _bible[1] != null)
                    {
                        // Full screen is left while the dialog is open and restored afterwards.
                        Boolean fullScreen = mnuFullScreen.Checked;
                        if (fullScreen)
                        {
                            setFullScreen();
                        }
                        
                        // With Sync on only pane 0's Bible is offered, because pane 1 follows it.
                        if (!_sif2.IsSync)
                        {
                            _selectionDialog.setBible2(_bible[0], _bible[1], false);
                        }
                        else
                        {
                            _selectionDialog.setBible2(_bible[0], null, false);
                        }
                        
                        _selectionDialog.ShowDialog();
                        
                        if (!_selectionDialog.IsCancel)
                        {
                            int b = 0, b2 = 0, c = 0, c2 = 0, v = 0, v2 = 0;
                            // The selection is text such as "42 3:16": the book before the space,
                            // then a 1-based chapter and verse that are made 0-based, giving book
                            // 42, chapter 2, verse 15. Strings of 4 characters or fewer are
                            // ignored.
                            string s = _selectionDialog.getSelectedBCV1();
                            if (s.Length > 4)
                            {
                                int p = s.IndexOf(' ');
                                b = Int32.Parse(s.Substring(0, p));
                                int p1 = s.IndexOf(':');
                                c = Int32.Parse(s.Substring(p + 1, p1 - p - 1)) - 1;
                                v = Int32.Parse(s.Substring(p1 + 1)) - 1;
                                if (b != _bible[0].Book || c != _bible[0].Chapter || v != _bible[0].Verse)
                                {
                                    _bible[0].setBCV(b, c, v, true);
                                    addHistory(b, c, v);
                                }
                            }

                            // A manual choice reattaches the commentary to pane 0.
                            resetCommentLink();
                            if (!_sif2.IsSync)
                            {
                                string s2 = _selectionDialog.getSelectedBCV2();
                                if (s2.Length > 4)
                                {
                                    int p = s2.IndexOf(' ');
                                    b2 = Int32.Parse(s2.Substring(0, p));
                                    int p1 = s2.IndexOf(':');
                                    c2 = Int32.Parse(s2.Substring(p + 1, p1 - p - 1)) - 1;
                                    v2 = Int32.Parse(s2.Substring(p1 + 1)) - 1;
                                    if (b2 != _bible[1].Book || c2 != _bible[1].Chapter || v2 != _bible[1].Verse)
                                    {
                                        _bible[1].setBCV(b2, c2, v2, true);
                                    }
                                }
                            }
                            else if (_window[1] == _bibleWindow[1])
                            {
                                // With Sync on, pane 1 takes pane 0's new position when it shows
                                // its Bible.
                                _bible[1].setBCV(b, c, v, true);
                            }

                            if (fullScreen)
                            {
                                setFullScreen();
                            }

                            // If a separator at the top or left edge hid pane 0, single mode with
                            // a balanced separator brings pane 0 back at full size.
                            if (_sif2.Direction == 1)
                            {
                                if (_separator.Left == 0)
                                {
                                    _sif2.IsDual = false;
                                    updateDual(true);
                                }
                            }
                            else
                            {
                                if (_separator.Top == 0)
                                {
                                    _sif2.IsDual = false;
                                    updateDual(true);
                                }
                            }
                        }
                    }
                    break;
                case 2://_sif2.IsDual
					// Bookmark toggle, which needs pane 0's Bible. If pane 1 shows the bookmark
					// list, it goes back to the commentary, or failing that to pane 1's Bible.
					// Otherwise the list is created once and shown.
					if (_bibleWindow[0]!=null && _bible[0]!=null)
					{
						if(_window[1]!=null) 
						{						  
							if(_window[1].GetType().ToString().Equals("pelvovio.ui.BookMarkWindow"))
							{
								if(_comment!=null && _comment.CommentExist)
								{						
									updateW(1,_commentWindow);
									_commentWindow.setUILanguage();	
									_commentWindow.IsScrolling = _sif2.IsScrollBar;	
									loadComment(_bible[0].Book + 1, _bible[0].Chapter + 1, _bible[0].Verse + 1);
								} 
								else if (_bibleWindow[1]!=null&&_bible[1]!=null) 
								{									
									updateW(1,_bibleWindow[1]);
									if (_bibleWindow[0]!=null && _sif2.IsSync) 
									{
										_bible[1].setBCV(_bible[0].Book ,_bible[0].Chapter, _bible[0].Verse,true);
									}
									_bibleWindow[1].setUILanguage();	
									_bibleWindow[1].IsScrolling = _sif2.IsScrollBar; 
								}
								this.Focus();
							}
							else
							{
								if (_bookmarkWindow==null)
								{								
									_bookmarkWindow =new BookMarkWindow(this, _bible[0]);
									_bookmarkWindow.BibleEvent+=new BookMarkWindow.BibleDelegate(bmf_BibleEvent);
									_bookmarkWindow.DeleteEvent+=new BookMarkWindow.DeleteDelegate(bmf_DeleteEvent);
									_bookmarkWindow.setUILanguage();
								} 

								// The list is read again each time it is shown.
								_bookmarkWindow.BMActivated();
								this.updateW(1,_bookmarkWindow);
							}
						}							
						// Afterwards both panes are shown, balanced.
						_sif2.IsDual=true;
						updateDual(true);
					}					
					break;                
				case 3://_introPath
                case 5://_personPath
                case 6://_tablePath
                case 8://_mapPath
                case 7://_articlesPath
                case 9://_othersPath
					// Content buttons hide the header first.
					updateTitlebar();
					// Pressing the same content button again while its content is shown returns
					// pane 1 to its Bible (synced when Sync is on) or to the placeholder, and
					// turns dual on.
					if (_window[1].GetType().ToString().Equals("pelvovio.ui.ImageTextWindow") && _lastId == id)
					{
						if (_bible[1]!=null) 
						{
							if(_sif2.IsSync)
							{
								_bible[1].setBCV(_bible[0].Book, _bible[0].Chapter, _bible[0].Verse, true);
							}	
							_bibleWindow[1].IsScrolling = _sif2.IsScrollBar;
							updateW(1, _bibleWindow[1]);
							_bibleWindow[1].setUILanguage();    
							setBCV(1,_bible[1]._shortBookName[_bible[1].Book],(_bible[1].Chapter+1).ToString());
						} 
						else 
						{
							if (_bareWindow[1]==null) 
							{
								_bareWindow[1]=new EmptyWindow(this);
							}
							// The placeholder takes the image/text window's place and size before
							// the swap.
							_bareWindow[1].Location=_window[1].Location;
							_bareWindow[1].Size=_window[1].Size;
							updateW(1, _bareWindow[1] );	
						}
						if (!_sif2.IsDual)
						{
							_sif2.IsDual=true;
							updateDual(true);	
						}
					} 
					else 
					{	
						// Otherwise the id selects the content file and kind. _lastId is set even
						// when the file turns out to be missing.
						string path="";
                        _lastId = id;
                        short contentType = 0;
                        switch (id)
                        {
                            case 3:
                                path = _introPath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.INTRO;
                                break;
                            case 5:
                                path = _personPath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.PERSON;
                                break;
                            case 6:
                                path = _tablePath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.TABLES;
                                break;
                            case 8:
                                path = _mapPath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.MAP;
                                break;
                            case 7:
                                path = _articlesPath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.ARTICLES;
                                break;
                            case 9:
                                path = _othersPath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.OTHERS;
                                break;
                            default:
                                path = _introPath;
                                contentType = (short)SettingInfo.CONTENT_TYPE.INTRO;
                                break;
                        }                        
						// Nothing changes when the kind has no registered file or the file is
						// gone.
						if (path.Length>0 && File.Exists(path)) 
						{
							Cursor.Current=Cursors.WaitCursor;
							// Pane 1 is given the whole area before the content appears.
							this.revUpdateDual();				
							if (_imgTxtWindow==null)
							{
								// One image/text window serves every kind. Later kinds only point
								// it at a new file and reload the version list.
								_imgTxtWindow=new ImageTextWindow(this,path);
								_imgTxtWindow.BibleEvent +=new ImageTextWindow.BibleDelegate(itf_BibleEvent);
								_imgTxtWindow.IndexChanged+=new ImageTextWindow.IndexChangedDelegate(itf_IndexChanged);
								_imgTxtWindow.retrieveAvaliableContent(contentType, _prefDialog.RegisteredDB);
								_imgTxtWindow.SelectContentEvent +=new ImageTextWindow.SelectContentDelegate(_imgTxtWindow_SelectContentEvent);
							}
							else
							{
								_imgTxtWindow.setSrcPath(path);
								_imgTxtWindow.retrieveAvaliableContent(contentType, _prefDialog.RegisteredDB);
							}
							_imgTxtWindow.IsScrolling = _sif2.IsScrollBar;							
							if (!_window[1].Equals(_imgTxtWindow))
							{		
								// It is swapped in only when pane 1 does not already show it,
								// taking pane 1's place and size.
								_imgTxtWindow.Location=_window[1].Location;
								_imgTxtWindow.Size=_window[1].Size;
								updateW(1,_imgTxtWindow);
							}
							_imgTxtWindow.updateUISetting(false, true);
							_imgTxtWindow.update(0);
                            // Restores the list position last chosen for this kind.
                            switch (id)
                            {
                                case 3:
                                    _imgTxtWindow.LastSelectedIndex = _introIdx;
                                    break;
                                case 5:
                                    _imgTxtWindow.LastSelectedIndex = _personIdx;
                                    break;
                                case 6:
                                    _imgTxtWindow.LastSelectedIndex = _tableIdx;
                                    break;
                                case 8:
                                    _imgTxtWindow.LastSelectedIndex = _mapIdx;
                                    break;
                                case 7:
                                    _imgTxtWindow.LastSelectedIndex = _articleIdx;
                                    break;
                                case 9:
                                    _imgTxtWindow.LastSelectedIndex = _othersIdx;
                                    break;
                            }                            
							Cursor.Current=Cursors.Default;
						}
					
					}
					break;
				case 4://_sif2.CommentValue
					// Commentary toggle. The mode flag flips even when no commentary is open.
					bshowcomm = !bshowcomm;
					if (_comment!=null)
					{		
						Cursor.Current=Cursors.WaitCursor;
						setBCV(1,"","");
						if(_window[1]!=null) 
						{
							// If pane 1 shows the commentary, it goes back to pane 1's Bible
							// (synced to pane 0 when Sync is on) or to the placeholder.
							if(_window[1].GetType().ToString().Equals("pelvovio.ui.CommentWindow")) 
							{
								if (_bible[1]!=null) 
								{
									if(_sif2.IsSync)
									{
										_bible[1].setBCV(_bible[0].Book, _bible[0].Chapter, _bible[0].Verse, true);		
									}
									_bibleWindow[1].IsScrolling = _sif2.IsScrollBar;    
									updateW(1, _bibleWindow[1]);
									_bibleWindow[1].setUILanguage();    
									setBCV(1,_bible[1]._shortBookName[_bible[1].Book],(_bible[1].Chapter+1).ToString());
								} 
								else 
								{
									if (_bareWindow[1]==null) 
									{
										_bareWindow[1]=new EmptyWindow(this);
									}
									_bareWindow[1].Location=_window[1].Location;
									_bareWindow[1].Size=_window[1].Size;
									updateW(1, _bareWindow[1] );	
								}							
							} 
                            else 
                                if(_comment.CommentExist) 
                                {						
							        // Otherwise the commentary is shown when it exists, loaded at
							        // pane 0's position in 1-based numbers. Without it, pane 1's
							        // Bible is shown.
							        _commentWindow.setUILanguage();			
							        _commentWindow.IsScrolling = _sif2.IsScrollBar;	
							        loadComment(_bible[0].Book+1, _bible[0].Chapter+1, _bible[0].Verse+1);		
							        updateW(1,_commentWindow );		
						        } 
                                else 
                                    if (_bibleWindow[1]!=null&&_bible[1]!=null) 
                                    {									
							            updateW(1,_bibleWindow[1]);
							            _bibleWindow[1].setUILanguage();		
							            _bibleWindow[1].IsScrolling = _sif2.IsScrollBar;	
							            if (_sif2.IsSync) 
							            {
								            _bible[1].setBCV(_bible[0].Book ,_bible[0].Chapter, _bible[0].Verse,true);
							            }
						            }
					    } 
                        else 
                            if(_comment.CommentExist) 
                            {						
							    updateW(1,_commentWindow );			
							    _commentWindow.setUILanguage();	
							    _commentWindow.IsScrolling = _sif2.IsScrollBar;	
						    } 
                            else 
                                if (_bibleWindow[1]!=null&&_bible[1]!=null) 
                                {									
							        updateW(1,_bibleWindow[1]);
							        _bibleWindow[1].setUILanguage();	
							        _bibleWindow[1].IsScrolling = _sif2.IsScrollBar;	
							        if (_sif2.IsSync) 
							        {
								        _bible[1].setBCV(_bible[0].Book ,_bible[0].Chapter, _bible[0].Verse,true);
							        }
						        }

						// A separator at the edge that hides pane 0 is moved back to its balanced
						// place, and dual mode is then forced on.
						if (_sif2.Direction==1) 
						{
							if (_separator.Left==0)
							{
								updateDual(true);
							}
						} else {
							if (_separator.Top==0)
							{							
								updateDual(true);
							}
						}
						if (!_sif2.IsDual)
						{
							_sif2.IsDual=true;
							updateDual(true);	
						}			
						Cursor.Current=Cursors.Default;
					}		
					break;					
				case 10://dictionary 
					updateTitlebar();
					// Shows the dictionary, or pane 1's Bible when there is no dictionary.
					loadDict();
					break;
				case 11:// calendar
					updateTitlebar();
					// Shows the calendar in pane 1 with the whole area. Without a calendar, pane
					// 1's Bible is shown, synced when Sync is on.
					if (_calWindow!=null)
					{
						updateW(1, _calWindow);						
						_calWindow.update();
						revUpdateDual();
					} 
					else if (_bibleWindow[1]!=null&&_bible[1]!=null) 
					{
						updateW(1, _bibleWindow[1]);					
                        _bibleWindow[1].setUILanguage();	
                        _bibleWindow[1].IsScrolling = _sif2.IsScrollBar;
						if (_sif2.IsSync&&_bibleWindow[0]!=null&&_bible[0]!=null) 
						{
							_bible[1].setBCV(_bible[0].Book, _bible[0].Chapter, _bible[0].Verse,true);
						}
					}					
					break;
				case 12://tools/study bible
					if (_bible[0]!=null)
					{
						// Full screen is left before the dialog opens and is not restored.
						if (mnuFullScreen.Checked)
						{
							setFullScreen();
						}
						if (_bibleStudyDialog==null)
						{
							_bibleStudyDialog = new BibleStudyDialog(this, _bible[0]);
						}
						_bibleStudyDialog.setUILanguage();
						_bibleStudyDialog.ShowDialog();
						if (_bibleStudyDialog.IsRead) 
						{
							int sbcv =_bibleStudyDialog.StartBCV;
							int ebcv =_bibleStudyDialog.EndBCV;
							// Reading starts at the dialog's start position, unpacked like the
							// other packed values.
							_bible[0].setBCV((sbcv>>16)&0xFF, (sbcv>>8)&0xFF, (sbcv)&0xFF, true);					
						}		
					}
					break;			
			}			
			refreshControls();
		}
        #endregion

        /// <summary>
		/// This method update the title bar status
		/// </summary>
		private void updateTitlebar()
		{
			// Only hides the header; ToolbarPanel id 1 shows it again. The change is stored with
			// the UI settings.
			if (_sif2.IsTitleBar)
			{
				_sif2.IsTitleBar=!_sif2.IsTitleBar;					
				updateAvailableHeight();
				updateSeparator();
				refreshControls();
				_sif2.storeUIConfigData();
			}
		}

		/// <summary>
		/// This method update main bible
		/// </summary>
		/// <param name="b">book</param>
		/// <param name="c">chapter</param>
		/// <param name="v">verse</param>
		private void bmf_BibleEvent(int b, int c, int v)
		{
			// A bookmark pick moves pane 0 and enters history, but only when the position differs.
			if (_bible[0]!=null && (_bible[0].Book!=b || _bible[0].Chapter!=c || _bible[0].Verse!=v)) 
			{
				_bible[0].setBCV(b,c,v,true);
				addHistory(b,c,v);
			}
		}

        private void bmf_DeleteEvent()
        {
            //update the display for bookmark
            if (_bibleWindow[0] != null)
            {
                // Both Bible windows drop the bookmark that was deleted in the list.
                _bibleWindow[0].delBookmark();
            }
            if (_bibleWindow[1] != null)
            {
                _bibleWindow[1].delBookmark();
            }
        }

        #region Private Methods for paint event
        /// <summary>
        /// This method is the paint method that draw a rectangle to indicate it is a link
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BibleOne_Paint(object sender, PaintEventArgs e)
        {
            // Draws the separator with two small arrows on it. Brown with light green arrows means
            // the commentary follows pane 0. Light blue means a link moved pane 0, with red arrows
            // when stacked and light green when side by side.
            Graphics g = e.Graphics;
            if (_isCommentLink)
            {
                g.FillRectangle(new SolidBrush(Color.Brown), _separator);
                // Stacked: one arrow points down left of centre and one points up right of it. For
                // example, with width 240 the centre is 120, the down arrow spans x 104 to 110 and
                // the up arrow 124 to 130.
                if (_sif2.Direction == 0)
                {
                    Point[] p = new Point[3];
                    int center = _Width / 2;
                    int width = 10;
                    p[0] = new Point(center - width, _separator.Top);
                    p[1] = new Point(center - width - SEPARATOR_HEIGHT, _separator.Top);
                    p[2] = new Point(center - width - SEPARATOR_HEIGHT / 2, _separator.Top + SEPARATOR_HEIGHT);
                    g.FillPolygon(new SolidBrush(Color.LightGreen), p);
                    p[2] = new Point(center + width - SEPARATOR_HEIGHT / 2, _separator.Top);
                    p[0] = new Point(center + width, _separator.Top + SEPARATOR_HEIGHT);
                    p[1] = new Point(center + width - SEPARATOR_HEIGHT, _separator.Top + SEPARATOR_HEIGHT);
                    g.FillPolygon(new SolidBrush(Color.LightGreen), p);
                }
                else
                {
                    Point[] p = new Point[3];
                    // Side by side: one arrow points right above the middle and one points left
                    // below it. The middle is half of _availableHeight, not offset by _startY.
                    int center = _availableHeight / 2;
                    int width = 10;
                    p[0] = new Point(_separator.Left, center - width);
                    p[1] = new Point(_separator.Left, center - width - SEPARATOR_HEIGHT);
                    p[2] = new Point(_separator.Left + SEPARATOR_HEIGHT, center - width - SEPARATOR_HEIGHT / 2);
                    g.FillPolygon(new SolidBrush(Color.LightGreen), p);
                    p[2] = new Point(_separator.Left, center + width - SEPARATOR_HEIGHT / 2);
                    p[0] = new Point(_separator.Left + SEPARATOR_HEIGHT, center + width);
                    p[1] = new Point(_separator.Left + SEPARATOR_HEIGHT, center + width - SEPARATOR_HEIGHT);
                    g.FillPolygon(new SolidBrush(Color.LightGreen), p);
                }
            }
            else
            {
                g.FillRectangle(new SolidBrush(Color.LightBlue), _separator);
                if (_sif2.Direction == 0)
                {
                    Point[] p = new Point[3];
                    int center = _Width / 2;
                    int width = 10;
                    p[0] = new Point(center - width, _separator.Top);
                    p[1] = new Point(center - width - SEPARATOR_HEIGHT, _separator.Top);
                    p[2] = new Point(center - width - SEPARATOR_HEIGHT / 2, _separator.Top + SEPARATOR_HEIGHT);
                    g.FillPolygon(new SolidBrush(Color.Red), p);
                    p[2] = new Point(center + width - SEPARATOR_HEIGHT / 2, _separator.Top);
                    p[0] = new Point(center + width, _separator.Top + SEPARATOR_HEIGHT);
                    p[1] = new Point(center + width - SEPARATOR_HEIGHT, _separator.Top + SEPARATOR_HEIGHT);
                    g.FillPolygon(new SolidBrush(Color.Red), p);
                }
                else
                {
                    Point[] p = new Point[3];
                    int center = _availableHeight / 2;
                    int width = 10;
                    p[0] = new Point(_separator.Left, center - width);
                    p[1] = new Point(_separator.Left, center - width - SEPARATOR_HEIGHT);
                    p[2] = new Point(_separator.Left + SEPARATOR_HEIGHT, center - width - SEPARATOR_HEIGHT / 2);
                    g.FillPolygon(new SolidBrush(Color.LightGreen), p);
                    p[2] = new Point(_separator.Left, center + width - SEPARATOR_HEIGHT / 2);
                    p[0] = new Point(_separator.Left + SEPARATOR_HEIGHT, center + width);
                    p[1] = new Point(_separator.Left + SEPARATOR_HEIGHT, center + width - SEPARATOR_HEIGHT);
                    g.FillPolygon(new SolidBrush(Color.LightGreen), p);
                }
            }
            g.Dispose();
            // The form takes focus back after painting, so key events keep reaching the form's
            // handlers. This host keeps a form's focus in its active child (a header list, which
            // would take the arrow keys), so a pane, which passes the keys on to the form, takes it.
            if (!_window[0].Focus())
            {
                _window[1].Focus();
            }
        }

        /// <summary>
		/// This method set reset the mouse point to detect the seperator when double layout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BibleOne_MouseDown(object sender, MouseEventArgs e)
		{
			// A drag starts only when the press is strictly inside the separator. Any other press
			// cancels the drag.
			if (e.X > _separator.X && e.X < _separator.X + _separator.Width &&
				e.Y > _separator.Y && e.Y < _separator.Y + _separator.Height) 
			{
				_md_x = e.X;
				_md_y = e.Y;
			} 
			else 
			{
				resetMD();
			}
		}

		/// <summary>
		/// This method update the seperator by modifying the location
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BibleOne_MouseMove(object sender, MouseEventArgs e)
		{
			// The separator follows the pointer only during a drag.
			if (_md_x >=0 && _md_y >= 0)
			{
				if (_sif2.Direction==0) 
				{
					// For example, with _endY 220 and a 20-pixel header, Y is kept between 20 and
					// 214.
					_separator.Y = e.Y;					
					int hdHeight=0;
					if (_hdp.Visible)
					{
						hdHeight=_hdp.Height;
					}
					// Clamped between the bottom of the header and the top of the toolbar (_endY),
					// for whichever of them is shown.
					if (_separator.Y > _endY-_separator.Height) 
					{
						_separator.Y=_endY-_separator.Height;
					} 
					else if (_separator.Y < hdHeight) 
					{
						_separator.Y = hdHeight;
					} 
					if (_separator.Y < _endY-_separator.Height || _separator.Y > 0)
					{
						_sif2.IsDual=true;
					} 
					else 
					{
						_sif2.IsDual=false;
					}
				} 
				else 
				{
					// Side by side, the separator stays between 0 and _Width minus its width, for
					// example 0 to 234 for width 240.
					_separator.X = e.X;
					if (_separator.X > _Width-_separator.Width) 
					{
						_separator.X=_Width-_separator.Width;
					} 
					else if (_separator.X < 0) 
					{
						_separator.X = 0;
					}
					if (_separator.X < _Width-_separator.Height || _separator.X > 0)
					{
						_sif2.IsDual=true;
					} 
					else 
					{
						_sif2.IsDual=false;
					}
				}
				// false keeps the dragged position while the panes are resized and synced.
				updateDual(false);
			}
		}

		/// <summary>
		/// This method update the drag and drop seperator to new dual screen size
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BibleOne_MouseUp(object sender, MouseEventArgs e)
		{
            // Releasing the pointer ends the drag.
            resetMD();            
        }
		#endregion

        #region Events Methods of Menu
        /// <summary>
		/// This method update the bible version to display
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuRegistration_Click(object sender, EventArgs e)
		{
            // The constructor normally makes the dialog; it is rebuilt here only if missing.
            if (_regDialog == null)
            {
                _regDialog = new RegDialog();
                _regDialog.setData(_sif2);
            }

            try
            {
                _regDialog.setLanguage();
                _regDialog.setUILanguage();
                _regDialog.ShowDialog();
                // After registration the preference dialog reloads its book list and data, so
                // newly registered databases can be chosen.
                _prefDialog.loadRegisteredBook();
                _prefDialog.loadData();
            }
            catch (Exception x)
            {
                // Errors are shown in a message box instead of ending the program.
                MessageBox.Show("Error:" + x.Message);
            }
		}
        
        /// <summary>
		/// This method invoke and update the preference dialog in the system
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuPreferences_Click(object sender, EventArgs e)
		{
			// Databases are reopened only when the dialog saved. Both panes' display settings are
			// refreshed either way.
			_prefDialog.loadData();
			_prefDialog.ShowDialog();
			if (_prefDialog.IsSaved) 
			{
				updateStatus();
			}
			((IWindow)_window[0]).updateUISetting(false,true);
			((IWindow)_window[1]).updateUISetting(false,true);
			refreshControls();
		}

        /// <summary>
        /// Update the status of status bar according to settings
        /// </summary>
        private void updateStatus() 
        {
            // Order matters: header fonts are set before createWindows opens databases and fills
            // the panes, updateSeparator then reads the pane types, and captions come last so new
            // panels get them.
            mnuViewDual.Checked=_sif2.IsDual;
            mnuScrollbar.Checked = _sif2.IsScrollBar;
            mnuViewSync.Checked = _sif2.IsSync;
            this._hdp.updateUI(_sif2.Font1,_sif2.Font2);
            createWindows();
            updateSeparator();
            updateUILanguage();
        }
        #endregion

        #region Events Methods of BibleWindow
        /// <summary>
        /// This method duildes the 5 events issue when window 1 update its BCV information
        /// </summary>
        /// <param name="winID">The id of the window</param>
        /// <param name="book">Book</param>
        /// <param name="chapter">Chapter</param>
        /// <param name="verse">Verse</param>
        private void bw_BCVLoadedEvent(short winID, int book, int chapter, int verse)
        {
            //update the comment window if the comment enable
            if (_sif2.IsDual)
            {
                // Incoming numbers are 1-based, and setBCV below receives them less one. The panes
                // are linked only in dual mode.
                if (winID == 0)
                {
                    // When pane 0 moved, the commentary follows it when linked and shown.
                    // Otherwise a Bible in pane 1 follows when Sync is on.
                    if (_isCommentLink && _window[1].GetType().ToString().Equals("pelvovio.ui.CommentWindow"))
                    {
                        loadComment(book, chapter, verse);
                        refreshControls();
                    }
                    else
                    {
                        if (_sif2.IsSync && _window[1] != null)
                        {
                            if (_window[1].GetType().ToString().Equals("pelvovio.ui.BibleWindow"))
                            {
                                if (!((BibleWindow)_window[1]).B1.setBCV(book - 1, chapter - 1, verse - 1, true))
                                { }
                                refreshControls();
                            }
                        }
                    }
                }
                else
                {
                    // When pane 1 moved, pane 0 follows it when Sync is on and pane 0 shows a
                    // Bible.
                    if (_sif2.IsSync && _window[0] != null)
                    {
                        if (_window[0].GetType().ToString().Equals("pelvovio.ui.BibleWindow"))
                        {
                            if (!((BibleWindow)_window[0]).B1.setBCV(book - 1, chapter - 1, verse - 1, true))
                            { }

                            refreshControls();
                        }
                    }
                }
            }
        }

        /// <summary>
		/// This method record the prev window setting and show the note window
		/// </summary>
		/// <param name="winID"></param>
		/// <param name="BCVI"></param>
		/// <param name="isUpdate"></param>
		private void bw_NoteEvent(short winID,bcvItem BCVI, Boolean isUpdate)
		{						
			// Both panes are remembered before the note window takes pane 1, so cancel, close and
			// delete can put pane 1's panel back.
			_prevWindow[0]=_window[0];
			_prevWindow[1]=_window[1];
			if (_noteWindow==null)
			{
				// The note window is made once, sized and placed like pane 1, and its handlers are
				// attached only here.
				_noteWindow=new NoteWindow(this);
				_noteWindow.Width=_window[1].Width;
				_noteWindow.Height=_window[1].Height;
				_noteWindow.Left=_window[1].Left;
				_noteWindow.Top=_window[1].Top;
				_noteWindow.NoteCancelEvent+=new NoteWindow.NoteCancel(nw_NoteCancelEvent);
				_noteWindow.NoteDeleteEvent +=new NoteWindow.NoteDelete(nw_NoteDeleteEvent);				
				_noteWindow.NoteSaveEvent +=new NoteWindow.NoteSave(nw_NoteSaveEvent);
				_noteWindow.NoteCloseEvent +=new NoteWindow.NoteClose(nw_NoteCloseEvent);
				_noteWindow.setUILanguage();
			}
			updateW(1,_noteWindow);
			_noteWindow.update();
            // The note item is set after update(). Then both panes are shown, balanced.
            _noteWindow.BCVI = BCVI;

			this.Controls.Add(this._window[1]);
			_sif2.IsDual=true;
			updateDual(true);
			refreshControls();
		}

		private void nw_NoteCancelEvent()
		{				
			// Cancel only puts back pane 1's earlier panel.
			restoreWindow(2);
		}
		
        /// <summary>
        /// Delete the current display note
        /// </summary>
        /// <param name="BCVI">Note to be deleted</param>
        private void nw_NoteDeleteEvent(bcvItem BCVI)
        {
            restoreWindow(2);
			// After the note is deleted, pane 0, and pane 1 if it reads a Bible with the same
			// Prefix, drop the note mark.
			_bibleWindow[0].updateNote(BCVI,false);
			if (_bible[1]!=null && _bibleWindow[1]!=null && _bible[0].Prefix == _bible[1].Prefix)
			{
				_bibleWindow[1].updateNote(BCVI,false);
			}
        }

        /// <summary>
        /// Save  note to Topic manager
        /// </summary>
        /// <param name="BCVI">Note to be added</param>
        private void nw_NoteSaveEvent(bcvItem BCVI)
        {
            // Saving keeps the note window open and marks the note in both Bible windows when
            // their Prefix matches.
            _bibleWindow[0].updateNote(BCVI, true);
            if (_bible[1] != null && _bibleWindow[1] != null && _bible[0].Prefix == _bible[1].Prefix)
            {
                _bibleWindow[1].updateNote(BCVI, true);
            }
        }

        /// <summary>
        /// Close the note 
        /// </summary>
        /// <param name="BCVI">Note to be added</param>
        private void nw_NoteCloseEvent(bcvItem BCVI)
        {
            // Close puts back pane 1's panel and marks the note the same way as a save.
            restoreWindow(2);
            _bibleWindow[0].updateNote(BCVI, true);
            if (_bible[1] != null && _bibleWindow[1] != null && _bible[0].Prefix == _bible[1].Prefix)
            {
                _bibleWindow[1].updateNote(BCVI, true);
            }
        }

        /// <summary>
        /// Restore screens after cancelling the search result screen
        /// </summary>
        private void srf_SearchResultCancelEvent()
        {
            // Returns pane 1 to the panel it had before the search.
            restoreWindowBeforeSearch(2);
        }

        /// <summary>
        /// This method update the main bible if the window is activated and change to be top window
        /// </summary>
        /// <param name="winID"></param>
        private void bw_ActivatedEvent(short winID)
        {
            if (winID == 0)
            {
                // Activating pane 0 reattaches the commentary. The commentary reloads at pane 0's
                // position when it is shown in pane 1.
                resetCommentLink();
                if (_isCommentLink && _window[1].GetType().ToString().Equals("pelvovio.ui.CommentWindow"))
                {
                    loadComment(_bible[0].Book + 1, _bible[0].Chapter + 1, _bible[0].Verse + 1);
                }

            }
        }

        /// <summary>
        /// This method update the copy window if adding or deleting bookmark
        /// </summary>
        /// <param name="winID"></param>
        /// <param name="isAdd"></param>
        /// <param name="downL"></param>
        /// <param name="upL"></param>
        /// <param name="downC"></param>
        /// <param name="upC"></param>
        private void bw_BMUpdateEvent(short winID, Boolean isAdd, int downL, int upL, int downC, int upC)
        {
            // The other pane: 0 becomes 1 and 1 becomes 0.
            short changedId = (short)((winID + 1) % 2);
            // Bookmarks are copied only when pane 1 shows a Bible with the same Prefix as pane 0
            // (in the commentary-only layout pane 1 has a Bible window but no Bible).
            if (_bibleWindow[changedId] != null && _bible[0] != null && _bible[1] != null && _bible[0].Prefix == _bible[1].Prefix
                && _bibleWindow[1] != null && _window[1] == _bibleWindow[1])
            {
                if (isAdd)
                {
                    _bibleWindow[changedId].addBookmarkEX(downL, upL, downC, upC);
                }
                else
                {
                    _bibleWindow[changedId].delBookmarkEX(downL, upL, downC, upC);
                }

                // The copied pane rebuilds its display buffer to show the change.
                _bibleWindow[changedId].createDisplayBuffer(false);
            }

            // The commentary reads its settings again after a bookmark change.
            if (_window[1] == _commentWindow)
            {
                _commentWindow.updateUISetting(false, true);
            }
            else if (_window[1] == _bookmarkWindow)
            {
                // An open bookmark list is read again.
                _bookmarkWindow.BMActivated();
            }
        }

        /// <summary>
        /// This method update the copy window if adding or deleting highlight
        /// </summary>
        private void bw_HLUpdateEvent(short winID, Boolean isAdd, int upVerse, bcvItem bcvi)
        {
            // Highlights are copied to the other pane under the same conditions as bookmarks.
            short changedId = (short)((winID + 1) % 2);
            if (_bibleWindow[changedId] != null && _bible[0] != null && _bible[1] != null && _bible[0].Prefix == _bible[1].Prefix
                && _bibleWindow[1] != null && _window[1] == _bibleWindow[1])
            {
                if (isAdd)
                {
                    _bibleWindow[changedId].addHighlightEX(upVerse, bcvi);
                }
                else
                {
                    _bibleWindow[changedId].delHighlightEX(upVerse, bcvi);
                }

                _bibleWindow[changedId].createDisplayBuffer(false);
            }
        }

        /// <summary>
        /// This method request the main bible to be the new book, chapter and verse requested
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="v"></param>
        private void dw_BibleEvent(int b, int c, int v)
        {
            // Dictionary and calendar links move pane 0 without detaching the commentary. A
            // non-negative book also rebalances the panes so pane 0 can be seen.
            bibleEvent(false, b, c, v);
            if (b >= 0)
            {
                updateDual(true);
            }
        }
		
		/// <summary>
		/// This method create the new dictionary and dispose the origin one, to update to new dictionary
		/// </summary>
		/// <param name="dictVersion">The version of dictionary to be changed to</param>
        private void _dictWindow_SelectDictEvent(string dictVersion)
        {
            // "N/A" is ignored here. A different dictionary replaces the open one inside the
            // existing window.
            if (!dictVersion.Equals("N/A"))
            {
                _sif2.DictValue = dictVersion;
                if (!(_dict != null && _dict.Title.Equals(_sif2.DictValue)))
                {
					Cursor.Current=Cursors.WaitCursor;
                    if (_dict != null)
                    {
                        _dict.closeFile();
                        _dict = null;
                    }
                    string fullPath = "";
                    foreach (DBItem item in _regDialog.RegCollection)
                    {
                        if (item.DBName.Equals(_sif2.DictValue))
                        {
                            fullPath = item.FullPath;
                            break;
                        }
                    }

                    if (fullPath.Length > 0)
                    {
                        _dict = new Dict(fullPath, false);
						_dictWindow.updateDictVersion(_dict);
                    }

					Cursor.Current=Cursors.Default;
                }
            }
        }
		#endregion

        /// <summary>
        /// This method update the event of dual and comment
        /// </summary>
        /// <param name="b">int</param>
        /// <param name="c">int</param>
        /// <param name="v">int</param>
        private void cw_BibleEvent(int b, int c, int v)
        {
            bibleEvent(true, b, c, v);
        }

        /// <summary>
        /// This method set the bible easily
        /// </summary>
        /// <param name="isLink"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="v"></param>
        private void bibleEvent(Boolean isLink, int b, int c, int v)
        {
            // Does nothing without pane 0's Bible or when the position is unchanged.
            if ((_bible[0] != null) && (_bible[0].Book != b || _bible[0].Chapter != c || _bible[0].Verse != v))
            {
                if (isLink)
                {
                    // A commentary link detaches the commentary, so it stops following pane 0
                    // until resetCommentLink.
                    _isCommentLink = false;
                }

                // The old position is packed so the back link can return to it. For example, book
                // 42, chapter 3, verse 15 becomes 0x2A030F.
                _prevBCVlink = ((_bible[0].Book << 16) & 0xFF0000 | (_bible[0].Chapter << 8) & 0xFF00 | (_bible[0].Verse) & 0xFF);

                _bible[0].setBCV(b, c, v, true);
                refreshControls();
            }
        }

        /// <summary>
        /// This event request to return to bible which is stored when the link is clicked 
        /// </summary>
        private void cw_BibleBackEvent()
        {
            // -1 means there is no return point. The commentary is reattached either way.
            if (_prevBCVlink >= 0)
            {
                // Unpacks the three bytes. For example, 0x2A030F gives book 42, chapter 3, verse
                // 15.
                int b = (_prevBCVlink >> 16) & 0xFF, c = (_prevBCVlink >> 8) & 0xFF, v = (_prevBCVlink) & 0xFF;
                if (_bible[0] != null && (_bible[0].Book != b ||
                    _bible[0].Chapter != c || _bible[0].Verse != v))
                {
                    _bible[0].setBCV(b, c, v, true);
                }
            }
            resetCommentLink();
        }

        private void _commentWindow_SelectCommentEvent(string commentVersion)
        {
            Cursor.Current = Cursors.WaitCursor;

            // The setting takes the new name before loading. A name missing from the registration
            // list leaves no commentary open.
            _sif2.CommentValue = commentVersion;
            if (!_sif2.CommentValue.Equals("N/A"))
            {
                if (!(_comment != null && _comment.CommentName.Equals(_sif2.CommentValue)))
                {
                    if (_comment != null)
                    {
                        _comment.closeFile();
                        _comment = null;
                    }
                    string fullPath = "";
                    foreach (DBItem item in _regDialog.RegCollection)
                    {
                        if (item.DBName.Equals(_sif2.CommentValue))
                        {
                            fullPath = item.FullPath;
                            break;
                        }
                    }

                    if (fullPath.Length > 0)
                    {
                        // The existing window gets the new commentary and reloads at pane 0's
                        // position in 1-based numbers.
                        _comment = new Comment(fullPath, false);
                        _commentWindow.CurrentComment = _comment;
                        _commentWindow.retrieveAvaliableComment(_prefDialog.RegisteredDB);
                        if (_bibleWindow[0] != null && _bible[0] != null)
                        {
                            _commentWindow.loadComment(_bible[0].Book + 1, _bible[0].Chapter + 1, _bible[0].Verse + 1, true, _sif2.CommentType);
                        }
                    }
                }
            }

            Cursor.Current = Cursors.Default;
            refreshControls();
        }
        
        /// <summary>
		/// Arrow keys and Enter reach BibleOne_KeyDown, as on the device, instead of moving the
		/// focus between controls as a desktop form does with them.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left
				|| keyData == Keys.Right || keyData == Keys.Enter)
			{
				BibleOne_KeyDown(this, new KeyEventArgs(keyData));
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// The key-up of a key that a pane received reaches BibleOne_KeyUp, as on the device.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (m.Msg == 0x0101) // WM_KEYUP
			{
				BibleOne_KeyUp(this, new KeyEventArgs((Keys)(int)m.WParam));
			}
			return base.ProcessKeyPreview(ref m);
		}

        /// <summary>
		/// This method process the key press event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BibleOne_KeyDown(object sender, KeyEventArgs e) 
		{			
        	// Key-downs within TIME_GAP ticks of the last handled one are dropped.
        	long curTimer = DateTime.Now.Ticks;
			if (curTimer - _keyPressedTime <= TIME_GAP)
			{
				_isKeyPressed = true;
            }  
            else
			{
				_isKeyPressed = false;
				_keyPressedTime = curTimer;		
			}

			if (_isKeyPressed) 
			{
				return;
            }
			else
            {
				// Arrow keys go to the selected pane through raiseKeyEventToAll and stay in
				// _currentKey until key-up.
				if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || 
					e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)  
				{
					_keyPressedTime = curTimer;
					_isKeyPressed = true;					
					_currentKey = e.KeyCode;					
					raiseKeyEventToAll();
				}  
				else if ((int)e.KeyCode == 134 || e.KeyCode == Keys.Enter)
				{
					// Enter or code 134 switches which pane takes the arrows, once per press. In
					// single mode pane 0 always takes them.
					if (!_is4Key) 
					{
						_key4upper=!_key4upper;
						if (!_sif2.IsDual) 
						{
							_key4upper=true;
						}
						if (_window[0]!=null) 
						{
							((IWindow)_window[0]).keySelected(_key4upper);
						}
						if (_window[1]!=null) 
						{
							((IWindow)_window[1]).keySelected(!_key4upper);
						}
						_is4Key=true;
					} 
				}
			}
		}
		
		/// <summary>
		/// This method process the key up event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BibleOne_KeyUp(object sender, KeyEventArgs e) 
		{
			// Key-up clears the held key, the debounce flag and the toggle guard.
			_isKeyPressed = false;			
			_currentKey = 0;
			_is4Key = false;			
        }

        private void BibleOne_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Sends the held arrow key to the panes again. After a key-up nothing is sent.
            raiseKeyEventToAll();           
        }
        #region Events methods of menu
        /// <summary>
		/// This method goes to next chapter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuViewNC_Click(object sender, EventArgs e)
		{
			// Acts like a Right arrow on the selected pane. The key stays set until the next
			// key-up.
			this._currentKey=Keys.Right;//right key
			raiseKeyEventToAll();
		}

		/// <summary>
		/// This method goes to previous chapter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuViewPC_Click(object sender, EventArgs e)
		{
			// Acts like a Left arrow on the selected pane.
			this._currentKey=Keys.Left;//left key
			raiseKeyEventToAll();
		}

		/// <summary>
		/// This method shows the search dialog in the system
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void mnuViewSearch_Click(object sender, EventArgs e)
        {
            // Search works only while pane 0 shows a Bible. The dialog is made once and is given
            // pane 0's Bible each time.
            if (_window[0] != null && _window[0].GetType().ToString() == "pelvovio.ui.BibleWindow" && _bible[0] != null)
            {
                if (_searchDialog == null)
                {
                    _searchDialog = new SearchDialog(this);
                    _searchDialog.retrieveAvaliableBible(_prefDialog.RegisteredDB);
                    _searchDialog.RangeEvent += new SearchDialog.RangeDelegate(sf_RangeEvent);
                }
                _searchDialog.BibleVersion = _bible[0];
                _searchDialog.ShowDialog();
            }
        }

        #endregion

        #region Private Methods of search events 

        private void sf_RangeEvent(string partial, string bibleVersion, int sb, int sc, int sv, int eb, int ec, int ev)
        {
            // The search runs on the Bible chosen in the dialog. A different version replaces pane
            // 0's Bible before searching. The old file is closed first, as on a version switch: a
            // new Bible that pane 1 already has open shares pane 1's stream, and closing the old
            // one after that would leave its file open.
            if (!_bible[0].BibleName.Equals(bibleVersion))
            {
                string path = "";
                foreach (DBItem item in _regDialog.RegCollection)
                {
                    if (item.DBName.Equals(bibleVersion))
                    {
                        path = item.FullPath;
                        break;
                    }
                }

                Bible temp = _bible[0];
                temp.closeFile();
                _bible[0] = new Bible(_sif2.CommentType, 0, path, false, _sif2.BCV1);
                _hdp.updateBookList(0, _bible[0]._shortBookName);
                _bibleWindow[0].B1 = _bible[0];
                _bibleWindow[0].loadData();
                temp = null;
            }

            // Both panes are saved so cancelling the result list can restore them; a search made
            // while the list is shown keeps the panes saved before it.
            if (_window[1] != _searchResultWindow)
            {
                _prevWindowBeforeSearch[0] = _window[0];
                _prevWindowBeforeSearch[1] = _window[1];
            }

            if (_searchResultWindow == null)
            {
                _searchResultWindow = new SearchResult(this);
                _searchResultWindow.SearchResultCancelEvent += new SearchResult.SearchResultCancel(srf_SearchResultCancelEvent);
                _searchResultWindow.BCVLoadedEvent += new SearchResult.BCVLoadedDelegate(srf_BCVLoadedEvent);
            }

            // The result list takes its settings from pane 0's Bible before it is shown.
            _searchResultWindow.updateSetting(_bible[0]);
            if (_window[1] != _searchResultWindow)
            {
                updateWOnSearch(1, _searchResultWindow);
            }

            // The result list is in pane 1, so both panes are shown, as for the other pane 1 lists.
            _sif2.IsDual = true;
            updateDual(true);

            //only new search, not show search result
            if (partial.Length > 0)
            {
                _searchResultWindow.search(_bible[0], partial, sb, sc, sv, eb, ec, ev, false);
            }
        }

        /// <summary>
        /// This method change the bible version to the one where the search result is clicked
        /// </summary>
        /// <param name="b">Book</param>
        /// <param name="c">Chapter</param>
        /// <param name="v">Verse</param>
        private void srf_BCVLoadedEvent(int b, int c, int v)
        {
            // A picked result moves pane 0, records history and reattaches the commentary.
            if (_window[0] != null)
            {
                resetCommentLink();
                _bible[0].setBCV(b, c, v, true);
                addHistory(b, c, v);
            }
        }
        #endregion
		/// <summary>
		/// This method show the topic manager
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuTM_Click(object sender, EventArgs e)
		{			
			// The topic form can ask for a jump. Its packed BCV is unpacked, recorded in history
			// and applied to pane 0.
			if (_bible[0]!=null) 
			{			
				TopicForm tf = new TopicForm(_sif2, _bible[0]);
				tf.ShowDialog();
				if (tf.IsGoto && _bible[0]!=null)
				{
					int value = tf.BCV;
					if (!value.Equals(""))
					{
						int b = (value>>16)&0xFF, c = (value>>8)&0xFF,v= (value)&0xFF;		
						addHistory(b,c,v);
						_bible[0].setBCV(b,c,v,true);
					}					
				}				
			}
		}

		/// <summary>
		/// This method toggles the scrollbar of the displayed windows
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuScrollbar_Click(object sender, EventArgs e)
		{
			// The setting flips and goes to pane 0 if it shows a Bible, and to pane 1 for each
			// panel type there that scrolls.
			_sif2.IsScrollBar=!_sif2.IsScrollBar;
			mnuScrollbar.Checked = _sif2.IsScrollBar;
			if (this._window[0].GetType().ToString().Equals("pelvovio.ui.BibleWindow"))
			{
				((BibleWindow)this._window[0]).IsScrolling = _sif2.IsScrollBar;
			}
			if (this._window[1].GetType().ToString().Equals("pelvovio.ui.BibleWindow"))
			{
				((BibleWindow)this._window[1]).IsScrolling = _sif2.IsScrollBar;
			} 
			else if(this._window[1].GetType().ToString().Equals("pelvovio.ui.CommentWindow"))
			{
				((CommentWindow)this._window[1]).IsScrolling = _sif2.IsScrollBar;
			} 
			else if(this._window[1].GetType().ToString().Equals("pelvovio.ui.ImageTextWindow"))
			{
				((ImageTextWindow)this._window[1]).IsScrolling = _sif2.IsScrollBar;
			} 
			else if(this._window[1].GetType().ToString().Equals("pelvovio.ui.DictWindow"))
			{
				((DictWindow)this._window[1]).IsScrolling = _sif2.IsScrollBar;
			}
		}

        /// <summary>
		/// This method update the main display verses to be the verse on picture or content window
		/// </summary>
		/// <param name="b">book</param>
		/// <param name="c">chapter</param>
		/// <param name="v">verse</param>
		private void itf_BibleEvent(int b, int c,int v)
		{
			if (_bibleWindow[0]!=null && _bible[0]!=null)
			{
				// Image/text links move pane 0. If the separator sits at the top of the pane area
				// and hides pane 0, the layout is rebuilt from the settings.
				_bible[0].setBCV(b,c,v,true);
				int headerHeight = 0;
				if (_sif2.IsTitleBar)
				{
					headerHeight = _hdp.Height;
				}
				if (_separator.Y==headerHeight) 
				{
					updateAvailableHeight();
					updateSeparator();
					refreshControls();
				}
			}
		}

		/// <summary>
		/// This method update the information in system to the last time user visited according to the context
		/// </summary>
		/// <param name="index">index</param>
		private void itf_IndexChanged(int index)
		{
            // The first change the window reports is skipped and only clears the flag. Later
            // changes are stored for the kind in _lastId and saved.
            if (_imgTxtWindow.IsFirstEvent)
            {
                _imgTxtWindow.IsFirstEvent = false;
            }
            else
            {
                switch (_lastId)
                {
                    case 3:
                        _introIdx = index;
                        _sif2.IntroIdx = _introIdx;
                        break;
                    case 5:
                        _personIdx = index;
                        _sif2.PersonIdx = _personIdx;
                        break;
                    case 6:
                        _tableIdx = index;
                        _sif2.TablesIdx = _tableIdx;
                        break;
                    case 8:
                        _mapIdx = index;
                        _sif2.MapIdx = _mapIdx;
                        break;
                    case 7:
                        _articleIdx = index;
                        _sif2.ArticlesIdx = _articleIdx;
                        break;
                    case 9:
                        _othersIdx = index;
                        _sif2.OthersIdx = _othersIdx;
                        break;
                }

                _sif2.storeSysConfigData();
            }
		}
		
		/// <summary>
		/// This method create new image/text window if user change the selection of image window
		/// </summary>
		/// <param name="selectType">the type of picture</param>
		/// <param name="selectedContent">the version of widnow and to be updated</param>
		private void _imgTxtWindow_SelectContentEvent(Int16 selectType, String selectedContent)
		{
			// Sets the new name for the kind, but the path changes only when the name is
			// registered. The window then gets fullPath, which is empty for an unregistered name,
			// and starts at index 0.
			string fullPath = "";			
			if (selectedContent.Length>0) 
			{
				switch(selectType)
				{
					case (short)SettingInfo.CONTENT_TYPE.INTRO:
						_sif2.IntroValue=selectedContent;
						foreach(DBItem item in _regDialog.RegCollection)
						{
							if (item.DBName.Equals(_sif2.IntroValue))
							{
								fullPath=item.FullPath;
								break;
							}
						}
						if (fullPath.Length>0)
						{
							_introPath=fullPath;
						}
						break;
					case (short)SettingInfo.CONTENT_TYPE.PERSON:
						_sif2.PersonValue=selectedContent;
						foreach(DBItem item in _regDialog.RegCollection)
						{
							if (item.DBName.Equals(_sif2.PersonValue))
							{
								fullPath=item.FullPath;
								break;
							}
						}
						if (fullPath.Length>0)
						{
							_personPath=fullPath;
						}
						break;
					case (short)SettingInfo.CONTENT_TYPE.TABLES:
						_sif2.TablesValue=selectedContent;
						foreach(DBItem item in _regDialog.RegCollection)
						{
							if (item.DBName.Equals(_sif2.TablesValue))
							{
								fullPath=item.FullPath;
								break;
							}
						}
						if (fullPath.Length>0)
						{
							_tablePath=fullPath;
						}
						break;
					case (short)SettingInfo.CONTENT_TYPE.ARTICLES:
						_sif2.ArticlesValue=selectedContent;
						foreach(DBItem item in _regDialog.RegCollection)
						{
							if (item.DBName.Equals(_sif2.ArticlesValue))
							{
								fullPath=item.FullPath;
								break;
							}
						}
						if (fullPath.Length>0)
						{
							_articlesPath=fullPath;
						}
						break;
					case (short)SettingInfo.CONTENT_TYPE.MAP:
						_sif2.MapValue=selectedContent;
						foreach(DBItem item in _regDialog.RegCollection)
						{
							if (item.DBName.Equals(_sif2.MapValue))
							{
								fullPath=item.FullPath;
								break;
							}
						}
						if (fullPath.Length>0)
						{
							_mapPath=fullPath;
						}
						break;
					case (short)SettingInfo.CONTENT_TYPE.OTHERS:
						_sif2.OthersValue=selectedContent;
						foreach(DBItem item in _regDialog.RegCollection)
						{
							if (item.DBName.Equals(_sif2.OthersValue))
							{
								fullPath=item.FullPath;
								break;
							}
						}
						if (fullPath.Length>0)
						{
							_othersPath=fullPath;
						}
						break;
				}
				_imgTxtWindow.setSrcPath(fullPath);
				_imgTxtWindow.LastSelectedIndex=0;				
			}
            GC.Collect();
		}

		/// <summary>
		/// This method create new bible and dispose the origin one, to update to new bible
		/// </summary>
		/// <param name="winID">The id for window, 0 for first, 1 for second</param>
		/// <param name="bibleVersion">The version of bible to be changed to</param>
        private void bw_SelectBibleEvent(short winID, string bibleVersion)
        {
            Cursor.Current = Cursors.WaitCursor;

            // "N/A" closes that pane's Bible and shows the empty panel. In pane 0 this also turns
            // off bookmarks and the logo button.
            if (bibleVersion.Equals("N/A"))
            {
                if (_bible[winID] != null)
                {
                    _bible[winID].closeFile();
                    _bible[winID] = null;
                }
                if (_bibleWindow[winID] != null)
                {
                    _bibleWindow[winID].Dispose();
                    _bibleWindow[winID] = null;
                }
                updateW(winID, _bareWindow[winID]);
                _hdp.updateBookList(winID, null);
                // The bookmark list and the Bible study work on pane 0's Bible.
                if (winID == 0)
                {
                    _tbp.BMEnable = false;
                    _tbp.LogoEnable = false;
                }
            }
            else
            {
                // if bibleVersion is not equal to the current bible version and they are not same, then update it
                if (_bible[winID] == null || (_bible[winID] != null && !_bible[winID].BibleName.Equals(bibleVersion)))
                {
                    // A different version closes the old file and opens the new one at the pane's
                    // saved position. The setting changes only when the name is registered.
                    if (_bible[winID] != null)
                    {
                        _bible[winID].closeFile();
                        _bible[winID] = null;
                    }
                    string fullPath = "";
                    if (winID == 0)
                    {
                        foreach (DBItem item in _regDialog.RegCollection)
                        {
                            if (item.DBName.Equals(bibleVersion))
                            {
                                fullPath = item.FullPath;
                                _sif2.BibleValue1 = bibleVersion;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (DBItem item in _regDialog.RegCollection)
                        {
                            if (item.DBName.Equals(bibleVersion))
                            {
                                fullPath = item.FullPath;
                                _sif2.BibleValue2 = bibleVersion;
                                break;
                            }
                        }
                    }
                    if (fullPath.Length > 0)
                    {
                        int bcv = 0;
                        if (winID == 0)
                        {
                            bcv = _sif2.BCV1;
                        }
                        else
                        {
                            bcv = _sif2.BCV2;
                        }
                        _bible[winID] = new Bible(_sif2.CommentType, winID, fullPath, false, bcv);
                        _hdp.updateBookList(winID, _bible[winID]._shortBookName);
                        _bibleWindow[winID].B1 = _bible[winID];
                        _bibleWindow[winID].loadData();
                        _bibleWindow[winID].setUILanguage();
                        updateW(winID, _bibleWindow[winID]);
                    }
                    
                    // The window refreshes its version list either way.
                    _bibleWindow[winID].retrieveAvaliableBible(_prefDialog.RegisteredDB);
                }
                else if (_bibleWindow[winID] != null)
                {
                    _bibleWindow[winID].updateUISetting(false, false);
                    _bibleWindow[winID].retrieveAvaliableBible(_prefDialog.RegisteredDB);
                }
                // Any version choice re-enables bookmarks and the logo, whichever pane made it.
                _tbp.BMEnable = true;
                _tbp.LogoEnable = true;
            }
            Cursor.Current = Cursors.Default;
            refreshControls();
        }

        #region public method
        /// <summary>
		/// Toggle the Sync property
		/// </summary>
		/// <param name="sender"> who send the message</param>
		/// <param name="e"> event </param>
		private void mnuViewSync_Click(object sender, EventArgs e)
		{
			// Toggling Sync copies pane 0's position into pane 1 at once when both panes have a
			// Bible and a window and their positions differ.
			this.mnuViewSync.Checked = !this.mnuViewSync.Checked;
			_sif2.IsSync = this.mnuViewSync.Checked;
			if (_bible[0]!=null&&_bible[1]!=null&&_bibleWindow[0]!=null&&_bibleWindow[1]!=null)
			{
				if (_bible[0].Book!=_bible[1].Book||_bible[0].Chapter!=_bible[1].Chapter||_bible[0].Verse!=_bible[1].Verse)
				{
					_bible[1].setBCV(_bible[0].Book, _bible[0].Chapter, _bible[0].Verse, true);
				}
			}
			_hdp.updateSyncDisplay();
		}
        #endregion

		/// <summary>
		/// This method show the today's verses verse
		/// </summary>
		/// <param name="sender">the today's verses menu item</param>
		/// <param name="e">the today's verses menu item clicked</param>
		private void mnuTodayVerse_Click(object sender, EventArgs e)
		{
			XmlTextReader reader = null;
			string currentdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string message="";
            try
            {
                if (File.Exists(currentdir + "\\todayverses.dat"))
                {
                    reader = new XmlTextReader(currentdir + "\\todayverses.dat");
                    reader.XmlResolver = null;

                    // The key for today's entry is "d" plus the day of the month from
                    // UICommon.int2string with width 2. The first element with that name is read.
                    string key = "d" + UICommon.int2string(DateTime.Today.Day, 2);
                    while (reader.Read())
                    {
                        if (reader.Name == key)
                        {
                            message = reader.ReadInnerXml();
                            break;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
				
			
			// The verse is shown in a cover form in script mode. Without an entry, a message from
			// the UI table is shown.
			if (message.Length>0)
			{
                CoverForm cf = new CoverForm(true);
                cf.setScript(message);
                cf.ShowDialog();
                cf.Dispose();
			}
			else		
			{
				MessageBox.Show(UICommon.CPF_UI[28]);
			}
		}

		/// <summary>
		/// This method shows the help dialog
		/// </summary>
		/// <param name="sender">AboutBox</param>
		/// <param name="e">EventArgs</param>
		private void mnuHelp_Click(object sender, EventArgs e)
		{
			// Help opens the page named in UICommon.MS_STRING[0], if one is set.
			if (UICommon.MS_STRING[0].Length>0) 
			{
				WebPageViewer wpv = new WebPageViewer(UICommon.MS_STRING[0]);
				wpv.ShowDialog();
			}
		}

		/// <summary>
		/// This method create the note form for edit or view note at specified verse
		/// </summary>
		/// <param name="sender">NoteForm</param>
		/// <param name="e">EventArgs</param>
		private void mnuNM_Click(object sender, EventArgs e)
		{
			if (_bible[0]!=null) 
			{
				// Notes may change in the form, so pane 0 reloads its data afterwards.
				NotesForm nf = new NotesForm(_sif2, _bible[0]);
				nf.ShowDialog();
				_bibleWindow[0].loadData();
			}
		}

		/// <summary>
		/// This method list all the gospel tool in the addin folder
		/// </summary>
		/// <param name="sender">Gospel tools menu item on menu.</param>
		/// <param name="e">click event on menu.</param>
        private void mnuGospelTool_Click(object sender, EventArgs e)
        {
            // Writes an HTML list of the addon folder's files into gospelTool.dat, each as a link
            // labelled with its file name, then opens that file in the viewer. The viewer opens
            // whether or not the folder exists.
            string currentdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            //1. get full path of all htm  in addin path
            if (Directory.Exists(currentdir + @"\addon"))
            {
                string[] files = Directory.GetFiles(currentdir + @"\addon");
                if (files != null)
                {
                    //2. create the linkTopf and its content of the list of gospel tools.
                    StreamWriter sw = null;
                    try
                    {
                        sw = new StreamWriter(currentdir + @"\gospelTool.dat", false);
                        sw.WriteLine("<html>");
                        sw.WriteLine("<head>");
                        sw.WriteLine("<meta HTTP-EQUIV=Content-Type content=\"text/html;charset=UTF-8\">");
                        sw.WriteLine("</head>");
                        sw.WriteLine("<body  background=\"bg.jpg\">");
                        sw.WriteLine("<p>Avaliable Gospel tools are list in the following:</p>");
                        sw.WriteLine("<ul>");
                        foreach (string file in files)
                        {
                            if (File.Exists(file))
                            {
                                // Each file in the addon folder is listed as a link labelled with
                                // its file name (on this host the folder's files come after a '/').
                                sw.WriteLine("<li><font color=\"blue\"><a href=\"" + file + "\">" + Path.GetFileName(file) + "</a></font></li>");
                            }
                        }
                        sw.WriteLine("</ul>");
                        sw.WriteLine("</html></body>");
                    }
                    catch { }
                    finally
                    {
                        if (sw != null)
                            sw.Close();
                    }
                }
            }
            //3. view the linkTopf file in web page view.		
            WebPageViewer wpv = new WebPageViewer("gospelTool.dat");
            wpv.ShowDialog();

        }

		/// <summary>
		/// This method request to create the new dict version, and serach the word via controls
		/// </summary>
		/// <param name="word">The word to be searched</param>
		private void bw_DictSearchEvent(String word)
		{	
			// Shows the dictionary in pane 1, or pane 1's Bible without one, and searches the word
			// picked in a Bible pane.
			loadDict();		
			_dictWindow.searching(word);
			lib.Clipboard.SetData("");
		}

		/// <summary>
		/// This method update the dictionary information and to search the word in dictionary
		/// </summary>
		/// <param name="word">The word to be searched</param>
		private void cw_DictSearchEvent(String word)
		{				
			// Does the same for a word picked in the commentary.
			loadDict();		
			_dictWindow.searching(word);
			lib.Clipboard.SetData("");
		}

		/// <summary>
		/// This method invocate the bible study dialog
		/// </summary>
		/// <param name="sender">Menu item - bible study.</param>
		/// <param name="e">Click event on menu item - bible study.</param>
		private void mnuBibleStudy_Click(object sender, EventArgs e)
		{
			// Works like ToolbarPanel id 12, but also brings pane 0 back when a separator at the
			// edge hides it, so the reading can be seen.
			if (_bible[0]!=null)
			{
				if (_bibleStudyDialog==null)
				{
					_bibleStudyDialog = new BibleStudyDialog(this, _bible[0]);
				}
				_bibleStudyDialog.setUILanguage();
				_bibleStudyDialog.ShowDialog();
				if (_bibleStudyDialog.IsRead) 
				{
					int sbcv =_bibleStudyDialog.StartBCV;
					int ebcv =_bibleStudyDialog.EndBCV;
					_bible[0].setBCV((sbcv>>16)&0xFF, (sbcv>>8)&0xFF, (sbcv)&0xFF, true);					
					if (_sif2.Direction==1) 
					{
						if (_separator.Left==0)
						{
							_sif2.IsDual=false;
							updateDual(true);
						}
					} 
					else 
					{
						if (_separator.Top==0)
						{							
							_sif2.IsDual=false;
							updateDual(true);
						}
					}		
				}		
			}
		}
        #region Popup menu events
		/// <summary>
		/// This method restore the window to the primary screen, secondary screen, both balance
		/// </summary>
		/// <param name="sender">The menu to be changed</param>
		/// <param name="e">The eventArgs from menu</param>
		private void mnuFullPrimary_Click(object sender, EventArgs e)
		{
			// Primary only: arrow keys go to pane 0, single mode is set, and the separator goes to
			// the far edge so pane 0 fills the area.
			_key4upper=true;
			if (_window[0]!=null) 
			{
				((IWindow)_window[0]).keySelected(_key4upper);
			}
			if (_window[1]!=null) 
			{
				((IWindow)_window[1]).keySelected(!_key4upper);
			}
			_sif2.IsDual = false;
			updateDual(true);
		}

		/// <summary>
		/// This method modified the windows to full secondary screen
		/// </summary>
		/// <param name="sender">The menu item to be changed</param>
		/// <param name="e">The event handler from menu</param>
		private void mnuFullSecondary_Click(object sender, EventArgs e)
		{			
			// Secondary only: arrow keys go to pane 1, and the separator goes to the top or left
			// so pane 1 fills the area. The dual setting is left unchanged.
			_key4upper=false;
			if (_window[0]!=null) 
			{
				((IWindow)_window[0]).keySelected(_key4upper);
			}
			if (_window[1]!=null) 
			{
				((IWindow)_window[1]).keySelected(!_key4upper);
			}
			this.revUpdateDual();
		}

		private void mnuDualScreen_Click(object sender, EventArgs e)
		{
            // Both panes are shown, balanced.
            _sif2.IsDual = true;
            updateDual(true);
		}
        #endregion

        private void mnuDULoad_Click(object sender, EventArgs e)
        {
            // The upload menu opens the UserCheck dialog modally.
            UserCheck ucf = new UserCheck();
            ucf.ShowDialog();
        }
        
        private void mnuSetup_Click(object sender, EventArgs e)
        {

        }
	}

    #region Properties
    public partial class BibleOne
    {
        /// <summary>
        /// Gives other forms the shared settings object.
        /// </summary>
        public SettingInfo SIF2
        {
            get { return _sif2; }
            set { _sif2 = value; }
        }        

        /// <summary>
        /// Lets panels read or set whether the commentary follows pane 0.
        /// </summary>
        public Boolean IsCommentLink
        {
            get { return _isCommentLink; }
            set { _isCommentLink = value; }
        }

        /// <summary>
        /// The open dictionary, or null when none is configured or registered.
        /// </summary>
        public Dict Dictionary
        {
            get
            {
                return this._dict;
            }
        }

        /// <summary>
        /// Pane 0's Bible, or null when pane 0 has none.
        /// </summary>
        public Bible PrimaryBible
        {
            get
            {
                return this._bible[0];
            }
        }
    }
    #endregion
}

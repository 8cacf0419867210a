/*
 * Shows a Bible reading plan one calendar day at a time, lets the user mark a day's reading as
 * done, and builds new plans. The plan is stored as a .bsx XML file. loadXML parses a file into
 * the DayItem list, the plan dates, the weekday flags and the read counts. buildDay2Index then
 * maps each calendar day to an item, and loadContent uses that map to show the selected date's
 * range. btnSave_Click spreads a chosen verse range over the active days, and saveXML writes the
 * plan and loads the file again, so the in-memory state always comes from disk. The current plan's
 * path is recorded in extra.xml beside the executable, and after the dialog closes the caller
 * reads IsRead, StartBCV and EndBCV.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml;

using pelvovio.lib;
using pelvovio.db;

namespace pelvovio.ui {
    /// <summary>
    /// Form with three tabs: Content to pick a date and see its reading, Setting to load a plan or
    /// build a new one, and Info holding the statistics panel.
    /// </summary>
    public class BibleStudyDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Passed to SelectionDialog when a new plan is built, and the source of the label fonts in
        /// setUILanguage.
        /// </summary>
        private BibleOne bone;
        /// <summary>
        /// Supplies the book names for the range labels and the getChapterNumber and getNextBCV
        /// calls used to split a new plan into days.
        /// </summary>
        private pelvovio.db.Bible bible;
        private StatisticsPanel sp;
        /// <summary>
        /// Plan items as DayItem objects in file order; an item's position here is the number that
        /// day2index stores.
        /// </summary>
        private ArrayList col;
        /// <summary>
        /// One entry per calendar day from startDate to endDate inclusive: the index into col of
        /// that day's item, or -1 for a day whose weekday is not active. Example: a plan starting
        /// on a Monday with only Monday and Wednesday active maps its first three days to 0, -1, 1.
        /// </summary>
        private ArrayList day2index;
        /// <summary>
        /// Set only by the To read button and cleared on every activation.
        /// </summary>
        private bool isRead;
        /// <summary>
        /// Seven flags, index 0 for Monday through 6 for Sunday; filled from the dayperweek element
        /// and read by buildDay2Index.
        /// </summary>
        private byte[] dayPerWeek;

        /// <summary>
        /// Item shown on the Content tab; null after reset, which ckbRead_CheckStateChanged handles
        /// through the order of its test.
        /// </summary>
        private DayItem currentDI;
        /// <summary>
        /// Packed range of the shown item: book in bits 16 to 23, chapter in bits 8 to 15, verse in
        /// bits 0 to 7, all zero-based. reset does not clear these two, so they keep the last item
        /// shown.
        /// </summary>
        private int startBCV;
        private int endBCV;
        /// <summary>
        /// Counts from the loaded file: all items, then items whose read status is 1, 2 and 3.
        /// ckbRead_CheckStateChanged raises them in place, and the reload that follows recounts
        /// them from the file.
        /// </summary>
        private int totalNo;
        private int readMatch;
        private int readPass;
        private int readFuture;

        /// <summary>
        /// Last path handed to loadXML, offered as the file name in the save dialog.
        /// </summary>
        private string currentPath;
        /// <summary>
        /// First and last day of the plan, both inclusive.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;

        private TabPage tbpContent;
        private Label lblDD;
        private Label lblMM;
        private Label lblYYYY;
        private Label lblToBCV;
        private Label lblFromBCV;
        private TabControl tbcStudy;
        private TabPage tbpSetting;
        private Button btnRead;
        private Label lblDays;
        private TabPage tbpInfo;
        private ComboBox cmbDay;
        private ComboBox cmbMonth;
        private ComboBox cmbYear;
        private CheckBox ckbRead;
        private Label lblEndDate;
        private Label lblStartDate;
        private Label lblSun;
        private CheckBox ckbSun;
        private Label lblSat;
        private CheckBox ckbSat;
        private Label lblFri;
        private CheckBox ckbFri;
        private Label lblThu;
        private CheckBox ckbThu;
        private Label lblWed;
        private CheckBox ckbWed;
        private Label lblTue;
        private CheckBox ckbTue;
        private Label lblMon;
        private CheckBox ckbMon;
        private ComboBox cmbSYear;
        private ComboBox cmbSMonth;
        private ComboBox cmbSDay;
        private ComboBox cmbEDay;
        private ComboBox cmbEMonth;
        private ComboBox cmbEYear;
        private Button btnLoad;
        private Button btnSave;
        private Button btnEdit;
        private Label lblDPW;
        private MainMenu mainMenu1;

        /// <summary>
        /// Fills the date combo boxes, then loads the plan whose path extra.xml records, and
        /// finally selects today on the Content tab.
        /// </summary>
        public BibleStudyDialog(BibleOne bone, pelvovio.db.Bible bible) {
            this.bone = bone;
            this.bible = bible;

            InitializeComponent();
            // The statistics panel is added in code and kept at the Info tab's size by
            // tbpInfo_Resize.
            sp = new StatisticsPanel();
            tbpInfo.Controls.Add(sp);
            tbpInfo.Resize += new EventHandler(tbpInfo_Resize);

            // year and month
            for (int i=2005; i<2099; i++) {
                // Years 2005 through 2098. loadContent and updateDay read items back by
                // SelectedIndex and parse them, so every item must be a number string.
                cmbYear.Items.Add(i.ToString());

                cmbSYear.Items.Add(i.ToString());
                cmbEYear.Items.Add(i.ToString());
            }
            // The month list is still empty here, so a year change that reaches updateDay finds no
            // month selected and returns early.
            cmbYear.Text = DateTime.Today.Year.ToString();
            cmbSYear.Text = cmbYear.Text;
            cmbEYear.Text = cmbSYear.Text;

            for (int i=1; i<13; i++) {
                cmbMonth.Items.Add(i.ToString());

                cmbSMonth.Items.Add(i.ToString());
                cmbEMonth.Items.Add(i.ToString());
            }
            cmbMonth.Text = DateTime.Today.Month.ToString();
            cmbSMonth.Text = cmbMonth.Text;
            cmbEMonth.Text = cmbSMonth.Text;

            // day per week
            dayPerWeek = new byte[7];
            // All seven days stay active until a file's dayperweek element overwrites the array.
            for (int i=0; i<dayPerWeek.Length; i++)
                dayPerWeek[i] = 1;

            // reading plan
            col = new ArrayList();
            day2index = new ArrayList();
            DateTime today;
            today = DateTime.Today;
            // Defaults of today and one year later, used until a plan file supplies startdate and
            // enddate.
            startDate = new DateTime(today.Year, today.Month, today.Day);
            DateTime yearLater = today.AddYears(1);
            endDate = new DateTime(yearLater.Year, yearLater.Month, yearLater.Day);
            // When the recorded file reads correctly, loadXML replaces col, the dates, the weekday
            // flags and the counts; otherwise it shows an error message.
            loadXML(getDefaultPath());

            // Year, then month, then day: a year or month change refills the day list and selects
            // day 1, so the day is set last to land on today and load its item.
            cmbYear.Text = today.Year.ToString();
            cmbMonth.Text = today.Month.ToString();
            cmbDay.Text = today.Day.ToString();
            // The Setting tab starts read-only; the Edit button unlocks it.
            enableEdit(false);
            btnEdit.Text = "Edit";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the three tab pages and wires the event handlers. cmbSDay and cmbEDay get no
        /// handler, so their values matter only when btnSave_Click reads them.
        /// </summary>
        private void InitializeComponent() {
            this.tbpContent = new TabPage();
            this.lblDD = new Label();
            this.lblMM = new Label();
            this.lblYYYY = new Label();
            this.lblToBCV = new Label();
            this.lblFromBCV = new Label();
            this.btnRead = new Button();
            this.lblDays = new Label();
            this.cmbDay = new ComboBox();
            this.cmbMonth = new ComboBox();
            this.cmbYear = new ComboBox();
            this.ckbRead = new CheckBox();
            this.tbcStudy = new TabControl();
            this.tbpSetting = new TabPage();
            this.btnEdit = new Button();
            this.btnSave = new Button();
            this.cmbEDay = new ComboBox();
            this.cmbEMonth = new ComboBox();
            this.cmbEYear = new ComboBox();
            this.cmbSDay = new ComboBox();
            this.cmbSMonth = new ComboBox();
            this.cmbSYear = new ComboBox();
            this.btnLoad = new Button();
            this.lblEndDate = new Label();
            this.lblStartDate = new Label();
            this.lblSun = new Label();
            this.ckbSun = new CheckBox();
            this.lblSat = new Label();
            this.ckbSat = new CheckBox();
            this.lblFri = new Label();
            this.ckbFri = new CheckBox();
            this.lblThu = new Label();
            this.ckbThu = new CheckBox();
            this.lblWed = new Label();
            this.ckbWed = new CheckBox();
            this.lblTue = new Label();
            this.ckbTue = new CheckBox();
            this.lblMon = new Label();
            this.ckbMon = new CheckBox();
            this.lblDPW = new Label();
            this.tbpInfo = new TabPage();
            this.mainMenu1 = new MainMenu();

            this.tbpContent.SuspendLayout();
            this.tbcStudy.SuspendLayout();
            this.tbpSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbpContent
            // 
            this.tbpContent.Controls.Add(this.lblDD);
            this.tbpContent.Controls.Add(this.lblMM);
            this.tbpContent.Controls.Add(this.lblYYYY);
            this.tbpContent.Controls.Add(this.lblToBCV);
            this.tbpContent.Controls.Add(this.lblFromBCV);
            this.tbpContent.Controls.Add(this.btnRead);
            this.tbpContent.Controls.Add(this.lblDays);
            this.tbpContent.Controls.Add(this.cmbDay);
            this.tbpContent.Controls.Add(this.cmbMonth);
            this.tbpContent.Controls.Add(this.cmbYear);
            this.tbpContent.Controls.Add(this.ckbRead);
            this.tbpContent.Location = new System.Drawing.Point(0, 0);
            this.tbpContent.Name = "tbpContent";
            this.tbpContent.Size = new System.Drawing.Size(240, 203);
            this.tbpContent.Text = "Content";

            this.lblDD.Location = new System.Drawing.Point(112, 6);
            this.lblDD.Name = "lblDD";
            this.lblDD.Size = new System.Drawing.Size(42, 20);
            this.lblDD.Text = "DD";

            this.lblMM.Location = new System.Drawing.Point(68, 6);
            this.lblMM.Name = "lblMM";
            this.lblMM.Size = new System.Drawing.Size(42, 20);
            this.lblMM.Text = "MM";

            this.lblYYYY.Location = new System.Drawing.Point(12, 6);
            this.lblYYYY.Name = "lblYYYY";
            this.lblYYYY.Size = new System.Drawing.Size(54, 20);
            this.lblYYYY.Text = "YYYY";

            this.lblToBCV.Location = new System.Drawing.Point(12, 98);
            this.lblToBCV.Name = "lblToBCV";
            this.lblToBCV.Size = new System.Drawing.Size(210, 20);

            this.lblFromBCV.Location = new System.Drawing.Point(12, 76);
            this.lblFromBCV.Name = "lblFromBCV";
            this.lblFromBCV.Size = new System.Drawing.Size(210, 20);

            this.btnRead.Location = new System.Drawing.Point(12, 126);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(72, 24);
            this.btnRead.TabIndex = 5;
            this.btnRead.Text = "To read";
            this.btnRead.Click += new EventHandler(btnRead_Click);

            this.lblDays.Location = new System.Drawing.Point(12, 52);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(210, 20);

            this.cmbDay.Location = new System.Drawing.Point(110, 28);
            this.cmbDay.Name = "cmbDay";
            this.cmbDay.Size = new System.Drawing.Size(46, 22);
            this.cmbDay.TabIndex = 7;
            this.cmbDay.SelectedIndexChanged += new EventHandler(cmbDay_SelectedIndexChanged);

            this.cmbMonth.Location = new System.Drawing.Point(66, 28);
            this.cmbMonth.Name = "cmbMonth";
            this.cmbMonth.Size = new System.Drawing.Size(46, 22);
            this.cmbMonth.TabIndex = 8;
            this.cmbMonth.SelectedIndexChanged += new EventHandler(cmbMonth_SelectedIndexChanged);

            this.cmbYear.Location = new System.Drawing.Point(10, 28);
            this.cmbYear.Name = "cmbYear";
            this.cmbYear.Size = new System.Drawing.Size(58, 22);
            this.cmbYear.TabIndex = 9;
            this.cmbYear.SelectedIndexChanged += new EventHandler(cmbYear_SelectedIndexChanged);

            this.ckbRead.Location = new System.Drawing.Point(160, 28);
            this.ckbRead.Name = "ckbRead";
            this.ckbRead.Size = new System.Drawing.Size(62, 20);
            this.ckbRead.TabIndex = 10;
            this.ckbRead.Text = "Read";
            this.ckbRead.CheckStateChanged += new EventHandler(ckbRead_CheckStateChanged);

            // 
            // tbcStudy
            // 
            this.tbcStudy.Controls.Add(this.tbpContent);
            this.tbcStudy.Controls.Add(this.tbpSetting);
            this.tbcStudy.Controls.Add(this.tbpInfo);
            this.tbcStudy.Location = new System.Drawing.Point(0, 0);
            this.tbcStudy.Name = "tbcStudy";
            this.tbcStudy.SelectedIndex = 0;
            this.tbcStudy.Size = new System.Drawing.Size(240, 226);
            this.tbcStudy.TabIndex = 0;

            // 
            // tbpSetting
            // 
            this.tbpSetting.Controls.Add(this.btnEdit);
            this.tbpSetting.Controls.Add(this.btnSave);
            this.tbpSetting.Controls.Add(this.cmbEDay);
            this.tbpSetting.Controls.Add(this.cmbEMonth);
            this.tbpSetting.Controls.Add(this.cmbEYear);
            this.tbpSetting.Controls.Add(this.cmbSDay);
            this.tbpSetting.Controls.Add(this.cmbSMonth);
            this.tbpSetting.Controls.Add(this.cmbSYear);
            this.tbpSetting.Controls.Add(this.btnLoad);
            this.tbpSetting.Controls.Add(this.lblEndDate);
            this.tbpSetting.Controls.Add(this.lblStartDate);
            this.tbpSetting.Controls.Add(this.lblSun);
            this.tbpSetting.Controls.Add(this.ckbSun);
            this.tbpSetting.Controls.Add(this.lblSat);
            this.tbpSetting.Controls.Add(this.ckbSat);
            this.tbpSetting.Controls.Add(this.lblFri);
            this.tbpSetting.Controls.Add(this.ckbFri);
            this.tbpSetting.Controls.Add(this.lblThu);
            this.tbpSetting.Controls.Add(this.ckbThu);
            this.tbpSetting.Controls.Add(this.lblWed);
            this.tbpSetting.Controls.Add(this.ckbWed);
            this.tbpSetting.Controls.Add(this.lblTue);
            this.tbpSetting.Controls.Add(this.ckbTue);
            this.tbpSetting.Controls.Add(this.lblMon);
            this.tbpSetting.Controls.Add(this.ckbMon);
            this.tbpSetting.Controls.Add(this.lblDPW);
            this.tbpSetting.Location = new System.Drawing.Point(0, 0);
            this.tbpSetting.Name = "tbpSetting";
            this.tbpSetting.Size = new System.Drawing.Size(232, 200);
            this.tbpSetting.Text = "Setting";

            this.btnEdit.Location = new System.Drawing.Point(162, 122);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(62, 26);
            this.btnEdit.TabIndex = 0;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new EventHandler(btnEdit_Click);

            this.btnSave.Location = new System.Drawing.Point(162, 158);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(62, 26);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new EventHandler(btnSave_Click);

            this.cmbEDay.Location = new System.Drawing.Point(176, 97);
            this.cmbEDay.Name = "cmbEDay";
            this.cmbEDay.Size = new System.Drawing.Size(46, 22);
            this.cmbEDay.TabIndex = 2;

            this.cmbEMonth.Location = new System.Drawing.Point(132, 97);
            this.cmbEMonth.Name = "cmbEMonth";
            this.cmbEMonth.Size = new System.Drawing.Size(46, 22);
            this.cmbEMonth.TabIndex = 3;
            this.cmbEMonth.SelectedIndexChanged += new EventHandler(cmbEMonth_SelectedIndexChanged);

            this.cmbEYear.Location = new System.Drawing.Point(76, 97);
            this.cmbEYear.Name = "cmbEYear";
            this.cmbEYear.Size = new System.Drawing.Size(58, 22);
            this.cmbEYear.TabIndex = 4;
            this.cmbEYear.SelectedIndexChanged += new EventHandler(cmbEYear_SelectedIndexChanged);

            this.cmbSDay.Location = new System.Drawing.Point(176, 74);
            this.cmbSDay.Name = "cmbSDay";
            this.cmbSDay.Size = new System.Drawing.Size(46, 22);
            this.cmbSDay.TabIndex = 5;

            this.cmbSMonth.Location = new System.Drawing.Point(132, 74);
            this.cmbSMonth.Name = "cmbSMonth";
            this.cmbSMonth.Size = new System.Drawing.Size(46, 22);
            this.cmbSMonth.TabIndex = 6;
            this.cmbSMonth.SelectedIndexChanged += new EventHandler(cmbSMonth_SelectedIndexChanged);

            this.cmbSYear.Location = new System.Drawing.Point(76, 74);
            this.cmbSYear.Name = "cmbSYear";
            this.cmbSYear.Size = new System.Drawing.Size(58, 22);
            this.cmbSYear.TabIndex = 7;
            this.cmbSYear.SelectedIndexChanged += new EventHandler(cmbSYear_SelectedIndexChanged);

            this.btnLoad.Location = new System.Drawing.Point(102, 158);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(62, 26);
            this.btnLoad.TabIndex = 8;
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new EventHandler(btnLoad_Click);

            this.lblEndDate.Location = new System.Drawing.Point(2, 98);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(74, 20);
            this.lblEndDate.Text = "End Date:";

            this.lblStartDate.Location = new System.Drawing.Point(2, 74);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(74, 20);
            this.lblStartDate.Text = "Start Date:";

            this.lblSun.Location = new System.Drawing.Point(148, 32);
            this.lblSun.Name = "lblSun";
            this.lblSun.Size = new System.Drawing.Size(26, 20);
            this.lblSun.Text = "S";

            this.ckbSun.Location = new System.Drawing.Point(148, 52);
            this.ckbSun.Name = "ckbSun";
            this.ckbSun.Size = new System.Drawing.Size(26, 20);
            this.ckbSun.TabIndex = 12;

            this.lblSat.Location = new System.Drawing.Point(124, 32);
            this.lblSat.Name = "lblSat";
            this.lblSat.Size = new System.Drawing.Size(26, 20);
            this.lblSat.Text = "S";

            this.ckbSat.Location = new System.Drawing.Point(124, 52);
            this.ckbSat.Name = "ckbSat";
            this.ckbSat.Size = new System.Drawing.Size(26, 20);
            this.ckbSat.TabIndex = 14;

            this.lblFri.Location = new System.Drawing.Point(100, 32);
            this.lblFri.Name = "lblFri";
            this.lblFri.Size = new System.Drawing.Size(26, 20);
            this.lblFri.Text = "F";

            this.ckbFri.Location = new System.Drawing.Point(100, 52);
            this.ckbFri.Name = "ckbFri";
            this.ckbFri.Size = new System.Drawing.Size(26, 20);
            this.ckbFri.TabIndex = 16;

            this.lblThu.Location = new System.Drawing.Point(76, 32);
            this.lblThu.Name = "lblThu";
            this.lblThu.Size = new System.Drawing.Size(26, 20);
            this.lblThu.Text = "T";

            this.ckbThu.Location = new System.Drawing.Point(76, 52);
            this.ckbThu.Name = "ckbThu";
            this.ckbThu.Size = new System.Drawing.Size(26, 20);
            this.ckbThu.TabIndex = 18;

            this.lblWed.Location = new System.Drawing.Point(52, 32);
            this.lblWed.Name = "lblWed";
            this.lblWed.Size = new System.Drawing.Size(26, 20);
            this.lblWed.Text = "W";

            this.ckbWed.Location = new System.Drawing.Point(52, 52);
            this.ckbWed.Name = "ckbWed";
            this.ckbWed.Size = new System.Drawing.Size(26, 20);
            this.ckbWed.TabIndex = 20;

            this.lblTue.Location = new System.Drawing.Point(28, 32);
            this.lblTue.Name = "lblTue";
            this.lblTue.Size = new System.Drawing.Size(26, 20);
            this.lblTue.Text = "T";

            this.ckbTue.Location = new System.Drawing.Point(28, 52);
            this.ckbTue.Name = "ckbTue";
            this.ckbTue.Size = new System.Drawing.Size(26, 20);
            this.ckbTue.TabIndex = 22;

            this.lblMon.Location = new System.Drawing.Point(4, 32);
            this.lblMon.Name = "lblMon";
            this.lblMon.Size = new System.Drawing.Size(26, 20);
            this.lblMon.Text = "M";

            this.ckbMon.Location = new System.Drawing.Point(4, 52);
            this.ckbMon.Name = "ckbMon";
            this.ckbMon.Size = new System.Drawing.Size(26, 20);
            this.ckbMon.TabIndex = 24;

            this.lblDPW.Location = new System.Drawing.Point(2, 6);
            this.lblDPW.Name = "lblDPW";
            this.lblDPW.Size = new System.Drawing.Size(100, 20);
            this.lblDPW.Text = "Days per Week";

            // 
            // tbpInfo
            // 
            this.tbpInfo.Location = new System.Drawing.Point(0, 0);
            this.tbpInfo.Name = "tbpInfo";
            this.tbpInfo.Size = new System.Drawing.Size(232, 200);
            this.tbpInfo.Text = "Info";

            // 
            // BibleStudyDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tbcStudy);
            this.Menu = this.mainMenu1;
            this.Name = "BibleStudyDialog";
            this.Text = "Studying Bible";
            this.Activated += new EventHandler(BibleStudyDialog_Activated);

            this.tbpContent.ResumeLayout(false);
            this.tbcStudy.ResumeLayout(false);
            this.tbpSetting.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        //
        // YYYYMMDD related
        //
        private void cmbYear_SelectedIndexChanged(object sender, EventArgs e) {
            // A year or month change rebuilds the day list, which selects day 1 and so reloads the
            // content.
            updateDay();
        }

        private void cmbMonth_SelectedIndexChanged(object sender, EventArgs e) {
            updateDay();
        }

        private void cmbDay_SelectedIndexChanged(object sender, EventArgs e) {
            // Only the day combo calls loadContent directly; year and month changes reach it
            // through updateDay.
            loadContent();
        }

        /// <summary>
        /// Shows the plan item for the selected date. The date must lie between startDate and
        /// endDate, both inclusive. Its offset from startDate indexes day2index, and a non-negative
        /// entry there indexes col. Example: with startDate on the 1st, selecting the 4th gives
        /// dayIndex 3; if day2index[3] is 2, col[2] is shown.
        /// </summary>
        private void loadContent() {
            String yearStr = (String) cmbYear.Items[cmbYear.SelectedIndex];
            String monthStr = (String) cmbMonth.Items[cmbMonth.SelectedIndex];
            String dayStr = (String) cmbDay.Items[cmbDay.SelectedIndex];
            DateTime dt = new DateTime(int.Parse(yearStr), int.Parse(monthStr), int.Parse(dayStr));

            if (
                (dt.Subtract(startDate).Days >= 0) 
                    && 
                (dt.Subtract(endDate).Days <= 0)
            )
            {
                int dayIndex = dt.Subtract(startDate).Days;

                // A dayIndex past the end of day2index leaves the labels and currentDI unchanged.
                if (dayIndex < day2index.Count)
                {
                    int itemIndex = (int) day2index[dayIndex];

                    // -1 marks an inactive weekday, which falls through to reset.
                    if (itemIndex >= 0 && itemIndex < col.Count)
                    {
                        lblDays.Text = UICommon.BS_UI[32] + itemIndex;

                        currentDI = (DayItem) col[itemIndex];

                        // Statuses 1 to 3 mean the item was marked, so the box shows checked and
                        // locked. Setting Checked raises ckbRead_CheckStateChanged, which does
                        // nothing because Read is not 0.
                        if (currentDI.Read == 1 || currentDI.Read == 2 || currentDI.Read == 3) {
                            ckbRead.Checked = true;
                            ckbRead.Enabled = false;
                        } else {
                            ckbRead.Checked = false;
                            ckbRead.Enabled = true;
                        }

                        int bookNo = 0;
                        int chapterNo = 0;
                        int verseNo = 0;
                        // FromBCV is "book chapter:verse" with zero-based numbers. Text before the
                        // space is the book, text between the space and the colon is the chapter,
                        // and text after the colon is the verse. Example: "1 2:3" gives book 1,
                        // chapter 2, verse 3, shown as 3:4 after book 1's name. A string without a
                        // space or a colon makes Substring or Parse throw.
                        String rangeBCV = currentDI.FromBCV;
                        int mark1 = rangeBCV.IndexOf(" ");
                        int mark2 = rangeBCV.IndexOf(":");
                        bookNo = int.Parse(rangeBCV.Substring(0, mark1));
                        chapterNo = int.Parse(rangeBCV.Substring(mark1+1, mark2-mark1-1));
                        verseNo = int.Parse(rangeBCV.Substring(mark2+1));

                        lblFromBCV.Text = UICommon.BS_UI[33] +
                            bible._fullBookName[bookNo] + " " +
                            (chapterNo+1) + ":" + (verseNo+1);

                        // Packs the three numbers into one int, eight bits each, so the masks cut
                        // any value above 255. Example: book 1, chapter 2, verse 3 gives 0x010203,
                        // which is 66051.
                        startBCV = 
                            (((bookNo<<16)&0xFF0000)|
                             ((chapterNo<<8)&0x00FF00)|
                              (verseNo&0x0000FF)); //start

                        // Same parsing for the end of the range.
                        rangeBCV = currentDI.ToBCV;
                        mark1 = rangeBCV.IndexOf(" ");
                        mark2 = rangeBCV.IndexOf(":");
                        bookNo = int.Parse(rangeBCV.Substring(0, mark1));
                        chapterNo = int.Parse(rangeBCV.Substring(mark1+1, mark2-mark1-1));
                        verseNo = int.Parse(rangeBCV.Substring(mark2+1));

                        lblToBCV.Text = UICommon.BS_UI[34] +
                            bible._fullBookName[bookNo] + " " +
                            (chapterNo+1) + ":" + (verseNo+1);

                        endBCV = 
                            (((bookNo<<16)&0xFF0000)|
                             ((chapterNo<<8)&0x00FF00)|
                              (verseNo&0x0000FF)); //end
                    } else {
                        reset();
                    }
                }

            } else {
                // update the UI with default content
                reset();
            }
        }

        /// <summary>
        /// Clears the Content tab for a date with no reading. Unchecking raises
        /// ckbRead_CheckStateChanged, which returns before touching the null currentDI because it
        /// tests Checked first.
        /// </summary>
        private void reset()
        {
            currentDI = null;
            ckbRead.Checked = false;
            ckbRead.Enabled = false;
            lblDays.Text = UICommon.BS_UI[4];
            lblFromBCV.Text = "";
            lblToBCV.Text = "";
        }

        /// <summary>
        /// Fills cmbDay with the days of the selected month, counted as the span from the 1st to
        /// the 1st of the next month. Example: February 2024 gives 29 and April gives 30. Selecting
        /// index 0 raises cmbDay's handler, so the content for the 1st is loaded.
        /// </summary>
        private void updateDay() 
        {
            // During construction the year is set before any month exists.
            if (cmbYear.SelectedIndex < 0 || cmbMonth.SelectedIndex < 0) {
                return;
            }

            String yearStr = (String) cmbYear.Items[cmbYear.SelectedIndex];
            String monthStr = (String) cmbMonth.Items[cmbMonth.SelectedIndex];

            DateTime beginDT = new DateTime(int.Parse(yearStr), int.Parse(monthStr), 1);
            DateTime endDT = beginDT.AddMonths(1);
            TimeSpan days = endDT.Subtract(beginDT);
            int span = days.Days;

            cmbDay.Items.Clear();
            for (int i=1; i<=span; i++) {
                cmbDay.Items.Add(i.ToString());
            }
            cmbDay.SelectedIndex = 0;
        }


        //
        // YYYYMMDD 2 related
        //
        private void cmbSYear_SelectedIndexChanged(object sender, EventArgs e) {
            updateSDay();
        }

        private void cmbSMonth_SelectedIndexChanged(object sender, EventArgs e) {
            updateSDay();
        }

        /// <summary>
        /// Same month-length rule as updateDay, for the start date; cmbSDay has no handler, so
        /// nothing else follows.
        /// </summary>
        private void updateSDay() 
        {
            if (cmbSYear.SelectedIndex < 0 || cmbSMonth.SelectedIndex < 0) {
                return ;
            }

            String yearStr = (String) cmbSYear.Items[cmbSYear.SelectedIndex];
            String monthStr = (String) cmbSMonth.Items[cmbSMonth.SelectedIndex];

            DateTime beginDT = new DateTime(int.Parse(yearStr), int.Parse(monthStr), 1);
            DateTime endDT = beginDT.AddMonths(1);
            TimeSpan days = endDT.Subtract(beginDT);
            int span = days.Days;

            cmbSDay.Items.Clear();
            for (int i=1; i<=span; i++) {
                cmbSDay.Items.Add(i.ToString());
            }
            cmbSDay.SelectedIndex = 0;
        }

        private void cmbEMonth_SelectedIndexChanged(object sender, EventArgs e) {
            updateEDay();
        }

        private void cmbEYear_SelectedIndexChanged(object sender, EventArgs e) {
            updateEDay();
        }

        /// <summary>
        /// Same month-length rule, for the end date combos.
        /// </summary>
        private void updateEDay() 
        {
            if (cmbEYear.SelectedIndex < 0 || cmbEMonth.SelectedIndex < 0) {
                return;
            }

            String yearStr = (String) cmbEYear.Items[cmbEYear.SelectedIndex];
            String monthStr = (String) cmbEMonth.Items[cmbEMonth.SelectedIndex];

            DateTime beginDT = new DateTime(int.Parse(yearStr), int.Parse(monthStr), 1);
            DateTime endDT = beginDT.AddMonths(1);
            TimeSpan days = endDT.Subtract(beginDT);
            int span = days.Days;

            cmbEDay.Items.Clear();
            for (int i=1; i<=span; i++) {
                cmbEDay.Items.Add(i.ToString());
            }
            cmbEDay.SelectedIndex = 0;
        }

        /// <summary>
        /// After confirmation, loadXML with an empty path asks for a file; cancelling the file
        /// dialog leaves the current plan loaded.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(UICommon.BS_UI[29], "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (dr == DialogResult.Yes) {
                loadXML("");
            }
        }

        /// <summary>
        /// Reads a .bsx plan; an empty path shows an open dialog and goes on only if the chosen
        /// file exists. The file needs a dayperweek element. With it, the start and end dates set
        /// the Setting combos and fields, buildDay2Index maps days to items, the path is recorded
        /// in extra.xml, and the selected date is shown again. The finally block hands whatever was
        /// counted to the statistics panel, even after an error.
        /// </summary>
        private void loadXML(String path) {
            OpenFileDialog ofd = null;

            if (path.Length <= 0) {
                ofd = new OpenFileDialog();
                ofd.Filter = "Reading Plan *.bsx|*.bsx";
                ofd.ShowDialog();
                if (ofd.FileName.Length > 0 && File.Exists(ofd.FileName)) {
                    path = ofd.FileName;
                }
            }

            if (path.Length > 0) {
                currentPath = path;
                // col and the counters are emptied before reading, so a file that fails partway
                // leaves only the items read so far.
                col.Clear();

                XmlTextReader reader = null;
                String endDateStr = "";
                String startDateStr = "";
                bool dayPerWeekSet = false;

                try {
                    totalNo = 0;
                    readMatch = 0;
                    readPass = 0;
                    readFuture = 0;
                    reader = new XmlTextReader(path);
                    // With no resolver set, the reader does not fetch external entities or DTDs.
                    reader.XmlResolver = null;

                    while (reader.Read()) {
                        if (reader.NodeType == XmlNodeType.Element) {
                            switch (reader.Name) {
                                case "dayperweek" :
                                    dayPerWeekSet = true;
                                    // ReadBinHex decodes up to seven bytes straight into the
                                    // shared dayPerWeek array. Any non-zero byte checks the
                                    // matching box, but buildDay2Index counts a day only when its
                                    // byte is exactly 1.
                                    int s = reader.ReadBinHex(dayPerWeek, 0, 7);

                                    if (dayPerWeek[0] == 0) {
                                        ckbMon.Checked = false;
                                    } else {
                                        ckbMon.Checked = true;
                                    }

                                    if (dayPerWeek[1] == 0) {
                                        ckbTue.Checked = false;
                                    } else {
                                        ckbTue.Checked = true;
                                    }

                                    if (dayPerWeek[2] == 0) {
                                        ckbWed.Checked = false;
                                    } else {
                                        ckbWed.Checked = true;
                                    }

                                    if (dayPerWeek[3] == 0) {
                                        ckbThu.Checked = false;
                                    } else {
                                        ckbThu.Checked = true;
                                    }

                                    if (dayPerWeek[4] == 0) {
                                        ckbFri.Checked = false;
                                    } else {
                                        ckbFri.Checked = true;
                                    }

                                    if (dayPerWeek[5] == 0) {
                                        ckbSat.Checked = false;
                                    } else {
                                        ckbSat.Checked = true;
                                    }

                                    if (dayPerWeek[6] == 0) {
                                        ckbSun.Checked = false;
                                    } else {
                                        ckbSun.Checked = true;
                                    }
                                    break;

                                // The dates are kept as text and applied only after the whole file
                                // is read, and only when dayperweek was present.
                                case "startdate" :
                                    startDateStr = reader.ReadString();
                                    break;

                                case "enddate" :
                                    endDateStr = reader.ReadString();
                                    break;

                                // An item is built when its r element is read, using the from and
                                // to values seen before it, so r must come last inside item and
                                // must parse as a byte. A status other than 1, 2 or 3 adds to
                                // totalNo only.
                                case "item" :
                                    String fromBCV = "";
                                    String toBCV = "";
                                    byte readStatus = 0;
                                    bool successState = false;
                                    if (reader.NodeType == XmlNodeType.Element) {
                                        while (reader.Read() && successState == false) {
                                            switch (reader.Name) {
                                                case "day":
                                                    break;
                                                case "from":
                                                    fromBCV = reader.ReadString();
                                                    break;
                                                case "to":
                                                    toBCV = reader.ReadString();
                                                    break;
                                                case "r":
                                                    readStatus = byte.Parse(reader.ReadString());
                                                    DayItem loadedItem = new DayItem(fromBCV, toBCV, readStatus);
                                                    col.Add(loadedItem);
                                                    successState = true;
                                                    totalNo++;
                                                    if (readStatus == 1) {
                                                        readMatch++;
                                                    } else if (readStatus == 2) {
                                                        readPass++;
                                                    } else if (readStatus == 3) {
                                                        readFuture++;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // Without dayperweek the file is reported as invalid. The items stay in col,
                    // but day2index, the recorded path and the shown content are not updated.
                    if (dayPerWeekSet == true) {
                        // Start Date right now
                        if (startDateStr.Length > 0) {
                            try {
                                // DateTime.Parse uses the current culture, as does the
                                // ToShortDateString call that saveXML uses to write these dates.
                                DateTime startDT = DateTime.Parse(startDateStr);
                                // Year and month changes refill cmbSDay and select day 1, so the
                                // day is set last.
                                cmbSYear.Text = startDT.Year.ToString();
                                cmbSMonth.Text = startDT.Month.ToString();
                                cmbSDay.Text = startDT.Day.ToString();

                                startDate = startDT;    // update 
                            } catch (Exception eei) {
                                MessageBox.Show("[E] BSD LX: " + eei.Message);
                            }
                        }

                        // End Date right now
                        if (endDateStr.Length > 0) {
                            try {
                                DateTime endDT = DateTime.Parse(endDateStr);
                                cmbEYear.Text = endDT.Year.ToString();
                                cmbEMonth.Text = endDT.Month.ToString();
                                cmbEDay.Text = endDT.Day.ToString();

                                endDate = endDT;    // update 
                            } catch (Exception eei) {
                                MessageBox.Show("[E] BSD LX: " + eei.Message + "{" + path + "}");
                            }
                        }

                        // Must follow the date updates so the map spans the new startDate to
                        // endDate, and must precede loadContent, which reads it.
                        buildDay2Index();
                        saveDefaultPath(path);
                        loadContent();
                    } else {
                        MessageBox.Show("[E] BSD LX: Invalid {" + path + "}");
                    }

                } catch (Exception ei) {
                    MessageBox.Show("[E] BSD LX: " + ei.Message + "{" + path + "}");
                } finally {
                    if (reader != null) {
                        reader.Close();
                    }

                    sp.setValue(totalNo, readMatch, readPass, readFuture);
                }
            }
        }

        /// <summary>
        /// Returns the inner XML of the biblestudy element in extra.xml beside the executing
        /// assembly, taking the last one read if there are several. Read errors are ignored.
        /// Without such an element the assembly's directory itself is returned, and loadXML then
        /// tries to open that directory as a plan.
        /// </summary>
        private String getDefaultPath()
        {
            String result = null;
            XmlTextReader reader = null;
            String fennorix_location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            try {
                reader = new XmlTextReader(fennorix_location + "\\extra.xml");
                reader.XmlResolver = null;
                while (reader.Read()) {
                    if (reader.Name == "biblestudy") {
                        result = reader.ReadInnerXml();
                    }
                }
                
            } catch {
            } finally {
                if (reader != null) {
                    reader.Close();
                }
            }

            if (result == null) {
                result = fennorix_location;
            }

            return result;
        }

        /// <summary>
        /// Records dest as the plan path in extra.xml. The document is saved to extra1.xml and then
        /// copied over extra.xml. Only the first biblestudy element changes; if there is none,
        /// node is null, the catch reports the error and extra.xml stays as it is. An empty dest
        /// does nothing.
        /// </summary>
        private void saveDefaultPath(String dest)
        {
            if (dest.Length > 0) {
                XmlTextReader reader = null;
                XmlDocument doc = null;
                String fennorix_location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                try {
                    reader = new XmlTextReader(fennorix_location + "\\extra.xml");
                    reader.XmlResolver = null;
                    doc = new XmlDocument();
                    doc.Load(reader);
                    XmlElement root = doc.DocumentElement;
                    XmlNodeList elemList = root.GetElementsByTagName("biblestudy");
                    XmlNode node = elemList[0];
                    node.InnerXml = dest;
                    // The document goes to a second file first, because reader still holds
                    // extra.xml open at this point.
                    doc.Save(fennorix_location + "\\extra1.xml");
                    // The reader on extra.xml is closed first, so the file is no longer held open
                    // when it is overwritten.
                    reader.Close();
                    File.Copy(fennorix_location + "\\extra1.xml", fennorix_location + "\\extra.xml", true);
                } catch (Exception exc) {
                    MessageBox.Show("[E] BSD SDP: " + exc.Message);
                } finally {
                    if (reader != null) {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new plan from the Setting tab. The end date must not be before the start date.
        /// SelectionDialog then asks for the first and last verse, the count from getChapterNumber
        /// is spread over the active days, and saveXML writes the plan and reloads it. Whatever the
        /// answer, the method ends by toggling the Edit button, which leaves edit mode because Save
        /// is enabled only in it.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(UICommon.BS_UI[30], "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            // reading plan
            if (dr == DialogResult.Yes) {
                int sY = int.Parse(cmbSYear.Text);    //year
                int sM = int.Parse(cmbSMonth.Text);
                int sD = int.Parse(cmbSDay.Text);

                int eY = int.Parse(cmbEYear.Text);    //year
                int eM = int.Parse(cmbEMonth.Text);
                int eD = int.Parse(cmbEDay.Text);

                try {
                    DateTime sDate = new DateTime(sY, sM, sD);
                    DateTime eDate = new DateTime(eY, eM, eD);
                    // An end date before the start date skips to the final toggle.
                    if (eDate.Subtract(sDate).Days >= 0) {
                        SelectionDialog selection = new SelectionDialog(bone);
                        selection.setBible2(bible, bible, true);
                        selection.ShowDialog();

                        if (selection.IsCancel == false) {
                            // what chapters and verses we want to read
                            String bcv1 = selection.getSelectedBCV1();
                            String bcv2 = selection.getSelectedBCV2();

                            int pos;
                            // Selection strings look like "book chapter:verse". The book is kept
                            // as returned, while chapter and verse lose one to become zero-based
                            // like the stored values. Example: "1 3:5" gives book 1, chapter 2,
                            // verse 4.
                            pos = bcv1.IndexOf(" ");
                            int mark = 0;
                            int book = int.Parse(bcv1.Substring(0, pos++));
                            mark = bcv1.IndexOf(":");
                            int chapter  = int.Parse(bcv1.Substring(pos, mark-pos)) - 1;
                            mark++;
                            int verse  = int.Parse(bcv1.Substring(mark)) - 1;

                            pos = bcv2.IndexOf(" ");
                            int book2 = int.Parse(bcv2.Substring(0, pos++));
                            mark = bcv2.IndexOf(":");
                            int chapter2  = int.Parse(bcv2.Substring(pos, mark-pos)) - 1;
                            mark++;
                            int verse2  = int.Parse(bcv2.Substring(mark)) - 1;

                            // calc. diff.
                            int total_no = bible.getChapterNumber(book, chapter, book2, chapter2);
                            // End of the chosen range, packed like startBCV. Because book, chapter
                            // and verse fill separate byte fields, comparing packed values orders
                            // positions by book, then chapter, then verse.
                            int end_position_2 = ((book2 << 16) & 0xFF0000) |
                                                ((chapter2 << 8) & 0x00FF00) | 
                                                (verse2 & 0x0000FF);

                            // Count of checked weekdays from sDate to eDate inclusive. With none
                            // checked it is 0, the division below throws, and the catch shows the
                            // error.
                            int activeDays = getActiveDays(sDate, eDate);
                            // Integer division plus one, so activeDays times chaptersPerDay always
                            // exceeds total_no. Example: 100 over 30 active days gives 3 + 1 = 4
                            // per day, covering 120; 90 over 30 days also gives 4.
                            int chaptersPerDay = (total_no / activeDays) + 1;

                            // One slot per active day. Slots left after the range ends stay null,
                            // and saveXML skips null slots.
                            DayItem[] dayItem = new DayItem[activeDays];
                            
                            int start_position = ((book << 16) & 0xFF0000) | ((chapter << 8) & 0x00FF00) | (verse & 0x0000FF);
                            int end_position = start_position;
                            for (int i=0; i<dayItem.Length; i++)
                            {
                                // Each item runs from start_position to what getNextBCV returns
                                // for chaptersPerDay, bounded by book2 and chapter2. The next item
                                // starts where getNextBCV, called with a count of 1 and the false
                                // flag, leads from this end.
                                end_position = bible.getNextBCV(start_position, book2, chapter2, chaptersPerDay, true);
                                dayItem[i] = new DayItem(
                                    ((start_position >> 16) & 0xFF)+" "+
                                        ((start_position >> 8) & 0xFF)+":"+
                                        (start_position & 0xFF),
                                    ((end_position >> 16) & 0xFF)+" "+
                                        ((end_position >> 8) & 0xFF)+":"+
                                        (end_position & 0xFF),
                                    0);

                                // Stops once an item reaches or passes the chosen end, using the
                                // packed ordering.
                                if (end_position >= end_position_2)
                                    break;

                                start_position = bible.getNextBCV(end_position, book2, chapter2, 1, false);
                            }
                            
                            //saveBSXFile
                            saveXML("", sDate, eDate, dayItem);
                        }
                    }
                } catch (Exception eee) {
                    MessageBox.Show("[E] BSD SC: " + eee.Message);
                }
            }

            btnEdit_Click(sender, e);
        }

        /// <summary>
        /// Writes a plan file. An empty path opens a save dialog preset to currentPath, and
        /// cancelling writes nothing. The weekday flags come from the checkboxes, not from
        /// dayPerWeek. Afterward the path is recorded in extra.xml, and loadXML reads the file
        /// back, which rebuilds col, the counts and day2index from what was written.
        /// </summary>
        private void saveXML(String path, DateTime sd, DateTime ed, Object dayItem)
        {
            SaveFileDialog sfd = null;
            int i = 0;

            if (path.Length <= 0) {
                sfd = new SaveFileDialog();
                sfd.FileName = currentPath;
                sfd.Filter = "Reading Plan *.bsx|*.bsx";
                if (sfd.ShowDialog() == DialogResult.OK && sfd.FileName.Length > 0) {
                    path = sfd.FileName;
                }
            }

            if (path.Length > 0) {
                // The parameter is typed Object, but the cast requires callers to pass a
                // DayItem[].
                DayItem[] dayItems = (DayItem[]) dayItem;
                XmlTextWriter writer = null;

                // 1 for a checked box and 0 otherwise, Monday first, which is the layout loadXML
                // reads back into dayPerWeek.
                byte[] buffer = new byte[7];
                if (ckbMon.Checked == true) {
                    buffer[0] = 1;
                } else {
                    buffer[0] = 0;
                }

                if (ckbTue.Checked == true) {
                    buffer[1] = 1;
                } else {
                    buffer[1] = 0;
                }

                if (ckbWed.Checked == true) {
                    buffer[2] = 1;
                } else {
                    buffer[2] = 0;
                }

                if (ckbThu.Checked == true) {
                    buffer[3] = 1;
                } else {
                    buffer[3] = 0;
                }

                if (ckbFri.Checked == true) {
                    buffer[4] = 1;
                } else {
                    buffer[4] = 0;
                }

                if (ckbSat.Checked == true) {
                    buffer[5] = 1;
                } else {
                    buffer[5] = 0;
                }

                if (ckbSun.Checked == true) {
                    buffer[6] = 1;
                } else {
                    buffer[6] = 0;
                }

                try {
                    writer = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    // Passing true writes the XML declaration with standalone="yes".
                    writer.WriteStartDocument(true);

                    writer.WriteStartElement("readingbible");
                        writer.WriteStartElement("dayperweek");
                        // The seven bytes as hex text; with every day checked this is
                        // "01010101010101".
                        writer.WriteBinHex(buffer, 0, buffer.Length);
                        writer.WriteEndElement();

                        // Start Date
                        writer.WriteStartElement("startdate");
                        writer.WriteString(sd.ToShortDateString());
                        writer.WriteEndElement();

                        // End Date
                        writer.WriteStartElement("enddate");
                        writer.WriteString(ed.ToShortDateString());
                        writer.WriteEndElement();

                        // day holds the array position, so skipped null slots leave gaps in the
                        // numbering; loadXML ignores day when reading.
                        for (i=0; i<dayItems.Length; i++) {
                        if (dayItems[i] != null) {
                            writer.WriteStartElement("item");
                                writer.WriteStartElement("day");
                                writer.WriteString(i.ToString());
                                writer.WriteEndElement();

                                writer.WriteStartElement("from");
                                writer.WriteString(dayItems[i].FromBCV);
                                writer.WriteEndElement();

                                writer.WriteStartElement("to");
                                writer.WriteString(dayItems[i].ToBCV);
                                writer.WriteEndElement();

                                // r is written last because loadXML builds the item when it
                                // reaches r.
                                writer.WriteStartElement("r");
                                writer.WriteString(dayItems[i].Read.ToString());
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                } catch (Exception el) {
                    // i shows which item the writer had reached when the error occurred.
                    MessageBox.Show("[E] BSD SX: " + el.Message + "[" + i+ "]");
                } finally {
                    if (writer != null) {
                        writer.Close();
                    }
                }

                // Runs after the finally block, whether or not the write succeeded.
                saveDefaultPath(path);

                // load again
                loadXML(path);
            }
        }

        private void updateScreen() 
        {
        }

        /// <summary>
        /// Rebuilds day2index for startDate through endDate inclusive, with one entry per day. Each
        /// day whose byte in dayPerWeek is exactly 1 gets the next item number p, counting from 0;
        /// other days keep -1. Example: a start on a Saturday with only Monday to Friday active
        /// gives -1, -1, then 0 for the Monday. loadContent relies on these numbers matching col's
        /// order.
        /// </summary>
        private void buildDay2Index() {
            int totalDays = endDate.Subtract(startDate).Days + 1;
            int p = 0;
            int j = 0;
            day2index = new ArrayList(totalDays);

            for (j = 0; j<totalDays; j++)
            {
                day2index.Add(-1);
                DateTime dtx = startDate.AddDays(j);

                switch (dtx.DayOfWeek) {
                    case DayOfWeek.Monday:
                        if (dayPerWeek[0] == 1)
                        {
                            day2index[j] = p++;
                        }
                        break;
                    case DayOfWeek.Tuesday:
                        if (dayPerWeek[1] == 1)
                        {
                            day2index[j] = p++;
                        }
                        break;
                    case DayOfWeek.Wednesday:
                        if (dayPerWeek[2] == 1) {
                            day2index[j] = p++;
                        }
                        break;
                    case DayOfWeek.Thursday:
                        if (dayPerWeek[3] == 1) {
                            day2index[j] = p++;
                        }
                        break;
                    case DayOfWeek.Friday:
                        if (dayPerWeek[4] == 1) {
                            day2index[j] = p++;
                        }
                        break;
                    case DayOfWeek.Saturday:
                        if (dayPerWeek[5] == 1) {
                            day2index[j] = p++;
                        }
                        break;
                    case DayOfWeek.Sunday:
                        if (dayPerWeek[6] == 1) {
                            day2index[j] = p++;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Counts the days from sd to ed inclusive whose weekday box is checked. It reads the
        /// checkboxes rather than dayPerWeek, so it follows the settings being edited. Example: one
        /// Monday-to-Sunday week with Mon, Wed and Fri checked gives 3.
        /// </summary>
        private int getActiveDays(DateTime sd, DateTime ed) 
        {
            int totalDays = ed.Subtract(sd).Days + 1;
            int j = 0;
            int p = 0;
            for (j = 0; j<totalDays; j++) {
                DateTime dtx = sd.AddDays(j);

                switch (dtx.DayOfWeek) {
                    case DayOfWeek.Monday:
                        if (ckbMon.Checked) {
                            p++;
                        }
                        break;
                    case DayOfWeek.Tuesday:
                        if (ckbTue.Checked) {
                            p++;
                        }
                        break;
                    case DayOfWeek.Wednesday:
                        if (ckbWed.Checked) {
                            p++;
                        }
                        break;
                    case DayOfWeek.Thursday:
                        if (ckbThu.Checked) {
                            p++;
                        }
                        break;
                    case DayOfWeek.Friday:
                        if (ckbFri.Checked) {
                            p++;
                        }
                        break;
                    case DayOfWeek.Saturday:
                        if (ckbSat.Checked) {
                            p++;
                        }
                        break;
                    case DayOfWeek.Sunday:
                        if (ckbSun.Checked) {
                            p++;
                        }
                        break;
                }
            }

            return (p);
        }

        // -------------------------------------
        private void ckbRead_CheckStateChanged(object sender, EventArgs e) {
            // Checked is tested before currentDI, which reset leaves null. A Read other than 0
            // also stops here, which covers loadContent checking a day that is already marked.
            if (ckbRead.Checked == true && currentDI.Read == 0) {
                DialogResult dr = MessageBox.Show(UICommon.BS_UI[28], "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (dr == DialogResult.Yes)
                {
                    // The status compares the viewed date with today: the same day gives 1, an
                    // earlier date 2, and a later date 3. Example: marking yesterday's reading
                    // today gives 2 and raises readPass.
                    DateTime dt = new DateTime(
                        int.Parse(cmbYear.Text), 
                        int.Parse(cmbMonth.Text), 
                        int.Parse(cmbDay.Text));

                    if (dt.Subtract(DateTime.Today).Days == 0) {
                        currentDI.Read = 1;
                        readMatch++;
                    } else if (dt.Subtract(DateTime.Today).Days < 0) {
                        currentDI.Read = 2;
                        readPass++;
                    } else {
                        currentDI.Read = 3;
                        readFuture++;
                    }

                    // Reached when every item counted in totalNo has been marked.
                    if ((readMatch+readPass+readFuture) >= totalNo) {
                        MessageBox.Show("The reading plan is complete, please reset");
                    }
                    sp.setValue(totalNo, readMatch, readPass, readFuture);

                    // save the result
                    DayItem[] dayItem = new DayItem[col.Count];
                    // saveXML casts its argument to DayItem[], so col is copied into an array that
                    // carries the updated status.
                    for (int i=0;i<dayItem.Length; i++)
                    {
                        DayItem storedItem = (DayItem)col[i];
                        dayItem[i] = new DayItem(storedItem.FromBCV, storedItem.ToBCV, storedItem.Read);
                    }

                    // getDefaultPath returns the path recorded by the last successful load, so no
                    // save dialog appears. saveXML then reloads the file, which recounts the
                    // statuses from disk.
                    saveXML(getDefaultPath(), startDate, endDate, dayItem);

                    // Shows the date again from the reloaded col, now checked and locked.
                    loadContent();
                } else {
                    // Declining unchecks the box, which raises this handler again; that call
                    // returns at the first test.
                    ckbRead.Checked = false;
                }
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            // The caller can read IsRead, StartBCV and EndBCV after this close.
            isRead = true;
            this.Close();
        }

        private void BibleStudyDialog_Activated(object sender, EventArgs e)
        {
            // Each activation clears the flag, so it stays true only when btnRead closed the
            // dialog.
            isRead = false;
        }

        public bool IsRead {
            get { return isRead; }
        }

        /// <summary>
        /// Packed start of the last item shown, in the layout built in loadContent; EndBCV below
        /// gives the matching end.
        /// </summary>
        public int StartBCV
        {
            get { return startBCV; }
        }

        public int EndBCV
        {
            get { return endBCV; }
        }

        // -------------------------------------
        private void tbpInfo_Resize(object sender, EventArgs e)  {
            // Keeps the statistics panel filling the Info tab.
            sp.Size = new Size(tbpInfo.Width, tbpInfo.Height);
        }

        /// <summary>
        /// Locks or unlocks the weekday boxes, the start and end date combos, and Save. Unlocking
        /// also checks all seven days, so each edit starts with every day active; locking leaves
        /// the boxes as they are.
        /// </summary>
        private void enableEdit(bool isEnable) 
        {
            ckbMon.Enabled = isEnable;
            ckbTue.Enabled = isEnable;
            ckbWed.Enabled = isEnable;
            ckbThu.Enabled = isEnable;
            ckbFri.Enabled = isEnable;
            ckbSat.Enabled = isEnable;
            ckbSun.Enabled = isEnable;

            cmbSYear.Enabled = isEnable;
            cmbSMonth.Enabled = isEnable;
            cmbSDay.Enabled = isEnable;

            cmbEYear.Enabled = isEnable;
            cmbEMonth.Enabled = isEnable;
            cmbEDay.Enabled = isEnable;

            btnSave.Enabled = isEnable;

            if (isEnable == true)
            {
                ckbMon.Checked = isEnable;
                ckbTue.Checked = isEnable;
                ckbWed.Checked = isEnable;
                ckbThu.Checked = isEnable;
                ckbFri.Checked = isEnable;
                ckbSat.Checked = isEnable;
                ckbSun.Checked = isEnable;
            }
        }

        /// <summary>
        /// Toggles edit mode by comparing the button text with BS_UI[19], the text setUILanguage
        /// gives the button. Any other text is taken to mean edit mode is on, including the "Edit"
        /// set in the constructor when the table holds different text.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (btnEdit.Text.Equals(UICommon.BS_UI[19]))
            {
                enableEdit(true);
                btnEdit.Text = UICommon.BS_UI[27];
            }
            else
            {
                enableEdit(false);
                btnEdit.Text = UICommon.BS_UI[19];
            }
        }

        /// <summary>
        /// Applies the BS_UI strings and the label fonts. It sets btnEdit to BS_UI[19], so calling
        /// it during edit mode makes the next Edit click enable editing again instead of leaving
        /// it.
        /// </summary>
        public void setUILanguage() 
        {
            this.Text = UICommon.BS_UI[31];

            lblYYYY.Text = UICommon.BS_UI[0];
            lblMM.Text = UICommon.BS_UI[1];
            lblDD.Text = UICommon.BS_UI[2];

            ckbRead.Text = UICommon.BS_UI[3];
            btnRead.Text = UICommon.BS_UI[5];

            tbpContent.Text = UICommon.BS_UI[6];
            tbpSetting.Text = UICommon.BS_UI[7];
            tbpInfo.Text = UICommon.BS_UI[8];
            
            lblDPW.Text = UICommon.BS_UI[9];
            lblMon.Text = UICommon.BS_UI[10];
            lblTue.Text = UICommon.BS_UI[11];
            lblWed.Text = UICommon.BS_UI[12];
            lblThu.Text = UICommon.BS_UI[13];
            lblFri.Text = UICommon.BS_UI[14];
            lblSat.Text = UICommon.BS_UI[15];
            lblSun.Text = UICommon.BS_UI[16];

            lblStartDate.Text = UICommon.BS_UI[17];
            lblEndDate.Text = UICommon.BS_UI[18];

            btnEdit.Text = UICommon.BS_UI[19];
            btnLoad.Text = UICommon.BS_UI[20];
            btnSave.Text = UICommon.BS_UI[21];

            SettingInfo sif = bone.SIF2;
            // The three reading labels use the face and style of bone.SIF2's Font1 at
            // SettingInfo.DEFAULT_FS.
            lblDays.Font = new Font(sif.Font1.Name, SettingInfo.DEFAULT_FS, sif.Font1.Style);
            lblFromBCV.Font = new Font(sif.Font1.Name, SettingInfo.DEFAULT_FS, sif.Font1.Style);
            lblToBCV.Font = new Font(sif.Font1.Name, SettingInfo.DEFAULT_FS, sif.Font1.Style);
        }

        /// <summary>
        /// One day's reading: start and end as "book chapter:verse" strings with zero-based
        /// numbers, and a read status of 0 when unmarked, or 1, 2 or 3 when marked on, after or
        /// before its day.
        /// </summary>
        private class DayItem
        {
            private string fromBCV;
            private string toBCV;
            private byte read;

            public DayItem(string fromBCV, string toBCV, byte read)
            {
                this.fromBCV = fromBCV;
                this.toBCV = toBCV;
                this.read = read;
            }

            public string FromBCV
            {
                get { return fromBCV; }
            }

            public string ToBCV
            {
                get { return toBCV; }
            }

            /// <summary>
            /// Only the status changes after construction; ckbRead_CheckStateChanged sets it.
            /// </summary>
            public byte Read
            {
                get { return read; }
                set { read = value; }
            }
        }

    }
}

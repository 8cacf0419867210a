/*
 * Shows a day-by-day reading plan from a Calendar. A top combo and one sub combo per deeper level
 * navigate the plan's index, and an image pane and a text pane show the chosen day's content on
 * either side of a draggable separator. genDate2index maps each plan day to a calendar date,
 * counting from startDate and skipping weekdays the plan excludes. That map (col) turns combo
 * picks, the date picker and today into day indices passed to Calendar.getContent. Content and
 * images come back through Calendar events, whose handlers resize the panes. Read flags and the
 * start date are kept in an XML file beside the executable, loaded once in the constructor and
 * rewritten when a day is marked read or the plan restarts.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using pelvovio.db;

namespace pelvovio.ui
{
	/// <summary>
	/// Holds the combos, the hidden date picker ccl, the image pane si and the text pane tw as
	/// child controls; si sits above the separator rectangle and tw below it, and both move when
	/// the separator moves.
	/// </summary>
	public class CalendarWindow : System.Windows.Forms.Panel, IWindow
	{
		/// <summary>
		/// Raised by tw_BibleEvent with the same three values the text window reports.
		/// </summary>
		public delegate void BibleDelegate(int b, int c, int v);
		public event BibleDelegate BibleEvent;

		/// <summary>
		/// Raised with the position of the picked item inside the combo it was picked from, which
		/// is not the plan's day index.
		/// </summary>
		public delegate void IndexChangedDelegate(int index);
		public event IndexChangedDelegate IndexChanged;

		private BibleOne bone;
		private Calendar cal;
        private CalendarControl ccl;

		/// <summary>
		/// Height in pixels of the draggable bar; HALF_SEPARATOR_HEIGHT lets the bar sit half past
		/// the bottom edge when only the image is shown.
		/// </summary>
		static int SEPARATOR_HEIGHT = 6;
		static int HALF_SEPARATOR_HEIGHT = SEPARATOR_HEIGHT / 2;
		private System.Drawing.Rectangle separator;

		/// <summary>
		/// Mouse-down point inside the separator; -1 in both means no drag is in progress, which
		/// MouseMove tests.
		/// </summary>
		private int md_x = -1, md_y = -1;

		/// <summary>
		/// Position in cmbIndex of the entry whose day was last loaded, -1 until the first load;
		/// the selection handler ignores a reselection of this position.
		/// </summary>
		private int lastSelectedIndex;
		private int selectedRefID;
		/// <summary>
		/// names, layers and refID are parallel lists from the Calendar's index: entry i has a
		/// title, a nesting depth (0 for top level) and a day index to load, and children follow
		/// their parent directly in the list.
		/// </summary>
		private ArrayList names;
		private ArrayList layers;
		private ArrayList refID;
		private ArrayList col;
		/// <summary>
		/// One extra combo per index depth below the top; nameSubIndex[k] maps item positions in
		/// cmbSubIndex[k] back to positions in names, as nameIndex does for cmbIndex.
		/// </summary>
		private ComboBox[] cmbSubIndex;
		private ArrayList[] nameSubIndex;

		private int totalComboHeight;
		private TextWindow tw;
		private ShowImage si;

		private DateTime startDate;
		private DateTime currentDate;
		/// <summary>
		/// One byte per plan day, 1 once the day is marked read.
		/// </summary>
		private byte[] checkedDate;
		private ArrayList nameIndex;

        private System.Windows.Forms.Button btnDate;
		private System.Windows.Forms.CheckBox ckbRead;
		private System.Windows.Forms.ContextMenu ctmSelection;
		private System.Windows.Forms.MenuItem mnuStart;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.Label lblWeeks;
        private ComboBox cmbIndex;

		public CalendarWindow(BibleOne bone, Calendar cal)
		{
			this.bone = bone;
			this.cal = cal;
			
			// add event handler
			this.cal.ContentEvent += new pelvovio.db.Calendar.ContentDelegate(cal_ContentEvent);
			this.cal.ImageEvent += new pelvovio.db.Calendar.ImageDelegate(cal_ImageEvent);
			this.cal.IndexLoadedEvent += new pelvovio.db.Calendar.IndexLoadedDelegate(cal_IndexLoadedEvent);

			InitializeComponent();

			if(this.cal.StartAs == 'D')
			{
				startDate = DateTime.Today;
			}
			else
			{
                // Moves the start back to the Monday of the current week: on a Thursday the offset
                // is 3, so startDate is three days before today.
                int offset = 0;
                switch (DateTime.Today.DayOfWeek)
                {
                    case DayOfWeek.Monday:
						offset = 0;
                        break;
                    case DayOfWeek.Tuesday:
                        offset = 1;
                        break;
                    case DayOfWeek.Wednesday:
                        offset = 2;
                        break;
                    case DayOfWeek.Thursday:
                        offset = 3;
                        break;
                    case DayOfWeek.Friday:
                        offset = 4;
                        break;
                    case DayOfWeek.Saturday:
                        offset = 5;
                        break;
                    case DayOfWeek.Sunday:
                        offset = 6;
                        break;
                }

				startDate = DateTime.Today.AddDays(-1 * offset);
			}

            // Sized before genDate2index runs, because the map stops once it has one date per
            // byte.
            checkedDate = new byte[this.cal.NoOfDate];

            ccl = new CalendarControl();
            ccl.Location = new Point(15, 15);
			ccl.Width = this.Width;
			ccl.Height = 200;
            // The picker stays hidden until btnDate is clicked and reports its choice through
            // CloseUp.
            ccl.Visible = false;
            ccl.CloseUp += new EventHandler(ccl_CloseUp);
			

			nameIndex = new ArrayList();
			
			lastSelectedIndex = -1;
			selectedRefID = -1;
			// The map is built from the default start date first, as the index may load its first
			// day at once; load() rebuilds it once a saved start date may have replaced it.
			genDate2index();
			this.cal.loadIndex();
			
			si = new ShowImage(this.bone);
			si.Location = new Point(0, this.cmbIndex.Height);
			si.Size = new Size(this.Width, (this.Height - this.cmbIndex.Height - SEPARATOR_HEIGHT) / 2);
			si.Visible = true;

			// Covers only the top combo so far; update() adds the sub combos' heights once the
			// index has created them.
			totalComboHeight = this.cmbIndex.Height + this.cmbIndex.Top;

			// The separator starts directly under si, so si and tw each get half of the height
			// left below the combo.
			separator = new Rectangle(0, this.cmbIndex.Height + si.Height, this.Width, SEPARATOR_HEIGHT);

			tw = new TextWindow(this.bone, this.cal);
			tw.Location = new Point(0, this.cmbIndex.Height + separator.Height + si.Height);
			tw.Size = new Size(this.Width, (this.Height - this.cmbIndex.Height - SEPARATOR_HEIGHT) / 2);
			tw.Visible = true;

			tw.BibleEvent += new TextWindow.BibleDelegate(tw_BibleEvent);

			this.Controls.Add(si);
			this.Controls.Add(tw);
			this.Controls.Add(ccl);

			ccl.BringToFront();

			// Replaces startDate and the read flags with saved values when the file exists, and
			// rebuilds the date map from them.
			load();

			currentDate = DateTime.Today;
			// Set after load() and currentDate, so the TextChanged handler shows today's saved
			// Read state.
			this.btnDate.Text = DateTime.Today.ToShortDateString();
			// Today's day index, or -1 when today falls outside the mapped dates.
			int index = date2Index(currentDate);
			this.cal.getContent(index);

			// Days and weeks are shown one-based: a date 10 days after startDate gives 10 / 7 + 1,
			// week 2.
			lblDays.Text = "D:" + (index+1).ToString();
			TimeSpan ts = ccl.Value.Subtract(startDate);
            lblWeeks.Text = "W:" + (ts.Days / 7 + 1);

			// Shows the completion message at start-up if every day was already marked read.
			verifyComplete();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnDate = new System.Windows.Forms.Button();
            this.ckbRead = new System.Windows.Forms.CheckBox();
            this.ctmSelection = new System.Windows.Forms.ContextMenu();
			this.mnuStart = new System.Windows.Forms.MenuItem();
            this.lblDays = new System.Windows.Forms.Label();
            this.lblWeeks = new System.Windows.Forms.Label();
            this.cmbIndex = new System.Windows.Forms.ComboBox();
            // 
            // btnDate
            // 
            this.btnDate.Size = new System.Drawing.Size(98, 22);
            this.btnDate.Click += new System.EventHandler(this.btnDate_Click);
            this.btnDate.TextChanged += new System.EventHandler(this.btnDate_TextChanged);
            // 
            // ckbRead
            // 
            this.ckbRead.Location = new System.Drawing.Point(178, 2);
            this.ckbRead.Size = new System.Drawing.Size(64, 20);
            this.ckbRead.Text = "Read";
            this.ckbRead.Click += new System.EventHandler(this.ckbRead_Click);
            this.ckbRead.CheckStateChanged += new System.EventHandler(this.ckbRead_CheckStateChanged);
            // 
            // cmbIndex
            // 
            this.cmbIndex.Location = new System.Drawing.Point(0, 22);
            this.cmbIndex.Size = new System.Drawing.Size(242, 20);
            this.cmbIndex.SelectedIndexChanged += new System.EventHandler(this.cmbIndex_SelectedIndexChanged);
            // 
            // ctmSelection
            // 
			this.ctmSelection.MenuItems.Add(this.mnuStart);
			this.mnuStart.Text = "Start";
			this.mnuStart.Click += new System.EventHandler(this.mnuStart_Click);
            // 
            // lblDays
            // 
            this.lblDays.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblDays.Location = new System.Drawing.Point(98, 2);
            this.lblDays.Size = new System.Drawing.Size(38, 20);
            // 
            // lblWeeks
            // 
            this.lblWeeks.ForeColor = System.Drawing.Color.Brown;
            this.lblWeeks.Location = new System.Drawing.Point(138, 2);
            this.lblWeeks.Size = new System.Drawing.Size(38, 20);
            // 
            // CalendarWindow
            // 
            this.ContextMenu = this.ctmSelection;
            this.Controls.Add(this.lblWeeks);
            this.Controls.Add(this.lblDays);
            this.Controls.Add(this.cmbIndex);
            this.Controls.Add(this.ckbRead);
            this.Controls.Add(this.btnDate);
            this.Resize += new System.EventHandler(this.CalendarWindow_Resize);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CalendarWindow_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CalendarWindow_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CalendarWindow_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CalendarWindow_MouseMove);

		}
		#endregion	

		// IWindow Implementation
		public void updateUISetting(bool isDefault, bool isLoading)
		{
			// Texts come from the shared UI string table: entries 0 and 1 label the checkbox and
			// the restart menu item, and the same font goes to every index combo.
			this.ckbRead.Text = UICommon.CW_UI[0];
			this.mnuStart.Text = UICommon.CW_UI[1];
			Font f = bone.SIF2.Font1;
			this.cmbIndex.Font = f;
			if (cmbSubIndex != null) {
				for (int i = 0; i < cmbSubIndex.Length; i++) {
					this.cmbSubIndex[i].Font = f;
				}
			}
			si.updateUISetting(isDefault, isLoading);
			tw.updateUISetting(isDefault, isLoading);
		}

		
		private void CalendarWindow_Resize(object sender, System.EventArgs e)
		{	
            update();
		}
        /// <summary>
        /// Lays the panes out around the current separator, keeping its position unless the window
        /// has become too short to contain it, in which case it moves to the middle of the space
        /// under the combos.
        /// </summary>
        public void update()
        {
			// update UI
			cmbIndex.Width = this.Width;
			this.separator.Width = this.Width;
			int bottom;

			// Without sub combos the image pane starts right under cmbIndex; otherwise it starts
			// under the whole stack of combos, whose height is recomputed here.
			if (cmbSubIndex == null) {
				bottom = this.separator.Top + this.separator.Height;
		
				// check the window height
				if (this.Height < bottom) {
					this.separator.Location = new Point(this.separator.Left, (this.Height - cmbIndex.Height - this.separator.Height) / 2);
				}
				bottom = this.separator.Top + this.separator.Height;
				this.si.Location = new Point(0, cmbIndex.Height);
				this.si.Size = new Size(this.Width, this.separator.Top - cmbIndex.Height);

				this.tw.Location = new Point(0, this.separator.Top + this.separator.Height);
				this.tw.Size = new Size(this.Width, this.Height - bottom);
			} else {
				totalComboHeight = this.cmbIndex.Height + this.cmbIndex.Top;
				
				for (int i = 0; i < cmbSubIndex.Length; i++) {
					totalComboHeight += cmbSubIndex[i].Height;
					cmbSubIndex[i].Width = this.Width;
				}

				bottom = this.separator.Top + this.separator.Height;
		
				// check the window height
				if (this.Height < bottom) {
					this.separator.Location = new Point(this.separator.Left, (this.Height - totalComboHeight- this.separator.Height) / 2);
				} else {
					// The separator may not rise into the combo stack, so it is pushed down to the
					// stack's bottom edge.
					if (this.separator.Top < totalComboHeight) {
						this.separator.Location = new Point(this.separator.Left, totalComboHeight);
					}
				}
				bottom = this.separator.Top + this.separator.Height;
				this.si.Location = new Point(0, totalComboHeight);
				this.si.Size = new Size(this.Width, this.separator.Top - totalComboHeight);
			
				this.tw.Location = new Point(0, this.separator.Top + this.separator.Height);
				this.tw.Size = new Size(this.Width, this.Height - bottom);
			}

			// calendar
			this.ccl.Width = this.Width - 30;
			this.ccl.Height = this.Height - 30;
        }

		/// <summary>
		/// A top-level entry with no children has its day loaded; one with children has them listed
		/// in the first sub combo instead.
		/// </summary>
		private void cmbIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbIndex.SelectedIndex >= 0 && cmbIndex.SelectedIndex != lastSelectedIndex) {
				// An index with a single layer has no sub combos.
				if (this.cmbSubIndex != null) {
					this.cmbSubIndex[0].Items.Clear();
					this.nameSubIndex[0].Clear();
				}

				// Turns the combo position into the entry's position in names, layers and refID.
				int selectedIndex = (int)this.nameIndex[cmbIndex.SelectedIndex];

				// The entry is a leaf when it is the last one or the next entry is again at depth
				// 0, since children follow their parent directly.
				if (selectedIndex == this.layers.Count-1 ||
					(int)(this.layers[selectedIndex + 1]) == 0) {
					// The constructor loads the index before it makes the image and text areas.
					if (this.tw != null) {
						this.si.DisplayedImage = null;
						this.tw.Contents = null;
					}
					selectedRefID = selectedIndex;
					loadData((int)this.refID[selectedIndex]);
					if (IndexChanged != null)
					{
						this.IndexChanged(cmbIndex.SelectedIndex);
					}
				} else {
					addList(0, (short)(selectedIndex + 1), (int)this.layers[selectedIndex + 1], true);
				}
			}
		}

		/// <summary>
		/// Loads plan day id: records the top combo position, empties both panes, updates the
		/// labels and the date button, then asks the Calendar for the day; cal_ContentEvent and
		/// cal_ImageEvent are the handlers subscribed to what it delivers.
		/// </summary>
		private void loadData(int id)
		{
			this.lastSelectedIndex = cmbIndex.SelectedIndex;
            if (this.tw != null)
			{
				this.tw.Contents = new ArrayList();
			}
			if (this.si != null)
			{
				this.si.DisplayedImage = null;
			}

			lblDays.Text = "D:" + (id + 1).ToString();
			// currentDate must be set before btnDate.Text, because the TextChanged handler reads
			// it to refresh the Read checkbox.
			currentDate = (DateTime)col[id];
			TimeSpan ts = currentDate.Subtract(startDate);
			lblWeeks.Text = "W:" + (ts.Days / 7 + 1);

			btnDate.Text = currentDate.ToShortDateString();

			cal.getContent(id);
		}

		/// <summary>
		/// Walks the flat list from id and adds every entry at exactly the given depth to sub combo
		/// controlID. It passes over deeper entries without adding them and stops at a shallower
		/// one or at the end. With layers 0,1,2,1,0 and a call for id 1 at depth 1, entries 1 and 3
		/// are added, 2 is skipped and 4 ends the walk. Each step recurses once, so the call stack
		/// grows with the number of entries walked.
		/// </summary>
		private void addList(short controlID, short id, int layer, bool isUpdate)
		{
			if (isUpdate) {
				cmbSubIndex[controlID].Items.Add(names[id]);
				nameSubIndex[controlID].Add(id);
			}

			if (id != layers.Count - 1 && (int)layers[id + 1] == layer) {
				addList(controlID, (short)(id + 1), layer, true);
			} else if (id != layers.Count - 1 && (int)layers[id + 1] > layer) {
				addList(controlID, (short)(id + 1), layer, false);
			}
		}

        private void btnDate_Click(object sender, EventArgs e)
        {
            this.ccl.Visible = true;
        }


		/// <summary>
		/// A drag starts only on a press strictly inside the separator rectangle; any other press
		/// clears the drag state.
		/// </summary>
		private void CalendarWindow_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.X > separator.X && e.X < separator.X + separator.Width &&
				e.Y > separator.Y && e.Y < separator.Y + separator.Height)
			{
				md_x = e.X;
				md_y = e.Y;
			}
			else
			{
				resetMD();
			}
		}
		private void resetMD() 
		{
			md_x = -1;
			md_y = -1;
		}

		/// <summary>
		/// While dragging, the separator follows the pointer, clamped between the bottom of the
		/// combos and the window's bottom edge minus the separator's own height.
		/// </summary>
		private void CalendarWindow_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.md_x >= 0 && this.md_y >= 0) {
				this.separator.Y = e.Y;

				if (this.separator.Y > this.Height - this.separator.Height)
				{
					this.separator.Y = this.Height - this.separator.Height;
				}
				else if (separator.Y < totalComboHeight)
				{
					separator.Y = totalComboHeight;
				}
				showUI(-1, false);
			}
		}

		/// <summary>
		/// Places si between the combos and the separator and tw under the separator, creating
		/// either pane if it is missing, widens every combo, then repaints so the separator is
		/// drawn at its new position.
		/// </summary>
		private void showUI(int type, bool isDefault)
		{
			int si_height = this.Height - SEPARATOR_HEIGHT - this.totalComboHeight;
			int tw_width = this.Width;
			int si_top = this.totalComboHeight;
			int tw_height = this.Height;
			
			if (this.tw == null)
			{
				tw = new TextWindow(this.bone, this.cal);
				tw.BibleEvent += new TextWindow.BibleDelegate(this.tw_BibleEvent);
				this.Controls.Add(tw);
			}

			if (this.si == null)
			{
				this.si = new ShowImage(this.bone);
				this.Controls.Add(si);
			}

			si.Height = this.separator.Y - si_top;
			si.Top = si_top;
			si_top += si.Height;
			tw.Height = this.Height - this.separator.Y - SEPARATOR_HEIGHT;
			tw.Top = this.separator.Y + SEPARATOR_HEIGHT;

			cmbIndex.Width = this.Width;
			if (cmbSubIndex != null) {
				foreach (ComboBox cmb in cmbSubIndex)
				{
					cmb.Width = this.Width;
				}
			}

			this.Focus();
			this.Refresh();
		}
		

		/// <summary>
		/// Any button release ends the drag.
		/// </summary>
		private void CalendarWindow_MouseUp(object sender, MouseEventArgs e)
		{
			resetMD();
		}

		/// <summary>
		/// The separator is painted as a filled bar; any exception thrown while drawing is caught
		/// and discarded here.
		/// </summary>
		private void CalendarWindow_Paint(object sender, PaintEventArgs e)
		{
			try 
			{
				e.Graphics.FillRectangle(new SolidBrush(Color.RosyBrown), separator);
			}
			catch
			{
			}
		}

        /// <summary>
        /// Applies a date picked in the calendar. It must map to a plan day; otherwise the
        /// out-of-plan message is shown and nothing changes. Choosing the date already shown does
        /// nothing.
        /// </summary>
        private void ccl_CloseUp(object sender, EventArgs e)
        {
			if (ccl.Value != currentDate)
			{
				int newDateIndex = date2Index(ccl.Value);
				if (newDateIndex >= 0 && newDateIndex < cal.NoOfDate)
				{
					// currentDate is updated before btnDate.Text so the Read checkbox follows the
					// new day.
					currentDate = ccl.Value;
					this.si.DisplayedImage = null;
					this.tw.Contents = null;
					this.btnDate.Text = ccl.Value.ToShortDateString();
					this.cal.getContent(newDateIndex);
					this.selectedRefID = newDateIndex;
					this.lblDays.Text = "D:" + (newDateIndex+1).ToString();
					TimeSpan ts = ccl.Value.Subtract(startDate);
					this.lblWeeks.Text = "W:" + (ts.Days / 7 + 1);
				}
				else
				{
					MessageBox.Show(UICommon.CW_UI[5], "");
				}
			}
        }

        /// <summary>
        /// Reads the state that save() writes to the executable's folder: start_date replaces
        /// startDate, and check_date fills checkedDate from its BinHex text. The date map is
        /// rebuilt and handed to the picker whether or not the file exists, but not when reading
        /// throws.
        /// </summary>
        private void load()
        {
            System.Xml.XmlTextReader reader = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                // calculate path
                string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The same name save() writes: the plan's title followed by "cal.xml".
                string path = @"\" + cal.FileName + "cal.xml";
                if (File.Exists(exeDir + path))
                {
                    reader = new System.Xml.XmlTextReader(exeDir + path);
                    while (reader.Read())
                    {
                        string name = reader.Name;

                        switch (name)
                        {
                            case "start_date":
                                {
                                    string start_date = reader.ReadInnerXml();
                                    try
                                    {
                                        startDate = DateTime.Parse(start_date);
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show("[E] CW L: " + ex.Message);
                                    }
                                    break;
                                }
                            case "check_date":
                                {
                                    // A shorter BinHex value leaves the remaining flags as they
                                    // were and is reported.
                                    int size = reader.ReadBinHex(checkedDate, 0, checkedDate.Length);
									if (size != checkedDate.Length)
									{
										MessageBox.Show("[E] CW L: the size of checkdate is invalid [" + size + "][" + checkedDate.Length + "]");
									}
                                    break;
                                }
                        }
                    }
                }
				genDate2index();
				ccl.Col = col;
            }
            catch (Exception e)
            {
                MessageBox.Show("[E] CW L: " + e.Message);
            }
            finally
            {
				if (reader != null) {
					reader.Close();
				}
            }
        }
        /// <summary>
        /// Writes startDate as a short date string and the read flags as BinHex. The short date
        /// format and DateTime.Parse in load() both follow the current culture, so a saved file
        /// reads back correctly only while that culture is unchanged.
        /// </summary>
        private void save()
        {
            System.Xml.XmlTextWriter w = null;
            try
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                path += @"\" + cal.FileName + "cal.xml";

                w = new System.Xml.XmlTextWriter(path, Encoding.UTF8);
                w.Formatting = System.Xml.Formatting.Indented;
                w.Indentation = 4;

                w.WriteStartDocument();

                w.WriteStartElement("Calendar");

                w.WriteStartElement("start_date");
                w.WriteString(this.startDate.ToShortDateString());
                w.WriteEndElement();

                w.WriteStartElement("check_date");
                w.WriteBinHex(checkedDate, 0, checkedDate.Length);
                w.WriteEndElement();

                w.WriteEndElement();

                w.WriteEndDocument();

                if (w != null)
                {
                    w.Close();
                }
            }
            catch (Exception ex)
            {
                // Only an out-of-memory failure is reported; any other write error is dropped
                // without a message.
                if (ex is OutOfMemoryException)
                {
                    MessageBox.Show("[E] CW S: " + ex.Message);
                }
            }
            finally
            {
				if (w != null) {
					w.Close();
				}
            }
        }

		/// <summary>
		/// Marking a day read needs confirmation. Yes stores 1 for the current day, saves at once
		/// and locks the checkbox, so only the Start menu can clear the flag again. No leaves the
		/// box unchecked.
		/// </summary>
		private void ckbRead_Click(object sender, System.EventArgs e)
		{
			if (this.ccl == null) {
				return;
			}
			int day = date2Index(currentDate);
			if (day < 0) {
				return;
			}
			if (MessageBox.Show(UICommon.CW_UI[2], "", MessageBoxButtons.YesNo , MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes) 
			{
				checkedDate[day] = 1;
				save();
				ckbRead.Checked = true;
				ckbRead.Enabled = false;
			}
			else
			{
				ckbRead.Checked = false;
				ckbRead.Enabled = true;
			}
			verifyComplete();
		}

		private void ckbRead_CheckStateChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Keeps the Read checkbox in step with the shown day whenever the date button's text
		/// changes, so a read day shows checked and disabled. It returns early while ccl is still
		/// unset in the constructor, and for dates outside the plan.
		/// </summary>
		private void btnDate_TextChanged(object sender, System.EventArgs e)
		{
			if (this.ccl == null) {
				return;
			}
			int day = date2Index(currentDate);
			if (day < 0) {
				return;
			}
			if (checkedDate[day] == 1)
			{
				ckbRead.Checked = true;
				ckbRead.Enabled = false;
			}
			else
			{
				ckbRead.Checked = false;
				ckbRead.Enabled = true;
			}
		}

		/// <summary>
		/// Assigns dates to plan days from startDate onward, taking only weekdays whose DayPerWeek
		/// flag is set; the flags are read at positions 1 for Monday through 7 for Sunday. With
		/// only Monday, Wednesday and Friday set, a Monday start and three days, col holds that
		/// week's Monday, Wednesday and Friday. At least one of those seven flags must be set for
		/// the loop to end.
		/// </summary>
		private void genDate2index()
		{
			// generate the date to index map
			col = new ArrayList();
			
			DateTime d = startDate;
			bool[] flags = cal.DayPerWeek;
			int dateCount = 0;
			int dow = 0;
			while (dateCount < checkedDate.Length)
			{
				switch(d.DayOfWeek)
				{
					case DayOfWeek.Monday:
						dow = 1;
						break;
					case DayOfWeek.Tuesday:
						dow = 2;
						break;
					case DayOfWeek.Wednesday:
						dow = 3;
						break;
					case DayOfWeek.Thursday:
						dow = 4;
						break;
					case DayOfWeek.Friday:
						dow = 5;
						break;
					case DayOfWeek.Saturday:
						dow = 6;
						break;
					case DayOfWeek.Sunday:
						dow = 7;
						break;
				}
				if (flags[dow] == true)
				{
					col.Add(d);
					dateCount ++;
				}
				d = d.AddDays(1);
			}
		}

		/// <summary>
		/// Searches col in order for the plan day of a date and returns -1 if there is none.
		/// TimeSpan.Days truncates toward zero, so a match means the two values are less than a
		/// full day apart in either direction; for midnight values that is the same date.
		/// </summary>
		private int date2Index(DateTime cDate)
		{
			int index = -1;
			for (int i = 0; i < col.Count; i++)
			{
				TimeSpan ts = ((DateTime)col[i]).Subtract(cDate);
				if (ts.Days == 0) {
					index = i;
					break;
				}
			}
			return index;
		}

		/// <summary>
		/// Shows the day's text as a one-item list. With no image, the separator moves to the top
		/// of the content area and si is hidden so the text fills it. When an image is shown and
		/// either pane was hidden, the area is split two thirds image and one third text.
		/// </summary>
		private void cal_ContentEvent(string content)
		{
			Cursor.Current = Cursors.WaitCursor;

			ArrayList contents = new ArrayList();
			contents.Add(content);
			tw.Contents = contents;

			if (si.DisplayedImage == null)
			{
				separator.Y = totalComboHeight;
				si.Visible = false;

				showUI(-1, false);
			}
			else
			{
				if (!si.Visible || !tw.Visible) {
					// Example: a Height of 400 with combos ending at 42 gives (400 - 42 - 3) / 3 =
					// 118, so the separator lands at 236 + 42 = 278.
					int smallSect = (this.Height - totalComboHeight - HALF_SEPARATOR_HEIGHT) / 3;
					separator.Y = smallSect * 2 + totalComboHeight;
					si.Visible = true;
					
					showUI(-1, false);
				}
			}

			tw.Visible = true;

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Mirror of cal_ContentEvent. With no text loaded, the separator goes to the bottom edge,
		/// half out of view, and tw is hidden so the image fills the area. Otherwise the same
		/// two-thirds split is restored when a pane was hidden.
		/// </summary>
		private void cal_ImageEvent(Image img)
		{
			Cursor.Current = Cursors.WaitCursor;

			si.DisplayedImage = img;

			if (tw.Contents == null || tw.Contents.Count <= 0)
			{
				separator.Y = this.Height - HALF_SEPARATOR_HEIGHT;
				tw.Visible = false;
				showUI(-1, false);
			}
			else
			{
				if (!tw.Visible || !si.Visible) {
					int smallSect = (this.Height - totalComboHeight - HALF_SEPARATOR_HEIGHT) / 3;
					separator.Y = smallSect * 2 + totalComboHeight;
					tw.Visible = true;
					
					showUI(-1, false);
				}
			}

			si.Visible = true;

			Cursor.Current = Cursors.Default;
		}

		private void tw_BibleEvent(int b, int c, int v)
		{
            if (BibleEvent != null)
            {
                this.BibleEvent(b, c, v);
            }
		}

		/// <summary>
		/// Takes a newly loaded index. It creates one sub combo per depth below the top, stacked
		/// under cmbIndex, fills cmbIndex with the depth-0 entries, and selects the last loaded
		/// position if it still exists, else the first entry. A null or empty name list leaves
		/// everything as it was.
		/// </summary>
		private void cal_IndexLoadedEvent(ArrayList names, ArrayList layers, ArrayList refID, int maxLayer)
		{
			if (names != null && names.Count > 0)
			{
				this.names = names;
				this.layers = layers;
				this.refID = refID;

				this.cmbIndex.Items.Clear();
				this.nameIndex.Clear();

				if (maxLayer > 0)
				{
					this.cmbSubIndex = new ComboBox[maxLayer];
					this.nameSubIndex = new ArrayList[maxLayer];
					for (int i = 0; i < this.cmbSubIndex.Length; i++)
					{
						this.nameSubIndex[i] = new ArrayList();
						this.cmbSubIndex[i] = new ComboBox();
						this.cmbSubIndex[i].Location = new Point(this.cmbIndex.Location.X, this.cmbIndex.Top + this.cmbIndex.Height * (i + 1));
						this.cmbSubIndex[i].Size = new Size(this.cmbIndex.Width, this.cmbIndex.Height);
						this.cmbSubIndex[i].SelectedIndexChanged += new EventHandler(this.cmbSubIndex_SelectedIndexChanged);
						
						this.Controls.Add(this.cmbSubIndex[i]);
					}
				}
				else
				{
					this.cmbSubIndex = null;
				}

				for (int i = 0; i < names.Count; i++)
				{
					if ((int)(this.layers[i]) == 0) {
						this.cmbIndex.Items.Add(names[i]);
						this.nameIndex.Add(i);
					}
				}
				
				if (cmbIndex.Items.Count > 0)
				{
					// Reselecting lastSelectedIndex fires the selection handler, but its guard
					// skips a position equal to lastSelectedIndex, so no day is reloaded; on a
					// first load, selecting 0 does load a day.
					if (cmbIndex.Items.Count > lastSelectedIndex && lastSelectedIndex >= 0)
					{
						cmbIndex.SelectedIndex = lastSelectedIndex;
					}
					else
					{
						cmbIndex.SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Finds which sub combo raised the event; sub combo k lists entries at depth k + 1.
		/// </summary>
		private void cmbSubIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int comboIndex = 0;
			for (comboIndex = 0; comboIndex < cmbSubIndex.Length; comboIndex++)
			{
				if (sender.Equals(cmbSubIndex[comboIndex]))
				{
					break;
				}
			}
			if (cmbSubIndex[comboIndex].SelectedIndex >= 0)
			{
				ArrayList nameIndex = this.nameSubIndex[comboIndex];
				short selected = (short)nameIndex[cmbSubIndex[comboIndex].SelectedIndex];
				// The picked entry is a leaf when it is the last entry or the next entry is not
				// deeper than this combo's depth. A leaf loads its day and empties all deeper
				// combos; otherwise the entry's children fill the next combo.
				if (comboIndex == this.layers.Count-1 || selected >= this.layers.Count - 1 ||
					(int)this.layers[selected + 1] <= comboIndex + 1) {
					this.si.DisplayedImage = null;
					this.tw.Contents = null;
					selectedRefID = selected;
					loadData((int)this.refID[selected]);
					if (IndexChanged != null)
					{
						this.IndexChanged(this.cmbSubIndex[comboIndex].SelectedIndex);
					}
					for (; comboIndex < cmbSubIndex.Length - 1; comboIndex++)
					{
						this.cmbSubIndex[comboIndex+ 1].Items.Clear();
						this.nameSubIndex[comboIndex + 1].Clear();
					}
				} else {
					this.cmbSubIndex[comboIndex+ 1].Items.Clear();
					this.nameSubIndex[comboIndex + 1].Clear();
					addList((short)(comboIndex + 1), (short)(selected + 1), (int)this.layers[selected + 1], true);
				}
			}
		}

		/// <summary>
		/// After confirmation, restarts the plan from today and clears every read flag. When a day
		/// is selected the checkbox is refreshed, which after the clear always leaves it unchecked
		/// and enabled. The new state is then saved and the date map rebuilt from the new start.
		/// </summary>
		private void mnuStart_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(UICommon.CW_UI[3], "", MessageBoxButtons.YesNo , MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes) 
			{
				startDate = DateTime.Today;
				for (int i = 0; i < checkedDate.Length; i++)
				{
					checkedDate[i] = 0;
				}
				if (selectedRefID >= 0)
				{
					if (checkedDate[selectedRefID] == 1)
					{
						ckbRead.Checked = true;
						ckbRead.Enabled = false;
					}
					else
					{
						ckbRead.Checked = false;
						ckbRead.Enabled = true;
					}
				}
				save();
				genDate2index();
				this.ccl.Col = col;
			}
		}

		/// <summary>
		/// Shows the completion message when no day has a zero flag; with zero plan days this is
		/// true at once.
		/// </summary>
		private void verifyComplete()
		{
			bool allRead = true; 
			for (int i = 0; i < checkedDate.Length; i++)
			{
				if (checkedDate[i] == 0)
				{
					allRead = false;
					break;
				}
			}
			if (allRead)
			{
				MessageBox.Show(UICommon.CW_UI[4], "");
			}
		}

		// IWindow Implementation
		public void enableDict(bool isEnable)
		{
		}

		/// <summary>
		/// Key presses and selection changes have no effect on this window.
		/// </summary>
		public void keyPressEvent(System.Windows.Forms.Keys key)
		{
		}

		public void keySelected(bool isSelected)
		{
		}

    }
}

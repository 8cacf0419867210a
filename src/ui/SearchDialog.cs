/*
 * A modal search-options form collects a search string, a Bible version name and a start and end
 * verse range, then passes them to RangeEvent subscribers when Start is pressed. The range lives
 * in six zero-based fields. The From and To buttons fill them through one shared SelectionDialog,
 * and the range combo box overwrites them with preset spans. A Bible must be set through
 * BibleVersion before presets or picks can be turned into display text. Each activation reapplies
 * the UI strings and puts the range combo back on its first item, and retrieveAvaliableBible fills
 * the version list from registered databases.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using pelvovio.db;
using pelvovio.ui;
using pelvovio.lib;

namespace pelvovio.ui
{
	/// <summary>
	/// Summary description for SearchDialog.
	/// </summary>
	public class SearchDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cmbRange;
		private System.Windows.Forms.Button btnTo;
		private System.Windows.Forms.Button btnFrom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.TextBox txtFrom;
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.Label lblFind;

		/// <summary>
		/// Supplies the settings read through SIF2 and is passed to the SelectionDialog created for
		/// range picks.
		/// </summary>
		private BibleOne _bone;

		///<summary></summary>
		public delegate void RangeDelegate(string partial, string bibleVersion, int sb, int sc, int sv, int eb, int ec, int ev);
		private RangeDelegate rangeHandler;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Label lblRange;
		private System.Windows.Forms.Button btnClear;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private ContextMenu ctmMenu;
        private MenuItem mnuPaste;
        private Label label1;
        private ComboBox cmbBibleVersion;

		// For Book
		private Bible bible;
		private ArrayList _bibleVersion;
		
		/// <summary>
		/// Zero-based start and end book, chapter and verse; a pick that returns no usable result
		/// sets all three of that bound to -1, and the text box then shows empty.
		/// </summary>
		private int sb, sc, sv, eb, ec, ev;
		/// <summary>
		/// Created on the first From or To click and reused afterwards, so picker state carries
		/// over between picks.
		/// </summary>
		private SelectionDialog sel;
		/// <summary>
		/// Set true by Cancel and false by Start; any other way of closing leaves the previous
		/// value.
		/// </summary>
		private bool isCancel;
        private ToolBar toolBar1;

		/// <summary>
		/// True only while a From or To picker is open, so cmbRange_SelectedIndexChanged ignores
		/// range changes during a pick.
		/// </summary>
		private bool isRangeSelect;
		
		/// <summary>
		/// Values match the positions of the items in cmbRange.
		/// </summary>
		private enum SEARCH_RANGE: int
		{
			CUSTOM	= 0,
			ALL		= 1,
			OLD		= 2,
			NEW		= 3
		}

		///<summary></summary>
		public event RangeDelegate RangeEvent
		{
			add {rangeHandler += value;}
			remove {rangeHandler -= value;}
		}

		public SearchDialog(BibleOne bone)
		{
			_bone = bone;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_bibleVersion	= new System.Collections.ArrayList();
			// bible is still null here, so the change handler does nothing and only the defaults
			// below apply.
			cmbRange.SelectedIndex	= (int)SEARCH_RANGE.CUSTOM;
			sb = 0;
			sc = 0;
			sv = 0;
			eb = Bible.BIBLE_NUMBER-1;
			ec = 21;
			// The end defaults to the last book with chapter index 21 and verse index 20, shown as
			// 22:21 once a Bible is set.
			ev = 20;

			isRangeSelect = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.btnClear = new System.Windows.Forms.Button();
            this.cmbRange = new System.Windows.Forms.ComboBox();
            this.btnTo = new System.Windows.Forms.Button();
            this.btnFrom = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.ctmMenu = new System.Windows.Forms.ContextMenu();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.lblFrom = new System.Windows.Forms.Label();
            this.lblFind = new System.Windows.Forms.Label();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.lblRange = new System.Windows.Forms.Label();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.cmbBibleVersion = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(172, 10);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(56, 24);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // cmbRange
            // 
            this.cmbRange.Items.Add("Custom");
            this.cmbRange.Items.Add("All");
            this.cmbRange.Items.Add("Old Testament");
            this.cmbRange.Items.Add("New Testament");
            this.cmbRange.Location = new System.Drawing.Point(12, 108);
            this.cmbRange.Name = "cmbRange";
            this.cmbRange.Size = new System.Drawing.Size(162, 22);
            this.cmbRange.TabIndex = 4;
            this.cmbRange.SelectedIndexChanged += new System.EventHandler(this.cmbRange_SelectedIndexChanged);
            // 
            // btnTo
            // 
            this.btnTo.Location = new System.Drawing.Point(172, 58);
            this.btnTo.Name = "btnTo";
            this.btnTo.Size = new System.Drawing.Size(56, 24);
            this.btnTo.TabIndex = 5;
            this.btnTo.Text = "View";
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
            // 
            // btnFrom
            // 
            this.btnFrom.Location = new System.Drawing.Point(172, 34);
            this.btnFrom.Name = "btnFrom";
            this.btnFrom.Size = new System.Drawing.Size(56, 24);
            this.btnFrom.TabIndex = 6;
            this.btnFrom.Text = "View";
            this.btnFrom.Click += new System.EventHandler(this.btnFrom_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(180, 206);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(48, 24);
            this.btnStart.TabIndex = 7;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(132, 206);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(48, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.ContextMenu = this.ctmMenu;
            this.txtSearch.Location = new System.Drawing.Point(60, 14);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(112, 21);
            this.txtSearch.TabIndex = 9;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.GotFocus += new System.EventHandler(this.txtSearch_GotFocus);
            this.txtSearch.LostFocus += new System.EventHandler(this.txtSearch_LostFocus);
            // 
            // ctmMenu
            // 
            this.ctmMenu.MenuItems.Add(this.mnuPaste);
            // 
            // mnuPaste
            // 
            this.mnuPaste.Text = "Paste";
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            // 
            // txtTo
            // 
            this.txtTo.Enabled = false;
            this.txtTo.Location = new System.Drawing.Point(60, 58);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new System.Drawing.Size(112, 21);
            this.txtTo.TabIndex = 10;
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(12, 60);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(48, 22);
            this.lblTo.Text = "To:";
            // 
            // txtFrom
            // 
            this.txtFrom.Enabled = false;
            this.txtFrom.Location = new System.Drawing.Point(60, 36);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new System.Drawing.Size(112, 21);
            this.txtFrom.TabIndex = 12;
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(12, 36);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(48, 22);
            this.lblFrom.Text = "From:";
            // 
            // lblFind
            // 
            this.lblFind.Location = new System.Drawing.Point(12, 14);
            this.lblFind.Name = "lblFind";
            this.lblFind.Size = new System.Drawing.Size(48, 20);
            this.lblFind.Text = "Find:";
            // 
            // toolBar1
            // 
            this.toolBar1.Name = "toolBar1";
            // 
            // lblRange
            // 
            this.lblRange.Location = new System.Drawing.Point(14, 88);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(100, 18);
            this.lblRange.Text = "Range";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 134);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 18);
            this.label1.Text = "Bible Version";
            // 
            // cmbBibleVersion
            // 
            this.cmbBibleVersion.Items.Add("Custom");
            this.cmbBibleVersion.Items.Add("All");
            this.cmbBibleVersion.Items.Add("Old Testament");
            this.cmbBibleVersion.Items.Add("New Testament");
            this.cmbBibleVersion.Location = new System.Drawing.Point(14, 158);
            this.cmbBibleVersion.Name = "cmbBibleVersion";
            this.cmbBibleVersion.Size = new System.Drawing.Size(162, 22);
            this.cmbBibleVersion.TabIndex = 1;
            // 
            // SearchDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbBibleVersion);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.cmbRange);
            this.Controls.Add(this.btnTo);
            this.Controls.Add(this.btnFrom);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.txtTo);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.txtFrom);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.lblFind);
            this.Controls.Add(this.toolBar1);
            this.Name = "SearchDialog";
            this.Text = "SearchDialog";
            this.Activated += new System.EventHandler(this.SearchDialog_Activated);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Parses the picker result as "book chapter:verse", where book is already zero-based and
		/// chapter and verse are one-based. For example, "39 1:1" gives sb=39, sc=0 and sv=0. A
		/// result of four characters or fewer sets the start bound to -1 and leaves txtFrom
		/// unchanged.
		/// </summary>
		private void btnFrom_Click(object sender, System.EventArgs e)
		{
			isRangeSelect = true;

			if(sel == null)
			{
				sel = new SelectionDialog(_bone);
				sel.setBible2(bible, null, false);
			}

			sel.IsFromStart = true;

			sel.ShowDialog();

			int i, j;
			string chooseItem = sel.getSelectedBCV1();
			if(chooseItem.Length > 4)
			{
				i = chooseItem.IndexOf(' ');
				sb = int.Parse(chooseItem.Substring(0, i));
				j = chooseItem.IndexOf(':');
				sc = int.Parse(chooseItem.Substring(i+1, j-i-1)) - 1;
				sv = int.Parse(chooseItem.Substring(j+1)) - 1;
				this.txtFrom.Text = bible._fullBookName[sb] + " " + (sc+1) + ":" + (sv+1);

			} else {
				sb = -1;
				sc = -1;
				sv = -1;
			}

			isRangeSelect = false;
		}

		/// <summary>
		/// Mirrors btnFrom_Click for the end bound, with IsFromStart false and the result parsed
		/// into eb, ec and ev.
		/// </summary>
		private void btnTo_Click(object sender, System.EventArgs e)
		{
			isRangeSelect = true;

			if(sel == null)
			{
				sel = new SelectionDialog(_bone);
				sel.setBible2(bible, null, false);
			}

			sel.IsFromStart	= false;

			sel.ShowDialog();

			int i, j;
			string chooseItem = sel.getSelectedBCV1();
			if(chooseItem.Length > 4)
			{
				i = chooseItem.IndexOf(' ');
				eb = int.Parse(chooseItem.Substring(0, i));
				j = chooseItem.IndexOf(':');
				ec = int.Parse(chooseItem.Substring(i+1, j-i-1)) - 1;
				ev = int.Parse(chooseItem.Substring(j+1)) - 1;
				this.txtTo.Text = bible._fullBookName[eb] + " " + (ec+1) + ":" + (ev+1);

			} else {
				eb = -1;
				ec = -1;
				ev = -1;
			}

			isRangeSelect = false;
		}

		/// <summary>
		/// Only acts once a bible is set and no From/To pick is in progress. Custom leaves the
		/// current bounds and only refreshes the text boxes; a bound left empty (-1) shows empty.
		/// </summary>
		private void cmbRange_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(bible != null)
			{
				if(this.cmbRange.SelectedIndex>=0 && !isRangeSelect)
				{
					switch(cmbRange.SelectedIndex)
					{
						case (int)SEARCH_RANGE.ALL:
							// all
							sb = 0;
							sc = 0;
							sv = 0;
							eb = Bible.BIBLE_NUMBER-1;
							// The last book's chapter and verse counts are one-based, so
							// subtracting 1 turns them into end indexes.
							ec = bible.getMaxChapter(eb)-1;
							ev = bible.getMaxVerse(eb, ec)-1;
							break;
						case (int)SEARCH_RANGE.OLD:
							// old testament
							sb = 0;
							sc = 0;
							sv = 0;
							// Index 38 ends the range at the 39th book, and NEW starts at index
							// 39, so the two presets meet without overlapping.
							eb = 38;
							ec = bible.getMaxChapter(eb)-1;
							ev = bible.getMaxVerse(eb, ec)-1;
							break;
						case (int)SEARCH_RANGE.NEW:
							// new testament
							sb = 39;
							sc = 0;
							sv = 0;
							eb = Bible.BIBLE_NUMBER-1;
							ec = bible.getMaxChapter(eb)-1;
							ev = bible.getMaxVerse(eb, ec)-1;
							break;
					}

					this.txtFrom.Text = (sb < 0) ? "" : bible._fullBookName[sb] + " " + (sc+1) + ":" + (sv+1);
					this.txtTo.Text	= (eb < 0) ? "" : bible._fullBookName[eb] + " " + (ec+1) + ":" + (ev+1);
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			isCancel = true;
			this.Close();
		}
		/// <summary>
		/// The dialog closes before the subscribers run, so anything they show appears after this
		/// form is gone. On this host the form is still the modal one and owns the message boxes
		/// they show; it lets them go, or their finalizers or its own would lay it out again when
		/// its Font may already be finalized.
		/// </summary>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			isCancel = false;
			this.Close();

			if(rangeHandler != null)
			{
                // SelectedItem is null when no version has been selected in cmbBibleVersion.
                rangeHandler(this.txtSearch.Text, (string)cmbBibleVersion.SelectedItem, sb, sc, sv, eb, ec, ev);
			}
			foreach (Form f in OwnedForms) RemoveOwnedForm(f);
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			this.txtSearch.Text	= "";
			this.txtSearch.Focus();
		}

		/// <summary>
		/// get instance of book
		/// </summary>
		public Bible BibleVersion
		{
			set
			{
				// Must be non-null, because any bound that is not -1 indexes _fullBookName below;
				// the text boxes are redrawn from the current bounds.
				bible	= value;
				this.txtFrom.Text = (sb < 0) ? "" : bible._fullBookName[sb] + " " + (sc+1) + ":" + (sv+1);
				this.txtTo.Text	= (eb < 0) ? "" : bible._fullBookName[eb] + " " + (ec+1) + ":" + (ev+1);
			}
		}
		/// <summary>
		/// cancel flag
		/// </summary>
		public bool IsCancel
		{
			get
			{
				return isCancel;
			}
		}

		private void txtSearch_TextChanged(object sender, System.EventArgs e)
		{
			// The Start caption switches between two FF_TEXT entries, depending on whether the
			// search box holds any text.
			if(this.txtSearch.Text.Length > 0)
			{
				this.btnStart.Text	= UICommon.FF_TEXT[8];

			} else {
				this.btnStart.Text	= UICommon.FF_TEXT[9];
			}

		}

        #region UI language setting
		/// <summary>
		/// Replaces the designer text with UICommon strings and rebuilds the range items. A new
		/// Font is built from the settings on every call, because the method runs on each Activated
		/// event.
		/// </summary>
		private void setUILanguage()
		{
			SettingInfo si	= _bone.SIF2;

			this.Text = UICommon.FF_TEXT[0];
			lblFind.Text = UICommon.FF_TEXT[1];
			btnClear.Text = UICommon.FF_TEXT[2];
			lblFrom.Text = UICommon.FF_TEXT[3];
			lblTo.Text = UICommon.FF_TEXT[4];
			btnFrom.Text = UICommon.FF_TEXT[5];
			btnTo.Text = UICommon.FF_TEXT[5];
			lblRange.Text = UICommon.FF_TEXT[6];
			btnCancel.Text = UICommon.FF_TEXT[7];
			btnStart.Text = UICommon.FF_TEXT[8];
			mnuPaste.Text = UICommon.NF_TEXT[12];

			cmbRange.Items.Clear();
			cmbRange.Items.Add(UICommon.FF_TEXT[10]);
			cmbRange.Items.Add(UICommon.FF_TEXT[11]);
			cmbRange.Items.Add(UICommon.FF_TEXT[12]);
			cmbRange.Items.Add(UICommon.FF_TEXT[13]);

			// Setting the index fires cmbRange_SelectedIndexChanged; its Custom case keeps the
			// bounds and only redraws them.
			cmbRange.SelectedIndex	= 0;

            // Font Setting
            cmbBibleVersion.Font = new Font(si.FontName1, SettingInfo.DEFAULT_FS, FontStyle.Regular);

            // set font of all text box on top.
            txtSearch.Font = cmbBibleVersion.Font;
            txtFrom.Font = cmbBibleVersion.Font;
            txtTo.Font = cmbBibleVersion.Font;
		}

		private void SearchDialog_Activated(object sender, System.EventArgs e)
		{
			setUILanguage();
        }
        #endregion

		private void txtSearch_LostFocus(object sender, System.EventArgs e)
		{
			// The soft input panel stays enabled only while the search box has focus.
			inputPanel1.Enabled = false;
		}

		private void txtSearch_GotFocus(object sender, System.EventArgs e)
		{
			inputPanel1.Enabled = true;
		}

		private void mnuPaste_Click(object sender, EventArgs e)
		{
			if(pelvovio.lib.Clipboard.IsDataAvailable)
			{
				// The whole search text is replaced, not inserted at the caret.
				this.txtSearch.Text	= pelvovio.lib.Clipboard.GetData();
			}
		}

		/// <summary>
		/// retrieve all avaliable Bible version.
		/// </summary>
		public void retrieveAvaliableBible(ArrayList registeredDB)
		{
			// A null list keeps the previously collected versions.
			if(registeredDB != null)
			{
				_bibleVersion.Clear();

				foreach(DBItem dbItem in registeredDB)
				{
					if(dbItem.Type == (short)SettingInfo.CONTENT_TYPE.BIBLE)
					{
						_bibleVersion.Add(dbItem.DBName);
					}
				}

			}

			if(_bibleVersion != null && _bibleVersion.Count > 0)
			{
				// The version setting stored in SIF2 is matched by name; IndexOf gives -1 when it
				// is absent, which Math.Max below turns into 0.
				string bv	= _bone.SIF2.BibleValue1;

				cmbBibleVersion.Items.Clear();
				for(int i=0; i<_bibleVersion.Count; ++i)
				{
					cmbBibleVersion.Items.Add(_bibleVersion[i].ToString());

				}

				if(cmbBibleVersion.Items.Count > 0)
				{
					// Selects pane 0's version (bv), else the first one, so btnStart_Click sends a
					// non-null version name whenever one was found.
					cmbBibleVersion.SelectedIndex	= Math.Max(0, cmbBibleVersion.Items.IndexOf(bv));
				}

			}
		
		}
	}
}

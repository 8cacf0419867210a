using System;
using System.Windows.Forms;
using pelvovio.db;

namespace pelvovio.ui
{
	/// <summary>
	/// The "Go to" picker: a book, chapter and verse for each Bible given to setBible2. In range
	/// mode the two pickers give the start and the end of a passage in one Bible. The dialog is
	/// shown again and again, so closing it only hides it.
	/// </summary>
	public class SelectionDialog : System.Windows.Forms.Form
	{
		#region Members
		private BibleOne bone;
		private Bible bible1;
		private Bible bible2;
		private bool isRange;
		private bool isFromStart = true;
		#endregion

		private System.Windows.Forms.Label lblBible1;
		private System.Windows.Forms.ComboBox cmbBook1;
		private System.Windows.Forms.ComboBox cmbChapter1;
		private System.Windows.Forms.ComboBox cmbVerse1;
		private System.Windows.Forms.Label lblBible2;
		private System.Windows.Forms.ComboBox cmbBook2;
		private System.Windows.Forms.ComboBox cmbChapter2;
		private System.Windows.Forms.ComboBox cmbVerse2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		#region Constructor
		public SelectionDialog(BibleOne bone)
		{
			this.bone = bone;

			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblBible1 = new System.Windows.Forms.Label();
			this.cmbBook1 = new System.Windows.Forms.ComboBox();
			this.cmbChapter1 = new System.Windows.Forms.ComboBox();
			this.cmbVerse1 = new System.Windows.Forms.ComboBox();
			this.lblBible2 = new System.Windows.Forms.Label();
			this.cmbBook2 = new System.Windows.Forms.ComboBox();
			this.cmbChapter2 = new System.Windows.Forms.ComboBox();
			this.cmbVerse2 = new System.Windows.Forms.ComboBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblBible1
			// 
			this.lblBible1.Location = new System.Drawing.Point(8, 8);
			this.lblBible1.Name = "lblBible1";
			this.lblBible1.Size = new System.Drawing.Size(224, 16);
			// 
			// cmbBook1
			// 
			this.cmbBook1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBook1.Location = new System.Drawing.Point(8, 26);
			this.cmbBook1.Name = "cmbBook1";
			this.cmbBook1.Size = new System.Drawing.Size(120, 22);
			this.cmbBook1.TabIndex = 0;
			this.cmbBook1.SelectedIndexChanged += new System.EventHandler(this.cmbBook_SelectedIndexChanged);
			// 
			// cmbChapter1
			// 
			this.cmbChapter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChapter1.Location = new System.Drawing.Point(132, 26);
			this.cmbChapter1.Name = "cmbChapter1";
			this.cmbChapter1.Size = new System.Drawing.Size(48, 22);
			this.cmbChapter1.TabIndex = 1;
			this.cmbChapter1.SelectedIndexChanged += new System.EventHandler(this.cmbChapter_SelectedIndexChanged);
			// 
			// cmbVerse1
			// 
			this.cmbVerse1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVerse1.Location = new System.Drawing.Point(184, 26);
			this.cmbVerse1.Name = "cmbVerse1";
			this.cmbVerse1.Size = new System.Drawing.Size(48, 22);
			this.cmbVerse1.TabIndex = 2;
			// 
			// lblBible2
			// 
			this.lblBible2.Location = new System.Drawing.Point(8, 60);
			this.lblBible2.Name = "lblBible2";
			this.lblBible2.Size = new System.Drawing.Size(224, 16);
			// 
			// cmbBook2
			// 
			this.cmbBook2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBook2.Location = new System.Drawing.Point(8, 78);
			this.cmbBook2.Name = "cmbBook2";
			this.cmbBook2.Size = new System.Drawing.Size(120, 22);
			this.cmbBook2.TabIndex = 3;
			this.cmbBook2.SelectedIndexChanged += new System.EventHandler(this.cmbBook_SelectedIndexChanged);
			// 
			// cmbChapter2
			// 
			this.cmbChapter2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChapter2.Location = new System.Drawing.Point(132, 78);
			this.cmbChapter2.Name = "cmbChapter2";
			this.cmbChapter2.Size = new System.Drawing.Size(48, 22);
			this.cmbChapter2.TabIndex = 4;
			this.cmbChapter2.SelectedIndexChanged += new System.EventHandler(this.cmbChapter_SelectedIndexChanged);
			// 
			// cmbVerse2
			// 
			this.cmbVerse2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVerse2.Location = new System.Drawing.Point(184, 78);
			this.cmbVerse2.Name = "cmbVerse2";
			this.cmbVerse2.Size = new System.Drawing.Size(48, 22);
			this.cmbVerse2.TabIndex = 5;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(106, 232);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(172, 232);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "Ok";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// SelectionDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cmbVerse2);
			this.Controls.Add(this.cmbChapter2);
			this.Controls.Add(this.cmbBook2);
			this.Controls.Add(this.lblBible2);
			this.Controls.Add(this.cmbVerse1);
			this.Controls.Add(this.cmbChapter1);
			this.Controls.Add(this.cmbBook1);
			this.Controls.Add(this.lblBible1);
			this.Name = "SelectionDialog";
			this.Text = "Selection Mode";
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// True unless the dialog was last closed with Ok; also true before it is first shown.
		/// </summary>
		public bool IsCancel
		{
			get { return this.DialogResult != DialogResult.OK; }
		}

		/// <summary>
		/// When a new book or chapter is picked, the lists below it start at their first entry
		/// (true) or at their last (false). The end picker of a range always starts at the last.
		/// </summary>
		public bool IsFromStart
		{
			get { return isFromStart; }
			set { isFromStart = value; }
		}
		#endregion

		/// <summary>
		/// Rebuilds the pickers, each set to its Bible's current position. A null Bible gets no
		/// picker, and its getSelectedBCV gives "".
		/// </summary>
		public void setBible2(Bible bible1, Bible bible2, bool isRange)
		{
			this.bible1 = bible1;
			this.bible2 = bible2;
			this.isRange = isRange;

			this.btnOK.Text = UICommon.RF_TEXT[7];
			this.btnCancel.Text = UICommon.RF_TEXT[8];

			fillPicker(bible1, lblBible1, cmbBook1, cmbChapter1, cmbVerse1, UICommon.FF_TEXT[3]);
			fillPicker(bible2, lblBible2, cmbBook2, cmbChapter2, cmbVerse2, UICommon.FF_TEXT[4]);
		}

		/// <summary>
		/// "book chapter:verse": the book zero-based, chapter and verse one-based, e.g. "40 1:3";
		/// "" when cancelled or when the first Bible was null.
		/// </summary>
		public string getSelectedBCV1()
		{
			return getSelectedBCV(bible1, cmbBook1, cmbChapter1, cmbVerse1);
		}

		/// <summary>
		/// As getSelectedBCV1, for the second picker.
		/// </summary>
		public string getSelectedBCV2()
		{
			return getSelectedBCV(bible2, cmbBook2, cmbChapter2, cmbVerse2);
		}

		private string getSelectedBCV(Bible bible, ComboBox book, ComboBox chapter, ComboBox verse)
		{
			if (IsCancel || bible == null || verse.SelectedIndex < 0)
			{
				return "";
			}
			return book.SelectedIndex + " " + (chapter.SelectedIndex + 1) + ":" + (verse.SelectedIndex + 1);
		}

		/// <summary>
		/// In range mode the label says "From:" or "To:"; otherwise it names the Bible.
		/// </summary>
		private void fillPicker(Bible bible, Label lbl, ComboBox book, ComboBox chapter, ComboBox verse, string rangeText)
		{
			lbl.Visible = book.Visible = chapter.Visible = verse.Visible = (bible != null);
			book.Items.Clear();
			chapter.Items.Clear();
			verse.Items.Clear();
			if (bible == null)
			{
				return;
			}

			lbl.Text = isRange ? rangeText : bible.BibleName;
			for (int i = 0; i < bible._fullBookName.Length; i++)
			{
				book.Items.Add(bible._fullBookName[i]);
			}
			// Each selection fills the list below it, which is then set to the current position.
			book.SelectedIndex = bible.Book;
			chapter.SelectedIndex = bible.Chapter;
			verse.SelectedIndex = bible.Verse;
		}

		private void cmbBook_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (sender == cmbBook1)
			{
				fillNumbers(cmbChapter1, bible1.getMaxChapter(cmbBook1.SelectedIndex), isFromStart);
			}
			else
			{
				fillNumbers(cmbChapter2, bible2.getMaxChapter(cmbBook2.SelectedIndex), isFromStart && !isRange);
			}
		}

		private void cmbChapter_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (sender == cmbChapter1)
			{
				fillNumbers(cmbVerse1, bible1.getMaxVerse(cmbBook1.SelectedIndex, cmbChapter1.SelectedIndex), isFromStart);
			}
			else
			{
				fillNumbers(cmbVerse2, bible2.getMaxVerse(cmbBook2.SelectedIndex, cmbChapter2.SelectedIndex), isFromStart && !isRange);
			}
		}

		/// <summary>
		/// Fills the list with "1".."max" and selects the first or the last entry.
		/// </summary>
		private void fillNumbers(ComboBox cmb, int max, bool toFirst)
		{
			cmb.Items.Clear();
			for (int i = 1; i <= max; i++)
			{
				cmb.Items.Add(i.ToString());
			}
			if (cmb.Items.Count > 0)
			{
				cmb.SelectedIndex = toFirst ? 0 : cmb.Items.Count - 1;
			}
		}

		/// <summary>
		/// In range mode an end before the start is moved to the start.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (isRange && pack(cmbBook2, cmbChapter2, cmbVerse2) < pack(cmbBook1, cmbChapter1, cmbVerse1))
			{
				cmbBook2.SelectedIndex = cmbBook1.SelectedIndex;
				cmbChapter2.SelectedIndex = cmbChapter1.SelectedIndex;
				cmbVerse2.SelectedIndex = cmbVerse1.SelectedIndex;
			}
		}

		private int pack(ComboBox book, ComboBox chapter, ComboBox verse)
		{
			return (book.SelectedIndex << 16) | (chapter.SelectedIndex << 8) | verse.SelectedIndex;
		}
	}
}

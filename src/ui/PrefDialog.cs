/*
 * Lets the user edit the settings held in _bone.SIF2, and while localizing itself fills many
 * static text tables used elsewhere. The constructor builds the controls, then in a required order
 * fills the font lists, reads UILang.xml for the current language, lists registered databases by
 * content type, copies stored settings into the controls and sets the comment-tag boxes. Per-scope
 * colors live as ARGB ints in two hidden list boxes whose indexes parallel the visible scope
 * lists. When the form closes with _saved true, updateSIF copies every control back into SIF2 and
 * calls its two store methods; btnClose clears _saved, so that close writes nothing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Text;

namespace pelvovio.ui
{
    #region Member Function

	public class PrefDialog : System.Windows.Forms.Form
	{
		#region private member

		/// <summary>
		/// Owner of the settings object SIF2, which every loader reads and updateSIF writes back
		/// into.
		/// </summary>
		private BibleOne _bone;
		/// <summary>
		/// List of DBItem entries passed in by the caller; loadRegisteredBook sorts their DBName
		/// values into the per-type combo boxes, and RegisteredDB hands the same list back.
		/// </summary>
		private ArrayList _registeredDB;
		/// <summary>
		/// Created on the first color-button click and reused by later clicks, so the selector
		/// keeps its state between uses.
		/// </summary>
		private ColorSelector _cs;
		/// <summary>
		/// Decides whether PrefDialog_Closing writes the controls back; true from the constructor
		/// and from each ordinary activation, false only after btnClose is pressed.
		/// </summary>
		private bool _saved;
		/// <summary>
		/// Set just before the color selector is shown so that the Activated event raised when
		/// focus returns to this form neither jumps back to the first tab nor resets _saved; the
		/// Activated handler clears it again.
		/// </summary>
		private bool _selectColor;
		private UTF8Encoding utf8;

		#endregion

		#region window/control define

		private System.Windows.Forms.Label lblDisplay;

		private System.Windows.Forms.TabControl tbcMain;
		private System.Windows.Forms.TabPage tpgDisplayComm;

		private System.Windows.Forms.PictureBox ptbW1Color;
		private System.Windows.Forms.Button btnW1Color;
		private System.Windows.Forms.TextBox txtW1Color;
		private System.Windows.Forms.Label lblW1Color;
		private System.Windows.Forms.ListBox lsbW1Scope;
		private System.Windows.Forms.Label lblW1Pen;
		private System.Windows.Forms.NumericUpDown nudW1FontSize;
		private System.Windows.Forms.ComboBox cmbW1Font;
		private System.Windows.Forms.Label lblW1Font;
		
		private System.Windows.Forms.PictureBox pcbW2Color;
		private System.Windows.Forms.Button btnW2Color;
		private System.Windows.Forms.TextBox txtW2Color;
		private System.Windows.Forms.Label lblW2Color;
		private System.Windows.Forms.ListBox lsbW2Scope;
		private System.Windows.Forms.Label lblW2Pen;

		private System.Windows.Forms.NumericUpDown nudW2FontSize;
		private System.Windows.Forms.ComboBox cmbW2Font;
		private System.Windows.Forms.Label lblW2Font;
	
		/// <summary>
		/// Hidden list holding one boxed ARGB int per scope entry of lsbW1Scope, at the same index;
		/// loadData fills indexes 0 to 8 and updateSIF reads them back by those fixed indexes.
		/// </summary>
		private System.Windows.Forms.ListBox lsbW1ScopeValue;
		/// <summary>
		/// Same parallel color store as lsbW1ScopeValue, for the second window's scope list.
		/// </summary>
		private System.Windows.Forms.ListBox lsbW2ScopeValue;
		private System.Windows.Forms.Button btnDeselect;

		private System.Windows.Forms.TabPage tpgMain;
		private System.Windows.Forms.TabPage tpgSub;
		/// <summary>
		/// Hidden from the start, yet its checked state is still loaded from and saved to
		/// IsComLock.
		/// </summary>
		private System.Windows.Forms.CheckBox chbCLock;
		/// <summary>
		/// This and the other ten database combo boxes sit at the same spot on the Display 1 page;
		/// cmbSelectType decides which one is visible, and each keeps "N/A" at index 0.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbMain;
		private System.Windows.Forms.ComboBox cmbSub;
		private System.Windows.Forms.ComboBox cmbComment;
		private System.Windows.Forms.TabPage tpgDisplay1;
		private System.Windows.Forms.ComboBox cmbDict;
		private System.Windows.Forms.Button btnReset;
		
		private System.Windows.Forms.TabPage tpgUI;
		private System.Windows.Forms.Panel pnlGroupBox;
		private System.Windows.Forms.Label lblUpDown;
		private System.Windows.Forms.RadioButton rdbScroll;
		private System.Windows.Forms.RadioButton rdbPageScroll;
		private System.Windows.Forms.CheckBox chkScreenAdj;
		/// <summary>
		/// Read-only, so the image path only changes through btnBG_Click or loadData.
		/// </summary>
		private System.Windows.Forms.TextBox txtBGImage;
		private System.Windows.Forms.Button btnBG;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.ComboBox cmbLanguage;
		private System.Windows.Forms.ComboBox cmbIntro;
		private System.Windows.Forms.ComboBox cmbPerson;
		private System.Windows.Forms.ComboBox cmbArticles;
		private System.Windows.Forms.ComboBox cmbCalendar;
		private System.Windows.Forms.ComboBox cmbMap;
		private System.Windows.Forms.ComboBox cmbOthers;
		private System.Windows.Forms.ComboBox cmbTables;
		private System.Windows.Forms.Label lblScope;
		/// <summary>
		/// Its item order comes from the p21 language string and must match the index switch in
		/// cmbSelectType_SelectedIndexChanged.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbSelectType;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.CheckBox ckbComTag;
		private System.Windows.Forms.CheckBox ckbLinkTag;
		#endregion
		#region Contruct/Distruct
		public PrefDialog(BibleOne bone, ArrayList registeredDB)
		{
			_bone = bone;
			_registeredDB = registeredDB;

			// The loaders below need the controls to exist; their order also matters: loadLanguage
			// fills the scope lists that loadData selects index 0 in, and loadRegisteredBook adds
			// the "N/A" items before loadData sets the combo texts.
			InitializeComponent();

			_saved = true;
			_selectColor = false;

			utf8 = new System.Text.UTF8Encoding();

			this.loadFont();
			this.loadLanguage(true);
			this.loadRegisteredBook();
			this.loadData();
			this.loadCommentType();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds five tab pages (UI, two per-window pages, the database page and the comment page)
		/// and wires the event handlers; both font-size spinners are limited to 8 to 30 with 11 as
		/// the start value, and the eleven database combo boxes are placed on top of one another at
		/// the same point.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrefDialog));
			this.tbcMain = new System.Windows.Forms.TabControl();
			this.tpgUI = new System.Windows.Forms.TabPage();
			this.btnClose = new System.Windows.Forms.Button();
			this.cmbLanguage = new System.Windows.Forms.ComboBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.pnlGroupBox = new System.Windows.Forms.Panel();
			this.lblUpDown = new System.Windows.Forms.Label();
			this.rdbScroll = new System.Windows.Forms.RadioButton();
			this.rdbPageScroll = new System.Windows.Forms.RadioButton();
			this.chkScreenAdj = new System.Windows.Forms.CheckBox();
			this.txtBGImage = new System.Windows.Forms.TextBox();
			this.btnBG = new System.Windows.Forms.Button();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.tpgMain = new System.Windows.Forms.TabPage();
			this.lsbW1ScopeValue = new System.Windows.Forms.ListBox();
			this.ptbW1Color = new System.Windows.Forms.PictureBox();
			this.btnW1Color = new System.Windows.Forms.Button();
			this.txtW1Color = new System.Windows.Forms.TextBox();
			this.lblW1Color = new System.Windows.Forms.Label();
			this.lsbW1Scope = new System.Windows.Forms.ListBox();
			this.lblW1Pen = new System.Windows.Forms.Label();
			this.nudW1FontSize = new System.Windows.Forms.NumericUpDown();
			this.cmbW1Font = new System.Windows.Forms.ComboBox();
			this.lblW1Font = new System.Windows.Forms.Label();
			this.tpgSub = new System.Windows.Forms.TabPage();
			this.lsbW2ScopeValue = new System.Windows.Forms.ListBox();
			this.pcbW2Color = new System.Windows.Forms.PictureBox();
			this.btnW2Color = new System.Windows.Forms.Button();
			this.txtW2Color = new System.Windows.Forms.TextBox();
			this.lblW2Color = new System.Windows.Forms.Label();
			this.lsbW2Scope = new System.Windows.Forms.ListBox();
			this.lblW2Pen = new System.Windows.Forms.Label();
			this.nudW2FontSize = new System.Windows.Forms.NumericUpDown();
			this.cmbW2Font = new System.Windows.Forms.ComboBox();
			this.lblW2Font = new System.Windows.Forms.Label();
			this.tpgDisplay1 = new System.Windows.Forms.TabPage();
			this.lblScope = new System.Windows.Forms.Label();
			this.cmbSelectType = new System.Windows.Forms.ComboBox();
			this.cmbMap = new System.Windows.Forms.ComboBox();
			this.cmbOthers = new System.Windows.Forms.ComboBox();
			this.cmbTables = new System.Windows.Forms.ComboBox();
			this.cmbIntro = new System.Windows.Forms.ComboBox();
			this.cmbPerson = new System.Windows.Forms.ComboBox();
			this.cmbArticles = new System.Windows.Forms.ComboBox();
			this.cmbCalendar = new System.Windows.Forms.ComboBox();
			this.cmbDict = new System.Windows.Forms.ComboBox();
			this.cmbComment = new System.Windows.Forms.ComboBox();
			this.cmbSub = new System.Windows.Forms.ComboBox();
			this.cmbMain = new System.Windows.Forms.ComboBox();
			this.chbCLock = new System.Windows.Forms.CheckBox();
			this.btnDeselect = new System.Windows.Forms.Button();
			this.tpgDisplayComm = new System.Windows.Forms.TabPage();
			this.ckbLinkTag = new System.Windows.Forms.CheckBox();
			this.ckbComTag = new System.Windows.Forms.CheckBox();
			this.lblDisplay = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.tbcMain.SuspendLayout();
			this.tpgUI.SuspendLayout();
			this.pnlGroupBox.SuspendLayout();
			this.tpgMain.SuspendLayout();
			this.tpgSub.SuspendLayout();
			this.tpgDisplay1.SuspendLayout();
			this.tpgDisplayComm.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbcMain
			// 
			this.tbcMain.Controls.Add(this.tpgUI);
			this.tbcMain.Controls.Add(this.tpgMain);
			this.tbcMain.Controls.Add(this.tpgSub);
			this.tbcMain.Controls.Add(this.tpgDisplay1);
			this.tbcMain.Controls.Add(this.tpgDisplayComm);
			this.tbcMain.Location = new System.Drawing.Point(0, 0);
			this.tbcMain.Name = "tbcMain";
			this.tbcMain.SelectedIndex = 0;
			this.tbcMain.Size = new System.Drawing.Size(240, 248);
			this.tbcMain.TabIndex = 0;
			// 
			// tpgUI
			// 
			this.tpgUI.Controls.Add(this.btnClose);
			this.tpgUI.Controls.Add(this.cmbLanguage);
			this.tpgUI.Controls.Add(this.btnReset);
			this.tpgUI.Controls.Add(this.pnlGroupBox);
			this.tpgUI.Controls.Add(this.chkScreenAdj);
			this.tpgUI.Controls.Add(this.txtBGImage);
			this.tpgUI.Controls.Add(this.btnBG);
			this.tpgUI.Controls.Add(this.lblLanguage);
			this.tpgUI.Location = new System.Drawing.Point(0, 0);
			this.tpgUI.Name = "tpgUI";
			this.tpgUI.Size = new System.Drawing.Size(240, 225);
			this.tpgUI.Text = "UI";
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(152, 190);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(58, 22);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// cmbLanguage
			// 
			this.cmbLanguage.Location = new System.Drawing.Point(12, 28);
			this.cmbLanguage.Name = "cmbLanguage";
			this.cmbLanguage.Size = new System.Drawing.Size(176, 22);
			this.cmbLanguage.TabIndex = 1;
			this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(86, 190);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(58, 22);
			this.btnReset.TabIndex = 2;
			this.btnReset.Text = "Reset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// pnlGroupBox
			// 
			this.pnlGroupBox.BackColor = System.Drawing.Color.White;
			this.pnlGroupBox.Controls.Add(this.lblUpDown);
			this.pnlGroupBox.Controls.Add(this.rdbScroll);
			this.pnlGroupBox.Controls.Add(this.rdbPageScroll);
			this.pnlGroupBox.Location = new System.Drawing.Point(12, 48);
			this.pnlGroupBox.Name = "pnlGroupBox";
			this.pnlGroupBox.Size = new System.Drawing.Size(214, 56);
			// 
			// lblUpDown
			// 
			this.lblUpDown.Location = new System.Drawing.Point(4, 8);
			this.lblUpDown.Name = "lblUpDown";
			this.lblUpDown.Size = new System.Drawing.Size(170, 16);
			this.lblUpDown.Text = "Up/Down Control:";
			// 
			// rdbScroll
			// 
			this.rdbScroll.Checked = true;
			this.rdbScroll.Location = new System.Drawing.Point(4, 32);
			this.rdbScroll.Name = "rdbScroll";
			this.rdbScroll.Size = new System.Drawing.Size(104, 16);
			this.rdbScroll.TabIndex = 1;
			this.rdbScroll.Text = "Line Scrolling";
			// 
			// rdbPageScroll
			// 
			this.rdbPageScroll.Location = new System.Drawing.Point(110, 32);
			this.rdbPageScroll.Name = "rdbPageScroll";
			this.rdbPageScroll.Size = new System.Drawing.Size(100, 16);
			this.rdbPageScroll.TabIndex = 2;
			this.rdbPageScroll.Text = "Page Scrolling";
			// 
			// chkScreenAdj
			// 
			this.chkScreenAdj.Location = new System.Drawing.Point(48, 114);
			this.chkScreenAdj.Name = "chkScreenAdj";
			this.chkScreenAdj.Size = new System.Drawing.Size(104, 16);
			this.chkScreenAdj.TabIndex = 4;
			this.chkScreenAdj.Text = "Screen Adjust";
			// 
			// txtBGImage
			// 
			this.txtBGImage.Location = new System.Drawing.Point(16, 132);
			this.txtBGImage.Name = "txtBGImage";
			this.txtBGImage.ReadOnly = true;
			this.txtBGImage.Size = new System.Drawing.Size(206, 21);
			this.txtBGImage.TabIndex = 5;
			// 
			// btnBG
			// 
			this.btnBG.Location = new System.Drawing.Point(122, 154);
			this.btnBG.Name = "btnBG";
			this.btnBG.Size = new System.Drawing.Size(100, 22);
			this.btnBG.TabIndex = 6;
			this.btnBG.Text = "Browse";
			this.btnBG.Click += new System.EventHandler(this.btnBG_Click);
			// 
			// lblLanguage
			// 
			this.lblLanguage.Location = new System.Drawing.Point(12, 8);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(58, 18);
			this.lblLanguage.Text = "Language";
			// 
			// tpgMain
			// 
			this.tpgMain.Controls.Add(this.lsbW1ScopeValue);
			this.tpgMain.Controls.Add(this.ptbW1Color);
			this.tpgMain.Controls.Add(this.btnW1Color);
			this.tpgMain.Controls.Add(this.txtW1Color);
			this.tpgMain.Controls.Add(this.lblW1Color);
			this.tpgMain.Controls.Add(this.lsbW1Scope);
			this.tpgMain.Controls.Add(this.lblW1Pen);
			this.tpgMain.Controls.Add(this.nudW1FontSize);
			this.tpgMain.Controls.Add(this.cmbW1Font);
			this.tpgMain.Controls.Add(this.lblW1Font);
			this.tpgMain.Location = new System.Drawing.Point(0, 0);
			this.tpgMain.Name = "tpgMain";
			this.tpgMain.Size = new System.Drawing.Size(232, 222);
			this.tpgMain.Text = "Windows1";
			// 
			// lsbW1ScopeValue
			// 
			this.lsbW1ScopeValue.Location = new System.Drawing.Point(56, 192);
			this.lsbW1ScopeValue.Name = "lsbW1ScopeValue";
			this.lsbW1ScopeValue.Size = new System.Drawing.Size(172, 16);
			this.lsbW1ScopeValue.TabIndex = 0;
			this.lsbW1ScopeValue.Visible = false;
			// 
			// ptbW1Color
			// 
			this.ptbW1Color.Image = ((System.Drawing.Image)(resources.GetObject("ptbW1Color.Image")));
			this.ptbW1Color.Location = new System.Drawing.Point(146, 120);
			this.ptbW1Color.Name = "ptbW1Color";
			this.ptbW1Color.Size = new System.Drawing.Size(24, 22);
			this.ptbW1Color.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// btnW1Color
			// 
			this.btnW1Color.Location = new System.Drawing.Point(170, 120);
			this.btnW1Color.Name = "btnW1Color";
			this.btnW1Color.Size = new System.Drawing.Size(52, 22);
			this.btnW1Color.TabIndex = 2;
			this.btnW1Color.Text = "Color";
			this.btnW1Color.Click += new System.EventHandler(this.btnW1Color_Click);
			// 
			// txtW1Color
			// 
			this.txtW1Color.Location = new System.Drawing.Point(46, 144);
			this.txtW1Color.Name = "txtW1Color";
			this.txtW1Color.Size = new System.Drawing.Size(78, 21);
			this.txtW1Color.TabIndex = 3;
			// 
			// lblW1Color
			// 
			this.lblW1Color.Location = new System.Drawing.Point(48, 128);
			this.lblW1Color.Name = "lblW1Color";
			this.lblW1Color.Size = new System.Drawing.Size(40, 16);
			this.lblW1Color.Text = "Color:";
			// 
			// lsbW1Scope
			// 
			this.lsbW1Scope.Location = new System.Drawing.Point(46, 40);
			this.lsbW1Scope.Name = "lsbW1Scope";
			this.lsbW1Scope.Size = new System.Drawing.Size(176, 72);
			this.lsbW1Scope.TabIndex = 5;
			this.lsbW1Scope.SelectedIndexChanged += new System.EventHandler(this.lsbW1Scope_SelectedIndexChanged);
			// 
			// lblW1Pen
			// 
			this.lblW1Pen.Location = new System.Drawing.Point(10, 40);
			this.lblW1Pen.Name = "lblW1Pen";
			this.lblW1Pen.Size = new System.Drawing.Size(32, 16);
			this.lblW1Pen.Text = "Scope:";
			// 
			// nudW1FontSize
			// 
			this.nudW1FontSize.Location = new System.Drawing.Point(172, 8);
			this.nudW1FontSize.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.nudW1FontSize.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.nudW1FontSize.Name = "nudW1FontSize";
			this.nudW1FontSize.Size = new System.Drawing.Size(50, 22);
			this.nudW1FontSize.TabIndex = 7;
			this.nudW1FontSize.Value = new decimal(new int[] {
            11,
            0,
            0,
            0});
			// 
			// cmbW1Font
			// 
			this.cmbW1Font.Location = new System.Drawing.Point(46, 8);
			this.cmbW1Font.Name = "cmbW1Font";
			this.cmbW1Font.Size = new System.Drawing.Size(124, 22);
			this.cmbW1Font.TabIndex = 8;
			this.cmbW1Font.SelectedIndexChanged += new System.EventHandler(this.cmbW1Font_SelectedIndexChanged);
			// 
			// lblW1Font
			// 
			this.lblW1Font.Location = new System.Drawing.Point(10, 8);
			this.lblW1Font.Name = "lblW1Font";
			this.lblW1Font.Size = new System.Drawing.Size(34, 14);
			this.lblW1Font.Text = "Font:";
			// 
			// tpgSub
			// 
			this.tpgSub.Controls.Add(this.lsbW2ScopeValue);
			this.tpgSub.Controls.Add(this.pcbW2Color);
			this.tpgSub.Controls.Add(this.btnW2Color);
			this.tpgSub.Controls.Add(this.txtW2Color);
			this.tpgSub.Controls.Add(this.lblW2Color);
			this.tpgSub.Controls.Add(this.lsbW2Scope);
			this.tpgSub.Controls.Add(this.lblW2Pen);
			this.tpgSub.Controls.Add(this.nudW2FontSize);
			this.tpgSub.Controls.Add(this.cmbW2Font);
			this.tpgSub.Controls.Add(this.lblW2Font);
			this.tpgSub.Location = new System.Drawing.Point(0, 0);
			this.tpgSub.Name = "tpgSub";
			this.tpgSub.Size = new System.Drawing.Size(232, 222);
			this.tpgSub.Text = "Windows 2";
			// 
			// lsbW2ScopeValue
			// 
			this.lsbW2ScopeValue.Location = new System.Drawing.Point(56, 192);
			this.lsbW2ScopeValue.Name = "lsbW2ScopeValue";
			this.lsbW2ScopeValue.Size = new System.Drawing.Size(172, 16);
			this.lsbW2ScopeValue.TabIndex = 0;
			this.lsbW2ScopeValue.Visible = false;
			// 
			// pcbW2Color
			// 
			this.pcbW2Color.Image = ((System.Drawing.Image)(resources.GetObject("pcbW2Color.Image")));
			this.pcbW2Color.Location = new System.Drawing.Point(146, 120);
			this.pcbW2Color.Name = "pcbW2Color";
			this.pcbW2Color.Size = new System.Drawing.Size(24, 22);
			this.pcbW2Color.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// btnW2Color
			// 
			this.btnW2Color.Location = new System.Drawing.Point(170, 120);
			this.btnW2Color.Name = "btnW2Color";
			this.btnW2Color.Size = new System.Drawing.Size(52, 22);
			this.btnW2Color.TabIndex = 2;
			this.btnW2Color.Text = "Color";
			this.btnW2Color.Click += new System.EventHandler(this.btnW2Color_Click);
			// 
			// txtW2Color
			// 
			this.txtW2Color.Location = new System.Drawing.Point(46, 144);
			this.txtW2Color.Name = "txtW2Color";
			this.txtW2Color.Size = new System.Drawing.Size(78, 21);
			this.txtW2Color.TabIndex = 3;
			// 
			// lblW2Color
			// 
			this.lblW2Color.Location = new System.Drawing.Point(48, 128);
			this.lblW2Color.Name = "lblW2Color";
			this.lblW2Color.Size = new System.Drawing.Size(40, 16);
			this.lblW2Color.Text = "Color:";
			// 
			// lsbW2Scope
			// 
			this.lsbW2Scope.Location = new System.Drawing.Point(46, 40);
			this.lsbW2Scope.Name = "lsbW2Scope";
			this.lsbW2Scope.Size = new System.Drawing.Size(176, 72);
			this.lsbW2Scope.TabIndex = 5;
			this.lsbW2Scope.SelectedIndexChanged += new System.EventHandler(this.lsbW2Scope_SelectedIndexChanged);
			// 
			// lblW2Pen
			// 
			this.lblW2Pen.Location = new System.Drawing.Point(10, 40);
			this.lblW2Pen.Name = "lblW2Pen";
			this.lblW2Pen.Size = new System.Drawing.Size(32, 16);
			this.lblW2Pen.Text = "Pen:";
			// 
			// nudW2FontSize
			// 
			this.nudW2FontSize.Location = new System.Drawing.Point(172, 8);
			this.nudW2FontSize.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.nudW2FontSize.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.nudW2FontSize.Name = "nudW2FontSize";
			this.nudW2FontSize.Size = new System.Drawing.Size(50, 22);
			this.nudW2FontSize.TabIndex = 7;
			this.nudW2FontSize.Value = new decimal(new int[] {
            11,
            0,
            0,
            0});
			// 
			// cmbW2Font
			// 
			this.cmbW2Font.Location = new System.Drawing.Point(46, 8);
			this.cmbW2Font.Name = "cmbW2Font";
			this.cmbW2Font.Size = new System.Drawing.Size(124, 22);
			this.cmbW2Font.TabIndex = 8;
			// 
			// lblW2Font
			// 
			this.lblW2Font.Location = new System.Drawing.Point(10, 8);
			this.lblW2Font.Name = "lblW2Font";
			this.lblW2Font.Size = new System.Drawing.Size(34, 14);
			this.lblW2Font.Text = "Font:";
			// 
			// tpgDisplay1
			// 
			this.tpgDisplay1.Controls.Add(this.lblScope);
			this.tpgDisplay1.Controls.Add(this.cmbSelectType);
			this.tpgDisplay1.Controls.Add(this.cmbMap);
			this.tpgDisplay1.Controls.Add(this.cmbOthers);
			this.tpgDisplay1.Controls.Add(this.cmbTables);
			this.tpgDisplay1.Controls.Add(this.cmbIntro);
			this.tpgDisplay1.Controls.Add(this.cmbPerson);
			this.tpgDisplay1.Controls.Add(this.cmbArticles);
			this.tpgDisplay1.Controls.Add(this.cmbCalendar);
			this.tpgDisplay1.Controls.Add(this.cmbDict);
			this.tpgDisplay1.Controls.Add(this.cmbComment);
			this.tpgDisplay1.Controls.Add(this.cmbSub);
			this.tpgDisplay1.Controls.Add(this.cmbMain);
			this.tpgDisplay1.Controls.Add(this.chbCLock);
			this.tpgDisplay1.Controls.Add(this.btnDeselect);
			this.tpgDisplay1.Location = new System.Drawing.Point(0, 0);
			this.tpgDisplay1.Name = "tpgDisplay1";
			this.tpgDisplay1.Size = new System.Drawing.Size(232, 222);
			this.tpgDisplay1.Text = "Display 1";
			// 
			// lblScope
			// 
			this.lblScope.Location = new System.Drawing.Point(6, 48);
			this.lblScope.Name = "lblScope";
			this.lblScope.Size = new System.Drawing.Size(100, 20);
			this.lblScope.Text = "Scope";
			// 
			// cmbSelectType
			// 
			this.cmbSelectType.Location = new System.Drawing.Point(4, 72);
			this.cmbSelectType.Name = "cmbSelectType";
			this.cmbSelectType.Size = new System.Drawing.Size(218, 22);
			this.cmbSelectType.TabIndex = 1;
			this.cmbSelectType.SelectedIndexChanged += new System.EventHandler(this.cmbSelectType_SelectedIndexChanged);
			// 
			// cmbMap
			// 
			this.cmbMap.Location = new System.Drawing.Point(4, 96);
			this.cmbMap.Name = "cmbMap";
			this.cmbMap.Size = new System.Drawing.Size(218, 22);
			this.cmbMap.TabIndex = 2;
			// 
			// cmbOthers
			// 
			this.cmbOthers.Location = new System.Drawing.Point(4, 96);
			this.cmbOthers.Name = "cmbOthers";
			this.cmbOthers.Size = new System.Drawing.Size(218, 22);
			this.cmbOthers.TabIndex = 3;
			// 
			// cmbTables
			// 
			this.cmbTables.Location = new System.Drawing.Point(4, 96);
			this.cmbTables.Name = "cmbTables";
			this.cmbTables.Size = new System.Drawing.Size(218, 22);
			this.cmbTables.TabIndex = 4;
			// 
			// cmbIntro
			// 
			this.cmbIntro.Location = new System.Drawing.Point(4, 96);
			this.cmbIntro.Name = "cmbIntro";
			this.cmbIntro.Size = new System.Drawing.Size(218, 22);
			this.cmbIntro.TabIndex = 5;
			// 
			// cmbPerson
			// 
			this.cmbPerson.Location = new System.Drawing.Point(4, 96);
			this.cmbPerson.Name = "cmbPerson";
			this.cmbPerson.Size = new System.Drawing.Size(218, 22);
			this.cmbPerson.TabIndex = 6;
			// 
			// cmbArticles
			// 
			this.cmbArticles.Location = new System.Drawing.Point(4, 96);
			this.cmbArticles.Name = "cmbArticles";
			this.cmbArticles.Size = new System.Drawing.Size(218, 22);
			this.cmbArticles.TabIndex = 7;
			// 
			// cmbCalendar
			// 
			this.cmbCalendar.Location = new System.Drawing.Point(4, 96);
			this.cmbCalendar.Name = "cmbCalendar";
			this.cmbCalendar.Size = new System.Drawing.Size(218, 22);
			this.cmbCalendar.TabIndex = 8;
			// 
			// cmbDict
			// 
			this.cmbDict.Location = new System.Drawing.Point(4, 96);
			this.cmbDict.Name = "cmbDict";
			this.cmbDict.Size = new System.Drawing.Size(218, 22);
			this.cmbDict.TabIndex = 9;
			this.cmbDict.SelectedIndexChanged += new System.EventHandler(this.cmbDict_SelectedIndexChanged);
			// 
			// cmbComment
			// 
			this.cmbComment.Location = new System.Drawing.Point(4, 96);
			this.cmbComment.Name = "cmbComment";
			this.cmbComment.Size = new System.Drawing.Size(218, 22);
			this.cmbComment.TabIndex = 10;
			this.cmbComment.SelectedIndexChanged += new System.EventHandler(this.cmbComment_SelectedIndexChanged);
			// 
			// cmbSub
			// 
			this.cmbSub.Location = new System.Drawing.Point(4, 96);
			this.cmbSub.Name = "cmbSub";
			this.cmbSub.Size = new System.Drawing.Size(218, 22);
			this.cmbSub.TabIndex = 11;
			this.cmbSub.SelectedIndexChanged += new System.EventHandler(this.cmbSub_SelectedIndexChanged);
			// 
			// cmbMain
			// 
			this.cmbMain.Location = new System.Drawing.Point(4, 96);
			this.cmbMain.Name = "cmbMain";
			this.cmbMain.Size = new System.Drawing.Size(218, 22);
			this.cmbMain.TabIndex = 12;
			this.cmbMain.SelectedIndexChanged += new System.EventHandler(this.cmbMain_SelectedIndexChanged);
			// 
			// chbCLock
			// 
			this.chbCLock.Location = new System.Drawing.Point(10, 190);
			this.chbCLock.Name = "chbCLock";
			this.chbCLock.Size = new System.Drawing.Size(100, 20);
			this.chbCLock.TabIndex = 13;
			this.chbCLock.Text = "Comment Lock";
			this.chbCLock.Visible = false;
			// 
			// btnDeselect
			// 
			this.btnDeselect.Location = new System.Drawing.Point(150, 188);
			this.btnDeselect.Name = "btnDeselect";
			this.btnDeselect.Size = new System.Drawing.Size(72, 22);
			this.btnDeselect.TabIndex = 14;
			this.btnDeselect.Text = "Deselect All";
			this.btnDeselect.Click += new System.EventHandler(this.btnDeselect_Click);
			// 
			// tpgDisplayComm
			// 
			this.tpgDisplayComm.Controls.Add(this.ckbLinkTag);
			this.tpgDisplayComm.Controls.Add(this.ckbComTag);
			this.tpgDisplayComm.Controls.Add(this.lblDisplay);
			this.tpgDisplayComm.Location = new System.Drawing.Point(0, 0);
			this.tpgDisplayComm.Name = "tpgDisplayComm";
			this.tpgDisplayComm.Size = new System.Drawing.Size(240, 225);
			this.tpgDisplayComm.Text = "tabPage1";
			// 
			// ckbLinkTag
			// 
			this.ckbLinkTag.Location = new System.Drawing.Point(48, 104);
			this.ckbLinkTag.Name = "ckbLinkTag";
			this.ckbLinkTag.Size = new System.Drawing.Size(100, 20);
			this.ckbLinkTag.TabIndex = 0;
			this.ckbLinkTag.Text = "Link Tag";
			// 
			// ckbComTag
			// 
			this.ckbComTag.Location = new System.Drawing.Point(48, 64);
			this.ckbComTag.Name = "ckbComTag";
			this.ckbComTag.Size = new System.Drawing.Size(113, 20);
			this.ckbComTag.TabIndex = 1;
			this.ckbComTag.Text = "Comment Tag";
			// 
			// lblDisplay
			// 
			this.lblDisplay.Location = new System.Drawing.Point(16, 24);
			this.lblDisplay.Name = "lblDisplay";
			this.lblDisplay.Size = new System.Drawing.Size(168, 16);
			this.lblDisplay.Text = "The comment window show:";
			// 
			// PrefDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.tbcMain);
			this.Menu = this.mainMenu1;
			this.Name = "PrefDialog";
			this.Text = "PrefDialog";
			this.Activated += new System.EventHandler(this.PrefDialog_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PrefDialog_Closing);
			this.tbcMain.ResumeLayout(false);
			this.tpgUI.ResumeLayout(false);
			this.pnlGroupBox.ResumeLayout(false);
			this.tpgMain.ResumeLayout(false);
			this.tpgSub.ResumeLayout(false);
			this.tpgDisplay1.ResumeLayout(false);
			this.tpgDisplayComm.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Turns the stored CommentType string into the two tag check boxes by looking only at its
		/// last character, the reverse of the sum that updateSIF writes: "1" checks the comment
		/// tag, "2" the link tag, "3" both, and "0" or any other ending leaves both clear.
		/// </summary>
		private void loadCommentType()
		{
			pelvovio.lib.SettingInfo sif = _bone.SIF2;

			// Both boxes start checked, which is what remains when CommentType is null or empty.
			this.ckbComTag.Checked = true;
			this.ckbLinkTag.Checked = true;

			if(sif.CommentType != null)
			{
				// Any non-empty value first clears both so that only the matching suffix below
				// turns them back on; for example "0" ends with both unchecked.
				if(sif.CommentType.Length > 0)
				{
					this.ckbComTag.Checked = false;
					this.ckbLinkTag.Checked = false;
				}

				if(sif.CommentType.Length > 0 && sif.CommentType.EndsWith("1"))
				{
					this.ckbComTag.Checked = true;
				}

				if(sif.CommentType.Length > 0 && sif.CommentType.EndsWith("2"))
				{
					this.ckbLinkTag.Checked = true;
				}

				// "3" is 1 + 2, the value updateSIF writes when both boxes are checked.
				if(sif.CommentType.Length > 0 && sif.CommentType.EndsWith("3"))
				{
					this.ckbComTag.Checked = true;
					this.ckbLinkTag.Checked = true;
				}
			}
		}

		/// <summary>
		/// Streams UILang.xml from the executable's folder; every language element adds its name
		/// attribute to cmbLanguage when reset is true, and the one whose id attribute equals
		/// SIF2.Language passes the reader to LoadBodyLanguage to apply its texts. With reset false
		/// the combo keeps its items and only the texts are reapplied.
		/// </summary>
		private void loadLanguage(bool reset)
		{
			string langFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\UILang.xml";

			System.Xml.XmlTextReader reader = null;

			if(System.IO.File.Exists(langFile))
			{
				int langID = _bone.SIF2.Language;

				if(reset)
				{
					cmbLanguage.Items.Clear();
				}
				
				try
				{
					reader = new System.Xml.XmlTextReader(langFile);
					// With no resolver the reader fetches no external resources such as DTDs
					// referenced by the file.
					reader.XmlResolver = null;

					while(reader.Read())
					{
						if(reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							switch(reader.Name)
							{
								case "language":
									if(reset)
									{
										cmbLanguage.Items.Add(reader.GetAttribute("name"));
									}

									// int.Parse throws when the id attribute is missing or not a
									// number; the catch below then shows the message and the
									// language selection is skipped.
									if(langID == int.Parse(reader.GetAttribute("id")))
									{
										this.LoadBodyLanguage(reader);
									}
									break;
							}
						}
					}
	
					// The combo index is taken as the language id, so ids must match the order of
					// the language elements in the file; an id past the end throws and lands in
					// the catch. When the index changes, cmbLanguage_SelectedIndexChanged runs and
					// reloads the texts once more with reset false.
					this.cmbLanguage.SelectedIndex = langID;
				}
				catch (Exception ex)
				{
					MessageBox.Show("[E] P LL: " + ex.Message);
				}
				finally
				{
					if(reader != null)
					{
						reader.Close();
					}
				}
			}
			else
			{
				// Without the file the dialog keeps the designer texts and the static text tables
				// are left unchanged.
				MessageBox.Show("[E] Can't find UILang.xml in " + langFile);
			}
		}

		/// <summary>
		/// Reads the elements that follow the chosen language element and routes each one's inner
		/// markup by tag name to a control or a static text slot; unknown tag names are passed
		/// over. It stops at the first "end" element, or at end of file if there is none. An index
		/// beyond a target array's size throws, which loadLanguage catches and reports.
		/// </summary>
		private void LoadBodyLanguage(System.Xml.XmlTextReader reader)
		{
			string tmps = "";

			int iIndex = 0;
			int iLast = 0;

			while(reader.Read())
			{
				if(reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch(reader.Name)
					{
						// The dl tags fill DownUpLoad: dl1 goes to DLB_TEXT, dl2 to dl16 to
						// DLP_TEXT[0..14] (index = number - 2), and dl17 to dl26 to DLJ_TEXT[0..9]
						// (index = number - 17).
						case "dl1":
							pelvovio.db.DownUpLoad.DLB_TEXT = reader.ReadInnerXml();
							break;
		
						case "dl2":
							pelvovio.db.DownUpLoad.DLP_TEXT[0] = reader.ReadInnerXml();
							break;
		
						case "dl3":
							pelvovio.db.DownUpLoad.DLP_TEXT[1] = reader.ReadInnerXml();
							break;
		
						case "dl4":
							pelvovio.db.DownUpLoad.DLP_TEXT[2] = reader.ReadInnerXml();
							break;
		
						case "dl5":
							pelvovio.db.DownUpLoad.DLP_TEXT[3] = reader.ReadInnerXml();
							break;
		
						case "dl6":
							pelvovio.db.DownUpLoad.DLP_TEXT[4] = reader.ReadInnerXml();
							break;
		
						case "dl7":
							pelvovio.db.DownUpLoad.DLP_TEXT[5] = reader.ReadInnerXml();
							break;
		
						case "dl8":
							pelvovio.db.DownUpLoad.DLP_TEXT[6] = reader.ReadInnerXml();
							break;
		
						case "dl9":
							pelvovio.db.DownUpLoad.DLP_TEXT[7] = reader.ReadInnerXml();
							break;
		
						case "dl10":
							pelvovio.db.DownUpLoad.DLP_TEXT[8] = reader.ReadInnerXml();
							break;
		
						case "dl11":
							pelvovio.db.DownUpLoad.DLP_TEXT[9] = reader.ReadInnerXml();
							break;
		
						case "dl12":
							pelvovio.db.DownUpLoad.DLP_TEXT[10] = reader.ReadInnerXml();
							break;
		
						case "dl13":
							pelvovio.db.DownUpLoad.DLP_TEXT[11] = reader.ReadInnerXml();
							break;
		
						case "dl14":
							pelvovio.db.DownUpLoad.DLP_TEXT[12] = reader.ReadInnerXml();
							break;
		
						case "dl15":
							pelvovio.db.DownUpLoad.DLP_TEXT[13] = reader.ReadInnerXml();
							break;
		
						case "dl16":
							pelvovio.db.DownUpLoad.DLP_TEXT[14] = reader.ReadInnerXml();
							break;
		
						case "dl17":
							pelvovio.db.DownUpLoad.DLJ_TEXT[0] = reader.ReadInnerXml();
							break;
		
						case "dl18":
							pelvovio.db.DownUpLoad.DLJ_TEXT[1] = reader.ReadInnerXml();
							break;
		
						case "dl19":
							pelvovio.db.DownUpLoad.DLJ_TEXT[2] = reader.ReadInnerXml();
							break;
		
						case "dl20":
							pelvovio.db.DownUpLoad.DLJ_TEXT[3] = reader.ReadInnerXml();
							break;
		
						case "dl21":
							pelvovio.db.DownUpLoad.DLJ_TEXT[4] = reader.ReadInnerXml();
							break;
		
						case "dl22":
							pelvovio.db.DownUpLoad.DLJ_TEXT[5] = reader.ReadInnerXml();
							break;
		
						case "dl23":
							pelvovio.db.DownUpLoad.DLJ_TEXT[6] = reader.ReadInnerXml();
							break;
		
						case "dl24":
							pelvovio.db.DownUpLoad.DLJ_TEXT[7] = reader.ReadInnerXml();
							break;
		
						case "dl25":
							pelvovio.db.DownUpLoad.DLJ_TEXT[8] = reader.ReadInnerXml();
							break;
		
						case "dl26":
							pelvovio.db.DownUpLoad.DLJ_TEXT[9] = reader.ReadInnerXml();
							break;

						// uilN goes to UserInfo.DLP_TEXT[N - 1], so uil1 to uil18 fill slots 0 to
						// 17.
						case "uil1":
							pelvovio.db.UserInfo.DLP_TEXT[0] = reader.ReadInnerXml();
							break;
		
						case "uil2":
							pelvovio.db.UserInfo.DLP_TEXT[1] = reader.ReadInnerXml();
							break;
		
						case "uil3":
							pelvovio.db.UserInfo.DLP_TEXT[2] = reader.ReadInnerXml();
							break;
		
						case "uil4":
							pelvovio.db.UserInfo.DLP_TEXT[3] = reader.ReadInnerXml();
							break;
		
						case "uil5":
							pelvovio.db.UserInfo.DLP_TEXT[4] = reader.ReadInnerXml();
							break;
		
						case "uil6":
							pelvovio.db.UserInfo.DLP_TEXT[5] = reader.ReadInnerXml();
							break;
		
						case "uil7":
							pelvovio.db.UserInfo.DLP_TEXT[6] = reader.ReadInnerXml();
							break;
		
						case "uil8":
							pelvovio.db.UserInfo.DLP_TEXT[7] = reader.ReadInnerXml();
							break;
		
						case "uil9":
							pelvovio.db.UserInfo.DLP_TEXT[8] = reader.ReadInnerXml();
							break;
		
						case "uil10":
							pelvovio.db.UserInfo.DLP_TEXT[9] = reader.ReadInnerXml();
							break;
		
						case "uil11":
							pelvovio.db.UserInfo.DLP_TEXT[10] = reader.ReadInnerXml();
							break;
		
						case "uil12":
							pelvovio.db.UserInfo.DLP_TEXT[11] = reader.ReadInnerXml();
							break;
		
						case "uil13":
							pelvovio.db.UserInfo.DLP_TEXT[12] = reader.ReadInnerXml();
							break;
		
						case "uil14":
							pelvovio.db.UserInfo.DLP_TEXT[13] = reader.ReadInnerXml();
							break;
		
						case "uil15":
							pelvovio.db.UserInfo.DLP_TEXT[14] = reader.ReadInnerXml();
							break;
		
						case "uil16":
							pelvovio.db.UserInfo.DLP_TEXT[15] = reader.ReadInnerXml();
							break;
		
						case "uil17":
							pelvovio.db.UserInfo.DLP_TEXT[16] = reader.ReadInnerXml();
							break;
		
						case "uil18":
							pelvovio.db.UserInfo.DLP_TEXT[17] = reader.ReadInnerXml();
							break;

						// Marks the end of one language's block, so the outer loop in loadLanguage
						// resumes with the next language element.
						case "end":
							return;

						// The p tags set this dialog's own captions.
						case "p0":
							this.lblLanguage.Text = reader.ReadInnerXml();
							break;

						case "p1":
							this.rdbScroll.Text = reader.ReadInnerXml();
							break;

						case "p2":
							this.rdbPageScroll.Text = reader.ReadInnerXml();
							break;

						case "p3":
							this.chkScreenAdj.Text = reader.ReadInnerXml();
							break;

						case "p4":
							this.btnBG.Text = reader.ReadInnerXml();
							break;

						// p5 is recognized but its content is not read, so its text goes nowhere.
						case "p5":
							break;

						case "p6":
							this.btnReset.Text = reader.ReadInnerXml();
							break;

						case "p7":
							this.tpgUI.Text = reader.ReadInnerXml();
							break;

						case "p8":
							this.lblUpDown.Text = reader.ReadInnerXml();
							break;

						// One string serves both window pages, so the two font labels always
						// match.
						case "p9":
							this.lblW1Font.Text = reader.ReadInnerXml();
							this.lblW2Font.Text = this.lblW1Font.Text;
							break;

						case "p10":
							this.lblW1Pen.Text = reader.ReadInnerXml();
							this.lblW2Pen.Text = this.lblW1Pen.Text;
							break;

						// The color label text is also used for both color buttons.
						case "p11":
							this.lblW1Color.Text = reader.ReadInnerXml();
							this.lblW2Color.Text = this.lblW1Color.Text;
							this.btnW1Color.Text = this.lblW1Color.Text;
							this.btnW2Color.Text = this.lblW1Color.Text;
							break;

						case "p12":
							this.chbCLock.Text = reader.ReadInnerXml();
							break;

						case "p13":
							this.btnDeselect.Text = reader.ReadInnerXml();
							break;

						case "p14":
							this.tpgMain.Text = reader.ReadInnerXml();
							break;

						case "p15":
							this.tpgSub.Text = reader.ReadInnerXml();
							break;

						case "p16":
							this.tpgDisplay1.Text = reader.ReadInnerXml();
							break;

						case "p17":
							this.Text = reader.ReadInnerXml();
							break;

						// Splits a pipe-separated list into scope names, adding each to both scope
						// lists plus a 0 placeholder to each value list so the counts stay
						// aligned. For "A|B|C": the first bar is at 1, giving "A"; iLast becomes 2
						// and the next bar at 3 gives "B"; iLast becomes 4, no bar is found, and
						// the tail adds "C". A bar at position 0 stops the loop at once, so the
						// whole string becomes one item.
						case "p18":
							lsbW1Scope.Items.Clear();
							lsbW2Scope.Items.Clear();
							tmps = reader.ReadInnerXml();
							
							iLast = 0;
							iIndex = tmps.IndexOf("|");

							while(iIndex > 0) 
							{
								lsbW1Scope.Items.Add(tmps.Substring(iLast, (iIndex - iLast)));
								// The value lists are not cleared here; loadData clears and
								// refills them, and on a later language switch these zeros are
								// appended after the nine stored colors, so indexes 0 to 8 keep
								// their values.
								lsbW1ScopeValue.Items.Add(0);
								
								lsbW2Scope.Items.Add(tmps.Substring(iLast, (iIndex - iLast)));
								lsbW2ScopeValue.Items.Add(0);

								iLast = iIndex + 1;
								iIndex = tmps.IndexOf("|", iLast);
							}
							
							// Adds the last name after the final bar; a trailing bar leaves iLast
							// equal to the length, so no empty item is added.
							if(iLast < tmps.Length)
							{
								lsbW1Scope.Items.Add(tmps.Substring(iLast));
								lsbW1ScopeValue.Items.Add(0);
								
								lsbW2Scope.Items.Add(tmps.Substring(iLast));
								lsbW2ScopeValue.Items.Add(0);
							}
							break;

						case "p19":
							this.btnClose.Text = reader.ReadInnerXml();
							break;

						case "p20":
							this.lblScope.Text = reader.ReadInnerXml();
							break;

						// Same split as p18, filling the database type chooser; selecting index 0
						// raises its handler, which shows cmbMain.
						case "p21":
							cmbSelectType.Items.Clear();

							tmps = reader.ReadInnerXml();
							
							iLast = 0;
							iIndex = tmps.IndexOf("|");

							while(iIndex > 0) 
							{
								this.cmbSelectType.Items.Add(tmps.Substring(iLast, (iIndex - iLast)));
								iLast = iIndex + 1;
								iIndex = tmps.IndexOf("|", iLast);
							}
							
							if(iLast < tmps.Length) 
							{
								this.cmbSelectType.Items.Add(tmps.Substring(iLast));
							}

							if(this.cmbSelectType.Items.Count > 0) 
							{
								this.cmbSelectType.SelectedIndex = 0;
							}
							break;

						// In the first about text a '#' marks a line break and is replaced with
						// UICommon.CRLF.
						case "a1":
							tmps = reader.ReadInnerXml();
							UICommon.ABOUT_UI[0] = tmps.Replace("#", UICommon.CRLF);
							break;

						case "a2":
							UICommon.ABOUT_UI[1] = reader.ReadInnerXml();
							break;

						case "a3":
							UICommon.ABOUT_UI[2] = reader.ReadInnerXml();
							break;

						case "s1":
							UICommon.SLF_TEXT[0] = reader.ReadInnerXml();
							break;

						case "s2":
							UICommon.SLF_TEXT[1] = reader.ReadInnerXml();
							break;

						case "s3":
							UICommon.SLF_TEXT[2] = reader.ReadInnerXml();
							break;

						case "s4":
							UICommon.SLF_TEXT[3] = reader.ReadInnerXml();
							break;

						case "s5":
							UICommon.SLF_TEXT[4] = reader.ReadInnerXml();
							break;

						// c1 to c3 fill UICommon.CW_TEXT, while c4 to c7 caption this dialog's
						// comment page.
						case "c1":
							UICommon.CW_TEXT[0] = reader.ReadInnerXml();
							break;

						case "c2":
							UICommon.CW_TEXT[1] = reader.ReadInnerXml();
							break;

						case "c3":
							UICommon.CW_TEXT[2] = reader.ReadInnerXml();
							break;

						case "c4":
							this.tpgDisplayComm.Text = reader.ReadInnerXml();
							break;

						case "c5":
							this.lblDisplay.Text = reader.ReadInnerXml();
							break;

						case "c6":
							this.ckbComTag.Text = reader.ReadInnerXml();
							break;

						case "c7":
							this.ckbLinkTag.Text = reader.ReadInnerXml();
							break;

						// b1 to b29 fill UICommon.CPF_UI[0..28], one below the tag number.
						case "b1":
							UICommon.CPF_UI[0] = reader.ReadInnerXml();
							break;

						case "b2":
							UICommon.CPF_UI[1] = reader.ReadInnerXml();
							break;

						case "b3":
							UICommon.CPF_UI[2] = reader.ReadInnerXml();
							break;

						case "b4":
							UICommon.CPF_UI[3] = reader.ReadInnerXml();
							break;

						case "b5":
							UICommon.CPF_UI[4] = reader.ReadInnerXml();
							break;

						case "b6":
							UICommon.CPF_UI[5] = reader.ReadInnerXml();
							break;

						case "b7":
							UICommon.CPF_UI[6] = reader.ReadInnerXml();
							break;

						case "b8":
							UICommon.CPF_UI[7] = reader.ReadInnerXml();
							break;

						case "b9":
							UICommon.CPF_UI[8] = reader.ReadInnerXml();
							break;

						case "b10":
							UICommon.CPF_UI[9] = reader.ReadInnerXml();
							break;

						case "b11":
							UICommon.CPF_UI[10] = reader.ReadInnerXml();
							break;

						case "b12":
							UICommon.CPF_UI[11] = reader.ReadInnerXml();
							break;

						case "b13":
							UICommon.CPF_UI[12] = reader.ReadInnerXml();
							break;

						case "b14":
							UICommon.CPF_UI[13] = reader.ReadInnerXml();
							break;

						case "b15":
							UICommon.CPF_UI[14] = reader.ReadInnerXml();
							break;

						case "b16":
							UICommon.CPF_UI[15] = reader.ReadInnerXml();
							break;

						case "b17":
							UICommon.CPF_UI[16] = reader.ReadInnerXml();
							break;

						case "b18":
							UICommon.CPF_UI[17] = reader.ReadInnerXml();
							break;

						case "b19":
							UICommon.CPF_UI[18] = reader.ReadInnerXml();
							break;

						case "b20":
							UICommon.CPF_UI[19] = reader.ReadInnerXml();
							break;

						case "b21":
							UICommon.CPF_UI[20] = reader.ReadInnerXml();
							break;

						case "b22":
							UICommon.CPF_UI[21] = reader.ReadInnerXml();
							break;

						case "b23":
							UICommon.CPF_UI[22] = reader.ReadInnerXml();
							break;

						case "b24":
							UICommon.CPF_UI[23] = reader.ReadInnerXml();
							break;

						case "b25":
							UICommon.CPF_UI[24] = reader.ReadInnerXml();
							break;

						case "b26":
							UICommon.CPF_UI[25] = reader.ReadInnerXml();
							break;

						case "b27":
							UICommon.CPF_UI[26] = reader.ReadInnerXml();
							break;

						case "b28":
							UICommon.CPF_UI[27] = reader.ReadInnerXml();
							break;

						case "b29":
							UICommon.CPF_UI[28] = reader.ReadInnerXml();
							break;

						// The rest follow one pattern: the tag's letters pick a UICommon array and
						// its number picks the slot. Tags lt, bs, ew, cw and ms count from 1, so
						// bs1 is BS_UI[0]; i, t, n, bm, bb, r, si, cs, d, dm and f count from 0,
						// so f0 is FF_TEXT[0].
						case "lt1":
							UICommon.LICENSE[0] = reader.ReadInnerXml();
							break;

						case "i0":
							UICommon.IMGTXT_FORM[0] = reader.ReadInnerXml();
							break;

						case "i1":
							UICommon.IMGTXT_FORM[1] = reader.ReadInnerXml();
							break;

						case "i2":
							UICommon.IMGTXT_FORM[2] = reader.ReadInnerXml();
							break;

						case "t0":
							UICommon.TF_TEXT[0] = reader.ReadInnerXml();
							break;

						case "t1":
							UICommon.TF_TEXT[1] = reader.ReadInnerXml();
							break;

						case "t2":
							UICommon.TF_TEXT[2] = reader.ReadInnerXml();
							break;

						case "t3":
							UICommon.TF_TEXT[3] = reader.ReadInnerXml();
							break;

						case "t4":
							UICommon.TF_TEXT[4] = reader.ReadInnerXml();
							break;

						case "t5":
							UICommon.TF_TEXT[5] = reader.ReadInnerXml();
							break;

						case "t6":
							UICommon.TF_TEXT[6] = reader.ReadInnerXml();
							break;

						case "t7":
							UICommon.TF_TEXT[7] = reader.ReadInnerXml();
							break;

						case "n0":
							UICommon.NF_TEXT[0] = reader.ReadInnerXml();
							break;

						case "n1":
							UICommon.NF_TEXT[1] = reader.ReadInnerXml();
							break;

						case "n2":
							UICommon.NF_TEXT[2] = reader.ReadInnerXml();
							break;

						case "n3":
							UICommon.NF_TEXT[3] = reader.ReadInnerXml();
							break;

						case "n4":
							UICommon.NF_TEXT[4] = reader.ReadInnerXml();
							break;

						case "n5":
							UICommon.NF_TEXT[5] = reader.ReadInnerXml();
							break;

						case "n6":
							UICommon.NF_TEXT[6] = reader.ReadInnerXml();
							break;

						case "n7":
							UICommon.NF_TEXT[7] = reader.ReadInnerXml();
							break;

						case "n8":
							UICommon.NF_TEXT[8] = reader.ReadInnerXml();
							break;

						case "n9":
							UICommon.NF_TEXT[9] = reader.ReadInnerXml();
							break;

						case "n10":
							UICommon.NF_TEXT[10] = reader.ReadInnerXml();
							break;

						case "n11":
							UICommon.NF_TEXT[11] = reader.ReadInnerXml();
							break;

						case "n12":
							UICommon.NF_TEXT[12] = reader.ReadInnerXml();
							break;

						case "n13":
							UICommon.NF_TEXT[13] = reader.ReadInnerXml();
							break;

						case "n14":
							UICommon.NF_TEXT[14] = reader.ReadInnerXml();
							break;

						case "bm0":
							UICommon.BMF_TEXT[0] = reader.ReadInnerXml();
							break;

						case "bm1":
							UICommon.BMF_TEXT[1] = reader.ReadInnerXml();
							break;

						case "bm2":
							UICommon.BMF_TEXT[2] = reader.ReadInnerXml();
							break;

						case "bm3":
							UICommon.BMF_TEXT[3] = reader.ReadInnerXml();
							break;

						case "bm4":
							UICommon.BMF_TEXT[4] = reader.ReadInnerXml();
							break;

						case "bb0":
							UICommon.BW_TEXT[0] = reader.ReadInnerXml();
							break;

						case "bb1":
							UICommon.BW_TEXT[1] = reader.ReadInnerXml();
							break;

						case "bb2":
							UICommon.BW_TEXT[2] = reader.ReadInnerXml();
							break;

						case "bb3":
							UICommon.BW_TEXT[3] = reader.ReadInnerXml();
							break;

						case "bb4":
							UICommon.BW_TEXT[4] = reader.ReadInnerXml();
							break;

						case "bb5":
							UICommon.BW_TEXT[5] = reader.ReadInnerXml();
							break;

						case "bb6":
							UICommon.BW_TEXT[6] = reader.ReadInnerXml();
							break;

						case "bb7":
							UICommon.BW_TEXT[7] = reader.ReadInnerXml();
							break;

						case "r0":
							UICommon.RF_TEXT[0] = reader.ReadInnerXml();
							break;

						case "r1":
							UICommon.RF_TEXT[1] = reader.ReadInnerXml();
							break;

						case "r2":
							UICommon.RF_TEXT[2] = reader.ReadInnerXml();
							break;

						case "r3":
							UICommon.RF_TEXT[3] = reader.ReadInnerXml();
							break;

						case "r4":
							UICommon.RF_TEXT[4] = reader.ReadInnerXml();
							break;

						case "r5":
							UICommon.RF_TEXT[5] = reader.ReadInnerXml();
							break;

						case "r6":
							UICommon.RF_TEXT[6] = reader.ReadInnerXml();
							break;

						case "r7":
							UICommon.RF_TEXT[7] = reader.ReadInnerXml();
							break;

						case "r8":
							UICommon.RF_TEXT[8] = reader.ReadInnerXml();
							break;

						case "r9":
							UICommon.RF_TEXT[9] = reader.ReadInnerXml();
							break;

						case "r10":
							UICommon.RF_TEXT[10] = reader.ReadInnerXml();
							break;

						case "r11":
							UICommon.RF_TEXT[11] = reader.ReadInnerXml();
							break;

						case "r12":
							UICommon.RF_TEXT[12] = reader.ReadInnerXml();
							break;

						case "si0":
							UICommon.SI_UI[0] = reader.ReadInnerXml();
							break;

						case "si1":
							UICommon.SI_UI[1] = reader.ReadInnerXml();
							break;

						case "si2":
							UICommon.SI_UI[2] = reader.ReadInnerXml();
							break;

						case "si3":
							UICommon.SI_UI[3] = reader.ReadInnerXml();
							break;

						case "si4":
							UICommon.SI_UI[4] = reader.ReadInnerXml();
							break;

						case "cs0":
							UICommon.CS_UI[0] = reader.ReadInnerXml();
							break;

						case "cs1":
							UICommon.CS_UI[1] = reader.ReadInnerXml();
							break;

						case "d0":
							UICommon.DICT_UI[0] = reader.ReadInnerXml();
							break;

						case "d1":
							UICommon.DICT_UI[1] = reader.ReadInnerXml();
							break;

						case "d2":
							UICommon.DICT_UI[2] = reader.ReadInnerXml();
							break;

						case "d3":
							UICommon.DICT_UI[3] = reader.ReadInnerXml();
							break;

						case "d4":
							UICommon.DICT_UI[4] = reader.ReadInnerXml();
							break;

						case "d5":
							UICommon.DICT_UI[5] = reader.ReadInnerXml();
							break;

						case "d6":
							UICommon.DICT_UI[6] = reader.ReadInnerXml();
							break;

						case "d7":
							UICommon.DICT_UI[7] = reader.ReadInnerXml();
							break;

						case "dm0":
							UICommon.SL_UI[0] = reader.ReadInnerXml();
							break;

						case "f0":
							UICommon.FF_TEXT[0] = reader.ReadInnerXml();
							break;

						case "f1":
							UICommon.FF_TEXT[1] = reader.ReadInnerXml();
							break;

						case "f2":
							UICommon.FF_TEXT[2] = reader.ReadInnerXml();
							break;

						case "f3":
							UICommon.FF_TEXT[3] = reader.ReadInnerXml();
							break;

						case "f4":
							UICommon.FF_TEXT[4] = reader.ReadInnerXml();
							break;

						case "f5":
							UICommon.FF_TEXT[5] = reader.ReadInnerXml();
							break;

						case "f6":
							UICommon.FF_TEXT[6] = reader.ReadInnerXml();
							break;

						case "f7":
							UICommon.FF_TEXT[7] = reader.ReadInnerXml();
							break;

						case "f8":
							UICommon.FF_TEXT[8] = reader.ReadInnerXml();
							break;

						case "f9":
							UICommon.FF_TEXT[9] = reader.ReadInnerXml();
							break;

						case "f10":
							UICommon.FF_TEXT[10] = reader.ReadInnerXml();
							break;

						case "f11":
							UICommon.FF_TEXT[11] = reader.ReadInnerXml();
							break;

						case "f12":
							UICommon.FF_TEXT[12] = reader.ReadInnerXml();
							break;

						case "f13":
							UICommon.FF_TEXT[13] = reader.ReadInnerXml();
							break;

						case "f14":
							UICommon.FF_TEXT[14] = reader.ReadInnerXml();
							break;

						case "f15":
							UICommon.FF_TEXT[15] = reader.ReadInnerXml();
							break;

						case "f16":
							UICommon.FF_TEXT[16] = reader.ReadInnerXml();
							break;

						case "f17":
							UICommon.FF_TEXT[17] = reader.ReadInnerXml();
							break;

						case "f18":
							UICommon.FF_TEXT[18] = reader.ReadInnerXml();
							break;

						case "f19":
							UICommon.FF_TEXT[19] = reader.ReadInnerXml();
							break;

						case "f20":
							UICommon.FF_TEXT[20] = reader.ReadInnerXml();
							break;

						case "f21":
							UICommon.FF_TEXT[21] = reader.ReadInnerXml();
							break;

						case "bs1":
							UICommon.BS_UI[0] = reader.ReadInnerXml();
							break;

						case "bs2":
							UICommon.BS_UI[1] = reader.ReadInnerXml();
							break;

						case "bs3":
							UICommon.BS_UI[2] = reader.ReadInnerXml();
							break;

						case "bs4":
							UICommon.BS_UI[3] = reader.ReadInnerXml();
							break;

						case "bs5":
							UICommon.BS_UI[4] = reader.ReadInnerXml();
							break;

						case "bs6":
							UICommon.BS_UI[5] = reader.ReadInnerXml();
							break;

						case "bs7":
							UICommon.BS_UI[6] = reader.ReadInnerXml();
							break;

						case "bs8":
							UICommon.BS_UI[7] = reader.ReadInnerXml();
							break;

						case "bs9":
							UICommon.BS_UI[8] = reader.ReadInnerXml();
							break;

						case "bs10":
							UICommon.BS_UI[9] = reader.ReadInnerXml();
							break;

						case "bs11":
							UICommon.BS_UI[10] = reader.ReadInnerXml();
							break;

						case "bs12":
							UICommon.BS_UI[11] = reader.ReadInnerXml();
							break;

						case "bs13":
							UICommon.BS_UI[12] = reader.ReadInnerXml();
							break;

						case "bs14":
							UICommon.BS_UI[13] = reader.ReadInnerXml();
							break;

						case "bs15":
							UICommon.BS_UI[14] = reader.ReadInnerXml();
							break;

						case "bs16":
							UICommon.BS_UI[15] = reader.ReadInnerXml();
							break;

						case "bs17":
							UICommon.BS_UI[16] = reader.ReadInnerXml();
							break;

						case "bs18":
							UICommon.BS_UI[17] = reader.ReadInnerXml();
							break;

						case "bs19":
							UICommon.BS_UI[18] = reader.ReadInnerXml();
							break;

						case "bs20":
							UICommon.BS_UI[19] = reader.ReadInnerXml();
							break;

						case "bs21":
							UICommon.BS_UI[20] = reader.ReadInnerXml();
							break;

						case "bs22":
							UICommon.BS_UI[21] = reader.ReadInnerXml();
							break;

						case "bs23":
							UICommon.BS_UI[22] = reader.ReadInnerXml();
							break;

						case "bs24":
							UICommon.BS_UI[23] = reader.ReadInnerXml();
							break;

						case "bs25":
							UICommon.BS_UI[24] = reader.ReadInnerXml();
							break;

						case "bs26":
							UICommon.BS_UI[25] = reader.ReadInnerXml();
							break;

						case "bs27":
							UICommon.BS_UI[26] = reader.ReadInnerXml();
							break;

						case "bs28":
							UICommon.BS_UI[27] = reader.ReadInnerXml();
							break;

						case "bs29":
							UICommon.BS_UI[28] = reader.ReadInnerXml();
							break;

						case "bs30":
							UICommon.BS_UI[29] = reader.ReadInnerXml();
							break;

						case "bs31":
							UICommon.BS_UI[30] = reader.ReadInnerXml();
							break;

						case "bs32":
							UICommon.BS_UI[31] = reader.ReadInnerXml();
							break;

						case "bs33":
							UICommon.BS_UI[32] = reader.ReadInnerXml();
							break;

						case "bs34":
							UICommon.BS_UI[33] = reader.ReadInnerXml();
							break;

						case "bs35":
							UICommon.BS_UI[34] = reader.ReadInnerXml();
							break;
						
						case "ew1":
							UICommon.EW_UI[0] = reader.ReadInnerXml();
							break;

						case "cw1":
							UICommon.CW_UI[0] = reader.ReadInnerXml();
							break;

						case "cw2":
							UICommon.CW_UI[1] = reader.ReadInnerXml();
							break;
						
						case "cw3":
							UICommon.CW_UI[2] = reader.ReadInnerXml();
							break;
						
						case "cw4":
							UICommon.CW_UI[3] = reader.ReadInnerXml();
							break;
						
						case "cw5":
							UICommon.CW_UI[4] = reader.ReadInnerXml();
							break;
						
						case "cw6":
							UICommon.CW_UI[5] = reader.ReadInnerXml();
							break;

						case "ms1":
							UICommon.MS_STRING[0] = reader.ReadInnerXml();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the eleven database combo boxes: each is emptied, gets "N/A" at index 0, is set
		/// to it, and then receives the DBName of every registered item whose Type matches its
		/// content type. Items of a type not in the switch are passed over, and any exception (for
		/// example a null list or an element that is not a DBItem) is reported in a message box.
		/// </summary>
		public void loadRegisteredBook()
		{
			try 
			{
				this.cmbMain.Items.Clear();
				this.cmbSub.Items.Clear();
				this.cmbComment.Items.Clear();
				this.cmbDict.Items.Clear();
				this.cmbCalendar.Items.Clear();
				this.cmbIntro.Items.Clear();
				this.cmbArticles.Items.Clear();
				this.cmbPerson.Items.Clear();
				this.cmbMap.Items.Clear();
				this.cmbTables.Items.Clear();
				this.cmbOthers.Items.Clear();

				this.cmbMain.Items.Add("N/A");
				this.cmbSub.Items.Add("N/A");
				this.cmbComment.Items.Add("N/A");
				this.cmbDict.Items.Add("N/A");
				this.cmbCalendar.Items.Add("N/A");
				this.cmbIntro.Items.Add("N/A");
				this.cmbArticles.Items.Add("N/A");
				this.cmbPerson.Items.Add("N/A");
				this.cmbMap.Items.Add("N/A");
				this.cmbTables.Items.Add("N/A");
				this.cmbOthers.Items.Add("N/A");

				// Must follow the "N/A" additions, since it selects index 0 in every combo.
				this.deselectAll();

				foreach(pelvovio.db.DBItem item in this._registeredDB) 
				{
					switch(item.Type) 
					{
						// Bible databases may serve as either the main or the sub text, so they go
						// into both lists.
						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.BIBLE:
							this.cmbMain.Items.Add(item.DBName);
							this.cmbSub.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.CALENDAR:
							this.cmbCalendar.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.COMMENT:
							this.cmbComment.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.DICT:
							this.cmbDict.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.INTRO:
							this.cmbIntro.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.ARTICLES:
							this.cmbArticles.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.PERSON:
							this.cmbPerson.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.MAP:
							this.cmbMap.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.TABLES:
							this.cmbTables.Items.Add(item.DBName);
							break;

						case (short)pelvovio.lib.SettingInfo.CONTENT_TYPE.OTHERS:
							this.cmbOthers.Items.Add(item.DBName);
							break;
					}
				}
			} 
			catch (Exception ex) 
			{
				MessageBox.Show("[E] P LRB: " + ex.Message);
			}
		}

		/// <summary>
		/// Fills both font combos with two fixed names and then the names of the TrueType files
		/// found in the font folder. The first folder is tried and, if listing it throws, the
		/// second path is used instead. A file name counts when its upper-cased form contains
		/// ".TTF" or ".TTC", and the part before that match is added, so "arial.ttf" becomes
		/// "arial". A failure while listing leaves just the two fixed names.
		/// </summary>
		private void loadFont()
		{
			this.cmbW1Font.Items.Clear();
			this.cmbW1Font.Items.Add("Courier New");
			this.cmbW1Font.Items.Add("Tahoma");

			this.cmbW2Font.Items.Clear();
			this.cmbW2Font.Items.Add("Courier New");
			this.cmbW2Font.Items.Add("Tahoma");

			System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(@"\Windows\Fonts\");

			try 
			{
				// The result is discarded; the call only tests whether the folder can be listed.
				info.GetFiles("*.*");
			} catch 
			{
				info = new System.IO.DirectoryInfo(@"\Windows\字型");
			}

			try 
			{
				int iExt;

				foreach (System.IO.FileInfo fi in info.GetFiles("*.*")) 
				{
					iExt = fi.Name.ToUpper().IndexOf(".TTF");

					if(iExt >= 0) 
					{
						this.cmbW1Font.Items.Add(fi.Name.Substring(0, iExt));
						this.cmbW2Font.Items.Add(fi.Name.Substring(0, iExt));
					}
					else
					{
						iExt = fi.Name.ToUpper().IndexOf(".TTC");

						if(iExt >= 0) 
						{
							this.cmbW1Font.Items.Add(fi.Name.Substring(0, iExt));
							this.cmbW2Font.Items.Add(fi.Name.Substring(0, iExt));
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Copies the stored settings into the controls; also run by btnReset to discard unsaved
		/// edits. Any ScrollType other than LINE selects page scrolling.
		/// </summary>
		public void loadData()
		{
			pelvovio.lib.SettingInfo sif = _bone.SIF2;

			if(sif.ScrollType == (short)pelvovio.lib.SettingInfo.SCROLLING_TYPE.LINE)
			{
				this.rdbScroll.Checked = true;
			}
			else
			{
				this.rdbPageScroll.Checked = true;
			}

			this.chkScreenAdj.Checked = sif.IsScreenAdjust;
			this.txtBGImage.Text = sif.BGImageFile;

			// Assigning Text rather than an index means a stored name missing from the list still
			// shows and is written back unchanged by updateSIF.
			this.cmbW1Font.Text = sif.FontName1;
			this.cmbW2Font.Text = sif.FontName2;

			// NumericUpDown throws when a stored size lies outside its 8 to 30 range, and nothing
			// here catches it.
			nudW1FontSize.Value = sif.FontSize1;
			nudW2FontSize.Value = sif.FontSize2;

			// Rebuilds the value lists in a fixed order that updateSIF reads back by index: 0
			// Verse, 1 Content, 2 BG, 3 Link, 4 ActiveHL, 5 HL, 6 BM, 7 Note, 8 Topic. Scope entry
			// i in the visible lists edits value i, so the p18 names must follow the same order.
			this.lsbW1ScopeValue.Items.Clear();
			this.lsbW2ScopeValue.Items.Clear();
			
			lsbW1ScopeValue.Items.Add(sif.VerseColor1.ToArgb());			//0
			lsbW2ScopeValue.Items.Add(sif.VerseColor2.ToArgb());
			lsbW1ScopeValue.Items.Add(sif.ContentColor1.ToArgb());		//1
			lsbW2ScopeValue.Items.Add(sif.ContentColor2.ToArgb());
			lsbW1ScopeValue.Items.Add(sif.BGColor1.ToArgb());				//2
			lsbW2ScopeValue.Items.Add(sif.BGColor2.ToArgb());
			lsbW1ScopeValue.Items.Add(sif.LinkColor1.ToArgb());			//3
			lsbW2ScopeValue.Items.Add(sif.LinkColor2.ToArgb());
			lsbW1ScopeValue.Items.Add(sif.ActiveHLColor1.ToArgb());		//4
			lsbW2ScopeValue.Items.Add(sif.ActiveHLColor2.ToArgb());
			lsbW1ScopeValue.Items.Add(sif.HLColor1.ToArgb());				//5
			lsbW2ScopeValue.Items.Add(sif.HLColor2.ToArgb());

			lsbW1ScopeValue.Items.Add(sif.BMColor1.ToArgb());				//6
			lsbW2ScopeValue.Items.Add(sif.BMColor2.ToArgb());

			lsbW1ScopeValue.Items.Add(sif.NoteColor1.ToArgb());			//7
			lsbW2ScopeValue.Items.Add(sif.NoteColor2.ToArgb());

			lsbW1ScopeValue.Items.Add(sif.TopicColor1.ToArgb());			//8
			lsbW2ScopeValue.Items.Add(sif.TopicColor2.ToArgb());


			this.chbCLock.Checked = sif.IsComLock;
		
			// A name that matches a listed item selects it; otherwise it stays as text and is
			// saved back as is.
			this.cmbMain.Text = sif.BibleValue1;
			this.cmbSub.Text = sif.BibleValue2;
			this.cmbComment.Text = sif.CommentValue;
			this.cmbDict.Text = sif.DictValue;
			this.cmbCalendar.Text = sif.CalendarValue;
			this.cmbTables.Text = sif.TablesValue;
			this.cmbIntro.Text = sif.IntroValue;
			this.cmbArticles.Text = sif.ArticlesValue;
			this.cmbPerson.Text = sif.PersonValue;
			this.cmbMap.Text = sif.MapValue;
			this.cmbOthers.Text = sif.OthersValue;

			// Raises the scope handlers so the color boxes show the first scope's color; the scope
			// lists must already be filled by p18 from the language file.
			lsbW1Scope.SelectedIndex = 0;
			lsbW2Scope.SelectedIndex = 0;

			this.cmbLanguage.SelectedIndex = sif.Language;
		}

		/// <summary>
		/// Applies a newly chosen language at once: SIF2.Language is updated, and the texts are
		/// reloaded without refilling the language list.
		/// </summary>
		private void cmbLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbLanguage.SelectedIndex >= 0)
			{
				_bone.SIF2.Language = (short)this.cmbLanguage.SelectedIndex;

				//This step will remaing the original information which cleanup by load language.
				short iFont1 = (short)this.cmbW1Font.SelectedIndex;
				// The p18 reload empties the scope lists and loses their selection, so the current
				// indexes are saved here and reapplied after loading, which also repaints the
				// color boxes.
				short iFont2 = (short)this.cmbW2Font.SelectedIndex;
				short iScope1 = (short)lsbW1Scope.SelectedIndex;
				short iScope2 = (short)lsbW2Scope.SelectedIndex;

				//Start to load data
				this.loadLanguage(false);

				cmbW1Font.SelectedIndex = iFont1;
				cmbW2Font.SelectedIndex = iFont2;
				lsbW1Scope.SelectedIndex = iScope1;
				lsbW2Scope.SelectedIndex = iScope2;
			}
		}

		#endregion

		#region Public Properity
		/// <summary>
		/// False only after btnClose has been pressed, until the form is activated again; the
		/// caller can read it after the dialog closes.
		/// </summary>
		public bool IsSaved
		{
			get
			{
				return this._saved;
			}
		}

		/// <summary>
		/// The same list object given to the constructor.
		/// </summary>
		public ArrayList RegisteredDB
		{
			get
			{
				return _registeredDB;
			}
		}

		#endregion

		#region Window Events
		/// <summary>
		/// Shows the stored color of the selected scope as the box background; the cast to int
		/// works because every value item was added as an int.
		/// </summary>
		private void lsbW1Scope_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lsbW1Scope.SelectedIndex >= 0)
			{
				txtW1Color.BackColor = Color.FromArgb((int)lsbW1ScopeValue.Items[lsbW1Scope.SelectedIndex]);
			}
		}

		private void lsbW2Scope_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lsbW2Scope.SelectedIndex >= 0)
			{
				txtW2Color.BackColor = Color.FromArgb((int)lsbW2ScopeValue.Items[lsbW2Scope.SelectedIndex]);
			}
		}

		/// <summary>
		/// Opens the shared color selector seeded with the current color, then stores the result at
		/// the selected scope's index. The index is saved beforehand and reselected afterwards.
		/// Whether or not the user confirms, the value at that index is replaced by the box's
		/// color, so a cancel rewrites the old value. For example, with scope 3 selected and red
		/// chosen, item 3 becomes red's ARGB int, which updateSIF later writes to LinkColor1.
		/// </summary>
		private void btnW1Color_Click(object sender, System.EventArgs e)
		{
			_selectColor = true;

			if(_cs == null)
			{
				_cs = new ColorSelector(_bone.SIF2);
			}

			short iOriIndex = (short)lsbW1Scope.SelectedIndex;
			_cs.SelectedColor = txtW1Color.BackColor;
			_cs.ShowDialog();
			lsbW1Scope.SelectedIndex = iOriIndex;

			if(_cs.IsOK)
			{
				txtW1Color.BackColor = _cs.SelectedColor;
			}

			lsbW1ScopeValue.Items.RemoveAt(iOriIndex);
			lsbW1ScopeValue.Items.Insert(iOriIndex, txtW1Color.BackColor.ToArgb());
		}

		/// <summary>
		/// Same flow as btnW1Color_Click, for the second window's scope and color lists.
		/// </summary>
		private void btnW2Color_Click(object sender, System.EventArgs e)
		{
			_selectColor = true;

			if(_cs == null)
			{
				_cs = new ColorSelector(_bone.SIF2);
			}

			short iOriIndex = (short)lsbW2Scope.SelectedIndex;

			_cs.SelectedColor = txtW2Color.BackColor;
			_cs.ShowDialog();
			lsbW2Scope.SelectedIndex = iOriIndex;

			if(_cs.IsOK)
			{
				txtW2Color.BackColor = _cs.SelectedColor;
			}

			lsbW2ScopeValue.Items.RemoveAt(iOriIndex);
			lsbW2ScopeValue.Items.Insert(iOriIndex, txtW2Color.BackColor.ToArgb());
		}

		/// <summary>
		/// The image dialog is seeded with the current path and the dialog language; the text box
		/// changes only when that dialog was not cancelled.
		/// </summary>
		private void btnBG_Click(object sender, System.EventArgs e)
		{
			SelectImageDialog sid = new SelectImageDialog(_bone.SIF2.Language);
			sid.ImagePath = txtBGImage.Text;
			sid.ShowDialog();

			if(!sid.IsCancel)
			{
				txtBGImage.Text = sid.ImagePath;
			}
		}

		/// <summary>
		/// Rereads SIF2 through loadData; language, registered books and comment-tag boxes are not
		/// reloaded.
		/// </summary>
		private void btnReset_Click(object sender, System.EventArgs e)
		{
			this.loadData();
		}

		/// <summary>
		/// When the selection becomes -1, falls back to "N/A" at index 0; setting 0 raises the
		/// event again, which stops at once since the index is no longer negative. The other
		/// database combos use the same pattern.
		/// </summary>
		private void cmbMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbMain.SelectedIndex < 0)
			{
				this.cmbMain.SelectedIndex = 0;
			}
		}

		private void cmbSub_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbSub.SelectedIndex < 0)
			{
				this.cmbSub.SelectedIndex = 0;
			}
		}

		private void cmbComment_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbComment.SelectedIndex < 0)
			{
				this.cmbComment.SelectedIndex = 0;
			}
		}

		private void cmbDict_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbDict.SelectedIndex < 0)
			{
				this.cmbDict.SelectedIndex = 0;
			}
		}

		private void cmbCalendar_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbCalendar.SelectedIndex < 0)
			{
				this.cmbCalendar.SelectedIndex = 0;
			}
		}

		private void cmbIntro_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbIntro.SelectedIndex < 0)
			{
				this.cmbIntro.SelectedIndex = 0;
			}
		}

		private void cmbArticles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbArticles.SelectedIndex < 0)
			{
				this.cmbArticles.SelectedIndex = 0;
			}
		}

		private void cmbPerson_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbPerson.SelectedIndex < 0)
			{
				this.cmbPerson.SelectedIndex = 0;
			}
		}

		private void cmbMap_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbMap.SelectedIndex < 0)
			{
				this.cmbMap.SelectedIndex = 0;
			}
		}

		private void cmbTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbTables.SelectedIndex < 0)
			{
				this.cmbTables.SelectedIndex = 0;
			}
		}

		private void cmbOthers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbOthers.SelectedIndex < 0)
			{
				this.cmbOthers.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Every activation not caused by the return from the color selector shows the first tab
		/// and sets _saved to true, so a reopened dialog saves on close again even after an earlier
		/// btnClose. The flag is cleared in both cases so the next activation counts as ordinary.
		/// </summary>
		private void PrefDialog_Activated(object sender, System.EventArgs e)
		{
			if(!_selectColor)
			{
				if(tbcMain.TabPages.Count > 0)
				{
					tbcMain.SelectedIndex = 0;
				}

				_saved = true;
			}

			_selectColor = false;
		}

		/// <summary>
		/// Clearing _saved before Close makes PrefDialog_Closing skip updateSIF.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			_saved = false;
			this.Close();
		}

		/// <summary>
		/// The close is never cancelled; only the save is conditional.
		/// </summary>
		private void PrefDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_saved)
			{
				this.updateSIF();
			}
		}

		/// <summary>
		/// Copies every control back into SIF2 and then calls its two store methods. The
		/// comment-tag boxes become a sum: comment tag 1 plus link tag 2, so both checked gives "3"
		/// and neither gives "0", the strings loadCommentType reads back.
		/// </summary>
		private void updateSIF()
		{
			pelvovio.lib.SettingInfo sif = _bone.SIF2;

			if(rdbScroll.Checked)
			{
				sif.ScrollType = (short)pelvovio.lib.SettingInfo.SCROLLING_TYPE.LINE;
			}
			else
			{
				sif.ScrollType = (short)pelvovio.lib.SettingInfo.SCROLLING_TYPE.PAGE;
			}

			int commentType = 0;

			if(this.ckbComTag.Checked) commentType += 1;
			if(this.ckbLinkTag.Checked) commentType += 2;

			sif.CommentType = commentType.ToString();

			sif.IsScreenAdjust = chkScreenAdj.Checked;
			sif.BGImageFile = txtBGImage.Text;
			
			sif.FontName1 = cmbW1Font.Text;
			sif.FontName2 = cmbW2Font.Text;
			sif.FontSize1 = (int)nudW1FontSize.Value;
			sif.FontSize2 = (int)nudW2FontSize.Value;
			
			// Reads indexes 0 to 8 in the order loadData wrote them; the constructor's loadData
			// guarantees at least nine items in each list.
			sif.VerseColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[0]);
			sif.VerseColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[0]);
			sif.ContentColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[1]);
			sif.ContentColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[1]);
			sif.BGColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[2]);
			sif.BGColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[2]);
			sif.LinkColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[3]);
			sif.LinkColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[3]);
			sif.ActiveHLColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[4]);
			sif.ActiveHLColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[4]);
			sif.HLColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[5]);
			sif.HLColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[5]);

			sif.BMColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[6]);
			sif.BMColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[6]);
			sif.NoteColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[7]);
			sif.NoteColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[7]);
			sif.TopicColor1 = Color.FromArgb((int)lsbW1ScopeValue.Items[8]);
			sif.TopicColor2 = Color.FromArgb((int)lsbW2ScopeValue.Items[8]);

			sif.IsComLock = chbCLock.Checked;
		
			// The visible text is stored, so an unset choice is saved as the literal "N/A".
			sif.BibleValue1 = cmbMain.Text;
			sif.BibleValue2 = cmbSub.Text;
			sif.CommentValue = cmbComment.Text;
			sif.DictValue = cmbDict.Text;
			sif.CalendarValue = cmbCalendar.Text;
			sif.IntroValue = cmbIntro.Text;
			sif.ArticlesValue = cmbArticles.Text;
			sif.PersonValue = cmbPerson.Text;
			sif.MapValue = cmbMap.Text;
			sif.TablesValue = cmbTables.Text;
			sif.OthersValue = cmbOthers.Text;

			sif.storeSysConfigData();
			sif.storeUIConfigData();
		}

		private void btnDeselect_Click(object sender, System.EventArgs e)
		{
			this.deselectAll();
		}

		/// <summary>
		/// Puts each database combo on "N/A"; every combo must already hold that item at index 0,
		/// which loadRegisteredBook ensures.
		/// </summary>
		private void deselectAll()
		{
			cmbMain.SelectedIndex = 0;
			cmbSub.SelectedIndex = 0;
			cmbComment.SelectedIndex = 0;
			cmbDict.SelectedIndex = 0;
			cmbCalendar.SelectedIndex = 0;
			cmbIntro.SelectedIndex = 0;
			cmbArticles.SelectedIndex = 0;
			cmbPerson.SelectedIndex = 0;
			cmbMap.SelectedIndex = 0;
			cmbTables.SelectedIndex = 0;
			cmbOthers.SelectedIndex = 0;
		}

		/// <summary>
		/// Shows only the database combo matching the chosen type: all eleven are hidden, then one
		/// is shown by index (0 main, 1 sub, 2 comment, 3 dict, 4 calendar, 5 intro, 6 person, 7
		/// articles, 8 map, 9 tables, 10 others). An index above 10 leaves all hidden.
		/// </summary>
		private void cmbSelectType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			short iIndex = (short)cmbSelectType.SelectedIndex;

			if(iIndex >= 0)
			{
				//Hidden All first.
				this.cmbMain.Hide();
				this.cmbSub.Hide();
				this.cmbComment.Hide();
				this.cmbDict.Hide();
				this.cmbCalendar.Hide();
				this.cmbIntro.Hide();
				this.cmbPerson.Hide();
				this.cmbArticles.Hide();
				this.cmbMap.Hide();
				this.cmbTables.Hide();
				this.cmbOthers.Hide();

				switch(iIndex)
				{
					case 0:
						this.cmbMain.Show();
						break;
					case 1:
						this.cmbSub.Show();
						break;
					case 2:
						this.cmbComment.Show();
						break;
					case 3:
						this.cmbDict.Show();
						break;
					case 4:
						this.cmbCalendar.Show();
						break;
					case 5:
						this.cmbIntro.Show();
						break;
					case 6:
						this.cmbPerson.Show();
						break;
					case 7:
						this.cmbArticles.Show();
						break;
					case 8:
						this.cmbMap.Show();
						break;
					case 9:
						this.cmbTables.Show();
						break;
					case 10:
						this.cmbOthers.Show();
						break;
				}
			}
		}

		/// <summary>
		/// Previews the chosen first-window font on thirteen combo boxes of this dialog. A single
		/// Font object is built from the selected name with cmbArticles' current size and style and
		/// shared by all of them, so size and style carry over between changes; cmbW1Font itself
		/// and the list boxes keep their font.
		/// </summary>
		private void cmbW1Font_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cmbW1Font.SelectedIndex >= 0)
			{
				Font objFont = new Font((string)this.cmbW1Font.SelectedItem,  
					this.cmbArticles.Font.Size,
					this.cmbArticles.Font.Style);

				this.cmbArticles.Font  = objFont;    
				this.cmbCalendar.Font  = objFont; 
				this.cmbComment.Font  = objFont;  
				this.cmbDict.Font  = objFont; 
				this.cmbIntro.Font  = objFont;  
				this.cmbLanguage.Font  = objFont;    
				this.cmbMain.Font  = objFont;    
				this.cmbMap.Font  = objFont; 
				this.cmbOthers.Font  =objFont;    
				this.cmbPerson.Font  = objFont;    
				this.cmbSelectType.Font  = objFont;
				this.cmbSub.Font  = objFont;    
				this.cmbTables.Font  = objFont;    
			}
		}
		#endregion
	}
	#endregion
}

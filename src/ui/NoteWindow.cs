/*
 * A panel for editing one note: a topic picked from a combo box plus free text, both tied to the
 * bcvItem held in BCVI. Assigning BCVI fills the fields, and update loads topics from topic.xml
 * beside the executing assembly and applies localized labels and font. Context menu choices raise
 * cancel, save and delete events carrying that same bcvItem, which save changes in place before
 * raising its event.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using pelvovio.lib;
using pelvovio.db;
using System.Reflection;
using Clipboard = pelvovio.lib.Clipboard;

namespace pelvovio.ui
{
	public class NoteWindow : System.Windows.Forms.Panel, IWindow
	{
        public delegate void NoteCancel();
        public event NoteCancel NoteCancelEvent;
        public delegate void NoteDelete(bcvItem BCVI);
        public event NoteDelete NoteDeleteEvent;
        public delegate void NoteSave(bcvItem BCVI);
        public event NoteSave NoteSaveEvent;
        public delegate void NoteClose(bcvItem BCVI);
        public event NoteClose NoteCloseEvent;

        private BibleOne bone;

        public NoteWindow(BibleOne bone)
		{
            this.bone = bone;

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoteWindow));
            this.lblNote = new System.Windows.Forms.Label();
            this.lblTopic = new System.Windows.Forms.Label();
            this.cmbTopic = new System.Windows.Forms.ComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.ctnNote = new System.Windows.Forms.ContextMenu();
            this.mniPaste = new System.Windows.Forms.MenuItem();
            this.mniCancel = new System.Windows.Forms.MenuItem();
            this.mniSave = new System.Windows.Forms.MenuItem();
            this.mniDelete = new System.Windows.Forms.MenuItem();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.SuspendLayout();
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(4, 26);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(72, 16);
            this.lblNote.Text = "Note";
            // 
            // lblTopic
            // 
            this.lblTopic.Location = new System.Drawing.Point(4, 4);
            this.lblTopic.Name = "lblTopic";
            this.lblTopic.Size = new System.Drawing.Size(48, 16);
            this.lblTopic.Text = "Topic";
            // 
            // cmbTopic
            // 
            this.cmbTopic.Location = new System.Drawing.Point(54, 2);
            this.cmbTopic.Name = "cmbTopic";
            this.cmbTopic.Size = new System.Drawing.Size(182, 22);
            this.cmbTopic.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            // 
            // txtNote
            // 
            this.txtNote.ContextMenu = this.ctnNote;
            this.txtNote.Location = new System.Drawing.Point(4, 44);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNote.Size = new System.Drawing.Size(232, 62);
            this.txtNote.TabIndex = 2;
            // 
            // ctnNote
            // 
            this.ctnNote.MenuItems.Add(this.mniPaste);
            this.ctnNote.MenuItems.Add(this.mniCancel);
            this.ctnNote.MenuItems.Add(this.mniSave);
            this.ctnNote.MenuItems.Add(this.mniDelete);
            // 
            // mniPaste
            // 
            this.mniPaste.Text = "Paste";
            this.mniPaste.Click += new System.EventHandler(this.mniPaste_Click);
            // 
            // mniCancel
            // 
            this.mniCancel.Text = "Cancel";
            this.mniCancel.Click += new System.EventHandler(this.mniCancel_Click);
            // 
            // mniSave
            // 
            this.mniSave.Text = "Save";
            this.mniSave.Click += new System.EventHandler(this.mniSave_Click);
            // 
            // mniDelete
            // 
            this.mniDelete.Text = "Delete";
            this.mniDelete.Click += new System.EventHandler(this.mniDelete_Click);
            // 
            // toolBar1
            // 
            this.toolBar1.Name = "toolBar1";
            // 
            // NoteWindow
            // 
            this.ContextMenu = this.ctnNote;
            this.Controls.Add(this.lblTopic);
            this.Controls.Add(this.cmbTopic);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.lblNote);
            this.Size = new System.Drawing.Size(240, 108);
            this.Resize += new System.EventHandler(this.Note_Resize);
            this.ResumeLayout(false);

        }
		#endregion

        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Label lblTopic;
        private System.Windows.Forms.ComboBox cmbTopic;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.ContextMenu ctnNote;
        private System.Windows.Forms.MenuItem mniPaste;
        private System.Windows.Forms.MenuItem mniCancel;
        private System.Windows.Forms.MenuItem mniSave;
        private System.Windows.Forms.MenuItem mniDelete;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.MainMenu mainMenu1;

        private void Note_Resize(object sender, EventArgs e)
        {
            // Keeps the controls stretched to the panel: at the designer width of 240 the combo
            // gets 182, fitting its left edge of 54, and the text box 232; a height of 108 gives
            // the text box 60.
            cmbTopic.Width = this.Width - 58;
            txtNote.Width = this.Width - 8;
            txtNote.Height = this.Height - 48;
        }

        private void mniCancel_Click(object sender, EventArgs e)
        {
            if (NoteCancelEvent != null)
            {
                NoteCancelEvent();
            }
        }

        private void mniSave_Click(object sender, EventArgs e)
        {
            if (NoteSaveEvent != null)
            {
                // Without a save handler nothing is written back. The topic is the selected entry,
                // or empty when none is selected; picking the blank first entry also gives an
                // empty topic.
                if (cmbTopic.SelectedIndex >= 0)
                {
                    bcvi.Topic = cmbTopic.Items[cmbTopic.SelectedIndex].ToString();
                }
                else
                {
                    bcvi.Topic = "";
                }

                // Every ^ in the note becomes **, so "a^b" is saved as "a**b".
                bcvi.Note = txtNote.Text.Replace("^", "**");

                // The same bcvItem instance, now changed, is passed to the handler.
                NoteSaveEvent(bcvi);
            }
        }

        private void mniDelete_Click(object sender, EventArgs e)
        {
            if (NoteDeleteEvent != null)
            {
                NoteDeleteEvent(bcvi);
            }
        }

        private bcvItem bcvi;

        public bcvItem BCVI
        {
            get
            {
                return bcvi;
            }
            set
            {
                bcvi = value;
                // A null item clears the reference but leaves the previous text and topic on
                // screen.
                if (bcvi != null)
                {
                    txtNote.Text = bcvi.Note;
                    cmbTopic.SelectedItem = bcvi.Topic;
                }
            }
        }

        private void mniPaste_Click(object sender, EventArgs e)
        {
            // With a valid caret and clipboard data, the pasted text replaces the selection, so
            // "hello world" with "world" selected and "there" on the clipboard becomes "hello
            // there"; otherwise the clipboard text is appended at the end.
            if ((txtNote.SelectionStart >= 0) && Clipboard.IsDataAvailable)
            {
                if (txtNote.SelectionLength > 0)
                {
                    String withoutSelection = txtNote.Text.Remove(txtNote.SelectionStart, txtNote.SelectionLength);
                    txtNote.Text = withoutSelection.Insert(txtNote.SelectionStart, Clipboard.GetData());

                }
                else
                {
                    txtNote.Text = txtNote.Text.Insert(txtNote.SelectionStart, Clipboard.GetData());
                }
            }
            else
            {
                txtNote.Text = txtNote.Text + Clipboard.GetData();
            }
        }

        /// <summary>
        /// Reloads topics from disk and reapplies labels and font on each call.
        /// </summary>
        public void update()
        {
            loadTopics();
            setUILanguage();
        }

        private void loadTopics()
        {
            XmlTextReader xmlReader = null;

            try
            {
                // topic.xml is looked for in the executing assembly's directory, and the reader
                // resolves no external resources.
                String dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                xmlReader = new XmlTextReader(dir + "\\topic.xml");
                xmlReader.XmlResolver = null;

                // When the file is missing an empty one is created and the combo's existing items
                // are left as they were.
                if (!File.Exists(dir + "\\topic.xml"))
                {
                    // to create an empty topic file if not exist
                    File.Create(dir + "\\topic.xml").Close();
                }
                else
                {
                    // preload a topic empty
                    cmbTopic.Items.Clear();
                    // The blank first item lets a note be saved with no topic.
                    cmbTopic.Items.Add("");

                    // The text of every element named "name" becomes one topic, after the blank
                    // entry. If the read fails partway, the topics added so far are kept.
                    while (xmlReader.Read())
                    {
                        if ((xmlReader.Name == "name"))
                        {
                            cmbTopic.Items.Add(xmlReader.ReadString());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Any read error above is swallowed, keeping the topics added so far; the reader
                // is closed either way.
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
            }
        }

        public void setUILanguage()
        {
            // Label and menu texts come from fixed positions in UICommon.NF_TEXT.
            lblNote.Text = UICommon.NF_TEXT[4];
            lblTopic.Text = UICommon.NF_TEXT[5];
            mniPaste.Text = UICommon.NF_TEXT[12];
            mniCancel.Text = UICommon.NF_TEXT[3];
            mniSave.Text = UICommon.NF_TEXT[13];
            mniDelete.Text = UICommon.NF_TEXT[2];

            // The note font uses the first configured font name at the default size.
            txtNote.Font = new Font(bone.SIF2.FontName1, SettingInfo.DEFAULT_FS, FontStyle.Regular);
        }

        private void mniClose_Click(object sender, EventArgs e)
        {
            if (NoteCloseEvent != null)
            {
                NoteCloseEvent(bcvi);
            }
        }

        /// <summary>
        /// IWindow members with no work to do in this panel.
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

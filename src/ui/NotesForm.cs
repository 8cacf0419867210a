/*
 * Shows and edits the verse notes of the current Bible translation, stored in notes.xml beside the
 * executable, along with topic names from topic.xml. On the first activation, loadNotes splits the
 * file's items into two groups. Items whose prefix matches the translation become bcvItem objects
 * in noteCollection, each at the same index as its entry in cmbNotes; all other items are kept as
 * raw strings in otherNoteCollection. Update, Delete and Import change these lists in memory, and
 * Export appends the shown note to a text file. On closing, unless isCancel is set, saveNotes
 * rewrites the whole file from both lists.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml;

using pelvovio.db;
using pelvovio.lib;


namespace pelvovio.ui
{
	/// <summary>
	/// Summary description for NotesForm.
	/// </summary>
	public class NotesForm : Form
	{
		private TextBox txtNote;
		private Button btnDelete;
		private Button btnClose;
		private Button btnUpdate;
		/// <summary>
		/// Raw item text of notes whose prefix is not the current translation's; saveNotes writes
		/// it back unchanged so those notes survive.
		/// </summary>
		private ArrayList otherNoteCollection;
		/// <summary>
		/// Holds bcvItem objects in the same order as cmbNotes.Items, so a combo index also indexes
		/// this list; every add or remove must touch both.
		/// </summary>
		private ArrayList noteCollection;
		/// <summary>
		/// When true, NotesForm_Closing skips saveNotes; set by Cancel and by a failed load.
		/// </summary>
		private bool isCancel;
		/// <summary>
		/// Set by the first NotesForm_Activated so later activations do not reload and drop edits.
		/// </summary>
		private bool isLoaded;
		private Bible bible;
		private string[] shortBookName;
		private Button btnExport;
		private ComboBox cmbTopics;
		private Label lblNotes;
		private Label lblTopic;
		private Label lblContent;
		private TextBox txtBCV;

		private  SettingInfo sif;
		private ComboBox cmbNotes;
		private Button btnImport;
		private MainMenu mainMenu1;

		/// <summary>
		/// shortBookName is taken from bible here and used by getBookIndex during import; the note
		/// lists are created after InitializeComponent.
		/// </summary>
		public NotesForm( SettingInfo sif, Bible bible )
		{
			this.sif = sif;
			this.bible = bible;
			if ( this.bible != null )
			{
				shortBookName = this.bible._shortBookName;
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			noteCollection = new ArrayList();
			otherNoteCollection = new ArrayList();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.cmbTopics = new System.Windows.Forms.ComboBox();
			this.lblNotes = new System.Windows.Forms.Label();
			this.lblTopic = new System.Windows.Forms.Label();
			this.lblContent = new System.Windows.Forms.Label();
			this.txtBCV = new System.Windows.Forms.TextBox();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.cmbNotes = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(8, 78);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(224, 112);
			this.txtNote.TabIndex = 11;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(122, 218);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(56, 24);
			this.btnClose.TabIndex = 10;
			this.btnClose.Text = "Cancel";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(66, 218);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(56, 24);
			this.btnDelete.TabIndex = 8;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new System.Drawing.Point(10, 218);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(56, 24);
			this.btnUpdate.TabIndex = 7;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// cmbTopics
			// 
			this.cmbTopics.Location = new System.Drawing.Point(64, 32);
			this.cmbTopics.Name = "cmbTopics";
			this.cmbTopics.Size = new System.Drawing.Size(168, 22);
			this.cmbTopics.TabIndex = 6;
			// 
			// lblNotes
			// 
			this.lblNotes.Location = new System.Drawing.Point(8, 10);
			this.lblNotes.Name = "lblNotes";
			this.lblNotes.Size = new System.Drawing.Size(56, 16);
			// 
			// lblTopic
			// 
			this.lblTopic.Location = new System.Drawing.Point(8, 34);
			this.lblTopic.Name = "lblTopic";
			this.lblTopic.Size = new System.Drawing.Size(56, 16);
			// 
			// lblContent
			// 
			this.lblContent.Location = new System.Drawing.Point(8, 58);
			this.lblContent.Name = "lblContent";
			this.lblContent.Size = new System.Drawing.Size(94, 16);
			// 
			// txtBCV
			// 
			this.txtBCV.Location = new System.Drawing.Point(106, 54);
			this.txtBCV.Name = "txtBCV";
			this.txtBCV.ReadOnly = true;
			this.txtBCV.Size = new System.Drawing.Size(126, 21);
			this.txtBCV.TabIndex = 2;
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(66, 192);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(56, 24);
			this.btnExport.TabIndex = 1;
			this.btnExport.Text = "Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(10, 192);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(56, 24);
			this.btnImport.TabIndex = 0;
			this.btnImport.Text = "Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// cmbNotes
			// 
			this.cmbNotes.Location = new System.Drawing.Point(64, 8);
			this.cmbNotes.Name = "cmbNotes";
			this.cmbNotes.Size = new System.Drawing.Size(168, 22);
			this.cmbNotes.TabIndex = 9;
			this.cmbNotes.SelectedIndexChanged += new System.EventHandler(this.cmbNotes_SelectedIndexChanged);
			// 
			// NotesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.txtBCV);
			this.Controls.Add(this.lblContent);
			this.Controls.Add(this.lblTopic);
			this.Controls.Add(this.lblNotes);
			this.Controls.Add(this.cmbTopics);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.cmbNotes);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.txtNote);
			this.Menu = this.mainMenu1;
			this.Name = "NotesForm";
			this.Text = "Notes Manager";
			this.Activated += new System.EventHandler(this.NotesForm_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NotesForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Removes the selected note from both parallel lists, then clears the fields and selects
		/// the empty topic that loadTopics puts at index 0.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			if ( cmbNotes.SelectedIndex >= 0 )
			{

				// SelectedIndex is read before either removal, so both calls remove the same
				// position.
				noteCollection.RemoveAt( cmbNotes.SelectedIndex );
				cmbNotes.Items.RemoveAt( cmbNotes.SelectedIndex );


				txtBCV.Text = "";
				txtNote.Text = "";
				cmbTopics.SelectedIndex = 0;

			}

			setControls(false);

		}

		private void cmbNotes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( cmbNotes.SelectedIndex >= 0 )
			{
				bcvItem b  = (bcvItem)noteCollection[cmbNotes.SelectedIndex];

				// BCV1 packs the zero-based book in bits 8 to 15 and the chapter in bits 0 to 7;
				// BCV2 is the zero-based verse, so 10754 gives book 42, chapter 2, and the display
				// "3:" plus verse + 1.
				int bno = b.BCV1>>8 & 0x00FF;
				int cno = b.BCV1 & 0x00FF;
				int vno = b.BCV2;
				txtBCV.Text = bible._fullBookName[bno] + " " + ( cno + 1 ) + ":" + (vno + 1 ) ;
				cmbTopics.Text = b.Topic;
				txtNote.Text = b.Note;

				setControls(true);
			}
			else
			{
				setControls(false);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			isCancel = true;
			Close();
		}

		/// <summary>
		/// Edits the selected bcvItem in place, which changes the object held in noteCollection,
		/// then rebuilds every combo entry because each entry shows the note text.
		/// </summary>
		private void btnUpdate_Click(object sender, EventArgs e)
		{
			bcvItem b;
			// An empty note text leaves the stored note unchanged, but the list is still rebuilt
			// and the fields are cleared.
			if ( cmbNotes.SelectedIndex >= 0 && txtNote.Text.Length > 0  ) 
			{
				b  = (bcvItem)noteCollection[cmbNotes.SelectedIndex];
				b.Topic = cmbTopics.Text ;
				// Every ^ is stored as **, as the note window saves it: "^" starts the topic.
				b.Note = txtNote.Text.Replace("^", "**");
			}
			cmbNotes.Items.Clear();
			for ( int i = 0 ; i < noteCollection.Count ;  i ++ )
			{
				b  = (bcvItem)noteCollection[i];
				int bno = b.BCV1>>8 & 0x00FF;
				int cno = b.BCV1 & 0x00FF;
				int vno = b.BCV2;
				cmbNotes.Items.Add( "[" + bible._shortBookName[bno] + " " + ( cno+ 1 ) + ":" + (vno + 1 ) + "]"  + b.Note);
			}

			// Reset Topics
			cmbTopics.SelectedIndex = 0;
			txtBCV.Text = "";
			txtNote.Text = "";

			setControls(false);
		}

		private void NotesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Notes are saved on every close except Cancel, which sets isCancel, as does a notes
			// file that did not load whole.
			if ( isCancel == false )
			{
				saveNotes();
			}
			// Mono makes this form the owner of the message boxes shown over it. Their finalizers,
			// or this form's, would lay it out again when its Font may already be finalized.
			foreach ( Form f in OwnedForms ) RemoveOwnedForm( f );
		}

		/// <summary>
		/// Reads an .nxl XML file where each "bible" element holds "ShortName chapter:verse" with
		/// one-based numbers and the next "content" element holds the note. Imported notes take the
		/// current translation's prefix and the topic selected now. Notes read before an error stay
		/// in both lists.
		/// </summary>
		private void btnImport_Click(object sender, EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = "Text File (*.nxl)|*.nxl";
			fd.ShowDialog();
			if ( fd.FileName.Length > 0 )
			{
				try
				{
					string prefix = bible.Prefix;
					string topic = "";
					if ( cmbTopics.SelectedIndex >= 0 )
					{
						topic = (string)cmbTopics.SelectedItem;
					}

					XmlTextReader tr = new XmlTextReader(fd.FileName);
					tr.XmlResolver = null;
					StringBuilder sb = new StringBuilder();
					string s = "";
					int p1,p2,bno,cno,vno;
					p1 = -1;
					p2 = -1;
					bno = -1;
					cno = -1;
					vno = -1;
					bcvItem item = null;

					while ( tr.Read() )
					{
						switch ( tr.Name )
						{
							case "bible":
								item = new bcvItem();
								s = tr.ReadInnerXml();

								// For "Abc 3:16", p1 is the space and p2 the colon, giving bno =
								// getBookIndex("Abc"), cno = 2 and vno = 15.
								p1 = s.IndexOf(" ");
								bno = getBookIndex(s.Substring(0,p1) );


								p2 = s.IndexOf(":", p1+1);
								cno = int.Parse( s.Substring(p1+1,p2-p1-1 ) ) - 1;

								vno = int.Parse( s.Substring(p2+1) ) - 1;

								break;
							// This relies on a "bible" element coming before each "content"
							// element to set item, bno, cno and vno. If it doesn't, the earlier reference
							// is reused or item is null.
							case "content":
								sb.Remove(0,sb.Length);
								// ReadInnerXml returns the content as markup, so these
								// replacements turn the five standard entity references back into
								// characters.
								sb.Append(tr.ReadInnerXml().Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'"));
								// Shifts bind tighter than & and |, so this is ((bno << 8) &
								// 0xFF00) | (cno & 0xFF); book and chapter values above 255 lose
								// their high bits.
								item.BCV1 = bno <<8 & 0x00FF00 | cno & 0x00FF ;
								item.BCV2 = vno;
								item.Prefix = prefix;
								item.Topic = topic;
								item.Note = sb.ToString().Replace("^", "**") ;
								// The list item comes first: it throws for a book name this
								// translation lacks, before the note is added out of step with it.
								cmbNotes.Items.Add( "[" + this.bible._shortBookName[bno] + " " + ( cno + 1 ) + ":" + (vno + 1 ) + "]"  + item.Note);
								noteCollection.Add(item);
								break;
						}
					}

				}
				catch ( Exception )
				{
					MessageBox.Show(UICommon.NF_TEXT[10]);
				}
				finally
				{
					GC.Collect();
				}
			}
		}

		/// <summary>
		/// Exact, case-sensitive linear match against the translation's short book names; returns
		/// -1 when no name matches.
		/// </summary>
		private int getBookIndex( string shortname )
		{

			for ( int i = 0 ; i < shortBookName.Length;  i ++ )
			{
				if ( shortBookName[i] == shortname )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Appends the shown reference, topic and note under a date line to a UTF-8 text file,
		/// followed by a blank line. Any write error is ignored without a message.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			SaveFileDialog fd = new SaveFileDialog();
			fd.Filter = "Text File (*.txt)|*.txt";
			// The selection is read before the dialog and set back after it closes, before the
			// fields are written out.
			int selectedIndex = cmbNotes.SelectedIndex;
			fd.ShowDialog();
			cmbNotes.SelectedIndex = selectedIndex;
			if ( fd.FileName.Length > 0 )
			{
				StreamWriter sw = null;
				try
				{
					sw = new StreamWriter( fd.FileName, true, Encoding.UTF8);
					sw.WriteLine("** " +  DateTime.Today.ToShortDateString() + " **");
					sw.WriteLine(txtBCV.Text.ToCharArray() );
					sw.WriteLine(cmbTopics.Text.ToCharArray());
					sw.WriteLine(txtNote.Text.ToCharArray());
					sw.WriteLine();
					sw.Flush();
					MessageBox.Show( UICommon.NF_TEXT[8]);
					txtBCV.Text = "";
					txtNote.Text = "";
				}
				catch ( Exception )
				{
				}
				finally	{
					if ( sw != null )
					{
						sw.Close();
					}
				}

			}
		}

		/// <summary>
		/// Sets the texts from UICommon.NF_TEXT: index 8 is the export message and index 10 the
		/// import error, so they are skipped here.
		/// </summary>
		public void setUILanguage()
		{
			
			Text = UICommon.NF_TEXT[0];
			btnUpdate.Text = UICommon.NF_TEXT[1];
			btnDelete.Text = UICommon.NF_TEXT[2];
			btnClose.Text = UICommon.NF_TEXT[3];
			lblNotes.Text = UICommon.NF_TEXT[4];
			lblTopic.Text = UICommon.NF_TEXT[5];
			lblContent.Text = UICommon.NF_TEXT[6];
			btnExport.Text = UICommon.NF_TEXT[7];
			btnImport.Text = UICommon.NF_TEXT[9];


			// Stretches the combos to the form width minus the label's right edge and an 8-pixel
			// margin; with Width 240, 240 - 8 - 56 - 8 = 168.
			cmbNotes.Width = Width - lblNotes.Left - lblNotes.Width - 8 ;
			cmbTopics.Width = Width - lblTopic.Left - lblTopic.Width - 8 ;
			txtNote.Width = Width - 16 ;




			// One Font object is created and shared by all five controls.
			cmbNotes.Font = new Font(sif.FontName1, SettingInfo.DEFAULT_FS, FontStyle.Regular);
			cmbTopics.Font = cmbNotes.Font;
			lblContent.Font = cmbNotes.Font;
			txtNote.Font = cmbNotes.Font;
			txtBCV.Font = cmbNotes.Font;


		}

		private void NotesForm_Activated(object sender, EventArgs e)
		{
			// The form is shown modally, so nothing else changes the files while it is open. The
			// lists load on the first activation only: a later one, after a message box, a file
			// dialog or a switch to another program, keeps the unsaved edits.
			if ( isLoaded )
			{
				return;
			}
			isLoaded = true;
			isCancel = false;
			if ( cmbNotes.SelectedIndex < 0 )
			{
				txtNote.Text   = "";
			}
			setControls(false);

			setUILanguage();
			loadNotes();
			loadTopics();
		}

		/// <summary>
		/// Export, Update and Delete act on the selected note, so they are enabled only while one
		/// is shown.
		/// </summary>
		private void setControls( bool enable )
		{
			btnExport.Enabled = enable;
			btnUpdate.Enabled = enable;
			btnDelete.Enabled = enable;
		}




		private void loadNotes()
		{


			XmlTextReader tr = null ;
			try
			{
				string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				// A missing file is created empty and nothing is read; the lists keep whatever
				// they hold.
				if (!File.Exists(path + "\\notes.xml")) 
				{
					File.Create( path + "\\notes.xml").Close();
				}
				else
				{
					// The lists are cleared here so that a load never duplicates a note.
					noteCollection.Clear();
					otherNoteCollection.Clear();
					cmbNotes.Items.Clear();
					int p1,p2,bno,cno,vno;
					tr = new XmlTextReader(path + "\\notes.xml");
					tr.XmlResolver = null;
					StringBuilder sb = new StringBuilder();
					string prefix  = "";
					while ( tr.Read() )
					{

						if ( tr.Name == "item" ) 
						{
							sb.Remove(0,sb.Length);
							sb.Append(tr.ReadInnerXml().Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'"));

							// An item reads "[prefix]book chapter:verse#note^topic" with
							// zero-based numbers; for "[x]42 2:15#Love^Faith", prefix is "x", bno
							// 42, cno 2, vno 15, note "Love" and topic "Faith".
							p1 = sb.ToString().IndexOf("]");
							prefix = sb.ToString().Substring(1,p1-1);

							if ( prefix.Equals(bible.Prefix))
							{
								bcvItem b = new bcvItem();
								p2 = sb.ToString().IndexOf(" ",p1+1);
								bno = int.Parse(sb.ToString().Substring(p1+1, p2-p1-1));
								p1 = sb.ToString().IndexOf(":",p2+1);
								cno = int.Parse(sb.ToString().Substring(p2+1,p1-p2-1));
								p2 = sb.ToString().IndexOf("#",p1+1);
								vno = int.Parse(sb.ToString().Substring(p1+1,p2-p1-1));

								b.BCV1 = bno <<8 & 0x00FF00 | cno & 0x00FF ;
								b.BCV2 = vno;
								b.Prefix = prefix;

								// Because Update and Import turn each "^" in a note into "**", the
								// first "^" after "#" starts the topic; with none, Topic keeps the
								// bcvItem's own value.
								p1 = sb.ToString().IndexOf("^",p2+1);
								if ( p1 >= 0 )
								{
									b.Note = sb.ToString().Substring(p2+1,p1-p2-1);
									b.Topic = sb.ToString().Substring(p1+1);
								}
								else
								{
									b.Note = sb.ToString().Substring(p2+1);
								}
								cmbNotes.Items.Add( "[" + this.bible._shortBookName[bno] + " " + ( cno + 1 ) + ":" + (vno + 1 ) + "]"  + b.Note);

								noteCollection.Add(b);
							}
							else
							{
								otherNoteCollection.Add(sb.ToString() );
							}
						}
					}

				}
			}
			catch ( Exception e )
			{
				// A file that did not load whole is not saved over on close, which would drop the
				// notes after the failure. Only an empty file, as a first load creates it, fails
				// before its first line.
				if ( !( e is XmlException ) || tr.LineNumber > 0 )
				{
					isCancel = true;
				}
			}
			finally
			{
				if ( tr != null )
				{
					tr.Close();
				}
			}
		}

		/// <summary>
		/// Overwrites notes.xml as a "Notes" element with one "item" per note: notes of other
		/// prefixes first, then the current ones in list order. WriteString escapes the characters
		/// that loadNotes unescapes.
		/// </summary>
		private void saveNotes()
		{

			XmlTextWriter writer = null;
			try
			{
				string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);


				writer = new XmlTextWriter(path + "\\notes.xml", System.Text.Encoding.UTF8);
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.Indentation = 4;

				writer.WriteStartDocument();

				StringBuilder sb = new StringBuilder();

				writer.WriteStartElement("Notes");


				//
				// Store other Prefix notes first

				IEnumerator e = otherNoteCollection.GetEnumerator();
				while ( e.MoveNext() )
				{
					writer.WriteStartElement("item");
					writer.WriteString((string) e.Current);
					writer.WriteEndElement();
				}
				//
				// Store current
				e = noteCollection.GetEnumerator();
				while ( e.MoveNext() )
				{

					bcvItem b  =(bcvItem)e.Current;
					writer.WriteStartElement("item");
					int bno = b.BCV1>>8 & 0x00FF;
					int cno = b.BCV1 & 0x00FF;
					int vno = b.BCV2;
					// The "^topic" part is written only for a non-empty topic, matching the no-"^"
					// branch in loadNotes.
					if ( b.Topic.Length > 0 )
					{
						writer.WriteString("[" + b.Prefix + "]" + bno + " " + cno + ":" + vno + "#" + b.Note + "^" + b.Topic);
					}
					else
					{
						writer.WriteString("[" + b.Prefix + "]" + bno + " " + cno + ":" + vno + "#" + b.Note );
					}

					writer.WriteEndElement(); // note
				}
				writer.WriteEndElement(); // Notes
				writer.WriteEndDocument();

				if ( writer != null )
				{
					writer.Close();
				}
			}
			catch ( Exception e )
			{
				// Out-of-memory errors are dropped without a message; any other error is shown
				// with its text.
				if ( e is OutOfMemoryException )
				{
				}
				else
				{
					MessageBox.Show("[E] NF SN: " + e.Message);
				}
			}
		}


		/// <summary>
		/// Fills cmbTopics from the "name" elements of topic.xml beside the executable, after an
		/// empty entry at index 0. Read errors are ignored, and the topics read before the error
		/// stay.
		/// </summary>
		private void loadTopics()
		{


			XmlTextReader tr = null ;
			try
			{
				string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				tr = new XmlTextReader(path + "\\topic.xml");
				tr.XmlResolver = null;
				cmbTopics.Items.Clear();
				// The empty string is kept at index 0 so that "no topic" can always be selected,
				// also when the file is missing and an empty one is created.
				cmbTopics.Items.Add("");
				if (!File.Exists(path + "\\topic.xml")) 
				{
					File.Create( path + "\\topic.xml").Close();
				}
				else
				{

					while ( tr.Read() )
					{

						if ( tr.Name == "name" ) 
						{
							cmbTopics.Items.Add(tr.ReadString());

						}
					}

				}
			}
			catch ( Exception )
			{
			}
			finally
			{
				if ( tr != null )
				{
					tr.Close();
				}
			}
		}
	}

}

/*
 * A Windows Forms dialog keeps a list of topic names and shows the verse notes tagged with a
 * chosen topic for the current text's prefix. On first activation it reads topic.xml and notes.xml
 * from the program folder into topicCollection and noteCollection, and renames and deletes retag
 * the matching notes in memory. Choosing a topic copies its notes into filteredNoteCollection,
 * index for index with the lower list box. Picking one of those entries packs its location into
 * BCV, sets IsGoto and closes. On close, unless isCancel is set, the list box contents replace
 * topicCollection and both files are rewritten.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.lib;
using pelvovio.ui;

namespace pelvovio.ui {
	public class TopicForm:Form {
		private System.Collections.ArrayList topicCollection; 
		private System.Collections.ArrayList noteCollection;
		private System.Collections.ArrayList filteredNoteCollection;		
		/// <summary>
		/// Packed location of the picked note: book in bits 16–23, chapter in bits 8–15 and verse
		/// in the low bits. It stays 0 until an entry in lsbTopicBCV is picked.
		/// </summary>
		private int bcv;
		
		/// <summary>
		/// When set, TopicForm_Closing writes nothing back to disk.
		/// </summary>
		private bool isCancel;
		private bool isGoto;
		/// <summary>
		/// Makes TopicForm_Activated load only once, so later activations keep what is in memory.
		/// </summary>
		private bool isLoaded;
		
		/// <summary>
		/// Topic name as it was when selected, used as the match key in updateNotes. An empty
		/// string means Update has nothing to rename.
		/// </summary>
		private string prevSelectedItem;
		
		private pelvovio.lib.SettingInfo sif;
		private pelvovio.db.Bible bible;
		
		private System.Windows.Forms.ListBox lsbTopics;
		private System.Windows.Forms.TextBox txtTopic;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.ListBox lsbTopicBCV;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblTopicS;
		private System.Windows.Forms.Label lblTopic;
		private System.Windows.Forms.Label lblBcv;
		private System.Windows.Forms.Button btnAdd;
		
		public TopicForm(pelvovio.lib.SettingInfo sif, pelvovio.db.Bible bible) {
			this.sif = sif;
			this.bible = bible;
			this.InitializeComponent();
			isGoto = false;
			prevSelectedItem = "";
			topicCollection = new System.Collections.ArrayList();
			noteCollection = new System.Collections.ArrayList();
			filteredNoteCollection = new System.Collections.ArrayList();
		}
		
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			this.lsbTopics = new System.Windows.Forms.ListBox();
			this.txtTopic = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.lsbTopicBCV = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblTopicS = new System.Windows.Forms.Label();
			this.lblBcv = new System.Windows.Forms.Label();
			this.lblTopic = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.lsbTopics.Location = new System.Drawing.Point(8, 26);
			this.lsbTopics.Name = "lsbTopics";
			this.lsbTopics.Size = new System.Drawing.Size(224, 58);
			this.lsbTopics.TabIndex = 9;
			this.lsbTopics.SelectedIndexChanged += new System.EventHandler(this.lsbTopics_SelectedIndexChanged);
			this.txtTopic.Location = new System.Drawing.Point(68, 96);
			this.txtTopic.Name = "txtTopic";
			this.txtTopic.Size = new System.Drawing.Size(164, 21);
			this.txtTopic.TabIndex = 8;
			this.txtTopic.TextChanged += new System.EventHandler(this.txtTopic_TextChanged);
			this.btnDelete.Location = new System.Drawing.Point(72, 120);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(48, 24);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnAdd.Location = new System.Drawing.Point(128, 120);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(48, 24);
			this.btnAdd.TabIndex = 6;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnUpdate.Location = new System.Drawing.Point(16, 120);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(48, 24);
			this.btnUpdate.TabIndex = 5;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			this.lsbTopicBCV.Location = new System.Drawing.Point(8, 170);
			this.lsbTopicBCV.Name = "lsbTopicBCV";
			this.lsbTopicBCV.Size = new System.Drawing.Size(224, 86);
			this.lsbTopicBCV.TabIndex = 4;
			this.lsbTopicBCV.SelectedIndexChanged += new System.EventHandler(this.lsbTopicBCV_SelectedIndexChanged);
			this.btnCancel.Location = new System.Drawing.Point(184, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(48, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.lblTopicS.Location = new System.Drawing.Point(8, 6);
			this.lblTopicS.Name = "lblTopicS";
			this.lblTopicS.Size = new System.Drawing.Size(80, 16);
			this.lblBcv.Location = new System.Drawing.Point(8, 150);
			this.lblBcv.Name = "lblBcv";
			this.lblBcv.Size = new System.Drawing.Size(96, 16);
			this.lblTopic.Location = new System.Drawing.Point(8, 98);
			this.lblTopic.Name = "lblTopic";
			this.lblTopic.Size = new System.Drawing.Size(54, 16);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lblTopic);
			this.Controls.Add(this.lblBcv);
			this.Controls.Add(this.lblTopicS);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lsbTopicBCV);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.txtTopic);
			this.Controls.Add(this.lsbTopics);
			this.Menu = this.mainMenu1;
			this.Name = "TopicForm";
			this.Text = "Topic Manager";
			this.Activated += new System.EventHandler(this.TopicForm_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TopicForm_Closing);
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Notes that carried this topic keep their text but lose the tag, so saveNotes writes them
		/// without a '^' part.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e) {
			if (lsbTopics.SelectedIndex >= 0)	{
				this.updateNotes(true);
				lsbTopics.Items.Remove(lsbTopics.SelectedItem);
			}
			
			lsbTopicBCV.Items.Clear();
			setControls(0, false);
		}
		
		/// <summary>
		/// Empty text, or a name equal to an existing one (case-sensitive), is ignored. Selecting
		/// the new entry fires lsbTopics_SelectedIndexChanged, which fills txtTopic and the note
		/// list.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e) {
			if (txtTopic.Text.Length > 0)	{
				System.Collections.IEnumerator myEnumerator = lsbTopics.Items.GetEnumerator();
				while (myEnumerator.MoveNext())	{
					if (txtTopic.Text.Equals((string)myEnumerator.Current))	{
						return;
					}
                }
				
				lsbTopics.Items.Add(txtTopic.Text);
				lsbTopics.SelectedIndex = lsbTopics.Items.Count - 1;
			}
		}
		
		public int BCV {
			get {
				return bcv; 
			}
		}
		
		public bool IsGoto {
			get {
				return isGoto;
			}
		}
		
		private void TopicForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Cancel skips saving, so every add, rename and delete since activation is discarded. A
			// topic or notes file that did not load whole sets isCancel as well.
			if (isCancel == false)	{
				// Rebuilt from the list box, so the saved order is the list box order, with
				// renamed topics at the end.
				topicCollection.Clear();
				System.Collections.IEnumerator myEnumerator = lsbTopics.Items.GetEnumerator();
				while (myEnumerator.MoveNext())	{
					topicCollection.Add(myEnumerator.Current);
                }
				saveTopics();
				saveNotes();
            }			
		}
		
		/// <summary>
		/// Only notes whose prefix matches the open text are listed.
		/// lsbTopicBCV_SelectedIndexChanged relies on filteredNoteCollection and lsbTopicBCV
		/// staying in step by index.
		/// </summary>
		private void lsbTopics_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (lsbTopics.SelectedIndex >= 0)	{
				txtTopic.Text = (string)lsbTopics.SelectedItem;
				prevSelectedItem = txtTopic.Text;
				lsbTopicBCV.Items.Clear();
				filteredNoteCollection.Clear();
				System.Collections.IEnumerator myEnumerator = noteCollection.GetEnumerator();
				bcvItem item;
				string prefix = bible.Prefix;
				string topic = txtTopic.Text;
				while (myEnumerator.MoveNext())	{
					item = (bcvItem)myEnumerator.Current;
					if ((item.Prefix == prefix) && (item.Topic == topic)) {
                        // Stored chapter and verse are zero-based. For example, BCV1 0x0002 with
                        // BCV2 15 shows as _fullBookName[0] followed by " 3:16".
                        int ib = (item.BCV1 >> 8) & 0xFF;
                        int ic = (item.BCV1 & 0xFF) + 1;
                        int iv = item.BCV2 + 1;
						filteredNoteCollection.Add(item);
						lsbTopicBCV.Items.Add(bible._fullBookName[ib] + " " + ic + ":" + iv);
                    }
                }
				setControls(0, true);            
			} else {
				setControls(0, false);
            }			
		}
		
		
		/// <summary>
		/// Renames the selected topic. updateNotes must run before prevSelectedItem is cleared,
		/// because it matches notes against that old name.
		/// </summary>
		private void btnUpdate_Click(object sender, System.EventArgs e) {
			if ((txtTopic.Text.Length > 0) && (prevSelectedItem.Length > 0))	{
				updateNotes(false);				
				lsbTopics.Items.Remove(prevSelectedItem);
				lsbTopics.Items.Add(txtTopic.Text);
				prevSelectedItem = "";
				txtTopic.Text = "";
			}
			
			lsbTopicBCV.Items.Clear();
			setControls(0, false);
        }
		
		/// <summary>
		/// Walks every note whatever its prefix, so a rename or delete changes the topic's notes
		/// for all texts. Each note whose Topic equals prevSelectedItem gets either an empty Topic
		/// or the text box contents.
		/// </summary>
		private void updateNotes(bool isDelete) {
			bcvItem item;
			for (int n = 0; n < noteCollection.Count; n++) {
				item = (bcvItem)noteCollection[n];
				if (item.Topic == prevSelectedItem) {
					if (isDelete) {
						item.Topic = "";
					} else {
						item.Topic = txtTopic.Text;
                    }					
                }
            }
        }
		
		/// <summary>
		/// Topics and notes load from disk on the first activation, and all buttons are disabled
		/// until there is a selection or text. The form is shown modally, so nothing else changes
		/// the files while it is open, and a later activation keeps the unsaved edits.
		/// </summary>
		private void TopicForm_Activated(object sender, System.EventArgs e) {
			if (isLoaded) {
				return;
			}
			isLoaded = true;
			txtTopic.Text = "";
			prevSelectedItem = "";
			bcv = 0;
			if (lsbTopics.SelectedIndex < 0)	{
				lsbTopicBCV.Items.Clear();
			} else {
				lsbTopicBCV.SelectedIndex = -1;				
            }			
			isCancel = false;
			setUILanguage();
			// All three buttons start disabled.
			setControls(2, false);
			// Topics load before notes. topicCollection is only rebuilt from the list box when the
			// form closes.
			loadTopics();
			loadNotes();
		}		
		
		private void lsbTopicBCV_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (lsbTopicBCV.SelectedIndex >= 0)	{				
				// Closing from here does not set isCancel, so TopicForm_Closing still saves topics
				// and notes.
				isGoto = true; 
				bcvItem item = (bcvItem)filteredNoteCollection[lsbTopicBCV.SelectedIndex];
				// Example: BCV1 0x0102 (book 1, chapter 2) with BCV2 3 gives 0x010203.
				bcv = ((item.BCV1 << 8) & 0xFFFF00) | item.BCV2;
                this.Close(); 				                
            }			
		}

		/// <summary>
		/// Add is enabled only while the text box has text.
		/// </summary>
		private void txtTopic_TextChanged(object sender, System.EventArgs e) {
			if (txtTopic.Text.Length > 0) 	{
				this.setControls(1, true);				
			} else {
				this.setControls(1, false);	
            }
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e) {
			this.isCancel = true;
			this.isGoto = false;
			this.Close();
		}
		
		/// <summary>
		/// Indexes 0–7 of UICommon.TF_TEXT give the title, the four button captions and the three
		/// labels. The lists, text box and verse label share one font built from the settings.
		/// </summary>
		public void setUILanguage() {
			this.Text			= UICommon.TF_TEXT[0];
			btnUpdate.Text		= UICommon.TF_TEXT[1];
			btnDelete.Text		= UICommon.TF_TEXT[2];
			btnAdd.Text			= UICommon.TF_TEXT[3];
			btnCancel.Text		= UICommon.TF_TEXT[4];
			lblTopicS.Text		= UICommon.TF_TEXT[5];
			lblTopic.Text		= UICommon.TF_TEXT[6];
			lblBcv.Text			= UICommon.TF_TEXT[7];
			lsbTopics.Font		= new System.Drawing.Font(sif.FontName1, SettingInfo.DEFAULT_FS, System.Drawing.FontStyle.Regular);
			txtTopic.Font		= lsbTopics.Font;
			lblBcv.Font			= lsbTopics.Font;
			lsbTopicBCV.Font	= lsbTopics.Font;
        }
		
		/// <summary>
		/// State 0 covers Update and Delete, state 1 covers Add and state 2 covers all three. Any
		/// other value changes nothing.
		/// </summary>
		private void setControls(short state, bool enable) {
			switch (state) {
				case 0:
					btnUpdate.Enabled	= enable;
					btnDelete.Enabled	= enable;
				break;
				case 1:
					btnAdd.Enabled		= enable;
				break;
				case 2:
					btnUpdate.Enabled	= enable;
					btnDelete.Enabled	= enable;
					btnAdd.Enabled		= enable;
				break;
            }
        }
		
		/// <summary>
		/// Every element named "name" becomes one topic, added to both topicCollection and the list
		/// box. A missing file is created empty and no topics are added.
		/// </summary>
		private void loadTopics() {
			XmlTextReader topicReader = null;
			try	{
				// The XML files sit in the program's own folder, which is taken from the
				// assembly's Location.
				string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				topicReader = new XmlTextReader(dir + "\\topic.xml");
				topicReader.XmlResolver = null;
				if (!File.Exists(dir + "\\topic.xml")) {
					File.Create(dir + "\\topic.xml").Close();
				} else {
					lsbTopics.Items.Clear();
					while (topicReader.Read()) {
						if (topicReader.Name == "name") {
							string s = topicReader.ReadString();
							topicCollection.Add(s);
							lsbTopics.Items.Add(s);
						}
					} 
				}				
			} catch (Exception e) {
				// A file that did not load whole is not saved over on close, which would drop the
				// topics after the failure. Only an empty file, as a first load creates it, fails
				// before its first line.
				if (!(e is XmlException) || topicReader.LineNumber > 0) {
					isCancel = true;
				}
			} finally {
			    if (topicReader != null)
			        topicReader.Close();
			}
		}
		
		/// <summary>
		/// Overwrites topic.xml with a Topics root holding one name element per topicCollection
		/// entry, UTF-8 encoded and indented by four spaces.
		/// </summary>
		private void saveTopics() {
			XmlTextWriter topicWriter = null;
			try	{
				string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				topicWriter = new XmlTextWriter(dir + "\\topic.xml", Encoding.UTF8);
				topicWriter.Formatting = Formatting.Indented;
				topicWriter.Indentation = 4;
				
				topicWriter.WriteStartDocument();
				topicWriter.WriteStartElement("Topics");
				System.Collections.IEnumerator myEnumerator = topicCollection.GetEnumerator();
				while (myEnumerator.MoveNext())	{
					topicWriter.WriteStartElement("name");
					topicWriter.WriteString((string)(myEnumerator.Current));
					topicWriter.WriteEndElement();
                }
				topicWriter.WriteEndElement();
				topicWriter.WriteEndDocument();				
			} catch (Exception e) {
				// As in saveNotes, a failure other than out of memory is shown to the user.
				if (!(e is OutOfMemoryException)) {
					MessageBox.Show("[E] TF ST: " + e.Message);
				}
			} finally {
			    if (topicWriter != null)
			        topicWriter.Close();
			}
		}
		
		/// <summary>
		/// Each item holds text in the form "[prefix]book chapter:verse#note^topic", where the
		/// "^topic" part is optional and the verse may be a range such as "4-6". Any malformed item
		/// throws, and the catch below treats that as a failed load.
		/// </summary>
		private void loadNotes() {
			XmlTextReader noteReader = null;
			try	{ 
				string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				if (!File.Exists(dir + "\\notes.xml")) {
					File.Create(dir + "\\notes.xml").Close();
				} else {
					noteCollection.Clear();
					noteReader = new XmlTextReader(dir + "\\notes.xml");
					noteReader.XmlResolver = null;
					StringBuilder sb = new StringBuilder();
					string prefix = "";				
					while (noteReader.Read()) {
						if (noteReader.Name == "item") {
							sb.Remove(0, sb.Length);
							// ReadInnerXml returns the content still escaped, so the five standard
							// entities are turned back into characters before parsing.
							sb.Append(noteReader.ReadInnerXml().ToString().Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'"));
							int posStart, posEnd, book, chapter, verse;
							int pos = sb.ToString().IndexOf("]");
							prefix = sb.ToString().Substring(1, pos - 1);
							bcvItem item = new bcvItem();
							posStart = sb.ToString().IndexOf(" ", pos + 1);
                            book = int.Parse(sb.ToString().Substring(pos + 1, posStart - pos - 1));                    
							pos = sb.ToString().IndexOf(":", posStart + 1);
							chapter = int.Parse(sb.ToString().Substring(posStart + 1, pos - posStart - 1));						
							posStart = sb.ToString().IndexOf("#", pos + 1);
							// The hyphen is searched only between ':' and '#', so a hyphen inside
							// the note text does not count. For a range, only its first verse is
							// kept.
							posEnd = sb.ToString().IndexOf("-", pos + 1, posStart - pos - 1);
							if (posEnd > 0)	{
								verse = int.Parse(sb.ToString().Substring(pos + 1, posEnd - pos - 1));					
							} else {
								verse = int.Parse(sb.ToString().Substring(pos + 1, posStart - pos - 1));	
                            }
							// Example: "[X]1 2:3#text" gives BCV1 0x0102 and BCV2 3.
							item.BCV1 = ((book << 8) & 0xFF00) | (chapter & 0xFF);
							item.BCV2 = verse;
							item.Prefix = prefix;
							// The topic is everything after the first '^' that follows the '#'.
							pos = sb.ToString().IndexOf("^", posStart + 1);
							if (pos >= 0) {
								item.Note = sb.ToString().Substring(posStart + 1, pos - posStart - 1);
								item.Topic = sb.ToString().Substring(pos + 1);		
							} else {
								item.Note = sb.ToString().Substring(posStart + 1); 
                            }						
							noteCollection.Add(item);
                        }
                    }
                } 			
			} catch (Exception e) {
				// As with topics, a notes file that did not load whole is not saved over on close.
				if (!(e is XmlException) || noteReader.LineNumber > 0) {
					isCancel = true;
				}
			} finally {
			    if (noteReader != null)
			        noteReader.Close();
			}
		}
		
		/// <summary>
		/// Writes each note back in the text form loadNotes parses, leaving out the '^' part when
		/// Topic is empty. A verse range read as "4-6" is written as 4, and a topic string in a
		/// note is not checked against topicCollection.
		/// </summary>
		private void saveNotes() {
			XmlTextWriter noteWriter = null;
			try	{
				string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				noteWriter = new XmlTextWriter(dir + "\\notes.xml", Encoding.UTF8);
				noteWriter.Formatting = Formatting.Indented;
				noteWriter.Indentation = 4;
				StringBuilder sb = new StringBuilder();
				
				noteWriter.WriteStartElement("Notes");
				System.Collections.IEnumerator myEnumerator = noteCollection.GetEnumerator();
				while (myEnumerator.MoveNext())	{
					bcvItem item = (bcvItem)myEnumerator.Current;
					noteWriter.WriteStartElement("item");
					
					int ibk = (item.BCV1 >> 8) & 0xFF;
					int ich = (item.BCV1 & 0xFF);
					int iv = (item.BCV2);
					if (item.Topic.Length > 0) {
						noteWriter.WriteString("[" + item.Prefix + "]" + ibk + " " + ich + ":" + iv + "#" + item.Note + "^" + item.Topic);
					} else {
						noteWriter.WriteString("[" + item.Prefix + "]" + ibk + " " + ich + ":" + iv + "#" + item.Note);
                    }
					noteWriter.WriteEndElement();
                }
				noteWriter.WriteEndElement();
				// The writer is closed inside the try, so the file is finished only when every
				// item has been written.
				if (noteWriter != null) noteWriter.Close();
			} catch (Exception e) {
				if (e is OutOfMemoryException) {
					
				} else {
					MessageBox.Show("[E] TF SN: " + e.Message);
                }				
			}
		}
	}
}

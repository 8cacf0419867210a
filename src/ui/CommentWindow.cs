/*
 * Displays commentary text in a scrollable, owner-drawn panel. Content items arrive through a
 * Comment's DataLoadedEvent and are word-wrapped into display lines, which are joined into one XML
 * document and painted line by line into an off-screen bitmap that Paint copies to the screen.
 * processTextByWord fills two index-aligned lists: _dispWords holds each line's markup ending in
 * <BR/>, and _wordSpace holds the comma-separated end pixels of each visible piece. Mouse down,
 * move and up map pixels back to line and piece indexes through _wordSpace, draw a selection
 * highlight and offer copy or dictionary search in a context menu. Clicks on drawn links raise
 * BibleEvent with a packed book, chapter and verse. The scroll bar, arrow keys and _activeLine
 * decide which lines are drawn, and any size, font or content change runs updateAvaliableSize or
 * updateUI to lay the text out again.
 */
using pelvovio.db;
using pelvovio.lib;
using pelvovio.ui;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace pelvovio.ui
{
	/// <summary>
	/// Its public entry points are loadComment, keyPressEvent, keySelected, enableDict,
	/// retrieveAvaliableComment, setUILanguage and updateUISetting; the private handlers react to
	/// the panel's own mouse, paint, resize and scroll events.
	/// </summary>
	public class CommentWindow : Panel, IWindow
	{
		public delegate void BibleBackDelegate();

		/// <summary>
		/// Receives the zero-based book, chapter and verse that raiseLinkEvent unpacks from a
		/// clicked link's packed value.
		/// </summary>
		public delegate void BibleDelegate(int b, int c, int v);

		public delegate void DictSearchDelegate(string word);

		public delegate void SelectCommentDelegate(string commentVersion);

		public event CommentWindow.BibleDelegate BibleEvent;

		public event CommentWindow.BibleBackDelegate BibleBackEvent;

		public event CommentWindow.DictSearchDelegate DictSearchEvent;

		public event CommentWindow.SelectCommentDelegate SelectCommentEvent;

		private BibleOne _bone;

		/// <summary>
		/// The CommentItem list from the latest DataLoadedEvent; it stays null until then, and
		/// updateUI does no layout while it is null.
		/// </summary>
		private ArrayList _contents;

		/// <summary>
		/// LinkedArea rectangles, in screen pixels, for links drawn in the latest
		/// createDisplayBuffer pass; the list is cleared on every redraw, so only links currently
		/// on screen respond to clicks.
		/// </summary>
		private ArrayList _bblinkCollection;

		private Comment _comment;

		/// <summary>
		/// Width used for the last layout; updateUI compares it with the current width to decide
		/// whether the text must be wrapped again.
		/// </summary>
		private int _prevAvaliableWidth;

		private int _avaliableWidth;

		private int _avaliableHeight;

		private int _fontHeight;

		private int _noOfLines;

		private int _prevHeight;

		private int _prevWidth;

		/// <summary>
		/// Pixel width of each code point 0–255 as measured by changeFont; codes below 32 and above
		/// 126 are 0.
		/// </summary>
		private byte[] _asciiWidth;

		/// <summary>
		/// Single width applied by getStringWidth to every character at or above 256.
		/// </summary>
		private byte _utf8Width;

		/// <summary>
		/// One entry per display line listing the end x of each visible piece, each followed by a
		/// comma, e.g. "10,25,40,"; index i matches line i of _dispWords.
		/// </summary>
		private ListBox _wordSpace;

		/// <summary>
		/// One entry per display line holding its raw markup ending in &lt;BR/&gt;; both ListBoxes
		/// are used here only as string lists.
		/// </summary>
		private ListBox _dispWords;

		/// <summary>
		/// False until the first Paint, which then runs init(true) once the panel has a real size.
		/// </summary>
		private bool _isFirstDrawing;

		private bool _keySelected;

		private bool _isDictSearch;

		/// <summary>
		/// Off-screen image that createDisplayBuffer draws into and Paint copies to the screen in
		/// one DrawImage call.
		/// </summary>
		private Bitmap _doubleBuffer;

		private int _fontSize;

		private System.Drawing.Font _font;

		private System.Drawing.Font _ulFont;

		private System.Drawing.Font _itFont;

		private System.Drawing.Font _boldFont;

		private System.Drawing.Font _GreekFont;

		private bool _isExistGreekFont;

		private Brush _contentBrush;

		private Brush _topicBrush;

		private Brush _capBrush;

		private Brush _linkBrush;

		private Brush _ulBrush;

		private Brush _BGBrush;

		private Brush _activeHLBrush;

		private Brush _REDBrush;

		private Brush _BLUEBrush;

		/// <summary>
		/// Holds _contentBrush during one text node, because the blue and red branches swap
		/// _contentBrush and it must be restored afterwards.
		/// </summary>
		private Brush _STOREBrush;

		private Bitmap _BGImage;

		private int _downX;

		private int _upX;

		/// <summary>
		/// Selection anchors: _downL and _upL are display-line indexes, _downC and _upC piece
		/// indexes within the line, and the *CPixel fields the matching x boundaries; -1 means no
		/// selection.
		/// </summary>
		private int _downL;

		private int _downCPixel;

		private int _downC;

		private int _upL;

		private int _upC;

		private int _upCPixel;

		/// <summary>
		/// Last book, chapter and verse passed to Comment.load, so that loadComment can skip a
		/// repeat request.
		/// </summary>
		private int _prevB;

		private int _prevC;

		private int _prevV;

		/// <summary>
		/// Index of the first display line drawn, kept equal to the scroll bar Value;
		/// processTextByWord leaves it -1 when no lines were produced.
		/// </summary>
		private short _activeLine;

		/// <summary>
		/// XML document built from all display lines; createDisplayBuffer parses it again on each
		/// redraw.
		/// </summary>
		private StringBuilder _XMLBuffer;

		/// <summary>
		/// Names of the registered databases of type 1, in the same order as the items of the
		/// comment-version submenu.
		/// </summary>
		private ArrayList _commentVersion;

		/// <summary>
		/// Kept so that init can unsubscribe this same delegate before subscribing a new one, so
		/// data is not delivered twice.
		/// </summary>
		private Comment.DataLoadedDelegate _dataLoadedHandler;

		private ContextMenu popupMenu;

		private MenuItem mnuCopy;

		private MenuItem mnuDictSearch;

		private MenuItem mnuCommentVersion;

		private VScrollBar vsbScrolling;

		public pelvovio.db.Comment CurrentComment
		{
			get
			{
				return this._comment;
			}
			set
			{
				// The setter attaches the data handler and language but does not load anything;
				// text changes only when the new comment raises DataLoadedEvent.
				this._comment = value;
				this._comment.DataLoadedEvent += this._dataLoadedHandler;
				this._comment.LANG = this._bone.SIF2.Language;
			}
		}

		public bool IsScrolling
		{
			get
			{
				return this.vsbScrolling.Visible;
			}
			set
			{
				// updateAvaliableSize reserves the bar's width according to the IsScrollBar
				// setting, and the text is then laid out again.
				this.vsbScrolling.Visible = value;
				this.updateAvaliableSize(false);
			}
		}

		public CommentWindow(BibleOne bone, pelvovio.lib.SettingInfo sif, pelvovio.db.Comment comment)
		{
			this._bone = bone;
			this._comment = comment;
			this.InitializeComponent();
			this._isFirstDrawing = false;
			this._commentVersion = new ArrayList();
			// With isUpdateSize false this subscribes and measures the font without laying out,
			// since the panel has no size yet; the first Paint repeats init with layout.
			this.init(false);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns the number before the final comma of a _wordSpace entry, which is the right edge
		/// of the line's text: "10,25,40," gives 40. A string with no comma, or one that does not
		/// end in a comma, gives -1.
		/// </summary>
		private int getLastPixel(string locate)
		{
			int commaIndex = 0;
			int prevComma = -1;
			while (true)
			{
				commaIndex = locate.IndexOf(",", prevComma + 1);
				if (commaIndex < 0)
				{
					break;
				}
				if (commaIndex >= locate.Length - 1)
				{
					return int.Parse(locate.Substring(prevComma + 1, commaIndex - prevComma - 1));
				}
				prevComma = commaIndex;
			}
			return -1;
		}

		private void changeFont(bool isUpdateSize)
		{
			// The table is rebuilt on every call, so widths always match the current _font.
			this._asciiWidth = new byte[256];
			if (this._font == null)
			{
				this._font = new System.Drawing.Font(FontFamily.GenericSerif, 12f, FontStyle.Bold);
			}
			Bitmap bitmap = new Bitmap(1, 1);
			Graphics graphics = null;
			try
			{
				graphics = Graphics.FromImage(bitmap);
				for (int i = 0; i < this._asciiWidth.Length; i++)
				{
					if (i < 32 || i > 126)
					{
						this._asciiWidth[i] = 0;
					}
					else
					{
						// The byte cast drops the fractional part of each measured width.
						this._asciiWidth[i] = (byte)graphics.MeasureString(((char)i).ToString(), this._font).Width;
					}
				}
				// One CJK character gives both the width used for every wide character and the
				// height of every display line.
				SizeF sizeF = graphics.MeasureString("一", this._font);
				this._utf8Width = (byte)sizeF.Width;
				this._fontHeight = (byte)sizeF.Height;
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
			}
			// Only a call that asks for it lays the text out again with the new widths.
			if (isUpdateSize)
			{
				this.updateAvaliableSize(true);
			}
		}

		/// <summary>
		/// The text of a display line without its tags, from piece start on, count pieces long:
		/// the selection counts the pieces of divideString (words, single other characters).
		/// </summary>
		private string filterString(string inString, int start, int count)
		{
			// Pieces between a "<" and a ">" piece are dropped, so the indexes count the same
			// visible pieces whose end pixels _wordSpace stores.
			ArrayList pieces = new ArrayList();
			bool inTag = false;
			foreach (string piece in this.divideString(inString))
			{
				if (piece == "<")
				{
					inTag = true;
				}
				else if (piece == ">")
				{
					inTag = false;
				}
				else if (!inTag)
				{
					pieces.Add(piece);
				}
			}
			// A count of zero or less, or one running past the end, takes every remaining piece:
			// start 2 with count -1 on 5 pieces gives pieces 2, 3 and 4.
			if (count <= 0 || count + start > pieces.Count)
			{
				count = pieces.Count - start;
			}
			return string.Concat((string[])pieces.GetRange(start, count).ToArray(typeof(string)));
		}

		private void comment_DataLoadedEvent(ArrayList contents)
		{
			Cursor.Current = Cursors.WaitCursor;
			this._contents = contents;
			this.updateUI(true);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Rebuilds the selected text from the display lines and puts it on the clipboard; nothing
		/// happens unless both anchors are set.
		/// </summary>
		private void copyText()
		{
			if (this._dispWords != null && 
			    this._downL >= 0 && 
			    this._upL >= 0)
			{				
				int startLine = this._downL;
				int startChar = this._downC;
				int endLine = this._upL;
				int endChar = this._upC;
				// A selection dragged upward or leftward is swapped, so the start always comes
				// first.
				if (startLine > endLine || startLine == endLine && startChar > endChar)
				{
					int temp = startLine;
					startLine = endLine;
					endLine = temp;
					temp = startChar;
					startChar = endChar;
					endChar = temp;
				}
				StringBuilder stringBuilder = new StringBuilder();
				if (startLine == endLine)
				{
					// With "10,25,40," and both mouse down and up at x=20, downC is 1 and upC is
					// 2, so the one piece spanning 10–25 is copied.
					stringBuilder.Append(this.filterString(_dispWords.Items[startLine].ToString(), startChar, endChar - startChar));
				}
				else
				{
					// The lines are joined with no separator between them; the first line runs
					// from startChar to its end, middle lines are whole, and the last stops before
					// piece endChar.
					for (int i = startLine; i <= endLine; i++)
					{
						if (i == startLine)
						{
							stringBuilder.Append(this.filterString(_dispWords.Items[i].ToString(), startChar, -1));
						}
						else if (i == endLine)
						{
							stringBuilder.Append(this.filterString(_dispWords.Items[i].ToString(), 0, endChar));
						}
						else
						{
							stringBuilder.Append(this.filterString(_dispWords.Items[i].ToString(), 0, -1));
						}
					}
				}
				if (stringBuilder.ToString().Length > 0)
				{
					pelvovio.lib.Clipboard.SetData(stringBuilder.ToString());
				}
			}
		}

		/// <summary>
		/// Repaints the visible window of lines into _doubleBuffer: background, focus frame,
		/// selection highlight, then text, rebuilding the link rectangles as it goes. It does
		/// nothing until layout has produced lines and set _activeLine.
		/// </summary>
		private void createDisplayBuffer()
		{
			if (this._dispWords != null && this._dispWords.Items.Count > 0 && this._activeLine >= 0)
			{
				bool isSpan = false;
				string linkText = "";
				int screenLine = 0;
				int bcv = -1;
				XmlTextReader xmlTextReader = null;
				StringBuilder stringBuilder = new StringBuilder();
				bool isTopic = false;
				bool isCaption = false;
				bool isItalic = false;
				bool isLink = false;
				bool isBlue = false;
				bool isRed = false;
				int lineIndex = 0;
				int posX = 0;
				if (this._doubleBuffer == null)
				{
					this._doubleBuffer = new Bitmap(this._avaliableWidth, this._avaliableHeight);
				}
				Graphics graphic = null;
				try
				{
					bool isDone = false;
					graphic = Graphics.FromImage(this._doubleBuffer);
					if (this._fontHeight <= 0)
					{
						this._fontHeight = (byte)graphic.MeasureString("一", this._font).Height;
					}
					// Whole lines that fit on screen, e.g. a height of 300 with 16-pixel lines
					// gives 18.
					this._noOfLines = this._avaliableHeight / this._fontHeight;
					if (this._dispWords == null)
					{
						this.vsbScrolling.Maximum = 0;
					}
					else
					{
						// A comment shorter than a screen has its last start line at 0.
						int maxLine = Math.Max(0, this._dispWords.Items.Count - this._noOfLines);
						if (this.vsbScrolling.Maximum != maxLine)
						{
							// With 50 lines and 18 on screen maxLine is 32. Type 1 sets Maximum 32
							// with LargeChange 1; otherwise Maximum becomes 49 with LargeChange
							// 18, so the highest value a user can reach, Maximum − LargeChange +
							// 1, is still 32.
							if (this._bone.SIF2.ScrollType == 1)
							{
								this.vsbScrolling.Maximum = maxLine;
								this.vsbScrolling.LargeChange = 1;
							}
							else
							{
								this.vsbScrolling.Maximum = maxLine + this._noOfLines - 1;
								this.vsbScrolling.LargeChange = this._noOfLines;
							}
						}
					}
					graphic.FillRectangle(this._BGBrush, 0, 0, this._avaliableWidth, this._avaliableHeight);
					if (this._BGImage != null)
					{
						// The source rectangle is offset by the panel's Left and Top, so the part
						// of _BGImage lying under the panel's position is drawn.
						graphic.DrawImage(this._BGImage, new Rectangle(0, 0, base.Width, base.Height), new Rectangle(base.Left, base.Top, base.Width, base.Height), GraphicsUnit.Pixel);
					}
					if (this._keySelected)
					{
						// A 4-pixel gold frame marks the pane selected through keySelected.
						graphic.FillRectangle(new SolidBrush(Color.Gold), 0, 0, this._avaliableWidth, 4);
						graphic.FillRectangle(new SolidBrush(Color.Gold), 0, 0, 4, this._avaliableHeight);
						graphic.FillRectangle(new SolidBrush(Color.Gold), 0, this._avaliableHeight - 4, this._avaliableWidth, 4);
						graphic.FillRectangle(new SolidBrush(Color.Gold), this._avaliableWidth - 4, 0, 4, this._avaliableHeight);
					}
					if (this._bblinkCollection == null)
					{
						this._bblinkCollection = new ArrayList();
					}
					// Links from the previous pass are dropped before any text is drawn.
					this._bblinkCollection.Clear();
					// The highlight is painted before the text, so the text stays readable on top
					// of it.
					this.drawActiveHighlight(graphic);
					screenLine = 0;
					// The document is read from its start on each redraw; BR elements are counted
					// to skip the lines above _activeLine.
					xmlTextReader = new XmlTextReader(new StringReader(this._XMLBuffer.ToString()));
					while (xmlTextReader.Read() && !isDone)
					{
						switch (xmlTextReader.NodeType)
						{
							case XmlNodeType.Element:
								{
									switch (xmlTextReader.Name)
									{
										case "Topic":
											{
												isTopic = true;
												break;
											}
										case "BR":
											{
												// Each BR ends a display line: x returns to the left
												// edge, and the screen row advances only inside the
												// visible window.
												posX = 0;
												if (lineIndex >= this._activeLine && lineIndex < this._activeLine + this._noOfLines)
												{
													screenLine++;
												}
												lineIndex++;
												break;
											}
										case "T":
											{
												isLink = true;
												for (int attrIndex = 0; attrIndex < xmlTextReader.AttributeCount; attrIndex++)
												{
													xmlTextReader.MoveToAttribute(attrIndex);
													linkText = xmlTextReader.GetAttribute(attrIndex);
													int firstColon = linkText.IndexOf(":");
													int secondColon = 0;
													int dash = 0;
													if (firstColon >= 0)
													{
														bcv = int.Parse(linkText.Substring(0, firstColon)) - 1;
														secondColon = linkText.IndexOf(":", firstColon + 1);
														dash = linkText.IndexOf("-", secondColon + 1);
														if (secondColon >= 0)
														{
															bcv = bcv << 8 & 0xFF00 | int.Parse(linkText.Substring(firstColon + 1, secondColon - firstColon - 1)) - 1;
															if (dash >= 0)
															{
																bcv = bcv << 8 & 0xFFFF00 | int.Parse(linkText.Substring(secondColon + 1, dash - secondColon - 1)) - 1;
															}
															else
															{
																bcv = bcv << 8 & 0xFFFF00 | int.Parse(linkText.Substring(secondColon + 1)) - 1;
															}
														}
														else
														{
															if (dash >= 0)
															{
																bcv = bcv << 8 & 0xFF00 | int.Parse(linkText.Substring(firstColon + 1, dash - firstColon - 1)) - 1;
															}
															else
															{
																bcv = bcv << 8 & 0xFF00 | int.Parse(linkText.Substring(firstColon + 1)) - 1;
															}
															bcv = bcv << 8 & 0xFFFF00;
														}
													}
													else
													{
														bcv = int.Parse(linkText) - 1 << 16 & 0xFF0000;
													}
												}
												break;
											}
										case "I":
											{
												// I, BLUE and RED appear as empty elements, so each
												// occurrence flips the state instead of opening a
												// span.
												isItalic = !isItalic;
												break;
											}
										case "BLUE":
											{
												isBlue = !isBlue;
												break;
											}
										case "RED":
											{
												isRed = !isRed;
												break;
											}
										case "span":
											{
												isSpan = true;
												break;
											}
									}
									break;
								}
							case XmlNodeType.EndElement:
								{
									switch (xmlTextReader.Name)
									{
										case "Topic":
											{
												isTopic = false;
												break;
											}
										case "C":
											{
												isCaption = false;
												break;
											}
										case "T":
											{
												isLink = false;
												break;
											}
										case "span":
											{
												isSpan = false;
												break;
											}
									}
									break;
								}
							case XmlNodeType.Text:
								{
									// One line beyond the window is drawn as well, so a partly
									// visible last row is not left blank.
									if (lineIndex >= this._activeLine && lineIndex < this._activeLine + this._noOfLines + 1)
									{
										stringBuilder.Remove(0, stringBuilder.Length);
										stringBuilder.Append(xmlTextReader.Value);
										this._STOREBrush = this._contentBrush;
										if (stringBuilder.Length > 0)
										{
											// span text uses the Greek font only when that font
											// exists; otherwise it falls through to the normal
											// styles below.
											if (isSpan && this._isExistGreekFont)
											{
												if (isBlue)
												{
													graphic.DrawString(stringBuilder.ToString(), this._GreekFont, this._BLUEBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else if (isRed)
												{
													graphic.DrawString(stringBuilder.ToString(), this._GreekFont, this._REDBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else
												{
													graphic.DrawString(stringBuilder.ToString(), this._GreekFont, this._contentBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												posX += (int)graphic.MeasureString(stringBuilder.ToString(), this._GreekFont).Width;
											}
											else
											{
												if (isTopic)
												{
													graphic.DrawString(stringBuilder.ToString(), this._boldFont, this._topicBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else if (isItalic && isLink)
												{
													graphic.DrawString(stringBuilder.ToString(), this._itFont, this._linkBrush, (float)posX, (float)(screenLine * this._fontHeight));
													// The clickable rectangle starts at the current x
													// and is one line high, in the same screen
													// coordinates that MouseUp passes to raiseLinkEvent.
													int linkWidth = (int)graphic.MeasureString(stringBuilder.ToString(), this._font).Width;
													LinkedArea linkedArea = new LinkedArea(bcv, linkText, posX, screenLine * this._fontHeight, linkWidth, this._fontHeight);
													this._bblinkCollection.Add(linkedArea);
												}
												else if (isBlue)
												{
													this._contentBrush = this._BLUEBrush;
													graphic.DrawString(stringBuilder.ToString(), this._font, this._contentBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else if (isRed)
												{
													this._contentBrush = this._REDBrush;
													graphic.DrawString(stringBuilder.ToString(), this._font, this._contentBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else if (isItalic)
												{
													graphic.DrawString(stringBuilder.ToString(), this._itFont, this._contentBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else if (isLink)
												{
													graphic.DrawString(stringBuilder.ToString(), this._font, this._linkBrush, (float)posX, (float)(screenLine * this._fontHeight));
													int linkWidth = (int)graphic.MeasureString(stringBuilder.ToString(), this._font).Width;
													LinkedArea linkedArea = new LinkedArea(bcv, linkText, posX, screenLine * this._fontHeight, linkWidth, this._fontHeight);
													this._bblinkCollection.Add(linkedArea);
												}
												else if (isCaption)
												{
													graphic.DrawString(stringBuilder.ToString(), this._font, this._capBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												else
												{
													graphic.DrawString(stringBuilder.ToString(), this._font, this._contentBrush, (float)posX, (float)(screenLine * this._fontHeight));
												}
												// x advances by the measured width, so the next text
												// node continues on the same row.
												posX += (int)graphic.MeasureString(stringBuilder.ToString(), this._font).Width;
											}
										}
										this._contentBrush = this._STOREBrush;
									}
									else if (lineIndex >= this._activeLine + this._noOfLines)
									{
										// The first text node below the window ends the read loop.
										isDone = true;
									}
									break;
								}
						}
					}
					// Setting Value raises ValueChanged only when it differs; the handler then
					// copies Value back to _activeLine and redraws.
					this.vsbScrolling.Value = this._activeLine;
				}
				catch (Exception exception)
				{
					if (exception.Message.Length > 0)
					{
						// Drawing errors are shown in a message box and the redraw is abandoned.
						MessageBox.Show("[E] CW CDB: " + exception.Message);
					}
				}
				finally
				{
					if (xmlTextReader != null)
					{
						xmlTextReader.Close();
					}
					if (graphic != null)
					{
						graphic.Dispose();
					}
					// A full collection runs after every redraw, including each mouse move during
					// a drag.
					GC.Collect();
				}
				base.Refresh();
			}
		}

		/// <summary>
		/// A single &lt;chp&gt; root lets a tag opened in one display line and closed in a later
		/// one still parse as one document; with no lines the buffer stays empty.
		/// </summary>
		private void createXML()
		{
			if (this._XMLBuffer == null)
			{
				this._XMLBuffer = new StringBuilder();
			}
			this._XMLBuffer.Remove(0, this._XMLBuffer.Length);
			if (this._dispWords != null && this._dispWords.Items.Count > 0)
			{
				this._XMLBuffer.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
				this._XMLBuffer.Append("<chp>");
				for (int i = 0; i < this._dispWords.Items.Count; i++)
				{
					this._XMLBuffer.Append((string)this._dispWords.Items[i]);
				}
				this._XMLBuffer.Append("</chp>");
			}
		}

		/// <summary>
		/// Records where a drag starts. With "10,25,40," and x=20 the loop passes piece 0 (end 10),
		/// sets _downCPixel 10 and stops at 25, so _downC is 1, the piece under the cursor.
		/// </summary>
		private void CommentWindow_MouseDown(object sender, MouseEventArgs e)
		{
			if (this._wordSpace != null && this._wordSpace.Items.Count > 0)
			{
				if (this._dispWords != null)
				{
					if (this._fontHeight > 0 && 
					    e.X < this._avaliableWidth && 
					    e.Y < this._avaliableHeight)
					{
						this._downX = e.X;
						// Integer division gives the row: y 40 with 16-pixel lines is row 2, plus
						// _activeLine.
						this._downL = (int)Math.Floor((double)(e.Y / this._fontHeight)) + this._activeLine;
						if (this._downL < 0)
						{
							this._downL = 0;
						}
						else if (this._downL >= this._wordSpace.Items.Count)
						{
							this._downL = this._wordSpace.Items.Count - 1;
						}
						int mouseX = e.X;
						int pixel = 0;
						int charIndex = 0;
						string positions = this._wordSpace.Items[this._downL].ToString();
						int commaIndex = 0;
						int prevComma = -1;
						pixel = -1;
						while (true)
						{
							commaIndex = positions.IndexOf(",", prevComma + 1);
							if (commaIndex < 0)
							{
								pixel = -1;
								break;
							}
							pixel = int.Parse(positions.Substring(prevComma + 1, commaIndex - prevComma - 1));
							if (pixel > mouseX)
							{
								break;
							}
							this._downCPixel = pixel;
							charIndex++;
							prevComma = commaIndex;
						}
						// A press to the right of the line's last piece leaves no selection.
						if (pixel < 0)
						{
							this._downL = -1;
							this._downC = -1;
						}
						else
						{
							this._downC = charIndex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Extends the selection while the button is down, but only after MouseDown has set both
		/// anchors.
		/// </summary>
		private void CommentWindow_MouseMove(object sender, MouseEventArgs e)
		{
			if (this._comment != null)
			{
				if (this._fontHeight > 0 && 
				    e.X < this._avaliableWidth && 
				    e.Y < this._avaliableHeight && 
				    this._downC >= 0 && 
				    this._downL >= 0)
				{
					this._upX = e.X;
					this._upL = (int)Math.Floor((double)(e.Y / this._fontHeight)) + this._activeLine;
					if (this._upL < 0)
					{
						this._upL = 0;
					}
					else if (this._upL >= this._wordSpace.Items.Count)
					{
						this._upL = this._wordSpace.Items.Count - 1;
					}
					int pixel = 0;
					int charIndex = 0;
					string positions = this._wordSpace.Items[this._upL].ToString();
					int mouseX = e.X;
					int commaIndex = 0;
					int prevComma = -1;
					pixel = 0;
					this._upCPixel = -1;
					// Finds the end of the piece under the cursor: with "10,25,40," and x=20 it
					// stops at 25 with _upC 2; past the line's end it gives _upCPixel 40 and _upC
					// 3.
					while (true)
					{
						commaIndex = positions.IndexOf(",", prevComma + 1);
						if (commaIndex < 0)
						{
							break;
						}
						if (pixel > mouseX)
						{
							this._upCPixel = pixel;
							break;
						}
						pixel = int.Parse(positions.Substring(prevComma + 1, commaIndex - prevComma - 1));
						charIndex++;
						prevComma = commaIndex;
					}
					if (this._upCPixel < 0)
					{
						this._upCPixel = pixel;
					}
					this._upC = charIndex;
					// The highlight is redrawn on every move.
					this.createDisplayBuffer();
				}
			}
		}

		private void CommentWindow_MouseUp(object sender, MouseEventArgs e)
		{
			if (this._comment != null)
			{
				if (this._fontHeight > 0 && 
				    e.X < this._avaliableWidth && 
				    e.Y < this._avaliableHeight && 
				    this._downC >= 0 && 
				    this._downL >= 0 && 
				    this._upC >= 0 && 
				    this._upL >= 0)
				{
					// A completed selection opens the context menu at the release point.
					this.popupMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (this._fontHeight > 0 && 
				         e.X < this._avaliableWidth)
				{
					// A click first tries the links; BibleBackEvent is raised only when no link
					// was hit and IsCommentLink is false.
					if (!this.raiseLinkEvent(e.X, e.Y) && !this._bone.IsCommentLink && 
					    this.BibleBackEvent != null)
					{
						this.BibleBackEvent();
					}
				}
			}
			// All anchors are cleared after every release, and the redraw removes the highlight.
			this._downL = -1;
			this._downC = -1;
			this._downCPixel = -1;
			this._downX = -1;
			this._upL = -1;
			this._upC = -1;
			this._upCPixel = -1;
			this._upX = -1;
			this.createDisplayBuffer();
		}

		private void CommentWindow_Paint(object sender, PaintEventArgs e)
		{
			// Layout is deferred to the first paint, when the panel has its real size.
			if (!this._isFirstDrawing)
			{
				this._isFirstDrawing = true;
				this.init(true);
			}
			if (this._doubleBuffer != null && 
			    this._dispWords != null && 
			    this._dispWords.Items.Count > 0)
			{
				e.Graphics.DrawImage(this._doubleBuffer, 0, 0);
			}
			else
			{
				// Yellow fill until there is laid-out text to show.
				e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 0, 0, base.Width, base.Height);
			}
		}

		private void CommentWindow_Resize(object sender, EventArgs e)
		{
			// A real size change moves the scroll bar to the right edge and recomputes the text
			// area; any other Resize only redraws.
			if (this._prevHeight != base.Height || this._prevWidth != base.Width)
			{
				this._prevWidth = base.Width;
				this._prevHeight = base.Height;
				this.vsbScrolling.Height = base.Height;
				this.vsbScrolling.Location = new Point(base.Width - this.vsbScrolling.Width, 0);
				this.updateAvaliableSize(false);
			}
			else
			{
				this.updateUI(false);
			}
		}

		private void drawActiveHighlight(Graphics g)
		{
			int screenLine = 0;
			int startLine = this._downL;
			int startPixel = this._downCPixel;
			int endLine = this._upL;
			int endPixel = this._upCPixel;
			if (startLine > endLine || 
			    startLine == endLine && 
			    startPixel > endPixel)
			{
				int temp = startLine;
				startLine = endLine;
				endLine = temp;
				temp = startPixel;
				startPixel = endPixel;
				endPixel = temp;
			}
			for (int i = this._activeLine; i < this._activeLine + this._noOfLines; i++)
			{
				if (startLine >= 0 && 
				    endLine >= 0)
				{
					if (i == startLine && 
					    i == endLine)
					{
						g.FillRectangle(this._activeHLBrush, startPixel, screenLine * this._fontHeight, endPixel - startPixel, this._fontHeight);
					}
					else if (i == startLine && 
					         i < endLine)
					{
						g.FillRectangle(this._activeHLBrush, startPixel, screenLine * this._fontHeight, this.getLastPixel(this._wordSpace.Items[i].ToString()) - startPixel, this._fontHeight);
					}
					else if (i > startLine && 
					         i == endLine)
					{
						g.FillRectangle(this._activeHLBrush, 0, screenLine * this._fontHeight, endPixel, this._fontHeight);
					}
					else if (i > startLine && 
					         i < endLine)
					{
						g.FillRectangle(this._activeHLBrush, 0, screenLine * this._fontHeight, this.getLastPixel(this._wordSpace.Items[i].ToString()), this._fontHeight);
					}
					screenLine++;
				}
			}
		}

		/// <summary>
		/// Splits text into runs of ASCII letters, which may start with "&amp;" and end with ";",
		/// and single other characters: "&lt;BR/&gt;" gives "&lt;", "BR", "/", "&gt;", and
		/// "&amp;amp;x" gives "&amp;amp;" and "x". Digits and non-ASCII characters each become one
		/// piece.
		/// </summary>
		private string[] divideString(string inString)
		{
			StringBuilder stringBuilder = new StringBuilder();
			ArrayList parts = new ArrayList();
			char[] chars = inString.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				if (stringBuilder.Length > 0 && 
				    chars[i] != '&' && 
				    chars[i] != ';' && 
				    (chars[i] < 'A' || 
				    chars[i] > 'Z' && 
				    chars[i] < 'a' || 
				    chars[i] > 'z'))
				{
					parts.Add(stringBuilder.ToString());
					stringBuilder.Remove(0, stringBuilder.Length);
				}
				stringBuilder.Append(chars[i]);
				if (chars[i] != '&' && 
				    (chars[i] < 'A' || 
				    chars[i] > 'Z' && 
				    chars[i] < 'a' || 
				    chars[i] > 'z'))
				{
					parts.Add(stringBuilder.ToString());
					stringBuilder.Remove(0, stringBuilder.Length);
				}
			}
			if (stringBuilder.Length > 0)
			{
				parts.Add(stringBuilder.ToString());
			}
			string[] result = new string[parts.Count];
			for (int j = 0; j < result.Length; j++)
			{
				result[j] = (string)parts[j];
			}
			return result;
		}

		/// <summary>
		/// Adds or removes the dictionary item; errors from adding or removing it are ignored.
		/// </summary>
		public void enableDict(bool isEnable)
		{
			this._isDictSearch = isEnable;
			try
			{
				if (this._isDictSearch)
				{
					this.popupMenu.MenuItems.Add(this.mnuDictSearch);
				}
				else
				{
					this.popupMenu.MenuItems.Remove(this.mnuDictSearch);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sums table widths, e.g. "ab一" is the width of a plus the width of b plus _utf8Width.
		/// </summary>
		private int getStringWidth(string inString)
		{
			int width = 0;
			char[] charArray = inString.ToCharArray();
			for (int i = 0; i < charArray.Length; i++)
			{
				if (charArray[i] >= this._asciiWidth.Length)
				{
					width += this._utf8Width;
				}
				else
				{
					width += this._asciiWidth[charArray[i]];
				}
			}
			return width;
		}

		/// <summary>
		/// Does nothing without a comment; otherwise it rebinds the data handler, clears both
		/// selection anchors, applies the scroll-bar setting and measures the font.
		/// </summary>
		private void init(bool isUpdateSize)
		{
			if (this._comment != null)
			{
				if (this._dataLoadedHandler != null)
				{
					this._comment.DataLoadedEvent -= this._dataLoadedHandler;
				}
				this._dataLoadedHandler = new Comment.DataLoadedDelegate(this.comment_DataLoadedEvent);
				this._comment.DataLoadedEvent += this._dataLoadedHandler;
				this._comment.LANG = this._bone.SIF2.Language;
				this._downL = -1;
				this._downC = -1;
				this._upL = -1;
				this._upC = -1;
				this.vsbScrolling.Visible = this._bone.SIF2.IsScrollBar;
				this.changeFont(isUpdateSize);
			}
		}

		private void InitializeComponent()
		{
			this.vsbScrolling = new VScrollBar();
			this.popupMenu = new ContextMenu();
			this.mnuCopy = new MenuItem();
			this.mnuDictSearch = new MenuItem();
			this.mnuCommentVersion = new MenuItem();
			this.vsbScrolling.Location = new Point(224, 0);
			this.vsbScrolling.Minimum = 0;
			this.vsbScrolling.Maximum = 0;
			this.vsbScrolling.Size = new Size(18, 268);
			this.vsbScrolling.ValueChanged += new EventHandler(this.vsbScrolling_ValueChanged);
			this.popupMenu.MenuItems.Add(this.mnuCopy);
			this.popupMenu.Popup += new EventHandler(this.popupMenu_Popup);
			this.mnuCopy.Text = "Copy";
			this.mnuCopy.Click += new EventHandler(this.mnuCopy_Click);
			this.mnuDictSearch.Text = "Dict Search";
			this.mnuDictSearch.Click += new EventHandler(this.mnuDictSearch_Click);
			this.mnuCommentVersion.Text = "Comment Version";
			this.ContextMenu = this.popupMenu;
			base.Controls.Add(this.vsbScrolling);
			this.Text = "CommentWindow";
			base.Resize += new EventHandler(this.CommentWindow_Resize);
			base.Paint += new PaintEventHandler(this.CommentWindow_Paint);
			base.MouseDown += new MouseEventHandler(this.CommentWindow_MouseDown);
			base.MouseMove += new MouseEventHandler(this.CommentWindow_MouseMove);
			base.MouseUp += new MouseEventHandler(this.CommentWindow_MouseUp);
		}

		/// <summary>
		/// Left and Right do nothing. In page mode Up moves back a screen less one line, e.g. 18
		/// rows at Value 30 give 13, and Value 10 gives 0; in line mode it moves one line.
		/// </summary>
		public void keyPressEvent(Keys key)
		{
			switch (key)
			{
				case Keys.Left:
					{
						break;
					}
				case Keys.Up:
					{
						if (this.vsbScrolling.Value <= 0)
						{
							break;
						}
						if (this._bone.SIF2.ScrollType != 1)
						{
							if (this.vsbScrolling.Value >= this._noOfLines - 1)
							{
								this.vsbScrolling.Value = this.vsbScrolling.Value - (this._noOfLines - 1);
							}
							else
							{
								this.vsbScrolling.Value = 0;
							}
						}
						else
						{
							this.vsbScrolling.Value = this.vsbScrolling.Value - 1;
						}
						break;
					}
				case Keys.Right:
					{
						break;
					}
				case Keys.Down:
					{
						if (this.vsbScrolling.Value >= this.vsbScrolling.Maximum)
						{
							break;
						}
						if (this._bone.SIF2.ScrollType != 1)
						{
							// Page down moves one line less than a full screen, so the last line
							// of the old page stays in view. Near the end it stops at the last
							// start line, Maximum less a screen plus one.
							if (this.vsbScrolling.Value <= this.vsbScrolling.Maximum - this._noOfLines + 1)
							{
								this.vsbScrolling.Value = Math.Min(this.vsbScrolling.Value + (this._noOfLines - 1), this.vsbScrolling.Maximum - this._noOfLines + 1);
							}
							else
							{
								this.vsbScrolling.Value = this.vsbScrolling.Maximum - this._noOfLines + 1;
							}
						}
						else
						{
							// Line mode steps one line; the check above stops it at Maximum.
							this.vsbScrolling.Value = this.vsbScrolling.Value + 1;
						}
						break;
					}
				default:
					{
						return;
					}
			}
		}

		public void keySelected(bool isSelected)
		{
			this._keySelected = isSelected;
			// Redraws at once so the gold frame appears or disappears.
			this.createDisplayBuffer();
		}

		public void loadComment(int book, int chapter, int verse, bool forceLoad, string commentType)
		{
			// Book numbers outside 1..BIBLE_NUMBER are ignored, as is a repeat of the last
			// reference unless forceLoad is set.
			if (book > 0 && 
			    book <= Bible.BIBLE_NUMBER && 
			    (book != this._prevB || 
			    chapter != this._prevC || 
			    verse != this._prevV || 
			    forceLoad))
			{
				// The start and end references are the same, and the text arrives later through
				// DataLoadedEvent.
				this._comment.load(book, chapter, verse, book, chapter, verse, commentType);
				this._prevB = book;
				this._prevC = chapter;
				this._prevV = verse;
			}
		}

		/// <summary>
		/// Checks only the submenu item whose text matches the clicked one and raises
		/// SelectCommentEvent with that version name.
		/// </summary>
		private void mi_Click(object sender, EventArgs e)
		{
			IEnumerator enumerator = this.mnuCommentVersion.MenuItems.GetEnumerator();
			MenuItem clicked = null;
			MenuItem menuItem = null;
			clicked = (MenuItem)sender;
			int selectedIndex = 0;
			int index = -1;
			while (enumerator.MoveNext())
			{
				index++;
				menuItem = (MenuItem)enumerator.Current;
				if (menuItem.Text != clicked.Text)
				{
					menuItem.Checked = false;
				}
				else
				{
					selectedIndex = index;
					menuItem.Checked = true;
				}
			}
			// The menu index is valid for _commentVersion because both were filled in the same
			// order; with no match the first name is used.
			string selectedVersion = (string)this._commentVersion[selectedIndex];
			if (this.SelectCommentEvent != null)
			{
				this.SelectCommentEvent(selectedVersion);
			}
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
			this.copyText();
		}

		private void mnuDictSearch_Click(object sender, EventArgs e)
		{
			this.copyText();
			if (pelvovio.lib.Clipboard.IsDataAvailable && 
			    this.DictSearchEvent != null)
			{
				this.DictSearchEvent(pelvovio.lib.Clipboard.GetData());
			}
		}

		/// <summary>
		/// Left empty so that no background is erased before Paint; Paint covers the whole panel
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		private void popupMenu_Popup(object sender, EventArgs e)
		{
			try
			{
				// Removing and re-adding the item keeps the dictionary entry last in the menu, and
				// shows it only while enabled.
				this.popupMenu.MenuItems.Remove(this.mnuDictSearch);
			}
			catch
			{
			}
			if (this._isDictSearch)
			{
				this.popupMenu.MenuItems.Add(this.mnuDictSearch);
			}
		}

		/// <summary>
		/// Hit-tests the recorded link rectangles with inclusive edges; the first match in list
		/// order raises BibleEvent and returns true. 0x2A020F decodes to 42, 2 and 15, so the event
		/// receives zero-based values.
		/// </summary>
		private bool raiseLinkEvent(int x, int y)
		{
			if (this._bblinkCollection == null || 
			    this._bblinkCollection.Count <= 0)
			{
				return false;
			}
			else
			{
				for (int i = 0; i < this._bblinkCollection.Count; i++)
				{
					LinkedArea item = (LinkedArea)this._bblinkCollection[i];
					if (item.Left <= x && 
					    x <= item.Left + item.Width && 
					    item.Top <= y && 
					    y <= item.Top + item.Height && 
					    this.BibleEvent != null)
					{
						int book = item.BCV >> 16 & 0xFF;
						int chapter = item.BCV >> 8 & 0xFF;
						int verse = item.BCV & 0xFF;
						this.BibleEvent(book, chapter, verse);
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the comment-version submenu from the databases of type 1, checking the one that
		/// matches the CommentValue setting. A null list leaves everything as it was.
		/// </summary>
		public void retrieveAvaliableComment(ArrayList registeredDB)
		{
			if (registeredDB != null)
			{
				this._commentVersion.Clear();
				foreach (pelvovio.db.DBItem rdb in registeredDB)
				{
					if (rdb.Type != 1)
					{
						continue;
					}
					this._commentVersion.Add(rdb.DBName);
				}
				if (this._commentVersion != null && this._commentVersion.Count > 0)
				{
					string commentValue = this._bone.SIF2.CommentValue;
					try
					{
						// Errors from adding a submenu that is already in the menu are ignored.
						this.popupMenu.MenuItems.Add(this.mnuCommentVersion);
					}
					catch
					{
					}
					this.mnuCommentVersion.MenuItems.Clear();
					for (int i = 0; 
					    i < this._commentVersion.Count; 
					    i++)
					{
						MenuItem menuItem = new MenuItem();
						menuItem.Click += new EventHandler(this.mi_Click);
						menuItem.Text = this._commentVersion[i].ToString();
						this.mnuCommentVersion.MenuItems.Add(menuItem);
						if (this._commentVersion[i].ToString() == commentValue)
						{
							this.mnuCommentVersion.MenuItems[this.mnuCommentVersion.MenuItems.Count - 1].Checked = true;
						}
					}
				}
			}
		}

		public void setUILanguage()
		{
			pelvovio.lib.SettingInfo sif2 = this._bone.SIF2;
			// Menu captions come from the shared UI text tables in UICommon.
			this.mnuCopy.Text = UICommon.CW_TEXT[1];
			this.mnuCommentVersion.Text = UICommon.CW_TEXT[2];
			this.mnuDictSearch.Text = UICommon.BW_TEXT[7];
		}

		private void updateAvaliableSize(bool isReset)
		{
			// A panel no wider than the scroll bar, or with no height, keeps its previous layout.
			if (base.Width > this.vsbScrolling.Width && 
			    base.Height > 0)
			{
				if (this._bone.SIF2.IsScrollBar)
				{
					// E.g. a width of 242 with an 18-pixel bar leaves 224 for text.
					this._avaliableWidth = base.Width - this.vsbScrolling.Width;
				}
				else
				{
					this._avaliableWidth = base.Width;
				}
				this._avaliableHeight = base.Height;
				if (this._avaliableHeight <= 0)
				{
					this._avaliableHeight = 1;
				}
				// A fresh buffer matching the new size, filled blue until the next redraw covers
				// it.
				this._doubleBuffer = new Bitmap(this._avaliableWidth, this._avaliableHeight);
				Graphics graphic = null;
				try
				{
					graphic = Graphics.FromImage(this._doubleBuffer);
					graphic.FillRectangle(new SolidBrush(Color.Blue), 0, 0, base.Width, base.Height);
				}
				catch
				{
				}
				if (graphic != null)
				{
					graphic.Dispose();
				}
				this.updateUI(isReset);
			}
		}

		private void updateUI(bool isClearBuffer)
		{
			// A pane that was never shown has no size yet (a commentary loaded while pane 1 shows
			// a Bible); its first Resize lays the text out.
			if (this._contents != null && this._avaliableWidth > 0)
			{
				if (this._wordSpace == null)
				{
					this._wordSpace = new ListBox();
				}
				if (this._dispWords == null)
				{
					this._dispWords = new ListBox();
				}
				if (this._asciiWidth == null)
				{
					this.changeFont(true);
				}
				// The text is wrapped again only on request or when the width changed; a height
				// change alone just redraws with a new line count.
				if (isClearBuffer || this._avaliableWidth != this._prevAvaliableWidth)
				{
					this._wordSpace.Items.Clear();
					this._dispWords.Items.Clear();
					this._activeLine = 0;
					this.processTextByWord();
					this.createXML();
					this._prevAvaliableWidth = this._avaliableWidth;
					this._doubleBuffer = new Bitmap(this._avaliableWidth, this._avaliableHeight);
				}
				this.createDisplayBuffer();
			}
		}

		/// <summary>
		/// Wraps character by character: widths accumulate until they reach maxWidth, then the line
		/// is closed with &lt;BR/&gt; and the character starts the next line. Tags pass through
		/// unmeasured, and an existing &lt;BR/&gt; tag closes the line as it stands.
		/// </summary>
		private void processText()
		{
			if (this._contents != null)
			{
				StringBuilder positions = new StringBuilder();
				StringBuilder line = new StringBuilder();
				short charWidth = 0;
				short lineWidth = 0;
				string lineBreak = "<BR/>";
				char[] charArray;
				bool inTag = false;
				StringBuilder tag = new StringBuilder();
				int j = 0;
				int maxWidth = this._avaliableWidth;
				if (this._bone.SIF2.IsScreenAdjust)
				{
					// processText keeps a 12-pixel margin when screen adjust is on. processTextByWord,
					// which updateUI calls, does not.
					maxWidth = maxWidth - UICommon.SCREEN_ADJUST_WIDTH;
				}
				this._activeLine = -1;
				for (int i = 0; i < this._contents.Count; i++)
				{
					charArray = ((CommentItem)this._contents[i]).Content.ToCharArray();
					positions.Remove(0, positions.Length);
					line.Remove(0, line.Length);
					charWidth = 0;
					lineWidth = 0;
					j = 0;
					while (j < charArray.Length)
					{
						if (charArray[j] == '<')
						{
							line.Append(charArray[j]);
							inTag = true;
							tag.Append(charArray[j]);
						}
						else if (charArray[j] == '>')
						{
							line.Append(charArray[j]);
							inTag = false;
							if (tag.ToString().Equals("<BR/"))
							{
								this._dispWords.Items.Add(line.ToString());
								line.Remove(0, line.Length);
								this._wordSpace.Items.Add(positions.ToString());
								positions.Remove(0, positions.Length);
								lineWidth = 0;
							}
							tag.Remove(0, tag.Length);
						}
						else if (!inTag)
						{
							// Codes of 128 and above all use the wide width here.
							if (charArray[j] >= 128)
							{
								charWidth = this._utf8Width;
							}
							else
							{
								charWidth = this._asciiWidth[charArray[j]];
							}
							lineWidth += charWidth;
							if (lineWidth >= maxWidth)
							{
								this._dispWords.Items.Add(string.Concat(line.ToString(), lineBreak));
								line.Remove(0, line.Length);
								lineWidth -= charWidth;
								this._wordSpace.Items.Add(positions.ToString());
								positions.Remove(0, positions.Length);
								lineWidth = charWidth;
							}
							line.Append(charArray[j]);
							// The stored value is the right edge of this character on its line.
							positions.Append(string.Format("{0},", lineWidth));
						}
						else
						{
							line.Append(charArray[j]);
							tag.Append(charArray[j]);
						}
						j++;
					}
					if (line.Length > 0)
					{
						this._dispWords.Items.Add(string.Concat(line.ToString(), lineBreak));
						this._wordSpace.Items.Add(positions.ToString());
						line.Remove(0, line.Length);
						lineWidth = 0;
					}
				}
				if (this._dispWords.Items.Count > 0 && this._activeLine < 0)
				{
					this._activeLine = 0;
				}
			}
		}

		/// <summary>
		/// Wraps each content item by whole pieces from divideString into _dispWords, recording
		/// each piece's right edge in _wordSpace. An item always starts a new line.
		/// </summary>
		private void processTextByWord()
		{
			if (this._contents != null)
			{
				StringBuilder positions = new StringBuilder();
				StringBuilder line = new StringBuilder();
				int wordWidth = 0;
				int maxWidth = this._avaliableWidth;
				string lineBreak = "<BR/>";
				bool inTag = false;
				StringBuilder tag = new StringBuilder();
				this._activeLine = -1;
				for (int i = 0; 
				    i < this._contents.Count; 
				    i++)
				{
					string content = ((CommentItem)this._contents[i]).Content.ToString();
					// Each asterisk starts a new line and toggles blue: "a*b" becomes
					// "a<BR/><BLUE/>*b". A leading asterisk loses the added 13-character prefix
					// again, so it gets neither the break nor the toggle.
					content = content.Replace("*", "<BR/><BLUE/>*");
					if (content.StartsWith("<BR/><BLUE/>*"))
					{
						content = "*" + content.Substring(13);
					}
					// Words, single punctuation characters and the characters of tags each become
					// separate pieces. That lets a tag be rebuilt piece by piece and a line wrap
					// only between words. The item keeps its own text, so a later reflow adds the
					// line breaks once again, not on top of these.
					string[] words = this.divideString(content);
					positions.Remove(0, positions.Length);
					line.Remove(0, line.Length);
					wordWidth = 0;
					int lineWidth = 0;
					for (int j = 0; j < words.Length; j++)
					{
						if (words[j] == "<")
						{
							line.Append(words[j]);
							inTag = true;
							tag.Append(words[j]);
						}
						else if (words[j] == ">")
						{
							line.Append(words[j]);
							inTag = false;
							if (tag.ToString().Equals("<BR/"))
							{
								this._dispWords.Items.Add(line.ToString());
								line.Remove(0, line.Length);
								this._wordSpace.Items.Add(positions.ToString());
								positions.Remove(0, positions.Length);
								lineWidth = 0;
							}
							tag.Remove(0, tag.Length);
						}
						else if (!inTag)
						{
							wordWidth = this.getStringWidth(words[j]);
							lineWidth = lineWidth + wordWidth;
							// A piece that reaches the width closes the line and starts the next
							// one; a piece wider than the whole line is still placed alone and not
							// split.
							if (lineWidth >= maxWidth)
							{
								this._dispWords.Items.Add(string.Concat(line.ToString(), lineBreak));
								line.Remove(0, line.Length);
								lineWidth = lineWidth - wordWidth;
								this._wordSpace.Items.Add(positions.ToString());
								positions.Remove(0, positions.Length);
								lineWidth = wordWidth;
							}
							line.Append(words[j]);
							positions.Append(string.Format("{0},", lineWidth));
						}
						else
						{
							line.Append(words[j]);
							tag.Append(words[j]);
						}
					}
					if (line.Length > 0)
					{
						this._dispWords.Items.Add(string.Concat(line.ToString(), lineBreak));
						this._wordSpace.Items.Add(positions.ToString());
						line.Remove(0, line.Length);
						lineWidth = 0;
					}
				}
				if (this._dispWords.Items.Count > 0 && this._activeLine < 0)
				{
					this._activeLine = 0;
				}
			}
		}

		/// <summary>
		/// Picks the fonts and brushes from the saved settings, or the built-in Tahoma 11 scheme
		/// when isDefault is set; isLoading also measures the font again and lays the text out.
		/// </summary>
		public void updateUISetting(bool isDefault, bool isLoading)
		{
			if (this._bone != null)
			{
				pelvovio.lib.SettingInfo sif2 = this._bone.SIF2;
				this._isExistGreekFont = sif2.isExistGreekFont;
				if (!isDefault)
				{
					this._fontSize = sif2.FontSize2;
					this._font = sif2.Font2;
					this._ulFont = new System.Drawing.Font(this._font.Name, this._font.Size, FontStyle.Underline);
					this._itFont = new System.Drawing.Font(this._font.Name, this._font.Size, FontStyle.Italic);
					if (sif2.isExistGreekFont)
					{
						this._GreekFont = new System.Drawing.Font(sif2.fontGreekName, this._font.Size, FontStyle.Regular);
					}
					this._contentBrush = sif2.ContentBrush2;
					this._topicBrush = sif2.TopicBrush2;
					this._linkBrush = sif2.LinkBrush2;
					this._ulBrush = sif2.LinkBrush2;
					this._BGBrush = sif2.BGBrush2;
					this._BGImage = sif2.BGImage;
					this._capBrush = sif2.ContentBrush2;
					this._activeHLBrush = sif2.ActiveHLBrush2;
					this._BLUEBrush = new SolidBrush(Color.Blue);
					this._REDBrush = new SolidBrush(Color.Red);
				}
				else
				{
					this._fontSize = 11;
					this._font = new System.Drawing.Font("Tahoma", (float)this._fontSize, FontStyle.Regular);
					this._ulFont = new System.Drawing.Font(this._font.Name, this._font.Size, FontStyle.Underline);
					this._itFont = new System.Drawing.Font(this._font.Name, this._font.Size, FontStyle.Italic);
					if (sif2.isExistGreekFont)
					{
						this._GreekFont = new System.Drawing.Font(sif2.fontGreekName, this._font.Size, FontStyle.Regular);
					}
					this._contentBrush = new SolidBrush(Color.Blue);
					this._topicBrush = new SolidBrush(Color.Black);
					this._linkBrush = new SolidBrush(Color.Red);
					this._ulBrush = new SolidBrush(Color.Green);
					this._BGBrush = new SolidBrush(Color.Yellow);
					this._BGImage = null;
					this._capBrush = new SolidBrush(Color.Black);
					this._activeHLBrush = new SolidBrush(Color.Violet);
					this._BLUEBrush = new SolidBrush(Color.Blue);
					this._REDBrush = new SolidBrush(Color.Red);
				}
				// The bold topic font is rebuilt on each call from the chosen font name and
				// _fontSize.
				this._boldFont = new System.Drawing.Font(this._font.Name, (float)this._fontSize, FontStyle.Bold);
				if (isLoading)
				{
					this.changeFont(true);
					this.updateUI(true);
				}
			}
		}

		private void vsbScrolling_ValueChanged(object sender, EventArgs e)
		{
			// Any non-negative value becomes the first drawn line, and the pane is redrawn.
			if (this.vsbScrolling.Value >= 0)
			{
				this._activeLine = (short)this.vsbScrolling.Value;
				this.createDisplayBuffer();
			}
		}
	}
}

/*
 * Reads a binary commentary data file and turns the entries that cover a requested book, chapter
 * and verse into a list of CommentItem objects, which are handed to listeners through
 * DataLoadedEvent. The constructor opens the file and parses its header once through initDB2. That
 * parse records the optional name, version, demo flag and type, and, unless only the header is
 * wanted, the three area offsets and the per-book index. load then uses that index to walk the
 * 7-byte range records of one book, seeks into the content area for each match, decrypts and UTF-8
 * decodes the text and filters it by a type code. The open BinaryReader, the offsets and the
 * shared _contents list are instance state used by every read, so the header must be parsed before
 * load or getDBName run, and most failures end in a message box or an empty result instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace pelvovio.db
{
    /// <summary>
    /// Holds one open reader per instance; openFile and closeFile replace or release it, and every
    /// read seeks explicitly before reading, so no stream position is assumed between calls.
    /// </summary>
    public class Comment
    {
        #region Variable declaration
        /// <summary>
        /// Custom accessors add to and remove from the private _dataLoaded delegate, which load
        /// invokes with the filled list after each successful pass.
        /// </summary>
        public event DataLoadedDelegate DataLoadedEvent
        {
            add
            {
                _dataLoaded += value;
            }
            remove
            {
                _dataLoaded -= value;
            }
        }

        private DataLoadedDelegate _dataLoaded;
        private String _name;
        private String _prefix;
        private byte _version;
        private Boolean _isDemo;
        private byte _type;
        private String _path;
        /// <summary>
        /// Start and end book, chapter and verse of the current request; load fills them, getDBName
        /// overwrites them with 67:1:1, and only _sb, _sc, _sv and the _sb == _eb test drive record
        /// matching.
        /// </summary>
        private int _sb, _sc, _sv, _eb, _ec, _ev;
        private Char _isRtoL;
        private Int16 _lang;
        /// <summary>
        /// Filled in initDB2 only when the version byte is above zero, one char per byte from 35
        /// raw bytes; otherwise it stays null.
        /// </summary>
        private Char[] _matchingSyek;
        private Boolean _commentExist;
        /// <summary>
        /// Result list reused across calls: load and getDBName clear it rather than replace it, so
        /// a listener holding the list passed by DataLoadedEvent sees it change on the next read.
        /// </summary>
        private System.Collections.ArrayList _contents;
        /// <summary>
        /// Per-book record offsets relative to _headerOffset, stored as decimal strings and parsed
        /// back with long.Parse; entry n-1 is the first record of book n and entry n is its end.
        /// </summary>
        private System.Collections.ArrayList _booksIdx;
        private Boolean _checkOnly;
        private FileStream _df;
        private BinaryReader _dr;
        /// <summary>
        /// _bookOffset and _bcvOffset bound the book index area; _headerOffset is where the index
        /// loop stopped and is added to every index entry to get an absolute record position.
        /// </summary>
        private int _bookOffset, _bcvOffset, _headerOffset;
        /// <summary>
        /// Base added to each record's 3-byte text offset; it also serves as the end of the last
        /// book's records.
        /// </summary>
        private int _contentOffset;

        public enum ENCODING { UTF8, ASCII };
        private UTF8Encoding _utf8;
        private ASCIIEncoding _ascii;
        /// <summary>
        /// Lookup used by DealGreek, indexed by a single byte value; codes past its end are treated
        /// as 63.
        /// </summary>
        private int[] table = new int[] {63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 96, 32, 33, 8704, 35, 8707, 37, 38, 8717, 40, 41, 8727, 43, 833, 8722, 832, 785, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 779, 60, 61, 62, 63, 8773, 913, 914, 935, 916, 917, 934, 915, 919, 921, 977, 922, 923, 924, 925, 927, 928, 920, 929, 931, 932, 933, 962, 937, 926, 936, 90, 782, 8756, 93, 8869, 95, 63, 945, 946, 967, 948, 949, 966, 947, 951, 953, 962, 954, 955, 956, 957, 959, 960, 952, 961, 963, 964, 965, 835, 969, 958, 968, 950, 123, 837, 125, 701, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 978, 8242, 8804, 8260, 8734, 402, 9827, 9830, 9829, 9824, 8596, 8592, 8593, 8594, 8595, 63, 177, 8243, 8805, 215, 8733, 8706, 8729, 247, 8800, 8801, 8776, 8230, 63, 63, 8629, 8501, 8465, 8476, 8472, 8855, 8853, 8709, 8745, 8746, 8835, 8839, 8836, 8834, 8838, 8712, 8713, 8736, 8711, 174, 169, 8482, 8719, 8730, 8901, 172, 8743, 8744, 8660, 8656, 8657, 8658, 8659, 9674, 9001, 174, 169, 8482, 8721, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 9002, 8747, 8992, 63, 8993, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63};
        /// <summary>
        /// Characters for which IsConvertChar returns false.
        /// </summary>
        private char[] NotConvertChar = new char[] { '一' };

        public static int MIN_VERSION = 1;
        public static int MAX_VERSION = 1;
        #endregion
        /// <summary>
        /// Opens the file at fullPath and parses its header straight away; with checkHeaderOnly
        /// true, initDB2 stops after the type byte, so only the header properties are filled.
        /// </summary>
        public Comment(string fullPath, Boolean checkHeaderOnly)
        {
            _checkOnly = checkHeaderOnly;
            int xPos = 0;
            int lastIdx = 0;

            lastIdx = fullPath.LastIndexOf(@"\");
            _path = fullPath;
            xPos = fullPath.IndexOf("comment.dat", lastIdx + 1);
            _prefix = fullPath;

            // No range is requested yet; load sets these.
            _sb = 0; _sc = 0; _sv = 0;
            _eb = 0; _ec = 0; _ev = 0;

            _utf8 = new UTF8Encoding();
            _ascii = new ASCIIEncoding();

            // CommentExist records only whether the file opened; a header parse failure inside
            // initDB2 is shown in a message box but does not clear it.
            if (openFile())
            {
                _commentExist = true;
                initDB2();
            }
            else
            {
                _commentExist = false;
            }
        }

        /// <summary>
        /// Opens _path for reading and wraps it in a BinaryReader, returning false if the file is
        /// missing or cannot be opened.
        /// </summary>
        public Boolean openFile()
        {
            Boolean retVal = true;

            // Closes any previous reader and stream first, so reopening during a retry in load
            // does not leave the old handle open.
            if (_dr != null)
                _dr.Close();

            if (_df != null)
                _df.Close();

            // A missing file sets false here, and the open below then throws and is caught,
            // leaving the result false.
            if (!File.Exists(_path))
            {
                retVal = false;
            }

            try
            {
                _df = new FileStream(_path, FileMode.Open, FileAccess.Read);
                _dr = new BinaryReader(_df);
            }
            catch
            {
                retVal = false;
            }

            return retVal;

        }

        /// <summary>
        /// Releases the reader and stream; the fields keep the closed objects, so later reads throw
        /// until openFile runs again.
        /// </summary>
        public void closeFile()
        {
            if (_dr != null)
                _dr.Close();

            if (_df != null)
                _df.Close();
        }

        /// <summary>
        /// Parses a fixed 12-byte header layout (version, demo flag, type, then three 3-byte
        /// big-endian offsets) followed by index entries from byte 12 up to _bcvOffset. It runs
        /// only when start and end book match, otherwise it shows a message, and it ignores read
        /// errors without any notice.
        /// </summary>
        void initDB()
        {
            if (_sb == _eb)
            {
                try
                {
                    _dr.BaseStream.Seek(0, SeekOrigin.Begin);

                    Byte[] buffer = null;


                    //read the header
                    buffer = _dr.ReadBytes(12);

                    //version
                    _version = buffer[0];

                    //demo or not
                    Byte dByte = buffer[1];
                    if (dByte == 90)
                    {
                        _isDemo = true;
                    }
                    else
                    {
                        _isDemo = false;
                    }

                    //type(changed from index)
                    _type = buffer[2];

                    // Each offset is three big-endian bytes; for example 0x00 0x01 0x2C gives
                    // 0x00012C, which is 300.
                    int pos = 0;
                    pos = ((buffer[3] << 16) & 0xFF0000);
                    pos |= ((buffer[4] << 8) & 0xFF00);
                    pos |= (buffer[5] & 0xFF);

                    _bookOffset = pos;

                    pos = ((buffer[6] << 16) & 0xFF0000);
                    pos |= ((buffer[7] << 8) & 0xFF00);
                    pos |= (buffer[8] & 0xFF);

                    _bcvOffset = pos;

                    pos = ((buffer[9] << 16) & 0xFF0000);
                    pos |= ((buffer[10] << 8) & 0xFF00);
                    pos |= (buffer[11] & 0xFF);

                    _contentOffset = pos;

                    // The index starts straight after the 12 header bytes, so x tracks the stream
                    // position as each 3-byte entry is read.
                    int x = 12;
                    long idx = 0;

                    //Read the index
                    if (_booksIdx == null)
                    {
                        _booksIdx = new ArrayList();
                    }
                    _booksIdx.Clear();

                    while (x < _bcvOffset)
                    {
                        buffer = _dr.ReadBytes(3);
                        idx = ((long)buffer[0] << 16) & 0xFF0000;
                        idx |= ((long)buffer[1] << 8) & 0xFF00;
                        idx |= buffer[2] & 0xFF;

                        _booksIdx.Add(idx.ToString());

                        x += 3;// 3 is the shift in bytes
                    }
                    _headerOffset = x;
                }
                catch
                {
                }
            }
            else
            {
                MessageBox.Show("[I] Books are not the same");
            }
        }

        /// <summary>
        /// Parses the variable-length header from the start of the file. The first byte decides the
        /// layout: '$' means a UTF-8 name follows up to '#' and the next byte is the version, while
        /// any other value is itself the version. A read error is shown in a message box and leaves
        /// the later fields at their previous values.
        /// </summary>
        void initDB2()
        {
            try
            {
                _dr.BaseStream.Seek(0, SeekOrigin.Begin);

                ArrayList chars = new ArrayList();
                byte buff = 0;
                //read the file name
                buff = _dr.ReadByte();
                if (buff == 36)//'$'
                {
                    buff = _dr.ReadByte();
                    // The name ends only at '#', so a file without one reads until the stream ends
                    // and throws into the catch below.
                    while (buff != 35)//'#'
                    {
                        chars.Add(buff);
                        buff = _dr.ReadByte();
                    }
                    byte[] nameBytes = new byte[chars.Count];
                    for (int i = 0; i < chars.Count; i++)
                    {
                        nameBytes[i] = (byte)chars[i];
                    }
                    _name = _utf8.GetString(nameBytes, 0, nameBytes.Length);

                    //read the version
                    buff = _dr.ReadByte();
                }

                _version = buff;

                //demo or not
                Byte dByte = _dr.ReadByte();
                // Any byte other than 90 counts as not demo.
                if (dByte == 90)
                {
                    _isDemo = true;
                }
                else
                {
                    _isDemo = false;
                }

                // Version 0 files have no direction character and no 35-byte table, so the type
                // byte follows the demo byte directly.
                if(_version > 0)
                {
                    // BinaryReader.ReadChar decodes one character with the reader's encoding,
                    // UTF-8 by default here, so it may consume more than one byte.
                    _isRtoL = _dr.ReadChar();

                    byte[] bytesSyek = _dr.ReadBytes(35);
                    _matchingSyek = new char[35];
                    for (int i = 0; i < 35; i++)
                    {
                        _matchingSyek[i] = (char)bytesSyek[i];
                    }
                }

                // Header-only readers stop after this byte, leaving the offsets and book index
                // from any earlier parse untouched.
                _type = _dr.ReadByte();

                if (!_checkOnly)
                {
                    // Three 3-byte big-endian offsets follow, read byte by byte from the current
                    // position.
                    int pos = 0;
                    pos = ((_dr.ReadByte() << 16) & 0xFF0000);
                    pos |= ((_dr.ReadByte() << 8) & 0xFF00);
                    pos |= (_dr.ReadByte() & 0xFF);

                    _bookOffset = pos;

                    pos = ((_dr.ReadByte() << 16) & 0xFF0000);
                    pos |= ((_dr.ReadByte() << 8) & 0xFF00);
                    pos |= (_dr.ReadByte() & 0xFF);

                    _bcvOffset = pos;

                    pos = ((_dr.ReadByte() << 16) & 0xFF0000);
                    pos |= ((_dr.ReadByte() << 8) & 0xFF00);
                    pos |= (_dr.ReadByte() & 0xFF);

                    _contentOffset = pos;

                    // x counts bytes from _bookOffset while entries are read from wherever the
                    // stream now is; the loop reads (_bcvOffset - _bookOffset) / 3 entries,
                    // rounded up. For example, offsets 60 and 258 give 66 entries and end with x
                    // at 258.
                    int x = _bookOffset;
                    long idx = 0;
                    //Read the index once when loading
                    if (_booksIdx == null)
                    {
                        _booksIdx = new ArrayList();
                    }
                    // Cleared so a re-parse after a retry in load does not append a second copy of
                    // the index.
                    _booksIdx.Clear();
                    byte[] buffer = null;
                    while (x < _bcvOffset)
                    {
                        buffer = _dr.ReadBytes(3);
                        idx = ((long)buffer[0] << 16) & 0xFF0000;
                        idx |= ((long)buffer[1] << 8) & 0xFF00;
                        idx |= buffer[2] & 0xFF;

                        _booksIdx.Add(idx.ToString());

                        x += 3;// 3 is the shift in bytes
                    }

                    // _headerOffset ends equal to _bcvOffset when the index area holds a whole
                    // number of entries, and it is the base for every book's record offsets.
                    _headerOffset = x;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("[E] C IDB2: " + ex.Message);//NOT SUPPORTED
            }
        }


        /// <summary>
        /// Public entry: stores the requested start and end references, treats verse 0 as verse 1,
        /// and runs the filtered load. ctype selects which comments are kept; values other than "0"
        /// to "3" keep none, so only the placeholder item is produced.
        /// </summary>
        public void load(int sb, int sc, int sv, int eb, int ec, int ev, string ctype)
        {
            _sb = sb;
            _sc = sc;
            _sv = sv;
            _eb = eb;
            _ec = ec;
            _ev = ev;

            if (_sv == 0)
                _sv = 1;
            if (_ev == 0)
                _ev = 1;

            load(ctype);

        }

        /// <summary>
        /// Reads all range records of book _sb and keeps those covering _sc:_sv. Nothing happens
        /// when no reader is open or either book is negative, and a request spanning two books only
        /// shows a message.
        /// </summary>
        private void load(string ctype)
        {
            if (_dr == null)
            { 
                return; 
            }
            if (_sb >= 0 && _eb >= 0)//unsigned
            {     
                if (_sb == _eb)
                {
                    #region version for sb == eb
                    // The list is created once and then cleared, so each call delivers a fresh set
                    // in the same object.
                    if (_contents == null)
                    {
                        _contents = new ArrayList();
                    }
                    else
                    {
                        _contents.Clear();
                    }

                    // Up to three attempts; only an IOException triggers another attempt, after
                    // reopening the file and re-parsing the header.
                    int retryCount = 3;

                    while (retryCount > 0)
                    {
                        try
                        {
                            long recordPos = 0, bookEnd = 0;
                            // Book numbers are one-based: book 1 starts at index entry 0 plus
                            // _headerOffset. A book number of 0 gives index -1, which throws and
                            // reaches the message branch below.
                            recordPos = (long.Parse(_booksIdx[_sb - 1].ToString())) + _headerOffset;//the actual zero-based idx

                            // Books below 67 end where the next book's records start; otherwise
                            // the end is the start of the content area.
                            if (_sb < 67)
                            {
                                bookEnd = (long.Parse(_booksIdx[_sb].ToString())) + _headerOffset;
                            }
                            else
                            {
                                bookEnd = _contentOffset;
                            }

                            int moduleSC = 0, moduleSV = 0;
                            int moduleEC = 0, moduleEV = 0;
                            // Only the start chapter and verse take part in matching; the end
                            // reference stored by load is not consulted.
                            int chapter = _sc, verse = _sv;
                            long offset = 0;

                            StringBuilder thisContent = new StringBuilder();
                            bool retrieve = false;

                            // Records form a packed array of 7 bytes each: start chapter, start
                            // verse, end chapter, end verse, then a 3-byte big-endian offset into
                            // the content area.
                            while (recordPos < bookEnd)
                            {
                                thisContent.Remove(0, thisContent.Length);

                                _dr.BaseStream.Seek(recordPos, SeekOrigin.Begin);
                                byte[] buffer = _dr.ReadBytes(7);

                                moduleSC = buffer[0];
                                moduleSV = buffer[1];
                                moduleEC = buffer[2];
                                moduleEV = buffer[3];

                                // Single-chapter record: it matches when the verse lies inside its
                                // verse range, e.g. 3:5-3:9 matches 3:7 but not 3:10.
                                if (moduleSC == moduleEC)
                                {
                                    if ((moduleSC == chapter) && (moduleSV <= verse) && (verse <= moduleEV))
                                    {
                                        retrieve = true;
                                    }
                                }
                                else
                                {
                                    // Multi-chapter record, e.g. 2:10-4:3: chapter 2 matches from
                                    // verse 10 on, chapter 3 matches any verse, and chapter 4
                                    // matches up to verse 3.
                                    if ((moduleSC == chapter) && (moduleSV <= verse))
                                    {
                                        retrieve = true;
                                    }
                                    else if ((moduleSC < chapter) && (chapter < moduleEC))
                                    {
                                        retrieve = true;
                                    }
                                    else if ((moduleEC == chapter) && (verse <= moduleEV))
                                    {
                                        retrieve = true;
                                    }
                                }

                                if (retrieve)
                                {
                                    offset = ((long)buffer[4]) << 16 & 0xff0000;
                                    offset |= ((long)buffer[5]) << 8 & 0xff00;
                                    offset |= buffer[6];

                                    // Text offsets are relative to the content area.
                                    _dr.BaseStream.Seek(offset+_contentOffset, SeekOrigin.Begin);
  
                                    // Each text starts with a 2-byte big-endian length; an empty
                                    // read at the end of the stream skips the entry.
                                    byte[] textSize = _dr.ReadBytes(2);
                                    if (textSize.Length > 0)
                                    {
                                        int size = (textSize[0] << 8 & 0xff00);
                                        size |= textSize[1] & 0xff;

                                        textSize = _dr.ReadBytes(size);

                                        string comment = "";
                                        // The decrypted bytes are decoded as UTF-8 over the same
                                        // length as the bytes read from the file.
                                        comment = _utf8.GetString(pelvovio.lib.Decrypt.decryptData(textSize), 0, textSize.Length);

                                        // Type "0" keeps comments whose second character is a
                                        // letter or digit and drops everything up to and including
                                        // the first ')'.
                                        if (ctype.Equals("0"))
                                        {
                                            //only =0 will do this, because only splits when type=0.
                                            #region split comments
                                            if (comment.Length > 1 && (char.IsLetter(comment.Substring(1, 1).ToCharArray()[0]) || char.IsDigit(comment.Substring(1, 1).ToCharArray()[0])))
                                            {
                                                // If there is no ')', IndexOf gives -1, and a ')' at
                                                // position 0 is also set to -1, so in both cases the
                                                // whole comment is kept; for "(a) note" the ')' at 2
                                                // leaves " note".
                                                int endCNIndex = 0;
                                                endCNIndex = comment.IndexOf(")");
                                                if (endCNIndex == 0)
                                                    endCNIndex = -1;
                                                // Every kept item after the first is wrapped in <BR>
                                                // tags, while the first one stays bare.
                                                if (_contents.Count > 0)
                                                    _contents.Add(new CommentItem(@"<BR>" + comment.Substring(endCNIndex + 1, comment.Length - endCNIndex - 1) + "</BR>", _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                                else
                                                    _contents.Add(new CommentItem(comment.Substring(endCNIndex + 1, comment.Length - endCNIndex - 1), _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                            }
                                            #endregion
                                        }
                                        else if (ctype.Equals("1"))
                                        {
                                            // Type "1" keeps only comments whose second character
                                            // is a letter, unchanged apart from the <BR> wrapping.
                                            if (comment.Length > 1 && char.IsLetter(comment.Substring(1, 1).ToCharArray()[0]))
                                            {
                                                if (_contents.Count > 0)
                                                    _contents.Add(new CommentItem(@"<BR>" + comment + "</BR>", _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                                else
                                                    _contents.Add(new CommentItem(comment, _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                            }
                                        }
                                        else if (ctype.Equals("2"))
                                        {
                                            // Type "2" keeps only comments whose second character
                                            // is a digit.
                                            if (comment.Length > 1 && char.IsDigit(comment.Substring(1, 1).ToCharArray()[0]))
                                            {
                                                if (_contents.Count > 0)
                                                    _contents.Add(new CommentItem(@"<BR>" + comment + "</BR>", _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                                else
                                                    _contents.Add(new CommentItem(comment, _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                            }
                                        }
                                        else if (ctype.Equals("3"))
                                        {
                                            // Type "3" keeps every matched comment without
                                            // checking its characters.
                                            if (_contents.Count > 0)//to differentiate the first
                                                _contents.Add(new CommentItem(@"<BR>" + comment + "</BR>", _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                            else
                                                _contents.Add(new CommentItem(comment, _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                        }
                                    }

                                    // Reset so the next record is tested afresh.
                                    retrieve = false;
                                }

                                // Advances to the next 7-byte record whether or not this one
                                // matched.
                                recordPos = recordPos + 7;
                            }

                            // With no match, one placeholder item from UICommon.CW_TEXT is added,
                            // so a successful pass never hands listeners an empty list.
                            if (_contents.Count <= 0)
                            {
                                _contents.Add(new CommentItem(pelvovio.ui.UICommon.CW_TEXT[0], 1, 1, 1, 66, 22, 21));
                            }

                            // Reversing puts the items in the opposite of file order, so the bare
                            // first item ends up last.
                            _contents.Reverse();

                            // Listeners get the shared _contents object itself, not a copy.
                            if (_dataLoaded != null)
                            {
                                _dataLoaded(_contents);
                            }

                            // Success ends the retry loop.
                            retryCount = 0;
                        }
                        catch (Exception ex)
                        {
                            // Only an exact System.IO.IOException is retried; subclasses and all
                            // other exceptions stop at once with a message. After three
                            // IOExceptions the loop ends with no event and no message.
                            if (ex.GetType().FullName.Equals("System.IO.IOException"))
                            {
                                closeFile();
                                if (openFile())
                                {
                                    _commentExist = true;
                                    initDB2();
                                }
                                retryCount--;
                            }
                            else
                            {
                                retryCount = 0;
                                MessageBox.Show("[E] C L: " + ex.Message);
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // A cross-book request reads nothing and raises no event.
                    MessageBox.Show("[I] Books are not the same");
                }
            }
        }

        /// <summary>
        /// Signature of DataLoadedEvent handlers; load passes its reversed result list.
        /// </summary>
        public delegate void DataLoadedDelegate(ArrayList contents);

        /// <summary>
        /// Rewrites the text of every &lt;span class="ccv_n"&gt; element: each character that
        /// encodes to one byte in Encoding.Default is mapped through table and reduced by 720. When
        /// the result falls between 0xc1 and 0xf9 it is decoded as a single iso-8859-7 character;
        /// every other character is dropped.
        /// </summary>
        private string DealGreek(string thisContent)
        {
            //decode the greek
            Encoding greekEncoding = Encoding.GetEncoding("iso-8859-7");//greek encoding
            int count = 0;
            string searchTerm = "<span class=\"ccv_n\">";

            // The loop stops when no later "ccv_n" is found; IndexOf must be above 0, so a match
            // at position 0 would not count.
            while (count < thisContent.Length && thisContent.IndexOf("ccv_n", count) > 0)//to locate the string "ccv_n"
            {
                int start = thisContent.IndexOf(searchTerm, count) + searchTerm.Length;
                int end = thisContent.IndexOf("</span>", start);
                string spanText = thisContent.Substring(start, end - start);
                string strGreek = "";
                for (int i = 0; i < spanText.Length; i++)
                {
                    byte[] testchar = System.Text.Encoding.Default.GetBytes(spanText.Substring(i, 1));
                    if (testchar.Length == 1)
                    {
                        testchar[0] = (byte)(testchar[0] & 0xFF);
                        int code = testchar[0] & 0xFF;
                        // Worked case: a table value of 900 gives 180, below 0xc1 (193), so that
                        // character is dropped.
                        int word = (code < table.Length ? table[code] : 63) - 720;
                        if (word >= 0xc1 && word <= 0xf9)
                        {
                            // BitConverter.GetBytes uses the platform byte order; on little-endian
                            // machines the first byte is the low byte of word, and only the first
                            // decoded character is kept.
                            strGreek += greekEncoding.GetString(BitConverter.GetBytes(word), 0, BitConverter.GetBytes(word).Length).Substring(0, 1);
                        }
                    }
                }
                // The span text is replaced in place, and the search resumes after the replacement
                // plus 7 characters, the length of "</span>".
                thisContent = thisContent.Substring(0, start) + strGreek + thisContent.Substring(end);
                count = start + strGreek.Length + 7;
            }

            return thisContent;
        }

        /// <summary>
        /// Returns false only for a character listed in NotConvertChar, and true for everything
        /// else.
        /// </summary>
        private bool IsConvertChar(char grk)
        {
            for (int i = 0; i < NotConvertChar.Length; i++)
            {
                if (grk == NotConvertChar[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the first matching entry for the fixed reference 67:1:1 and returns its text
        /// unfiltered. It returns an empty string when no reader is open, nothing matches or any
        /// read fails, and it overwrites the range fields and _contents left by load.
        /// </summary>
        public String getDBName()
        {
            if (_dr == null)
            {
                return "";
            }

            _sb = 67; _sc = 1; _sv = 1;
            _eb = 67; _ec = 1; _ev = 1;
            if (_sb >= 0 && _eb >= 0)
            {
                if (_sb == _eb)
                {
                    #region Old code to retrieve the bible Verse content
                    if (_contents == null)
                    {
                        _contents = new ArrayList();
                    }
                    else
                    {
                        _contents.Clear();
                    }

                    try
                    {
                        long recordPos = 0, bookEnd = 0;

                        recordPos = (long.Parse(_booksIdx[_sb - 1].ToString())) + _headerOffset;//the actual zero-based idx
                        
                        // With _sb fixed at 67 this test is false, so the records run up to the
                        // content area.
                        if (_sb < 66)
                        {
                            bookEnd = (long.Parse(_booksIdx[_sb].ToString())) + _headerOffset;
                        }
                        else
                        {
                            bookEnd = _contentOffset;
                        }

                        int moduleSC = 0, moduleSV = 0;
                        int moduleEC = 0, moduleEV = 0;
                        int chapter = _sc, verse = _sv;
                        long offset = 0;

                        StringBuilder thisContent = new StringBuilder();
                        bool retrieve = false;

                        while (recordPos < bookEnd)
                        {
                            thisContent.Remove(0, thisContent.Length);

                            _dr.BaseStream.Seek(recordPos, SeekOrigin.Begin);
                            byte[] buffer = _dr.ReadBytes(7);

                            moduleSC = buffer[0];
                            moduleSV = buffer[1];
                            moduleEC = buffer[2];
                            moduleEV = buffer[3];

                            if (moduleSC == moduleEC)
                            {
                                if ((moduleSC == chapter) && (moduleSV <= verse) && (verse <= moduleEV))
                                {
                                    retrieve = true;
                                }
                            }
                            else
                            {
                                if ((moduleSC == chapter) && (moduleSV <= verse))
                                {
                                    retrieve = true;
                                }
                                else if ((moduleSC < chapter) && (chapter < moduleEC))
                                {
                                    retrieve = true;
                                }
                                else if ((moduleEC == chapter) && (verse <= moduleEV))
                                {
                                    retrieve = true;
                                }
                            }

                            if (retrieve)
                            {
                                offset = ((long) buffer[4]) << 16 & 0xff0000;
                                offset |= ((long) buffer[5]) << 8 & 0xff00;
                                offset |= buffer[6];

                                _dr.BaseStream.Seek(offset + _contentOffset, SeekOrigin.Begin);

                                byte[] textSize = _dr.ReadBytes(2);
                                if (textSize.Length > 0)
                                {
                                    int size = (textSize[0] << 8 & 0xff00);
                                    size |= textSize[1] & 0xff;


                                    textSize = _dr.ReadBytes(size);

                                    // Unlike load, no type filtering or <BR> wrapping is applied
                                    // here.
                                    _contents.Add(new CommentItem(_utf8.GetString(pelvovio.lib.Decrypt.decryptData(textSize), 0, textSize.Length), _sb, moduleSC, moduleSV, _eb, moduleEC, moduleEV));
                                }
                                retrieve = false;
                            }

                            recordPos = recordPos + 7;
                        }
                        // An empty item makes the lookup below return an empty string.
                        if (!(_contents.Count > 0))
                        {
                        _contents.Add(new CommentItem("", 67, 1, 1, 67, 1, 1));
                        }
                        // Only the first match in file order is returned.
                        return ((CommentItem)_contents[0]).Content;
                    }
                    catch
                    {
                        return "";
                    }
                    #endregion
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("[I] Books are not the same");
                }
            }

            return "";

        }

        /// <summary>
        /// True when the demo byte read in the header equals 90.
        /// </summary>
        public bool IsDemo
        {
            get
            {
                return _isDemo;
            }
        }

        public byte Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Type byte from the header; load takes its filter code separately as a string rather than
        /// from here.
        /// </summary>
        public byte TYPE
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Write-only setter that stores the value in _lang.
        /// </summary>
        public Int16 LANG
        {
            set
            {
                _lang = value;
            }
        }

        /// <summary>
        /// Reflects whether the file opened, as set by the constructor and by the reopen in load's
        /// retry path.
        /// </summary>
        public Boolean CommentExist
        {
            get
            {
                return _commentExist;
            }
        }

        /// <summary>
        /// Null unless the header began with a '$' name block.
        /// </summary>
        public string CommentName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Returns the array itself, so changes made by a caller alter this instance's copy; it is
        /// null for version 0 files or before a header parse.
        /// </summary>
        public Char[] MatchingSyek
        {
            get
            {
                return _matchingSyek;
            }
        }
    }
}

/*
 * Reads a Bible data file that holds a text header, a per-character search index, chapter and
 * verse tables, and encrypted per-verse records, and serves one chapter at a time as an array of
 * verse strings. The constructor opens the file and then calls loadHeader, loadIndex and loadData
 * in that order, because each step seeks from the _dataOffset that the step before it leaves. The
 * navigation methods and the Book and Chapter setters move a zero-based book/chapter/verse cursor
 * and reload the chapter, raising DataLoadedEvent. startSearch narrows the requested range using
 * the index, then SearchData reads the records in order, collects packed positions into _col and
 * raises SearchCompleteEvent. Two static reader slots let an instance with window ID 0 and one
 * with any other ID fall back on each other's open reader.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text;

namespace pelvovio.db
{
    public class Bible
    {

        ////////////////////////////////////////////////////////////////////
        //Implement static variables for reference sharing of 2 Bible files
        ////////////////////////////////////////////////////////////////////
        static BinaryReader _sbr1 = null;
        /// <summary>
        /// _sbr1 holds the reader opened by the instance whose _id is 0, and _sbr2 holds the reader
        /// of any other instance. _fl1 and _fl2 hold the matching file lengths. openFile fills
        /// these slots, and when its own open fails it borrows the other slot. A borrowed reader
        /// has one shared stream position, so every read path here seeks before it reads.
        /// </summary>
        static BinaryReader _sbr2 = null;
        static long _fl1 = 0;
        static long _fl2 = 0;
        ////////////////////////////////////////////////////////////////////
        public delegate void DataLoadedDelegate(string[] data);
        public delegate void VerseUpdateDelegate(int verse);
        public delegate void SearchCompleteDelegate(int book, int chapter, int verse, int[] collection, int collectionCount);
        public delegate void DemoDelegate();
        /// <summary>
        /// DataLoadedEvent gets the whole chapter array after loadData. VerseUpdateEvent fires when
        /// setBCV moves within the already loaded chapter. SearchCompleteEvent gets the stop
        /// position, or -1 three times on a full run, plus the result buffer and hit count.
        /// DemoEvent fires when a demo edition forces the cursor back to its one book.
        /// </summary>
        public event DataLoadedDelegate DataLoadedEvent;
        public event VerseUpdateDelegate VerseUpdateEvent;
        public event SearchCompleteDelegate SearchCompleteEvent;
        public event DemoDelegate DemoEvent;
        /// <summary>
        /// Kept so that loadData can reopen the same file after an IOException.
        /// </summary>
        private string _fqn = null;//Full qualified path name

        /////////////////////////////////////////////////////
        //Below is searching implementation
        string _searchWords = null;
        /// <summary>
        /// Search range stored by startSearch and read by SearchData: start and end book, chapter
        /// and verse, all zero-based and inclusive.
        /// </summary>
        int _sb = 0, _sc = 0, _sv = 0, _eb = 0, _ec = 0, _ev = 0;
        //Book Name
        public string[] _shortBookName;
        /// <summary>
        /// Both name arrays are filled by loadHeader with BIBLE_NUMBER slots each.
        /// getShortNameIndex searches the short names.
        /// </summary>
        public string[] _fullBookName;
        bool _searchStopped = false;
        ////////////////////////////////
        public enum BIBLE_TYPE
        {
            /// <summary>
            /// Compared against _type from the header. Type 0 decodes records as UTF-8 and type 1
            /// as ASCII, and the type also sets the size of the search index.
            /// </summary>
            UTF8 = 0,
            ASCII = 1
        }
        ///////////////////////////////
        //Init parameters
        //Bible file version
        public static int MIN_VERSION = 2;
        public static int MAX_VERSION = 2;
        /// <summary>
        /// Fixes the length of every per-book array and is the upper bound for book indices in the
        /// navigation and search code.
        /// </summary>
        public static int BIBLE_NUMBER = 66;
        /// <summary>
        /// Chooses the static reader slot: 0 uses _sbr1 and any other value uses _sbr2.
        /// </summary>
        short _id = 0;
        int _version = 0;
        public String _bibleName;

        //Current position
        int _curBook;
        /// <summary>
        /// The cursor fields are zero-based. Each one is packed into 8 bits when stored as a BCV
        /// int, so values above 255 would be cut by the &amp; 0xFF masks.
        /// </summary>
        int _curChapter;
        int _curVerse;
        int _type;
        int _typeCode;
        //Chapter Number
        int[] _maxChapter;
        /// <summary>
        /// _maxChapter[b] is the chapter count of book b. _chpPointer[b] is the row of book b's
        /// first chapter in the flat per-chapter arrays, so chapter c of book b is row
        /// _chpPointer[b] + c.
        /// </summary>
        int[] _chpPointer;
        //Verse Number
        int[] _maxVerse;
        /// <summary>
        /// _maxVerse[row] is the verse count of that chapter row. _verPointer[row] is the index of
        /// the chapter's first verse in _wordPointer.
        /// </summary>
        int[] _verPointer;
        //Word Start Pointer
        int[] _wordPointer;
        /// <summary>
        /// _wordPointer[v] is the byte offset of verse record v, relative to _dataOffset. A
        /// record's length is the next offset minus its own. _bookToCPtr is built lazily by
        /// buildB2CPtr for getNextBCV.
        /// </summary>
        int[] _bookToCPtr;
        /// <summary>
        /// After loadHeader this points just past the header. loadIndex then advances it past the
        /// three tables, so it ends at the start of the verse records.
        /// </summary>
        long _dataOffset;
        string _prefix;
        string _path;
        long _fl;
        /// <summary>
        /// Verse texts of the current chapter, one entry per verse, replaced on each loadData.
        /// </summary>
        string[] _words;
        /// <summary>
        /// One 64-bit entry per character code, read big-endian. startSearch treats bits 48-55 as a
        /// flag, bits 24-47 as a packed start bound and bits 0-23 as a packed end bound.
        /// </summary>
        long[] _searchIndex;
        bool _isStartSearching;
        bool _isOpened;
        /// <summary>
        /// _col is the hit buffer of packed BCV ints, sized 10000 by the constructor. _colCount is
        /// how many entries of it are valid.
        /// </summary>
        int[] _col;
        int _colCount;
        bool _isDemo;
        char _isRtoL;
        /// <summary>
        /// _isRtoL and _matchingSyek are read raw from headers of version 2 and above, and are only
        /// passed out through properties.
        /// </summary>
        char[] _matchingSyek;
        FileStream _df;
        BinaryReader _dr;
        UTF8Encoding _utf8;
        ASCIIEncoding _ascii;

        //Input: window ID.
        public Bible(string tag, short winID, string fullPath, bool checkHeaderOnly)
            : this(tag, winID, fullPath, checkHeaderOnly, 0)
        {
            // Chains with BCV 0, so the instance starts at book 0, chapter 0, verse 0.
            tagtype = tag;
        }
        /// <summary>
        /// Selects which parenthesized spans loadData strips from verse text: "0" strips every
        /// span, "1" strips only spans whose first inner character is a digit, and "2" strips only
        /// spans whose first inner character is a letter. Any other value strips nothing.
        /// </summary>
        public string tagtype = "0";

        /// <summary>
        /// BCV is packed as book&lt;&lt;16 | chapter&lt;&lt;8 | verse. For example 0x280402 gives
        /// book 40, chapter 4, verse 2. fullPath must contain a backslash, and "idxbib.dat" must
        /// follow the last one, or Substring throws.
        /// </summary>
        public Bible(string tag, short winID, string fullPath, bool checkHeaderOnly, int BCV)
        {
            // For example, "d:\data\xyzidxbib.dat" gives _path "d:\data" and a provisional _prefix
            // "xyz".
            int namePos = 0, slashPos = 0;
            tagtype = tag;
            ////////////////////////////////
            slashPos = fullPath.LastIndexOf('\\');
            _path = fullPath.Substring(0, slashPos);
            ////////////////////////////////
            _isDemo = false;
            _fqn = fullPath;
            ////////////////////////////////
            namePos = fullPath.IndexOf("idxbib.dat", slashPos + 1);
            // This prefix is provisional: loadHeader replaces it with the prefix stored in the
            // file header.
            _prefix = fullPath.Substring(slashPos + 1, namePos - slashPos - 1);


            ////////////////////////////////
            _type = 0;
            _id = winID;
            //Set all BCV variables to 0
            _curBook = (BCV >> 16) & 0xFF;
            _curChapter = (BCV >> 8) & 0xFF;
            _curVerse = BCV & 0xFF;
            ////////////////////////////////
            _isStartSearching = false;
            ////////////////////////////////
            _utf8 = new System.Text.UTF8Encoding();
            _ascii = new System.Text.ASCIIEncoding();
            ////////////////////////////////
            if (openFile(_fqn))
            {
                _isOpened = true;
                loadHeader();
                // With checkHeaderOnly, only the header fields (name, version, type, book names,
                // search index) are loaded. The chapter tables and _words stay null.
                if (!checkHeaderOnly)
                {
                    loadIndex();
                    loadData(false, false);
                }
            }
            else
            {
                _isOpened = false;
            }

            // Allocated on every path, so it sets a hard cap of 10000 search hits. SearchData
            // stops early once the buffer is full.
            _col = new int[10000];
        }

        ~Bible()
        {
        }

        /// <summary>
        /// Closes any earlier reader and stream, opens the file read-only, records its length and
        /// publishes the reader in this instance's static slot. If opening throws for any reason,
        /// it adopts the other slot's reader and length instead. It returns false only when that
        /// slot is empty too.
        /// </summary>
        public bool openFile(string fqn)
        {
            bool result = true;
            ///////////////////////////////
            if (_dr != null)
            {
                _dr.Close();
            }
            if (_df != null)
            {
                _df.Close();
            }
            try
            {
                // BinaryReader built over the stream uses UTF-8 for ReadChar, which loadHeader
                // relies on.
                _df = new FileStream(fqn, FileMode.Open, FileAccess.Read);
                _fl = _df.Length;
                _dr = new BinaryReader(_df);
                if (_id == 0)
                {
                    _sbr1 = _dr;
                    _fl1 = _fl;
                }
                else
                {
                    _sbr2 = _dr;
                    _fl2 = _fl;
                }
            }
            catch (Exception e)
            {
                // Fallback: both slots end up pointing at the same reader, which closeFile checks
                // so that it will not close a reader the other instance still uses.
                if (_id == 0)
                {
                    if (_sbr2 != null)
                    {
                        _dr = _sbr2;
                        _sbr1 = _sbr2;
                        _fl = _fl2;
                        _fl1 = _fl2;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    if (_sbr1 != null)
                    {
                        _dr = _sbr1;
                        _sbr2 = _sbr1;
                        _fl = _fl1;
                        _fl2 = _fl1;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Runs under a lock on this instance. Exceptions from Close are swallowed, and _isOpened
        /// is cleared in every case.
        /// </summary>
        public void closeFile()
        {
            lock (this)
            {
                try
                {
                    // When both slots hold the same reader, it was shared by the fallback in
                    // openFile, so it is left open for the other instance. In every other case
                    // this instance's reader and stream are closed.
                    if (_sbr1 != null && _sbr2 != null)
                    {
                        if (!_sbr1.Equals(_sbr2))
                        {
                            if (_dr != null)
                            {
                                _dr.Close();
                            }
                            if (_df != null)
                            {
                                _df.Close();
                            }
                        }
                    }
                    else
                    {
                        if (_dr != null)
                        {
                            _dr.Close();
                        }
                        if (_df != null)
                        {
                            _df.Close();
                        }
                    }
                    ///////////////////////////////
                    if (_id == 0)
                    {
                        // Only this instance's slot is cleared, so a later failed open by the
                        // other instance no longer finds this reader.
                        _sbr1 = null;
                    }
                    else
                    {
                        _sbr2 = null;
                    }
                }
                catch
                {
                }
                finally
                {
                    _isOpened = false;
                }
            }
        }

        /// <summary>
        /// Reads the header in order with ReadChar. The fields are: a start marker, a version digit
        /// (optionally preceded by '%'), a demo tag from version 1 on, an RtoL char plus 35 chars
        /// from version 2 on, the name up to '#', the prefix up to ';', the type digits up to '!',
        /// and the type code up to '='. Then come the binary search index, the short book names
        /// ending in '%', the full names ending in '^', and 4 more bytes that _dataOffset skips.
        /// Each delimiter is consumed by the loop that finds it.
        /// </summary>
        private void loadHeader()
        {
            int index;
            Char ch;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Seeks to 0 because the reader may be shared or may have been read before.
            _dr.BaseStream.Seek(0, SeekOrigin.Begin);
            //Get start marker, ignore it
            ch = _dr.ReadChar();
            //Get version number, now support version 0, 1, 2
            ch = _dr.ReadChar();
            // The version is one char parsed with int.Parse, so a non-digit throws
            // FormatException, and versions above 9 cannot be expressed.
            string verTag = ch.ToString();
            //Get version number
            if (verTag == "%")
            {
                ch = _dr.ReadChar();
                verTag = ch.ToString();
            }
            if (verTag != null && verTag.Length > 0)
            {
                _version = int.Parse(verTag);
            }
            //Get Demo Tag
            if (_version == 0)
            {
                _isDemo = false;
            }
            else
            {
                ch = _dr.ReadChar();
                string demoTag = ch.ToString();
                if (demoTag == "Z")
                {
                    _isDemo = true;
                }
                else
                {
                    _isDemo = false;
                }
            }
            //Get RtoL char
            if (_version >= 2)
            {
                // ReadChars(35) returns fewer chars only at end of stream, so the array is
                // normally 35 long. For versions below 2 both fields keep their defaults.
                _isRtoL = _dr.ReadChar();
                _matchingSyek = _dr.ReadChars(35);
            }

            // The char after the last header field starts the name. Each loop below ends when its
            // delimiter is read, and the following ReadChar becomes the first char of the next
            // field.
            ch = _dr.ReadChar();
            while (true)
            {
                if (ch == '#')
                {
                    break;
                }
                sb.Append(ch);
                ch = _dr.ReadChar();
            }
            //Name of bible files
            _bibleName = sb.ToString();
            //Move pass separator
            ch = _dr.ReadChar();
            //Get prefix
            sb.Remove(0, sb.Length);
            while (true)
            {
                if (ch == ';')
                {
                    break;
                }
                sb.Append(ch);
                ch = _dr.ReadChar();
            }
            _prefix = sb.ToString();
            //Move pass separator
            ch = _dr.ReadChar();
            //Get file type
            sb.Remove(0, sb.Length);
            while (true)
            {
                if (ch == '!')
                {
                    break;
                }
                sb.Append(ch);
                ch = _dr.ReadChar();
            }
            string typeTag = sb.ToString();
            // The type must be a decimal integer. An empty or non-numeric type field throws here
            // and aborts the constructor.
            _type = int.Parse(typeTag);
            //Get type code
            ch = _dr.ReadChar();
            sb.Remove(0, sb.Length);
            while (true)
            {
                if (ch == '=')
                {
                    break;
                }
                sb.Append(ch);
                ch = _dr.ReadChar();
            }
            string typeCode = sb.ToString();
            // The type code is optional: when empty, _typeCode keeps 0.
            if (typeCode.Length > 0)
            {
                _typeCode = int.Parse(typeCode);
            }
            //Init data array when data is coded, _type == 1 is special type that
            //characters are limited
            byte[] indexBytes = null;
            int sc = 0;//search cursor
            int arraySize = 0;


            // Index sizes: version 0 uses 0x100 entries for ASCII and 0x10000 otherwise. Later
            // versions use 0x100 and 0xFFFF, so a later UTF-8 file holds 0xFFFF * 8 = 524280 index
            // bytes.
            if (_version == 0)
            {
                if (_type == (int)BIBLE_TYPE.ASCII)
                {
                    arraySize = 0x100;
                }
                else
                {
                    arraySize = 0x10000;
                }
                indexBytes = _dr.ReadBytes(arraySize * 8);
                _searchIndex = new long[arraySize];
            }
            else
            {
                if (_type == (int)BIBLE_TYPE.ASCII)
                {
                    arraySize = 0x0100;
                }
                else
                {
                    // With 0xFFFF entries, character code 0xFFFF itself has no slot, and
                    // startSearch rejects it through the length check.
                    arraySize = 0xFFFF;
                }
                indexBytes = _dr.ReadBytes(arraySize * 8);
                _searchIndex = new long[arraySize];
            }
            ////////////////////////////
            if (indexBytes != null)
            {
                // Each entry is 8 bytes, most significant first. For example, bytes 00 00 01 02 03
                // 04 05 06 give 0x0000010203040506.
                for (sc = 0; sc < arraySize; sc++)
                {
                    index = sc * 8;
                    _searchIndex[sc] = indexBytes[index] & 0xFF;
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 1] & 0xFF);
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 2] & 0xFF);
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 3] & 0xFF);
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 4] & 0xFF);
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 5] & 0xFF);
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 6] & 0xFF);
                    _searchIndex[sc] = _searchIndex[sc] << 8 | (indexBytes[index + 7] & 0xFF);
                }
            }
            ////////////////////////////
            _shortBookName = new String[BIBLE_NUMBER];
            //Move pass ,
            ch = _dr.ReadChar();
            // Each ',' stores the collected name in the next slot and '%' stores the last one. The
            // file must list at most BIBLE_NUMBER names, or the array index overflows.
            int counter = 0;
            sb.Remove(0, sb.Length);
            while (true)
            {
                if (ch == '%')
                {
                    _shortBookName[counter] = sb.ToString();
                    break;
                }
                else if (ch == ',')
                {
                    _shortBookName[counter] = sb.ToString();
                    counter++;
                    sb.Remove(0, sb.Length);
                    ch = _dr.ReadChar();
                }

                // Chars with code 1 are dropped and NUL chars are removed. The char read right
                // after a ',' is appended without a delimiter check.
                if (ch != 1)
                {
                    sb.Append(ch);
                    sb.Replace("\0", "");
                }
                ch = _dr.ReadChar();
            }
            ////////////////////////////
            _fullBookName = new String[BIBLE_NUMBER];
            //Move pass ,
            ch = _dr.ReadChar();
            // Same scheme as the short names, ending at '^' and with no NUL stripping.
            counter = 0;
            sb.Remove(0, sb.Length);
            while (true)
            {
                if (ch == '^')
                {
                    _fullBookName[counter] = sb.ToString();
                    break;
                }
                else if (ch == ',')
                {
                    _fullBookName[counter] = sb.ToString();
                    counter++;
                    sb.Remove(0, sb.Length);
                    ch = _dr.ReadChar();
                }
                // Only code-1 chars are filtered from the full names.
                if (ch != 1)
                {
                    sb.Append(ch);
                }
                ch = _dr.ReadChar();
            }

            //Skip word boundary marker
            _dataOffset = _dr.BaseStream.Position + 4;
        }

        /// <summary>
        /// Reads three little-endian tables that start at _dataOffset. The book table has
        /// BIBLE_NUMBER entries of chapter count and first chapter row. Its chapter counts summed
        /// give the size of the chapter table, whose entries hold a verse count and a first verse
        /// row. Those verse counts summed give the number of 4-byte record offsets. _dataOffset
        /// moves past each table, so it ends at the verse data.
        /// </summary>
        private void loadIndex()
        {
            // Seeks explicitly, since loadHeader may have left the reader elsewhere and the reader
            // may be shared.
            _dr.BaseStream.Seek(_dataOffset, SeekOrigin.Begin);
            try
            {
                //Load # of chaper of each book and chapter pointer
                int i, j;
                // 8 bytes per book: a 4-byte chapter count followed by a 4-byte first chapter row.
                // For example, bytes 03 00 00 00 read as 3.
                int len = BIBLE_NUMBER * 8;
                byte[] tableBytes = new byte[len];
                _maxChapter = new int[BIBLE_NUMBER];
                _chpPointer = new int[BIBLE_NUMBER];
                _dr.BaseStream.Read(tableBytes, 0, len);
                _dataOffset = _dataOffset + len;
                len = len / 8;
                i = 0;
                for (j = 0; j < len; j++)
                {
                    ////////////////////////////
                    _maxChapter[j] = tableBytes[j * 8 + 0] | tableBytes[j * 8 + 1] << 8
                        | tableBytes[j * 8 + 2] << 16 | tableBytes[j * 8 + 3] << 24;
                    _chpPointer[j] = tableBytes[j * 8 + 4] | tableBytes[j * 8 + 5] << 8
                        | tableBytes[j * 8 + 6] << 16 | tableBytes[j * 8 + 7] << 24;
                    // i collects the total chapter count, which sizes the next table.
                    i = i + _maxChapter[j];
                }

                //Load # of verse of each chapter and verse pointer
                _maxVerse = new int[i];
                // One entry per chapter row across all books: a verse count and the index of the
                // chapter's first verse record.
                _verPointer = new int[i];
                len = i * 8;
                tableBytes = new byte[len];
                _dr.BaseStream.Read(tableBytes, 0, len);
                _dataOffset = _dataOffset + len;
                len = len / 8;
                i = 0;
                for (j = 0; j < len; j++)
                {
                    ////////////////////////////
                    _maxVerse[j] = tableBytes[j * 8 + 0] | tableBytes[j * 8 + 1] << 8
                        | tableBytes[j * 8 + 2] << 16 | tableBytes[j * 8 + 3] << 24;
                    _verPointer[j] = tableBytes[j * 8 + 4] | tableBytes[j * 8 + 5] << 8
                        | tableBytes[j * 8 + 6] << 16 | tableBytes[j * 8 + 7] << 24;
                    // i now collects the total verse count, which sizes the record offset table.
                    i = i + _maxVerse[j];
                }

                //Load word pointer list
                _wordPointer = new int[i];
                // 4 bytes per verse record offset.
                len = i * 4;
                tableBytes = new byte[len];
                _dr.BaseStream.Read(tableBytes, 0, len);
                _dataOffset = _dataOffset + len;
                len = len / 4;
                for (j = 0; j < len; j++)
                {
                    //////////////////////////// 
                    _wordPointer[j] =
                        tableBytes[j * 4 + 0] | tableBytes[j * 4 + 1] << 8 |
                        tableBytes[j * 4 + 2] << 16 | tableBytes[j * 4 + 3] << 24;
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown in a message box and leaves the tables partly built. Later
                // calls that index them can then throw.
                MessageBox.Show("[E] B LI: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads every verse record of the current chapter into _words. withEvent controls
        /// DataLoadedEvent and DemoEvent. With isRepeat true, nothing is read and only the event is
        /// raised for the existing _words. It makes up to three passes on IOException, and each
        /// failed pass reopens the file and reloads header, index and data.
        /// </summary>
        private void loadData(bool withEvent, bool isRepeat)
        {
            // Returns without raising any event when the file is not open.
            if (!_isOpened)
            {
                return;
            }
            ////////////////////////////////////
            if (!isRepeat)
            {
                int repeat = 3;
                while (repeat > 0)
                {
                    try
                    {
                        ////////////////////////////////////
                        //Demo edition only allows one book
                        if (_isDemo)
                        {
                            // A demo edition only serves book 40: any other book moves the cursor
                            // to book 40, chapter 0, verse 0.
                            if (_curBook != 40)
                            {
                                if (withEvent)//when loading version, all book not loaded
                                {
                                    if (DemoEvent != null)
                                    {
                                        DemoEvent();
                                    }
                                }
                                _curBook = 40;
                                _curChapter = 0;
                                _curVerse = 0;
                            }
                        }
                        //////////////////////////////////
                        int numberWords = _maxVerse[_chpPointer[_curBook] + _curChapter];
                        //Loop i less than total word count, when each data
                        //is loaded, concatenate to words
                        int i = 0, j = 0, currentPosition = 0, vLength = 0, wordCount = 0;
                        // For example, if _chpPointer[1] is 50 and the chapter is 2, the row is
                        // 52. _verPointer[52] is the chapter's first verse index j, and
                        // _wordPointer[j] is its offset. The code seeks once, because the records
                        // follow each other.
                        j = _verPointer[_chpPointer[_curBook] + _curChapter];
                        currentPosition = _wordPointer[j];
                        _dr.BaseStream.Seek(currentPosition + _dataOffset, SeekOrigin.Begin);
                        _words = new string[numberWords];
                        // Holds the indices of verses whose text came out empty, in the order they
                        // were found. The loop after the read pass uses it.
                        int[] needBypass = new int[numberWords];
                        for (i = 0; i < numberWords; i++)
                        {
                            // The record length is the next offset minus this one, for example 160
                            // - 100 = 60 bytes. The last record in the file runs to the file end,
                            // less _dataOffset.
                            if (j < _wordPointer.Length - 1)
                            {
                                vLength = _wordPointer[j + 1] - currentPosition;
                                j++;
                            }
                            else
                            {
                                vLength = (int)(_fl - currentPosition - _dataOffset);
                            }
                            ////////////////////////////////
                            //Data loading piece

                            byte[] plainTextData;
                            byte[] rawData = new byte[vLength];
                            try
                            {
                                _dr.Read(rawData, 0, vLength);
                            }
                            catch (IOException e)
                            {
                                MessageBox.Show("[E] B IOE: " + e.Message);
                            }
                            // Each record is decrypted on its own and then decoded by _type. A
                            // type value other than UTF8 or ASCII leaves the entry null, which the
                            // next check turns into " ".
                            plainTextData = pelvovio.lib.Decrypt.decryptData(rawData);
                            ////////////////////////////////
                            switch (_type)
                            {
                                case (int)BIBLE_TYPE.UTF8:
                                    _words[i] = _utf8.GetString(plainTextData, 0, plainTextData.Length);
                                    break;
                                case (int)BIBLE_TYPE.ASCII:
                                    _words[i] = _ascii.GetString(plainTextData, 0, plainTextData.Length).Replace(@"<de/>", "é");
                                    break;
                            }
                            // An empty verse is stored as " " so that later code never meets null,
                            // and its index is queued for the move below.
                            if (_words[i] == null || _words[i] == "")
                            {
                                _words[i] = " ";
                                //Remember the empty word, filled from the next word below
                                needBypass[wordCount] = i;
                                wordCount++;
                            }
                            else // 去掉注釋
                            {
                                string s = _words[i];

                                int posA, posB;

                                // Mode "0" repeatedly cuts from the first '(' to the first ')'.
                                // For example, "a(b)c(d)e" becomes "ace".
                                if (tagtype.Equals("0"))
                                {
                                    while (true)
                                    {
                                        posA = s.IndexOf("(");
                                        posB = s.IndexOf(")");
                                        if (posA != -1 && posB != -1)
                                        {

                                            s = s.Substring(0, posA) + s.Substring(posB + 1, s.Length - posB - 1);

                                        }
                                        else
                                            break;
                                    }
                                }
                                else if (tagtype.Equals("1"))
                                {
                                    // posA and posB are the search starts for '(' and ')'. For
                                    // example, "a(1)b(c)d" becomes "ab(c)d": the digit span is
                                    // cut, and the search then steps past "(c)" because 'c' is not
                                    // a digit.
                                    posA = 0;
                                    posB = posA + 1;
                                    while (true)
                                    {
                                        if (s.Length < posA + 1)
                                        {
                                            break;
                                        }
                                        posA = s.IndexOf("(", posA);
                                        posB = s.IndexOf(")", posB);


                                        if (posA != -1 && posB != -1)
                                        {
                                            // Reads the char right after '('. A '(' at the very
                                            // end of the text makes this Substring throw, which
                                            // the outer catch reports.
                                            if (Char.IsDigit(s.Substring(posA + 1, 1).ToCharArray()[0]))
                                            {
                                                s = s.Substring(0, posA) + s.Substring(posB + 1, s.Length - posB - 1);
                                                // The shortened text may end before the old ")",
                                                // so the next ")" is searched from the cut.
                                                posB = posA;
                                            }
                                            else
                                            {
                                                posA = posB + 1;
                                                posB = posA + 1;
                                            }
                                        }
                                        else
                                        {

                                            break;
                                        }
                                    }
                                }
                                else if (tagtype.Equals("2"))
                                {
                                    // Same walk as mode "1", but it cuts spans that start with a
                                    // letter. For example, "a(1)b(c)d" becomes "a(1)bd".
                                    posA = 0;
                                    posB = posA + 1;
                                    while (true)
                                    {
                                        if (s.Length < posA + 1)
                                        {
                                            break;
                                        }
                                        posA = s.IndexOf("(", posA);
                                        posB = s.IndexOf(")", posB);


                                        if (posA != -1 && posB != -1)
                                        {
                                            if (Char.IsLetter(s.Substring(posA + 1, 1).ToCharArray()[0]))
                                            {
                                                s = s.Substring(0, posA) + s.Substring(posB + 1, s.Length - posB - 1);
                                                // The shortened text may end before the old ")",
                                                // so the next ")" is searched from the cut.
                                                posB = posA;
                                            }
                                            else
                                            {
                                                posA = posB + 1;
                                                posB = posA + 1;
                                            }
                                        }
                                        else
                                        {

                                            break;
                                        }
                                    }
                                }
                                // The stripped text replaces the decoded text.
                                _words[i] = s;
                            }
                            

                            // j has already moved to the next record, so this is the start offset
                            // for the next record's length.
                            currentPosition = _wordPointer[j];
                        }
                        //Move the next non-empty word into each empty word
                        for (i = 0; i < wordCount; i++)
                        {
                            // For each queued empty verse, the loop scans past blanks, moves the
                            // first non-empty verse into the empty slot and blanks that verse's
                            // old slot. k skips the queued entries it passed. For example, ["A","
                            // "," ","D"] becomes ["A","D"," "," "].
                            int k = 0;
                            j = needBypass[i] + 1;
                            while (_words[j].Equals(" "))
                            {
                                j++;
                                k++;
                            }
                            _words[needBypass[i]] = _words[j];
                            _words[j] = " ";
                            i = i + k;
                        }
                        /////////////////////////////////////
                        repeat = 0;
                    }
                    catch (Exception e)
                    {
                        // The type name must match exactly, so subclasses such as
                        // FileNotFoundException take the message-box branch instead of a retry.
                        if (e.GetType().FullName.Equals("System.IO.IOException"))
                        {
                            // Reopens the file and reloads everything from scratch. The nested
                            // loadData has withEvent false, so only the outer call raises the
                            // event.
                            closeFile();
                            if (openFile(_fqn))
                            {
                                _isOpened = true;
                                loadHeader();
                                loadIndex();
                                loadData(false, false);
                            }
                            // Each IOException uses up one of the three passes. After the last
                            // one, the loop ends and the event still fires with whatever _words
                            // holds.
                            repeat--;
                        }
                        else
                        {
                            repeat = 0;
                            MessageBox.Show("[E] B LD:" + e.Message);
                        }
                    }
                }
            }
            /////////////////////////////////////
            if (withEvent)//when loading version, all book not loaded
            {
                if (DataLoadedEvent != null)
                {
                    // Also raised after a failed load or when isRepeat is true, so handlers can
                    // get an older or partly filled array.
                    DataLoadedEvent(_words);
                }
            }
            /////////////////////////////////////
            System.GC.Collect();
        }
        /// <summary>
        /// At book 0, nothing changes and 0 is returned. Otherwise the cursor moves to chapter 0,
        /// verse 0 of the previous book and the chapter is reloaded with DataLoadedEvent.
        /// </summary>
        public int loadPrevBook()
        {
            if (_curBook > 0)
            {
                _curBook--;
                _curVerse = 0;
                _curChapter = 0;
                loadData(true, false);
            }

            return _curBook;
        }
        /// <summary>
        /// At the last book, nothing changes. The returned book can be 40 instead of the stepped
        /// value when a demo edition forces it.
        /// </summary>
        public int loadNextBook()
        {
            if (_curBook < BIBLE_NUMBER - 1)
            {
                _curBook++;
                _curVerse = 0;
                _curChapter = 0;
                loadData(true, false);
            }
            return _curBook;
        }
        /// <summary>
        /// Steps back one chapter. From chapter 0 it moves to the last chapter of the previous
        /// book, for example book 2, chapter 0 to book 1, chapter _maxChapter[1] - 1. toLast picks
        /// that chapter's last verse instead of verse 0. At book 0, chapter 0, nothing changes.
        /// </summary>
        public int loadPrevChapter(bool toLast)
        {
            if (_curChapter > 0)
            {
                _curChapter--;
                if (toLast)
                {
                    _curVerse = _maxVerse[_chpPointer[_curBook] + _curChapter] - 1;
                }
                else
                {
                    _curVerse = 0;
                }
                loadData(true, false);
            }
            else if (_curBook > 0)
            {
                // Moves to the last chapter of the previous book.
                _curBook--;
                _curChapter = _maxChapter[_curBook] - 1;
                if (toLast)
                {
                    _curVerse = _maxVerse[_chpPointer[_curBook] + _curChapter] - 1;
                }
                else
                {
                    _curVerse = 0;
                }
                loadData(true, false);
            }

            return _curChapter;
        }
        /// <summary>
        /// Steps forward one chapter, moving to chapter 0 of the next book after the last chapter.
        /// At the last chapter of the last book, nothing changes. Only the chapter is returned, so
        /// callers read Book to see whether the book changed.
        /// </summary>
        public int loadNextChapter(bool isLast)
        {
            if (_curChapter < _maxChapter[_curBook] - 1)
            {
                _curChapter++;
                if (isLast)
                {
                    _curVerse = _maxVerse[_chpPointer[_curBook] + _curChapter] - 1;
                }
                else
                {

                    _curVerse = 0;
                }
                loadData(true, false);
            }
            else if (_curBook < BIBLE_NUMBER - 1)
            {
                _curBook++;
                _curChapter = 0;
                if (isLast)
                {
                    _curVerse = _maxVerse[_chpPointer[_curBook] + _curChapter] - 1;
                }
                else
                {
                    _curVerse = 0;
                }
                loadData(true, false);
            }
            return _curChapter;
        }
        /// <summary>
        /// Returns true only when the position changes, every index is in range and isLoad is set.
        /// With isLoad false, a valid new position is still stored but false is returned.
        /// </summary>
        public bool setBCV(int book, int chapter, int verse, bool isLoad)
        {
            if (_curBook != book || _curChapter != chapter || _curVerse != verse)
            {
                if (book >= 0 && book < BIBLE_NUMBER
                    && chapter >= 0 && chapter < _maxChapter[book]
                    && verse >= 0 && verse < _maxVerse[_chpPointer[book] + chapter])
                {
                    // When the book and chapter are unchanged, only the verse moved, so
                    // VerseUpdateEvent is raised and no record is read.
                    bool repeated = (_curBook == book && Chapter == chapter);
                    _curBook = book;
                    _curChapter = chapter;
                    _curVerse = verse;
                    if (isLoad)
                    {

                        //Check repetition and false
                        if (repeated)
                        {
                            if (VerseUpdateEvent != null)
                            {
                                VerseUpdateEvent(_curVerse);
                            }
                        }
                        else
                        {
                            // repeated is always false on this branch, so the chapter is read
                            // again.
                            loadData(true, repeated);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same bounds as setBCV, checked without moving the cursor. The book must be checked first
        /// because it indexes _maxChapter.
        /// </summary>
        public bool verifyBCV(int book, int chapter, int verse)
        {
            if (book < 0 || book >= BIBLE_NUMBER)
                return false;
            if (chapter < 0 || chapter >= _maxChapter[book])
                return false;
            if (verse < 0 || verse >= _maxVerse[_chpPointer[book] + chapter])
                return false;
            return true;
        }
        public String[] Words
        {
            get
            {
                return _words;
            }
        }
        /// <summary>
        /// Clamps the book instead of failing, so -3 reads book 0 and 70 reads book 65.
        /// </summary>
        public int getMaxChapter(int book)
        {
            if (book < 0)
            {
                book = 0;
            }
            else if (book >= _maxChapter.Length)
            {
                book = _maxChapter.Length - 1;
            }
            return _maxChapter[book];
        }
        /// <summary>
        /// Clamps the book first and then the chapter within that book, so out-of-range input
        /// returns the nearest valid chapter's verse count.
        /// </summary>
        public int getMaxVerse(int book, int chapter)
        {
            if (book < 0)
            {
                book = 0;
            }
            else if (book >= _maxChapter.Length)
            {
                book = _maxChapter.Length - 1;
            }
            if (chapter < 0)
            {
                chapter = 0;
            }
            else if (chapter >= _maxChapter[book])
            {
                chapter = _maxChapter[book] - 1;
            }
            return _maxVerse[_chpPointer[book] + chapter];
        }
        /// <summary>
        /// Counts the chapters between two positions, inclusive, using flat chapter rows. For
        /// example, rows 10 and 12 give 3. A book index out of range throws inside the try and
        /// gives 0.
        /// </summary>
        public int getChapterNumber(
            int fromBook, int fromChapter, int toBook, int toChapter)
        {
            int result = 0;
            try
            {
                int startPointer = _chpPointer[fromBook] + fromChapter;
                int endPointer = _chpPointer[toBook] + toChapter;
                result = (endPointer - startPointer) + 1;
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Setting a valid new book resets to chapter 0, verse 0 and reloads. Out-of-range or
        /// unchanged values are ignored.
        /// </summary>
        public int Book
        {
            get
            {
                return _curBook;
            }
            set
            {
                if (value >= 0 && value < BIBLE_NUMBER && value != _curBook)
                {
                    _curBook = value;
                    _curVerse = 0;
                    _curChapter = 0;
                    loadData(true, false);
                }
            }
        }
        public int Chapter
        {
            get
            {
                return _curChapter;
            }
            // Accepts only a valid new chapter of the current book, resets the verse to 0 and
            // reloads.
            set
            {
                if (value >= 0 && value < _maxChapter[_curBook] && value != _curChapter)
                {
                    _curChapter = value;
                    _curVerse = 0;
                    loadData(true, false);
                }
            }
        }
        public int Verse
        {
            get
            {
                return _curVerse;
            }
            // Only moves the cursor and raises no event. Before the chapter tables are loaded
            // (header-only mode) any value is accepted.
            set
            {
                if (_maxVerse == null)
                {
                    _curVerse = value;
                }
                else if (value >= 0 && value < _maxVerse[_chpPointer[_curBook] + _curChapter])
                {
                    _curVerse = value;
                }
            }
        }
        public String Prefix
        {
            get
            {
                return _prefix;
            }
        }
        public int Type
        {
            get
            {
                return _type;
            }
        }
        public bool SearchStop
        {
            get
            {
                return _searchStopped;
            }
            // Any assignment requests a stop. SearchData checks the flag before each verse and
            // clears it when it stops.
            set
            {
                _searchStopped = true;
            }
        }
        /// <summary>
        /// Number of valid packed positions in the buffer from the last search.
        /// </summary>
        public int FoundNumber
        {
            get
            {
                return _colCount;
            }
        }
        public bool IsDemo
        {
            get
            {
                return _isDemo;
            }
        }
        public char IsRtoL
        {
            get
            {
                return _isRtoL;
            }
        }
        public int BibleType
        {
            get
            {
                return _type;
            }
        }
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
        }
        public int Version
        {
            get
            {
                return _version;
            }
        }
        public String BibleName
        {
            get
            {
                return _bibleName;
            }
        }
        /// <summary>
        /// Null for files below version 2.
        /// </summary>
        public char[] MatchingSyek
        {
            get
            {
                return _matchingSyek;
            }
        }
        /////////////////////////////////////////////////////////////////////
        //Below is searching implementation
        public bool startSearch(
            string searchWords,
            int sb, int sc, int sv,
            int eb, int ec, int ev)
        {
            //Verify searchWords string before start searching
            if (!_isOpened)
            {
                // The file must be open, every bound must be non-negative, the phrase must be
                // non-empty and no search may be running.
                return false;
            }
            else if (sb < 0 || sc < 0 || sv < 0 || eb < 0 || ec < 0 || ev < 0
                || searchWords.Length <= 0 || _isStartSearching)
            {
                return false;
            }
            else
            {
                // Packs the bounds like a BCV so that positions compare as plain ints. For
                // example, book 1, chapter 2, verse 3 gives 0x010203.
                int sbcv = ((sb & 0xFF) << 16) | ((sc & 0xFF) << 8) | (sv & 0xFF);
                int ebcv = ((eb & 0xFF) << 16) | ((ec & 0xFF) << 8) | (ev & 0xFF);
                int i;
                //Check ordering, search start must be earlier than end verse
                char[] keyWords = searchWords.ToCharArray();
                // Every character of the phrase must have an index entry, and an entry whose flag
                // byte is 1 rejects the whole phrase.
                for (i = 0; i < keyWords.Length; i++)
                {
                    if (keyWords[i] >= _searchIndex.Length)
                    {
                        return false;
                    }
                    else if ((keyWords[i] > _searchIndex.Length - 1) || (keyWords[i] < 0))
                    {
                        return false;
                    }
                    //1. support for duplicated chinese char, limit 256 char
                    else if (((_searchIndex[keyWords[i]] >> 48) & 0xFF) == 1)
                    {
                        // Returning false here leaves _isStartSearching false, so the caller may
                        // try another phrase.
                        return false;
                    }
                    // Narrows the range to what every character allows. A character whose start
                    // bound is later than the current start raises it: for example, 0x280000 moves
                    // the start to book 40, chapter 0, verse 0. A smaller end bound lowers the end
                    // in the same way.
                    long wbcv = _searchIndex[keyWords[i]];
                    if (((wbcv >> 24) & 0xFFFFFF) > sbcv)
                    {
                        sb = (int)((wbcv >> 40) & 0xFF);
                        sc = (int)((wbcv >> 32) & 0xFF);
                        sv = (int)((wbcv >> 24) & 0xFF);
                        sbcv = ((sb & 0xFF) << 16) | ((sc & 0xFF) << 8) | (sv & 0xFF);
                    }
                    if (((wbcv) & 0xFFFFFF) < ebcv)
                    {
                        eb = (int)((wbcv >> 16) & 0xFF);
                        ec = (int)((wbcv >> 8) & 0xFF);
                        ev = (int)(wbcv & 0xFF);
                        ebcv = ((eb & 0xFF) << 16) | ((ec & 0xFF) << 8) | (ev & 0xFF);
                    }
                }

                // The flag is set before SearchData runs. A nested startSearch, for example from
                // an event handler, is refused until the flag is cleared.
                if (!_isStartSearching)
                {
                    _isStartSearching = true;
                    _searchWords = searchWords;
                    _sb = sb;
                    _sc = sc;
                    _sv = sv;
                    _eb = eb;
                    _ec = ec;
                    _ev = ev;
                    // Runs on the calling thread, so SearchCompleteEvent fires before startSearch
                    // returns true.
                    SearchData();
                }
                return true;
            }
        }
        /// <summary>
        /// Reads verse records in order from the stored start to the stored end. Each record is
        /// decrypted, decoded and checked for the phrase. A hit is recorded as a packed BCV only if
        /// the phrase is still present after the first "&lt;hd...&gt;" tag is removed. Failures are
        /// shown in a message box, and the running flag is cleared in every case.
        /// </summary>
        private void SearchData()
        {
            try
            {
                //Change cursor from start book to end book from start chapter to end chapter
                //from start verse to end verse.
                //Show wait cursor
                Cursor.Current = Cursors.WaitCursor;
                int book, lastChapter, chapter, recordPtr, verse, verseRow, lastVerse;
                int pos;
                // Hits from an earlier search are discarded by resetting the count. The buffer
                // itself is reused.
                _colCount = 0;
                string verseText = "";
                // Clears any stop request left over from before this search.
                _searchStopped = false;

                // verseRow is the global verse row. Like loadData, the code seeks once and then
                // reads records in order.
                verseRow = _verPointer[_chpPointer[_sb] + _sc] + _sv;
                // Like loadData, the method seeks once and then reads records back to back, which
                // works because verseRow walks records in file order.
                recordPtr = _wordPointer[verseRow];
                _dr.BaseStream.Seek(recordPtr + _dataOffset, SeekOrigin.Begin);
                //Loop from start position pointer (SP)
                for (book = _sb; book <= _eb; book++)
                {
                    // Only the first book starts at the requested chapter, and only the last book
                    // stops early. Books in between run from chapter 0 to their last chapter.
                    if (book == _sb)
                    {
                        chapter = _sc;
                    }
                    else
                    {
                        chapter = 0;
                    }
                    if (book == _eb)
                    {
                        lastChapter = _ec;
                    }
                    else
                    {
                        lastChapter = _maxChapter[book] - 1;
                    }
                    //Release pause
                    Thread.Sleep(10);
                    //To verse, compare
                    for (; chapter <= lastChapter; chapter++)
                    {
                        // Only the start chapter begins at the start verse, and only the end
                        // chapter ends at the end verse.
                        if (book == _sb && chapter == _sc)
                        {
                            verse = _sv;
                        }
                        else
                        {
                            verse = 0;
                        }
                        if (book == _eb && chapter == _ec)
                        {
                            lastVerse = _ev;
                        }
                        else
                        {
                            lastVerse = _maxVerse[_chpPointer[book] + chapter] - 1;
                        }
                        for (; verse <= lastVerse; verse++)
                        {
                            // Checked before each verse is read, so the reported book, chapter and
                            // verse is the first one not yet scanned.
                            if (_searchStopped
                                || (_colCount >= _col.Length))//result array is full
                            {
                                // Both flags are cleared before the event, so the handler may
                                // start a new search.
                                _searchStopped = false;
                                _isStartSearching = false;
                                System.GC.Collect();
                                Cursor.Current = Cursors.Default;
                                if (SearchCompleteEvent != null)
                                {
                                    SearchCompleteEvent(book, chapter, verse, _col, _colCount);
                                }
                                return;
                            }
                            // The record length is the next offset minus this one, as in loadData.
                            if (verseRow < _wordPointer.Length - 1)
                            {
                                pos = _wordPointer[verseRow + 1] - recordPtr;
                                verseRow++;
                            }
                            else
                            {
                                pos = (int)(_fl - recordPtr);
                            }
                            byte[] plainTextData;

                            byte[] inRawData = new byte[pos];
                            _dr.Read(inRawData, 0, pos);

                            // Decryption is per record, the same as in loadData.
                            plainTextData = pelvovio.lib.Decrypt.decryptData(inRawData);
                            switch (_type)
                            {
                                case (int)BIBLE_TYPE.UTF8:

                                    verseText = _utf8.GetString(plainTextData, 0, plainTextData.Length);
                                    break;
                                case (int)BIBLE_TYPE.ASCII:

                                    // ASCII text is lowercased before matching, so the caller
                                    // passes a lowercase phrase for ASCII editions.
                                    verseText = _ascii.GetString(plainTextData, 0, plainTextData.Length).ToLower();
                                    break;
                            }

                            // String.IndexOf(string) compares using the current culture. A whole
                            // verse is recorded at most once, however often the phrase occurs in
                            // it.
                            if (verseText.IndexOf(_searchWords) >= 0)
                            {
                                int headingStart;
                                int headingEnd;
                                string textWithoutHeading;
                                // Only the first "<hd" tag is removed, from "<hd" through the next
                                // '>'. For example, "<hd x>love" searched for "x" becomes "love"
                                // and is not counted.
                                headingStart = verseText.IndexOf("<hd");
                                headingEnd = 0;

                                if (headingStart >= 0)
                                {
                                    headingEnd = verseText.IndexOf(">", headingStart);
                                    // A tag at position 0 has no text before it, so only the tail
                                    // is kept.
                                    if (headingStart > 0)
                                    {
                                        textWithoutHeading = verseText.Substring(0, headingStart) + verseText.Substring(headingEnd + 1);
                                    }
                                    else
                                    {
                                        textWithoutHeading = verseText.Substring(headingEnd + 1);
                                    }
                                    if (textWithoutHeading.IndexOf(_searchWords) >= 0)
                                    {
                                        //Convert to cursor position
                                        pos = ((book & 0xFF) << 16) | ((chapter & 0xFF) << 8) | (verse & 0xFF);

                                        // The hit is stored in the same packed form that setBCV's
                                        // caller can unpack: book<<16 | chapter<<8 | verse.
                                        _col[_colCount] = pos;
                                        _colCount++;

                                    }
                                }
                                else
                                {
                                    //Convert to cursor position
                                    pos = ((book & 0xFF) << 16) | ((chapter & 0xFF) << 8) | (verse & 0xFF);

                                    _col[_colCount] = pos;
                                    _colCount++;
                                }
                               
                            }

                            // verseRow already points at the next record, so its offset becomes
                            // the base for the next length.
                            recordPtr = _wordPointer[verseRow];
                        }
                    }
                }
                System.GC.Collect();
                Cursor.Current = Cursors.Default;
                if (SearchCompleteEvent != null)
                {
                    // -1 for book, chapter and verse tells the handler that the whole range was
                    // scanned.
                    SearchCompleteEvent(-1, -1, -1, _col, _colCount);
                }
            }
            catch (Exception e)
            {
                // Errors are reported here and SearchCompleteEvent is not raised. The flag below
                // is still cleared.
                MessageBox.Show("[E] B SD: " + e.Message);
            }
            _isStartSearching = false;
        }
        /// <summary>
        /// Returns the first book index whose short name equals refName under a culture-sensitive,
        /// case-sensitive compare, or -1 when none matches.
        /// </summary>
        public int getShortNameIndex(string refName)
        {
            int result = -1;
            for (int i = 0; i < _shortBookName.Length; i++)
            {
                if (string.Compare(refName, _shortBookName[i]) == 0)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Moves the packed position bcv forward by chpDiff chapters across book boundaries and
        /// clamps the result to eBook/eChapter. isLastVerse aims one chapter earlier and returns
        /// that chapter's last verse instead of verse 0. The result is a packed BCV.
        /// </summary>
        public int getNextBCV(int bcv, int eBook, int eChapter, int chpDiff, bool isLastVerse)
        {
            int result = 0;
            //Verify end point first, to avoid un-necessary loop
            int cBook = (bcv >> 16) & 0xFF;
            // Unpacks bcv the same way the constructor unpacks its BCV argument.
            int cChapter = (bcv >> 8) & 0xFF;
            int cVerse = bcv & 0xFF;
            if (_bookToCPtr == null)
            {
                // The book start table is built on first use and is kept as-is afterwards.
                buildB2CPtr();
            }
            int currentPos = _bookToCPtr[cBook] + cChapter;
            int endPos = _bookToCPtr[eBook] + eChapter;
            int nextPos = currentPos + chpDiff;
            if (isLastVerse)
            {
                // For example, with chpDiff 10 and isLastVerse, the target is the last verse of
                // the ninth chapter after the current one.
                nextPos--;
            }
            // A target past the end returns the end chapter, at verse 0 or at that chapter's last
            // verse.
            if (nextPos > endPos)
            {
                cVerse = 0;
                if (isLastVerse)
                {
                    cVerse = _maxVerse[_chpPointer[eBook] + eChapter] - 1;
                }
                result = ((eBook & 0xFF) << 16) | ((eChapter & 0xFF) << 8) | (cVerse & 0xFF);
            }
            else
            {
                // Scans book starts from the next book. The first book that starts beyond nextPos
                // means the target lies in the book before it. For example, with book 1 starting
                // at row 50 and book 2 at row 90, nextPos 51 gives book 1, chapter 1.
                int i = cBook + 1;
                while (true)
                {
                    //Init variable 
                    if (i >= _bookToCPtr.Length)
                    {
                        // Beyond the last book start, the last book is used and the chapter is
                        // clamped to its final chapter.
                        cBook = _bookToCPtr.Length - 1;
                        cChapter = nextPos - _bookToCPtr[cBook];
                        if (cChapter > _maxChapter[cBook] - 1)
                        {
                            cChapter = _maxChapter[cBook] - 1;
                        }
                        cVerse = 0;
                        if (isLastVerse)
                        {
                            cVerse = _maxVerse[_chpPointer[cBook] + cChapter] - 1;
                        }
                        result = ((cBook & 0xFF) << 16) | ((cChapter & 0xFF) << 8) | (cVerse & 0xFF);
                        break;
                    }
                    else if (_bookToCPtr[i] > nextPos)
                    {
                        // The chapter is the offset of nextPos from the start of the book before
                        // i.
                        cBook = i - 1;
                        cChapter = nextPos - _bookToCPtr[i - 1];
                        cVerse = 0;
                        if (isLastVerse)
                        {
                            cVerse = _maxVerse[_chpPointer[cBook] + cChapter] - 1;
                        }
                        result = ((cBook & 0xFF) << 16) | ((cChapter & 0xFF) << 8) | (cVerse & 0xFF);
                        break;
                    }
                    else if (_bookToCPtr[i] > endPos)
                    {
                        cVerse = 0;
                        if (isLastVerse)
                        {
                            cVerse = _maxVerse[_chpPointer[eBook] + eChapter] - 1;
                        }
                        result = ((eBook & 0xFF) << 16)
                            | ((eChapter & 0xFF) << 8 | (cVerse & 0xFF));
                        break;
                    }
                    // Otherwise, the next book's start is tested.
                    i++;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the start row of each book from the previous book's start plus its chapter count.
        /// For example, with a start of 0 and 50 chapters, book 1 starts at 50.
        /// </summary>
        private void buildB2CPtr()
        {
            _bookToCPtr = new int[BIBLE_NUMBER];
            _bookToCPtr[0] = 0;
            for (int i = 1; i < BIBLE_NUMBER; i++)
            {
                // This reads only the entries of book i - 1, so _chpPointer[BIBLE_NUMBER - 1] is
                // never used here.
                _bookToCPtr[i] = _chpPointer[i - 1] + _maxChapter[i - 1];
            }
        }
    }
}

/*
 * Loads a binary dictionary data file into memory and answers lookups and searches against it. The
 * constructor derives a prefix from the path and calls init, which opens the file and then reads,
 * in a fixed order, the header, the image index and the master section (word list, content
 * pointers, letter partitions and category lists). It then preloads every translation. All reads
 * go in sequence through one BinaryReader, so each read step depends on the stream position the
 * previous step left. Later calls seek that same reader to stored offsets to fetch an entry's
 * translation and explanation or raw image bytes, while searches match against the in-memory words
 * and translations.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Collections;

using pelvovio.lib;

namespace pelvovio.db {
    /// <summary>
    /// Holds one open reader on the data file plus arrays indexed by entry number. _word, _trans,
    /// _catalog and _wordPointer each have one slot per entry, so an entry id that is valid for one
    /// of them is valid for all.
    /// </summary>
    public class Dict : IData {
        public delegate void ErrorMessageDelegate(string message);
        public const string REGISTRYKEY = @"SOFTWARE\FENNORIX";

        public event ErrorMessageDelegate errorMessage;  

        /// <summary>
        /// Static, so every Dict instance shares it, and each header read replaces the names from
        /// any file loaded before. It stays null when the header version is 0.
        /// </summary>
        public static String[] CATALOG_NAME;
        public static int MIN_VERSION = 1;
        public static int MAX_VERSION = 1;
        private string _prefix;
        private UTF8Encoding _utf8;
        private StreamReader _sr;
        private BinaryReader _br;
        private int _version;
        private string _title, _translation = "", _explanation = "";
        private int _entryTotal;
        private bool _isDemo, _checkOnly;
        /// <summary>
        /// One header byte cast to char; it is only set when the header starts with 0x23.
        /// </summary>
        private char _isRtoL;
        private char[] _matchingSyek;
        private string[] _word , _trans;
        /// <summary>
        /// Category number of each entry, filled from the _col lists; an entry listed in no
        /// category keeps 0.
        /// </summary>
        private byte[] _catalog;
        /// <summary>
        /// Absolute file offset of each entry's content block: a byte-length translation followed
        /// by an Int16-length explanation.
        /// </summary>
        private int[] _wordPointer;
        private GfxItem _gfx;
        /// <summary>
        /// Start index in the word arrays of each partition. Letters 'A' to 'Z' use slots 4 to 29,
        /// so 'A' starts at _firstNumber[4].
        /// </summary>
        private int[] _firstNumber;
        /// <summary>
        /// For each category, the entry indices that belong to it, as read from the file.
        /// </summary>
        private int[][] _col;
        private string _path;

        /// <summary>
        /// Set while preload runs; searchWords and searchWordsInContent sleep in 500 ms steps until
        /// it is cleared.
        /// </summary>
        private bool _preloading;

        /// <summary>
        /// Last id and word handed out by getContent(int); they are -1 and empty until the first
        /// lookup.
        /// </summary>
        private int _lastID;
        private string _lastWord;

        public Dict(string fullPath, bool checkHeaderOnly) {
            _checkOnly = checkHeaderOnly;

            int pos = 0, slashpos = 0;
            slashpos = fullPath.LastIndexOf("\\");
            _path = fullPath;
            pos = fullPath.IndexOf("dict.dat", slashpos + 1);
            // The prefix is the text between the last backslash and "dict.dat", so
            // "C:\data\endict.dat" gives "en". If "dict.dat" does not follow the last backslash,
            // IndexOf returns -1 and Substring throws from the constructor.
            _prefix = fullPath.Substring(slashpos + 1, pos - slashpos - 1);

            _lastID = -1;
            _lastWord = "";

            _utf8 = new UTF8Encoding();
            init();
        }
        /// <summary>
        /// Drops the image index and closes the reader when the object is finalized.
        /// </summary>
        ~Dict() {
           
            _gfx = null;
            closeFile();
        }

        public void init() {
            try {
                // A missing file only shows a message box, and the object is left with null header
                // fields and arrays.
                if (!openFile()) {
                    MessageBox.Show("[E] No data file exists.");
                    return;
                }
                readHeader();

                // With checkHeaderOnly set, only the title, version, flags and catalog names are
                // read, and the word arrays stay null.
                if (!_checkOnly) {
                    readGfx();
                    readMaster();
                }

            } catch (Exception ex) {
                // Any read error during loading is shown in a message box instead of reaching the
                // caller.
                MessageBox.Show("[E] D I: " + ex.Message);
            }
        }

        private void readHeader() {
            _br.BaseStream.Seek(0, SeekOrigin.Begin);
            byte bs = _br.ReadByte();

            _version = bs;
            byte flag=0;

            // A first byte of 0x23 marks an extended header, followed by a version byte, a flag
            // byte, a right-to-left byte and 35 bytes for _matchingSyek. Otherwise that first byte
            // is itself the version, no flag is read, and _isDemo ends up false.
            if (_version == 0x23) {
                _version = _br.ReadByte();
                flag = _br.ReadByte();
                _isRtoL = (char)_br.ReadByte();
                byte[] syek = _br.ReadBytes(35);

                _matchingSyek = new char[syek.Length];
                for (int i = 0; i < syek.Length; i++) {
                    _matchingSyek[i] = (char)syek[i];
                }
            }

            //check demo version
            if (flag == 1) {
                _isDemo = true;
            } else {
                _isDemo = false;
            }

            //version 0
            int len = _br.ReadInt32();
            char[] ch = new char[len];
            // The title is stored as an Int32 count followed by twice that many bytes, which are
            // decoded as UTF-8. The string's length is whatever the decoding yields.
            ch = _utf8.GetChars(_br.ReadBytes(len * 2));
            _title = new string(ch, 0, ch.Length);

            int catalogNum = 0;
            ArrayList list = new ArrayList();


            //version 1 and higher 
            if (_version > 0) {
                // Two bytes form a big-endian count, high byte first, because C# evaluates
                // operands left to right; bytes 0x01 0x02 give 258.
                catalogNum = (_br.ReadByte() << 8 & 0xff00) | _br.ReadByte();

                CATALOG_NAME = new String[catalogNum];
                for (int i = 0; i < catalogNum; i++) {
                    // Each catalog name is a one-byte length followed by that many UTF-8 bytes, so
                    // a name is at most 255 bytes.
                    byte catSize = _br.ReadByte();
                    list.Add(catSize);
                    byte[] catBytes = _br.ReadBytes(catSize);
                    String catName = _utf8.GetString(catBytes, 0, catBytes.Length);
                    CATALOG_NAME[i] = catName;
                }
            }
        }

        private void readGfx() {
            // The image section starts with a one-byte item count, so it holds at most 255 items.
            // Each item is a UInt16 id, a byte-length word, a byte-length subject and an
            // Int32-length data blob.
            int len = 0, itemSize = _br.ReadByte();
            _gfx = new GfxItem(itemSize);

            byte[] b = null;
            short id = 0;
            string word = "", subject = "", filePos = "";

            for (int i = 0; i < itemSize; i++) {
                id = (short)_br.ReadUInt16();
                len = _br.ReadByte();
                b = _br.ReadBytes(len);
                word = new string(_utf8.GetChars(b));

                len = _br.ReadByte();
                b = _br.ReadBytes(len);
                subject = new string(_utf8.GetChars(b));

                len = _br.ReadInt32();
                // Only the blob's length and start offset are kept, as "length,position" text, and
                // the blob itself is skipped. getImageData(string) parses this text later to read
                // the bytes; a 1200-byte blob at offset 5000 is kept as "1200,5000".
                int pos = (int)_br.BaseStream.Position;
                filePos = len.ToString() + "," + pos.ToString();
                _br.BaseStream.Seek(len, SeekOrigin.Current);

                _gfx.addItem(i, id, word, subject, filePos);

                id = -1;
                word = "";
                subject = "";
                filePos = "";
            }
        }

        private void readMaster() {
            int j = 0;
            // The entry count is a signed Int16, so the table holds at most 32767 entries.
            int entryCount = _br.ReadInt16();
            int size = 0;
            _entryTotal = entryCount;
            int[] p = new int[entryCount];
            byte[] b = null;

            _word = new string[entryCount];
            _trans = new string[entryCount];
            _catalog = new byte[entryCount];
            _wordPointer = new int[entryCount];

            for (j = 0; j < entryCount; j++) {
                size = _br.ReadByte();
                // Each headword is a byte length followed by bytes that decryptData maps before
                // UTF-8 decoding.
                b = decryptData(_br.ReadBytes(size));

                _word[j] = new string(_utf8.GetChars(b));
                _wordPointer[j] = _br.ReadInt32();
            }

            // Seeking to the last entry's content and reading past its translation and explanation
            // leaves the stream at the partition table. This relies on the last pointer being the
            // highest content offset in the file.
            _br.BaseStream.Position = _wordPointer[_wordPointer.Length - 1];
            size = _br.ReadByte();
            b = _br.ReadBytes(size);
            size = _br.ReadInt16();
            b = _br.ReadBytes(size);

            // A one-byte partition count, followed by one Int16 start index per partition.
            int partition = _br.ReadByte();
            _firstNumber = new int[partition];
            for (j = 0; j < _firstNumber.Length; j++) {
                _firstNumber[j] = _br.ReadInt16();
            }


            int categoryCount = _br.ReadByte();
            int len=0;

            _col = new int[categoryCount][];
            for (j = 0; j < _col.Length; j++) {
                len = _br.ReadInt16();
                _col[j] = new int[len];
                for (int i = 0; i < len; i++) {
                    _col[j][i] = _br.ReadInt16();
                    // Each listed entry index is tagged with category number j. An index outside
                    // the entry count throws and aborts loading.
                    _catalog[_col[j][i]] = (byte)j;
                }
            }
            // Preloading needs the complete _wordPointer array, so it runs only after the master
            // section is read.
            preload();

        }

        //보관된 모든 단어에 대한 번역문을 초기에 읽어들임
        private void preload() {
            _preloading = true;

            int size = 0;
            byte[] b = null;

            try {
                // Only the translation part of each content block is read into _trans. If a read
                // fails, the loop stops and the error is reported with the last size read, through
                // errorMessage when a handler is attached. The remaining _trans slots stay null.
                for (int i = 0; i < _entryTotal; i++) {
                    _br.BaseStream.Seek(_wordPointer[i], SeekOrigin.Begin);
                    size = _br.ReadByte();
                    b = decryptData(_br.ReadBytes(size));
                    _trans[i] = new string(_utf8.GetChars(b));
                }
            } catch (Exception ex) {
                if (errorMessage != null) {
                    errorMessage("[E] D PL: " + ex.Message + ":" + size);
                }
            }

            _preloading = false;
        }
 

        public int Version { get { return _version; } }
        public string Title { get { return _title;  } }
        public string[] Word { get { return _word; } }
        public int[] WordPointer { get { return _wordPointer; } }

        private string getCatalog(int id) {
            string s = "";
            // Version 0 files leave CATALOG_NAME null, and a bad id is out of range. The bare
            // catch turns both cases into "ID = " followed by the id, for example "ID = 7".
            try {
                s = Dict.CATALOG_NAME[id];
            } catch {
                s = "ID = " + id;
            }
            return s;
        }

        private bool openFile() {
            if (!File.Exists(_path)) return false;
            // The BinaryReader wraps the StreamReader's base stream, and all reads go through _br.
            _sr = new StreamReader(_path);
            _br = new BinaryReader(_sr.BaseStream);
            return true;
        }

        public void closeFile() {
            // Locks on the instance and swallows any error from Close, so a second call raises
            // nothing.
            lock (this) {
                try {
                    if (_br != null) _br.Close();
                } catch {

                }
            }
        }

        private byte[] decryptData(byte[] originData) {
            byte[] decrypted = new byte[originData.Length];
            for (int i = 0; i < decrypted.Length; i++) {
                // Each byte is replaced by the Decrypt.decrypt entry at that byte's value, indexed
                // 0 to 255, so the output has the same length as the input.
                decrypted[i] = Decrypt.decrypt[originData[i]];
            }
            return decrypted;
        }
        
        public DictContent getContent(int id) {
            // Returns null for a negative id or one at or past the entry count.
            if (id < 0 || id >= _catalog.Length || id >= _word.Length) return null;

            int size = 0;
            byte[] b = null;
            int category = _catalog[id];

            // LastID and LastWord change on every call, including the calls that
            // searchWordsInContent makes.
            _lastID = id;
            _lastWord = _word[id];

            int num_of_try = 3;

            // An IOException, matched by exact type name so derived exception types are not
            // retried, closes and reopens the file and retries, up to 3 attempts in all. Any other
            // exception is reported through errorMessage and ends the loop.
            while (num_of_try > 0) {
                try {
                    _br.BaseStream.Seek(_wordPointer[id], SeekOrigin.Begin);
                    size = _br.ReadByte();
                    b = decryptData(_br.ReadBytes(size));
                    _translation = new string(_utf8.GetChars(b));
                    size = _br.ReadInt16();
                    b = decryptData(_br.ReadBytes(size));
                    _explanation = new string(_utf8.GetChars(b));
                    num_of_try = 0;
                } catch (Exception ex) {
                    if (ex.GetType().FullName.Equals("System.IO.IOException")) {
                        closeFile();
                        openFile();
                        num_of_try--;
                    } else {
                        num_of_try = 0;
                        if (errorMessage != null) {
                            errorMessage("[E] D GC: " + ex.Message + ":" + size);
                        }
                    }
                }
            }
            // _translation and _explanation are fields, so when every attempt fails, the returned
            // content carries the values from the last successful read.
            return new DictContent(id, _word[id], getCatalog(category), _translation, _explanation);
        }

        public ArrayList getAlphabetList(char ch) {
            ArrayList arr = new ArrayList();
            int start = 0,end = 0;
            // Only 'A' to 'Z' map to a partition. 'C' gives 67 - 65 + 4 = 6, which means the words
            // from _firstNumber[6] up to _firstNumber[7], and 'Z' runs to the end of the list. Any
            // other character leaves start and end at 0 and returns an empty list.
            if (ch >= 'A' && ch <= 'Z') {
                int v = ch - 65 + 4;
                start = _firstNumber[v];

                if (ch == 'Z') {
                    end = _word.Length;
                } else {
                    end = _firstNumber[v + 1];
                }
            }

            for (int j = start; j < end; j++) {
                arr.Add(_word[j]);
            }
            return arr;
        }

        public DictContent getContent(int ptr,string searchedWord) {
            int start = 0, end = 0;
            // The searched word is folded by replacedString first, so "éclair" becomes "ECLAIR",
            // and its first letter E selects partition 69 - 65 + 4 = 8. Leading non-letters are
            // skipped.
            char[] search = replacedString(searchedWord).ToCharArray();
            int search_i = 0;

            for(search_i=0;search_i<search.Length;search_i++) {
                if(Char.IsLetter(search[search_i])) break;
            }

            // Only upper-case 'A' to 'Z' have a partition; accented capitals are folded to them
            // first, and any other letter counts as no letter.
            if (search_i < search.Length && search[search_i] >= 'A' && search[search_i] <= 'Z') {
                int v = search[search_i] - 65 + 4;

                start = _firstNumber[v];
                if (search[search_i] == 'Z') {
                    end = _word.Length;
                } else {
                    end = _firstNumber[v + 1];
                }
            } else {
                start = 0;
                end = _word.Length;
            }

            // ptr is an offset inside the chosen partition, so the entry id is the partition start
            // plus ptr; start 120 and ptr 3 give id 123. The result is checked against the full
            // word range only.
            search_i = start+ptr;
            if (search_i >= 0 && search_i < _word.Length) {
                return getContent(search_i);
            } else return null;
        }

        public ArrayList searchWords(int range, String partialWord) {
            while (_preloading == true) {
                System.Threading.Thread.Sleep(500);
            }

            StringBuilder strBuilder = new StringBuilder();
            ArrayList arr = new ArrayList();

            int j = 0, end = 0;
            // The term is upper-cased and its apostrophes are removed, while each headword is
            // folded by replacedString, so "o'clock" searches for "OCLOCK". A match is a substring
            // hit in the folded headword or in the upper-cased translation. Each result is
            // "index:word", for example "42:apple".
            string search = partialWord.ToUpper().Replace("'", "");
            
            StringBuilder modified = new StringBuilder();

            //전체검색
            if (range == -1) {
                for (j = 0; j < _word.Length; j++) {                   
                    modified.Remove(0, modified.Length);
                    modified.Append(replacedString(_word[j]));
                    if (modified.ToString().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    } else if (_trans[j].ToUpper().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    }
                }
            }
            //일부 범주 검색
            else {
                // range -1 takes the branch above and searches every entry. Any other value is a
                // partition index into _firstNumber.
                int v = _firstNumber[range];

                int next = 0;
                if (range < _firstNumber.Length - 1) {
                    next = _firstNumber[range + 1];
                    // When the following partition starts lower than this one, the search runs to
                    // the end of the word list instead.
                    if (next < v) {
                        next = _word.Length;
                    }
                } else {
                    next = _word.Length;
                }

                for (j = v; j < next; j++) {
                    modified.Remove(0, modified.Length);
                    modified.Append(replacedString(_word[j]));
                    if (modified.ToString().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    } else if (_trans[j].ToUpper().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    }
                }
            }
            GC.Collect();
            return arr;
        }

        public ArrayList searchWordsInContent(int range, string partialWord) {
            while (_preloading == true) {
                System.Threading.Thread.Sleep(500);
            }

            ArrayList arr = new ArrayList();

            int j = 0;
            string search = partialWord.ToUpper();
            StringBuilder searchTmp = new StringBuilder();
            DictContent cont;
            StringBuilder strBuilder = new StringBuilder();
            bool isCategorySearch = false;
            bool isCategoryName = false;
            bool matchedCategory = false;
            string categoryText = "";
            string realSearch;

            // Three bracket forms switch to category matching, each needing at least three
            // characters. "[NAME]" applies only when the whole text, brackets included, equals a
            // catalog name, while "^NAME^" and "{NAME}" apply when the inner text equals one. The
            // term is upper-cased before this exact comparison, so only names stored in upper case
            // can match. An empty partialWord throws from Substring.
            if (search.Substring(0, 1) == "[" && search.Substring(search.Length - 1, 1) == "]" && search.Length >= 3) {
                realSearch = search;
                for (int i = 0; i < Dict.CATALOG_NAME.Length; i++) {
                    if (realSearch.Equals(Dict.CATALOG_NAME[i])) {
                        isCategorySearch = true;
                        categoryText = search.Substring(1,search.Length-2);
                        break;
                    }
                }
            }else if (search.Substring(0, 1) == "^" && search.Substring(search.Length - 1, 1) == "^" && search.Length >= 3) {
                realSearch = search.Substring(1, search.Length - 2);
                for (int i = 0; i < Dict.CATALOG_NAME.Length; i++) {
                    if (realSearch.Equals(Dict.CATALOG_NAME[i])) {
                        // "^NAME^" keeps headword and translation matching on NAME, then matches
                        // categories containing NAME and skips explanations.
                        isCategorySearch = true;
                        search = search.Substring(1, search.Length - 2);
                        categoryText = search;
                        break;
                    }
                }
            } else if (search.Substring(0, 1) == "{" && search.Substring(search.Length - 1, 1) == "}" && search.Length >= 3) {
                realSearch = search.Substring(1, search.Length - 2);
                for (int i = 0; i < Dict.CATALOG_NAME.Length; i++) {
                    if (realSearch.Equals(Dict.CATALOG_NAME[i])) {
                        // "{NAME}" matches entries whose category contains NAME, and otherwise
                        // entries whose explanation contains it.
                        isCategoryName = true;
                        search = search.Substring(1, search.Length - 2);
                        break;
                    }
                }
            }

            //전체검색
            if (range == -1) {
                // Each entry is tried in order: headword, then translation, then a full getContent
                // read for the category and explanation. An entry is therefore added at most once,
                // and only entries that miss both cheaper checks cost a disk read.
                for (j = 0; j < _word.Length; j++) {
                    strBuilder.Remove(0, strBuilder.Length);
                    strBuilder.Append(replacedString(_word[j]));
                    if (strBuilder.ToString().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    } else if (_trans[j].ToUpper().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    } else {
                        matchedCategory = false;
                        cont = getContent(j);

                        searchTmp.Remove(0,searchTmp.Length);
                        searchTmp.Append(cont.Catalog.ToUpper());

                        if (isCategorySearch) {
                            if (searchTmp.ToString().ToUpper().IndexOf(categoryText) >= 0) {
                                arr.Add(j + ":" + _word[j]);
                                matchedCategory = true;
                            }
                        } else if (isCategoryName) {
                            if (searchTmp.ToString().ToUpper().IndexOf(search) >= 0) {
                                arr.Add(j + ":" + _word[j]);
                                matchedCategory = true;
                            }
                        }

                        if (!isCategorySearch && !matchedCategory) {
                            searchTmp.Remove(0, searchTmp.Length);
                            // "<bb" and "<ref" are removed from the explanation before matching,
                            // so a search never finds those fragments.
                            searchTmp.Append(cont.Explanation.Replace("<bb", "").Replace("<ref", "").ToUpper());

                            if (searchTmp.ToString().ToUpper().IndexOf(search) >= 0) {
                                arr.Add(j + ":" + _word[j]);
                            }
                        }
                    }
                }
            }
            //일부 범주 검색
            else {
                int v = _firstNumber[range];
                int next = 0;
                if (range < _firstNumber.Length - 1) {
                    // The range ends at the next partition start, or at the end of the list for
                    // the last partition.
                    next = _firstNumber[range + 1];
                } else {
                    next = _word.Length;
                }

                for (j = v; j < next; j++) {
                    strBuilder.Remove(0, strBuilder.Length);
                    strBuilder.Append(replacedString(_word[j]));
                    if (strBuilder.ToString().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    } else if (_trans[j].ToUpper().IndexOf(search) >= 0) {
                        arr.Add(j + ":" + _word[j]);
                    } else {
                        matchedCategory = false;
                        cont = getContent(j);

                        searchTmp.Remove(0, searchTmp.Length);
                        searchTmp.Append(cont.Catalog.ToUpper());

                        if (isCategorySearch) {
                            if (searchTmp.ToString().ToUpper().IndexOf(categoryText) >= 0) {
                                arr.Add(j + ":" + _word[j]);
                                matchedCategory = true;
                            }
                        } else if (isCategoryName) {
                            if (searchTmp.ToString().ToUpper().IndexOf(search) >= 0) {
                                arr.Add(j + ":" + _word[j]);
                                matchedCategory = true;
                            }
                        }

                        if (!isCategorySearch && !matchedCategory) {
                            // The entry content is read again here, and the explanation is matched
                            // without removing any fragments.
                            cont = getContent(j);
                            searchTmp.Remove(0, searchTmp.Length);
                            searchTmp.Append(cont.Explanation.ToUpper());

                            if (searchTmp.ToString().ToUpper().IndexOf(search) >= 0) {
                                arr.Add(j + ":" + _word[j]);
                            }
                        }
                    }
                }
            }
            GC.Collect();
            return arr;
        }

        public ArrayList getImagePath(int id) {
            ArrayList arr = new ArrayList();
            // Moves the GfxItem cursor with setCurrentIndex over every item and returns one
            // GfxItemUnit per item whose ID equals id, so an entry can have several images or
            // none.
            for (int i = 0; i < _gfx.Count; i++) {
                _gfx.setCurrentIndex(i);
                if (_gfx.ID == id) {
                    GfxItemUnit item = new GfxItemUnit((short)id, _gfx.Word, _gfx.Subject, _gfx.FileName);
                    arr.Add(item);
                }
            }
            return arr;
        }

        public ArrayList getImagePath(int ptr,string searchedWord) {
            int start = 0;
            char[] search = replacedString(searchedWord).ToCharArray();
            int search_i = 0;

            for(search_i=0;search_i<search.Length;search_i++) {
                if(Char.IsLetter(search[search_i])) break;
            }

            // Uses the same first-letter partition as getContent(int, string) to turn an
            // in-partition offset into an entry id. With no letter from 'A' to 'Z', the offset
            // counts from entry 0.
            if (search_i < search.Length && search[search_i] >= 'A' && search[search_i] <= 'Z') {
                int v = search[search_i] - 65 + 4;
                start = _firstNumber[v];
            } else {
                start = 0;
            }

            return getImagePath(start + ptr);
        }

        public int LastID { get { return _lastID; } }
        public string LastWord { get { return _lastWord; } }

        public bool IsDemo { get { return _isDemo; } }
        
        private string replacedString(string inString) {
            // Upper-cases first, then maps the listed accented capitals to plain letters and drops
            // apostrophes and '¨', so "d'Été" becomes "DETE". Any other character passes through
            // unchanged.
            char[] ch = inString.ToUpper().ToCharArray();

            StringBuilder sb = new StringBuilder();
            sb.Remove(0, sb.Length);

            for (int i = 0; i < ch.Length; i++) {
                switch (ch[i]) {
                    case 'Á':
                    case 'Ä':
                        sb.Append('A');
                        break;
                    case 'Ç':
                        sb.Append('C');
                        break;
                    case 'È':
                    case 'É':
                    case 'Ē':
                    case 'Ě':
                        sb.Append('E');
                        break;

                    case 'Í':
                    case 'Î':
                        sb.Append('I');
                        break;

                    case 'Ñ':
                        sb.Append('N');
                        break;

                    case 'Ó':
                    case 'Ô':
                    case 'Ö':
                    case 'Ø':
                    case 'ō':
                        sb.Append('O');
                        break;

                    case 'Ü':
                        sb.Append('U');
                        break;
                    case 'Ž':
                        sb.Append('Z');
                        break;

                    case '\'':
                    case '¨':
                        break;

                    default:
                        sb.Append(ch[i]);
                        break;
                }
            }
            return sb.ToString();
        }

        public byte[] getImageData(string refData) {
            int v = refData.IndexOf(",");
            // Parses the "length,position" text built by readGfx, length first, so "1200,5000"
            // reads 1200 bytes from offset 5000. Text without a comma or with non-numeric parts
            // throws.
            int len = int.Parse(refData.Substring(0, v));
            int pos= int.Parse(refData.Substring(v + 1, refData.Length - v - 1));
            return getImageData(pos, len);
        }

        public byte[] getImageData(int ptr, int length) {
            byte[] b = null;
            // Returns null when the reader was never opened. ReadBytes returns fewer bytes when
            // the file ends early.
            if (_br != null) {
                _br.BaseStream.Seek(ptr, SeekOrigin.Begin);
                b = _br.ReadBytes(length);
            }
            return b;
        }

        public string Prefix { get { return _prefix; } }
        public char[] MatchingSyek { get { return _matchingSyek; } }
    }
}

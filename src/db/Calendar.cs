/*
 * Reads a binary calendar file whose header holds a title, flags, day names, a start date, a run
 * of per-day records and a named index. The constructor calls loadHeader once; it walks the whole
 * file, records where each day record begins in _dayPtrs, fills the parallel index lists and
 * closes the file. getContent later reopens the file and seeks to one day's record by its day
 * offset from the start date. It hands the decoded text and image to ContentEvent and ImageEvent
 * subscribers, so handlers must be attached before the call that should raise them.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using pelvovio.lib;

namespace pelvovio.db
{
    public class Calendar : IData
    {
        public enum ENCODING
        {
            ASCII, UTF8
        };

        public static int MIN_VERSION = 0x00;
        public static int MAX_VERSION = 0x00;

        /// <summary>
        /// Carriage return and line feed, used by getContent to rewrite line breaks in day text.
        /// </summary>
        public static char[] _ch = new char[]{(char)0x0d, (char)0x0a};
        public static string _0D0A = new string(_ch);
        public static string _0D = _ch[0].ToString();
        public static string _0A = _ch[1].ToString();

        public delegate void ImageDelegate(Image img);
        /// <summary>
        /// Raised by getContent with a Bitmap built from a day's image bytes, only when the stored
        /// image length is above zero.
        /// </summary>
        public event ImageDelegate ImageEvent;

        public delegate void ContentDelegate(string content);
        public event ContentDelegate ContentEvent;

        public delegate void IndexLoadedDelegate(ArrayList names, ArrayList layers, ArrayList refID, int maxLayer);
        /// <summary>
        /// Handlers receive the same ArrayList instances the class holds, so changes they make to
        /// them are seen by later loadIndex calls.
        /// </summary>
        public event IndexLoadedDelegate IndexLoadedEvent;

        #region Variable

        /// <summary>
        /// Absolute stream offsets, one per day record, each pointing at that record's 2-byte text
        /// length; the list index is the number of days after the start date.
        /// </summary>
        private ArrayList _dayPtrs;
        private UTF8Encoding _utf8;
        private StreamReader _sr;
        private BinaryReader _br;
        private string _path;
        /// <summary>
        /// _names, _layers and _refID are parallel lists where the same index describes one index
        /// entry.
        /// </summary>
        private ArrayList _names;
        private ArrayList _layers;
        private ArrayList _refID;
        /// <summary>
        /// Highest layer byte seen while reading the index; it starts at zero.
        /// </summary>
        private int _max_layer;
        private DateTime _startDate;

        private string _fileName;
        private string[] _dayName;
        private byte _encoding;
        private byte _dayPerWeek;
        private bool[] _dayFlags;

        private int _version;
        private bool _isDemo;

        private bool _isLock;

        private short _fd;

        private Char _startAs;
        private Char[] _matchingSyek;
        #endregion

        #region Property
        public string FileName
        {
            get { return _fileName; }
        }

        public int Version
        {
            get { return _version; }
        }

        public bool IsDemo
        {
            get { return _isDemo; }
        }

        public Char[] MatchingSyek
        {
            get { return _matchingSyek; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
        }

        public int NoOfDate
        {
            get { return _dayPtrs.Count; }
        }

        public bool[] DayPerWeek
        {
            get { return _dayFlags; }
        }

        public char StartAs
        {
            get { return _startAs; }
        }

        public bool IsLock
        {
            get { return _isLock; }
        }

        #endregion

        /// <summary>
        /// When the path is null or no file exists there, nothing is read: the lists stay empty,
        /// NoOfDate is 0 and the header properties keep their default values.
        /// </summary>
        public Calendar(string fullPath, bool checkHeaderOnly)
        {
            _dayPtrs = new ArrayList();
            _utf8 = new UTF8Encoding();

            _path = fullPath;

            _names = new ArrayList();
            _layers = new ArrayList();
            _refID = new ArrayList();
            if (_path != null && File.Exists(fullPath))            
                loadHeader();            
        }

        /// <summary>
        /// Any exception ends the read at that point: fields already set keep their values, later
        /// ones stay at their defaults, and the finally block still closes both readers.
        /// </summary>
        private void loadHeader()
        {
            byte bTemp = 0x00;

            try
            {
                _sr = new StreamReader(_path);
                _br = new BinaryReader(_sr.BaseStream);

                ArrayList titleBytes;

                bTemp = _br.ReadByte();

                // A first byte other than 0x7e skips all parsing, leaving the header fields at
                // their defaults and _dayPtrs empty.
                if (bTemp == 0x7e)
                {
                    bTemp = _br.ReadByte();
                    titleBytes = new ArrayList();
                    // The title runs up to the 0x5e byte, which is consumed but not kept; reaching
                    // the end of the stream first throws and ends the parse.
                    while (bTemp != 0x5e)
                    {
                        titleBytes.Add(bTemp);
                        bTemp = _br.ReadByte();
                    }                    

                    byte[] buffer = new byte[titleBytes.Count];
                    int i;
                    for (i = 0; i < buffer.Length; i++)
                    {
                        buffer[i] = (byte)titleBytes[i];
                    }

                    _fileName = _utf8.GetString(buffer, 0x00, buffer.Length);
                    _encoding = _br.ReadByte();
                    _version = _br.ReadByte();
                    bTemp = _br.ReadByte();
                    // Only the byte 'Z' sets the demo flag; any other value clears it.
                    if (bTemp == 'Z')
                        _isDemo = true;
                    else
                        _isDemo = false;

                    buffer = new byte[35];
                    // Each of the 35 bytes becomes one char with no text decoding; if fewer bytes
                    // remain, the rest of the array stays zero.
                    bTemp = (byte)_br.Read(buffer, 0x00, 35);
                    char[] ch = new char[buffer.Length];
                    for (i = 0; i < ch.Length; i++)
                    {
                        ch[i] = (char)buffer[i];
                    }
                    _matchingSyek = ch;

                    _dayPerWeek = _br.ReadByte();
                    _dayFlags = new bool[8];
                    int dayCount = 0;
                    for (i = 0; i < 8; i++)
                    {
                        // The most significant bit maps to index 0. For example, 0xC0 sets
                        // _dayFlags[0] and _dayFlags[1], so dayCount is 2.
                        if (((_dayPerWeek >> (7 - i)) & 0x01) == 0x01)
                        {
                            dayCount++;
                            _dayFlags[i] = true;
                        }
                        else
                        {
                            _dayFlags[i] = false;
                        }
                    }

                    int nameLength = 0x00;
                    _dayName = new string[dayCount];
                    // One name is read per set bit in the flag byte, each as a 2-byte big-endian
                    // length followed by that many UTF-8 bytes.
                    for (i = 0; i < dayCount; i++)
                    {
                        nameLength = _br.ReadByte();
                        nameLength = ((nameLength << 8) & 0xff00) | (_br.ReadByte());
                        _dayName[i] = _utf8.GetString(_br.ReadBytes(nameLength), 0x00, nameLength);
                    }

                    _fd = _br.ReadByte();
                    
                    char cTemp = (char)_br.ReadByte();
                    // Only the byte 'L' marks the calendar as locked.
                    if (cTemp == 'L')
                        _isLock = true;
                    else
                        _isLock = false;

                    int yearHigh = _br.ReadByte();
                    int year = 0, month = 0, day = 0;
                    // The year is big-endian over two bytes; for example, 0x07 then 0xE8 gives
                    // 2024. Month and day are single bytes taken at face value.
                    year = ((yearHigh << 8) & 0xff00) | (_br.ReadByte() & 0xff);
                    month = int.Parse(_br.ReadByte().ToString());
                    day = int.Parse(_br.ReadByte().ToString());

                    // An impossible date, such as month 0, makes DateTime throw, which stops the
                    // parse before the day records are indexed.
                    _startDate = new DateTime(year, month, day);

                    _startAs = (char)_br.ReadByte();

                    //META
                    buffer = _br.ReadBytes(2);
                    int noOfContents = ((buffer[0] << 8) & 0xFF00) | (buffer[1] & 0xFF);
                    _dayPtrs.Clear();
                    long ptrPos = _br.BaseStream.Position;
                    long length = 0;

                    // Each record is a 2-byte text length, the text, a 4-byte image length and the
                    // image. A record at offset 100 with 10 text bytes and no image puts the next
                    // record at 100 + 2 + 10 + 4 + 0 = 116.
                    for (i = 0; i < noOfContents; i++)
                    {
                        _dayPtrs.Add(ptrPos);
                        ptrPos += 2;

                        length = _br.ReadByte();
                        length = (length << 8) | _br.ReadByte();
                        // The body is skipped rather than read, so this pass only measures
                        // records; ptrPos mirrors the seeks so it always names the next record's
                        // start.
                        _br.BaseStream.Seek(length, SeekOrigin.Current);
                        ptrPos +=  length;
                        ptrPos += 4;

                        length = _br.ReadByte();
                        length = ((length << 8) & 0xff00L) | _br.ReadByte();
                        length = ((length << 8) & 0xffff00L) | _br.ReadByte();
                        length = ((length << 8) & 0xffffff00L) | _br.ReadByte();
                        _br.BaseStream.Seek(length, SeekOrigin.Current);
                        ptrPos += length;
                    }

                    buffer = _br.ReadBytes(2);
                    // Number of index entries that follow the last day record.
                    i = ((buffer[0] << 8) & 0xFF00) | (buffer[1] & 0xFF);
                    StringBuilder sb = new StringBuilder();
                    _names.Clear();
                    _layers.Clear();
                    _refID.Clear();
                    int tmp = 0x00;
                    // Each entry is a layer byte, a 1-byte name length, the UTF-8 name, and a
                    // 2-byte big-endian reference id.
                    for (int j = 0; j < i; j++)
                    {
                        sb.Remove(0, sb.Length);

                        tmp = _br.ReadByte();
                        _layers.Add(tmp);
                        if (tmp > _max_layer)
                            _max_layer = tmp;
                        
                        tmp = _br.ReadByte();
                        buffer = _br.ReadBytes(tmp);
                        _names.Add(_utf8.GetString(buffer, 0x00, buffer.Length));

                        buffer = _br.ReadBytes(2);
                        tmp = ((buffer[0] << 8) & 0xFF00) | (buffer[1] & 0xFF);
                        _refID.Add(tmp);
                    }

                    // loadHeader runs inside the constructor, before any caller can subscribe, so
                    // handlers attached later get the index only through loadIndex.
                    if (IndexLoadedEvent != null)
                        IndexLoadedEvent(_names, _layers, _refID, _max_layer);
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                if (_br != null)
                {
                    // The readers are nulled so getContent starts from fresh ones on the same
                    // fields.
                    _br.Close();
                    _br = null;
                }

                if (_sr != null)
                {
                    _sr.Close();
                    _sr = null;
                }
            }
        }

        public void getContent(DateTime dt)
        {
            // TimeSpan.Days counts whole days; a start of the 1st and a date of the 3rd give index
            // 2, and a date before the start gives a negative index, which getContent(int)
            // ignores.
            TimeSpan ts = dt.Subtract(_startDate);
            getContent(ts.Days);
        }

        /// <summary>
        /// The day index comes from the given startDate, not from the start date read from the file
        /// header.
        /// </summary>
        public void getContent(DateTime startDate, DateTime currentDate)
        {
            int diff = currentDate.Subtract(startDate).Days;
            int result = Math.Abs(DateTime.Compare(startDate, currentDate));            
            getContent(diff);                
        }

        public void getContent(int diffDay)
        {
            // Out-of-range indexes, including any when the header failed and _dayPtrs is empty,
            // raise no events.
            if (diffDay >= 0 && diffDay < _dayPtrs.Count)
            {
                try
                {
                    _sr = new StreamReader(_path);
                    _br = new BinaryReader(_sr.BaseStream);

                    long ptr = (long)_dayPtrs[diffDay];
                    _br.BaseStream.Seek(ptr, SeekOrigin.Begin);

                    int length = _br.ReadByte();
                    length = ((length << 8) & 0xFF00) | _br.ReadByte();

                    // Content
                    if (ContentEvent != null)
                    {
                        // The text bytes pass through Decrypt.decryptData before being read as
                        // UTF-8.
                        byte[] buffer = Decrypt.decryptData(_br.ReadBytes(length));
                        string s = _utf8.GetString(buffer, 0x00, buffer.Length);
                        // Windows line breaks become <BR/>, then lone CR or LF characters are
                        // dropped; for example, "a\r\nb\nc" becomes "a<BR/>bc".
                        s = s.Replace(_0D0A, "<BR/>");
                        ContentEvent(s.Replace(_0D, "").Replace(_0A, ""));
                    }
                    else
                    {
                        // Unread, the text is passed over so that the image length comes next.
                        _br.BaseStream.Seek(length, SeekOrigin.Current);
                    }

                    //Image
                    length = _br.ReadByte();
                    length = ((length << 8) & 0xFF00) | _br.ReadByte();
                    length = ((length << 8) & 0xFFFF00) | _br.ReadByte();
                    // The image length is a 4-byte big-endian value, read even when no image
                    // handler is attached.
                    length = (int)(((length << 8) & 0xFFFFFF00L) | _br.ReadByte());
                    // Without an image handler the image bytes are left unread; nothing else in
                    // the record follows them.
                    if (ImageEvent != null && length > 0)
                    {
                        byte[] buffer = _br.ReadBytes(length);
                        Bitmap img = new Bitmap(new MemoryStream(buffer, 0x00, buffer.Length));
                        ImageEvent(img);
                    }
                }
                catch
                { }
                finally
                {
                    if (_br != null)
                        _br.Close();

                    if (_sr != null)
                        _sr.Close();
                }
            }            
        }

        /// <summary>
        /// Re-raises IndexLoadedEvent with the lists filled during construction, for handlers
        /// attached after the constructor returned.
        /// </summary>
        public void loadIndex()
        {
            if (IndexLoadedEvent != null)
                IndexLoadedEvent(_names, _layers, _refID, _max_layer);
        }

        public void setStartDate(DateTime startDate)
        {
            
        }

        public byte[] getImageData(string refData)
        {
            return null;
        }

        public byte[] getImageData(int ptr, int length)
        {
            return null;
        }
    }
}

/*
 * Reads a packed data file made of an optional header, a table of embedded images and an index of
 * named entries, with each entry's text and image record stored after the index. Construction, or
 * assigning SrcPath, runs loadIndex, which stores names, layers and pointers plus each image's
 * position and size, then raises IndexLoadedEvent unless the instance is check-only. requestData
 * later reopens the file, seeks to one entry's record and raises DataLoadedEvent and
 * ImageLoadedEvent. Multi-byte integers are read big-endian, and the stream fields are shared so
 * getImageData can borrow a stream that is already open.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace pelvovio.db
{
    public class ImageText : IData
    {
        public static int MIN_VERSION = 1;
        public static int MAX_VERSION = 1;

        public delegate void DataLoadedDelegate(string contents);
        public delegate void ImageLoadedDelegate(Bitmap bmp);
        public delegate void IndexLoadedDelegate(ArrayList names, ArrayList layers, int maxLayer);

        public enum ENCODE_TYPE
        {
            ASCII,
            UTF8
        }
        
        /// <summary>
        /// Raised at the end of loadIndex; handlers attached after construction miss the
        /// constructor's load, so assigning SrcPath after subscribing is what delivers the index to
        /// them.
        /// </summary>
        public event IndexLoadedDelegate IndexLoadedEvent;
        public event DataLoadedDelegate DataLoadedEvent;
        public event ImageLoadedDelegate ImageLoadedEvent;

        /// <summary>
        /// Shared by loadIndex, requestData and getImageData; a method that opens it closes it and
        /// resets it to null, and getImageData reads null as no stream being open.
        /// </summary>
        private FileStream _fs = null;
        private BinaryReader _br = null;

        private string _srcPath;
        private int _noOfEntry;
        private int _encodingType;
        private int _imageCount;

        /// <summary>
        /// File position just past the index; every content pointer is relative to it, so a pointer
        /// of 300 with an offset of 1200 puts the record at byte 1500.
        /// </summary>
        private long _offset;

        private ArrayList _names;
        /// <summary>
        /// Boxed uint pointers, one per entry and in step with _names; requestData turns them back
        /// into numbers through ToString and long.Parse.
        /// </summary>
        private ArrayList _contentPtrs;
        /// <summary>
        /// Filled only when the version is above 0, so for version 0 files it stays empty while
        /// _names holds entries.
        /// </summary>
        private ArrayList _layers;

        private UTF8Encoding _utf8;
        private ASCIIEncoding _ascii;

        private string _fileName;
        private int _version;
        private int _maxLayer;
        private bool _isDemo;

        private bool _checkOnly=false;

        private char _isRtoL;
        /// <summary>
        /// The 35 header bytes, each widened to a char without any text decoding.
        /// </summary>
        private char[] _matchingSyek;


        /* newly added in IT version 1 */
        private int[] _imgPtr;
        /// <summary>
        /// _imgPtr holds the file position of each image's bytes and _imgSize its byte count, both
        /// indexed by image number.
        /// </summary>
        private int[] _imgSize;
                

        public ImageText(string srcPath,bool checkOnly)
        {
            _srcPath = srcPath;
            _checkOnly = checkOnly;
            init();
        }

        /// <summary>
        /// Only reloads when the file exists, so a missing path keeps whatever index an earlier
        /// path loaded and, on a fresh instance, leaves the lists null.
        /// </summary>
        private void init()
        {
            _utf8 = new UTF8Encoding();
            _ascii = new ASCIIEncoding();

            if (File.Exists(_srcPath))
            {
                loadIndex();
            }
        }

        /* To support having multiple file update */
        public string SrcPath
        {
            set
            {
                // Reassigning parses the new file's index at once and, unless check-only, raises
                // IndexLoadedEvent again.
                _srcPath = value;
                init();
            }

            get
            {
                return _srcPath;
            }
        }

        /// <summary>
        /// Carriage return and line feed, used by requestData to turn line breaks in entry text
        /// into &lt;BR/&gt; tags.
        /// </summary>
        public static char[] ch = new char[] { (char)0x0D, (char)0x0A };

        public static string _0D0A = new string(ch);
        public static string _0D = "" + ch[0];
        public static string _0A = "" + ch[1];

        /// <summary>
        /// This is to load the index from file
        /// </summary>
        private void loadIndex()
        {
            // An empty path leaves the lists untouched and raises no event.
            if (_srcPath.Length <= 0)
            {
                return;
            }

            if (_names == null)
            {
                _names = new ArrayList();
            }

            if (_contentPtrs == null)
            {
                _contentPtrs = new ArrayList();
            }

            _names.Clear();
            _contentPtrs.Clear();
            byte[] data = new byte[4];

            try
            {
                _fs = new FileStream(_srcPath, FileMode.Open, FileAccess.Read);
                _br = new BinaryReader(_fs);

                uint contentPtr;
                int titleLength;

                byte x=_br.ReadByte();
                // Only a leading 0x40 byte means a header is present. Without one, this byte is
                // already the encoding type and _version is 0, so the entry count is one byte and
                // entries carry no layer byte.
                if (x == 0x40)
                {
                    // The file name is every byte up to the 0x5E terminator, which is consumed but
                    // not kept; the bytes are decrypted and then decoded as UTF-8.
                    byte y = _br.ReadByte();
                    ArrayList nameByteList = new ArrayList();
                    while (y != 0x5E)
                    {
                        nameByteList.Add(y);
                        y = _br.ReadByte();
                    }

                    byte[] nameBytes = new byte[nameByteList.Count];
                    for (int i = 0; i < nameByteList.Count; i++)
                    {
                        nameBytes[i] = (byte)nameByteList[i];
                    }

                    _fileName = _utf8.GetString(pelvovio.lib.Decrypt.decryptData(nameBytes), 0, nameByteList.Count);

                    x = _br.ReadByte();
                    // 0x5A sets the demo flag; any other byte clears it.
                    if (x == 0x5A)
                    {
                        _isDemo = true;
                    }
                    else
                    {
                        _isDemo = false;
                    }
                    // ReadChar decodes with the reader's default UTF-8 encoding, so it can consume
                    // more than one byte.
                    _isRtoL = _br.ReadChar();
                    _version = _br.ReadByte();

                    byte[] src = _br.ReadBytes(35);
                    _matchingSyek = new char[35];
                    for (int i = 0; i < 35; i++)
                    {
                        _matchingSyek[i] = (char)src[i];
                    }
                    // Set only here, so headerless files keep the previous value, 0 on a fresh
                    // instance.
                    _maxLayer = _br.ReadByte();

                    /* no need for multiple encoding type */
                    _encodingType = _br.ReadByte();
                }
                else
                {
                    _encodingType = x;      // set it to the correct first entry
                    _version = 0;
                }

                /* Since IT version 1 */
                _imageCount = _br.ReadByte();

                // The image count is two big-endian bytes: 0x01 0x02 give (1 << 8) | 2 = 258. It
                // is read for headerless files too.
                _imageCount = (_imageCount << 8) & 0xFF00;
                _imageCount |= _br.ReadByte();

                _imgSize = new int[_imageCount];
                _imgPtr = new int[_imageCount];
                
                for (int i = 0; i < _imageCount; i++)
                {
                    // Each image is a four-byte big-endian size followed by that many bytes; a
                    // size with its top bit set becomes negative after the final cast.
                    _imgSize[i] = _br.ReadByte();

                    _imgSize[i] = (_imgSize[i] << 8) & 0xFF00;
                    _imgSize[i] |= _br.ReadByte();

                    _imgSize[i] = (_imgSize[i] << 8) & 0x00FFFF00;
                    _imgSize[i] |= _br.ReadByte();

                    _imgSize[i] = (int)((_imgSize[i] << 8) & 0xFFFFFF00);
                    _imgSize[i] |= _br.ReadByte();

                    // Record where the bytes start and skip them, so a size of 1000 read ending at
                    // position 50 stores pointer 50 and continues at 1050.
                    _imgPtr[i] = (int)_br.BaseStream.Position;
                    _br.BaseStream.Seek(_imgSize[i], SeekOrigin.Current);
                }

                // Version 0 files hold the entry count in one byte, later versions in two
                // big-endian bytes, so 0x00 0x2A gives 42 entries.
                _noOfEntry = _br.ReadByte();
                if (_version >= 1)
                {
                    _noOfEntry = (_noOfEntry << 8) & 0xFF00;
                    _noOfEntry |= _br.ReadByte();
                }

                if (_layers == null)
                {
                    _layers = new ArrayList();
                }
                _layers.Clear();

                for (int i = 0; i < _noOfEntry; i++)
                {
                    // 4 bytes - ASCII encoded integer (x28 x3B x5E x32)
                    data = _br.ReadBytes(4);

                    // get back the pointer value
                    contentPtr = data[0];
                    // The shifts assemble the four bytes big-endian; bytes 00 00 01 2C give 0x12C,
                    // that is 300.
                    contentPtr = (contentPtr << 8) & 0x0000FF00;
                    contentPtr |= data[1];
                    contentPtr = (contentPtr << 8) & 0x00FFFF00;
                    contentPtr |= data[2];
                    contentPtr = (contentPtr << 8) & 0xFFFFFF00;
                    contentPtr |= data[3];
                    _contentPtrs.Add(contentPtr);

                    // Only versioned files carry a layer byte between the pointer and the title
                    // length.
                    if (_version > 0)
                    {
                        _layers.Add((int)_br.ReadByte());
                    }

                    // 1 byte - number of words in the title
                    titleLength = _br.ReadByte();
                    // A one-byte length prefix limits each title to 255 stored bytes before
                    // decryption.
                    data = _br.ReadBytes(titleLength);
                    _names.Add(_utf8.GetString(pelvovio.lib.Decrypt.decryptData(data),0,data.Length));
                }

                // Must follow the last index read, as requestData adds every content pointer to
                // this position.
                _offset = _br.BaseStream.Position;

            }
            catch
            { }
            finally
            {
                // Any read failure above is swallowed, so the lists keep the entries read so far
                // and the event below still fires.
                if (_br != null)
                {
                    _br.Close();
                }

                if (_fs != null)
                {
                    _fs.Close();
                    _fs = null;
                }
            }

            // Check-only instances parse silently, letting callers read FileName, Version or
            // IsDemo without notifying handlers.
            if(!_checkOnly) {
                if (IndexLoadedEvent != null) {
                    IndexLoadedEvent(_names,_layers, _maxLayer);
                }
            }
        }

        /// <summary>
        /// By right, the content should be a file, instead of a split file
        /// It is expensive to load it to memory first and then get the contents
        /// Thus, provide a offset to read it immediately.
        /// </summary>
        /// <param name="index"></param>
        public void requestData(int index)
        {
            // Does nothing for an empty path or an index outside the loaded entries.
            if (_srcPath.Length > 0 && index >= 0 && index < _contentPtrs.Count)
            {
                long recordPos = _offset + long.Parse(_contentPtrs[index].ToString());
                try
                {
                    _fs = new FileStream(_srcPath, FileMode.Open, FileAccess.Read);
                    _br = new BinaryReader(_fs);

                    _br.BaseStream.Seek(recordPos, SeekOrigin.Begin);

                    /* File object */
                    byte[] data;
                    uint length;

                    // 4 bytes - ASCII encoded integer
                    data = _br.ReadBytes(4);
                    // Each record begins with a four-byte big-endian text length; zero means no
                    // text and no DataLoadedEvent.
                    length = data[0];
                    length = (length << 8) & 0x0000FF00;
                    length |= data[1];
                    length = (length << 8) & 0x00FFFF00;
                    length |= data[2];
                    length = (length << 8) & 0xFFFFFF00;
                    length |= data[3];

                    // text data
                    if (length != 0)
                    {
                        // The text is only read and decrypted when a DataLoadedEvent handler is
                        // attached; otherwise it is passed over to reach the image length.
                        int textLength = checkedLength(_br, length);
                        if (DataLoadedEvent != null)
                        {
                            byte[] textBytes = pelvovio.lib.Decrypt.decryptData(_br.ReadBytes(textLength));
                            // CRLF pairs become <BR/> and any lone CR or LF is then dropped, so
                            // "a\r\nb\nc" arrives as "a<BR/>bc".
                            string text = _utf8.GetString(textBytes, 0, textBytes.Length).Replace(_0D0A, "<BR/>");
                            DataLoadedEvent(text.Replace(_0D, "").Replace(_0A, ""));
                        }
                        else
                        {
                            _br.BaseStream.Seek(textLength, SeekOrigin.Current);
                        }
                    }

                    // 4 bytes - ASCII encoded integer
                    data = _br.ReadBytes(4);
                    // The image length follows the text, so the text must be read or skipped first
                    // for this read to land on it.
                    length = data[0];
                    length = (length << 8) & 0x0000FF00;
                    length |= data[1];
                    length = (length << 8) & 0x00FFFF00;
                    length |= data[2];
                    length = (length << 8) & 0xFFFFFF00;
                    length |= data[3];

                    // image data
                    if (length != 0)
                    {
                        // checkedLength rejects a length beyond the remaining bytes, and its
                        // exception ends in the catch below as a message box.
                        data = pelvovio.lib.Decrypt.decryptData(_br.ReadBytes(checkedLength(_br, length)));

                        // prepare a memory stream obj wif the captured data
                        MemoryStream mstrm = new MemoryStream(data);

                        // create image obj from the memory stream
                        Bitmap b = new Bitmap(mstrm);

                        // update image on screen if image obj is valid
                        if (ImageLoadedEvent != null && b != null)
                        {
                            ImageLoadedEvent(b);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Read errors are shown in a message box rather than rethrown; an event
                    // already raised for this record stays raised.
                    MessageBox.Show("[E] IT RD: " + e.Message);
                }
                finally
                {
                    if (_br != null)
                    {
                        _br.Close();
                    }

                    if (_fs != null)
                    {
                        _fs.Close();
                        _fs = null;
                    }
                }

                GC.Collect();
            }
        }

        public int EncodingType
        {
            get
            {
                return _encodingType;
            }
        }

        public ArrayList Names
        {
            get
            {
                return _names;
            }
        }

        public int Version
        {
            get
            {
                return _version;
            }
        }


        public string FileName
        {
            get
            {
                return _fileName;
            }
        }

        public bool IsDemo
        {
            get
            {
                return _isDemo;
            }
        }

        public char[] MatchingSyek
        {
            get
            {
                return _matchingSyek;
            }
        }

        public byte[] getImageData(string refData)
        {
            // References look like "#3": every # is removed and the rest parsed, giving index 3;
            // out-of-range indexes return null and a non-numeric rest makes Int32.Parse throw.
            string number=refData.Replace("#","");
            int index=Int32.Parse(number);

            if (index >= 0 && index < _imgPtr.Length)
            {
                return getImageData(_imgPtr[index], _imgSize[index]);
            }

            return null;
        }

        public byte[] getImageData(int ptr, int length)
        {
            // stillOpen is true when another call holds _fs, as when a handler running inside
            // requestData asks for an image; the stream is then borrowed and its position restored
            // instead of closed.
            bool stillOpen = false;
            byte[] data = null;
            long curSeek = 0;

            try
            {
                if (_fs != null) {
                    stillOpen = true;
                    curSeek = _br.BaseStream.Position;
                }
                else { 
                    _fs = new FileStream(_srcPath, FileMode.Open, FileAccess.Read);
                    _br = new BinaryReader(_fs);
                }

                // ptr is an absolute file position, as stored in _imgPtr by loadIndex.
                _br.BaseStream.Seek(ptr, SeekOrigin.Begin);
                data = _br.ReadBytes(checkedLength(_br, length));
            }
            catch (Exception e)
            {
                // On failure the message is shown and null is returned.
                MessageBox.Show("[E] IT GID: " + e.Message);
            }
            finally
            {
                if (!stillOpen) {
                    if (_br != null)
                    {
                        _br.Close();
                    }

                    if (_fs != null)
                    {
                        _fs.Close();
                        _fs = null;
                    }
                }
                else
                {
                    // Puts the borrowed stream back where the outer reader left it, so its next
                    // length read stays in step.
                    _br.BaseStream.Seek(curSeek,SeekOrigin.Begin);
                }
            }

            return data;
        }

        private static int checkedLength(BinaryReader br, long length)
        {
            // Rejects lengths below zero, above int.MaxValue or longer than the bytes left; for
            // example 5000 requested with 4000 remaining throws InvalidDataException.
            if (length < 0 || length > int.MaxValue || length > br.BaseStream.Length - br.BaseStream.Position)
            {
                throw new InvalidDataException("Invalid data length: " + length);
            }
            return (int)length;
        }

        public int getImagePtr(int id)
        {
            // Ids at or past the image count give -1 rather than throwing.
            if (_imgPtr.Length > id)
            {
                return _imgPtr[id];
            }
            return -1;
        }

        public int getImageSize(int id)
        {
            if (_imgSize.Length > id)
            {
                return _imgSize[id];
            }
            return -1;
        }

        public int MaxLayer
        {
            get
            { 
                return _maxLayer;
            }
        }
    }
}

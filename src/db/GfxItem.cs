/*
 * Stores a fixed number of entries, each an id, word, subject and file name, in four parallel
 * arrays sized once by the constructor. addItem fills a slot by index, and setCurrentIndex moves a
 * cursor that decides which slot the read-only properties return, so callers select an entry
 * before reading it.
 */
namespace pelvovio.db
{
    public class GfxItem
    {
        private int _currentIndex;
        private short[] _id;
        private string[] _word;
        private string[] _subject;
        private string[] _fileName;

        public GfxItem(int size)
        {
            _currentIndex = 0;
            _id = new short[size];
            _word = new string[size];
            _subject = new string[size];
            _fileName = new string[size];


        }

        /// <summary>
        /// index must lie in 0..size-1 or the array write throws; slots never filled read as 0 and
        /// null.
        /// </summary>
        public void addItem(int index, short id, string word, string subject, string fileName)
        {
            _id[index] = id;
            _word[index] = word;
            _subject[index] = subject;
            _fileName[index] = fileName;
        }

        /// <summary>
        /// An out-of-range index is ignored and the cursor stays where it was.
        /// </summary>
        public void setCurrentIndex(int index)
        {
            if (index >= 0 && index < _id.Length)
            {
                _currentIndex = index;
            }
        }

        public short ID
        {
            get
            {
                return _id[_currentIndex];
            }
        }

        public string Word
        {
            get
            {
                return _word[_currentIndex];
            }
        }

        public string Subject
        {
            get
            {
                return _subject[_currentIndex];
            }
        }

        public string FileName
        {
            get
            {
                return _fileName[_currentIndex];
            }
        }

        /// <summary>
        /// Count is the capacity given to the constructor, not how many slots addItem filled.
        /// </summary>
        public int Count
        {
            get
            {
                return _id.Length;
            }
        }
    }

}

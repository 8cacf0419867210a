/*
 * Holds a record of an Int16 ID, a word, a subject and a file name, set once through the
 * constructor and exposed only through get-only properties.
 */
using System;

namespace pelvovio.db
{
    public class GfxItemUnit
    {
        private Int16 _id;
        private string _word;
        private string _subject;
        private string _fileName;

        /// <summary>
        /// Stores each argument as given, with no null or range checks, so any of the three strings
        /// may be null.
        /// </summary>
        public GfxItemUnit(Int16 id, string word, string subject, string fileName)
        {
            _id = id;
            _word = word;
            _subject = subject;
            _fileName = fileName;
        }

        public Int16 ID
        {
            get
            {
                return _id;
            }
        }

        public string Word
        {
            get
            {
                return _word;
            }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
        }
    }
}

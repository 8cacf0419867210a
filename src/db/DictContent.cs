/*
 * Holds one dictionary entry as five values: a numeric id and the word, catalog, translation and
 * explanation strings. The constructor stores its arguments as given, and every property reads or
 * replaces its field with no checks, so null or empty strings pass through unchanged and a caller
 * can edit an entry after building it.
 */
namespace pelvovio.db
{
    public class DictContent
    {
        private int _id;
        private string _word;
        private string _catalog;
        private string _translation;
        private string _explanation;

        /// <summary>
        /// The three strings after word are, in order, catalog, translation and explanation;
        /// swapping them still compiles.
        /// </summary>
        public DictContent(int id, string word, string catalog, string translation, string explanation)
        {
            _id = id;
            _word = word;
            _catalog = catalog;
            _translation = translation;
            _explanation = explanation;
        }

        public int ID
        {	
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Word
        {
            get
            {
                return _word;
            }
            set
            {
                _word = value;
            }
        }

        public string Catalog
        {
            get
            {
                return _catalog;
            }
            set
            {
                _catalog = value;
            }
        }

        public string Translation
        {
            get
            {
                return _translation;
            }
            set
            {
                _translation = value;
            }
        }

        public string Explanation
        {
            get
            {
                return _explanation;
            }
            set
            {
                _explanation = value;
            }
        }
    }

}

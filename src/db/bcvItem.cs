/*
 * A plain data holder for a prefix, a topic, a note and two BCV and word-count pairs, with every
 * property reading or writing its field unchecked. The constructor fills in defaults so a fresh
 * item never holds null strings.
 */
namespace pelvovio.db
{
    public class bcvItem
    {
        private string _prefix;
        private string _topic;
        private string _note;
        private int _bcv1;
        private int _startWC;
        private int _bcv2;
        private int _endWC;

        public bcvItem()
        {
            _prefix = "";
            _topic = "";
            _note = "";

            // BCV1 and BCV2 start at -1, not 0, while StartWC and EndWC start at 0, so a fresh
            // item's BCV fields hold a negative value.
            _bcv1 = -1;
            _startWC = 0;

            _bcv2 = -1;
            _endWC = 0;

        }


        public string Prefix
        {
            set { _prefix = value; }
            get { return _prefix; }
        }

        public int BCV1
        {
            set { _bcv1 = value; }
            get { return _bcv1; }
        }

        public int BCV2
        {
            set { _bcv2 = value; }
            get { return _bcv2; }
        }

        public string Topic
        {
            set { _topic = value; }
            get { return _topic; }
        }
        public string Note
        {
            set { _note = value; }
            get { return _note; }
        }

        public int StartWC
        {
            set { _startWC = value; }
            get { return _startWC; }
        }

        public int EndWC
        {
            set { _endWC = value; }
            get { return _endWC; }
        }
    }
}

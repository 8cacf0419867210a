namespace pelvovio.db
{
    /// <summary>
    /// One commentary text and the range it covers (1-based book, chapter and verse).
    /// </summary>
    public class CommentItem
    {
        private string _content;
        private int _sb, _sc, _sv, _eb, _ec, _ev;

        public CommentItem(string content, int sb, int sc, int sv, int eb, int ec, int ev)
        {
            _content = content;
            _sb = sb;
            _sc = sc;
            _sv = sv;
            _eb = eb;
            _ec = ec;
            _ev = ev;
        }

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }
}

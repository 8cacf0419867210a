namespace pelvovio.ui
{
    /// <summary>
    /// The area of a link drawn in a pane: a Bible verse (packed book, chapter and verse), a
    /// cross-reference id or a picture.
    /// </summary>
    public class LinkedArea
    {
        private byte _type;
        private int _bcv;
        private string _refValue;
        private int _left, _top, _width, _height;

        public LinkedArea(int bcv, string refValue, int left, int top, int width, int height)
            : this(0, bcv, refValue, left, top, width, height)
        {
        }

        public LinkedArea(byte type, int bcv, string refValue, int left, int top, int width, int height)
        {
            _type = type;
            _bcv = bcv;
            _refValue = refValue;
            _left = left;
            _top = top;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// A cross-reference: its id is returned as BCV.
        /// </summary>
        public LinkedArea(int refId, int left, int top, int width, int height)
            : this(1, refId, "", left, top, width, height)
        {
        }

        public int Left
        {
            get { return _left; }
        }

        public int Top
        {
            get { return _top; }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public int BCV
        {
            get { return _bcv; }
        }

        public string RefValue
        {
            get { return _refValue; }
        }
    }
}

namespace pelvovio.db
{
    /// <summary>
    /// A database that holds pictures: TextWindow asks it for the bytes of an image that its
    /// content refers to. Dict, Calendar and ImageText implement it.
    /// </summary>
    public interface IData
    {
        /// <summary>
        /// Bytes of the picture named by an IMG or link attribute, or null when there is none.
        /// </summary>
        byte[] getImageData(string refData);

        /// <summary>
        /// Bytes of length length at position ptr of the database file.
        /// </summary>
        byte[] getImageData(int ptr, int length);
    }
}

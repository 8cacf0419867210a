namespace pelvovio.lib
{
    /// <summary>
    /// Text clipboard shared by every pane of the program.
    /// </summary>
    public class Clipboard
    {
        private static string _data = "";

        /// <summary>
        /// Keeps the text; "" clears the clipboard.
        /// </summary>
        public static void SetData(string data)
        {
            _data = (data == null) ? "" : data;
        }

        public static string GetData()
        {
            return _data;
        }

        public static bool IsDataAvailable
        {
            get { return _data.Length > 0; }
        }
    }
}

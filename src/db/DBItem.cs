namespace pelvovio.db
{
    /// <summary>
    /// One database file whose header was verified: its content type (SettingInfo.CONTENT_TYPE),
    /// full path, name from the header, version, demo flag and key field.
    /// </summary>
    public class DBItem
    {
        private short _type;
        private string _fullPath;
        private string _dbName;
        private short _version;
        private bool _isDemo;
        private char[] _matchingSyek;

        public DBItem(short type, string fullPath, string dbName, short version, bool isDemo, char[] matchingSyek)
        {
            _type = type;
            _fullPath = fullPath;
            _dbName = dbName;
            _version = version;
            _isDemo = isDemo;
            _matchingSyek = matchingSyek;
        }

        public short Type
        {
            get { return _type; }
        }

        public string FullPath
        {
            get { return _fullPath; }
        }

        public string DBName
        {
            get { return _dbName; }
        }

        public short Version
        {
            get { return _version; }
        }

        public bool IsDemo
        {
            get { return _isDemo; }
        }

        /// <summary>
        /// The 35-character key field of the header; null for a dictionary without the extended
        /// header.
        /// </summary>
        public char[] MatchingSyek
        {
            get { return _matchingSyek; }
        }
    }
}

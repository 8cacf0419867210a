/*
 * Holds a server address, port, login name and password as strings that only the four-argument
 * constructor sets, and exposes them through read-only properties, so nothing in the class changes
 * them afterwards.
 */
namespace pelvovio.db
{
    public class UpLoad
    {
        private string _serverip;
        private string _serverport;
        private string _loginname;
        private string _password;

        /// <summary>
        /// With this constructor every field stays null, so each property returns null.
        /// </summary>
        public UpLoad()
        {
        }

        public UpLoad(string serverip, string serverport, string loginname, string password)
        {
            _serverip = serverip;
            _serverport = serverport;
            _loginname = loginname;
            _password = password;

        }

        public string serverip
        {
            get
            {
                return this._serverip;
            }
        }
        public string serverport
        {
            get
            {
                return this._serverport;
            }
        }
        public string password
        {
            get
            {
                return this._password;
            }
        }
        public string loginname
        {
            get
            {
                return this._loginname;
            }
        }
    }
}

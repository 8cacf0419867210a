using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.IO;

	/// <summary>
	/// FTP Client
	/// </summary>
	namespace pelvovio.lib
	{
		/// <summary>
		/// 执行FTP文件传输
		/// </summary>
        public class FtpFactory {
		 /// <summary>
		 /// 一次传输的字节数
		 /// </summary>
         private static int BLOCK_SIZE = 512;
        private string m_strMsg;
        private string m_strReply;
        private int m_iReplyCode;
        private Socket m_SocketControl;
        private TransferType m_trType;
		/// <summary>
		/// 传输模式枚举
		/// </summary>
		public enum TransferType 
		{
			/// <summary>
			/// 二进制类型
			/// </summary>
			Binary,
			/// <summary>
			/// ASII类型
			/// </summary>
			ASCII
		};
        private Byte[] m_buffer = new Byte[BLOCK_SIZE];
        private string m_strRemoteHost;
        private int m_iRemotePort;
        private string m_strRemotePath;
        private string m_strRemoteUser;
        private string m_strRemotePass;
        private bool m_bConnected;
		/// <summary>
		/// 构造一个默认的FTP传输对象
		/// </summary>
        public FtpFactory() {
            m_strRemoteHost = "localhost";
            m_strRemotePath = ".";
            m_strRemoteUser = "anonymous";
            m_strRemotePass = "";
            m_iRemotePort = 21;
            m_bConnected = false;
        }
		/// <summary>
		/// 远程FTP服务器的地址或者IP地址
		/// </summary>
		/// <value>远程FTP服务器的地址或者IP地址</value>
		public string RemoteHost{
			get{
				return m_strRemoteHost;
			}
			set{
				m_strRemoteHost = value;
			}
		}
		/// <summary>
		/// 远程FTP服务器的端口（默认为21）
		/// </summary>
		/// <value>远程FTP服务器的端口</value>
		public int RemotePort{
			get{
				return m_iRemotePort;
			}
			set{
				m_iRemotePort = value;
			}
		}
		/// <summary>
		/// 远程FTP服务器文件的路径
		/// </summary>
		/// <value>远程FTP服务器文件的路径</value>
		public string RemotePath{
			get{
				return m_strRemotePath;
			}
			set{
				m_strRemotePath = value;
			}
		}
		/// <summary>
		/// 连接FTP服务器的用户名
		/// </summary>
		/// <value>连接FTP服务器的用户名</value>
		public string RemoteUser{
			set{
				m_strRemoteUser = value;
			}
		}
		/// <summary>
		/// 连接FTP服务器的用户密码
		/// </summary>
		/// <value>连接FTP服务器的用户密码</value>
		public string RemotePass{
			set{
				m_strRemotePass = value;
			}
		}
		/// <summary>
		/// FTP连接的状态
		/// </summary>
		public bool Connected{
			get{
				return m_bConnected;
			}
		}
		/// <summary>
		/// 得到当前FTP服务器的传输模式
		/// </summary>
		/// <returns>返回FTP服务器的传输模式</returns>
		public TransferType GetTransferType(){
            return m_trType;
        }
		/// <summary>
		/// 设置FTP服务器的传输模式
		/// </summary>
		/// <param name="ttType">FTP服务器的传输模式</param>
		public void SetTransferType(TransferType ttType){
			if (ttType == TransferType.Binary){
                SendCommand("TYPE I");
            }else{
                SendCommand("TYPE A");
            }
            if(m_iReplyCode != 200) {
                throw new IOException(m_strReply.Substring(4));
            } else {
                m_trType = ttType; 
            }
        }
		/// <summary>
		/// 连接到FTP服务器
		/// </summary>
		public void Connect(){
            try {
                char[]   myChar=m_strRemoteHost.ToCharArray();   
                foreach(char c   in   myChar)   {   
                    if(char.IsLetter(c))     {   
                        m_strRemoteHost = (Dns.GetHostByName(m_strRemoteHost).AddressList[0]).ToString();   
                        break;   
                    }   
                }   
                
                m_SocketControl = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				IPEndPoint ep = new IPEndPoint(IPAddress.Parse(m_strRemoteHost),m_iRemotePort);
                m_SocketControl.Connect(ep); 				
            } catch(Exception) {
                m_bConnected = false;
				return;
            }
            ReadReply();
            if(m_iReplyCode != 220) {
                DisConnect();
                m_bConnected = false;
                return;
            }
            SendCommand("USER " + m_strRemoteUser);
            if(!(m_iReplyCode == 331 || m_iReplyCode == 230)) {
                CloseSocketConnect();
                m_bConnected = false;
                return;
            }
            if(m_iReplyCode != 230) {
                SendCommand("PASS " + m_strRemotePass);
                if(!(m_iReplyCode == 230 || m_iReplyCode == 202)) {
                    CloseSocketConnect();
                    m_bConnected = false;
                    return;
                }
            }
            m_bConnected = true;
			ChDir(m_strRemotePath);
        }
		/// <summary>
		/// 返回FTP指定目录的目录文件列表
		/// </summary>
		/// <param name="strMask">目录名称,为null或空串表示当前目录</param>
		/// <returns>返回的目录文件列表</returns>
		public string[] Dir(string strMask){
            if(!m_bConnected) {
                Connect();
            }
            Socket socketData = CreateDataSocket();
            SendCommand("NLST " + strMask);
            if(!(m_iReplyCode == 150 || m_iReplyCode == 125 || m_iReplyCode == 226)) {
                if(m_strReply.IndexOf("No such file or directory") >= 0) {
                    return null; 
                }
                throw new IOException(m_strReply.Substring(4));
            }
            m_strMsg = "";
            while(true) {
                int iBytes = socketData.Receive(m_buffer, m_buffer.Length, 0);
                m_strMsg += Encoding.ASCII.GetString(m_buffer, 0, iBytes);
                if(iBytes <= 0) {
                    break;
                }
            }
            char[] separator = {'\n'}; 
            string[] strsFileList = m_strMsg.Length < 2 ? new string[0] : m_strMsg.Substring(0, m_strMsg.Length - 2).Split(separator);
            socketData.Close(); 
            if(m_iReplyCode != 226) {
                ReadReply(); 
                if(m_iReplyCode != 226) {
                    throw new IOException(m_strReply.Substring(4));
                } 
            }
            return strsFileList; 
        }
		/// <summary>
		/// 获取指定文件在FTP服务器上的大小
		/// </summary>
		/// <param name="strFileName">文件名</param>
		/// <returns>服务器上的文件大小</returns>
		private long GetFileSize(string strFileName){
            if(!m_bConnected) {
                Connect();
            }
            SendCommand("SIZE " + Path.GetFileName(strFileName));
            long lSize = 0;
            if(m_iReplyCode == 213) {
                lSize = Int64.Parse(m_strReply.Substring(4));
            } else {
                throw new IOException(m_strReply.Substring(4));
            }
            return lSize;
        }
		/// <summary>
		/// 删除指定的FTP文件
		/// </summary>
		/// <param name="strFileName">要删除的FTP文件名</param>
		public void Delete(string strFileName){
            if(!m_bConnected) {
                Connect();
            }
            SendCommand("DELE " + strFileName);
            if(m_iReplyCode != 250) {
                throw new IOException(m_strReply.Substring(4)); 
            }
        }
		/// <summary>
		/// 重命名FTP指定的文件
		/// </summary>
		/// <param name="strOldFileName">原始的FTP文件名称</param>
		/// <param name="strNewFileName">新的FTP文件名称</param>
		public void Rename(string strOldFileName, string strNewFileName){
            if(!m_bConnected) {
                Connect();
            }
            SendCommand("RNFR " + strOldFileName); 
            if(m_iReplyCode != 350) {
                throw new IOException(m_strReply.Substring(4)); 
            }
            SendCommand("RNTO " + strNewFileName); 
            if(m_iReplyCode != 250) {
                throw new IOException(m_strReply.Substring(4));
            }
        }
		/// <summary>
		/// 从FTP服务器上下载文件
		/// </summary>
		/// <param name="remoteFileName">要下载的文件名</param>
		/// <param name="localFileName">从FTP服务器下载后保存本地的名称</param>
		/// <param name="resume">是否采用断点续传的方式进行下载</param>
		/// <returns>下载状态：0：成功；1：remoteFileName为空串；2：无法下载远程服务器文件，可能是资源无法访问；3:无法创建本地文件</returns>
		public string Download(string remoteFileName,string localFileName,bool resume){
			if(remoteFileName.Equals(""))
				return "1";
            if(!m_bConnected) {
                Connect();
            }
            SetTransferType(TransferType.Binary);
			if(localFileName.Equals("")){
				localFileName = remoteFileName;
			}
			if(!File.Exists(localFileName)){
				Stream st = File.Create(localFileName);
				st.Close();
			}
			FileStream output = null;
			try 
			{
				output = new FileStream(localFileName, FileMode.Open);
			}
			catch(Exception)
			{
				return "3";
			}
			Socket socketData = CreateDataSocket();
           long offset = 0;
            if(resume) {
                offset = output.Length;
                if(offset > 0) {
                    SendCommand("REST " + offset);
                    if(m_iReplyCode != 350) {
                       //remote server not support resume 							
                        offset=0;
                    }
                }
				if (offset>0){
					output.Seek(offset,SeekOrigin.Begin);
				}
            }
            SendCommand("RETR " + remoteFileName);
            if(!(m_iReplyCode == 150 || m_iReplyCode == 125 || m_iReplyCode == 226 || m_iReplyCode == 250)) {
				//无法获取下载文件fileName
                output.Close();
                socketData.Close();
                return "2";
            }
            // Without a resume the file is written anew from its start.
            if(offset == 0) {
                output.SetLength(0);
            }

            while(true) {
                int iBytes = socketData.Receive(m_buffer, m_buffer.Length, 0);
                output.Write(m_buffer, 0, iBytes);
                if(iBytes <= 0){
                    break;
				}
            }
            output.Flush();
            output.Close();
            if(socketData.Connected) {
                socketData.Close();
            }
            if(!(m_iReplyCode == 226 || m_iReplyCode == 250)) {
				try
				{
					ReadReply();
				}
				catch(Exception) 
				{
				}
                if(!(m_iReplyCode == 226 || m_iReplyCode == 250)) {
                    //下载失败
                    return "2";
                }
            }
			return "0";
        }
		/// <summary>
		/// 从FTP服务器上下载文件，不支持断点续传
		/// </summary>
		/// <param name="remoteFileName">要下载的文件名</param>
		/// <param name="localFileName">从FTP服务器下载后保存本地的名称</param>
		public void Download(string remoteFileName,string localFileName){
			Download(remoteFileName,localFileName,false);
		}
		/// <summary>
		/// 向FTP服务器上传文件
		/// </summary>
		/// <param name="fileName">要上传的文件名</param>
		/// <param name="resume">是否采用断点续传的方式进行上传</param>
		/// <returns>上传状态：0：成功；1：fileName为空串；2：无法获取或新建FTP服务器远程文件，可能是资源无法访问或资源已存在；3:无法打开本地文件</returns>
		public string Upload(string fileName,bool resume){
			if(fileName.Equals(""))
				return "1";
            if(!m_bConnected) {
                Connect(); 
            }
            SetTransferType(TransferType.Binary);
            Socket socketData = CreateDataSocket();
            long offset = 0;
            if(resume) {
                try {
                    SetTransferType(TransferType.Binary);
                    offset = GetFileSize(fileName);
				} catch(Exception) {
                    offset = 0;
				}
            }
            if(offset > 0) {
                SendCommand("REST " + offset);
                if(m_iReplyCode != 350) {
                    //Server not support resume
					offset = 0;
                }          
            }
			SendCommand("STOR " +  Path.GetFileName(fileName));
            if(!(m_iReplyCode == 150 || m_iReplyCode == 125 || m_iReplyCode == 226 || m_iReplyCode == 250)) {
                //The remote resource is unavailable
                socketData.Close();
                return "2";
            }
			FileStream input = null;
			try
			{
				input = new FileStream(fileName, FileMode.Open);
			}
			catch(Exception) 
			{
				return "3";
			}
            if(offset != 0)
                input.Seek(offset, SeekOrigin.Begin);
            int iBytes = 0;
            while((iBytes = input.Read(m_buffer, 0, m_buffer.Length)) > 0) {
                socketData.Send(m_buffer, iBytes, 0);
            }
            input.Close();    
            if(socketData.Connected) {
                socketData.Close();
            }
            try
			{
				ReadReply();
			}
			catch(Exception) 
			{
			}
            if(!(m_iReplyCode == 226 || m_iReplyCode == 250)) {
                //Upload fail
                return "2";
            }
			return "0";
        }
		/// <summary>
		/// 向FTP服务器上传文件,不支持断点续传
		/// </summary>
		/// <param name="fileName">要上传的文件名</param>
		public string Upload(string fileName){
			return Upload(fileName,false);
		}
		/// <summary>
		/// 创建FTP目录
		/// </summary>
		/// <param name="strDirName">要创建的FTP目录名</param>
		public void MkDir(string strDirName){
            if(!m_bConnected) {
                Connect();
            }
            try {
                SendCommand("MKD " + strDirName);
            } catch(Exception) {
            }
        }
		/// <summary>
		/// 删除FTP目录
		/// </summary>
		/// <param name="strDirName">要删除的FTP目录名</param>
		public void RmDir(string strDirName){
            if(!m_bConnected) {
                Connect();
            }
			SendCommand("RMD " + strDirName);
            if(m_iReplyCode != 250) {
                throw new IOException(m_strReply.Substring(4));
            }
        }
		/// <summary>
		/// 更改FTP当前目录
		/// </summary>
		/// <param name="strDirName">目的FTP目录名</param>
		/// <returns>成功返回true，失败返回false</returns>
		public bool ChDir(string strDirName){
			if(strDirName.Equals(".") || strDirName.Equals("")){
                return false;
			}
            if(!m_bConnected) {
                Connect();
            }
            SendCommand("CWD " + strDirName);
            if(m_iReplyCode != 250) {
                return false;
            }
            m_strRemotePath = strDirName;
            return true;
        
		}
		/// <summary>
		/// 读取FTP服务器应答信息
		/// </summary>
		private void ReadReply(){
			try
			{
				m_strMsg = "";
				m_strReply = ReadLine();
				m_iReplyCode = Int32.Parse(m_strReply.Substring(0,3));
			}
			catch(Exception) 
			{
				// No reply was read: no code stands for the command.
				m_iReplyCode = 0;
			}
        }
		/// <summary>
		/// 从网络流中读取以\n为结尾的行
		/// </summary>
		private string ReadLine(){
			try
			{
				while(true) {
					int iBytes = m_SocketControl.Receive(m_buffer, m_buffer.Length, 0);
					m_strMsg += Encoding.ASCII.GetString(m_buffer, 0, iBytes);
					if(iBytes < m_buffer.Length) 
					{
						break;
					}
				}
				char[] separator = { '\n' };
				string[] mess = m_strMsg.Split(separator);
				if(m_strMsg.Length > 2) {
					m_strMsg = mess[mess.Length - 2];
				} else {
					m_strMsg = mess[0];
				}
				if(!m_strMsg.Substring(3, 1).Equals(" ")){
					m_strMsg = "";
					return ReadLine();
				}
				return m_strMsg;
			}
			catch(Exception)
			{
				return m_strMsg="";
			}
		}		
		/// <summary>
		/// 给FTP服务器发送命令
		/// </summary>
		/// <param name="command">被发送到远程FTP服务器的文本命令</param>
		private void SendCommand(string command){
            Byte[] b=Encoding.GetEncoding("gb2312").GetBytes((command + "\r\n").ToCharArray());
            try {
                m_SocketControl.Send(b, b.Length, 0);
			}catch(Exception) {
				// The command was not sent: no reply is read for it.
				m_iReplyCode = 0;
				return;
			}
			ReadReply();
        }
		/// <summary>
		/// 创建数据Socket
		/// </summary>
		private Socket CreateDataSocket(){
            SendCommand("PASV");
            if(m_iReplyCode != 227) {
                throw new IOException(m_strReply.Substring(4));
            }
            int index1 = m_strReply.IndexOf('(');
            int index2 = m_strReply.IndexOf(')');
            string ipData = m_strReply.Substring(index1 + 1, index2 - index1 - 1);
            int[] parts = new int[6];
			int len = ipData.Length;
			int partCount = 0;
			string buf = "";
			for (int i=0; i<len && partCount<=6; i++)
			{
				string c = ipData.Substring(i,1);
				char[] ch = c.ToCharArray();
				if (Char.IsDigit(ch[0]))
					buf+=c;
				else if(ch[0]!=',')
				{
					throw new IOException("Malformed PASV strReply: " + m_strReply);
				}
				if (ch[0]==',' || i+1==len)
				{
					try{
						parts[partCount++] = Int32.Parse(buf);
						buf = "";
					}
					catch(Exception)
					{
						throw new IOException("Malformed PASV strReply: " + m_strReply);
					}
				}
				
			}
            IPAddress ipAddress = ((IPEndPoint)m_SocketControl.RemoteEndPoint).Address;
            int port = (parts[4] << 8) + parts[5];
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint ep = new IPEndPoint(ipAddress, port);
            try {							
	            s.Connect(ep);
            }catch(Exception)
            {
				m_bConnected=false;
			}
            return s;
        }
		/// <summary>
		/// 关闭Socket连接(用于登录以前)
		/// </summary>
		public void DisConnect(){
            if(m_SocketControl != null) {
                SendCommand("QUIT");
            }
            CloseSocketConnect();
        }
		/// <summary>
		/// 关闭Socket连接(用于登录以后)
		/// </summary>
		private void CloseSocketConnect(){
            if(m_SocketControl != null) {
                m_SocketControl.Close();
                m_SocketControl = null;
            }
            m_bConnected = false;
        }

    }
    /// <summary>
    /// Key tables of the registration serials and keys (KeyManager).
    /// </summary>
    public class Registration
    {
        public static int[] KEY_MAP
        {
            get { return KeyManager.KEY_MAP; }
        }

        public static int[] KEY_MAP2
        {
            get { return KeyManager.KEY_MAP; }
        }
    }
}

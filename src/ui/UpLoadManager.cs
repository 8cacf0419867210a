/*
 * Uploads the user's notes file, or the highlight file of the main window's Bible, to an FTP
 * server and then asks a web address to import it. The constructor stores the user's email and
 * password and reads the server settings and both import addresses from XML files in the
 * assembly's folder, so a click finds them filled. On click the checked radio button picks the
 * local file and the remote folder. A renamed copy is uploaded and then deleted, and HandleReply
 * turns the server's reply code into a message or an HTTP import request.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using pelvovio.lib;
using pelvovio.db;
using System.ComponentModel;
using System.Reflection;

namespace pelvovio.ui {
	/// <summary>
	/// UpLoadManager 的摘要说明。
	/// </summary>
	public class UpLoadManager :Form {
		private System.Windows.Forms.TabPage tpgLoadMan;
		private System.Windows.Forms.Button btnUpLoad;
		private System.Windows.Forms.RadioButton rdb;
		private System.Windows.Forms.RadioButton rdbNotes;
		private System.Windows.Forms.RadioButton rdbHighLight;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.TabControl tpgOperation;
		/// <summary>
		/// Filled by LoadServerInfo; each stays empty if the file or its element is missing, and an
		/// empty port leaves FtpFactory's own port in place.
		/// </summary>
		public string strIPAddr="";
		public string strPort="";
		public string strLoginName="";
		public string strPwd="";
		public string strPath="";
		public string strEmail="";
		public string strUserPwd="";
		/// <summary>
		/// Filled by LoadHttpAddress; HandleReply picks one by which radio button is checked.
		/// </summary>
		public string strImportHighlightAddress="";
		public string strImportNoteAddress="";
		public UpLoadManager(string email,string userpwd) {
			InitializeComponent();
			this.strEmail=email;
			this.strUserPwd=userpwd;
			LoadServerInfo();
            this.LoadHttpAddress();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		/// <summary>
		/// Scans every element and copies the inner XML of ip, port, loginname, pwd and path, so a
		/// repeated element overwrites the earlier one. A parse error is swallowed and keeps
		/// whatever was read before it. A missing file is created empty and all fields stay empty.
		/// </summary>
		public void LoadServerInfo() {
			string filePath=System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\serverInfo.xml";
			XmlTextReader reader=null;
			if(System.IO.File.Exists(filePath)) {
				try {
					reader=new XmlTextReader(filePath);
					// With no resolver, DTDs and external entities are not fetched.
					reader.XmlResolver=null;
					while(reader.Read()) {
						if(reader.NodeType==XmlNodeType.Element) {
							if(reader.Name=="ip") {
								// ReadInnerXml returns markup, so escaped characters such as &amp;
								// stay escaped in the value.
								strIPAddr=reader.ReadInnerXml();
							}
							else if(reader.Name=="port") {
								strPort=reader.ReadInnerXml();
							}
							else if(reader.Name=="loginname") {
								strLoginName=reader.ReadInnerXml();
							}
							else if(reader.Name=="pwd") {
								strPwd=reader.ReadInnerXml();
							}
							else if(reader.Name=="path") {
								strPath=reader.ReadInnerXml();
							}
						}
					}
				}
				catch {}
				finally {
					if(reader!=null) reader.Close();
				}
			}
			else System.IO.File.Create(filePath);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.tpgOperation = new System.Windows.Forms.TabControl();
			this.tpgLoadMan = new System.Windows.Forms.TabPage();
			this.lblType = new System.Windows.Forms.Label();
			this.rdbNotes = new System.Windows.Forms.RadioButton();
			this.rdbHighLight = new System.Windows.Forms.RadioButton();
			this.btnUpLoad = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.tpgOperation.SuspendLayout();
			this.tpgLoadMan.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpgOperation
			// 
			this.tpgOperation.Controls.Add(this.tpgLoadMan);
			this.tpgOperation.Location = new System.Drawing.Point(0,0);
			this.tpgOperation.Name = "tpgOperation";
			this.tpgOperation.SelectedIndex = 0;
			this.tpgOperation.Size = new System.Drawing.Size(240,248);
			this.tpgOperation.TabIndex = 0;
			// 
			// tpgLoadMan
			// 
			this.tpgLoadMan.Controls.Add(this.lblType);
			this.tpgLoadMan.Controls.Add(this.rdbNotes);
			this.tpgLoadMan.Controls.Add(this.rdbHighLight);
			this.tpgLoadMan.Controls.Add(this.btnUpLoad);
			this.tpgLoadMan.Location = new System.Drawing.Point(0,0);
			this.tpgLoadMan.Name = "tpgLoadMan";
			this.tpgLoadMan.Size = new System.Drawing.Size(240,225);
			this.tpgLoadMan.Text = "tabPage2";
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(24,32);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(100,16);
			this.lblType.Text = "Type";
			// 
			// rdbNotes
			// 
			this.rdbNotes.Checked = true;
			this.rdbNotes.Location = new System.Drawing.Point(56,56);
			this.rdbNotes.Name = "rdbNotes";
			this.rdbNotes.Size = new System.Drawing.Size(72,16);
			this.rdbNotes.TabIndex = 1;
			this.rdbNotes.Text = "Notes";
			this.rdbNotes.CheckedChanged += new System.EventHandler(this.rdbNotes_CheckedChanged);
			// 
			// rdbHighLight
			// 
			this.rdbHighLight.Location = new System.Drawing.Point(56,88);
			this.rdbHighLight.Name = "rdbHighLight";
			this.rdbHighLight.Size = new System.Drawing.Size(88,16);
			this.rdbHighLight.TabIndex = 2;
			this.rdbHighLight.Text = "HighLight";
			this.rdbHighLight.CheckedChanged += new System.EventHandler(this.rdbHighLight_CheckedChanged);
			// 
			// btnUpLoad
			// 
			this.btnUpLoad.Location = new System.Drawing.Point(40,136);
			this.btnUpLoad.Name = "btnUpLoad";
			this.btnUpLoad.Size = new System.Drawing.Size(112,22);
			this.btnUpLoad.TabIndex = 3;
			this.btnUpLoad.Text = "Start To UpLoad";
			this.btnUpLoad.Click += new System.EventHandler(this.btnUpLoad_Click);
			// 
			// UpLoadManager
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(240,268);
			this.Controls.Add(this.tpgOperation);
			this.Menu = this.mainMenu1;
			this.Name = "UpLoadManager";
			this.Text = "UpLoadManager";
			this.Load += new System.EventHandler(this.UpLoadManager_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.UpLoadManager_Closing);
			this.tpgOperation.ResumeLayout(false);
			this.tpgLoadMan.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Unchecking the other button here keeps exactly one type chosen; rdbNotes starts checked.
		/// </summary>
		private void rdbNotes_CheckedChanged(object sender,System.EventArgs e) {
			if(rdbNotes.Checked) {
				rdbHighLight.Checked=false;
			}
		}

		private void rdbHighLight_CheckedChanged(object sender,System.EventArgs e) {
			if(rdbHighLight.Checked) {
				rdbNotes.Checked=false;
			}
		}

		/// <summary>
		/// Notes sends notes.xml into the remote folder "note"; otherwise the Bible's highlight
		/// file goes into "highlight".
		/// </summary>
		private void btnUpLoad_Click(object sender,System.EventArgs e) {
			string fileName="";
			string strRemoteFolder="";
			string currentDirectory=System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			if(rdbNotes.Checked) {
				fileName="notes.xml";
				strRemoteFolder="note";
			}
			else {
				// Highlights are saved per Bible as <prefix>highlight.xml (Highlight.cs); the prefix is the main window's Bible's.
				fileName=((BibleOne)Application.OpenForms["BibleOne"]).PrimaryBible.Prefix+Highlight.HL_FILE_NAME;
				strRemoteFolder="highlight";
			}

			if(!System.IO.File.Exists(currentDirectory+"\\"+fileName)) {
				MessageBox.Show(DownUpLoad.DLJ_TEXT[4],DownUpLoad.DLJ_TEXT[5]);
			}
			else {
				string strCurrentFile=currentDirectory+"\\"+fileName;
				// For an email x and password y the copy is named x$$y.xml in the assembly's
				// folder.
				string strSentFile=currentDirectory+"\\"+strEmail+"$$"+strUserPwd+".xml";
				FtpFactory ftp=new FtpFactory();
				// A port that is not a number shows DLJ_TEXT[0] and stops before any connection; a
				// blank port skips parsing.
				if(strPort.Trim().Length>0) {
					try {
						ftp.RemotePort=int.Parse(strPort.Trim());
					}
					catch(Exception) {
						MessageBox.Show(DownUpLoad.DLJ_TEXT[0],DownUpLoad.DLJ_TEXT[5]);
						return;
					}
				}
				ftp.RemoteHost=strIPAddr.Trim();
				ftp.RemoteUser=strLoginName.Trim();
				ftp.RemotePass=strPwd.Trim();
				ftp.Connect();
				// A failed connection is seen through Connected, not through an exception.
				if(!ftp.Connected) {
					MessageBox.Show(DownUpLoad.DLJ_TEXT[2],DownUpLoad.DLJ_TEXT[5]);
				}
				else {
					// The MkDir result is not checked, so an existing folder does no harm; the
					// ChDir result decides whether to go on.
					ftp.MkDir(strPath+"\\"+strRemoteFolder);
					try {
						string remotePath=".\\"+strPath+"\\"+strRemoteFolder;
						bool isChanged=ftp.ChDir(remotePath);
						if(!isChanged) {
							MessageBox.Show(DownUpLoad.DLJ_TEXT[1],DownUpLoad.DLJ_TEXT[5]);
							return;
						}
						// The server knows the upload by this name; the copy goes once it is sent.
						System.IO.File.Copy(strCurrentFile,strSentFile,true);
						// The server's reply string is kept and handled only after the copy is
						// deleted and the connection closed.
						string reply=ftp.Upload(strSentFile);
						System.IO.File.Delete(strSentFile);
						ftp.DisConnect();
						HandleReply(reply);
					}
					catch(Exception ex) {
						// An upload that failed while sending may still hold the copy open.
						try {
							System.IO.File.Delete(strSentFile);
						}
						catch(Exception) {
						}
						MessageBox.Show(ex.Message,DownUpLoad.DLJ_TEXT[5]);
					}
				}
			}
		}

		/// <summary>
		/// Replaces the designer's texts with entries 1, 7, 8, 9 and 11 of DownUpLoad.DLP_TEXT.
		/// </summary>
		private void UpLoadManager_Load(object sender,System.EventArgs e) {
			tpgLoadMan.Text=DownUpLoad.DLP_TEXT[1];
			lblType.Text=DownUpLoad.DLP_TEXT[7];
			rdbNotes.Text=DownUpLoad.DLP_TEXT[8];
			rdbHighLight.Text=DownUpLoad.DLP_TEXT[9];
			btnUpLoad.Text=DownUpLoad.DLP_TEXT[11];
		}

		/// <summary>
		/// Reply "0" starts the import request, "1" to "3" show DLJ_TEXT entries 4 to 6, and any
		/// other reply shows nothing.
		/// </summary>
		public void HandleReply(string reply) {
			if(reply.Equals("0")) {
				// The body is form-encoded as ASCII and carries only the email and a fixed lang
				// value.
				string postData="email="+this.strEmail+"&lang=c";
				byte[] encodeData=System.Text.ASCIIEncoding.ASCII.GetBytes(postData);
				HttpWebRequest httpReq=(HttpWebRequest)WebRequest.Create(rdbHighLight.Checked?this.strImportHighlightAddress:this.strImportNoteAddress);
				httpReq.Method="POST";
				httpReq.KeepAlive=false;
				httpReq.ContentType="application/x-www-form-urlencoded";
				httpReq.ContentLength=encodeData.Length;
				Stream requestStream=httpReq.GetRequestStream();
				requestStream.Write(encodeData,0,encodeData.Length);
				requestStream.Close();
				HttpWebResponse httpResp=(HttpWebResponse)httpReq.GetResponse();
				StreamReader reader=new StreamReader(httpResp.GetResponseStream(), Encoding.Default);
				string response=reader.ReadToEnd();
				reader.Close();
				httpResp.Close();
				httpReq.Abort();
				// The import counts as done when "success" appears anywhere in the response text.
				if(response.IndexOf("success")>=0) MessageBox.Show(DownUpLoad.DLJ_TEXT[3],DownUpLoad.DLJ_TEXT[3]);
				else MessageBox.Show(DownUpLoad.DLJ_TEXT[7],DownUpLoad.DLJ_TEXT[5]);
			}
			else if(reply.Equals("1")) MessageBox.Show(DownUpLoad.DLJ_TEXT[4],DownUpLoad.DLJ_TEXT[5]);
			else if(reply.Equals("2")) MessageBox.Show(DownUpLoad.DLJ_TEXT[5],DownUpLoad.DLJ_TEXT[5]);
			else if(reply.Equals("3")) MessageBox.Show(DownUpLoad.DLJ_TEXT[6],DownUpLoad.DLJ_TEXT[5]);
		}
		//加载用到的HTTP请求地址
        public void LoadHttpAddress() {
            // Reads HttpAddress.xml the same way as LoadServerInfo, but a missing file is not
            // created and both addresses stay empty.
            string filePath=System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\HttpAddress.xml";
            XmlTextReader reader=null;
            if(System.IO.File.Exists(filePath)) {
                try {
                    reader=new XmlTextReader(filePath);
                    reader.XmlResolver=null;
                    while(reader.Read()) {
                        if(reader.NodeType==XmlNodeType.Element&&reader.Name=="ImportHighlightAddress") {
                            this.strImportHighlightAddress=reader.ReadInnerXml();
						}
                        else if(reader.NodeType==XmlNodeType.Element&&reader.Name=="ImportNoteAddress") {
                            this.strImportNoteAddress=reader.ReadInnerXml();
                        }
                    }
                }
                catch {}
                finally {
                    if(reader!=null) reader.Close();
                }
            }
        }

		private void UpLoadManager_Closing(object sender,CancelEventArgs e) {
			this.Close();
		}
	}
}

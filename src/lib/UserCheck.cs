/*
 * A login and sign-up form that reads a server URL from HttpAddress.xml beside the executable,
 * prefills the fields from loginInfo.xml, and posts form-encoded fields to that URL. The hidden
 * lblSelect text records the mode: "0" for login, "1" for sign-up. btnSign_Click flips the mode,
 * and btnLogin_Click branches on it to build the request. On load, captions come from
 * UserInfo.DLP_TEXT and the address is read first; saved login data is read only when the address
 * is non-empty. A "welcome" reply saves the login data, shows UpLoadManager modally with the
 * trimmed email and password, then closes this form.
 */
#define PocketPC

using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text.RegularExpressions;
using pelvovio.db;
using pelvovio.ui;

namespace pelvovio.lib
{
    public class UserCheck : Form
    {
        private Label lblTitle;
        private Label lblMes;
        private Label lblEmail;
        private TextBox txtEmail;
        private TextBox txtPwd;
        private Label lblPwd;
        private Button btnLogin;
        private MainMenu mainMenu1;
        private Button btnSign;
        /// <summary>
        /// Hidden mode flag: its text is "0" in login mode and "1" in sign-up mode; both click
        /// handlers compare against these exact strings.
        /// </summary>
        private Label lblSelect;
        private CheckBox cboxSavePwd;
        private ToolBar toolBar1;
        // login info
        public string strEmail = "";
        /// <summary>
        /// Filled by LoadLoginInfo from the saved file; the request and the save read the text
        /// boxes directly, not these fields.
        /// </summary>
        public string strPwd = "";
        // http server
        public string strHttpAddress = "";

        public UserCheck()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblMes = new System.Windows.Forms.Label();
            this.btnSign = new System.Windows.Forms.Button();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.lblPwd = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblSelect = new System.Windows.Forms.Label();
            this.cboxSavePwd = new System.Windows.Forms.CheckBox();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            // 24 pixels: the title's font is 24 pixels high on this host, and a label does not draw
            // a line taller than itself.
            this.lblTitle.Size = new System.Drawing.Size(100, 24);
            this.lblTitle.Text = "Login in";
            // 
            // lblMes
            // 
            this.lblMes.Location = new System.Drawing.Point(0, 40);
            this.lblMes.Name = "lblMes";
            this.lblMes.Size = new System.Drawing.Size(160, 20);
            this.lblMes.Text = "Don't have an account?";
            // 
            // btnSign
            // 
            this.btnSign.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnSign.Location = new System.Drawing.Point(168, 32);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(72, 20);
            this.btnSign.TabIndex = 3;
            this.btnSign.Text = "Sign-up";
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(8, 65);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(48, 20);
            this.lblEmail.Text = "Email:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(40, 88);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(152, 21);
            this.txtEmail.TabIndex = 5;
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new System.Drawing.Point(40, 144);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new System.Drawing.Size(152, 21);
            this.txtPwd.TabIndex = 7;
            // 
            // lblPwd
            // 
            this.lblPwd.Location = new System.Drawing.Point(8, 120);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(64, 20);
            this.lblPwd.Text = "Password:";
            // 
            // btnLogin
            // 
            this.btnLogin.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnLogin.Location = new System.Drawing.Point(36, 218);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(72, 20);
            this.btnLogin.TabIndex = 9;
            this.btnLogin.Text = "Log-in";
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblSelect
            // 
            this.lblSelect.Location = new System.Drawing.Point(128, 8);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(48, 20);
            this.lblSelect.Text = "0";
            this.lblSelect.Visible = false;
            // 
            // cboxSavePwd
            // 
            this.cboxSavePwd.Location = new System.Drawing.Point(8, 179);
            this.cboxSavePwd.Name = "cboxSavePwd";
            this.cboxSavePwd.Size = new System.Drawing.Size(152, 20);
            this.cboxSavePwd.TabIndex = 8;
            this.cboxSavePwd.Text = "Remeber password";
            // 
            // toolBar1
            // 
            this.toolBar1.Name = "toolBar1";
            // On the device the tool bar sits in the menu bar below the form's 268 pixels; here it
            // docks at the form's bottom, and the form grows by its height.
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // UserCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268 + this.toolBar1.Height);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.lblMes);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblPwd);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.cboxSavePwd);
            this.Controls.Add(this.btnLogin);
            this.Menu = this.mainMenu1;
            this.Name = "UserCheck";
            this.Text = "UserCheck";
            this.Load += new System.EventHandler(this.UserCheck_Load);
            this.Closed += new System.EventHandler(this.UserCheck_Closed);
            this.ResumeLayout(false);

        }

        #region mine
        // Load the login information
        public void LoadLoginInfo()
        {
            // The path is built from the executing assembly's directory, so the file sits beside
            // the program whatever the working directory is; SaveLoginInfo writes to the same
            // place.
            string xmlpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\loginInfo.xml";
            XmlTextReader textreader = null;
            if (File.Exists(xmlpath))
            {
                try
                {
                    textreader = new XmlTextReader(xmlpath);
                    // With no resolver, any DTD or external reference in the file is not fetched.
                    textreader.XmlResolver = null;
                    while (textreader.Read())
                    {
                        // Elements are matched by name wherever they appear, so a repeated element
                        // overwrites the earlier value; SaveLoginInfo writes each one once, in the
                        // order Email, Password, Check.
                        if (textreader.NodeType == XmlNodeType.Element)
                        {
                            if (textreader.Name == "Email")
                            {
                                txtEmail.Text = textreader.ReadString();
                                strEmail = txtEmail.Text;
                            }
                            else if (textreader.Name == "Password")
                            {
                                txtPwd.Text = textreader.ReadString();
                                strPwd = txtPwd.Text;
                            }
                            else if (textreader.Name == "Check")
                            {
                                // Boolean.Parse accepts "True" or "False" in any case, which
                                // matches the bool.ToString text SaveLoginInfo writes; any other
                                // text throws, and the empty catch below leaves the checkbox as it
                                // was.
                                cboxSavePwd.Checked = Boolean.Parse(textreader.ReadInnerXml());
                            }
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    // Runs on success and after a swallowed exception alike, so the file is never
                    // left open by a parse failure.
                    if (textreader != null)
                    {
                        textreader.Close();
                    }
                }
            }
            else
            {
                // A missing file is created empty and its handle closed at once. On the next load,
                // Read throws on the empty file and the catch swallows it, so the fields stay
                // blank until a successful login rewrites it.
                File.Create(xmlpath).Close();
            }
        }
        // Load the url of http service provided by server
        public void LoadHttpAddress()
        {
            string xmlpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\HttpAddress.xml";
            XmlTextReader textreader = null;
            // When the file is missing, strHttpAddress keeps its empty value, and both
            // UserCheck_Load and btnLogin_Click treat that as an unusable address.
            if (File.Exists(xmlpath))
            {
                try
                {
                    // Load http address from the config file
                    textreader = new XmlTextReader(xmlpath);
                    textreader.XmlResolver = null;
                    while (textreader.Read())
                    {
                        if (textreader.NodeType == XmlNodeType.Element)
                        {
                            if (textreader.Name == "HttpAddress")
                            {
                                // ReadInnerXml returns the element's content as markup, so an
                                // entity such as &amp; in the URL stays escaped; with several
                                // HttpAddress elements the last one wins.
                                strHttpAddress = textreader.ReadInnerXml();
                            }
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (textreader != null)
                    {
                        textreader.Close();
                    }
                }
            }
        }
        // Respond the Sign-up button if clicked
        private void btnSign_Click(object sender, System.EventArgs e)
        {
            // In login mode this switches to sign-up. Sign-up posts only the email, so the
            // password box, its label and the checkbox are hidden; btnLogin becomes the submit
            // button and btnSign the way back.
            if (lblSelect.Text.Equals("0"))
            {
                lblTitle.Text = UserInfo.DLP_TEXT[13];// "Signup";
                lblPwd.Visible = false;
                txtPwd.Visible = false;
                cboxSavePwd.Visible = false;
                btnLogin.Text = UserInfo.DLP_TEXT[2];// "Sign-up";
                btnSign.Text = UserInfo.DLP_TEXT[5];// "Login in";
                lblSelect.Text = "1";
                lblMes.Text = UserInfo.DLP_TEXT[6];// "Already have an account?";
            }
            else
            {
                lblTitle.Text = UserInfo.DLP_TEXT[0];// "Login";
                lblPwd.Visible = true;
                txtPwd.Visible = true;
                cboxSavePwd.Visible = true;
                btnLogin.Text = UserInfo.DLP_TEXT[5];// "Login in";
                // A sign-up moved the button up into the password's place; it goes back below it.
                btnLogin.Top = 218;
                btnSign.Text = UserInfo.DLP_TEXT[2];// "Sign-up";
                lblSelect.Text = "0";
                lblMes.Text = UserInfo.DLP_TEXT[1];// "Don't have an account?";
            }
        }
        // Check if the email string is valid
        // 合法的emailaddress的正则表达式
        public bool IsEmail()
        {
            return Regex.IsMatch(txtEmail.Text.Trim(), @"^[A-Za-z0-9](([_\.\-]?[a-zA-Z0-9]+)*)@([A-Za-z0-9]+)(([\.\-]?[a-zA-Z0-9]+)*)\.([A-Za-z]{2,})$", RegexOptions.IgnoreCase);
        }
        // Respond the Login button if clicked
        // login in Bible360 server as a user, or sign up in the Bible360 server
        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Any exception from building, sending or reading the request, including a malformed
            // address rejected by WebRequest.Create, lands in the catch below and shows the
            // network message.
            try
            {
                /*If not the server address*/
                if (!(strHttpAddress.Trim().Length > 0))
                {
                    MessageBox.Show(UserInfo.DLP_TEXT[15]);//"Server address is wrong!"
                    return;
                }
                /*If does not input email address*/
                if (txtEmail.Text.Trim().Length <= 0)
                {
                    MessageBox.Show(UserInfo.DLP_TEXT[7]);//"please input Email!"
                    txtEmail.Focus();
                    return;
                }
                /*If wrong email address*/
                if (!IsEmail())
                {
                    MessageBox.Show(UserInfo.DLP_TEXT[16]);//"please input right Email!"
                    txtEmail.Focus();
                    return;
                }
                // Build http request
                string postStr;
                byte[] bytes;
                HttpWebRequest request;
                Stream reqStream;
                HttpWebResponse response;
                StreamReader readStream;
                string strReadStream;
                /*If in the login part*/
                if (lblSelect.Text.Equals("0"))
                {
                    // If input password?
                    if (txtPwd.Text.Trim().Length <= 0)
                    {
                        MessageBox.Show(UserInfo.DLP_TEXT[8]);//"please input password!"
                        txtPwd.Focus();
                        return;
                    }
                    // Build login request
                    postStr = "Email=" + Uri.EscapeDataString(txtEmail.Text.Trim()) + "&passWord=" + Uri.EscapeDataString(txtPwd.Text.Trim());
                    bytes = System.Text.Encoding.ASCII.GetBytes(postStr);
                    request = (HttpWebRequest)WebRequest.Create(strHttpAddress);
                    request.Method = "POST";
                    request.KeepAlive = false;
                    request.ContentType = "application/x-www-form-urlencoded";
                    // ContentLength is set before GetRequestStream and equals exactly the number
                    // of bytes written next.
                    request.ContentLength = bytes.Length;
                    reqStream = request.GetRequestStream();
                    reqStream.Write(bytes, 0, bytes.Length);
                    reqStream.Close();
                    response = (HttpWebResponse)request.GetResponse();
                    // The reply is decoded with the system's default code page and compared
                    // exactly, case included; a reply other than the three handled below shows no
                    // message.
                    readStream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.Default);
                    strReadStream = readStream.ReadToEnd();
                    response.Close();
                    request.Abort();
                    if (strReadStream.Equals("welcome"))
                    {
                        // The save happens before the dialog opens; ShowDialog blocks until
                        // UpLoadManager closes, and only then does this form close.
                        SaveLoginInfo();
                        UpLoadManager upManager = new UpLoadManager(txtEmail.Text.Trim(), txtPwd.Text.Trim());
                        upManager.ShowDialog();
                        this.Close();
                    }
                    else if (strReadStream.Equals("failed") || strReadStream.Equals("dupeusr"))
                    {
                        MessageBox.Show(UserInfo.DLP_TEXT[9]);//"email or password is wrong!"
                    }
                }
                /*If want to signup*/
                else
                {
                    // Build signup request
                    postStr = "Email=" + Uri.EscapeDataString(txtEmail.Text.Trim());
                    bytes = System.Text.Encoding.ASCII.GetBytes(postStr);
                    request = (HttpWebRequest)WebRequest.Create(strHttpAddress);
                    request.Method = "POST";
                    request.KeepAlive = false;
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = bytes.Length;
                    reqStream = request.GetRequestStream();
                    reqStream.Write(bytes, 0, bytes.Length);
                    reqStream.Close();
                    response = (HttpWebResponse)request.GetResponse();
                    readStream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.Default);
                    strReadStream = readStream.ReadToEnd();
                    response.Close();
                    request.Abort();
                    // After "success" the form stays in sign-up mode, and the button moves up to
                    // 144, the hidden password box's position; switching back to login mode
                    // returns it to 218.
                    if (strReadStream.Equals("success"))
                    {
                        MessageBox.Show(UserInfo.DLP_TEXT[14]);//"Thank you, validation email, please open email box and check!"
                        lblTitle.Text = UserInfo.DLP_TEXT[13];//"Signup";
                        lblPwd.Visible = false;
                        txtPwd.Visible = false;
                        btnLogin.Top = 144;
                    }
                    else if (strReadStream.Equals("registered"))
                    {
                        MessageBox.Show(UserInfo.DLP_TEXT[10]);//"Email is registered!"
                    }
                    else
                    {
                        MessageBox.Show(UserInfo.DLP_TEXT[11]);//"Register failed, please retry later!"
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(UserInfo.DLP_TEXT[12]);//"Network is wrong!, please check if network is valid?"
            }
        }
        // If email and pwd is rigth, save login informaion in loginInfo.xml file
        public void SaveLoginInfo()
        {
            // Rewrites loginInfo.xml in full, as UTF-8 with a declaration, a LoginInfo root and
            // the Email, Password and Check children that LoadLoginInfo reads back.
            XmlTextWriter textWriter = null;
            try
            {
                string strDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                textWriter = new XmlTextWriter(strDir + "\\loginInfo.xml", System.Text.Encoding.UTF8);
                textWriter.Formatting = Formatting.Indented;
                textWriter.Indentation = 4;
                textWriter.WriteStartDocument();
                textWriter.WriteStartElement("LoginInfo");
                textWriter.WriteStartElement("Email");
                textWriter.WriteString(txtEmail.Text.Trim());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Password");
                // When the checkbox is clear, the Password element is written empty, so the next
                // load fills the password box with an empty string.
                if (cboxSavePwd.Checked)
                    textWriter.WriteString(txtPwd.Text.Trim());
                else
                    textWriter.WriteString("");
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Check");
                // Writes "True" or "False", the form Boolean.Parse accepts on the next load.
                textWriter.WriteString(cboxSavePwd.Checked.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteEndElement();
                textWriter.WriteEndDocument();
            }
            catch
            {
            }
            finally
            {
                // Closing the writer flushes and releases the file even when a write step threw
                // and the catch swallowed it.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }
        // Do operation when load this form
        private void UserCheck_Load(object sender, EventArgs e)
        {
            // Captions are replaced here with UserInfo.DLP_TEXT entries, so the Text values set in
            // InitializeComponent show only until the form loads.
            lblTitle.Text = UserInfo.DLP_TEXT[0];//"Login";
            lblMes.Text = UserInfo.DLP_TEXT[1];//"Don't have an account?";
            btnSign.Text = UserInfo.DLP_TEXT[2];//"Sign-up";
            lblEmail.Text = UserInfo.DLP_TEXT[3];//"E-mail:";
            lblPwd.Text = UserInfo.DLP_TEXT[4];//"Password:";
            btnLogin.Text = UserInfo.DLP_TEXT[5];//"Login";
            cboxSavePwd.Text = UserInfo.DLP_TEXT[17];//"Remeber password";
            // The address is loaded first because it decides the next step: when it is empty the
            // user gets the server-address message, and the saved login file is neither read nor
            // created.
            LoadHttpAddress();
            if (!(strHttpAddress.Trim().Length > 0))
            {
                MessageBox.Show(UserInfo.DLP_TEXT[15]);//"Server address is wrong!"
            }
            else
            {
                LoadLoginInfo();
            }
        }
        // close form
        private void UserCheck_Closed(object sender, EventArgs e)
        {
            this.Close();
            // Mono makes this form the owner of the message boxes shown over it; their finalizers
            // would lay it out again when the text boxes' Font may already be finalized.
            foreach (Form f in OwnedForms) RemoveOwnedForm(f);
        }
        #endregion
    }
}

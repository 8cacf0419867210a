using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.lib;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// Setup > UpLoad (UserCheck, UpLoadManager) against the stand-ins of stubs/upload, which each
    /// test starts on 127.0.0.1 with the settings shipped in src/files.
    /// </summary>
    public class UploadTests : IDisposable
    {
        private const string Email = "reader@example.com";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The program's message texts are shared statics that each test overwrites, so copies are
        /// kept here for Dispose to put back.
        /// </summary>
        private readonly string[] _dlp = (string[])UserInfo.DLP_TEXT.Clone();
        private readonly string[] _dlj = (string[])DownUpLoad.DLJ_TEXT.Clone();
        private readonly Process _servers;

        public UploadTests()
        {
            string root = ProgramFolder.Dir;
            // Walks up from the program folder until the folder holding the stubs is found.
            while (!Directory.Exists(Path.Combine(root, "stubs", "upload")))
            {
                root = Path.GetDirectoryName(root);
            }
            foreach (string name in new[] { "HttpAddress.xml", "serverInfo.xml" })
            {
                // Overwriting matters because one test edits HttpAddress.xml in the program
                // folder, and every test has to start from the shipped settings.
                File.Copy(Path.Combine(root, "src", "files", name), Path.Combine(ProgramFolder.Dir, name), true);
            }
            // Distinct texts tell the messages apart (the program fills them from UILang.xml).
            for (int i = 0; i < UserInfo.DLP_TEXT.Length; i++) UserInfo.DLP_TEXT[i] = "dlp" + i;
            for (int i = 0; i < DownUpLoad.DLJ_TEXT.Length; i++) DownUpLoad.DLJ_TEXT[i] = "dlj" + i;
            // A login remembered by an earlier test would prefill the login form and change which
            // dialogs open.
            ProgramFolder.Delete("loginInfo.xml");
            _servers = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "\"" + Path.Combine(root, "stubs", "upload", "servers.py") + "\" \"" + _folder + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the stub writes its first line, so no request is sent before the
            // servers are listening.
            Assert.Equal("ready", _servers.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            // One test kills the servers itself, so they may already have exited here.
            if (!_servers.HasExited)
            {
                _servers.Kill();
                _servers.WaitForExit();
            }
            Array.Copy(_dlp, UserInfo.DLP_TEXT, _dlp.Length);
            Array.Copy(_dlj, DownUpLoad.DLJ_TEXT, _dlj.Length);
            ProgramFolder.Delete("loginInfo.xml", "notes.xml");
            // Removes the copies named "email$$password.xml" that an upload may leave in the
            // program folder.
            foreach (string copy in Directory.GetFiles(ProgramFolder.Dir, Email + "$$*.xml")) File.Delete(copy);
            // The stub keeps accounts.txt and the uploaded FTP files under this folder, so the
            // next test starts with no accounts.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Clicks a button of a shown form; the texts of the message boxes (or the dialogs' type
        /// names) that open meanwhile come back in order.
        /// </summary>
        private static List<string> click(Form form, string button)
        {
            // Searches nested controls too; a missing button throws on the index.
            return TheProgram.WithDialogs(() => ((Button)form.Controls.Find(button, true)[0]).PerformClick());
        }

        private static UserCheck openUserCheck(string email, string password)
        {
            UserCheck form = new UserCheck();
            form.Show();
            form.Controls["txtEmail"].Text = email;
            form.Controls["txtPwd"].Text = password;
            return form;
        }

        /// <summary>Signs up through UserCheck; returns the password the service mailed.</summary>
        private string signUp()
        {
            UserCheck form = openUserCheck(Email, "");
            click(form, "btnSign");
            Assert.Equal(new[] { "dlp14" }, click(form, "btnLogin"));
            form.Close();
            // accounts.txt holds "email password" lines, so item 1 is the first account's
            // password.
            return File.ReadAllText(Path.Combine(_folder, "accounts.txt")).Split(' ', '\n')[1];
        }

        [Fact]
        public void AKnownEmailsSignUpAndAWrongPasswordAreRefused()
        {
            // The email is registered first, so signing up again with it is refused.
            signUp();
            UserCheck form = openUserCheck(Email, "");
            click(form, "btnSign");
            Assert.Equal(new[] { "dlp10" }, click(form, "btnLogin"));
            form.Close();
            form = openUserCheck(Email, "wrong");
            Assert.Equal(new[] { "dlp9" }, click(form, "btnLogin"));
            form.Close();
        }

        [Fact]
        public void NotesUploadLandsOnTheFtpServerAndIsImported()
        {
            string password = signUp();
            ProgramFolder.Write("notes.xml", "<Notes>\r\n<item>[KJV]40 0:0#note</item></Notes>");
            UpLoadManager form = new UpLoadManager(Email, password);
            form.Show();
            Assert.Equal(new[] { "dlj3" }, click(form, "btnUpLoad"));
            form.Close();
            // The stored file is named by both email and password.
            string landed = Path.Combine(_folder, "ftp", "upload", "note", Email + "$$" + password + ".xml");
            Assert.Equal("<Notes>\r\n<item>[KJV]40 0:0#note</item></Notes>", File.ReadAllText(landed));
        }

        [Fact]
        public void SetupUpLoadSignsUpLogsInAndUploadsTheHighlightMadeInThePane()
        {
            string password = null;
            string accounts = Path.Combine(_folder, "accounts.txt");
            // Notes and highlights have their own import addresses.
            string http = Path.Combine(ProgramFolder.Dir, "HttpAddress.xml");
            // This takes effect only if the shipped file contains this exact address text.
            File.WriteAllText(http, File.ReadAllText(http).Replace("<ImportNoteAddress>http://127.0.0.1:18421/import", "<ImportNoteAddress>http://127.0.0.1:18421/notes"));
            TheProgram.Run(bone =>
            {
                TheProgram.Choose((BibleWindow)TheProgram.Pane(bone, 0), 1, UICommon.BW_TEXT[4]);
                List<string> signedUp = null, manager = null, done = null;
                bool clear = false;
                Form userCheck = null;
                var seen = TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuDULoad_Click", null, EventArgs.Empty), check =>
                {
                    userCheck = check;
                    Button login = (Button)check.Controls["btnLogin"];
                    ((Button)check.Controls["btnSign"]).PerformClick();
                    check.Controls["txtEmail"].Text = Email;
                    signedUp = TheProgram.WithDialogs(login.PerformClick);
                    ((Button)check.Controls["btnSign"]).PerformClick();
                    // The account's password is changed to one with an ampersand, and remembered.
                    password = File.ReadAllText(accounts).Split(' ', '\n')[1] + "&1";
                    File.WriteAllText(accounts, Email + " " + password + "\n");
                    check.Controls["txtPwd"].Text = password;
                    ((CheckBox)check.Controls["cboxSavePwd"]).Checked = true;
                    // After sign-up mode is left, the login button must not cover the password
                    // box.
                    clear = !login.Bounds.IntersectsWith(check.Controls["txtPwd"].Bounds);
                    manager = TheProgram.WithDialogs(login.PerformClick, form =>
                    {
                        ((RadioButton)form.Controls.Find("rdbHighLight", true)[0]).Checked = true;
                        done = TheProgram.WithDialogs(((Button)form.Controls.Find("btnUpLoad", true)[0]).PerformClick);
                    });
                });
                // The program has loaded its own texts.
                Assert.Equal(new[] { UserInfo.DLP_TEXT[14] }, signedUp);
                Assert.True(clear);
                Assert.Equal(new[] { "UserCheck" }, seen);
                // No dialog owned by the login form is left open after it closes.
                Assert.Empty(userCheck.OwnedForms);
                Assert.Equal(new[] { "UpLoadManager" }, manager);
                Assert.Equal(new[] { DownUpLoad.DLJ_TEXT[3] }, done);
                Assert.Contains(Email, File.ReadAllText(ProgramFolder.PathOf("loginInfo.xml")));
                // No copy named by the password is left in the program's folder.
                Assert.Empty(Directory.GetFiles(ProgramFolder.Dir, "*$$*"));
                // Setup > UpLoad again logs in with the remembered password.
                List<string> again = null;
                // The login form is left untouched, so the login can only succeed with the email
                // and password filled in from loginInfo.xml.
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuDULoad_Click", null, EventArgs.Empty),
                    check => again = TheProgram.WithDialogs(((Button)check.Controls["btnLogin"]).PerformClick));
                Assert.Equal(new[] { "UpLoadManager" }, again);
            });
            string landed = Path.Combine(_folder, "ftp", "upload", "highlight", Email + "$$" + password + ".xml");
            Assert.Equal(File.ReadAllText(ProgramFolder.PathOf("KJVhighlight.xml")), File.ReadAllText(landed));
            // The highlight file that the pane writes in the program folder is not removed by
            // Dispose.
            ProgramFolder.Delete("KJVhighlight.xml");
        }

        [Fact]
        public void WithTheServersStoppedTheUserGetsTheNetworkMessage()
        {
            // Stopped before any request, so both the login and the upload fail to connect.
            _servers.Kill();
            _servers.WaitForExit();
            UserCheck form = openUserCheck(Email, "secret");
            Assert.Equal(new[] { "dlp12" }, click(form, "btnLogin"));
            form.Close();
            // A notes file has to exist, so that the upload reaches the network.
            ProgramFolder.Write("notes.xml", "<Notes/>");
            UpLoadManager manager = new UpLoadManager(Email, "secret");
            manager.Show();
            Assert.Equal(new[] { "dlj2" }, click(manager, "btnUpLoad"));
            manager.Close();
        }
    }
}

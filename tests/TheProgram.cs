using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using pelvovio.ui;

namespace pelvovio.tests
{
    /// <summary>
    /// Starts the program as a user does: an owner name in the device's registry stand-in, the
    /// shipped settings in the program folder, then the main window. Private members of the
    /// program's forms are reached by name, as the program's own handlers are.
    /// </summary>
    public static class TheProgram
    {
        private static readonly string Registry_ = Path.Combine(Path.GetTempPath(), "bibleone-tests-registry");
        private static readonly string[] USER_FILES = { "notes.xml", "topic.xml", "bookmark.xml", "KJVhighlight.xml", "WEBhighlight.xml", "qs.xml", "Mark Plan Democal.xml", "extra1.xml", "syek.xml", "gospelTool.dat" };

        static TheProgram()
        {
            // Mono's file dialogs open in the folder they last used, kept in ~/.mono/mwf_config,
            // and hang when it is gone (the tests' folder of an earlier clone).
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config"));
        }

        /// <summary>
        /// Sets the device owner name; "" leaves none.
        /// </summary>
        public static void SetOwner(string name)
        {
            if (Directory.Exists(Registry_)) Directory.Delete(Registry_, true);
            Environment.SetEnvironmentVariable("COREDLL_REGISTRY", Registry_);
            if (name.Length > 0) SetOwnerValue(name + "\0");
        }

        /// <summary>
        /// Writes the Owner value as stubs/coredll/set-owner does: a file of the registry stand-in
        /// holding type 1 (4 bytes, little-endian) and then the text in UTF-16LE.
        /// </summary>
        public static void SetOwnerValue(string text)
        {
            string key = Path.Combine(Registry_, "HKEY_CURRENT_USER", "controlpanel", "owner");
            Directory.CreateDirectory(key);
            byte[] data = Encoding.Unicode.GetBytes(text);
            using (FileStream file = File.Create(Path.Combine(key, "owner")))
            {
                file.Write(new byte[] { 1, 0, 0, 0 }, 0, 4);
                file.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// The program folder as shipped: settings copied again from src/files, no user files.
        /// </summary>
        public static void Reset()
        {
            string files = Path.Combine(SourceRoot, "src", "files");
            foreach (string name in new[] { "sysconfig.xml", "UIConfig.xml", "db.xml", "extra.xml" })
            {
                File.Copy(Path.Combine(files, name), Path.Combine(ProgramFolder.Dir, name), true);
            }
            ProgramFolder.Delete(USER_FILES);
            pelvovio.lib.Clipboard.SetData("");
        }

        public static string SourceRoot
        {
            get
            {
                string root = ProgramFolder.Dir;
                while (!Directory.Exists(Path.Combine(root, "src", "files"))) root = Path.GetDirectoryName(root);
                return root;
            }
        }

        /// <summary>
        /// Runs job on the main window, shown, in the program's message loop, after the
        /// constructor's path (settings, RegDialog, createWindows) has run; then closes the window
        /// as the user does.
        /// </summary>
        public static void Run(Action<BibleOne> job)
        {
            SetOwner("Test Reader");
            Reset();
            BibleOne bone = new BibleOne();
            Exception failure = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                timer.Stop();
                try
                {
                    Pump();
                    job(bone);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                bone.Close();
            };
            timer.Start();
            Application.Run(bone);
            timer.Dispose();
            Application.DoEvents();
            Release(bone);
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Closes the databases a closed main window still holds: the program leaves that to the
        /// end of its process, and the tests' process starts the program again.
        /// </summary>
        public static void Release(BibleOne bone)
        {
            foreach (pelvovio.db.Bible bible in (pelvovio.db.Bible[])Get(bone, "_bible"))
            {
                if (bible != null) bible.closeFile();
            }
            pelvovio.db.Comment comment = (pelvovio.db.Comment)Get(bone, "_comment");
            if (comment != null) comment.closeFile();
            pelvovio.db.Dict dict = (pelvovio.db.Dict)Get(bone, "_dict");
            if (dict != null) dict.closeFile();
            bone.Dispose();
        }

        /// <summary>
        /// Lets the message loop run a little.
        /// </summary>
        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// The panel shown in pane i of the main window.
        /// </summary>
        public static Panel Pane(BibleOne bone, int i)
        {
            return ((Panel[])Get(bone, "_window"))[i];
        }

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs a handler of the form (a menu item, a button) as its event does.
        /// </summary>
        public static object Call(object o, string method, params object[] args)
        {
            object result = o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
            Pump();
            return result;
        }

        /// <summary>
        /// A step of WithDialogs that answers a message box with Yes.
        /// </summary>
        public static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes;

        /// <summary>
        /// Runs action while a timer hands each window that opens meanwhile (a message box or a
        /// modal dialog) to the next step, in order; a window with no step (or a null one), or one
        /// a step leaves unanswered, is closed. Returns the message boxes' texts (or the dialogs'
        /// type names), in order. A failure in a step is thrown once the windows are closed.
        /// </summary>
        public static List<string> WithDialogs(Action action, params Action<Form>[] steps)
        {
            var seen = new List<string>();
            var open = Application.OpenForms.Cast<Form>().ToList();
            int next = 0;
            Exception failure = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Visible && !open.Contains(o));
                if (f == null) return;
                open.Add(f);
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                seen.Add(text != null ? (string)text.GetValue(f) : f.GetType().Name);
                Action<Form> step = next < steps.Length ? steps[next++] : null;
                try
                {
                    if (step != null) step(f);
                }
                catch (Exception e)
                {
                    failure = failure ?? e;
                }
                if (f.Visible && f.DialogResult == DialogResult.None) f.Close();
            };
            timer.Start();
            try
            {
                action();
                Pump();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            return seen;
        }

        /// <summary>
        /// Opens a Bible pane's menu on a verse and clicks the item with the text; returns the
        /// menu's item texts.
        /// </summary>
        public static string[] Choose(BibleWindow pane, int verse, string text)
        {
            pane.B1.Verse = verse;
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane.ContextMenu, new object[] { EventArgs.Empty });
            string[] items = pane.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
            MenuItem item = pane.ContextMenu.MenuItems.Cast<MenuItem>().SingleOrDefault(m => m.Text == text);
            if (item != null) item.PerformClick();
            Pump();
            return items;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// The Setup menu's jobs, each from its menu item on the started program.
    /// </summary>
    public class SetupMenuTests
    {
        private static System.Collections.Generic.List<string> menu(BibleOne bone, string handler, Action<Form> onOpen = null)
        {
            // The handler is called with a null sender. It returns what came up, in order: a
            // form's type name or a message's text.
            return TheProgram.WithDialogs(() => TheProgram.Call(bone, handler, null, EventArgs.Empty), onOpen);
        }

        private static T find<T>(Form form, string name) where T : Control
        {
            // The search includes nested controls and takes the first match. No match throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static string setting(string file, string element)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(ProgramFolder.Dir, file));
            // This takes the first element of that name anywhere in the file. A missing one
            // throws.
            return config.SelectSingleNode("//" + element).InnerText;
        }

        [Fact]
        public void PreferencesClosedByTheWindowAreSavedAndReachThePanesAndTheCloseButtonDiscards()
        {
            TheProgram.Run(bone =>
            {
                // The window's X (on the device the title bar's OK): saved. The dialog's Close
                // button afterwards: discarded.
                var seen = menu(bone, "mnuPreferences_Click", f =>
                {
                    find<NumericUpDown>(f, "nudW1FontSize").Value = 12;
                    find<CheckBox>(f, "ckbComTag").Checked = false;
                    find<ComboBox>(f, "cmbMain").SelectedItem = "WEB Demo";
                    find<TextBox>(f, "txtBGImage").Text = Path.Combine(ProgramFolder.Dir, "bg.jpg");
                });
                // When the dialog is opened again, 20 is set and then discarded by Close, so the
                // font stays 12.
                menu(bone, "mnuPreferences_Click", f =>
                {
                    find<NumericUpDown>(f, "nudW1FontSize").Value = 20;
                    find<Button>(f, "btnClose").PerformClick();
                });
                BibleWindow pane = (BibleWindow)TheProgram.Pane(bone, 0);
                // Only the dialog came up, with no message box.
                Assert.Equal(new[] { "PrefDialog" }, seen);
                Assert.Equal("WEB Demo", pane.B1.BibleName);
                Assert.Equal(12f, ((System.Drawing.Font)TheProgram.Get(pane, "_font")).Size);
                // No primary Bible, the commentary kept: pane 0 is left empty. (A window manager
                // activates the dialog, which saves again on its close.)
                menu(bone, "mnuPreferences_Click", f =>
                {
                    TheProgram.Call(f, "OnActivated", EventArgs.Empty);
                    find<ComboBox>(f, "cmbMain").SelectedItem = "N/A";
                    f.Close();
                });
                Assert.IsNotType<BibleWindow>(TheProgram.Pane(bone, 0));
            });
            // These are read after the program has ended. The saved 12 is on disk, not the
            // discarded 20.
            Assert.Equal("12", setting("UIConfig.xml", "fontsize"));
            Assert.Equal("2", setting("sysconfig.xml", "commenttype"));
            // The next start's settings hold the background image.
            Assert.NotNull(new pelvovio.lib.SettingInfo().BGImage);
        }

        [Fact]
        public void RegistrationFromTheMenuRefusesAWrongKeyAndPreferencesStillListTheRegisteredBibles()
        {
            TheProgram.Run(bone =>
            {
                string[] lines = null;
                System.Collections.Generic.List<string> refused = null;
                var seen = menu(bone, "mnuRegistration_Click", f =>
                {
                    lines = find<ListBox>(f, "lsbDB").Items.Cast<string>().ToArray();
                    find<TextBox>(f, "txtKey").Text = "wrongkey0";
                    // The refusal's message box is caught by a nested WithDialogs, inside the
                    // registration dialog.
                    refused = TheProgram.WithDialogs(find<Button>(f, "btnRegister").PerformClick);
                });
                ComboBox main = (ComboBox)TheProgram.Get(TheProgram.Get(bone, "_prefDialog"), "cmbMain");
                Assert.Equal(new[] { "RegDialog" }, seen);
                Assert.Equal(new[] { UICommon.RG_UI[9] }, refused);
                // No message box stays owned by the registration dialog once it has closed.
                Assert.Empty(((Form)TheProgram.Get(bone, "_regDialog")).OwnedForms);
                Assert.Contains("ASV - " + UICommon.RG_UI[4], lines);
                // The items are sorted ordinally, so the combo's own order does not matter.
                Assert.Equal(new[] { "KJV Demo", "N/A", "WEB Demo" }, main.Items.Cast<string>().OrderBy(n => n, StringComparer.Ordinal).ToArray());
                Assert.Equal("KJV Demo", main.Text);
            });
        }

        [Fact]
        public void TodaysVerseShowsTheVerseOfTheDayAndWithoutItsFileSaysSo()
        {
            string file = ProgramFolder.PathOf("todayverses.dat");
            string verse = null;
            TheProgram.Run(bone =>
            {
                Assert.Equal(new[] { "CoverForm" }, menu(bone, "mnuTodayVerse_Click", f =>
                {
                    verse = find<TextBox>(f, "scripture").Text;
                    find<Button>(f, "btnClose").PerformClick();
                }));
                // The file is moved back in finally, because the other tests read it.
                File.Move(file, file + ".away");
                try
                {
                    Assert.Equal(new[] { UICommon.CPF_UI[28] }, menu(bone, "mnuTodayVerse_Click"));
                }
                finally
                {
                    File.Move(file + ".away", file);
                }
            });
            // The file holds one element per day of the month; on the 7th it is d07.
            Assert.Equal(setting("todayverses.dat", "d" + DateTime.Today.Day.ToString("00")), verse);
        }

        /// <summary>
        /// Runs a menu item that opens the HTML viewer; returns what the viewer stand-in logged.
        /// </summary>
        private static string viewer(string handler)
        {
            string log = Path.GetTempFileName();
            // HTMLVIEW_LOG names the log file. The variable is cleared and the file deleted
            // afterwards, even when the run fails.
            Environment.SetEnvironmentVariable("HTMLVIEW_LOG", log);
            try
            {
                TheProgram.Run(bone => Assert.Equal(new[] { "WebPageViewer" }, menu(bone, handler)));
                return File.ReadAllText(log).Trim();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HTMLVIEW_LOG", null);
                File.Delete(log);
            }
        }

        [Fact]
        public void GospelToolListsEachAddonFileAndHandsItsPageToTheViewer()
        {
            string addon = Path.Combine(ProgramFolder.Dir, "addon");
            // Only a folder made here is deleted again.
            bool existed = Directory.Exists(addon);
            Directory.CreateDirectory(addon);
            File.WriteAllText(Path.Combine(addon, "tool1.htm"), "<p>tool</p>");
            File.WriteAllText(Path.Combine(addon, "tool2.htm"), "<p>tool</p>");
            try
            {
                // The viewer is sent the generated gospelTool.dat, which links every .htm file in
                // the addon folder.
                Assert.Equal("navigate file://" + ProgramFolder.PathOf("gospelTool.dat"), viewer("mnuGospelTool_Click"));
                string page = File.ReadAllText(Path.Combine(ProgramFolder.Dir, "gospelTool.dat"));
                Assert.Contains(">tool1.htm</a>", page);
                Assert.Contains(">tool2.htm</a>", page);
            }
            finally
            {
                ProgramFolder.Delete("addon/tool1.htm", "addon/tool2.htm", "gospelTool.dat");
                if (!existed) Directory.Delete(addon);
            }
        }

        [Fact]
        public void HelpHandsTheViewerItsPageAndWithThePageMissingTheNotice()
        {
            string help = ProgramFolder.PathOf("help.htm");
            Assert.Equal("navigate file://" + help, viewer("mnuHelp_Click"));
            File.Move(help, help + ".away");
            try
            {
                // Without help.htm, the viewer gets a notice page in place of a file.
                Assert.Equal("page <body bgcolor='#ffffcc'>File [help.htm] does not exist.<br></body>", viewer("mnuHelp_Click"));
            }
            finally
            {
                File.Move(help + ".away", help);
            }
        }

        [Fact]
        public void AboutShowsTheProgramsTextsAndLicenceAndClosesWithOK()
        {
            TheProgram.Run(bone =>
            {
                string header = null, licence = null;
                bool logo = false;
                Assert.Equal(new[] { "AboutDialog" }, menu(bone, "mnuAbout_Click", f =>
                {
                    header = find<Label>(f, "headerLabel").Text;
                    licence = find<TextBox>(f, "ulaContent").Text;
                    logo = find<PictureBox>(f, "pcbLogo").Image != null;
                    find<Button>(f, "okButton").PerformClick();
                }));
                Assert.StartsWith("Bible Reader", header);
                Assert.Equal(UICommon.LICENSE[0], licence);
                Assert.True(logo);
            });
        }
    }
}

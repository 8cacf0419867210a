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
        private static System.Collections.Generic.List<string> Menu(BibleOne bone, string handler, Action<Form> onOpen = null)
        {
            return TheProgram.WithDialogs(() => TheProgram.Call(bone, handler, null, EventArgs.Empty), onOpen);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static string Setting(string file, string element)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(ProgramFolder.Dir, file));
            return config.SelectSingleNode("//" + element).InnerText;
        }

        [Fact]
        public void PreferencesClosedByTheWindowAreSavedAndReachThePanesAndTheCloseButtonDiscards()
        {
            TheProgram.Run(bone =>
            {
                // The window's X (on the device the title bar's OK): saved. The dialog's Close
                // button afterwards: discarded.
                var seen = Menu(bone, "mnuPreferences_Click", f =>
                {
                    Find<NumericUpDown>(f, "nudW1FontSize").Value = 12;
                    Find<CheckBox>(f, "ckbComTag").Checked = false;
                    Find<ComboBox>(f, "cmbMain").SelectedItem = "WEB Demo";
                });
                Menu(bone, "mnuPreferences_Click", f =>
                {
                    Find<NumericUpDown>(f, "nudW1FontSize").Value = 20;
                    Find<Button>(f, "btnClose").PerformClick();
                });
                BibleWindow pane = (BibleWindow)((Panel[])TheProgram.Get(bone, "_window"))[0];
                Assert.Equal(new[] { "PrefDialog" }, seen);
                Assert.Equal("WEB Demo", pane.B1.BibleName);
                Assert.Equal(12f, ((System.Drawing.Font)TheProgram.Get(pane, "_font")).Size);
            });
            Assert.Equal("12", Setting("UIConfig.xml", "fontsize"));
            Assert.Equal("2", Setting("sysconfig.xml", "commenttype"));
        }

        [Fact]
        public void RegistrationFromTheMenuRefusesAWrongKeyAndPreferencesStillListTheRegisteredBibles()
        {
            TheProgram.Run(bone =>
            {
                string[] lines = null;
                System.Collections.Generic.List<string> refused = null;
                var seen = Menu(bone, "mnuRegistration_Click", f =>
                {
                    lines = Find<ListBox>(f, "lsbDB").Items.Cast<string>().ToArray();
                    Find<TextBox>(f, "txtKey").Text = "wrongkey0";
                    refused = TheProgram.WithDialogs(Find<Button>(f, "btnRegister").PerformClick);
                });
                ComboBox main = (ComboBox)TheProgram.Get(TheProgram.Get(bone, "_prefDialog"), "cmbMain");
                Assert.Equal(new[] { "RegDialog" }, seen);
                Assert.Equal(new[] { UICommon.RG_UI[9] }, refused);
                Assert.Contains("ASV - " + UICommon.RG_UI[4], lines);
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
                Assert.Equal(new[] { "CoverForm" }, Menu(bone, "mnuTodayVerse_Click", f =>
                {
                    verse = Find<TextBox>(f, "scripture").Text;
                    Find<Button>(f, "btnClose").PerformClick();
                }));
                File.Move(file, file + ".away");
                try
                {
                    Assert.Equal(new[] { UICommon.CPF_UI[28] }, Menu(bone, "mnuTodayVerse_Click"));
                }
                finally
                {
                    File.Move(file + ".away", file);
                }
            });
            Assert.Equal(Setting("todayverses.dat", "d" + DateTime.Today.Day.ToString("00")), verse);
        }

        /// <summary>
        /// Runs a menu item that opens the HTML viewer; returns what the viewer stand-in logged.
        /// </summary>
        private static string Viewer(string handler)
        {
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("HTMLVIEW_LOG", log);
            try
            {
                TheProgram.Run(bone => Assert.Equal(new[] { "WebPageViewer" }, Menu(bone, handler)));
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
            bool existed = Directory.Exists(addon);
            Directory.CreateDirectory(addon);
            File.WriteAllText(Path.Combine(addon, "tool1.htm"), "<p>tool</p>");
            File.WriteAllText(Path.Combine(addon, "tool2.htm"), "<p>tool</p>");
            try
            {
                Assert.Equal("navigate file://" + ProgramFolder.PathOf("gospelTool.dat"), Viewer("mnuGospelTool_Click"));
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
            Assert.Equal("navigate file://" + help, Viewer("mnuHelp_Click"));
            File.Move(help, help + ".away");
            try
            {
                Assert.Equal("page <body bgcolor='#ffffcc'>File [help.htm] does not exist.<br></body>", Viewer("mnuHelp_Click"));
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
                Assert.Equal(new[] { "AboutDialog" }, Menu(bone, "mnuAbout_Click", f =>
                {
                    header = Find<Label>(f, "headerLabel").Text;
                    licence = Find<TextBox>(f, "ulaContent").Text;
                    logo = Find<PictureBox>(f, "pcbLogo").Image != null;
                    Find<Button>(f, "okButton").PerformClick();
                }));
                Assert.StartsWith("Bible Reader", header);
                Assert.Equal(UICommon.LICENSE[0], licence);
                Assert.True(logo);
            });
        }
    }
}

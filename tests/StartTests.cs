using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using pelvovio.db;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    public class StartTests
    {
        private static void runMain()
        {
            // Main is non-public, static and takes no parameters. DoEvents then runs the messages
            // it left queued.
            typeof(BibleOne).Assembly.GetType("pelvovio.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Application.DoEvents();
        }

        [Fact]
        public void MainShowsTheDemoBibleListsTheRegisteredOnesAndKeepsThePlaceOnClose()
        {
            TheProgram.SetOwner("Test Reader");
            TheProgram.Reset();
            // No data path setting, and a registration list in the device's root naming a
            // database as db.xml does.
            ProgramFolder.Delete("datapath.xml");
            File.WriteAllText("/testcbidb.xml", "<list><path>webidxbib.dat</path></list>");
            BibleOne started = null;
            string shown = null;
            string[] bibles = null;
            var seen = TheProgram.WithDialogs(runMain, f =>
            {
                started = (BibleOne)f;
                BibleWindow pane = (BibleWindow)TheProgram.Pane(started, 0);
                shown = pane.B1.BibleName + " " + pane.B1.Book + " " + pane.B1.Chapter;
                ComboBox main = (ComboBox)TheProgram.Get(TheProgram.Get(started, "_prefDialog"), "cmbMain");
                bibles = main.Items.Cast<string>().ToArray();
                // This is set just before close: Mark, chapter index 1, verse index 2. It is saved
                // as 40 << 16 | 1 << 8 | 2 = 2621698.
                pane.B1.setBCV(40, 1, 2, true);
            });
            TheProgram.Release(started);
            // The shipped data path file is put back for the other tests.
            File.Copy(Path.Combine(TheProgram.SourceRoot, "src", "files", "datapath.xml"), Path.Combine(ProgramFolder.Dir, "datapath.xml"), true);

            Assert.Equal(new[] { "BibleOne" }, seen);
            Assert.Equal("KJV Demo 40 0", shown);
            Assert.Equal(new[] { "KJV Demo", "N/A", "WEB Demo" }, bibles.OrderBy(b => b, StringComparer.Ordinal).ToArray());
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(ProgramFolder.Dir, "sysconfig.xml"));
            Assert.Equal((40 << 16 | 1 << 8 | 2).ToString(), config.SelectSingleNode("//bcv1").InnerText);
        }

        [Fact]
        public void MainEndsAfterItsMessageWithoutAnOwnerName()
        {
            // With an empty owner name, Main shows only its message and returns.
            TheProgram.SetOwner("");
            var seen = TheProgram.WithDialogs(runMain);
            Assert.Equal(new[] { "Please input owner name of WindowMobile!" }, seen.ToArray());
        }
    }
}

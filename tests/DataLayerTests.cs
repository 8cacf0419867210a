using System;
using System.IO;
using System.Linq;
using System.Text;
using pelvovio.db;
using pelvovio.lib;
using Xunit;

namespace pelvovio.tests
{
    public class DataLayerTests
    {
        private const int MARK = 40;

        [Fact]
        public void DemoBibleReadsItsChapterAndStaysOnItsOneBook()
        {
            string kjv = ProgramFolder.Sample("kjvidxbib.dat");
            Bible bible;
            // The Bible is opened while another handle reads the file, so its constructor must
            // open it shared.
            using (File.OpenRead(Path.Combine(ProgramFolder.Dir, "kjvidxbib.dat"))) // another reader holds it
                bible = new Bible("3", 0, kjv, false, 0x2A0300);
            bool demo = false;
            // setBCV to another book below must raise this, and the Bible stays on Mark at chapter
            // 0.
            bible.DemoEvent += () => demo = true;

            Assert.Equal("KJV Demo", bible.BibleName);
            Assert.Equal("KJV", bible.Prefix);
            Assert.True(bible.IsDemo);
            Assert.Equal(MARK, bible.Book);
            Assert.Equal("The beginning of the gospel of Jesus Christ, the Son of God;", bible.Words[0]);
            Assert.Equal(18, bible.Words.Length);

            // Returns the new chapter, 1, since chapters count from 0.
            Assert.Equal(1, bible.loadNextChapter(false));
            Assert.StartsWith("And again he entered into Capernaum", bible.Words[0]);

            bible.setBCV(42, 0, 0, true);
            bible.closeFile();
            Assert.True(demo);
            Assert.Equal(MARK, bible.Book);
            Assert.Equal(0, bible.Chapter);

            // A note near the end of Mark 1:1, dropped by the note settings "1" (digit-led) and "2"
            // (letter-led); the rest of the chapter still loads.
            Encoding latin1 = Encoding.GetEncoding(28591);
            foreach (string tagtype in new[] { "1", "2" })
            {
                string note = tagtype == "1" ? "(1 God)" : "(a God)";
                // "Son of God;" and "Son(1 God);" are both 11 characters, so the file's length and
                // the position of every later byte stay the same.
                File.WriteAllText(Path.Combine(ProgramFolder.Dir, "noteidxbib.dat"), File.ReadAllText(Path.Combine(ProgramFolder.Dir, "kjvidxbib.dat"), latin1).Replace("Son of God;", "Son" + note + ";"), latin1);
                Assert.Empty(TheProgram.WithDialogs(() => bible = new Bible(tagtype, 0, ProgramFolder.PathOf("noteidxbib.dat"), false, 0x280000)));
                bible.closeFile();
                Assert.Equal("The beginning of the gospel of Jesus Christ, the Son;", bible.Words[0]);
                Assert.StartsWith("As it is written", bible.Words[1]);
            }
            ProgramFolder.Delete("noteidxbib.dat");
        }

        [Fact]
        public void BibleSearchFindsAWordInItsVersesAndRefusesAnEmptyPhrase()
        {
            Bible bible = new Bible("3", 0, ProgramFolder.Sample("webidxbib.dat"), false, 0x280000);
            int[] found = null;
            int count = -1;
            bible.SearchCompleteEvent += (b, c, v, col, n) => { found = col; count = n; };

            Assert.False(bible.startSearch("", 0, 0, 0, 65, 0, 0));
            Assert.True(bible.startSearch("wilderness", 0, 0, 0, 65, 0, 0));
            bible.closeFile();

            // Only the first count entries of the collection are results.
            Assert.Equal(new[] { 0x280002, 0x280003 }, found.Take(count).ToArray());
        }

        [Fact]
        public void VerifyDBCollectionTypesEachFileAndLeavesOutAnUnknownVersion()
        {
            string[] names = { "kjvidxbib.dat", "notescomment.dat", "wordsdict.dat", "plancal.dat", "intro.dat", "mmlj.dat" };
            foreach (string name in names)
            {
                ProgramFolder.Sample(name);
            }
            ProgramFolder.Sample("map.dat");
            byte[] bad = File.ReadAllBytes(Path.Combine(ProgramFolder.Dir, "map.dat"));
            bad[Array.IndexOf(bad, (byte)0x5e) + 3] = 2; // version 2 of an ImageText file
            File.WriteAllBytes(Path.Combine(ProgramFolder.Dir, "badmap.dat"), bad);
            string shipped = File.ReadAllText(Path.Combine(ProgramFolder.Dir, "db.xml"));
            // db.xml lists only these seven files. With badmap.dat left out, six remain.
            ProgramFolder.Write("db.xml", "<list>" + string.Concat(names.Concat(new[] { "badmap.dat" }).Select(n => "\n<path>" + n + "</path>")) + "</list>");
            try
            {
                SettingInfo sif = new SettingInfo();

                var items = sif.ValidDBCollection.Cast<DBItem>().ToDictionary(i => i.DBName, i => i.Type);
                Assert.Equal(6, items.Count);
                Assert.Equal(0, items["KJV Demo"]);
                Assert.Equal(1, items["Study Notes Demo"]);
                Assert.Equal(2, items["Words Demo"]);
                Assert.Equal(3, items["Mark Plan Demo"]);
                Assert.Equal(4, items["Introductions Demo"]);
                Assert.Equal(9, items["Others Demo"]);
            }
            finally
            {
                // The shipped db.xml is put back even when a check fails.
                ProgramFolder.Write("db.xml", shipped);
                ProgramFolder.Delete("badmap.dat");
            }
        }
    }
}

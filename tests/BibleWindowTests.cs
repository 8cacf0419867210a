using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// The reading pane as the main form builds it, on the demo KJV at Mark 1:1.
    /// </summary>
    public class BibleWindowTests : IDisposable
    {
        private const string MARK_1_1 = "The beginning of the gospel of Jesus Christ, the Son of God;";
        private readonly BibleOne _bone;
        private readonly BibleWindow _pane;

        public BibleWindowTests()
        {
            // A Bible another test left open cannot be copied over; the samples never change.
            foreach (string name in new[] { "kjvidxbib.dat", "webidxbib.dat", "notescomment.dat" })
            {
                if (!File.Exists(ProgramFolder.PathOf(name)))
                {
                    ProgramFolder.Sample(name);
                }
            }
            ProgramFolder.Delete("bookmark.xml", "notes.xml", "KJVhighlight.xml");
            // One element a line: the settings readers skip an element that follows another directly.
            ProgramFolder.Write("db.xml", "<list>\n<path>kjvidxbib.dat</path>\n<path>webidxbib.dat</path>\n<path>notescomment.dat</path>\n</list>");
            ProgramFolder.Write("sysconfig.xml", "<configuration>\n<bible1>KJV Demo</bible1>\n<commenttype>0</commenttype>\n"
                + "<bcv1>2621440</bcv1>\n<bible2>N/A</bible2>\n<comment>Study Notes Demo,0</comment>\n<dict>N/A,0</dict>\n"
                + "<intro>N/A,0</intro>\n<articles>N/A,0</articles>\n<map>N/A,0</map>\n<tables>N/A,0</tables>\n"
                + "<person>N/A,0</person>\n<mmlj>N/A,0</mmlj>\n<calendar>N/A,0</calendar>\n</configuration>");
            _bone = new BibleOne();
            _pane = _bone.Controls.OfType<BibleWindow>().Single();
        }

        public void Dispose()
        {
            // The files stay open until they are closed, and other tests copy them again.
            if (_bone.PrimaryBible != null)
            {
                _bone.PrimaryBible.closeFile();
            }
            ((Comment)typeof(BibleOne).GetField("_comment", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_bone)).closeFile();
            _bone.Dispose();
            TheProgram.Reset();
        }

        /// <summary>
        /// Opens the pane's menu on the current verse and returns its item texts.
        /// </summary>
        private string[] popup()
        {
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_pane.ContextMenu, new object[] { EventArgs.Empty });
            return _pane.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
        }

        private void choose(int verse, string text)
        {
            _bone.PrimaryBible.Verse = verse;
            popup();
            _pane.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text).PerformClick();
        }

        private string copy(int verse)
        {
            choose(verse, UICommon.BW_TEXT[0]);
            return pelvovio.lib.Clipboard.GetData();
        }

        [Fact]
        public void PaneShowsTheChapterOfItsBibleWithItsNameInTheHeader()
        {
            HeaderPanel header = _bone.Controls.OfType<HeaderPanel>().Single();

            Assert.Equal(MARK_1_1, copy(0));
            Assert.Equal(1, _pane.getNextVerse());
            Assert.Equal("Mar", header.W1BookName);
            Assert.Equal("1", header.W1Chapter);
        }

        [Fact]
        public void RightShowsTheNextChapterAndReportsItOneBased()
        {
            List<string> loaded = new List<string>();
            _pane.BCVLoadedEvent += (w, b, c, v) => loaded.Add(w + " " + b + " " + c + " " + v);

            _pane.keyPressEvent(Keys.Right);

            Assert.Equal(new[] { "0 41 2 1" }, loaded);
            Assert.StartsWith("And again he entered into Capernaum", copy(0));
        }

        [Fact]
        public void BookmarkAddedInThePaneIsListedAndCanBeRemovedThere()
        {
            BookMarkWindow list = new BookMarkWindow(_bone, _bone.PrimaryBible);
            ListBox items = list.Controls.OfType<ListBox>().Single();

            choose(4, UICommon.BW_TEXT[1]);
            list.BMActivated();
            Assert.Equal(new[] { "Mark 1:5" }, items.Items.Cast<string>());

            choose(4, UICommon.BW_TEXT[2]);
            list.BMActivated();
            Assert.Empty(items.Items);
        }

        [Fact]
        public void NoteOfAVerseIsSavedForTheNotesForm()
        {
            bcvItem note = null;
            _pane.NoteEvent += (w, item, isUpdate) => note = item;
            choose(2, UICommon.BW_TEXT[3]);
            note.Note = "Isaiah's voice & <way>";

            _pane.updateNote(note, true);

            NotesForm form = new NotesForm(_bone.SIF2, _bone.PrimaryBible);
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
            IEnumerable<object> listed = form.Controls.OfType<ComboBox>().SelectMany(c => c.Items.Cast<object>());
            Assert.Contains("[Mar 1:3]Isaiah's voice & <way>", listed);
            form.Dispose();
        }

        [Fact]
        public void HighlightIsReadBackWhenTheChapterIsLoadedAgain()
        {
            choose(2, UICommon.BW_TEXT[4]);

            _pane.keyPressEvent(Keys.Right);
            _pane.keyPressEvent(Keys.Left);

            _bone.PrimaryBible.Verse = 2;
            Assert.Contains(UICommon.BW_TEXT[5], popup());
            _bone.PrimaryBible.Verse = 3;
            Assert.DoesNotContain(UICommon.BW_TEXT[5], popup());
        }

        [Fact]
        public void VersionMenuSwitchesTheBibleAndNAClosesThePane()
        {
            popup();
            Menu versions = _pane.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == UICommon.BW_TEXT[6]);
            Func<string, MenuItem> item = name => versions.MenuItems.Cast<MenuItem>().Single(m => m.Text == name);
            Assert.Equal(3, versions.MenuItems.Count);
            Assert.True(item("KJV Demo").Checked);

            item("WEB Demo").PerformClick();
            Assert.Equal("WEB Demo", _bone.PrimaryBible.BibleName);
            Assert.Equal("The beginning of the Good News of Jesus Christ, the Son of God.", copy(0));

            item("N/A").PerformClick();
            Assert.True(_pane.IsDisposed);
            Assert.Null(_bone.PrimaryBible);
        }
    }
}

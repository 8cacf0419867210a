using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// Search, bookmarks, highlights, notes, the notes and topic managers, and copy and paste, run
    /// from the main window's menus, icons and panes on the demo KJV at Mark 1.
    /// </summary>
    public class StudyJobsTests
    {
        private static T control<T>(Control parent, string name) where T : Control
        {
            // Reads a private field of the control by name, through reflection.
            return (T)TheProgram.Get(parent, name);
        }

        private static void click(Control parent, string name)
        {
            control<Button>(parent, name).PerformClick();
            TheProgram.Pump();
        }

        /// <summary>
        /// Raises a dialog's Activated, as the device's shell does when it comes up (the tests run
        /// with no window manager).
        /// </summary>
        private static void activate(Form dialog)
        {
            // OnActivated is protected, so it is reached through reflection.
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Types a path into an open file dialog and presses its Save or Open button.
        /// </summary>
        private static void fileName(Form dialog, string path)
        {
            // The name box is the file dialog's only editable combo. Single throws if the button
            // text matches none or both.
            dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            dialog.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        }

        /// <summary>
        /// Drags in a text pane over line 0 from the end of piece "from" into piece "to" (the
        /// mouse handlers count pieces: words, single other characters), then clicks Copy.
        /// </summary>
        private static string copy(Control pane, string prefix, int from, int to)
        {
            string[] ends = ((ListBox)TheProgram.Get(pane, prefix + "wordSpace")).Items[0].ToString().TrimEnd(',').Split(',');
            string name = pane.GetType().Name;
            // The press lands one pixel past the end of piece "from" and the move one pixel short
            // of the end of piece "to", both at y 2.
            TheProgram.Call(pane, name + "_MouseDown", pane, new MouseEventArgs(MouseButtons.Left, 1, int.Parse(ends[from - 1]) + 1, 2, 0));
            TheProgram.Call(pane, name + "_MouseMove", pane, new MouseEventArgs(MouseButtons.Left, 0, int.Parse(ends[to - 1]) - 1, 2, 0));
            TheProgram.Call(pane, "mnuCopy_Click", null, EventArgs.Empty);
            // The program's own Clipboard class is read.
            return pelvovio.lib.Clipboard.GetData();
        }

        /// <summary>
        /// View > Search with the Find text, the version (null: the one offered) and the range filled in, then Start (once
        /// the dialog is closed, as the search's message box is modal too).
        /// </summary>
        private static List<string> search(BibleOne bone, string text, string version, int range)
        {
            return TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuViewSearch_Click", null, EventArgs.Empty), f =>
            {
                control<TextBox>(f, "txtSearch").Text = text;
                if (version != null) control<ComboBox>(f, "cmbBibleVersion").SelectedItem = version;
                control<ComboBox>(f, "cmbRange").SelectedIndex = range;
                // The Start click is posted, so it runs from the message loop after this callback
                // has returned.
                bone.BeginInvoke(new Action(() => TheProgram.Call(f, "btnStart_Click", null, EventArgs.Empty)));
            });
        }

        [Fact]
        public void SearchListsTheHitsInPaneOneMovesPaneZeroToAPickedRowAndCancelRestoresPaneOne()
        {
            TheProgram.Run(bone =>
            {
                Panel before = TheProgram.Pane(bone, 1);
                // A From pick cancelled leaves the start empty.
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuViewSearch_Click", null, EventArgs.Empty), f =>
                {
                    TheProgram.WithDialogs(() => TheProgram.Call(f, "btnFrom_Click", null, EventArgs.Empty), pick => click(pick, "btnCancel"));
                    // Activated as the shell would after the pick has closed.
                    activate(f);
                    Assert.Equal("", control<TextBox>(f, "txtFrom").Text);
                });
                // The dialog offers pane 0's version.
                var seen = search(bone, "wilderness", null, 3);
                Assert.Equal("KJV Demo", bone.PrimaryBible.BibleName);

                SearchResult result = (SearchResult)TheProgram.Pane(bone, 1);
                ListBox rows = control<ListBox>(result, "lsbResult");
                // The search's result message comes after the dialog's name.
                Assert.Equal(new[] { "SearchDialog", UICommon.FF_TEXT[19] }, seen);
                Assert.Empty(((Form)TheProgram.Get(bone, "_searchDialog")).OwnedForms);
                Assert.Equal(new[] { "Mark 1:3", "Mark 1:4", "Mark 1:12", "Mark 1:13" }, rows.Items.Cast<string>());
                Assert.Equal("4", control<Label>(result, "lblCount").Text);
                Assert.True(result.Visible);

                // Row 2, Mark 1:12, is verse index 11. The jump becomes the last history entry: 40
                // << 16 | 0 << 8 | 11 = 2621451.
                rows.SelectedIndex = 2;
                Assert.Equal(11, bone.PrimaryBible.Verse);
                Assert.Equal(40 << 16 | 11, ((int[])TheProgram.Get(bone, "_fbBCV")).Last());

                // The first context item closes the results and puts the earlier pane 1 back, the
                // same object.
                result.ContextMenu.MenuItems[0].PerformClick();
                Assert.Same(before, TheProgram.Pane(bone, 1));
                Assert.True(before.Visible);
            });
        }

        [Fact]
        public void EmptyFindTextShowsTheSavedListsAndASearchInAnotherVersionClosesTheOldFileKeepsTheListsVersionsAndCancel()
        {
            TheProgram.Run(bone =>
            {
                Panel before = TheProgram.Pane(bone, 1);
                ProgramFolder.Write("qs.xml", "<QickSearch>\n<item>\n<prefix>KJV</prefix>\n<name>baptize</name>\n<size>1</size>\n<result>00280003</result>\n</item>\n</QickSearch>");

                // An empty Find text searches nothing, and the list stays empty until a saved
                // search is picked.
                Assert.Equal(new[] { "SearchDialog" }, search(bone, "", "KJV Demo", 0));
                SearchResult result = (SearchResult)TheProgram.Pane(bone, 1);
                ListBox rows = control<ListBox>(result, "lsbResult");
                Assert.Empty(rows.Items);
                control<ComboBox>(result, "cmbQuickSearch").SelectedIndex = 0;
                Assert.Equal(new[] { "Mark 1:4" }, rows.Items.Cast<string>());

                // A capital finds the lowercased text of an ASCII edition.
                search(bone, "Wilderness", "WEB Demo", 1);
                Assert.Equal("WEB Demo", bone.PrimaryBible.BibleName);
                // The replaced version's file is closed.
                new FileStream(ProgramFolder.PathOf("kjvidxbib.dat"), FileMode.Open).Dispose();
                Assert.Equal(2, rows.Items.Count);
                result.ContextMenu.MenuItems[0].PerformClick();
                Assert.Same(before, TheProgram.Pane(bone, 1));
                string saved = File.ReadAllText(ProgramFolder.PathOf("qs.xml"));
                // Each saved list's prefix, in order: the KJV one kept and the WEB one added.
                Assert.Equal(new[] { "KJV", "WEB" }, saved.Split(new[] { "<prefix>" }, StringSplitOptions.None).Skip(1).Select(p => p.Substring(0, 3)));
            });
        }

        [Fact]
        public void BookmarkIconListsThePaneBookmarksInPaneOneMovesPaneZeroAndSavedDeletionsLeaveThePane()
        {
            TheProgram.Run(bone =>
            {
                BibleWindow bible = (BibleWindow)TheProgram.Pane(bone, 0);
                TheProgram.Choose(bible, 4, UICommon.BW_TEXT[1]);
                // Pane 0 moves away, so picking the row has to bring it back.
                bible.keyPressEvent(Keys.Right);

                TheProgram.Call(bone, "tbp_PressControlEvent", 2);
                BookMarkWindow list = (BookMarkWindow)TheProgram.Pane(bone, 1);
                ListBox rows = list.Controls.OfType<ListBox>().Single();
                Assert.Equal(new[] { "Mark 1:5" }, rows.Items.Cast<string>());
                rows.SelectedIndex = 0;
                // Mark 1:5 is chapter index 0, verse index 4.
                Assert.Equal(new[] { 0, 4 }, new[] { bible.B1.Chapter, bible.B1.Verse });
                Assert.Equal(40 << 16 | 4, ((int[])TheProgram.Get(bone, "_fbBCV")).Last());

                // A bookmark added while the list is open shows in it.
                TheProgram.Choose(bible, 6, UICommon.BW_TEXT[1]);
                Assert.Same(list, TheProgram.Pane(bone, 1));
                Assert.Equal(new[] { "Mark 1:5", "Mark 1:7" }, rows.Items.Cast<string>());

                rows.SelectedIndex = 0;
                click(list, "btnDelete");
                click(list, "btnSave");
                // The add item is offered on verse 4 again, so the saved deletion took.
                Assert.Contains(UICommon.BW_TEXT[1], TheProgram.Choose(bible, 4, ""));

                // A bookmark's topic is written back on Save.
                ProgramFolder.Write("bookmark.xml", "<Bookmark>\n<item>[KJV]040 000:004:Faith</item>\n<item>[KJV]040 000:006</item>\n</Bookmark>");
                // Pressed twice, so the list is built again from the rewritten file.
                TheProgram.Call(bone, "tbp_PressControlEvent", 2);
                TheProgram.Call(bone, "tbp_PressControlEvent", 2);
                rows.SelectedIndex = 1;
                click(list, "btnDelete");
                click(list, "btnSave");
                // The kept bookmark is written back with its ":Faith" topic.
                Assert.Equal(new[] { "[KJV]040 000:004:Faith" }, System.Xml.Linq.XDocument.Load(ProgramFolder.PathOf("bookmark.xml")).Root.Elements().Select(e => e.Value));
            });
        }

        [Fact]
        public void HighlightAndItsRemovalInPaneZeroShowInPaneOneOnTheSameVersion()
        {
            TheProgram.Run(bone =>
            {
                BibleWindow first = (BibleWindow)TheProgram.Pane(bone, 0);
                // Pane 1 is switched to the same version as pane 0.
                TheProgram.Call(bone, "bw_SelectBibleEvent", (short)1, "KJV Demo");
                BibleWindow second = ((BibleWindow[])TheProgram.Get(bone, "_bibleWindow"))[1];
                Assert.Equal("KJV", second.B1.Prefix);

                TheProgram.Choose(first, 2, UICommon.BW_TEXT[4]);
                // Only the highlighted verse offers the removal item in pane 1.
                Assert.Contains(UICommon.BW_TEXT[5], TheProgram.Choose(second, 2, ""));
                Assert.DoesNotContain(UICommon.BW_TEXT[5], TheProgram.Choose(second, 3, ""));

                TheProgram.Choose(first, 2, UICommon.BW_TEXT[5]);
                Assert.DoesNotContain(UICommon.BW_TEXT[5], TheProgram.Choose(second, 2, ""));
            });
        }

        [Fact]
        public void NoteItemOpensTheEditorInPaneOneWhoseSaveMarksPaneZeroAndCancelAndDeleteRestorePaneOne()
        {
            TheProgram.Run(bone =>
            {
                BibleWindow bible = (BibleWindow)TheProgram.Pane(bone, 0);
                Panel before = TheProgram.Pane(bone, 1);
                TheProgram.Choose(bible, 2, UICommon.BW_TEXT[3]);
                NoteWindow editor = (NoteWindow)TheProgram.Pane(bone, 1);
                // The context items are found by their text.
                Func<string, MenuItem> item = name => editor.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == name);
                control<TextBox>(editor, "txtNote").Text = "Isaiah's voice";

                item(UICommon.NF_TEXT[13]).PerformClick();
                item(UICommon.NF_TEXT[3]).PerformClick();
                Assert.Same(before, TheProgram.Pane(bone, 1));
                Assert.True(before.Visible);
                // A note is stored as [prefix]book chapter:verse#text, with chapter and verse
                // counted from 0.
                Assert.Contains("[KJV]40 0:2#Isaiah's voice", File.ReadAllText(ProgramFolder.PathOf("notes.xml")));
                // Pane 0's note list took the saved note.
                Assert.Single((System.Collections.ArrayList)TheProgram.Get(bible, "_notes"));

                TheProgram.Choose(bible, 2, UICommon.BW_TEXT[3]);
                Assert.Equal("Isaiah's voice", control<TextBox>(editor, "txtNote").Text);
                // Deleting the note drops it from pane 0 too.
                item(UICommon.NF_TEXT[2]).PerformClick();
                Assert.Same(before, TheProgram.Pane(bone, 1));
                Assert.Empty((System.Collections.ArrayList)TheProgram.Get(bible, "_notes"));
            });
        }

        [Fact]
        public void NotesManagerWithNoTopicFileUpdatesExportsImportsAndSavesOnClose()
        {
            string export = Path.Combine(Path.GetTempPath(), "bibleone-notes.txt");
            string import = Path.Combine(Path.GetTempPath(), "bibleone-notes.nxl");
            File.Delete(export);
            // The import names the book by its abbreviation and counts chapter and verse from 1.
            // The &amp; reads as &.
            File.WriteAllText(import, "<notes>\n<note>\n<bible>Mar 1:5</bible>\n<content>Judaea &amp; ^Jerusalem</content>\n</note>\n</notes>");
            TheProgram.Run(bone =>
            {
                ProgramFolder.Write("notes.xml", "<Notes>\n<item>[KJV]40 0:2#Isaiah</item>\n<item>[WEB]40 0:2#voice</item>\n</Notes>");
                Form manager = null;
                var seen = TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuNM_Click", null, EventArgs.Empty), f =>
                {
                    manager = f;
                    activate(f);
                    ComboBox notes = control<ComboBox>(f, "cmbNotes");
                    // Only the KJV note, the pane's version, is listed. The stored 40 0:2 shows as
                    // Mar 1:3.
                    Assert.Equal(new[] { "[Mar 1:3]Isaiah" }, notes.Items.Cast<string>());
                    notes.SelectedIndex = 0;
                    control<TextBox>(f, "txtNote").Text = "Isaiah's ^voice";
                    click(f, "btnUpdate");
                    notes.SelectedIndex = 0;
                    TheProgram.WithDialogs(() => click(f, "btnExport"), save => fileName(save, export));
                    TheProgram.WithDialogs(() => click(f, "btnImport"), open => fileName(open, import));
                    // The imported Mark 1:5 note joins the listed one.
                    Assert.Equal(2, notes.Items.Count);
                    // Activated again, after a dialog or a switch to another program, it keeps the edits.
                    activate(f);
                    Assert.Equal(2, notes.Items.Count);
                });

                Assert.Equal(new[] { "NotesForm" }, seen);
                // Closed, it owns no message box, whose finalizer could lay it out with a dead Font.
                Assert.Empty(manager.OwnedForms);
                // A ^ in a note is stored as **, as the note window stores it: "^" starts the topic.
                Assert.Equal(new[] { "[WEB]40 0:2#voice", "[KJV]40 0:2#Isaiah's **voice", "[KJV]40 0:4#Judaea & **Jerusalem" },
                    System.Xml.Linq.XDocument.Load(ProgramFolder.PathOf("notes.xml")).Root.Elements().Select(e => e.Value));
                // Pane 0 holds both KJV notes afterwards.
                Assert.Equal(2, ((System.Collections.ArrayList)TheProgram.Get(TheProgram.Pane(bone, 0), "_notes")).Count);
            });
            string[] exported = File.ReadAllLines(export);
            File.Delete(export);
            File.Delete(import);
            Assert.Equal(new[] { "Mark 1:3", "", "Isaiah's **voice" }, exported.Skip(1).Take(3));
        }

        [Fact]
        public void TopicManagerAddsDeletesAndRenamesTopicsRetaggingNotesAndAPickedVerseMovesPaneZero()
        {
            TheProgram.Run(bone =>
            {
                ProgramFolder.Write("topic.xml", "<Topics>\n<name>Faith</name>\n<name>Hope &amp; Love</name>\n</Topics>");
                ProgramFolder.Write("notes.xml", "<Notes>\n<item>[KJV]40 0:2#Isaiah^Faith</item>\n<item>[KJV]40 0:4#Judaea^Hope &amp; Love</item>\n<item>[WEB]40 0:2#voice^Faith</item>\n</Notes>");
                // Pane 0 is moved off verse 2, so picking a verse below has to move it.
                bone.PrimaryBible.setBCV(40, 1, 0, true);
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuTM_Click", null, EventArgs.Empty), f =>
                {
                    activate(f);
                    ListBox topics = control<ListBox>(f, "lsbTopics");
                    ListBox verses = control<ListBox>(f, "lsbTopicBCV");
                    control<TextBox>(f, "txtTopic").Text = "Grace";
                    click(f, "btnAdd");
                    // Activated again, it keeps the unsaved topic.
                    activate(f);
                    topics.SelectedItem = "Hope & Love";
                    // Deleting a topic strips its tag from its notes, as with Judaea below.
                    click(f, "btnDelete");
                    topics.SelectedItem = "Faith";
                    Assert.Equal(new[] { "Mark 1:3" }, verses.Items.Cast<string>());
                    control<TextBox>(f, "txtTopic").Text = "Belief";
                    // Renaming retags every note of the topic, in both versions.
                    click(f, "btnUpdate");
                    topics.SelectedItem = "Belief";
                    verses.SelectedIndex = 0;
                    // Picking a verse hides the manager.
                    Assert.False(f.Visible);
                });

                Assert.Equal(new[] { 0, 2 }, new[] { bone.PrimaryBible.Chapter, bone.PrimaryBible.Verse });
                Assert.Equal(40 << 16 | 2, ((int[])TheProgram.Get(bone, "_fbBCV")).Last());
                Assert.Equal(new[] { "Grace", "Belief" }, System.Xml.Linq.XDocument.Load(ProgramFolder.PathOf("topic.xml")).Root.Elements().Select(e => e.Value));
                Assert.Equal(new[] { "[KJV]40 0:2#Isaiah^Belief", "[KJV]40 0:4#Judaea", "[WEB]40 0:2#voice^Belief" },
                    System.Xml.Linq.XDocument.Load(ProgramFolder.PathOf("notes.xml")).Root.Elements().Select(e => e.Value));

                // A note that does not parse, or a topic file that fails part way, keeps the files
                // from being saved over on close.
                string notes = "<Notes>\n<item>[KJV]40 0:3 no separator</item>\n<item>[KJV]40 0:2#Isaiah^Belief</item>\n</Notes>";
                // The first item has no # between the place and the text.
                ProgramFolder.Write("notes.xml", notes);
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuTM_Click", null, EventArgs.Empty), f => activate(f));
                Assert.Equal(notes, File.ReadAllText(ProgramFolder.PathOf("notes.xml")));
                // The bare & makes this file unparsable as XML.
                string broken = "<Topics>\n<name>Grace</name>\n<name>Hope & Love</name>\n</Topics>";
                ProgramFolder.Write("topic.xml", broken);
                ProgramFolder.Write("notes.xml", "<Notes/>");
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuTM_Click", null, EventArgs.Empty), f => activate(f));
                Assert.Equal(broken, File.ReadAllText(ProgramFolder.PathOf("topic.xml")));
            });
        }

        [Fact]
        public void TextCopiedInTheCommentaryAReferencePaneAndTheBiblePaneIsPastedInTheSearchTheNoteAndTheDictionary()
        {
            TheProgram.Run(bone =>
            {
                TheProgram.Call(bone, "tbp_PressControlEvent", 4);
                // Button 4 puts the commentary in pane 1, and its word list takes the "_" prefix.
                Assert.Equal("The gospel", copy(TheProgram.Pane(bone, 1), "_", 3, 6));
                string pasted = null;
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuViewSearch_Click", null, EventArgs.Empty), f =>
                {
                    TheProgram.Call(f, "mnuPaste_Click", null, EventArgs.Empty);
                    pasted = control<TextBox>(f, "txtSearch").Text;
                });
                Assert.Equal("The gospel", pasted);

                TheProgram.Call(bone, "tbp_PressControlEvent", 3);
                // Button 3 shows a reference pane whose text part is TW, with no prefix.
                Assert.Equal("shortest gospel", copy(((ImageTextWindow)TheProgram.Pane(bone, 1)).TW, "", 2, 5));
                TheProgram.Call(bone, "tbp_PressControlEvent", 3);
                TheProgram.Choose((BibleWindow)TheProgram.Pane(bone, 0), 0, UICommon.BW_TEXT[3]);
                NoteWindow editor = (NoteWindow)TheProgram.Pane(bone, 1);
                TheProgram.Call(editor, "mniPaste_Click", null, EventArgs.Empty);
                Assert.Equal("shortest gospel", control<TextBox>(editor, "txtNote").Text);

                // Verse index 1 is Mark 1:2. Item 0 copies its text for the dictionary's Paste,
                // which button 10 opens.
                TheProgram.Choose((BibleWindow)TheProgram.Pane(bone, 0), 1, UICommon.BW_TEXT[0]);
                TheProgram.Call(bone, "tbp_PressControlEvent", 10);
                SearchPanel search = (SearchPanel)TheProgram.Get(TheProgram.Pane(bone, 1), "_searchPanel");
                click(search, "btnPaste");
                Assert.Equal("As it is written in the prophets, Behold, I send my messenger before thy face, which shall prepare thy way before thee.", control<TextBox>(search, "txtInput").Text);
            });
        }

        [Fact]
        public void NotesManagerShowsItsMessageForABadImportAndCancelLeavesTheFile()
        {
            string import = Path.Combine(Path.GetTempPath(), "bibleone-bad.nxl");
            // An unknown book, so this note cannot be placed.
            File.WriteAllText(import, "<notes>\n<note>\n<bible>Xyz 1:1</bible>\n<content>lost</content>\n</note>\n</notes>");
            string good = Path.Combine(Path.GetTempPath(), "bibleone-good.nxl");
            File.WriteAllText(good, "<notes>\n<note>\n<bible>Mar 1:5</bible>\n<content>Judaea</content>\n</note>\n</notes>");
            TheProgram.Run(bone =>
            {
                string notes = "<Notes>\n<item>[KJV]40 0:2#Isaiah</item>\n</Notes>";
                ProgramFolder.Write("notes.xml", notes);
                string message = null;
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuNM_Click", null, EventArgs.Empty), f =>
                {
                    activate(f);
                    control<ComboBox>(f, "cmbNotes").SelectedIndex = 0;
                    // The note is deleted in the manager, but Close below leaves the file as it
                    // was.
                    click(f, "btnDelete");
                    // The message is the last thing seen, after the open dialog.
                    message = TheProgram.WithDialogs(() => click(f, "btnImport"), open => fileName(open, import)).Last();
                    // The bad note is not added, so a later import is picked as listed.
                    TheProgram.WithDialogs(() => click(f, "btnImport"), open => fileName(open, good));
                    control<ComboBox>(f, "cmbNotes").SelectedIndex = 0;
                    Assert.Equal("Judaea", control<TextBox>(f, "txtNote").Text);
                    click(f, "btnClose");
                });

                Assert.Equal(UICommon.NF_TEXT[10], message);
                Assert.Equal(notes, File.ReadAllText(ProgramFolder.PathOf("notes.xml")));

                // A stored note that does not parse keeps the file from being saved over on close.
                notes = "<Notes>\n<item>[KJV]40 0:3 no separator</item>\n<item>[KJV]40 0:2#Isaiah</item>\n</Notes>";
                ProgramFolder.Write("notes.xml", notes);
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuNM_Click", null, EventArgs.Empty), f => activate(f));
                Assert.Equal(notes, File.ReadAllText(ProgramFolder.PathOf("notes.xml")));
            });
            File.Delete(import);
            File.Delete(good);
        }
    }
}

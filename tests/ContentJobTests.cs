using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// The jobs of pane 1's content: commentary, dictionary, reference material, reading calendar
    /// and the Bible study plan, started from the icon bar (tbp_PressControlEvent) on the samples.
    /// </summary>
    public class ContentJobTests
    {
        /// <summary>
        /// Joins every displayed line with no separator, so a check can match text that the wrap
        /// split across lines.
        /// </summary>
        private static string text(ListBox lines)
        {
            return string.Concat(lines.Items.Cast<object>());
        }

        /// <summary>
        /// Taps link n of a text window's link list (or the point x, y) as the finger does.
        /// </summary>
        private static void tap(Control window, string links, int n, int x = 0, int y = 0)
        {
            // With no link list named, the given x, y is tapped as it is.
            if (links != null)
            {
                LinkedArea area = (LinkedArea)((ArrayList)TheProgram.Get(window, links))[n];
                // Two pixels inside the link's top-left corner, so the tap lands within its area
                // and not on its edge.
                x = area.Left + 2;
                y = area.Top + 2;
            }
            // The handlers are private and named after the window type. Any window that is not a
            // CommentWindow is driven through TextWindow's pair.
            string prefix = window is CommentWindow ? "CommentWindow" : "TextWindow";
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            // Down and up at the same point together make one tap.
            TheProgram.Call(window, prefix + "_MouseDown", window, e);
            TheProgram.Call(window, prefix + "_MouseUp", window, e);
        }

        [Fact]
        public void CommentaryFollowsPaneZeroALinkMovesItAndATapOnTextReturns()
        {
            // The using covers the whole Run, so the file is held open for all of the test.
            using (File.OpenRead(Path.Combine(ProgramFolder.Dir, "notescomment.dat"))) // another reader holds it
            TheProgram.Run(bone =>
            {
                // Entry 4 of the icon bar must leave a CommentWindow in pane 1, or the cast below
                // fails.
                TheProgram.Call(bone, "tbp_PressControlEvent", 4);
                CommentWindow notes = (CommentWindow)TheProgram.Pane(bone, 1);
                Assert.StartsWith("(a)The gospel opens", text((ListBox)TheProgram.Get(notes, "_dispWords")));

                tap(notes, "_bblinkCollection", 1);
                // The note's second link moves pane zero to verse 3 and clears IsCommentLink.
                Assert.Equal(3, bone.PrimaryBible.Verse);
                Assert.False(bone.IsCommentLink);

                // A tap near the pane's foot, away from any link, returns pane zero to verse 0 and
                // sets IsCommentLink again.
                tap(notes, null, 0, 2, notes.Height - 30);
                Assert.Equal(0, bone.PrimaryBible.Verse);
                Assert.True(bone.IsCommentLink);

                // Page down on a note shorter than the pane keeps its first line on top, and line
                // scrolling draws such a note with no error box.
                TheProgram.Call(bone, "BibleOne_KeyDown", bone, new KeyEventArgs(Keys.Enter));
                TheProgram.Call(bone, "BibleOne_KeyDown", bone, new KeyEventArgs(Keys.Down));
                Assert.Equal((short)0, TheProgram.Get(notes, "_activeLine"));

                bone.SIF2.ScrollType = 1;
                // WithDialogs collects the dialogs the action raised. An empty result means none
                // was shown.
                Assert.Empty(TheProgram.WithDialogs(() => bone.PrimaryBible.setBCV(40, 0, 4, true)));
                Assert.StartsWith("(b)John's baptism", text((ListBox)TheProgram.Get(notes, "_dispWords")));

                // An asterisk starts one new line, however often View > Enable Scrollbar rewraps.
                TheProgram.Call(notes, "comment_DataLoadedEvent", new ArrayList { new CommentItem("See *Isa 40:3.", 41, 1, 1, 41, 1, 3) });
                string shown = text((ListBox)TheProgram.Get(notes, "_dispWords"));
                TheProgram.Call(bone, "mnuScrollbar_Click", bone, EventArgs.Empty);
                TheProgram.Call(bone, "mnuScrollbar_Click", bone, EventArgs.Empty);
                Assert.Equal(shown, text((ListBox)TheProgram.Get(notes, "_dispWords")));
            });
        }

        [Fact]
        public void DictionaryListsTheWEntriesShowsOneWithItsPictureFollowsACrossReferenceAndABibleLink()
        {
            TheProgram.Run(bone =>
            {
                // Entry 10 of the icon bar opens the dictionary in pane 1.
                TheProgram.Call(bone, "tbp_PressControlEvent", 10);
                DictWindow dict = (DictWindow)TheProgram.Pane(bone, 1);
                SearchPanel search = (SearchPanel)TheProgram.Get(dict, "_searchPanel");
                TextWindow result = (TextWindow)TheProgram.Get(dict, "_tw");
                TabControl tabs = (TabControl)TheProgram.Get(dict, "tbcDict");
                ((ComboBox)TheProgram.Get(search, "cmbRange")).SelectedIndex = 23;
                TheProgram.Call(search, "btnSearch_Click", search, EventArgs.Empty);
                ListBox found = (ListBox)TheProgram.Get(search, "lsbResult");
                Assert.Equal(new[] { "Water", "Wilderness", "Wine", "Word" }, found.Items.Cast<string>());

                found.SelectedIndex = 1;
                // Pending messages are processed so that the selection's handlers have run before
                // the checks.
                TheProgram.Pump();
                Assert.Equal(1, tabs.SelectedIndex);
                Assert.Contains("A dry, thinly peopled land", text((ListBox)TheProgram.Get(result, "dispWords")));
                // A tap on the entry's picture switches to the third tab, where the picture is 120
                // pixels wide.
                tap(result, "imgCollection", 0);
                Assert.Equal(2, tabs.SelectedIndex);
                Assert.Equal(120, ((ShowImage)TheProgram.Get(dict, "_si")).DisplayedImage.Width);

                found.SelectedIndex = 2;
                TheProgram.Pump();
                // The cross-reference replaces the text with the entry it names, and that entry's
                // Bible link then moves pane zero.
                tap(result, "refCollection", 0);
                Assert.StartsWith("<B/>Water<B/>", text((ListBox)TheProgram.Get(result, "dispWords")));
                tap(result, "bblinkCollection", 0);
                Assert.Equal(7, bone.PrimaryBible.Verse);
            });
        }

        [Fact]
        public void DemoDictionaryRefusesAllButWAndSoADictSearchFromTheBibleKeepsOnlyTheWord()
        {
            TheProgram.Run(bone =>
            {
                // A word outside the demo's range raises the one message SL_UI[0]. The word still
                // reaches the input box, but nothing is listed.
                var seen = TheProgram.WithDialogs(() => TheProgram.Call(bone, "bw_DictSearchEvent", "wilderness"));
                SearchPanel search = (SearchPanel)TheProgram.Get(TheProgram.Pane(bone, 1), "_searchPanel");

                Assert.Equal(new[] { UICommon.SL_UI[0] }, seen);
                Assert.Equal("wilderness", ((TextBox)TheProgram.Get(search, "txtInput")).Text);
                Assert.Empty(((ListBox)TheProgram.Get(search, "lsbResult")).Items);
            });
        }

        [Fact]
        public void PersonsStepRightKeepTheEntryInTheSettingsMovePaneZeroByALinkAndReopenOnTheMenusChoiceAndIntroShowsEachPickedBook()
        {
            using (File.OpenRead(Path.Combine(ProgramFolder.Dir, "person.dat"))) // another reader holds it
            TheProgram.Run(bone =>
            {
                // The saved value pairs the content's name with the entry index 1 reached by the
                // Right key.
                TheProgram.Call(bone, "tbp_PressControlEvent", 5);
                ImageTextWindow persons = (ImageTextWindow)TheProgram.Pane(bone, 1);
                TheProgram.Call(bone, "BibleOne_KeyDown", bone, new KeyEventArgs(Keys.Right));
                Assert.StartsWith("A fisher of Galilee", text((ListBox)TheProgram.Get(persons.TW, "dispWords")));
                Assert.Contains("<person>Persons Demo,1</person>", File.ReadAllText(Path.Combine(ProgramFolder.Dir, "sysconfig.xml")));

                tap(persons.TW, "bblinkCollection", 0);
                Assert.Equal(15, bone.PrimaryBible.Verse);

                TheProgram.Call(bone, "_imgTxtWindow_SelectContentEvent", (short)5, "Persons Demo");
                Assert.StartsWith("He preached in the wilderness", text((ListBox)TheProgram.Get(persons.TW, "dispWords")));

                // Intro's top list: John, then Mark (its first sub-entry, Outline, shows), then John.
                TheProgram.Call(bone, "tbp_PressControlEvent", 3);
                ImageTextWindow intro = (ImageTextWindow)TheProgram.Pane(bone, 1);
                ComboBox books = (ComboBox)TheProgram.Get(intro, "cmbIndex");
                books.SelectedIndex = 1;
                books.SelectedIndex = 0;
                books.SelectedIndex = 1;
                Assert.StartsWith("The gospel of the Word", text((ListBox)TheProgram.Get(intro.TW, "dispWords")));

                // Maps (in the same pane): the picture opened from the text, at 100% and painted again,
                // shows no error box (Stretch, chosen at one, stops those that follow).
                TheProgram.Call(bone, "tbp_PressControlEvent", 8);
                // The tap must open exactly one ImageDialog, which the handler drives while it is
                // open. A dialog raised inside is answered by choosing Stretch.
                Assert.Equal(new[] { "ImageDialog" }, TheProgram.WithDialogs(() => tap(intro.TW, "imgCollection", 0), f =>
                {
                    ShowImage picture = f.Controls.OfType<ShowImage>().Single();
                    Assert.Empty(TheProgram.WithDialogs(() =>
                    {
                        TheProgram.Call(picture, "menuNormal_Click", picture, EventArgs.Empty);
                        picture.Refresh();
                    }, error => TheProgram.Call(picture, "menuStretch_Click", picture, EventArgs.Empty)));
                }));

                // Tables, two levels deep (written over the sample): Weights > Heavy > Talent, Mina;
                // Weights > Light; Measures. Each entry's text is its title.
                string[] entries = { "0Weights", "1Heavy", "2Talent", "2Mina", "1Light", "0Measures" };
                var index = Encoding.ASCII.GetBytes("@Tables Demo^Z0\x01SAMPLE-DATABASE-KEY-FIELD-000000000\x02\x01\0\0\0\x06").ToList();
                var texts = new System.Collections.Generic.List<byte>();
                foreach (string entry in entries)
                {
                    // The leading digit is the depth, and the rest is the title. Each text record
                    // is 4 + title + 4 bytes, so Weights takes 15 and Heavy starts at 15. The
                    // offset is cast to a byte and stays right only while the texts total under
                    // 256 bytes.
                    index.AddRange(new byte[] { 0, 0, 0, (byte)texts.Count, (byte)(entry[0] - '0'), (byte)(entry.Length - 1) }.Concat(Encoding.ASCII.GetBytes(entry.Substring(1))));
                    texts.AddRange(new byte[] { 0, 0, 0, (byte)(entry.Length - 1) }.Concat(Encoding.ASCII.GetBytes(entry.Substring(1))).Concat(new byte[4]));
                }
                // This overwrites the sample's tables.dat. The finally calls Sample for it even
                // when a check fails.
                File.WriteAllBytes(Path.Combine(ProgramFolder.Dir, "tables.dat"), index.Concat(texts).ToArray());
                try
                {
                    TheProgram.Call(bone, "tbp_PressControlEvent", 6);
                    // The first sub-list holds the children of the top entry Weights, and picking
                    // index 1 in the second list reads Mina.
                    ComboBox[] levels = (ComboBox[])TheProgram.Get(intro, "cmbSubIndex");
                    Assert.Equal(new[] { "Heavy", "Light" }, levels[0].Items.Cast<string>());
                    levels[1].SelectedIndex = 1;
                    // Reopened, it shows the entry last read, with the lists on its path.
                    TheProgram.Call(bone, "tbp_PressControlEvent", 5);
                    TheProgram.Call(bone, "tbp_PressControlEvent", 6);
                    levels = (ComboBox[])TheProgram.Get(intro, "cmbSubIndex");
                    Assert.StartsWith("Mina", text((ListBox)TheProgram.Get(intro.TW, "dispWords")));
                    Assert.Equal(new object[] { "Heavy", "Mina" }, new[] { levels[0].SelectedItem, levels[1].SelectedItem });
                    // A leaf in the top list (the same combo as Intro's books), then in the first
                    // sub-list, leaves no deeper list of the entry read before.
                    books.SelectedIndex = 1;
                    Assert.Empty(levels[1].Items);
                    books.SelectedIndex = 0;
                    levels[0].SelectedIndex = 1;
                    Assert.Empty(levels[1].Items);
                }
                finally
                {
                    ProgramFolder.Sample("tables.dat");
                }

                // A map's text below its picture: scrolled to the top, its link is tapped and its
                // words copied; page down stops at the last full page; line scrolling lays out a
                // short entry.
                TheProgram.Call(bone, "tbp_PressControlEvent", 8);
                TextWindow map = ((ImageTextWindow)TheProgram.Pane(bone, 1)).TW;
                string sea = string.Concat(Enumerable.Repeat("Sea<BR/>", 30));
                // Each "Sea<BR/>" is 8 characters, so the first 96 put 12 lines before the link
                // and the 30 after make the entry longer than the pane.
                map.Contents = new ArrayList { "Galilee<BR/><IMG v='#0'>Galilee</IMG><BR/>" + sea.Substring(0, 96) + "Go to <bb v='41 1:4'/>Mark 1:4<bb/> now<BR/>" + sea };
                ScrollBar bar = (ScrollBar)TheProgram.Get(map, "vsbScrolling");
                // Maximum - LargeChange is the highest value the user can scroll to, one page from
                // the end.
                bar.Value = bar.Maximum - bar.LargeChange;
                TheProgram.Call(bone, "BibleOne_KeyDown", bone, new KeyEventArgs(Keys.Down));
                // After page down, the top line is the line count minus the lines that fit, which
                // is the last full page.
                Assert.Equal(((ListBox)TheProgram.Get(map, "dispWords")).Items.Count - (int)TheProgram.Get(map, "_noOfLines"), (short)TheProgram.Get(map, "activeLine"));
                bar.Value = 22;
                TheProgram.Pump();
                tap(map, null, 0, ((LinkedArea)((ArrayList)TheProgram.Get(map, "bblinkCollection"))[0]).Left + 2, 2);
                Assert.Equal(3, bone.PrimaryBible.Verse);
                string[] ends = ((ListBox)TheProgram.Get(map, "wordSpace")).Items[22].ToString().Split(',');
                TheProgram.Call(map, "TextWindow_MouseDown", map, new MouseEventArgs(MouseButtons.Left, 1, int.Parse(ends[3]) + 1, 2, 0));
                TheProgram.Call(map, "TextWindow_MouseMove", map, new MouseEventArgs(MouseButtons.Left, 0, int.Parse(ends[8]) - 1, 2, 0));
                TheProgram.Call(map, "mnuCopy_Click", null, EventArgs.Empty);
                Assert.Equal("Mark 1:4", pelvovio.lib.Clipboard.GetData());

                bone.SIF2.ScrollType = 1;
                Assert.Empty(TheProgram.WithDialogs(() => TheProgram.Call(bone, "tbp_PressControlEvent", 3)));
                Assert.StartsWith("The gospel of the Word", text((ListBox)TheProgram.Get(((ImageTextWindow)TheProgram.Pane(bone, 1)).TW, "dispWords")));
            });
        }

        [Fact]
        public void CalendarShowsTodayMarksItReadForTheNextStartAndItsLinkMovesPaneZero()
        {
            TheProgram.Run(bone =>
            {
                // Starts on chapter 1, so the later link back to chapter 0 shows as a move.
                bone.PrimaryBible.setBCV(40, 1, 0, true);
                TheProgram.Call(bone, "tbp_PressControlEvent", 11);
                CalendarWindow plan = (CalendarWindow)TheProgram.Pane(bone, 1);
                Assert.Equal("D:1 W:1", ((Label)TheProgram.Get(plan, "lblDays")).Text + " " + ((Label)TheProgram.Get(plan, "lblWeeks")).Text);

                // Yes confirms the read mark. A new CalendarWindow then finds it in the plan's xml
                // and shows the box checked and locked.
                TheProgram.WithDialogs(() => TheProgram.Call(plan, "ckbRead_Click", plan, EventArgs.Empty), TheProgram.Yes);
                Assert.Contains("<check_date>010000</check_date>", File.ReadAllText(Path.Combine(ProgramFolder.Dir, "Mark Plan Democal.xml")));
                CalendarWindow next = new CalendarWindow(bone, (Calendar)TheProgram.Get(bone, "_calendar"));
                CheckBox read = (CheckBox)TheProgram.Get(next, "ckbRead");
                Assert.True(read.Checked && !read.Enabled);
                next.Dispose();

                tap((TextWindow)TheProgram.Get(plan, "tw"), "bblinkCollection", 0);
                Assert.Equal(0, bone.PrimaryBible.Chapter);

                // An index two levels deep under its weeks: a day's list holds its own parts alone.
                TheProgram.Call(plan, "cal_IndexLoadedEvent", new ArrayList { "Week 1", "Day 1", "Morning", "Day 2", "Evening" }, new ArrayList { 0, 1, 2, 1, 2 }, new ArrayList { 0, 0, 0, 1, 1 }, 2);
                ComboBox[] parts = (ComboBox[])TheProgram.Get(plan, "cmbSubIndex");
                parts[0].SelectedIndex = 0;
                Assert.Equal(new[] { "Morning" }, parts[1].Items.Cast<string>());
                // An index of one level: its days are picked from the top list.
                TheProgram.Call(plan, "cal_IndexLoadedEvent", new ArrayList { "Day 1", "Day 2", "Day 3" }, new ArrayList { 0, 0, 0 }, new ArrayList { 0, 1, 2 }, 0);
                ((ComboBox)TheProgram.Get(plan, "cmbIndex")).SelectedIndex = 2;
                Assert.Equal("D:3", ((Label)TheProgram.Get(plan, "lblDays")).Text);
            });
        }

        [Fact]
        public void CalendarRefusesADateOutsideThePlanAndStartBeginsItAgainUnread()
        {
            TheProgram.Run(bone =>
            {
                TheProgram.Call(bone, "tbp_PressControlEvent", 11);
                CalendarWindow plan = (CalendarWindow)TheProgram.Pane(bone, 1);
                Control dates = (Control)TheProgram.Get(plan, "ccl");
                // Finds the date button whose Tag is today plus n days.
                Func<int, Button> day = n => dates.Controls.OfType<Button>().First(b => DateTime.Today.AddDays(n).Equals(b.Tag));
                TheProgram.Call(plan, "btnDate_Click", plan, EventArgs.Empty);
                day(1).PerformClick();
                Assert.Equal("D:2", ((Label)TheProgram.Get(plan, "lblDays")).Text);

                TheProgram.Call(plan, "btnDate_Click", plan, EventArgs.Empty);
                // Five days ahead lies outside the plan, so CW_UI[5] shows and the day stays at 2.
                Assert.Equal(new[] { UICommon.CW_UI[5] }, TheProgram.WithDialogs(() => day(5).PerformClick()));
                Assert.Equal("D:2", ((Label)TheProgram.Get(plan, "lblDays")).Text);

                TheProgram.WithDialogs(() => TheProgram.Call(plan, "ckbRead_Click", plan, EventArgs.Empty), TheProgram.Yes);
                // Start, once confirmed, clears the read mark written just before it.
                TheProgram.WithDialogs(() => TheProgram.Call(plan, "mnuStart_Click", plan, EventArgs.Empty), TheProgram.Yes);
                Assert.Contains("<check_date>000000</check_date>", File.ReadAllText(Path.Combine(ProgramFolder.Dir, "Mark Plan Democal.xml")));
            });
        }

        [Fact]
        public void StudyPlanSavedFromSettingIsReadOnItsDayMarkedReadAndToReadMovesPaneZero()
        {
            // The finally deletes the plan file even when a check fails.
            string plan = Path.Combine(ProgramFolder.Dir, "study.bsx");
            try
            {
                TheProgram.Run(bone =>
                {
                    // A plan saved earlier, which Save writes over (its file dialog offers that name).
                    string earlier = "<readingbible><dayperweek>01010101010101</dayperweek></readingbible>";
                    File.WriteAllText(plan, earlier);
                    ProgramFolder.Write("extra.xml", "<extra><biblestudy>" + plan + "</biblestudy></extra>");
                    Action<Form> study = f =>
                    {
                        TheProgram.Call(f, "btnEdit_Click", f, EventArgs.Empty);
                        // Two days: today and tomorrow.
                        foreach (string combo in new[] { "cmbS", "cmbE" })
                        {
                            DateTime day = DateTime.Today.AddDays(combo == "cmbS" ? 0 : 1);
                            ((ComboBox)TheProgram.Get(f, combo + "Year")).Text = day.Year.ToString();
                            ((ComboBox)TheProgram.Get(f, combo + "Month")).Text = day.Month.ToString();
                            ((ComboBox)TheProgram.Get(f, combo + "Day")).Text = day.Day.ToString();
                        }
                        // The handlers answer in turn: Yes to the question, chapters 0 to 2 in the
                        // range dialog, then the file dialog by file. save(null) leaves the file
                        // dialog unanswered.
                        Action<Action<Form>> save = file => TheProgram.WithDialogs(() => TheProgram.Call(f, "btnSave_Click", f, EventArgs.Empty), TheProgram.Yes,
                            range =>
                            {
                                ((ComboBox)range.Controls["cmbChapter1"]).SelectedIndex = 0;
                                ((ComboBox)range.Controls["cmbChapter2"]).SelectedIndex = 2;
                                ((Button)range.Controls["btnOK"]).PerformClick();
                            }, file);
                        // Cancelled in its file dialog, the plan saved earlier stays.
                        save(null);
                        Assert.Equal(earlier, File.ReadAllText(plan));
                        // Saved with no settings file (nor its temporary copy), the plan is read back all the same.
                        ProgramFolder.Delete("extra.xml", "extra1.xml");
                        TheProgram.Call(f, "btnEdit_Click", f, EventArgs.Empty);
                        save(file => TheProgram.WithDialogs(() => file.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick(), TheProgram.Yes));
                        ProgramFolder.Write("extra.xml", "<extra><biblestudy>" + plan + "</biblestudy></extra>");
                        Assert.Equal(UICommon.BS_UI[33] + "Mark 1:1", ((Label)TheProgram.Get(f, "lblFromBCV")).Text);
                        CheckBox read = (CheckBox)TheProgram.Get(f, "ckbRead");
                        // A No answer leaves the box unchecked. Only Yes keeps it checked.
                        TheProgram.WithDialogs(() => read.CheckState = CheckState.Checked, no => no.DialogResult = DialogResult.No);
                        Assert.False(read.Checked);
                        TheProgram.WithDialogs(() => read.CheckState = CheckState.Checked, TheProgram.Yes);
                        TheProgram.Call(f, "btnRead_Click", f, EventArgs.Empty);
                    };
                    bone.PrimaryBible.setBCV(40, 1, 2, true);
                    // Dual view is forced on so the check below shows that the study plan leaves
                    // it on.
                    if (!bone.SIF2.IsDual) TheProgram.Call(bone, "mnuViewDual_Click", bone, EventArgs.Empty);
                    TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuBibleStudy_Click", bone, EventArgs.Empty), study);

                    // Reading moves pane zero from chapter 1 to the plan's first chapter, 0, which
                    // the label shows as Mark 1:1.
                    Assert.Equal(0, bone.PrimaryBible.Chapter);
                    Assert.True(bone.SIF2.IsDual);
                    Assert.Contains("<r>1</r>", File.ReadAllText(plan));
                    // Each day ends on the last verse of a chapter: Mark 2:5, then Mark 3:3.
                    Assert.Equal(new[] { "40 1:4</to>", "40 2:2</to>" }, File.ReadAllText(plan).Split(new[] { "<to>" }, StringSplitOptions.None).Skip(1).Select(t => t.Substring(0, t.IndexOf('>') + 1)));
                    Assert.Contains(plan, File.ReadAllText(Path.Combine(ProgramFolder.Dir, "extra.xml")));
                });
            }
            finally
            {
                File.Delete(plan);
            }
        }

        [Fact]
        public void StudyPlanWhoseFileIsGoneOpensEmptyAfterItsMessage()
        {
            TheProgram.Run(bone =>
            {
                // The settings name a plan file that does not exist.
                ProgramFolder.Write("extra.xml", "<extra><biblestudy>" + Path.Combine(ProgramFolder.Dir, "gone.bsx") + "</biblestudy></extra>");
                string days = null;
                var seen = TheProgram.WithDialogs(() => TheProgram.Call(bone, "mnuBibleStudy_Click", bone, EventArgs.Empty),
                    null, f => days = ((Label)TheProgram.Get(f, "lblDays")).Text);

                // The message is the first dialog shown. The form then opens with BS_UI[4] as its
                // day label.
                Assert.StartsWith("[E] BSD LX: ", seen[0]);
                Assert.Equal(UICommon.BS_UI[4], days);
            });
        }
    }
}

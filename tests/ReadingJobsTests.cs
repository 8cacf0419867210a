using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// Reading, going to a passage, history, quick-save places, the second Bible and the screen
    /// arrangement, through the main form's handlers, from the shipped settings (KJV Demo in pane
    /// 0, WEB Demo in pane 1, both at Mark 1:1).
    /// </summary>
    public class ReadingJobsTests : IDisposable
    {
        public void Dispose()
        {
            // The layout setters rewrite UIConfig.xml.
            TheProgram.Reset();
        }

        /// <summary>
        /// Pane i's Bible, read from the form's private _bible array; it is null while that pane
        /// holds no Bible.
        /// </summary>
        private static Bible bible(BibleOne bone, int i)
        {
            return ((Bible[])TheProgram.Get(bone, "_bible"))[i];
        }

        private static string at(BibleOne bone, int i)
        {
            // Book, chapter and verse as the Bible holds them. Chapter and verse count from 0, so
            // Mark 1:1, the shipped place, reads "40 0:0".
            return bible(bone, i).Book + " " + bible(bone, i).Chapter + ":" + bible(bone, i).Verse;
        }

        /// <summary>
        /// A key as the form receives it from the keyboard while pane 0 holds the focus.
        /// </summary>
        private static void key(BibleOne bone, Keys key)
        {
            TheProgram.Call(bone, "ProcessDialogKey", key);
            // 0x0101 is WM_KEYUP. Reading the pane's Handle creates its window if it has none yet.
            TheProgram.Call(TheProgram.Pane(bone, 0), "ProcessKeyMessage", Message.Create(TheProgram.Pane(bone, 0).Handle, 0x0101, (IntPtr)(int)key, IntPtr.Zero));
        }

        private static void button(BibleOne bone, string name)
        {
            // The toolbar button is looked up by its field name and passed as the clicked one.
            TheProgram.Call(bone, "tbFreqUse_ButtonClick", bone, new ToolBarButtonClickEventArgs((ToolBarButton)TheProgram.Get(bone, name)));
        }

        private static void menu(BibleOne bone, string handler)
        {
            TheProgram.Call(bone, handler, bone, EventArgs.Empty);
        }

        [Fact]
        public void KeysScrollByLineOrPageAndTurnChaptersAsTheViewMenuDoes()
        {
            TheProgram.Run(bone =>
            {
                BibleWindow window = (BibleWindow)TheProgram.Pane(bone, 0);
                // ScrollType 1 moves the active line by one, from 0 to 1.
                bone.SIF2.ScrollType = 1;
                key(bone, Keys.Down);
                Assert.Equal(1, TheProgram.Get(window, "_activeLine"));
                bone.SIF2.ScrollType = 0;
                // With ScrollType 0 the same key moves by a page, to line _noOfLines.
                key(bone, Keys.Down);
                Assert.Equal((int)TheProgram.Get(window, "_noOfLines"), TheProgram.Get(window, "_activeLine"));
                // Right turns to the next chapter, at verse 0.
                key(bone, Keys.Right);
                Assert.Equal("40 1:0", at(bone, 0));
                menu(bone, "mnuViewNC_Click");
                Assert.Equal("40 2:0", at(bone, 0));
                menu(bone, "mnuViewPC_Click");
                // Up from verse 0 crosses back into the previous chapter, to its last verse, which
                // is index 17 here.
                key(bone, Keys.Up);
                Assert.Equal("40 0:17", at(bone, 0));
            });
        }

        [Fact]
        public void GotoDialogAndHeaderPickersMovePaneZeroAndKeepTheDualView()
        {
            TheProgram.Run(bone =>
            {
                menu(bone, "mnuViewDual_Click");
                // Button 0 opens the goto dialog. Chapter index 1 and verse index 2 give "40 1:2".
                TheProgram.WithDialogs(() => TheProgram.Call(bone, "tbp_PressControlEvent", 0), dialog =>
                {
                    ((ComboBox)dialog.Controls["cmbChapter1"]).SelectedIndex = 1;
                    ((ComboBox)dialog.Controls["cmbVerse1"]).SelectedIndex = 2;
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                });
                Assert.Equal("40 1:2", at(bone, 0));
                // Pane 1 follows because the shipped settings keep the panes in step.
                Assert.Equal("40 1:2", at(bone, 1));
                Assert.True(bone.SIF2.IsDual && TheProgram.Pane(bone, 1).Visible);

                HeaderPanel header = bone.Controls.OfType<HeaderPanel>().Single();
                TheProgram.Call(bone, "tbp_PressControlEvent", 1);
                ComboBox chapter = (ComboBox)TheProgram.Get(header, "cmbW1Chapter");
                // The picker holds the focus, so the Go handler has to hand it back to the form.
                chapter.Focus();
                chapter.SelectedIndex = 2;
                TheProgram.Call(header, "pcbW1Go_MouseUp", header, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal("40 2:0", at(bone, 0));
                // The form takes the keys back, so the arrows scroll the panes again.
                Assert.False(chapter.Focused);
            });
        }

        [Fact]
        public void HistoryGoesBackAndForwardAndANewJumpDropsWhatLayAhead()
        {
            TheProgram.Run(bone =>
            {
                TheProgram.Call(bone, "hdp_BCVGoEvent", (short)0, 40, 1);
                TheProgram.Call(bone, "hdp_BCVGoEvent", (short)0, 40, 2);
                button(bone, "tbbPrevHist");
                Assert.Equal("40 1:0", at(bone, 0));
                button(bone, "tbbPrevHist");
                Assert.Equal("40 0:0", at(bone, 0));
                button(bone, "tbbNextHist");
                Assert.Equal("40 1:0", at(bone, 0));

                // A jump from the middle of the history drops the chapter 2 entry that lay ahead,
                // so Next below stays put.
                TheProgram.Call(bone, "hdp_BCVGoEvent", (short)0, 40, 0);
                button(bone, "tbbNextHist");
                Assert.Equal("40 0:0", at(bone, 0));
            });
        }

        [Fact]
        public void QuickSaveKeepsANewTestamentPlaceAndTheOldOneOutsideTheDemoTurnsBackToMark()
        {
            TheProgram.Run(bone =>
            {
                TheProgram.Call(bone, "hdp_BCVGoEvent", (short)0, 40, 2);
                button(bone, "tbbQuickSave");
                // NewBCV packs book << 16 | chapter << 8 | verse. Book 40, chapter 2, verse 0 give
                // 2621952.
                Assert.Equal(40 << 16 | 2 << 8, bone.SIF2.NewBCV);
                // Move off chapter 2 so that ToNew has a place to restore.
                key(bone, Keys.Left);
                button(bone, "tbbToNew");
                Assert.Equal("40 2:0", at(bone, 0));

                // The shipped Old Testament place is Genesis 1:1, which a demo Bible does not hold.
                var seen = TheProgram.WithDialogs(() => button(bone, "tbbToOld"));
                // Exactly one message comes up, then pane 0 is back at Mark 1:1 and the header
                // names its book.
                Assert.Equal(new[] { UICommon.SL_UI[0] }, seen);
                Assert.Equal("40 0:0", at(bone, 0));
                Assert.Equal("Mar", bone.Controls.OfType<HeaderPanel>().Single().W1BookName);
            });
        }

        [Fact]
        public void SecondBibleFollowsOnlyWithSyncAndItsVersionMenuSwitchesOrClosesIt()
        {
            TheProgram.Run(bone =>
            {
                menu(bone, "mnuViewDual_Click");
                key(bone, Keys.Right);
                Assert.Equal("40 1:0", at(bone, 1));
                // This turns the shipped sync off, so Left below leaves pane 1 where it was.
                menu(bone, "mnuViewSync_Click");
                key(bone, Keys.Left);
                Assert.Equal("40 1:0", at(bone, 1));
                HeaderPanel header = bone.Controls.OfType<HeaderPanel>().Single();
                // With sync off, the header's sync icon still brings pane 1 to pane 0's place
                // once.
                TheProgram.Call(header, "picSync_MouseUp", header, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal("40 0:0", at(bone, 1));

                Menu versions = (Menu)TheProgram.Get(TheProgram.Pane(bone, 1), "mnuBibleVersion");
                // Choosing a version replaces pane 1's Bible and keeps the choice in the settings
                // as BibleValue2.
                versions.MenuItems.Cast<MenuItem>().Single(m => m.Text == "KJV Demo").PerformClick();
                Assert.Equal("KJV Demo", bible(bone, 1).BibleName);
                Assert.Equal("KJV Demo", bone.SIF2.BibleValue2);
                // N/A puts an EmptyWindow in pane 1 and clears its Bible slot.
                versions.MenuItems.Cast<MenuItem>().Single(m => m.Text == "N/A").PerformClick();
                Panel empty = TheProgram.Pane(bone, 1);
                Assert.IsType<EmptyWindow>(empty);
                Assert.Null(bible(bone, 1));
                // It paints its black border.
                Bitmap shot = new Bitmap(empty.Width, empty.Height);
                empty.DrawToBitmap(shot, new Rectangle(0, 0, empty.Width, empty.Height));
                Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(1, 1).ToArgb());
                // Pane 0 still reads, so its bookmark list stays at hand.
                button(bone, "tbbShowHide");
                Assert.True(((Control)TheProgram.Get(TheProgram.Get(bone, "_tbp"), "ptbBMList")).Visible);
            });
        }

        [Fact]
        public void ScreenArrangementSplitsTurnsDragsAndHidesThePanesAndBars()
        {
            TheProgram.Run(bone =>
            {
                Panel top = TheProgram.Pane(bone, 0), bottom = TheProgram.Pane(bone, 1);
                Assert.False(bottom.Visible);
                menu(bone, "mnuViewDual_Click");
                Assert.True(bottom.Visible && bottom.Top > top.Bottom);
                int height = top.Height;
                Rectangle bar = (Rectangle)TheProgram.Get(bone, "_separator");
                // Pressed 3 px below the bar's top and released 40 px above it, the top pane
                // shrinks by 40, not by the 43 px the mouse moved.
                TheProgram.Call(bone, "BibleOne_MouseDown", bone, new MouseEventArgs(MouseButtons.Left, 1, 10, bar.Y + 3, 0));
                TheProgram.Call(bone, "BibleOne_MouseMove", bone, new MouseEventArgs(MouseButtons.Left, 1, 10, bar.Y - 40, 0));
                TheProgram.Call(bone, "BibleOne_MouseUp", bone, new MouseEventArgs(MouseButtons.Left, 1, 10, bar.Y - 40, 0));
                Assert.Equal(height - 40, top.Height);

                menu(bone, "mnuViewDirection_Click");
                Assert.True(bottom.Left > top.Right && bottom.Top == top.Top);
                // Enter moves the keys between the panes, and _key4upper flips on each press.
                key(bone, Keys.Enter);
                Assert.False((bool)TheProgram.Get(bone, "_key4upper"));
                key(bone, Keys.Enter);
                Assert.True((bool)TheProgram.Get(bone, "_key4upper"));
                menu(bone, "mnuFullSecondary_Click");
                Assert.False(top.Visible);
                menu(bone, "mnuFullPrimary_Click");
                // Full primary shows pane 0 alone and leaves _key4upper set.
                Assert.True(top.Visible && !bottom.Visible && (bool)TheProgram.Get(bone, "_key4upper"));
                menu(bone, "mnuDualScreen_Click");
                Assert.True(top.Visible && bottom.Visible);

                menu(bone, "mnuScrollbar_Click");
                // The scroll bar item turns scrolling off in both panes.
                Assert.False(((BibleWindow)top).IsScrolling || ((BibleWindow)bottom).IsScrolling);
                button(bone, "tbbShowHide");
                TheProgram.Call(bone, "tbp_PressControlEvent", 1);
                // With both bars back on, pane 0 moves down below them.
                Assert.True(bone.SIF2.IsToolsBar && bone.SIF2.IsTitleBar && top.Top > 0);

                menu(bone, "mnuFullScreen_Click");
                // Full screen takes the whole screen as dllWrapper reports it and removes the menu
                // and the toolbar. Normal puts both back.
                Assert.Equal(new Rectangle(0, 0, dllWrapper.X, dllWrapper.Y), bone.Bounds);
                Assert.Null(bone.Menu);
                Assert.DoesNotContain((Control)TheProgram.Get(bone, "tbFreqUse"), bone.Controls.Cast<Control>());
                menu(bone, "mnuNormal_Click");
                Assert.NotNull(bone.Menu);
                Assert.Contains((Control)TheProgram.Get(bone, "tbFreqUse"), bone.Controls.Cast<Control>());
            });
        }
    }
}

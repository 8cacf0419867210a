using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.lib;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    public class DialogTests
    {
        /// <summary>
        /// Runs action once the next modal dialog (or message box) is up.
        /// </summary>
        private static void whenShown(Action action)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) => { timer.Stop(); action(); };
            timer.Start();
        }

        [Fact]
        public void SelectionDialogAnswersThePickedPassageAndNothingAfterACancel()
        {
            Bible bible = new Bible("3", 0, ProgramFolder.Sample("kjvidxbib.dat"), false, 0x280000);
            SelectionDialog dialog = new SelectionDialog(null);
            dialog.setBible2(bible, null, false);

            whenShown(() =>
            {
                ((ComboBox)dialog.Controls["cmbChapter1"]).SelectedIndex = 1;
                ((ComboBox)dialog.Controls["cmbVerse1"]).SelectedIndex = 2;
                ((Button)dialog.Controls["btnOK"]).PerformClick();
            });
            dialog.ShowDialog();
            Assert.False(dialog.IsCancel);
            Assert.Equal("40 2:3", dialog.getSelectedBCV1());
            Assert.Equal("", dialog.getSelectedBCV2());

            whenShown(() => ((Button)dialog.Controls["btnCancel"]).PerformClick());
            dialog.ShowDialog();
            bible.closeFile();
            Assert.True(dialog.IsCancel);
            Assert.Equal("", dialog.getSelectedBCV1());
        }

        [Fact]
        public void RegistrationAdmitsTheDemoEditionsKeepsTheFullEditionOutAndRefusesAWrongKey()
        {
            string[] names = { "kjvidxbib.dat", "webidxbib.dat", "asvidxbib.dat", "wordsdict.dat" };
            foreach (string name in names)
            {
                ProgramFolder.Sample(name);
            }
            ProgramFolder.Write("db.xml", "<list>" + string.Concat(names.Select(n => "\n<path>" + n + "</path>")) + "</list>");
            ProgramFolder.Delete("syek.xml");
            try
            {
                SettingInfo sif = new SettingInfo();
                RegDialog dialog = new RegDialog();
                dialog.setData(sif);
                ArrayList registered = dialog.RegCollection;

                Assert.Equal(4, sif.ValidDBCollection.Count);
                Assert.Equal(new[] { "KJV Demo", "WEB Demo", "Words Demo" }, registered.Cast<DBItem>().Select(i => i.DBName).OrderBy(n => n).ToArray());

                string[] lines = null;
                string serial = null;
                string message = null;
                dialog.setLanguage();
                dialog.setUILanguage();
                whenShown(() =>
                {
                    lines = ((ListBox)dialog.Controls["lsbDB"]).Items.Cast<string>().ToArray();
                    serial = dialog.Controls["txtSerial"].Text;
                    dialog.Controls["txtKey"].Text = "wrongkey0";
                    whenShown(() =>
                    {
                        Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != dialog);
                        message = box?.Text;
                        box?.Close();
                    });
                    ((Button)dialog.Controls["btnRegister"]).PerformClick();
                    dialog.Close();
                });
                dialog.ShowDialog();

                Assert.Contains("ASV - " + UICommon.RG_UI[4], lines);
                Assert.Contains("KJV Demo - " + UICommon.RG_UI[2], lines);
                Assert.NotEqual("", serial);
                Assert.Equal(UICommon.RG_UI[0], message);
                Assert.Same(registered, dialog.RegCollection);
                Assert.Equal(3, registered.Count);
                Assert.False(File.Exists(ProgramFolder.PathOf("syek.xml")));
            }
            finally
            {
                TheProgram.Reset();
            }
        }

        [Fact]
        public void ClipboardPastesWhatWasCopiedAndIsEmptyAfterClearing()
        {
            pelvovio.lib.Clipboard.SetData("wilderness");
            Assert.True(pelvovio.lib.Clipboard.IsDataAvailable);
            Assert.Equal("wilderness", pelvovio.lib.Clipboard.GetData());

            pelvovio.lib.Clipboard.SetData("");
            Assert.False(pelvovio.lib.Clipboard.IsDataAvailable);
        }

        [Fact]
        public void CalendarControlHidesItselfAndRaisesCloseUpWithThePickedDate()
        {
            DateTime today = DateTime.Today;
            DateTime day = new DateTime(today.Year, today.Month, today.Day == 15 ? 16 : 15);
            Form form = new Form();
            CalendarControl calendar = new CalendarControl();
            form.Controls.Add(calendar);
            form.Show();
            DateTime picked = DateTime.MinValue;
            bool visible = true;
            calendar.CloseUp += (s, e) => { picked = calendar.Value; visible = calendar.Visible; };
            Assert.Equal(today, calendar.Value);

            calendar.Controls.OfType<Button>().First(b => day.Equals(b.Tag)).PerformClick();
            form.Close();

            Assert.Equal(day, picked);
            Assert.False(visible);
        }
    }
}

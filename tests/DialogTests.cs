using System;
using System.Linq;
using System.Windows.Forms;
using pelvovio.ui;
using Xunit;

namespace pelvovio.tests
{
    public class DialogTests
    {
        [Fact]
        public void CalendarControlHidesItselfAndRaisesCloseUpWithThePickedDate()
        {
            DateTime today = DateTime.Today;
            // Day 15 of this month, or the 16th when today is the 15th, so the clicked date always
            // differs from the starting Value asserted below.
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

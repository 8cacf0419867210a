using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace pelvovio.ui
{
	/// <summary>
	/// The pop-up month calendar of CalendarWindow: one button per day, the plan's dates in bold.
	/// Picking a date sets Value, hides the calendar and raises CloseUp; picking the date already
	/// picked closes it with Value unchanged.
	/// </summary>
	public class CalendarControl : System.Windows.Forms.Panel
	{
		#region Members
		private DateTime _value = DateTime.Today;
		/// <summary>
		/// The first day of the month shown.
		/// </summary>
		private DateTime _month;
		private ArrayList _col = new ArrayList();
		private Font _boldFont;

		public event EventHandler CloseUp;
		#endregion

		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Label lblMonth;
		private System.Windows.Forms.Label[] lblDays = new Label[7];
		private System.Windows.Forms.Button[] btnDates = new Button[42];

		#region Constructor
		public CalendarControl()
		{
			InitializeComponent();

			_boldFont = new Font(this.Font, FontStyle.Bold);
			string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
			for (int i = 0; i < lblDays.Length; i++)
			{
				lblDays[i].Text = dayNames[i];
			}
			showMonth(_value);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.btnPrev = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.lblMonth = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnPrev
			// 
			this.btnPrev.Text = "<";
			this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// btnNext
			// 
			this.btnNext.Text = ">";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// lblMonth
			// 
			this.lblMonth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDays, btnDates
			// 
			for (int i = 0; i < lblDays.Length; i++)
			{
				this.lblDays[i] = new System.Windows.Forms.Label();
				this.lblDays[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.Controls.Add(this.lblDays[i]);
			}
			for (int i = 0; i < btnDates.Length; i++)
			{
				this.btnDates[i] = new System.Windows.Forms.Button();
				this.btnDates[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
				this.btnDates[i].Click += new System.EventHandler(this.btnDate_Click);
				this.Controls.Add(this.btnDates[i]);
			}
			// 
			// CalendarControl
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.lblMonth);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrev);
			this.Size = new System.Drawing.Size(210, 200);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The last picked date; today until a date is picked.
		/// </summary>
		public DateTime Value
		{
			get { return _value; }
		}

		/// <summary>
		/// The plan's dates (DateTime, one per plan day), shown in bold.
		/// </summary>
		public ArrayList Col
		{
			set
			{
				_col = value;
				showMonth(_month);
			}
		}
		#endregion

		/// <summary>
		/// Six weeks from the Sunday on or before the first of the month.
		/// </summary>
		private void showMonth(DateTime date)
		{
			_month = new DateTime(date.Year, date.Month, 1);
			lblMonth.Text = _month.ToString("Y");

			DateTime day = _month.AddDays(-(int)_month.DayOfWeek);
			for (int i = 0; i < btnDates.Length; i++)
			{
				Button btn = btnDates[i];
				btn.Text = day.Day.ToString();
				btn.Tag = day;
				btn.Font = _col.Contains(day) ? _boldFont : this.Font;
				btn.BackColor = (day == _value) ? SystemColors.Highlight : SystemColors.Window;
				btn.ForeColor = (day == _value) ? SystemColors.HighlightText :
					(day.Month == _month.Month) ? SystemColors.ControlText : SystemColors.GrayText;
				day = day.AddDays(1);
			}
		}

		/// <summary>
		/// Eight rows: the month, the day names and six weeks.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			int w = this.ClientSize.Width / 7;
			int h = this.ClientSize.Height / 8;
			btnPrev.Bounds = new Rectangle(0, 0, w, h);
			lblMonth.Bounds = new Rectangle(w, 0, this.ClientSize.Width - 2 * w, h);
			btnNext.Bounds = new Rectangle(this.ClientSize.Width - w, 0, w, h);
			for (int i = 0; i < lblDays.Length; i++)
			{
				lblDays[i].Bounds = new Rectangle(i * w, h, w, h);
			}
			for (int i = 0; i < btnDates.Length; i++)
			{
				btnDates[i].Bounds = new Rectangle((i % 7) * w, (i / 7 + 2) * h, w, h);
			}
		}

		/// <summary>
		/// Each time it pops up, the calendar shows the month of Value.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				showMonth(_value);
			}
		}

		private void btnPrev_Click(object sender, EventArgs e)
		{
			showMonth(_month.AddMonths(-1));
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			showMonth(_month.AddMonths(1));
		}

		private void btnDate_Click(object sender, EventArgs e)
		{
			_value = (DateTime)((Button)sender).Tag;
			this.Visible = false;
			if (CloseUp != null)
			{
				CloseUp(this, EventArgs.Empty);
			}
		}
	}
}

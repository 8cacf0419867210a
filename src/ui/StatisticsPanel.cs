using System;
using System.Drawing;
using System.Windows.Forms;

namespace pelvovio.ui {

/**
 * The statistics panel which displays total number of verses, verses remain to read, etc.
 **/
public class StatisticsPanel : Panel, IWindow {
	// Private variables
	int totalNo = 0;
	int readMatch = 0;
	int readPass = 0;
	int readFuture = 0;

	// Constructor
	public StatisticsPanel() {
		InitializeComponent();
	}

	protected override void Dispose(bool disposing) {
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.Text = "StatisticsPanel";
	}

	// Overwrite the OnPaint event
	protected override void OnPaint(PaintEventArgs e) {
		base.OnPaint(e);

		// Painting is skipped while the panel has no area.
		if (Width > 0 && Height > 0) {
			try {
				// Get the percentage value by dividing 100 times
				int total = (totalNo > 0) ? totalNo : 1;
				// Unread is whatever the three read counts leave of the total, so it is never
				// stored separately.
				int unread = totalNo - readMatch - readFuture - readPass;
				Graphics g = e.Graphics;
				g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, Width, Height));
				string text = UICommon.BS_UI[22] + totalNo;
				Font fnStr = new Font("Tahoma", 12, FontStyle.Regular);
				SizeF szStr = g.MeasureString(text, fnStr);
				Brush bStr = new SolidBrush(Color.Black);
				// Each label is lifted by its measured height so the text sits just above its
				// ruled line. The rows are 30 pixels apart.
				g.DrawString(text, fnStr, bStr, 20, 40 - (int)(szStr.Height));
				g.DrawLine(new Pen(Color.BlueViolet), 20, 40, Width - 40, 40);
				// Percentages keep two decimals using integer maths: 37 of 120 gives 370000 / 120
				// = 3083, then / 100f = 30.83.
				text = UICommon.BS_UI[23] + unread + " [" + (unread * 10000 / total / 100f) + "%]";
				g.DrawString(text, fnStr, bStr, 20, 70 - (int)(szStr.Height));
				g.DrawLine(new Pen(Color.BlueViolet), 20, 70, Width - 40, 70);
				text = UICommon.BS_UI[24] + readMatch + " [" + (readMatch * 10000 / total / 100f) + "%]";
				g.DrawString(text, fnStr, bStr, 20, 100 - (int)(szStr.Height));
				g.DrawLine(new Pen(Color.BlueViolet), 20, 100, Width - 40, 100);
				text = UICommon.BS_UI[25] + readPass + " [" + (readPass * 10000 / total / 100f) + "%]";
				g.DrawString(text, fnStr, bStr, 20, 130 - (int)(szStr.Height));
				g.DrawLine(new Pen(Color.BlueViolet), 20, 130, Width - 40, 130);
				text = UICommon.BS_UI[26] + readFuture + " [" + (readFuture * 10000 / total / 100f) + "%]";
				g.DrawString(text, fnStr, bStr, 20, 160 - (int)(szStr.Height));
				g.DrawLine(new Pen(Color.BlueViolet), 20, 160, Width - 40, 160);
				bStr.Dispose();
				fnStr.Dispose();
			} catch (Exception ex) {
				MessageBox.Show("[E] " + "SP OnPaint: " + ex.Message);
				return;
			}
		}
	}

	// Update to show how many matched verses are read
	public void setValue(int totalNo, int readMatch, int readPass, int readFuture) {
		// Only stores the counts; the panel shows them the next time it paints.
		this.totalNo = totalNo;
		this.readMatch = readMatch;
		this.readPass = readPass;
		this.readFuture = readFuture;
	}

	// IWindow implementation
	public void updateUISetting(bool isDefault, bool isLoading) {
		// The panel has no settings, dictionary or key handling, so these IWindow members do
		// nothing.
		return;
	}

	public void enableDict(bool isEnable) {
		return;
	}

	public void keyPressEvent(Keys key) {
		return;
	}

	public void keySelected(bool isSelected) {
		return;
	}
}
}

using System.Drawing;
using System.Windows.Forms;

namespace pelvovio
{
	/// <summary>
	/// Stands in for the device's full-screen calls: on Windows Mobile the window of that title
	/// covers the taskbar and menu bar, X by Y pixels. On this host the window of that title
	/// goes borderless, X by Y at the screen's corner (with or without a window manager), and back.
	/// </summary>
	public class dllWrapper
	{
		public static int X;
		public static int Y;

		private static FormBorderStyle _borderStyle = FormBorderStyle.Sizable;
		private static Rectangle _bounds;

		public static void ShowFullScreen(string title)
		{
			Form form = findForm(title);
			if (form != null)
			{
				_borderStyle = form.FormBorderStyle;
				_bounds = form.Bounds;
				form.FormBorderStyle = FormBorderStyle.None;
				form.Bounds = new Rectangle(Screen.FromControl(form).Bounds.Location, new Size(X, Y));
			}
		}

		public static void ShowScreenNormal(string title)
		{
			Form form = findForm(title);
			if (form != null && !_bounds.IsEmpty)
			{
				form.FormBorderStyle = _borderStyle;
				form.Bounds = _bounds;
			}
		}

		private static Form findForm(string title)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Text == title)
				{
					return form;
				}
			}
			return null;
		}
	}
}
